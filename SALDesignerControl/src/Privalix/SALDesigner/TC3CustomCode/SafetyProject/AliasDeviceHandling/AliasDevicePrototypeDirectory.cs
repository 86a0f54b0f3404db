using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling
{
    /// <summary>
    /// The alias device types the editor can create: each loader of AliasDevicePrototypeLoaderFactory
    /// lists the types of its description files (ESI files of the EtherCAT folder, or its fixed
    /// types); a prototype is loaded once per type and handed out as clones. The item templates
    /// (.sds with .vsdir) of the types are written to the user template folder.
    /// </summary>
    public class AliasDevicePrototypeDirectory
    {
        private readonly string mUserTemplateDir;
        private readonly Dictionary<AliasDeviceType, Tuple<IAliasDevicePrototypeLoader, string>> mSources =
            new Dictionary<AliasDeviceType, Tuple<IAliasDevicePrototypeLoader, string>>();
        private readonly Dictionary<AliasDeviceType, AliasDevice> mPrototypes = new Dictionary<AliasDeviceType, AliasDevice>();
        private readonly Dictionary<AliasDeviceType, string> mTemplates = new Dictionary<AliasDeviceType, string>();

        public AliasDevicePrototypeDirectory(string userTemplateDir)
        {
            mUserTemplateDir = userTemplateDir;
        }

        /// <summary>
        /// True when a loader failed to list its types; the types of the other loaders are kept.
        /// </summary>
        public bool InitializingHasFailed { get; private set; }

        /// <summary>
        /// Lists the types of every loader. The first file that holds a type is its source.
        /// </summary>
        public void Initialize()
        {
            mSources.Clear();
            mPrototypes.Clear();
            InitializingHasFailed = false;
            foreach (AliasDeviceTypeEnum kind in Enum.GetValues(typeof(AliasDeviceTypeEnum)))
            {
                if (kind == AliasDeviceTypeEnum.Unknown)
                    continue;
                try
                {
                    IAliasDevicePrototypeLoader loader = AliasDevicePrototypeLoaderFactory.Create(kind);
                    if (!loader.IsFilenameNeeded)
                    {
                        AddTypes(loader, null);
                        continue;
                    }
                    foreach (string folder in loader.PrototypeFileSearchFolders.Where(Directory.Exists))
                    {
                        foreach (string file in Directory.GetFiles(folder, loader.PrototypeFileSearchPattern))
                            AddTypes(loader, file);
                    }
                }
                catch (Exception)
                {
                    InitializingHasFailed = true;
                }
            }
        }

        private void AddTypes(IAliasDevicePrototypeLoader loader, string file)
        {
            foreach (AliasDeviceType type in loader.GetIncludedTypes(file))
            {
                if (!mSources.ContainsKey(type))
                    mSources.Add(type, Tuple.Create(loader, file));
            }
        }

        public IEnumerable<AliasDeviceType> GetSupportedAliasDeviceTypes()
        {
            return mSources.Keys;
        }

        public bool IsSupported(AliasDeviceType type)
        {
            return type != null && mSources.ContainsKey(type);
        }

        /// <summary>
        /// A new copy of the prototype of type; null when the type is not supported.
        /// </summary>
        public AliasDevice GetPrototype(AliasDeviceType type)
        {
            AliasDevice prototype = GetStoredPrototype(type);
            return prototype != null ? (AliasDevice)prototype.Clone() : null;
        }

        private AliasDevice GetStoredPrototype(AliasDeviceType type)
        {
            if (!IsSupported(type))
                return null;
            AliasDevice prototype;
            if (!mPrototypes.TryGetValue(type, out prototype))
            {
                var source = mSources[type];
                prototype = source.Item1.LoadPrototype(source.Item2, type.SubType);
                mPrototypes.Add(type, prototype);
            }
            return prototype;
        }

        /// <summary>
        /// Gives every supported type its item template in the user template folder: a template
        /// that an earlier start wrote (an .sds of the type there, the first by name, so "Dev.sds"
        /// before "Dev_2.sds") is kept; a type without one gets it written.
        /// </summary>
        public void UpdateTemplates()
        {
            mTemplates.Clear();
            if (string.IsNullOrWhiteSpace(mUserTemplateDir))
                return;
            if (Directory.Exists(mUserTemplateDir))
            {
                foreach (string file in Directory.GetFiles(mUserTemplateDir, "*.sds", SearchOption.AllDirectories).OrderBy(f => f, StringComparer.Ordinal))
                {
                    System.Version version;
                    AliasDeviceType type;
                    if (AliasDevice.TryLoadCoreSettings(file, out version, out type) && IsSupported(type) && !mTemplates.ContainsKey(type))
                        mTemplates.Add(type, file);
                }
            }
            foreach (AliasDeviceType type in mSources.Keys.Where(t => !mTemplates.ContainsKey(t)).ToList())
            {
                try
                {
                    string templateFilename;
                    AliasDevice prototype = GetStoredPrototype(type);
                    if (prototype != null && prototype.TryCreateTemplate(mUserTemplateDir, out templateFilename))
                        mTemplates[type] = templateFilename;
                }
                catch (Exception)
                {
                    // a type whose prototype does not load gets no template
                }
            }
        }

        /// <summary>
        /// The item template (.sds) of type, or null.
        /// </summary>
        public string GetTemplateFilename(AliasDeviceType type)
        {
            string templateFilename;
            return type != null && mTemplates.TryGetValue(type, out templateFilename) ? templateFilename : null;
        }

        /// <summary>
        /// The name of the item template of type (its file name), or an empty string.
        /// </summary>
        public string GetTemplateItemName(AliasDeviceType type)
        {
            string templateFilename = GetTemplateFilename(type);
            return templateFilename != null ? Path.GetFileNameWithoutExtension(templateFilename) : string.Empty;
        }
    }
}
