/*
 * Describes a function block's FSoE info data as a process-image data type, and passes every other
 * conversion target to the DataType base. The layout depends on the block's MapState and MapDiag
 * flags and on the diagnose byte length that the target system config reports for the block's
 * domain class id. GetBitSize, the Can* checks, GetXmlName and GetXmlDecl each derive that layout
 * again from the same inputs. GetXmlDecl writes the name cached by GetXmlName, so GetXmlName must
 * be called first for the FSoE target.
 */
using System;
using System.Xml;

using FenteFen.SALDesigner.SafetyApplicationLanguage;
using TCatSysManagerLib;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.DataTypeHandling;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.EsiParser.Base;
using DataType = Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.DataTypeHandling.DataType;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling
{
    class FbInfoTargetSystemDependent : DataType
    {
        FunctionBlock mFunctionBlock;
        /// <summary>
        /// Holds the name produced by the last FSoE GetXmlName call; GetXmlDecl writes this value
        /// into its Name element instead of computing it again.
        /// </summary>
        string mXmlName;
        TargetSystemConfig mTsc;

        public FbInfoTargetSystemDependent(FunctionBlock fb, TargetSystemConfig tsc)
        {
            mFunctionBlock = fb;
            mTsc = tsc;
        }
        public override object Object
        {
            get
            {
                // The wrapped function block is exposed as the underlying object of this data
                // type.
                return mFunctionBlock;
            }
        }

        public override bool CanGetBitSize(DataTypeConversionTarget target)
        {
            // Only FSoE is handled here: a size can be computed for it even when the result is
            // zero, and other targets fall through to the base class.
            switch (target)
            {
                case DataTypeConversionTarget.FSoE:
                    return true;
                default:
                    break;
            }

            return base.CanGetBitSize(target);
        }
        public override uint GetBitSize(DataTypeConversionTarget target)
        {
            switch (target)
            {
                case DataTypeConversionTarget.FSoE:
                    // The size is one status byte if the state is mapped, plus the diagnose bytes
                    // if diagnosis is mapped. For example, both mapped with 2 diagnose bytes gives
                    // 8 + 8 * 2 = 24 bits, and nothing mapped gives 0.
                    UInt32 bitSize = 0;
                    if (mFunctionBlock.MapState)
                    {
                        bitSize += 8; // USINT
                    }
                    if (mFunctionBlock.MapDiag)
                    {
                        bitSize += 8 * mTsc.FbDiagnoseByteLength(mFunctionBlock.GetDomainClass().Id);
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
                // An FSoE name exists only when at least one sub-item would be emitted: the state,
                // or a diagnosis whose byte length is non-zero.
                case DataTypeConversionTarget.FSoE:
                    if (mFunctionBlock.MapState)
                    {
                        return true;
                    }
                    else if (mFunctionBlock.MapDiag)
                    {
                        if (mTsc.FbDiagnoseByteLength(mFunctionBlock.GetDomainClass().Id) > 0)
                        {
                            return true;
                        }
                    }
                    return false;
                default:
                    break;
            }

            return base.CanGetXmlName(target);
        }
        public override String GetXmlName(DataTypeConversionTarget target, TcTypeDictionary tcTypeDictionary)
        {
            switch (target)
            {
                case DataTypeConversionTarget.FSoE:
                    // The flags encode the layout into the type name: 0x1 for state, 0x4 for a
                    // one-byte diagnosis and 0x2 for a two-byte diagnosis. For example, state plus
                    // two diagnose bytes gives 1 | 2 = 3, so the name is INFODATA_FB_3; state plus
                    // one byte gives INFODATA_FB_5; state alone gives INFODATA_FB_1.
                    byte infodataFbFlags = 0;

                    uint diagByteLength = mTsc.FbDiagnoseByteLength(mFunctionBlock.GetDomainClass().Id);
                    if (mFunctionBlock.MapState)
                    {
                        infodataFbFlags |= 0x1;
                    }
                    // Diagnose lengths other than 1 or 2 add no flag, so the name then reflects
                    // only the state bit.
                    if (mFunctionBlock.MapDiag && diagByteLength > 0)
                    {
                        if (diagByteLength == 1)
                        {
                            infodataFbFlags |= 0x4;
                        }
                        else if (diagByteLength == 2)
                        {
                            infodataFbFlags |= 0x2;
                        }
                    }

                    mXmlName = String.Format("INFODATA_FB_{0}", infodataFbFlags); ;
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
                // The condition matches CanGetXmlName, so a declaration is offered exactly when a
                // name is.
                case DataTypeConversionTarget.FSoE:

                    if (mFunctionBlock.MapState)
                    {
                        return true;
                    }
                    else if (mFunctionBlock.MapDiag)
                    {
                        if (mTsc.FbDiagnoseByteLength(mFunctionBlock.GetDomainClass().Id) > 0)
                        {
                            return true;
                        }
                    }
                    return false;
                default:
                    break;
            }

            return base.CanGetXmlDecl(target);
        }
        public override string GetXmlDecl(DataTypeConversionTarget target, TcTypeDictionary tcTypeDictionary)
        {
            switch (target)
            {
                case DataTypeConversionTarget.FSoE:
                    // Builds a DataType element that holds the Name, one SubItem per mapped part
                    // and the total BitSize. The total BitSize is appended last, after it is
                    // known.
                    XmlDocument xmlDocument = new XmlDocument();
                    XmlElement dataType = xmlDocument.CreateElement("DataType");
                    xmlDocument.AppendChild(dataType);
                    XmlElement name = xmlDocument.CreateElement("Name");
                    name.InnerText = mXmlName;
                    dataType.AppendChild(name);
                    XmlElement bitSize = xmlDocument.CreateElement("BitSize");
                    // bitOffs is where the next sub-item starts, and accumulatedBitSize becomes
                    // the BitSize of the whole type.
                    int bitOffs = 0;
                    int accumulatedBitSize = 0;
                    Guid guid = Guid.Empty;

                    if (mFunctionBlock.MapState)
                    {
                        XmlElement subItem = xmlDocument.CreateElement("SubItem");
                        XmlElement subItemName = xmlDocument.CreateElement("Name");
                        subItemName.InnerText = "State";
                        subItem.AppendChild(subItemName);
                        XmlElement subItemType = xmlDocument.CreateElement("Type");
                        subItemType.InnerText = "USINT";
                        // The sub-item type's GUID is looked up by type name in the TwinCAT type
                        // dictionary and stored as an attribute.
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
                        // The diagnosis sub-item therefore starts at bit 8 when the state is
                        // mapped, and at bit 0 when it is not.
                        bitOffs += 8; // USINT
                        accumulatedBitSize += 8;
                    }

                    uint diagByteLength = mTsc.FbDiagnoseByteLength(mFunctionBlock.GetDomainClass().Id);
                    if (mFunctionBlock.MapDiag && diagByteLength > 0)
                    {
                        XmlElement subItem = xmlDocument.CreateElement("SubItem");
                        XmlElement subItemName = xmlDocument.CreateElement("Name");
                        subItemName.InnerText = "Diag";
                        subItem.AppendChild(subItemName);
                        // One diagnose byte is declared as USINT (8 bits) and two as UINT (16
                        // bits).
                        switch (diagByteLength)
                        {
                            case 0:
                                break;
                            case 1:
                                XmlElement subItemType = xmlDocument.CreateElement("Type");
                                subItemType.InnerText = "USINT";
                                tcTypeDictionary.GetTypeGuid(subItemType.InnerText, ref guid);
                                subItemType.SetAttribute("GUID", guid.ToString());
                                subItem.AppendChild(subItemType);
                                XmlElement subItemBitSize = xmlDocument.CreateElement("BitSize");
                                subItemBitSize.InnerText = "8";
                                subItem.AppendChild(subItemBitSize);
                                accumulatedBitSize += 8;
                                break;
                            case 2:
                                subItemType = xmlDocument.CreateElement("Type");
                                subItemType.InnerText = "UINT";
                                tcTypeDictionary.GetTypeGuid(subItemType.InnerText, ref guid);
                                subItemType.SetAttribute("GUID", guid.ToString());
                                subItem.AppendChild(subItemType);
                                subItemBitSize = xmlDocument.CreateElement("BitSize");
                                subItemBitSize.InnerText = "16";
                                subItem.AppendChild(subItemBitSize);
                                accumulatedBitSize += 16;
                                break;
                            default:
                                break;
                        }
                        XmlElement subItemBitOffs = xmlDocument.CreateElement("BitOffs");
                        subItemBitOffs.InnerText = bitOffs.ToString();
                        subItem.AppendChild(subItemBitOffs);

                        dataType.AppendChild(subItem);
                    }

                    // For state plus a two-byte diagnosis, the total is 8 + 16 = 24, the same as
                    // GetBitSize returns for these inputs.
                    bitSize.InnerText = accumulatedBitSize.ToString();
                    dataType.AppendChild(bitSize);

                    return xmlDocument.OuterXml;
                default:
                    break;
            }
            return base.GetXmlDecl(target, tcTypeDictionary);
        }
    }
}
