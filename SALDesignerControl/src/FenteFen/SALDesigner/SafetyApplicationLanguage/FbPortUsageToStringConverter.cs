/*
 * Builds the display text of a function block port usage from bound values, which are sorted by
 * runtime type rather than position. At most one FunctionBlockPort, one string and one
 * ICrossFileReferenceUpdator may be bound; a second of any of these throws, and other values are
 * collected into a separate list. A missing or unusable port gives a fixed message. A port whose
 * SafetyApplication returns false from IsFileExtensionSalCallback shows its LocalReferenceLinkPath
 * alone; otherwise the path is prefixed with the name of the model that holds the port, found
 * through the updater's SafetyDsl. The converter works one way only.
 */
using Privalix.TwinCAT.XAE.Vsx.TwinSafe;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties;
using Microsoft.VisualStudio.Modeling;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Data;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.ApplicationLanguageHandling;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
    public class FbPortUsageToStringConverter : IMultiValueConverter
    {
        /// <summary>
        /// Shown whenever the port cannot be used or no updater is bound for a port that needs a
        /// model prefix.
        /// </summary>
        private static string MissingPort = "[FunctionBlock Port does not exist anymore]";

        /// <param name="values">
        /// [0] - FunctionBlockPort instance
        /// [1] - string argument, FunctionBlockPort text
        /// [2] - ICrossFileReferenceUpdator
        /// [3] - (optional) multi-selected items 
        /// </param>
        /// <returns>Composed text of FbPortUsage</returns>
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Only string targets are served; other target types get UnsetValue.
            if (targetType != typeof(string))
            {
                return DependencyProperty.UnsetValue;
            }

            FunctionBlockPort functionBlockPort = null;
            string argumentText = null;
            ICrossFileReferenceUpdator crossFileReferenceUpdator = null;
            List<object> multiSelectedObjects = new List<object>();
            // Values are classified by type in order. A second port or a second string throws
            // Exception, and a second updater throws ArgumentException; any value of another type,
            // including null, is added to multiSelectedObjects.
            for (int i = 0; i < values.Length; i++)
            {
                if (values[i] is FunctionBlockPort)
                {
                    if (functionBlockPort != null)
                    {
                        throw new Exception(ErrorLists.FbPortUsageConverters_FunctionBlockPort);
                    }
                    functionBlockPort = (FunctionBlockPort)values[i];
                }
                else if (values[i] is string)
                {
                    if (argumentText != null)
                    {
                        throw new Exception(ErrorLists.FbPortUsageConverters_PortLocalReferenceLinkPath);
                    }
                    argumentText = (string)values[i];
                }
                else if (values[i] is ICrossFileReferenceUpdator)
                {
                    if (crossFileReferenceUpdator != null) { throw new ArgumentException(ErrorLists.SafetyApplicationExtensions_ICrossFileReferenceUpdator); }
                    crossFileReferenceUpdator = (ICrossFileReferenceUpdator)values[i];
                }
                else
                {
                    multiSelectedObjects.Add(values[i]);
                }
            }

            // Deleted or deleting ports, and ports whose store is missing or mid-serialization,
            // are not read further.
            if (functionBlockPort == null || functionBlockPort.IsDeleted || functionBlockPort.IsDeleting || functionBlockPort.Store == null || functionBlockPort.Store.InSerializationTransaction)
            {
                return MissingPort;
            }

            // The displayed text comes from the port itself, replacing any bound string.
            argumentText = functionBlockPort.LocalReferenceLinkPath;

            // Example: a port in an application returning false from IsFileExtensionSalCallback
            // shows just its LocalReferenceLinkPath, with no model prefix.
            if (functionBlockPort.SafetyApplication != null && !functionBlockPort.SafetyApplication.IsFileExtensionSalCallback())
            {
                return argumentText;
            }

            // The model prefix needs the updater, so without it the missing-port message is shown.
            if (crossFileReferenceUpdator == null)
            {
                return MissingPort;
            }

            // Stays as the prefix when there is no handler, its language is not a SafetyDsl, or no
            // model contains the port.
            string modelName = "???";
            if (crossFileReferenceUpdator.ApplicationLanguageHandler != null && crossFileReferenceUpdator.ApplicationLanguageHandler.ApplicationLanguage != null)
            {
                var dsl = crossFileReferenceUpdator.ApplicationLanguageHandler.ApplicationLanguage as SafetyDsl;
                if (dsl != null)
                {
                    // The first model whose store has an element with the port's Id supplies the
                    // name; later models are not searched.
                    foreach (SafetyApplication app in dsl.GetFreshestModels())
                    {
                        if (app.Store.ElementDirectory.FindElement(functionBlockPort.Id) != null)
                        {
                            modelName = dsl.GetModelName(app);
                            break;
                        }
                    }
                }
            }

            // Example: a model name M and a path P give "M.P"; an unmatched model gives "???.P".
            argumentText = string.Format("{0}.{1}", modelName, argumentText);
            return argumentText;
        }

        /// <summary>
        /// Only one-way binding is supported.
        /// </summary>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
