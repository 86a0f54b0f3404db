/*
 * Describes one user function block library: its version data, id, CRC, target system, file path
 * and the function blocks it contains, all passed in once through the constructor. The constructor
 * also derives a caption from company, name and version. It tries to find the repository folder
 * three levels above the folder holding the library file, and builds a key-sorted list of display
 * properties from these values. IsCrcValid passes the whole library to the installer handler.
 * DependentUfbs collects GUID pairs from the contained models, and Dispose disposes every
 * contained function block.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using System.IO;

using FenteFen.SALDesigner.SafetyApplicationLanguage;

using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.UserFbLibraryHandling
{
    public class UserFbLibrary : IDisposable
    {
        private Version mInternalVersion;
        private Version mSafetyEditorVersion;
        private Version mTwinCATVersion;
        private Guid mId;
        private uint mCrc;
        private string mAuthor;
        private string mName;
        private string mVersion;
        private string mCaption;
        private string mCompany;
        private string mCategory;
        private string mDescription;
        private bool mDebug;
        private string mTargetSystem;
        private string mTargetSystemFirmwareVersion;
        private List<LibraryUserFbData> mUserFbs;
        private string mFilePath;
        /// <summary>
        /// Used only by IsCrcValid, so it must be non-null before that call.
        /// </summary>
        private UserFbLibraryInstallerHandler mUserFbLibraryInstallerHandler;

        /// <summary>
        /// Stays null when the path lookup in the constructor throws.
        /// </summary>
        private string mRepositoryLocation;

        /// <summary>
        /// Sorted by key at the end of the constructor; set to null by Dispose.
        /// </summary>
        private List<LibraryProperty> mProperties;

        internal Version InternalVersion
        {
            get
            {
                return mInternalVersion;
            }
        }

        internal Version SafetyEditorVersion
        {
            get
            {
                return mSafetyEditorVersion;
            }
        }

        internal Version TwinCATVersion
        {
            get
            {
                return mTwinCATVersion;
            }
        }

        internal Guid Id
        {
            get
            {
                return mId;
            }
        }
        internal uint Crc
        {
            get
            {
                return mCrc;
            }
        }
        internal string Author
        {
            get
            {
                return mAuthor;
            }
        }
        public string Name
        {
            get
            {
                return mName;
            }
        }
        public string Version
        {
            get
            {
                return mVersion;
            }
        }
        public string Caption
        {
            get
            {
                return mCaption;
            }
        }
        public string Company
        {
            get
            {
                return mCompany;
            }
        }
        internal string Category
        {
            get
            {
                return mCategory;
            }
        }
        internal string Description
        {
            get
            {
                return mDescription;
            }
        }
        internal bool Debug
        {
            get
            {
                return mDebug;
            }
        }
        internal bool Secure
        {
            get
            {
                return !mDebug;
            }
        }
        internal string TargetSystem
        {
            get
            {
                return mTargetSystem;
            }
        }
        internal string TargetSystemFirmwareVersion
        {
            get
            {
                return mTargetSystemFirmwareVersion;
            }
        }
        /// <summary>
        /// Returns the stored list itself, so callers share it; it is emptied and the field is set
        /// to null by Dispose.
        /// </summary>
        internal List<LibraryUserFbData> UserFbs
        {
            get
            {
                return mUserFbs;
            }
        }

        internal string FilePath
        {
            get
            {
                return mFilePath;
            }
        }

        internal string RepositoryLocation
        {
            get
            {
                return mRepositoryLocation;
            }
        }

        internal List<LibraryProperty> Properties
        {
            get
            {
                return mProperties;
            }
        }

        public UserFbLibrary(UserFbLibraryInstallerHandler ufbLibInstallHandler,
                                Version internalVersion,
                                Version safetyEditorVersion,
                                Version twinCATVersion,
                                Guid id,
                                uint libCrc,
                                string author,
                                string name,
                                string version,
                                string company,
                                string category,
                                string description,
                                bool debug,
                                string targetSystem,
                                string targetSystemFirmwareVersion,
                                List<LibraryUserFbData> userFbs,
                                string filePath)
        {
            mUserFbLibraryInstallerHandler = ufbLibInstallHandler;
            mInternalVersion = internalVersion;
            mSafetyEditorVersion = safetyEditorVersion;
            mTwinCATVersion = twinCATVersion;
            mId = id;
            mCrc = libCrc;
            mAuthor = author;
            mName = name;
            mVersion = version;
            mCompany = company;
            // Category is the only string trimmed, so a null category throws here; the other
            // strings are stored as given.
            mCategory = category.Trim();
            mDescription = description;
            mDebug = debug;
            mTargetSystem = targetSystem;
            mTargetSystemFirmwareVersion = targetSystemFirmwareVersion;
            mUserFbs = userFbs;
            mFilePath = filePath;
            // For example, company "Co", name "Motion" and version "1.0.2" give the caption
            // "Co.Motion.1.0.2".
            mCaption = String.Format("{0}.{1}.{2}", mCompany, mName, mVersion);
            // get repository directory: assume that the lib is in ExternalLibs/$(TargetSystem)/esi, then the repository directory can be determined this way. If assumption is wrong it will fail gracefully
            try
            {
                // For a path C:\Repo\ExternalLibs\Target\esi\lib.sal, Directory is esi and three
                // Parent steps reach C:\Repo. A null path or too few folder levels throws, and the
                // catch leaves the location null.
                FileInfo fi = new FileInfo(FilePath);
                mRepositoryLocation = fi.Directory.Parent.Parent.Parent.FullName;
            }
            catch { /* Failed: repository directory empty */ }

            mProperties = new List<LibraryProperty>();
            mProperties.Add(new LibraryProperty(Resources.Library_Author, Author));
            mProperties.Add(new LibraryProperty(Resources.Library_Title, Name));
            // InternalVersion, unlike the two versions below, has no null check, so it must be
            // non-null.
            mProperties.Add(new LibraryProperty(Resources.Library_InternalFileVersion, InternalVersion.ToString()));
            // The 14 unconditional rows plus these two optional ones make 14 to 16 entries.
            if (SafetyEditorVersion != null)
            {
                mProperties.Add(new LibraryProperty(Resources.GeneralStrings_SafetyEditorVersion, SafetyEditorVersion.ToString()));
            }

            if (TwinCATVersion != null)
            {
                mProperties.Add(new LibraryProperty(Resources.GeneralStrings_TwinCATEngineeringVersion, TwinCATVersion.ToString()));
            }

            mProperties.Add(new LibraryProperty(Resources.GeneralStrings_ID, Id.ToString()));
            mProperties.Add(new LibraryProperty(Resources.GeneralStrings_CRC, Crc.ToString()));
            mProperties.Add(new LibraryProperty(Resources.GeneralStrings_Version, Version));
            mProperties.Add(new LibraryProperty(Resources.Library_Path, FilePath));
            mProperties.Add(new LibraryProperty(Resources.Library_Debug, Debug.ToString()));
            mProperties.Add(new LibraryProperty(Resources.Library_Description, Description));
            mProperties.Add(new LibraryProperty(Resources.Library_Category, Category));
            mProperties.Add(new LibraryProperty(Resources.Library_Company, Company));
            // This value is null when the repository lookup failed, so consumers of Properties
            // must handle null values.
            mProperties.Add(new LibraryProperty(Resources.Library_Repository, RepositoryLocation));
            mProperties.Add(new LibraryProperty(Resources.GeneralStrings_TargetSystem, TargetSystem));
            mProperties.Add(new LibraryProperty(Resources.Library_TargetSystemFirmwareVersion, TargetSystemFirmwareVersion));

            // Insertion order is discarded; rows appear in the order of their resource texts under
            // the default string comparer, which follows the current culture.
            mProperties = mProperties.OrderBy(i => i.Key).ToList();
        }

        /// <summary>
        /// The result is whatever the handler's FileCRCVerification returns for this library.
        /// </summary>
        internal bool IsCrcValid()
        {
            return mUserFbLibraryInstallerHandler.FileCRCVerification(this);
        }

        /// <summary>
        /// Yields one pair of library GUID and schematic GUID for each UserFunctionBlock, in every
        /// contained model, whose library GUID is not empty. Duplicates are kept, so a block found
        /// in two models appears twice. Calling this after Dispose throws, because the list and the
        /// models are null by then.
        /// </summary>
        internal List<KeyValuePair<Guid, Guid>> DependentUfbs()
        {
            List<KeyValuePair<Guid, Guid>> dependentUfbs = new List<KeyValuePair<Guid, Guid>>();
            foreach (LibraryUserFbData libraryUserFbData in mUserFbs)
            {
                // The Where clause filters by runtime type, and the foreach then casts each
                // remaining item to UserFunctionBlock.
                foreach (UserFunctionBlock ufb in libraryUserFbData.Model.Functionblocks.Where(i => i is UserFunctionBlock))
                {
                    if (!ufb.IsLibraryGuidEmpty)
                    {
                        dependentUfbs.Add(new KeyValuePair<Guid, Guid>(ufb.LibraryGuid, ufb.SchematicGuid));
                        continue;
                    }
                }
            }
            return dependentUfbs;
        }

        /// <summary>
        /// Disposes each contained block, which disposes its model and diagram stores, then clears
        /// both lists and sets the fields to null. A second call therefore finds nulls and does
        /// nothing.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (mUserFbs != null)
                {
                    foreach (LibraryUserFbData item in mUserFbs)
                    {
                        item.Dispose();
                    }
                    // Clear empties the list object itself, so a caller still holding the list
                    // from UserFbs sees it empty.
                    mUserFbs.Clear();
                    mUserFbs = null;
                }
                if (mProperties != null)
                {
                    mProperties.Clear();
                    mProperties = null;
                }
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
