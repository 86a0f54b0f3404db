/*
 * Wraps a parsed mailbox entry of a module and eagerly builds its CoE wrapper, passing itself as
 * that wrapper's owner.
 */
using System.Diagnostics;

namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.EsiParser
{
	[DebuggerDisplay("{GetType().Name}")]
	public class Mailbox
	{
		private Base.Mailbox mBaseMailbox;

		public CoE CoE { get; private set; }

		public Module Parent { get; private set; }

		internal Mailbox(Module parent, Base.Mailbox baseMailbox)
		{
			this.Parent = parent;
			this.mBaseMailbox = baseMailbox;

			this.CoE = new CoE(this, this.mBaseMailbox.CoE);
		}
	}
}
