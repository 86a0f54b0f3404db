/*
 * Turns a flat list of member debug records (type text, member name, byte offset, byte size) into
 * XML DataType definitions. InsertDataTypeDefinition builds a tree of DTItem nodes, splitting
 * dotted names into nested structures through the recursive AddDataTypeToList. It then hands a
 * root node named after the base name to ConvertDTListToXMLDefinitions, which writes one DataType
 * per structure level. Leaf type GUIDs come from the shared mTcTypeDictionary, and chained ".t"
 * prefixes make each structure's Type reference match the Name of the definition written after it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Windows.Forms;

using EnvDTE;
using EnvDTE80;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling
{
    public abstract partial class ProcessImageTSafetyPLC: TargetSystemProcessImage
    {
        /// <summary>
        /// Writes nothing when memberDebugInfo is null or empty. Item2 is taken as the member name,
        /// Item1 as the type text, and Item3 and Item4 as byte offset and byte size.
        /// </summary>
        private void InsertDataTypeDefinition(string dtBaseName, System.Xml.XmlWriter xw, List<Tuple<string, string, int, int>> memberDebugInfo, UInt32 bitOffsetOnlineData)
        {
            Boolean supportBitOffsInTypeInfo = false;  // version without BitOffs in TypeDefinition. This split function property into sub types. TC3 need type for every DT SubItem as it is a element

            if (memberDebugInfo != null && memberDebugInfo.Count > 0)
            {
                if (supportBitOffsInTypeInfo)
                {
                    xw.WriteStartElement("DataType");
                    xw.WriteElementString("Name", ".t" + dtBaseName);

                    for (int iElem = 0; iElem < memberDebugInfo.Count; iElem++)
                    {
                        xw.WriteStartElement("SubItem");
                        xw.WriteElementString("Name", memberDebugInfo[iElem].Item2);
                        xw.WriteElementString("BitOffs", (bitOffsetOnlineData + memberDebugInfo[iElem].Item3*8).ToString());
                        xw.WriteElementString("BitSize", (memberDebugInfo[iElem].Item4*8).ToString());
                        
                        Guid iTypeGuid = Guid.Empty;
                        string iTypeStr = ConvertSafetyCDataTypeStringToSMRepresentation(memberDebugInfo[iElem].Item1);
                        mTcTypeDictionary.GetTypeGuid(iTypeStr, ref iTypeGuid);
                        xw.WriteStartElement("Type");
                        xw.WriteAttributeString("GUID", iTypeGuid.ToString());
                        xw.WriteString(iTypeStr);
                        xw.WriteEndElement();

                        xw.WriteEndElement();
                    }
                    xw.WriteEndElement();
                }
                else
                {
                    // create structures list

                    List<DTItem> listItems = new List<DTItem>();

                    for (int iElem = 0; iElem < memberDebugInfo.Count; iElem++)
                    {
                        string iElemName = memberDebugInfo[iElem].Item2;

                        // Undotted names become top-level leaves without a duplicate check, so a
                        // repeated name yields two items.
                        if (!iElemName.Contains("."))
                        {
                            DTItem item = new DTItem();

                            item.Name = memberDebugInfo[iElem].Item2;
                            // Example: bitOffsetOnlineData 64, byte offset 2 and size 4 give
                            // BitOffs 80 and BitSize 32.
                            item.BitOffs = (int)bitOffsetOnlineData + memberDebugInfo[iElem].Item3 * 8;
                            item.BitSize = memberDebugInfo[iElem].Item4 * 8;
                            item.DataType = ConvertSafetyCDataTypeStringToSMRepresentation(memberDebugInfo[iElem].Item1);

                            listItems.Add(item);
                        }
                        else
                        {
                            string[] compo = iElemName.Split('.');
                            if (compo.Length > 1)
                            {
                                // A name such as "s.x" creates or reuses structure item "s" in
                                // this list and adds leaf "x" beneath it.
                                listItems = AddDataTypeToList(listItems, compo, 0, memberDebugInfo[iElem], bitOffsetOnlineData);
                            }                                                       
                        }
                    }

                    // insert into structure XML

                    DTItem root = new DTItem();
                    root.Name = dtBaseName;
                    root.SubItems = listItems;

                    // An empty nameBase makes the root definition's name ".t" followed by
                    // dtBaseName.
                    ConvertDTListToXMLDefinitions(xw, root, string.Empty);
                }
            }
        }

        /// <summary>
        /// Recurses into children that have sub-items only after closing the current DataType, so
        /// definitions are emitted flat and depth-first rather than nested. item.SubItems must not
        /// be null. The BitOffs stored on items is not written here.
        /// </summary>
        private void ConvertDTListToXMLDefinitions(XmlWriter xw, DTItem item, string nameBase)
        {
            List<DTItem> listIterate = new List<DTItem>();

            xw.WriteStartElement("DataType");
            xw.WriteElementString("Name", nameBase + ".t" + item.Name);
        
            foreach (DTItem child in item.SubItems)
            {
                xw.WriteStartElement("SubItem");
                xw.WriteElementString("Name", child.Name);
                // An item that has sub-items is written as a structure even if it also carries
                // leaf data.
                if (child.SubItems == null || !child.SubItems.Any())
                {
                    xw.WriteElementString("BitSize", XmlConvert.ToString(child.BitSize));
                    Guid iTypeGuid = Guid.Empty;
                    mTcTypeDictionary.GetTypeGuid(child.DataType, ref iTypeGuid);
                    xw.WriteStartElement("Type");
                    xw.WriteAttributeString("GUID", XmlConvert.ToString(iTypeGuid));
                    xw.WriteString(child.DataType);
                    xw.WriteEndElement();
                }
                else
                {
                    // This names the DataType the recursive call writes: with an empty nameBase,
                    // root "Inst" and child "a" both give ".tInst.ta".
                    xw.WriteElementString("Type", nameBase + ".t" + item.Name + ".t" + child.Name);
                    listIterate.Add(child);
                }
                xw.WriteEndElement();
            }
            xw.WriteEndElement();

            // iterate
            foreach (DTItem elem in listIterate)
            {
                ConvertDTListToXMLDefinitions(xw, elem, nameBase + ".t" + item.Name);
            }
        }

        /// <summary>
        /// Handles one nesting level per call, starting at index offset, and returns the same list
        /// it was given. Example: "s.x" then "s.y": the first call finds no "s", creates it and
        /// recurses to add "x"; the second finds exactly one "s" and recurses into its SubItems to
        /// add "y".
        /// </summary>
        private List<DTItem> AddDataTypeToList(List<DTItem> list, string[] components, uint offset, Tuple<string, string, int, int> tuple, UInt32 bitOffsetOnlineData)
        {
            // create root or its last element
            string componentName = components[offset];

            // A component name with no match starts a new item. If two or more items already share
            // the name, or the last component names an item already there, no branch runs and the
            // record is dropped.
            if (list.Count(elem => elem.Name == componentName) == 0) // not exist                                                               
            {
                DTItem item = new DTItem();
                item.Name = componentName;

                // Only the last component gets offset, size and type; the offset is absolute, not
                // relative to the parent structure.
                if (offset == components.Length - 1) // is last element in struct
                {
                    item.BitOffs = (int)bitOffsetOnlineData + tuple.Item3 * 8;
                    item.BitSize = tuple.Item4 * 8;
                    item.DataType = ConvertSafetyCDataTypeStringToSMRepresentation(tuple.Item1);
                }
                else //another substructure
                {
                    item.SubItems = new List<DTItem>();
                    item.SubItems = AddDataTypeToList(item.SubItems, components, offset + 1, tuple, bitOffsetOnlineData);
                }

                list.Add(item);
            }
            else if (offset < components.Length - 1 && list.Count(elem => elem.Name == componentName) == 1) // is extending before substructure
            {
                DTItem item = list.Where(elem => elem.Name == componentName).ToArray()[0];
                // A match that is still a leaf, for example from an earlier undotted record, gets
                // a SubItems list here and becomes a structure.
                if (item.SubItems == null)
                {
                    item.SubItems = new List<DTItem>();
                }

                item.SubItems = AddDataTypeToList(item.SubItems, components,  offset + 1, tuple, bitOffsetOnlineData);
            }
            
            return list;
        }
    }
}
