/*
 * Builds a small pipeline in which two text providers feed separate XML parsers, one for the
 * document and one for the schema, whose parsed output goes to the validator's two request ports.
 * The validator's two approval outputs each end in a WaitPort. Every run resets the static
 * pipeline state, connects the modules, then calls DoInitAll, DoScheduleAll and DoCleanupAll in
 * that order. The test checks that a valid document runs to Executed and readies both approvals,
 * and that an invalid one does neither.
 */
using System.Linq;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.SafetyTransformation;
using Xunit;

namespace Tests.Trafo
{
    // The validator that takes its schema on a port, and the approval it sends on when the
    // document is valid.
    [Collection("Pipeline")]
    public class SchemaValidatorTests
    {
        private static bool Validate(string doc, out WaitPort approvalH, out WaitPort approvalCpp)
        {
            // Element A with an optional xs:int attribute v, so v='5' passes and v='x' fails.
            string schema = "<xs:schema xmlns:xs='http://www.w3.org/2001/XMLSchema'><xs:element name='A'><xs:complexType>" +
                "<xs:attribute name='v' type='xs:int'/></xs:complexType></xs:element></xs:schema>";
            // These settings are static and shared across runs, so they are reset before each
            // build.
            PipelineModuleBase.DataPortLogging = false;
            PipelineModuleBase.RelPath = System.IO.Path.GetTempPath();
            PipelineModuleBase.CurrentState = PipelineModuleBase.PipelineState.Uninitialized;

            var docText = new TextProviderModule("Doc", "InputStringArray", new[] { doc });
            var schemaText = new TextProviderModule("Schema", "InputStringArray", new[] { schema });
            var docParser = new XmlParserModule("DocParser");
            var schemaParser = new XmlParserModule("SchemaParser");
            var validator = new XsdValidatorApprovalModule("Validator");
            approvalH = new WaitPort(validator);
            approvalCpp = new WaitPort(validator);
            // Each | links an output to an input and yields whether the link was made; && stops at
            // the first failed link.
            Assert.True((docText.TextOut | docParser.TextIn) && (schemaText.TextOut | schemaParser.TextIn) &&
                (docParser.XmlOut | validator.XmlRequest) && (schemaParser.XmlOut | validator.SchemaRequest) &&
                (validator.ApprovalOutH | approvalH) && (validator.ApprovalOutCpp | approvalCpp));

            PipelineModuleBase.DoInitAll();
            bool executed = PipelineModuleBase.DoScheduleAll() == PipelineModuleBase.PipelineState.Executed;
            // The schedule reaches Executed exactly when the validator reported no errors.
            Assert.Equal(validator.Errors.GetReportItems().Count == 0, executed);
            // On failure the validator holds exactly one report item, and its message names the
            // bad attribute.
            Assert.True(executed || validator.Errors.GetReportItems().Single().mMessage.Contains("'v' attribute is invalid"));
            PipelineModuleBase.DoCleanupAll();
            return executed;
        }

        [Fact]
        public void ValidDocumentIsApprovedAndInvalidOneIsNot()
        {
            WaitPort h, cpp;
            Assert.True(Validate("<A v='5'/>", out h, out cpp));
            Assert.True(h.IsReady() && cpp.IsReady());

            // The out parameters receive fresh ports from the second pipeline, replacing the first
            // run's ones.
            Assert.False(Validate("<A v='x'/>", out h, out cpp));
            Assert.False(h.IsReady() || cpp.IsReady());
        }
    }
}
