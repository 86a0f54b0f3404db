using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.IO;

using Privalix.SALDesigner.TC3CustomCode.SafetyProject.ApplicationLanguageHandling;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling;
using FenteFen.SALDesigner.SafetyApplicationLanguage.DslPackage.Print;

using PdfSharp.Drawing;
using PdfSharp.Pdf;

using TwinCAT.XAE.Automation;

using Bitmap = System.Drawing.Bitmap;
using Microsoft.VisualStudio;
using Diag = System.Diagnostics.Debug;

#region Documentation and header
/*  @file: SafetyProjectDocument.cs
 *  @brief: Implements SafetyProjectDocument class
 *
 *  -----------------------------------------------------------------<P2>
 *
 *  At the time this code was written:
 *      TwinCAT.......: 3.1.4020.24
 *      XAE Shell.....: 15.0.26430.13 D15Rel
 *      Target System.: 4024.0
 *      Target Hw.....: 00FA3F9A, CX5230:
 *      Adapter.......: MS KL6023
 *      OS............: Win32NT 6.2.9200.0 /  Windows 8 64-bit
 *
 *  In the case of any later change of the TwinCAT versions
 *  contained in this list above, this historical information are to be left
 *  as they are and should not be altered. This allows an evaluation of 
 *  condition on which a code has been working.
 *  If new system releases cause that code need to be adapted to 
 *  these new conditions or the new environment, then such changes should be 
 *  documented in a new upper info paragraph as the one above.
 *
 *  An error caused by a difference in the versions of the TwinCAT base and/or
 *  tools is therefore quicker to detect.
 *    
 ****   P3.6  ************************************************************
 */
#endregion

// ** Namespace declaration ***********************************************
namespace FenteFen.SALDesigner.SafetyApplicationLanguage.DslPackage
{    
    #region Documentation
    /*! 
    \brief Manages the document structure of a SafetyProject to Pdf conversion\n
    see:\n
    -- \ref beckSafetyProjectDocument70d551326724c869e56b70ea6d9ded48
    \date 30.07.2018 15:47:23
    \see \ref beckSafetyProjectDocumentf2f1394995455e2dbcfe910bae449afa
    */
    #endregion
    public class SafetyProjectDocument
    {
        // ** Private Data **********************************************
        #region Documentation
        /*! 
        \brief The complete document consisting of PdfChapter classes
        */   
        #endregion
        private List<PdfChapter> mPdfChapters;

        #region Documentation
        /*! 
        \brief The current SafetyProjectNode
        */   
        #endregion
        private SafetyProjectNode mSafetyProjectNode;
        
        #region Documentation
        /*! 
        \brief The current PdfDocument
        */   
        #endregion
        private PdfDocument mPdfDocument;

        #region Documentation
        /*! 
        \brief Collection of processes with indices and timer settings for each
        */   
        #endregion
        private PdfLinkBaseInfoList mPdfLinkBaseInfoList;

        #region Documentation
        /*! 
        \brief Document relative link information
        */   
        #endregion
        private PdfLinkInfos mPdfLinkInfos;
        #region Documentation
        /*! 
        \brief Document relative image information
        */   
        #endregion
        private PdfImageInfos mPdfImageInfos;
        #region Documentation
        /*! 
        \brief Document relative string information
        */   
        #endregion
        private PdfStringInfos mPdfStringInfos;
        /// <summary>
        /// Created in the constructor with this document passed in, before the link base list,
        /// which receives it.
        /// </summary>
        private PdfTCatSysManagerInfos mPdfTCatSysManagerInfos;

        #region Documentation
        /*! 
        \brief The target system configuration for this document
        */   
        #endregion
        private TargetSystemConfigHSafetyPLC mTscEdit;

        #region Documentation
        /*! 
        \brief Property to access the safety DSL functions
        */   
        #endregion
        private SafetyDsl mSafetyDsl;

        #region Documentation
        /*! 
        \brief The company logo as a XImage
        */   
        #endregion
        private XImage mCompanyLogo;
        #region Documentation
        /*!
        \brief The final page number of the document
        */
        #endregion
        private int mLastPageNumber;
        #region Documentation
        /*! 
        \brief Resources from PrintDocumentDialog for translation
        */   
        #endregion
        private ComponentResourceManager mResources;

        #region Documentation
        /*! 
        \brief Tuple with: MsProject Id and MsProject name in order
        */   
        #endregion
        private Tuple<int, string> mMsProjectData;

        // ** Public Properties **********************************************
        #region Documentation
        /*!
        \brief Read/Write property for storing the documentaton settings at the SafetyProjectNode
        */
        #endregion
        public DocumentationSetting DocumentationSetting { get; set; }

        #region Documentation
        /*!
        \brief Read/Write property to get the PdfChapter collection and 
        to set the value from CreateDocument() of the PrintDocumentDialog. 
        */
        #endregion
        public List<PdfChapter> PdfChapters
        {
            get
            {
                return this.mPdfChapters;
            }
            set
            {
                this.mPdfChapters = value;
            }
        }

        #region Documentation
        /*!
        \brief Read/Write property to get the current SafetyProjectNode and
        to set the value from CreateDocument() of the PrintDocumentDialog. 
        */
        #endregion
        public SafetyProjectNode SafetyProjectNode
        {
            get
            {
                return this.mSafetyProjectNode;
            }
            set
            {
                this.mSafetyProjectNode = value;
            }
        }

        #region Documentation
        /*!
        \brief Read/Write property to get the current document object and 
        to set the value from CreateDocument() of the PrintDocumentDialog. 
        */
        #endregion
        public PdfDocument PdfDocument
        {
            get
            {
                return this.mPdfDocument;
            }
            set
            {
                this.mPdfDocument = value;
            }
        }

        #region Documentation
        /*!
        \brief Read/Write property to get the PdfLinkInfos collection and 
        to set the value from CreateDocument() of the PrintDocumentDialog. 
        */
        #endregion
        public PdfLinkBaseInfoList PdfLinkBaseInfoList
        {
            get
            {
                return this.mPdfLinkBaseInfoList;
            }
            set
            {
                this.mPdfLinkBaseInfoList = value;
            }
        }   

        #region Documentation
        /*!
        \brief Read/Write property to get the PdfLinkInfos collection and 
        to set the value from CreateDocument() of 
        CreateLinks and RemoveLinks from the PrintDocumentDialog. 
        */
        #endregion
        public PdfLinkInfos PdfLinkInfos
        {
            get
            {
                return this.mPdfLinkInfos;
            }
            set
            {
                this.mPdfLinkInfos = value;
            }
        }

        #region Documentation
        /*!
        \brief Read/Write property to get the PdfImageInfos collection and 
        to set the value from CreateDocument() of 
        CreateLinks and RemoveLinks from the PrintDocumentDialog. 
        */
        #endregion
        public PdfImageInfos PdfImageInfos
        {
            get
            {
                return this.mPdfImageInfos;
            }
            set
            {
                this.mPdfImageInfos = value;
            }
        }

        #region Documentation
        /*!
        \brief Read/Write property to get the PdfStringInfos collection and 
        to set the value from CreateDocument() of 
        CreateLinks and RemoveLinks from the PrintDocumentDialog. 
        */
        #endregion
        public PdfStringInfos PdfStringInfos
        {
            get
            {
                return this.mPdfStringInfos;
            }
            set
            {
                this.mPdfStringInfos = value;
            }
        }

        #region Documentation
        /*!
        \brief Read/Write property to get the PdfTCatSysManagerInfos collection and 
        to set the value from CreateDocument() of 
        CreateLinks and RemoveLinks from the PrintDocumentDialog. 
        */
        #endregion
        public PdfTCatSysManagerInfos PdfTCatSysManagerInfos
        {
            get
            {
                return this.mPdfTCatSysManagerInfos;
            }
            set
            {
                this.mPdfTCatSysManagerInfos = value;
            }
        }

        #region Documentation
        /*!
        \brief Read only propery of the given safety configuration for the safety project.
        */   
        #endregion
        public TargetSystemConfigHSafetyPLC TscEdit
        {
            get
            {
                return this.mTscEdit;
            }
        }       
  
        #region Documentation
        /*!
        \brief Read only propery for the document to access the safety application languge functions.
        */   
        #endregion
        public SafetyDsl SafetyDsl
        {
            get
            {
                return this.mSafetyDsl;
            }
        }

        #region Documentation
        /*!
        \brief Read/Write property to store the company logo to present it at the cover page
        */
        #endregion
        public XImage CompanyLogo
        {
            get
            {
                return this.mCompanyLogo;
            }
            set
            {
                this.mCompanyLogo = value;
            }
        }

        #region Documentation
        /*!
        \brief Read/Write property to get the global page number counter 
        if no pages are added it returns 0
        */
        #endregion
        public int LastPageNumber
        {
            get
            {
                // Both branches return the stored value; a count of 0 means no pages have been
                // added yet.
                if (this.mLastPageNumber != 0)
                {
                    return this.mLastPageNumber;
                }
                return 0;
            }
            set
            {
                this.mLastPageNumber = value;
            }
        }

        #region Documentation
        /*!
        \brief Read/Write property to get the resource manager for localization of documentation
        */
        #endregion
        public ComponentResourceManager Resources
        {
            get
            {
                return this.mResources;
            }
            set
            {
                this.mResources = value;
            }
        }

        #region Documentation
        /*!
        \brief Read/Write property to get the MsProject data
        */
        #endregion
        public Tuple<int, string> MsProjectData
        {
            get
            {
                return this.mMsProjectData;
            }
            set
            {
                this.mMsProjectData = value;
            }
        }


        // ** Public Methods **********************************************
        #region Documentation
        /*! 
        \brief The SafetyProjectDocument constructor collects all necessary information
        and divides the process into two major parts - architecture and layout. At first
        the architecure of the document is initiated and afterwards the layout will be applied.\n
        The document main structure can split into the following:\n
		(\image html DocumentStructure.bmp Root)\n
		This allows the processing of a wide variety of special cases.
        */   
        #endregion
        public SafetyProjectDocument(SafetyProjectNode safetyProjectNode, DocumentationSetting documentationSetting, Tuple<int, string> msProjectData, TargetSystemConfigHSafetyPLC tscEdit)
        {
            this.mSafetyProjectNode = safetyProjectNode;
            this.mTscEdit = tscEdit;
            // Needs a non-null tscEdit; a null one throws here, before any PDF object exists.
            this.mSafetyDsl = this.mTscEdit.ApplicationLanguage;
            this.mMsProjectData = msProjectData;
            this.mResources = new ComponentResourceManager(typeof(PrintDocumentDialog));
            this.DocumentationSetting = documentationSetting;

            // Without MsProject data the name is the node caption alone. With data it becomes, for
            // example, caption "Safety" and name "Line1" giving "Safety_[Line1]".
            this.DocumentationSetting.ProjectName = msProjectData == null ? this.mSafetyProjectNode.Caption : string.Format("{0}_[{1}]", this. mSafetyProjectNode.Caption, msProjectData.Item2);

            // All of these collections are created before the link base list and the logo, which
            // depend on them.
            PdfFontResolver.Install();
            this.mPdfDocument = new PdfDocument();
            this.mPdfLinkInfos = new PdfLinkInfos();
            this.mPdfImageInfos = new PdfImageInfos();
            this.mPdfStringInfos = new PdfStringInfos();
            this.mPdfTCatSysManagerInfos = new PdfTCatSysManagerInfos(this);
            this.mPdfChapters = new List<PdfChapter>();
            // The settings passed here already carry the adjusted ProjectName.
            this.mPdfLinkBaseInfoList = new PdfLinkBaseInfoList(this.mSafetyProjectNode, this.DocumentationSetting, this.mPdfTCatSysManagerInfos, this.mTscEdit);

            //1. Generate architecture
            mCompanyLogo = GetCompanyLogo(this.DocumentationSetting.CompanyLogo);
        }

        /// <summary>
        /// Checks the default or already stored logo to present
        /// </summary>
        private XImage GetCompanyLogo(string companyLogo)
        {
            Bitmap image = null;
            // The built-in logo is used when the setting is empty, equals the localized
            // default-logo name, or names a file that does not exist. Any other path is loaded
            // from disk and can still throw if the file is not a readable image.
            if (string.IsNullOrEmpty(companyLogo) || (companyLogo.CompareTo((string)this.mResources.GetString(@"PDF_Privalix")) == 0) || !File.Exists(companyLogo))
            {
                image = Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Images.Print_Privalix_Font;
            }
            else
            {
                image = new Bitmap(companyLogo);
            }
            return XImage.FromStream(PdfImageInfos.BitmapToSource(image));
        }

        #region Documentation
        /*! 
        \brief Public method to manage the creation of the document structure. It indicates if the process was successfully
        completed or not. \n
        see:\n
        -- \ref beckSafetyProjectDocument44056cb107ac24605ea7e1a9ecfec0a7 \n
        The document contents (chapter) are added in the following order:\n
		(\image html TargetSystemContentAdder.bmp Root)\n
		This allows the processing of a wide variety of special cases.
        */   
        #endregion
        public bool CreateDocument()
        {
            try
            {
                // Chapters are built inside the user FB handler's batch query context, and the
                // context is disposed even if building fails. Any exception becomes false, so the
                // caller gets no detail.
                using (this.SafetyProjectNode.UserFbHandler.GetBatchQueryContext())
                {
                    //2. Apply layout
                    AddChapter();
                    return true;
                }
            }
            catch
            {
                return false;
            }
        }

        #region Documentation
        /*! 
        \brief Public method to manage the creation of the document structure. It indicates if the process was successfully
        completed or not. \n
        see:\n
        -- \ref beckSafetyProjectDocument44056cb107ac24605ea7e1a9ecfec0a7 \n
        The document contents (chapter) are added in the following order:\n
		(\image html TargetSystemContentAdder.bmp Root)\n
		This allows the processing of a wide variety of special cases.\n\n
        This overload uses the error collection from the XmlCommandInterpreter for exception logging and the cmd to find the command.
        */   
        #endregion
        public bool CreateDocument(System.Xml.XPath.XPathNavigator cmd, IList<Exception> errors)
        {
            try
            {
                // This overload opens its batch context from the safety DSL instead of the user FB
                // handler. Failures are wrapped with the command and appended to errors, so errors
                // must not be null.
                using (this.mSafetyDsl.GetBatchQueryContext())
                {
                    //2. Apply layout
                    AddChapter();
                    return true;
                }
            }
            catch (Exception ex)
            {
                XmlAutomationException xaex = new XmlAutomationException(cmd, ex);
                errors.Add(xaex);
                return false;
            }
        }


        #region Documentation
        /*! 
        \brief The private method to add the content to the document. 
        The parameterization is done through the DocumentationSettings from the user interface.\n
        Within the PdfSharp project all page operations, including the drawing of graphics, images and text, 
        can only be performed on XGraphics instances. XGraphics objects are created with one of the static 
        XGraphics.From methodsgiven in the PagesStreams, and Interactivity chapter of the referenced user guide.
        [ PDFsharp - A .NET library for processing PDF. 2010. pp 40 Graphic Pages, Streams and Interactivity. 
        http://www.pdfsharp.net/wiki/PDFsharpSuccinct.ashx ]
        */   
        #endregion
        private void AddChapter()
        {
            // This array fixes the chapter order in the PDF. Each PdfChapter is built right away,
            // so reordering here changes both page order and build order. Calling this twice
            // appends the chapters a second time.
            foreach (Chapter chapter in new Chapter[] { Chapter.Title, 
                                                        Chapter.OverviewContent, 
                                                        Chapter.TargetSystem, 
                                                        Chapter.AliasDevices,
                                                        Chapter.Variables,
                                                        Chapter.FunctionBlocks,
                                                        Chapter.UserFBs})
            {
                mPdfChapters.Add(new PdfChapter(this, chapter));
            }
        }

        // -----------------------------------------------------------------
        #region Documentation
        /*! 
        \brief Public method to manage the hyperlink creation within the document structure.It indicates if the process was successfully
        completed or not. \n
        see:\n
        -- \ref beckSafetyProjectDocumentd12fda89a0fee73fc8818a3834b690ce
        */   
        #endregion
        public bool LinkDocument()
        {
            try
            {
                // Must follow CreateDocument, since it walks the pages the chapters created. With
                // no chapters it does nothing and still returns true.
                AddLink();
                return true;
            }
            catch
            {
                return false;
            }
        }

        #region Documentation
        /*! 
        \brief Public method to manage the hyperlink creation within the document structure.It indicates if the process was successfully
        completed or not. \n
        see:\n
        -- \ref beckSafetyProjectDocumentd12fda89a0fee73fc8818a3834b690ce \n
        This overload uses the error collection from the XmlCommandInterpreter for exception logging and the cmd to find the command.
        */   
        #endregion
        public bool LinkDocument(System.Xml.XPath.XPathNavigator cmd, IList<Exception> errors)
        {
            try
            {
                AddLink();
                return true;
            }
            catch (Exception ex)
            {
                XmlAutomationException xaex = new XmlAutomationException(cmd, ex);
                errors.Add(xaex);
                return false;
            }
        }

        #region Documentation
        /*! 
        \brief Manages the hyperlink creation 
        */
        #endregion
        private void AddLink()
        {
            foreach (PdfChapter chapter in this.mPdfChapters)
            {
                foreach (PdfPageBase pdfPage in chapter.PdfPages)
                {
                  // Links are added before the page form is drawn onto the page.
                  pdfPage.AddLink();
                  
                  using (XGraphics pdfXGraphics = XGraphics.FromPdfPage(pdfPage.Page))
                  {
                      //last chance to draw all operations
                      pdfXGraphics.DrawImage(pdfPage.XForm, 0.0, 0.0);
                  }             
                }
            }
        }
       
        #region Documentation
        /*! 
        \brief Public method to save the document to the given path. It indicates if the process was successfully
        completed or not. \n
        see:\n
        -- \ref beckSafetyProjectDocument1dec0945cfd1a29b70a5df5093b6b984
        */   
        #endregion
        public bool SaveDocument(string pdfPath)
        {
            bool ret = false;
            try
            {
                // A new path is saved directly. An existing file is overwritten only when it can
                // be opened for exclusive read/write. A locked file, or any save exception, gives
                // false.
                if (!File.Exists(pdfPath) || !IsFileInUse(pdfPath))
                {
                    mPdfDocument.Save(pdfPath);
                    ret = true;
                }
            }
            catch (Exception)
            {
                ret = false;
            }
            return ret;
        }

        #region Documentation
        /*! 
        \brief Checks whether the file at the given path is locked by another process.
        */   
        #endregion
        protected virtual bool IsFileInUse(string pdfPath)
        {
            var file = new FileInfo(pdfPath);

            FileStream stream = null;

            try
            {
                // FileShare.None gives exclusive access, so any other open handle makes the open
                // fail. The stream is closed right away, so this check keeps no lock.
                stream = file.Open(FileMode.Open, FileAccess.ReadWrite, FileShare.None);
            }
            catch (IOException)
            {
                //the file is unavailable because it is:
                //still being written to
                //or being processed by another thread
                //or does not exist (has already been processed)
                return true;
            }
            finally
            {
                if (stream != null)
                    stream.Close();
            }
            //file is not locked
            return false;
        }
    }
    
    #region Documentation
    /*! 
    \brief Provides the version information of the editor, the Safety-PLC and the engineering environment.
    \date 09.08.2018 13:29:44
    \see \ref beckSafetyProjectDocument443062a48d06a22a7ba2dd8d6c78a12c
  
    */   
    #endregion
    public static class SoftwareVersionsQuery
    { 
        #region Documentation
        /*!
        \brief Stores the version of this editor.
        */
        #endregion
        static Version verTsEditor = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version;
        
        #region Documentation
        /*!
        \brief Stores the version of the TwinCAT safety editor.
        */
        #endregion
        static Version verTcSafetyPlc = null;

        #region Documentation
        /*!
        \brief Stores the version of TwinCAT.
        */
        #endregion
        static Version verTcEngineering = GetSysManVersion();

        #region Documentation
        /*!
        \brief Retrieves the current version number of this specific editor instance 
        The query functions are used to determine the versions of the TwinSafe editor, the 
        TwinSafe runtime and the TwinCAT shell.

        \return version of the current editor instance in <tt>Major.Minor.Build.Revision</tt> format.       
        */
        #endregion
        public static Version GetTsEditorVersion()
        {
            // The assembly version of the code that holds this class.
            return verTsEditor;
        }

        #region Documentation
        /*!
        \brief Retrieves the major version number of this specific editor instance. The query functions are used to determine the 
        versions of the TwinSafe editor, the TwinSafe runtime and the TwinCAT shell.

        \return major version number of the current TwinSafe editor instance.       
        */
        #endregion
        public static int GetTsEditorMajorVersionNo()
        {
            return verTsEditor.Major;
        }

        #region Documentation
        /*!
		\brief Retrieves the minor version number of this specific editor instance. The query functions are used to determine the 
        versions of the TwinSafe editor, the TwinSafe runtime and the TwinCAT shell.

        \return minor version number of the current TwinSafe editor instance.          
        */
        #endregion
        public static int GetTsEditorMinorVersionNo()
        {
            return verTsEditor.Minor;            
        }

        #region Documentation
        /*!
		\brief Retrieves the build version number of this specific editor instance. The query functions are used to 
        determine the versions of the TwinSafe editor, the TwinSafe runtime and the TwinCAT shell.

        \return build version number of the current TwinSafe editor instance.
        */
        #endregion
        public static int GetTsEditorBuildNo()
        {
            return verTsEditor.Build;
        }

        #region Documentation
        /*!
		\brief Retrieves the revision version number of this specific editor instance. The query functions are used to 
        determine the versions of the TwinSafe editor, the TwinSafe runtime and the TwinCAT shell.

        \return revision version number of the current TwinSafe editor instance.      
        */
        #endregion
        public static int GetTsEditorRevisionNo()
        {
            throw new System.NotImplementedException("GetTsEditorRevisionNo() is not defined!");
        }

        #region Documentation
        /*!
		\brief Retrieves the current version number of the currently used TwinCAT Safety-PLC, which is stored in the 
        referenced target system configuration. The query functions are used to determine the versions of the TwinSafe 
        editor, the TwinSafe runtime and the TwinCAT shell.
      
        \return version number of the TwinCAT Safety-PLC configuration object. If no version 
        number can be determined a new version object (created with the Version() constructor) is returned.
        */
        #endregion
        public static Version GetTcSafetyPlcVersion()
        {
            // Nothing in this class ever assigns a real value, so the result is always Version(),
            // which is 0.0.
            if (null == verTcSafetyPlc)
            {
                verTcSafetyPlc = new Version();
            }

            return verTcSafetyPlc;
        }

        #region Documentation
        /*!
		\brief Retrieves the major version number of the currently used TwinCAT Safety-PLC, which is stored in the 
        referenced target system configuration. The query functions are used to determine the versions of the TwinSafe 
        editor, the TwinSafe runtime and the TwinCAT shell.

        \return major version number of the TwinCAT Safety-PLC configuration object. If no version number can be determined 0 is returned.
        */
        #endregion
        public static int GetTcSafetyPlcMajorVersionNo()
        {
            if (null == verTcSafetyPlc)
            {
                verTcSafetyPlc = new Version();
            }
            
            return verTcSafetyPlc.Major;
        }

        #region Documentation
        /*!
		\brief Retrieves the minor version number of the currently used TwinCAT Safety-PLC, which is stored in the 
        referenced target system configuration. The query functions are used to determine the versions 
        of the TwinSafe editor, the TwinSafe runtime and the TwinCAT shell.

        \return minor version number of the TwinCAT Safety-PLC configuration object. If no version number can be determined 0 is returned.
        */
        #endregion
        public static int GetTcSafetyPlcMinorVersionNo()
        {
            if (null == verTcSafetyPlc)
            {
                verTcSafetyPlc = new Version();
            }
            
            return verTcSafetyPlc.Minor;
        }

        #region Documentation
        /*!
		\brief Retrieves the build version number of the currently used TwinCAT Safety-PLC, which is stored in the 
        referenced target system configuration. The query functions are used to determine the versions of the TwinSafe 
        editor, the TwinSafe runtime and the TwinCAT shell.

        \return build version number of the TwinCAT Safety-PLC configuration object.
        */
        #endregion
        public static int GetTcSafetyPlcBuildNo()
        {
            throw new System.NotImplementedException("GetTcSafetyPlcBuildNo() is not defined!");
        }

        #region Documentation
        /*!
		\brief Retrieves the revisionversion number of the currently used TwinCAT Safety-PLC, which is stored in the 
        referenced target system configuration. The query functions are used to determine the versions of the TwinSafe 
        editor, the TwinSafe runtime and the TwinCAT shell.
        
        \return revision version number of the TwinCAT Safety-PLC configuration object.    
        */
        #endregion
        public static int GetTcSafetyPlcRevisionNo()
        {
            throw new System.NotImplementedException("GetTcSafetyPlcRevisionNo() is not defined!");
        }

        #region Documentation
        /*!
		\brief Retrieves the current version number of the currently used TwinCAT shell. The query functions are used 
        to determine the versions of the TwinSafe editor, the TwinSafe runtime and the TwinCAT shell.
      
        \return version number of the TwinCAT shell. If no version number can be determined Null is returned.
        */
        #endregion
        private static Version GetSysManVersion()
        {
            Version genver = null;
            try
            {
                // Needs the IDE's DTE service. Outside the IDE the cast yields null and the result
                // stays null.
                var xaeShell = Microsoft.VisualStudio.Shell.Package.GetGlobalService(typeof(Microsoft.VisualStudio.Shell.Interop.SDTE)) as EnvDTE80.DTE2;
                if (xaeShell != null)
                {
                    var remoteMgr = xaeShell.GetObject("TcRemoteManager") as TCatSysManagerLib.ITcRemoteManager;
                    if (remoteMgr != null)
                    {
                        // Asks the remote manager for the "base" component version. A string that
                        // does not parse throws, and the catch turns that into null.
                        genver = new Version(remoteMgr.GetComponentVersion("base"));
                    }
                }
            }
            catch(Exception)
            {
                return null;
            }
            return genver;
        }

        #region Documentation
        /*!
		\brief Retrieves the current version number of the currently used TwinCAT shell. The query functions are used 
        to determine the versions of the TwinSafe editor, the TwinSafe runtime and the TwinCAT shell.
                
        \return version number of the TwinCAT shell.    
        */
        #endregion
        public static Version GetTcEngineeringVersion()
        {
            return verTcEngineering;
        }

        #region Documentation
        /*!
		\brief Retrieves the major version number of the currently used TwinCAT shell. The query functions are used to 
        determine the versions of the TwinSafe editor, the TwinSafe runtime and the TwinCAT shell.

        \return major version number of the TwinCAT shell.   
        */
        #endregion
        public static int GetTcEngineeringMajorVersionNo()
        {
            // verTcEngineering can be null when the query failed, so these part getters can throw
            // NullReferenceException.
            return verTcEngineering.Major;
        }

        #region Documentation
        /*!
		\brief Retrieves the minor version number of the currently used TwinCAT shell. The query functions are used 
        to determine the versions of the TwinSafe editor, the TwinSafe runtime and the TwinCAT shell.
               
        \return minor version number of the TwinCAT shell.    
        */
        #endregion
        public static int GetTcEngineeringMinorVersionNo()
        {
            return verTcEngineering.Minor;           
        }

        #region Documentation
        /*!
		\brief Retrieves the build version number of the currently used TwinCAT shell. The query functions are used to 
        determine the versions of the TwinSafe editor, the TwinSafe runtime and the TwinCAT shell.

        \return build version number of the TwinCAT shell.    
        */
        #endregion
        public static int GetTcEngineeringBuildNo()
        {
            return verTcEngineering.Build;
        }

        #region Documentation
        /*!
		\brief Retrieves the revision version number of the currently used TwinCAT shell. The query functions are used 
        to determine the versions of the TwinSafe editor, the TwinSafe runtime and the TwinCAT shell.

        \return revision version number of the TwinCAT shell.   
        */
        #endregion
        public static int GetTcEngineeringRevisionNo()
        {
            return verTcEngineering.Revision;
        }
    }

}
