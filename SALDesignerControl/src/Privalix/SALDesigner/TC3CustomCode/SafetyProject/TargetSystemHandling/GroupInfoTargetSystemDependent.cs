/*
 * Builds the FSoE process-image type for a group's or safety application's info data, which holds
 * an optional state byte and an optional diag byte. Both constructors capture the source object
 * and copy its two map flags. The size, name and declaration methods all work from those copied
 * flags plus the target system's GroupInfoDiagSupported setting, so they agree on the members.
 * GetXmlName stores the name that GetXmlDecl writes out, so GetXmlName must be called first on the
 * same instance. Any conversion target other than FSoE is passed on to the base DataType.
 */
using System;
using System.Xml;

using FenteFen.SALDesigner.SafetyApplicationLanguage;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.ApplicationLanguageHandling.GroupConfig;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.DataTypeHandling;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling
{
    /// <summary>
    /// FSoE process-image type for group or safety-application status and diagnosis; the source is
    /// either a SafetyApplication or a GroupGeneralConfig.
    /// </summary>
    class GroupInfoTargetSystemDependent : DataType
    {
        /// <summary>
        /// Kept only so Object can hand it back. The type logic reads the copied flags, not this
        /// object.
        /// </summary>
        object mGroupInfoSource;
        /// <summary>
        /// Set only by GetXmlName for FSoE and stays null until then. GetXmlDecl reads it as it
        /// stands.
        /// </summary>
        string mXmlName;
        TargetSystemConfig mTsc;
        /// <summary>
        /// A mapped diag still adds nothing unless mTsc.GroupInfoDiagSupported is true. That
        /// setting is read on every call rather than copied here.
        /// </summary>
        bool mMapDiag;
        bool mMapState;

        /// <summary>
        /// The map flags are copied at construction, so later changes on the source are not seen by
        /// this instance.
        /// </summary>
        public GroupInfoTargetSystemDependent(SafetyApplication sa, TargetSystemConfig tsc)
        {
            mGroupInfoSource = sa;
            mMapDiag = sa.MapDiag;
            mMapState = sa.MapState;
            mTsc = tsc;
        }
        /// <summary>
        /// Copies the flags once in the same way as the SafetyApplication constructor, so later
        /// changes to grpGeneralConfig are not seen.
        /// </summary>
        public GroupInfoTargetSystemDependent(GroupGeneralConfig grpGeneralConfig, TargetSystemConfig tsc)
        {
            mGroupInfoSource = grpGeneralConfig;
            mMapDiag = grpGeneralConfig.MapDiag;
            mMapState = grpGeneralConfig.MapState;
            mTsc = tsc;
        }

        /// <summary>
        /// Returns whichever source was passed in, typed as object, so callers must test its type.
        /// </summary>
        public override object Object
        {
            get
            {
                return mGroupInfoSource;
            }
        }

        public override bool CanGetBitSize(DataTypeConversionTarget target)
        {
            switch (target)
            {
                // Size is reported for FSoE even when nothing is mapped, which gives 0 bits. The
                // CanGetXmlName and CanGetXmlDecl methods are the ones that return false in that
                // case.
                case DataTypeConversionTarget.FSoE:
                    return true;
                default:
                    break;
            }
            return base.CanGetBitSize(target);
        }
        /// <summary>
        /// Diag counts only when the target system supports group diag; both members are one byte,
        /// so the size is 0, 8 or 16.
        /// </summary>
        public override uint GetBitSize(DataTypeConversionTarget target)
        {
            switch (target)
            {
                case DataTypeConversionTarget.FSoE:
                    UInt32 bitSize = 0;
                    // For example, with state mapped and diag mapped but unsupported, only 8 bits
                    // are counted.
                    if (mMapDiag && mTsc.GroupInfoDiagSupported)
                    {
                        bitSize += 8; // USINT
                    }
                    if (mMapState)
                    {
                        bitSize += 8; // USINT
                    }
                    return bitSize;
                default:
                    break;
            }
            return base.GetBitSize(target);
        }

        public override bool CanGetXmlName(DataTypeConversionTarget target)
        {
            switch (target)
            {
                case DataTypeConversionTarget.FSoE:
                    // A name exists only when at least one member will be declared. This matches
                    // GetBitSize being nonzero.
                    if (mMapDiag && mTsc.GroupInfoDiagSupported)
                    {
                        return true;
                    }
                    else if (mMapState)
                    {
                        return true;
                    }
                    return false;
                default:
                    break;
            }
            return base.CanGetXmlName(target);
        }
        /// <summary>
        /// Flag bits: 0x1 state, 0x2 diag, e.g. both mapped and supported gives INFODATA_GRP_3.
        /// </summary>
        public override String GetXmlName(DataTypeConversionTarget target, TcTypeDictionary tcTypeDictionary)
        {
            switch (target)
            {
                case DataTypeConversionTarget.FSoE:

                    // For example, supported diag alone gives INFODATA_GRP_2. State plus
                    // unsupported diag gives INFODATA_GRP_1, the same name as state alone.
                    byte infodataGrpFlags = 0;
                    if (mMapState)
                    {
                        infodataGrpFlags |= 0x1;
                    }
                    if (mMapDiag && mTsc.GroupInfoDiagSupported)
                    {
                        infodataGrpFlags |= 0x2;
                    }

                    // Cached for GetXmlDecl, which writes mXmlName into the Name element, so this
                    // has to be called first.
                    mXmlName = String.Format("INFODATA_GRP_{0}", infodataGrpFlags);
                    return mXmlName;
                default:
                    break;
            }

            return base.GetXmlName(target, tcTypeDictionary);
        }
        public override bool CanGetXmlDecl(DataTypeConversionTarget target)
        {
            switch (target)
            {
                case DataTypeConversionTarget.FSoE:
                    // Same condition as CanGetXmlName with the checks in another order. Keep the
                    // two in step so a declaration never exists without a name.
                    if (mMapState)
                    {
                        return true;
                    }
                    else if (mMapDiag && mTsc.GroupInfoDiagSupported)
                    {
                        return true;
                    }
                    return false;
                default:
                    break;
            }

            return base.CanGetXmlDecl(target);
        }

        /// <summary>
        /// State is placed first at offset 0 and diag follows at 8 when both are present; the final
        /// offset becomes the total BitSize.
        /// </summary>
        public override string GetXmlDecl(DataTypeConversionTarget target, TcTypeDictionary tcTypeDictionary)
        {
            switch (target)
            {
                case DataTypeConversionTarget.FSoE:
                    XmlDocument xmlDocument = new XmlDocument();
                    XmlElement dataType = xmlDocument.CreateElement("DataType");
                    xmlDocument.AppendChild(dataType);
                    XmlElement name = xmlDocument.CreateElement("Name");
                    name.InnerText = mXmlName;
                    dataType.AppendChild(name);
                    XmlElement bitSize = xmlDocument.CreateElement("BitSize");
                    // Also serves as the running total size, because each member is placed
                    // directly after the previous one.
                    int bitOffs = 0;
                    // GetTypeGuid fills this through ref. Both members are USINT, so the same
                    // variable serves for both GUID attributes.
                    Guid guid = Guid.Empty;

                    if (mMapState)
                    {
                        XmlElement subItem = xmlDocument.CreateElement("SubItem");
                        XmlElement subItemName = xmlDocument.CreateElement("Name");
                        subItemName.InnerText = "State";
                        subItem.AppendChild(subItemName);
                        XmlElement subItemType = xmlDocument.CreateElement("Type");
                        subItemType.InnerText = "USINT";
                        tcTypeDictionary.GetTypeGuid(subItemType.InnerText, ref guid);
                        subItemType.SetAttribute("GUID", guid.ToString());
                        subItem.AppendChild(subItemType);
                        XmlElement subItemBitSize = xmlDocument.CreateElement("BitSize");
                        subItemBitSize.InnerText = "8"; // USINT
                        subItem.AppendChild(subItemBitSize);
                        XmlElement subItemBitOffs = xmlDocument.CreateElement("BitOffs");
                        subItemBitOffs.InnerText = bitOffs.ToString();
                        subItem.AppendChild(subItemBitOffs);

                        dataType.AppendChild(subItem);
                        bitOffs += 8; // USINT
                    }

                    // The diag offset is 8 when a state member came first, otherwise 0. For
                    // example, diag alone gives offset 0 and a total BitSize of 8.
                    if (mMapDiag && mTsc.GroupInfoDiagSupported)
                    {
                        XmlElement subItem = xmlDocument.CreateElement("SubItem");
                        XmlElement subItemName = xmlDocument.CreateElement("Name");
                        subItemName.InnerText = "Diag";
                        subItem.AppendChild(subItemName);
                        XmlElement subItemType = xmlDocument.CreateElement("Type");
                        subItemType.InnerText = "USINT";
                        tcTypeDictionary.GetTypeGuid(subItemType.InnerText, ref guid);
                        subItemType.SetAttribute("GUID", guid.ToString());
                        subItem.AppendChild(subItemType);
                        XmlElement subItemBitSize = xmlDocument.CreateElement("BitSize");
                        subItemBitSize.InnerText = "8"; // USINT
                        subItem.AppendChild(subItemBitSize);
                        XmlElement subItemBitOffs = xmlDocument.CreateElement("BitOffs");
                        subItemBitOffs.InnerText = bitOffs.ToString();
                        subItem.AppendChild(subItemBitOffs);

                        dataType.AppendChild(subItem);
                        bitOffs += 8; // USINT
                    }

                    // Appended after the SubItems, so the total BitSize element comes last among
                    // the DataType's children.
                    bitSize.InnerText = bitOffs.ToString();
                    dataType.AppendChild(bitSize);

                    // The document has no declaration node, so the string holds only the DataType
                    // element.
                    return xmlDocument.OuterXml;
                default:
                    break;
            }
            return base.GetXmlDecl(target, tcTypeDictionary);
        }
    }
}
