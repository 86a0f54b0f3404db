/*
 * Builds the PDF pages for one documentation chapter of a safety project, and does all the work
 * inside the constructor. The Chapter value picks a chain of Create methods that draw pages, add
 * nested bookmarks to the PdfSharp document outline and record in PdfLinkInfos which printed page
 * shows each project object. Each finished page goes to the private Dispose helper, which appends
 * it to PdfPages and releases its drawing context, so PdfPages lists the chapter's pages in the
 * order they were completed. Four outline fields hold the current parent bookmark for each nesting
 * level: each method reads the level above and sets its own, so the call order decides where a
 * bookmark ends up. Table sections go through TablePage, which is given a factory that builds each
 * page on demand.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Markup;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables.GVL;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Project;
using PdfSharp.Drawing;
using PdfSharp.Pdf;


namespace FenteFen.SALDesigner.SafetyApplicationLanguage.DslPackage.Print
{
    public class PdfChapter
    {
        /// <summary>
        /// How many function blocks go on one form page. It is looked up from the documentation
        /// setting at the start of the function block and user FB chapters, before
        /// CreateFunctionBlockBasePage reads it.
        /// </summary>
        private int mFunctionBlockPerPage;
        private SafetyProjectDocument mSafetyProjectDocument;

        private System.ComponentModel.ComponentResourceManager mResources;
        private DocumentationSetting                           mDocumentationSetting;

        /// <summary>
        /// Top-level bookmark of the chapter's current section. Group, library and user FB
        /// definition bookmarks are added beneath it, so it must be set before any of those are
        /// created.
        /// </summary>
        private PdfOutline mOutlineOverview;
        /// <summary>
        /// Second outline level, holding the current group, library, user FB definition or global
        /// variable table bookmark. Network, alias device and table bookmarks are nested under it.
        /// </summary>
        private PdfOutline mOutlineGroup;
        /// <summary>
        /// Third outline level. In the user FB chapter it also holds the user FB diagram bookmark,
        /// and CreateNetworkPage nests that chapter's network bookmarks beneath it.
        /// </summary>
        private PdfOutline mOutlineNetwork;
        /// <summary>
        /// Fourth outline level. In the user FB chapter, CreateNetworkPage sets it to the network
        /// bookmark, and instance bookmarks are then added as its children.
        /// </summary>
        private PdfOutline mOutlineObj;

        private Privalix.SALDesigner.TC3CustomCode.SafetyProject.ApplicationLanguageHandling.SafetyDsl mSafetyDsl;
        /// <summary>
        /// The groups to document, in list order. The alias device, variable, function block and
        /// backup/restore sections all walk this list.
        /// </summary>
        private List<SafetyApplication> mSafetys;
        /// <summary>
        /// User FB schematics keyed by display name. A SortedList enumerates in key order, so the
        /// user FB chapter prints them sorted by name.
        /// </summary>
        private SortedList<String, SafetyApplication> mSchematicSafetys;

        /// <summary>
        /// Selects which Create path the constructor runs. Several shared methods test it again to
        /// decide how they nest bookmarks.
        /// </summary>
        private Chapter mChapter;
        public Chapter Chapter
        {
            get { return mChapter; }
            set { mChapter = value; }
        }

        /// <summary>
        /// Receives every page handed to Dispose, in completion order. Callers read the chapter's
        /// output from here after construction.
        /// </summary>
        private List<PdfPageBase> mPdfPages;
        public List<PdfPageBase> PdfPages
        {
            get { return mPdfPages; }
            set { mPdfPages = value; }
        }

        /// <summary>
        /// Static, so all instances share one stopwatch. Each constructor run starts and stops it,
        /// which adds that run's time to one running total.
        /// </summary>
        private static Stopwatch watch = new Stopwatch();

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="newDocument"></param>
        /// <param name="chapter"></param>
        public PdfChapter(SafetyProjectDocument newDocument, Chapter chapter)
        {
            mSafetyProjectDocument = newDocument;
            mChapter = chapter;
            mOutlineOverview = new PdfOutline();
            mPdfPages = new List<PdfPageBase>();

            // Cached here because most Create methods read these lists and resources repeatedly.
            // They are taken once from the project document.
            mSafetyDsl = mSafetyProjectDocument.SafetyDsl;
            mSafetys = mSafetyProjectDocument.PdfLinkBaseInfoList.Safetys;
            mSchematicSafetys = mSafetyProjectDocument.PdfLinkBaseInfoList.SchematicSafetys;

            mResources = mSafetyProjectDocument.Resources;
            mDocumentationSetting = mSafetyProjectDocument.DocumentationSetting;

            watch.Start();
            // Only one branch runs. A Chapter value not listed here draws nothing and leaves
            // PdfPages empty. The long-running chapters show the wait cursor while they draw.
            if (mChapter == Chapter.Title)
            {
                CreateTitlePage();
            }
            else if(mChapter == Chapter.OverviewContent)
            {
                CreateContentPages();
            }
            else if (mChapter == Chapter.TargetSystem)
            {
                System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;
                CreateTargetSystemPage();
                // The hash value table is printed only when three conditions all hold: the setting
                // has a hash table, its pages are enabled, and definitions exist. If any one is
                // false the section is skipped.
                if (mSafetyProjectDocument.DocumentationSetting.HasHashValueTable)
                {
                    if (mDocumentationSetting.AddHashValueTablePages)
                    {
                        if (mDocumentationSetting.HashValueDefinitions != null)
                        {
                            CreateHashValuePage();
                        }
                    }
                }
                if (mDocumentationSetting.AddUserAdministrationPages)
                {
                    CreateUserAdministrationPage();
                }

                // This section depends only on whether the target system editor is activated, not
                // on any documentation setting.
                if (mSafetyProjectDocument.TscEdit.Activated)
                {
                    CreateBackupRestoreTablePage();
                }

                // Project Version History
                if (mDocumentationSetting.AddProjectVersionHistoryPages)
                {
                    // Even with the setting on, an empty version history produces no page and no
                    // bookmark.
                    if (mSafetyProjectDocument.SafetyProjectNode.ProjectVersionHistories.ProjectVersionHistories.Count > 0)
                        CreateProjectVersionHistoryPage();
                }

                // Custom Pages
                if (mDocumentationSetting.AddCustomPages)
                {
                    // Page order in this chapter follows the call order above: target system, hash
                    // table, user administration, backup/restore, version history, then custom
                    // pages.
                    CreateCustomPage();
                }
                
                System.Windows.Forms.Cursor.Current = Cursors.Default;
            }
            else if (mChapter == Chapter.AliasDevices)
            {
                System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;
                CreateAliasDevicePages();
                System.Windows.Forms.Cursor.Current = Cursors.Default;
            }
            else if (mChapter == Chapter.Variables)
            {
                System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;

                CreateVariablePages();

                System.Windows.Forms.Cursor.Current = Cursors.Default;
            }
            else if (mChapter == Chapter.FunctionBlocks)
            {
                System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;
                CreateFunctionBlockPages();
                System.Windows.Forms.Cursor.Current = Cursors.Default;
            }
            else if (mChapter == Chapter.UserFBs)
            {
                System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;
                CreateUserFunctionBlockPages();
                System.Windows.Forms.Cursor.Current = Cursors.Default;
            }

            watch.Stop();
        }

        /// <summary>
        /// ToString-Methode überschreiben, um den Kapitelnamen zu erhalten
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return mChapter.ToString();
        }

        /// <summary>
        /// Erstellung eines Titelblattes
        /// </summary>
        private void CreateTitlePage()
        {
            // The title page is drawn and handed over before its bookmark is added. Dispose only
            // releases the Gfx context, so newPdfPage.Page can still anchor the bookmark
            // afterwards.
            PdfPageBase newPdfPage = new TitlePage(mSafetyProjectDocument);
            newPdfPage.Draw();
            Dispose(newPdfPage);
            mSafetyProjectDocument.LastPageNumber = 2;
            mOutlineOverview = mSafetyProjectDocument.PdfDocument.Outlines.Add(mResources.GetString("PDF_TitlePage"), newPdfPage.Page, true, PdfOutlineStyle.Bold, XColors.Black);
        }

        /// <summary>
        /// Erstellt eine Kapitelübersicht bzw einen Kapitelinhalt
        /// </summary>
        private void CreateContentPages()
        {
            List<PdfLinkBase> pdfLinkBases = new List<PdfLinkBase>();
            ContentPage newPdfPage = null;
            int lineCount = 0;

            // The branches differ only in which PdfLinkBaseInfoList section they read, the
            // resource key for the heading, and whether the overview page is registered in
            // PdfLinkInfos. The table of contents branch does not register its page.
            if (mChapter == Chapter.OverviewContent)
            {
                pdfLinkBases = mSafetyProjectDocument.PdfLinkBaseInfoList[Content.All];
                // With a null or empty list, no overview page is created. newPdfPage stays null
                // and the final Dispose does nothing.
                if (pdfLinkBases != null && pdfLinkBases.Count > 0)
                {
                    newPdfPage = new ContentPage(mSafetyProjectDocument);
                    // IsFirstRow marks the first half of a page's entry slots.
                    // CreateNewContentPage clears and sets it as it fills each page.
                    newPdfPage.IsFirstRow = true;
                    newPdfPage.PageInfo = mResources.GetString("PDF_TableOfContents");
                    newPdfPage.Draw();
                    mOutlineOverview = mSafetyProjectDocument.PdfDocument.Outlines.Add(mResources.GetString("PDF_TableOfContents"), newPdfPage.Page, true, PdfOutlineStyle.Bold, XColors.Black);
                    //--------------------------------------------------------------------------------------------------------------------------------------------
                    foreach (PdfLinkBase linkBase in pdfLinkBases)
                    {
                        // Entries without a link object are not drawn, but they still use up one
                        // line slot, which leaves a blank line in the table of contents.
                        if (linkBase.LinkObject == null)
                        {
                            lineCount++;
                            continue;
                        }
                        // newPdfPage and lineCount are passed by ref, so each entry continues on
                        // whatever page the previous entry filled. The call may replace the page
                        // with a new one.
                        CreateNewContentPage(linkBase, ref newPdfPage, ref lineCount);
                    }
                }
            }
            else if(mChapter == Chapter.AliasDevices)
            {
                pdfLinkBases = mSafetyProjectDocument.PdfLinkBaseInfoList[Content.AliasDevices];
                if (pdfLinkBases != null && pdfLinkBases.Count > 0)
                {
                    newPdfPage = new ContentPage(mSafetyProjectDocument);
                    newPdfPage.IsFirstRow = true;
                    newPdfPage.PageInfo = mResources.GetString("PDF_AliasDevicesOverview");
                    newPdfPage.Draw();
                    mOutlineOverview = mSafetyProjectDocument.PdfDocument.Outlines.Add(mResources.GetString("PDF_AliasDevicesOverview"), newPdfPage.Page, true, PdfOutlineStyle.Bold, XColors.Black);
                    // The overview page is stored under its localized heading string. Link entries
                    // that use the same key then point at this page.
                    mSafetyProjectDocument.PdfLinkInfos.GetPdfLinkInfo(mResources.GetString("PDF_AliasDevicesOverview")).PrintedObject = newPdfPage;
                    //--------------------------------------------------------------------------------------------------------------------------------------------
                    foreach (PdfLinkBase linkBase in pdfLinkBases)
                    {
                        CreateNewContentPage(linkBase, ref newPdfPage, ref lineCount);
                    }
                }
            }
            else if (mChapter == Chapter.Variables)
            {
                pdfLinkBases = mSafetyProjectDocument.PdfLinkBaseInfoList[Content.Variables];
                if (pdfLinkBases != null && pdfLinkBases.Count > 0)
                {
                    newPdfPage = new ContentPage(mSafetyProjectDocument);
                    newPdfPage.IsFirstRow = true;
                    newPdfPage.PageInfo = mResources.GetString("PDF_VariablesOverview");
                    newPdfPage.Draw();
                    mOutlineOverview = mSafetyProjectDocument.PdfDocument.Outlines.Add(mResources.GetString("PDF_VariablesOverview"), newPdfPage.Page, true, PdfOutlineStyle.Bold, XColors.Black);
                    mSafetyProjectDocument.PdfLinkInfos.GetPdfLinkInfo(mResources.GetString("PDF_VariablesOverview")).PrintedObject = newPdfPage;
                    //--------------------------------------------------------------------------------------------------------------------------------------------
                    foreach (PdfLinkBase linkBase in pdfLinkBases)
                    {
                        CreateNewContentPage(linkBase, ref newPdfPage, ref lineCount);                        
                    }
                }
            }
            else if (mChapter == Chapter.FunctionBlocks)
            {
                // Abarbeiten der PdfLinkBases
                pdfLinkBases = mSafetyProjectDocument.PdfLinkBaseInfoList[Content.FunctionBlocks];
                if (pdfLinkBases != null && pdfLinkBases.Count > 0)
                {
                    newPdfPage = new ContentPage(mSafetyProjectDocument);
                    // Erste Zeile belegen
                    newPdfPage.IsFirstRow = true;
                    newPdfPage.PageInfo = mResources.GetString("PDF_FunctionBlocksOverview");
                    newPdfPage.Draw();
                    mOutlineOverview = mSafetyProjectDocument.PdfDocument.Outlines.Add(mResources.GetString("PDF_FunctionBlocksOverview"), newPdfPage.Page, true, PdfOutlineStyle.Bold, XColors.Black);
                    // Hinterlegung des Outlines
                    mSafetyProjectDocument.PdfLinkInfos.GetPdfLinkInfo(mResources.GetString("PDF_FunctionBlocksOverview")).PrintedObject = newPdfPage;
                    //--------------------------------------------------------------------------------------------------------------------------------------------
                    // Hier folgt das Abarbeiten der Objekte                    
                    foreach (PdfLinkBase linkBase in pdfLinkBases)
                    {
                        CreateNewContentPage(linkBase, ref newPdfPage, ref lineCount);
                    }
                }
            }
            else if (mChapter == Chapter.UserFBs)
            {
                // Abarbeiten der PdfLinkBases
                pdfLinkBases = mSafetyProjectDocument.PdfLinkBaseInfoList[Content.UserFBs];
                if (pdfLinkBases != null && pdfLinkBases.Count > 0)
                {
                    newPdfPage = new ContentPage(mSafetyProjectDocument);
                    // Erste Zeile belegen
                    newPdfPage.IsFirstRow = true;
                    newPdfPage.PageInfo = mResources.GetString("PDF_UserFbsOverview");
                    newPdfPage.Draw();
                    mOutlineOverview = mSafetyProjectDocument.PdfDocument.Outlines.Add(mResources.GetString("PDF_UserFbsOverview"), newPdfPage.Page, true, PdfOutlineStyle.Bold, XColors.Black);
                    // Hinterlegung des Outlines
                    mSafetyProjectDocument.PdfLinkInfos.GetPdfLinkInfo(mResources.GetString("PDF_UserFbsOverview")).PrintedObject = newPdfPage;
                    //--------------------------------------------------------------------------------------------------------------------------------------------
                    // Hier folgt das Abarbeiten der Objekte
                    foreach (PdfLinkBase linkBase in pdfLinkBases)
                    {
                        CreateNewContentPage(linkBase, ref newPdfPage, ref lineCount);
                    }
                }
            }
            // Hands over the last, partly filled overview page. Earlier full pages were already
            // handed over inside CreateNewContentPage when they overflowed.
            Dispose(newPdfPage);
        }

        /// <summary>
        /// Methode zur Erstellung einer neuen Inhaltsseite
        /// </summary>
        /// <param name="linkBase"></param>
        /// <param name="newPdfPage"></param>
        /// <param name="lineCount"></param>
        private void CreateNewContentPage(PdfLinkBase linkBase, ref ContentPage newPdfPage, ref int lineCount)
        {
            Boolean isBold               = linkBase.IsBold;
            int     lineBreakLength      = 120;
            // The entry's text is split into pieces using a length of 240 (twice lineBreakLength).
            // Each piece takes one line slot below.
            IList<String> textInPdfLinkBaseList = newPdfPage.SplitTextInPdfLinkBase(linkBase, lineBreakLength * 2);

            int split = 0;
            foreach (String text in textInPdfLinkBaseList)
            {
                // Each page takes two runs of 26 slots, numbered 0 to 25. Trace from a new page:
                // slots 0 to 25 fill with IsFirstRow true. At lineCount 26 the count resets to 0
                // and IsFirstRow turns false on the same page. The next 26 slots fill, and at 26
                // again a new page starts. So a page holds up to 52 lines.
                if ((lineCount) > 25)
                {
                    if (newPdfPage.IsFirstRow)
                    {
                        lineCount = 0;
                        newPdfPage.IsFirstRow = false;
                    }
                    else
                    {   // nach 25 Zeilen
                        // The full page is handed over before the variable is replaced, so it
                        // reaches PdfPages. The heading text is carried over to the continuation
                        // page.
                        Dispose(newPdfPage);
                        String pageInfo = newPdfPage.PageInfo;
                        newPdfPage = new ContentPage(mSafetyProjectDocument);
                        newPdfPage.PageInfo = pageInfo;
                        newPdfPage.Draw();
                        lineCount = 0;
                        newPdfPage.IsFirstRow = true;
                    }
                }
                newPdfPage.AddEntry(text, ref linkBase, lineCount, isBold);
                if (split == 0)
                {
                    // Only the first piece of a wrapped entry registers its link on the page, so
                    // an entry split over several lines gets one link.
                    newPdfPage.PdfPageLinks.Add(linkBase);
                }
                lineCount++;
                split++;
            }
        }

        /// <summary>
        /// Erstellen der TargetSystem-Übersichtsseite
        /// </summary>
        private void CreateTargetSystemPage()
        {
            // The target system page is registered in PdfLinkInfos under its localized heading,
            // the same way the content overview pages are.
            PdfPageBase newPdfPage = new TargetSystemPage(mSafetyProjectDocument);
            newPdfPage.Draw();
            Dispose(newPdfPage);
            mOutlineOverview = mSafetyProjectDocument.PdfDocument.Outlines.Add(mResources.GetString("PDF_TargetSystem"), newPdfPage.Page, true, PdfOutlineStyle.Bold, XColors.Black);
            mSafetyProjectDocument.PdfLinkInfos.GetPdfLinkInfo(mResources.GetString("PDF_TargetSystem")).PrintedObject = newPdfPage;
        }

        /// <summary>
        /// Erstellt eine Seite für die Hash-Wert Tabelle
        /// </summary>
        private void CreateHashValuePage()
        {
            Func<int, PdfPageBase> newPdfPage;
            // HashValueTablePage builds its own rows. The table number the factory receives is
            // ignored, so every sub-page is built the same way.
            newPdfPage = new Func<int, PdfPageBase>(tableNum => new HashValueTablePage(mSafetyProjectDocument));

            ITable table = new TablePage(newPdfPage);

            int subTablePageNumber = 0;
            // TablePage supplies the pages of a table that may run over several pages. Only the
            // first gets the bookmark and the link, and every page is handed to Dispose in order.
            foreach (PdfPageBase pdfPage in table.NewPdfPages)
            {
                if (subTablePageNumber == 0)
                {
                    mOutlineOverview = mSafetyProjectDocument.PdfDocument.Outlines.Add(mResources.GetString("PDF_HashValueTable"), pdfPage.Page, true, PdfOutlineStyle.Bold, XColors.Black);
                    mSafetyProjectDocument.PdfLinkInfos.GetPdfLinkInfo(mResources.GetString("PDF_HashValueTable")).PrintedObject = pdfPage;
                    subTablePageNumber++;
                }

                Dispose(pdfPage);
            }
            // Releases the graphics of the TablePage's NewPdfPage as well, after the loop has
            // handed the pages over. The same closing step follows every TablePage loop in this
            // class.
            table.NewPdfPage.Gfx.Dispose();
        }

        /// <summary>
        /// Erstellt eine Seite für die Benutzeradministration des TargetSystems
        /// </summary>
        private void CreateUserAdministrationPage()
        {
            Func<int, PdfPageBase> newPdfPage = null;
            var hasTable                      = false;
            // The user list is read from the target system over the ADS communicator. If the read
            // returns null, a page without a table is printed.
            List<String> userList             = mSafetyProjectDocument.TscEdit.AdsCommunicator.GetCurrentUserList();
            if (userList != null)
            {
                hasTable 						= true;
                String subtype = mSafetyProjectDocument.TscEdit.TargetSystemSubType;
                // EL6900 and EL6930 use their own page. Any other subtype goes down the EL6910
                // path, which requires TscEdit and its communicator to be the EL6910 types,
                // otherwise the casts throw InvalidCastException.
                if (subtype == "EL6900" || subtype == "EL6930")
                {
                    newPdfPage = new Func<int, PdfPageBase>(tableNum => new UserAdministrationTablePageEL6900(mSafetyProjectDocument, hasTable));
                }
                else
                {
                    Dictionary<string, List<string>> userAdministrationAccessRights_EL6910 = new Dictionary<string, List<string>>();
                    // The administrator entry is added first and lists every access right key that
                    // the EL6910 configuration defines, so administrators show all rights.
                    List<string> administratorAccessRights = new List<string>(((TargetSystemConfigEL6910)mSafetyProjectDocument.TscEdit).GetAccessRightsAsDictionary.Keys);

                    userAdministrationAccessRights_EL6910.Add(mResources.GetString("PDF_Administrator"), administratorAccessRights);

                    bool anyUserHasRestoreProjAccessRight = false;

                    Dictionary<string, List<string>> UserAccessRightsMap = ((TargetSystemConfigEL6910.AdsCommunicatorEL6910)mSafetyProjectDocument.TscEdit.AdsCommunicator).GetUserAccessRights();
                    if (UserAccessRightsMap != null && UserAccessRightsMap.Count > 0)
                    {
                        // Checks whether any user has the right to download project data in
                        // restore mode. The flag is passed to the EL6910 page so it can show that
                        // fact.
                        if (UserAccessRightsMap.Any(x => x.Value.Any(y => y.Equals(Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.UserAdministration_DownloadProjectDataInRestoreMode))))
                        {
                            anyUserHasRestoreProjAccessRight = true;
                        }
                        // User rights are added only when the communicator returns a non-empty
                        // map. Otherwise the table lists just the administrator.
                        userAdministrationAccessRights_EL6910.AddRange(UserAccessRightsMap);
                    }

                    // The lambda captures the dictionary and the flag, so every sub-page of the
                    // table reads the same prepared data.
                    newPdfPage = new Func<int, PdfPageBase>(tableNum => new UserAdministrationTablePage6910(mSafetyProjectDocument, hasTable, anyUserHasRestoreProjAccessRight, userAdministrationAccessRights_EL6910));
                }
            }
            else
            {
                // The plain page is reached only when the user list is null, and hasTable is still
                // false here.
                newPdfPage = new Func<int, PdfPageBase>(tableNum => new UserAdministrationTablePage(mSafetyProjectDocument, hasTable));
            }

            ITable table        = new TablePage(newPdfPage);
            int subTablePageNumber = 0;
            foreach (PdfPageBase pdfPage in table.NewPdfPages)
            {
                if (subTablePageNumber == 0)
                {
                    mOutlineOverview = mSafetyProjectDocument.PdfDocument.Outlines.Add(mResources.GetString("PDF_UserAdministration"), pdfPage.Page, true, PdfOutlineStyle.Bold, XColors.Black);
                    mSafetyProjectDocument.PdfLinkInfos.GetPdfLinkInfo(mResources.GetString("PDF_UserAdministration")).PrintedObject = pdfPage;
                    subTablePageNumber++;
                }

                Dispose(pdfPage);
            }
            table.NewPdfPage.Gfx.Dispose();
        }

        /// <summary>
        /// Erstellt eine Seite für die Backup-/Restore-Tabelle
        /// </summary>
        private void CreateBackupRestoreTablePage()
        {
            var tableNumber = 0;

            var safetyAliasDevicesAllSafetyApplications = new List<SafetyAliasDevice>();
            foreach (SafetyApplication safety in mSafetys)
            {
                // Collects the safety alias devices of every group in mSafetys order. Groups that
                // return null or no devices add nothing.
                var safetyAliasDevicesForSafetyApplication = mSafetyProjectDocument.SafetyProjectNode.AliasDeviceDirectory.GetSafetyAliasDevices(mSafetyDsl.GetFolderNodeByModel(safety));
                if ((safetyAliasDevicesForSafetyApplication != null) && (safetyAliasDevicesForSafetyApplication.Count > 0))
                {
                    safetyAliasDevicesAllSafetyApplications.AddRange(safetyAliasDevicesForSafetyApplication);
                }
            }

            // BackupRestoreTablePage.FactoryMethod receives the table number, so each sub-page can
            // be built for its position in the table. All sub-pages share the same device list.
            var table = new TablePage(tableNum => BackupRestoreTablePage.FactoryMethod(mSafetyProjectDocument, safetyAliasDevicesAllSafetyApplications, tableNum));
            foreach (PdfPageBase pdfPage in table.NewPdfPages)
            {
                if (tableNumber == 0)
                {
                    mOutlineOverview = mSafetyProjectDocument.PdfDocument.Outlines.Add(mResources.GetString("PDF_BackupRestore_Title"), pdfPage.Page, true, PdfOutlineStyle.Bold, XColors.Black);
                    mSafetyProjectDocument.PdfLinkInfos.GetPdfLinkInfo(mResources.GetString("PDF_BackupRestore_Title")).PrintedObject = pdfPage;
                    tableNumber++;
                }

                Dispose(pdfPage);
            }
            table.NewPdfPage.Gfx.Dispose();
        }

        /// <summary>
        /// Erstellt eine Seite für die Project Version History
        /// </summary>
        private void CreateProjectVersionHistoryPage()
        {
            Func<int, PdfPageBase> newPdfPage;
            newPdfPage = new Func<int, PdfPageBase>(tableNum => new ProjectVersionHistoryPage(mSafetyProjectDocument));
            ITable table = new TablePage(newPdfPage);

            int subTablePageNumber = 0;
            foreach (PdfPageBase pdfPage in table.NewPdfPages)
            {
                if (subTablePageNumber == 0)
                {
                    mOutlineOverview = mSafetyProjectDocument.PdfDocument.Outlines.Add(mResources.GetString("PDF_ProjectVersionHistoryTable"), pdfPage.Page, true, PdfOutlineStyle.Bold, XColors.Black);
                    mSafetyProjectDocument.PdfLinkInfos.GetPdfLinkInfo(mResources.GetString("PDF_ProjectVersionHistoryTable")).PrintedObject = pdfPage;
                    subTablePageNumber++;
                }

                Dispose(pdfPage);
            }
            table.NewPdfPage.Gfx.Dispose();
        }

        /// <summary>
        /// Erstellt eine Seite für die Kommentare
        /// </summary>
        private void CreateCustomPage()
        {
            Func<int, PdfPageBase> newPdfPage;
            newPdfPage = new Func<int, PdfPageBase>(tableNum => new CustomPage(mSafetyProjectDocument));
            ITable table = new TablePage(newPdfPage);

            int subTablePageNumber = 0;
            foreach (PdfPageBase pdfPage in table.NewPdfPages)
            {
                if (subTablePageNumber == 0)
                {
                    mOutlineOverview = mSafetyProjectDocument.PdfDocument.Outlines.Add(mResources.GetString("PDF_Notes"), pdfPage.Page, true, PdfOutlineStyle.Bold, XColors.Black);
                    mSafetyProjectDocument.PdfLinkInfos.GetPdfLinkInfo(mResources.GetString("PDF_Notes")).PrintedObject = pdfPage;
                    subTablePageNumber++;
                }

                Dispose(pdfPage);
            }
            table.NewPdfPage.Gfx.Dispose();
        }        

        private void CreateGroupPage(SafetyApplication safety)
        {
            // Other chapters draw nothing here. In each handled chapter, mOutlineGroup is set so
            // that later bookmarks for the group's contents nest under this group.
            String groupName = mSafetyDsl.GetModelName(safety);
            if (mChapter == Chapter.AliasDevices)
            {
                var newPdfPage = new GroupPage(mSafetyProjectDocument, groupName);
                newPdfPage.Draw();
                Dispose(newPdfPage);

                mOutlineGroup = mOutlineOverview.Outlines.Add(mResources.GetString("PDF_TwinSAFEGroup") + " " + groupName, newPdfPage.Page, true, PdfOutlineStyle.Bold, XColors.Black);
                // The alias device chapter registers the group page under the group Id string,
                // while the variable chapter below uses the Crc string. Links must use the
                // matching key for each chapter.
                mSafetyProjectDocument.PdfLinkInfos.GetPdfLinkInfo(safety.Id.ToString()).PrintedObject = newPdfPage;
            }
            else if (mChapter == Chapter.Variables)
            {
                var newPdfPage = new GroupPage(mSafetyProjectDocument, groupName);
                newPdfPage.Draw();
                Dispose(newPdfPage);

                mOutlineGroup = mOutlineOverview.Outlines.Add(mResources.GetString("PDF_TwinSAFEGroup") + " " + groupName, newPdfPage.Page, true, PdfOutlineStyle.Bold, XColors.Black);
                mSafetyProjectDocument.PdfLinkInfos.GetPdfLinkInfo(safety.Crc.ToString()).PrintedObject = newPdfPage;
            }                                                            
            else if(mChapter == Chapter.FunctionBlocks)
            {
                PdfLayoutHelper pdfLayout = new PdfLayoutHelper(safety, mSafetyProjectDocument);
                SafetyApplicationDiagramPage newPdfPage = null;
                int count = 0;
                // One diagram page per layout element. Only the first one gets the group bookmark
                // and is registered for the group object, so with no layout elements mOutlineGroup
                // is not assigned here.
                foreach (PdfDrawLayout pdfLayoutElement in pdfLayout.PdfDiagramLayoutList)
                {
                    newPdfPage = new SafetyApplicationDiagramPage(mSafetyProjectDocument, safety, mResources.GetString("PDF_TwinSAFEGroup") + " " + groupName, pdfLayoutElement.XForm);
                    newPdfPage.Draw();
                    Dispose(newPdfPage);

                    if (count == 0)
                    {
                        mOutlineGroup = mOutlineOverview.Outlines.Add(mResources.GetString("PDF_TwinSAFEGroup") + " " + groupName, newPdfPage.Page, true, PdfOutlineStyle.Bold, XColors.Black);
                        mSafetyProjectDocument.PdfLinkInfos.GetPdfLinkInfo(safety).PrintedObject = newPdfPage;
                        count++;
                    }
                }
                // After the diagram pages, one more page with a null XForm is created and filled
                // with DrawParameters instead of Draw.
                newPdfPage = new SafetyApplicationDiagramPage(mSafetyProjectDocument, safety, mResources.GetString("PDF_TwinSAFEGroup") + " " + groupName, null);
                newPdfPage.DrawParameters();
                Dispose(newPdfPage);
            }
        }

        private void CreateNetworkPage(Network net)
        {
            String objectLocation = net.NetworkName;
            PdfPageBase newPdfPage = null;
            // In the function block chapter the network bookmark nests under the group and becomes
            // mOutlineNetwork. Function block bookmarks are then added beneath it.
            if (mChapter == Chapter.FunctionBlocks)
            {
                newPdfPage = new NetworkPage(mSafetyProjectDocument, objectLocation);
                newPdfPage.Draw();
                Dispose(newPdfPage);
                mOutlineNetwork = mOutlineGroup.Outlines.Add(mResources.GetString("PDF_Network") + " " + objectLocation, newPdfPage.Page, true, PdfOutlineStyle.Bold, XColors.Black);
                mSafetyProjectDocument.PdfLinkInfos.GetPdfLinkInfo(net).PrintedObject = newPdfPage;
            }
            else if (mChapter == Chapter.UserFBs)
            {
                newPdfPage = new NetworkPage(mSafetyProjectDocument, objectLocation);
                newPdfPage.Draw();
                Dispose(newPdfPage);

                // In the user FB chapter the network bookmark nests under mOutlineNetwork, which
                // holds the user FB diagram bookmark, and is stored in mOutlineObj.
                // CreateFunctionBlockBasePage then adds instance bookmarks under mOutlineObj.
                mOutlineObj = mOutlineNetwork.Outlines.Add(mResources.GetString("PDF_Network") + " " + objectLocation, newPdfPage.Page, true, PdfOutlineStyle.Bold, XColors.Black);
                mSafetyProjectDocument.PdfLinkInfos.GetPdfLinkInfo(net).PrintedObject = newPdfPage;
            }
        }

        private void CreateAliasDevicePages()
        {
            // The overview page comes first, and its bookmark becomes mOutlineOverview. Each group
            // bookmark below is nested under it.
            CreateContentPages();
            foreach(SafetyApplication safety in mSafetys)
            {
                // For each group, safety alias devices are filtered by group and ordered by SdsId,
                // and standard alias devices are ordered by name. Local safety alias devices are
                // taken unfiltered.
                SafetyFolderNode groupNode = mSafetyDsl.GetFolderNodeByModel(safety);

                // 1. SafetyAliasDevices nach SdsId sortieren mit Filter nach "Gruppe"
                List<SafetyAliasDevice> safetyAliasDevices = mSafetyProjectDocument.TscEdit.SafetyAliasDevices.Where(ad => ad.GroupNode.ID == groupNode.ID).OrderBy(ad => ad.SdsId).ToList();  

                // 2. Safety-Devices auch in LocalSafetyAliasDevices werden zu einer Tabelle in der Gruppe hinzu gefügt
                List<SafetyAliasDevice> localSafetyAliasDevices = mSafetyProjectDocument.TscEdit.LocalSafetyAliasDevices.ToList();   

                // 3. StandardAliasDevices sortieren mit Filter nach "Gruppe"
                List<StandardAliasDevice> standardAliasDevices = mSafetyProjectDocument.SafetyProjectNode.AliasDeviceDirectory.GetStandardAliasDevices(groupNode).OrderBy(alias => alias.Name).ToList();

                // Because the local list is not filtered by group here, any local device makes
                // this check pass for every group. The per-group test for local devices is made in
                // step 5.
                if (safetyAliasDevices.Count + localSafetyAliasDevices.Count + standardAliasDevices.Count > 0)
                {
                    CreateGroupPage(safety);

                    AliasDevicePage newPdfPage = null;

                    // 4. SafetyAliasDevices durchlaufen und die Pdf-Page erstellen                        
                    foreach (SafetyAliasDevice aliasDevice in safetyAliasDevices)
                    {
                        // The false argument starts a first device page; continuation pages are
                        // created with true. The device bookmark becomes mOutlineNetwork for this
                        // device.
                        newPdfPage = new AliasDevicePage(mSafetyProjectDocument, aliasDevice, false);
                        newPdfPage.Draw();
                        mOutlineNetwork = mOutlineGroup.Outlines.Add(aliasDevice.Name, newPdfPage.Page, true, PdfOutlineStyle.Bold, XColors.Black);
                        mSafetyProjectDocument.PdfLinkInfos.GetPdfLinkInfo(aliasDevice).PrintedObject = newPdfPage;
                        // The parameter list continues on the device page that was just drawn. If
                        // it overflows, newPdfPage is replaced through ref. If parameters were
                        // written, the last page is already handed over and newPdfPage is null.
                        CreateSafetyParameterPage(aliasDevice, ref newPdfPage);
                        Dispose(newPdfPage);
                        // The reference table for the device is built after the device and
                        // parameter pages have been handed over, so it follows them in PdfPages.
                        CreateSafetyAliasDeviceTablePage(aliasDevice);
                    }

                    // 5. LocalSafetyAliasDevices durchlaufen und die Pdf-Page erstellen                        
                    foreach (SafetyAliasDevice aliasDevice in localSafetyAliasDevices)
                    {
                        // Only local devices whose group node is this group's folder node are
                        // printed.
                        if (aliasDevice.GroupNode == mSafetyDsl.GetFolderNodeByModel(safety))
                        {
                            // Writes the target system's FSoE address into the alias device object
                            // itself before drawing, so the page shows that address.
                            aliasDevice.SafeAddress = (uint)mSafetyProjectDocument.TscEdit.FsoeAddress;
                            newPdfPage = new AliasDevicePage(mSafetyProjectDocument, aliasDevice, false);
                            newPdfPage.Draw();
                            mOutlineNetwork = mOutlineGroup.Outlines.Add(aliasDevice.Name, newPdfPage.Page, true, PdfOutlineStyle.Bold, XColors.Black);
                            mSafetyProjectDocument.PdfLinkInfos.GetPdfLinkInfo(aliasDevice).PrintedObject = newPdfPage;
                            CreateSafetyParameterPage(aliasDevice, ref newPdfPage);
                            Dispose(newPdfPage);
                            CreateSafetyAliasDeviceTablePage(aliasDevice);
                            // Local devices also get a process image table, printed after their
                            // reference table.
                            CreateInternalProcessImageInfoDataTablePage(aliasDevice);
                        }
                    }

                    // 6. StandardAliasDevices in einer Tabelle eintragen
                    if (standardAliasDevices.Count > 0)
                        StandardAliasDeviceTablePage(standardAliasDevices, safety);
                }
            }
        }

        private void CreateSafetyParameterPage(SafetyAliasDevice aliasDevice, ref AliasDevicePage newPdfPage)
        {
            int lineCount = 0;
            double maxTextLength = 0;

            // When no parameters are available, the device page is left untouched and the caller's
            // Dispose hands it over.
            if(aliasDevice.CanGetDocumentationParameters())
            {
                IList<String> subParamNames, subParamValues;
                aliasDevice.GetDocumentationParameters(out subParamNames, out subParamValues);

                if (subParamNames != null && subParamValues != null)
                {
                    if (subParamNames.Count > 0 && subParamValues.Count > 0)
                    {
                        // The column width is measured from the parameter values on the current
                        // page's graphics, and the same width is used for every row, including
                        // rows on continuation pages.
                        maxTextLength = newPdfPage.GetMaxTextLength(subParamValues, newPdfPage.Gfx);
                        // The heading starts at the first free line of the device page, so the
                        // parameters follow the device data drawn by Draw.
                        lineCount = newPdfPage.LineCount;
                        newPdfPage.AddEntry(mResources.GetString("PDF_SafeParameter"), lineCount);
                        lineCount++;

                        // Names and values are paired by index. subParamValues must have at least
                        // as many entries as subParamNames, or the indexer throws.
                        for (Int32 param = 0; param < subParamNames.Count; param++)
                        {
                            CanUseCurrentSafetyParameterPage(ref lineCount, ref newPdfPage, aliasDevice);

                            newPdfPage.AddEntry(subParamValues[param], subParamNames[param], lineCount, maxTextLength);

                            lineCount++;
                        }
                        // The last page is handed to Dispose here and newPdfPage is cleared, so the
                        // caller's Dispose does not add the same page to PdfPages a second time.
                        lineCount = 0;
                        Dispose(newPdfPage);
                        newPdfPage = null;
                    }
                }
            }
        }

        private void CanUseCurrentSafetyParameterPage(ref int lineCount, ref AliasDevicePage newPdfPage, SafetyAliasDevice aliasDevice)
        {
            // Allows up to 51 lines on a page, 0 to 50. At lineCount 51 the full page is handed
            // over and a continuation page is started.
            if (lineCount > 50)
            {
                Dispose(newPdfPage);
                newPdfPage = new AliasDevicePage(mSafetyProjectDocument, aliasDevice, true);

                lineCount = newPdfPage.LineCount;
                lineCount = lineCount + 2;                
            }
        }

        // Referenztabelle
        private void CreateSafetyAliasDeviceTablePage(SafetyAliasDevice aliasDevice)
        {
            Func<int, PdfPageBase> newPdfPage;
            // The lambda captures aliasDevice. These pages get no bookmark or link registration,
            // so they are reached only through the device bookmark.
            newPdfPage = new Func<int, PdfPageBase>(tableNum => new SafetyDeviceTablePage(mSafetyProjectDocument, aliasDevice));
            ITable table = new TablePage(newPdfPage);
            foreach (PdfPageBase pdfPage in table.NewPdfPages)
            {
                Dispose(pdfPage);
            }
            table.NewPdfPage.Gfx.Dispose();
        }

        // Prozessabbild
        private void CreateInternalProcessImageInfoDataTablePage(SafetyAliasDevice aliasDevice)
        {
            if (mSafetyProjectDocument.PdfLinkBaseInfoList.LocalSafeProcessImageTabViewModels.Count > 0)
            {
                // Uses Item1 of the first entry whose Item2 is this device. If that value is null,
                // no table is printed.
                var localSafeProcessImage =
                mSafetyProjectDocument.PdfLinkBaseInfoList.LocalSafeProcessImageTabViewModels.FirstOrDefault(x => x.Item2 == aliasDevice).Item1;
                if (localSafeProcessImage != null)
                {
                    Func<int, PdfPageBase> newPdfPage;
                    newPdfPage = new Func<int, PdfPageBase>(tableNum => InternalProcessImageInfoDataTablePage.FactoryMethod(mSafetyProjectDocument, aliasDevice, localSafeProcessImage, tableNum));
                    ITable table = new TablePage(newPdfPage);
                    foreach (PdfPageBase pdfPage in table.NewPdfPages)
                    {
                        Dispose(pdfPage);
                    }
                    table.NewPdfPage.Gfx.Dispose();
                }
            }                        
        }

        private void CreateVariablePages()
        {
            CreateContentPages();

            // The global table section is printed only when at least one global variable list has
            // entries.
            if(mSafetyProjectDocument.SafetyProjectNode.GlobalVariablesDirectory.GlobalVariableLists.Any(x => x.Count > 0))
            {
                CreateGlobalVariableTablePage();
            }          

            foreach (SafetyApplication safety in mSafetys)
            {
                // Every group gets a group page, even one without local variables. The local table
                // is added only when the group has variables.
                CreateGroupPage(safety);

                if (safety.Variables.Count > 0)
                {
                    CreateLocalVariableTablePage(safety);
                }
            }
        }
        
        private void CreateGlobalVariableTablePage()
        {
            // This page is created but not drawn here. It is only collected, and it anchors the
            // global variables bookmark and the link under the table heading.
            PdfPageBase newPdfPage = new GlobalVariableTablePage(mSafetyProjectDocument);
            Dispose(newPdfPage);
            mOutlineGroup = mOutlineOverview.Outlines.Add(mResources.GetString("PDF_GlobalVariablesTable"), newPdfPage.Page, true, PdfOutlineStyle.Bold, XColors.Black);
            mSafetyProjectDocument.PdfLinkInfos.GetPdfLinkInfo(mResources.GetString("PDF_GlobalVariablesTable")).PrintedObject = newPdfPage;

            {
                var globalVariableLists = mSafetyProjectDocument.SafetyProjectNode.GlobalVariablesDirectory.GlobalVariableLists;
                if (globalVariableLists != null)
                {
                    // Each list gets its own TablePage section. Every list, including empty ones,
                    // gets a bookmark under the global heading.
                    if (globalVariableLists.Any(x => x.Count > 0))
                    {
                        foreach (GlobalVariableList globals in globalVariableLists)
                        {
                            Func<int, PdfPageBase> newPdfPage2;
                            newPdfPage2 = new Func<int, PdfPageBase>(tableNum => new GlobalVariableTablePage(mSafetyProjectDocument, globals));

                            ITable table = new TablePage(newPdfPage2);

                            int subTablePageNumber = 0;
                            foreach (PdfPageBase pdfPage in table.NewPdfPages)
                            {
                                if (subTablePageNumber == 0)
                                {
                                    mOutlineNetwork = mOutlineGroup.Outlines.Add(globals.VariableContainerName, pdfPage.Page, true, PdfOutlineStyle.Bold, XColors.Black);
                                    subTablePageNumber++;
                                }

                                // Each global variable on a page is registered to that exact page,
                                // so links resolve to the right continuation page of a long table.
                                foreach (PdfLinkBase pdfLinkBase in pdfPage.LinkBaseItems)
                                {
                                    GlobalVariable globalVariable = pdfLinkBase.LinkObject as GlobalVariable;
                                    if (globalVariable != null)
                                    {
                                        mSafetyProjectDocument.PdfLinkInfos.GetPdfLinkInfo(globalVariable).PrintedObject = pdfPage;
                                    }
                                }
                                Dispose(pdfPage);
                            }
                            table.NewPdfPage.Gfx.Dispose();
                        }
                    }
                }
            }
        }

        private void CreateLocalVariableTablePage(SafetyApplication safety)
        {
            Func<int, PdfPageBase> newPdfPage2;
            newPdfPage2 = new Func<int, PdfPageBase>(tableNum => new LocalVariableTablePage(mSafetyProjectDocument, safety));
            ITable table = new TablePage(newPdfPage2);

            int subTablePageNumber = 0;
            foreach (PdfPageBase pdfPage in table.NewPdfPages)
            {
                if (subTablePageNumber == 0)
                {
                    mOutlineNetwork = mOutlineGroup.Outlines.Add(mResources.GetString("PDF_LocalVariablesTable"), pdfPage.Page, true, PdfOutlineStyle.Bold, XColors.Black);
                    subTablePageNumber++;
                }

                // As with global variables, each local variable is linked to the sub-page it is
                // printed on.
                foreach (PdfLinkBase pdfLinkBase in pdfPage.LinkBaseItems)
                {
                    Variable variable = pdfLinkBase.LinkObject as Variable;
                    if (variable != null)
                    {
                        mSafetyProjectDocument.PdfLinkInfos.GetPdfLinkInfo(variable).PrintedObject = pdfPage;
                    }
                }
                Dispose(pdfPage);
            }
            table.NewPdfPage.Gfx.Dispose();
        }

        private void StandardAliasDeviceTablePage(List<StandardAliasDevice> standardAliasDevices, SafetyApplication safety)
        {
            // The group heading text is passed to every sub-page of the standard alias device
            // table.
            String objectLocation = mResources.GetString("PDF_TwinSAFEGroup") + " " + mSafetyDsl.GetModelName(safety);
            Func<int, PdfPageBase> newPdfPage;
            newPdfPage  = new Func<int, PdfPageBase>(tableNum => new StandardDeviceTablePage(mSafetyProjectDocument, objectLocation, standardAliasDevices));
            ITable table = new TablePage(newPdfPage);

            int subTablePageNumber = 0;
            foreach (PdfPageBase pdfPage in table.NewPdfPages)
            {
                if (subTablePageNumber == 0)
                {
                    mOutlineNetwork = mOutlineGroup.Outlines.Add(mResources.GetString("PDF_StandardAliasDevicesTable"), pdfPage.Page, true, PdfOutlineStyle.Bold, XColors.Black);
                    subTablePageNumber++;
                }

                // Each standard alias device is linked to the page it appears on. The table
                // bookmark itself points at the first page only.
                foreach (PdfLinkBase pdfLinkBase in pdfPage.LinkBaseItems)
                {
                    StandardAliasDevice standardDevice = pdfLinkBase.LinkObject as StandardAliasDevice;
                    if (standardDevice != null)
                    {
                        mSafetyProjectDocument.PdfLinkInfos.GetPdfLinkInfo(standardDevice).PrintedObject = pdfPage;
                    }
                }
                Dispose(pdfPage);
            }
            table.NewPdfPage.Gfx.Dispose();
        }

        private void CreateFunctionBlockPages()
        {
            CreateContentPages();
            // FbPerPageSelectIndex maps the selected setting to the number of function blocks per
            // form page, and mFunctionBlockPerPage must hold it before networks are printed.
            mFunctionBlockPerPage = PdfPrintHelper.FbPerPageSelectIndex[mDocumentationSetting.FbPerPage];
            // 1. Loop durch alle Gruppen
            foreach (SafetyApplication safety in mSafetys)
            {
                GlobalRefLinkResolver globalRefLinkResolver = null;
                GlobalVariableReferenceResolver globalVariableReferenceResolver = null;
                try
                {
                    // Resolvers are created only if the group has none. The local variables
                    // remember which ones were created here.
                    if (safety.GlobalRefLinkResolver == null)
                        safety.GlobalRefLinkResolver = globalRefLinkResolver = new GlobalRefLinkResolver(mSafetyProjectDocument.SafetyProjectNode);
                    if (safety.GlobalVariableReferenceResolver == null)
                        safety.GlobalVariableReferenceResolver = globalVariableReferenceResolver = new GlobalVariableReferenceResolver(mSafetyProjectDocument.SafetyProjectNode);

                    CreateGroupPage(safety);

                    // Schleife durch alle Netzwerke
                    foreach (Network network in safety.Networks)
                    {
                        // Networks with no function blocks get no network page and no bookmark.
                        if (network.FunctionBlockBases.Any())
                        {
                            CreateNetworkPage(network);
                            String objectLocation = mResources.GetString("PDF_TwinSAFEGroup") + " " + mSafetyDsl.GetModelName(safety) + "; "
                                                  + mResources.GetString("PDF_Network") + " " + network.NetworkName;

                            CreateFunctionBlockBasePage(network, objectLocation);
                        }
                    }
                    // After all networks, each group ends with its reference link table, then its
                    // comment table if the group has model element info.
                    CreateReferenceLinkTablePage(safety, mSafetyDsl.GetModelName(safety));

                    if (mSafetyProjectDocument.PdfLinkBaseInfoList.SafetyApplicationToModelElementInfo.ContainsKey(safety))
                    {
                        CreateCommentPage(safety, mSafetyDsl.GetModelName(safety));
                    }
                }
                finally
                {
                    // The finally block clears only the resolvers created by this loop, and also
                    // runs when printing throws. Resolvers that were already set stay on the
                    // group.
                    if (globalRefLinkResolver != null)
                        safety.GlobalRefLinkResolver = null;
                    if (globalVariableReferenceResolver != null)
                        safety.GlobalVariableReferenceResolver = null;
                }
            }
        }
        
        private void CreateFunctionBlockBasePage(Network net, String objectLocation)
        {
            if (mFunctionBlockPerPage > 1)
            {
                // Function blocks are taken in network order and split into chunks of
                // mFunctionBlockPerPage. Each chunk is sorted by OrderOfExecution only within
                // itself.
                foreach (List<FunctionBlockBase> fbList in PdfPrintHelper.ChunkBy(net.FunctionBlockBases.OfType<FunctionBlockBase>().ToList(), mFunctionBlockPerPage))
                {
                    PdfFunctionBlockHelper functionBlockBasePage = new PdfFunctionBlockHelper(mSafetyProjectDocument, fbList.OrderBy(x => x.OrderOfExecution).ToList());

                    // The helper's base pages are chunked again by the same size. Each resulting
                    // chunk becomes one FunctionBlockForm page.
                    foreach (List<FunctionBlockBasePage> pdfFunctionBlockBasePage in PdfPrintHelper.ChunkBy(functionBlockBasePage.FunctionBlockBasePages.OfType<FunctionBlockBasePage>().ToList(), mFunctionBlockPerPage))
                    {
                        //--------------------------------------------------------------------------------------------------------------------------------------------
                        // Every new FB generates a new page
                        FunctionBlockForm newPdfPage = new FunctionBlockForm(mSafetyProjectDocument, pdfFunctionBlockBasePage, objectLocation, PdfSharp.PageOrientation.Landscape);
                        newPdfPage.Draw();

                        // Hier ist der Unterschied zu den andere Seiten, man muss die Links auf jede FB Seite verteilen...
                        //--------------------------------------------------------------------------------------------------------------------------------------------
                        foreach (var fbBase in fbList)
                        {
                            // Every function block in the chunk gets a bookmark on this form page.
                            // In the function block chapter each one also becomes mOutlineObj; in
                            // the user FB chapter they nest under the network's mOutlineObj.
                            if (mChapter == Chapter.FunctionBlocks)
                            {
                                mOutlineObj = mOutlineNetwork.Outlines.Add(fbBase.InstanceName, newPdfPage.Page, true, PdfOutlineStyle.Bold, XColors.Black);
                            }
                            else if (mChapter == Chapter.UserFBs)
                            {
                                mOutlineObj.Outlines.Add(fbBase.InstanceName, newPdfPage.Page, true, PdfOutlineStyle.Bold, XColors.Black);
                            }
                            mSafetyProjectDocument.PdfLinkInfos.GetPdfLinkInfo(fbBase).PrintedObject = newPdfPage;

                            //--------------------------------------------------------------------------------------------------------------------------------------------
                            // Hier muss man für das Objekt eine Seite generieren
                            if (!(fbBase.InPorts.Any(x => !string.IsNullOrEmpty(x.AssignedVariable)) ||
                                  fbBase.OutPorts.Any(x => !string.IsNullOrEmpty(x.AssignedVariable)) ||
                                  fbBase.InPorts.Any(x => x.SourceFunctionBlockPorts.Count > 0) ||
                                  fbBase.InPorts.Any(x => x.TargetFunctionBlockPorts.Count > 0) ||
                                  fbBase.OutPorts.Any(x => x.SourceFunctionBlockPorts.Count > 0) ||
                                  fbBase.OutPorts.Any(x => x.TargetFunctionBlockPorts.Count > 0)))
                                continue;

                            // A table page is printed only for blocks with an assigned variable or
                            // a connected port. Blocks without either are skipped by the continue
                            // above.
                            FunctionBlockBasePage newFunctionBlockBasePage = functionBlockBasePage.FunctionBlockBasePages.Find(x => x.FunctionBlockBase == fbBase);
                            if (newFunctionBlockBasePage != null)
                            {
                                FunctionBlockTablePage(fbBase, newFunctionBlockBasePage, objectLocation);
                            }
                        }
                        // The form is handed over after its blocks' table pages, so in PdfPages
                        // those table pages come before this form page.
                        Dispose(newPdfPage);
                    }
                }
            }
            else
            {
                // With one block per page, the whole network is sorted by OrderOfExecution and
                // each base page gets its own form.
                PdfFunctionBlockHelper functionBlockBasePage = new PdfFunctionBlockHelper(mSafetyProjectDocument,
                                                                                          net.FunctionBlockBases.OrderBy(x => x.OrderOfExecution).ToList());
                foreach (FunctionBlockBasePage pdfFunctionBlockBasePage in functionBlockBasePage.FunctionBlockBasePages)
                {
                    // Funktionsbaustein mit seinen Ports als FB-Definition-Tabelle generieren                        
                    FunctionBlockForm newPdfPage =
                        new FunctionBlockForm(mSafetyProjectDocument, pdfFunctionBlockBasePage, objectLocation, PdfSharp.PageOrientation.Landscape);
                    newPdfPage.Draw();

                    // Only base pages whose Rect equals Rects[0] or Rects[1] get a bookmark and a
                    // link. Base pages with any other Rect are printed without them.
                    if (pdfFunctionBlockBasePage.Rect == FunctionBlockBasePage.Rects[0] || pdfFunctionBlockBasePage.Rect == FunctionBlockBasePage.Rects[1])
                    {
                        if (mChapter == Chapter.FunctionBlocks)
                        {
                            mOutlineObj = mOutlineNetwork.Outlines.Add(pdfFunctionBlockBasePage.FunctionBlockBase.InstanceName, newPdfPage.Page, true, PdfOutlineStyle.Bold, XColors.Black);
                        }
                        else if (mChapter == Chapter.UserFBs)
                        {
                            mOutlineObj.Outlines.Add(pdfFunctionBlockBasePage.FunctionBlockBase.InstanceName, newPdfPage.Page, true, PdfOutlineStyle.Bold, XColors.Black);
                        }
                        mSafetyProjectDocument.PdfLinkInfos.GetPdfLinkInfo(pdfFunctionBlockBasePage.FunctionBlockBase).PrintedObject = newPdfPage;
                    }
                    // Here the form is handed over before its table page, unlike the chunked
                    // branch.
                    Dispose(newPdfPage);

                    //--------------------------------------------------------------------------------------------------------------------------------------------
                    // Hier muss man für das Objekt eine Seite generieren
                    if (!(pdfFunctionBlockBasePage.FunctionBlockBase.InPorts.Any(x => !string.IsNullOrEmpty(x.AssignedVariable)) ||
                          pdfFunctionBlockBasePage.FunctionBlockBase.OutPorts.Any(x => !string.IsNullOrEmpty(x.AssignedVariable)) ||
                          pdfFunctionBlockBasePage.FunctionBlockBase.InPorts.Any(x => x.SourceFunctionBlockPorts.Count > 0) ||
                          pdfFunctionBlockBasePage.FunctionBlockBase.InPorts.Any(x => x.TargetFunctionBlockPorts.Count > 0) ||
                          pdfFunctionBlockBasePage.FunctionBlockBase.OutPorts.Any(x => x.SourceFunctionBlockPorts.Count > 0) ||
                          pdfFunctionBlockBasePage.FunctionBlockBase.OutPorts.Any(x => x.TargetFunctionBlockPorts.Count > 0)))
                        continue;
                    // The same port test as in the chunked branch decides whether a table page
                    // follows.
                    FunctionBlockTablePage(pdfFunctionBlockBasePage.FunctionBlockBase, pdfFunctionBlockBasePage, objectLocation);
                }
            }
        }


        private void FunctionBlockTablePage(FunctionBlockBase fb, FunctionBlockBasePage fbPage, String objectLocation)
        {
            // Nothing is printed when both MaxI and MaxO are zero.
            if (fbPage.MaxI != 0 || fbPage.MaxO != 0)
            {
                Func<int, PdfPageBase> newPdfPage;
                newPdfPage = new Func<int, PdfPageBase>(tableNum => new FunctionBlockTablePage(mSafetyProjectDocument, fb, fbPage, objectLocation));
                ITable table = new TablePage(newPdfPage);
                foreach (PdfPageBase pdfPage in table.NewPdfPages)
                {
                    Dispose(pdfPage);
                }
                table.NewPdfPage.Gfx.Dispose();
            }
        }

        private void CreateUserFunctionBlockPages()
        {
            CreateContentPages();
            // Library sections come first. Each sets mOutlineGroup to its library bookmark, and
            // the library's user FBs nest beneath it.
            if (mSafetyProjectDocument.SafetyProjectNode.UserFbLibraryHandler.UsedUserFbLibraries.Count > 0)
            {
                CreateUserFbLibrary();
            }
            // The per-page count is set after the library definition pages, which do not use it,
            // and before any network pages.
            mFunctionBlockPerPage = PdfPrintHelper.FbPerPageSelectIndex[mDocumentationSetting.FbPerPage];
            // 1. Loop durch alle Gruppen
            foreach (KeyValuePair<String, SafetyApplication> keyValuePair in mSchematicSafetys)
            {
                // The definition pages set mOutlineGroup to this user FB's definition bookmark,
                // and the diagram bookmark below nests under it.
                CreateUserFBDefinitionPages(keyValuePair.Key, keyValuePair.Value);

                PdfLayoutHelper pdfLayout = new PdfLayoutHelper(keyValuePair.Value, mSafetyProjectDocument);

                int count = 0;
                foreach (PdfDrawLayout pdfLayoutElement in pdfLayout.PdfDiagramLayoutList)
                {
                    // Diagram pages are labelled with the user FB name. Only the first becomes
                    // mOutlineNetwork and is registered under the UserFbId string.
                    PdfPageBase newPdfPage = new SafetyApplicationDiagramPage(mSafetyProjectDocument, keyValuePair.Value, mResources.GetString("PDF_UserFb") + " " + keyValuePair.Key, pdfLayoutElement.XForm);
                    newPdfPage.Draw();
                    Dispose(newPdfPage);
                    if (count == 0)
                    {
                        mOutlineNetwork = mOutlineGroup.Outlines.Add(mResources.GetString("PDF_UserFb") + " " + keyValuePair.Key, newPdfPage.Page, true, PdfOutlineStyle.Bold, XColors.Black);
                        mSafetyProjectDocument.PdfLinkInfos.GetPdfLinkInfo(keyValuePair.Value.UserFbId.ToString()).PrintedObject = newPdfPage;
                        count++;
                    }
                }

                // Schleife durch alle Netzwerke
                foreach (Network network in keyValuePair.Value.Networks)
                {
                    // Unlike the function block chapter, networks here get a network page even
                    // when they hold no function blocks.
                    CreateNetworkPage(network);
                    String objectLocation = mResources.GetString("PDF_UserFb") + " " + keyValuePair.Key;

                    CreateFunctionBlockBasePage(network, objectLocation);
                }
                CreateReferenceLinkTablePage(keyValuePair.Value, keyValuePair.Key);

                if (mSafetyProjectDocument.PdfLinkBaseInfoList.SafetyApplicationToModelElementInfo.ContainsKey(keyValuePair.Value))
                {
                    CreateCommentPage(keyValuePair.Value, keyValuePair.Key);
                }
            }
        }

        private void CreateUserFbLibrary()
        {
            foreach (var userFbLibrary in mSafetyProjectDocument.SafetyProjectNode.UserFbLibraryHandler.UsedUserFbLibraries)
            {
                Func<int, PdfPageBase> newPdfPage;
                newPdfPage = new Func<int, PdfPageBase>(tableNum => new UserFbLibraryPage(mSafetyProjectDocument, userFbLibrary));
                ITable table = new TablePage(newPdfPage);

                int subTablePageNumber = 0;
                foreach (PdfPageBase pdfPage in table.NewPdfPages)
                {
                    if (subTablePageNumber == 0)
                    {
                        // The bookmark text joins the heading, the library name and the version.
                        // This bookmark becomes the parent for the library's user FB definition
                        // bookmarks.
                        mOutlineGroup = mOutlineOverview.Outlines.Add(mResources.GetString("PDF_UserFbLibrary_Colon") + " " + userFbLibrary.Name + " " + userFbLibrary.Version, pdfPage.Page, true, PdfOutlineStyle.Bold, XColors.Black);
                        subTablePageNumber++;
                        mSafetyProjectDocument.PdfLinkInfos.GetPdfLinkInfo(userFbLibrary).PrintedObject = pdfPage;
                    }
                    Dispose(pdfPage);
                }
                table.NewPdfPage.Gfx.Dispose();

                foreach (var value in userFbLibrary.UserFbs)
                {
                    // Library user FBs are labelled with their name and a localized library
                    // suffix, and use the overload that nests under the library bookmark.
                    CreateUserFBDefinitionPages(value.Name + " (" + mResources.GetString("PDF_Library") + ")", value.Model, userFbLibrary, value);
                }
            }
        }

        private void CreateUserFBDefinitionPages(String ufbName, SafetyApplication safetyUfb)
        {
            // One form page per definition page, in portrait orientation. Only the first page gets
            // a top-level bookmark, which replaces mOutlineGroup, and only it is linked to the
            // user FB model.
            UserFbDefinitionHelper userFbDefinitionBasePage = new UserFbDefinitionHelper(mSafetyProjectDocument, safetyUfb, ufbName);
            int count = 0;
            foreach (var pdfFunctionBlockBasePage in userFbDefinitionBasePage.UserFbDefinitionPages)
            {
                //--------------------------------------------------------------------------------------------------------------------------------------------
                // Every new FB generates a new page
                FunctionBlockForm newPdfPage = new FunctionBlockForm(mSafetyProjectDocument, pdfFunctionBlockBasePage, ufbName, PdfSharp.PageOrientation.Portrait);
                newPdfPage.Draw();

                if (count == 0)
                {
                    mOutlineGroup = mOutlineOverview.Outlines.Add(mResources.GetString("PDF_UserFbDefinition") + " " + ufbName, newPdfPage.Page, true, PdfOutlineStyle.Bold, XColors.Black);
                    count++;
                    mSafetyProjectDocument.PdfLinkInfos.GetPdfLinkInfo(safetyUfb).PrintedObject = newPdfPage;
                }
                Dispose(newPdfPage);
            }
        }

        private void CreateUserFBDefinitionPages(String ufbName, SafetyApplication safetyUfb, Privalix.SALDesigner.TC3CustomCode.SafetyProject.UserFbLibraryHandling.UserFbLibrary userFbLibrary, Privalix.SALDesigner.TC3CustomCode.SafetyProject.UserFbLibraryHandling.LibraryUserFbData libraryUserFbData)
        {
            UserFbDefinitionHelper userFbDefinitionBasePage = new UserFbDefinitionHelper(mSafetyProjectDocument, safetyUfb, ufbName, userFbLibrary, libraryUserFbData);
            int count = 0;
            foreach (var pdfFunctionBlockBasePage in userFbDefinitionBasePage.UserFbDefinitionPages)
            {
                //--------------------------------------------------------------------------------------------------------------------------------------------
                // Every new FB generates a new page
                FunctionBlockForm newPdfPage = new FunctionBlockForm(mSafetyProjectDocument, pdfFunctionBlockBasePage, ufbName, PdfSharp.PageOrientation.Portrait);
                newPdfPage.Draw();

                //--------------------------------------------------------------------------------------------------------------------------------------------
                if (count == 0)
                {
                    // With a library, the bookmark nests under the library's mOutlineGroup and
                    // becomes mOutlineNetwork. Without one, it becomes a new top-level
                    // mOutlineGroup, as in the other overload.
                    if(userFbLibrary != null)
                        mOutlineNetwork = mOutlineGroup.Outlines.Add(mResources.GetString("PDF_UserFbDefinition") + " " + ufbName, newPdfPage.Page, true, PdfOutlineStyle.Bold, XColors.Black);
                    else
                        mOutlineGroup = mOutlineOverview.Outlines.Add(mResources.GetString("PDF_UserFbDefinition") + " " + ufbName, newPdfPage.Page, true, PdfOutlineStyle.Bold, XColors.Black);
                    count++;
                    mSafetyProjectDocument.PdfLinkInfos.GetPdfLinkInfo(safetyUfb).PrintedObject = newPdfPage;
                }
                Dispose(newPdfPage);
            }
        }

        private void CreateReferenceLinkTablePage(SafetyApplication safety, String groupName)
        {
            Func<int, PdfPageBase> newPdfPage;
            // groupName is a group's model name in the function block chapter and a user FB name
            // in the user FB chapter.
            newPdfPage = new Func<int, PdfPageBase>(tableNum => new ReferenceLinkTablePage(mSafetyProjectDocument, groupName, safety));
            ITable table = new TablePage(newPdfPage);
            int subTablePageNumber = 0;
            foreach (PdfPageBase pdfPage in table.NewPdfPages)
            {
                if (subTablePageNumber == 0)
                {
                    mOutlineNetwork = mOutlineGroup.Outlines.Add(mResources.GetString("PDF_ReferenceLinkTable_Colon") + " " + groupName, pdfPage.Page, true, PdfOutlineStyle.Bold, XColors.Black);
                    subTablePageNumber++;
                    // The link key joins safety.Id and groupName, so the same group printed under
                    // a different name gets a different key.
                    mSafetyProjectDocument.PdfLinkInfos.GetPdfLinkInfo(safety.Id.ToString() + groupName).PrintedObject = pdfPage;
                }
                Dispose(pdfPage);
            }
            table.NewPdfPage.Gfx.Dispose();
        }

        private void CreateCommentPage(SafetyApplication safety, String groupName)
        {
            Func<int, PdfPageBase> newPdfPage;
            newPdfPage = new Func<int, PdfPageBase>(tableNum => new CommentTablePage(mSafetyProjectDocument, groupName, safety));
            ITable table = new TablePage(newPdfPage);
            int subTablePageNumber = 0;
            foreach (PdfPageBase pdfPage in table.NewPdfPages)
            {
                if (subTablePageNumber == 0)
                {
                    mOutlineNetwork = mOutlineGroup.Outlines.Add(mResources.GetString("PDF_Comment_Colon") + " " + groupName, pdfPage.Page, true, PdfOutlineStyle.Bold, XColors.Black);
                    // The comment table is registered under safety.Id joined with safety.Crc,
                    // which is a different key from the reference table's.
                    mSafetyProjectDocument.PdfLinkInfos.GetPdfLinkInfo(safety.Id.ToString() + safety.Crc.ToString()).PrintedObject = pdfPage;
                    subTablePageNumber++;
                }
                Dispose(pdfPage);
            }
            table.NewPdfPage.Gfx.Dispose();
        }

        /// <summary>
        /// Despite the name, this does not dispose the page. It collects the page into PdfPages and
        /// releases only its Gfx drawing context. A null page is ignored, which lets callers pass a
        /// page variable that was already cleared.
        /// </summary>
        private void Dispose(PdfPageBase newPdfPage)
        {
            if (newPdfPage != null)
            {
                // The page is added before Gfx is disposed, and the order of these calls across
                // the class sets the page order in PdfPages.
                mPdfPages.Add(newPdfPage);
                newPdfPage.Gfx.Dispose();
            }
        }
    }
}
