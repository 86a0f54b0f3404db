using System.Linq;
using System.Xml.Linq;

namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.SafetyTransformation
{
    /// <summary>
    /// Reads the entries of a model schema document that XsdSchemaValidatorModule reports.
    /// </summary>
    public interface IModelSchemaHelper
    {
        int GetErrorCode(XElement errWarn);
    }

    public class ModelSchemaHelper : IModelSchemaHelper
    {
        /// <summary>
        /// An ErrWarn entry carries its code in an ErrCode element, as it carries its line in LineNo;
        /// without one (or with a non-numeric one) the code is 0.
        /// </summary>
        public int GetErrorCode(XElement errWarn)
        {
            XElement code = errWarn.Descendants().LastOrDefault(p => p.Name.LocalName == "ErrCode");
            int result = 0;
            if (code != null)
                int.TryParse(code.Value, out result);
            return result;
        }
    }

    /// <summary>
    /// Static access to a helper of interface TI implemented by T.
    /// </summary>
    public static class XmlHelper<TI, T>
        where TI : IModelSchemaHelper
        where T : TI, new()
    {
        private static readonly TI mHelper = new T();

        public static int GetErrorCode(XElement errWarn)
        {
            return mHelper.GetErrorCode(errWarn);
        }
    }
}
