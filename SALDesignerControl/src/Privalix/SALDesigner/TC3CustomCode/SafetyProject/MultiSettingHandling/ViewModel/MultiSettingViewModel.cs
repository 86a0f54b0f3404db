/*
 * Keeps a DataTable and the multi setting of the document data in step in both directions.
 * BuildDataTable reads the data sets into rows, with each column's Caption holding a key such as
 * "5_Watchdog" that WriteRow later parses to find where a cell belongs. OnChanged walks the rows
 * back into MsProjectData objects, creating and removing data sets as rows were added or deleted.
 * CompleteDataTableRefresh rebuilds the whole table; it runs on construction, on every load or
 * reload of the document, and after columns are added or deleted. Dispose detaches from the
 * document data, after which every property that goes through it yields null.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling;
using Resources = Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.MultiSettingHandling.ViewModel
{
    /// <summary>
    /// View model of the multi-setting editor. Each data set of the multi setting is a row of
    /// DataTable: its id, the target system with its safe address, per safety alias device the
    /// link, safe address, watchdog and safe parameters, per standard alias device the I/O it is
    /// linked to, the function block parameters taken in as optional columns, and the comment.
    /// A column's caption is its key, its name is what the grid shows; the default value of a
    /// column is the cell of the first data set, which new rows start with. Edits of the table
    /// are written back into the multi setting by OnChanged.
    /// </summary>
    public class MultiSettingViewModel : INotifyPropertyChanged, IDisposable
    {
        /// <summary>
        /// Caption keys: for a safety alias device with SdsId 5 the columns are "5_Link",
        /// "5_SafeAddress", "5_Watchdog" and "Param_5_&lt;name&gt;", a standard alias device 7 gets
        /// "7_Linkedto", and function block parameters use "Fb_" followed by three GUIDs.
        /// </summary>
        private const string KEY_TARGETSYSTEM_SAFEADDRESS = "TargetSystem_SafeAddress";
        private const string SUFFIX_LINK = "_Link";
        private const string SUFFIX_SAFEADDRESS = "_SafeAddress";
        private const string SUFFIX_WATCHDOG = "_Watchdog";
        private const string SUFFIX_LINKEDTO = "_Linkedto";
        private const string PREFIX_PARAMETER = "Param_";
        private const string PREFIX_FBPARAMETER = "Fb_";

        /// <summary>
        /// Set to null by Dispose; MultiSetting, CanChange and OnChanged all check for that.
        /// </summary>
        private MultiSettingDocData mDocData;
        /// <summary>
        /// Replaced as a whole on every rebuild, never patched, apart from columns that AddColumns
        /// and DeleteColumns change just before a rebuild.
        /// </summary>
        private DataTable mDataTable;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Both document events go to the same handler, so a load and a reload each rebuild the
        /// table.
        /// </summary>
        public MultiSettingViewModel(MultiSettingDocData docData, MultiSettingDocView docView)
        {
            mDocData = docData;
            MultiSettingDocView = docView;
            ColumnItemsToFilter = new ObservableCollection<ColumnItemFilter>();
            mDocData.DocumentLoaded += DocData_DocumentChanged;
            mDocData.DocumentReloaded += DocData_DocumentChanged;
            // ColumnItemsToFilter has to exist before this call, since the refresh reads the old
            // ticks from it.
            CompleteDataTableRefresh();
        }

        #region Properties

        public MultiSetting MultiSetting
        {
            // Null after Dispose or before the document has a multi setting.
            get { return mDocData != null ? mDocData.MultiSetting : null; }
        }

        public MultiSettingDocView MultiSettingDocView { get; private set; }

        public SafetyProjectNode SafetyProjectNode
        {
            get
            {
                MultiSetting ms = MultiSetting;
                SafetyFileNode node = ms != null ? ms.SafetyFileNode : null;
                // The project is reached through the file node's ProjectMgr; null if that is not a
                // SafetyProjectNode.
                return node != null ? node.ProjectMgr as SafetyProjectNode : null;
            }
        }

        public TargetSystemHandler TargetSystemHandler
        {
            get
            {
                SafetyProjectNode spn = SafetyProjectNode;
                return spn != null ? spn.TargetSystemHandler : null;
            }
        }

        public DataTable DataTable
        {
            get { return mDataTable; }
            private set
            {
                mDataTable = value;
                // Raised on every assignment, even of the same table, so the grid always binds
                // again after a rebuild.
                OnPropertyChanged("DataTable");
            }
        }

        public bool IsOnlineViewActivated
        {
            get { return TargetSystemHandler != null && TargetSystemHandler.IsOnlineViewActivated; }
        }

        public bool IsOnlineViewDeactivated
        {
            get { return !IsOnlineViewActivated; }
        }

        /// <summary>
        /// The data set CRCs can be shown for a target system that keeps several data sets.
        /// </summary>
        public bool SupportDisplayCrcs
        {
            get { return TargetSystemHandler != null && TargetSystemHandler.StoredTargetSystemConfig is TargetSystemConfigHSafetyPLC; }
        }

        /// <summary>
        /// The columns of the table for the column filter.
        /// </summary>
        public ObservableCollection<ColumnItemFilter> ColumnItemsToFilter { get; private set; }

        /// <summary>
        /// A data set to select as soon as the grid has loaded its rows.
        /// </summary>
        internal MsProjectData ProjectDataToSelectIfLoading { get; set; }

        #endregion

        #region Editing

        /// <summary>
        /// The table can be changed while the file can be edited and the online view is off.
        /// </summary>
        public bool CanChange()
        {
            // mDocData is checked first because Dispose nulls it; editing also stops while the
            // online view is active.
            return mDocData != null && MultiSetting != null && !IsOnlineViewActivated && mDocData.CanEditFile();
        }

        /// <summary>
        /// Writes the rows of the table back into the data sets of the multi setting (adding the
        /// data sets of new rows, removing those of deleted rows) and marks the document changed.
        /// </summary>
        public void OnChanged()
        {
            MultiSetting ms = MultiSetting;
            if (ms == null || mDataTable == null)
            {
                return;
            }
            List<MsProjectData> projectDataList = ms.ProjectDataList;
            HashSet<int> ids = new HashSet<int>();
            foreach (DataRow row in mDataTable.Rows)
            {
                // Reading the cells of a deleted row throws in System.Data, so deleted and
                // detached rows are skipped; their data sets are removed further down because
                // their ids never reach the set.
                if (row.RowState == DataRowState.Deleted || row.RowState == DataRowState.Detached)
                {
                    continue;
                }
                string idString = row[MultiSetting.XML_ID] as string;
                int id;
                // The number after the first underscore is parsed; IndexOf gives -1 without one,
                // so the whole string is parsed: "x_3" and "3" both give 3. A row whose id does
                // not parse is skipped and so loses its data set too.
                if (idString == null || !int.TryParse(idString.Substring(idString.IndexOf('_') + 1), NumberStyles.Integer, CultureInfo.InvariantCulture, out id))
                {
                    continue;
                }
                MsProjectData pd = projectDataList.FirstOrDefault(p => p.Id == id);
                if (pd == null)
                {
                    // A row added in the grid has an id with no data set yet; a new data set is
                    // created for it.
                    pd = new MsProjectData { Id = id };
                    projectDataList.Add(pd);
                }
                ids.Add(id);
                WriteRow(row, pd);
            }
            // Every data set whose id was not seen in a live row is dropped, which carries
            // deletions from the grid into the model.
            projectDataList.RemoveAll(p => !ids.Contains(p.Id));
            // Marks the document dirty; nothing is written to disk here.
            mDocData.OnChanged();
        }

        /// <summary>
        /// The branches are tested in a fixed order: the two prefixes before the suffixes, so that
        /// a parameter named, say, "Max_Link" in "Param_5_Max_Link" is not read as a link column.
        /// Cells whose key matches no branch, such as the id and the "_Linkedto" columns, are not
        /// written by this method.
        /// </summary>
        private void WriteRow(DataRow row, MsProjectData pd)
        {
            foreach (DataColumn column in mDataTable.Columns)
            {
                string key = column.Caption;
                object value = row[column];
                if (key == MultiSetting.XML_TARGETSYSTEM)
                {
                    TargetSystemItem tsi = value as TargetSystemItem;
                    if (pd.TargetSystem == null)
                    {
                        // The target system entry is created even when the cell is empty.
                        pd.TargetSystem = new MsTargetSystem();
                    }
                    if (tsi != null)
                    {
                        pd.TargetSystem.SubType = tsi.SubType;
                        // An ObjectId of 0 or below is stored as null.
                        pd.TargetSystem.ObjectId = tsi.ObjectId > 0 ? (uint?)tsi.ObjectId : null;
                    }
                }
                else if (key == KEY_TARGETSYSTEM_SAFEADDRESS)
                {
                    if (pd.TargetSystem == null)
                    {
                        pd.TargetSystem = new MsTargetSystem();
                    }
                    // A boxed uint is taken as is; DBNull yields null, which clears the address.
                    pd.TargetSystem.SafeAddress = value as uint?;
                }
                else if (key == MultiSetting.XML_COMMENT)
                {
                    // An empty cell holds DBNull, which becomes a null comment.
                    pd.Comment = value as string;
                }
                else if (key.StartsWith(PREFIX_FBPARAMETER, StringComparison.Ordinal))
                {
                    WriteFbParameter(pd, key, column.ColumnName, value as string);
                }
                else if (key.StartsWith(PREFIX_PARAMETER, StringComparison.Ordinal))
                {
                    // Split with a limit of two keeps underscores in parameter names:
                    // "Param_5_Max_Time" gives "5" and "Max_Time".
                    string[] parts = key.Substring(PREFIX_PARAMETER.Length).Split(new[] { '_' }, 2);
                    SafeParameterMultiSetting parameter = value as SafeParameterMultiSetting;
                    int sdsId;
                    // Only a SafeParameterMultiSetting cell is written; an empty cell leaves the
                    // stored parameter unchanged.
                    if (parts.Length == 2 && parameter != null && int.TryParse(parts[0], out sdsId))
                    {
                        MsSafetyAliasDevice msad = GetOrAddAliasDevice(pd, sdsId);
                        if (msad.Parameters == null)
                        {
                            msad.Parameters = new List<MsSafeParameter>();
                        }
                        MsSafeParameter msParameter = msad.Parameters.FirstOrDefault(p => p.Name == parts[1]);
                        if (msParameter == null)
                        {
                            // DisplayName is only set when the parameter is first created; later
                            // writes change Value alone.
                            msParameter = new MsSafeParameter { Name = parts[1], DisplayName = parameter.DisplayName };
                            msad.Parameters.Add(msParameter);
                        }
                        msParameter.Value = parameter.Value;
                    }
                }
                else
                {
                    int sdsId;
                    if (key.EndsWith(SUFFIX_LINK, StringComparison.Ordinal) && TryParseSdsId(key, SUFFIX_LINK, out sdsId))
                    {
                        AliasDeviceAutomaticItem adai = value as AliasDeviceAutomaticItem;
                        MsSafetyAliasDevice msad = GetOrAddAliasDevice(pd, sdsId);
                        if (adai != null)
                        {
                            msad.ObjectId = adai.ObjectId > 0 ? (uint?)adai.ObjectId : null;
                            // The GUID is copied alongside the ObjectId, so the data set keeps
                            // both.
                            msad.CustomFsoeConnectionGuid = adai.GuidId;
                        }
                    }
                    else if (key.EndsWith(SUFFIX_SAFEADDRESS, StringComparison.Ordinal) && TryParseSdsId(key, SUFFIX_SAFEADDRESS, out sdsId))
                    {
                        GetOrAddAliasDevice(pd, sdsId).SafeAddress = value as uint?;
                    }
                    else if (key.EndsWith(SUFFIX_WATCHDOG, StringComparison.Ordinal) && TryParseSdsId(key, SUFFIX_WATCHDOG, out sdsId))
                    {
                        GetOrAddAliasDevice(pd, sdsId).Watchdog = value as uint?;
                    }
                }
            }
        }

        /// <summary>
        /// Callers first test EndsWith, since this cuts off suffix.Length characters blindly:
        /// "12_Watchdog" less "_Watchdog" leaves "12".
        /// </summary>
        private static bool TryParseSdsId(string key, string suffix, out int sdsId)
        {
            return int.TryParse(key.Substring(0, key.Length - suffix.Length), NumberStyles.Integer, CultureInfo.InvariantCulture, out sdsId);
        }

        /// <summary>
        /// Returns the one entry for sdsId, adding it (and the list) when missing, so repeated
        /// writes for the same device reuse one entry.
        /// </summary>
        private static MsSafetyAliasDevice GetOrAddAliasDevice(MsProjectData pd, int sdsId)
        {
            if (pd.SafetyAliasDevices == null)
            {
                pd.SafetyAliasDevices = new List<MsSafetyAliasDevice>();
            }
            MsSafetyAliasDevice msad = pd.SafetyAliasDevices.FirstOrDefault(s => s.SdsId == sdsId);
            if (msad == null)
            {
                msad = new MsSafetyAliasDevice { SdsId = sdsId };
                pd.SafetyAliasDevices.Add(msad);
            }
            return msad;
        }

        private static string FbParameterKey(Guid applicationId, Guid fbId, Guid portId)
        {
            // GUIDs format with hyphens only, so the key holds exactly three underscores after the
            // prefix, which WriteFbParameter splits into three parts.
            return string.Format(CultureInfo.InvariantCulture, "{0}{1}_{2}_{3}", PREFIX_FBPARAMETER, applicationId, fbId, portId);
        }

        private static void WriteFbParameter(MsProjectData pd, string key, string name, string value)
        {
            // Any key that does not split into three valid GUIDs is ignored.
            string[] parts = key.Substring(PREFIX_FBPARAMETER.Length).Split('_');
            Guid applicationId, fbId, portId;
            if (parts.Length != 3 || !Guid.TryParse(parts[0], out applicationId) || !Guid.TryParse(parts[1], out fbId) || !Guid.TryParse(parts[2], out portId))
            {
                return;
            }
            if (pd.Applications == null)
            {
                pd.Applications = new List<MsSafetyApplication>();
            }
            MsSafetyApplication application = pd.Applications.FirstOrDefault(a => a.ApplicationId == applicationId);
            if (application == null)
            {
                application = new MsSafetyApplication { ApplicationId = applicationId, Fbs = new List<MsFunctionblock>() };
                pd.Applications.Add(application);
            }
            // Covers an existing application that was loaded with no function block list.
            if (application.Fbs == null)
            {
                application.Fbs = new List<MsFunctionblock>();
            }
            MsFunctionblock fb = application.Fbs.FirstOrDefault(f => f.FbId == fbId);
            if (fb == null)
            {
                fb = new MsFunctionblock(application) { FbId = fbId, Parameters = new List<MsFbParameter>() };
                application.Fbs.Add(fb);
            }
            if (fb.Parameters == null)
            {
                fb.Parameters = new List<MsFbParameter>();
            }
            MsFbParameter parameter = fb.Parameters.FirstOrDefault(p => p.PortId == portId);
            if (parameter == null)
            {
                // The column name becomes the parameter's name only when the parameter is created.
                parameter = new MsFbParameter(fb) { PortId = portId, Name = name };
                fb.Parameters.Add(parameter);
            }
            // An empty cell is stored as an empty string, not as null.
            parameter.Value = value ?? string.Empty;
        }

        #endregion

        #region Building the table

        /// <summary>
        /// Builds the table anew from the multi setting; the filters typed above the columns are
        /// kept, and so are the ticks of the column filter.
        /// </summary>
        public void CompleteDataTableRefresh()
        {
            if (MultiSettingDocView != null)
            {
                // The filters typed above the columns are cached before the table is replaced, so
                // the headers made for the new columns can pick them up by column name.
                MultiSettingDocView.CacheColumnFilters();
            }
            // Ticks are remembered by column name; a column whose name changes, for example after
            // a device is renamed, loses its tick.
            HashSet<string> checkedColumns = new HashSet<string>(ColumnItemsToFilter.Where(c => c.IsChecked).Select(c => c.Name));
            DataTable table = BuildDataTable();
            ColumnItemsToFilter.Clear();
            if (table != null)
            {
                foreach (DataColumn column in table.Columns)
                {
                    ColumnItemsToFilter.Add(new ColumnItemFilter(column.ColumnName) { IsChecked = checkedColumns.Contains(column.ColumnName) });
                }
            }
            // Assigned last, so PropertyChanged is raised only once ColumnItemsToFilter matches
            // the new columns.
            DataTable = table;
        }

        private DataTable BuildDataTable()
        {
            MultiSetting ms = MultiSetting;
            SafetyProjectNode spn = SafetyProjectNode;
            if (ms == null || ms.ProjectDataList == null || spn == null)
            {
                // Without a multi setting or a project there is no table, and the grid gets null.
                return null;
            }
            // Rows follow ascending id, so the first row, which supplies the default values, is
            // the data set with the lowest id.
            List<MsProjectData> projectDataList = ms.ProjectDataList.OrderBy(p => p.Id).ToList();
            List<SafetyAliasDevice> safetyAliasDevices = spn.AliasDeviceDirectory != null ? spn.AliasDeviceDirectory.SafetyAliasDevices.OrderBy(a => a.SdsId).ToList() : new List<SafetyAliasDevice>();
            List<StandardAliasDevice> standardAliasDevices = spn.AliasDeviceDirectory != null ? spn.AliasDeviceDirectory.StandardAliasDevices.OrderBy(a => a.SdsId).ToList() : new List<StandardAliasDevice>();

            DataTable table = new DataTable(MultiSetting.XML_ROOT);
            AddColumn(table, MultiSetting.XML_ID, MultiSetting.XML_ID, typeof(string));
            AddColumn(table, MultiSetting.XML_TARGETSYSTEM, MultiSetting.XML_TARGETSYSTEM, typeof(TargetSystemItem));
            AddColumn(table, KEY_TARGETSYSTEM_SAFEADDRESS, MultiSetting.XML_TARGETSYSTEM + " " + MultiSetting.XML_SAFEADDRESS, typeof(uint));
            foreach (SafetyAliasDevice sad in safetyAliasDevices)
            {
                string sdsId = sad.SdsId.ToString(CultureInfo.InvariantCulture);
                AddColumn(table, sdsId + SUFFIX_LINK, sad.Name, typeof(AliasDeviceAutomaticItem));
                AddColumn(table, sdsId + SUFFIX_SAFEADDRESS, sad.Name + " " + MultiSetting.XML_SAFEADDRESS, typeof(uint));
                AddColumn(table, sdsId + SUFFIX_WATCHDOG, sad.Name + " " + MultiSetting.XML_WATCHDOG, typeof(uint));
                // One parameter column per parameter name found for this device in any data set;
                // with duplicates, the first occurrence supplies the display name.
                foreach (MsSafeParameter parameter in projectDataList
                    .Where(p => p.SafetyAliasDevices != null)
                    .SelectMany(p => p.SafetyAliasDevices.Where(s => s.SdsId == sad.SdsId && s.Parameters != null).SelectMany(s => s.Parameters))
                    .GroupBy(p => p.Name).Select(g => g.First()))
                {
                    AddColumn(table, PREFIX_PARAMETER + sdsId + "_" + parameter.Name, sad.Name + " " + (parameter.DisplayName ?? parameter.Name), typeof(SafeParameterMultiSetting));
                }
            }
            foreach (StandardAliasDevice ad in standardAliasDevices)
            {
                AddColumn(table, ad.SdsId.ToString(CultureInfo.InvariantCulture) + SUFFIX_LINKEDTO, ad.Name + " " + Resources.MultiSetting_Linkedto, typeof(AliasDeviceManualItem));
            }
            // Function block parameters get one column per key across all data sets; a parameter
            // without a name is headed by its port GUID.
            foreach (MsFbParameter parameter in projectDataList.SelectMany(p => p.FbParameters())
                .GroupBy(p => FbParameterKey(p.ApplicationId, p.FbId, p.PortId)).Select(g => g.First()))
            {
                AddColumn(table, FbParameterKey(parameter.ApplicationId, parameter.FbId, parameter.PortId),
                    string.IsNullOrEmpty(parameter.Name) ? parameter.PortId.ToString() : parameter.Name, typeof(string));
            }
            AddColumn(table, MultiSetting.XML_COMMENT, MultiSetting.XML_COMMENT, typeof(string));

            foreach (MsProjectData pd in projectDataList)
            {
                // Each row is given the first data set as its source of default parameter values.
                table.Rows.Add(BuildRow(table, pd, projectDataList.FirstOrDefault(), spn, safetyAliasDevices, standardAliasDevices));
            }

            // A new row starts with the cells of the first data set.
            if (table.Rows.Count > 0)
            {
                DataRow first = table.Rows[0];
                foreach (DataColumn column in table.Columns)
                {
                    // Ordinal 0 is the id column, which must not be copied into new rows; for
                    // example, a first row with watchdog 100 makes 100 the watchdog of each new
                    // row.
                    if (column.Ordinal > 0 && first[column] != DBNull.Value)
                    {
                        column.DefaultValue = first[column];
                    }
                }
            }
            // After this every row is Unchanged, so the states OnChanged checks come only from
            // later edits in the grid.
            table.AcceptChanges();
            return table;
        }

        private static void AddColumn(DataTable table, string key, string name, Type type)
        {
            // ColumnName must be unique in a DataTable, so repeated names get a counter: three
            // devices called "Axis" give "Axis", "Axis (2)" and "Axis (3)". The key stays unique
            // in Caption, which all lookups use.
            string columnName = name;
            int count = 2;
            while (table.Columns.Contains(columnName))
            {
                columnName = string.Format(CultureInfo.InvariantCulture, "{0} ({1})", name, count++);
            }
            DataColumn column = new DataColumn(columnName, type);
            column.Caption = key;
            column.AllowDBNull = true;
            table.Columns.Add(column);
        }

        private DataRow BuildRow(DataTable table, MsProjectData pd, MsProjectData defaultData, SafetyProjectNode spn,
            List<SafetyAliasDevice> safetyAliasDevices, List<StandardAliasDevice> standardAliasDevices)
        {
            DataRow row = table.NewRow();
            // The id column is found by ColumnName here; it is added first, so its name equals its
            // key and never gets a counter.
            row[MultiSetting.XML_ID] = pd.IdString;

            TargetSystemItem tsi = new TargetSystemItem(this, pd.TargetSystem != null ? pd.TargetSystem.ObjectId : null,
                pd.TargetSystem != null ? pd.TargetSystem.SubType : null, spn, pd.Id);
            SetCell(row, MultiSetting.XML_TARGETSYSTEM, tsi);
            SetCell(row, KEY_TARGETSYSTEM_SAFEADDRESS, pd.TargetSystem != null ? pd.TargetSystem.SafeAddress : null);

            foreach (SafetyAliasDevice sad in safetyAliasDevices)
            {
                string sdsId = sad.SdsId.ToString(CultureInfo.InvariantCulture);
                MsSafetyAliasDevice msad = pd.SafetyAliasDevices != null ? pd.SafetyAliasDevices.FirstOrDefault(s => s.SdsId == sad.SdsId) : null;
                AliasDeviceAutomaticItem adai;
                // A custom FSoE connection GUID wins over the ObjectId for the link cell.
                if (msad != null && msad.CustomFsoeConnectionGuid.HasValue)
                {
                    adai = new AliasDeviceAutomaticItem(tsi, this, sad, spn, (Guid?)msad.CustomFsoeConnectionGuid.Value, pd.Id);
                }
                else
                {
                    adai = new AliasDeviceAutomaticItem(tsi, this, sad, spn, msad != null ? msad.ObjectId : null, pd.Id);
                }
                SetCell(row, sdsId + SUFFIX_LINK, adai);
                SetCell(row, sdsId + SUFFIX_SAFEADDRESS, msad != null ? msad.SafeAddress : null);
                SetCell(row, sdsId + SUFFIX_WATCHDOG, msad != null ? msad.Watchdog : null);

                MsSafetyAliasDevice defaultMsad = defaultData != null && defaultData.SafetyAliasDevices != null ? defaultData.SafetyAliasDevices.FirstOrDefault(s => s.SdsId == sad.SdsId) : null;
                foreach (DataColumn column in table.Columns.Cast<DataColumn>().Where(c => c.Caption.StartsWith(PREFIX_PARAMETER + sdsId + "_", StringComparison.Ordinal)))
                {
                    string name = column.Caption.Substring((PREFIX_PARAMETER + sdsId + "_").Length);
                    MsSafeParameter parameter = msad != null && msad.Parameters != null ? msad.Parameters.FirstOrDefault(p => p.Name == name) : null;
                    MsSafeParameter defaultParameter = defaultMsad != null && defaultMsad.Parameters != null ? defaultMsad.Parameters.FirstOrDefault(p => p.Name == name) : null;
                    object defaultValue = defaultParameter != null ? defaultParameter.Value : null;
                    // The cell's value comes from this data set, or else from the first data set;
                    // the display name falls back to the parameter name.
                    row[column] = new SafeParameterMultiSetting(name, parameter != null ? parameter.DisplayName : name,
                        parameter != null ? parameter.Value : defaultValue, defaultValue);
                }
            }

            if (standardAliasDevices.Count > 0)
            {
                TargetSystemConfig tsc = null;
                try
                {
                    TargetSystemProcessImage pi;
                    // Data sets with an id above 1 get their process image from their own target
                    // system config, which is disposed in the finally block once the items are
                    // built; otherwise the stored config of the project is used and is not
                    // disposed here.
                    if (pd.Id > 1)
                    {
                        tsc = MultiSetting.GetTargetSystemConfig(pd);
                        pi = tsc != null ? tsc.TargetSystemProcessImage : null;
                    }
                    else
                    {
                        pi = spn.TargetSystemHandler != null && spn.TargetSystemHandler.StoredTargetSystemConfig != null ? spn.TargetSystemHandler.StoredTargetSystemConfig.TargetSystemProcessImage : null;
                    }
                    foreach (StandardAliasDevice ad in standardAliasDevices)
                    {
                        // The direction comes from the device's first I/O, or In when it has none.
                        IoDirection direction = ad.IOs.Count > 0 ? ad.IOs[0].Direction : IoDirection.In;
                        SetCell(row, ad.SdsId.ToString(CultureInfo.InvariantCulture) + SUFFIX_LINKEDTO,
                            new AliasDeviceManualItem(tsi, pi, this, ad, direction, spn, pd.Id));
                    }
                }
                finally
                {
                    if (tsc != null)
                    {
                        tsc.Dispose();
                    }
                }
            }

            // Grouping by key first keeps ToDictionary from throwing on a duplicate parameter; the
            // first one wins.
            Dictionary<string, MsFbParameter> fbParameters = pd.FbParameters().GroupBy(p => FbParameterKey(p.ApplicationId, p.FbId, p.PortId)).ToDictionary(g => g.Key, g => g.First());
            foreach (DataColumn column in table.Columns.Cast<DataColumn>().Where(c => c.Caption.StartsWith(PREFIX_FBPARAMETER, StringComparison.Ordinal)))
            {
                MsFbParameter parameter;
                // A column with no parameter in this data set keeps DBNull.
                if (fbParameters.TryGetValue(column.Caption, out parameter))
                {
                    row[column] = parameter.Value;
                }
            }

            SetCell(row, MultiSetting.XML_COMMENT, pd.Comment);
            return row;
        }

        private static void SetCell(DataRow row, string key, object value)
        {
            // Cells are found by key in Caption; a missing column is skipped, and null is stored
            // as DBNull.Value.
            DataColumn column = row.Table.Columns.Cast<DataColumn>().FirstOrDefault(c => c.Caption == key);
            if (column != null)
            {
                row[column] = value ?? DBNull.Value;
            }
        }

        #endregion

        #region Optional columns

        /// <summary>
        /// Lets the user tick parameter ports of the project's function blocks; each becomes a
        /// column, filled in every data set with the parameter's current value.
        /// </summary>
        public void AddColumns()
        {
            SafetyProjectNode spn = SafetyProjectNode;
            if (spn == null || mDataTable == null)
            {
                return;
            }
            // SafetyDsl and UserFbHandler are set on the root before the tree is built, because
            // the items read their models from it.
            AddColumnsViewModel root = new AddColumnsViewModel { SafetyDsl = spn.ApplicationLanguageHandler.ApplicationLanguage as ApplicationLanguageHandling.SafetyDsl, UserFbHandler = spn.UserFbHandler };
            ProjectItemViewModel project = new ProjectItemViewModel(spn, root);
            if (!ShowCheckTreeDialog(Resources.MultiSetting_AddOptionalColumns, new[] { project }))
            {
                return;
            }
            bool added = false;
            foreach (ParameterPortItemViewModel item in root.CheckedItems.OfType<ParameterPortItemViewModel>())
            {
                FenteFen.SALDesigner.SafetyApplicationLanguage.ParameterPort port = item.Object;
                // Ports that are not tied to both a function block and an application cannot form
                // a key and are skipped.
                if (port.FbBase == null || port.SafetyApplication == null)
                {
                    continue;
                }
                string key = FbParameterKey(port.SafetyApplication.Id, port.FbBase.Id, port.Id);
                if (mDataTable.Columns.Cast<DataColumn>().Any(c => c.Caption == key))
                {
                    // A port that already has a column is not added twice.
                    continue;
                }
                AddColumn(mDataTable, key, port.FbBase.InstanceName + "." + port.PortName, typeof(string));
                // AddColumn appends, so the new column is the last one.
                DataColumn column = mDataTable.Columns[mDataTable.Columns.Count - 1];
                foreach (DataRow row in mDataTable.Rows)
                {
                    // Every data set starts with the port's current assigned variable, or an empty
                    // string when it has none.
                    row[column] = port.AssignedVariable ?? string.Empty;
                }
                added = true;
            }
            if (added)
            {
                // OnChanged writes the new cells into the data sets through WriteFbParameter; the
                // rebuild then orders the column among the others and resets the default values.
                OnChanged();
                CompleteDataTableRefresh();
            }
        }

        /// <summary>
        /// Lets the user tick function block parameter columns; they are removed from every data
        /// set.
        /// </summary>
        public void DeleteColumns()
        {
            if (mDataTable == null)
            {
                return;
            }
            // Only function block parameter columns are offered for deletion.
            List<DataColumn> optionalColumns = mDataTable.Columns.Cast<DataColumn>().Where(c => c.Caption.StartsWith(PREFIX_FBPARAMETER, StringComparison.Ordinal)).ToList();
            List<ColumnItemFilter> items = optionalColumns.Select(c => new ColumnItemFilter(c.ColumnName)).ToList();
            if (items.Count == 0 || !ShowCheckTreeDialog(Resources.MultiSetting_DeleteOptionalColumns, items))
            {
                return;
            }
            // Ticked names are mapped back to keys; column names are unique, so each name maps to
            // one column.
            HashSet<string> keys = new HashSet<string>(optionalColumns.Where(c => items.Any(i => i.IsChecked && i.Name == c.ColumnName)).Select(c => c.Caption));
            if (keys.Count == 0)
            {
                return;
            }
            foreach (MsProjectData pd in MultiSetting.ProjectDataList.Where(p => p.Applications != null))
            {
                foreach (MsFunctionblock fb in pd.Applications.Where(a => a.Fbs != null).SelectMany(a => a.Fbs).Where(f => f.Parameters != null))
                {
                    // Parameters are removed from the model first; if only the columns were
                    // dropped, the model would still hold them and the rebuild would bring them
                    // back.
                    fb.Parameters.RemoveAll(p => keys.Contains(FbParameterKey(p.ApplicationId, p.FbId, p.PortId)));
                }
            }
            foreach (string key in keys)
            {
                // The columns are then removed from the table so that OnChanged does not write the
                // removed parameters back again.
                mDataTable.Columns.Remove(mDataTable.Columns.Cast<DataColumn>().First(c => c.Caption == key));
            }
            OnChanged();
            CompleteDataTableRefresh();
        }

        /// <summary>
        /// A modal window with a tree of items that have Name, IsChecked, IsCheckboxEnabled,
        /// IsCheckboxVisible and Children; true on OK.
        /// </summary>
        private static bool ShowCheckTreeDialog(string title, IEnumerable items)
        {
            FrameworkElementFactory panel = new FrameworkElementFactory(typeof(StackPanel));
            panel.SetValue(StackPanel.OrientationProperty, Orientation.Horizontal);
            FrameworkElementFactory check = new FrameworkElementFactory(typeof(CheckBox));
            // The template binds by property name, so ColumnItemFilter and the add-columns items
            // can both be shown without a common type.
            check.SetBinding(ToggleButton.IsCheckedProperty, new Binding("IsChecked") { Mode = BindingMode.TwoWay });
            check.SetBinding(UIElement.IsEnabledProperty, new Binding("IsCheckboxEnabled"));
            check.SetBinding(UIElement.VisibilityProperty, new Binding("IsCheckboxVisible") { Converter = new BooleanToVisibilityConverter() });
            panel.AppendChild(check);
            FrameworkElementFactory text = new FrameworkElementFactory(typeof(TextBlock));
            text.SetBinding(TextBlock.TextProperty, new Binding("Name"));
            panel.AppendChild(text);
            HierarchicalDataTemplate template = new HierarchicalDataTemplate { ItemsSource = new Binding("Children"), VisualTree = panel };

            TreeView tree = new TreeView { ItemsSource = items, ItemTemplate = template };
            Window window = new Window { Title = title, Width = 450, Height = 550, WindowStartupLocation = WindowStartupLocation.CenterOwner };
            Button ok = new Button { Content = "OK", IsDefault = true, MinWidth = 75, Margin = new Thickness(4) };
            Button cancel = new Button { Content = "Cancel", IsCancel = true, MinWidth = 75, Margin = new Thickness(4) };
            // Setting DialogResult closes the window; Cancel closes it through IsCancel with a
            // false result.
            ok.Click += (s, e) => window.DialogResult = true;
            StackPanel buttons = new StackPanel { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Right };
            buttons.Children.Add(ok);
            buttons.Children.Add(cancel);
            DockPanel dock = new DockPanel { Margin = new Thickness(8) };
            DockPanel.SetDock(buttons, Dock.Bottom);
            // The buttons are docked at the bottom and added first, so the tree, added last, fills
            // the rest of the DockPanel.
            dock.Children.Add(buttons);
            dock.Children.Add(tree);
            window.Content = dock;
            // ShowDialog returns a nullable bool; only an explicit true counts as OK.
            return window.ShowDialog() == true;
        }

        #endregion

        private void DocData_DocumentChanged(object sender, EventArgs e)
        {
            // A reload may change data sets and alias devices alike, so the whole table is built
            // anew.
            CompleteDataTableRefresh();
        }

        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        public void Dispose()
        {
            if (mDocData != null)
            {
                // Detaching stops the document data from keeping this view model alive and from
                // rebuilding a disposed table.
                mDocData.DocumentLoaded -= DocData_DocumentChanged;
                mDocData.DocumentReloaded -= DocData_DocumentChanged;
                mDocData = null;
            }
            if (mDataTable != null)
            {
                mDataTable.Dispose();
                mDataTable = null;
            }
        }
    }
}
