/*
 * Holds the shared CRC settings for reading, writing and verifying multi-setting XML: a fixed
 * generator polynomial, a zero initial value, UTF-8 as the encoding, and one dictionary of known
 * element and attribute names. The static constructor fills all of these once, before any member
 * is first used. Every MultiSettingXmlCrcWriterSettings gets this same dictionary instance but its
 * own new accumulator. Readers and verifiers take only the polynomial (through the accumulator)
 * and the encoding.
 */
using System;
using System.Text;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.MultiSettingHandling.UInt32BasedSerialization
{
  // Some statically predefined crc settings/accumulators for multisetting usage.
  // Using [CrcUint32Accumulator] as accumulator.
  //
  // Note:
  // For xml writing and reading we map xml elements or attributes to integers defined in CrcDictionary.
  // We use integers until flushing, when we finally create strings (byte array).
  //
  public static class MultiSettingXmlCrcSettings
  {
    /// <summary>
    /// Built once by the static constructor and handed by reference to every writer settings
    /// object, so anything added to it is seen by all writers.
    /// </summary>
    private static MultiSettingXmlCrcDictionary mCrcDictionary;
    /// <summary>
    /// Must be assigned before the dictionary is built, because the dictionary constructor reads it
    /// through the Encoding property.
    /// </summary>
    private static Encoding mEncoding;
    
    /// <summary>
    /// The accumulator and the dictionary both get their polynomial from here, so a change here
    /// changes both.
    /// </summary>
    public static uint GeneratorPolynomial
    {
      get
      {
        return 0x04C11DB7u;
      }
    }

    /// <summary>
    /// Starting register value passed to the dictionary; the accumulator is given only the
    /// polynomial.
    /// </summary>
    public static uint InitialValue
    {
      get
      {
        return 0u;
      }
    }

    public static Encoding Encoding
    {
      get
      {
        return mEncoding;
      }
    }

    public static MultiSettingXmlCrcDictionary CrcDictionary
    {
      get
      {
        return mCrcDictionary;
      }
    }

    /// <summary>
    /// The order of steps matters: the encoding is set first, then the dictionary is built with it,
    /// then the entries for that encoding are added. If the encoding's WebName were neither "utf-8"
    /// nor "utf-16", the dictionary would stay empty. Encoding.UTF8 reports "utf-8", so the first
    /// table is used.
    /// </summary>
    static MultiSettingXmlCrcSettings()
    {
      mEncoding = Encoding.UTF8;
      mCrcDictionary = new MultiSettingXmlCrcDictionary(GeneratorPolynomial, InitialValue, Encoding);
      if (String.Compare(Encoding.WebName, "utf-8", StringComparison.OrdinalIgnoreCase) == 0)
      {
        // Each entry passes the name, a fixed value that differs between the two encoding tables,
        // and the name's length in bits under that encoding. For example, "Application" has 11
        // characters, and 12*8 - 8 = 88 = 11*8.
        mCrcDictionary.Add("Application", 2786204593u, 12*8 - 8);
        mCrcDictionary.Add("ApplicationId", 3211653007u, 13*8);
        mCrcDictionary.Add("Comment", 2622917090u, 7*8);
        mCrcDictionary.Add("DisplayName", 1381974221u, 12*8 - 8);
        mCrcDictionary.Add("Fb", 28782099u, 2*8);
        mCrcDictionary.Add("FbId", 4190454318u, 4*8);
        mCrcDictionary.Add("FbParameter", 3254807511u, 11*8);
        mCrcDictionary.Add("Id", 2796969609u, 2*8);
        mCrcDictionary.Add("MultiSetting", 879137461u, 12*8);
        mCrcDictionary.Add("Name", 1660954005u, 4*8);
        mCrcDictionary.Add("ObjectId", 3215349234u, 8*8);
        mCrcDictionary.Add("Parameter", 3122287374u, 9*8);
        mCrcDictionary.Add("PortId", 1492496765u, 6*8);
        mCrcDictionary.Add("ProjectCrc", 2644450040u, 10*8);
        mCrcDictionary.Add("ProjectData", 122796182u, 11*8);
        mCrcDictionary.Add("SafeAddress", 383976487u, 11*8);
        mCrcDictionary.Add("SafeParameter", 1416033571u, 13*8);
        mCrcDictionary.Add("SafetyAliasDevice", 3221135600u, 17*8);
        mCrcDictionary.Add("SdsId", 3983273268u, 5*8);
        mCrcDictionary.Add("SubType", 2184658848u, 7*8);
        mCrcDictionary.Add("TargetSystem", 3928977391u, 12*8);
        mCrcDictionary.Add("Value", 3373393452u, 5*8);
        mCrcDictionary.Add("Version", 2886939593u, 7*8);
        mCrcDictionary.Add("Watchdog", 3694467079u, 8*8);
        mCrcDictionary.Add("CustomFSoEConnectionId", 3583819453u, 22*8);
        mCrcDictionary.Add("Customizing", 502294949u, 11*8);
        mCrcDictionary.Add("Group", 3440399858u, 5*8);
      }
      else if (String.Compare(Encoding.WebName, "utf-16", StringComparison.OrdinalIgnoreCase) == 0)
      {
          // Same names as the UTF-8 table, with 16 bits per character. For example, "Comment"
          // gives 7*16 = 112 bits here and 7*8 = 56 in the UTF-8 table.
          mCrcDictionary.Add("Application", 2563691502u, 12*16 - 16);
          mCrcDictionary.Add("ApplicationId", 2960226962u, 13*16);
          mCrcDictionary.Add("Comment", 3522023049u, 7*16);
          mCrcDictionary.Add("DisplayName", 2693948294u, 12*16 - 16);
          mCrcDictionary.Add("Fb", 3505074412u, 2*16);
          mCrcDictionary.Add("FbId", 1025972985u, 4*16);
          mCrcDictionary.Add("FbParameter", 329039752u, 11*16);
          mCrcDictionary.Add("Id", 3495291179u, 2*16);
          mCrcDictionary.Add("MultiSetting", 2264263614u, 12*16);
          mCrcDictionary.Add("Name", 2161515367u, 4*16);
          mCrcDictionary.Add("ObjectId", 1917001209u, 8*16);
          mCrcDictionary.Add("Parameter", 4047430963u, 9*16);
          mCrcDictionary.Add("PortId", 3025191492u, 6*16);
          mCrcDictionary.Add("ProjectCrc", 1867634162u, 10*16);
          mCrcDictionary.Add("ProjectData", 808538098u, 11*16);
          mCrcDictionary.Add("SafeAddress", 188593879u, 11*16);
          mCrcDictionary.Add("SafeParameter", 741247556u, 13*16);
          mCrcDictionary.Add("SafetyAliasDevice", 2299141084u, 17*16);
          mCrcDictionary.Add("SdsId", 1845792757u, 5*16);
          mCrcDictionary.Add("SubType", 434987938u, 7*16);
          mCrcDictionary.Add("TargetSystem", 3625063946u, 12*16);
          mCrcDictionary.Add("Value", 2962348587u, 5*16);
          mCrcDictionary.Add("Version", 2418185452u, 7*16);
          mCrcDictionary.Add("Watchdog", 3117672565u, 8*16);
          mCrcDictionary.Add("CustomFSoEConnectionId", 2253530694u, 22*16);
          mCrcDictionary.Add("Customizing", 2997539919u, 11*16);
          mCrcDictionary.Add("Group", 4096606207u, 5*16);
      }
    }
  }
}
