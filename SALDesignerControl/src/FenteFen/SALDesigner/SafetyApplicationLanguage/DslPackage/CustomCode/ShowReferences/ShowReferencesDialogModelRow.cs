using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.DslPackage.CustomCode.ShowReferences
{
    /// <summary>
    /// One end of a reference: the usage or port (Item) and the text shown for it (Name).
    /// </summary>
    public class ReferenceUsage
    {
        public ReferenceUsage(object item, string name)
        {
            Item = item;
            Name = name;
        }

        public object Item { get; private set; }

        public string Name { get; private set; }

        public override string ToString()
        {
            return Name;
        }
    }

    /// <summary>
    /// One cell of the references table: the text shown and filtered.
    /// </summary>
    public class ShowReferencesDialogModelCell
    {
        public ShowReferencesDialogModelCell(string value)
        {
            Value = value ?? string.Empty;
        }

        public string Value { get; private set; }

        public override string ToString()
        {
            return Value;
        }
    }

    /// <summary>
    /// One row of the references table: a variable or a link, its kind, where it is assigned
    /// (written) and where it is used (read), its comment and the container that holds it.
    /// </summary>
    public class ShowReferencesDialogModelRow : IDataGridContent
    {
        public ShowReferencesDialogModelRow(string variableName, VariableType variableType, string comment, string container)
        {
            VariableName = new ShowReferencesDialogModelCell(variableName);
            Type = variableType;
            VariableType = new ShowReferencesDialogModelCell(GetDescription(variableType));
            Comment = new ShowReferencesDialogModelCell(comment);
            Container = new ShowReferencesDialogModelCell(container);
            Assignment = new List<ReferenceUsage>();
            Usage = new List<ReferenceUsage>();
        }

        public ShowReferencesDialogModelCell VariableName { get; private set; }

        public VariableType Type { get; private set; }

        public ShowReferencesDialogModelCell VariableType { get; private set; }

        public ShowReferencesDialogModelCell Comment { get; private set; }

        public ShowReferencesDialogModelCell Container { get; private set; }

        public List<ReferenceUsage> Assignment { get; private set; }

        public List<ReferenceUsage> Usage { get; private set; }

        public string AssignmentText
        {
            get { return string.Join(", ", Assignment.Select(i => i.Name)); }
        }

        public string UsageText
        {
            get { return string.Join(", ", Usage.Select(i => i.Name)); }
        }

        /// <summary>
        /// The description of a variable type (its LocalizedDescription).
        /// </summary>
        public static string GetDescription(VariableType variableType)
        {
            var field = typeof(VariableType).GetField(variableType.ToString());
            var attribute = field?.GetCustomAttributes(typeof(DescriptionAttribute), false).OfType<DescriptionAttribute>().FirstOrDefault();
            return attribute != null ? attribute.Description : variableType.ToString();
        }

        public List<string> GetHeaders()
        {
            return new List<string> { "Variable", "Type", "Assignment", "Usage", "Comment", "Container" };
        }

        public List<string> GetRow(bool withDoubleQuots, CultureInfo cultureInfo)
        {
            var values = new List<string> { VariableName.Value, VariableType.Value, AssignmentText, UsageText, Comment.Value, Container.Value };
            if (withDoubleQuots)
            {
                values = values.Select(i => "\"" + i.Replace("\"", "\"\"") + "\"").ToList();
            }
            return values;
        }
    }
}
