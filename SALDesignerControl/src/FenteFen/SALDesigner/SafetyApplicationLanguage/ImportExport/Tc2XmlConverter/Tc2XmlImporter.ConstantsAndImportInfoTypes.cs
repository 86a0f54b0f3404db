using System;
using System.Collections.Generic;
using System.IO;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities;
using TCatSysManagerLib;
using Microsoft.VisualStudio.Modeling;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.ImportExport.Tc2XmlConverter
{
    #region Constants of Tc2XmlImporter
    //Contants for XPath queries
    public class Tc2XmlImporterConstants
    {
        /// <summary>
        /// These XPath expressions start with "//", so each matches the node anywhere in the
        /// document, not only under the current element.
        /// </summary>
        public const string ObjectIdPath = @"//ObjectId/text()";
        public const string ItemIdPath = @"//ItemId/text()";
        public const string ItemSubTypeNamePath = @"//ItemSubTypeName/text()";

        //Contants for paths
        public const string RealTime = "TIRT";
        public const string PLC = "TIPC";
        public const string IO = "TIID";
        public const string NC = "TINC";
        public const string CNC = "TICC";
        public const string CAM = "TIAC";
    }
    #endregion

    #region Constants of Tc2XmlExporter
    //Contant for strings
    public class Tc2XmlExporterConstants
    {
        /// <summary>
        /// Section captions written by the exporter; readers of the exported XML look them up by
        /// exact text, so a rename breaks matching.
        /// </summary>
        public const string GroupInfoData = "TwinSAFE Group Info Data";
        public const string FunctionBlockInfoData = "Function Block Info Data";
        public const string ConnectionInfoData = "Connection Info Data";

    }
    #endregion

    #region Constant of XML Exporter - Converter
    //Constants for Channel Interface Mode
    public class ChannelInterfaceMode
    {
        /// <summary>
        /// Display strings for the channel interface mode; a converted value must equal one of
        /// these texts exactly.
        /// </summary>
        public const string OneChannelBreak = "One channel break";
        public const string OneChannelMake = "One channel make";
        public const string TwoChannelBreak = "Two channel break";
        public const string TwoChannelMake = "Two channel make";
        public const string BreakContact = "Break Contact (NC)";
        public const string MakeContact = "Make Contact (NO)";
    } 
    #endregion

    #region Converter Code
/// <summary>
/// Needed converters for XML Exporter and Conversion serialization
/// </summary>
    internal class KindOfLinkToStringTypeConverter : DslEnumTypeConverter<KindOfLink>
    {
    } 
    #endregion
   
    #region Converter Code for old serialized LogicalLink to new LogicalLink
/// <summary>
/// Internal Converter for Conversion serialization
/// </summary>
internal class TwinSAFEGroupAliasVarToStringTypeConverter : DslEnumTypeConverter<TwinSAFEGroupAliasVar>
{
} 
    #endregion

    #region String Validation Code
    /// <summary>
    /// Helper Class for method(s) that cleans up an input string. Class is public as internal classes are not detectable by intellisense of VS
    /// </summary>
    public static class Tc2XmlStringValidation
    {
        /// <summary>
        /// Replaces in string all multiple occurences of underscore
        /// </summary>
        /// <param name="str">string to be valided</param>
        /// <returns>validated string</returns>
        public static string RemoveMultipleUnderscores(string str)
        {
            // Null, empty and whitespace-only input is returned unchanged, so a caller passing
            // null gets null back, not an exception.
            if (string.IsNullOrWhiteSpace(str))
            {
                return str;
            }
            else
            {
                // 2 or more underscore valided to 1
                string rem_und = System.Text.RegularExpressions.Regex.Replace(str, @"_{2,}", @"_");
                // Runs of two or more underscores collapse to one, e.g. "a___b__c" becomes
                // "a_b_c"; single underscores stay as they are.
                return rem_und;
            }
        }
    }
    #endregion

internal partial class Tc2XmlImporter : ISafetyProjectImporter
{
#region Specialized Import Informations
/// <summary>
/// object carrying information about import of an alias device include an file name alias
/// </summary>
private sealed partial class SafetyAliasDeviceImportInfo : ImportInfo<Connection, AliasDevice>
{
    /// <summary>
    /// Set after construction, so it stays null until the import step assigns it.
    /// </summary>
    public AliasDeviceType AliasDeviceType { get; set; }

    #region Initialisation and Dispose

    public SafetyAliasDeviceImportInfo(Connection aliasDevice, string relativePath, int sdsId): base(aliasDevice)
    {
        this.RelativePath = relativePath;
        // The display name is the file name without directory or extension, e.g. "sub\dev.xml"
        // gives "dev".
        this.Name = Path.GetFileNameWithoutExtension(this.RelativePath);
        this.SdsId = sdsId;
    }

    #endregion

}

/// <summary>
/// object carrying information about import for network
/// </summary>
private sealed class NetworkImportInfo : ImportInfo<FBs, Network>
{
    public NetworkImportInfo(FBs network, string networkName) : base(network)
    {
        this.RelativePath = networkName;
        this.Name = networkName;
        // The cast assumes the network's parent is a Group; any other parent type throws
        // InvalidCastException here.
        this.TwinSafeGroup = (Group)network.Parent;
    }
    public Group TwinSafeGroup { get; private set; }
}
    
/// <summary>
/// object carrying information about import for functionblock
/// </summary>
private sealed class FunctionBlockImportInfo : ImportInfo<FB, FunctionBlock>
{
    public FunctionBlockImportInfo(FB functionBlock, string functionBlockName)
        : base(functionBlock)
    {
        this.RelativePath = functionBlockName;
        this.Name = functionBlockName;
    }
}
/// <summary>
/// object carrying information about import for input ports
/// </summary>
private sealed class InPortImportInfo : ImportInfo<Var, InPort>
{
    public bool AliasSpecified
    {
        // An alias counts only when the source element flags its name as specified and the alias
        // text is non-blank; with no source element it is false.
        get { return DeserializedElement == null ? false : DeserializedElement.NameSpecified && !string.IsNullOrWhiteSpace(this.Alias); }
    }
    public string Alias { get; set; }
    public InPortImportInfo(Var inPort)
        : base(inPort)
    { }
}
/// <summary>
/// object carrying information about import for output ports
/// </summary>
private sealed class OutPortImportInfo : ImportInfo<Var, OutPort>
{
    public bool AliasSpecified
    {
        get
        {
            // Same rule as for input ports: no source element means no alias, whatever Alias
            // holds.
            return this.DeserializedElement == null ? false : this.DeserializedElement.NameSpecified && !string.IsNullOrWhiteSpace(this.Alias);
        }
    }
    public string Alias { get; set; }
    public OutPortImportInfo(Var outPort)
        : base(outPort)
    { }
}

#region TE9110GPN Port GrayCode
/// <summary>
/// object carrying information about import for ports
/// </summary>
private sealed class GroupPortImportInfo : ImportInfo<Var, List<TwinSAFEGroupAliasPort>>
{
    public TwinSAFEGroupAliasPortType TwinSAFEGroupAliasPortType
    {
        get
        {
            // The source Ids 1 to 5 are the group's vars (TwinSAFEGroupAliasVar RunStop to OutErr),
            // each the port type of its name; any other Id throws when the property is read, not
            // when the info object is built.
            TwinSAFEGroupAliasPortType type;
            if (this.DeserializedElement.Id < 1 || this.DeserializedElement.Id > 5 || !Enum.TryParse(((TwinSAFEGroupAliasVar)(this.DeserializedElement.Id - 1)).ToString(), out type))
            {
                throw new NotImplementedException(string.Format(ErrorLists.Tc2XmlImporter_GroupPortImportInfo, this.DeserializedElement.Id));
            }
            return type;
        }

    }
    public GroupPortImportInfo(Var Port)
        : base(Port)
    {
        // Starts empty so callers can add ports without checking for null.
        this.ImportedObject = new List<TwinSAFEGroupAliasPort>();
    }
    #endregion TE9110GPN Port GrayCode
}

#endregion
}
}
