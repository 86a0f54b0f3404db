/*
 * Carries the old and new GlobalVariable for a change notification; both are set in the
 * constructor and read-only from outside.
 */
using System;

namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables.GVL
{
	public class GlobalVariableChangedEventArgs : EventArgs
	{
		public GlobalVariable OldVariable
		{
			get;
			private set;
		}

		public GlobalVariable NewVariable
		{
			get;
			private set;
		}

		public GlobalVariableChangedEventArgs(GlobalVariable oldVariable, GlobalVariable newVariable)
		{
			this.OldVariable = oldVariable;
			this.NewVariable = newVariable;
		}
	}
}
