/*
 * Supplies the load-sensing function block's in-port settings, its Outside checkbox and the
 * editing of its value table. SetIcon and AddIcon move the Outside value between a meta parameter
 * port's Checkbox and the block. GetTableValue seeds an empty table with 25 zeroed rows in its own
 * committed transaction, then opens a modal TabularValueDialog. When the block is not online, the
 * dialog runs inside a transaction that is kept only if the dialog returns true.
 */
namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
    using System;
    using Microsoft.VisualStudio.Modeling;
    using Microsoft.VisualStudio.Modeling.Diagrams;
    using System.Windows;
    using Microsoft.Internal.VisualStudio.PlatformUI;

    [CLSCompliant(true)]
    public class FBLoadSensing : FBLoadSensingBase
    {
        protected override IInPortSettings CreateIInPortSettingsInstance(InPort inPort)
        {
            // Every in-port gets implicit single-channel settings.
            return new ImplicitSingleChannelInPortSettings(inPort);
        }

        public override void SetIcon(MetaParameterPort mParamp, FunctionBlock fb)
        {

            FBLoadSensing oFB = fb as FBLoadSensing;

            if (oFB != null)
            {
                if (mParamp.SchematicPortId == FBLoadSensingBase.OutsideDomainPropertyId)
                {
                    // A nonzero Checkbox sets Outside true. The value goes to this instance, and
                    // only when fb is an FBLoadSensing and the port id is Outside's.
                    this.Outside = Convert.ToBoolean(mParamp.Checkbox);
                }
            }
        }

        public override MetaParameterPort AddIcon(MetaParameterPort mParamp, FunctionBlock fb)
        {
            FBLoadSensing oFB = fb as FBLoadSensing;

            if (oFB != null)
            {
                bool newBoolValue = false;

                if (mParamp.SchematicPortId == FBLoadSensingBase.OutsideDomainPropertyId)
                {
                    newBoolValue = oFB.Outside;
                    // The Checkbox is written only for the Outside port; any other port is
                    // returned exactly as received, not reset to 0.
                    mParamp.Checkbox = Convert.ToInt16(newBoolValue);
                }
            }
            
            return mParamp;
        }

        /// <summary>
        /// Gets and sets the value of the LoadSensingTableRows
        /// </summary>
        /// 
        /// <param name="fb">An instance of the load sensing fb</param>
        public override void GetTableValue(FBLoadSensing fb)
        {
            // Seeding happens only for an empty table; a table that already has rows, of any
            // count, is left as it is.
            if (fb.LoadSensingTableRows.Count == 0)
            {
                using (Transaction t = fb.Store.TransactionManager.BeginTransaction("Create Table Row"))
                {
                    for (int i = 0; i < 25; i++)
                    {
                        LoadSensingTableRow tmpValue = new LoadSensingTableRow(fb.Store);
                        // Index runs 1 to 25 while i runs 0 to 24.
                        tmpValue.Index = i + 1;

                        tmpValue.X = 0;
                        tmpValue.Y1 = 0;
                        tmpValue.Y2 = 0;

                        tmpValue.WY1 = 0;
                        tmpValue.WY2 = 0;

                        fb.LoadSensingTableRows.Add(tmpValue);
                    }

                    // This commits before the dialog opens, so the seeded rows stay even if the
                    // later edit transaction is rolled back.
                    t.Commit();
                }
            }

            // IsOnline is read from this instance, while the table being edited belongs to fb.
            if (!this.IsOnline)
            {
                using (Transaction t = fb.Store.TransactionManager.BeginTransaction("Load Table Row"))
                {
                    TabularValueDialog dlg = new TabularValueDialog(fb);

                    WindowHelper.ShowModal(dlg);
                    // DialogResult is a nullable bool, and only true commits. Null or false rolls
                    // back every change made through the dialog.
                    if (dlg.DialogResult != null && dlg.DialogResult.Value == true)
                    {
                        t.Commit();
                    }
                    else
                    {
                        t.Rollback();
                    }
                }
            }
            else
            {
                // When online, the dialog is shown without a transaction from this method, and its
                // result is not checked.
                TabularValueDialog dlg = new TabularValueDialog(fb);
                WindowHelper.ShowModal(dlg);
            }
        }

        #region Constructor, domain-specific
        /// <summary>
        /// FBLoadSensing domain-specific constructor.
        /// </summary>
        /// <param name="store">Store where the element is to be created.</param>
        /// <param name="propertyAssignments">Initializes the properties of the element.</param>
        public FBLoadSensing(Microsoft.VisualStudio.Modeling.Store store, params PropertyAssignment[] propertyAssignments)
            : this((store == null ? null : store.DefaultPartitionForClass(DomainClassId)), propertyAssignments)
        {
        }
        /// <summary>
        /// FBLoadSensing domain-specific constructor.
        /// </summary>
        /// <param name="partition">Partition where the element is to be created.</param>
        /// <param name="propertyAssignments">Initializes the properties of the element.</param>
        public FBLoadSensing(Microsoft.VisualStudio.Modeling.Partition partition, params PropertyAssignment[] propertyAssignments)
            : base(partition, propertyAssignments)
        {
        }
        #endregion
    }
}
