/*
 * Reads and writes one function block of a network in an XML format, for every block kind at once.
 * A static table, filled once when the class is first used, maps each numeric type code to the
 * public constructor of its subclass. Create(Network, XmlNode, ...) reads the Type element, picks
 * and invokes the matching constructor, then calls Load. Create(Network, uint) instead builds a
 * fresh block with one port per declared port id. Every setting is a nullable field that
 * Initialize resets, Load fills element by element and Write emits only when set, with each step
 * passing the shared ConversionMessages along and stopping once it reports failure.
 */
namespace FenteFen.SALDesigner.SafetyApplicationLanguage.ImportExport.Tc3XmlConverter
{
  using System;
  using System.Collections.Generic;
  using System.IO;
  using System.Linq;
  using System.Reflection;
  using System.Xml;

  using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.StringUtils;

  /// <summary>
  /// Abstract base for all function block kinds. It holds the union of every setting any kind can
  /// carry, so one Load and one Write serve all of them. Subclasses supply DefaultType, InPortIds
  /// and OutPortIds. The protected ...Internal members are reachable only from derived classes,
  /// while Load and Write here use them directly.
  /// </summary>
  public abstract class FunctionBlock : FunctionBlockBase
  {
    #region Members

    #region Constants

    /// <summary>
    /// The element name Write opens for each block. It is public, unlike the other names here.
    /// </summary>
    public const string XML_NAME = "FunctionBlock";
    /// <summary>
    /// OrderId is read and written as an attribute; every other constant in this list names a child
    /// element. SelectNodes and the writer use these strings exactly as spelled, letter case
    /// included, so changing one changes the file format on both the read and the write side.
    /// </summary>
    private const string XML_ATTRIBUTE_NAME_ORDERID = "OrderId";
    private const string XML_ELEMENT_NAME_TYPE = "Type";
    private const string XML_ELEMENT_NAME_MAPSTATE = "MapState";
    private const string XML_ELEMENT_NAME_MAPDIAG = "MapDiag";
    private const string XML_ELEMENT_NAME_SAFEINPUTSAFTERDISCREPANCYTIMEERROR = "SafeInputsAfterDiscrepancyTimeError";
    private const string XML_ELEMENT_NAME_DISCTIME = "DiscTime";
    private const string XML_ELEMENT_NAME_OUTPUTDELAYTIME = "OutputDelayTime";
    private const string XML_ELEMENT_NAME_MANUALRESTARTACTIVE = "ManualRestartActive";
    private const string XML_ELEMENT_NAME_MANUALFUNCTIONTESTACTIVE = "ManualFunctionTestActive";
    private const string XML_ELEMENT_NAME_SWITCHOFFTIME = "SwitchOffTime";
    private const string XML_ELEMENT_NAME_SWITCHONTIME = "SwitchOnTime";
    private const string XML_ELEMENT_NAME_SEQUENTIALINPUTSACTIVE = "SequentialInputsActive";
    private const string XML_ELEMENT_NAME_FILTERTIME = "FilterTime";
    private const string XML_ELEMENT_NAME_MAXMUTINGTIME = "MaxMutingTime";
    private const string XML_ELEMENT_NAME_BACKWARDSMODE = "BackwardsMode";
    private const string XML_ELEMENT_NAME_TOFTIME = "TofTime";
    private const string XML_ELEMENT_NAME_TONTIME = "TonTime";
    private const string XML_ELEMENT_NAME_CONNID = "ConnId";
    private const string XML_ELEMENT_NAME_COMPAREMODE = "CompareMode";
    private const string XML_ELEMENT_NAME_ALLOWEDDEVIATION = "AllowedDeviation";
    private const string XML_ELEMENT_NAME_TOLERANCETIME = "ToleranceTime";
    private const string XML_ELEMENT_NAME_DIVISIONROUNDING = "DivisionRounding";
    private const string XML_ELEMENT_NAME_PRESETVALUE = "PresetValue";
    private const string XML_ELEMENT_NAME_COUNTERLIMIT = "CounterLimit";
    private const string XML_ELEMENT_NAME_MINVALUE = "MinValue";
    private const string XML_ELEMENT_NAME_MAXVALUE = "MaxValue";
    private const string XML_ELEMENT_NAME_MULTIPLICATIONFIRST = "MultiplicationFirst";
    private const string XML_ELEMENT_NAME_SCALINGFACTORMUL = "ScalingFactorMul";
    private const string XML_ELEMENT_NAME_SCALINGFACTORDIV = "ScalingFactorDiv";
    private const string XML_ELEMENT_NAME_SCALINGOFFSET = "ScalingOffset";
    private const string XML_ELEMENT_NAME_STOPDETECTIONTIME = "StopDetectionTime";
    private const string XML_ELEMENT_NAME_ALLOWEDPOSITIONJITTER = "AllowedPositionJitter";
    private const string XML_ELEMENT_NAME_MOVEDETECTIONTIME = "MoveDetectionTime";
    private const string XML_ELEMENT_NAME_MINPOSITIONCHANGE = "MinPositionChange";
    private const string XML_ELEMENT_NAME_PRESSSTARTDELAYTIME = "PressStartDelayTime";
    private const string XML_ELEMENT_NAME_EXCENTRICMODE = "ExcentricMode";
    private const string XML_ELEMENT_NAME_MAXPOSITION = "MaxPosition";
    private const string XML_ELEMENT_NAME_TDC1LOWERLIMIT = "TDC1LowerLimit";
    private const string XML_ELEMENT_NAME_TDC1UPPERLIMIT = "TDC1UpperLimit";
    private const string XML_ELEMENT_NAME_TDC2LOWERLIMIT = "TDC2LowerLimit";
    private const string XML_ELEMENT_NAME_TDC2UPPERLIMIT = "TDC2UpperLimit";
    private const string XML_ELEMENT_NAME_BDCLOWERLIMIT = "BDCLowerLimit";
    private const string XML_ELEMENT_NAME_BDCUPPERLIMIT = "BDCUpperLimit";
    private const string XML_ELEMENT_NAME_OVERRUNMAX = "OverrunMax";
    private const string XML_ELEMENT_NAME_OVERFLOW = "Overflow";
    private const string XML_ELEMENT_NAME_TIMEINTERVAL = "TimeInterval";
    private const string XML_ELEMENT_NAME_OUTSIDE = "Outside";
    private const string XML_ELEMENT_NAME_OSSDCHECKOPTIONAL = "OSSDCheckOptional";
    private const string XML_ELEMENT_NAME_WATCHDOG = "Watchdog";
    private const string XML_ELEMENT_NAME_INCVALUE = "IncValue";
    private const string XML_ELEMENT_NAME_DECVALUE = "DecValue";
    private const string XML_ELEMENT_NAME_LIMITPOS = "LimitPos";
    private const string XML_ELEMENT_NAME_LIMITNEG = "LimitNeg";
    private const string XML_ELEMENT_NAME_TARGETVALUE = "TargetValue";
    private const string XML_ELEMENT_NAME_OFFSET = "Offset";
    private const string XML_ELEMENT_NAME_MAXTIME = "MaxTime";
    private const string XML_ELEMENT_NAME_TIMEAFTERINTARGET = "TimeAfterInTarget";
    private const string XML_ELEMENT_NAME_STARTSWITHREMAININGTIME = "StartsWithRemainingTime";
    private const string XML_ELEMENT_NAME_OVERFLOWALLOWED = "OverflowAllowed";
    private const string XML_ELEMENT_NAME_EXCEEDEDSUPPORT = "ExceededSupport";
    private const string XML_ELEMENT_NAME_MULTITURNMODE = "MultiturnMode";
    private const string XML_ELEMENT_NAME_SINGLETURNPOSLL = "SingleturnPosLL";
    private const string XML_ELEMENT_NAME_SINGLETURNPOSUL = "SingleturnPosUL";
    private const string XML_ELEMENT_NAME_MULTITURNPOSLL = "MuLtiturnPosLL";
    private const string XML_ELEMENT_NAME_MULTITURNPOSUL = "MultiturnPosUL";
    private const string XML_ELEMENT_NAME_SCALINGFACTORNOMINATOR = "ScalingFactorNominator";
    private const string XML_ELEMENT_NAME_SCALINGFACTORDENOMINATOR = "ScalingFactorDenominator";
    private const string XML_ELEMENT_NAME_SCALINGUNIT = "ScalingUnit";
    private const string XML_ELEMENT_NAME_ENCODERMASK = "EncoderMask";
    private const string XML_ELEMENT_NAME_ENCODERSUBMASK = "EncoderSubMask";
    private const string XML_ELEMENT_NAME_BRAKETESTINTERVAL = "BrakeTestInterval";
    private const string XML_ELEMENT_NAME_MINCURRENTIQ = "MinCurrentIq";
    private const string XML_ELEMENT_NAME_MAXPOSITIONDEVIATION = "MaxPositionDeviation";
    private const string XML_ELEMENT_NAME_MINDURATION = "MinDuration";
    private const string XML_ELEMENT_NAME_MAXDURATION = "MaxDuration";
    private const string XML_ELEMENT_NAME_FEEDBACK = "Feedback";

    #endregion

    #region Private

    /// <summary>
    /// Maps each numeric type code, taken from a subclass's const FbType field, to that subclass's
    /// public constructor taking a Network. It is filled only by Register from the static
    /// constructor, read by both Create overloads, and never cleared or replaced.
    /// </summary>
    private static Dictionary<uint, ConstructorInfo> FbIntTypeToFbConstructor;

    #endregion

    #endregion

    #region Constructor

    /// <summary>
    /// Initialize runs after the base constructor, so every optional setting starts unset and Type
    /// reads as DefaultType. Because Initialize also sets Id, Name and Comment to null, any values
    /// the base constructor gave them are overwritten here.
    /// </summary>
    protected FunctionBlock(Network parent)
      : base(parent)
    {
      this.Initialize();
    }

    /// <summary>
    /// Runs once, before the first use of FunctionBlock, and registers 34 block types. Registration
    /// order does not matter for lookups. If any Register call throws here, the type initializer
    /// fails, and every later use of FunctionBlock raises TypeInitializationException instead of a
    /// message.
    /// </summary>
    static FunctionBlock()
    {
      // The table must exist before the first Register call, because Register adds to it directly.
      FbIntTypeToFbConstructor = new Dictionary<uint, ConstructorInfo>();
      Register(typeof(FBEStop));
      Register(typeof(FBMon));
      Register(typeof(FBAnd));
      Register(typeof(FBOr));
      Register(typeof(FBDecouple));
      Register(typeof(FBOpmode));
      Register(typeof(FBTwohand));
      Register(typeof(FBEdm));
      Register(typeof(FBMuting));
      Register(typeof(FBRs));
      Register(typeof(FBSr));
      Register(typeof(FBTof));
      Register(typeof(FBTon));
      Register(typeof(FBTon2));
      Register(typeof(FBConnectionShutdown));
      Register(typeof(FBXor));
      Register(typeof(FBCompare));
      Register(typeof(FBAdd));
      Register(typeof(FBSub));
      Register(typeof(FBMul));
      Register(typeof(FBDiv));
      Register(typeof(FBCounter));
      Register(typeof(FBLimit));
      Register(typeof(FBScaling));
      Register(typeof(FBCamMonitor));
      Register(typeof(FBSpeed));
      Register(typeof(FBLoadSensing));
      Register(typeof(FBViolationCNT));
      Register(typeof(FBSLI));
      Register(typeof(FBSLI2));
      Register(typeof(FBEnvelope));
      Register(typeof(FBSLP));
      Register(typeof(FBSBT));
      Register(typeof(FBAdvPosMon));
    }

    /// <summary>
    /// Validates that a type can be built by the Create overloads, then stores its constructor
    /// under its FbType code. Each check throws instead of reporting into a ConversionMessages,
    /// because a bad registration is a programming error rather than a bad input file. It is
    /// protected static, so derived classes can call it as well.
    /// </summary>
    protected static void Register(Type type)
    {
      if (null == type)
      {
        throw new ArgumentNullException("type");
      }
      // IsSubclassOf is false for FunctionBlock itself, so the abstract base can never be
      // registered, only types deriving from it.
      if (!type.IsSubclassOf(typeof(FunctionBlock)))
      {
        throw new ArgumentException(string.Format("Type '{0}' is not a subclass of '{1}'.", type.Name, typeof(FunctionBlock).Name));
      }
      // FbType is found by name through reflection. GetField(string) searches public fields only,
      // so a private or internal FbType counts as missing and throws below.
      string constNameFbType = "FbType";
      FieldInfo fieldInfo = type.GetField(constNameFbType);
      if (null == fieldInfo)
      {
        throw new ArgumentException(string.Format("Type '{0}' does not contain the field '{1}'.", type.Name, constNameFbType));
      }
      // IsLiteral is true only for const fields. A static readonly FbType is rejected even though
      // it holds a value.
      if (!fieldInfo.IsLiteral)
      {
        throw new ArgumentException(string.Format("The field '{1}' of type '{0}' is not const.", type.Name, constNameFbType));
      }
      if (typeof(uint) == fieldInfo.DeclaringType)
      {
        throw new ArgumentException(string.Format("The const field '{1}' of type '{0}' is not of type 'uint'.", type.Name, constNameFbType));
      }
      // GetConstructor with a Type array finds public instance constructors only. This exact
      // single Network parameter is what both Create overloads pass when they invoke it.
      ConstructorInfo constructorInfo = type.GetConstructor(new Type[] { typeof(Network) });
      if (null == constructorInfo)
      {
        throw new ArgumentException(string.Format("Type '{0}' does not contain a constructor with parameter '{1}'.", type.Name, typeof(Network).Name));
      }
      // GetRawConstantValue returns the constant boxed in its declared type, and the (uint) cast
      // unboxes it. That cast needs the constant declared as uint; any other integer type throws
      // InvalidCastException here. Dictionary.Add throws ArgumentException when two registered
      // types share one FbType value, so every code must be unique.
      FbIntTypeToFbConstructor.Add((uint)fieldInfo.GetRawConstantValue(), constructorInfo);
    }

    #endregion

    #region XML

    #region Import

    #region Static

    /// <summary>
    /// Builds a block from its XML node. Every input problem is reported into result and answered
    /// with null. An exception thrown by a subclass constructor is not caught; it reaches the
    /// caller wrapped in TargetInvocationException. Example: a node with
    /// &lt;Type&gt;12&lt;/Type&gt; parses to 12, finds the constructor registered under 12, builds
    /// that subclass and loads the whole node into it.
    /// </summary>
    public static FunctionBlock Create(Network parent, XmlNode node, ConversionMessages result)
    {
      if (node == null)
      {
        ImportMessages.InvalidArgumentNull(result, typeof(FunctionBlock).Name, "node");
        return null;
      }

      // The text() step selects the text nodes directly under each Type child. With two Type
      // elements, or with one empty Type element, the count is not one and the method gives up
      // below.
      XmlNodeList nodeList = node.SelectNodes(XML_ELEMENT_NAME_TYPE + "/text()");
      // CheckElementCount only reports the mismatch. The explicit count test that follows is what
      // actually stops this method, since the message alone does not end it.
      CheckElementCount(result, node, XML_ELEMENT_NAME_TYPE + "/text()", nodeList, 1, 1);
      if (1 != nodeList.Count)
      {
        return null;
      }
      XmlText text = nodeList[0] as XmlText;
      if (nodeList == null)
      {
        return null;
      }

      uint intType;
      try
      {
        // XmlConvert.ToUInt32 accepts decimal digits with optional surrounding whitespace. A
        // negative number, a value above 4294967295 or any non-digit text throws, and the bare
        // catch turns that into a parsing message. LoadChildNodes later reads the same element
        // again through StringParsing.TryParseHexDecValue, but Create must accept the value here
        // first.
        intType = XmlConvert.ToUInt32(text.Value);
      }
      catch
      {
        ImportMessages.ParsingElementValueFailed(result, XML_ELEMENT_NAME_TYPE, text.Value, typeof(uint));
        return null;
      }
      ConstructorInfo fbConstructor;
      // An unregistered code is reported and answered with null, not thrown, so one unknown block
      // does not abort the caller.
      if (!FbIntTypeToFbConstructor.TryGetValue(intType, out fbConstructor))
      {
        ImportMessages.FunctionBlockTypeUnknown(result, XML_ELEMENT_NAME_TYPE, intType);
        return null;
      }

      // The parent is passed as the single Network argument. The subclass constructor runs
      // FunctionBlock's constructor and therefore Initialize before Load fills anything.
      FunctionBlock fb = fbConstructor.Invoke(new object[] { parent }) as FunctionBlock;
      if (fb == null)
      {
        ImportMessages.FailedCreatingFunctionBlock(result, XML_ELEMENT_NAME_TYPE, intType);
        return null;
      }
      // Load reads the Type element again together with every other setting. Its outcome lives
      // only in result: fb is returned even when loading reported a failure, so callers must
      // inspect result rather than just test for null.
      fb.Load(result, node);
      return fb;
    }

    #endregion

    #endregion

    #region Construction

    /// <summary>
    /// Builds an empty block of a given kind for editing, without XML. An unknown code returns null
    /// without any message, unlike the XML overload. OrderId, Id and Name stay unset here, so Write
    /// reports them missing until they are assigned elsewhere.
    /// </summary>
    public static FunctionBlock Create(Network parent, uint type)
    {
      ConstructorInfo fbConstructor;
      if (!FbIntTypeToFbConstructor.TryGetValue(type, out fbConstructor))
      {
        return null;
      }

      // An exception thrown by the subclass constructor propagates wrapped in
      // TargetInvocationException; only a null result from the cast is answered with null.
      FunctionBlock fb = fbConstructor.Invoke(new object[] { parent }) as FunctionBlock;
      if (fb == null)
      {
        return null;
      }
      // The stored value is the block's DefaultType, not the type argument. Storing it explicitly
      // makes TypeSpecified true, which Write requires before it writes anything.
      fb.Type = fb.DefaultType;
      // Create builds the port collections. Without it Inports and Outports stay null, and Write
      // reports both as missing.
      fb.Create();
      return fb;
    }

    /// <summary>
    /// Replaces both port collections with fresh ones, adding one port per id in the order
    /// InPortIds and OutPortIds enumerate them. An id listed twice yields two ports with the same
    /// PortId, and FBPort then returns only the first of them.
    /// </summary>
    protected void Create()
    {
      // create inports
      this.Inports = new Inports(this);
      // Each port is created with the collection as its parent and then added to it, so the parent
      // link and the membership are set together.
      foreach (uint portId in this.InPortIds)
      {
        InPort inPort = new InPort(this.Inports);
        inPort.PortId = portId;
        this.Inports.Add(inPort);
      }
      this.Outports = new Outports(this);
      foreach (uint portId in this.OutPortIds)
      {
        OutPort outPort = new OutPort(this.Outports);
        outPort.PortId = portId;
        this.Outports.Add(outPort);
      }
    }

    /// <summary>
    /// Puts the instance back into its unset state: every nullable setting and both port
    /// collections become null, so every Specified flag is false and Type reads as DefaultType. It
    /// runs in the constructor and again at the start of Load, which keeps a reloaded instance from
    /// carrying settings over from an earlier load. A new setting field must be reset here too, or
    /// reloading will keep its old value.
    /// </summary>
    private void Initialize()
    {
      // Id, Name and Comment are set through their properties, while the fields declared in this
      // class are cleared directly.
      this.Id = null;
      mOrderId = null;
      mType = null;
      this.Name = null;
      mMapState = null;
      mMapDiag = null;
      mSafeInputsAfterDiscrepancyTimeError = null;
      mDiscTime = null;
      mOutputDelayTime = null;
      mManualRestartActive = null;
      mManualFunctionTestActive = null;
      mSwitchOffTime = null;
      mSwitchOnTime = null;
      mSequentialInputsActive = null;
      mFilterTime = null;
      mMaxMutingTime = null;
      mBackwardsMode = null;
      mTofTime = null;
      mTonTime = null;
      mConnId = null;
      mCompareMode = null;
      mAllowedDeviation = null;
      mToleranceTime = null;
      mDivisionRounding = null;
      mPresetValue = null;
      mCounterLimit = null;
      mMinValue = null;
      mMaxValue = null;
      mMultiplicationFirst = null;
      mScalingFactorDiv = null;
      mScalingFactorMul = null;
      mScalingOffset = null;
      mWatchdog = null;
      mAllowedPositionJitter = null;
      mMinPositionChange = null;
      mMoveDetectionTime = null;
      mStopDetectionTime = null;
      mPressStartedDelayTime = null;
      mExcentricMode = null;
      mMaxPosition = null;
      mTdc1LowerLimit = null;
      mTdc1UpperLimit = null;
      mTdc2LowerLimit = null;
      mTdc2UpperLimit = null;
      mBdcLowerLimit = null;
      mBdcUpperLimit = null;
      mOverrunMax = null;
      mOverflow = null;
      mTimeInterval = null;
      mOutside = null;
      mLoadSensingTable = null;
      mIncValue = null;
      mDecValue = null;
      mLimitPos = null;
      mLimitNeg = null;
      mTargetValue = null;
      mTimeAfterInTarget = null;
      mMaxTime = null;
      mOffset = null;
      mOSSDCheckOptional = null;
      mStartsWithRemainingTime = null;
      mOverflowAllowed = null;
      mExceededSupport = null;
      mMultiturnMode = null;
      mSingleturnPosLL = null;
      mSingleturnPosUL = null;
      mMultiturnPosLL = null;
      mMultiturnPosUL = null;
      mScalingFactorNominator = null;
      mScalingFactorDenominator = null;
      mScalingUnit = null;
      mEncoderMask = null;
      mEncoderSubMask = null;
      mBrakeTestInterval = null;
      mMinCurrentIq = null;
      mMaxPositionDeviation = null;
      mMinDuration = null;
      mMaxDuration = null;
      mFeedback = null;
      mOutports = null;
      mInports = null;
      this.Comment = null;
    }

    #endregion

    #region Type

    #region Abstracts

    /// <summary>
    /// The type code a subclass uses when none was stored. Type falls back to it, Create(Network,
    /// uint) stores it, and FBPort compares it with the low 16 bits of a port id.
    /// </summary>
    protected abstract uint DefaultType { get; }

    #endregion

    /// <summary>
    /// True only after a Type element was parsed in LoadChildNodes or after Create(Network, uint)
    /// stored DefaultType. Write requires it even though Type itself always yields a value.
    /// </summary>
    public bool TypeSpecified { get { return mType.HasValue; } }
    public uint Type
    {
      // Example: with mType null and a DefaultType of 9, Type reads 9 while TypeSpecified stays
      // false, and Write still reports Type as missing.
      get { return (mType ?? this.DefaultType); }

      // The setter is protected, so only this class and its subclasses can change the stored type
      // code.
      protected set { mType = value; }
    }
    private uint? mType;

    #endregion

    #region Attributes

    #region OrderId

    /// <summary>
    /// OrderIdSpecified separates an absent OrderId attribute from an explicit 0, since the getter
    /// reads 0 in both cases. The internal setter limits assignment to code in the same assembly.
    /// </summary>
    public override bool OrderIdSpecified { get { return mOrderId.HasValue; } }
    public override int OrderId
    {
      get { return mOrderId ?? 0; }

      internal set { mOrderId = value; }
    }
    private int? mOrderId;

    #endregion

    #endregion

    #region Elements


    #region MapState

    /// <summary>
    /// The pattern used by every setting below: a nullable backing field, a Specified flag that is
    /// true once a value was stored, and a getter that falls back to a default. Write emits an
    /// element only when its flag is true, so a default such as false here is never written unless
    /// a value was actually set.
    /// </summary>
    public bool MapStateSpecified { get { return mMapState.HasValue; } }
    public bool MapState
    {
      get { return (mMapState ?? false); }

      internal set { mMapState = value; }
    }
    private bool? mMapState;

    #endregion

    #region MapDiag

    /// <summary>
    /// Like MapState, this is public, while the settings after it are protected ...Internal
    /// members.
    /// </summary>
    public bool MapDiagSpecified { get { return mMapDiag.HasValue; } }
    public bool MapDiag
    {
      get { return (mMapDiag ?? false); }

      internal set { mMapDiag = value; }
    }
    private bool? mMapDiag;

    #endregion


    /// <summary>
    /// From here on the settings are protected and suffixed Internal. Load stores into them and
    /// Write reads them, but outside code can reach them only through whatever a derived class
    /// exposes.
    /// </summary>
    protected bool SafeInputsAfterDiscrepancyTimeErrorSpecifiedInternal { get { return mSafeInputsAfterDiscrepancyTimeError.HasValue; } }
    protected bool SafeInputsAfterDiscrepancyTimeErrorInternal
    {
      get { return (mSafeInputsAfterDiscrepancyTimeError ?? false); }

      set { mSafeInputsAfterDiscrepancyTimeError = value; }
    }
    private bool? mSafeInputsAfterDiscrepancyTimeError;

    #region DiscTime

    /// <summary>
    /// DiscTime is an int read with XmlConvert.ToInt32, so only decimal text in the int range is
    /// accepted. An unset value reads as 0, which only DiscTimeSpecifiedInternal tells apart from
    /// an explicit 0.
    /// </summary>
    protected bool DiscTimeSpecifiedInternal { get { return mDiscTime.HasValue; } }
    protected int DiscTimeInternal
    {
      get { return (mDiscTime ?? 0); }

      set { mDiscTime = value; }
    }
    private int? mDiscTime;

    #endregion

    #region OutputDelayTime

    /// <summary>
    /// OutputDelayTime is also an int, but Load reads it through StringParsing.TryParseHexDecValue
    /// instead of XmlConvert, as it does for SwitchOffTime and SwitchOnTime. Write still emits all
    /// three as decimal digits.
    /// </summary>
    protected bool OutputDelayTimeSpecifiedInternal { get { return mOutputDelayTime.HasValue; } }
    protected int OutputDelayTimeInternal
    {
      get { return (mOutputDelayTime ?? 0); }

      set { mOutputDelayTime = value; }
    }
    private int? mOutputDelayTime;

    #endregion

    #region ManualRestartActive

    protected bool ManualRestartActiveSpecifiedInternal { get { return mManualRestartActive.HasValue; } }
    protected bool ManualRestartActiveInternal
    {
      get { return (mManualRestartActive ?? false); }

      set { mManualRestartActive = value; }
    }
    private bool? mManualRestartActive;

    #endregion

    #region ManualFunctionTestActive

    protected bool ManualFunctionTestActiveSpecifiedInternal { get { return mManualFunctionTestActive.HasValue; } }
    protected bool ManualFunctionTestActiveInternal
    {
      get { return (mManualFunctionTestActive ?? false); }

      set { mManualFunctionTestActive = value; }
    }
    private bool? mManualFunctionTestActive;

    #endregion

    #region SwitchOffTime

    protected bool SwitchOffTimeSpecifiedInternal { get { return mSwitchOffTime.HasValue; } }
    protected int SwitchOffTimeInternal
    {
      get { return (mSwitchOffTime ?? 0); }

      set { mSwitchOffTime = value; }
    }
    private int? mSwitchOffTime;

    #endregion

    #region SwitchOnTime

    protected bool SwitchOnTimeSpecifiedInternal { get { return mSwitchOnTime.HasValue; } }
    protected int SwitchOnTimeInternal
    {
      get { return (mSwitchOnTime ?? 0); }

      set { mSwitchOnTime = value; }
    }
    private int? mSwitchOnTime;

    #endregion

    #region SequentialInputsActive

    protected bool SequentialInputsActiveSpecifiedInternal { get { return mSequentialInputsActive.HasValue; } }
    protected bool SequentialInputsActiveInternal
    {
      get { return (mSequentialInputsActive ?? false); }

      set { mSequentialInputsActive = value; }
    }
    private bool? mSequentialInputsActive;

    #endregion

    #region FilterTime

    protected bool FilterTimeSpecifiedInternal { get { return mFilterTime.HasValue; } }
    protected int FilterTimeInternal
    {
      get { return (mFilterTime ?? 0); }

      set { mFilterTime = value; }
    }
    private int? mFilterTime;

    #endregion

    #region MaxMutingTime

    protected bool MaxMutingTimeSpecifiedInternal { get { return mMaxMutingTime.HasValue; } }
    protected int MaxMutingTimeInternal
    {
      get { return (mMaxMutingTime ?? 0); }

      set { mMaxMutingTime = value; }
    }
    private int? mMaxMutingTime;

    #endregion

    #region BackwardsMode

    protected bool BackwardsModeSpecifiedInternal { get { return mBackwardsMode.HasValue; } }
    protected bool BackwardsModeInternal
    {
      get { return (mBackwardsMode ?? false); }

      set { mBackwardsMode = value; }
    }
    private bool? mBackwardsMode;

    #endregion

    #region OSSDCheckOptional

    protected bool OSSDCheckOptionalSpecifiedInternal { get { return mOSSDCheckOptional.HasValue; } }
    protected bool OSSDCheckOptionalInternal
    {
      get { return (mOSSDCheckOptional ?? false); }

      set { mOSSDCheckOptional = value; }
    }
    private bool? mOSSDCheckOptional;

    #endregion

    #region TofTime

    protected bool TofTimeSpecifiedInternal { get { return mTofTime.HasValue; } }
    /// <summary>
    /// TofTime and TonTime are float settings defaulting to 0F. Write emits them with
    /// XmlConvert.ToString(float), which uses a round-trip format, so a value read back equals the
    /// stored one.
    /// </summary>
    protected float TofTimeInternal
    {
      get { return (mTofTime ?? 0F); }

      set { mTofTime = value; }
    }
    private float? mTofTime;

    #endregion

    #region TonTime

    protected bool TonTimeSpecifiedInternal { get { return mTonTime.HasValue; } }
    protected float TonTimeInternal
    {
      get { return (mTonTime ?? 0F); }

      set { mTonTime = value; }
    }
    private float? mTonTime;

    #endregion

    #region ConnId

    protected bool ConnIdSpecifiedInternal { get { return mConnId.HasValue; } }
    protected int ConnIdInternal
    {
      get { return (mConnId ?? 0); }

      set { mConnId = value; }
    }
    private int? mConnId;

    #endregion

    #region CompareMode

    protected bool CompareModeSpecifiedInternal { get { return mCompareMode.HasValue; } }
    protected int CompareModeInternal
    {
      get { return (mCompareMode ?? 0); }

      set { mCompareMode = value; }
    }
    private int? mCompareMode;

    #endregion

    #region AllowedDeviation

    protected bool AllowedDeviationSpecifiedInternal { get { return mAllowedDeviation.HasValue; } }
    /// <summary>
    /// AllowedDeviation and ToleranceTime are UInt32, so their range is 0 to 4294967295. Negative
    /// input cannot be stored; Load reports it as a parse failure.
    /// </summary>
    protected UInt32 AllowedDeviationInternal
    {
      get { return (mAllowedDeviation ?? 0); }

      set { mAllowedDeviation = value; }
    }
    private UInt32? mAllowedDeviation;

    #endregion

    #region ToleranceTime

    protected bool ToleranceTimeSpecifiedInternal { get { return mToleranceTime.HasValue; } }
    protected UInt32 ToleranceTimeInternal
    {
      get { return (mToleranceTime ?? 0); }

      set { mToleranceTime = value; }
    }
    private UInt32? mToleranceTime;

    #endregion

    #region DivisionRounding

    protected bool DivisionRoundingSpecifiedInternal { get { return mDivisionRounding.HasValue; } }
    protected int DivisionRoundingInternal
    {
      get { return (mDivisionRounding ?? 0); }

      set { mDivisionRounding = value; }
    }
    private int? mDivisionRounding;

    #endregion

    #region PresetValue

    protected bool PresetValueSpecifiedInternal { get { return mPresetValue.HasValue; } }
    /// <summary>
    /// PresetValue and CounterLimit are Int64 and accept signed values up to 9223372036854775807 in
    /// magnitude; both default to 0 when unset.
    /// </summary>
    protected Int64 PresetValueInternal
    {
      get { return (mPresetValue ?? 0); }

      set { mPresetValue = value; }
    }
    private Int64? mPresetValue;

    #endregion

    #region CounterLimit

    protected bool CounterLimitSpecifiedInternal { get { return mCounterLimit.HasValue; } }
    protected Int64 CounterLimitInternal
    {
      get { return (mCounterLimit ?? 0); }

      set { mCounterLimit = value; }
    }
    private Int64? mCounterLimit;

    #endregion

    #region MinimumValue

    protected bool MinimumValueSpecifiedInternal { get { return mMinValue.HasValue; } }
    /// <summary>
    /// The property is named MinimumValue, but the backing field and the XML element use MinValue;
    /// MaximumValue below is built the same way.
    /// </summary>
    protected long MinimumValueInternal
    {
      get { return (mMinValue ?? 0); }

      set { mMinValue = value; }
    }
    private long? mMinValue;

    #endregion

    #region MaximumValue

    protected bool MaximumValueSpecifiedInternal { get { return mMaxValue.HasValue; } }
    protected long MaximumValueInternal
    {
      get { return (mMaxValue ?? 0); }

      set { mMaxValue = value; }
    }
    private long? mMaxValue;

    #endregion

    #region MultiplicationFirst

    protected bool MultiplicationFirstSpecifiedInternal { get { return mMultiplicationFirst.HasValue; } }
    protected bool MultiplicationFirstInternal
    {
      get { return (mMultiplicationFirst ?? false); }

      set { mMultiplicationFirst = value; }
    }
    private bool? mMultiplicationFirst;

    #endregion

    #region ScalingFactorMul

    protected bool ScalingFactorMulSpecifiedInternal { get { return mScalingFactorMul.HasValue; } }
    /// <summary>
    /// ScalingFactorMul and ScalingFactorDiv are UInt16 with range 0 to 65535. An unset
    /// ScalingFactorDiv reads as 0, so any division done with it needs
    /// ScalingFactorDivSpecifiedInternal or an explicit value.
    /// </summary>
    protected UInt16 ScalingFactorMulInternal
    {
      get { return (mScalingFactorMul ?? 0); }

      set { mScalingFactorMul = value; }
    }
    private UInt16? mScalingFactorMul;

    #endregion

    #region ScalingFactorDiv

    protected bool ScalingFactorDivSpecifiedInternal { get { return mScalingFactorDiv.HasValue; } }
    protected UInt16 ScalingFactorDivInternal
    {
      get { return (mScalingFactorDiv ?? 0); }

      set { mScalingFactorDiv = value; }
    }
    private UInt16? mScalingFactorDiv;

    #endregion

    #region ScalingOffset

    protected bool ScalingOffsetSpecifiedInternal { get { return mScalingOffset.HasValue; } }
    protected int ScalingOffsetInternal
    {
      get { return (mScalingOffset ?? 0); }

      set { mScalingOffset = value; }
    }
    private int? mScalingOffset;

    #endregion

    #region Watchdog

    protected bool WatchdogSpecifiedInternal { get { return mWatchdog.HasValue; } }
    protected UInt32 WatchdogInternal
    {
      get { return (mWatchdog ?? 0); }

      set { mWatchdog = value; }
    }
    private UInt32? mWatchdog;

    #endregion

    #region StopDetectionTime

    protected bool StopDetectionTimeSpecifiedInternal { get { return mStopDetectionTime.HasValue; } }
    protected UInt16 StopDetectionTimeInternal
    {
      get { return (mStopDetectionTime ?? 0); }

      set { mStopDetectionTime = value; }
    }
    private UInt16? mStopDetectionTime;

    #endregion

    #region AllowedPositionJitter

    protected bool AllowedPositionJitterSpecifiedInternal { get { return mAllowedPositionJitter.HasValue; } }
    protected UInt16 AllowedPositionJitterInternal
    {
      get { return (mAllowedPositionJitter ?? 0); }

      set { mAllowedPositionJitter = value; }
    }
    private UInt16? mAllowedPositionJitter;

    #endregion

    #region PressStartDelayTime

    /// <summary>
    /// The property is PressStartDelayTime, but the backing field is mPressStartedDelayTime.
    /// Initialize clears the field under that name.
    /// </summary>
    protected bool PressStartDelayTimeSpecifiedInternal { get { return mPressStartedDelayTime.HasValue; } }
    protected UInt16 PressStartDelayTimeInternal
    {
      get { return (mPressStartedDelayTime ?? 0); }

      set { mPressStartedDelayTime = value; }
    }
    private UInt16? mPressStartedDelayTime;

    #endregion

    #region MoveDetectionTime

    protected bool MoveDetectionTimeSpecifiedInternal { get { return mMoveDetectionTime.HasValue; } }
    protected UInt16 MoveDetectionTimeInternal
    {
      get { return (mMoveDetectionTime ?? 0); }

      set { mMoveDetectionTime = value; }
    }
    private UInt16? mMoveDetectionTime;

    #endregion

    #region MinPositionChange

    protected bool MinPositionChangeSpecifiedInternal { get { return mMinPositionChange.HasValue; } }
    protected UInt32 MinPositionChangeInternal
    {
      get { return (mMinPositionChange ?? 0); }

      set { mMinPositionChange = value; }
    }
    private UInt32? mMinPositionChange;

    #endregion

    #region ExcentricMode

    protected bool ExcentricModeSpecifiedInternal { get { return mExcentricMode.HasValue; } }
    protected bool ExcentricModeInternal
    {
      get { return (mExcentricMode ?? false); }

      set { mExcentricMode = value; }
    }
    private bool? mExcentricMode;

    #endregion

    #region MaxPosition

    protected bool MaxPositionSpecifiedInternal { get { return mMaxPosition.HasValue; } }
    protected UInt32 MaxPositionInternal
    {
      get { return (mMaxPosition ?? 0); }

      set { mMaxPosition = value; }
    }
    private UInt32? mMaxPosition;

    #endregion

    #region Tdc1LowerLimit

    protected bool Tdc1LowerLimitSpecifiedInternal { get { return mTdc1LowerLimit.HasValue; } }
    /// <summary>
    /// The four TDC and BDC limits and OverrunMax are long, each defaulting to 0. Load reads them
    /// with XmlConvert.ToInt64, so negative limits are accepted.
    /// </summary>
    protected long Tdc1LowerLimitInternal
    {
      get { return (mTdc1LowerLimit ?? 0); }

      set { mTdc1LowerLimit = value; }
    }
    private long? mTdc1LowerLimit;

    #endregion

    #region Tdc1UpperLimit

    protected bool Tdc1UpperLimitSpecifiedInternal { get { return mTdc1UpperLimit.HasValue; } }
    protected long Tdc1UpperLimitInternal
    {
      get { return (mTdc1UpperLimit ?? 0); }

      set { mTdc1UpperLimit = value; }
    }
    private long? mTdc1UpperLimit;

    #endregion

    #region Tdc2LowerLimit

    protected bool Tdc2LowerLimitSpecifiedInternal { get { return mTdc2LowerLimit.HasValue; } }
    protected long Tdc2LowerLimitInternal
    {
      get { return (mTdc2LowerLimit ?? 0); }

      set { mTdc2LowerLimit = value; }
    }
    private long? mTdc2LowerLimit;

    #endregion

    #region Tdc2UpperLimit

    protected bool Tdc2UpperLimitSpecifiedInternal { get { return mTdc2UpperLimit.HasValue; } }
    protected long Tdc2UpperLimitInternal
    {
      get { return (mTdc2UpperLimit ?? 0); }

      set { mTdc2UpperLimit = value; }
    }
    private long? mTdc2UpperLimit;

    #endregion

    #region BdcLowerLimit

    protected bool BdcLowerLimitSpecifiedInternal { get { return mBdcLowerLimit.HasValue; } }
    protected long BdcLowerLimitInternal
    {
      get { return (mBdcLowerLimit ?? 0); }

      set { mBdcLowerLimit = value; }
    }
    private long? mBdcLowerLimit;

    #endregion

    #region BdcUpperLimit

    protected bool BdcUpperLimitSpecifiedInternal{ get { return mBdcUpperLimit.HasValue; } }
    protected long BdcUpperLimitInternal
    {
      get { return (mBdcUpperLimit ?? 0); }

      set { mBdcUpperLimit = value; }
    }
    private long? mBdcUpperLimit;

    #endregion

    #region OverrunMax

    protected bool OverrunMaxSpecifiedInternal { get { return mOverrunMax.HasValue; } }
    protected long OverrunMaxInternal
    {
      get { return (mOverrunMax ?? 0); }

      set { mOverrunMax = value; }
    }
    private long? mOverrunMax;

    #endregion

    #region Overflow

    protected bool OverflowSpecifiedInternal { get { return mOverflow.HasValue; } }
    protected bool OverflowInternal
    {
      get { return (mOverflow ?? false); }

      set { mOverflow = value; }
    }
    private bool? mOverflow;

    #endregion

    #region TimeInterval

    protected bool TimeIntervalSpecifiedInternal { get { return mTimeInterval.HasValue; } }
    protected UInt16 TimeIntervalInternal
    {
      get { return (mTimeInterval ?? 0); }

      set { mTimeInterval = value; }
    }
    private UInt16? mTimeInterval;

    #endregion

    #region Outside

    protected bool OutsideSpecifiedInternal { get { return mOutside.HasValue; } }
    protected bool OutsideInternal
    {
      get { return (mOutside ?? false); }

      set { mOutside = value; }
    }
    private bool? mOutside;

    #endregion


    /// <summary>
    /// Unlike the value settings, the table is a reference: Specified means non-null, and the
    /// getter returns null when unset instead of a default object. Load creates it only for
    /// FBLoadSensing instances.
    /// </summary>
    protected bool LoadSensingTableSpecifiedInternal { get { return mLoadSensingTable != null; } }
    protected FBLoadSensingTable LoadSensingTableInternal { get { return mLoadSensingTable; } set { mLoadSensingTable = value; } }
    private FBLoadSensingTable mLoadSensingTable;

    #region IncValue

    protected bool IncValueSpecifiedInternal { get { return mIncValue.HasValue; } }
    protected UInt16 IncValueInternal
    {
      get { return (mIncValue ?? 0); }

      set { mIncValue = value; }
    }
    private UInt16? mIncValue;

    #endregion

    #region DecValue

    protected bool DecValueSpecifiedInternal { get { return mDecValue.HasValue; } }
    protected UInt16 DecValueInternal
    {
      get { return (mDecValue ?? 0); }

      set { mDecValue = value; }
    }
    private UInt16? mDecValue;

    #endregion

    #region LimitPos

    protected bool LimitPosSpecifiedInternal { get { return mLimitPos.HasValue; } }
    protected UInt32 LimitPosInternal
    {
      get { return (mLimitPos ?? 0); }

      set { mLimitPos = value; }
    }
    private UInt32? mLimitPos;

    #endregion

    #region LimitNeg

    protected bool LimitNegSpecifiedInternal { get { return mLimitNeg.HasValue; } }
    protected UInt32 LimitNegInternal
    {
      get { return (mLimitNeg ?? 0); }

      set { mLimitNeg = value; }
    }
    private UInt32? mLimitNeg;

    #endregion

    #region TargetValue

    protected bool TargetValueSpecifiedInternal { get { return mTargetValue.HasValue; } }
    protected UInt32 TargetValueInternal
    {
      get { return (mTargetValue ?? 0); }

      set { mTargetValue = value; }
    }
    private UInt32? mTargetValue;

    #endregion

    #region TimeAfterInTarget

    protected bool TimeAfterInTargetSpecifiedInternal { get { return mTimeAfterInTarget.HasValue; } }
    protected UInt16 TimeAfterInTargetInternal
    {
      get { return (mTimeAfterInTarget ?? 0); }

      set { mTimeAfterInTarget = value; }
    }
    private UInt16? mTimeAfterInTarget;

    #endregion

    #region Offset

    protected bool OffsetSpecifiedInternal { get { return mOffset.HasValue; } }
    protected UInt16 OffsetInternal
    {
      get { return (mOffset ?? 0); }

      set { mOffset = value; }
    }
    private UInt16? mOffset;

    #endregion

    #region MaxTime

    protected bool MaxTimeSpecifiedInternal { get { return mMaxTime.HasValue; } }
    protected UInt16 MaxTimeInternal
    {
      get { return (mMaxTime ?? 0); }

      set { mMaxTime = value; }
    }
    private UInt16? mMaxTime;

    #endregion

    #region StartsWithRemainingTime

    protected bool StartsWithRemainingTimeSpecifiedInternal { get { return mStartsWithRemainingTime.HasValue; } }
    protected bool StartsWithRemainingTimeInternal
    {
      get { return (mStartsWithRemainingTime ?? false); }

      set { mStartsWithRemainingTime = value; }
    }
    private bool? mStartsWithRemainingTime;

    #endregion

    #region OverflowAllowed

    protected bool OverflowAllowedSpecifiedInternal { get { return mOverflowAllowed.HasValue; } }
    protected bool OverflowAllowedInternal
    {
      get { return (mOverflowAllowed ?? false); }

      set { mOverflowAllowed = value; }
    }
    private bool? mOverflowAllowed;

    #endregion

    #region ExceededSupport

    protected bool ExceededSupportSpecifiedInternal { get { return mExceededSupport.HasValue; } }
    protected bool ExceededSupportInternal
    {
      get { return (mExceededSupport ?? false); }

      set { mExceededSupport = value; }
    }
    private bool? mExceededSupport;

    #endregion

    #region MultiturnMode

    protected bool MultiturnModeSpecifiedInternal { get { return mMultiturnMode.HasValue; } }
    protected bool MultiturnModeInternal
    {
      get { return (mMultiturnMode ?? false); }

      set { mMultiturnMode = value; }
    }
    private bool? mMultiturnMode;

    #endregion

    #region SingleturnPosLL

    protected bool SingleturnPosLLSpecifiedInternal { get { return mSingleturnPosLL.HasValue; } }
    protected UInt32 SingleturnPosLLInternal
    {
      get { return (mSingleturnPosLL ?? 0); }

      set { mSingleturnPosLL = value; }
    }
    private UInt32? mSingleturnPosLL;

    #endregion

    #region SingleturnPosUL

    protected bool SingleturnPosULSpecifiedInternal { get { return mSingleturnPosUL.HasValue; } }
    protected UInt32 SingleturnPosULInternal
    {
      get { return (mSingleturnPosUL ?? 0); }

      set { mSingleturnPosUL = value; }
    }
    private UInt32? mSingleturnPosUL;

    #endregion

    #region MultiturnPosLL

    protected bool MultiturnPosLLSpecifiedInternal { get { return mMultiturnPosLL.HasValue; } }
    /// <summary>
    /// MultiturnPosLL and MultiturnPosUL are signed int, while the two SingleturnPos limits are
    /// UInt32, so only the multiturn limits can hold negative values.
    /// </summary>
    protected int MultiturnPosLLInternal
    {
      get { return (mMultiturnPosLL ?? 0); }

      set { mMultiturnPosLL = value; }
    }
    private int? mMultiturnPosLL;

    #endregion

    #region ScalingFactorNominator

    protected bool ScalingFactorNominatorSpecifiedInternal { get { return mScalingFactorNominator.HasValue; } }
    /// <summary>
    /// The nominator and the denominator both default to 1D rather than 0, so reading them unset
    /// gives 1 and 1 and never a zero denominator.
    /// </summary>
    protected double ScalingFactorNominatorInternal
    {
      get { return (mScalingFactorNominator ?? 1D); }

      set { mScalingFactorNominator = value; }
    }
    private double? mScalingFactorNominator;

    #endregion

    #region ScalingFactorDenominator

    protected bool ScalingFactorDenominatorSpecifiedInternal { get { return mScalingFactorDenominator.HasValue; } }
    protected double ScalingFactorDenominatorInternal
    {
      get { return (mScalingFactorDenominator ?? 1D); }

      set { mScalingFactorDenominator = value; }
    }
    private double? mScalingFactorDenominator;

    #endregion

    #region ScalingUnit

    protected bool ScalingUnitSpecifiedInternal { get { return mScalingUnit != null; } }
    /// <summary>
    /// ScalingUnit counts as specified whenever it is non-null, and the getter returns "" when
    /// unset. Load stores the trimmed InnerText, so an empty &lt;ScalingUnit/&gt; element stores
    /// "", counts as specified, and Write emits it again as an empty element.
    /// </summary>
    protected string ScalingUnitInternal { get { return mScalingUnit ?? ""; } set { mScalingUnit = value; } }
    private string mScalingUnit;

    #endregion

    #region EncoderMask

    protected bool EncoderMaskSpecifiedInternal { get { return mEncoderMask.HasValue; } }
    /// <summary>
    /// EncoderMask and EncoderSubMask are UInt64 read with XmlConvert.ToUInt64, which takes decimal
    /// digits only, so a mask must appear as 255 rather than a hex spelling.
    /// </summary>
    protected UInt64 EncoderMaskInternal
    {
      get { return (mEncoderMask ?? 0UL); }

      set { mEncoderMask = value; }
    }
    private UInt64? mEncoderMask;

    #endregion

    #region EncoderSubMask

    protected bool EncoderSubMaskSpecifiedInternal { get { return mEncoderSubMask.HasValue; } }
    protected UInt64 EncoderSubMaskInternal
    {
      get { return (mEncoderSubMask ?? 0UL); }

      set { mEncoderSubMask = value; }
    }
    private UInt64? mEncoderSubMask;

    #endregion

    #region MultiturnPosUL

    protected bool MultiturnPosULSpecifiedInternal { get { return mMultiturnPosUL.HasValue; } }
    protected int MultiturnPosULInternal
    {
      get { return (mMultiturnPosUL ?? 0); }

      set { mMultiturnPosUL = value; }
    }
    private int? mMultiturnPosUL;

    #endregion

    #region BrakeTestInterval

    protected bool BrakeTestIntervalSpecifiedInternal { get { return mBrakeTestInterval.HasValue; } }
    protected UInt32 BrakeTestIntervalInternal
    {
      get { return (mBrakeTestInterval ?? 0); }

      set { mBrakeTestInterval = value; }
    }
    private UInt32? mBrakeTestInterval;

    #endregion

    #region MinCurrentIq

    protected bool MinCurrentIqSpecifiedInternal { get { return mMinCurrentIq.HasValue; } }
    protected int MinCurrentIqInternal
    {
      get { return (mMinCurrentIq ?? 0); }

      set { mMinCurrentIq = value; }
    }
    private int? mMinCurrentIq;

    #endregion

    #region MaxPositionDeviation

    protected bool MaxPositionDeviationSpecifiedInternal { get { return mMaxPositionDeviation.HasValue; } }
    protected UInt32 MaxPositionDeviationInternal
    {
      get { return (mMaxPositionDeviation ?? 0); }

      set { mMaxPositionDeviation = value; }
    }
    private UInt32? mMaxPositionDeviation;

    #endregion

    #region MinDuration

    protected bool MinDurationSpecifiedInternal { get { return mMinDuration.HasValue; } }
    /// <summary>
    /// MinDuration, MaxDuration and Feedback are UInt16 settings; values above 65535 fail to parse
    /// in Load and leave the setting unset.
    /// </summary>
    protected UInt16 MinDurationInternal
    {
      get { return (mMinDuration ?? 0); }

      set { mMinDuration = value; }
    }
    private UInt16? mMinDuration;

    #endregion

    #region MaxDuration

    protected bool MaxDurationSpecifiedInternal { get { return mMaxDuration.HasValue; } }
    protected UInt16 MaxDurationInternal
    {
      get { return (mMaxDuration ?? 0); }

      set { mMaxDuration = value; }
    }
    private UInt16? mMaxDuration;

    #endregion

    #region Feedback

    protected bool FeedbackSpecifiedInternal { get { return mFeedback.HasValue; } }
    protected UInt16 FeedbackInternal
    {
      get { return (mFeedback ?? 0); }

      set { mFeedback = value; }
    }
    private UInt16? mFeedback;

    #endregion

    #endregion

    #region Children

    #region Outports

    /// <summary>
    /// Outports has a public setter, while Inports below has a protected one, so outside code can
    /// replace only the output collection.
    /// </summary>
    public bool OutportsSpecified { get { return (mOutports != null); } }
    public Outports Outports { get { return mOutports; } set { mOutports = value; } }
    private Outports mOutports;

    #endregion

    #region Inports

    public bool InportsSpecified { get { return (mInports != null); } }
    public Inports Inports { get { return mInports; } protected set { mInports = value; } }
    private Inports mInports;

    #region Abstracts

    /// <summary>
    /// Create enumerates these ids once to build one input port each, in the order the subclass
    /// yields them.
    /// </summary>
    protected abstract IEnumerable<uint> InPortIds { get; }

    #endregion

    #endregion


    /// <summary>
    /// Builds a new list on each read, with Outports before Inports, matching the order Write emits
    /// them. The list is empty when neither collection is set, and it never contains the scalar
    /// settings.
    /// </summary>
    public override IEnumerable<SerializationElement> Children
    {
      get
      {
        List<SerializationElement> children = new List<SerializationElement>();
        if (OutportsSpecified)
        {
          children.Add(Outports);
        }
        if (InportsSpecified)
        {
          children.Add(Inports);
        }
        return children;
      }
    }

    #region Abstracts

    /// <summary>
    /// Create enumerates these ids once to build one output port each.
    /// </summary>
    protected abstract IEnumerable<uint> OutPortIds { get; }

    #endregion

    #endregion

    #region Functions

    #region IChild

    #region IDeserializable

    #region IDeserializeFrom<XmlNode>

    /// <summary>
    /// Clears the instance first, then reads attributes and then child elements. Each stage is
    /// followed by a result.Failed check, so a failure while reading attributes skips every child
    /// element.
    /// </summary>
    public override void Load(ConversionMessages result, XmlNode node)
    {
      this.Initialize();

      if (node == null)
      {
        ImportMessages.InvalidArgumentNull(result, this.GetType().Name, "node");
      }
      // result is shared with the caller, so a failure recorded before Load was called also stops
      // it here, before any attribute is read.
      if (result.Failed)
      {
        return;
      }

      this.LoadAttributes(result, node);
      if (result.Failed)
      {
        return;
      }
      this.LoadChildNodes(result, node);
      if (result.Failed)
      {
        return;
      }
    }

    /// <summary>
    /// The base attributes are read first, and a failure there skips OrderId. An absent OrderId
    /// attribute leaves mOrderId null, so OrderIdSpecified stays false.
    /// </summary>
    protected override void LoadAttributes(ConversionMessages result, XmlNode node)
    {
      base.LoadAttributes(result, node);
      if (result.Failed)
      {
        return;
      }

      XmlAttribute attributeOrderId = node.Attributes.GetNamedItem(XML_ATTRIBUTE_NAME_ORDERID) as XmlAttribute;
      if (attributeOrderId != null)
      {
        try
        {
          // The attribute text is trimmed before parsing. Example: " 7 " becomes 7, while "7.0" or
          // "x" makes XmlConvert.ToInt32 throw and is reported through the catch.
          int value = XmlConvert.ToInt32(attributeOrderId.Value.Trim());
          this.OrderId = value;
        }
        catch
        {
          ImportMessages.ParsingAttributeValueFailed(result, XML_ATTRIBUTE_NAME_ORDERID, attributeOrderId.Value.Trim(), typeof(int));
        }
      }
      // The count check runs whether or not parsing succeeded. Its false argument is the flag that
      // separates this optional attribute from a required one.
      CheckAttributeCount(result, node, XML_ATTRIBUTE_NAME_ORDERID, attributeOrderId, false);
      if (result.Failed)
      {
        return;
      }
    }

    /// <summary>
    /// Every block of this method follows one shape. It selects all child elements with one name,
    /// parses only the first, reports an unparsable value and leaves that setting unset, then
    /// checks the count against the given bounds and stops if result has failed. Lookups are by
    /// name, so element order in the file does not matter. Elements not named here are not rejected
    /// by this method. Every block kind accepts every setting: a TonTime element under any kind is
    /// stored and written back out.
    /// </summary>
    protected override void LoadChildNodes(ConversionMessages result, XmlNode node)
    {
      base.LoadChildNodes(result, node);
      if (result.Failed)
      {
        return;
      }

      #region XML_ELEMENT_NAME_TYPE

      // Type uses the bounds 1 and 1, making it required, where the optional settings pass 0 and
      // 1. A missing Type leaves mType null, so Type falls back to DefaultType while the count
      // check reports the absence.
      XmlNodeList nodeList = node.SelectNodes(XML_ELEMENT_NAME_TYPE);
      if (nodeList.Count > 0)
      {
        uint value;
        // Here the type code is parsed through StringParsing.TryParseHexDecValue, so a value it
        // accepts overrides the code Create used to pick the subclass.
        if (StringParsing.TryParseHexDecValue(nodeList[0].InnerText.Trim(), out value))
        {
          this.Type = value;
        }
        else
        {
          ImportMessages.ParsingAttributeValueFailed(result, XML_ATTRIBUTE_NAME_ORDERID, nodeList[0].InnerText.Trim(), typeof(int));
        }
      }
      CheckElementCount(result, node, XML_ELEMENT_NAME_TYPE, nodeList, 1, 1);
      if (result.Failed)
      {
        return;
      }

      #endregion

      #region XML_ELEMENT_NAME_MAPSTATE

      // Boolean settings are parsed with StringParsing.TryParseBool, so the accepted spellings are
      // whatever that helper accepts. Write emits them as "true" or "false".
      nodeList = node.SelectNodes(XML_ELEMENT_NAME_MAPSTATE);
      if (nodeList.Count > 0)
      {
        bool value;
        if (StringParsing.TryParseBool(nodeList[0].InnerText.Trim(), out value))
        {
          this.MapState = value;
        }
        else
        {
          ImportMessages.ParsingElementValueFailed(result, XML_ELEMENT_NAME_MAPSTATE, nodeList[0].InnerText.Trim(), typeof(bool));
        }
      }
      // A second MapState element exceeds the upper bound of 1 and is reported here. Only the
      // first one was parsed above.
      CheckElementCount(result, node, XML_ELEMENT_NAME_MAPSTATE, nodeList, 0, 1);
      if (result.Failed)
      {
        return;
      }

      #endregion

      #region XML_ELEMENT_NAME_MAPDIAG

      nodeList = node.SelectNodes(XML_ELEMENT_NAME_MAPDIAG);
      if (nodeList.Count > 0)
      {
        bool value;
        if (StringParsing.TryParseBool(nodeList[0].InnerText.Trim(), out value))
        {
          this.MapDiag = value;
        }
        else
        {
          ImportMessages.ParsingElementValueFailed(result, XML_ELEMENT_NAME_MAPDIAG, nodeList[0].InnerText.Trim(), typeof(bool));
        }
      }
      CheckElementCount(result, node, XML_ELEMENT_NAME_MAPDIAG, nodeList, 0, 1);
      if (result.Failed)
      {
        return;
      }

      #endregion

      #region XML_ELEMENT_NAME_SAFEINPUTSAFTERDISCREPANCYTIMEERROR

      nodeList = node.SelectNodes(XML_ELEMENT_NAME_SAFEINPUTSAFTERDISCREPANCYTIMEERROR);
      if (nodeList.Count > 0)
      {
        bool value;
        // On a failed parse the setting stays null, because Initialize cleared it at the start of
        // Load and nothing else assigned it.
        if (StringParsing.TryParseBool(nodeList[0].InnerText.Trim(), out value))
        {
          this.SafeInputsAfterDiscrepancyTimeErrorInternal = value;
        }
        else
        {
          ImportMessages.ParsingElementValueFailed(result, XML_ELEMENT_NAME_SAFEINPUTSAFTERDISCREPANCYTIMEERROR, nodeList[0].InnerText.Trim(), typeof(bool));
        }
      }
      CheckElementCount(result, node, XML_ELEMENT_NAME_SAFEINPUTSAFTERDISCREPANCYTIMEERROR, nodeList, 0, 1);
      if (result.Failed)
      {
        return;
      }

      #endregion

      #region XML_ELEMENT_NAME_DISCTIME

      // XmlConvert.ToInt32 is strict: "1e3", "10ms" or an empty element throw and are reported,
      // leaving DiscTime unset.
      nodeList = node.SelectNodes(XML_ELEMENT_NAME_DISCTIME);
      if (nodeList.Count > 0)
      {
        try
        {
          int value = XmlConvert.ToInt32(nodeList[0].InnerText.Trim());
          this.DiscTimeInternal = value;
        }
        catch
        {
          ImportMessages.ParsingElementValueFailed(result, XML_ELEMENT_NAME_DISCTIME, nodeList[0].InnerText.Trim(), typeof(int));
        }
      }
      CheckElementCount(result, node, XML_ELEMENT_NAME_DISCTIME, nodeList, 0, 1);
      if (result.Failed)
      {
        return;
      }

      #endregion

      #region XML_ELEMENT_NAME_OUTPUTDELAYTIME

      nodeList = node.SelectNodes(XML_ELEMENT_NAME_OUTPUTDELAYTIME);
      if (nodeList.Count > 0)
      {
        int value;
        // Parsed through TryParseHexDecValue into an int rather than through XmlConvert, so this
        // setting accepts whatever that helper accepts, unlike DiscTime just above.
        if (StringParsing.TryParseHexDecValue(nodeList[0].InnerText.Trim(), out value))
        {
          this.OutputDelayTimeInternal = value;
        }
        else
        {
          ImportMessages.ParsingElementValueFailed(result, XML_ELEMENT_NAME_OUTPUTDELAYTIME, nodeList[0].InnerText.Trim(), typeof(int));
        }
      }
      CheckElementCount(result, node, XML_ELEMENT_NAME_OUTPUTDELAYTIME, nodeList, 0, 1);
      if (result.Failed)
      {
        return;
      }

      #endregion

      #region XML_ELEMENT_NAME_MANUALRESTARTACTIVE

      nodeList = node.SelectNodes(XML_ELEMENT_NAME_MANUALRESTARTACTIVE);
      if (nodeList.Count > 0)
      {
        bool value;
        if (StringParsing.TryParseBool(nodeList[0].InnerText.Trim(), out value))
        {
          this.ManualRestartActiveInternal = value;
        }
        else
        {
          ImportMessages.ParsingElementValueFailed(result, XML_ELEMENT_NAME_MANUALRESTARTACTIVE, nodeList[0].InnerText.Trim(), typeof(bool));
        }
      }
      CheckElementCount(result, node, XML_ELEMENT_NAME_MANUALRESTARTACTIVE, nodeList, 0, 1);
      if (result.Failed)
      {
        return;
      }

      #endregion

      #region XML_ELEMENT_NAME_MANUALFUNCTIONTESTACTIVE

      nodeList = node.SelectNodes(XML_ELEMENT_NAME_MANUALFUNCTIONTESTACTIVE);
      if (nodeList.Count > 0)
      {
        bool value;
        if (StringParsing.TryParseBool(nodeList[0].InnerText.Trim(), out value))
        {
          this.ManualFunctionTestActiveInternal = value;
        }
        else
        {
          ImportMessages.ParsingElementValueFailed(result, XML_ELEMENT_NAME_MANUALFUNCTIONTESTACTIVE, nodeList[0].InnerText.Trim(), typeof(bool));
        }
      }
      CheckElementCount(result, node, XML_ELEMENT_NAME_MANUALFUNCTIONTESTACTIVE, nodeList, 0, 1);
      if (result.Failed)
      {
        return;
      }

      #endregion

      #region XML_ELEMENT_NAME_SWITCHOFFTIME

      nodeList = node.SelectNodes(XML_ELEMENT_NAME_SWITCHOFFTIME);
      if (nodeList.Count > 0)
      {
        int value;
        // SwitchOffTime and SwitchOnTime use the same helper as OutputDelayTime. The failure
        // message names int as the expected type.
        if (StringParsing.TryParseHexDecValue(nodeList[0].InnerText.Trim(), out value))
        {
          this.SwitchOffTimeInternal = value;
        }
        else
        {
          ImportMessages.ParsingElementValueFailed(result, XML_ELEMENT_NAME_SWITCHOFFTIME, nodeList[0].InnerText.Trim(), typeof(int));
        }
      }
      CheckElementCount(result, node, XML_ELEMENT_NAME_SWITCHOFFTIME, nodeList, 0, 1);
      if (result.Failed)
      {
        return;
      }

      #endregion

      #region XML_ELEMENT_NAME_SWITCHONTIME

      nodeList = node.SelectNodes(XML_ELEMENT_NAME_SWITCHONTIME);
      if (nodeList.Count > 0)
      {
        int value;
        if (StringParsing.TryParseHexDecValue(nodeList[0].InnerText.Trim(), out value))
        {
          this.SwitchOnTimeInternal = value;
        }
        else
        {
          ImportMessages.ParsingElementValueFailed(result, XML_ELEMENT_NAME_SWITCHONTIME, nodeList[0].InnerText.Trim(), typeof(int));
        }
      }
      CheckElementCount(result, node, XML_ELEMENT_NAME_SWITCHONTIME, nodeList, 0, 1);
      if (result.Failed)
      {
        return;
      }

      #endregion

      #region XML_ELEMENT_NAME_SEQUENTIALINPUTSACTIVE

      nodeList = node.SelectNodes(XML_ELEMENT_NAME_SEQUENTIALINPUTSACTIVE);
      if (nodeList.Count > 0)
      {
        bool value;
        if (StringParsing.TryParseBool(nodeList[0].InnerText.Trim(), out value))
        {
          this.SequentialInputsActiveInternal = value;
        }
        else
        {
          ImportMessages.ParsingElementValueFailed(result, XML_ELEMENT_NAME_SEQUENTIALINPUTSACTIVE, nodeList[0].InnerText.Trim(), typeof(bool));
        }
      }
      CheckElementCount(result, node, XML_ELEMENT_NAME_SEQUENTIALINPUTSACTIVE, nodeList, 0, 1);
      if (result.Failed)
      {
        return;
      }

      #endregion

      #region XML_ELEMENT_NAME_FILTERTIME

      // FilterTime and MaxMutingTime are read with XmlConvert.ToInt32, so only decimal int text is
      // accepted.
      nodeList = node.SelectNodes(XML_ELEMENT_NAME_FILTERTIME);
      if (nodeList.Count > 0)
      {
        try
        {
          int value = XmlConvert.ToInt32(nodeList[0].InnerText.Trim());
          this.FilterTimeInternal = value;
        }
        catch
        {
          ImportMessages.ParsingElementValueFailed(result, XML_ELEMENT_NAME_FILTERTIME, nodeList[0].InnerText.Trim(), typeof(int));
        }
      }
      CheckElementCount(result, node, XML_ELEMENT_NAME_FILTERTIME, nodeList, 0, 1);
      if (result.Failed)
      {
        return;
      }

      #endregion

      #region XML_ELEMENT_NAME_MAXMUTINGTIME

      nodeList = node.SelectNodes(XML_ELEMENT_NAME_MAXMUTINGTIME);
      if (nodeList.Count > 0)
      {
        try
        {
          int value = XmlConvert.ToInt32(nodeList[0].InnerText.Trim());
          this.MaxMutingTimeInternal = value;
        }
        catch
        {
          ImportMessages.ParsingElementValueFailed(result, XML_ELEMENT_NAME_MAXMUTINGTIME, nodeList[0].InnerText.Trim(), typeof(int));
        }
      }
      CheckElementCount(result, node, XML_ELEMENT_NAME_MAXMUTINGTIME, nodeList, 0, 1);
      if (result.Failed)
      {
        return;
      }

      #endregion

      #region XML_ELEMENT_NAME_BACKWARDSMODE

      // BackwardsMode is optional; when absent, BackwardsModeInternal reads false and Write omits
      // it.
      nodeList = node.SelectNodes(XML_ELEMENT_NAME_BACKWARDSMODE);
      if (nodeList.Count > 0)
      {
        bool value;
        if (StringParsing.TryParseBool(nodeList[0].InnerText.Trim(), out value))
        {
          this.BackwardsModeInternal = value;
        }
        else
        {
          ImportMessages.ParsingElementValueFailed(result, XML_ELEMENT_NAME_BACKWARDSMODE, nodeList[0].InnerText.Trim(), typeof(bool));
        }
      }
      CheckElementCount(result, node, XML_ELEMENT_NAME_BACKWARDSMODE, nodeList, 0, 1);
      if (result.Failed)
      {
        return;
      }

      #endregion

      #region XML_ELEMENT_NAME_TOFTIME

      // XmlConvert.ToSingle accepts decimal and exponent forms, so "1.5E2" stores 150. It also
      // accepts "INF", "-INF" and "NaN"; comma decimal separators throw regardless of the system
      // culture.
      nodeList = node.SelectNodes(XML_ELEMENT_NAME_TOFTIME);
      if (nodeList.Count > 0)
      {
        try
        {
          float value = XmlConvert.ToSingle(nodeList[0].InnerText.Trim());
          this.TofTimeInternal = value;
        }
        catch
        {
          ImportMessages.ParsingElementValueFailed(result, XML_ELEMENT_NAME_TOFTIME, nodeList[0].InnerText.Trim(), typeof(float));
        }
      }
      CheckElementCount(result, node, XML_ELEMENT_NAME_TOFTIME, nodeList, 0, 1);
      if (result.Failed)
      {
        return;
      }

      #endregion

      #region XML_ELEMENT_NAME_TONTIME

      // TonTime follows the same float rules as TofTime just above.
      nodeList = node.SelectNodes(XML_ELEMENT_NAME_TONTIME);
      if (nodeList.Count > 0)
      {
        try
        {
          float value = XmlConvert.ToSingle(nodeList[0].InnerText.Trim());
          this.TonTimeInternal = value;
        }
        catch
        {
          ImportMessages.ParsingElementValueFailed(result, XML_ELEMENT_NAME_TONTIME, nodeList[0].InnerText.Trim(), typeof(float));
        }
      }
      CheckElementCount(result, node, XML_ELEMENT_NAME_TONTIME, nodeList, 0, 1);
      if (result.Failed)
      {
        return;
      }

      #endregion

      #region XML_ELEMENT_NAME_CONNID

      // ConnId and CompareMode are plain int values read with XmlConvert.ToInt32; negative values
      // are accepted.
      nodeList = node.SelectNodes(XML_ELEMENT_NAME_CONNID);
      if (nodeList.Count > 0)
      {
        try
        {
          int value = XmlConvert.ToInt32(nodeList[0].InnerText.Trim());
          this.ConnIdInternal = value;
        }
        catch
        {
          ImportMessages.ParsingElementValueFailed(result, XML_ELEMENT_NAME_CONNID, nodeList[0].InnerText.Trim(), typeof(int));
        }
      }
      CheckElementCount(result, node, XML_ELEMENT_NAME_CONNID, nodeList, 0, 1);
      if (result.Failed)
      {
        return;
      }

      #endregion

      #region XML_ELEMENT_NAME_COMPAREMODE

      nodeList = node.SelectNodes(XML_ELEMENT_NAME_COMPAREMODE);
      if (nodeList.Count > 0)
      {
        try
        {
          int value = XmlConvert.ToInt32(nodeList[0].InnerText.Trim());
          this.CompareModeInternal = value;
        }
        catch
        {
          ImportMessages.ParsingElementValueFailed(result, XML_ELEMENT_NAME_COMPAREMODE, nodeList[0].InnerText.Trim(), typeof(int));
        }
      }
      CheckElementCount(result, node, XML_ELEMENT_NAME_COMPAREMODE, nodeList, 0, 1);
      if (result.Failed)
      {
        return;
      }

      #endregion

      #region XML_ELEMENT_NAME_ALLOWEDDEVIATION

      // XmlConvert.ToUInt32 throws on "-1" and on values above 4294967295; the catch turns either
      // case into a parsing message.
      nodeList = node.SelectNodes(XML_ELEMENT_NAME_ALLOWEDDEVIATION);
      if (nodeList.Count > 0)
      {
        try
        {
          UInt32 value = XmlConvert.ToUInt32(nodeList[0].InnerText.Trim());
          this.AllowedDeviationInternal = value;
        }
        catch
        {
          ImportMessages.ParsingElementValueFailed(result, XML_ELEMENT_NAME_ALLOWEDDEVIATION, nodeList[0].InnerText.Trim(), typeof(UInt32));
        }
      }
      CheckElementCount(result, node, XML_ELEMENT_NAME_ALLOWEDDEVIATION, nodeList, 0, 1);
      if (result.Failed)
      {
        return;
      }

      #endregion

      #region XML_ELEMENT_NAME_TOLERANCETIME

      nodeList = node.SelectNodes(XML_ELEMENT_NAME_TOLERANCETIME);
      if (nodeList.Count > 0)
      {
        try
        {
          UInt32 value = XmlConvert.ToUInt32(nodeList[0].InnerText.Trim());
          this.ToleranceTimeInternal = value;
        }
        catch
        {
          ImportMessages.ParsingElementValueFailed(result, XML_ELEMENT_NAME_TOLERANCETIME, nodeList[0].InnerText.Trim(), typeof(UInt32));
        }
      }
      CheckElementCount(result, node, XML_ELEMENT_NAME_TOLERANCETIME, nodeList, 0, 1);
      if (result.Failed)
      {
        return;
      }

      #endregion

      #region XML_ELEMENT_NAME_DIVISIONROUNDING

      // DivisionRounding is an int read with XmlConvert.ToInt32 and stored without any range
      // check.
      nodeList = node.SelectNodes(XML_ELEMENT_NAME_DIVISIONROUNDING);
      if (nodeList.Count > 0)
      {
        try
        {
          int value = XmlConvert.ToInt32(nodeList[0].InnerText.Trim());
          this.DivisionRoundingInternal = value;
        }
        catch
        {
          ImportMessages.ParsingElementValueFailed(result, XML_ELEMENT_NAME_DIVISIONROUNDING, nodeList[0].InnerText.Trim(), typeof(int));
        }
      }
      CheckElementCount(result, node, XML_ELEMENT_NAME_DIVISIONROUNDING, nodeList, 0, 1);
      if (result.Failed)
      {
        return;
      }

      #endregion

      #region XML_ELEMENT_NAME_PRESETVALUE

      // XmlConvert.ToInt64 accepts signed decimal digits; a value like 9223372036854775808
      // overflows, is reported, and leaves the setting unset.
      nodeList = node.SelectNodes(XML_ELEMENT_NAME_PRESETVALUE);
      if (nodeList.Count > 0)
      {
        try
        {
          Int64 value = XmlConvert.ToInt64(nodeList[0].InnerText.Trim());
          this.PresetValueInternal = value;
        }
        catch
        {
          ImportMessages.ParsingElementValueFailed(result, XML_ELEMENT_NAME_PRESETVALUE, nodeList[0].InnerText.Trim(), typeof(Int64));
        }
      }
      CheckElementCount(result, node, XML_ELEMENT_NAME_PRESETVALUE, nodeList, 0, 1);
      if (result.Failed)
      {
        return;
      }

      #endregion

      #region XML_ELEMENT_NAME_COUNTERLIMIT

      nodeList = node.SelectNodes(XML_ELEMENT_NAME_COUNTERLIMIT);
      if (nodeList.Count > 0)
      {
        try
        {
          Int64 value = XmlConvert.ToInt64(nodeList[0].InnerText.Trim());
          this.CounterLimitInternal = value;
        }
        catch
        {
          ImportMessages.ParsingElementValueFailed(result, XML_ELEMENT_NAME_COUNTERLIMIT, nodeList[0].InnerText.Trim(), typeof(Int64));
        }
      }
      CheckElementCount(result, node, XML_ELEMENT_NAME_COUNTERLIMIT, nodeList, 0, 1);
      if (result.Failed)
      {
        return;
      }

      #endregion

      #region XML_ELEMENT_NAME_MINVALUE

      // MinValue and MaxValue are stored independently; nothing here requires the minimum to be
      // below the maximum.
      nodeList = node.SelectNodes(XML_ELEMENT_NAME_MINVALUE);
      if (nodeList.Count > 0)
      {
        try
        {
          long value = XmlConvert.ToInt64(nodeList[0].InnerText.Trim());
          this.MinimumValueInternal = value;
        }
        catch
        {
          ImportMessages.ParsingElementValueFailed(result, XML_ELEMENT_NAME_MINVALUE, nodeList[0].InnerText.Trim(), typeof(long));
        }
      }
      CheckElementCount(result, node, XML_ELEMENT_NAME_MINVALUE, nodeList, 0, 1);
      if (result.Failed)
      {
        return;
      }

      #endregion

      #region XML_ELEMENT_NAME_MAXVALUE

      nodeList = node.SelectNodes(XML_ELEMENT_NAME_MAXVALUE);
      if (nodeList.Count > 0)
      {
        try
        {
          long value = XmlConvert.ToInt64(nodeList[0].InnerText.Trim());
          this.MaximumValueInternal = value;
        }
        catch
        {
          ImportMessages.ParsingElementValueFailed(result, XML_ELEMENT_NAME_MAXVALUE, nodeList[0].InnerText.Trim(), typeof(long));
        }
      }
      CheckElementCount(result, node, XML_ELEMENT_NAME_MAXVALUE, nodeList, 0, 1);
      if (result.Failed)
      {
        return;
      }

      #endregion

      #region XML_ELEMENT_NAME_MULTIPLICATIONFIRST

      // MultiplicationFirst is an optional flag that reads false when absent.
      nodeList = node.SelectNodes(XML_ELEMENT_NAME_MULTIPLICATIONFIRST);
      if (nodeList.Count > 0)
      {
        bool value;
        if (StringParsing.TryParseBool(nodeList[0].InnerText.Trim(), out value))
        {
          this.MultiplicationFirstInternal = value;
        }
        else
        {
          ImportMessages.ParsingElementValueFailed(result, XML_ELEMENT_NAME_MULTIPLICATIONFIRST, nodeList[0].InnerText.Trim(), typeof(bool));
        }
      }
      CheckElementCount(result, node, XML_ELEMENT_NAME_MULTIPLICATIONFIRST, nodeList, 0, 1);
      if (result.Failed)
      {
        return;
      }

      #endregion

      #region XML_ELEMENT_NAME_SCALINGFACTORMUL

      // XmlConvert.ToUInt16 accepts 0 through 65535. Example: "70000" throws OverflowException,
      // which the catch reports, leaving ScalingFactorMul unset.
      nodeList = node.SelectNodes(XML_ELEMENT_NAME_SCALINGFACTORMUL);
      if (nodeList.Count > 0)
      {
        try
        {
          UInt16 value = XmlConvert.ToUInt16(nodeList[0].InnerText.Trim());
          this.ScalingFactorMulInternal = value;
        }
        catch
        {
          ImportMessages.ParsingElementValueFailed(result, XML_ELEMENT_NAME_SCALINGFACTORMUL, nodeList[0].InnerText.Trim(), typeof(UInt16));
        }
      }
      CheckElementCount(result, node, XML_ELEMENT_NAME_SCALINGFACTORMUL, nodeList, 0, 1);
      if (result.Failed)
      {
        return;
      }

      #endregion

      #region XML_ELEMENT_NAME_SCALINGFACTORDIV

      // A stored ScalingFactorDiv of 0 is accepted here, because no range check follows the parse.
      nodeList = node.SelectNodes(XML_ELEMENT_NAME_SCALINGFACTORDIV);
      if (nodeList.Count > 0)
      {
        try
        {
          UInt16 value = XmlConvert.ToUInt16(nodeList[0].InnerText.Trim());
          this.ScalingFactorDivInternal = value;
        }
        catch
        {
          ImportMessages.ParsingElementValueFailed(result, XML_ELEMENT_NAME_SCALINGFACTORDIV, nodeList[0].InnerText.Trim(), typeof(UInt16));
        }
      }
      CheckElementCount(result, node, XML_ELEMENT_NAME_SCALINGFACTORDIV, nodeList, 0, 1);
      if (result.Failed)
      {
        return;
      }

      #endregion

      #region XML_ELEMENT_NAME_SCALINGOFFSET

      // ScalingOffset is signed, unlike the two UInt16 scaling factors above.
      nodeList = node.SelectNodes(XML_ELEMENT_NAME_SCALINGOFFSET);
      if (nodeList.Count > 0)
      {
        try
        {
          int value = XmlConvert.ToInt32(nodeList[0].InnerText.Trim());
          this.ScalingOffsetInternal = value;
        }
        catch
        {
          ImportMessages.ParsingElementValueFailed(result, XML_ELEMENT_NAME_SCALINGOFFSET, nodeList[0].InnerText.Trim(), typeof(int));
        }
      }
      CheckElementCount(result, node, XML_ELEMENT_NAME_SCALINGOFFSET, nodeList, 0, 1);
      if (result.Failed)
      {
        return;
      }

      #endregion

      #region XML_ELEMENT_NAME_STOPDETECTIONTIME

      // StopDetectionTime, AllowedPositionJitter and MoveDetectionTime share the UInt16 range 0 to
      // 65535.
      nodeList = node.SelectNodes(XML_ELEMENT_NAME_STOPDETECTIONTIME);
      if (nodeList.Count > 0)
      {
        try
        {
          UInt16 value = XmlConvert.ToUInt16(nodeList[0].InnerText.Trim());
          this.StopDetectionTimeInternal = value;
        }
        catch
        {
          ImportMessages.ParsingElementValueFailed(result, XML_ELEMENT_NAME_STOPDETECTIONTIME, nodeList[0].InnerText.Trim(), typeof(UInt16));
        }
      }
      CheckElementCount(result, node, XML_ELEMENT_NAME_STOPDETECTIONTIME, nodeList, 0, 1);
      if (result.Failed)
      {
        return;
      }

      #endregion

      #region XML_ELEMENT_NAME_ALLOWEDPOSITIONJITTER

      nodeList = node.SelectNodes(XML_ELEMENT_NAME_ALLOWEDPOSITIONJITTER);
      if (nodeList.Count > 0)
      {
        try
        {
          UInt16 value = XmlConvert.ToUInt16(nodeList[0].InnerText.Trim());
          this.AllowedPositionJitterInternal = value;
        }
        catch
        {
          ImportMessages.ParsingElementValueFailed(result, XML_ELEMENT_NAME_ALLOWEDPOSITIONJITTER, nodeList[0].InnerText.Trim(), typeof(UInt16));
        }
      }
      CheckElementCount(result, node, XML_ELEMENT_NAME_ALLOWEDPOSITIONJITTER, nodeList, 0, 1);
      if (result.Failed)
      {
        return;
      }

      #endregion

      #region XML_ELEMENT_NAME_MOVEDETECTIONTIME

      nodeList = node.SelectNodes(XML_ELEMENT_NAME_MOVEDETECTIONTIME);
      if (nodeList.Count > 0)
      {
        try
        {
          UInt16 value = XmlConvert.ToUInt16(nodeList[0].InnerText.Trim());
          this.MoveDetectionTimeInternal = value;
        }
        catch
        {
          ImportMessages.ParsingElementValueFailed(result, XML_ELEMENT_NAME_MOVEDETECTIONTIME, nodeList[0].InnerText.Trim(), typeof(UInt16));
        }
      }
      CheckElementCount(result, node, XML_ELEMENT_NAME_MOVEDETECTIONTIME, nodeList, 0, 1);
      if (result.Failed)
      {
        return;
      }

      #endregion

      #region XML_ELEMENT_NAME_MINPOSITIONCHANGE

      // MinPositionChange is parsed as UInt32, so it takes values up to 4294967295.
      nodeList = node.SelectNodes(XML_ELEMENT_NAME_MINPOSITIONCHANGE);
      if (nodeList.Count > 0)
      {
        try
        {
          UInt32 value = XmlConvert.ToUInt32(nodeList[0].InnerText.Trim());
          this.MinPositionChangeInternal = value;
        }
        catch
        {
          ImportMessages.ParsingElementValueFailed(result, XML_ELEMENT_NAME_MINPOSITIONCHANGE, nodeList[0].InnerText.Trim(), typeof(UInt16));
        }
      }
      CheckElementCount(result, node, XML_ELEMENT_NAME_MINPOSITIONCHANGE, nodeList, 0, 1);
      if (result.Failed)
      {
        return;
      }

      #endregion

      #region XML_ELEMENT_NAME_PRESSSTARTDELAYTIME

      // The value goes into the field named mPressStartedDelayTime through
      // PressStartDelayTimeInternal.
      nodeList = node.SelectNodes(XML_ELEMENT_NAME_PRESSSTARTDELAYTIME);
      if (nodeList.Count > 0)
      {
        try
        {
          UInt16 value = XmlConvert.ToUInt16(nodeList[0].InnerText.Trim());
          this.PressStartDelayTimeInternal = value;
        }
        catch
        {
          ImportMessages.ParsingElementValueFailed(result, XML_ELEMENT_NAME_PRESSSTARTDELAYTIME, nodeList[0].InnerText.Trim(), typeof(UInt16));
        }
      }
      CheckElementCount(result, node, XML_ELEMENT_NAME_PRESSSTARTDELAYTIME, nodeList, 0, 1);
      if (result.Failed)
      {
        return;
      }

      #endregion

      #region XML_ELEMENT_NAME_EXCENTRICMODE

      nodeList = node.SelectNodes(XML_ELEMENT_NAME_EXCENTRICMODE);
      if (nodeList.Count > 0)
      {
        bool value;
        if (StringParsing.TryParseBool(nodeList[0].InnerText.Trim(), out value))
        {
          this.ExcentricModeInternal = value;
        }
        else
        {
          ImportMessages.ParsingElementValueFailed(result, XML_ELEMENT_NAME_EXCENTRICMODE, nodeList[0].InnerText.Trim(), typeof(bool));
        }
      }
      CheckElementCount(result, node, XML_ELEMENT_NAME_EXCENTRICMODE, nodeList, 0, 1);
      if (result.Failed)
      {
        return;
      }

      #endregion

      #region XML_ELEMENT_NAME_MAXPOSITION

      // MaxPosition is UInt32. No comparison is made here against the TDC and BDC limits read
      // next.
      nodeList = node.SelectNodes(XML_ELEMENT_NAME_MAXPOSITION);
      if (nodeList.Count > 0)
      {
        try
        {
          UInt32 value = XmlConvert.ToUInt32(nodeList[0].InnerText.Trim());
          this.MaxPositionInternal = value;
        }
        catch
        {
          ImportMessages.ParsingElementValueFailed(result, XML_ELEMENT_NAME_MAXPOSITION, nodeList[0].InnerText.Trim(), typeof(UInt32));
        }
      }
      CheckElementCount(result, node, XML_ELEMENT_NAME_MAXPOSITION, nodeList, 0, 1);
      if (result.Failed)
      {
        return;
      }

      #endregion

      #region XML_ELEMENT_NAME_TDC1LOWERLIMIT

      // The four TDC and BDC limits are read one at a time, each with its own count check and
      // early return.
      nodeList = node.SelectNodes(XML_ELEMENT_NAME_TDC1LOWERLIMIT);
      if (nodeList.Count > 0)
      {
        try
        {
          long value = XmlConvert.ToInt64(nodeList[0].InnerText.Trim());
          this.Tdc1LowerLimitInternal = value;
        }
        catch
        {
          ImportMessages.ParsingElementValueFailed(result, XML_ELEMENT_NAME_TDC1LOWERLIMIT, nodeList[0].InnerText.Trim(), typeof(long));
        }
      }
      CheckElementCount(result, node, XML_ELEMENT_NAME_TDC1LOWERLIMIT, nodeList, 0, 1);
      if (result.Failed)
      {
        return;
      }

      #endregion

      #region XML_ELEMENT_NAME_TDC1UPPERLIMIT

      nodeList = node.SelectNodes(XML_ELEMENT_NAME_TDC1UPPERLIMIT);
      if (nodeList.Count > 0)
      {
        try
        {
          long value = XmlConvert.ToInt64(nodeList[0].InnerText.Trim());
          this.Tdc1UpperLimitInternal = value;
        }
        catch
        {
          ImportMessages.ParsingElementValueFailed(result, XML_ELEMENT_NAME_TDC1UPPERLIMIT, nodeList[0].InnerText.Trim(), typeof(long));
        }
      }
      CheckElementCount(result, node, XML_ELEMENT_NAME_TDC1UPPERLIMIT, nodeList, 0, 1);
      if (result.Failed)
      {
        return;
      }

      #endregion

      #region XML_ELEMENT_NAME_TDC2LOWERLIMIT

      nodeList = node.SelectNodes(XML_ELEMENT_NAME_TDC2LOWERLIMIT);
      if (nodeList.Count > 0)
      {
        try
        {
          long value = XmlConvert.ToInt64(nodeList[0].InnerText.Trim());
          this.Tdc2LowerLimitInternal = value;
        }
        catch
        {
          ImportMessages.ParsingElementValueFailed(result, XML_ELEMENT_NAME_TDC2LOWERLIMIT, nodeList[0].InnerText.Trim(), typeof(long));
        }
      }
      CheckElementCount(result, node, XML_ELEMENT_NAME_TDC2LOWERLIMIT, nodeList, 0, 1);
      if (result.Failed)
      {
        return;
      }

      #endregion

      #region XML_ELEMENT_NAME_TDC2UPPERLIMIT

      nodeList = node.SelectNodes(XML_ELEMENT_NAME_TDC2UPPERLIMIT);
      if (nodeList.Count > 0)
      {
        try
        {
          long value = XmlConvert.ToInt64(nodeList[0].InnerText.Trim());
          this.Tdc2UpperLimitInternal = value;
        }
        catch
        {
          ImportMessages.ParsingElementValueFailed(result, XML_ELEMENT_NAME_TDC2UPPERLIMIT, nodeList[0].InnerText.Trim(), typeof(long));
        }
      }
      CheckElementCount(result, node, XML_ELEMENT_NAME_TDC2UPPERLIMIT, nodeList, 0, 1);
      if (result.Failed)
      {
        return;
      }

      #endregion

      #region XML_ELEMENT_NAME_BDCLOWERLIMIT

      nodeList = node.SelectNodes(XML_ELEMENT_NAME_BDCLOWERLIMIT);
      if (nodeList.Count > 0)
      {
        try
        {
          long value = XmlConvert.ToInt64(nodeList[0].InnerText.Trim());
          this.BdcLowerLimitInternal = value;
        }
        catch
        {
          ImportMessages.ParsingElementValueFailed(result, XML_ELEMENT_NAME_BDCLOWERLIMIT, nodeList[0].InnerText.Trim(), typeof(long));
        }
      }
      CheckElementCount(result, node, XML_ELEMENT_NAME_BDCLOWERLIMIT, nodeList, 0, 1);
      if (result.Failed)
      {
        return;
      }

      #endregion

      #region XML_ELEMENT_NAME_BDCUPPERLIMIT

      nodeList = node.SelectNodes(XML_ELEMENT_NAME_BDCUPPERLIMIT);
      if (nodeList.Count > 0)
      {
        try
        {
          long value = XmlConvert.ToInt64(nodeList[0].InnerText.Trim());
          this.BdcUpperLimitInternal = value;
        }
        catch
        {
          ImportMessages.ParsingElementValueFailed(result, XML_ELEMENT_NAME_BDCUPPERLIMIT, nodeList[0].InnerText.Trim(), typeof(long));
        }
      }
      CheckElementCount(result, node, XML_ELEMENT_NAME_BDCUPPERLIMIT, nodeList, 0, 1);
      if (result.Failed)
      {
        return;
      }

      #endregion

      #region XML_ELEMENT_NAME_OVERRUNMAX

      // OverrunMax is a signed long like the limits above it.
      nodeList = node.SelectNodes(XML_ELEMENT_NAME_OVERRUNMAX);
      if (nodeList.Count > 0)
      {
        try
        {
          long value = XmlConvert.ToInt64(nodeList[0].InnerText.Trim());
          this.OverrunMaxInternal = value;
        }
        catch
        {
          ImportMessages.ParsingElementValueFailed(result, XML_ELEMENT_NAME_OVERRUNMAX, nodeList[0].InnerText.Trim(), typeof(long));
        }
      }
      CheckElementCount(result, node, XML_ELEMENT_NAME_OVERRUNMAX, nodeList, 0, 1);
      if (result.Failed)
      {
        return;
      }

      #endregion

      #region XML_ELEMENT_NAME_OVERFLOW

      nodeList = node.SelectNodes(XML_ELEMENT_NAME_OVERFLOW);
      if (nodeList.Count > 0)
      {
        bool value;
        if (StringParsing.TryParseBool(nodeList[0].InnerText.Trim(), out value))
        {
          this.OverflowInternal = value;
        }
        else
        {
          ImportMessages.ParsingElementValueFailed(result, XML_ELEMENT_NAME_OVERFLOW, nodeList[0].InnerText.Trim(), typeof(bool));
        }
      }
      CheckElementCount(result, node, XML_ELEMENT_NAME_OVERFLOW, nodeList, 0, 1);
      if (result.Failed)
      {
        return;
      }

      #endregion

      #region XML_ELEMENT_NAME_TIMEINTERVAL

      // TimeInterval is UInt16, so intervals above 65535 fail to parse.
      nodeList = node.SelectNodes(XML_ELEMENT_NAME_TIMEINTERVAL);
      if (nodeList.Count > 0)
      {
        try
        {
          UInt16 value = XmlConvert.ToUInt16(nodeList[0].InnerText.Trim());
          this.TimeIntervalInternal = value;
        }
        catch
        {
          ImportMessages.ParsingElementValueFailed(result, XML_ELEMENT_NAME_TIMEINTERVAL, nodeList[0].InnerText.Trim(), typeof(UInt16));
        }
      }
      CheckElementCount(result, node, XML_ELEMENT_NAME_TIMEINTERVAL, nodeList, 0, 1);
      if (result.Failed)
      {
        return;
      }

      #endregion

      #region XML_ELEMENT_NAME_OUTSIDE

      nodeList = node.SelectNodes(XML_ELEMENT_NAME_OUTSIDE);
      if (nodeList.Count > 0)
      {
        bool value;
        if (StringParsing.TryParseBool(nodeList[0].InnerText.Trim(), out value))
        {
          this.OutsideInternal = value;
        }
        else
        {
          ImportMessages.ParsingElementValueFailed(result, XML_ELEMENT_NAME_OUTSIDE, nodeList[0].InnerText.Trim(), typeof(bool));
        }
      }
      CheckElementCount(result, node, XML_ELEMENT_NAME_OUTSIDE, nodeList, 0, 1);
      if (result.Failed)
      {
        return;
      }

      #endregion


      #region LoadSensingTable

      // The table is parsed only when this instance is an FBLoadSensing. For any other kind a
      // present element is ignored, yet it is still counted below. The table is loaded into a
      // temporary object and assigned only when result has not failed.
      nodeList = node.SelectNodes("LoadSensingTable");
      if (nodeList.Count > 0 && this is FBLoadSensing)
      {
        FBLoadSensingTable fbLSTableTemp = new FBLoadSensingTable(this as FBLoadSensing);
        fbLSTableTemp.Load(result, nodeList[0]);

        // This early return skips every remaining element, the ports included, and leaves
        // LoadSensingTableInternal null.
        if (result.Failed)
          return;

        this.LoadSensingTableInternal = fbLSTableTemp;
      }
      CheckElementCount(result, node, "LoadSensingTable", nodeList, 0, 1);
      if (result.Failed)
      {
        return;
      }

      #endregion

      #region XML_ELEMENT_NAME_OSSDCHECKOPTIONAL

      // OSSDCheckOptional is read after the table, and Write emits it in the same position.
      nodeList = node.SelectNodes(XML_ELEMENT_NAME_OSSDCHECKOPTIONAL);
      if (nodeList.Count > 0)
      {
        bool value;
        if (StringParsing.TryParseBool(nodeList[0].InnerText.Trim(), out value))
        {
          this.OSSDCheckOptionalInternal = value;
        }
        else
        {
          ImportMessages.ParsingElementValueFailed(result, XML_ELEMENT_NAME_OSSDCHECKOPTIONAL, nodeList[0].InnerText.Trim(), typeof(bool));
        }
      }
      CheckElementCount(result, node, XML_ELEMENT_NAME_OSSDCHECKOPTIONAL, nodeList, 0, 1);
      if (result.Failed)
      {
        return;
      }

      #endregion

      #region XML_ELEMENT_NAME_WATCHDOG

      // Watchdog is parsed as UInt32, so values up to 4294967295 are stored.
      nodeList = node.SelectNodes(XML_ELEMENT_NAME_WATCHDOG);
      if (nodeList.Count > 0)
      {
        try
        {
          UInt32 value = XmlConvert.ToUInt32(nodeList[0].InnerText.Trim());
          this.WatchdogInternal = value;
        }
        catch
        {
          ImportMessages.ParsingElementValueFailed(result, XML_ELEMENT_NAME_WATCHDOG, nodeList[0].InnerText.Trim(), typeof(UInt16));
        }
      }
      CheckElementCount(result, node, XML_ELEMENT_NAME_WATCHDOG, nodeList, 0, 1);
      if (result.Failed)
      {
        return;
      }

      #endregion

      #region XML_ELEMENT_NAME_INCVALUE

      // IncValue and DecValue are UInt16 settings with the range 0 to 65535.
      nodeList = node.SelectNodes(XML_ELEMENT_NAME_INCVALUE);
      if (nodeList.Count > 0)
      {
        try
        {
          UInt16 value = XmlConvert.ToUInt16(nodeList[0].InnerText.Trim());
          this.IncValueInternal = value;
        }
        catch
        {
          ImportMessages.ParsingElementValueFailed(result, XML_ELEMENT_NAME_INCVALUE, nodeList[0].InnerText.Trim(), typeof(UInt16));
        }
      }
      CheckElementCount(result, node, XML_ELEMENT_NAME_INCVALUE, nodeList, 0, 1);
      if (result.Failed)
      {
        return;
      }

      #endregion

      #region XML_ELEMENT_NAME_DECVALUE

      nodeList = node.SelectNodes(XML_ELEMENT_NAME_DECVALUE);
      if (nodeList.Count > 0)
      {
        try
        {
          UInt16 value = XmlConvert.ToUInt16(nodeList[0].InnerText.Trim());
          this.DecValueInternal = value;
        }
        catch
        {
          ImportMessages.ParsingElementValueFailed(result, XML_ELEMENT_NAME_DECVALUE, nodeList[0].InnerText.Trim(), typeof(UInt16));
        }
      }
      CheckElementCount(result, node, XML_ELEMENT_NAME_DECVALUE, nodeList, 0, 1);
      if (result.Failed)
      {
        return;
      }

      #endregion

      #region XML_ELEMENT_NAME_LIMITPOS

      // LimitPos and LimitNeg are both unsigned, so a negative-side limit is stored as a
      // non-negative number and a leading minus sign fails to parse.
      nodeList = node.SelectNodes(XML_ELEMENT_NAME_LIMITPOS);
      if (nodeList.Count > 0)
      {
        try
        {
          UInt32 value = XmlConvert.ToUInt32(nodeList[0].InnerText.Trim());
          this.LimitPosInternal = value;
        }
        catch
        {
          ImportMessages.ParsingElementValueFailed(result, XML_ELEMENT_NAME_LIMITPOS, nodeList[0].InnerText.Trim(), typeof(UInt32));
        }
      }
      CheckElementCount(result, node, XML_ELEMENT_NAME_LIMITPOS, nodeList, 0, 1);
      if (result.Failed)
      {
        return;
      }

      #endregion

      #region XML_ELEMENT_NAME_LIMITNEG

      nodeList = node.SelectNodes(XML_ELEMENT_NAME_LIMITNEG);
      if (nodeList.Count > 0)
      {
        try
        {
          UInt32 value = XmlConvert.ToUInt32(nodeList[0].InnerText.Trim());
          this.LimitNegInternal = value;
        }
        catch
        {
          ImportMessages.ParsingElementValueFailed(result, XML_ELEMENT_NAME_LIMITNEG, nodeList[0].InnerText.Trim(), typeof(UInt32));
        }
      }
      CheckElementCount(result, node, XML_ELEMENT_NAME_LIMITNEG, nodeList, 0, 1);
      if (result.Failed)
      {
        return;
      }

      #endregion

      #region XML_ELEMENT_NAME_TARGETVALUE

      // TargetValue is UInt32; negative text throws and is reported.
      nodeList = node.SelectNodes(XML_ELEMENT_NAME_TARGETVALUE);
      if (nodeList.Count > 0)
      {
        try
        {
          UInt32 value = XmlConvert.ToUInt32(nodeList[0].InnerText.Trim());
          this.TargetValueInternal = value;
        }
        catch
        {
          ImportMessages.ParsingElementValueFailed(result, XML_ELEMENT_NAME_TARGETVALUE, nodeList[0].InnerText.Trim(), typeof(UInt32));
        }
      }
      CheckElementCount(result, node, XML_ELEMENT_NAME_TARGETVALUE, nodeList, 0, 1);
      if (result.Failed)
      {
        return;
      }

      #endregion

      #region XML_ELEMENT_NAME_TIMEAFTERINTARGET

      // TimeAfterInTarget, Offset and MaxTime are UInt16 settings with the same overflow behavior
      // as ScalingFactorMul.
      nodeList = node.SelectNodes(XML_ELEMENT_NAME_TIMEAFTERINTARGET);
      if (nodeList.Count > 0)
      {
        try
        {
          UInt16 value = XmlConvert.ToUInt16(nodeList[0].InnerText.Trim());
          this.TimeAfterInTargetInternal = value;
        }
        catch
        {
          ImportMessages.ParsingElementValueFailed(result, XML_ELEMENT_NAME_TIMEAFTERINTARGET, nodeList[0].InnerText.Trim(), typeof(UInt16));
        }
      }
      CheckElementCount(result, node, XML_ELEMENT_NAME_TIMEAFTERINTARGET, nodeList, 0, 1);
      if (result.Failed)
      {
        return;
      }

      #endregion

      #region XML_ELEMENT_NAME_OFFSET

      nodeList = node.SelectNodes(XML_ELEMENT_NAME_OFFSET);
      if (nodeList.Count > 0)
      {
        try
        {
          UInt16 value = XmlConvert.ToUInt16(nodeList[0].InnerText.Trim());
          this.OffsetInternal = value;
        }
        catch
        {
          ImportMessages.ParsingElementValueFailed(result, XML_ELEMENT_NAME_OFFSET, nodeList[0].InnerText.Trim(), typeof(UInt16));
        }
      }
      CheckElementCount(result, node, XML_ELEMENT_NAME_OFFSET, nodeList, 0, 1);
      if (result.Failed)
      {
        return;
      }

      #endregion

      #region XML_ELEMENT_NAME_MAXTIME

      nodeList = node.SelectNodes(XML_ELEMENT_NAME_MAXTIME);
      if (nodeList.Count > 0)
      {
        try
        {
          UInt16 value = XmlConvert.ToUInt16(nodeList[0].InnerText.Trim());
          this.MaxTimeInternal = value;
        }
        catch
        {
          ImportMessages.ParsingElementValueFailed(result, XML_ELEMENT_NAME_MAXTIME, nodeList[0].InnerText.Trim(), typeof(UInt16));
        }
      }
      CheckElementCount(result, node, XML_ELEMENT_NAME_MAXTIME, nodeList, 0, 1);
      if (result.Failed)
      {
        return;
      }

      #endregion

      #region XML_ELEMENT_NAME_STARTSWITHREMAININGTIME

      // StartsWithRemainingTime, OverflowAllowed, ExceededSupport and MultiturnMode are optional
      // flags that read false when absent.
      nodeList = node.SelectNodes(XML_ELEMENT_NAME_STARTSWITHREMAININGTIME);
      if (nodeList.Count > 0)
      {
        bool value;
        if (StringParsing.TryParseBool(nodeList[0].InnerText.Trim(), out value))
        {
          this.StartsWithRemainingTimeInternal = value;
        }
        else
        {
          ImportMessages.ParsingElementValueFailed(result, XML_ELEMENT_NAME_STARTSWITHREMAININGTIME, nodeList[0].InnerText.Trim(), typeof(bool));
        }
      }
      CheckElementCount(result, node, XML_ELEMENT_NAME_STARTSWITHREMAININGTIME, nodeList, 0, 1);
      if (result.Failed)
      {
        return;
      }

      #endregion

      #region XML_ELEMENT_NAME_OVERFLOWALLOWED

      nodeList = node.SelectNodes(XML_ELEMENT_NAME_OVERFLOWALLOWED);
      if (nodeList.Count > 0)
      {
        bool value;
        if (StringParsing.TryParseBool(nodeList[0].InnerText.Trim(), out value))
        {
          this.OverflowAllowedInternal = value;
        }
        else
        {
          ImportMessages.ParsingElementValueFailed(result, XML_ELEMENT_NAME_OVERFLOWALLOWED, nodeList[0].InnerText.Trim(), typeof(bool));
        }
      }
      CheckElementCount(result, node, XML_ELEMENT_NAME_OVERFLOWALLOWED, nodeList, 0, 1);
      if (result.Failed)
      {
        return;
      }

      #endregion

      #region XML_ELEMENT_NAME_EXCEEDEDSUPPORT

      nodeList = node.SelectNodes(XML_ELEMENT_NAME_EXCEEDEDSUPPORT);
      if (nodeList.Count > 0)
      {
        bool value;
        if (StringParsing.TryParseBool(nodeList[0].InnerText.Trim(), out value))
        {
          this.ExceededSupportInternal = value;
        }
        else
        {
          ImportMessages.ParsingElementValueFailed(result, XML_ELEMENT_NAME_EXCEEDEDSUPPORT, nodeList[0].InnerText.Trim(), typeof(bool));
        }
      }
      CheckElementCount(result, node, XML_ELEMENT_NAME_EXCEEDEDSUPPORT, nodeList, 0, 1);
      if (result.Failed)
      {
        return;
      }

      #endregion

      #region XML_ELEMENT_NAME_MULTITURNMODE

      nodeList = node.SelectNodes(XML_ELEMENT_NAME_MULTITURNMODE);
      if (nodeList.Count > 0)
      {
        bool value;
        if (StringParsing.TryParseBool(nodeList[0].InnerText.Trim(), out value))
        {
          this.MultiturnModeInternal = value;
        }
        else
        {
          ImportMessages.ParsingElementValueFailed(result, XML_ELEMENT_NAME_MULTITURNMODE, nodeList[0].InnerText.Trim(), typeof(bool));
        }
      }
      CheckElementCount(result, node, XML_ELEMENT_NAME_MULTITURNMODE, nodeList, 0, 1);
      if (result.Failed)
      {
        return;
      }

      #endregion

      #region XML_ELEMENT_NAME_SINGLETURNPOSLL

      // The two singleturn limits are UInt32, and nothing here checks that the lower limit stays
      // below the upper one.
      nodeList = node.SelectNodes(XML_ELEMENT_NAME_SINGLETURNPOSLL);
      if (nodeList.Count > 0)
      {
        try
        {
          UInt32 value = XmlConvert.ToUInt32(nodeList[0].InnerText.Trim());
          this.SingleturnPosLLInternal = value;
        }
        catch
        {
          ImportMessages.ParsingElementValueFailed(result, XML_ELEMENT_NAME_SINGLETURNPOSLL, nodeList[0].InnerText.Trim(), typeof(UInt32));
        }
      }
      CheckElementCount(result, node, XML_ELEMENT_NAME_SINGLETURNPOSLL, nodeList, 0, 1);
      if (result.Failed)
      {
        return;
      }

      #endregion

      #region XML_ELEMENT_NAME_SINGLETURNPOSUL

      nodeList = node.SelectNodes(XML_ELEMENT_NAME_SINGLETURNPOSUL);
      if (nodeList.Count > 0)
      {
        try
        {
          UInt32 value = XmlConvert.ToUInt32(nodeList[0].InnerText.Trim());
          this.SingleturnPosULInternal = value;
        }
        catch
        {
          ImportMessages.ParsingElementValueFailed(result, XML_ELEMENT_NAME_SINGLETURNPOSUL, nodeList[0].InnerText.Trim(), typeof(UInt32));
        }
      }
      CheckElementCount(result, node, XML_ELEMENT_NAME_SINGLETURNPOSUL, nodeList, 0, 1);
      if (result.Failed)
      {
        return;
      }

      #endregion

      #region XML_ELEMENT_NAME_MULTITURNPOSLL

      // The multiturn limits are parsed as signed int, so "-3" is accepted here while it would
      // fail for the singleturn limits.
      nodeList = node.SelectNodes(XML_ELEMENT_NAME_MULTITURNPOSLL);
      if (nodeList.Count > 0)
      {
        try
        {
          int value = XmlConvert.ToInt32(nodeList[0].InnerText.Trim());
          this.MultiturnPosLLInternal = value;
        }
        catch
        {
          ImportMessages.ParsingElementValueFailed(result, XML_ELEMENT_NAME_MULTITURNPOSLL, nodeList[0].InnerText.Trim(), typeof(int));
        }
      }
      CheckElementCount(result, node, XML_ELEMENT_NAME_MULTITURNPOSLL, nodeList, 0, 1);
      if (result.Failed)
      {
        return;
      }

      #endregion

      #region XML_ELEMENT_NAME_MULTITURNPOSUL

      nodeList = node.SelectNodes(XML_ELEMENT_NAME_MULTITURNPOSUL);
      if (nodeList.Count > 0)
      {
        try
        {
          int value = XmlConvert.ToInt32(nodeList[0].InnerText.Trim());
          this.MultiturnPosULInternal = value;
        }
        catch
        {
          ImportMessages.ParsingElementValueFailed(result, XML_ELEMENT_NAME_MULTITURNPOSUL, nodeList[0].InnerText.Trim(), typeof(int));
        }
      }
      CheckElementCount(result, node, XML_ELEMENT_NAME_MULTITURNPOSUL, nodeList, 0, 1);
      if (result.Failed)
      {
        return;
      }

      #endregion

      #region XML_ELEMENT_NAME_SCALINGFACTORNOMINATOR

      nodeList = node.SelectNodes(XML_ELEMENT_NAME_SCALINGFACTORNOMINATOR);
      if (nodeList.Count > 0)
      {
        try
        {
          double value = XmlConvert.ToDouble(nodeList[0].InnerText.Trim());
          this.ScalingFactorNominatorInternal = value;
        }
        catch
        {
          ImportMessages.ParsingElementValueFailed(result, XML_ELEMENT_NAME_SCALINGFACTORNOMINATOR, nodeList[0].InnerText.Trim(), typeof(double));
        }
      }
      CheckElementCount(result, node, XML_ELEMENT_NAME_SCALINGFACTORNOMINATOR, nodeList, 0, 1);
      if (result.Failed)
      {
        return;
      }

      #endregion

      #region XML_ELEMENT_NAME_SCALINGFACTORDENOMINATOR

      // An explicit 0 denominator is stored as read; only the unset default is 1.
      nodeList = node.SelectNodes(XML_ELEMENT_NAME_SCALINGFACTORDENOMINATOR);
      if (nodeList.Count > 0)
      {
        try
        {
          double value = XmlConvert.ToDouble(nodeList[0].InnerText.Trim());
          this.ScalingFactorDenominatorInternal = value;
        }
        catch
        {
          ImportMessages.ParsingElementValueFailed(result, XML_ELEMENT_NAME_SCALINGFACTORDENOMINATOR, nodeList[0].InnerText.Trim(), typeof(double));
        }
      }
      CheckElementCount(result, node, XML_ELEMENT_NAME_SCALINGFACTORDENOMINATOR, nodeList, 0, 1);
      if (result.Failed)
      {
        return;
      }

      #endregion

      #region XML_ELEMENT_NAME_SCALINGUNIT

      // ScalingUnit is raw text with no parsing, so this block cannot report a parse failure; only
      // the count check can fail.
      nodeList = node.SelectNodes(XML_ELEMENT_NAME_SCALINGUNIT);
      if (nodeList.Count > 0)
      {
        this.ScalingUnitInternal = nodeList[0].InnerText.Trim();
      }
      CheckElementCount(result, node, XML_ELEMENT_NAME_SCALINGUNIT, nodeList, 0, 1);
      if (result.Failed)
      {
        return;
      }

      #endregion

      #region XML_ELEMENT_NAME_ENCODERMASK

      // The largest accepted mask is 18446744073709551615; hex spellings throw and are reported.
      nodeList = node.SelectNodes(XML_ELEMENT_NAME_ENCODERMASK);
      if (nodeList.Count > 0)
      {
        try
        {
          UInt64 value = XmlConvert.ToUInt64(nodeList[0].InnerText.Trim());
          this.EncoderMaskInternal = value;
        }
        catch
        {
          ImportMessages.ParsingElementValueFailed(result, XML_ELEMENT_NAME_ENCODERMASK, nodeList[0].InnerText.Trim(), typeof(UInt64));
        }
      }
      CheckElementCount(result, node, XML_ELEMENT_NAME_ENCODERMASK, nodeList, 0, 1);
      if (result.Failed)
      {
        return;
      }

      #endregion

      #region XML_ELEMENT_NAME_ENCODERSUBMASK

      // EncoderSubMask has the same decimal-only UInt64 rule as EncoderMask.
      nodeList = node.SelectNodes(XML_ELEMENT_NAME_ENCODERSUBMASK);
      if (nodeList.Count > 0)
      {
        try
        {
          UInt64 value = XmlConvert.ToUInt64(nodeList[0].InnerText.Trim());
          this.EncoderSubMaskInternal = value;
        }
        catch
        {
          ImportMessages.ParsingElementValueFailed(result, XML_ELEMENT_NAME_ENCODERSUBMASK, nodeList[0].InnerText.Trim(), typeof(UInt64));
        }
      }
      CheckElementCount(result, node, XML_ELEMENT_NAME_ENCODERSUBMASK, nodeList, 0, 1);
      if (result.Failed)
      {
        return;
      }

      #endregion

      #region XML_ELEMENT_NAME_BRAKETESTINTERVAL

      // BrakeTestInterval is UInt32 with the range 0 to 4294967295.
      nodeList = node.SelectNodes(XML_ELEMENT_NAME_BRAKETESTINTERVAL);
      if (nodeList.Count > 0)
      {
        try
        {
          UInt32 value = XmlConvert.ToUInt32(nodeList[0].InnerText.Trim());
          this.BrakeTestIntervalInternal = value;
        }
        catch
        {
          ImportMessages.ParsingElementValueFailed(result, XML_ELEMENT_NAME_BRAKETESTINTERVAL, nodeList[0].InnerText.Trim(), typeof(UInt32));
        }
      }
      CheckElementCount(result, node, XML_ELEMENT_NAME_BRAKETESTINTERVAL, nodeList, 0, 1);
      if (result.Failed)
      {
        return;
      }

      #endregion

      #region XML_ELEMENT_NAME_MINCURRENTIQ

      // MinCurrentIq is a signed int read with XmlConvert.ToInt32.
      nodeList = node.SelectNodes(XML_ELEMENT_NAME_MINCURRENTIQ);
      if (nodeList.Count > 0)
      {
        try
        {
          int value = XmlConvert.ToInt32(nodeList[0].InnerText.Trim());
          this.MinCurrentIqInternal = value;
        }
        catch
        {
          ImportMessages.ParsingElementValueFailed(result, XML_ELEMENT_NAME_MINCURRENTIQ, nodeList[0].InnerText.Trim(), typeof(int));
        }
      }
      CheckElementCount(result, node, XML_ELEMENT_NAME_MINCURRENTIQ, nodeList, 0, 1);
      if (result.Failed)
      {
        return;
      }

      #endregion

      #region XML_ELEMENT_NAME_MAXPOSITIONDEVIATION

      // MaxPositionDeviation is UInt32; negative text fails to parse.
      nodeList = node.SelectNodes(XML_ELEMENT_NAME_MAXPOSITIONDEVIATION);
      if (nodeList.Count > 0)
      {
        try
        {
          UInt32 value = XmlConvert.ToUInt32(nodeList[0].InnerText.Trim());
          this.MaxPositionDeviationInternal = value;
        }
        catch
        {
          ImportMessages.ParsingElementValueFailed(result, XML_ELEMENT_NAME_MAXPOSITIONDEVIATION, nodeList[0].InnerText.Trim(), typeof(UInt32));
        }
      }
      CheckElementCount(result, node, XML_ELEMENT_NAME_MAXPOSITIONDEVIATION, nodeList, 0, 1);
      if (result.Failed)
      {
        return;
      }

      #endregion

      #region XML_ELEMENT_NAME_MINDURATION

      // MinDuration and MaxDuration are stored independently, without any ordering check between
      // them.
      nodeList = node.SelectNodes(XML_ELEMENT_NAME_MINDURATION);
      if (nodeList.Count > 0)
      {
        try
        {
          UInt16 value = XmlConvert.ToUInt16(nodeList[0].InnerText.Trim());
          this.MinDurationInternal = value;
        }
        catch
        {
          ImportMessages.ParsingElementValueFailed(result, XML_ELEMENT_NAME_MINDURATION, nodeList[0].InnerText.Trim(), typeof(UInt16));
        }
      }
      CheckElementCount(result, node, XML_ELEMENT_NAME_MINDURATION, nodeList, 0, 1);
      if (result.Failed)
      {
        return;
      }

      #endregion

      #region XML_ELEMENT_NAME_MAXDURATION

      nodeList = node.SelectNodes(XML_ELEMENT_NAME_MAXDURATION);
      if (nodeList.Count > 0)
      {
        try
        {
          UInt16 value = XmlConvert.ToUInt16(nodeList[0].InnerText.Trim());
          this.MaxDurationInternal = value;
        }
        catch
        {
          ImportMessages.ParsingElementValueFailed(result, XML_ELEMENT_NAME_MAXDURATION, nodeList[0].InnerText.Trim(), typeof(UInt16));
        }
      }
      CheckElementCount(result, node, XML_ELEMENT_NAME_MAXDURATION, nodeList, 0, 1);
      if (result.Failed)
      {
        return;
      }

      #endregion

      #region XML_ELEMENT_NAME_FEEDBACK

      // Feedback is the last scalar setting read before the ports.
      nodeList = node.SelectNodes(XML_ELEMENT_NAME_FEEDBACK);
      if (nodeList.Count > 0)
      {
        try
        {
          UInt16 value = XmlConvert.ToUInt16(nodeList[0].InnerText.Trim());
          this.FeedbackInternal = value;
        }
        catch
        {
          ImportMessages.ParsingElementValueFailed(result, XML_ELEMENT_NAME_FEEDBACK, nodeList[0].InnerText.Trim(), typeof(UInt16));
        }
      }
      CheckElementCount(result, node, XML_ELEMENT_NAME_FEEDBACK, nodeList, 0, 1);
      if (result.Failed)
      {
        return;
      }

      #endregion

      #region XML_ELEMENT_NAME_OUTPORTS

      // Outports is required exactly once. A new collection, parented to this block, replaces the
      // null left by Initialize and loads into the same result. When the element is absent,
      // Outports stays null, and Write later reports it missing.
      nodeList = node.SelectNodes("Outports");
      if (nodeList.Count > 0)
      {
        this.Outports = new Outports(this);
        this.Outports.Load(result, nodeList[0]);
      }
      CheckElementCount(result, node, "Outports", nodeList, 1, 1);
      if (result.Failed)
      {
        return;
      }

      #endregion

      #region Inports

      // Inports follows the same rule and is assigned through its protected setter.
      nodeList = node.SelectNodes("Inports");
      if (nodeList.Count > 0)
      {
        this.Inports = new Inports(this);
        this.Inports.Load(result, nodeList[0]);
      }
      CheckElementCount(result, node, "Inports", nodeList, 1, 1);
      if (result.Failed)
      {
        return;
      }

      #endregion

      #region Comment

      // The comment is optional, and its text is stored trimmed.
      nodeList = node.SelectNodes(XML_ELEMENT_NAME_COMMENT);
      if (nodeList.Count > 0)
      {
        this.Comment = nodeList[0].InnerText.Trim();
      }
      CheckElementCount(result, node, XML_ELEMENT_NAME_COMMENT, nodeList, 0, 1);
      if (result.Failed)
      {
        return;
      }

      #endregion
    }

    #endregion

    #endregion

    #endregion

    #endregion

    #region IXmlSerializable

    /// <summary>
    /// Checks every required setting first and reports all that are missing before returning, so
    /// one call lists every problem at once. If result has failed, nothing is written. Otherwise
    /// the order is the attributes, Type, Name, the specified settings, the load sensing table,
    /// more settings, Outports, Inports, and the optional Comment. The version is checked here and
    /// passed on to the children.
    /// </summary>
    public override void Write(ConversionMessages result, XmlTextWriter writer, Version version)
    {
      // Version compares component by component. Example: 0.18 is below 0.19 and gets reported,
      // while 0.19, 0.19.1 and 1.0 all pass.
      bool supportedVersionNumber = (version >= new Version("0.19"));
      if (!supportedVersionNumber)
      {
        ExportMessages.NotSupportedVersionNumber(result, this, version);
      }
      // None of these checks returns on its own; each one adds its message, and the single
      // result.Failed test below decides.
      if (!IdSpecified)
      {
        ExportMessages.MissingNonOptionalSetting(result, this, XML_ATTRIBUTE_NAME_ID);
      }
      if (!OrderIdSpecified)
      {
        ExportMessages.MissingNonOptionalSetting(result, this, XML_ATTRIBUTE_NAME_ORDERID);
      }
      if (!TypeSpecified)
      {
        ExportMessages.MissingNonOptionalSetting(result, this, XML_ELEMENT_NAME_TYPE);
      }
      if (!NameSpecified)
      {
        ExportMessages.MissingNonOptionalSetting(result, this, XML_ELEMENT_NAME_NAME);
      }
      if (!OutportsSpecified)
      {
        ExportMessages.MissingNonOptionalSetting(result, this, "Outports");
      }
      if (!InportsSpecified)
      {
        ExportMessages.MissingNonOptionalSetting(result, this, "Inports");
      }
      // This also returns when result had already failed before Write was called, since the same
      // object is shared.
      if (result.Failed)
      {
        return;
      }

      writer.WriteStartElement(XML_NAME);

      // Both attributes must follow WriteStartElement before any child element. An attribute
      // written after WriteElementString would throw InvalidOperationException from the writer.
      writer.WriteAttributeString(XML_ATTRIBUTE_NAME_ID, Id);
      // OrderId is written as decimal digits by XmlConvert.ToString(int).
      writer.WriteAttributeString(XML_ATTRIBUTE_NAME_ORDERID, XmlConvert.ToString(OrderId));

      // Type is always written as decimal digits, for example 16, however it was spelled in the
      // file it was loaded from.
      writer.WriteElementString(XML_ELEMENT_NAME_TYPE, XmlConvert.ToString(Type));
      writer.WriteElementString(XML_ELEMENT_NAME_NAME, Name);
      if (MapStateSpecified)
      {
        // XmlConvert.ToString(bool) yields "true" or "false", and every boolean setting below is
        // written the same way.
        writer.WriteElementString(XML_ELEMENT_NAME_MAPSTATE, XmlConvert.ToString(MapState));
      }
      if (MapDiagSpecified)
      {
        writer.WriteElementString(XML_ELEMENT_NAME_MAPDIAG, XmlConvert.ToString(MapDiag));
      }
      // From here on each setting appears only when its Specified flag is true, so an unset value
      // never turns into an explicit default in the output.
      if (this.SafeInputsAfterDiscrepancyTimeErrorSpecifiedInternal)
      {
        writer.WriteElementString(XML_ELEMENT_NAME_SAFEINPUTSAFTERDISCREPANCYTIMEERROR, XmlConvert.ToString(this.SafeInputsAfterDiscrepancyTimeErrorInternal));
      }
      if (this.DiscTimeSpecifiedInternal)
      {
        writer.WriteElementString(XML_ELEMENT_NAME_DISCTIME, XmlConvert.ToString(this.DiscTimeInternal));
      }
      if (this.OutputDelayTimeSpecifiedInternal)
      {
        writer.WriteElementString(XML_ELEMENT_NAME_OUTPUTDELAYTIME, XmlConvert.ToString(this.OutputDelayTimeInternal));
      }
      if (this.ManualRestartActiveSpecifiedInternal)
      {
        writer.WriteElementString(XML_ELEMENT_NAME_MANUALRESTARTACTIVE, XmlConvert.ToString(this.ManualRestartActiveInternal));
      }
      if (this.ManualFunctionTestActiveSpecifiedInternal)
      {
        writer.WriteElementString(XML_ELEMENT_NAME_MANUALFUNCTIONTESTACTIVE, XmlConvert.ToString(this.ManualFunctionTestActiveInternal));
      }
      if (this.SwitchOffTimeSpecifiedInternal)
      {
        writer.WriteElementString(XML_ELEMENT_NAME_SWITCHOFFTIME, XmlConvert.ToString(this.SwitchOffTimeInternal));
      }
      if (this.SwitchOnTimeSpecifiedInternal)
      {
        writer.WriteElementString(XML_ELEMENT_NAME_SWITCHONTIME, XmlConvert.ToString(this.SwitchOnTimeInternal));
      }
      if (this.SequentialInputsActiveSpecifiedInternal)
      {
        writer.WriteElementString(XML_ELEMENT_NAME_SEQUENTIALINPUTSACTIVE, XmlConvert.ToString(this.SequentialInputsActiveInternal));
      }
      if (this.FilterTimeSpecifiedInternal)
      {
        writer.WriteElementString(XML_ELEMENT_NAME_FILTERTIME, XmlConvert.ToString(this.FilterTimeInternal));
      }
      if (this.MaxMutingTimeSpecifiedInternal)
      {
        writer.WriteElementString(XML_ELEMENT_NAME_MAXMUTINGTIME, XmlConvert.ToString(this.MaxMutingTimeInternal));
      }
      if (this.BackwardsModeSpecifiedInternal)
      {
        writer.WriteElementString(XML_ELEMENT_NAME_BACKWARDSMODE, XmlConvert.ToString(this.BackwardsModeInternal));
      }
      if (this.TofTimeSpecifiedInternal)
      {
        // TofTime and TonTime go through XmlConvert.ToString(float), which writes values like 0.1
        // so that XmlConvert.ToSingle reads back the same float.
        writer.WriteElementString(XML_ELEMENT_NAME_TOFTIME, XmlConvert.ToString(this.TofTimeInternal));
      }
      if (this.TonTimeSpecifiedInternal)
      {
        writer.WriteElementString(XML_ELEMENT_NAME_TONTIME, XmlConvert.ToString(this.TonTimeInternal));
      }
      if (this.ConnIdSpecifiedInternal)
      {
        writer.WriteElementString(XML_ELEMENT_NAME_CONNID, XmlConvert.ToString(this.ConnIdInternal));
      }
      if (this.CompareModeSpecifiedInternal)
      {
        writer.WriteElementString(XML_ELEMENT_NAME_COMPAREMODE, XmlConvert.ToString(this.CompareModeInternal));
      }
      if (this.AllowedDeviationSpecifiedInternal)
      {
        writer.WriteElementString(XML_ELEMENT_NAME_ALLOWEDDEVIATION, XmlConvert.ToString(this.AllowedDeviationInternal));
      }
      if (this.ToleranceTimeSpecifiedInternal)
      {
        writer.WriteElementString(XML_ELEMENT_NAME_TOLERANCETIME, XmlConvert.ToString(this.ToleranceTimeInternal));
      }
      if (this.DivisionRoundingSpecifiedInternal)
      {
        writer.WriteElementString(XML_ELEMENT_NAME_DIVISIONROUNDING, XmlConvert.ToString(this.DivisionRoundingInternal));
      }
      if (this.PresetValueSpecifiedInternal)
      {
        writer.WriteElementString(XML_ELEMENT_NAME_PRESETVALUE, XmlConvert.ToString(this.PresetValueInternal));
      }
      if (this.CounterLimitSpecifiedInternal)
      {
        writer.WriteElementString(XML_ELEMENT_NAME_COUNTERLIMIT, XmlConvert.ToString(this.CounterLimitInternal));
      }
      if (this.MinimumValueSpecifiedInternal)
      {
        writer.WriteElementString(XML_ELEMENT_NAME_MINVALUE, XmlConvert.ToString(this.MinimumValueInternal));
      }
      if (this.MaximumValueSpecifiedInternal)
      {
        writer.WriteElementString(XML_ELEMENT_NAME_MAXVALUE, XmlConvert.ToString(this.MaximumValueInternal));
      }
      if (this.MultiplicationFirstSpecifiedInternal)
      {
        writer.WriteElementString(XML_ELEMENT_NAME_MULTIPLICATIONFIRST, XmlConvert.ToString(this.MultiplicationFirstInternal));
      }
      if (this.ScalingFactorMulSpecifiedInternal)
      {
        writer.WriteElementString(XML_ELEMENT_NAME_SCALINGFACTORMUL, XmlConvert.ToString(this.ScalingFactorMulInternal));
      }
      if (this.ScalingFactorDivSpecifiedInternal)
      {
        writer.WriteElementString(XML_ELEMENT_NAME_SCALINGFACTORDIV, XmlConvert.ToString(this.ScalingFactorDivInternal));
      }
      if (this.ScalingOffsetSpecifiedInternal)
      {
        writer.WriteElementString(XML_ELEMENT_NAME_SCALINGOFFSET, XmlConvert.ToString(this.ScalingOffsetInternal));
      }
      if (this.StopDetectionTimeSpecifiedInternal)
      {
        writer.WriteElementString(XML_ELEMENT_NAME_STOPDETECTIONTIME, XmlConvert.ToString(this.StopDetectionTimeInternal));
      }
      if (this.AllowedPositionJitterSpecifiedInternal)
      {
        writer.WriteElementString(XML_ELEMENT_NAME_ALLOWEDPOSITIONJITTER, XmlConvert.ToString(this.AllowedPositionJitterInternal));
      }
      if (this.MoveDetectionTimeSpecifiedInternal)
      {
        writer.WriteElementString(XML_ELEMENT_NAME_MOVEDETECTIONTIME, XmlConvert.ToString(this.MoveDetectionTimeInternal));
      }
      if (this.MinPositionChangeSpecifiedInternal)
      {
        writer.WriteElementString(XML_ELEMENT_NAME_MINPOSITIONCHANGE, XmlConvert.ToString(this.MinPositionChangeInternal));
      }
      if (this.PressStartDelayTimeSpecifiedInternal)
      {
        writer.WriteElementString(XML_ELEMENT_NAME_PRESSSTARTDELAYTIME, XmlConvert.ToString(this.PressStartDelayTimeInternal));
      }
      if (this.ExcentricModeSpecifiedInternal)
      {
        writer.WriteElementString(XML_ELEMENT_NAME_EXCENTRICMODE, XmlConvert.ToString(this.ExcentricModeInternal));
      }
      if (this.MaxPositionSpecifiedInternal)
      {
        writer.WriteElementString(XML_ELEMENT_NAME_MAXPOSITION, XmlConvert.ToString(this.MaxPositionInternal));
      }
      if (this.Tdc1LowerLimitSpecifiedInternal)
      {
        writer.WriteElementString(XML_ELEMENT_NAME_TDC1LOWERLIMIT, XmlConvert.ToString(this.Tdc1LowerLimitInternal));
      }
      if (this.Tdc1UpperLimitSpecifiedInternal)
      {
        writer.WriteElementString(XML_ELEMENT_NAME_TDC1UPPERLIMIT, XmlConvert.ToString(this.Tdc1UpperLimitInternal));
      }
      if (this.Tdc2LowerLimitSpecifiedInternal)
      {
        writer.WriteElementString(XML_ELEMENT_NAME_TDC2LOWERLIMIT, XmlConvert.ToString(this.Tdc2LowerLimitInternal));
      }
      if (this.Tdc2UpperLimitSpecifiedInternal)
      {
        writer.WriteElementString(XML_ELEMENT_NAME_TDC2UPPERLIMIT, XmlConvert.ToString(this.Tdc2UpperLimitInternal));
      }
      if (this.BdcLowerLimitSpecifiedInternal)
      {
        writer.WriteElementString(XML_ELEMENT_NAME_BDCLOWERLIMIT, XmlConvert.ToString(this.BdcLowerLimitInternal));
      }
      if (this.BdcUpperLimitSpecifiedInternal)
      {
        writer.WriteElementString(XML_ELEMENT_NAME_BDCUPPERLIMIT, XmlConvert.ToString(this.BdcUpperLimitInternal));
      }
      if (this.OverrunMaxSpecifiedInternal)
      {
        writer.WriteElementString(XML_ELEMENT_NAME_OVERRUNMAX, XmlConvert.ToString(this.OverrunMaxInternal));
      }
      if (this.OverflowSpecifiedInternal)
      {
        writer.WriteElementString(XML_ELEMENT_NAME_OVERFLOW, XmlConvert.ToString(this.OverflowInternal));
      }
      if (this.TimeIntervalSpecifiedInternal)
      {
        writer.WriteElementString(XML_ELEMENT_NAME_TIMEINTERVAL, XmlConvert.ToString(this.TimeIntervalInternal));
      }
      if (this.OutsideSpecifiedInternal)
      {
        writer.WriteElementString(XML_ELEMENT_NAME_OUTSIDE, XmlConvert.ToString(this.OutsideInternal));
      }

      // The table writes itself with the same writer and version. The Failed check follows it, so
      // a table error stops before the remaining settings and ports, with the FunctionBlock
      // element still open. Once result has failed, the caller must treat the writer output as
      // unusable.
      if (LoadSensingTableSpecifiedInternal)
      {
        LoadSensingTableInternal.Write(result, writer, version);
      }
      if (result.Failed)
      {
        return;
      }

      if (this.OSSDCheckOptionalSpecifiedInternal)
      {
        writer.WriteElementString(XML_ELEMENT_NAME_OSSDCHECKOPTIONAL, XmlConvert.ToString(this.OSSDCheckOptionalInternal));
      }
      if (this.WatchdogSpecifiedInternal)
      {
        writer.WriteElementString(XML_ELEMENT_NAME_WATCHDOG, XmlConvert.ToString(this.WatchdogInternal));
      }
      if (this.IncValueSpecifiedInternal)
      {
        writer.WriteElementString(XML_ELEMENT_NAME_INCVALUE, XmlConvert.ToString(this.IncValueInternal));
      }
      if (this.DecValueSpecifiedInternal)
      {
        writer.WriteElementString(XML_ELEMENT_NAME_DECVALUE, XmlConvert.ToString(this.DecValueInternal));
      }
      if (this.LimitPosSpecifiedInternal)
      {
        writer.WriteElementString(XML_ELEMENT_NAME_LIMITPOS, XmlConvert.ToString(this.LimitPosInternal));
      }
      if (this.LimitNegSpecifiedInternal)
      {
        writer.WriteElementString(XML_ELEMENT_NAME_LIMITNEG, XmlConvert.ToString(this.LimitNegInternal));
      }
      if (this.TargetValueSpecifiedInternal)
      {
        writer.WriteElementString(XML_ELEMENT_NAME_TARGETVALUE, XmlConvert.ToString(this.TargetValueInternal));
      }
      if (this.TimeAfterInTargetSpecifiedInternal)
      {
        writer.WriteElementString(XML_ELEMENT_NAME_TIMEAFTERINTARGET, XmlConvert.ToString(this.TimeAfterInTargetInternal));
      }
      if (this.OffsetSpecifiedInternal)
      {
        writer.WriteElementString(XML_ELEMENT_NAME_OFFSET, XmlConvert.ToString(this.OffsetInternal));
      }
      if (this.MaxTimeSpecifiedInternal)
      {
        writer.WriteElementString(XML_ELEMENT_NAME_MAXTIME, XmlConvert.ToString(this.MaxTimeInternal));
      }
      if (this.StartsWithRemainingTimeSpecifiedInternal)
      {
        writer.WriteElementString(XML_ELEMENT_NAME_STARTSWITHREMAININGTIME, XmlConvert.ToString(this.StartsWithRemainingTimeInternal));
      }
      if (this.OverflowAllowedSpecifiedInternal)
      {
        writer.WriteElementString(XML_ELEMENT_NAME_OVERFLOWALLOWED, XmlConvert.ToString(this.OverflowAllowedInternal));
      }
      if (this.ExceededSupportSpecifiedInternal)
      {
        writer.WriteElementString(XML_ELEMENT_NAME_EXCEEDEDSUPPORT, XmlConvert.ToString(this.ExceededSupportInternal));
      }
      if (this.MultiturnModeSpecifiedInternal)
      {
        writer.WriteElementString(XML_ELEMENT_NAME_MULTITURNMODE, XmlConvert.ToString(this.MultiturnModeInternal));
      }
      if (this.SingleturnPosLLSpecifiedInternal)
      {
        writer.WriteElementString(XML_ELEMENT_NAME_SINGLETURNPOSLL, XmlConvert.ToString(this.SingleturnPosLLInternal));
      }
      if (this.SingleturnPosULSpecifiedInternal)
      {
        writer.WriteElementString(XML_ELEMENT_NAME_SINGLETURNPOSUL, XmlConvert.ToString(this.SingleturnPosULInternal));
      }
      if (this.MultiturnPosLLSpecifiedInternal)
      {
        writer.WriteElementString(XML_ELEMENT_NAME_MULTITURNPOSLL, XmlConvert.ToString(this.MultiturnPosLLInternal));
      }
      if (this.MultiturnPosULSpecifiedInternal)
      {
        writer.WriteElementString(XML_ELEMENT_NAME_MULTITURNPOSUL, XmlConvert.ToString(this.MultiturnPosULInternal));
      }
      if (this.ScalingFactorNominatorSpecifiedInternal)
      {
        writer.WriteElementString(XML_ELEMENT_NAME_SCALINGFACTORNOMINATOR, XmlConvert.ToString(this.ScalingFactorNominatorInternal));
      }
      if (this.ScalingFactorDenominatorSpecifiedInternal)
      {
        writer.WriteElementString(XML_ELEMENT_NAME_SCALINGFACTORDENOMINATOR, XmlConvert.ToString(this.ScalingFactorDenominatorInternal));
      }
      if (this.ScalingUnitSpecifiedInternal)
      {
        // ScalingUnit is written as text, and the writer escapes characters such as < and &
        // itself. An empty string still produces an empty element, because the flag only tests for
        // null.
        writer.WriteElementString(XML_ELEMENT_NAME_SCALINGUNIT, this.ScalingUnitInternal);
      }
      if (this.EncoderMaskSpecifiedInternal)
      {
        // UInt64 masks are written in decimal, matching the decimal-only parse in Load.
        writer.WriteElementString(XML_ELEMENT_NAME_ENCODERMASK, XmlConvert.ToString(this.EncoderMaskInternal));
      }
      if (this.EncoderSubMaskSpecifiedInternal)
      {
        writer.WriteElementString(XML_ELEMENT_NAME_ENCODERSUBMASK, XmlConvert.ToString(this.EncoderSubMaskInternal));
      }
      if (this.BrakeTestIntervalSpecifiedInternal)
      {
        writer.WriteElementString(XML_ELEMENT_NAME_BRAKETESTINTERVAL, XmlConvert.ToString(this.BrakeTestIntervalInternal));
      }
      if (this.MinCurrentIqSpecifiedInternal)
      {
        writer.WriteElementString(XML_ELEMENT_NAME_MINCURRENTIQ, XmlConvert.ToString(this.MinCurrentIqInternal));
      }
      if (this.MaxPositionDeviationSpecifiedInternal)
      {
        writer.WriteElementString(XML_ELEMENT_NAME_MAXPOSITIONDEVIATION, XmlConvert.ToString(this.MaxPositionDeviationInternal));
      }
      if (this.MinDurationSpecifiedInternal)
      {
        writer.WriteElementString(XML_ELEMENT_NAME_MINDURATION, XmlConvert.ToString(this.MinDurationInternal));
      }
      if (this.MaxDurationSpecifiedInternal)
      {
        writer.WriteElementString(XML_ELEMENT_NAME_MAXDURATION, XmlConvert.ToString(this.MaxDurationInternal));
      }
      if (this.FeedbackSpecifiedInternal)
      {
        writer.WriteElementString(XML_ELEMENT_NAME_FEEDBACK, XmlConvert.ToString(this.FeedbackInternal));
      }

      // Both port collections are known to be non-null here, because the checks above would
      // otherwise have failed result. Outports goes first, matching Children.
      this.Outports.Write(result, writer, version);
      if (result.Failed)
      {
        return;
      }
      // Inports is written after Outports and before Comment, and a failure inside it skips the
      // closing element.
      this.Inports.Write(result, writer, version);
      if (result.Failed)
      {
        return;
      }

      // The Comment comes last inside the element, after both port collections.
      if (this.CommentSpecified)
      {
        writer.WriteElementString(XML_ELEMENT_NAME_COMMENT, this.Comment);
      }

      // This closes the element opened by WriteStartElement. It is reached only when no step above
      // returned early.
      writer.WriteEndElement();
    }

    #endregion

    #region FBPorts

    /// <summary>
    /// Finds the port with an exact PortId in this block. The low 16 bits of the id must equal
    /// DefaultType, and the bits 0x01000000 and 0x02000000 choose whether Inports or Outports is
    /// searched. It returns null on a type mismatch, when the chosen collection is unset, or when
    /// no port matches.
    /// </summary>
    protected FBPort FBPort(uint portId)
    {
      // Example: with a DefaultType of 7, the id 0x01000007 passes because its low 16 bits are 7,
      // while 0x01000008 returns null at once.
      if ((portId & 0x0000FFFF) != this.DefaultType)
      {
        return null;
      }
      // The input bit is tested first. An id with both bits set searches only Inports and returns
      // that result, even when it is null, without looking at Outports.
      if ((portId & 0x01000000) != 0 && this.InportsSpecified)
      {
        // FirstOrDefault returns the first port whose PortId matches all 32 bits, so among
        // duplicate ids only the earliest one is found.
        return this.Inports.FirstOrDefault(p => p.PortId == portId);
      }
      // Reached only when the input bit is clear or Inports is unset.
      if ((portId & 0x02000000) != 0 && this.OutportsSpecified)
      {
        return this.Outports.FirstOrDefault(p => p.PortId == portId);
      }
      // Neither bit applies, or the selected collection was never created.
      return null;
    }

    #endregion 

    #endregion
  }
}
