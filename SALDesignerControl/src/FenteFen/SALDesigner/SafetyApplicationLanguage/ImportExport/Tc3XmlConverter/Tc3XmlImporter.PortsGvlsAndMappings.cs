/*
 * Fills the designer's imported ports from the deserialized export elements, and checks the
 * export's global variable names and its mappings. Each port initializer takes an import info
 * wrapper and the target port, then copies the data type, deviation, channel, substitute, reset
 * and comment settings. Problems are gathered in a ConversionMessages collection, and most steps
 * return as soon as that collection reports Failed. A two-channel input is set up from a master
 * and slave element pair, with the discrepancy time choosing between a two-channel interface and
 * the single-channel or deactivated states. Mapping import first rejects target ids that are used
 * more than once, then resolves each mapping's ids and dispatches on the element types found.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.ImportExport.Tc3XmlConverter
{
    internal partial class Tc3XmlImporter : ISafetyProjectImporter { 
        /// <summary>
        /// Sets up a two-channel input from a master element and a slave element. It returns early
        /// with argument errors when either imported port is null. Either import info may be null,
        /// and a null info counts as an inactive channel. The data type from each element is
        /// validated and applied to its own port, but every channel setting is written onto the
        /// master port.
        /// </summary>
        private ConversionMessages InitializePorts(
            Tc3XmlImporter.InPortImportInfo masterImportInfo,
            SafetyApplicationLanguage.InPort masterImported,
            Tc3XmlImporter.InPortImportInfo slaveImportInfo,
            SafetyApplicationLanguage.InPort slaveImported,
            bool setDiscTime,
            int discTime)
        {
            // Messages accumulate here so that both null-argument errors can be reported together
            // before the first Failed check.
            ConversionMessages messages = new ConversionMessages();
            // Links each import info to its imported port whenever both exist, even if the other
            // side then fails validation.
            if (masterImportInfo != null && masterImported != null) {
                masterImportInfo.ImportedObject = masterImported;
            }
            if (slaveImportInfo != null && slaveImported != null) {
                slaveImportInfo.ImportedObject = slaveImported;
            }
            if (masterImported == null) {
                messages.InvalidArgumentNull(GetType().Name, "masterImported");
            }
            if (slaveImported == null) {
                messages.InvalidArgumentNull(GetType().Name, "slaveImported");
            }
            if (messages.Failed)
            {
                return messages;
            }
            // A zero discrepancy time cancels the two-channel request. With setDiscTime true and
            // discTime 0 the flag becomes false, and the channel interface is then chosen from the
            // Active flags instead.
            setDiscTime &= (discTime != 0);
            try
            {
                // Only an explicitly specified Type overrides the port's data type; otherwise the
                // port keeps its current PortDataType.
                if (masterImportInfo != null && masterImportInfo.DeserializedElement.TypeSpecified)
                {
                    TwinSAFEFBPortDataType specifiedDataType;
                    // An export type with no designer equivalent (anything other than BIT, UINT,
                    // INT, UDINT or DINT) is reported as a parse failure and ends the method.
                    if (!this.TryGetFBPortDataType(
                            masterImportInfo.DeserializedElement.Type, out specifiedDataType))
                    {
                        messages.ParsingElementValueFailed("Type", masterImportInfo.DeserializedElement.Type.ToString(), typeof(TwinSAFEFBPortDataType));
                    }
                    if (messages.Failed)
                    {
                        return messages;
                    }
                    // A recognised type is still rejected when the port does not list it among its
                    // possible data types.
                    if (!masterImported.PossibleDataTypes.Contains(specifiedDataType))
                    {
                        messages.InvalidSetting(masterImportInfo.Name, specifiedDataType);
                    }
                    if (messages.Failed)
                    {
                        return messages;
                    }
                    // PortDataType holds the integer value of the enum, not the enum itself.
                    masterImported.PortDataType = (int)specifiedDataType;
                }
                // The slave element's type is parsed and reported in the same way and is stored on
                // the slave port.
                if (slaveImportInfo != null && slaveImportInfo.DeserializedElement.TypeSpecified)
                {
                    TwinSAFEFBPortDataType specifiedDataType;
                    if (!this.TryGetFBPortDataType(
                            slaveImportInfo.DeserializedElement.Type, out specifiedDataType))
                    {
                        messages.ParsingElementValueFailed("Type", slaveImportInfo.DeserializedElement.Type.ToString(), typeof(TwinSAFEFBPortDataType));
                    }
                    if (messages.Failed)
                    {
                        return messages;
                    }
                    if (!masterImported.PossibleDataTypes.Contains(specifiedDataType))
                    {
                        messages.InvalidSetting(slaveImportInfo.Name, specifiedDataType);
                    }
                    if (messages.Failed)
                    {
                        return messages;
                    }
                    slaveImported.PortDataType = (int)specifiedDataType;
                }
                // Ports that carry the IsMasterPort flag after the legacy filter conversion never
                // receive a MaxDeviation from the export.
                bool masterIsNoMasterPort = !masterImported.Filter.LegacyToCurrentValue().HasFlag(
                        FunctionBlockPortConnectableFilter.IsMasterPort);
                bool slaveIsNoMasterPort = !slaveImported.Filter.LegacyToCurrentValue().HasFlag(
                        FunctionBlockPortConnectableFilter.IsMasterPort);
                
                // MaxDeviation is copied only when the element actually specifies it, so a missing
                // attribute leaves the port's existing value in place.
                if (masterImportInfo!=null && masterIsNoMasterPort && (masterImportInfo.DeserializedElement.MaxDeviationSpecified))
                {
                    masterImported.MaxDeviation = masterImportInfo.DeserializedElement.MaxDeviation;
                }
                if (slaveImportInfo != null && slaveIsNoMasterPort && (slaveImportInfo.DeserializedElement.MaxDeviationSpecified))
                {
                    slaveImported.MaxDeviation = slaveImportInfo.DeserializedElement.MaxDeviation;
                }

                // ChannelInterface
                if (setDiscTime) {
                    masterImported.ChannelInterface =
                        Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.SA_FB_Port_Status_Two_Channel;
                    // The discrepancy time is stored as invariant-culture text, so 500 becomes
                    // "500" on every locale.
                    masterImported.DiscrepancyTime = discTime.ToString(System.Globalization.CultureInfo.InvariantCulture);
                    masterImported.Deactivate1 = this.GetInPortDeactivateValue(masterImportInfo, Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.SA_FB_Port_Status_BreakContactIdentifier);
                    masterImported.Deactivate2 = this.GetInPortDeactivateValue(slaveImportInfo, Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.SA_FB_Port_Status_BreakContactIdentifier);
                } else if(masterImportInfo != null && masterImportInfo.DeserializedElement.Active && slaveImportInfo != null && slaveImportInfo.DeserializedElement.Active) {
                    masterImported.ChannelInterface =
                        Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.SA_FB_Port_Status_Single_Channel_Both_Activated;
                    masterImported.DiscrepancyTime = string.Empty;
                    masterImported.Deactivate1 = this.GetInPortDeactivateValue(masterImportInfo, Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.SA_FB_Port_Status_BreakContactIdentifier);
                    masterImported.Deactivate2 = this.GetInPortDeactivateValue(slaveImportInfo, Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.SA_FB_Port_Status_BreakContactIdentifier);
                } else if (masterImportInfo != null && masterImportInfo.DeserializedElement.Active) {
                    masterImported.ChannelInterface =
                        Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.SA_FB_Port_Status_Single_Channel_Activated;
                    masterImported.DiscrepancyTime = string.Empty;
                    masterImported.Deactivate1 = this.GetInPortDeactivateValue(masterImportInfo, Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.SA_FB_Port_Status_BreakContactIdentifier);
                    masterImported.Deactivate2 = string.Empty;
                } else if (slaveImportInfo != null && slaveImportInfo.DeserializedElement.Active) {
                    masterImported.ChannelInterface =
                        Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.SA_FB_Port_Status_Single_Channel2_Activated;
                    masterImported.DiscrepancyTime = string.Empty;
                    masterImported.Deactivate1 = string.Empty;
                    masterImported.Deactivate2 = this.GetInPortDeactivateValue(slaveImportInfo, Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.SA_FB_Port_Status_BreakContactIdentifier);
                } else if ((masterImportInfo == null || masterImportInfo.DeserializedElement.Active == false) && (slaveImportInfo == null || slaveImportInfo.DeserializedElement.Active == false)) {
                    masterImported.ChannelInterface = "Both Deactivated";
                    masterImported.DiscrepancyTime = string.Empty;
                    masterImported.Deactivate1 = string.Empty;
                    masterImported.Deactivate2 = string.Empty;
                } else
                    throw new Exception("Case not implemented in InitializePorts of InPorts.");

                return messages;
            }
            catch (Exception e)
            {
                // Any exception thrown while the settings are applied becomes a critical message
                // instead of reaching the caller.
                messages.CriticalExceptionCaught(e);
                return messages;
            }
        }

        /// <summary>
        /// Sets up a single input port. A null import info is allowed; in that case the port's
        /// type, deviation, reset time and notes stay unchanged, and the port is only set to the
        /// deactivated interface, and only if that property is visible.
        /// </summary>
        private ConversionMessages InitializePort(
            Tc3XmlImporter.InPortImportInfo inPortImportInfo,
            SafetyApplicationLanguage.InPort inPortImported)
        {
            ConversionMessages messages = new ConversionMessages();
            if (inPortImportInfo != null && inPortImported != null) {
                inPortImportInfo.ImportedObject = inPortImported;
            }
            if (inPortImported == null)
            {
                messages.InvalidArgumentNull(GetType().Name, "inPortImported");
            }
            if (messages.Failed)
            {
                return messages;
            }
            try {
                if (inPortImportInfo != null && inPortImportInfo.DeserializedElement.TypeSpecified)
                {
                    TwinSAFEFBPortDataType specifiedDataType;
                    if (!this.TryGetFBPortDataType(
                            inPortImportInfo.DeserializedElement.Type, out specifiedDataType))
                    {
                        messages.ParsingElementValueFailed("Type", inPortImportInfo.DeserializedElement.Type.ToString(), typeof(TwinSAFEFBPortDataType));
                    }
                    if (messages.Failed)
                    {
                        return messages;
                    }
                    if (!inPortImported.PossibleDataTypes.Contains(specifiedDataType))
                    {
                        messages.InvalidSetting(inPortImportInfo.Name, specifiedDataType);
                    }
                    if (messages.Failed)
                    {
                        return messages;
                    }
                    inPortImported.PortDataType = (int)specifiedDataType;
                }
                // The same IsMasterPort rule as for two-channel ports applies here: only
                // non-master ports take MaxDeviation.
                if (!inPortImported.Filter.LegacyToCurrentValue().HasFlag(
                        FunctionBlockPortConnectableFilter.IsMasterPort))
                {
                    if (inPortImportInfo != null && inPortImportInfo.DeserializedElement.MaxDeviationSpecified)
                    {
                        inPortImported.MaxDeviation = inPortImportInfo.DeserializedElement.MaxDeviation;
                    }
                }
                bool isChannelInterfaceBrowsable = false;
                bool isDeactivate1Browsable = false;
                bool IsDeactivate2Browsable = false;
                // The port's property visibility decides which channel settings are written. If
                // the visibilities cannot be read, the import of this port fails.
                if (!this.TryGetInPortPropertyVisibilities(inPortImported,
                    out isChannelInterfaceBrowsable,
                    out isDeactivate1Browsable,
                    out IsDeactivate2Browsable))
                {
                    messages.GettingPortPropertiesFailed(inPortImported);
                }
                if (messages.Failed)
                {
                    return messages;
                }
                // When ChannelInterface is hidden, neither it nor Deactivate1 is touched.
                if (isChannelInterfaceBrowsable)
                {
                    if (inPortImportInfo != null && inPortImportInfo.DeserializedElement.Active)
                    {
                        // Deactivate1 is filled only when it is visible. It becomes the
                        // make-contact identifier for a negated element and the break-contact
                        // identifier otherwise.
                        inPortImported.ChannelInterface = "Activated";
                        if (isDeactivate1Browsable)
                        {
                            inPortImported.Deactivate1 = this.GetInPortDeactivateValue(inPortImportInfo, Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.SA_FB_Port_Status_BreakContactIdentifier);
                        }
                    }
                    else if (inPortImportInfo == null || !inPortImportInfo.DeserializedElement.Active)
                    {
                        inPortImported.ChannelInterface =
                            Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.SA_FB_Port_Status_Deactivated;
                        inPortImported.Deactivate1 = string.Empty;
                    } else
                        throw new Exception("Case not implemented in InitializePort of InPort.");
                }
                // ResetTime and Comment are copied only when they are present in the export;
                // Comment is stored in Notes.
                if (inPortImportInfo != null && inPortImportInfo.DeserializedElement.ResetTimeSpecified)
                {
                    inPortImported.ResetTime = inPortImportInfo.DeserializedElement.ResetTime;
                }
                if (inPortImportInfo != null && inPortImportInfo.DeserializedElement.CommentSpecified)
                {
                    inPortImported.Notes = inPortImportInfo.DeserializedElement.Comment;
                }

                return messages;
            }
            catch (Exception e)
            {
                messages.CriticalExceptionCaught(e);
                return messages;
            }
        }

        /// <summary>
        /// Sets up an output port from its element. Unlike the input versions it has no exception
        /// handler, so exceptions thrown by the port's setters reach the caller. A null import info
        /// leaves the port unchanged and returns no messages.
        /// </summary>
        private ConversionMessages InitializePort(
            Tc3XmlImporter.OutPortImportInfo outPortImportInfo,
            SafetyApplicationLanguage.OutPort outPortImported)
        {
            ConversionMessages messages = new ConversionMessages();
            if (outPortImportInfo != null && outPortImported != null) {
                outPortImportInfo.ImportedObject = outPortImported;
            }
            if (outPortImported == null)
            {
                messages.InvalidArgumentNull(GetType().Name, "outPortImported");
            }
            if (messages.Failed)
            {
                return messages;
            }
            if (outPortImportInfo != null)
            {
                if (outPortImportInfo.DeserializedElement.TypeSpecified)
                {
                    TwinSAFEFBPortDataType specifiedDataType;
                    if (!this.TryGetFBPortDataType(
                            outPortImportInfo.DeserializedElement.Type, out specifiedDataType))
                    {
                        messages.ParsingElementValueFailed("Type", outPortImportInfo.DeserializedElement.Type.ToString(), typeof(TwinSAFEFBPortDataType));
                    }
                    if (messages.Failed)
                    {
                        return messages;
                    }
                    if (!outPortImported.PossibleDataTypes.Contains(specifiedDataType))
                    {
                        messages.InvalidSetting(outPortImportInfo.Name, specifiedDataType);
                    }
                    if (messages.Failed)
                    {
                        return messages;
                    }
                    outPortImported.PortDataType = (int)specifiedDataType;
                }
                // SubstituteValue is applied to every port, master or not.
                // SubstituteValueGroupNotInRun below is skipped for ports flagged IsMasterPort.
                if (outPortImportInfo.DeserializedElement.SubstituteValueSpecified)
                {
                    outPortImported.ReplacementValue = outPortImportInfo.DeserializedElement.SubstituteValue;
                }
                if (!outPortImported.Filter.LegacyToCurrentValue().HasFlag(
                        FunctionBlockPortConnectableFilter.IsMasterPort))
                {
                    if (outPortImportInfo.DeserializedElement.SubstituteValueGroupNotInRunSpecified)
                    {
                        outPortImported.ReplacementValueGroupNotInRun = outPortImportInfo.DeserializedElement.SubstituteValueGroupNotInRun;
                    }
                }
                if (outPortImportInfo.DeserializedElement.CommentSpecified)
                {
                    outPortImported.Notes = outPortImportInfo.DeserializedElement.Comment;
                }
            }
            return messages;
        }

        /// <summary>
        /// Each numeric overload formats its value with the invariant culture and passes the text
        /// to the string overload, so a double 0.5 becomes "0.5" rather than a comma-decimal form
        /// on any locale.
        /// </summary>
        private ConversionMessages InitializePort(ParameterPort parameterPort, int value)
        {
            return this.InitializePort(
                parameterPort,
                value.ToString(System.Globalization.CultureInfo.InvariantCulture));
        }

        private ConversionMessages InitializePort(ParameterPort parameterPort, uint value)
        {
            return this.InitializePort(
                parameterPort,
                value.ToString(System.Globalization.CultureInfo.InvariantCulture));
        }

        private ConversionMessages InitializePort(ParameterPort parameterPort, ulong value)
        {
            return this.InitializePort(
                parameterPort,
                value.ToString(System.Globalization.CultureInfo.InvariantCulture));
        }

        private ConversionMessages InitializePort(ParameterPort parameterPort, long value)
        {
            return this.InitializePort(
                parameterPort,
                value.ToString(System.Globalization.CultureInfo.InvariantCulture));
        }

        private ConversionMessages InitializePort(ParameterPort parameterPort, float value)
        {
            return this.InitializePort(
                parameterPort,
                value.ToString(System.Globalization.CultureInfo.InvariantCulture));
        }

        private ConversionMessages InitializePort(ParameterPort parameterPort, double value)
        {
            return this.InitializePort(
                    parameterPort,
                    value.ToString(System.Globalization.CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Stores the value text in the port's Timing property. A null port or a null value is
        /// reported and leaves the port unchanged.
        /// </summary>
        private ConversionMessages InitializePort(ParameterPort parameterPort, string value)
        {
            ConversionMessages messages = new ConversionMessages();
            if (parameterPort == null)
            {
                messages.InvalidArgumentNull(GetType().Name, "parameterPort");
            }
            if (value == null)
            {
                messages.InvalidArgumentNull(GetType().Name, "value");
            }
            if (messages.Failed)
            {
                return messages;
            }
            parameterPort.Timing = value;
            return messages;
        }

        /// <summary>
        /// Reads whether ChannelInterface, Deactivate1 and Deactivate2 are browsable for this
        /// particular port, using the type descriptor that an InPortTypeDescriptionProvider builds
        /// for it. A property missing from the descriptor counts as hidden. Returns false, with all
        /// outputs false, for a null port or on any exception.
        /// </summary>
        private bool TryGetInPortPropertyVisibilities(
            SafetyApplicationLanguage.InPort inPort,
            out bool isChannelInterfaceBrowsable,
            out bool isDeactivate1Browsable,
            out bool IsDeactivate2Browsable)
        {
            isChannelInterfaceBrowsable = false;
            isDeactivate1Browsable = false;
            IsDeactivate2Browsable = false;
            if (inPort == null)
            {
                return false;
            }
            try
            {
                InPortTypeDescriptionProvider inPortTypeDescriptionProvider = new InPortTypeDescriptionProvider();
                System.ComponentModel.TypeDescriptionProvider tdp = inPortTypeDescriptionProvider;

                System.ComponentModel.PropertyDescriptorCollection extendedProperties = tdp.GetTypeDescriptor(inPort).GetProperties();
                System.ComponentModel.PropertyDescriptor propertyDescriptorChannelInterface = extendedProperties["ChannelInterface"];
                System.ComponentModel.PropertyDescriptor propertyDescriptorDeactivate1 = extendedProperties["Deactivate1"];
                System.ComponentModel.PropertyDescriptor propertyDescriptorDeactivate2 = extendedProperties["Deactivate2"];
                isChannelInterfaceBrowsable = propertyDescriptorChannelInterface != null && propertyDescriptorChannelInterface.IsBrowsable;
                isDeactivate1Browsable = propertyDescriptorDeactivate1 != null && propertyDescriptorDeactivate1.IsBrowsable;
                IsDeactivate2Browsable = propertyDescriptorDeactivate2 != null && propertyDescriptorDeactivate2.IsBrowsable;


                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// A null import info yields the default; otherwise the element overload decides.
        /// </summary>
        private string GetInPortDeactivateValue(Tc3XmlImporter.InPortImportInfo inPortImportInfo, string defaultValue)
        {
            if (inPortImportInfo == null)
            {
                return defaultValue;
            }
            return GetInPortDeactivateValue(inPortImportInfo.DeserializedElement, defaultValue);
        }

        /// <summary>
        /// Only an element with Negated both specified and true gives the make-contact identifier.
        /// Every other non-null element gives the break-contact identifier, so defaultValue matters
        /// only for a null element.
        /// </summary>
        private string GetInPortDeactivateValue(InPort inPort, string defaultValue)
        {
            if (inPort == null)
            {
                return defaultValue;
            }
            if (inPort.NegatedSpecified && inPort.Negated)
            {
                return Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.SA_FB_Port_Status_MakeContactIdentifier;
            }
            return Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.SA_FB_Port_Status_BreakContactIdentifier;
        }

        /// <summary>
        /// Maps 0, 1 and 2 to the rounding modes of those values, as the exporter writes them; any
        /// other value returns false with the output left at the up (ceil) mode.
        /// </summary>
        private bool TryGetFBRoundingMode(
            int specifiedValue,
            out FenteFen.SALDesigner.SafetyApplicationLanguage.FBRoundingMode rounding)
        {
            rounding = SafetyApplicationLanguage.FBRoundingMode.FBRoundingMode_Ceil;
            switch (specifiedValue)
            {
                case 0:
                    rounding = SafetyApplicationLanguage.FBRoundingMode.FBRoundingMode_Floor;
                    return true;
                case 1:
                    rounding = SafetyApplicationLanguage.FBRoundingMode.FBRoundingMode_Ceil;
                    return true;
                case 2:
                    rounding = SafetyApplicationLanguage.FBRoundingMode.FBRoundingMode_Round;
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Converts an export type to the designer's port data type: BIT becomes BOOL, and the
        /// integer types keep their names. Any other value returns false with NONE as the output.
        /// </summary>
        private bool TryGetFBPortDataType(
            TypeEnum value,
            out TwinSAFEFBPortDataType portDataType)
        {
            portDataType = TwinSAFEFBPortDataType.NONE;
            switch (value)
            {
                case TypeEnum.BIT:
                    portDataType = TwinSAFEFBPortDataType.BOOL;
                    return true;
                case TypeEnum.UINT:
                    portDataType = TwinSAFEFBPortDataType.UINT;
                    return true;
                case TypeEnum.INT:
                    portDataType = TwinSAFEFBPortDataType.INT;
                    return true;
                case TypeEnum.UDINT:
                    portDataType = TwinSAFEFBPortDataType.UDINT;
                    return true;
                case TypeEnum.DINT:
                    portDataType = TwinSAFEFBPortDataType.DINT;
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Checks the GlobalVarName of every mapping that has one against the known global
        /// variables, stopping at the first mapping whose check fails.
        /// </summary>
        private ConversionMessages InitializeGvls(TwinCATExport exported)
        {
            ConversionMessages messages = new ConversionMessages();
            if (exported == null)
            {
                messages.InvalidArgumentNull(GetType().Name, "exported");
            }

            if (!exported.ApplicationConfigurationSpecified)
            {
                messages.MissingNonOptionalElement("ApplicationConfiguration");
            }

            if (!exported.ApplicationConfiguration.MappingsSpecified)
            {
                messages.MissingNonOptionalElement("Mappings");
            }
            // Mappings without a GlobalVarName are skipped here.
            foreach (Mapping mapping in exported.ApplicationConfiguration.Mappings)
            {
                if (mapping.GlobalVarNameSpecified)
                {
                    messages.AddMessages(this.InitializeGvls(mapping, exported));
                }
                if (messages.Failed)
                {
                    return messages;
                }
            }

            return messages;
        }

        /// <summary>
        /// Splits the name on dots, drops empty parts and trims each part. A name is valid only
        /// when it has exactly two parts and the whole name, with outer whitespace removed,
        /// resolves through mImportInfos.GetGlobalVariable. For example, " GVL.Var " has two parts
        /// and is looked up as "GVL.Var". "GVL.Sub.Var" has three parts and "GVL." has one, so both
        /// are reported as an invalid format.
        /// </summary>
        private ConversionMessages InitializeGvls(Mapping mapping, TwinCATExport exported)
        {
            ConversionMessages messages = new ConversionMessages();
            if (exported == null)
            {
                messages.InvalidArgumentNull(GetType().Name, "exported");
            }
            if (mapping == null)
            {
                messages.InvalidArgumentNull(GetType().Name, "mapping");
            }
            if (messages.Failed)
            {
                return messages;
            }
            string[] splittedName = mapping.GlobalVarName.Split(new char[] { '.' }, StringSplitOptions.RemoveEmptyEntries);
            for (int idx = 0; idx < splittedName.Length; idx++)
            {
                splittedName[idx] = splittedName[idx].Trim();
            }


            // The trimmed parts are only counted; the lookup uses the whole name, so inner spaces
            // such as "GVL . Var" are kept in the key.
            if (splittedName.Length == 2)
            {
                IVariable globalVariable = mImportInfos.GetGlobalVariable(mapping.GlobalVarName.Trim());
                if (globalVariable == null)
                {
                    messages.MappingHasGlobalVarNameInInvalidFormat(mapping.SourceId, mapping.TargetId, mapping.GlobalVarName);
                }
            }
            else
            {
                messages.MappingHasGlobalVarNameInInvalidFormat(mapping.SourceId, mapping.TargetId, mapping.GlobalVarName);
            }

            return messages;
        }

        /// <summary>
        /// Imports mappings in two passes. The first pass groups mappings by TargetId and reports
        /// each target id used by more than one mapping, together with all of its source ids. Only
        /// when no such duplicates exist does the second pass import the mappings in document
        /// order, stopping at the first failure. For example, two mappings into target "7" from
        /// sources "3" and "4" are reported once, listing both sources, and nothing is imported.
        /// </summary>
        private ConversionMessages InitializeMappings(TwinCATExport exported)
        {
            ConversionMessages messages = new ConversionMessages();
            if (exported == null)
            {
                messages.InvalidArgumentNull(GetType().Name, "exported");
            }

            if (!exported.ApplicationConfigurationSpecified)
            {
                messages.MissingNonOptionalElement("ApplicationConfiguration");
            }

            if (!exported.ApplicationConfiguration.MappingsSpecified)
            {
                messages.MissingNonOptionalElement("Mappings");
            }
            foreach (IGrouping<string, Mapping> targets in exported.ApplicationConfiguration.Mappings
                .GroupBy(m => m.TargetId))
            {
                // A count of one means that the target has exactly one source; any larger count is
                // an error.
                if (targets.Count() != 1)
                {
                    messages.TargetIdSpecifiedMultipleTimes(typeof(Mapping), targets.Key, targets.Select(m => m.SourceId));
                }
            }
            if (messages.Failed)
            {
                return messages;
            }

            foreach (Mapping mapping in exported.ApplicationConfiguration.Mappings)
            {
                // Each mapping's messages are merged before the check, so a failing mapping's own
                // errors are returned with the rest.
                messages.AddMessages(this.InitializeMappings(mapping, exported));
                if (messages.Failed)
                {
                    return messages;
                }
            }
            return messages;
        }

        /// <summary>
        /// Requires both ids and rejects a mapping that names both a local and a global variable;
        /// only then are the ids resolved to elements of the export.
        /// </summary>
        private ConversionMessages InitializeMappings(Mapping mapping, TwinCATExport exported)
        {
            ConversionMessages messages = new ConversionMessages();
            if (mapping == null)
            {
                messages.InvalidArgumentNull(GetType().Name, "mapping");
            }
            if (!mapping.SourceIdSpecified)
            {
                messages.MissingNonOptionalAttribute("SourceId");
            }
            if (!mapping.TargetIdSpecified)
            {
                messages.MissingNonOptionalAttribute("TargetId");
            }
            if (messages.Failed)
            {
                return messages;
            }
            if (mapping.LocalVarNameSpecified && mapping.GlobalVarNameSpecified)
            {
                messages.MappingHasGlobalAndLocalVarNameSpecified(mapping.SourceId, mapping.TargetId);
            }
            if (messages.Failed)
            {
                return messages;
            }

            // If ResolveRefId yields null for either id, the next method reports it as a null
            // argument instead of dispatching.
            SerializationIdElement source = exported.ResolveRefId(mapping.SourceId);
            SerializationIdElement target = exported.ResolveRefId(mapping.TargetId);
            messages.AddMessages(this.InitializeMapping(mapping, source, target));
            return messages;
        }

        /// <summary>
        /// Dispatches on the resolved source element: OutPort, PdoItem and GroupPort each have
        /// their own overload, and any other kind of source is reported as an unsupported mapping.
        /// </summary>
        private ConversionMessages InitializeMapping(Mapping mapping, SerializationIdElement source, SerializationIdElement target)
        {
            ConversionMessages messages = new ConversionMessages();
            if (source == null)
            {
                messages.InvalidArgumentNull(GetType().Name, "source");
            }
            if (target == null)
            {
                messages.InvalidArgumentNull(GetType().Name, "target");
            }
            if (messages.Failed)
            {
                return messages;
            }

            // The type checks run in this order, so an element that matches more than one type
            // takes the first branch.
            if (source is OutPort)
            {
                messages.AddMessages(this.InitializeMapping(mapping, source as OutPort, target));
            }
            else if (source is PdoItem)
            {
                messages.AddMessages(this.InitializeMapping(mapping, source as PdoItem, target));
            }
            else if (source is GroupPort)
            {
                messages.AddMessages(this.InitializeMapping(mapping, source as GroupPort, target));
            }
            else
            {
                messages.UnsupportedMappingType(source, target);
            }

            return messages;
        }

        /// <summary>
        /// For an OutPort source, the target's type picks the overload: InPort, GroupPort, PdoItem
        /// or SafetyAliasDeviceComErrAck. Any other target is reported as unsupported, and the
        /// chosen overload's messages are merged into the result.
        /// </summary>
        private ConversionMessages InitializeMapping(Mapping mapping, OutPort source, SerializationIdElement target)
        {
            ConversionMessages messages = new ConversionMessages();
            if (source == null)
            {
                messages.InvalidArgumentNull(GetType().Name, "source");
            }
            if (target == null)
            {
                messages.InvalidArgumentNull(GetType().Name, "target");
            }
            if (messages.Failed)
            {
                return messages;
            }

            if (target is InPort)
            {
                messages.AddMessages(this.InitializeMapping(mapping, source, target as InPort));
            }
            else if (target is GroupPort)
            {
                messages.AddMessages(this.InitializeMapping(mapping, source, target as GroupPort));
            }
            else if (target is PdoItem)
            {
                messages.AddMessages(this.InitializeMapping(mapping, source, target as PdoItem));
            }
            else if (target is SafetyAliasDeviceComErrAck)
            {
                messages.AddMessages(this.InitializeMapping(mapping, source, target as SafetyAliasDeviceComErrAck));
            }
            else
            {
                messages.UnsupportedMappingType(source, target);
            }
            return messages;
        }
    }
}
