/*
 * Defines the UInt32 CRC setup used to write and verify ProjectDTSConfig XML files. It provides an
 * accumulator built from a shared generator polynomial, reader and writer settings and wrappers
 * over the generic CRC-protected XML classes, a dictionary type, and a static settings class. That
 * class holds the polynomial, the initial value, UTF-8 encoding and a prepared dictionary, which
 * the writer settings take. Each reader, writer and verifier creates its own accumulator. The
 * verifier adds one rule to the base check: older file format versions may omit the CRC attribute.
 */
namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling.DataTypeHandling.UInt32BasedSerialization
{
/*
 * Attention: major design decision
 * Crc calculation only for verification of equality of files.
 * No detection or location of particular errors.
 * Therefore no protection against spoofing.
 */

using System;
using System.Text;
using System.IO;
using System.Xml;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.Crc;

/// <summary>
/// Crc protection for Xml files.
/// </summary>
public class ProjectDTSConfigXmlCrcVerifier : CrcProtectedXmlVerifier<UInt32>
{
  public Version FileFormatVersion { get; protected set; }
  public ProjectDTSConfigXmlCrcVerifier(Version fileFormatVersion)
    : base(new ProjectDTSConfigXmlCrcAccumulator())
  {
    FileFormatVersion = fileFormatVersion;
  }

  /// <summary>
  /// Before version 1.3 an element without the attribute passes unchecked; from 1.3 on, or whenever
  /// the attribute is present, the base verification decides. For example, version 1.2 without the
  /// attribute returns true, while 1.3 without it goes to the base check.
  /// </summary>
  public override bool Verify(XmlElement element, string crcAttributeName, Encoding encoding)
  {
    XmlAttribute crc = element.Attributes.GetNamedItem(crcAttributeName) as XmlAttribute;
    if(FileFormatVersion < new Version(1, 3) && (crc == null))
    {
      // crcAttributeName does not exist
      return true;
    }

    return base.Verify(element, crcAttributeName, encoding);
  }
}

/// <summary>
/// The basic building block to verify the Crc protected Xml files 
/// within the project directory.
/// </summary>
public class ProjectDTSConfigXmlCrcAccumulator : CrcUInt32Accumulator
{
  /// <summary>
  /// Constructor.
  /// </summary>
  public ProjectDTSConfigXmlCrcAccumulator() 
      : base(ProjectDTSConfigXmlCrcSettings.GeneratorPolynomial)
  {
  }
}

public class ProjectDTSConfigXmlCrcReaderSettings : CrcProtectedXmlReaderSettings<UInt32>
{
  /// <summary>
  /// Constructor.
  /// </summary>
  public ProjectDTSConfigXmlCrcReaderSettings()
    : base(new ProjectDTSConfigXmlCrcAccumulator(), ProjectDTSConfigXmlCrcSettings.Encoding)
  {
    XmlReaderSettings xmlSettings = new XmlReaderSettings();
    // Document conformance makes the reader expect one complete document with a single root.
    xmlSettings.ConformanceLevel = ConformanceLevel.Document;
    XmlReaderSettings = xmlSettings;
  }
}

public class ProjectDTSConfigXmlCrcWriterSettings : CrcProtectedXmlWriterSettings<UInt32>
{
  /// <summary>
  /// Constructor.
  /// </summary>
  public ProjectDTSConfigXmlCrcWriterSettings()
    : base(ProjectDTSConfigXmlCrcSettings.CrcDictionary, new ProjectDTSConfigXmlCrcAccumulator())
  {
    ConformanceLevel = ConformanceLevel.Document;
    Indent = true;
  }
}

public class ProjectDTSConfigXmlCrcWriter : CrcProtectedXmlWriter<UInt32>
{
    /// <summary>
    /// Takes only a MemoryStream, while the reader accepts any Stream.
    /// </summary>
    public ProjectDTSConfigXmlCrcWriter(MemoryStream stream)
      : base(stream, new ProjectDTSConfigXmlCrcWriterSettings())
    {
    }
}

public class ProjectDTSConfigXmlCrcReader : CrcProtectedXmlReader<UInt32>
{
    public ProjectDTSConfigXmlCrcReader(Stream input)
      : base(input, new ProjectDTSConfigXmlCrcReaderSettings())
    {
    }
}

public class ProjectDTSConfigXmlCrcDictionary : CrcDictionary<UInt32>
{
  public ProjectDTSConfigXmlCrcDictionary(UInt32 generatorPolynomial, UInt32 initialValue, Encoding encoding)
        : base(generatorPolynomial, initialValue, encoding)
  {

  }
}

/// <summary>
/// Contains all settings for ProjectDTSConfig xml file format.
/// </summary>
public static class ProjectDTSConfigXmlCrcSettings
{
  /// <summary>
  /// Shared by every accumulator and by the prepared dictionary, so written and verified CRCs use
  /// the same polynomial.
  /// </summary>
  public static UInt32 GeneratorPolynomial
  {
    get { return 0x04c11db7; }
  }

  public static UInt32 InitialValue
  {
    get { return 0x00; }
  }

  public static Encoding Encoding
  {
    get { return mEncoding; }
  }

  public static ProjectDTSConfigXmlCrcDictionary CrcDictionary
  {
    get { return mCrcDictionary; }
  }

  private static ProjectDTSConfigXmlCrcDictionary mCrcDictionary;
  /// <summary>
  /// Field initializers run before the static constructor body, so Encoding is already set when the
  /// dictionary is built.
  /// </summary>
  private static Encoding mEncoding = Encoding.UTF8;

  /// <summary>
  /// Static constructor.
  /// </summary>
  static ProjectDTSConfigXmlCrcSettings()
  {
    mCrcDictionary = new ProjectDTSConfigXmlCrcDictionary(GeneratorPolynomial, InitialValue, Encoding);
    // Entries are chosen by the encoding's web name, compared case-insensitively; an encoding
    // matching neither name leaves the dictionary empty. In each set the third value equals the
    // name's encoded length in bits: Comment has 7 characters, which gives 56 in UTF-8 and 112 in
    // UTF-16.
    if (String.Compare(Encoding.WebName, "utf-8", StringComparison.OrdinalIgnoreCase) == 0)
    {
      mCrcDictionary.Add("Comment", 0x9C5689E2u, 56);
      mCrcDictionary.Add("Version", 0xAC1333C9u, 56);
      mCrcDictionary.Add("GUID", 0x9E1F717Cu, 32);
      mCrcDictionary.Add("ProjectDT", 0x1D81DB69u, 72);
      mCrcDictionary.Add("General", 0xA738F1B9u, 56);
      mCrcDictionary.Add("ProjectDTSConfig", 0x7073BCFCu, 128);
      mCrcDictionary.Add("XML", 0x38DDA9F0u, 24);
    }
    else if (String.Compare(Encoding.WebName, "utf-16", StringComparison.OrdinalIgnoreCase) == 0)
    {
      mCrcDictionary.Add("Comment", 0xD1EDCE89u, 112);
      mCrcDictionary.Add("Version", 0x902294ECu, 112);
      mCrcDictionary.Add("GUID", 0xD9FE9193u, 64);
      mCrcDictionary.Add("ProjectDT", 0x7B6B1978u, 144);
      mCrcDictionary.Add("General", 0x23BD4059u, 112);
      mCrcDictionary.Add("ProjectDTSConfig", 0x0F8218A6u, 256);
      mCrcDictionary.Add("XML", 0xB9CF621Fu, 48);
    }
  }

}

}
