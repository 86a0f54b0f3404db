/*
 * Builds one axis of a safe drive from an XML element by walking its direct children once. The
 * Name child sets the axis name, and each of the five function tags becomes a
 * SafeDriveAxisFunction of the matching SafeDriveAxisFunctionType. Each function is stored in its
 * own typed property and also added to the SafeDriveAxisFunctions list, so both views hold the
 * same instance. Each function gets this axis as its parent while the constructor is still
 * running, so it sees an axis whose later children have not been read yet.
 */
namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.EsiParser.Base
{
    using System.Collections.Generic;
    using System.Xml;

    internal class SafeDriveAxis
    {
        #region Constant and Readonly Declarations

        #region Xml Tags
        /// <summary>
        /// These strings are compared case-sensitively with XmlNode.Name, which includes any
        /// namespace prefix, so "sto" or "x:STO" would not match and would be skipped.
        /// </summary>
        private const string XML_NAME = @"Name";
        private const string XML_STO = @"STO";
        private const string XML_SAFEBRAKE = @"SAFEBRAKE";
        private const string XML_SAFEIN = @"SAFEIN";
        private const string XML_DRIVE = @"DRIVE";
        private const string XML_SAFEMOTION = @"SAFEMOTION";
        #endregion // Xml Tags
        #endregion // Constant and Readonly Declarations


        #region Properties

        internal string Name { get; private set; }
        /// <summary>
        /// Keeps functions in document order of their first occurrence, holds at most five entries
        /// (one per type), and is empty when the element is null or has no children.
        /// </summary>
        internal List<SafeDriveAxisFunction> SafeDriveAxisFunctions { get; private set; }
        /// <summary>
        /// Null when no STO child exists. When set, the same object is also in
        /// SafeDriveAxisFunctions. The four properties below follow the same rule.
        /// </summary>
        internal SafeDriveAxisFunction Sto { get; private set; }
        internal SafeDriveAxisFunction SafeBrake { get; private set; }
        internal SafeDriveAxisFunction SafeIn { get; private set; }
        internal SafeDriveAxisFunction Drive { get; private set; }
        internal SafeDriveAxisFunction SafeMotion { get; private set; }
        #endregion Properties



        #region Construction

        public SafeDriveAxis(SafeDrive parent, XmlNode node)
        {
            // Created before the null check, so callers always get a list, even for a missing
            // element.
            SafeDriveAxisFunctions = new List<SafeDriveAxisFunction>();

            if (node != null && node.HasChildNodes)
            {
                foreach (XmlNode child in node.ChildNodes)
                {
                    // Children matching no case, including text and comment nodes (named "#text"
                    // and "#comment"), fall through and are ignored.
                    switch (child.Name)
                    {
                        case XML_NAME:
                            // Set on every Name child, so with duplicates the last one wins,
                            // unlike the function tags below. It stays null if there is no Name
                            // child.
                            Name = child.InnerText;
                            break;
                        case XML_STO:
                            // Only the first STO child is parsed. Later duplicates are skipped, so
                            // the list never holds two STO entries and never disagrees with the
                            // property.
                            if (Sto == null)
                            {                                
                                SafeDriveAxisFunction function = new SafeDriveAxisFunction(this, child, SafeDriveAxisFunctionType.STO);
                                Sto = function;
                                SafeDriveAxisFunctions.Add(function);
                            }
                            break;
                        case XML_SAFEBRAKE:
                            if (SafeBrake == null)
                            {
                                SafeDriveAxisFunction function = new SafeDriveAxisFunction(this, child, SafeDriveAxisFunctionType.SafeBrake);
                                SafeBrake = function;
                                SafeDriveAxisFunctions.Add(function);
                            }
                            break;
                        case XML_SAFEIN:
                            if (SafeIn == null)
                            {
                                SafeDriveAxisFunction function = new SafeDriveAxisFunction(this, child, SafeDriveAxisFunctionType.SafeIn);
                                SafeIn = function;
                                SafeDriveAxisFunctions.Add(function);
                            }
                            break;
                        case XML_DRIVE:
                            if (Drive == null)
                            {
                                SafeDriveAxisFunction function = new SafeDriveAxisFunction(this, child, SafeDriveAxisFunctionType.Drive);
                                Drive = function;
                                SafeDriveAxisFunctions.Add(function);
                            }
                            break;
                        case XML_SAFEMOTION:
                            if (SafeMotion == null)
                            {
                                SafeDriveAxisFunction function = new SafeDriveAxisFunction(this, child, SafeDriveAxisFunctionType.SafeMotion);
                                SafeMotion = function;
                                SafeDriveAxisFunctions.Add(function);
                            }
                            break;
                    }
                }
            }
        }

        #endregion Construction
    }
}
