using System.Linq;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling.Dialog;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.EsiParser;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling.ViewModel
{
	/// <summary>
	/// Row for an IO of an ESI-based FSoE device. Which dialog opens depends on the available
	/// mapping targets and on the device type.
	/// </summary>
	public class EsiFsoeAliasDeviceIOViewModel : AliasDeviceIOViewModel
	{
		#region Private properties
		// ---------------------------------------------------------------------
		// Private properties
		// ---------------------------------------------------------------------

		protected EsiFsoeAliasDeviceIO IO { get { return AliasDeviceIO as EsiFsoeAliasDeviceIO; } }
		#endregion

		#region Constructor / Destructor
		// ---------------------------------------------------------------------
		// Constructor / Destructor
		// ---------------------------------------------------------------------

		public EsiFsoeAliasDeviceIOViewModel(AliasDeviceProcessImageTabViewModel parentViewModel, EsiFsoeAliasDeviceIO io)
			: base(parentViewModel, io)
		{
		}
		#endregion

		#region Overrides
		// ---------------------------------------------------------------------
		// Overrides
		// ---------------------------------------------------------------------

		public override bool CanEdit()
		{
			if (ParentViewModel == null ||
				ParentViewModel.AliasDeviceViewModel == null ||
				!ParentViewModel.AliasDeviceViewModel.AreTabsEnabled)
			{
				// cannot edit if parent info is missing or the tabs are disabled
				return false;
			}

			// An IO without a name cannot be edited, even when the tabs are enabled.
			if (string.IsNullOrEmpty(IO.Name))
			{
				// cannot edit if the Name is empty
				return false;
			}

			// can edit in all other cases
			return true;
		}

		public override void Edit()
		{
			var mappings = IO.GetPossibleMappings();
			// The mapping dialogs are used only when mapping targets exist and the device cannot
			// have internal IOs. Every other case uses the custom dialog.
			if (mappings != null && mappings.Count > 0 && !AliasDeviceIO.AliasDevice.CanHaveInternalIOs)
			{
				// there are possible mapping targets and the device is not an 
				// internal device (e.g. AX5805) and a mapping to the safe device
				// cannot be changed by the user --> show the detailed mapping dialog
				AliasDeviceType deviceType = AliasDeviceIO.AliasDevice.Type;
				// Device types listed by Ax5805IoMappingDialog get the detailed dialog. It also
				// sets the IO name and parameter values.
				if (Ax5805IoMappingDialog.SupportedTypes.Contains(deviceType))
				{
					// detailed IO mapping dialog
					var mappingDialog = new Ax5805IoMappingDialog(IO);
					Microsoft.Internal.VisualStudio.PlatformUI.WindowHelper.ShowModal(mappingDialog);
					var selectedMapping = mappingDialog.SelectedMapping;

					// Nothing is written unless OK was pressed, a mapping was chosen and the
					// parent allows the change.
					if (mappingDialog.DialogResult != null && mappingDialog.DialogResult.Value &&
						selectedMapping != null && ParentViewModel.CanChange())
					{
						IO.MapTo(selectedMapping);
						IO.Name = mappingDialog.IoName;

						// update parameters            
						var aliasDevice = AliasDeviceIO.AliasDevice as EsiFsoeAliasDevice;
						foreach (var itemToTakeOver in mappingDialog.SelectedParameters)
						{
							// Parameters are matched by Index and SubIndex. Selected parameters
							// with no match on the device are skipped.
							var item = aliasDevice.SafetyUserParameters.FirstOrDefault(param =>
								param.Index == itemToTakeOver.Index &&
								param.SubIndex == itemToTakeOver.SubIndex);
							if (item != null)
							{
								item.Data = itemToTakeOver.Data;
							}
						}
						OnPropertyChanged(string.Empty);
						ParentViewModel.OnChanged();
					}
				}
				else
				{
					// standard IO mapping dialog
					var mappingDialog = new EsiFsoeAliasDeviceIoMappingDialog(IO);
					Microsoft.Internal.VisualStudio.PlatformUI.WindowHelper.ShowModal(mappingDialog);
					var selectedMapping = mappingDialog.SelectedMapping;

					if (mappingDialog.DialogResult != null && mappingDialog.DialogResult.Value &&
						selectedMapping != null && ParentViewModel.CanChange())
					{
						IO.MapTo(selectedMapping);
						OnPropertyChanged(string.Empty);
						ParentViewModel.OnChanged();
					}
				}
			}
			else
			{
				// no possible mapping targets --> is a custom device
				// --> show the custom device IO mapping dialog
				var dataType = new CustomSafetyAliasDeviceIoMappingDialog.DataType(IO.DataType, IO.BitSize);
				var dlg = new CustomSafetyAliasDeviceIoMappingDialog(IO.Name, dataType);
				Microsoft.Internal.VisualStudio.PlatformUI.WindowHelper.ShowModal(dlg);
				// Only the name is written back from this dialog. The data type and bit size stay
				// as they were.
				if (dlg.DialogResult != null && dlg.DialogResult.Value)
				{
					if (ParentViewModel.CanChange())
					{
						IO.Name = dlg.IoName;
						OnPropertyChanged(string.Empty);
						ParentViewModel.OnChanged();
					}
				}
			}
		}
		#endregion
	}
}
