/*
 * Wraps an EtherCAT module that sits below a box in the system tree as a selectable leaf in the
 * alias import dialog. Its alias device type is built lazily from the module's ItemSubType and the
 * VendorId read from the parent's produced XML. The filter matches only when that type is in the
 * filter's AllowedTypes. Modules whose ObjectId is already in the filter start checked and locked.
 */
using Privalix.SALDesigner.TC3CustomCode.SafetyProject;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.StringUtils;
using System;
using System.Linq;
using System.Xml;
using TCatSysManagerLib;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.ImportAliasFromIoTree
{
    #region ModuleItemViewModel

    /// <summary>
    /// A ECatModuleItemViewModel is grandchild and another child of an ECat box
    /// reading a 'ItemType' == 60 (TREEITEMTYPE_ETHERCATMODULE) 
    /// </summary>
    internal class ECatModuleItemViewModel : ItemViewModel
    {
        private uint mVendorId;
        private AliasDeviceType mAliasDeviceType;

        public uint VendorId
        {
            get
            {
                // Zero means not read yet or not found, so a missing value is looked up again on
                // every read.
                if (this.mVendorId == 0)
                {
                    XmlNodeList value_1 = this.Parent.ITcSmTreeItemProducedXml.SelectNodes("/TreeItem/EtherCAT/Slave/Info/VendorId/text()");
                    int decValue;
                    // Accepted only when the query yields exactly one text node that
                    // StringParsing.TryParseHexDecValue can parse; otherwise the value stays 0.
                    if (value_1.Count == 1 && value_1[0] is XmlText && StringParsing.TryParseHexDecValue(((XmlText)(value_1[0])).Value, out decValue))
                    {
                        this.mVendorId = (uint)decValue;
                    }
                }
                return this.mVendorId;
            }
        }
        public AliasDeviceType AliasDeviceType
        {
            get
            {
                // The type is cached only once it is built, so while either number is 0 this
                // getter keeps returning null and retries on the next read.
                if (this.mAliasDeviceType == null)
                {
                    AliasDeviceTypeEnum aliasDeviceTypeEnum = AliasDeviceTypeEnum.Esi;
                    int productCode = this.ITcSmTreeItem.ItemSubType;
                    // The VendorId is passed as the constructor's third argument.
                    uint revision = this.VendorId;
                    if (productCode != 0 && revision != 0)
                    {
                        AliasDeviceType aliasDevice = new AliasDeviceType(aliasDeviceTypeEnum,
                                                                          productCode,
                                                                          revision);
                        this.mAliasDeviceType = aliasDevice;
                    }
                }
                return this.mAliasDeviceType;
            }
        }

        public ECatModuleItemViewModel(ITcSmTreeItem tcSmTreeItem, ItemViewModel parent, SelectFromlOTreeFilter filter)
            : base(tcSmTreeItem, parent, filter)
        {
            if (ITcSmTreeItem.ItemType != (int)ItemTypes.EtherCATModule)
            {
                throw new ArgumentException(ErrorLists.ECatModuleItemViewModel_ITcSmTreeItem);
            }
            // The check throws only when both tests fail, so a parent that is a Box passes, and so
            // does a parent whose ItemSubType is 9099.
            if (Parent.ITcSmTreeItem.ItemType != (int)ItemTypes.Box && Parent.ITcSmTreeItem.ItemSubType != 9099)
            {
                throw new ArgumentException(ErrorLists.ECatModuleItemViewModel_EtherCAT);
            }

            this.IsCheckBoxMarked = false;
            // Unlike a box, a module starts unchecked but can be checked.
            this.IsCheckBoxMarkable = true;
            this.IsCheckBoxVisible = true;

            // check if ObjectId of the Box already exist
            if (ObjectId != 0 && this.Filter != null && this.Filter.ObjectIDs != null && this.Filter.ObjectIDs.Contains(ObjectId))
            {
                // A module already in the filter stays checked and cannot be unchecked.
                IsCheckBoxMarked = true;
                IsCheckBoxMarkable = false;
            }
        }

        /// <summary>
        /// Modules are leaves, so they load no children.
        /// </summary>
        protected override void LoadChildren()
        {
        }

        #region FilterMessage
        protected override bool MatchesFilter()
        {
            // Any null filter, AllowedTypes or alias device type gives false. Reading
            // AliasDeviceType here may start the lazy VendorId lookup.
            return this.Filter != null && this.Filter.AllowedTypes!=null  && this.AliasDeviceType != null && this.Filter.AllowedTypes.Contains(this.AliasDeviceType);
        }
        #endregion FilterMessage
    }

    #endregion ModuleItemViewModel
}
