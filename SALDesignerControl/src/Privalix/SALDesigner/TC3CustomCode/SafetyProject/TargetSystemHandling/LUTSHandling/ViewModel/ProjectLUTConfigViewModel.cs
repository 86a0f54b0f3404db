using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.TypeSystem;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.LUTHandling;


namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling.LUTSHandling.ViewModel
{
    /// <summary>
    /// Represents the viewmodel class, which encapsulates logic and data about a single LUT within the <see cref="ProjectLUTSConfigViewModel"/>.
    /// </summary>
    public class ProjectLUTConfigViewModel : ICloneable
    {
        #region Fields
        /// <summary>
        /// The assigned <see cref="ProjectLUTConfig"/>, whose data will be managed by the viewmodel.
        /// </summary>
        private ProjectLUTConfig mProjectLUTConfig;
        /// <summary>
        /// The <see cref="ProjectLUTSConfig"/>, which are managing this <see cref="ProjectLUTConfigViewModel"/>.
        /// </summary>
        private ProjectLUTSConfig mProjectLUTSConfig;
        #endregion

        #region Properties
        /// <summary>
        /// Gets or sets the name of this <see cref="ProjectLUTConfigViewModel"/>.
        /// </summary>
        /// <value>The unique name of this <see cref="ProjectLUTConfigViewModel"/>.</value>
        public string Name
        {
            // All of these properties pass straight through to the wrapped config, so they throw
            // if no config was assigned.
            get
            {
                return mProjectLUTConfig.Name;
            }
            set
            {
                mProjectLUTConfig.Name = value;
            }
        }
        /// <summary>
        /// Gets or sets the comment of this <see cref="ProjectLUTConfigViewModel"/>.
        /// </summary>
        /// <value>The comments for this <see cref="ProjectLUTConfigViewModel"/>.</value>
        public string Comment
        {
            get
            {
                return mProjectLUTConfig.Comment;
            }
            set
            {
                mProjectLUTConfig.Comment = value;
            }
        }
        /// <summary>
        /// Gets or sets the count of elements for the first dimension of this <see cref="ProjectLUTConfigViewModel"/>.
        /// </summary>
        /// <value>The count of elements for the first dimension of this <see cref="ProjectLUTConfigViewModel"/>.</value>
        public uint NumberOfElemsDim1
        {
            get
            {
                return mProjectLUTConfig.NumberOfElemsDim1;
            }
            set
            {
                mProjectLUTConfig.NumberOfElemsDim1 = value;
            }
        }
        /// <summary>
        /// Gets or sets the count of elements for the second dimension of this <see cref="ProjectLUTConfigViewModel"/>.
        /// </summary>
        /// <value>The count of elements for the second dimension of this <see cref="ProjectLUTConfigViewModel"/>.</value>
        public uint NumberOfElemsDim2
        {
            get
            {
                return mProjectLUTConfig.NumberOfElemsDim2;
            }
            set
            {
                mProjectLUTConfig.NumberOfElemsDim2 = value;
            }
        }
        /// <summary>
        /// Gets or sets the count of elements for the third dimension of this <see cref="ProjectLUTConfigViewModel"/>.
        /// </summary>
        /// <value>The count of elements for the third dimension of this <see cref="ProjectLUTConfigViewModel"/>.</value>
        public uint NumberOfElemsDim3
        {
            get
            {
                return mProjectLUTConfig.NumberOfElemsDim3;
            }
            set
            {
                mProjectLUTConfig.NumberOfElemsDim3 = value;
            }
        }
        /// <summary>
        /// Gets or sets unique ID of a LUT in the source code of the <see cref="ProjectLUTSConfig.ProjectLUTSConfigHandler"/>.
        /// </summary>
        /// <value>The unique LUT ID.</value>
        public uint LUTID
        {
            get
            {
                return mProjectLUTConfig.LUTID;
            }
            set
            {
                mProjectLUTConfig.LUTID = value;
            }
        }
        /// <summary>
        /// Gets or sets the GUID of the assigned data type of the LUT.
        /// </summary>
        /// <value>The GUID of the assigned data type.</value>
        public Guid DataTypeGuid
        {
            get
            {
                return mProjectLUTConfig.DataTypeGuid;
            }
            set
            {
                mProjectLUTConfig.DataTypeGuid = value;
            }
        }
        /// <summary>
        /// Gets or sets the managed <see cref="ProjectLUTConfig"/> of this <see cref="ProjectLUTConfigViewModel"/>.
        /// </summary>
        /// <value>The managed <see cref="ProjectLUTConfig"/>.</value>
        public ProjectLUTConfig ProjectLUTConfig
        {
            // Replacing the config changes what every pass-through property reads and writes,
            // without notifying anything.
            get { return mProjectLUTConfig; }
            set { mProjectLUTConfig = value; }
        }
        /// <summary>
        /// Gets or sets the assigned <see cref="DataType"/> of this <see cref="ProjectLUTConfigViewModel"/>.
        /// </summary>
        public ProjectDTGeneralConfig DataType
        {
            // Resolves the type through the owning LUTS config on every read, so a DataTypeGuid
            // with no matching project type yields whatever GetProjectDataType returns for an
            // unknown GUID.
            get { return mProjectLUTSConfig.ProjectLUTSConfigHandler.SafetyProjectNode.TargetSystemHandler.ProjectDTSConfigHandler.GetProjectDataType(DataTypeGuid); }
            // Only the GUID is stored; assigning null throws here when reading GUID.
            set { DataTypeGuid = value.GUID; }
        }
        /// <summary>
        /// Gets or sets the flag, wetehr values could be shown in hex or not.
        /// </summary>
        /// <value>The flag, wetehr values could be shown in hex or not.</value>
        public bool ShowInHex
        {
            get { return mProjectLUTConfig.ShowInHex; }
            set { mProjectLUTConfig.ShowInHex = value; }
        }
        /// <summary>
        /// Gets a flag, wether the ShowInHex flag could be enabled or not.
        /// </summary>
        public bool ShowInHexEnabled
        {
            get
            {
                // Hex display is offered only for these three data type GUIDs; every other type,
                // including an empty GUID, returns false.
                switch (DataTypeGuid.ToString())
                {
                    case "18071995-0000-0000-0000-000000000002":
                    case "18071995-0000-0000-0000-000000000005":
                    case "18071995-0000-0000-0000-000000000008":
                        return true;
                    default:
                        return false;
                }
            }
        }
        /// <summary>
        /// Gets a summary of the configured dimension sizes in the format {Dim1}x{Dim2}x{Dim3}.
        /// </summary>
        /// <value>The summary of the configured dimension sizes.</value>
        public string SizeSummary
        {
            get
            {
                // Example: sizes 4, 2 and 1 give "4x2x1".
                return (string.Format("{0}x{1}x{2}", NumberOfElemsDim1.ToString(), NumberOfElemsDim2.ToString(), NumberOfElemsDim3.ToString()));
            }
        }
        /// <summary>
        /// Gets the data string of this <see cref="ProjectLUTConfigViewModel"/> in a simplified format, which
        /// does not support displaying values in hex. The sting uses '{' and '}' as delimiter.
        /// </summary>
        /// <value>The data string.</value>
        public string DataStringSimplified
        {
            get
            {
                string dataString = "{ ";
                // With no elements the result is "{  }", the two delimiters with their inner
                // spaces.
                for(int i = 0; i < DataElements.Count; i++)
                {
                    if(i > 0)
                    {
                        dataString += ", ";
                    }
                    // Only the REAL type takes the invariant-culture path; every other type uses
                    // the element's own ToString, which follows the current culture.
                    if(DataTypeGuid != new Guid("18071995-0000-0000-0000-00000000000d"))
                    {
                        dataString += DataElements[i].ToString() + ProjectLUTConverter.GetDataTypeSuffix(DataTypeGuid.ToString());
                    }
                    else        //In order to format REALs use the invariant culture, which takes always "." as decimal separator.
                    {
                       string realString = string.Empty;
                       if(DataElements[i] is float)
                            realString = ((float)DataElements[i]).ToString(CultureInfo.InvariantCulture);
                       else
                        {       // Values which are not stored as float are parsed from their string representation.
                            float realValue;
                            // A failed parse is ignored, so an unparsable element is written as 0.
                            float.TryParse(DataElements[i].ToString(), NumberStyles.Any, CultureInfo.InvariantCulture, out realValue);
                            realString = realValue.ToString(CultureInfo.InvariantCulture);
                       }
                        dataString += realString;
                        // A REAL literal must carry a decimal point before its suffix, so whole
                        // values such as 3 become "3." plus the suffix, while "2.5" keeps its text
                        // and only gains the suffix.
                        dataString += (realString.IndexOf('.') >= 0) ? ProjectLUTConverter.GetDataTypeSuffix(DataTypeGuid.ToString()) : "." +  ProjectLUTConverter.GetDataTypeSuffix(DataTypeGuid.ToString());
                    }
                }
                dataString += " }";
                return dataString;
            }
        }

        /// <summary>
        /// Gets or sets the element of this <see cref="ProjectLUTConfigViewModel"/>.
        /// </summary>
        /// <value>The elements of this <see cref="ProjectLUTConfigViewModel"/>.</value>
        public List<object> DataElements
        {
            get
            {
                return mProjectLUTConfig.DataElements;
            }
            set
            {
                mProjectLUTConfig.DataElements = value;
            }
        }
        #endregion

        #region Construction / Destruction
        /// <summary>
        /// Initializes a new instance of the <see cref="ProjectLUTConfigViewModel"/> class.
        /// </summary>
        /// <param name="config">The <see cref="ProjectLUTConfig"/> to manage with this <see cref="ProjectLUTConfigViewModel"/>.</param>
        /// <param name="projectLUTSConfig">The <see cref="ProjectLUTSConfig"/>, which manages this <see cref="ProjectLUTConfigViewModel"/>.</param>
        public ProjectLUTConfigViewModel(ProjectLUTConfig config, ProjectLUTSConfig projectLUTSConfig)
        {
            mProjectLUTConfig = config;
            mProjectLUTSConfig = projectLUTSConfig;
        }
        #endregion

        #region Methods

        public object Clone()
        {
            // The LUT config is cloned, but the owning LUTS config is shared with the copy, so
            // both view models resolve data types through the same parent.
            return new ProjectLUTConfigViewModel((ProjectLUTConfig)mProjectLUTConfig.Clone(), mProjectLUTSConfig);
        }

        #endregion
    }
}
