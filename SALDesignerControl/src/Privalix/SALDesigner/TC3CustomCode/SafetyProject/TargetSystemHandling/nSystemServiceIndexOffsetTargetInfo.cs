/*
 * Index offsets for target information queries to the system service; each value selects one item
 * to query.
 */
namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling
{
  internal enum nSystemServiceIndexOffsetTargetInfo
  {
    COMPATGLITCH_LOADTPSSTATE = 0x00,
    TARGETINFO_QUERYXMLINFO = 0x01,
    TARGETINFO_TARGETTYPE = 0x02,
    TARGETINFO_FILEVERSION = 0x03,
    TARGETINFO_PLATFORM = 0x04,

    TARGETINFO_PROJECTGUID = 0x05,
    TARGETINFO_PROJECTVERSIONGUID = 0x06,
    TARGETINFO_PROJECTNAME = 0x07
  }
}
