/*
 * Adapts the standalone EL6910 configuration to the EJ6910 by supplying its own ADS communicator,
 * verifier, publisher, project CRC calculator and online view. Each nested helper only forwards
 * its constructor to the EL6910 counterpart, so it behaves like the EL6910 helper while being
 * created by this class. Both constructors build all five helpers after the base constructor, and
 * the overriding properties return them. Clone gives the copy fresh helpers bound to the copy,
 * except the online view, which is shared, and copies the CRC values.
 */
using System.Xml;
using FenteFen.SALDesigner.SafetyApplicationLanguage;
using Ads = global::TwinCAT.Ads;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling
{
    /// <summary>
    /// Standalone target system implementation for EJ6910
    /// </summary>
    internal class TargetSystemConfigEJ6910 : TargetSystemConfigEL6910
    {
        #region Internal helper classes...

        #region internal class AdsCommunicatorEJ6910 : TargetSystemConfigEL6910.AdsCommunicatorEL6910

        /// <summary>
        /// ADS communication class of the SafetyPLC
        /// </summary>
        private class AdsCommunicatorEJ6910 : TargetSystemConfigEL6910.AdsCommunicatorEL6910
        {
            #region ctor...

            /// <summary>
            /// Receives this configuration so that the EL6910 communicator base is bound to the
            /// EJ6910 instance.
            /// </summary>
            public AdsCommunicatorEJ6910(SafetyProjectNode spn, TargetSystemConfigEJ6910 tscEJ6910)

                : base(spn, tscEJ6910)
            { }

            #endregion ctor...

        }

        #endregion internal class AdsCommunicatorEJ6910 : TargetSystemConfigEL6910.AdsCommunicatorEL6910

        #region  internal class CalculatorProjectCrcEJ6910 : TargetSystemConfigEL6910.CalculatorProjectCrcEL6910

        private class CalculatorProjectCrcEJ6910 : TargetSystemConfigEL6910.CalculatorProjectCrcEL6910
        {
            #region ctor ...

            /// <summary>
            /// Forwards the project node and this configuration to the EL6910 CRC calculator.
            /// </summary>
            public CalculatorProjectCrcEJ6910(SafetyProjectNode spn, TargetSystemConfigEJ6910 tscEJ6910)
                : base(spn, tscEJ6910)
            { }

            #endregion ctor ...
        }

        #endregion  internal class CalculatorProjectCrcEJ6910 : TargetSystemConfigEL6910.CalculatorProjectCrcEL6910

        #region  internal class VerifierEJ6910 : TargetSystemConfigEL6910.VerifierEL6910

        private class VerifierEJ6910 : TargetSystemConfigEL6910.VerifierEL6910
        {
            #region ctor ...

            /// <summary>
            /// Adds no checks of its own; verification is that of the EL6910 verifier, bound to
            /// this configuration.
            /// </summary>
            public VerifierEJ6910(SafetyProjectNode spn, TargetSystemConfigEJ6910 tscEJ6910)
                : base(spn, tscEJ6910)
            { }

            #endregion ctor ...

        }

        #endregion  internal class VerifierEJ6910 : TargetSystemConfigEL6910.VerifierEL6910

        #region  internal class PublisherEJ6910 : TargetSystemConfigEL6910.PublisherEL6910

        private class PublisherEJ6910 : TargetSystemConfigEL6910.PublisherEL6910
        {
            #region ctor ...

            /// <summary>
            /// Forwards to the EL6910 publisher with this configuration as owner.
            /// </summary>
            public PublisherEJ6910(SafetyProjectNode spn, TargetSystemConfigEJ6910 tscEJ6910)
                : base(spn, tscEJ6910)
            { }

            #endregion ctor ...
        }

        #endregion  internal class PublisherEJ6910 : TargetSystemConfigEL6910.PublisherEL6910

        #region  internal class OnlineViewEJ6910 : TargetSystemConfigEL6910.OnlineViewEL6910

        private class OnlineViewEJ6910 : TargetSystemConfigEL6910.OnlineViewEL6910
        {

            #region ctor ...

            /// <summary>
            /// Unlike the other helpers, it takes only the project node and no configuration.
            /// </summary>
            public OnlineViewEJ6910(SafetyProjectNode spn)
                : base(spn)
            { }

            #endregion ctor ...
        }

        #endregion  internal class OnlineViewEJ6910 : TargetSystemConfigEL6910.OnlineViewEL6910



        #endregion Internal helper classes...

        #region ctor...
        /// <summary>
        /// Standalone target system implementation for EJ6910
        /// </summary>
        /// <param name="fileName">file name of the *.tsc file</param>
        /// <param name="xmlDoc">content of the *.tsc file</param>
        public TargetSystemConfigEJ6910(string fileName, XmlDocument xmlDoc, SafetyProjectNode spn)
            : base(fileName, xmlDoc, spn)
        {
            // The helpers are built after the base constructor, so every overriding accessor below
            // returns null until this body runs, including during the base constructor.
            mAdsCommunicator = new AdsCommunicatorEJ6910(mSafetyProjectNode, this);
            mVerifierEJ6910 = new VerifierEJ6910(mSafetyProjectNode, this);
            mPublisherEJ6910 = new PublisherEJ6910(mSafetyProjectNode, this);
            mCalcProjectCrcEJ6910 = new CalculatorProjectCrcEJ6910(mSafetyProjectNode, this);
            mOnlineViewEJ6910 = new OnlineViewEJ6910(mSafetyProjectNode);
        }

        /// <summary>
        /// Standalone target system implementation for EJ6910
        /// </summary>
        /// <param name="spn">SafetyProjectNode object</param>
        public TargetSystemConfigEJ6910(SafetyProjectNode spn)
            : base(spn)
        {
            // Mirrors the file-based constructor, so both paths set all five helpers.
            mAdsCommunicator = new AdsCommunicatorEJ6910(mSafetyProjectNode, this);
            mVerifierEJ6910 = new VerifierEJ6910(mSafetyProjectNode, this);
            mPublisherEJ6910 = new PublisherEJ6910(mSafetyProjectNode, this);
            mCalcProjectCrcEJ6910 = new CalculatorProjectCrcEJ6910(mSafetyProjectNode, this);
            mOnlineViewEJ6910 = new OnlineViewEJ6910(mSafetyProjectNode);
        }
        #endregion ctor...

        #region public interface...
        public override object Clone()
        {
            // The constructor gives the copy its own communicator, verifier, publisher and CRC
            // calculator, each bound to the copy.
            TargetSystemConfigEJ6910 tSCEJ6916 = new TargetSystemConfigEJ6910(FilePath, XmlDocument, mSafetyProjectNode);

            // The online and offline CRC fields and ProjectCrc are carried over after
            // construction.
            tSCEJ6916.mIntOnlineProjectCRC = mIntOnlineProjectCRC;
            tSCEJ6916.ProjectCrc = ProjectCrc;
            tSCEJ6916.mIntOfflineProjectCRC = mIntOfflineProjectCRC;
            // Only the online view is shared with the original; the other helpers stay per
            // instance.
            tSCEJ6916.mOnlineViewEJ6910 = mOnlineViewEJ6910;


            return tSCEJ6916;
        }
        #endregion public interface...

        #region internal helper property...
        protected override TargetSystemConfigHSafetyPLC.CalculatorProjectCrcHSafetyPLC CalcProjectCrc
        {
            get
            {
                // Returns the EJ6910 CRC calculator in place of the base implementation.
                return mCalcProjectCrcEJ6910;
            }
        }

        public override TargetSystemConfigHSafetyPLC.AdsCommunicatorHSafetyPLC AdsCommunicator
        {
            get
            {
                // Returns the communicator created in the constructors. It is null during base
                // construction.
                return mAdsCommunicator;
            }
        }

        public override TargetSystemConfigHSafetyPLC.PublisherHSafetyPLC Publisher
        {
            // Returns the EJ6910 publisher bound to this instance.
            get { return mPublisherEJ6910; }
        }

        protected override TargetSystemConfig.VerifierSafetyPLC Verifier
        {
            // Returns the EJ6910 verifier bound to this instance.
            get { return mVerifierEJ6910; }
        }

        public override TargetSystemConfig.OnlineViewSafetyPLC OnlineViewer
        {
            // Returns the online view, which clones share.
            get { return mOnlineViewEJ6910; }
        }

        #endregion internal helper property...

        #region Member variables
        /// <summary>
        /// The five helper fields are assigned together in each constructor; only mOnlineViewEJ6910
        /// is also overwritten by Clone on a copy.
        /// </summary>
        AdsCommunicatorEJ6910 mAdsCommunicator = null;
        VerifierEJ6910        mVerifierEJ6910 = null;
        PublisherEJ6910       mPublisherEJ6910 = null;
        CalculatorProjectCrcEJ6910 mCalcProjectCrcEJ6910 = null;
        OnlineViewEJ6910 mOnlineViewEJ6910 = null;
        #endregion Member variables
    }
}
