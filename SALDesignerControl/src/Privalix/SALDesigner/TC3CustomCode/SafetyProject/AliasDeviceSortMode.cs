/*
 * Orders alias devices alphabetically in either direction or by process image position; stored as
 * ushort.
 */
namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject
{
	internal enum AliasDeviceSortMode : ushort
	{
		AlphabeticalAscending = 0,
		AlphabeticalDescending = 1,
		ProcessImagePosition = 2
	}
}
