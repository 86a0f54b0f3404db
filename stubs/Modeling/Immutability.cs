// Stand-in for the DSL Tools modeling framework (not served by any registry): lock flags.
using System;

namespace Microsoft.VisualStudio.Modeling.Immutability
{
	[Flags]
	public enum Locks
	{
		None = 0,
		Property = 1,
		Properties = 1,
		Add = 2,
		Delete = 4,
		RolePlayer = 8,
		RolePlayerOrder = 16,
		All = 0x1f,
	}
}
