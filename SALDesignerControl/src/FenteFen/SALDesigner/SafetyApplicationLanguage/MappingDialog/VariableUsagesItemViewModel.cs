/*
 * Represents one usage of a variable as a selectable leaf in the mapping dialog. Construction
 * takes the local-group flag from the nearest ancestor that is either a
 * SafetyApplicationItemViewModel or a GroupItemViewModel, expands local items and applies the
 * filters. The icon shows only whether the usage is already in use. Visibility combines direction,
 * local or other toggles, usage, variable identity and search, and the item is always enabled.
 */
using System;
using System.Windows;
using System.Windows.Media;

using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.Wpf.Images;
using TC3Resources = Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties;

using TF_Main = TwinCAT.Ads;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.MappingDialog
{
    public class VariableUsagesItemViewModel : MappingItemViewModel<Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables.IVariableUsages>
    {
        #region Members

        private static ImageSource IMAGE_SOURCE_VARIABLE_UNUSED;
        private static ImageSource IMAGE_SOURCE_VARIABLE_USED;
        #endregion

        #region Constructor

        /// <summary>
        /// Both icons are built and frozen once and shared by every instance.
        /// </summary>
        static VariableUsagesItemViewModel()
        {
            IMAGE_SOURCE_VARIABLE_UNUSED = ImageConverter.GetImageSourceFromDrawingBitmap(TC3Resources.Images.Mapping_UnUsed_Variable);
            IMAGE_SOURCE_VARIABLE_USED = ImageConverter.GetImageSourceFromDrawingBitmap(TC3Resources.Images.Mapping_Used_Variable);

            IMAGE_SOURCE_VARIABLE_UNUSED.Freeze();
            IMAGE_SOURCE_VARIABLE_USED.Freeze();
        }

        public VariableUsagesItemViewModel(BaseItemViewModel parent, Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables.IVariableUsages obj, MappingDialogViewModel rootViewModel)
            : base(parent, obj, rootViewModel)
        {
            this.IsLocalGroup = false;

            // Each ancestor is checked as a SafetyApplicationItemViewModel before a
            // GroupItemViewModel. The first ancestor that is either one decides the flag.
            for (BaseItemViewModel foo = this.Parent; foo != null && !this.IsLocalGroup; foo = foo.Parent)
            {
                SafetyApplicationItemViewModel viewModelSafe = foo as SafetyApplicationItemViewModel;
                if (viewModelSafe != null)
                {
                    this.IsLocalGroup = viewModelSafe.IsLocalGroup;
                    break;
                }

                GroupItemViewModel viewModel = foo as GroupItemViewModel;
                if (viewModel != null)
                {
                    this.IsLocalGroup = viewModel.IsLocalGroup;
                    break;
                }
            }

            if (this.IsLocalGroup)
            {
                this.Expand();
            }

            this.OnFilterChanged();
        }
        #endregion

        #region Properties

        public override string Name
        {
            get
            {
                // A missing variable or name yields an empty string rather than null.
                if (this.Object.Variable == null || this.Object.Variable.Name == null)
                {
                    return string.Empty;
                }
                return this.Object.Variable.Name;
            }
        }

        protected bool IsLocalGroup { get; set; }

        /// <summary>
        /// True only when the dialog's current object is a usages object whose variable has the
        /// same Id as this one. It is false if either variable is null.
        /// </summary>
        protected bool RepresentsSameCurrentVariable
        {
            get
            {
                Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables.IVariable currentVariable = null;
                if (this.RootViewModel.Settings.CurrentObject is Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables.IVariableUsages)
                {
                    currentVariable = ((Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables.IVariableUsages)RootViewModel.Settings.CurrentObject).Variable;
                }
                Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables.IVariable variable = this.Object.Variable;

                return currentVariable != null && variable != null && currentVariable.Id == variable.Id;
            }
        }
        #endregion

        #region BaseMappingElementViewModel

        /// <summary>
        /// The two branches cover both usage states, so the image is null only when there is no
        /// object.
        /// </summary>
        protected override void UpdateImageSource()
        {
            if (this.Object != null)
            {
                if (!this.IsAlreadyInUse)
                {
                    this.ImageSource = IMAGE_SOURCE_VARIABLE_UNUSED;
                }
                else if (this.IsAlreadyInUse)
                {
                    this.ImageSource = IMAGE_SOURCE_VARIABLE_USED;
                }
                else
                    this.ImageSource = null;
            }
            else
                this.ImageSource = null;
        }

        public override void Refresh(BaseItemViewModel calledFrom)
        {
            base.Refresh(calledFrom);
            OnFilterChanged();
        }
        #endregion

        #region Filter Properties

        /// <summary>
        /// Unlike the port and IO leaves, there is no data-type check, and an item is hidden when
        /// it represents the variable being edited. Selection still forces visibility.
        /// </summary>
        protected void OnFilterChanged()
        {
            bool isVisible = this.IsSelected;
            isVisible |= this.RootViewModel.DirectionFilter == this.GetDirection()
                && ((this.RootViewModel.IsLocalVariableSelected && IsLocalGroup) ||
                    (this.RootViewModel.IsOtherVariableSelected && !IsLocalGroup))
                && (!this.IsAlreadyInUse || this.RootViewModel.UsageFilter == UsageSettings.UsedAndUnused || this.IsSelected)
                && (!this.RepresentsSameCurrentVariable && this.IsMatchingVariableTypesSettings())
                && this.IsSearchVisible;

            this.IsVisible = isVisible;

            // Variable usages are never disabled, whether or not they are already in use.
            this.IsEnabled = true;
        }

        /// <summary>
        /// A usage (IsUsage true) counts as an input and anything else as an output, for matching
        /// against the root DirectionFilter.
        /// </summary>
        private DirectionSettings GetDirection()
        {
            if (this.Object.IsUsage)
            {
                return DirectionSettings.In;
            }
            else
            {
                return DirectionSettings.Out;
            }
        }

        /// <summary>
        /// The variable-type decision is left to the root view model.
        /// </summary>
        protected bool IsMatchingVariableTypesSettings()
        {
            return this.RootViewModel.CanMatchingVariableType(this.Object);
        }
        #endregion
    }
}
