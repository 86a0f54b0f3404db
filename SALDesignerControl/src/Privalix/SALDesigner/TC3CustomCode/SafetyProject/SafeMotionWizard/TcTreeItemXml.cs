using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.StringUtils;
using System;
using System.Xml;
using TCatSysManagerLib;
using TwinCAT.Ads;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.SafeMotionWizard
{
    /// <summary>
    /// Wrapper of ITcSmTreeItem data with lazy load logic. It means that properties
    /// are loaded from XML only once and on demand.
    /// </summary>
    public class TcTreeItemXml
    {
        /// <summary>
        /// The TwinCAT tree item
        /// </summary>
        private ITcSmTreeItem mTcTreeItem;

        /// <summary>
        /// Produced XML of the ITcSmTreeItem object
        /// </summary>
        private XmlDocument mProducedXml;

        /// <summary>
        /// AMS address of the object
        /// </summary>
        private AmsAddress mAmsAddress;

        /// <summary>
        /// Physical address of the slave
        /// </summary>
        private ushort? mPhysAddr;

        /// <summary>
        /// Auto-increment address of the slave
        /// </summary>
        private ushort? mAutoIncrAddr;

        /// <summary>
        /// ObjectId of the ITcSmTreeItem
        /// </summary>
        private int? mObjectId;

        /// <summary>
        /// Name of the ITcSmTreeItem
        /// </summary>
        private string mName;

        /// <summary>
        /// Path name of the ITcSmTreeItem
        /// </summary>
        private string mPathName;

        /// <summary>
        /// Gets or sets the wrapped ITcSmTreeItem item
        /// </summary>
        public ITcSmTreeItem TcTreeItem
        {
            // Assigning a new item clears every cached value so all properties are read again from
            // the new item.
            get { return mTcTreeItem; }
            set
            {
                mTcTreeItem = value;
                mProducedXml = null;
                mAmsAddress = null;
                mPhysAddr = null;
                mAutoIncrAddr = null;
                mObjectId = null;
                mName = null;
                mPathName = null;
            }
        }

        /// <summary>
        /// Gets the produced data in XML pattern of the wrapped ITcSmTreeItem item
        /// </summary>
        public XmlDocument ProducedXml
        {
            get
            {
                // A failed ProduceXml or LoadXml leaves the cache null, so the next access tries
                // again rather than caching the failure.
                if (mProducedXml == null && mTcTreeItem != null)
                {
                    try
                    {
                        XmlDocument xDoc = new XmlDocument();
                        // Every other XML-based property reads from this document, so one produce
                        // call serves all of them.
                        string itemXmlStr = mTcTreeItem.ProduceXml(true);
                        xDoc.LoadXml(itemXmlStr);
                        mProducedXml = xDoc;
                    }
                    catch (Exception)
                    {
                    }
                }
                return mProducedXml;
            }
        }

        /// <summary>
        /// Gets the AMS address of the ITcSmItem object if it provides one.
        /// </summary>
        public AmsAddress AmsAddress
        {
            get
            {
                // Only a successfully parsed address is cached; a missing node or unparseable text
                // leaves it null and the XML is queried again on the next access.
                if (mAmsAddress == null && mTcTreeItem != null &&
                    ProducedXml != null)
                {
                    try
                    {
                        XmlNode amsAddrNode = ProducedXml.SelectSingleNode("/TreeItem/EtherCAT/AmsAddress");
                        if (amsAddrNode != null)
                        {
                            AmsNetId amsNetId = null;
                            int amsPort = 0;
                            XmlText amsNetIdText = amsAddrNode.SelectSingleNode("AmsNetId/text()") as XmlText;
                            XmlText amsPortText = amsAddrNode.SelectSingleNode("AmsPort/text()") as XmlText;
                            // Both NetId and port must be present and parse; otherwise no address
                            // is set.
                            if (amsNetIdText != null && amsNetIdText.Value != null &&
                                amsPortText != null && amsPortText.Value != null &&
                                AmsNetId.TryParse(amsNetIdText.Value, out amsNetId) &&
                                int.TryParse(amsPortText.Value, out amsPort))
                                mAmsAddress = new AmsAddress(amsNetId, amsPort);

                        }
                    }
                    catch (Exception)
                    {
                    }

                }
                return mAmsAddress;
            }
        }

        /// <summary>
        /// Gets the physical address of this slave
        /// </summary>
        public ushort? PhysAddr
        {
            get
            {
                // Null is used as "not loaded", so a slave without a PhysAddr node is looked up
                // again on each access.
                if (!mPhysAddr.HasValue && mTcTreeItem != null &&
                    ProducedXml != null)
                {
                    try
                    {
                        XmlText physAddrText = ProducedXml.SelectSingleNode("/TreeItem/EtherCAT/Slave/Info/PhysAddr/text()") as XmlText;
                        ushort physAddr = 0;
                        // The value must fit an unsigned 16-bit range; text such as "70000" or a
                        // negative number leaves the result null.
                        if (physAddrText != null && physAddrText != null &&
                            ushort.TryParse(physAddrText.Value, out physAddr))
                            mPhysAddr = physAddr;
                    }

                    catch (Exception)
                    {
                    }
                }
                return mPhysAddr;
            }
        }

        /// <summary>
        /// Gets the auto-increment address of this slave
        /// </summary>
        public ushort? AutoIncrAddr
        {
            get
            {
                if (!mAutoIncrAddr.HasValue && mTcTreeItem != null &&
                    ProducedXml != null)
                {
                    try
                    {
                        // The element name here is AutoIncAddr, not AutoIncrAddr.
                        XmlText autoIncrAddrText = ProducedXml.SelectSingleNode("/TreeItem/EtherCAT/Slave/Info/AutoIncAddr/text()") as XmlText;
                        ushort autoIncrAddr = 0;
                        // Auto-increment addresses outside 0..65535 as text do not parse and leave
                        // the result null.
                        if (autoIncrAddrText != null && autoIncrAddrText.Value != null &&
                            ushort.TryParse(autoIncrAddrText.Value, out autoIncrAddr))
                            mAutoIncrAddr = autoIncrAddr;
                    }

                    catch (Exception)
                    {
                    }
                }
                return mAutoIncrAddr;
            }
        }

        /// <summary>
        /// Gets the object ID of the TwinCAT tree item
        /// </summary>
        public int? ObjectId
        {
            get
            {
                if (!mObjectId.HasValue && mTcTreeItem != null && ProducedXml != null)
                {
                    try
                    {
                        XmlText objectIdText = ProducedXml.SelectSingleNode("/TreeItem/ObjectId/text()") as XmlText;
                        int objectId = 0;
                        // The text is parsed with StringParsing.TryParseHexDecValue; on failure
                        // the id stays null and is retried on the next access.
                        if (objectIdText != null && objectIdText.Value != null && StringParsing.TryParseHexDecValue(objectIdText.Value, out objectId))
                            mObjectId = objectId;
                    }
                    catch (Exception)
                    {
                    }
                }
                return mObjectId;
            }
        }

        /// <summary>
        /// Gets the name of the TwinCAT tree item
        /// </summary>
        public string Name
        {
            get
            {
                // Read directly from the tree item rather than from the XML; an exception leaves
                // the name null, so the next access retries.
                if (mName == null && mTcTreeItem != null)
                {
                    try
                    {
                        mName = mTcTreeItem.Name;
                    }
                    catch (Exception)
                    {
                    }
                }
                return mName;
            }
        }

        /// <summary>
        /// Gets the path name of the TwinCAT tree item
        /// </summary>
        public string PathName
        {
            get
            {
                // Like Name, read from the tree item itself and cached only when the read succeeds
                // with a non-null value.
                if (mPathName == null && mTcTreeItem != null)
                {
                    try
                    {
                        mPathName = mTcTreeItem.PathName;
                    }
                    catch (Exception)
                    {
                    }
                }
                return mPathName;
            }
        }

    }
}
