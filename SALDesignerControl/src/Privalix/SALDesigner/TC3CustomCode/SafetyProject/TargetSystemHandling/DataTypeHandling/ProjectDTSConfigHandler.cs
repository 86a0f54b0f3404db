namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling.DataTypeHandling
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Xml;
    using Microsoft.VisualStudio.Project;
    using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.TypeSystem;
    using TCatSysManagerLib;

    /// <summary>
    /// Keeps the project data types configuration (the .pdts file) of a safety project: the
    /// configuration as saved on disk, and the copy an open editor works on. Saving and reloading
    /// go through here and are announced by ProjectDTSConfigHandlerChanged.
    /// </summary>
    public class ProjectDTSConfigHandler : IDisposable
    {
        private ProjectDTSConfig mProjectDTSConfigEdit;

        public event EventHandler<ProjectDTSConfigHandlerChangedEventArgs> ProjectDTSConfigHandlerChanged;

        public ProjectDTSConfigHandler(SafetyProjectNode spn)
        {
            SafetyProjectNode = spn;
            Initialize();
        }

        public SafetyProjectNode SafetyProjectNode { get; private set; }

        /// <summary>
        /// The configuration as saved on disk; null while the project has no data types file.
        /// </summary>
        public ProjectDTSConfig ProjectDTSConfigSaved { get; private set; }

        /// <summary>
        /// Loads the project's data types file (again), e.g. after it has been added.
        /// </summary>
        public void Initialize()
        {
            SafetyFileNode node = SafetyXmlFile.FileNodes(SafetyProjectNode, SafetyFileType.ProjectDTSConfig).FirstOrDefault();
            ProjectDTSConfigSaved = node == null ? null : LoadProjectDTSConfig(node);
        }

        /// <summary>
        /// The configuration being edited. Without one, a copy of the saved configuration becomes
        /// the edited one if createIfMissing is set; otherwise the saved configuration is returned.
        /// </summary>
        public ProjectDTSConfig GetProjectDTSConfig(bool createIfMissing)
        {
            if (mProjectDTSConfigEdit != null)
            {
                return mProjectDTSConfigEdit;
            }
            if (createIfMissing && ProjectDTSConfigSaved != null)
            {
                mProjectDTSConfigEdit = (ProjectDTSConfig)ProjectDTSConfigSaved.Clone();
                return mProjectDTSConfigEdit;
            }
            return ProjectDTSConfigSaved;
        }

        public List<ProjectDTGeneralConfig> GetListOfProjectDTS()
        {
            return ProjectDTSConfigSaved == null ? null : ProjectDTSConfigSaved.ProjectDTSList;
        }

        public ProjectDTGeneralConfig GetProjectDataType(Guid guid)
        {
            ProjectDTSConfig config = GetProjectDTSConfig(false);
            return config == null ? null : config.GetProjectDataType(guid);
        }

        /// <summary>
        /// The host reports a data type added or deleted; the type system of the configuration
        /// follows it.
        /// </summary>
        public void HandleDatatypeChanged(Guid typeGuid, DATATYPE_CHANGES changeType)
        {
            ProjectDTSConfig config = GetProjectDTSConfig(false);
            if (config != null && config.TypeSystem != null)
            {
                config.TypeSystem.HandleDatatypeChanged(typeGuid, changeType);
            }
        }

        public bool CanSave(ProjectDTSConfig config)
        {
            return SafetyProjectNode.CanEditFile(config.SafetyFileNode.Url);
        }

        public bool CanSave(ProjectDTSConfig config, string filename)
        {
            return SafetyProjectNode.CanEditFile(filename);
        }

        /// <summary>
        /// Writes the configuration to its file and takes the file as the new saved configuration.
        /// </summary>
        public void Save(ProjectDTSConfig config)
        {
            SafetyFileNode node = config.SafetyFileNode;
            SafetyXmlFile.Save(node, m => config.ToXml(m));

            ProjectDTSConfig oldValue = ProjectDTSConfigSaved;
            ProjectDTSConfigSaved = LoadProjectDTSConfig(node);
            OnProjectDTSConfigHandlerChanged(new ProjectDTSConfigHandlerChangedEventArgs(ProjectDTSConfigHandlerChangedType.ProjectDTSConfigChanged, oldValue, ProjectDTSConfigSaved));
        }

        /// <summary>
        /// Writes the configuration to another file (a backup); the saved configuration stays.
        /// </summary>
        public void SaveAs(ProjectDTSConfig config, string filename)
        {
            SafetyXmlFile.Write(m => config.ToXml(m), filename);
        }

        public void EndEdit(ProjectDTSConfig config)
        {
            if (mProjectDTSConfigEdit == config)
            {
                mProjectDTSConfigEdit = null;
            }
        }

        /// <summary>
        /// Reads the configuration's file again into it and into the saved configuration.
        /// </summary>
        public void Reload(ProjectDTSConfig config)
        {
            XmlDocument xdoc;
            Version version;
            if (SafetyXmlFile.TryRead(config.SafetyFileNode, ProjectDTSConfig.TryLoadCoreSettings, out xdoc, out version))
            {
                config.Reload(version, xdoc);
                ProjectDTSConfigSaved = LoadProjectDTSConfig(config.SafetyFileNode);
                OnProjectDTSConfigHandlerChanged(new ProjectDTSConfigHandlerChangedEventArgs(ProjectDTSConfigHandlerChangedType.ProjectDTSConfigReloaded, config, ProjectDTSConfigSaved));
            }
        }

        /// <summary>
        /// The file changed on disk: the saved configuration is read again; open editors reload on
        /// the event.
        /// </summary>
        public void Reload(SafetyFileNode node)
        {
            ProjectDTSConfig oldValue = ProjectDTSConfigSaved;
            ProjectDTSConfig newValue = LoadProjectDTSConfig(node);
            if (newValue == null)
            {
                return;
            }
            ProjectDTSConfigSaved = newValue;
            OnProjectDTSConfigHandlerChanged(oldValue == null
                ? new ProjectDTSConfigHandlerChangedEventArgs(ProjectDTSConfigHandlerChangedType.ProjectDTSConfigAdded, newValue)
                : new ProjectDTSConfigHandlerChangedEventArgs(ProjectDTSConfigHandlerChangedType.ProjectDTSConfigReloaded, oldValue, newValue));
        }

        public void Dispose()
        {
            mProjectDTSConfigEdit = null;
            ProjectDTSConfigSaved = null;
            ProjectDTSConfigHandlerChanged = null;
        }

        private void OnProjectDTSConfigHandlerChanged(ProjectDTSConfigHandlerChangedEventArgs e)
        {
            ProjectDTSConfigHandlerChanged?.Invoke(this, e);
        }

        private ProjectDTSConfig LoadProjectDTSConfig(SafetyFileNode node)
        {
            XmlDocument xdoc;
            Version version;
            if (!SafetyXmlFile.TryRead(node, ProjectDTSConfig.TryLoadCoreSettings, out xdoc, out version))
            {
                return null;
            }
            var config = new ProjectDTSConfig(this);
            config.Load(version, xdoc, node);
            config.Initialize(node, this);
            return config;
        }
    }
}
