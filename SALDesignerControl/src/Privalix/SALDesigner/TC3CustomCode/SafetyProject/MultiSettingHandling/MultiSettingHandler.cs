using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.XPath;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Project;
using Microsoft.VisualStudio.Shell.Interop;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.MultiSettingHandling
{
    /// <summary>
    /// Keeps the multi setting file (Multi Setting.sms) of a safety project: the multi setting as
    /// saved on disk, and the copy an open editor works on. Saving, reloading and removing go
    /// through here and are announced by MultiSettingHandlerChanged. A handler made without a
    /// project only serves multi settings that are written to new files (project generation and
    /// import).
    /// </summary>
    public class MultiSettingHandler
    {
        private MultiSetting mMultiSettingEdit;

        public event EventHandler<MultiSettingHandlerChangedEventArgs> MultiSettingHandlerChanged;

        public MultiSettingHandler()
        {
        }

        public MultiSettingHandler(SafetyProjectNode spn)
        {
            SafetyProjectNode = spn;
            SafetyFileNode node = SafetyXmlFile.FileNodes(spn, SafetyFileType.MultiSetting).FirstOrDefault();
            if (node != null)
            {
                MultiSettingSaved = LoadMultiSetting(node);
            }
        }

        public SafetyProjectNode SafetyProjectNode { get; private set; }

        /// <summary>
        /// The multi setting as saved on disk; null while the project has none.
        /// </summary>
        public MultiSetting MultiSettingSaved { get; private set; }

        /// <summary>
        /// The multi setting being edited, else the saved one.
        /// </summary>
        public MultiSetting FreshestMultiSetting
        {
            get { return mMultiSettingEdit ?? MultiSettingSaved; }
        }

        /// <summary>
        /// The multi setting being edited. Without one, a copy of the saved multi setting becomes
        /// the edited one if ForceTmsLoad is set; otherwise the saved one is returned.
        /// </summary>
        public MultiSetting GetMultiSetting(bool ForceTmsLoad)
        {
            if (mMultiSettingEdit == null && ForceTmsLoad && MultiSettingSaved != null)
            {
                mMultiSettingEdit = (MultiSetting)MultiSettingSaved.Clone();
            }
            return FreshestMultiSetting;
        }

        public bool CanSave(MultiSetting multiSetting)
        {
            return SafetyProjectNode.CanEditFile(multiSetting.SafetyFileNode.Url);
        }

        public bool CanSave(MultiSetting multiSetting, string filename)
        {
            return SafetyProjectNode == null || SafetyProjectNode.CanEditFile(filename);
        }

        /// <summary>
        /// Saves the multi setting being edited (or the saved one).
        /// </summary>
        public void Save()
        {
            MultiSetting multiSetting = FreshestMultiSetting;
            if (multiSetting != null)
            {
                Save(multiSetting, true);
            }
        }

        /// <summary>
        /// Writes the multi setting to its file and takes the file as the new saved multi setting;
        /// raiseChanged announces it.
        /// </summary>
        public void Save(MultiSetting multiSetting, bool raiseChanged)
        {
            SafetyFileNode node = multiSetting.SafetyFileNode;
            SafetyXmlFile.Save(node, m => multiSetting.ToXml(m));

            MultiSetting oldValue = MultiSettingSaved;
            MultiSettingSaved = LoadMultiSetting(node);
            if (raiseChanged)
            {
                OnMultiSettingHandlerChanged(MultiSettingHandlerChangedType.MultiSettingChanged, oldValue, MultiSettingSaved);
            }
        }

        /// <summary>
        /// Writes the multi setting to another file (a backup); the saved multi setting stays.
        /// </summary>
        public void SaveAs(MultiSetting multiSetting, string filename, bool overwrite)
        {
            SafetyXmlFile.Write(m => multiSetting.ToXml(m), filename, overwrite ? FileMode.Create : FileMode.CreateNew);
        }

        /// <summary>
        /// Writes the multi setting to a file opened with the given mode (a new multi setting
        /// file).
        /// </summary>
        public void SaveAs(MultiSetting multiSetting, string filename, FileMode fileMode)
        {
            SafetyXmlFile.Write(m => multiSetting.ToXml(m), filename, fileMode);
        }

        public void EndEdit(MultiSetting multiSetting)
        {
            if (mMultiSettingEdit == multiSetting)
            {
                mMultiSettingEdit = null;
            }
        }

        /// <summary>
        /// The multi setting changed in memory (e.g. by an import).
        /// </summary>
        public void OnMultiSettingChanged(MultiSetting multiSetting)
        {
            OnMultiSettingHandlerChanged(MultiSettingHandlerChangedType.MultiSettingChanged, multiSetting, multiSetting);
        }

        /// <summary>
        /// Reads the multi setting's file again into it and into the saved multi setting.
        /// </summary>
        public void Reload(MultiSetting multiSetting)
        {
            XmlDocument xdoc;
            Version version;
            if (SafetyXmlFile.TryRead(multiSetting.SafetyFileNode, MultiSetting.TryLoadCoreSettings, out xdoc, out version))
            {
                multiSetting.Reload(version, xdoc);
                MultiSettingSaved = LoadMultiSetting(multiSetting.SafetyFileNode);
                OnMultiSettingHandlerChanged(MultiSettingHandlerChangedType.MultiSettingReloaded, multiSetting, MultiSettingSaved);
            }
        }

        /// <summary>
        /// The file changed on disk (or was added): the saved multi setting is read again; open
        /// editors reload on the event.
        /// </summary>
        public void Reload(SafetyFileNode node)
        {
            MultiSetting newValue = LoadMultiSetting(node);
            if (newValue == null)
            {
                return;
            }
            MultiSetting oldValue = MultiSettingSaved;
            MultiSettingSaved = newValue;
            OnMultiSettingHandlerChanged(oldValue == null ? MultiSettingHandlerChangedType.MultiSettingAdded : MultiSettingHandlerChangedType.MultiSettingReloaded, oldValue, newValue);
        }

        /// <summary>
        /// The multi setting file is deleted from the project.
        /// </summary>
        public void Remove()
        {
            MultiSetting oldValue = MultiSettingSaved;
            mMultiSettingEdit = null;
            MultiSettingSaved = null;
            if (oldValue != null)
            {
                OnMultiSettingHandlerChanged(MultiSettingHandlerChangedType.MultiSettingRemoved, oldValue, null);
            }
        }

        /// <summary>
        /// Writes a new, empty multi setting file into the project folder and adds it to the
        /// project; null if the project has one already.
        /// </summary>
        public SafetyFileNode CreateMultiSettingItem()
        {
            if (MultiSettingSaved != null)
            {
                return null;
            }
            string filename = Path.Combine(SafetyProjectNode.ProjectFolder, MultiSetting.FILE_NAME_EXTENSION);
            SafetyXmlFile.Write(m => new MultiSetting(this).ToXml(m), filename, FileMode.Create);
            SafetyFileNode node = SafetyProjectNode.AddNewFileNodeToHierarchy(SafetyProjectNode, filename) as SafetyFileNode;
            if (node != null)
            {
                Reload(node);
            }
            return node;
        }

        /// <summary>
        /// Opens the multi setting file in its editor. An editor already open is only brought to
        /// the front when forceFocus is set.
        /// </summary>
        public void OpenEditor(int multiSettingId, bool forceFocus)
        {
            SafetyFileNode node = FreshestMultiSetting == null ? null : FreshestMultiSetting.SafetyFileNode;
            DocumentManager documentManager = node == null ? null : node.GetDocumentManager();
            if (documentManager == null)
            {
                return;
            }
            IntPtr ptr = IntPtr.Zero;
            try
            {
                MultiSettingDocData docData = FreshestMultiSetting.MultiSettingDocData;
                if (docData != null)
                {
                    ptr = System.Runtime.InteropServices.Marshal.GetIUnknownForObject(docData);
                }
                if (IntPtr.Zero == ptr || forceFocus)
                {
                    Guid viewGuid = VSConstants.LOGVIEWID_Primary;
                    IVsWindowFrame windowFrame;
                    documentManager.Open(ref viewGuid, ptr, out windowFrame, forceFocus ? WindowFrameShowAction.Show : WindowFrameShowAction.ShowNoActivate);
                }
            }
            finally
            {
                if (IntPtr.Zero != ptr)
                {
                    System.Runtime.InteropServices.Marshal.Release(ptr);
                }
            }
        }

        /// <summary>
        /// Writes the multi setting command of the automation interface: the multi setting's
        /// project data beyond the base project, which a caller may change and send back, with
        /// the project CRC and the CRC of the project's template that the import checks.
        /// </summary>
        public void WriteMultiSettingCmd(XmlWriter writer)
        {
            MultiSetting multiSetting = FreshestMultiSetting;
            if (multiSetting == null)
            {
                return;
            }
            writer.WriteStartElement(MultiSetting.XML_ROOT);
            writer.WriteAttributeString(MultiSetting.XML_VERSION, MultiSetting.VersionWriting.ToString(2));
            writer.WriteAttributeString(MultiSetting.XML_PROJECTCRC, SafetyProjectNode.TargetSystemHandler.StoredTargetSystemConfig.OfflineProjectCRC.ToString());
            var verifier = new UInt32BasedSerialization.MultiSettingXmlCrcVerifier(multiSetting.VersionLoaded);
            if (verifier.Verify(multiSetting.ToXmlTemplate(new MemoryStream(), true)))
            {
                writer.WriteAttributeString(MultiSetting.XML_CRC, verifier.AccCrc.ToString());
            }
            multiSetting.WriteXmlRootContent(writer, true);
            writer.WriteEndElement();
        }

        /// <summary>
        /// Takes a multi setting command of the automation interface into the multi setting and
        /// saves it; false if the project has no multi setting or the data does not import.
        /// </summary>
        public bool OnWriteMultiSettingCmd(XPathNavigator cmd, IList<Exception> errors)
        {
            MultiSetting multiSetting = GetMultiSetting(true);
            if (multiSetting == null)
            {
                return false;
            }
            XmlDocument xdoc = new XmlDocument();
            xdoc.XmlResolver = null;
            xdoc.LoadXml(cmd.OuterXml);
            // The command carries the project's template as a data set without Id for a new one;
            // left unfilled (no value given), it is not a data set to import.
            string values = string.Join("|", new[] { MultiSetting.XML_OBJECTID, MultiSetting.XML_SAFEADDRESS, MultiSetting.XML_WATCHDOG, MultiSetting.XML_CUSTOMFSOECONNECTIONGUID, MultiSetting.XML_VALUE }.Select(n => ".//" + n));
            foreach (XmlNode template in xdoc.DocumentElement.SelectNodes(MultiSetting.XML_PROJECTDATA).Cast<XmlNode>().ToList())
            {
                if (template.SelectSingleNode(MultiSetting.XML_ID) == null && template.SelectNodes(values).Cast<XmlNode>().All(v => string.IsNullOrWhiteSpace(v.InnerText)))
                {
                    xdoc.DocumentElement.RemoveChild(template);
                }
            }
            bool success = multiSetting.Import(xdoc.DocumentElement);
            if (success)
            {
                Save(multiSetting, true);
            }
            return success;
        }

        internal bool IsUpgradeableToNewFileFormat(SafetyFileNode node)
        {
            return MultiSettingSaved != null && MultiSettingSaved.SafetyFileNode == node && MultiSettingSaved.IsUpgradeNecessary;
        }

        /// <summary>
        /// Writes the saved multi setting again in the current file format.
        /// </summary>
        internal bool UpgradeAndWriteInNewFileFormat(SafetyFileNode node)
        {
            if (MultiSettingSaved == null || MultiSettingSaved.SafetyFileNode != node || !CanSave(MultiSettingSaved))
            {
                return false;
            }
            Save(MultiSettingSaved, true);
            return true;
        }

        private void OnMultiSettingHandlerChanged(MultiSettingHandlerChangedType changedType, MultiSetting oldValue, MultiSetting newValue)
        {
            MultiSettingHandlerChanged?.Invoke(this, new MultiSettingHandlerChangedEventArgs(changedType, oldValue, newValue));
        }

        private MultiSetting LoadMultiSetting(SafetyFileNode node)
        {
            XmlDocument xdoc;
            Version version;
            if (!SafetyXmlFile.TryRead(node, MultiSetting.TryLoadCoreSettings, out xdoc, out version))
            {
                return null;
            }
            var multiSetting = new MultiSetting(this);
            multiSetting.Load(version, xdoc, node);
            multiSetting.Initialize(node, this);
            return multiSetting;
        }
    }
}
