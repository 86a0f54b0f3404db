namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.EsiParser
{
    public partial class MdpProfile
    {
        /// <summary>
        /// One channel of a modular device profile: the sub-profile's meanings and the object
        /// areas it covers.
        /// </summary>
        internal interface IMdpSubProfile : ISubProfile, ISubProfileAreaChecker
        {
        }
    }
}
