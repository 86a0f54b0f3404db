#region Documentation and header
/*  @file: TerminalItemViewModel.cs
 *  @brief: TerminalItemViewModel class decleration
 *  
 *  The TerminalItemViewModel is the ViewModel class for its model  
 *  object ITcSmTreeItem and is part of the implementation of the 
 *  SelectFromIoTreeDialog. Details in the definition of the SelectFromIoTreeDialog.    
 *
 *  For  implementation details see PM0072133 
 *
 *
 *
 *  At the time this code was written:
 *
 *  tcXaeVsxBase..................: 4.1012.1161.0
 *  Visual Studio.................: 12.0 Update 1
 *  TwinCAT Base XAE..............: 4.1012.1161.0
 *  Operating System..............: Windows 7 64bit
 *
 ****   P3.1  ************************************************************
 */
#endregion

// **  Namespace  *****************************************************
namespace FenteFen.SALDesigner.SafetyApplicationLanguage.ImportAliasFromIoTree
{
    #region Documentation
    /*! 
    \brief TerminalItemViewModel is derived from the ItemViewModel. overrides MatchesFilter and LoadChildrens
    */
    #endregion
    public class TerminalItemViewModel : ItemViewModel
    { 
     
        // **  Public Properties  ********************************************

        private Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling.AliasDeviceType mAliasDeviceType;

        #region Documentation
        /*! 
        \brief The AliasDeviceType, representing an ITcTreeItem (see class defintion of ClassDescription::AliasDeviceType). 
        The AliasDeviceType is initialized on first calling, not before, so that the creation of a TerminalItemView model is 
        not dependend on something that can fail in the run, namely accessing the ITcSmTreeItem. 
        */
        #endregion
        public Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling.AliasDeviceType AliasDeviceType
        {
            get
            {
                // The value is created on first read, not in the constructor, so building the view
                // model never touches the tree item. A null result is not cached, so each later
                // read retries the lookup.
                if (this.mAliasDeviceType == null)
                {
                    this.mAliasDeviceType = Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling.AliasDeviceType.
                        FromITcSmTreeItem(this.ITcSmTreeItem);
                }
                return this.mAliasDeviceType;
            }
        }

        // **  Consructors  ********************************************

        #region Documentation
        /*! 
        \brief Constructor of the TerminalItemViewModel.
        \see ItemViewModel
        */        
        #endregion
        public TerminalItemViewModel(TCatSysManagerLib.ITcSmTreeItem tcSmTreeItem, ItemViewModel parent, SelectFromlOTreeFilter filter) :
            base(tcSmTreeItem, parent, filter)
        {
            
            // Start unmarked. Only items whose device type passes the filter get a visible,
            // markable check box.
            this.IsCheckBoxMarked = false;
            this.IsCheckBoxMarkable = this.MatchesFilter();
            this.IsCheckBoxVisible = this.IsCheckBoxMarkable;

            // ObjectId initialized in the constructor of ItemViewModel.
            if ((this.ObjectId != 0)
                && (this.Filter != null)
                && (this.Filter.ObjectIDs != null)
                && (this.Filter.ObjectIDs.Contains(this.ObjectId)))
            {
                // An item whose ObjectId is already listed in the filter shows as marked and is
                // locked, so it cannot be unmarked or chosen twice. An ObjectId of 0 never counts
                // as listed.
                this.IsCheckBoxMarked = true;
                this.IsCheckBoxMarkable = false;
            }            
        }

        #region Documentation
        /*! 
        \brief Overrides the LoadChildren() and does nothing, as TerminalItemViewModels don't have Children.
        */
        #endregion
        protected override void LoadChildren()
        {
          // Terminals are leaves in the tree, so there is nothing to load.
          return;
        }

        #region Documentation
        /*!
        \brief Checks if this ItemViewModel object complies to the Filter property inherited from the 
        ItemViewModel class.
             
        If no filter is defined MatchesFilter() always returns false, which is the most strict condition 
        to be complied with. If a filter is defined, the AliasDeviceType of this ItemViewModel object is checked 
        to be in the list of defined AllowedTypes of the filter. This is the only condition to be met 
        for MatchesFilter() to return true.

        \return true if Filter is not null and TerminalItemViewModel meets filter specification.
        \return false if Filter is null or the SelectFromIoTreeDialog must not be shown.
        */
        #endregion
        protected override bool MatchesFilter()
        {            
            // Any missing link (no filter, no allowed types, or no device type) gives false.
            // MatchesFilter reads AliasDeviceType, so this is the point where the lazy lookup
            // first runs.
            return (this.Filter != null) 
                && (this.Filter.AllowedTypes != null) 
                && (this.AliasDeviceType != null) 
                && (this.Filter.AllowedTypes.Contains(this.AliasDeviceType));
        }
    }                              
}
