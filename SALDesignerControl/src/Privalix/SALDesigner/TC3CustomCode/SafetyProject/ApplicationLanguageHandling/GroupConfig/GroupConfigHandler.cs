using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using Microsoft.VisualStudio.Project;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.ApplicationLanguageHandling.GroupConfig
{
    /// <summary>
    /// Keeps the group configurations (.gro files) of a safety project: one saved configuration
    /// per file as it is on disk, and the copy an open editor works on. Saving, reloading and
    /// removing go through here and are announced by GroupConfigHandlerChanged.
    /// </summary>
    public class GroupConfigHandler : IDisposable
    {
        private readonly Dictionary<uint, GroupConfig> mGroupConfigsSaved = new Dictionary<uint, GroupConfig>();
        private readonly Dictionary<uint, GroupConfig> mGroupConfigsEdit = new Dictionary<uint, GroupConfig>();

        public event EventHandler<GroupConfigHandlerChangedEventArgs> GroupConfigHandlerChanged;

        /// <summary>
        /// Loads every group config file of the project.
        /// </summary>
        public GroupConfigHandler(SafetyProjectNode spn)
        {
            SafetyProjectNode = spn;
            foreach (SafetyFileNode node in SafetyXmlFile.FileNodes(spn, SafetyFileType.GroupConfig))
            {
                GroupConfig groupConfig = LoadGroupConfig(node);
                if (groupConfig != null)
                {
                    mGroupConfigsSaved[node.ID] = groupConfig;
                }
            }
        }

        public SafetyProjectNode SafetyProjectNode { get; private set; }

        /// <summary>
        /// The configurations as saved on disk.
        /// </summary>
        public IEnumerable<GroupConfig> GroupConfigsSaved
        {
            get { return mGroupConfigsSaved.Values.ToList(); }
        }

        /// <summary>
        /// The saved configuration of the group folder with the given node id.
        /// </summary>
        public bool TryGetGroupConfig(uint groupFolderNodeId, out GroupConfig groupConfig)
        {
            groupConfig = mGroupConfigsSaved.Values.FirstOrDefault(gc => gc.GroupNode != null && gc.GroupNode.ID == groupFolderNodeId);
            return groupConfig != null;
        }

        /// <summary>
        /// The configuration being edited for the file node with the given id. Without one, a copy
        /// of the saved configuration becomes the edited one if createIfMissing is set; otherwise
        /// the saved configuration is returned.
        /// </summary>
        public GroupConfig GetGroupConfig(uint itemId, bool createIfMissing)
        {
            GroupConfig groupConfig;
            if (mGroupConfigsEdit.TryGetValue(itemId, out groupConfig))
            {
                return groupConfig;
            }
            if (!mGroupConfigsSaved.TryGetValue(itemId, out groupConfig))
            {
                return null;
            }
            if (createIfMissing)
            {
                groupConfig = (GroupConfig)groupConfig.Clone();
                mGroupConfigsEdit[itemId] = groupConfig;
            }
            return groupConfig;
        }

        /// <summary>
        /// As GetGroupConfig(uint, bool), for the group with the given group order id.
        /// </summary>
        public GroupConfig GetGroupConfig(int groupOrderId, bool createIfMissing)
        {
            foreach (var pair in mGroupConfigsSaved)
            {
                if (pair.Value.GroupGeneralConfig.GroupOrderId == groupOrderId)
                {
                    return GetGroupConfig(pair.Key, createIfMissing);
                }
            }
            return null;
        }

        public GroupConfig GetGroupConfig(SafetyFileNode groupConfigFile)
        {
            return GetGroupConfig(groupConfigFile.ID, false);
        }

        public bool CanSave(GroupConfig groupConfig)
        {
            return SafetyProjectNode.CanEditFile(groupConfig.SafetyFileNode.Url);
        }

        public bool CanSave(GroupConfig groupConfig, string filename)
        {
            return SafetyProjectNode.CanEditFile(filename);
        }

        /// <summary>
        /// Writes the configuration to its file and takes the file as the new saved configuration.
        /// </summary>
        public void Save(GroupConfig groupConfig)
        {
            SafetyFileNode node = groupConfig.SafetyFileNode;
            SafetyXmlFile.Save(node, m => groupConfig.ToXml(m));

            GroupConfig oldValue;
            mGroupConfigsSaved.TryGetValue(node.ID, out oldValue);
            GroupConfig newValue = LoadGroupConfig(node);
            mGroupConfigsSaved[node.ID] = newValue;
            OnGroupConfigHandlerChanged(new GroupConfigHandlerChangedEventArgs(GroupConfigHandlerChangedType.GroupConfigChanged, oldValue, newValue));
        }

        /// <summary>
        /// Writes the configuration to another file (a backup); the saved configuration stays.
        /// </summary>
        public void SaveAs(GroupConfig groupConfig, string filename)
        {
            SafetyXmlFile.Write(m => groupConfig.ToXml(m), filename);
        }

        /// <summary>
        /// The editor of the configuration has closed.
        /// </summary>
        public void EndEdit(GroupConfig groupConfig)
        {
            GroupConfig edited;
            if (groupConfig.SafetyFileNode != null
                && mGroupConfigsEdit.TryGetValue(groupConfig.SafetyFileNode.ID, out edited)
                && edited == groupConfig)
            {
                mGroupConfigsEdit.Remove(groupConfig.SafetyFileNode.ID);
            }
        }

        /// <summary>
        /// Reads the configuration's file again into it and into the saved configuration.
        /// </summary>
        public void Reload(GroupConfig groupConfig)
        {
            SafetyFileNode node = groupConfig.SafetyFileNode;
            XmlDocument xdoc;
            Version version;
            if (SafetyXmlFile.TryRead(node, GroupConfig.TryLoadCoreSettings, out xdoc, out version))
            {
                groupConfig.Reload(version, xdoc);
                GroupConfig newValue = LoadGroupConfig(node);
                mGroupConfigsSaved[node.ID] = newValue;
                OnGroupConfigHandlerChanged(new GroupConfigHandlerChangedEventArgs(GroupConfigHandlerChangedType.GroupConfigReloaded, groupConfig, newValue));
            }
        }

        /// <summary>
        /// The file of the node has changed on disk (or was added): its saved configuration is
        /// read again; open editors reload on the event.
        /// </summary>
        public void Reload(SafetyFileNode node)
        {
            GroupConfig oldValue;
            mGroupConfigsSaved.TryGetValue(node.ID, out oldValue);
            GroupConfig newValue = LoadGroupConfig(node);
            if (newValue == null)
            {
                return;
            }
            mGroupConfigsSaved[node.ID] = newValue;
            if (oldValue == null)
            {
                OnGroupConfigHandlerChanged(new GroupConfigHandlerChangedEventArgs(GroupConfigHandlerChangedType.GroupConfigAdded, newValue));
            }
            else
            {
                OnGroupConfigHandlerChanged(new GroupConfigHandlerChangedEventArgs(GroupConfigHandlerChangedType.GroupConfigReloaded, oldValue, newValue));
            }
        }

        /// <summary>
        /// The file node is deleted from the project.
        /// </summary>
        public void Remove(SafetyFileNode node)
        {
            GroupConfig oldValue;
            mGroupConfigsEdit.Remove(node.ID);
            if (mGroupConfigsSaved.TryGetValue(node.ID, out oldValue))
            {
                mGroupConfigsSaved.Remove(node.ID);
                OnGroupConfigHandlerChanged(new GroupConfigHandlerChangedEventArgs(GroupConfigHandlerChangedType.GroupConfigRemoved, oldValue));
            }
        }

        public void Dispose()
        {
            mGroupConfigsEdit.Clear();
            mGroupConfigsSaved.Clear();
            GroupConfigHandlerChanged = null;
        }

        private void OnGroupConfigHandlerChanged(GroupConfigHandlerChangedEventArgs e)
        {
            GroupConfigHandlerChanged?.Invoke(this, e);
        }

        private GroupConfig LoadGroupConfig(SafetyFileNode node)
        {
            XmlDocument xdoc;
            Version version;
            if (!SafetyXmlFile.TryRead(node, GroupConfig.TryLoadCoreSettings, out xdoc, out version))
            {
                return null;
            }
            GroupConfig groupConfig = new GroupConfig(this);
            groupConfig.Load(version, xdoc, node);
            groupConfig.Initialize(node, this);
            return groupConfig;
        }
    }
}
