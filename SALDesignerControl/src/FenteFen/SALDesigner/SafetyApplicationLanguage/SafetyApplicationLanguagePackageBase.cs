using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Microsoft.VisualStudio.Modeling.Design;
using Microsoft.VisualStudio.Modeling.Shell;
using Microsoft.VisualStudio.Shell;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
    /// <summary>
    /// Base of the designer's package (the generated half of the package, missing from the tree):
    /// registers the editor factory of .sal documents, makes the designer's command sets and hands
    /// the toolbox the items its toolbox helper makes.
    /// </summary>
    [PackageRegistration(RegisterUsing = RegistrationMethod.Assembly, UseManagedResourcesOnly = true)]
    [ProvideEditorFactory(typeof(SafetyApplicationLanguageEditorFactory), 103)]
    [ProvideEditorExtension(typeof(SafetyApplicationLanguageEditorFactory), ".sal", 50)]
    [ComVisible(true)]
    internal abstract class SafetyApplicationLanguagePackageBase : ModelingPackage
    {
        protected override void Initialize()
        {
            base.Initialize();

            // The editor factory makes the doc data and views of .sal documents.
            this.RegisterEditorFactory(new SafetyApplicationLanguageEditorFactory(this));
            // The editor factories of the project's other documents (group configuration, multi-setting,
            // data types, lookup tables, hash values, global variable lists).
            this.RegisterEditorFactory(new Privalix.SALDesigner.TC3CustomCode.SafetyProject.ApplicationLanguageHandling.GroupConfig.GroupConfigEditorFactory());
            this.RegisterEditorFactory(new Privalix.SALDesigner.TC3CustomCode.SafetyProject.MultiSettingHandling.MultiSettingEditorFactory());
            this.RegisterEditorFactory(new Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling.DataTypeHandling.ProjectDTSConfigEditorFactory());
            this.RegisterEditorFactory(new Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling.LUTSHandling.ProjectLUTSConfigEditorFactory());
            this.RegisterEditorFactory(new Privalix.SALDesigner.TC3CustomCode.SafetyProject.HashValueCalculation.HashValueEditorFactory((SafetyApplicationLanguagePackage)this));
            this.RegisterEditorFactory(new Privalix.SALDesigner.TC3CustomCode.SafetyProject.GlobalVariablesHandling.GlobalVariableListEditorFactory((SafetyApplicationLanguagePackage)this));

            // The command sets add their commands to this package's menu command service.
            SafetyApplicationLanguageCommandSet commandSet = new SafetyApplicationLanguageCommandSet(this);
            commandSet.Initialize();
            SafetyApplicationLanguageClipboardCommandSet clipboardCommandSet = new SafetyApplicationLanguageClipboardCommandSet(this);
            clipboardCommandSet.Initialize();
        }

        private SafetyApplicationLanguageToolboxHelper mToolboxHelper;

        private SafetyApplicationLanguageToolboxHelper ToolboxHelper
        {
            get { return mToolboxHelper ??= new SafetyApplicationLanguageToolboxHelper(this); }
        }

        /// <summary>The toolbox items of the block types, comments, links and networks.</summary>
        protected override IList<ModelingToolboxItem> CreateToolboxItems()
        {
            return ToolboxHelper.CreateToolboxItems();
        }

        /// <summary>The data of a toolbox item in the format the toolbox asks for.</summary>
        protected override object GetToolboxItemData(string itemId, DataFormats.Format format)
        {
            return ToolboxHelper.GetToolboxItemData(itemId, format);
        }
    }
}
