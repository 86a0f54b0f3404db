/*
 * Adapts the safety project node to the automation tree item interface and adds a commands section
 * to its custom XML. When writing, it emits a Commands element holding an inactive template Export
 * command. It then appends the project's multi-setting commands when a handler exists. When
 * reading, it runs Export, multi-setting and documentation commands, in that order, and ORs their
 * results. Commands are found either directly under the definition element or inside Commands. A
 * command that throws is wrapped and collected in the error list, so the remaining commands still
 * run.
 */
namespace Privalix.SALDesigner.Automation
{
    using EnvDTE;
    using TCatSysManagerLib;
    using global::TwinCAT.XAE.Automation;
    using Microsoft.VisualStudio.Project;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Runtime.InteropServices;
    using System.Xml;
    using System.Xml.XPath;
    using Privalix.SALDesigner.TC3CustomCode.SafetyProject.MultiSettingHandling;

    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    [ComDefaultInterface(typeof(ITcSmTreeItem3))]
    public partial class SafetyTreeItemProjectAdapter : TcSafTreeItemAdapter
    {
        // Elements of the commands section of the project's XML: export commands with their
        // active flag, target file and format.
        private const string XML_ROOT_COMMANDS = "Commands";
        private const string XML_CMD_EXPORT = "Export";
        private const string XML_CMD_ACTIVE = "Active";
        private const string XML_CMD_EXPORT_PARAM_FILE = "File";
        private const string XML_CMD_EXPORT_PARAM_FORMAT = "Format";
        private const string XML_CMD_GENERATE_DOCUMENTATION = "GenerateDocumentation";

        /// <summary>
        /// Set true in the constructor and never changed in this class, so OnProduceCustomXml
        /// always writes the commands section.
        /// </summary>
        private readonly bool _showCommands;

        internal SafetyTreeItemProjectAdapter(HierarchyNode hierarchy, int subType)
            : base(hierarchy, TREEITEMTYPES.TREEITEMTYPE_SAF_APP, subType, "Safety Project")
        {
            _showCommands = true;
        }

        protected override string XmlDefRoot
        {
            get
            {
                return "SafetyProjectDef";
            }
        }

        protected override ITcSmTreeItem3 OnTcImportChild(string fileName, HierarchyNode previousSibling, bool bReconnect, string childName)
        {
            return base.OnTcImportChild(fileName, previousSibling, bReconnect, childName);
        }

        protected override ITcSmTreeItem OnTcCreateChild(string childName, int subType, HierarchyNode previousSibling, object vInfo)
        {
            return base.OnTcCreateChild(childName, subType, previousSibling, vInfo);
        }

        public override void OnProduceCustomXml(bool recursive, XmlTextWriter writer)
        {
            if (_showCommands)
            {
                WriteCommands(writer);
            }
        }

        public override bool OnConsumeCustomXml(XPathDocument doc, XPathNavigator defElementCursor, IList<Exception> errors)
        {
            // Stays false when no commands are found, or when every handler that runs reports
            // false.
            var result = false;

            if (defElementCursor != null)
            {
                // Example: the query becomes "Export | Commands/Export", which matches Export
                // elements both directly under the definition element and nested in Commands.
                var query = string.Format("{1} | {0}/{1}", XML_ROOT_COMMANDS, XML_CMD_EXPORT);
                var cmds = defElementCursor.Select(query);
                if (cmds.Count > 0)
                {
                    // read in commands
                    result |= OnExportFiles(cmds, errors);
                }

                // The same union query, built for the multi-setting element name.
                var cmdMultiSetting = defElementCursor.Select(string.Format("{1} | {0}/{1}", XML_ROOT_COMMANDS, MultiSetting.XML_ROOT));
                if (cmdMultiSetting.Count > 0)
                {
                    // read in commands
                    result |= OnWriteMultiSettingCmd(cmdMultiSetting, errors);
                }

                // Documentation commands (the project's OnGenerateDocumentation reads their settings
                // and File) are looked up with the same two layouts, after the others.
                foreach (XPathNavigator cmd in defElementCursor.Select(string.Format("{1} | {0}/{1}", XML_ROOT_COMMANDS, XML_CMD_GENERATE_DOCUMENTATION)))
                {
                    result |= Project.OnGenerateDocumentation(cmd, errors);
                }
            }

            return result;
        }

        private void WriteCommands(XmlTextWriter writer)
        {
            writer.WriteStartElement(XML_ROOT_COMMANDS);

            writer.WriteStartElement(XML_CMD_EXPORT);

            // Holds the default format: the first reported format that is not null or whitespace.
            // It stays empty if the project reports no formats.
            var cmds = string.Empty;
            // Example: formats A and B build "Possible formats: A; B;", which becomes "Possible
            // formats: A; B" once the trailing ';' is trimmed below.
            var sb = new System.Text.StringBuilder("Possible formats:");
            foreach (string fmt in Project.GetSupportedExportFormats())
            {
                if (string.IsNullOrWhiteSpace(cmds))
                {
                    // use the first format as default
                    cmds = fmt;
                }

                sb.Append(" ");
                sb.Append(fmt);
                sb.Append(";");
            }

            // Written as "false", so re-importing this template exports nothing until Active is
            // changed to true.
            writer.WriteElementString(XML_CMD_ACTIVE, XmlConvert.ToString(false));

            writer.WriteElementString(XML_CMD_EXPORT_PARAM_FILE, string.Empty);
            writer.WriteElementString(XML_CMD_EXPORT_PARAM_FORMAT, cmds);
            writer.WriteComment(sb.ToString().TrimEnd(';'));

            // Closes Export before the multi-setting commands, so those end up as siblings inside
            // Commands.
            writer.WriteEndElement();

            if (this.Project.MultiSettingHandler != null)
            {
                Project.MultiSettingHandler.WriteMultiSettingCmd(writer);
            }

            // Closes Commands; every WriteStartElement above has now been matched.
            writer.WriteEndElement();
        }


        /// <summary>
        /// Returns true if any command was inactive or any active export returned true. A command
        /// that throws adds an XmlAutomationException for its node and does not change the result.
        /// </summary>
        private bool OnExportFiles(XPathNodeIterator cmds, IList<Exception> errors)
        {
            var retVal = true;
            var result = false;
            foreach (XPathNavigator cmd in cmds)
            {
                try
                {
                    // A missing Active, File or Format child yields a null node and then an
                    // exception. A non-boolean Active text also throws. Both are caught below, so
                    // only this command is skipped.
                    if (XmlConvert.ToBoolean(cmd.SelectSingleNode(XML_CMD_ACTIVE).Value))
                    {
                        var nvFileName = cmd.SelectSingleNode(XML_CMD_EXPORT_PARAM_FILE);
                        var nvFormat = cmd.SelectSingleNode(XML_CMD_EXPORT_PARAM_FORMAT);

                        result |= Project.Export(nvFileName.Value, nvFormat.Value);
                    }
                    else
                    {
                        // An inactive command counts as success.
                        result |= retVal;
                    }
                }
                catch (Exception exc)
                {
                    var ex = new XmlAutomationException(cmd, exc);
                    errors.Add(ex);
                }
            }

            return result;
        }

        /// <summary>
        /// Uses the same pattern as OnExportFiles: each command goes to the project's multi-setting
        /// handler. When there is no handler, the command counts as success.
        /// </summary>
        private bool OnWriteMultiSettingCmd(XPathNodeIterator cmds, IList<Exception> errors)
        {
            var retVal = true;
            var result = false;
            foreach (XPathNavigator cmd in cmds)
            {
                try
                {
                    if (this.Project.MultiSettingHandler != null)
                    {
                        result |= Project.MultiSettingHandler.OnWriteMultiSettingCmd(cmd, errors);
                    }
                    else
                    {
                        result |= retVal;
                    }
                }
                catch (Exception exc)
                {
                    // Errors are recorded per command node, so one bad command does not stop the
                    // rest.
                    var ex = new XmlAutomationException(cmd, exc);
                    errors.Add(ex);
                }
            }

            return result;
        }
    }
}
