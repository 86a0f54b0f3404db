using System;
using System.Collections.Generic;
using System.Xml;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.ImportExport.Tc3XmlConverter
{
  /// <summary>
  /// Defines an element AliasDevice.
  /// Following subelements are defined: AliasName, IoPath, RxPdo, TxPdo
  /// The attribute Id is specified.
  /// </summary>
  public abstract class AliasDevice : SerializationIdElement
  {
    /// <summary>
    /// Constant for Id attribute.
    /// </summary>
    protected const string XML_ATTRIBUTE_NAME_ID = "Id";

    /// <summary>
    /// Constant for AliasName element.
    /// </summary>
    protected const string XML_ELEMENT_NAME_ALIASNAME = "AliasName";

    /// <summary>
    /// Constant for IoPath element.
    /// </summary>
    protected const string XML_ELEMENT_NAME_IOPATH = "IoPath";

    /// <summary>
    /// Get the reference to the AliasDevices.
    /// </summary>
    public AliasDevices AliasDevices
    { get { return Parent as AliasDevices; } }

    /// <summary>
    /// Created in Initialize, which the constructor calls, so the Specified properties can rely on
    /// it not being null.
    /// </summary>
    private List<RxPdo> mRxPdos;
    /// <summary>
    /// Check if the list with RxPdos contains elements.
    /// </summary>
    public Boolean RxPdosSpecified
    { get { return (mRxPdos.Count > 0); } }
    /// <summary>
    /// Get the list of RxPdos.
    /// </summary>
    public IEnumerable<RxPdo> RxPdos
    { get { return mRxPdos; } }

    private List<TxPdo> mTxPdos;
    /// <summary>
    /// Check if the list with TxPdos contains elements.
    /// </summary>
    public Boolean TxPdosSpecified
    { get { return (mTxPdos.Count > 0); } }
    /// <summary>
    /// Get the list of TxPdos.
    /// </summary>
    public IEnumerable<TxPdo> TxPdos
    { get { return mTxPdos; } }

    /// <summary>
    /// Check if the value of the element AliasName is specified.
    /// </summary>
    public Boolean AliasNameSpecified
    { get { return !string.IsNullOrWhiteSpace(AliasName); } }
    /// <summary>
    /// Get the value of the element AliasName.
    /// </summary>
    public String AliasName { get; internal set; }

    /// <summary>
    /// Get the list of the elements RxPdo and TxPdo.
    /// </summary>
    public override IEnumerable<SerializationElement> Children
    {
      get
      {
        List<SerializationElement> children = new List<SerializationElement>();
        if (mRxPdos != null)
        {
          children.AddRange(mRxPdos);
        }

        if (mTxPdos != null)
        {
          children.AddRange(mTxPdos);
        }

        return children;
      }
    }

    /// <summary>
    /// Create a new instance of the class AliasDevice
    /// </summary>
    /// <param name="parent"></param>
    public AliasDevice(AliasDevices parent) : base(parent)
    {
      Initialize();
    }

    /// <summary>
    /// Initialize device parameters for all members in the current class instance.
    /// </summary>
    protected virtual void Initialize()
    {
      Id = null;
      mRxPdos = new List<RxPdo>();
      mTxPdos = new List<TxPdo>();
      AliasName = null;
    }

    /// <summary>
    /// Load all information from the children nodes of the current node.
    /// </summary>
    /// <param name="result"></param>
    /// <param name="node"></param>
    public override void Load(ConversionMessages result, XmlNode node)
    {
      // Clears any earlier content so that loading the same instance twice does not append to old
      // lists.
      Initialize();
      if (node == null)
      { ImportMessages.InvalidArgumentNull(result, GetType().Name, "node"); }
      // Stops at the first step that adds a failure, so later parts of the node are not read.
      if (result.Failed) { return; }
      LoadAttributes(result, node);
      if (result.Failed) { return; }
      LoadChildNodes(result, node);
      if (result.Failed) { return; }
    }

    /// <summary>
    /// Load the information from the attributes of one node.
    /// </summary>
    /// <param name="result"></param>
    /// <param name="node"></param>
    private void LoadAttributes(ConversionMessages result, XmlNode node)
    {
      // Passing a null node would still reach this line if the null-argument message did not set
      // Failed.
      XmlAttribute xmlAttributeId = node.Attributes.GetNamedItem(XML_ATTRIBUTE_NAME_ID) as XmlAttribute;
      if (xmlAttributeId != null)
      {
        // The Id is trimmed, so an Id of only blanks becomes empty and IdSpecified is false, even
        // though the attribute still counts as present.
        Id = xmlAttributeId.Value.Trim();
      }
      CheckAttributeCount(result, node, XML_ATTRIBUTE_NAME_ID, xmlAttributeId, false);
      if (result.Failed) { return; }
    }

    /// <summary>
    /// Load the information from the children nodes of the current node.
    /// </summary>
    /// <param name="result"></param>
    /// <param name="node"></param>
    private void LoadChildNodes(ConversionMessages result, XmlNode node)
    {
      // search AliasName
      XmlNodeList xmlNodeAliasNameList = node.SelectNodes(XML_ELEMENT_NAME_ALIASNAME);
      // The first AliasName is taken before counting, so a duplicate is reported but the first
      // value is kept.
      if (xmlNodeAliasNameList.Count > 0)
      {
        AliasName = xmlNodeAliasNameList[0].InnerText.Trim();
      }
      // AliasName must occur exactly once.
      CheckElementCount(result, node, XML_ELEMENT_NAME_ALIASNAME, xmlNodeAliasNameList, 1, 1);
      if (result.Failed) { return; }

      // search RxPdo
      xmlNodeAliasNameList = node.SelectNodes("RxPdo");
      // Each Pdo is added even when its Load failed; the failure is seen only after the whole loop
      // has run.
      foreach (XmlNode childNode in xmlNodeAliasNameList)
      {
        RxPdo rxPdo = new RxPdo(this);
        rxPdo.Load(result, childNode);
        mRxPdos.Add(rxPdo);
      }
      // A minimum of 0 can never fail, so this check only keeps the pattern used for every
      // element.
      CheckElementCount(result, node, "RxPdo", xmlNodeAliasNameList, 0);
      if (result.Failed) { return; }

      // search TxPdo
      xmlNodeAliasNameList = node.SelectNodes("TxPdo");
      foreach (XmlNode childNode in xmlNodeAliasNameList)
      {
        TxPdo txPdo = new TxPdo(this);
        txPdo.Load(result, childNode);
        mTxPdos.Add(txPdo);
      }
      CheckElementCount(result, node, "TxPdo", xmlNodeAliasNameList, 0);
      if (result.Failed) { return; }
    }

    // Only help functions
    /// <summary>
    /// Add one RxPdo to the list mRxPdos.
    /// </summary>
    /// <param name="rxPdo"></param>
    internal void Add(RxPdo rxPdo)
    {
      mRxPdos.Add(rxPdo);
    }

    /// <summary>
    /// Add one TxPdo to the list mTxPdos.
    /// </summary>
    /// <param name="txPdo"></param>
    internal void Add(TxPdo txPdo)
    {
      mTxPdos.Add(txPdo);
    }
  }
}
