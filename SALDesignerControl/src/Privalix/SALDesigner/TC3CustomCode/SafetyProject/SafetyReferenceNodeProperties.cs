/*
 * Exposes the metadata of a user FB library reference to the property grid as read-only strings,
 * together with attribute classes that supply the grid's captions and help texts from the resource
 * class. Id, LibraryName, Company and Version first read the metadata stored on the reference's
 * project item, and ask the project's user FB library handler for the matching library object only
 * when that metadata is missing or empty. Description and Debug come only from that handler.
 * FullPath prefers the path resolved from the project item over the handler's file path. Every
 * getter starts from an empty string and returns it when no source applies.
 */
namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject
{
    using System;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Runtime.InteropServices;
    using System.Security.Permissions;
    using global::Microsoft.VisualStudio.Project;
    using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties;

    /// <summary>
    /// The public properties exposed for the safety module node.
    /// </summary>
    [CLSCompliant(false), ComVisible(true)]
    public class SafetyReferenceNodeProperties : NodeProperties
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="srn">The instance of SafetyReferenceNode</param>
        public SafetyReferenceNodeProperties(SafetyReferenceNode srn)
            : base(srn)
        {
        }

        /// <summary>
        /// Gets the ID of a safety module. 
        /// </summary>
        [LocalizedIdDisplayName]
        [LocalizedIdDescription]
        [AutomationBrowsable(false)]
        public string Id
        {
            // Metadata comes first and the handler second. Because the metadata is read without
            // the handler, the Id can still be shown from the project file alone when the handler
            // cannot match a library object.
            get
            {
                // Returned as is when Node is null, or when the metadata is missing or empty and
                // there is no handler or no matching library.
                string retVal = String.Empty;
                if (this.Node != null)
                {
                    // Both the item node and its MSBuild item are checked, because either can be
                    // null and metadata can only be read from the item.
                    if (this.Node.ItemNode != null && this.Node.ItemNode.Item != null)
                    {
                        // GetMetadata gives null when the item has no Id entry. UnevaluatedValue
                        // is the raw text as written in the project file, with any $(...) property
                        // references left unexpanded.
                        var prop = this.Node.ItemNode.Item.GetMetadata("Id");
                        if (prop != null)
                        {
                            retVal = prop.UnevaluatedValue;
                        }
                    }

                    // An empty value counts as missing, so an Id element written with no text also
                    // falls through to the handler, as does a null UnevaluatedValue.
                    if (String.IsNullOrEmpty(retVal))
                    {
                        // The fallback needs the owning project to be a SafetyProjectNode that has
                        // a handler; for any other project the value found so far is returned.
                        SafetyProjectNode spn = this.Node.ProjectMgr as SafetyProjectNode;
                        if (spn != null && spn.UserFbLibraryHandler != null)
                        {
                            // The handler maps this reference node to its library object. If Node
                            // is not a SafetyReferenceNode, the as cast passes null to the
                            // handler.
                            var lib = spn.UserFbLibraryHandler.GetUserFbLibraryByReferenceNode(this.Node as SafetyReferenceNode);
                            if (lib != null)
                            {
                                // The text here comes from the library object's Id converted with
                                // ToString, not from the project file, so its format follows the
                                // Id type.
                                retVal = lib.Id.ToString();
                            }
                        }
                    }
                }

                return retVal;
            }
        }

        /// <summary>
        /// Gets the name of a safety module.
        /// </summary>
        [LocalizedNameDisplayName]
        [LocalizedNameDescription]
        [AutomationBrowsable(false)]
        public string LibraryName
        {
            // Same order as Id, but for the Name metadata: for example, a Name entry present with
            // text returns that text and the handler is never asked.
            get
            {
                string retVal = String.Empty;
                if (this.Node != null)
                {
                    if (this.Node.ItemNode != null && this.Node.ItemNode.Item != null)
                    {
                        var prop = this.Node.ItemNode.Item.GetMetadata("Name");
                        if (prop != null)
                        {
                            retVal = prop.UnevaluatedValue;
                        }
                    }

                    // Missing, null or empty Name metadata triggers the handler lookup; a name
                    // already found in the project file is never replaced by the library's name.
                    if(string.IsNullOrEmpty(retVal))
                    {
                        SafetyProjectNode spn = this.Node.ProjectMgr as SafetyProjectNode;
                        if (spn != null && spn.UserFbLibraryHandler != null)
                        {
                            var lib = spn.UserFbLibraryHandler.GetUserFbLibraryByReferenceNode(this.Node as SafetyReferenceNode);
                            if (lib != null)
                            {
                                // The library's Name is returned as the handler holds it, even if
                                // it differs from what the project file would say.
                                retVal = lib.Name;
                            }
                        }
                    }
                }

                return retVal;
            }
        }

        /// <summary>
        /// Gets the company of a user FB library.
        /// </summary>
        [LocalizedCompanyDisplayName]
        [LocalizedCompanyDescription]
        [AutomationBrowsable(false)]
        public string Company
        {
            // Reads the Company metadata with the same two-stage lookup as Id and LibraryName.
            get
            {
                string retVal = String.Empty;
                if (this.Node != null)
                {
                    if (this.Node.ItemNode != null && this.Node.ItemNode.Item != null)
                    {
                        var prop = this.Node.ItemNode.Item.GetMetadata("Company");
                        if (prop != null)
                        {
                            retVal = prop.UnevaluatedValue;
                        }
                    }

                    // Example: with Company metadata written empty and a matching library whose
                    // Company is "Acme", IsNullOrEmpty is true, the handler is asked, and "Acme"
                    // is returned.
                    if (String.IsNullOrEmpty(retVal))
                    {
                        SafetyProjectNode spn = this.Node.ProjectMgr as SafetyProjectNode;
                        if (spn != null && spn.UserFbLibraryHandler != null)
                        {
                            var lib = spn.UserFbLibraryHandler.GetUserFbLibraryByReferenceNode(this.Node as SafetyReferenceNode);
                            if (lib != null)
                            {
                                retVal = lib.Company;
                            }
                        }
                    }
                }

                return retVal;
            }
        }

        /// <summary>
        /// Gets the version of a user FB library.
        /// </summary>
        [LocalizedVersionDisplayName]
        [LocalizedVersionDescription]
        [AutomationBrowsable(false)]
        public string Version
        {
            // Reads the Version metadata with the same two-stage lookup, so a version stored in
            // the project file wins over the one held by the handler.
            get
            {
                string retVal = String.Empty;
                if (this.Node != null)
                {
                    if (this.Node.ItemNode != null && this.Node.ItemNode.Item != null)
                    {
                        var prop = this.Node.ItemNode.Item.GetMetadata("Version");
                        if (prop != null)
                        {
                            retVal = prop.UnevaluatedValue;
                        }
                    }

                    // Example: with no Version entry, prop is null and retVal stays empty. Suppose
                    // the handler's library has Version "1.2.0": this check is true, and "1.2.0"
                    // is returned.
                    if (String.IsNullOrEmpty(retVal))
                    {
                        SafetyProjectNode spn = this.Node.ProjectMgr as SafetyProjectNode;
                        if (spn != null && spn.UserFbLibraryHandler != null)
                        {
                            var lib = spn.UserFbLibraryHandler.GetUserFbLibraryByReferenceNode(this.Node as SafetyReferenceNode);
                            if (lib != null)
                            {
                                retVal = lib.Version;
                            }
                        }
                    }
                }

                return retVal;
            }
        }

        /// <summary>
        /// Gets the description of a user FB library. 
        /// </summary>
        [LocalizedDescriptionDisplayName]
        [LocalizedDescriptionDescription]
        [AutomationBrowsable(false)]
        public string Description
        {
            // Unlike the four metadata-backed getters, this one reads no project item metadata, so
            // it stays empty whenever there is no handler or the handler finds no matching
            // library.
            get
            {
                string retVal = String.Empty;
                if (this.Node != null)
                {
                    // Node is known to be non-null here, but ProjectMgr may still be another
                    // project type, in which case the cast yields null and the lookup is skipped.
                    SafetyProjectNode spn = this.Node.ProjectMgr as SafetyProjectNode;
                    if (spn != null && spn.UserFbLibraryHandler != null)
                    {
                        var lib = spn.UserFbLibraryHandler.GetUserFbLibraryByReferenceNode(this.Node as SafetyReferenceNode);
                        if (lib != null)
                        {
                            retVal = lib.Description;
                        }
                    }
                }

                return retVal;
            }
        }

        /// <summary>
        /// Gets value if FB contains debug info
        /// </summary>
        [LocalizedDebugDisplayName]
        [LocalizedDebugDescription]
        [AutomationBrowsable(false)]
        public string Debug
        {
            // Like Description, this is served only by the handler; there is no metadata copy to
            // fall back on when the library cannot be matched.
            get
            {
                string retVal = String.Empty;
                if (this.Node != null)
                {
                    SafetyProjectNode spn = this.Node.ProjectMgr as SafetyProjectNode;
                    if (spn != null && spn.UserFbLibraryHandler != null)
                    {
                        var lib = spn.UserFbLibraryHandler.GetUserFbLibraryByReferenceNode(this.Node as SafetyReferenceNode);
                        if (lib != null)
                        {
                            // The library's Debug value is turned into text with ToString, so the
                            // grid shows whatever text form that value's type produces.
                            retVal = lib.Debug.ToString();
                        }
                    }
                }

                return retVal;
            }
        }

        /// <summary>
        /// Gets the full absolute path of the location of Safety Library.
        /// </summary>
        [LocalizedFullPathDisplayName]
        [LocalizedFullPathDescription]
        [AutomationBrowsable(false)]
        public string FullPath
        {
            // Resolves from the project item first and from the handler second, so a path recorded
            // in the project file is shown even when the handler knows no library for it.
            get
            {
                string retVal = String.Empty;
                if (this.Node != null)
                {
                    if (this.Node.ItemNode != null)
                    {
                        // GetFullPathForElement resolves the path from the project item; only an
                        // empty or null result leads to the handler's FilePath below.
                        retVal = this.Node.ItemNode.GetFullPathForElement();
                    }

                    // Also taken when ItemNode is null, since retVal is then still empty.
                    if (string.IsNullOrEmpty(retVal))
                    {
                        SafetyProjectNode spn = this.Node.ProjectMgr as SafetyProjectNode;
                        if (spn != null && spn.UserFbLibraryHandler != null)
                        {
                            var lib = spn.UserFbLibraryHandler.GetUserFbLibraryByReferenceNode(this.Node as SafetyReferenceNode);
                            if (lib != null)
                            {
                                retVal = lib.FilePath;
                            }
                        }
                    }
                }
                return retVal;
            }
        }
    }


    /// <summary>
    /// Local display name attribute (i.e. Id).
    /// </summary>
    public class LocalizedIdDisplayNameAttribute : DisplayNameAttribute
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public LocalizedIdDisplayNameAttribute()
        {
        }

        /// <summary>
        /// Overriding the getter lets the caption come from the resource class each time it is
        /// read. A constant constructor argument to DisplayNameAttribute could not supply that
        /// value.
        /// </summary>
        public override string DisplayName
        {
            get
            {
                return Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.GeneralStrings_ID;
            }
        }
    }

    /// <summary>
    /// Local description attribute (i.e. Id).
    /// </summary>
    public class LocalizedIdDescriptionAttribute : DescriptionAttribute
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public LocalizedIdDescriptionAttribute()
        {
        }
        /// <summary>
        /// The description shown under the grid is likewise fetched from resources on each read
        /// instead of being passed to the DescriptionAttribute constructor.
        /// </summary>
        public override string Description
        {
            get
            {
                return Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.Library_IdPropertyDescr;
            }
        }
    }

    /// <summary>
    /// Local display name attribute (i.e. Name).
    /// </summary>
    public class LocalizedNameDisplayNameAttribute : DisplayNameAttribute
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public LocalizedNameDisplayNameAttribute()
        {
        }

        /// <summary>
        /// Caption for the LibraryName property, taken from the general Name string.
        /// </summary>
        public override string DisplayName
        {
            get
            {
                return Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.GeneralStrings_Name;
            }
        }
    }

    /// <summary>
    /// Local description attribute (i.e. Name).
    /// </summary>
    public class LocalizedNameDescriptionAttribute : DescriptionAttribute
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public LocalizedNameDescriptionAttribute()
        {
        }
        /// <summary>
        /// Help text for LibraryName, read from resources on each access.
        /// </summary>
        public override string Description
        {
            get
            {
                return Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.Library_NamePropertyDescr;
            }
        }
    }

    /// <summary>
    /// Local display name attribute (i.e. Company).
    /// </summary>
    public class LocalizedCompanyDisplayNameAttribute : DisplayNameAttribute
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public LocalizedCompanyDisplayNameAttribute()
        {
        }

        /// <summary>
        /// Caption for the Company property.
        /// </summary>
        public override string DisplayName
        {
            get
            {
                return Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.Library_Company;
            }
        }
    }

    /// <summary>
    /// Local description attribute (i.e. Company).
    /// </summary>
    public class LocalizedCompanyDescriptionAttribute : DescriptionAttribute
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public LocalizedCompanyDescriptionAttribute()
        {
        }
        /// <summary>
        /// Help text for the Company property.
        /// </summary>
        public override string Description
        {
            get
            {
                return Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.Library_CompanyPropertyDescr;
            }
        }
    }

    /// <summary>
    /// Local display name attribute (i.e. Version).
    /// </summary>
    public class LocalizedVersionDisplayNameAttribute : DisplayNameAttribute
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public LocalizedVersionDisplayNameAttribute()
        {
        }

        /// <summary>
        /// Caption for the Version property, taken from the general Version string.
        /// </summary>
        public override string DisplayName
        {
            get
            {
                return Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.GeneralStrings_Version;
            }
        }
    }

    /// <summary>
    /// Local description attribute (i.e. Version).
    /// </summary>
    public class LocalizedVersionDescriptionAttribute : DescriptionAttribute
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public LocalizedVersionDescriptionAttribute()
        {
        }
        /// <summary>
        /// Help text for the Version property.
        /// </summary>
        public override string Description
        {
            get
            {
                return Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.Library_VersionPropertyDescr;
            }
        }
    }

    /// <summary>
    /// Local display name attribute (i.e. Description).
    /// </summary>
    public class LocalizedDescriptionDisplayNameAttribute : DisplayNameAttribute
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public LocalizedDescriptionDisplayNameAttribute()
        {
        }

        /// <summary>
        /// Caption for the Description property.
        /// </summary>
        public override string DisplayName
        {
            get
            {
                return Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.Library_Description;
            }
        }
    }

    /// <summary>
    /// Local description attribute (i.e. Description).
    /// </summary>
    public class LocalizedDescriptionDescriptionAttribute : DescriptionAttribute
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public LocalizedDescriptionDescriptionAttribute()
        {
        }
        /// <summary>
        /// Help text for the Description property.
        /// </summary>
        public override string Description
        {
            get
            {
                return Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.Library_DescriptionPropertyDescr;
            }
        }
    }

    /// <summary>
    /// Local display name attribute (i.e. Debug).
    /// </summary>
    public class LocalizedDebugDisplayNameAttribute : DisplayNameAttribute
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public LocalizedDebugDisplayNameAttribute()
        {
        }

        /// <summary>
        /// Caption for the Debug property.
        /// </summary>
        public override string DisplayName
        {
            get
            {
                return Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.Library_Debug;
            }
        }
    }

    /// <summary>
    /// Local description attribute (i.e. Debug).
    /// </summary>
    public class LocalizedDebugDescriptionAttribute : DescriptionAttribute
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public LocalizedDebugDescriptionAttribute()
        {
        }
        /// <summary>
        /// Help text for the Debug property.
        /// </summary>
        public override string Description
        {
            get
            {
                return Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.Library_DebugPropertyDescr;
            }
        }
    }

    /// <summary>
    /// Local display name attribute (i.e. Full Path).
    /// </summary>
    public class LocalizedFullPathDisplayNameAttribute : DisplayNameAttribute
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public LocalizedFullPathDisplayNameAttribute()
        {
        }

        /// <summary>
        /// Caption for the FullPath property.
        /// </summary>
        public override string DisplayName
        {
            get
            {
                return Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.Library_Path;
            }
        }
    }

    /// <summary>
    /// Local description attribute (i.e. Full Path).
    /// </summary>
    public class LocalizedFullPathDescriptionAttribute : DescriptionAttribute
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public LocalizedFullPathDescriptionAttribute()
        {
        }
        /// <summary>
        /// Help text for the FullPath property.
        /// </summary>
        public override string Description
        {
            get
            {
                return Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.Library_PathPropertyDescr;
            }
        }
    }
}
