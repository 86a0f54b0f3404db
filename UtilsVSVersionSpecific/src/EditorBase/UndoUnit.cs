/*
 * Wraps one entry of a file model's IUndoManager as an OLE undo unit, so the shell's undo stack
 * can trigger that entry. NextDoIsUndo, set at construction, chooses whether Do calls Undo or Redo
 * on the stored manager with the stored item id. The stored name is what the shell shows as the
 * unit's description.
 */
namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.VSVersionSpecific.EditorBase
{
	using System;

	using Microsoft.VisualStudio;
	using Microsoft.VisualStudio.OLE.Interop;
	using Microsoft.VisualStudio.Shell;

	using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.FileModel;

    /// <summary>
	/// UndoUnit handles calling the Undo and Redo actions.  What they actually do is implemented by the FileModelDirectory, or the Files themselves.
	/// </summary>
	public class UndoUnit : IOleUndoUnit
	{
		public bool NextDoIsUndo { get; private set; }
		public Guid UndoItemId { get; private set; }
		public IUndoManager UndoManager { get; private set; }
		public string UndoItemName { get; private set; }

		public UndoUnit(IUndoManager undoManager, Guid undoItemId, string name, bool nextDoIsUndo)
		{
			this.NextDoIsUndo = nextDoIsUndo;
			this.UndoManager = undoManager;
			this.UndoItemId = undoItemId;
			this.UndoItemName = name;
		}

		#region IOleUndoUnit Member(s)
		public void Do(IOleUndoManager pUndoManager)
		{
			if(this.NextDoIsUndo)
			{
				this.UndoManager.Undo(this.UndoItemId);
			}
			else
			{
				this.UndoManager.Redo(this.UndoItemId);
			}
		}

		public void GetDescription(out string pBstr)
		{
			pBstr = this.UndoItemName;
		}

		/// <summary>
		/// Reports no specific unit type: a default Guid and zero.
		/// </summary>
		public void GetUnitType(out Guid pClsid, out int plID)
		{
			pClsid = new Guid();
			plID = 0;
		}

		/// <summary>
		/// Left empty because this unit keeps no open state that a newer unit could end.
		/// </summary>
		public void OnNextAdd()
		{
		}
		#endregion

	}
}
