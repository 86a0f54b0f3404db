/*
 * Exercises the new-project generator, the add-group wizard and the template evaluator without
 * Visual Studio. Each wizard test writes into its own new temp directory and reads the template
 * description files from a subfolder of the test's base directory. The group wizard is given a
 * RealProxy double in place of the EnvDTE project interfaces, which records added items and saves
 * so the test can check what the wizard did to the project. The template tests pin down condition
 * evaluation, handling of trailing partial markers and the exceptions for unknown symbols and
 * malformed markers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using EnvDTE;
using TcSafePlcWizard;
using TcTwinSafeGroupWizard;
using WizardToolLibrary;
using WizardToolLibrary.TemplateProcessing;
using Xunit;

namespace Tests.Wizards
{
    public class WizardTests
    {
        /// <summary>
        /// A GUID in "N" format (32 hex digits, no hyphens) gives each call a fresh directory, so
        /// tests never see each other's files.
        /// </summary>
        static string NewDir()
        {
            var dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        static string Shipped(string part, string file)
        {
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, part, file);
        }

        // The new-project generator renders the file set of the chosen target system and
        // language (what Execute does once the dialog is confirmed).
        [Fact]
        public void NewProjectGeneratorRendersFilesOfChosenTargetAndLanguage()
        {
            // Only the parent is created here; the Plant folder has to be made by the generator
            // for the reads below to succeed.
            var projectDir = Path.Combine(NewDir(), "Plant");
            object[] context = { WizardContextParameters.vsWizardNewProject, "Plant", projectDir, "inst", false, "", true };
            // For this wizard the default target/language pair comes first, then one triple per
            // target system: target, language and template description file.
            object[] custom = { "HSafetyPLC", "GraphicalEditor",
                "HSafetyPLC", "GraphicalEditor", Shipped("TcSafePlcWizard", "GraphicalEditor.xml"),
                "TSafetyPLC", "SafetyC", Shipped("TcSafePlcWizard", "SafetyC.xml") };
            var contextParameters = new WizardContextParameters(ref context);
            var customParameters = new TcSafePlcWizardCustomParameters(ref custom);
            // Sets the selection the confirmed dialog would make.
            customParameters.SelectedTargetSystem = Resource.TSafetyPLC;
            customParameters.SelectedProgLanguage = Resource.SafetyC;

            new TcSafePlcProjectGenerator(null, contextParameters, customParameters, "TSafetyPLC", "SafetyC", "Tester", "PlantInt").GenerateProject();

            var project = File.ReadAllText(Path.Combine(projectDir, "Plant.splcproj"));
            Assert.Contains("<TargetSystem>TSafetyPLC</TargetSystem>", project);
            Assert.Contains("<ProgrammingLanguage>SafetyC</ProgrammingLanguage>", project);
            Assert.Contains("<Worker>Tester</Worker>", project);
            Assert.Contains("<IntProjName>PlantInt</IntProjName>", project);
            Assert.Contains(@"TwinSafeGroup1\Source Files\TwinSafeGroup1.cpp", project);
            // No .sal reference and no leftover "[!" markers show that the SafetyC file set was
            // chosen and every template was fully rendered.
            Assert.DoesNotContain(".sal", project);
            Assert.DoesNotContain("[!", project);
            var source = File.ReadAllText(Path.Combine(projectDir, "TwinSafeGroup1", "Source Files", "TwinSafeGroup1.cpp"));
            Assert.Contains("TwinSafeGroup1.cpp of Plant", source);
            Assert.Contains(DateTime.Now.ToString("yyyy-MM-dd") + " by Tester", source);
            Assert.True(File.Exists(Path.Combine(projectDir, "TwinSafeGroup1", "Header Files", "TwinSafeGroup1.h")));
            Assert.False(File.Exists(Path.Combine(projectDir, "TwinSafeGroup1", "TwinSafeGroup1.sal")));
        }

        // The add-group wizard run the way Visual Studio runs it for an Add Item.
        [Fact]
        public void GroupWizardExecuteGeneratesGroupFilesIntoTheProject()
        {
            var projectDir = NewDir();
            var project = new DteDouble(typeof(Project)) { FullName = Path.Combine(projectDir, "Plant.splcproj") };
            // Calls on this proxy, cast to the ProjectItems interface, arrive in DteDouble.Invoke.
            var items = (ProjectItems)project.Items.GetTransparentProxy();
            object[] context = { WizardContextParameters.vsWizardAddItem, "Plant", items, projectDir, "GroupA", "inst", true };
            // Here the target/language triples come first and the default pair comes last.
            object[] custom = {
                "HSafetyPLC", "GraphicalEditor", Shipped("TcTwinSafeGroupWizard", "GraphicalEditor.xml"),
                "TSafetyPLC", "SafetyC", Shipped("TcTwinSafeGroupWizard", "SafetyC.xml"),
                "HSafetyPLC", "GraphicalEditor" };
            // Starting from Cancel proves that Execute itself set Success.
            var result = wizardResult.wizardResultCancel;

            new TcTwinSafeGroupWizardClass().Execute(null, IntPtr.Zero, ref context, ref custom, ref result);

            Assert.Equal(wizardResult.wizardResultSuccess, result);
            var sal = File.ReadAllText(Path.Combine(projectDir, "GroupA", "GroupA.sal"));
            Assert.Contains("notes=\"GroupA of Plant, " + DateTime.Now.ToString("yyyy-MM-dd") + ", " + Environment.UserName + "\"", sal);
            // Only GroupA was added to the project's own collection; items added inside the folder
            // go to that folder's separate collection.
            Assert.Equal(new[] { "GroupA" }, project.Items.Names);
            Assert.Equal(1, project.Saves);
            // The GraphicalEditor target produces the .sal file but no C++ source.
            Assert.False(File.Exists(Path.Combine(projectDir, "GroupA", "GroupA.cpp")));
        }

        // The evaluator: conditions pick branches by defined symbols; an unknown symbol in an
        // output statement stops the rendering.
        [Fact]
        public void TemplateConditionsAndUnknownSymbol()
        {
            var generator = new TemplateGenerator();
            generator.AddSymbol("A", "1");
            generator.AddSymbol("NAME", "Pump");
            // B is undefined, so "A && B" is false and gives "not ab", while "(B || A)" is true
            // and outputs Pump.
            const string template = "[!if A && B]ab[!else]not ab[!endif]-[!if (B || A)][!output NAME][!endif]";

            Assert.Equal("not ab-Pump", generator.RenderString(template));
            // An unknown symbol's KeyNotFoundException propagates out of RenderString.
            Assert.Throws<KeyNotFoundException>(() => generator.RenderString(template + "[!output MISSING]"));
        }

        // Text that ends in the first character of a longer operator or marker ("!" of "!=",
        // "[!e" of "[!else") is rendered whole.
        [Fact]
        public void TemplateEndingInAnOperatorCharacterIsRenderedWhole()
        {
            var generator = new TemplateGenerator();

            // "!" could begin "!=" and "[!e" could begin "[!else"; neither may be held back or
            // dropped at the end of the text.
            Assert.Equal("Ready!", generator.RenderString("Ready!"));
            Assert.Equal("a [!e", generator.RenderString("a [!e"));
        }

        // A stray marker after text, or an if whose closing marker is missing or malformed after
        // some text, stops the rendering instead of dropping the rest of the template.
        [Fact]
        public void MalformedTemplateIsRefused()
        {
            var generator = new TemplateGenerator();
            generator.AddSymbol("A", "1");

            // Assert.Throws requires exactly System.Exception, not a subclass; the cases are a
            // stray endif, an if with no endif, and a malformed closing marker.
            Assert.Throws<Exception>(() => generator.RenderString("x [!endif] y"));
            Assert.Throws<Exception>(() => generator.RenderString("x [!if A]y"));
            Assert.Throws<Exception>(() => generator.RenderString("[!if A]x [!if A]y[!endif[!endif]]"));
        }

        // A test double of the EnvDTE project and its item collections: it records the items
        // added and the saves; members the wizards do not call throw.
        class DteDouble : RealProxy
        {
            public string FullName;
            public string Name;
            public int Saves;
            public DteDouble Items;
            public DteDouble Project;
            public readonly List<string> Names = new List<string>();
            public readonly List<object> Children = new List<object>();

            /// <summary>
            /// A project double builds its item collection with a back-reference, so
            /// get_ContainingProject on that collection returns the project.
            /// </summary>
            public DteDouble(Type type) : base(type)
            {
                if (type == typeof(Project))
                {
                    Items = new DteDouble(typeof(ProjectItems)) { Project = this };
                }
            }

            /// <summary>
            /// Dispatches on the called member's name; property reads arrive as get_ methods.
            /// </summary>
            public override IMessage Invoke(IMessage msg)
            {
                var call = (IMethodCallMessage)msg;
                object result;
                switch (call.MethodName)
                {
                    case "get_FullName": result = FullName; break;
                    case "get_Name": result = Name; break;
                    // Doubles without a collection answer get_ProjectItems with null.
                    case "get_ProjectItems": result = Items == null ? null : Items.GetTransparentProxy(); break;
                    case "get_ContainingProject": result = Project.GetTransparentProxy(); break;
                    case "Save": Saves++; result = null; break;
                    // Enumerating a collection yields the proxies of the items added to it, in the
                    // order they were added.
                    case "GetEnumerator": result = ((IEnumerable)Children).GetEnumerator(); break;
                    case "AddFromFile":
                    case "AddFolder":
                        // The item is named after the last path segment of the first argument, for
                        // example a path ending in GroupA gives GroupA, and it gets its own empty
                        // collection tied to the same project.
                        var item = new DteDouble(typeof(ProjectItem)) { Name = Path.GetFileName((string)call.Args[0]) };
                        item.Items = new DteDouble(typeof(ProjectItems)) { Project = Project };
                        Names.Add(item.Name);
                        result = item.GetTransparentProxy();
                        Children.Add(result);
                        break;
                    // Any member not listed fails the test, which exposes wizard calls the double
                    // does not model.
                    default: throw new NotSupportedException(call.MethodName);
                }
                // Returns the result with no out arguments on the caller's call context.
                return new ReturnMessage(result, null, 0, call.LogicalCallContext, call);
            }
        }
    }
}
