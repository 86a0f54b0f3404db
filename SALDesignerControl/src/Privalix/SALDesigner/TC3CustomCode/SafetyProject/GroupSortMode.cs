/*
 * Orders groups alphabetically in either direction or by id ascending; stored as ushort.
 */
namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject
{
  internal enum GroupSortMode : ushort
  {
    AlphabeticalAscending = 0,
    AlphabeticalDescending = 1,
    IdAscending = 2
  }
}
