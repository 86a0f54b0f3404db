/*
 * Backs the process image tab of the group configuration editor, showing the group's internal
 * inputs and outputs as two bindable views, each with edit, add and remove commands. Every read of
 * Inputs or Outputs rebuilds that wrapper list from the current GroupConfig. A successful change
 * writes to the config list first, then rebuilds the affected list, then calls OnChanged. Handlers
 * get the bound parameter as an IList and act only when it holds exactly one GroupIOViewModel.
 */
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling.Dialog;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.SafetyTransformation.IoDataInterface;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.Collections;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using IoDirection = Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling.IoDirection;
using DataType = Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling.Dialog.CustomSafetyAliasDeviceIoMappingDialog.DataType;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.ApplicationLanguageHandling.GroupConfig.ViewModel
{
	public class GroupProcessImageTabViewModel : GroupConfigBaseTabViewModel, IWeakEventListener
	{
		/// <summary>
		/// Wrapper lists are created lazily and afterwards only cleared and refilled, so the views
		/// cached in mInputs and mOutputs keep pointing at the same collection instance.
		/// </summary>
		private OnItemsPropertyChangedReactingObservableCollection<GroupIOViewModel> mInputViewModels = null;
		private OnItemsPropertyChangedReactingObservableCollection<GroupIOViewModel> mOutputViewModels = null;
		private ICollectionView mInputs = null;
		private ICollectionView mOutputs = null;

		private DelegateCommand mEditInputCmd = null;
		private DelegateCommand mAddInputCmd = null;
		private DelegateCommand mRemoveInputCmd = null;
		private DelegateCommand mEditOutputCmd = null;
		private DelegateCommand mAddOutputCmd = null;
		private DelegateCommand mRemoveOutputCmd = null;

		private bool mIsDisposed = false;

		/// <summary>
		/// Holds the real I/O entries; wrappers are always rebuilt from its InternalGroupInputs and
		/// InternalGroupOutputs.
		/// </summary>
		protected GroupConfig mGroupConfig;



		public virtual string EditButtonText
		{
			get
			{
				return "Edit";
			}
		}

		public virtual string AddButtonText
		{
			get
			{
				return "Add";
			}
		}

		public virtual string RemoveButtonText
		{
			get
			{
				return "Remove";
			}
		}

		public System.ComponentModel.ICollectionView Inputs
		{
			get
			{
				// The default view is fetched once and reused, but the refresh below runs on every
				// get, so each read reflects the config's current inputs.
				if (mInputs == null)
				{
					mInputs = System.Windows.Data.CollectionViewSource.GetDefaultView(InputViewModels);
				}

				RefreshInputViewModels();

				return mInputs;
			}
		}

		public System.ComponentModel.ICollectionView Outputs
		{
			get
			{
				if (mOutputs == null)
				{
					mOutputs = System.Windows.Data.CollectionViewSource.GetDefaultView(OutputViewModels);
				}

				RefreshOutputViewModels();

				return mOutputs;
			}
		}

		private void RefreshOutputViewModels()
		{
			// Clearing and refilling in place, rather than assigning a new collection, is what
			// lets the view cached in mOutputs show the new items; the old wrappers are discarded.
			mOutputViewModels.Clear();

			foreach (var io in mGroupConfig.InternalGroupOutputs)
			{
				OutputViewModels.Add(new GroupIOViewModel(this, io));
			}
		}

		private void RefreshInputViewModels()
		{
			mInputViewModels.Clear();

			foreach (var io in mGroupConfig.InternalGroupInputs)
			{
				InputViewModels.Add(new GroupIOViewModel(this, io));
			}
		}

		/// <summary>
		/// The refresh methods clear the backing fields directly, so these getters must have
		/// created the collections first, as the Inputs and Outputs getters do.
		/// </summary>
		protected virtual System.Collections.ObjectModel.ObservableCollection<GroupIOViewModel> InputViewModels
		{
			get
			{
				if (mInputViewModels == null)
				{
					mInputViewModels = new OnItemsPropertyChangedReactingObservableCollection<GroupIOViewModel>();
				}
				
				return mInputViewModels;
			}
		}

		protected virtual System.Collections.ObjectModel.ObservableCollection<GroupIOViewModel> OutputViewModels
		{
			get
			{
				if (mOutputViewModels == null)
				{
					mOutputViewModels = new OnItemsPropertyChangedReactingObservableCollection<GroupIOViewModel>();
				}
				
				return mOutputViewModels;
			}
		}

		public System.Windows.Input.ICommand EditInputCmd
		{
			get
			{
				return mEditInputCmd;
			}
		}

		public ICommand EditOutputCmd
		{
			get
			{
				return mEditOutputCmd;
			}
		}

		public ICommand AddInputCmd
		{
			get
			{
				return mAddInputCmd;
			}
		}

		public ICommand RemoveInputCmd
		{
			get
			{
				return mRemoveInputCmd;
			}
		}

		public ICommand AddOutputCmd
		{
			get
			{
				return mAddOutputCmd;
			}
		}

		public ICommand RemoveOutputCmd
		{
			get
			{
				return mRemoveOutputCmd;
			}
		}

		public GroupProcessImageTabViewModel(GroupConfigViewModel parentViewModel, GroupConfig groupConfig)
			: base(parentViewModel)
		{
			TabName = Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.GroupConfigEditor_GroupProcessImageTabName;
			TabType = GroupConfigViewModelTabType.ProcessImageTab;
			mGroupConfig = groupConfig;

			// Each lambda pair fixes the direction, so one set of handlers serves both lists, and
			// the can-execute side uses the same selection check as the handler.
			mEditInputCmd = new DelegateCommand(param => { Edit(param, IoDirection.In); }, param => { return CanEdit(param, IoDirection.In);});
			mAddInputCmd = new DelegateCommand(param => { Add(param, IoDirection.In); }, param => { return CanAdd(param, IoDirection.In); });
			mRemoveInputCmd = new DelegateCommand(param => { Remove(param, IoDirection.In); }, param => { return CanRemove(param, IoDirection.In); });
			mEditOutputCmd = new DelegateCommand(param => { Edit(param, IoDirection.Out); }, param => { return CanEdit(param, IoDirection.Out); });
			mAddOutputCmd = new DelegateCommand(param => { Add(param, IoDirection.Out); }, param => { return CanAdd(param, IoDirection.Out); });
			mRemoveOutputCmd = new DelegateCommand(param => { Remove(param, IoDirection.Out); }, param => { return CanRemove(param, IoDirection.Out); });
		}

		/// <summary>
		/// With zero or several selected items, item stays null and CanEdit has already returned
		/// false, so nothing happens.
		/// </summary>
		public void Edit(object param, IoDirection direction)
		{
			if (CanEdit(param, direction))
			{
				var list = param as IList;
				GroupIOViewModel item = null;
				if (list != null && list.Count == 1)
				{
					item = list[0] as GroupIOViewModel;
				}

				Edit(item, direction);
			}
		}

		/// <summary>
		/// Opens the mapping dialog seeded with the entry's name and type and offers the types the
		/// wrapper reports, each given as a name and bit-size pair. Only a true result writes the
		/// name, bit size and type back into AliasDeviceIO; cancel leaves the entry unchanged.
		/// </summary>
		public virtual void EditImpl(GroupIOViewModel item, IoDirection direction)
		{
			if (item != null)
			{
				DataType currentDt = new DataType(item.AliasDeviceIO.DataType, item.AliasDeviceIO.BitSize);
				List<DataType> possibleDatatypes = item.GetPossibleDataTypes().Select(t => new DataType(t.Item1, t.Item2)).ToList();

				var ioDetailDlg = new CustomSafetyAliasDeviceIoMappingDialog(item.AliasDeviceIO.Name, currentDt, possibleDatatypes);

				var result = ioDetailDlg.ShowDialog();

				if (result.HasValue && result.Value == true)
				{
					item.AliasDeviceIO.Name = ioDetailDlg.IoName;
					item.AliasDeviceIO.BitSize = ioDetailDlg.SelectedDataType.BitSize;
					item.AliasDeviceIO.DataType = ioDetailDlg.SelectedDataType.Name;

					// These are raised on the tab view model, not on the item, and the rebuild
					// below replaces the edited wrapper with one built from the updated entry.
					OnPropertyChanged("Name");
					OnPropertyChanged("DataType");
					OnPropertyChanged("BitSize");
					OnPropertyChanged("Position");
					if (direction == IoDirection.In)
					{
						RefreshInputViewModels();
					}
					else
					{
						RefreshOutputViewModels();
					}
					OnChanged();
				}
			}
		}



		/// <summary>
		/// Edit and CanEdit route through typed overloads into virtual Impl methods, so a derived
		/// tab can override only the Impl behaviour.
		/// </summary>
		public void Edit(GroupIOViewModel item, IoDirection direction)
		{
			EditImpl(item, direction);
		}

		public bool CanEdit(object param, IoDirection direction)
		{
			var list = param as IList;
			GroupIOViewModel item = null;
			if (list != null && list.Count == 1)
			{
				item = list[0] as GroupIOViewModel;
			}

			return CanEdit(item, direction);
		}

		internal bool CanEdit(GroupIOViewModel item, IoDirection direction)
		{
			return CanEditImpl(item, direction);
		}

		public virtual bool CanEditImpl(GroupIOViewModel item, IoDirection direction)
		{
			return item != null && item.CanEdit();
		}

		/// <summary>
		/// The parameter is not used, since adding needs no selection. The new entry starts as
		/// New_Item, type BOOL, bit size 8, and the temporary wrapper only supplies the dialog's
		/// current and possible types.
		/// </summary>
		protected void Add(object param, IoDirection direction)
		{
			if (CanAdd(param, direction))
			{
				IoExchangeData newExchangeData = new IoExchangeData();
				newExchangeData.Name = "New_Item";
				newExchangeData.DataType = "BOOL";
				newExchangeData.BitSize = 8;

				GroupIOViewModel viewmodel = new GroupIOViewModel(this, newExchangeData);
				DataType currentDt = new DataType(viewmodel.DataType, newExchangeData.BitSize);
				List<DataType> possibleDatatypes = viewmodel.GetPossibleDataTypes().Select(t => new DataType(t.Item1, t.Item2)).ToList();

				var ioDetailDlg = new CustomSafetyAliasDeviceIoMappingDialog(newExchangeData.Name, currentDt, possibleDatatypes);

				var result = ioDetailDlg.ShowDialog();

				// On cancel the new entry is dropped; only a confirmed dialog adds it to the
				// chosen direction's config list.
				if (result.HasValue && result.Value == true)
				{
					newExchangeData.Name = ioDetailDlg.IoName;
					newExchangeData.DataType = ioDetailDlg.SelectedDataType.Name;
					newExchangeData.BitSize = ioDetailDlg.SelectedDataType.BitSize;

					if (direction == IoDirection.In)
					{
						mGroupConfig.InternalGroupInputs.Add(newExchangeData);
						RefreshInputViewModels();
					}
					else
					{
						mGroupConfig.InternalGroupOutputs.Add(newExchangeData);
						RefreshOutputViewModels();
					
					}
					OnChanged();
				}
			}
		}

		/// <summary>
		/// Removes the wrapper's underlying AliasDeviceIO from the config list, and the rebuild
		/// then drops the wrapper from the view.
		/// </summary>
		protected void Remove(GroupIOViewModel param, IoDirection direction)
		{
			if (CanRemove(param, direction))
			{
				if (direction == IoDirection.In)
				{
					mGroupConfig.InternalGroupInputs.Remove(param.AliasDeviceIO);
					RefreshInputViewModels();
				}
				else
				{
					mGroupConfig.InternalGroupOutputs.Remove(param.AliasDeviceIO);
					RefreshOutputViewModels();
				}
				OnChanged();
			}
		}

		/// <summary>
		/// Because item is typed GroupIOViewModel, this call resolves to the typed overload above
		/// rather than back into this one.
		/// </summary>
		protected void Remove(object param, IoDirection direction)
		{
			var list = param as IList;
			GroupIOViewModel item = null;
			if (list != null && list.Count == 1)
			{
				item = list[0] as GroupIOViewModel;
			}

			Remove(item, direction);
		}

		protected bool CanAdd(object param, IoDirection direction)
		{
			return true;
		}

		protected bool CanRemove(object param, IoDirection direction)
		{
			var list = param as IList;
			GroupIOViewModel item = null;
			if (list != null && list.Count == 1)
			{
				item = list[0] as GroupIOViewModel;
			}

			return CanRemove(item, direction);
		}

		/// <summary>
		/// Removal needs only one selected wrapper; unlike editing, the item itself is not asked.
		/// </summary>
		internal bool CanRemove(GroupIOViewModel item, IoDirection direction)
		{
			if (item == null)
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// Only the reference is swapped; the lists pick up the new config on the next read of
		/// Inputs or Outputs, or after the next change.
		/// </summary>
		public override void OnGroupConfigChanged(GroupConfig groupConfig)
		{
			mGroupConfig = groupConfig;
		}

		/// <summary>
		/// Called recursively from all sub classes to release unmanaged resources. And to call Dispose on aggregated managed resources.
		/// </summary>
		/// <param name="disposing"><c>true</c> if called directly or indirectly from the IDispose.Dispose() function, <c>false</c> if from the finalizer.</param>
		protected override void Dispose(bool disposing)
		{
			// The finally block hands disposal to the base class even if a command's Dispose
			// throws, and mIsDisposed makes a repeated call skip the command cleanup.
			try
			{
				if (!mIsDisposed)
				{
					if (disposing)
					{
						// Free other state (managed objects).

						if (mEditInputCmd != null)
						{
							mEditInputCmd.Dispose();
							mEditInputCmd = null;
						}

						if (mAddInputCmd != null)
						{
							mAddInputCmd.Dispose();
							mAddInputCmd = null;
						}

						if (mRemoveInputCmd != null)
						{
							mRemoveInputCmd.Dispose();
							mRemoveInputCmd = null;
						}

						if (mEditOutputCmd != null)
						{
							mEditOutputCmd.Dispose();
							mEditOutputCmd = null;
						}

						if (mAddOutputCmd != null)
						{
							mAddOutputCmd.Dispose();
							mAddOutputCmd = null;
						}

						if (mRemoveOutputCmd != null)
						{
							mRemoveOutputCmd.Dispose();
							mRemoveOutputCmd = null;
						}
					}

					mIsDisposed = true;         //last thing
				}
			}
			finally
			{
				base.Dispose(disposing);
			}

		}

		private void OnAliasDeviceDirectoryChanged(object sender, AliasDeviceDirectoryChangedEventArgs e)
		{
			OnPropertyChanged("AliasDeviceDirectory");
		}

		/// <summary>
		/// Only events from AliasDeviceDirectoryChangedWeakEventManager are handled and turned into
		/// an AliasDeviceDirectory property change; for any other manager this returns false, so
		/// the event counts as unhandled.
		/// </summary>
		public bool ReceiveWeakEvent(Type managerType, object sender, EventArgs e)
		{
			if (managerType == typeof(AliasDeviceDirectoryChangedWeakEventManager))
			{
				OnAliasDeviceDirectoryChanged(sender, e as AliasDeviceDirectoryChangedEventArgs);
				return true;
			}
			return false;
		}
	}
}
