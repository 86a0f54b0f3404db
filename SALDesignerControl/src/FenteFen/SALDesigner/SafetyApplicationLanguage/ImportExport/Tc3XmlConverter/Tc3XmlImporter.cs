/*
 * Converts an exported TwinCAT XML safety project into a new safety project, driven as a state
 * machine by its caller. StartNewConversion checks and stores the inputs and moves the state from
 * None to Started. PreAggregate loads the export into mExported and runs a fixed chain of
 * initialization steps that stops at the first failure. PostAggregate then links standard alias
 * devices to the created project node, and EndConversion releases the per-conversion data.
 * CollectedMessages gathers the messages of all steps, and mImportInfos maps each export object to
 * the project object built from it.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.IO;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject;
using Microsoft.VisualStudio.Project;
using System.Windows;
using System.Xml.Serialization;
using TwinCAT.Ads;
using TCatSysManagerLib;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling;
using System.Xml.Schema;
using System.Data;
using FenteFen.SALDesigner.SafetyApplicationLanguage.ImportExport.Tc3XmlConverter;
using SalAliasDevices = Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling;


namespace FenteFen.SALDesigner.SafetyApplicationLanguage.ImportExport.Tc3XmlConverter
{
    internal partial class Tc3XmlImporter : ISafetyProjectImporter
    {
        #region Fields
        /// <summary>
        /// Replaced by a new instance on every StartNewConversion call, and kept after
        /// EndConversion so the caller can still read a conversion's messages.
        /// </summary>
        private ConversionMessages mCollectedMessages;
        private String mFileToConvert;
        private String mResultProjectFolder;
        private String mResultProjectFile;
        /// <summary>
        /// Provides the alias device prototype directory and the target system settings used by the
        /// initialization steps.
        /// </summary>
        private SafetyApplicationLanguagePackage mPackage;
        /// <summary>
        /// Its root document path decides the folder in which the new project folder is created.
        /// </summary>
        private ITcSysManager6 mSysManHierarchy;
        private UInt32 mSysManHierarchyItemId;
        /// <summary>
        /// Moves from None to Started, then to Preaggregated and Postaggregated, or to Error when a
        /// step fails or throws, and to Finished after EndConversion.
        /// </summary>
        private SafetyProjectImporterState mState;
        /// <summary>
        /// Loaded in OnPreAggregate and read again in OnPostAggregate, so PostAggregate depends on
        /// the same instance having run PreAggregate; dropped by EndConversion.
        /// </summary>
        private TwinCATExport mExported;
        /// <summary>
        /// Created fresh for each conversion and disposed by EndConversion; alias devices get their
        /// import info from it and store their results in it.
        /// </summary>
        private ImportInfos mImportInfos;
        private List<Guid> mUserFbIds;
        #endregion

        #region Properties
        public String FileToConvert
        {
            get { return mFileToConvert; }
            private set { mFileToConvert = value; }
        }
        public String ResultProjectFolder
        {
            get { return mResultProjectFolder;  }
            private set { mResultProjectFolder = value; }
        }
        public String ResultProjectFile
        {
            get { return mResultProjectFile; }
            private set { mResultProjectFile = value; }
        }
        internal SafetyApplicationLanguagePackage Package
        {
            get { return mPackage; }
            private set { mPackage = value; }
        }
        protected ITcSysManager6 SysManHierarchy
        {
            get { return mSysManHierarchy; }
            private set { mSysManHierarchy = value; }
        }
        protected UInt32 SysManHierarchyItemId
        {
            get { return mSysManHierarchyItemId; }
            private set { mSysManHierarchyItemId = value; }
        }

        

        #endregion

        #region ISafetyProjectImporter
        #region Standard implementation
        public ReadOnlyCollection<string> SupportedExtensions
        {
            // Wraps mSupportedExtensions in a new read-only view on each get, so callers cannot
            // add or remove extensions through it.
            get { return new ReadOnlyCollection<string>(mSupportedExtensions); }
        }

        public SafetyProjectImporterState State
        {
            get { return mState; }
            private set { mState = value; }
        }
        public Boolean HasCollectedMessages
        {
            // False both before the first conversion, while the field is null, and when the
            // current conversion has produced no messages.
            get { return mCollectedMessages != null && mCollectedMessages.Count() > 0;  } //No way to count iterable interface then this way...
        }

        public ConversionMessages CollectedMessages 
        {
            get {  return mCollectedMessages;  }
            private set { mCollectedMessages = value; }
        }

        /// <summary>
        /// Returns true, if file with extension <param name="extension"></param> ist supported and conversion 
        /// is possible. Else otherwise
        /// </summary>
        /// <param name="extension"></param>
        /// <returns></returns>
        public Boolean IsExtensionSupported(string extension)
        {

            // The argument must not be null; it is lowercased before lookup, so an extension such
            // as ".XML" matches a stored ".xml".
            return mSupportedExtensions.Contains(extension.ToLower());
            
        } //End of IsExtensionSupported


        /// <summary>
        /// Start a new conversion from the path <paramref name="fileName"/> the TcXml file.
        /// </summary>
        /// <param name="package"></param>
        /// <param name="sysManHierarchy"></param>
        /// <param name="idNestedNode"></param>
        /// <param name="fileName"></param>
        /// <exception cref="InvalidOperationException">When called while another conversion is still processed</exception>
        /// <exception cref="ArgumentException">
        /// Throw when <paramref name="fileName"/> is null or empty or the file extension is not supported, 
        /// <paramref name="package"/> does not provide an AliasDevicePrototypeDirectory, or <paramref name="idNestedNode"/> is 0.
        /// </exception>
        /// <exception cref="System.IO.FileNotFoundException">When no file with the given name was found</exception>
        /// <exception cref="ArgumentNullException">When <paramref name="package"/> or <paramref name="sysManHierarchy"/> is null</exception>
        public void StartNewConversion(SafetyApplicationLanguagePackage package, ITcSysManager6 sysManHierarchy, UInt32 idNestedNode, String fileName)
        {

            // Messages are reset before the state check, so even a call rejected with
            // InvalidOperationException discards the previous conversion's messages.
            this.CollectedMessages = new ConversionMessages();
            //0)Eingabekontrolle
            if (State != SafetyProjectImporterState.None)
                throw new InvalidOperationException();

            if (String.IsNullOrWhiteSpace(fileName))
                throw new ArgumentException("fileName");

            // Path.GetExtension returns the extension with its leading dot, e.g. "Plant.XML" gives
            // ".XML", which IsExtensionSupported lowercases.
            if (!this.IsExtensionSupported(System.IO.Path.GetExtension(fileName)))
                throw new ArgumentException();

            if (!System.IO.File.Exists(fileName))
                throw new System.IO.FileNotFoundException();

            if (package == null)
                throw new System.ArgumentNullException("package");

            if (package.AliasDevicePrototypeDirectory == null)
                throw new ArgumentException("package does not provide an AliasDevicePrototypeDirectory");

            if (sysManHierarchy == null)
                throw new ArgumentNullException("sysManHierarchy");

            // idNestedNode is unsigned, so this test rejects only 0.
            if (idNestedNode <= 0)
                throw new ArgumentException("idNestedNode");

             //2) Daten kopieren
            Package = package;
            // Fields are assigned only after every check has passed, so a rejected call leaves the
            // previous inputs in place.
            this.SysManHierarchy = sysManHierarchy;
            this.SysManHierarchyItemId = idNestedNode;
            FileToConvert = fileName;
            // Each conversion gets its own import info table, which EndConversion disposes.
            mImportInfos = new ImportInfos();

            //3) state updaten
            State = SafetyProjectImporterState.Started;

        } //End of startNewConversion

        /// <summary>
        /// Requires state Started and returns the project file path chosen by
        /// InitializeProjectFileAndFolderName, which may be null when pre-aggregation stops before
        /// that step.
        /// </summary>
        public string PreAggregate()
        {
            if (SafetyProjectImporterState.Started != this.State)
                throw new InvalidOperationException();

            try
            {
                // A false result leaves the state at Error with the reasons in CollectedMessages;
                // only an exception is rethrown to the caller.
                if (this.OnPreAggregate())
                    this.State = SafetyProjectImporterState.Preaggregated;
                else
                    this.State = SafetyProjectImporterState.Error;

                return this.ResultProjectFile;
            }
            catch (Exception ex)
            {
                // The exception is recorded in CollectedMessages and the state set to Error before
                // it is passed on to the caller.
                ImportMessages.CriticalExceptionCaught(CollectedMessages, ex); 
                this.State = SafetyProjectImporterState.Error;
                throw ex;
            }
        }

        /// <summary>
        /// Requires state Preaggregated, so PreAggregate must have succeeded on this instance
        /// first.
        /// </summary>
        public void PostAggregate(Privalix.SALDesigner.TC3CustomCode.SafetyProject.SafetyProjectNode safetyProjectNode)
        {
            if (SafetyProjectImporterState.Preaggregated != this.State)
                throw new InvalidOperationException();

            try
            {
                if (this.OnPostAggregate(safetyProjectNode))
                    this.State = SafetyProjectImporterState.Postaggregated;
                else
                    this.State = SafetyProjectImporterState.Error;
            }
            catch (Exception ex)
            {
                // The state becomes Error before rethrowing, so the caller can tell the conversion
                // failed even if it catches the exception.
                this.State = SafetyProjectImporterState.Error;
                throw ex;
            }
        }

        /// <summary>
        /// Accepted in every state, including Error, so callers can always release the conversion
        /// data.
        /// </summary>
        public void EndConversion()
        {
            this.ResultProjectFile = null;
            this.FileToConvert = null;
            this.SysManHierarchy = null;
            this.SysManHierarchyItemId = 0;

            if (mImportInfos != null)
            {
                // The import infos are disposed here and the field nulled, so no later step can
                // reach the disposed table.
                mImportInfos.Dispose();
                mImportInfos = null;
            }

            if (mExported != null)
                mExported = null;

            // Finished is not None, and StartNewConversion requires None, so this instance does
            // not accept a new conversion afterwards.
            State = SafetyProjectImporterState.Finished;
        }
        #endregion

        //Build TargetsystemConfiguration list from configuration
        private List<Tuple<TargetSystemConfiguration.TypeEnum, String>> SupportedTargetTypes()
        {
            // Maps each configured hardware subtype string to a Hardware entry, keeping their
            // order; e.g. two subtypes give two tuples.
            List<Tuple<TargetSystemConfiguration.TypeEnum, String>> supportedTypes = 
                new List<Tuple<TargetSystemConfiguration.TypeEnum, String>>();

            foreach (String type in mPackage.TargetSystemTemplateSettings.TargetSystemHSafetyPLCSubTypes)
                supportedTypes.Add(Tuple.Create(TargetSystemConfiguration.TypeEnum.Hardware, type));

            return supportedTypes;
        }



        /* 
         * OnPreAggregate
         */
        protected virtual Boolean OnPreAggregate()
        {
            // The steps below run in this fixed order; after each, its messages are merged into
            // CollectedMessages and Failed is checked, so a step runs only when no earlier step
            // has failed.
            mExported = new TwinCATExport();
            // Load writes its messages straight into CollectedMessages instead of returning them,
            // so Failed is checked directly afterwards.
            mExported.Load(CollectedMessages, FileToConvert);


            if (CollectedMessages.Failed)
                return false;


            // Sets ResultProjectFolder and ResultProjectFile, which PreAggregate returns and later
            // steps can use.
            CollectedMessages.AddMessages(InitializeProjectFileAndFolderName(mExported));
            if (CollectedMessages.Failed)
                return false;


            CollectedMessages.AddMessages(InitializeAliasDevices(mExported));
            if (CollectedMessages.Failed)
                return false;
            

            CollectedMessages.AddMessages(InitializeTargetSystemConfig(mExported));
            if (CollectedMessages.Failed)
                return false;


            CollectedMessages.AddMessages(InitializeModels(mExported));
            if (CollectedMessages.Failed)
                return false;


            CollectedMessages.AddMessages(InitializeGvls(mExported));
            if (CollectedMessages.Failed)
                return false;


            CollectedMessages.AddMessages(InitializeMappings(mExported));
            if (CollectedMessages.Failed)
                return false;


            CollectedMessages.AddMessages(InitializeUserFbRelations(mExported));
            if (CollectedMessages.Failed)
                return false;

            CollectedMessages.AddMessages(InitializeMultiSetting(mExported));
            if (CollectedMessages.Failed)
                return false;

            CollectedMessages.AddMessages(InitializeBuildProject(mExported));
            if (CollectedMessages.Failed)
                return false;

            // Runs after all in-memory initialization steps have succeeded, so files are written
            // only for a conversion that has not failed so far.
            CollectedMessages.AddMessages(WriteFiles(mExported));
            if (CollectedMessages.Failed)
                return false;

            CollectedMessages.AddMessages(InitializeUserFbCrcs(mExported));
            if (CollectedMessages.Failed)
                return false;
            
            
            CollectedMessages.AddMessages(ClearProcessImage(mExported));
            if (CollectedMessages.Failed)
                return false;

            return true;

        }


        /* 
         * OnPostAggregate
         */
        protected virtual Boolean OnPostAggregate(SafetyProjectNode safetyProjectNode)
        {

            // Uses mExported from PreAggregate together with the project node the caller created
            // from the returned project file.
            var result = CreateStandardAliasDeviceLinks(mExported, safetyProjectNode);
            CollectedMessages.AddMessages(result);
            if (result.Failed)
                return false;

            // Reached only when result has not failed, so this returns true.
            return (result.Failed) ? false : true;
        }



        #endregion

        #region internal, for encapsulation only, mirroring aggregation / post-aggregation interface
        /// <summary>
        /// Picks a project folder that does not exist yet beside the solution root and names the
        /// project file after that folder.
        /// </summary>
        private ConversionMessages InitializeProjectFileAndFolderName
        (
            TwinCATExport exported
        )
        {
            ConversionMessages messages = new ConversionMessages();

            //check parameter
            if (exported == null)
                ImportMessages.InvalidArgumentNull(messages, GetType().Name, "exported");

            if (messages.Failed)
                return messages;



            //get string of project root folder
            String projectRootFolder = null;
            String solutionFullName;
            // GetMkDocument with VSITEMID_ROOT yields the full path of the root document; its
            // directory becomes the root folder.
            if (((Microsoft.VisualStudio.Shell.Interop.IVsProject)SysManHierarchy).GetMkDocument(Microsoft.VisualStudio.VSConstants.VSITEMID_ROOT, out solutionFullName) == Microsoft.VisualStudio.VSConstants.S_OK)
            {
                projectRootFolder = System.IO.Path.GetDirectoryName(solutionFullName);
            }

            //check project root folder
            if (String.IsNullOrWhiteSpace(projectRootFolder) || !System.IO.Directory.Exists(projectRootFolder))
                ImportMessages.GettingSolutionFileNameFailed(messages, projectRootFolder);

            if (messages.Failed)
                return messages;



            //get the project file name
            String projectName = null;
            // The export's project name is used only when it contains no invalid file name
            // characters; otherwise a message is recorded and the fallback below applies.
            if (exported.GeneralInformationSpecified && exported.GeneralInformation.ProjectNameSpecified)
            {
                if (!Microsoft.VisualStudio.Project.Utilities.ContainsInvalidFileNameChars(exported.GeneralInformation.ProjectName))
                    projectName = exported.GeneralInformation.ProjectName;
                else
                    ImportMessages.ProjectNameContainsInvalidChars(messages, exported.GeneralInformation.ProjectName);
            }

            if (String.IsNullOrWhiteSpace(projectName)) //was not available in export
            {
                // Falls back to the input file name without extension, e.g. "Plant.xml" gives
                // "Plant", and records a message about it.
                projectName = System.IO.Path.GetFileNameWithoutExtension(FileToConvert);
                ImportMessages.GettingProjectNameFailed(messages, projectName);
            }



            //ensure project folder does not already exist
            String projectFolderName = projectName;
            // The suffix is always appended to the base name: if "Plant" and "Plant_1" exist, the
            // loop tries "Plant_1", then "Plant_2", and stops at the first free one.
            UInt32 suffix = 1; //start value for appended file name suffix
            while (System.IO.Directory.Exists(System.IO.Path.Combine(projectRootFolder, projectFolderName)))
                projectFolderName = String.Format("{0}_{1}", projectName, suffix++);


            //set parameter for the project
            this.ResultProjectFolder = System.IO.Path.Combine(projectRootFolder, projectFolderName);
            // The project file has the same name as its folder, e.g.
            // root\Plant_2\Plant_2.splcproj.
            this.ResultProjectFile = System.IO.Path.Combine(this.ResultProjectFolder, projectFolderName + ".splcproj");


            return messages;
            
        } //End of InitializeProjectFileAndFolderName

        /// <summary>
        /// Gathers the alias devices of all TwinSAFE groups in a fixed order and converts them one
        /// by one, merging every device's messages.
        /// </summary>
        private ConversionMessages InitializeAliasDevices
        (
            TwinCATExport exported
        )
        {
            ConversionMessages messages = new ConversionMessages();

            //---> 1) Convert safety alias device data and write to imported project
            // a) Collect all alias devices from all safety groups and write to list sorted by their order ids. 
            // b) Convert each alias device one after another

            //0)Eingabekontrolle
            if (exported == null)
                ImportMessages.InvalidArgumentNull(messages, GetType().Name, "exported");

            if (!exported.ApplicationConfigurationSpecified)
            {
                ImportMessages.MissingNonOptionalElement(messages, "ApplicationConfiguration");
                return messages;
            }
            // This line runs only when ApplicationConfiguration was specified, because the
            // check above adds a message and returns.
            if (!exported.ApplicationConfiguration.TwinSafeGroupsSpecified)
                ImportMessages.MissingNonOptionalElement(messages, "TwinSAFEGroup");

            if (messages.Failed)
                return messages;


            //2) Collect all alias devices from all safety groups and write to list sorted by their order ids. 
            // I. Checks sind da, weiter /  II. convert each alias device one after another
            IEnumerable<TwinSafeGroup> groups =
                    exported.ApplicationConfiguration.TwinSafeGroups.Where((g) => g.OrderIdSpecified).OrderBy((g) => g.OrderId);
            // Groups with an OrderId come first, sorted ascending, then groups without one in
            // document order; e.g. A(2), B(none), C(1) gives C, A, B.
            groups = groups.Concat(exported.ApplicationConfiguration.TwinSafeGroups.Where((g) => !g.OrderIdSpecified));

            // A group without alias devices adds a message but is not a stop point; devices of the
            // other groups are still converted and the failure reaches the caller through the
            // messages.
            foreach (TwinSafeGroup group in groups.Where((g) => !g.AliasDevicesSpecified))
                ImportMessages.MissingNonOptionalElement(messages, "AliasDevices");

            //Datenverarbeitung
            IEnumerable<AliasDevice> uOrderedDevices = groups.Where((g) => g.AliasDevicesSpecified).SelectMany((g) => g.AliasDevices);


            // Safety devices keep the group order from above; standard devices with an OrderId are
            // sorted across all groups, and those without one follow in group order.
            IEnumerable<AliasDevice> ordered_safety_devices =
                    uOrderedDevices.Where((a) => a is SafetyAliasDevice);

            IEnumerable<AliasDevice> ordered_standard_devices =
                    uOrderedDevices.Where((a) => a is StandardAliasDevice && ((StandardAliasDevice)a).OrderIdSpecified).OrderBy((a) => ((StandardAliasDevice)a).OrderId);
            IEnumerable<AliasDevice> unordered_standard_devices =
                    uOrderedDevices.Where((a) => a is StandardAliasDevice && !((StandardAliasDevice)a).OrderIdSpecified);


            //3) convert each alias device one after another
            IEnumerable<AliasDevice> all_aliase_devices =
            ordered_safety_devices.Concat(ordered_standard_devices).Concat(unordered_standard_devices);

            // Devices of any other type appear in none of the three lists and are not converted;
            // each device is converted even if an earlier one failed.
            foreach (AliasDevice device in all_aliase_devices)
                messages.AddMessages(InitializeAliasDevice(device));

            return messages;
        } //End of InitializeAliasDevices

        /// <summary>
        /// Calls the overload for the concrete device type and returns its messages unchanged.
        /// </summary>
        private ConversionMessages InitializeAliasDevice(AliasDevice aliasDevice) 
        {
            //Safety
            if (aliasDevice is SafetyAliasDevice)
            {
                SafetyAliasDevice saliasDevice = aliasDevice as SafetyAliasDevice;
                return InitializeAliasDevice(saliasDevice);
            } //End of Safety
            
            //Standard
            else if (aliasDevice is StandardAliasDevice)
            {
                StandardAliasDevice salaliasDevice = aliasDevice as StandardAliasDevice;
                return InitializeAliasDevice(salaliasDevice);
            } //End of Standard
            


            //Not supported alias devices
            else
            {
                ConversionMessages messages = new ConversionMessages();
                // Reached only for devices that are neither safety nor standard alias devices.
                ImportMessages.AliasDeviceTypeNotSupported(messages, aliasDevice.GetType());
                return messages;
            }
            //End of Not supported devices

        } //End of InitializeAliasDevice

        /// <summary>
        /// A standard alias device is accepted only with exactly one of RxPdos or TxPdos, exactly
        /// one PDO in it, exactly one item in that PDO, and a known item type.
        /// </summary>
        private ConversionMessages InitializeAliasDevice( StandardAliasDevice aliasDevice)
        {


            //0) check parameter
            ConversionMessages messages = new ConversionMessages();

            if (aliasDevice == null)
                ImportMessages.InvalidArgumentNull(messages, GetType().Name, "aliasDevice");

            if (messages.Failed)
                return messages;



            //1) check that exactly one pdo group and within this exactly one pdo is specified. else: fail.
            if (aliasDevice.RxPdosSpecified && aliasDevice.TxPdosSpecified)
                ImportMessages.StandardAliasDevicePdoFailure(messages, aliasDevice.AliasName);
            if (!aliasDevice.RxPdosSpecified && !aliasDevice.TxPdosSpecified)
                ImportMessages.StandardAliasDevicePdoFailure(messages, aliasDevice.AliasName);

            if (messages.Failed)
                return messages;


            // Chooses RxPdos when present; the check above ensures only one of the two is
            // specified.
            IEnumerable<Pdo> pdos =
            (aliasDevice.RxPdosSpecified) ?
            aliasDevice.RxPdos.Cast<Pdo>() : aliasDevice.TxPdos.Cast<Pdo>();
            if (pdos.Count() != 1)
                ImportMessages.StandardAliasDevicePdoFailure(messages, aliasDevice.AliasName);

            // Counts the items of the single PDO; the item is read only after this and the
            // previous check pass.
            if (pdos.Count() == 1 && pdos.ElementAt(0).Count() != 1)
                ImportMessages.StandardAliasDevicePdoFailure(messages, aliasDevice.AliasName);

            if (messages.Failed)
                return messages;


            PdoItem pdo = pdos.ElementAt(0).ElementAt(0);

            if (!pdo.TypeSpecified || (TypeEnum)pdo.Type == TypeEnum.Unknown)
                ImportMessages.StandardAliasDevicePdoFailure(messages, aliasDevice.AliasName);

            if (messages.Failed)
                return messages;




            //2) identify standard alias device type and subtype 
            AliasDeviceTypeEnum type = AliasDeviceTypeEnum.Standard;

            // The default subtype is never used, because the switch either sets a subtype or
            // records a failure that returns.
            SalAliasDevices.StandardAliasDevice.StandardAliasDeviceSubType subType = default(SalAliasDevices.StandardAliasDevice.StandardAliasDeviceSubType);

            UInt32 version = 0; //no version for standard devices

            // Because both and neither are rejected above, this equals RxPdosSpecified: Rx devices
            // map to In subtypes and Tx devices to Out subtypes.
            bool rxMode = ((aliasDevice.RxPdosSpecified) && (!aliasDevice.TxPdosSpecified)) ? true : false;
            // The item's bit size chooses the subtype: 1 gives In_1 or Out_1, and 8, 16 or 32 give
            // analog; e.g. an Rx item of 16 bits gives In_Analog, while 64 bits fails.
            switch (TypeEnumExtensions.GetBitSize(pdo.Type))
            {
                case 1: //bit
                    if (rxMode)
                        subType = SalAliasDevices.StandardAliasDevice.StandardAliasDeviceSubType.In_1;
                    else
                        subType = SalAliasDevices.StandardAliasDevice.StandardAliasDeviceSubType.Out_1;
                    break;

                case 8:
                case 16:
                case 32:
                    if (rxMode)
                        subType = SalAliasDevices.StandardAliasDevice.StandardAliasDeviceSubType.In_Analog;
                    else
                        subType = SalAliasDevices.StandardAliasDevice.StandardAliasDeviceSubType.Out_Analog;
                    break;

                default:
                    ImportMessages.GettingStandardAliasDeviceTypeFailed(messages, aliasDevice.AliasName);
                    break;
            }

            if (messages.Failed)
                return messages;


            // Standard devices always use version 0 when building the type key for the prototype
            // directory.
            AliasDeviceType adType = new AliasDeviceType(type, (int)subType, version);


            if (!Package.AliasDevicePrototypeDirectory.IsSupported(adType))
                ImportMessages.SafetyAliasDeviceNotSupported(messages, adType);

            if (messages.Failed)
                return messages;



            //3) write import information which remembers from which export object the corresponding alias device 
            //  of the imported project was build
            AliasDeviceImportInfo adUmlementInfo = mImportInfos.GetImportInfo(aliasDevice);
            if (adUmlementInfo == null)
                ImportMessages.GettingImportInfoObjectFailed(messages, typeof(AliasDeviceImportInfo), aliasDevice.AliasName);

            if (messages.Failed)
                return messages;

            adUmlementInfo.AliasDeviceType = adType;


            //4) create the alias device and extract io prototype
            SalAliasDevices.AliasDevice adDevice = Package.AliasDevicePrototypeDirectory.GetPrototype(adType);
            if (adDevice == null || !(adDevice is SalAliasDevices.StandardAliasDevice))
                ImportMessages.AliasDeviceCreationFailed(messages, adType);

            if (messages.Failed)
                return messages;


            //5) copy id's to new alias device
            adDevice.SetSdsId(adUmlementInfo.SdsId);
            StandardAliasDeviceIO adIO = adDevice.IOs.FirstOrDefault() as StandardAliasDeviceIO;
            if (adIO == null)
                ImportMessages.AliasDeviceCreationFailed(messages, adType);

            // The IO's data type takes the enum name of the item type and the bit size that also
            // chose the subtype.
            adIO.SetDataType(pdo.Type.ToString(), TypeEnumExtensions.GetBitSize(pdo.Type));

            // Without a name in the export, the prototype IO keeps its own name.
            if (pdo.NameSpecified)
                adIO.Name = pdo.Name;



            //6) Set output value
            adUmlementInfo.ImportedObject = adDevice;


            return messages;

        } //End of InitializeAliasDevice


        #endregion

    } //End of Tc3XmlImporter
} //End of SafetyApplicationLanguage.ImportExport.Tc3XmlConverter namespace
