/*
 * Holds one log entry (timestamp taken at construction, severity, device and message) and renders
 * it as a CSV line with a matching static header. The header and line methods both produce five
 * fields in the same order: timestamp, serial number, name, severity, message. The fields are
 * joined by the separator, the row ends with a line break, and every field passes through
 * ToCsvValue for quoting. Each method rejects a NUL, double-quote or newline separator with
 * ArgumentException.
 */
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.FwUpdater;
using System;
using System.Linq;
using System.Text;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.FwUpdateWizard
{
    using TSRes = Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources;

    internal class LogItem
    {
        #region Properties

        public DateTime DateTime { get; private set; }
        public Severity Severity { get; private set; }
        public DeviceModel Device { get; private set; }
        public string Message { get; private set; }

        #endregion
        #region Constructors

        public LogItem(DeviceModel device, Severity severity, string message)
        {
            // Local time at creation rather than at writing, so every collector shows when the
            // message was logged.
            DateTime = DateTime.Now;
            Device = device;
            Severity = severity;
            Message = message;
        }

        #endregion
        #region Methods

        public static string GetCsvHeaderLine(char separator)
        {
            if (separator == char.MinValue)
                throw new ArgumentException("separator");
            if (separator == '\"')
                throw new ArgumentException("separator");
            if (separator == '\n')
                throw new ArgumentException("separator");

            var builder = new StringBuilder();

            {
                var nameValue = ToCsvValue(Resources.FwUpdateWizard_TimestampLabel, separator);
                builder.Append(nameValue);
            }
            
            builder.Append(separator);

            {
                var nameValue = ToCsvValue(TSRes.GeneralStrings_SerialNumber, separator);
                builder.Append(nameValue);
            }
            
            builder.Append(separator);

            {
                var nameValue = ToCsvValue(TSRes.GeneralStrings_Name, separator);
                builder.Append(nameValue);
            }
            
            builder.Append(separator);

            {
                var nameValue = ToCsvValue(Resources.FwUpdateWizard_SeverityLabel, separator);
                builder.Append(nameValue);
            }
            
            builder.Append(separator);

            {
                var messageValue = ToCsvValue(Resources.FwUpdateWizard_MessageLabel, separator);
                builder.AppendLine(messageValue);
            }

            return builder.ToString();
        }

        public string ToCsvLine(char separator)
        {
            if (separator == char.MinValue)
                throw new ArgumentException("separator");
            if (separator == '\"')
                throw new ArgumentException("separator");
            if (separator == '\n')
                throw new ArgumentException("separator");

            var builder = new StringBuilder();

            {
                // Formatted in the current culture; if the resulting text contains the separator,
                // ToCsvValue quotes the field.
                var stringValue = string.Format("{0} {1}", DateTime.ToShortDateString(), DateTime.ToLongTimeString());
                var value = ToCsvValue(stringValue, separator);
                builder.Append(value);
            }
            
            builder.Append(separator);

            {
                string stringValue = null;
                if (Device != null)
                {
                    // Zero-padded to eight digits, e.g. serial 1234 becomes 00001234. Without a
                    // device the field is eight dashes instead.
                    stringValue = string.Format("{0:D8}", Device.SerialNumber);
                }
                else
                {
                    stringValue = new string('-', 8);
                }

                var value = ToCsvValue(stringValue, separator);
                builder.Append(value);
            }

            builder.Append(separator);

            // The name field stays empty unless every link in this chain is non-null, but its
            // separator is still appended, so each row keeps five columns.
            if (Device != null && Device.TcTreeItemXml != null && Device.TcTreeItemXml.TcTreeItem != null && Device.TcTreeItemXml.TcTreeItem.Name != null)
            {
                var value = ToCsvValue(Device.TcTreeItemXml.TcTreeItem.Name, separator);
                builder.Append(value);
            }

            builder.Append(separator);

            {
                var stringValue = Severity.ToText();
                var value = ToCsvValue(stringValue, separator);
                builder.Append(value);
            }
            
            builder.Append(separator);

            {
                var value = ToCsvValue(Message, separator);
                // AppendLine ends the row with Environment.NewLine, matching the header row.
                builder.AppendLine(value);
            }

            return builder.ToString();
        }

        #endregion
        #region Helpers

        /// <summary>
        /// Escapes one field. Null or empty becomes an empty string, and embedded quotes are
        /// doubled. The value is wrapped in quotes if it had a quote, starts or ends with
        /// whitespace, or contains a newline or the separator. Example with a tab separator: say
        /// "hi" becomes "say ""hi""", a value with a leading space is wrapped in quotes unchanged,
        /// and plain text such as Info is returned as is.
        /// </summary>
        static string ToCsvValue(string value, char separator)
        {
            if (separator == char.MinValue)
                throw new ArgumentException("separator");
            if (separator == '\"')
                throw new ArgumentException("separator");
            if (separator == '\n')
                throw new ArgumentException("separator");

            if (string.IsNullOrEmpty(value))
                return string.Empty;

            //  quotes required?
            var requiresQuotes = false;

            //  is there a quote in value?
            if (value.Contains('\"'))
            {
                //  double quotes!
                value = value.Replace("\"", "\"\"");
                requiresQuotes = true;
            }

            requiresQuotes |= char.IsWhiteSpace(value.First());
            requiresQuotes |= char.IsWhiteSpace(value.Last());
            // Only a newline character triggers quoting here; a lone carriage return does not.
            requiresQuotes |= value.Contains('\n');
            requiresQuotes |= value.Contains(separator);

            if (!requiresQuotes)
                return value;

            var result = string.Format(
                "\"{0}\"",
                value);

            return result;
        }

        #endregion
    }
}
