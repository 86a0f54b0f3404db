/*
 * Differs from Gen1FwUpdaterBase only by returning 3 from UpdateState; every other behaviour is
 * inherited.
 */
using System;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;

using TwinCAT;
using TwinCAT.Ads;

namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.FwUpdater.Internal
{
    internal class EL6910FwUpdater
        : Gen1FwUpdaterBase
    {
        protected override UInt16 UpdateState { get { return 3; } }
    }
}
