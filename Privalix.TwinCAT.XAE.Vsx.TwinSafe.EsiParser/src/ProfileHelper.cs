/*
 * Lists the dictionary items a user could map into one PDO entry, or returns null when the entry
 * may not be remapped.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.EsiParser
{
	public static class ProfileHelper
	{
		public static List<ObjectTypeItem> GetPossibleMappings(
			IProfile profile,
			PdoEntry entry,
			ObjectTypeCollection objects,
			Boolean includeRemoveMappingEntry,
			Boolean includeNonFsoeFrameElements,
			Boolean includeFsoeFrameElements)
		{
			if (!entry.IsUserData || entry.IsFixed || entry.Parent.PdoType == PdoTypeEnum.SafetyParaMapping)
			{
				return null;
			}

			// An item of category m can only map itself, so the remove entry is not offered
			// either.
			if (entry.RelatedItem.Flags.Category == CategoryEnum.m)
			{
				return new List<ObjectTypeItem> { entry.RelatedItem };
			}

			List<Int32> validSizes = new List<int>();
			validSizes.Add(entry.BitSize);
			var firstEntry = entry.Parent.PdoEntries.FirstOrDefault();
			// The index of the PDO's first entry marks the FSoE frame elements for the filters
			// below; an empty PDO gives 0.
			UInt32 fsoeFrameElementIndex = firstEntry != null ? firstEntry.Index : 0;

			var possibleMappings = new List<ObjectTypeItem>();
			
			if (includeRemoveMappingEntry)
			{
				possibleMappings.Add(ObjectTypeItem.RemoveMappingItem);
			}

			foreach (var item in objects.GetMappableItems(entry.Parent.PdoType, false))
			{
				if (!includeFsoeFrameElements && fsoeFrameElementIndex == item.Index)
				{
					continue;
				}
				if (!includeNonFsoeFrameElements && fsoeFrameElementIndex != item.Index)
				{
					continue;
				}

				// Sizes must match exactly, so a 16-bit entry is offered only 16-bit items.
				if (validSizes.Contains(item.BitSize))
				{
					possibleMappings.Add(item);
				}
			}

			return possibleMappings;
		}
	}
}
