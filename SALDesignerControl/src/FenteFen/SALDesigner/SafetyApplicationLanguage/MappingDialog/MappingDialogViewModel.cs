using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.MappingDialog
{
    /// <summary>
    /// The object the mapping dialog maps (the current object of the settings), as the filters
    /// see it: its name for the title, its bit size and sign for the variable type filter.
    /// </summary>
    public class MappingFilterVariable
    {
        public MappingFilterVariable(object currentObject)
        {
            CurrentObject = currentObject;
        }

        public object CurrentObject { get; private set; }

        /// <summary>
        /// The name of the current object: a port's name, a variable's name, an I/O's name.
        /// </summary>
        public string CurrentObjectName
        {
            get
            {
                if (CurrentObject is FunctionBlockPort)
                {
                    var port = (FunctionBlockPort)CurrentObject;
                    return port.FbBase != null ? port.FbBase.InstanceName + "." + port.PortName : port.PortName;
                }
                if (CurrentObject is IVariableUsages)
                {
                    return ((IVariableUsages)CurrentObject).Variable?.Name;
                }
                if (CurrentObject is IAliasDeviceIO)
                {
                    return ((IAliasDeviceIO)CurrentObject).Name;
                }
                if (CurrentObject is AliasDevice)
                {
                    return ((AliasDevice)CurrentObject).Name;
                }
                return null;
            }
        }
    }

    /// <summary>
    /// View model of the mapping dialog: the tree of the project's groups, applications, ports,
    /// variables and alias devices, the filters the items apply to themselves (group, direction,
    /// usage, variable type, search text), the items already in use, and the selection.
    /// </summary>
    public class MappingDialogViewModel : INotifyPropertyChanged
    {
        private string mSearchText = string.Empty;
        private bool mSearchAllLevels;
        private DirectionSettings mDirectionFilter;
        private UsageSettings mUsageFilter;

        public MappingDialogViewModel(MappingDialogSettings settings)
        {
            Settings = settings;
            FilterVariable = new MappingFilterVariable(settings.CurrentObject);
            mDirectionFilter = settings.AllowedDirection;
            mUsageFilter = settings.AllowedUsages;
            Items = new ObservableCollection<BaseItemViewModel>();

            SafetyProjectNode project = settings.CurrentSafetyProject;
            if (project != null)
            {
                // The project item holds the global variable lists and the groups (with their
                // applications and alias device folders).
                Items.Add(new ProjectItemViewModel(project, this));
            }

            InitializeInUse();
            InitializeSelection();
            Refresh();
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public MappingDialogSettings Settings { get; private set; }

        public MappingFilterVariable FilterVariable { get; private set; }

        /// <summary>
        /// The root items of the tree.
        /// </summary>
        public ObservableCollection<BaseItemViewModel> Items { get; private set; }

        public DirectionSettings DirectionFilter
        {
            get { return mDirectionFilter; }
            set { mDirectionFilter = value; OnPropertyChanged("DirectionFilter"); Refresh(); }
        }

        public UsageSettings UsageFilter
        {
            get { return mUsageFilter; }
            set { mUsageFilter = value; OnPropertyChanged("UsageFilter"); Refresh(); }
        }

        /// <summary>
        /// Items whose name (or, searching all levels, whose parents' names) hold this text stay
        /// visible; an empty text hides nothing.
        /// </summary>
        public string SearchText
        {
            get { return mSearchText; }
            set { mSearchText = value ?? string.Empty; OnPropertyChanged("SearchText"); Refresh(); }
        }

        public bool SearchAllLevels
        {
            get { return mSearchAllLevels; }
            set { mSearchAllLevels = value; OnPropertyChanged("SearchAllLevels"); Refresh(); }
        }

        public bool IsLocalFunctionBlockPortSelected { get { return (Settings.AllowedFunctionBlockPorts & GroupSettings.Local) != 0; } }
        public bool IsOtherFunctionBlockPortSelected { get { return (Settings.AllowedFunctionBlockPorts & GroupSettings.Other) != 0; } }
        public bool IsLocalVariableSelected { get { return (Settings.AllowedVariables & GroupSettings.Local) != 0; } }
        public bool IsOtherVariableSelected { get { return (Settings.AllowedVariables & GroupSettings.Other) != 0; } }
        public bool IsLocalSafetyIOSelected { get { return (Settings.AllowedSafetyIOs & GroupSettings.Local) != 0; } }
        public bool IsOtherSafetyIOSelected { get { return (Settings.AllowedSafetyIOs & GroupSettings.Other) != 0; } }
        public bool IsLocalStandardIOSelected { get { return (Settings.AllowedStandardIOs & GroupSettings.Local) != 0; } }
        public bool IsOtherStandardIOSelected { get { return (Settings.AllowedStandardIOs & GroupSettings.Other) != 0; } }
        public bool IsLocalGroupPortSelected { get { return (Settings.AllowedGroupPorts & GroupSettings.Local) != 0; } }
        public bool IsOtherGroupPortSelected { get { return (Settings.AllowedGroupPorts & GroupSettings.Other) != 0; } }
        public bool IsLocalInternalSafetyIOSelected { get { return (Settings.AllowedInternalSafetyIOs & GroupSettings.Local) != 0; } }
        public bool IsOtherInternalSafetyIOSelected { get { return (Settings.AllowedInternalSafetyIOs & GroupSettings.Other) != 0; } }
        public bool IsLocalInternalStandardIOSelected { get { return (Settings.AllowedInternalStandardIOs & GroupSettings.Local) != 0; } }
        public bool IsOtherInternalStandardIOSelected { get { return (Settings.AllowedInternalStandardIOs & GroupSettings.Other) != 0; } }

        /// <summary>
        /// The number of selected items, shown under the tree.
        /// </summary>
        public int SelectedItemsCount
        {
            get { return GetSelection().Count; }
        }

        /// <summary>
        /// Bit size and sign of a mappable object; null where the object carries no data type
        /// (a variable takes the type of what it is mapped to).
        /// </summary>
        private static Tuple<int, bool> GetVariableType(object obj)
        {
            if (obj is FunctionBlockPort)
            {
                switch ((TwinSAFEFBPortDataType)((FunctionBlockPort)obj).PortDataType)
                {
                    case TwinSAFEFBPortDataType.BOOL: return Tuple.Create(1, false);
                    case TwinSAFEFBPortDataType.INT: return Tuple.Create(16, true);
                    case TwinSAFEFBPortDataType.UINT: return Tuple.Create(16, false);
                    case TwinSAFEFBPortDataType.DINT: return Tuple.Create(32, true);
                    case TwinSAFEFBPortDataType.UDINT: return Tuple.Create(32, false);
                    default: return null;
                }
            }
            if (obj is IAliasDeviceIO)
            {
                var io = (IAliasDeviceIO)obj;
                return Tuple.Create(io.BitSize, io.IsSigned);
            }
            if (obj is Tuple<SafetyApplication, TwinSAFEGroupAliasPortType> || obj is TwinSAFEGroupAliasPort)
            {
                return Tuple.Create(1, false);
            }
            return null;
        }

        /// <summary>
        /// Whether an object matches the current object by the allowed variable types: the same
        /// type (bit size and sign) and/or the same size. Objects without a data type match.
        /// </summary>
        public bool CanMatchingVariableType(object obj)
        {
            var required = Settings.AllowedVariableTypes;
            if (required == VariableTypeSettings.None)
            {
                return true;
            }
            var current = GetVariableType(FilterVariable.CurrentObject);
            var candidate = GetVariableType(obj);
            if (current == null || candidate == null)
            {
                return true;
            }
            bool matches = true;
            if ((required & VariableTypeSettings.Type) != 0)
            {
                matches &= current.Item1 == candidate.Item1 && current.Item2 == candidate.Item2;
            }
            if ((required & VariableTypeSettings.Size) != 0)
            {
                matches &= current.Item1 == candidate.Item1;
            }
            return matches;
        }

        /// <summary>
        /// Only the mappable leaves (ports, I/Os, variables, group ports: the items without
        /// children) can be selected, and only while they are visible and enabled.
        /// </summary>
        public bool IsItemSelectable(BaseItemViewModel item)
        {
            return item is IMappingItemViewModel
                && item.Children.Count == 0
                && !(item is NetworkItemViewModel || item is FunctionBlockItemViewModel || item is SafetyApplicationItemViewModel
                     || item is GroupItemViewModel || item is AliasFolderItemViewModel || item is AliasDeviceItemViewModel || item is GlobalVariableListViewModel)
                && item.IsVisible && item.IsEnabled;
        }

        /// <summary>
        /// Changes the selection by a click on an item: null clears it, Ctrl adds or removes the
        /// item (unless only one selection is allowed), a plain click makes the item the only
        /// selection or, when it already is, clears it. Returns whether the selection changed.
        /// </summary>
        public bool ChangeSelection(object selectedItem, bool isCtrlPressed)
        {
            var item = selectedItem as BaseItemViewModel;
            if (item != null && !IsItemSelectable(item))
            {
                return false;
            }

            var selected = AllItems().Where(i => i.IsSelected).ToList();
            if (item == null)
            {
                selected.ForEach(i => i.IsSelected = false);
            }
            else if (isCtrlPressed && !Settings.AllowedOnlyOneSelection)
            {
                item.IsSelected = !item.IsSelected;
            }
            else
            {
                bool wasOnlySelection = item.IsSelected && selected.Count == 1;
                selected.ForEach(i => i.IsSelected = false);
                item.IsSelected = !wasOnlySelection;
            }

            Refresh();
            return true;
        }

        /// <summary>
        /// The objects of the selected items.
        /// </summary>
        public List<object> GetSelection()
        {
            return AllItems().Where(i => i.IsSelected && i is IMappingItemViewModel)
                .Select(i => i.Object).Distinct().ToList();
        }

        public void RefreshItemsCount()
        {
            OnPropertyChanged("SelectedItemsCount");
        }

        /// <summary>
        /// Marks the items the applications' variables are already mapped to as used by them.
        /// </summary>
        private void InitializeInUse()
        {
            var applications = AllItems().OfType<SafetyApplicationItemViewModel>().Select(i => i.Object).Where(i => i != null).Distinct();
            foreach (var appl in applications)
            {
                foreach (var variable in appl.Variables)
                {
                    foreach (var usages in variable.Usages)
                    {
                        foreach (var usage in usages.Usages.OfType<VariableUsage>())
                        {
                            object usingObject = usage.UsingObject;
                            if (usingObject == null)
                            {
                                continue;
                            }
                            foreach (var root in Items.OfType<IMappingItemViewModel>())
                            {
                                root.InitializeInUse(usingObject, usages);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Selects the items of the current selection of the settings (one object or a list).
        /// </summary>
        private void InitializeSelection()
        {
            object current = Settings.CurrentSelection;
            IEnumerable objects = current as IEnumerable;
            if (current == null)
            {
                return;
            }
            if (objects == null || current is string)
            {
                objects = new[] { current };
            }
            foreach (object obj in objects)
            {
                foreach (var root in Items.OfType<IMappingItemViewModel>())
                {
                    if (root.InitializeSelection(obj))
                    {
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Every item of the tree, depth first.
        /// </summary>
        private IEnumerable<BaseItemViewModel> AllItems()
        {
            var stack = new Stack<BaseItemViewModel>(Items.Reverse());
            while (stack.Count > 0)
            {
                var item = stack.Pop();
                yield return item;
                for (int i = item.Children.Count - 1; i >= 0; i--)
                {
                    stack.Push(item.Children[i]);
                }
            }
        }

        /// <summary>
        /// Lets every item apply the filters to itself again.
        /// </summary>
        private void Refresh()
        {
            foreach (var root in Items)
            {
                root.Refresh(null);
            }
        }

        private void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
