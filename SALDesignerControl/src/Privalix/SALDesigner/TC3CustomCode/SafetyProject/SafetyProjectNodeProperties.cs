/*
 * Exposes read-only diagnostic figures about a safety project to the Visual Studio property grid.
 * Every property casts the inherited Node to SafetyProjectNode and checks that the handler it
 * reads from exists. It then returns a count as a decimal string, or the shared NOT_AVAILABLE text
 * when a handler is null or the target system does not qualify. Nothing is cached, so each read of
 * the grid recomputes the figure from the node's current handlers.
 */
namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject
{
	using FenteFen.SALDesigner.SafetyApplicationLanguage;
	using Microsoft.VisualStudio.Project;

	using System;
	using System.Linq;

	/// <summary>
	/// This class is for editable properties in Visual Studio property window
	/// </summary>
	[System.Runtime.InteropServices.ComVisible(true)]
	[System.CLSCompliant(false)]
	public class SafetyProjectNodeProperties : Microsoft.VisualStudio.Project.ProjectNodeProperties
	{
		/// <summary>
		/// Fallback text that every getter returns instead of a number, so the grid shows a
		/// placeholder when the data behind a figure is missing.
		/// </summary>
		private const string NOT_AVAILABLE = "n.a.";
		#region properties
		/// <summary>
		/// Each property gets the same attributes: the Diagnostic category, a display name and a
		/// description. AutomationBrowsable(false) keeps it out of the automation model. Only a
		/// getter is defined, so the grid shows the value read-only.
		/// </summary>
		[Microsoft.VisualStudio.Project.SRCategoryAttribute("Diagnostic")]
		[LocDisplayName("Number of TwinSAFE Groups")]
		[System.ComponentModel.Description("The number of TwinSAFE groups of the last saved project state.")]
		[Microsoft.VisualStudio.Project.AutomationBrowsableAttribute(false)]
		public string NumberOfGroups
		{
			get
			{
				var count = NOT_AVAILABLE;
				// Only the handler is null-checked. The result is the number of names that
				// GetAllApplicationNames returns, so three application names give "3".
				if(((SafetyProjectNode)Node).ApplicationLanguageHandler != null)
				{
					count = ((SafetyProjectNode)Node).ApplicationLanguageHandler.ApplicationLanguage.GetAllApplicationNames().Count().ToString();
				}
				return count;
		    }
		}
		[Microsoft.VisualStudio.Project.SRCategoryAttribute("Diagnostic")]
		[LocDisplayName("Number of Safety Alias Devices")]
		[System.ComponentModel.Description("The number of Safety Alias Devices of the last saved project state.")]
		[Microsoft.VisualStudio.Project.AutomationBrowsableAttribute(false)]
		public string NumberOfSafetyAliasDevices
		{
			get
			{
				var count = NOT_AVAILABLE;
				// Counts every entry in SafetyAliasDevices whatever its connection type. This
				// total can therefore exceed the sum of the per-type connection counts below when
				// some devices have other types.
				if(((SafetyProjectNode)Node).AliasDeviceDirectory != null)
				{
					count = ((SafetyProjectNode)Node).AliasDeviceDirectory.SafetyAliasDevices.Count().ToString();
				}
				return count;
		    }
		}
		[Microsoft.VisualStudio.Project.SRCategoryAttribute("Diagnostic")]
		[LocDisplayName("Number of FSoE Master Connections")]
		[System.ComponentModel.Description("The number of FSoE Master connections of the last saved project state.")]
		[Microsoft.VisualStudio.Project.AutomationBrowsableAttribute(false)]
		public string NumberOfFsoeMasterConnections
		{
			get
			{
				var count = NOT_AVAILABLE;
				// Same directory check as above. Here the predicate keeps only devices whose
				// ConnectionTypeAndMode is FSoE_master; the slave and PROFIsafe getters below
				// follow the same pattern with their own enum value.
				if(((SafetyProjectNode)Node).AliasDeviceDirectory != null)
				{
					count = ((SafetyProjectNode)Node).AliasDeviceDirectory.SafetyAliasDevices.Count(sad => (sad.ConnectionTypeAndMode == AliasDeviceHandling.ConnectionTypeAndModeEnum.FSoE_master)).ToString();
				}
				return count;
		    }
		}
		[Microsoft.VisualStudio.Project.SRCategoryAttribute("Diagnostic")]
		[LocDisplayName("Number of FSoE Slave Connections")]
		[System.ComponentModel.Description("The number of FSoE Slave connections of the last saved project state.")]
		[Microsoft.VisualStudio.Project.AutomationBrowsableAttribute(false)]
		public string NumberOfFsoeSlaveConnections
		{
			get
			{
				var count = NOT_AVAILABLE;
				if(((SafetyProjectNode)Node).AliasDeviceDirectory != null)
				{
					count = ((SafetyProjectNode)Node).AliasDeviceDirectory.SafetyAliasDevices.Count(sad => (sad.ConnectionTypeAndMode == AliasDeviceHandling.ConnectionTypeAndModeEnum.FSoE_slave)).ToString();
				}
				return count;
		    }
		}
		[Microsoft.VisualStudio.Project.SRCategoryAttribute("Diagnostic")]
		[LocDisplayName("Number of TwinSAFE SC Master Connections")]
		[System.ComponentModel.Description("The number of TwinSAFE SC Master connections of the last saved project state.")]
		[Microsoft.VisualStudio.Project.AutomationBrowsableAttribute(false)]
		public string NumberOfTwinsafeScMasterConnections
		{
			get
			{
				var count = NOT_AVAILABLE;
				if(((SafetyProjectNode)Node).AliasDeviceDirectory != null)
				{
					// All nine TwinSAFE SC master variants, CRC1 to CRC8 plus the custom CRC one,
					// add up to one total. For example, two CRC1 masters and one custom-CRC master
					// give "3". Slave variants are not counted, and a master variant missing from
					// this list would not be counted either.
					count = ((SafetyProjectNode)Node).AliasDeviceDirectory.SafetyAliasDevices
									.Count(sad => (   sad.ConnectionTypeAndMode == AliasDeviceHandling.ConnectionTypeAndModeEnum.TwinSafeScCrc1_master
												   || sad.ConnectionTypeAndMode == AliasDeviceHandling.ConnectionTypeAndModeEnum.TwinSafeScCrc2_master
												   || sad.ConnectionTypeAndMode == AliasDeviceHandling.ConnectionTypeAndModeEnum.TwinSafeScCrc3_master
												   || sad.ConnectionTypeAndMode == AliasDeviceHandling.ConnectionTypeAndModeEnum.TwinSafeScCrc4_master
												   || sad.ConnectionTypeAndMode == AliasDeviceHandling.ConnectionTypeAndModeEnum.TwinSafeScCrc5_master
												   || sad.ConnectionTypeAndMode == AliasDeviceHandling.ConnectionTypeAndModeEnum.TwinSafeScCrc6_master
												   || sad.ConnectionTypeAndMode == AliasDeviceHandling.ConnectionTypeAndModeEnum.TwinSafeScCrc7_master
												   || sad.ConnectionTypeAndMode == AliasDeviceHandling.ConnectionTypeAndModeEnum.TwinSafeScCrc8_master
												   || sad.ConnectionTypeAndMode == AliasDeviceHandling.ConnectionTypeAndModeEnum.TwinSafeScCustomCrc_master))
									.ToString();
				}
				return count;
		    }
		}
		[Microsoft.VisualStudio.Project.SRCategoryAttribute("Diagnostic")]
		[LocDisplayName("Number of PROFIsafe Master Connections")]
		[System.ComponentModel.Description("The number of PROFIsafe Master connections of the last saved project state.")]
		[Microsoft.VisualStudio.Project.AutomationBrowsableAttribute(false)]
		public string NumberOfProfisafeMasterConnections
		{
			get
			{
				var count = NOT_AVAILABLE;
				if(((SafetyProjectNode)Node).AliasDeviceDirectory != null)
				{
					count = ((SafetyProjectNode)Node).AliasDeviceDirectory.SafetyAliasDevices.Count(sad => (sad.ConnectionTypeAndMode == AliasDeviceHandling.ConnectionTypeAndModeEnum.PROFIsafe_master)).ToString();
				}
				return count;
		    }
		}
		[Microsoft.VisualStudio.Project.SRCategoryAttribute("Diagnostic")]
		[LocDisplayName("Number of PROFIsafe Slave Connections")]
		[System.ComponentModel.Description("The number of PROFIsafe Slave connections of the last saved project state.")]
		[Microsoft.VisualStudio.Project.AutomationBrowsableAttribute(false)]
		public string NumberOfProfisafeSlaveConnections
		{
			get
			{
				var count = NOT_AVAILABLE;
				if(((SafetyProjectNode)Node).AliasDeviceDirectory != null)
				{
					count = ((SafetyProjectNode)Node).AliasDeviceDirectory.SafetyAliasDevices.Count(sad => (sad.ConnectionTypeAndMode == AliasDeviceHandling.ConnectionTypeAndModeEnum.PROFIsafe_slave)).ToString();
				}
				return count;
		    }
		}
		[Microsoft.VisualStudio.Project.SRCategoryAttribute("Diagnostic")]
		[LocDisplayName("Number of Standard Alias Devices")]
		[System.ComponentModel.Description("The number of Standard Alias Devices of the last saved project state.")]
		[Microsoft.VisualStudio.Project.AutomationBrowsableAttribute(false)]
		public string NumberOfStandardAliasDevices
		{
			get
			{
				var count = NOT_AVAILABLE;
				if(((SafetyProjectNode)Node).AliasDeviceDirectory != null)
				{
					// Reads StandardAliasDevices rather than SafetyAliasDevices, so standard
					// devices never show up in the connection counts above.
					count = ((SafetyProjectNode)Node).AliasDeviceDirectory.StandardAliasDevices.Count().ToString();
				}
				return count;
		    }
		}
		[Microsoft.VisualStudio.Project.SRCategoryAttribute("Diagnostic")]
		[LocDisplayName("Number of Functionblocks")]
		[System.ComponentModel.Description("The number of Functionblocks of the last saved project state.")]
		[Microsoft.VisualStudio.Project.AutomationBrowsableAttribute(false)]
		public string NumberOfFunctionBlocks
		{
			get
			{
				var count = NOT_AVAILABLE;
				// Needs both handlers and a stored target system type other than TSafetyPLC. The
				// && chain short-circuits, so StoredTargetSystemConfig is read only after
				// TargetSystemHandler is known to be non-null. When all three conditions hold, the
				// application language is cast to SafetyDsl and its AllFunctionBlocks list is
				// counted.
				if ((((SafetyProjectNode)Node).TargetSystemHandler != null)
					&& (((SafetyProjectNode)Node).ApplicationLanguageHandler != null)
					&& (((SafetyProjectNode)Node).TargetSystemHandler.StoredTargetSystemConfig.TargetSystemType != TargetSystemHandling.TargetSystemTypeEnum.TSafetyPLC))
				{
					count = ((ApplicationLanguageHandling.SafetyDsl)((SafetyProjectNode)Node).ApplicationLanguageHandler.ApplicationLanguage).AllFunctionBlocks.Count.ToString();
				}
				return count;
		    }
		}
		[Microsoft.VisualStudio.Project.SRCategoryAttribute("Diagnostic")]
		[LocDisplayName("Complete Project Configuration Size (in Byte)")]
		[System.ComponentModel.Description("The complete project configuration size (in byte) of the last saved project state.")]
		[Microsoft.VisualStudio.Project.AutomationBrowsableAttribute(false)]
		public string CompleteProjectConfigurationSize
		{
			get
			{
				var count = NOT_AVAILABLE;
				// Requires a target system handler, a stored type other than TSafetyPLC, and an
				// OfflineProjectCRC not equal to -40000. Only then is the stored config cast to
				// TargetSystemConfigHSafetyPLC, and its TotalByteSizeProcessImage is reported as
				// the size.
				if ((((SafetyProjectNode)Node).TargetSystemHandler != null)
					&& (((SafetyProjectNode)Node).TargetSystemHandler.StoredTargetSystemConfig.TargetSystemType != TargetSystemHandling.TargetSystemTypeEnum.TSafetyPLC)
					&& (((SafetyProjectNode)Node).TargetSystemHandler.StoredTargetSystemConfig.OfflineProjectCRC != -40000))
				{
					count = ((TargetSystemHandling.TargetSystemConfigHSafetyPLC)((SafetyProjectNode)Node).TargetSystemHandler.StoredTargetSystemConfig).TotalByteSizeProcessImage.ToString();
				}
				return count;
		    }
		}
		#endregion properties
		/// <summary>
		/// Passes the node to the base class, which exposes it as Node. Every getter above casts
		/// that Node back to SafetyProjectNode.
		/// </summary>
		public SafetyProjectNodeProperties(SafetyProjectNode node) :
			base(node)
		{
		}
	}
}
