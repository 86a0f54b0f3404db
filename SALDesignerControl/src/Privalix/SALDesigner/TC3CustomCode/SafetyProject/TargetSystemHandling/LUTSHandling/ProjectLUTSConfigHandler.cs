using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using Microsoft.VisualStudio.Project;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling.LUTSHandling
{
    /// <summary>
    /// Keeps the project lookup tables configurations (.pluts files) of a safety project: the
    /// configurations as saved on disk, and the copy an open editor works on. Saving and
    /// reloading go through here and are announced by ProjectLUTSConfigHandlerChanged.
    /// </summary>
    public class ProjectLUTSConfigHandler : IDisposable
    {
        private ProjectLUTSConfig mProjectLUTSConfigEdit;

        public event EventHandler<ProjectLUTSConfigHandlerChangedEventArgs> ProjectLUTSConfigHandlerChanged;

        public ProjectLUTSConfigHandler(SafetyProjectNode spn)
        {
            SafetyProjectNode = spn;
            Initialize();
        }

        public SafetyProjectNode SafetyProjectNode { get; private set; }

        /// <summary>
        /// The configurations as saved on disk, one per lookup tables file of the project.
        /// </summary>
        public List<ProjectLUTSConfig> ProjectLUTSConfigsSaved { get; private set; }

        /// <summary>
        /// Loads the project's lookup tables files (again), e.g. after one has been added.
        /// </summary>
        public void Initialize()
        {
            var configs = new List<ProjectLUTSConfig>();
            foreach (SafetyFileNode node in SafetyXmlFile.FileNodes(SafetyProjectNode, SafetyFileType.ProjectLUTSConfig))
            {
                ProjectLUTSConfig config = LoadProjectLUTSConfig(node);
                if (config != null)
                {
                    configs.Add(config);
                }
            }
            ProjectLUTSConfigsSaved = configs;
        }

        /// <summary>
        /// The configuration being edited. Without one, a copy of the saved configuration becomes
        /// the edited one if createIfMissing is set; otherwise the saved configuration is returned.
        /// </summary>
        public ProjectLUTSConfig GetProjectLUTSConfig(bool createIfMissing)
        {
            if (mProjectLUTSConfigEdit != null)
            {
                return mProjectLUTSConfigEdit;
            }
            ProjectLUTSConfig saved = ProjectLUTSConfigsSaved.FirstOrDefault();
            if (createIfMissing && saved != null)
            {
                mProjectLUTSConfigEdit = (ProjectLUTSConfig)saved.Clone();
                return mProjectLUTSConfigEdit;
            }
            return saved;
        }

        /// <summary>
        /// The next free lookup table id: one above the highest id of the edited (or saved)
        /// configuration.
        /// </summary>
        public UInt32 GetNextID()
        {
            ProjectLUTSConfig config = GetProjectLUTSConfig(false);
            if (config == null || config.ProjectLUTS == null || config.ProjectLUTS.Count == 0)
            {
                return 0;
            }
            return config.ProjectLUTS.Max(lut => lut.LUTID) + 1;
        }

        public bool CanSave(ProjectLUTSConfig config)
        {
            return SafetyProjectNode.CanEditFile(config.SafetyFileNode.Url);
        }

        public bool CanSave(ProjectLUTSConfig config, string filename)
        {
            return SafetyProjectNode.CanEditFile(filename);
        }

        /// <summary>
        /// Writes the configuration to its file and takes the file as the new saved configuration.
        /// </summary>
        public void Save(ProjectLUTSConfig config)
        {
            SafetyFileNode node = config.SafetyFileNode;
            SafetyXmlFile.Save(node, m => config.ToXml(m));

            ProjectLUTSConfig oldValue = ReplaceSaved(node, LoadProjectLUTSConfig(node));
            OnProjectLUTSConfigHandlerChanged(new ProjectLUTSConfigHandlerChangedEventArgs(ProjectLUTSConfigHandlerChangedType.ProjectLUTSConfigChanged, oldValue, GetSaved(node)));
        }

        /// <summary>
        /// Writes the configuration to another file (a backup); the saved configuration stays.
        /// </summary>
        public void SaveAs(ProjectLUTSConfig config, string filename)
        {
            SafetyXmlFile.Write(m => config.ToXml(m), filename);
        }

        public void EndEdit(ProjectLUTSConfig config)
        {
            if (mProjectLUTSConfigEdit == config)
            {
                mProjectLUTSConfigEdit = null;
            }
        }

        /// <summary>
        /// Reads the configuration's file again into it and into the saved configuration.
        /// </summary>
        public void Reload(ProjectLUTSConfig config)
        {
            XmlDocument xdoc;
            Version version;
            if (SafetyXmlFile.TryRead(config.SafetyFileNode, ProjectLUTSConfig.TryLoadCoreSettings, out xdoc, out version))
            {
                config.Reload(version, xdoc);
                ReplaceSaved(config.SafetyFileNode, LoadProjectLUTSConfig(config.SafetyFileNode));
                OnProjectLUTSConfigHandlerChanged(new ProjectLUTSConfigHandlerChangedEventArgs(ProjectLUTSConfigHandlerChangedType.ProjectLUTSConfigReloaded, config, GetSaved(config.SafetyFileNode)));
            }
        }

        /// <summary>
        /// The file changed on disk: its saved configuration is read again; open editors reload on
        /// the event.
        /// </summary>
        public void Reload(SafetyFileNode node)
        {
            ProjectLUTSConfig newValue = LoadProjectLUTSConfig(node);
            if (newValue == null)
            {
                return;
            }
            ProjectLUTSConfig oldValue = ReplaceSaved(node, newValue);
            OnProjectLUTSConfigHandlerChanged(oldValue == null
                ? new ProjectLUTSConfigHandlerChangedEventArgs(ProjectLUTSConfigHandlerChangedType.ProjectLUTSConfigAdded, newValue)
                : new ProjectLUTSConfigHandlerChangedEventArgs(ProjectLUTSConfigHandlerChangedType.ProjectLUTSConfigReloaded, oldValue, newValue));
        }

        public void Dispose()
        {
            mProjectLUTSConfigEdit = null;
            ProjectLUTSConfigsSaved.Clear();
            ProjectLUTSConfigHandlerChanged = null;
        }

        private void OnProjectLUTSConfigHandlerChanged(ProjectLUTSConfigHandlerChangedEventArgs e)
        {
            ProjectLUTSConfigHandlerChanged?.Invoke(this, e);
        }

        private ProjectLUTSConfig GetSaved(SafetyFileNode node)
        {
            return ProjectLUTSConfigsSaved.FirstOrDefault(c => c.SafetyFileNode == node);
        }

        /// <summary>
        /// Puts newValue in place of the saved configuration of the node (or adds it) and returns
        /// the one it replaced.
        /// </summary>
        private ProjectLUTSConfig ReplaceSaved(SafetyFileNode node, ProjectLUTSConfig newValue)
        {
            ProjectLUTSConfig oldValue = GetSaved(node);
            int index = oldValue == null ? -1 : ProjectLUTSConfigsSaved.IndexOf(oldValue);
            if (newValue == null)
            {
                if (index >= 0) ProjectLUTSConfigsSaved.RemoveAt(index);
            }
            else if (index >= 0)
            {
                ProjectLUTSConfigsSaved[index] = newValue;
            }
            else
            {
                ProjectLUTSConfigsSaved.Add(newValue);
            }
            return oldValue;
        }

        private ProjectLUTSConfig LoadProjectLUTSConfig(SafetyFileNode node)
        {
            XmlDocument xdoc;
            Version version;
            if (!SafetyXmlFile.TryRead(node, ProjectLUTSConfig.TryLoadCoreSettings, out xdoc, out version))
            {
                return null;
            }
            var config = new ProjectLUTSConfig(this);
            config.Load(version, xdoc, node);
            config.Initialize(node, this);
            return config;
        }
    }
}
