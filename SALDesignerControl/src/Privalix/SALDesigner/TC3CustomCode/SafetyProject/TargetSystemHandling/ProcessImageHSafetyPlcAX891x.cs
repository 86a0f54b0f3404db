/*
 * Rebuilds and queries the TwinCAT process image of an AX891x safety logic target by editing the
 * EtherCAT module's PDO XML. UpdateProcessImageImpl runs UpdateSystemManagerHSafetyPLC, which
 * reads the target tree item's XML with ProduceXml and makes sure the safety slot holds a module.
 * It then takes PDO descriptions from the single local ESI alias device and offsets from the
 * module's TwinSAFE logic data, and appends Entry nodes for FSoE connections, standard devices and
 * the info data. Finally it clears unused PDOs, writes the XML back with ConsumeXml and reapplies
 * links. Path, name and mapping queries find the module tree item by its XML name and then the PDO
 * child named after the alias device. The nested updater classes hand the base link updaters the
 * tree items to snapshot before a rebuild and restore after it, and the connection updater does
 * the per-device snapshot itself.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.ApplicationLanguageHandling;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.EsiParser;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.EsiParser.Base;
using ObjectTypeItem = Privalix.TwinCAT.XAE.Vsx.TwinSafe.EsiParser.ObjectTypeItem;
using ObjectType = Privalix.TwinCAT.XAE.Vsx.TwinSafe.EsiParser.ObjectType;

using Pdo = Privalix.TwinCAT.XAE.Vsx.TwinSafe.EsiParser.Pdo;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.StringUtils;
using TCatSysManagerLib;
using FenteFen.SALDesigner.SafetyApplicationLanguage;
using Microsoft.VisualStudio.Project;
using Microsoft.VisualStudio.Shell.Interop;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling
{
	internal class ProcessImageHSafetyPlcAX891x : ProcessImageHSafetyPLC
	{
		#region constants

		/// <summary>
		/// Name templates for info data entries; {0} takes the IO name in the per-variable layout,
		/// or a byte number in the older byte-wise layout used when ConnectionInfoDataConfigOld is
		/// set.
		/// </summary>
		internal static string INFO_INPUT_SAFE_DATA = "Input Safe Data {0}";
		internal static string INFO_OUTPUT_SAFE_DATA = "Output Safe Data {0}";
		internal static string INFO_INPUT_SAFE_DATA_BYTE = "Input Safe Data Byte {0}";
		internal static string INFO_OUTPUT_SAFE_DATA_BYTE = "Output Safe Data Byte {0}";
		internal static string INFO_INPUT_DATA = "Input Data {0}";
		internal static string INFO_OUTPUT_DATA = "Output Data {0}";
		internal static string INFO_INPUT_DATA_BYTE = "Input Data Byte {0}";
		internal static string INFO_OUTPUT_DATA_BYTE = "Output Data Byte {0}";

		/// <summary>
		/// Fallbacks for IsProtocolDataObjectIndex when the module logic gives no first-connection
		/// indices; with them the protocol range is min(59136, 58880) = 58880 up to 255 +
		/// max(59136, 58880) = 59391, exclusive.
		/// </summary>
		private const uint MAX_FSOE_CONN = 255;
		private const uint FIRST_CONN_FSOE_RXPDO_ENTRY_INDEX_DEFAULT = 59136;
		private const uint FIRST_CONN_FSOE_TXPDO_ENTRY_INDEX_DEFAULT = 58880;

		#endregion constants

		#region fields
		/// <summary>
		/// Target configuration of this process image; supplies the module TwinSAFE logic (PDO
		/// offsets, sync managers, logic type), the mapping flags and the supported local IO slot
		/// configurations.
		/// </summary>
		TargetSystemConfigAX891x mTscAX891x;

		/// <summary>
		/// Static, so one cached name is shared by every instance; TryGetStandardPdoTreeItem tries
		/// it first and replaces it whenever it derives a name from the XML.
		/// </summary>
		private static string mLastKnownStandardInputsPdoName = null;
		private static string mLastKnownStandardOutputsPdoName = null;
		#endregion fields

		#region properties
		/// <summary>
		/// Resolved anew on each get, so the result follows the current XML and is null when the
		/// target node or the module is missing.
		/// </summary>
		public ITcSmTreeItem StandardInputsPdoTreeItem
		{
			get { return GetStandardInputsPdoTreeItem(TargetSystemObjectNode); }
		}

		public ITcSmTreeItem StandardOutputsPdoTreeItem
		{
			get { return GetStandardOutputsPdoTreeItem(TargetSystemObjectNode); }
		}
		#endregion properties

		/// <summary>
		/// Keeps the typed configuration as well, because the base class only knows the general
		/// target configuration.
		/// </summary>
		public ProcessImageHSafetyPlcAX891x(TargetSystemConfigAX891x tscAX891x, SafetyProjectNode spn)
			: base(tscAX891x, spn)
		{
			mTscAX891x = tscAX891x;
		}

		/// <summary>
		/// Every process image update of this target runs the full XML rebuild.
		/// </summary>
		protected override void UpdateProcessImageImpl(EventArgs e)
		{
			UpdateSystemManagerHSafetyPLC(e);
		}

		#region methods
		/// <summary>
		/// Only non-local ESI, legacy KL and custom FSoE alias devices have a path. An input is
		/// looked up in the connection's Tx PDO tree item and an output in its Rx PDO tree item, by
		/// the alias device's process image name. Any lookup exception gives false with an empty
		/// path.
		/// </summary>
		public override bool GetPath(AliasDevice alias, IoDirection direction, out string path)
		{
			path = string.Empty;

			if (TargetSystemObjectNode == null)
			{
				return false;
			}

			if (LinkingModeEnum.Local == alias.LinkingMode)
			{
				return false;
			}

			switch (alias.Type.Type)
			{
				case AliasDeviceTypeEnum.Esi:
				case AliasDeviceTypeEnum.LegacyKL:
				case AliasDeviceTypeEnum.CustomFSoE:
					switch (direction)
					{
						case IoDirection.In:
							try
							{
								ITcSmTreeItem cssTxPdo = GetParentConnectionTxPdoITcSmTreeItem(alias as SafetyAliasDevice);
								if (cssTxPdo == null)
								{
									return false;
								}

								// The entry is found by the same name that the rebuild writes as
								// the group prefix of the FSoE entries.
								ITcSmTreeItem entryTxPdo = cssTxPdo.LookupChild(ProcessImageAliasDeviceName(alias));
								path = entryTxPdo.PathName;
								return true;
							}
							catch
							{
								return false;
							}

						case IoDirection.Out:
							try
							{
								ITcSmTreeItem cssRxPdo = GetParentConnectionRxPdoITcSmTreeItem(alias as SafetyAliasDevice);
								if (cssRxPdo == null)
								{
									return false;
								}

								ITcSmTreeItem entryRxPdo = cssRxPdo.LookupChild(ProcessImageAliasDeviceName(alias));
								path = entryRxPdo.PathName;
								return true;
							}
							catch
							{
								return false;
							}
					}
					break;
			}
			return false;
		}

		/// <summary>
		/// Only standard IOs resolve. An input IO is looked up under the standard outputs PDO (base
		/// 0x1600) and an output IO under the standard inputs PDO (base 0x1A00), mirroring GetName
		/// and CreateMapping.
		/// </summary>
		public override bool GetPath(IAliasDeviceIO io, out string path)
		{
			path = string.Empty;

			if (TargetSystemObjectNode == null)
			{
				return false;
			}

			if (io.SafetyType == IoSafetyType.Standard)
			{
				switch (io.Direction)
				{
					case IoDirection.In:
						try
						{
							var standardOutputsPdoTreeItem = GetStandardOutputsPdoTreeItem(TargetSystemObjectNode);
							if (standardOutputsPdoTreeItem == null)
							{
								return false;
							}

							// The child is looked up by the device's process image name, so it
							// only resolves when the rebuild named the entry after the device.
							var standardPdoEntryTreeItem = standardOutputsPdoTreeItem.LookupChild(ProcessImageAliasDeviceName(io.AliasDevice));
							path = standardPdoEntryTreeItem.PathName;
							return true;
						}
						catch
						{
							return false;
						}

					case IoDirection.Out:
						try
						{
							var standardInputsPdoTreeItem = GetStandardInputsPdoTreeItem(TargetSystemObjectNode);
							if (standardInputsPdoTreeItem == null)
							{
								return false;
							}

							var standardPdoEntryTreeItem = standardInputsPdoTreeItem.LookupChild(ProcessImageAliasDeviceName(io.AliasDevice));
							path = standardPdoEntryTreeItem.PathName;
							return true;
						}
						catch
						{
							return false;
						}
				}
			}
			return false;
		}

		/// <summary>
		/// Safety alias devices get the computed process image name without touching the tree.
		/// Standard alias devices need exactly one IO, whose direction picks the PDO, and the name
		/// is read back from the tree entry, so a missing entry ends in the catch and returns
		/// false.
		/// </summary>
		public override bool GetName(AliasDevice ad, out string name)
		{
			name = string.Empty;

			ITcSmTreeItem tcSmTreeItem = null;
			ITcSmTreeItem entryTreeItem = null;
			try
			{
				if (TargetSystemObjectNode == null)
				{
					return false;
				}

				if (ad is SafetyAliasDevice)
				{
					name = ProcessImageAliasDeviceName(ad);
				}
				else if (ad is StandardAliasDevice)
				{
					if (ad.IOs.Count == 1 && ad.IOs.First().Direction == IoDirection.In)
					{
						tcSmTreeItem = GetStandardOutputsPdoTreeItem(TargetSystemObjectNode);
					}
					else if (ad.IOs.Count == 1 && ad.IOs.First().Direction == IoDirection.Out)
					{
						tcSmTreeItem = GetStandardInputsPdoTreeItem(TargetSystemObjectNode);
					}

					if (tcSmTreeItem == null)
					{
						return false;
					}

					entryTreeItem = tcSmTreeItem.LookupChild(ProcessImageAliasDeviceName(ad));
					name = entryTreeItem.Name;
				}
				else
				{
					return false;
				}

				return true;

			}
			catch
			{
				return false;
			}

		}

		/// <summary>
		/// Opens the TwinCAT link dialog on the connection's FSoE variable. Once OpenLinkToDialog
		/// returns, it reads every link the variable now has into linkTargets and the matching tree
		/// items. A variable without links still returns true with empty lists.
		/// </summary>
		public override bool CreateMapping(AliasDevice alias, IoDirection direction, out List<string> linkTargets, out List<ITcSmTreeItem> treeItems)
		{
			linkTargets = new List<string>();
			treeItems = new List<ITcSmTreeItem>();

			if (TargetSystemObjectNode == null)
			{
				return false;
			}

			if (LinkingModeEnum.Local == alias.LinkingMode)
			{
				return false;
			}

			switch (alias.Type.Type)
			{
				case AliasDeviceTypeEnum.Esi:
				case AliasDeviceTypeEnum.LegacyKL:
				case AliasDeviceTypeEnum.CustomFSoE:
					switch (direction)
					{
						case IoDirection.In:
							try
							{
								// The calls are chained without null checks, so a missing PDO or
								// entry throws and the catch returns false.
								var linkableVariable = (ITcVariable2)GetParentConnectionTxPdoITcSmTreeItem(alias as SafetyAliasDevice).LookupChild(ProcessImageAliasDeviceName(alias));
								linkableVariable.OpenLinkToDialog("");

								int numberOfLinkedVariables = linkableVariable.LinkCount;
								for (int i = 0; i < numberOfLinkedVariables; i++)
								{
									linkTargets.Add(linkableVariable.GetPathOfLinkedVariable(i));
									// The path is looked up in the solution's system manager
									// hierarchy, so treeItems[i] belongs to linkTargets[i].
									treeItems.Add(mSafetyProjectNode.GetSysManagerHierarchy().LookupTreeItem(linkableVariable.GetPathOfLinkedVariable(i)));
								}
								return true;
							}
							catch
							{
								return false;
							}

						case IoDirection.Out:
							try
							{
								ITcVariable2 linkableVariable = (ITcVariable2)GetParentConnectionRxPdoITcSmTreeItem(alias as SafetyAliasDevice).LookupChild(ProcessImageAliasDeviceName(alias));
								linkableVariable.OpenLinkToDialog("");

								int numberOfLinkedVariables = linkableVariable.LinkCount;
								for (int i = 0; i < numberOfLinkedVariables; i++)
								{
									linkTargets.Add(linkableVariable.GetPathOfLinkedVariable(i));
									treeItems.Add(mSafetyProjectNode.GetSysManagerHierarchy().LookupTreeItem(linkableVariable.GetPathOfLinkedVariable(i)));
								}
								return true;
							}
							catch
							{
								return false;
							}
					}
					break;
			}
			return false;
		}

		/// <summary>
		/// Works like the alias-device overload, for standard IOs only, and uses the same In to
		/// outputs PDO and Out to inputs PDO pairing as GetPath.
		/// </summary>
		public override bool CreateMapping(IAliasDeviceIO io, out List<string> linkTargets, out List<ITcSmTreeItem> treeItems)
		{
			linkTargets = new List<string>();
			treeItems = new List<ITcSmTreeItem>();

			if (TargetSystemObjectNode == null)
			{
				return false;
			}

			if (io.SafetyType == IoSafetyType.Standard)
			{
				switch (io.Direction)
				{
					case IoDirection.In:
						try
						{
							var linkableVariable = (ITcVariable2)GetStandardOutputsPdoTreeItem(TargetSystemObjectNode).LookupChild(ProcessImageAliasDeviceName(io.AliasDevice));
							linkableVariable.OpenLinkToDialog("");

							int numberOfLinkedVariables = linkableVariable.LinkCount;
							for (int i = 0; i < numberOfLinkedVariables; i++)
							{
								linkTargets.Add(linkableVariable.GetPathOfLinkedVariable(i));
								treeItems.Add(mSafetyProjectNode.GetSysManagerHierarchy().LookupTreeItem(linkableVariable.GetPathOfLinkedVariable(i)));
							}
							return true;
						}
						catch
						{
							return false;
						}

					case IoDirection.Out:
						try
						{
							var linkableVariable = (ITcVariable2)GetStandardInputsPdoTreeItem(TargetSystemObjectNode).LookupChild(ProcessImageAliasDeviceName(io.AliasDevice));
							linkableVariable.OpenLinkToDialog("");

							int numberOfLinkedVariables = linkableVariable.LinkCount;
							for (int i = 0; i < numberOfLinkedVariables; i++)
							{
								linkTargets.Add(linkableVariable.GetPathOfLinkedVariable(i));
								treeItems.Add(mSafetyProjectNode.GetSysManagerHierarchy().LookupTreeItem(linkableVariable.GetPathOfLinkedVariable(i)));
							}
							return true;
						}
						catch
						{
							return false;
						}
				}
			}
			return false;
		}

		/// <summary>
		/// Adds the given link targets to the standard PDO variable without a dialog. Null or empty
		/// targets are skipped, and existing links are not compared as they are in AddLinks further
		/// down. A missing PDO tree item throws inside the try and returns false.
		/// </summary>
		public override bool CreateMapping(IAliasDeviceIO io, List<string> linkTargets)
		{
			if (TargetSystemObjectNode == null)
			{
				return false;
			}

			if (io.SafetyType == IoSafetyType.Standard)
			{
				switch (io.Direction)
				{
					case IoDirection.In:
						try
						{
							var linkableVariable = (ITcVariable2)GetStandardOutputsPdoTreeItem(TargetSystemObjectNode).LookupChild(ProcessImageAliasDeviceName(io.AliasDevice));
							if (linkableVariable == null)
							{
								return false;
							}

							foreach(var linkTarget in linkTargets)
							{
								if (!string.IsNullOrEmpty(linkTarget))
								{ 
									linkableVariable.AddLinkToVariable(linkTarget, 0, 0, 0);
								}
							}
							return true;
						}
						catch
						{
							return false;
						}

					case IoDirection.Out:
						try
						{
							var linkableVariable = (ITcVariable2)GetStandardInputsPdoTreeItem(TargetSystemObjectNode).LookupChild(ProcessImageAliasDeviceName(io.AliasDevice));
							if (linkableVariable == null)
							{
								return false;
							}

							foreach (var linkTarget in linkTargets)
							{
								if (!string.IsNullOrEmpty(linkTarget))
								{
									linkableVariable.AddLinkToVariable(linkTarget, 0, 0, 0);
								}
							}
							return true;
						}
						catch
						{
							return false;
						}
				}
			}
			return false;
		}
		/// <summary>
		/// Runs at the start of each rebuild. Links are only dropped when a safety alias device was
		/// changed or reloaded and its ObjectId differs between old and new value.
		/// </summary>
		protected override void LinkRemovals(EventArgs e)
		{
            AliasDeviceDirectoryChangedEventArgs aliasDeviceDirectoryChangedEventArgs = e as AliasDeviceDirectoryChangedEventArgs;
            //If a SafetyAliasDevice is changed, the old links had to be removed.
            if (aliasDeviceDirectoryChangedEventArgs != null)
            {
                if (aliasDeviceDirectoryChangedEventArgs.ChangedType == AliasDeviceDirectoryChangedType.AliasChanged ||
                    aliasDeviceDirectoryChangedEventArgs.ChangedType == AliasDeviceDirectoryChangedType.AliasReloaded)
                {
                    if (aliasDeviceDirectoryChangedEventArgs.NewValue is SafetyAliasDevice && aliasDeviceDirectoryChangedEventArgs.OldValue is SafetyAliasDevice &&
                            ((SafetyAliasDevice)(aliasDeviceDirectoryChangedEventArgs.NewValue)).ObjectId != ((SafetyAliasDevice)(aliasDeviceDirectoryChangedEventArgs.OldValue)).ObjectId)
                    {
                        List<ITcSmTreeItem> ltst = new List<ITcSmTreeItem>();
                        // Both PDO lookups use the new value, so the entries found are those
                        // currently named after the changed device; either lookup may be null and
                        // is skipped below.
                        ltst.Add(this.GetParentConnectionRxPdoITcSmTreeItem(aliasDeviceDirectoryChangedEventArgs.NewValue as SafetyAliasDevice));
                        ltst.Add(this.GetParentConnectionTxPdoITcSmTreeItem(aliasDeviceDirectoryChangedEventArgs.NewValue as SafetyAliasDevice));
                        foreach (var ctst in ltst)
                        {
                            // Each PDO has its own try, so a failure on the Rx side does not keep
                            // the Tx entry from being unlinked.
                            try
                            {
                                ITcSmTreeItem foItemEntryxp = null;
                                if (ctst != null)
                                    foItemEntryxp = ctst.LookupChild(ProcessImageAliasDeviceName(aliasDeviceDirectoryChangedEventArgs.NewValue));
                                if (foItemEntryxp != null)
                                {
                                    mSafetyProjectNode.GetSysManagerHierarchy().UnlinkVariables(foItemEntryxp.PathName, "");
                                }
                            }
                            catch
                            { }
                        }
                    }
                }
            }
		}

		/// <summary>
		/// Returns the FSoE entries of one safety alias device in the connection Rx and Tx PDOs.
		/// Both outputs stay null for a null device, a missing target node or an empty name. Tx is
		/// resolved first, so an exception during the Rx lookup can leave txpdo set and rxpdo null.
		/// </summary>
		public override void GetSafetyAliasDeviceCounterParts(SafetyAliasDevice sad, out ITcSmTreeItem rxpdo, out ITcSmTreeItem txpdo)
		{
			rxpdo = null;
			txpdo = null;

			if (sad == null)
			{
				return;
			}

			if (TargetSystemObjectNode == null)
			{
				return;
			}

			string eName = ProcessImageAliasDeviceName(sad);
			if (string.IsNullOrEmpty(eName))
			{
				return;
			}

			try
			{
				ITcSmTreeItem cssTxPdo = GetParentConnectionTxPdoITcSmTreeItem(sad);
				if (cssTxPdo != null)
				{
					txpdo = cssTxPdo.LookupChild(eName);
				}

				ITcSmTreeItem cssRxPdo = GetParentConnectionRxPdoITcSmTreeItem(sad);
				if (cssRxPdo != null)
				{
					rxpdo = cssRxPdo.LookupChild(eName);
				}
			}
			catch
			{
				// revertable failed change
			}
		}

		/// <summary>
		/// A TargetSystemObjectId of -1 means no target object is assigned, so there is nothing to
		/// remove. Each supported slot subtype is passed to CheckSafetySlot in remove mode.
		/// </summary>
		public override void DeleteProcessImage()
		{
			if (mTscAX891x.TargetSystemObjectId == -1)
			{
				return;
			}

			if (TargetSystemObjectNode == null)
			{
				return;
			}

			try
			{
				XmlDocument xmlDoc = new XmlDocument();
				xmlDoc.LoadXml(TargetSystemObjectNode.ProduceXml(true) );

				foreach (TargetSystemConfig.LocalIOAliasDeviceConfiguration lAdc in mTscAX891x.SupportedLocalIOAliasDeviceConfigurations)
				{
					foreach (AliasDeviceType supportedSlotConfiguration in lAdc)
					{
						// Removals change xmlDoc in place and each call writes the whole document
						// back, so later calls carry the earlier removals along.
						CheckSafetySlot(xmlDoc, supportedSlotConfiguration.SubType, 2);
					}
				}
			}
			catch
			{
				// if something goes wrong the xml seems to remain in its unchanged state
			}
		}

		protected override ITcSmTreeItem GetParentConnectionTxPdoITcSmTreeItem(SafetyAliasDevice sad)
		{
			return this.GetParentConnectionPdoITcSmTreeItem(sad, true);
		}

		protected override ITcSmTreeItem GetParentConnectionRxPdoITcSmTreeItem(SafetyAliasDevice sad)
		{
			return this.GetParentConnectionPdoITcSmTreeItem(sad, false);
		}

		/// <summary>
		/// A new updater is created on every get, so callers must keep the instance if
		/// AnalyzeCurrentProcessImage and UpdateLinks have to share state.
		/// </summary>
		protected override ProcessImageHSafetyPLC.ConnectionLinksProcessImageUpdater GetConnectionLinksProcessImageUpdater
		{
			get
			{
				return new ProcessImageHSafetyPlcAX891x.ConnectionLinksProcessImageUpdaterAX891x(this);
			}
		}

		private string GetModuleName()
		{
			XmlDocument xmlDoc = new XmlDocument();
			xmlDoc.LoadXml( TargetSystemObjectNode?.ProduceXml(true) );

			return GetModuleName(xmlDoc);
		}

		/// <summary>
		/// Returns the Name of the first slot module whose ModuleIdent, parsed as hex or decimal,
		/// equals the SubType of the first local safety alias device. With no local devices the
		/// comparison is against null and never matches, so the result is null.
		/// </summary>
		private string GetModuleName(XmlDocument xmlDoc)
		{
			string moduleName = null;

			var searchString = "/descendant::EtherCAT/Slave/Slot/Module";
			foreach(XmlNode moduleNode in xmlDoc.SelectNodes(searchString))
			{
				int moduleIdent;
				if (StringParsing.TryParseHexDecValue(moduleNode.SelectSingleNode("ModuleIdent").InnerText, out moduleIdent))
				{
					if (mLocalSafetyAliasDevices.FirstOrDefault()?.Type.SubType == moduleIdent)
					{
						XmlNode nameNode = moduleNode.SelectSingleNode("Name");
						if (nameNode != null)
						{
							moduleName = nameNode.InnerText;
							break;
						}
					}
				}
			}
			return moduleName;
		}

		/// <summary>
		/// The module is found in the tree by the name taken from the XML, which is the bridge from
		/// the XML view to the tree item API used by the queries and updaters.
		/// </summary>
		internal ITcSmTreeItem GetModuleTreeItem()
		{
			string moduleName = GetModuleName();
			ITcSmTreeItem moduleTreeItem = null;
			if (!string.IsNullOrEmpty(moduleName))
			{
				moduleTreeItem = TargetSystemObjectNode.LookupChild(moduleName);
			}
			return moduleTreeItem;
		}

		private ITcSmTreeItem GetModuleTreeItem(XmlDocument xmlDoc)
		{
			string moduleName = GetModuleName(xmlDoc);
			ITcSmTreeItem moduleTreeItem = null;
			if (!string.IsNullOrEmpty(moduleName))
			{
				moduleTreeItem = TargetSystemObjectNode.LookupChild(moduleName);
			}
			return moduleTreeItem;
		}

		/// <summary>
		/// Finds the connection PDO tree item of one safety alias device. The device's position
		/// among mSafetyAliasDevices (by SdsId) picks one of the FSoE PDOs that the module XML
		/// currently lists with entries. The ESI list and the XML element (TxPdo or RxPdo) both
		/// follow isTxPdo, as written below.
		/// </summary>
		private ITcSmTreeItem GetParentConnectionPdoITcSmTreeItem(SafetyAliasDevice sad, bool isTxPdo)
		{
			if (TargetSystemObjectNode == null)
			{
				return null;
			}

			if (mLocalSafetyAliasDevices.Count == 0)
			{
				return null;
			}

			// Only the first local alias device is used, and it must be an ESI FSoE device because
			// its PDO list holds the candidate connection PDOs.
			EsiFsoeAliasDevice localFsoe = mLocalSafetyAliasDevices[0] as EsiFsoeAliasDevice;

			if (localFsoe == null)
			{
				return null;
			}

			IEnumerable<Pdo> txPdos;
			IEnumerable<Pdo> rxPdos;
			if (!localFsoe.GetPdos(out txPdos, out rxPdos))
			{
				return null;
			}

			List<Pdo> connPdos = null;
			// A candidate is a PDO of safety type Out or InOut whose index depends neither on the
			// slot nor on the slot group. With isTxPdo false the candidates come from the ESI tx
			// list, otherwise from the ESI rx list.
			if (!isTxPdo)
			{
				connPdos = txPdos.Where(p =>
				{
					if (SafetyPdoTypeEnum.Out == p.SafetyPdoType || SafetyPdoTypeEnum.InOut == p.SafetyPdoType)
					{
						if (!p.IndexDependOnSlot)
						{
							return !p.IndexDependOnSlotGroup;
						}
					}
					return false;
				}).ToList();
			}
			else
			{
				connPdos = rxPdos.Where(p =>
				{
					if (SafetyPdoTypeEnum.Out == p.SafetyPdoType || SafetyPdoTypeEnum.InOut == p.SafetyPdoType)
					{
						if (!p.IndexDependOnSlot)
						{
							return !p.IndexDependOnSlotGroup;
						}
					}
					return false;
				}).ToList();
			}

			XmlDocument xmlDoc = new XmlDocument();
			xmlDoc.LoadXml(TargetSystemObjectNode.ProduceXml(true) );

			var connPdoIndexNameDict = new Dictionary<int, string>();

			string moduleName = null;
				
			var searchString = "/descendant::EtherCAT/Slave/Slot/Module";
			foreach(XmlNode moduleNode in xmlDoc.SelectNodes(searchString))
			{
				int moduleIdent;
				if (StringParsing.TryParseHexDecValue(moduleNode.SelectSingleNode("ModuleIdent").InnerText, out moduleIdent))
				{
					if (localFsoe.Type.SubType == moduleIdent)
					{
						var nameNode = moduleNode.SelectSingleNode("Name");
						if (nameNode != null)
						{
							moduleName = nameNode.InnerText;
						}

						string pdoXpath = isTxPdo ? "TxPdo" : "RxPdo";
						XmlNodeList pdoNodes = moduleNode.SelectNodes(pdoXpath);
						// Only PDO nodes that already have Entry children count, so a connection
						// whose entries the rebuild has not written yet cannot be found.
						if (pdoNodes != null && pdoNodes.Count >= 1)
						{
							foreach(XmlNode pdoNode in pdoNodes)
							{
								uint pdoIndex;
								XmlNodeList pdoEntryNodesTxpdo = pdoNode.SelectNodes("Entry");
								if (pdoEntryNodesTxpdo != null && pdoEntryNodesTxpdo.Count >= 1)
								{
									// important is the Index -> this shall match theindex found in ESI of the connected device
									XmlNode pdoIndexNode = pdoNode.SelectSingleNode("Index");
									if (pdoIndexNode != null && StringParsing.TryParseHexDecValue(pdoIndexNode.InnerText, out pdoIndex))
									{
										if (connPdos.Any(i => i.Index == pdoIndex))
										{
											if (!connPdoIndexNameDict.Keys.Contains((int)pdoIndex))
											{
												// important is the Name -> this shall match the system name of the target device
												XmlNode pdoNameNode = pdoNode.SelectSingleNode("Name");
												if (pdoNameNode != null && !string.IsNullOrEmpty(pdoNameNode.InnerText))
												{
													connPdoIndexNameDict.Add((int)pdoIndex, pdoNameNode.InnerText);
												}
											}
										}
									}
								}
							}
							// The scan stops at the first matching module that has PDO nodes of
							// the wanted kind; a matching module without any goes on to the next
							// one.
							break;
						}
					}
				}
			}

			// Example: with three safety alias devices but only two connection PDOs recorded, the
			// device at position 2 fails the bounds check and gets null, while position 1 takes
			// the second recorded PDO name.
			SafetyAliasDevice foItem = mSafetyAliasDevices.FirstOrDefault(ad => ad.SdsId == sad.SdsId);
			int foIndex =  mSafetyAliasDevices.IndexOf(foItem);
			int numberOfConnPdos = connPdoIndexNameDict.Count;
			if (foIndex < 0 || numberOfConnPdos < 1 || foIndex > numberOfConnPdos - 1)
			{
				return null;
			}
			string pdoEntryName = connPdoIndexNameDict.Values.ToList()[foIndex];

            ITcSmTreeItem moduleTreeItem = null;
            if (!string.IsNullOrEmpty(moduleName))
            {
                moduleTreeItem = this.TargetSystemObjectNode.LookupChild(moduleName);
            }
            if (moduleTreeItem == null)
            {
                return null;
            }

            return moduleTreeItem.LookupChild(pdoEntryName);
		}

		/// <summary>
		/// Standard outputs use base index 0x1600 and their own cached name.
		/// </summary>
		private ITcSmTreeItem GetStandardOutputsPdoTreeItem(ITcSmTreeItem targetSystemTreeItem)
		{
			if (targetSystemTreeItem == null)
			{
				return null;
			}

			ITcSmTreeItem result = null;
			if (TryGetStandardPdoTreeItem(targetSystemTreeItem, 0x1600, ref mLastKnownStandardOutputsPdoName, out result))
			{
				return result;
			}

			return null;
		}

		/// <summary>
		/// Standard inputs use base index 0x1A00 and their own cached name.
		/// </summary>
		private ITcSmTreeItem GetStandardInputsPdoTreeItem(ITcSmTreeItem targetSystemTreeItem)
		{
			if (targetSystemTreeItem == null)
			{
				return null;
			}

			ITcSmTreeItem result = null;
			if (TryGetStandardPdoTreeItem(targetSystemTreeItem, 0x1A00, ref mLastKnownStandardInputsPdoName, out result))
			{
				return result;
			}

			return null;
		}

		/// <summary>
		/// The result of this method depends on two potential sources: if mTscAX891x.ModuleTwinSafeLogic is valid tsLogic.*PdoSpecified attributes are true use this information
		/// to extract the PDO descriptions from ESI XML description. Otherwise if the XML descriptions could not be found use the last known name stored in the member 
		/// variables mLastKnownStandardInputsPdoName and mLastKnownStandardOutputsPdoName. The latter might not be available but should only be required if the device is not yet
		/// present in the Visual Studio project (device added via XML import) and therefore the ESI description is not loaded which would result in an exception of the first approach.
		/// </summary>
		private bool TryGetStandardPdoTreeItem(ITcSmTreeItem targetSystemTreeItem, uint basePdoIndex, ref string lastKnownPdoName, out ITcSmTreeItem result)
		{
			// A cached name that no longer resolves falls through to the XML. The cache is updated
			// before the child lookup, so a derived name is kept even when its lookup fails.
			// Example: StandardPdo 2 with base 0x1A00 looks for the PDO node with index 0x1A02.
			result = null;

			try
			{
				XmlDocument xmlDoc = new XmlDocument();
				xmlDoc.LoadXml(targetSystemTreeItem.ProduceXml(true));

				ITcSmTreeItem moduleTreeItem = this.GetModuleTreeItem(xmlDoc);
				if (moduleTreeItem == null)
				{
					return false;
				}

				if (lastKnownPdoName != null
					&& this.TryLookupChild(moduleTreeItem, lastKnownPdoName, out result))
				{
					return true;
				}
				
				TwinSAFELogicBase tsLogic = mTscAX891x.ModuleTwinSAFELogic;
				string pdoName;
				if (tsLogic != null
					&& tsLogic.StandardPdoSpecified
					&& TryGetPdoName(xmlDoc, basePdoIndex, tsLogic.StandardPdo, out pdoName))
				{
					lastKnownPdoName = pdoName;
					return !string.IsNullOrWhiteSpace(pdoName) && this.TryLookupChild(moduleTreeItem, lastKnownPdoName, out result);
				}

				return false;
			}
			catch
			{
			}

			return false;
		}

		/// <summary>
		/// The PDO index is base plus offset, e.g. 0x1600 + 1 = 0x1601. It fails when no offset is
		/// given, when the index is not on exactly one PDO node, or when that node's Name is
		/// missing or blank.
		/// </summary>
		private bool TryGetPdoName(XmlDocument xmlDoc, uint basePdoIndex, uint? offset, out string pdoName)
		{
			pdoName = null;
			if (!offset.HasValue)
			{
				return false;
			}

			XmlNode foPdoNode = this.GetPdoNode(xmlDoc, basePdoIndex + offset.Value);
			if (foPdoNode == null)
			{
				return false;
			}
			
			XmlNode foPdoNameNode = foPdoNode.SelectSingleNode("Name");
			if (foPdoNameNode == null)
			{
				return false;
			}

			pdoName = foPdoNameNode.InnerText;
			return !string.IsNullOrWhiteSpace(pdoName);
		}

		/// <summary>
		/// Compares child names exactly, first by enumeration, then by 1-based index up to
		/// ChildCount, and finally through LookupChild. That last result is returned with true,
		/// while an exception from any step gives false with result null.
		/// </summary>
		private bool TryLookupChild(ITcSmTreeItem parent, string name, out ITcSmTreeItem result)
		{
			result = null;
			if (parent == null)
			{
				return false;
			}

			if (string.IsNullOrWhiteSpace(name))
			{
				return false;
			}

			try
			{
				// the children seem to be enumerable but very slow to access
				foreach(ITcSmTreeItem child in parent)
				{
					if (child.Name == name)
					{
						result = child;
						return true;
					}
				}

				for (int i = 1; i <= parent.ChildCount; i++)
				{
					ITcSmTreeItem child = parent[i];
					if (child.Name == name)
					{
						result = child;
						return true;
					}
				}

				result = parent.LookupChild(name);
				return true;
			}
			catch
			{
			}

			return false;
		}

		/// <summary>
		/// Both first-connection indices must be specified and non-zero, or the class defaults
		/// apply. The range runs from the smaller index up to MAX_FSOE_CONN past the larger one,
		/// exclusive; e.g. Rx 0xE700 and Tx 0xE600 accept 0xE600 up to 0xE7FE.
		/// </summary>
		protected virtual bool IsProtocolDataObjectIndex(uint index)
		{
			TwinSAFELogicBase tsLogic = mTscAX891x.ModuleTwinSAFELogic;
			uint from, to;
			if (tsLogic != null
				&& tsLogic.FirstConnectionFSoeRxPdoEntryIndexSpecified
				&& tsLogic.FirstConnectionFSoeTxPdoEntryIndexSpecified
				&& tsLogic.FirstConnectionFSoeRxPdoEntryIndex > 0
				&& tsLogic.FirstConnectionFSoeTxPdoEntryIndex > 0)
			{
				from = Math.Min(tsLogic.FirstConnectionFSoeRxPdoEntryIndex, tsLogic.FirstConnectionFSoeTxPdoEntryIndex);
				to = MAX_FSOE_CONN + Math.Max(tsLogic.FirstConnectionFSoeRxPdoEntryIndex, tsLogic.FirstConnectionFSoeTxPdoEntryIndex);
			}
			else
			{
				from = Math.Min(FIRST_CONN_FSOE_RXPDO_ENTRY_INDEX_DEFAULT, FIRST_CONN_FSOE_TXPDO_ENTRY_INDEX_DEFAULT);
				to = MAX_FSOE_CONN + Math.Max(FIRST_CONN_FSOE_RXPDO_ENTRY_INDEX_DEFAULT, FIRST_CONN_FSOE_TXPDO_ENTRY_INDEX_DEFAULT);
			}

			return from <= index && index < to;
		}

		/// <summary>
		/// An index counts as standard when it lies outside all eight info and status ranges tested
		/// here. Standard devices may only use such items when the rebuild maps them.
		/// </summary>
		protected virtual bool IsStandardObjectIndex(uint index)
		{
			return !this.IsFbInfoDataStateObjectIndex(index)
				&& !this.IsFbInfoDataDiagObjectIndex(index)
				&& !this.IsConnInfoDataStateObjectIndex(index)
				&& !this.IsConnInfoDataDiagObjectIndex(index)
				&& !this.IsGroupInfoDataStateObjectIndex(index)
				&& !this.IsGroupInfoDataDiagObjectIndex(index)
				&& !this.IsDeviceInfoDataObjectIndex(index)
				&& !this.IsFslogicStatusObjectIndex(index);
		}

		/// <summary>
		/// The bounds are inclusive, so four indices, 0xF188 to 0xF18B, count as function block
		/// state items.
		/// </summary>
		protected virtual bool IsFbInfoDataStateObjectIndex(uint index)
		{
			/// See Privalix.TC3CustomCode.SafetyProject.TargetSystemHandling.TwinSAFE_SC_PDO_Assign
			return 0xF188 <= index && index <= 0xF18B;
		}

		protected virtual bool IsFbInfoDataDiagObjectIndex(uint index)
		{
			/// See Privalix.TC3CustomCode.SafetyProject.TargetSystemHandling.TwinSAFE_SC_PDO_Assign
			return 0xF18C <= index && index <= 0xF18F;
		}

		protected virtual bool IsConnInfoDataStateObjectIndex(uint index)
		{
			/// See Privalix.TC3CustomCode.SafetyProject.TargetSystemHandling.TwinSAFE_SC_PDO_Assign
			return 0xF190 == index;
		}

		protected virtual bool IsConnInfoDataDiagObjectIndex(uint index)
		{
			/// See Privalix.TC3CustomCode.SafetyProject.TargetSystemHandling.TwinSAFE_SC_PDO_Assign
			return 0xF191 == index;
		}

		/// <summary>
		/// Twelve indices, 0xF601 to 0xF60C inclusive, carry the connection in/out info items; the
		/// same range serves the internal I/O info of the local device.
		/// </summary>
		protected virtual bool IsConnInfoDataInOutputsObjectIndex(uint index)
		{
			/// See Privalix.TC3CustomCode.SafetyProject.TargetSystemHandling.TwinSAFE_SC_PDO_Assign
			return 0xF601 <= index && index <= 0xF60C;
		}

		protected virtual bool IsGroupInfoDataStateObjectIndex(uint index)
		{
			/// See Privalix.TC3CustomCode.SafetyProject.TargetSystemHandling.TwinSAFE_SC_PDO_Assign
			return 0xF192 == index;
		}

		protected virtual bool IsGroupInfoDataDiagObjectIndex(uint index)
		{
			/// See Privalix.TC3CustomCode.SafetyProject.TargetSystemHandling.TwinSAFE_SC_PDO_Assign
			return 0xF193 == index;
		}
		
		protected virtual bool IsDeviceInfoDataObjectIndex(uint index)
		{
			/// See Privalix.TC3CustomCode.SafetyProject.TargetSystemHandling.TwinSAFE_SC_PDO_Assign
			return 0xF980 == index;
		}

		protected virtual bool IsFslogicStatusObjectIndex(uint index)
		{
			/// See Privalix.TC3CustomCode.SafetyProject.TargetSystemHandling.TwinSAFE_SC_PDO_Assign
			return 0xF100 == index;
		}


		/// <summary>
		/// Used only when a PDO node has no Sm attribute yet. An input takes the logic's
		/// FSoeRxPdoSyncMan or 6, an output its FSoeTxPdoSyncMan or 7. Any other direction throws,
		/// which the rebuild's catch turns into an abort.
		/// </summary>
		protected virtual int GetFsoeIoSm(IoDirection direction)
		{
			TwinSAFELogicBase tsLogic = mTscAX891x != null ? mTscAX891x.ModuleTwinSAFELogic : null;

			int fsoeTxPdoSyncManDefault = 6;
			int fsoeRxPdoSyncManDefault = 7;

			switch (direction)
			{
				case IoDirection.In:
					if (tsLogic != null
						&& tsLogic.FSoeRxPdoSyncManSpecified)
					{
						return (int)tsLogic.FSoeRxPdoSyncMan;
					}
					else
					{
						return fsoeTxPdoSyncManDefault;
					}
				case IoDirection.Out:
					if (tsLogic != null
						&& tsLogic.FSoeTxPdoSyncManSpecified)
					{
						return (int)tsLogic.FSoeTxPdoSyncMan;
					}
					else
					{
						return fsoeRxPdoSyncManDefault;
					}
				default:
					throw new ArgumentException(string.Format("direction='{0}' is not implemented yet.", direction));
			}
		}

		/// <summary>
		/// Standard PDOs use the same sync manager as FSoE PDOs of the same direction unless a
		/// derived class overrides this.
		/// </summary>
		protected virtual int GetStandardIoSm(IoDirection direction)
		{
			return this.GetFsoeIoSm(direction);
		}

		/// <summary>
		/// Info data PDOs (connection, group, function block and device info) take the sync manager
		/// of standard outputs.
		/// </summary>
		protected virtual int GetInfoDataIoSm()
		{
			return this.GetStandardIoSm(IoDirection.Out);
		}

		private bool CheckSafetySlot(XmlDocument xmlDoc, EsiFsoeAliasDevice localAliasDevice, ushort addOrRemove)
		{
			return CheckSafetySlot(xmlDoc, localAliasDevice.Type.SubType, addOrRemove);
		}

		/// <summary>
		/// Mode 0 reports whether the slot with this ModuleIdent holds a module. Mode 1 inserts a
		/// Module with that ModuleIdent when the slot is empty. Mode 2 removes the module when
		/// exactly one is present. Only the first matching slot is handled, and modes 1 and 2
		/// return true whether or not anything changed.
		/// </summary>
		private bool CheckSafetySlot(XmlDocument xmlDoc, int moduleIdent, ushort addOrRemove)
		{
			bool retVal = true;

			foreach (XmlNode moduleIdentNode in xmlDoc.SelectNodes("/descendant::EtherCAT/Slave/Slot/ModuleIdent"))
			{
				int iModuleIdent;
				StringParsing.TryParseHexDecValue(moduleIdentNode.InnerText, out iModuleIdent);
				if (iModuleIdent == moduleIdent)
				{
					XmlNodeList modules = moduleIdentNode.ParentNode.SelectNodes("Module");
					switch (addOrRemove)
					{
						case 0:
							return modules.Count != 0;
						case 1:
							{
								//Check if the current device has already been added or if it will be added in the current SetLinkUpdate command.
								if (modules.Count == 0)
								{
									// No?
									XmlElement moduleElement = xmlDoc.CreateElement("Module");
									XmlElement moduleIdentElement = xmlDoc.CreateElement("ModuleIdent");
									moduleIdentElement.InnerText = moduleIdent.ToString();
									moduleElement.AppendChild(moduleIdentElement);
									moduleIdentNode.ParentNode.AppendChild(moduleElement);
									// The insert is written to the tree at once and the XML is
									// read back, so the caller's xmlDoc holds the module as
									// TwinCAT completed it before PDO entries are edited.
									this.TargetSystemObjectNode.ConsumeXml(xmlDoc.InnerXml);
									xmlDoc.LoadXml(this.TargetSystemObjectNode.ProduceXml(true));
								}
							}
							break;
						case 2:
							{
								//Check, if the device will be removed in the current SetLinkUpdate command or if va removeable slot device was already removed by the user.
								if (modules.Count == 1)
								{
									// Yes
									foreach (XmlNode removeableSlotDevice in modules)
									{
										moduleIdentNode.ParentNode.RemoveChild(removeableSlotDevice);
									}
									// No reload follows, so xmlDoc keeps the edited state that the
									// next remove call builds on.
									this.TargetSystemObjectNode.ConsumeXml(xmlDoc.InnerXml);
								}
							}
							break;
					}
					break;
				}
			}

			return retVal;
		}

		/// <summary>
		/// Rebuilds every PDO entry of the module in one pass over a single XmlDocument and writes
		/// it back once near the end. Almost every missing piece returns early before that write,
		/// leaving the tree unchanged apart from a slot module CheckSafetySlot may already have
		/// inserted. Any exception ends the run silently.
		/// </summary>
		private void UpdateSystemManagerHSafetyPLC(EventArgs e)
		{
			// for unknown reasons this method is called after the variables were deleted from the project

			try
			{
				// The rebuild needs exactly one local safety alias device, since its ESI
				// description supplies every PDO used below.
				if (mLocalSafetyAliasDevices.Count != 1)
				{
					return;
				}

				if (TargetSystemObjectNode == null)
				{
					return;
				}

				

				EsiFsoeAliasDevice localAliasDevice = mLocalSafetyAliasDevices[0] as EsiFsoeAliasDevice;
				if (localAliasDevice == null)
				{
					return;
				}

				// this method uses TargetSystemObjectNode
				this.LinkRemovals(e);

				// Read after LinkRemovals so the unlinking has happened before the XML is taken as
				// the base of the rebuild.
				XmlDocument xmlDoc = new XmlDocument();
				xmlDoc.LoadXml(TargetSystemObjectNode.ProduceXml(true));

				//Check if the current device has already been added or if it will be added in the current SetLinkUpdate command.
				if (!CheckSafetySlot(xmlDoc, localAliasDevice, 1))
				{
					// hm...unknown which reason...should not happen
					return;
				}

				// Each flag marks an updater that took a snapshot before the rebuild; only flagged
				// updaters restore links once the new XML is in place.
				bool evtTSCchanged = false;
				bool evtConnInfoLpiuChanged = false;
				bool evtStandardConnLpiuChanged = false;
				bool evtGroupInfoLpiuChanged = false;
				bool evtFbInfoLpiuChanged = false;
				// Fresh updaters replace the base class fields on every run, so snapshots never
				// carry over from an earlier rebuild.
				mConnectionLinksProcessImageUpdater = this.GetConnectionLinksProcessImageUpdater;
				mConnectionInfoLinksProcessImageUpdater = new ProcessImageHSafetyPlcAX891x.ConnectionInfoLinksProcessImageUpdaterAX891x(this);
				mStandardConnectionLinksProcessImageUpdater = new ProcessImageHSafetyPlcAX891x.StandardConnectionLinksProcessImageUpdaterAX891x(this);
				mGroupInfoLinksProcessImageUpdater = new ProcessImageHSafetyPlcAX891x.GroupInfoLinksProcessImageUpdaterAX891x(this);
				mFbInfoLinksProcessImageUpdater = new ProcessImageHSafetyPlcAX891x.FbInfoLinksProcessImageUpdaterAX891x(this);

				if (e != null)
				{
					if (e is TargetSystemConfigSavedEventArgs)
					{
						var targetSystemConfigSavedEventArgs = e as TargetSystemConfigSavedEventArgs;
						// Only a save that keeps the same target object compares the name
						// take-over options; a change of either option snapshots the affected
						// links.
						if (targetSystemConfigSavedEventArgs.NewValue != null
							&& targetSystemConfigSavedEventArgs.OldValue != null
							&& targetSystemConfigSavedEventArgs.NewValue.TargetSystemObjectId == targetSystemConfigSavedEventArgs.OldValue.TargetSystemObjectId)
						{
							var newConfig = (TargetSystemConfigHSafetyPLC)targetSystemConfigSavedEventArgs.NewValue;
							var oldConfig = (TargetSystemConfigHSafetyPLC)targetSystemConfigSavedEventArgs.OldValue;

							if (newConfig.TakeOverSafetyAliasDeviceNamesInProcessImage != oldConfig.TakeOverSafetyAliasDeviceNamesInProcessImage)
							{
								mConnectionLinksProcessImageUpdater.AnalyzeCurrentProcessImage();
								evtTSCchanged = true;
								mConnectionInfoLinksProcessImageUpdater.AnalyzeCurrentProcessImage();
								evtConnInfoLpiuChanged = true;
							}

							if (newConfig.TakeOverStandardAliasDeviceNamesInProcessImage != oldConfig.TakeOverStandardAliasDeviceNamesInProcessImage)
							{
								evtStandardConnLpiuChanged = true;
								mStandardConnectionLinksProcessImageUpdater.AnalyzeCurrentProcessImage();
							}

							var serviceProvider = mSafetyProjectNode.Site;
							// Outside automation, the user is asked whether to keep links; 6 is
							// the Win32 IDYES result. Any other answer clears the flags, so the
							// snapshots already taken are never restored.
							if (!(serviceProvider != null && Microsoft.VisualStudio.Project.Utilities.IsInAutomationFunction(serviceProvider))
								&& (evtConnInfoLpiuChanged || evtStandardConnLpiuChanged || evtTSCchanged))
							{
								const int idYes = 6;
								if (MessageBoxHelper.ShowMessageBox(serviceProvider, "Try to take over existing links?", null, OLEMSGICON.OLEMSGICON_WARNING, OLEMSGBUTTON.OLEMSGBUTTON_YESNO, OLEMSGDEFBUTTON.OLEMSGDEFBUTTON_FIRST) != idYes)
								{
									evtConnInfoLpiuChanged = false;
									evtStandardConnLpiuChanged = false;
									evtTSCchanged = false;
								}
							}
						}
					}
					else if (e is AliasDeviceDirectoryChangedEventArgs)
					{
						var aliasDeviceDirectoryChangedEventArgs = e as AliasDeviceDirectoryChangedEventArgs;
						// A rename only matters when the matching take-over option is on, because
						// only then does the entry name change with the alias name.
						if (aliasDeviceDirectoryChangedEventArgs.ChangedType == AliasDeviceDirectoryChangedType.AliasRenamed)
						{
							if (mTscAX891x.TakeOverSafetyAliasDeviceNamesInProcessImage && aliasDeviceDirectoryChangedEventArgs.NewValue is SafetyAliasDevice)
							{
								mConnectionInfoLinksProcessImageUpdater.AnalyzeCurrentProcessImage();
								evtConnInfoLpiuChanged = true;
								mConnectionLinksProcessImageUpdater.AnalyzeCurrentProcessImage();
								evtTSCchanged = true;
							}

							if (mTscAX891x.TakeOverStandardAliasDeviceNamesInProcessImage && aliasDeviceDirectoryChangedEventArgs.NewValue is StandardAliasDevice)
							{
								evtStandardConnLpiuChanged = true;
								mStandardConnectionLinksProcessImageUpdater.AnalyzeCurrentProcessImage();
							}
						}
					}
					else if (e is ApplicationLanguageChangedEventArgs
						&& (e as ApplicationLanguageChangedEventArgs).ChangedType == ApplicationLanguageChangedType.AppLangRenamed)
					{
						mGroupInfoLinksProcessImageUpdater.AnalyzeCurrentProcessImage();
						evtGroupInfoLpiuChanged = true;

						if (mTscAX891x.TakeOverSafetyAliasDeviceNamesInProcessImage)
						{
							mConnectionLinksProcessImageUpdater.AnalyzeCurrentProcessImage();
							evtTSCchanged = true;
							mConnectionInfoLinksProcessImageUpdater.AnalyzeCurrentProcessImage();
							evtConnInfoLpiuChanged = true;
						}

						if (mTscAX891x.TakeOverStandardAliasDeviceNamesInProcessImage)
						{
							evtStandardConnLpiuChanged = true;
							mStandardConnectionLinksProcessImageUpdater.AnalyzeCurrentProcessImage();
						}

						mFbInfoLinksProcessImageUpdater.AnalyzeCurrentProcessImage();
						evtFbInfoLpiuChanged = true;
					}
				}

				IEnumerable<Pdo> txPdos;
				IEnumerable<Pdo> rxPdos;
				if (!localAliasDevice.GetPdos(out txPdos, out rxPdos))
				{
					// hm...unknown reason...should not happen
					return;
				}

				Pdo txPdoStandard = null;
				Pdo rxPdoStandard = null;
				Pdo txPdoFbInfo = null;
				Pdo txPdoConnInfo = null;
				Pdo txPdoGroupInfo = null;
				Pdo rxPdoDeviceInfo = null;

				// Standard PDOs are those without a safety type whose index depends neither on
				// slot nor on slot group.
				var standardTxPdos = txPdos.Where(p => p.SafetyPdoType == SafetyPdoTypeEnum.Unknown && !p.IndexDependOnSlot && !p.IndexDependOnSlotGroup);
				var standardRxPdos = rxPdos.Where(p => p.SafetyPdoType == SafetyPdoTypeEnum.Unknown && !p.IndexDependOnSlot && !p.IndexDependOnSlotGroup);

				// need a check here...if the ModuleTwinSafeLogic is present, did the XML provide the needed PDOs
				TwinSAFELogicBase tsLogic = mTscAX891x.ModuleTwinSAFELogic;
				// Every offset is added to a fixed base. Standard tx is 0x1600 + StandardPdo and
				// standard rx is 0x1A00 + StandardPdo. The function block, connection, group and
				// device info PDOs are all taken from the standard rx list at 0x1A00 + their
				// offset, e.g. ConnInfoDataPdo 2 gives 0x1A02.
				if (tsLogic != null)
				{
					if (tsLogic.StandardPdoSpecified)
					{
						txPdoStandard = standardTxPdos.FirstOrDefault(p => p.Index == 0x1600 + tsLogic.StandardPdo);
						rxPdoStandard = standardRxPdos.FirstOrDefault(p => p.Index == 0x1A00 + tsLogic.StandardPdo);
					}
					if (tsLogic.FbInfoDataPdoSpecified)
					{
						txPdoFbInfo = standardRxPdos.FirstOrDefault(p => p.Index == 0x1A00 + tsLogic.FbInfoDataPdo);
					}
					if (tsLogic.ConnInfoDataPdoSpecified)
					{
						txPdoConnInfo = standardRxPdos.FirstOrDefault(p => p.Index == 0x1A00 + tsLogic.ConnInfoDataPdo);
					}
					if (tsLogic.GroupInfoDataPdoSpecified)
					{
						txPdoGroupInfo = standardRxPdos.FirstOrDefault(p => p.Index == 0x1A00 + tsLogic.GroupInfoDataPdo);
					}
					if (tsLogic.DeviceInfoDataPdoSpecified)
					{
						rxPdoDeviceInfo = standardRxPdos.FirstOrDefault(p => p.Index == 0x1A00 + tsLogic.DeviceInfoDataPdo);
					}
				}

				var fsoeTxPdos = txPdos.Where(p => {
					if(SafetyPdoTypeEnum.Out == p.SafetyPdoType || SafetyPdoTypeEnum.InOut == p.SafetyPdoType)
					{
						if(!p.IndexDependOnSlot)
						{
							return !p.IndexDependOnSlotGroup;
						}
					}
					return false;
				}).ToList();
				var fsoeRxPdos = rxPdos.Where(p => {
					if(SafetyPdoTypeEnum.Out == p.SafetyPdoType || SafetyPdoTypeEnum.InOut == p.SafetyPdoType)
					{
						if(!p.IndexDependOnSlot)
						{
							return !p.IndexDependOnSlotGroup;
						}
					}
					return false;
				}).ToList();

				// All six PDOs are required, so a module logic without an offset for any of them,
				// or no logic at all, ends the rebuild here.
				bool needsTxPdoStandard = true;
				bool needsRxPdoStandard = true;
				bool needsTxPdoFbInfo = true;
				bool needsTxPdoConnInfo = true;
				bool needsTxPdoGroupInfo = true;
				bool needsRxPdoDeviceInfo = true;

				if (needsTxPdoStandard && txPdoStandard == null
					|| needsRxPdoStandard && rxPdoStandard == null
					|| needsTxPdoFbInfo && txPdoFbInfo == null
					|| needsTxPdoConnInfo && txPdoConnInfo == null
					|| needsTxPdoGroupInfo && txPdoGroupInfo == null
					|| needsRxPdoDeviceInfo && rxPdoDeviceInfo == null)
				{
					// the XML configuration does not provide the PDOs for the selected logic
					return;
				}

				if (fsoeTxPdos.Count == 0)
				{
					return;
				}

				if (fsoeRxPdos.Count == 0)
				{
					return;
				}

				// The flag holds for logic type 2 when no FSoE PDO on either side is InOut; master
				// connections then take Out PDOs instead of InOut ones.
				bool isPrivalixTwinSafeSc1 =
					tsLogic != null
					&& tsLogic.LogicTypeSpecified
					&& 2u == tsLogic.LogicType
					&& !fsoeTxPdos.Any(p => SafetyPdoTypeEnum.InOut == p.SafetyPdoType)
					&& !fsoeRxPdos.Any(p => SafetyPdoTypeEnum.InOut == p.SafetyPdoType);

				// Shared by every section through GetPdoNode: a PDO node is cleared the first time
				// it is touched, and all touched nodes must sit under the same module node.
				var updatedPdoNodes = new Dictionary<uint, XmlNode>();
				XmlNode updatedModuleNode = null;

				// Gives each connection its own FSoE PDO pair. An index already taken, or named in
				// the Excludes of a taken PDO, is skipped. Example: if the first connection takes
				// PDO A, which excludes B, the second connection gets the next free candidate C.
				var excludedPdoIndices = new HashSet<uint>();
				// Object index and subindex pairs already mapped; every later GetMappableItems
				// result is filtered by it so no object item is mapped twice.
				var excludedIndexSubindexTuples = new HashSet<Tuple<uint, uint>>();

				// PlcProject should always have the standard Pdo rx and tx related to the module idnet
				// Add more connection in/out info according to the amount of connections
				if (mSafetyAliasDevices.Count > 0)
				{
					List<ObjectTypeItem> mappableItemsConnInfoDataState = null;
					List<ObjectTypeItem> mappableItemsConnInfoDataDiag = null;
					List<ObjectTypeItem> mConnInfoMappableItemsConnInfoDataInOutputs = null;

					foreach (SafetyAliasDevice sad in mSafetyAliasDevices)
					{
						SafetyPdoTypeEnum connPdoType = SafetyPdoTypeEnum.Unknown;

						// Master modes need InOut PDOs (Out under the flag above) and slave mode
						// needs Out PDOs. Any other mode ends the whole rebuild, not only this
						// device.
						switch (sad.ConnectionTypeAndMode)
						{
							case ConnectionTypeAndModeEnum.FSoE_master:
							case ConnectionTypeAndModeEnum.TwinSafeScCrc1_master:
							case ConnectionTypeAndModeEnum.TwinSafeScCrc2_master:
							case ConnectionTypeAndModeEnum.TwinSafeScCustomCrc_master:
							case ConnectionTypeAndModeEnum.TwinSafeScCrc3_master:
							case ConnectionTypeAndModeEnum.TwinSafeScCrc4_master:
							case ConnectionTypeAndModeEnum.TwinSafeScCrc5_master:
							case ConnectionTypeAndModeEnum.TwinSafeScCrc6_master:
							case ConnectionTypeAndModeEnum.TwinSafeScCrc7_master:
							case ConnectionTypeAndModeEnum.TwinSafeScCrc8_master:
								connPdoType = isPrivalixTwinSafeSc1 ? SafetyPdoTypeEnum.Out : SafetyPdoTypeEnum.InOut;
								break;
							case ConnectionTypeAndModeEnum.FSoE_slave:
								connPdoType = SafetyPdoTypeEnum.Out;
								break;
							default:
								return;
						}

						var txPdoFsoe = fsoeTxPdos.FirstOrDefault(p => p.SafetyPdoType == connPdoType && !excludedPdoIndices.Contains(p.Index));
						var rxPdoFsoe = fsoeRxPdos.FirstOrDefault(p => p.SafetyPdoType == connPdoType && !excludedPdoIndices.Contains(p.Index));

						// A connection that finds no free PDO on either side ends the rebuild, so
						// the number of connections is bounded by the FSoE PDOs the ESI offers.
						if (txPdoFsoe == null || rxPdoFsoe == null)
						{
							return;
						}

						excludedPdoIndices.Add(txPdoFsoe.Index);
						foreach (PdoIndex excludedIndex in txPdoFsoe.Excludes)
						{
							excludedPdoIndices.Add(excludedIndex.Value);
						}
						excludedPdoIndices.Add(rxPdoFsoe.Index);
						foreach (PdoIndex excludedIndex in rxPdoFsoe.Excludes)
						{
							excludedPdoIndices.Add(excludedIndex.Value);
						}

						string gName = ProcessImageAliasDeviceName(sad);

						foreach (Pdo fsoePdo in new Pdo[] { txPdoFsoe, rxPdoFsoe })
						{
							var xmlNode = GetPdoNode(xmlDoc, fsoePdo.Index, updatedPdoNodes, ref updatedModuleNode);
							if (xmlNode == null)
							{
								return;
							}

							// reset the FSoE communication HW structure...the tsLogic info comes from ESI XML and is the only meaningful source to find the proper value
							IoDirection direction = fsoePdo == rxPdoFsoe ? IoDirection.Out : IoDirection.In;
							var connPdoIos = sad.IOs.Where(x => x.Direction == direction)
									.OrderBy(x => x.BitOffsMessage);
							// End bit of the last IO in this direction; the ConnID entry is
							// detected as the 16 bits before it. With no IOs in this direction Max
							// throws and the outer catch ends the rebuild.
							var connPdoIoHighestBitPos = connPdoIos.Max(x => x.BitOffsMessage + x.BitSize);

							// An existing Sm attribute is kept; only a missing one is filled from
							// GetFsoeIoSm.
							var smAttrib = xmlNode.Attributes.GetNamedItem("Sm") as XmlAttribute;
							if (smAttrib == null)
							{
								int fsoeIoSm = this.GetFsoeIoSm(direction);
								smAttrib = xmlNode.OwnerDocument.CreateAttribute("Sm");
								smAttrib.Value = XmlConvert.ToString(fsoeIoSm);
								xmlNode.Attributes.Append(smAttrib);
							}
							

							// add the "inbuild" HW communication bits first
							ObjectType protocolDataObjectType = null;
							List<ObjectTypeItem> fsoeProtocolDataItems = null;

							var pdoTSC =
							fsoePdo.GetMappableItems(true);

							if (pdoTSC == null)
							{
								return;
							}

							// Splits the PDO's mappable items: those outside the protocol range
							// and not slot-dependent become candidates for safe data, while the
							// first item in the protocol range gives the protocol object type
							// whose items back Cmd, ConnID and CRC.
							pdoTSC = pdoTSC.Where(i => !excludedIndexSubindexTuples.Contains(Tuple.Create(i.Index, i.SubIndex)));
							fsoeProtocolDataItems = pdoTSC.Where(i => !this.IsProtocolDataObjectIndex(i.Index) && !i.IndexDependsOnSlot && !i.IndexDependsOnSlotGroup).ToList();
							pdoTSC = pdoTSC.Where(i => this.IsProtocolDataObjectIndex(i.Index));
							var firstDiffPOTsc = pdoTSC.FirstOrDefault();
							if (firstDiffPOTsc == null)
							{
								return;
							}

							protocolDataObjectType = firstDiffPOTsc.Parent;
							if (protocolDataObjectType == null)
							{
								return;
							}

							// required for bit structure...CRC may differ from rx to tx actually
							foreach (var item in protocolDataObjectType.Items)
							{
								excludedIndexSubindexTuples.Add(Tuple.Create(item.Index, item.SubIndex));
							}

							// Set after a data IO wider than 16 bits was mapped with only 16 bits.
							// The next protocol IO (its CRC) is then followed by a 16-bit gap for
							// the rest of the data, while a second data IO before that CRC ends
							// the rebuild.
							bool combineSafetyData = false;
							foreach (IAliasDeviceIO io in connPdoIos)
							{
								if (IoSafetyType.ProtocolData == io.SafetyType)
								{
									uint itemIndex = 0;
									string ioName = string.Empty;

									// Offset 0 is the command and the 16 bits before the end are
									// the ConnID; anything else is a CRC at item 3 + offset / 32.
									// Example: Cmd 0, data 8, CRC 24, data 40, CRC 56, ConnID 72,
									// end 88. Offset 24 gives item 3 (CRC_0), offset 56 gives item
									// 4 (CRC_1), and 72 = 88 - 16 gives item 2.
									int ioBitOffsMessage = io.BitOffsMessage;
									if (ioBitOffsMessage == 0)
									{
										itemIndex = 1;
										ioName = "FSoE Cmd";
									}
									else
									{
										// the 2nd UINT16 entry is the FSoE ConnID
										if (ioBitOffsMessage == connPdoIoHighestBitPos - 16)
										{
											itemIndex = 2;
											ioName = "FSoE ConnID";
										}
										else
										{
											itemIndex = (uint)(3 + ioBitOffsMessage / 8 / 4);
											ioName = string.Format("FSoE CRC_{0}", itemIndex - 3);
										}
									}

									ObjectTypeItem fsoeProtocolDataItem = null;
									if (protocolDataObjectType.Items.Contains(itemIndex))
									{
										fsoeProtocolDataItem = protocolDataObjectType.Items[itemIndex];
									}

									if (!this.Append(xmlNode, gName, ioName, fsoeProtocolDataItem.Index, fsoeProtocolDataItem.SubIndex, fsoeProtocolDataItem.BitSize, fsoeProtocolDataItem.Type))
									{
										return;
									}

									if (combineSafetyData)
									{
										if (!this.Append(xmlNode, gName, null, 0, null, 16, null))
										{
											return;
										}

										combineSafetyData = false;
									}
								}
								else
								{
									if (combineSafetyData)
									{
										return;
									}
									int ioBitSize = io.BitSize;
									string ioDataType = io.DataType;
									// An IO without a data type gets an unnamed gap entry of its
									// size, which keeps the bit layout aligned with the message.
									if (string.IsNullOrWhiteSpace(ioDataType))
									{
										if (!this.Append(xmlNode, gName, null, 0, null, ioBitSize, null))
										{
											return;
										}
									}
									else
									{
										// A candidate must have the IO's bit size and type, with
										// BIT accepted for BOOL and BYTE for USINT. An IO wider
										// than 16 bits only matches a candidate of the same width.
										ObjectTypeItem item = fsoeProtocolDataItems.FirstOrDefault(
											delegate(ObjectTypeItem candidate)
											{
												if (ioBitSize == candidate.BitSize)
												{
													if (ioDataType == candidate.Type || ioDataType == "BIT" && candidate.Type == "BOOL" || ioDataType == "BYTE" && candidate.Type == "USINT")
													{
														return true;
													}
												}
												return false;
											}
										);

										if (item == null)
										{
											return;
										}

										// A wide IO is mapped with its first 16 bits and a
										// converted type name; the remaining 16 bits are appended
										// as a gap after the following CRC.
										if (ioBitSize > 16)
										{
											ioDataType = EsiFsoeAliasDeviceITcSmTreeItemXmlHelper.GetPdoEntryDataTypeName(ioDataType);
											combineSafetyData = true;
										}

										if (!this.Append(xmlNode, gName, io.Name, item.Index, item.SubIndex, Math.Min(ioBitSize, 16), ioDataType))
										{
											return;
										}
										//Make this value unavailable for the next attachment.
										fsoeProtocolDataItems.Remove(item);
										excludedIndexSubindexTuples.Add(Tuple.Create(item.Index, item.SubIndex));
									}
								}
							}
						}

						// Connection info data goes into the connection info PDO only when the
						// device asks for state, diagnosis, inputs or outputs; the PDO takes the
						// info data sync manager.
						if (sad.MapState || sad.MapDiag || sad.MapInputs || sad.MapOutputs)
						{
							var xmlNode = GetPdoNode(xmlDoc, txPdoConnInfo.Index, updatedPdoNodes, ref updatedModuleNode);
							if (xmlNode == null)
							{
								return;
							}

							var smAttrib = xmlNode.Attributes.GetNamedItem("Sm") as XmlAttribute;
							if (smAttrib == null)
							{
								int infoDataIoSm = this.GetInfoDataIoSm();
								smAttrib = xmlNode.OwnerDocument.CreateAttribute("Sm");
								smAttrib.Value = XmlConvert.ToString(infoDataIoSm);
								xmlNode.Attributes.Append(smAttrib);
							}

							var gNameInfoData = string.Format("{0} Info Data", ProcessImageAliasDeviceName(sad));

							// Built once, from the items left after earlier mappings, then shared
							// by all connections: each mapping removes its item, so the first
							// connection takes the first State item, the second the next one, and
							// so on.
							if (mappableItemsConnInfoDataState == null
								|| mappableItemsConnInfoDataDiag == null
								|| mConnInfoMappableItemsConnInfoDataInOutputs == null)
							{
								var diffPoCci =
									txPdoConnInfo.GetMappableItems();

								if (diffPoCci == null)
								{
									return;
								}

								diffPoCci = diffPoCci.Where(i => !excludedIndexSubindexTuples.Contains(Tuple.Create(i.Index, i.SubIndex)));
								mappableItemsConnInfoDataState = diffPoCci.Where(i => !i.IndexDependsOnSlot && !i.IndexDependsOnSlotGroup && this.IsConnInfoDataStateObjectIndex(i.Index)).ToList();
								mappableItemsConnInfoDataDiag = diffPoCci.Where(i => !i.IndexDependsOnSlot && !i.IndexDependsOnSlotGroup && this.IsConnInfoDataDiagObjectIndex(i.Index)).ToList();
								mConnInfoMappableItemsConnInfoDataInOutputs = diffPoCci.Where(i => !i.IndexDependsOnSlot && !i.IndexDependsOnSlotGroup && this.IsConnInfoDataInOutputsObjectIndex(i.Index)).ToList();
							}

							if (sad.MapState)
							{
								var objectItemInfoState = mappableItemsConnInfoDataState.FirstOrDefault();
								if (objectItemInfoState == null)
								{
									return;
								}

								if (!this.Append(xmlNode, gNameInfoData, "State", objectItemInfoState.Index, objectItemInfoState.SubIndex, objectItemInfoState.BitSize, objectItemInfoState.Type))
								{
									return;
								}
								//Make this value unavailable for the next attachment.
								mappableItemsConnInfoDataState.Remove(objectItemInfoState);
								excludedIndexSubindexTuples.Add(Tuple.Create(objectItemInfoState.Index, objectItemInfoState.SubIndex));
							}

							if (sad.MapDiag)
							{
								var itemInfoDiag = mappableItemsConnInfoDataDiag.FirstOrDefault();
								if (itemInfoDiag == null)
								{
									return;
								}

								if (!this.Append(xmlNode, gNameInfoData, "Diag", itemInfoDiag.Index, itemInfoDiag.SubIndex, itemInfoDiag.BitSize, itemInfoDiag.Type))
								{
									return;
								}
								//Make this value unavailable for the next attachment.
								mappableItemsConnInfoDataDiag.Remove(itemInfoDiag);
								excludedIndexSubindexTuples.Add(Tuple.Create(itemInfoDiag.Index, itemInfoDiag.SubIndex));
							}

							if (sad.MapInputs || sad.MapOutputs)
							{
								//Remove the already allocated items.
								mConnInfoMappableItemsConnInfoDataInOutputs = mConnInfoMappableItemsConnInfoDataInOutputs.Where(x => !excludedIndexSubindexTuples.Contains(Tuple.Create(x.Index, x.SubIndex))).ToList();

								if (!CreateConnectionInOutputInfo(sad, xmlNode, gNameInfoData, ref excludedIndexSubindexTuples, ref mConnInfoMappableItemsConnInfoDataInOutputs))
								{
									return;
								}
							}
						}
					}
				}

				// Every standard alias device adds entries to both standard PDOs; the input IOs go
				// to the tx PDO and the output IOs to the rx PDO.
				if (mStandardAliasDevices.Count > 0)
				{
					//Store the bits filled by the current std. devices.
					var ctBitConnectionsTx = new Dictionary<Pdo, int>();
					var dicInfoInOut = new Dictionary<Pdo, List<ObjectTypeItem>>();

					foreach (StandardAliasDevice sd in mStandardAliasDevices)
					{
						foreach (var pdo in new Pdo[] { txPdoStandard, rxPdoStandard })
						{ 
							var xmlNode = GetPdoNode(xmlDoc, pdo.Index, updatedPdoNodes, ref updatedModuleNode);

							if (xmlNode == null)
							{
								return;
							}

							if (!ctBitConnectionsTx.ContainsKey(pdo))
							{
								ctBitConnectionsTx.Add(pdo, 0);
							}

							var direction = pdo == rxPdoStandard ? IoDirection.Out : IoDirection.In;

							var ios = sd.IOs.Where(x => x.Direction == direction).OrderBy(x => x.BitOffsMessage);

							var smAttrib = xmlNode.Attributes.GetNamedItem("Sm") as XmlAttribute;
							if (smAttrib == null)
							{
								int standardIoSm = this.GetStandardIoSm(direction);
								smAttrib = xmlNode.OwnerDocument.CreateAttribute("Sm");
								smAttrib.Value = XmlConvert.ToString(standardIoSm);
								xmlNode.Attributes.Append(smAttrib);
							}

							//Detect if variablename shall be created with the device name or with the io name
							bool createVariableName = ios.Count(x => string.IsNullOrWhiteSpace(x.DataType)) > 0;
							string varGrpName = ProcessImageAliasDeviceName(sd);
							string varGrpNamefinal = createVariableName ? varGrpName : null;

							List<ObjectTypeItem> mappableItemsDict = null;
							//Find out if the first item is available.
							if (!dicInfoInOut.TryGetValue(pdo, out mappableItemsDict))
							{
								var mi = pdo.GetMappableItems();
								if (mi == null)
								{
									return;
                                }

								mi = mi.Where(i => !excludedIndexSubindexTuples.Contains(Tuple.Create(i.Index, i.SubIndex)));
								//Check the found orders and use only the standard objects
								mappableItemsDict = mi.Where(i => !i.IndexDependsOnSlot && !i.IndexDependsOnSlotGroup && this.IsStandardObjectIndex(i.Index)).ToList();
								dicInfoInOut.Add(pdo, mappableItemsDict);
							}

							foreach (IAliasDeviceIO sc in ios)
							{
								string io_dt = sc.DataType;
								var gName = createVariableName ? sc.Name : varGrpName;

								ObjectTypeItem mappableItemDict = mappableItemsDict.FirstOrDefault(
									delegate (ObjectTypeItem item)
									{
										if (item.Type == io_dt || io_dt == "BIT" && item.Type == "BOOL" || io_dt == "BYTE" && item.Type == "USINT")
											return true;
										else
											return false;
									}
								);

								if (mappableItemDict == null)
								{
									return;
								}

								//Is the free space filled yeat? otherwise adjust it.
								int ioBitLen = sc.BitSize;

								// Typed IOs of whole bytes start on a byte boundary. Example: 3
								// bits written and a 16-bit IO next gives 8 - 3 = 5 gap bits
								// first; at 16 bits written 8 - 0 = 8, so no gap is added.
								if (ioBitLen > 1)
								{
									if (!string.IsNullOrWhiteSpace(io_dt))
									{
										if (ioBitLen % 8 == 0)
										{
											int fillBits = 8 - (ctBitConnectionsTx[pdo] % 8);
											if (fillBits < 8)
											{
												if (!this.Append(xmlNode, varGrpNamefinal, null, 0, null, fillBits, null))
												{
													return;
												}
												ctBitConnectionsTx[pdo] += fillBits;
											}
										}
									}
								}

								if (!this.Append(xmlNode, varGrpNamefinal, gName, mappableItemDict.Index, mappableItemDict.SubIndex, mappableItemDict.BitSize, io_dt))
								{
									return;
								}
								//Count the bits filled.
								ctBitConnectionsTx[pdo] += mappableItemDict.BitSize;
								//Make this value unavailable for the next attachment.
								mappableItemsDict.Remove(mappableItemDict);
								excludedIndexSubindexTuples.Add(Tuple.Create(mappableItemDict.Index, mappableItemDict.SubIndex));
							}
						}
					}

					// Example: a PDO holding 13 bits gets a final 8 - 5 = 3-bit gap to reach 16
					// bits. A PDO not in updatedPdoNodes ends the rebuild before the XML is
					// written back.
					foreach (var kvpFillup in ctBitConnectionsTx)
					{
						// treat each 8 bytes as multiple of 8...
						int lastByteOffset = 8 - (kvpFillup.Value % 8);
						if (lastByteOffset < 8)
						{
							XmlNode xmlNodeTpdo1600;
							if (updatedPdoNodes.TryGetValue(kvpFillup.Key.Index, out xmlNodeTpdo1600) && xmlNodeTpdo1600 != null)
							{
								if (!Append(xmlNodeTpdo1600, null, null, 0, null, lastByteOffset, null))
								{
									return;
								}
							}
							else
							{
								// unexpected
								return;
							}
						}
					}
				}

				// The local device's internal I/O is mapped only when exactly one local device
				// exists, it may be local for this target, and its data type has a bit size above
				// zero.
				bool isTxGroup = false;
				SafetyAliasDevice localSafetyAliasDevice = null;
				if (mLocalSafetyAliasDevices.Count == 1)
				{
					localSafetyAliasDevice = mLocalSafetyAliasDevices.FirstOrDefault();
					isTxGroup = localSafetyAliasDevice != null
										&& mTscAX891x.SupportedLocalIOAliasDeviceConfigurations.CanBeLocal(localSafetyAliasDevice.Type)
										&& localSafetyAliasDevice.DataType.CanGetBitSize(Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.DataTypeHandling.DataTypeConversionTarget.PlainMemory)
										&& 0 < localSafetyAliasDevice.DataType.GetBitSize(Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.DataTypeHandling.DataTypeConversionTarget.PlainMemory);
				}

				// The device info PDO is needed when the project CRC, the serial number or
				// internal I/O is to be mapped.
				if (mTscAX891x.MapProjectCrc || mTscAX891x.MapSerialNumber || isTxGroup)
				{
					var xmlNodeRpdo1030 = GetPdoNode(xmlDoc, rxPdoDeviceInfo.Index, updatedPdoNodes, ref updatedModuleNode);
					if (xmlNodeRpdo1030 == null)
					{
						return;
					}

					var smAttrib = xmlNodeRpdo1030.Attributes.GetNamedItem("Sm") as XmlAttribute;
					if (smAttrib == null)
					{
						int infoDataIoSm = this.GetInfoDataIoSm();
						smAttrib = xmlNodeRpdo1030.OwnerDocument.CreateAttribute("Sm");
						smAttrib.Value = XmlConvert.ToString(infoDataIoSm);
						xmlNodeRpdo1030.Attributes.Append(smAttrib);
					}

					string gName1030 = null;

					ObjectTypeItem projectCrcObjectTypeItem = null;
					ObjectTypeItem serialNumberObjectTypeItem = null;
					IEnumerable<ObjectTypeItem> mi = rxPdoDeviceInfo.GetMappableItems();
					if (mi == null)
					{
						return;
					}
					mi = mi.Where(x => this.IsDeviceInfoDataObjectIndex(x.Index) && !x.IndexDependsOnSlot && !x.IndexDependsOnSlotGroup);
					mi = mi.Where(i => !excludedIndexSubindexTuples.Contains(Tuple.Create(i.Index, i.SubIndex)));
					// Subindex 3 of the device info object is taken as the project CRC and
					// subindex 2 as the serial number; a wanted item that is missing or already
					// used ends the rebuild.
					projectCrcObjectTypeItem = mi.FirstOrDefault(i => i.SubIndex == 3);
					serialNumberObjectTypeItem = mi.FirstOrDefault(i => i.SubIndex == 2);

					if (mTscAX891x.MapProjectCrc)
					{
						var projectCrcObjectType = projectCrcObjectTypeItem;
						if (projectCrcObjectType == null)
						{
							return;
						}

						if (!this.Append(xmlNodeRpdo1030, gName1030, "Project CRC", projectCrcObjectType.Index, projectCrcObjectType.SubIndex, projectCrcObjectType.BitSize, projectCrcObjectType.Type))
						{
							return;
						}
						//Make this value unavailable for the next attachment.
						excludedIndexSubindexTuples.Add(Tuple.Create(projectCrcObjectType.Index, projectCrcObjectType.SubIndex));
					}

					if (mTscAX891x.MapSerialNumber)
					{
						var serialNumberObjectItem = serialNumberObjectTypeItem;
						if (serialNumberObjectItem == null)
						{
							return;
						}

						if (!this.Append(xmlNodeRpdo1030, gName1030, "Serial Number", serialNumberObjectItem.Index, serialNumberObjectItem.SubIndex, serialNumberObjectItem.BitSize, serialNumberObjectItem.Type))
						{
							return;
						}
						//Make this value unavailable for the next attachment.
						excludedIndexSubindexTuples.Add(Tuple.Create(serialNumberObjectItem.Index, serialNumberObjectItem.SubIndex));
					}

					if (isTxGroup)
					{
						// Reloaded unfiltered, then narrowed to the in/out info range minus
						// everything mapped so far.
						mi = rxPdoDeviceInfo.GetMappableItems();
						if (mi == null)
						{
							return;
						}
                        gName1030 = "Internal I/O";
						var cObjectItemRxPdo1030 = mi.Where(x => this.IsConnInfoDataInOutputsObjectIndex(x.Index) && !x.IndexDependsOnSlot && !x.IndexDependsOnSlotGroup).ToList();
						cObjectItemRxPdo1030 = cObjectItemRxPdo1030.Where(i => !excludedIndexSubindexTuples.Contains(Tuple.Create(i.Index, i.SubIndex))).ToList();

                        if (!CreateLocalInOutputInfo(localSafetyAliasDevice, xmlNodeRpdo1030, gName1030, ref excludedIndexSubindexTuples, ref cObjectItemRxPdo1030))
						{
							return;
						}
					}
				}

				// Add SafetyApp State and Diag
				if (mAllModels.Count > 0)
				{
					List<ObjectTypeItem> mappableItemsInfoGroupState = null;
					List<ObjectTypeItem> mappableItemsInfoGroupDiag = null;

					foreach(SafetyApplication sad in mAllModels)
					{
						// Both flags are tested with the non-short-circuit OR, which gives the
						// same result here as ||.
						if (sad.MapState | sad.MapDiag)
						{
							var xmlNode = GetPdoNode(xmlDoc, txPdoGroupInfo.Index, updatedPdoNodes, ref updatedModuleNode);
							if (xmlNode == null)
							{
								return;
							}

							var smAttrib = xmlNode.Attributes.GetNamedItem("Sm") as XmlAttribute;
							if (smAttrib == null)
							{
								int infoDataIoSm = this.GetInfoDataIoSm();
								smAttrib = xmlNode.OwnerDocument.CreateAttribute("Sm");
								smAttrib.Value = XmlConvert.ToString(infoDataIoSm);
								xmlNode.Attributes.Append(smAttrib);
							}

							var gNameInfoData = string.Format("{0} Info Data", this.mTscAX891x.ApplicationLanguage.GetModelName(sad));

							if (mappableItemsInfoGroupState == null
								|| mappableItemsInfoGroupDiag == null)
							{
								var diffPoCfi =
									txPdoGroupInfo.GetMappableItems();
								if (diffPoCfi == null)
								{
									return;
								}

								diffPoCfi = diffPoCfi.Where(x => !excludedIndexSubindexTuples.Contains(Tuple.Create(x.Index, x.SubIndex)));
								mappableItemsInfoGroupState = diffPoCfi.Where(i => !i.IndexDependsOnSlot && !i.IndexDependsOnSlotGroup && this.IsGroupInfoDataStateObjectIndex(i.Index)).ToList();
								mappableItemsInfoGroupDiag = diffPoCfi.Where(i => !i.IndexDependsOnSlot && !i.IndexDependsOnSlotGroup && this.IsGroupInfoDataDiagObjectIndex(i.Index)).ToList();
							}

							if (sad.MapState)
							{
								var objectItemInfoState = mappableItemsInfoGroupState.FirstOrDefault();
								if (objectItemInfoState == null)
								{
									return;
								}
								if (!this.Append(xmlNode, gNameInfoData, "State", objectItemInfoState.Index, objectItemInfoState.SubIndex, objectItemInfoState.BitSize, objectItemInfoState.Type))
								{
									return;
								}
								//Make this value unavailable for the next attachment.
								mappableItemsInfoGroupState.Remove(objectItemInfoState);
								excludedIndexSubindexTuples.Add(Tuple.Create(objectItemInfoState.Index, objectItemInfoState.SubIndex));
							}

							if (sad.MapDiag)
							{
								var objectItemInfoDiag = mappableItemsInfoGroupDiag.FirstOrDefault();
								if (objectItemInfoDiag == null)
								{
									return;
								}
								if (!this.Append(xmlNode, gNameInfoData, "Diag", objectItemInfoDiag.Index, objectItemInfoDiag.SubIndex, objectItemInfoDiag.BitSize, objectItemInfoDiag.Type))
								{
									return;
								}
								//Make this value unavailable for the next attachment.
								mappableItemsInfoGroupDiag.Remove(objectItemInfoDiag);
								excludedIndexSubindexTuples.Add(Tuple.Create(objectItemInfoDiag.Index, objectItemInfoDiag.SubIndex));
							}
						}
					}
				}

				if (mAllFunctionBlocks.Count > 0)
				{
					List<ObjectTypeItem> mappableItemsFbInfoState = null;
					List<ObjectTypeItem> mappableItemsFbInfoDiag = null;

					foreach(FunctionBlockWrapper fb in mAllFunctionBlocks)
					{
						// The configured diagnosis length in bytes times 8. Because && binds
						// tighter than ||, a block enters when it maps state, or maps diagnosis
						// with a length above zero.
						int fbDiagnoseBitSize = (int)mTscAX891x.FbDiagnoseByteLength(fb.FunctionBlock.GetDomainClass().Id) * 8;

						if (fb.FunctionBlock.MapState || fb.FunctionBlock.MapDiag && fbDiagnoseBitSize > 0)
						{
							var xmlNode = GetPdoNode(xmlDoc, txPdoFbInfo.Index, updatedPdoNodes, ref updatedModuleNode);
							if (xmlNode == null)
							{
								return;
							}

							var smAttrib = xmlNode.Attributes.GetNamedItem("Sm") as XmlAttribute;
							if (smAttrib == null)
							{
								int infoDataIoSm = this.GetInfoDataIoSm();
								smAttrib = xmlNode.OwnerDocument.CreateAttribute("Sm");
								smAttrib.Value = XmlConvert.ToString(infoDataIoSm);
								xmlNode.Attributes.Append(smAttrib);
							}

							var gNameInfoData = GetUniqueFbInfoDataName(fb);

							if (mappableItemsFbInfoState == null
								|| mappableItemsFbInfoDiag == null)
							{
								var diffPoFbi =
									txPdoFbInfo.GetMappableItems();
								if (diffPoFbi == null)
								{
									return;
								}

								diffPoFbi = diffPoFbi.Where(x => !excludedIndexSubindexTuples.Contains(Tuple.Create(x.Index, x.SubIndex)));
								mappableItemsFbInfoState = diffPoFbi.Where(i => !i.IndexDependsOnSlot && !i.IndexDependsOnSlotGroup && this.IsFbInfoDataStateObjectIndex(i.Index)).ToList();
								mappableItemsFbInfoDiag = diffPoFbi.Where(i => !i.IndexDependsOnSlot && !i.IndexDependsOnSlotGroup && this.IsFbInfoDataDiagObjectIndex(i.Index)).ToList();
							}

							if (fb.FunctionBlock.MapState)
							{
								var objectItemInfoState = mappableItemsFbInfoState.FirstOrDefault();
								if (objectItemInfoState == null)
								{
									return;
								}
								if (!this.Append(xmlNode, gNameInfoData, "State", objectItemInfoState.Index, objectItemInfoState.SubIndex, objectItemInfoState.BitSize, objectItemInfoState.Type))
								{
									return;
								}
								//Make this value unavailable for the next attachment.
								mappableItemsFbInfoState.Remove(objectItemInfoState);
								excludedIndexSubindexTuples.Add(Tuple.Create(objectItemInfoState.Index, objectItemInfoState.SubIndex));
							}

							if (fb.FunctionBlock.MapDiag && fbDiagnoseBitSize > 0)
							{
								var objectItemInfoDiag = mappableItemsFbInfoDiag.FirstOrDefault();
								if (objectItemInfoDiag == null)
								{
									return;
								}

								string diagType = objectItemInfoDiag.Type;
								// The entry's bit length comes from the configuration, not from
								// the object item; a one-byte diagnosis is typed USINT, and other
								// lengths keep the item's type.
								switch (fbDiagnoseBitSize)
								{
									case 8:
										{
											diagType = "USINT";
										}
										break;
									case 0:
										{
											diagType = string.Empty;
										}
										break;
								}

								if (!this.Append(xmlNode, gNameInfoData, "Diag", objectItemInfoDiag.Index, objectItemInfoDiag.SubIndex, fbDiagnoseBitSize, diagType))
								{
									return;
								}
								//Make this value unavailable for the next attachment.
								mappableItemsFbInfoDiag.Remove(objectItemInfoDiag);
								excludedIndexSubindexTuples.Add(Tuple.Create(objectItemInfoDiag.Index, objectItemInfoDiag.SubIndex));
							}
						}
					}
				}

				if (updatedModuleNode != null)
				{
					/// the primary purpose of this loop is to remove the existing PDO entries (which are replaced by updatedPdoNodes) that could not be updated
					foreach (XmlNode existingPdoNode in updatedModuleNode.SelectNodes("TxPdo | RxPdo"))
					{
						// Only PDO nodes under the shared module node that no section touched this
						// run are considered.
						if (!updatedPdoNodes.ContainsValue(existingPdoNode))
						{
							var fixedAttrib = existingPdoNode.Attributes.GetNamedItem("Fixed") as XmlAttribute;
							bool isFixed = false;

							if (fixedAttrib != null)
							{
								StringParsing.TryParseBool(fixedAttrib.Value, out isFixed);
							}

							if (!isFixed)
							{
								// by default "Mandatory" seems to be false and only contains the Index
								// however TwinSafe PDO_Assign seems to deny the configuration with an empty RxPdo node
								// probably because an ENUM ("All", "None", <name of the singel PDO>) was defined as the default value
								// and it can only be removed again by implementing PDO_Upload
								var smAttrib = existingPdoNode.Attributes.GetNamedItem("Sm") as XmlAttribute;
								if (smAttrib != null)
								{
									existingPdoNode.Attributes.Remove(smAttrib);
								}
								foreach(XmlNode entryNode in existingPdoNode.SelectNodes("Entry"))
								{
									existingPdoNode.RemoveChild(entryNode);
								}
							}
						}
					}
				}

				// Everything up to here changed only the in-memory document; this single call
				// applies the whole rebuild to the tree item.
				this.TargetSystemObjectNode.ConsumeXml(xmlDoc.InnerXml);

				// Runs after the write, since the FSoE variables that receive automatic links
				// exist only in the new image.
				TrySetLinks();

				// Snapshots taken before the rebuild are restored only now, because they refer to
				// variables of the new image.
				if (evtTSCchanged)
				{
					mConnectionLinksProcessImageUpdater.UpdateLinks();
				}
				if (evtConnInfoLpiuChanged)
				{
					mConnectionInfoLinksProcessImageUpdater.UpdateLinks();
				}
				if (evtStandardConnLpiuChanged)
				{
					mStandardConnectionLinksProcessImageUpdater.UpdateLinks();
				}
				if (evtGroupInfoLpiuChanged)
				{
					mGroupInfoLinksProcessImageUpdater.UpdateLinks();
				}
				if (evtFbInfoLpiuChanged)
				{
					mFbInfoLinksProcessImageUpdater.UpdateLinks();
				}
			}
			catch
			{

			}
		}

		/// <summary>
		/// Inputs are mapped before outputs and both draw from the same shared item list, so
		/// outputs get the items left after the inputs.
		/// </summary>
		private bool CreateConnectionInOutputInfo(SafetyAliasDevice sad, XmlNode pdoNode, string varGrpName, ref HashSet<Tuple<uint, uint>> excludedIndexSubindexTuples, ref List<ObjectTypeItem> mappableItemsConnInfoDataInOutputs)
		{
			bool retVal = false;
			if (sad.MapInputs && !CreateConnectionInOutputInfo(IoDirection.In, sad, pdoNode, varGrpName, ref excludedIndexSubindexTuples, ref mappableItemsConnInfoDataInOutputs))
			{
				return retVal;
			}

			if (sad.MapOutputs && !CreateConnectionInOutputInfo(IoDirection.Out, sad, pdoNode, varGrpName, ref excludedIndexSubindexTuples, ref mappableItemsConnInfoDataInOutputs))
			{
				return retVal;
			}
			return true;
		}

		/// <summary>
		/// Default layout: one entry per safety IO, named from the template with the IO name, with
		/// BIT accepted for BOOL and BYTE for USINT. An IO without a type or name becomes a gap,
		/// and only the first IO's gap carries the bare group name. Older layout: one USINT entry
		/// per byte of the summed size, e.g. 13 bits gives (13 + 7) &gt;&gt; 3 = 2 byte entries, 0
		/// and 1.
		/// </summary>
		private bool CreateConnectionInOutputInfo(IoDirection direction, SafetyAliasDevice sad, XmlNode pdoNode, string varGrpName, ref HashSet<Tuple<uint, uint>> excludedIndexSubindexTuples, ref List<ObjectTypeItem> mappableItemsConnInfoDataInOutputs)
		{
			bool retVal = false;

			string gNameInfoDataInputSafeData = INFO_INPUT_SAFE_DATA;
			string gNameInfoDataInputSafeDataByte = INFO_INPUT_SAFE_DATA_BYTE;
			if (direction == IoDirection.Out)
			{
				gNameInfoDataInputSafeData = INFO_OUTPUT_SAFE_DATA;
				gNameInfoDataInputSafeDataByte = INFO_OUTPUT_SAFE_DATA_BYTE;
			}
			// SafetyAny is a flag mask, so an IO counts when it has any of the safety type bits.
			var safetyIos = (sad.IOs.Where(io =>
				io.Direction == direction && (io.SafetyType & IoSafetyType.SafetyAny) != 0
			));
			if (!mTscAX891x.ConnectionInfoDataConfigOld)
			{
				int ioIndex = 0;

				foreach (var safetyIo in safetyIos)
				{
					int ioBitSizeOrig = safetyIo.BitSize;
					string ioDataType = safetyIo.DataType;
					var safetyIoName = safetyIo.Name;

					if (String.IsNullOrWhiteSpace(ioDataType) || String.IsNullOrWhiteSpace(safetyIoName))
					{
						if (!this.Append(pdoNode, varGrpName, null, 0, null, ioBitSizeOrig, null, ioIndex == 0))
						{
							return retVal;
						}
						ioIndex++;
						continue;
					}

					var gName = string.Format(gNameInfoDataInputSafeData, safetyIoName);
					ObjectTypeItem item = mappableItemsConnInfoDataInOutputs.FirstOrDefault(
						delegate (ObjectTypeItem candidate)
						{
							if (ioBitSizeOrig == candidate.BitSize)
							{
								if (ioDataType == candidate.Type || ioDataType == "BIT" && candidate.Type == "BOOL" || ioDataType == "BYTE" && candidate.Type == "USINT")
								{
									return true;
								}
							}
							return false;
						}
					);

					if (item == null)
					{
						return retVal;
					}

					if (!this.Append(pdoNode, varGrpName, gName, item.Index, item.SubIndex, item.BitSize, item.Type))
					{
						return retVal;
					}
					//Make this value unavailable for the next attachment.
					mappableItemsConnInfoDataInOutputs.Remove(item);
					excludedIndexSubindexTuples.Add(Tuple.Create(item.Index, item.SubIndex));
					ioIndex++;
				}
			}
			else
			{
				int ctBytes = (safetyIos.Sum(io => io.BitSize) + 7) >> 3;
				for (int cnBytes = 0; cnBytes < ctBytes; cnBytes++)
				{
					string gName = string.Format(gNameInfoDataInputSafeDataByte, cnBytes);

					ObjectTypeItem item = mappableItemsConnInfoDataInOutputs.FirstOrDefault(
						delegate (ObjectTypeItem candidate)
						{
							return candidate.BitSize == 8 && candidate.Type == "USINT";
						}
					);
					if (item == null)
					{
						return retVal;
					}


					if (!this.Append(pdoNode, varGrpName, gName, item.Index, item.SubIndex, item.BitSize, item.Type))
					{
						return retVal;
					}
					//Make this value unavailable for the next attachment.
					mappableItemsConnInfoDataInOutputs.Remove(item);
					excludedIndexSubindexTuples.Add(Tuple.Create(item.Index, item.SubIndex));
				}
			}

			return true;
		}

		/// <summary>
		/// Each direction is mapped only when its info data mode is not None; inputs first, then
		/// outputs, from the same shared item list.
		/// </summary>
		private bool CreateLocalInOutputInfo(SafetyAliasDevice sad, XmlNode pdoNode, string varGrpName, ref HashSet<Tuple<uint, uint>> excludedIndexSubindexTuples, ref List<ObjectTypeItem> mappableItemsConnInfoDataInOutputs)
		{
			bool retVal = false;
			if (sad.MapLocalInputsInfoDataMode != MapIoInfoDataMode.None && !CreateLocalInOutputInfo(IoDirection.In, sad, pdoNode, varGrpName, ref excludedIndexSubindexTuples, ref mappableItemsConnInfoDataInOutputs))
			{
				return retVal;
			}

			if (sad.MapLocalOutputsInfoDataMode != MapIoInfoDataMode.None && !CreateLocalInOutputInfo(IoDirection.Out, sad, pdoNode, varGrpName, ref excludedIndexSubindexTuples, ref mappableItemsConnInfoDataInOutputs))
			{
				return retVal;
			}
			return true;
		}

		private bool CreateLocalInOutputInfo(IoDirection direction, SafetyAliasDevice sad, XmlNode pdoNode, string varGrpName, ref HashSet<Tuple<uint, uint>> excludedIndexSubindexTuples, ref List<ObjectTypeItem> mappableItemsConnInfoDataInOutputs)
		{
			bool retVal = false;

			string gNameInfoDataInputData = INFO_INPUT_DATA;
			string gNameInfoDataInputDataByte = INFO_INPUT_DATA_BYTE;
			if (direction == IoDirection.Out)
			{
				gNameInfoDataInputData = INFO_OUTPUT_DATA;
				gNameInfoDataInputDataByte = INFO_OUTPUT_DATA_BYTE;
			}

			// Internal IOs other than protocol data are grouped by the data byte they start in
			// (BitOffsData / 8), and a byte is kept only when at least one of its IOs is marked
			// for info data.
			var infoDataGroups = (sad.InternalIOs.Where(io => io.Direction == direction && io.SafetyType != IoSafetyType.ProtocolData).OfType<ISelectableMapInfoDataAliasDeviceIO>()
				.GroupBy(i => i.BitOffsData / 8 /*Grouping for byte 0 or 1 etc..*/)
				.Where(i => i.Any(j => j.MapInfoData)));

			if (!mTscAX891x.ConnectionInfoDataConfigOld)
			{
				List<ISelectableMapInfoDataAliasDeviceIO> combinedVarStruct = new List<ISelectableMapInfoDataAliasDeviceIO>();
				foreach (var gtI in infoDataGroups)
				{
					// add sorted input variables to struct
					combinedVarStruct.AddRange(gtI);
				}

				// Counts the IOs before the first marked one and sums their bits, so they can be
				// covered by one leading gap.
				int advanceFirstNonVisibleVarsCount = 0;
				int fsoeDataSizeInBits = 0;
				foreach (var cvs in combinedVarStruct)
				{
					if (cvs.MapInfoData)
					{
						break;
					}
					advanceFirstNonVisibleVarsCount++;
					fsoeDataSizeInBits += cvs.BitSize;
				}

				// add InUnsafeData variables to struct
				int cntInUnsafeVars = 0;
				int fsoeDataSizeAdditionalInBits = 0;
				foreach (var cvs in combinedVarStruct)
				{
					// an FSoE PDO can contain safe Exception:
					// InUnsafeData
					// OutUnsafeData for the SU
					// safe dynamic configuration (not supported) 
					// so if InUnsafeData is in PDO then it is the last entry - see TcEtherCAT / TcDevicesEtherCAT.cpp / TcDevicesEtherCAT::GetCreateSafeEntryVariables()

					// add only mapping for variables which will be used
					// if IO is unused or if IO is explicitly deselected do not map
					int ioBitSizeOrig = cvs.BitSize;
					int ioBitSize = ioBitSizeOrig;
					string ioDataType = cvs.DataType;
					string gName = cvs.Name;
					if (!cvs.MapInfoData
						|| string.IsNullOrWhiteSpace(ioDataType)
						|| string.IsNullOrWhiteSpace(gName)
						)
					{
						// The first unmarked IO writes one gap of all leading unmarked bits, named
						// with the bare group name, and the other leading unmarked IOs are then
						// skipped. A later unmarked IO that would cross a byte is cut to the byte
						// end; e.g. 5 bits written and 6 more gives 8 - 5 = 3.
						if (cntInUnsafeVars == 0)
						{
							ioBitSize = fsoeDataSizeInBits;
						}
						else
						{
							// advance to first variable to be added
							if (cntInUnsafeVars < advanceFirstNonVisibleVarsCount)
							{
								cntInUnsafeVars++;
								continue;
							}
							else if (((fsoeDataSizeAdditionalInBits + ioBitSize) / 8) > (fsoeDataSizeAdditionalInBits / 8))
							{
								ioBitSize = 8 * ((fsoeDataSizeAdditionalInBits / 8) + 1) - fsoeDataSizeAdditionalInBits;
							}
						}

						if (!this.Append(pdoNode, varGrpName, null, 0, null, ioBitSize, null, cntInUnsafeVars == 0))
						{
							return retVal;
						}

						fsoeDataSizeAdditionalInBits += ioBitSize;

						cntInUnsafeVars++;
						continue;
					}

					var gNameInfoData = string.Format(gNameInfoDataInputData, gName);

					ObjectTypeItem item = mappableItemsConnInfoDataInOutputs.FirstOrDefault(
						delegate (ObjectTypeItem candidate)
						{
							if (ioBitSizeOrig == candidate.BitSize)
							{
								if (ioDataType == candidate.Type || ioDataType == "BIT" && candidate.Type == "BOOL" || ioDataType == "BYTE" && candidate.Type == "USINT")
								{
									return true;
								}
							}
							return false;
						}
					);

					if (item == null)
					{
						return retVal;
					}

					if (!this.Append(pdoNode, varGrpName, gNameInfoData, item.Index, item.SubIndex, item.BitSize, item.Type))
					{
						return retVal;
					}

					//Make this value unavailable for the next attachment.
					mappableItemsConnInfoDataInOutputs.Remove(item);
					excludedIndexSubindexTuples.Add(Tuple.Create(item.Index, item.SubIndex));

					// The IO's own size is added to the running bit count; it equals the item's
					// size because the match above requires it.
					fsoeDataSizeAdditionalInBits += ioBitSize;

					cntInUnsafeVars++;
				}
			}
			else
			{
				foreach (var gtII in infoDataGroups)
				{
					//Check if more than one element must be added
					int ctByteCount = 0;

					// A byte group with a single IO is treated as a plain variable and spans
					// BitSize / 8 bytes, e.g. 16 bits gives two entries, Key and Key + 1. A group
					// with several IOs maps only its one byte.
					if (gtII.Count() == 1)
					{
						//Normal IO variable
						ctByteCount = gtII.First().BitSize / 8 - 1;
					}

					for (int indx = 0; indx <= ctByteCount; indx++)
					{
						string gName = string.Format(gNameInfoDataInputDataByte, gtII.Key + indx);

						ObjectTypeItem item = mappableItemsConnInfoDataInOutputs.FirstOrDefault(
							delegate (ObjectTypeItem candidate)
							{
								return candidate.BitSize == 8 && candidate.Type == "USINT";
							}
						);
						if (item == null)
						{
							return retVal;
						}


						if (!this.Append(pdoNode, varGrpName, gName, item.Index, item.SubIndex, item.BitSize, item.Type))
						{
							return retVal;
						}
						//Make this value unavailable for the next attachment.
						mappableItemsConnInfoDataInOutputs.Remove(item);
						excludedIndexSubindexTuples.Add(Tuple.Create(item.Index, item.SubIndex));
					}
				}
			}

			return true;
		}

		/// <summary>
		/// Only alias devices in automatic linking mode are linked; AddLinks checks the mode again
		/// for each device.
		/// </summary>
		private void TrySetLinks()
		{
			if (mSafetyAliasDevices.Count > 0)
			{
				foreach (var safetyAliasDevice in mSafetyAliasDevices.Where(a => a.LinkingMode == LinkingModeEnum.Automatic ))
				{
					AddLinks(safetyAliasDevice);
				}
			}
		}

		/// <summary>
		/// Links a device's FSoE variables only when it has a non-zero ObjectId, its auto-link
		/// target checks as Valid and both directions have link infos. The tx variable gets the rx
		/// link infos and the rx variable the tx ones. A missing PDO throws into the rebuild's
		/// catch, after the XML is already written back.
		/// </summary>
		private void AddLinks(SafetyAliasDevice safetyAliasDevice)
		{
			if (safetyAliasDevice == null)
				return;

			if (LinkingModeEnum.Automatic == safetyAliasDevice.LinkingMode)
			{
				if (safetyAliasDevice.ObjectId != 0 )
				{
					IEnumerable<AliasDeviceAutoLinkInfo> txFsoeAutoLinkInfos;
					IEnumerable<AliasDeviceAutoLinkInfo> rxFsoeAutoLinkInfos;
					CheckAutoLinkTargetResult autoLinkTargetResult;
					bool success = GetCheckAutoLinkTargetResult(
						safetyAliasDevice,
						out autoLinkTargetResult,
						out txFsoeAutoLinkInfos,
						out rxFsoeAutoLinkInfos
					);

					if (success
						&& autoLinkTargetResult == CheckAutoLinkTargetResult.Valid
						&& txFsoeAutoLinkInfos != null && txFsoeAutoLinkInfos.Any()
						&& rxFsoeAutoLinkInfos != null && rxFsoeAutoLinkInfos.Any() )
					{
						ITcVariable2 txFsoe = (ITcVariable2)GetParentConnectionTxPdoITcSmTreeItem(safetyAliasDevice).LookupChild(ProcessImageAliasDeviceName(safetyAliasDevice));
						ITcVariable2 rxFsoe = (ITcVariable2)GetParentConnectionRxPdoITcSmTreeItem(safetyAliasDevice).LookupChild(ProcessImageAliasDeviceName(safetyAliasDevice));
						if (txFsoe != null && rxFsoe != null)
						{
							AddLinks(txFsoe, rxFsoeAutoLinkInfos, safetyAliasDevice);
							AddLinks(rxFsoe, txFsoeAutoLinkInfos, safetyAliasDevice);
						}
					}
				}
			}
		}

		/// <summary>
		/// Link paths already on the variable are collected first, so each target is added once,
		/// even when it is listed twice in the infos.
		/// </summary>
		private void AddLinks(ITcVariable2 tcVariable, IEnumerable<AliasDeviceAutoLinkInfo> autoLinkInfos, SafetyAliasDevice safetyAliasDevice)
		{
			if(tcVariable != null && autoLinkInfos != null && autoLinkInfos.Any())
			{
				HashSet<string> currentLinkTargets = new HashSet<string>();
				for(int i = 0; i < tcVariable.LinkCount; i++)
				{
					string currentLinkTarget = tcVariable.GetPathOfLinkedVariable(i);
					currentLinkTargets.Add(currentLinkTarget);
				}

				foreach (var linkInfo in autoLinkInfos)
				{
					if (linkInfo != null && !string.IsNullOrWhiteSpace(linkInfo.LinkFullPath) && !currentLinkTargets.Contains(linkInfo.LinkFullPath))
					{
						tcVariable.AddLinkToVariable(linkInfo.LinkFullPath, 0, 0, 0);
						currentLinkTargets.Add(linkInfo.LinkFullPath);
					}
				}
			}
		}

		/// <summary>
		/// Writes one Entry node under the PDO. A non-zero index needs a name, subindex and data
		/// type, and the name becomes "&lt;group&gt;__&lt;name&gt;", e.g. "Dev1__State". Index 0
		/// writes a gap with only Index and BitLen, plus a Name of just "&lt;group&gt;__" when
		/// createWithGroupName is set.
		/// </summary>
		private bool Append(XmlNode pdoNode, string varGrpName, string name, uint index, uint? subIndex, int bitLen, string dataType, bool createWithGroupName = false)
		{
			if (index > 0)
			{
				if (string.IsNullOrWhiteSpace(name))
				{
					return false;
				}

				if (!subIndex.HasValue)
				{
					return false;
				}

				if (string.IsNullOrWhiteSpace(dataType))
				{
					return false;
				}
			}

            XmlDocument xmlDoc = pdoNode.OwnerDocument;
			XmlElement xElement1 = xmlDoc.CreateElement("Entry");
			XmlElement xElement2 = xmlDoc.CreateElement("Index");
			xElement2.InnerText = XmlConvert.ToString(index);
			xElement1.AppendChild(xElement2);
			if (subIndex.HasValue && index > 0)
			{
				XmlElement xElement3 = xmlDoc.CreateElement("SubIndex");
				xElement3.InnerText = XmlConvert.ToString(subIndex.Value);
				xElement1.AppendChild(xElement3);
			}
			XmlElement xElement4 = xmlDoc.CreateElement("BitLen");
			xElement4.InnerText = XmlConvert.ToString(bitLen);
			xElement1.AppendChild(xElement4);
			if (!string.IsNullOrWhiteSpace(name) && index > 0)
			{
				if (!string.IsNullOrWhiteSpace(varGrpName))
				{
					name = string.Format("{0}__{1}", varGrpName, name);
				}

				XmlElement xElement5 = xmlDoc.CreateElement("Name");
				xElement5.InnerText = name;
				xElement1.AppendChild(xElement5);
			}
			else
			{
				if (createWithGroupName && !string.IsNullOrWhiteSpace(varGrpName))
				{
					XmlElement xElement5 = xmlDoc.CreateElement("Name");
					xElement5.InnerText = string.Format("{0}__", varGrpName);
					xElement1.AppendChild(xElement5);
				}
			}

			if (!string.IsNullOrWhiteSpace(dataType) && index > 0)
			{
				XmlElement xElement6 = xmlDoc.CreateElement("DataType");
				xElement6.InnerText = dataType;
				xElement1.AppendChild(xElement6);
			}

			pdoNode.AppendChild(xElement1);
			return true;
		}

		/// <summary>
		/// Caches nodes by PDO index. The first time an index is seen its existing Entry children
		/// are removed, so every section appends to an empty PDO. All PDOs must share the first
		/// node's parent module; a PDO under another module gives null and ends the rebuild.
		/// </summary>
		private XmlNode GetPdoNode(XmlDocument xmlDoc, uint index, Dictionary<uint, XmlNode> updatedPdoNodes, ref XmlNode moduleNode)
		{
            XmlNode pdoNode = null;


            bool newlyLookup = !updatedPdoNodes.TryGetValue(index, out pdoNode) || pdoNode == null;

			if (newlyLookup)
			{
				pdoNode = this.GetPdoNode(xmlDoc, index);
			}

			if (pdoNode == null)
			{
				return null;
			}

			if (!updatedPdoNodes.ContainsKey(index))
			{
				updatedPdoNodes.Add(index, pdoNode);
			}

			if (moduleNode == null)
			{
				moduleNode = pdoNode.ParentNode;
			}
			else if (pdoNode.ParentNode != moduleNode)
			{
				return null;
			}

			if (newlyLookup)
			{
                foreach (XmlNode pdoEntryNode in pdoNode.SelectNodes("Entry"))
                {
                    pdoNode.RemoveChild(pdoEntryNode);
                }
			}

            return pdoNode;
		}

		/// <summary>
		/// The path starts at the document root element, which must be TreeItem. Indices are parsed
		/// as hex or decimal, and a match is returned only when exactly one Rx or Tx PDO node
		/// carries it, so a duplicate index gives null.
		/// </summary>
		private XmlNode GetPdoNode(XmlDocument xmlDoc, uint index)
		{
			List<XmlNode> nodes = new List<XmlNode>();

			var searchString = "TreeItem/EtherCAT/Slave/Slot/Module";
			searchString = string.Format("{0}/RxPdo | {0}/TxPdo", searchString);
			foreach(XmlNode pdoNode in xmlDoc.SelectNodes(searchString))
			{
				XmlNode pdoIndexNode = pdoNode.SelectSingleNode("Index");
				uint pdoIndex;
				if (pdoIndexNode != null && !string.IsNullOrWhiteSpace(pdoIndexNode.InnerText) && StringParsing.TryParseHexDecValue(pdoIndexNode.InnerText, out pdoIndex) && pdoIndex == index)
				{
					nodes.Add(pdoNode);
				}
			}

			if (nodes.Count != 1)
			{
				return null;
			}

			return nodes[0];
		}
		#endregion methods
		#region classes
		/// <summary>
		/// Snapshots the links of each safety alias device's FSoE variable before a rebuild and
		/// restores them afterwards, keyed by SdsId.
		/// </summary>
		protected class ConnectionLinksProcessImageUpdaterAX891x : ProcessImageHSafetyPLC.ConnectionLinksProcessImageUpdater
		{
			internal ConnectionLinksProcessImageUpdaterAX891x(ProcessImageHSafetyPLC processImage)
				: base(processImage)
			{
			}
			#region methods
			public override void AnalyzeCurrentProcessImage()
			{
				try
				{
					// The first child (tree item indices start at 1) of each connection PDO is the
					// variable backed up and restored.
					int index = 1;

					foreach (SafetyAliasDevice sa in mSafetyAliasDevices)
					{
						ITcSmTreeItem cssTxPdo = ((ProcessImageHSafetyPlcAX891x)this.TargetSystemProcessImage).GetParentConnectionTxPdoITcSmTreeItem(sa);

						if(cssTxPdo==null)
						{
							mUpdateLinks = false;
							return;
						}

						InitialProcessImageUpdater.VarBackup varBackup = new InitialProcessImageUpdater.VarBackup(cssTxPdo[index] as ITcVariable2, index);
						// A second device with the same SdsId makes Add throw; the catch then
						// turns off UpdateLinks, like a missing PDO does.
						mConnectionTxpdoVars.Add(sa.SdsId, varBackup);


						ITcSmTreeItem cssRxPdo = ((ProcessImageHSafetyPlcAX891x)this.TargetSystemProcessImage).GetParentConnectionRxPdoITcSmTreeItem(sa);

						if (cssRxPdo == null)
						{
							mUpdateLinks = false;
							return;
						}

						varBackup = new InitialProcessImageUpdater.VarBackup(cssRxPdo[index] as ITcVariable2, index);
						mConnectionRxpdoVars.Add(sa.SdsId, varBackup);
					}
				}
				catch
				{
					mUpdateLinks = false;
				}
			}
			/// <summary>
			/// Uses the connection PDOs of the rebuilt image, which may differ from those seen at
			/// snapshot time when devices were reordered.
			/// </summary>
			public override void UpdateLinks()
			{
				if (!mUpdateLinks)
				{
					return;
				}

				try
				{
					int index = 1;
					foreach (SafetyAliasDevice sa in mSafetyAliasDevices)
					{
						ITcSmTreeItem cssTxPdo = ((ProcessImageHSafetyPlcAX891x)this.TargetSystemProcessImage).GetParentConnectionTxPdoITcSmTreeItem(sa);

						if (cssTxPdo == null)
						{
							return;
						}

						ITcVariable2 variable = cssTxPdo[index] as ITcVariable2;
						mConnectionTxpdoVars.FirstOrDefault(par => par.Key == sa.SdsId).Value.Restore(variable);


						ITcSmTreeItem cssRxPdo = ((ProcessImageHSafetyPlcAX891x)this.TargetSystemProcessImage).GetParentConnectionRxPdoITcSmTreeItem(sa);
					
						if (cssRxPdo == null)
						{
							return;
						}

						variable = cssRxPdo[index] as ITcVariable2;
						mConnectionRxpdoVars.FirstOrDefault(par => par.Key == sa.SdsId).Value.Restore(variable);
					}
				}
				catch
				{
				}
			}
			#endregion methods
		}

		/// <summary>
		/// Connection info links are found in the module child named "Connection Info Data".
		/// </summary>
		protected class ConnectionInfoLinksProcessImageUpdaterAX891x : ProcessImageHSafetyPLC.ConnectionInfoLinksProcessImageUpdater
		{
			#region properties
			internal override ITcSmTreeItem IoItem
			{
				get
				{
					ITcSmTreeItem connectionInfoDataTreeItem = null;
					try
					{
						ITcSmTreeItem moduleTreeItem = ((ProcessImageHSafetyPlcAX891x)this.TargetSystemProcessImage).GetModuleTreeItem();

						if (moduleTreeItem != null)
						{
							connectionInfoDataTreeItem = moduleTreeItem.LookupChild("Connection Info Data");
						}

						return connectionInfoDataTreeItem;
					}
					catch
					{
						return connectionInfoDataTreeItem;
					}
				}
			}
			#endregion properties
			internal ConnectionInfoLinksProcessImageUpdaterAX891x(ProcessImageHSafetyPLC processImage)
				: base(processImage)
			{
			}
		}

		/// <summary>
		/// IoItemIn returns the standard inputs PDO (base 0x1A00) and IoItemOut the standard
		/// outputs PDO (base 0x1600), both resolved through the shared static name cache.
		/// </summary>
		protected class StandardConnectionLinksProcessImageUpdaterAX891x : ProcessImageHSafetyPLC.StandardConnectionLinksProcessImageUpdater
		{
			#region properties
			internal override ITcSmTreeItem IoItemIn
			{
				get
				{
					ITcSmTreeItem standardVar = null;
					try
					{
						standardVar = ((ProcessImageHSafetyPlcAX891x)this.TargetSystemProcessImage).GetStandardInputsPdoTreeItem(this.TargetSystemProcessImage.TargetSystemObjectNode);
						return standardVar;
					}
					catch
					{
						return standardVar;
					}
				}
			}

			internal override ITcSmTreeItem IoItemOut
			{
				get
				{
					ITcSmTreeItem standardVar = null;
					try
					{
						standardVar = ((ProcessImageHSafetyPlcAX891x)this.TargetSystemProcessImage).GetStandardOutputsPdoTreeItem(this.TargetSystemProcessImage.TargetSystemObjectNode);
						return standardVar;
					}
					catch
					{
						return standardVar;
					}
				}
			}
			#endregion properties
			internal StandardConnectionLinksProcessImageUpdaterAX891x(ProcessImageHSafetyPLC processImage)
				: base(processImage)
			{
			}
		}

		/// <summary>
		/// Group info links are found in the module child named "Group Info Data".
		/// </summary>
		protected class GroupInfoLinksProcessImageUpdaterAX891x : ProcessImageHSafetyPLC.GroupInfoLinksProcessImageUpdater
		{
			#region properties
			internal override ITcSmTreeItem IoItem
			{
				get
				{
					ITcSmTreeItem groupInfoDataTreeItem = null;
					try
					{
						ITcSmTreeItem moduleTreeItem = ((ProcessImageHSafetyPlcAX891x)this.TargetSystemProcessImage).GetModuleTreeItem();
						if (moduleTreeItem != null)
						{
							groupInfoDataTreeItem = moduleTreeItem.LookupChild("Group Info Data");
						}
						return groupInfoDataTreeItem;
					}
					catch
					{
						return groupInfoDataTreeItem;
					}
				}
			}
			#endregion properties
			internal GroupInfoLinksProcessImageUpdaterAX891x(ProcessImageHSafetyPLC processImage)
				: base(processImage)
			{
			}
		}

		/// <summary>
		/// Function block info links are found in the module child named "Function Block Info
		/// Data".
		/// </summary>
		protected class FbInfoLinksProcessImageUpdaterAX891x : ProcessImageHSafetyPLC.FbInfoLinksProcessImageUpdater
		{
			#region properties
			internal override ITcSmTreeItem IoItem
			{
				get
				{
					ITcSmTreeItem fbInfoDataTreeItem = null;
					try
					{
						ITcSmTreeItem moduleTreeItem = ((ProcessImageHSafetyPlcAX891x)this.TargetSystemProcessImage).GetModuleTreeItem();
						if (moduleTreeItem != null)
						{
							fbInfoDataTreeItem = moduleTreeItem.LookupChild("Function Block Info Data");
						}

						return fbInfoDataTreeItem;
					}
					catch
					{
						return fbInfoDataTreeItem;
					}
				}
			}
			#endregion properties
			internal FbInfoLinksProcessImageUpdaterAX891x(ProcessImageHSafetyPLC processImage)
				: base(processImage)
			{
			}
		}
		#endregion classes
	}
}
