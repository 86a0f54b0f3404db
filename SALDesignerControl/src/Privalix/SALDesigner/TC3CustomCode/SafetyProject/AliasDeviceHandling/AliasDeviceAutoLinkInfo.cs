using System;
using System.Collections.Generic;
using FenteFen.SALDesigner.SafetyApplicationLanguage;
using Microsoft.VisualStudio.Project;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling
{
  /// <summary>
  /// This class stores all information needed after an auto-link has been performed.
  /// </summary>
  public class AliasDeviceAutoLinkInfo
  {
    #region Special Members

    #region Constructor

    /// <summary>
    /// This constructor is a default constructor.
    /// </summary>
    public AliasDeviceAutoLinkInfo()
    {
    }

    #endregion // Constructor

    #endregion // Special Members

    #region Members

    /// <summary>
    /// The OTC ID.
    /// </summary>
    private Int32? mLinkOTCID;

    /// <summary>
    /// The area number.
    /// </summary>
    private Int32? mLinkAreaNo;


    /// <summary>
    /// Sets the OTC ID directly.
    /// </summary>
    /// <value>
    /// The OTC ID.
    /// </value>
    public Int32 LinkOTCID
    {
      // An OTC ID that was never set reads as 0 here, so callers cannot tell "unset" from a real 0
      // through this property.
      get { return this.mLinkOTCID.GetValueOrDefault(); }
      set { this.mLinkOTCID = value; }
    }


    /// <summary>
    /// Sets the area number directly. 
    /// </summary>
    /// <value>
    /// The area number.
    /// </value>
    public Int32 LinkAreaNo
    {
      // An area number that was never set reads as 0 here, so "unset" and a real 0 look the same
      // to callers.
      get { return this.mLinkAreaNo.GetValueOrDefault(); }
      set { this.mLinkAreaNo = value; }
    }


    /// <summary>
    /// The variable name.
    /// </summary>
    public String LinkSymbolName { get; set; }


    /// <summary>
    /// The bit offset, used for TwinSAFE Single Channel safety terminals only.
    /// </summary>
    public Int32? LinkBitOffs { get; set; }


    /// <summary>
    /// The bit size, used for TwinSAFE FSoE Safety IO devices only.
    /// </summary>
    public Int32? BitSize { get; set; }
    

    /// <summary>
    /// Actually the complete name of the Project Hierarchy.
    /// </summary>
    public String LinkFullPath { get; set; }

    #endregion // Members
  }
}
