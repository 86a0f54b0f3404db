/*
 * Keeps a registry of project data types on top of a TwinCAT type system held in static fields, so
 * SetSysManagerInterface must run before any instance is built, because the constructor resolves
 * every base-type GUID through it. Base types are resolved once at construction, while project
 * types arrive from stored XML through AddDataType. AddDataType resolves each GUID and falls back
 * to hidden-through types or to creating the type from its XML. HandleDatatypeChanged parks
 * entries deleted by the type system and restores them when a later add event makes a
 * hidden-through type of their old GUID resolvable. Lookups give base types priority over project
 * types.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Xml;
using TCatSysManagerLib;

namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.TypeSystem
{
    public class TypeSystem : ITcTypeSystem3, IEnumerable
    {

        /// <summary>
        /// Shared by every instance; set only through SetSysManagerInterface.
        /// </summary>
        private static ITcSysManager5 mSysManagerInterface;
        /// <summary>
        /// Used for all lookups and type creation; the as cast leaves it null when the manager's
        /// type system is not an ITcTypeSystem3.
        /// </summary>
        private static ITcTypeSystem3 mTypeSystem;

        /// <summary>
        /// Replaces the shared manager and type system for all instances at once; entries already
        /// resolved in existing dictionaries keep their old instances.
        /// </summary>
        public static void SetSysManagerInterface(ITcSysManager5 sysManagerInterface)
        {
            mSysManagerInterface = sysManagerInterface;
            mTypeSystem = mSysManagerInterface.GetTypeSystem() as ITcTypeSystem3;
        }

        /// <summary>
        /// Static lookup usable without an instance. Only an exception from LookupType starts the
        /// hidden-through search; a plain null result skips it, and the method returns null.
        /// </summary>
        public static ProjectDTGeneralConfig GetProjectDataTypeFromSysManager(Guid guid)
        {
            ITcTypeInstance8 type = null;
            try
            {
                type = mTypeSystem.LookupType(guid) as ITcTypeInstance8;            
            }
            catch (Exception exc)
            {
                Trace.WriteLine(string.Format("Exception getting data type: {0}", exc.Message));
                try
                {
                    var enumTypeGuid = mTypeSystem.QueryHiddenThroughTypes(guid);
                    const int size = 10;
                    // Calls Next for i from 0 to 9, and each non-empty result overwrites type, so
                    // the last hidden type found wins, unlike QueryHiddenDataType, which returns
                    // the first.
                    for (uint i = 0; i < size; i++)
                    {
                        Guid hiddenGUID;
                        uint fetched;
                        enumTypeGuid.Next(i, out hiddenGUID, out fetched);
                        if (hiddenGUID != Guid.Empty && fetched > 0)
                        {
                            type = mTypeSystem.LookupType(hiddenGUID) as ITcTypeInstance8;                            
                        }
                    }

                }
                catch (Exception exc2)
                {
                    Trace.WriteLine(string.Format("Exception getting hidden data type: {0}", exc2.Message));

                }

            }
            if (type != null)
            {
                // Flagged as a base type and carries the XML exported from the resolved instance.
                return new ProjectDTGeneralConfig()
                {
                    GUID = type.Guid,
                    TypeInstance = type,
                    XMLDescription = type.ExportXml(true),
                    IsBaseType = true
                };
            }

            return null;
        }

        /// <summary>
        /// Raised by HandleDatatypeChanged after a delete moves an entry out of the project list
        /// and after each add pass over parked entries.
        /// </summary>
        public event EventHandler ProjectDTSListChanged;
        /// <summary>
        /// Element names for stored project type definitions; XML_DTGUID doubles as the attribute
        /// name read in CreateDataTypeFromXml.
        /// </summary>
        const string XML_ROOT = "ProjectDTSConfig";
        const string XML_VERSION = "Version";
        const string XML_GENERAL = "General";
        const string XML_DT = "ProjectDT";
        const string XML_DTGUID = "GUID";
        const string XML_DTCOMMENT = "Comment";
        const string XML_DTXML = "XML";

        /// <summary>
        /// Project types keyed by the GUID of the resolved type, which RefreshDataType may have
        /// rewritten from the stored one.
        /// </summary>
        Dictionary<Guid, ProjectDTGeneralConfig> mProjectDTDictionary;
        /// <summary>
        /// Base types keyed by the GUID passed to the constructor, even when the resolved type
        /// reports a different GUID.
        /// </summary>
        Dictionary<Guid, ProjectDTGeneralConfig> mBaseDataTypesDictionary;
        /// <summary>
        /// Entries removed by a delete event, kept under their old GUID until an add event lets
        /// them be restored.
        /// </summary>
        Dictionary<Guid, ProjectDTGeneralConfig> mDataTypesExternallyDeleted;

        /// <summary>
        /// Any GUID that cannot be resolved aborts construction with a bare Exception, and a
        /// duplicate GUID in the list makes Dictionary.Add throw ArgumentException.
        /// </summary>
        private void BuildBaseDataTypesDictionary(List<Guid> baseDataTypes)
        {
            mBaseDataTypesDictionary = new Dictionary<Guid, ProjectDTGeneralConfig>();
            foreach (var bdt in baseDataTypes)
            {
                var item = new ProjectDTGeneralConfig();
                var dataType = GetDataType(bdt);
                if (dataType == null)
                {
                    throw new Exception();
                }
                // When resolution went through a hidden-through type, the item stores the resolved
                // GUID, but the dictionary key stays the requested one, so
                // GetProjectDataType(guid) still finds it under the caller's GUID.
                if (dataType.Guid != bdt)
                {
                    item.GUID = dataType.Guid;
                }
                else
                {
                    item.GUID = bdt;
                }
                item.TypeInstance = dataType;
                item.XMLDescription = dataType.ExportXml(true);
                item.IsBaseType = true;
                mBaseDataTypesDictionary.Add(bdt, item);
            }
        }

        /// <summary>
        /// Base types are checked first, so a GUID present in both dictionaries returns the base
        /// entry; an unknown GUID gives null.
        /// </summary>
        public ProjectDTGeneralConfig GetProjectDataType(Guid guid)
        {
            if (mBaseDataTypesDictionary.ContainsKey(guid))
            {
                return mBaseDataTypesDictionary[guid];
            }
            if (mProjectDTDictionary.ContainsKey(guid))
            {
                return mProjectDTDictionary[guid];
            }
            return null;
        }

        /// <summary>
        /// Searches base types only, by exact case-sensitive name; project types never match, and
        /// the first base entry in enumeration order with that name wins.
        /// </summary>
        public ProjectDTGeneralConfig GetProjectDataType(string name)
        {
            foreach (var item in mBaseDataTypesDictionary.Values)
            {
                if (item.Name == name)
                    return item;
            }
            return null;
        }

        /// <summary>
        /// The parked dictionary is created before base-type resolution, which can throw and leave
        /// no instance at all.
        /// </summary>
        public TypeSystem(List<Guid> baseDataTypes)
        {
            mDataTypesExternallyDeleted = new Dictionary<Guid, ProjectDTGeneralConfig>();
            BuildBaseDataTypesDictionary(baseDataTypes);
            mProjectDTDictionary = new Dictionary<Guid, ProjectDTGeneralConfig>();
        }

        #region ITcTypeSystem3 implementation

        public int TypeCount
        {
            get { throw new NotImplementedException(); }
        }

        public bool CreateAlignedDataType(string xml, int alignmentSizeInBytes, out ITcTypeInstance2 pipType, out string pErrorMessage)
        {
            throw new NotImplementedException();
        }

        public ITcTypeInstance2 CreateTemporaryDataType(string xml)
        {
            throw new NotImplementedException();
        }

        public ITcTypeInstance CreateType(string xml)
        {
            throw new NotImplementedException();
        }

        public void DeleteType(Guid Guid)
        {
            throw new NotImplementedException();
        }

        public IEnumerator GetEnumerator()
        {
            throw new NotImplementedException();
        }

        public ITcTypeInstance get_Type(int n)
        {
            throw new NotImplementedException();
        }

        public int ImportDataTypesFromTmcFile(string filePath, out string pErrorMessage)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// The as cast yields null for a type that is not an ITcTypeInstance8, which GetDataType
        /// then passes on as not found.
        /// </summary>
        ITcTypeInstance ITcTypeSystem3.LookupType(Guid Guid)
        {
            return mTypeSystem.LookupType(Guid) as ITcTypeInstance8;
        }

        ITcTypeInstance ITcTypeSystem2.LookupType(Guid Guid)
        {
            return mTypeSystem.LookupType(Guid);
        }

        ITcTypeInstance ITcTypeSystem.LookupType(Guid Guid)
        {
            return mTypeSystem.LookupType(Guid);

        }

        public ITcEnumTypeGuid QueryHiddenThroughTypes(Guid Guid)
        {
            return mTypeSystem.QueryHiddenThroughTypes(Guid);
        }

        /// <summary>
        /// Expects the first child to be the General element; otherwise a config with nothing read
        /// from the XML is returned rather than null. An unparsable GUID gives null, and an unknown
        /// child element or a null node throws inside the try, which also yields null.
        /// </summary>
        public ProjectDTGeneralConfig LoadProjectDTSDefinitionsFromXmlNode(XmlNode xnode)
        {
            try
            {
                var projectGeneralConfig = new ProjectDTGeneralConfig();
                if (xnode.FirstChild.Name == XML_GENERAL)
                {

                    foreach (XmlNode gchild in xnode.FirstChild.ChildNodes)
                    {
                        switch (gchild.Name)
                        {
                            case (XML_DTGUID):
                                var guid = new Guid();
                                if (!Guid.TryParse(gchild.InnerText, out guid))
                                {
                                    return null;
                                }
                                projectGeneralConfig.GUID = guid;
                                break;
                            case (XML_DTCOMMENT):
                                projectGeneralConfig.Comment = gchild.InnerText;
                                break;
                            case (XML_DTXML):
                                projectGeneralConfig.XMLDescription = gchild.InnerText;
                                break;
                            default:
                                throw new NotImplementedException("Not expected Xml node in Project Data Types file!");
                        }
                    }
                }
                return projectGeneralConfig;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Stops at the first node that fails to load or add and returns false; types added before
        /// that point stay in the dictionary.
        /// </summary>
        public bool LoadProjectDTSDefinitionsFromXmlNode(XmlNodeList xnodelist)
        {
            try
            {
                foreach (XmlNode xnode in xnodelist)
                {

                    var projectGeneralConfig = LoadProjectDTSDefinitionsFromXmlNode(xnode);
                    if (!AddDataType(projectGeneralConfig))
                    {
                        return false;
                    }
                }
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Builds a new list on each read, so changing it does not change the dictionary, though
        /// the entries themselves are shared.
        /// </summary>
        public List<ProjectDTGeneralConfig> ProjectDTSList
        {
            get
            {
                return mProjectDTDictionary.Values.ToList();
            }
        }

        public List<ProjectDTGeneralConfig> ProjectBaseDTSList
        {
            get
            {
                return mBaseDataTypesDictionary.Values.ToList();
            }
        }

        /// <summary>
        /// Parses the stored XML and creates, through the shared type system, each child element's
        /// type that is not already resolvable.
        /// </summary>
        private ProjectDTGeneralConfig CreateDataTypeFromXml(ProjectDTGeneralConfig dtConfig)
        {
            var memStream = new MemoryStream();
            var writer = new StreamWriter(memStream);
            writer.Write(dtConfig.XMLDescription);
            writer.Flush();
            memStream.Position = 0;

            var doc = new XmlDocument();
            // With no resolver, DTDs or external entities referenced by the stored XML are not
            // fetched.
            doc.XmlResolver = null;
            // A load failure is not caught here; RefreshDataType's catch repeats the call once,
            // and a second failure reaches AddDataType, which returns false.
            doc.Load(memStream);

            foreach (XmlNode xnode in doc.DocumentElement.ChildNodes)
            {
                // Each element has its own try, so one failing definition does not stop the rest,
                // and the config is returned even when no type was created.
                try
                {
                    Trace.WriteLine("Creating DT with GUID:" + dtConfig.GUID.ToString());
                    Trace.WriteLine("XML:" + xnode.OuterXml);
                    var guidnode = xnode.SelectSingleNode("Guid");
                    // Reads the GUID attribute from the node's first child; a missing attribute
                    // throws and that element is skipped.
                    var guid = new Guid(xnode.FirstChild.Attributes[XML_DTGUID].Value);
                    if (GetDataType(guid) == null)
                    {
                        var typeInstance = mTypeSystem.CreateType(xnode.OuterXml) as ITcTypeInstance8;
                        var byteSize = typeInstance.ByteSize;
                        // With several child elements, TypeInstance ends up holding the last type
                        // created; dtConfig.GUID is not updated from it.
                        dtConfig.TypeInstance = typeInstance;
                        var bla = typeInstance.Guid != guid;
                    }
                }
                catch (System.Exception e)
                {
                    var eMsg = e.Message;

                }
            }
            return dtConfig;
        }

        /// <summary>
        /// Only an exception triggers the hidden-through search; a null from the lookup is returned
        /// as is.
        /// </summary>
        private ITcTypeInstance8 GetDataType(Guid guid)
        {
            try
            {
                var type = ((ITcTypeSystem3)this).LookupType(guid) as ITcTypeInstance8;
                return type;
            }
            catch (Exception exc)
            {
                Trace.WriteLine(string.Format("Exception getting data type: {0}", exc.Message));
                return QueryHiddenDataType(guid);
            }
        }

        /// <summary>
        /// Returns the first non-empty hidden-through GUID, resolved through GetDataType so it gets
        /// the same fallback. Returns null when none of the ten Next calls yields one or when any
        /// call throws.
        /// </summary>
        private ITcTypeInstance8 QueryHiddenDataType(Guid guid)
        {
            try
            {
                var enumTypeGuid = ((ITcTypeSystem3)this).QueryHiddenThroughTypes(guid);
                const int size = 10;
                for (uint i = 0; i < size; i++)
                {
                    try
                    {
                        Guid hiddenGUID;
                        uint fetched;
                        enumTypeGuid.Next(i, out hiddenGUID, out fetched);
                        if (hiddenGUID != Guid.Empty && fetched > 0)
                        {
                            return GetDataType(hiddenGUID);
                        }

                    }
                    catch (Exception exc2)
                    {
                        Trace.WriteLine(string.Format("Exception getting hidden data type: {0}", exc2.Message));

                        return null;
                    }
                }

                return null;
            }
            catch (Exception exc2)
            {
                Trace.WriteLine(string.Format("Exception getting hidden data type: {0}", exc2.Message));
                return null;
            }

        }

        /// <summary>
        /// Returns false for null input, for any exception from resolving or creating the type, and
        /// for a GUID already present, since Dictionary.Add throws on duplicates.
        /// </summary>
        public bool AddDataType(ProjectDTGeneralConfig dtConfig)
        {
            try
            {
                if (dtConfig == null)
                {
                    return false;
                }

                dtConfig = RefreshDataType(dtConfig);
                if (dtConfig == null)
                {
                    return false;
                }

                // Keyed by the GUID after refresh, which may differ from the one read from XML.
                mProjectDTDictionary.Add(dtConfig.GUID, dtConfig);
                  
            }
            catch
            {
                return false;            
            }

            return true;
        }

        /// <summary>
        /// Type creation from the stored XML happens if the lookup throws or returns null.
        /// </summary>
        private ProjectDTGeneralConfig RefreshDataType(ProjectDTGeneralConfig dtConfig)
        {
            try
            {
                // A found type replaces the stored instance, and a stored GUID reachable only as a
                // hidden-through type is replaced by the resolved type's GUID.
                var type = GetDataType(dtConfig.GUID);
                if (type != null)
                {
                    dtConfig.TypeInstance = type;
                    if (dtConfig.GUID != type.Guid)
                    {
                        dtConfig.GUID = type.Guid;
                    }
                }
                else
                {
                    dtConfig = CreateDataTypeFromXml(dtConfig);
                }

            }
            catch (System.Exception exc)
            {
                var msg = exc.Message;
                dtConfig = CreateDataTypeFromXml(dtConfig);
            }
            return dtConfig;
        }

        /// <summary>
        /// Removes only from the project dictionary; base types and parked entries are untouched,
        /// and an unknown GUID is ignored.
        /// </summary>
        public void RemoveProjectDTSDefinition(ProjectDTGeneralConfig dtConfig)
        {
            mProjectDTDictionary.Remove(dtConfig.GUID);
        }

        public void HandleDatatypeChanged(Guid typeGuid, DATATYPE_CHANGES changeType)
        {
            Trace.WriteLine("Data Type Changed event received");
            switch (changeType)
            {
                case (DATATYPE_CHANGES.DTCG_DEL):
                {
                    // A tracked project type is moved to the parked dictionary under its old GUID
                    // and listeners are notified; untracked GUIDs are ignored.
                    if (mProjectDTDictionary.ContainsKey(typeGuid))
                    {
                        mDataTypesExternallyDeleted.Add(typeGuid, mProjectDTDictionary[typeGuid]);
                        mProjectDTDictionary.Remove(typeGuid);
                        Trace.WriteLine(string.Format("Data Type with Guid {0} temporarilly deleted", typeGuid));
                        ProjectDTSListChanged.Invoke(this, null);
                    }

                    break;
                }
                case (DATATYPE_CHANGES.DTCG_ADD):
                {
                    // An add event for any GUID retries every parked entry through its
                    // hidden-through types, so a re-created type with a new GUID can be matched to
                    // the old entry.
                    if (mDataTypesExternallyDeleted.Count > 0)
                    {
                        // Restored GUIDs are collected and removed afterwards, since removing keys
                        // from a dictionary while enumerating it throws InvalidOperationException.
                        var guidsToRemove = new List<Guid>();
                        try
                        {
                        foreach (var guid in mDataTypesExternallyDeleted.Keys)
                        {
                            var type = this.QueryHiddenDataType(guid);
                            if (type != null)
                            {
                                var dT = mDataTypesExternallyDeleted[guid];
                                dT.GUID = type.Guid;
                                dT.TypeInstance = type;
                                // Re-added under the resolved GUID; if that GUID is already
                                // present, Add throws, and the finally block still drops the
                                // entries restored so far from the parked list.
                                mProjectDTDictionary.Add(dT.GUID, dT);
                                guidsToRemove.Add(guid);
                            }
                        }
                        }
                        finally
                        {
                        if (guidsToRemove.Count > 0)
                        {
                            foreach (var id in guidsToRemove)
                            {
                                mDataTypesExternallyDeleted.Remove(id);
                            }                        
                        }
                        }
                        // Raised whenever any entries were parked, even when none could be
                        // restored.
                        ProjectDTSListChanged.Invoke(this, null);

                    }
                    break;
                }
                default:
                    break;
            }

            // Trace only; reports whether the event's GUID is tracked after processing.
            if (mProjectDTDictionary.ContainsKey(typeGuid))
            {
                Trace.WriteLine("Data Type in dictionary");
            }
            else
            {
                Trace.WriteLine("Data Type not in dictionary");
            }
        }

        /// <summary>
        /// Takes a fresh type system from the manager rather than the cached field and yields one
        /// candidate per enumerated type whose XML export succeeds, with IsBaseType left unset. A
        /// type whose export throws is traced and skipped. A failure outside that per-type try,
        /// such as a type that is not an ITcTypeInstance8, discards everything and returns an empty
        /// list.
        /// </summary>
        public List<ProjectDTGeneralConfig> GetListOfDTSCandidates()
        {
            try
            {
                var result = new List<ProjectDTGeneralConfig>();
                var typeSystem = (ITcTypeSystem3)mSysManagerInterface.GetTypeSystem();
                Trace.WriteLine("There are " + typeSystem.TypeCount.ToString() + " types defined");

                var typeEnumeration = typeSystem.GetEnumerator();
                while (typeEnumeration.MoveNext())
                {
                    var type = ((ITcTypeInstance8)typeEnumeration.Current);
                    try
                    {
                        type.ExportXml(true);
                        var item = new ProjectDTGeneralConfig()
                        {
                            GUID = type.Guid,
                            TypeInstance = type,
                            XMLDescription = type.ExportXml(true)
                        };
                        result.Add(item);
                        var name = type.Name;
                        var count = type.ChildItemCount;
                        if (count > 0)
                        {
                            for (var j = 0; j < count; j++)
                            {
                            }
                        }
                        type.ExportXml(true);
                    }
                    catch
                    {
                        Trace.WriteLine(type.Name + " with GUID:" + type.Guid.ToString() + " FAILED");
                    }
                }
                return result;
            }
            catch
            {
                return new List<ProjectDTGeneralConfig>();
            }
        }
        #endregion
    }
}
