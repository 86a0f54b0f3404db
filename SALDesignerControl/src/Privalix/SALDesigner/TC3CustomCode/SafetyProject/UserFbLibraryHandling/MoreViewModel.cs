/*
 * Builds the read-only data for a library "more details" dialog. It takes a UserFbLibrary, reads
 * size, timestamps and attributes from its file on disk, and formats them as display strings. The
 * Label_, Groupbox_, ColumnHeader_ and Button_ getters return localized resource texts for the
 * dialog's captions. All values are computed once in the constructor and never refreshed, so the
 * dialog shows the file state at the moment it was opened.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.UserFbLibraryHandling
{
    public class MoreViewModel
    {
        /// <summary>
        /// Stays null when the library file does not exist, as do the four timestamp and attribute
        /// fields below.
        /// </summary>
        private string mSize;
        private string mCreated;
        private string mChanged;
        private string mLastAccess;
        private string mAttributes;
        private List<LibraryProperty> mProperties;

        public string Window_Title { get { return Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.Library_MoreDetails; } }
        public string Groupbox_Header_FileInformation { get { return Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.Library_FileInformation; } }
        public string Label_Text_Size { get { return Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.GeneralStrings_Size_Colon; } }
        public string Label_Text_Created { get { return Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.Library_Created_Colon; } }
        public string Label_Text_Changed { get { return Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.Library_Changed_Colon; } }
        public string Label_Text_LastAccess { get { return Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.Library_LastAccess_Colon; } }
        public string Label_Text_Attributes { get { return Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.Library_Attributes_Colon; } }
        public string Groupbox_Header_Properties { get { return Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.Library_Properties; } }
        public string ColumnHeader_Text_Key { get { return Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.Library_Key; } }
        public string ColumnHeader_Text_Value { get { return Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.GeneralStrings_Value; } }
        public string Button_Text_Close { get { return Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.GeneralStrings_Close; } }

        /// <summary>
        /// Preformatted text such as "512 Bytes", "1.5 KB" or "2.3 MB"; the number format follows
        /// the current culture.
        /// </summary>
        public string Size { get { return mSize; } }
        public string Created { get { return mCreated; } }
        public string Changed { get { return mChanged; } }
        public string LastAccess { get { return mLastAccess; } }
        public string Attributes { get { return mAttributes; } }
        /// <summary>
        /// Set even when the file is missing, so properties can show while the file information
        /// fields are empty.
        /// </summary>
        public List<LibraryProperty> Properties { get { return mProperties; } }

        public MoreViewModel(UserFbLibrary ufbLib)
        {
            // Only an existing file is inspected; otherwise the file fields keep their null
            // defaults instead of FileInfo failing on a missing file.
            if (File.Exists(ufbLib.FilePath))
            {
                FileInfo fileInfo = new FileInfo(ufbLib.FilePath);
                long s = fileInfo.Length;
                // The unit switches at decimal thresholds but divides by binary units, so 1000
                // bytes gives 1000/1024 = 0.977, rounded to "1 KB".
                if (s < 1000)
                {
                    mSize = s.ToString() + " Bytes";
                }
                else if (s < 1000000)
                {
                    // Example: 1500 bytes gives 1500/1024 = 1.4648, rounded to one decimal as "1.5
                    // KB"; 999999 bytes gives "976.6 KB".
                    mSize = ((Math.Round(((double)s) / 1024.0, 1))).ToString()
                        + " KB";
                }
                else
                {
                    // Example: 1000000 bytes gives 1000000/1048576 = 0.954, shown as "1 MB".
                    mSize = ((Math.Round(((double)s) / 1048576.0, 1))).ToString()
                        + " MB";
                }
                // Local time in the current culture's long date and long time patterns, joined by
                // a space; the next two lines format the same way.
                mCreated = fileInfo.CreationTime.ToLongDateString() + " " + fileInfo.CreationTime.ToLongTimeString();
                mChanged = fileInfo.LastWriteTime.ToLongDateString() + " " + fileInfo.LastWriteTime.ToLongTimeString();
                mLastAccess = fileInfo.LastAccessTime.ToLongDateString() + " " + fileInfo.LastAccessTime.ToLongTimeString();
                // Flags enum text, e.g. "ReadOnly, Archive" when several attributes are set.
                mAttributes = fileInfo.Attributes.ToString();
            }
            // Whatever list ufbLib.Properties returns is exposed as is, without a copy.
            mProperties = ufbLib.Properties;
        }
    }
}
