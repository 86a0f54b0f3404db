using System;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Diagrams;
using System.Collections.ObjectModel;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
  /// <summary>
  /// Custom diagram fixup rule
  /// </summary>
  [RuleOn(typeof(FBCounter), FireTime = TimeToFire.TopLevelCommit, Priority = 300020, InitiallyDisabled = true)]
  [RuleOn(typeof(FBViolationCNT), FireTime = TimeToFire.TopLevelCommit, Priority = 300020, InitiallyDisabled = true)]
  [RuleOn(typeof(FBCamMonitor), FireTime = TimeToFire.TopLevelCommit, Priority = 300020, InitiallyDisabled = true)]
  [RuleOn(typeof(FBLoadSensing), FireTime = TimeToFire.TopLevelCommit, Priority = 300020, InitiallyDisabled = true)]
  [RuleOn(typeof(FBSpeed), FireTime = TimeToFire.TopLevelCommit, Priority = 300020, InitiallyDisabled = true)]
  [RuleOn(typeof(FBSub), FireTime = TimeToFire.TopLevelCommit, Priority = 300020, InitiallyDisabled = true)]
  [RuleOn(typeof(FBScaling), FireTime = TimeToFire.TopLevelCommit, Priority = 300020, InitiallyDisabled = true)]
  [RuleOn(typeof(FBMul), FireTime = TimeToFire.TopLevelCommit, Priority = 300020, InitiallyDisabled = true)]
  [RuleOn(typeof(FBLimit), FireTime = TimeToFire.TopLevelCommit, Priority = 300020, InitiallyDisabled = true)]
  [RuleOn(typeof(FBDiv), FireTime = TimeToFire.TopLevelCommit, Priority = 300020, InitiallyDisabled = true)]
  [RuleOn(typeof(FBCompare), FireTime = TimeToFire.TopLevelCommit, Priority = 300020, InitiallyDisabled = true)]
  [RuleOn(typeof(FBAdd), FireTime = TimeToFire.TopLevelCommit, Priority = 300020, InitiallyDisabled = true)]
  [RuleOn(typeof(FBSLI), FireTime = TimeToFire.TopLevelCommit, Priority = 300020, InitiallyDisabled = true)]
  [RuleOn(typeof(FBEnvelope), FireTime = TimeToFire.TopLevelCommit, Priority = 300020, InitiallyDisabled = true)]
  [RuleOn(typeof(FBSLP), FireTime = TimeToFire.TopLevelCommit, Priority = 300020, InitiallyDisabled = true)]
  [RuleOn(typeof(FBSBT), FireTime = TimeToFire.TopLevelCommit, Priority = 300020, InitiallyDisabled = true)]
  [RuleOn(typeof(FBSLI2), FireTime = TimeToFire.TopLevelCommit, Priority = 300020, InitiallyDisabled = true)]
  [RuleOn(typeof(FBRs), FireTime = TimeToFire.TopLevelCommit, Priority = 300020, InitiallyDisabled = true)]
  [RuleOn(typeof(FBAdvPosMon), FireTime = TimeToFire.TopLevelCommit, Priority = 300020, InitiallyDisabled = true)]
  [RuleOn(typeof(AnalogFunctionBlock), FireTime = TimeToFire.TopLevelCommit, Priority = 300020, InitiallyDisabled = true)]
  [RuleOn(typeof(FBXor), FireTime = TimeToFire.TopLevelCommit, Priority = 300020, InitiallyDisabled = true)]
  [RuleOn(typeof(FBAnd), FireTime = TimeToFire.TopLevelCommit, Priority = 300020, InitiallyDisabled = true)]
  [RuleOn(typeof(FBEstop), FireTime = TimeToFire.TopLevelCommit, Priority = 300020, InitiallyDisabled = true)]
  [RuleOn(typeof(FBMuting), FireTime = TimeToFire.TopLevelCommit, Priority = 300020, InitiallyDisabled = true)]
  [RuleOn(typeof(FBMon), FireTime = TimeToFire.TopLevelCommit, Priority = 300020, InitiallyDisabled = true)]
  [RuleOn(typeof(FBDecouple), FireTime = TimeToFire.TopLevelCommit, Priority = 300020, InitiallyDisabled = true)]
  [RuleOn(typeof(FBTon2), FireTime = TimeToFire.TopLevelCommit, Priority = 300020, InitiallyDisabled = true)]
  [RuleOn(typeof(FBOpmode), FireTime = TimeToFire.TopLevelCommit, Priority = 300020, InitiallyDisabled = true)]
  [RuleOn(typeof(FBOr), FireTime = TimeToFire.TopLevelCommit, Priority = 300020, InitiallyDisabled = true)]
  [RuleOn(typeof(FBTwohand), FireTime = TimeToFire.TopLevelCommit, Priority = 300020, InitiallyDisabled = true)]
  [RuleOn(typeof(FBEdm), FireTime = TimeToFire.TopLevelCommit, Priority = 300020, InitiallyDisabled = true)]
  [RuleOn(typeof(FBTof), FireTime = TimeToFire.TopLevelCommit, Priority = 300020, InitiallyDisabled = true)]
  [RuleOn(typeof(FBSr), FireTime = TimeToFire.TopLevelCommit, Priority = 300020, InitiallyDisabled = true)]
  [RuleOn(typeof(FBConnShutdown), FireTime = TimeToFire.TopLevelCommit, Priority = 300020, InitiallyDisabled = true)]
  [RuleOn(typeof(FBTon), FireTime = TimeToFire.TopLevelCommit, Priority = 300020, InitiallyDisabled = true)]
  [RuleOn(typeof(InPort), FireTime = TimeToFire.TopLevelCommit, Priority = 300021, InitiallyDisabled = true)]
  [RuleOn(typeof(ParameterPort), FireTime = TimeToFire.TopLevelCommit, Priority = 300021, InitiallyDisabled = true)]
  [RuleOn(typeof(OutPort), FireTime = TimeToFire.TopLevelCommit, Priority = 300021, InitiallyDisabled = true)]
  [RuleOn(typeof(UserFunctionBlock), FireTime = TimeToFire.TopLevelCommit, Priority = 300020, InitiallyDisabled = true)]
  [RuleOn(typeof(Network), FireTime = TimeToFire.TopLevelCommit, Priority = 300010, InitiallyDisabled = true)]
  [RuleOn(typeof(WiredLink), FireTime = TimeToFire.TopLevelCommit, Priority = 300100, InitiallyDisabled = true)]
  [RuleOn(typeof(Comment), FireTime = TimeToFire.TopLevelCommit, Priority = 300020, InitiallyDisabled = true)]
  [RuleOn(typeof(CommentReferencesFunctionBlockBases), FireTime = TimeToFire.TopLevelCommit, Priority = 300100, InitiallyDisabled = true)]
  internal sealed class FixUpDiagram : FixUpDiagramBase
  {
    /// <summary>
    /// Called when a new element is added.
    /// </summary>
    /// <param name="e">Event args</param>
    public override void ElementAdded(ElementAddedEventArgs e)
    {
      if (e == null)
      {
        throw new ArgumentNullException("e");
      }

      ModelElement element = e.ModelElement;
      // Elements that the base class says need no fixup leave here before any parent is looked up
      // or any shape is created.
      if (this.SkipFixup(element))
      {
        return;
      }

      ModelElement parent;
      // Links go first and are placed under the shape that holds both of their ends, not under a
      // model parent. In this chain the first matching type test wins, so a subclass must be
      // tested before any class it derives from, or it will take the base class's branch.
      if (element is ElementLink)
      {
        parent = FixUpDiagram.GetParentForRelationship((ElementLink)element);
      }
      else if (element is FBCounter)
      {
        parent = FixUpDiagram.GetParentForFBCounter((FBCounter)element);
      }
      else if (element is FBViolationCNT)
      {
        parent = FixUpDiagram.GetParentForFBViolationCNT((FBViolationCNT)element);
      }
      else if (element is FBCamMonitor)
      {
        parent = FixUpDiagram.GetParentForFBCamMonitor((FBCamMonitor)element);
      }
      else if (element is FBLoadSensing)
      {
        parent = FixUpDiagram.GetParentForFBLoadSensing((FBLoadSensing)element);
      }
      else if (element is FBSpeed)
      {
        parent = FixUpDiagram.GetParentForFBSpeed((FBSpeed)element);
      }
      else if (element is FBSub)
      {
        parent = FixUpDiagram.GetParentForFBSub((FBSub)element);
      }
      else if (element is FBScaling)
      {
        parent = FixUpDiagram.GetParentForFBScaling((FBScaling)element);
      }
      else if (element is FBMul)
      {
        parent = FixUpDiagram.GetParentForFBMul((FBMul)element);
      }
      else if (element is FBLimit)
      {
        parent = FixUpDiagram.GetParentForFBLimit((FBLimit)element);
      }
      else if (element is FBDiv)
      {
        parent = FixUpDiagram.GetParentForFBDiv((FBDiv)element);
      }
      else if (element is FBCompare)
      {
        parent = FixUpDiagram.GetParentForFBCompare((FBCompare)element);
      }
      else if (element is FBAdd)
      {
        parent = FixUpDiagram.GetParentForFBAdd((FBAdd)element);
      }
      else if (element is FBSLI)
      {
        parent = FixUpDiagram.GetParentForFBSLI((FBSLI)element);
      }
      else if (element is FBEnvelope)
      {
        parent = FixUpDiagram.GetParentForFBEnvelope((FBEnvelope)element);
      }
      else if (element is FBSLP)
      {
        parent = FixUpDiagram.GetParentForFBSLP((FBSLP)element);
      }
      else if (element is FBSBT)
      {
        parent = FixUpDiagram.GetParentForFBSBT((FBSBT)element);
      }
      else if (element is FBSLI2)
      {
        parent = FixUpDiagram.GetParentForFBSLI2((FBSLI2)element);
      }
      else if (element is FBRs)
      {
        parent = FixUpDiagram.GetParentForFBRs((FBRs)element);
      }
      else if (element is FBAdvPosMon)
      {
        parent = FixUpDiagram.GetParentForFBAdvPosMon((FBAdvPosMon)element);
      }
      else if (element is AnalogFunctionBlock)
      {
        parent = FixUpDiagram.GetParentForAnalogFunctionBlock((AnalogFunctionBlock)element);
      }
      else if (element is FBXor)
      {
        parent = FixUpDiagram.GetParentForFBXor((FBXor)element);
      }
      else if (element is FBAnd)
      {
        parent = FixUpDiagram.GetParentForFBAnd((FBAnd)element);
      }
      else if (element is FBEstop)
      {
        parent = FixUpDiagram.GetParentForFBEstop((FBEstop)element);
      }
      else if (element is FBMuting)
      {
        parent = FixUpDiagram.GetParentForFBMuting((FBMuting)element);
      }
      else if (element is FBMon)
      {
        parent = FixUpDiagram.GetParentForFBMon((FBMon)element);
      }
      else if (element is FBDecouple)
      {
        parent = FixUpDiagram.GetParentForFBDecouple((FBDecouple)element);
      }
      else if (element is FBTon2)
      {
        parent = FixUpDiagram.GetParentForFBTon2((FBTon2)element);
      }
      else if (element is FBOpmode)
      {
        parent = FixUpDiagram.GetParentForFBOpmode((FBOpmode)element);
      }
      else if (element is FBOr)
      {
        parent = FixUpDiagram.GetParentForFBOr((FBOr)element);
      }
      else if (element is FBTwohand)
      {
        parent = FixUpDiagram.GetParentForFBTwohand((FBTwohand)element);
      }
      else if (element is FBEdm)
      {
        parent = FixUpDiagram.GetParentForFBEdm((FBEdm)element);
      }
      else if (element is FBTof)
      {
        parent = FixUpDiagram.GetParentForFBTof((FBTof)element);
      }
      else if (element is FBSr)
      {
        parent = FixUpDiagram.GetParentForFBSr((FBSr)element);
      }
      else if (element is FBConnShutdown)
      {
        parent = FixUpDiagram.GetParentForFBConnShutdown((FBConnShutdown)element);
      }
      else if (element is FBTon)
      {
        parent = FixUpDiagram.GetParentForFBTon((FBTon)element);
      }
      else if (element is InPort)
      {
        parent = FixUpDiagram.GetParentForInPort((InPort)element);
      }
      else if (element is ParameterPort)
      {
        parent = FixUpDiagram.GetParentForParameterPort((ParameterPort)element);
      }
      else if (element is OutPort)
      {
        parent = FixUpDiagram.GetParentForOutPort((OutPort)element);
      }
      else if (element is UserFunctionBlock)
      {
        parent = FixUpDiagram.GetParentForUserFunctionBlock((UserFunctionBlock)element);
      }
      else if (element is Network)
      {
        parent = FixUpDiagram.GetParentForNetwork((Network)element);
      }
      else if (element is Comment)
      {
        parent = FixUpDiagram.GetParentForComment((Comment)element);
      }
      else
      {
        // Element types with no branch here get no parent, so no shape is placed for them.
        parent = null;
      }

      // A null parent means the element is not yet attached to its container, or it is a link
      // whose ends have no common shape. In that case no shape is made now.
      if (parent != null)
      {
        // This places the element's shape under the parent's shape on the diagram.
        Diagram.FixUpDiagram(parent, element);
      }
    }

    /// <summary>
    /// Parent for domain class "In Port"
    /// </summary>
    /// <param name="root">InPort instance</param>
    /// <returns>FunctionBlockBase instance</returns>
    public static FunctionBlockBase GetParentForInPort(InPort root)
    {
      // A port sits inside its function block's shape. The port has no parent until it is linked
      // to a block, and then this returns null.
      FunctionBlockBase tmpFunctionBlock;
      if ((tmpFunctionBlock = root.FunctionBlockBase) != null)
      {
        return tmpFunctionBlock;
      }
      else
      {
        return null;
      }
    }

    /// <summary>
    /// Parent for domain class "Out Port"
    /// </summary>
    /// <param name="root">OutPort instance</param>
    /// <returns>FunctionBlockBase instance</returns>
    public static FunctionBlockBase GetParentForOutPort(OutPort root)
    {
      // Out ports are parented exactly like in ports: under the owning block, or null while
      // unattached.
      FunctionBlockBase tmpFunctionBlock;
      if ((tmpFunctionBlock = root.FunctionBlockBase) != null)
      {
        return tmpFunctionBlock;
      }
      else
      {
        return null;
      }
    }
    /// <summary>
    /// Parent for domain class "Comment"
    /// </summary>
    /// <param name="root">Comment instance</param>
    /// <returns>SafetyApplication instance</returns>
    public static SafetyApplication GetParentForComment(Comment root)
    {
      // Comments sit directly under the safety application's shape, not inside a network.
      SafetyApplication tmpDataType;
      if ((tmpDataType = root.SafetyApplication) != null)
      {
        return tmpDataType;
      }
      else
      {
        return null;
      }
    }

    /// <summary>
    /// Parent for domain class "Parameter Port"
    /// </summary>
    /// <param name="root">ParameterPort instance</param>
    /// <returns>FunctionBlockBase instance</returns>
    public static FunctionBlockBase GetParentForParameterPort(ParameterPort root)
    {
      // Parameter ports follow the same rule as in and out ports and hang off the owning block.
      FunctionBlockBase tmpFunctionBlock;
      if ((tmpFunctionBlock = root.FunctionBlockBase) != null)
      {
        return tmpFunctionBlock;
      }
      else
      {
        return null;
      }
    }

    /// <summary>
    /// Parent for domain class "Network"
    /// </summary>
    /// <param name="root">Network instance</param>
    /// <returns>SafetyApplication instance</returns>
    public static SafetyApplication GetParentForNetwork(Network root)
    {
      // Networks are the top-level containers under the safety application. Blocks placed later
      // need the network's shape to exist, or they get no parent.
      SafetyApplication tmpDataType;
      if ((tmpDataType = root.SafetyApplication) != null)
      {
        return tmpDataType;
      }
      else
      {
        return null;
      }
    }

    /// <summary>
    /// Parent for domain class "FBAnd"
    /// </summary>
    /// <param name="root">Function block instance</param>
    /// <returns>Network instance</returns>
    public static Network GetParentForFBAnd(FunctionBlockBase root)
    {
      // Every function block type below uses the same rule: its parent is the owning network, or
      // null if it has none yet. The parameter is the base type, so any block can be passed, but
      // the dispatch in ElementAdded sends each type to its own method.
      Network tmpNetwork;
      if ((tmpNetwork = root.Network) != null)
      {
        return tmpNetwork;
      }
      else
      {
        return null;
      }
    }

    /// <summary>
    /// Parent for domain class "FBEstop"
    /// </summary>
    /// <param name="root">Function block instance</param>
    /// <returns>Network instance</returns>
    public static Network GetParentForFBEstop(FunctionBlockBase root)
    {
      Network tmpNetwork;
      if ((tmpNetwork = root.Network) != null)
      {
        return tmpNetwork;
      }
      else
      {
        return null;
      }
    }

    /// <summary>
    /// Parent for domain class "FBMon"
    /// </summary>
    /// <param name="root">Function block instance</param>
    /// <returns>Network instance</returns>
    public static Network GetParentForFBMon(FunctionBlockBase root)
    {
      Network tmpNetwork;
      if ((tmpNetwork = root.Network) != null)
      {
        return tmpNetwork;
      }
      else
      {
        return null;
      }
    }

    /// <summary>
    /// Parent for domain class "FBConnShutdown"
    /// </summary>
    /// <param name="root">Function block instance</param>
    /// <returns>Network instance</returns>
    public static Network GetParentForFBConnShutdown(FunctionBlockBase root)
    {
      Network tmpNetwork;
      if ((tmpNetwork = root.Network) != null)
      {
        return tmpNetwork;
      }
      else
      {
        return null;
      }
    }

    /// <summary>
    /// Parent for domain class "FBDecouple"
    /// </summary>
    /// <param name="root">Function block instance</param>
    /// <returns>Network instance</returns>
    public static Network GetParentForFBDecouple(FunctionBlockBase root)
    {
      Network tmpNetwork;
      if ((tmpNetwork = root.Network) != null)
      {
        return tmpNetwork;
      }
      else
      {
        return null;
      }
    }

    /// <summary>
    /// Parent for domain class "FBOpmode"
    /// </summary>
    /// <param name="root">Function block instance</param>
    /// <returns>Network instance</returns>
    public static Network GetParentForFBOpmode(FunctionBlockBase root)
    {
      Network tmpNetwork;
      if ((tmpNetwork = root.Network) != null)
      {
        return tmpNetwork;
      }
      else
      {
        return null;
      }
    }

    /// <summary>
    /// Parent for domain class "FBOr"
    /// </summary>
    /// <param name="root">Function block instance</param>
    /// <returns>Network instance</returns>
    public static Network GetParentForFBOr(FunctionBlockBase root)
    {
      Network tmpNetwork;
      if ((tmpNetwork = root.Network) != null)
      {
        return tmpNetwork;
      }
      else
      {
        return null;
      }
    }

    /// <summary>
    /// Parent for domain class "FBEdm"
    /// </summary>
    /// <param name="root">Function block instance</param>
    /// <returns>Network instance</returns>
    public static Network GetParentForFBEdm(FunctionBlockBase root)
    {
      Network tmpNetwork;
      if ((tmpNetwork = root.Network) != null)
      {
        return tmpNetwork;
      }
      else
      {
        return null;
      }
    }

    /// <summary>
    /// Parent for domain class "FBMuting"
    /// </summary>
    /// <param name="root">Function block instance</param>
    /// <returns>Network instance</returns>
    public static Network GetParentForFBMuting(FunctionBlockBase root)
    {
      Network tmpNetwork;
      if ((tmpNetwork = root.Network) != null)
      {
        return tmpNetwork;
      }
      else
      {
        return null;
      }
    }

    /// <summary>
    /// Parent for domain class "FBRs"
    /// </summary>
    /// <param name="root">Function block instance</param>
    /// <returns>Network instance</returns>
    public static Network GetParentForFBRs(FunctionBlockBase root)
    {
      Network tmpNetwork;
      if ((tmpNetwork = root.Network) != null)
      {
        return tmpNetwork;
      }
      else
      {
        return null;
      }
    }

    /// <summary>
    /// Parent for domain class "FBSr"
    /// </summary>
    /// <param name="root">Function block instance</param>
    /// <returns>Network instance</returns>
    public static Network GetParentForFBSr(FunctionBlockBase root)
    {
      Network tmpNetwork;
      if ((tmpNetwork = root.Network) != null)
      {
        return tmpNetwork;
      }
      else
      {
        return null;
      }
    }

    /// <summary>
    /// Parent for domain class "FBTof"
    /// </summary>
    /// <param name="root">Function block instance</param>
    /// <returns>Network instance</returns>
    public static Network GetParentForFBTof(FunctionBlockBase root)
    {
      Network tmpNetwork;
      if ((tmpNetwork = root.Network) != null)
      {
        return tmpNetwork;
      }
      else
      {
        return null;
      }
    }

    /// <summary>
    /// Parent for domain class "FBTon"
    /// </summary>
    /// <param name="root">Function block instance</param>
    /// <returns>Network instance</returns>
    public static Network GetParentForFBTon(FunctionBlockBase root)
    {
      Network tmpNetwork;
      if ((tmpNetwork = root.Network) != null)
      {
        return tmpNetwork;
      }
      else
      {
        return null;
      }
    }

    /// <summary>
    /// Parent for domain class "FBTwohand"
    /// </summary>
    /// <param name="root">Function block instance</param>
    /// <returns>Network instance</returns>
    public static Network GetParentForFBTwohand(FunctionBlockBase root)
    {
      Network tmpNetwork;
      if ((tmpNetwork = root.Network) != null)
      {
        return tmpNetwork;
      }
      else
      {
        return null;
      }
    }

    /// <summary>
    /// Parent for domain class "FBAdd"
    /// </summary>
    /// <param name="root">Function block instance</param>
    /// <returns>Network instance</returns>
    public static Network GetParentForFBAdd(FunctionBlockBase root)
    {
      Network tmpNetwork;
      if ((tmpNetwork = root.Network) != null)
      {
        return tmpNetwork;
      }
      else
      {
        return null;
      }
    }

    /// <summary>
    /// Parent for domain class "FBCompare"
    /// </summary>
    /// <param name="root">Function block instance</param>
    /// <returns>Network instance</returns>
    public static Network GetParentForFBCompare(FunctionBlockBase root)
    {
      Network tmpNetwork;
      if ((tmpNetwork = root.Network) != null)
      {
        return tmpNetwork;
      }
      else
      {
        return null;
      }
    }

    /// <summary>
    /// Parent for domain class "FBCounter"
    /// </summary>
    /// <param name="root">Function block instance</param>
    /// <returns>Network instance</returns>
    public static Network GetParentForFBCounter(FunctionBlockBase root)
    {
      Network tmpNetwork;
      if ((tmpNetwork = root.Network) != null)
      {
        return tmpNetwork;
      }
      else
      {
        return null;
      }
    }

    /// <summary>
    /// Parent for domain class "FBDiv"
    /// </summary>
    /// <param name="root">Function block instance</param>
    /// <returns>Network instance</returns>
    public static Network GetParentForFBDiv(FunctionBlockBase root)
    {
      Network tmpNetwork;
      if ((tmpNetwork = root.Network) != null)
      {
        return tmpNetwork;
      }
      else
      {
        return null;
      }
    }

    /// <summary>
    /// Parent for domain class "FBLimit"
    /// </summary>
    /// <param name="root">Function block instance</param>
    /// <returns>Network instance</returns>
    public static Network GetParentForFBLimit(FunctionBlockBase root)
    {
      Network tmpNetwork;
      if ((tmpNetwork = root.Network) != null)
      {
        return tmpNetwork;
      }
      else
      {
        return null;
      }
    }

    /// <summary>
    /// Parent for domain class "FBMul"
    /// </summary>
    /// <param name="root">Function block instance</param>
    /// <returns>Network instance</returns>
    public static Network GetParentForFBMul(FunctionBlockBase root)
    {
      Network tmpNetwork;
      if ((tmpNetwork = root.Network) != null)
      {
        return tmpNetwork;
      }
      else
      {
        return null;
      }
    }

    /// <summary>
    /// Parent for domain class "FBScaling"
    /// </summary>
    /// <param name="root">Function block instance</param>
    /// <returns>Network instance</returns>
    public static Network GetParentForFBScaling(FunctionBlockBase root)
    {
      Network tmpNetwork;
      if ((tmpNetwork = root.Network) != null)
      {
        return tmpNetwork;
      }
      else
      {
        return null;
      }
    }

    /// <summary>
    /// Parent for domain class "FBSub"
    /// </summary>
    /// <param name="root">Function block instance</param>
    /// <returns>Network instance</returns>
    public static Network GetParentForFBSub(FunctionBlockBase root)
    {
      Network tmpNetwork;
      if ((tmpNetwork = root.Network) != null)
      {
        return tmpNetwork;
      }
      else
      {
        return null;
      }
    }

    /// <summary>
    /// Parent for domain class "FBSpeed"
    /// </summary>
    /// <param name="root">Function block instance</param>
    /// <returns>Network instance</returns>
    public static Network GetParentForFBSpeed(FunctionBlockBase root)
    {
      Network tmpNetwork;
      if ((tmpNetwork = root.Network) != null)
      {
        return tmpNetwork;
      }
      else
      {
        return null;
      }
    }

    /// <summary>
    /// Parent for domain class "FBLoadSensing"
    /// </summary>
    /// <param name="root">Function block instance</param>
    /// <returns>Network instance</returns>
    public static Network GetParentForFBLoadSensing(FunctionBlockBase root)
    {
      Network tmpNetwork;
      if ((tmpNetwork = root.Network) != null)
      {
        return tmpNetwork;
      }
      else
      {
        return null;
      }
    }

    /// <summary>
    /// Parent for domain class "FBCamMonitor"
    /// </summary>
    /// <param name="root">Function block instance</param>
    /// <returns>Network instance</returns>
    public static Network GetParentForFBCamMonitor(FunctionBlockBase root)
    {
      Network tmpNetwork;
      if ((tmpNetwork = root.Network) != null)
      {
        return tmpNetwork;
      }
      else
      {
        return null;
      }
    }

    /// <summary>
    /// Parent for domain class "UserFunctionBlock"
    /// </summary>
    /// <param name="root">Function block instance</param>
    /// <returns>Network instance</returns>
    public static Network GetParentForUserFunctionBlock(FunctionBlockBase root)
    {
      // User function blocks are placed inside networks, exactly like the built-in blocks.
      Network tmpNetwork;
      if ((tmpNetwork = root.Network) != null)
      {
        return tmpNetwork;
      }
      else
      {
        return null;
      }
    }

    /// <summary>
    /// Parent for domain class "AnalogFunctionBlock"
    /// </summary>
    /// <param name="root">Function block instance</param>
    /// <returns>Network instance</returns>
    public static Network GetParentForAnalogFunctionBlock(FunctionBlockBase root)
    {
      // The analog block is dispatched in the middle of the chain. Any class that derives from it
      // must be tested before this point in ElementAdded.
      Network tmpNetwork;
      if ((tmpNetwork = root.Network) != null)
      {
        return tmpNetwork;
      }
      else
      {
        return null;
      }
    }

    /// <summary>
    /// Parent for domain class "FBViolationCNT"
    /// </summary>
    /// <param name="root">Function block instance</param>
    /// <returns>Network instance</returns>
    public static Network GetParentForFBViolationCNT(FunctionBlockBase root)
    {
      Network tmpNetwork;
      if ((tmpNetwork = root.Network) != null)
      {
        return tmpNetwork;
      }
      else
      {
        return null;
      }
    }

    /// <summary>
    /// Parent for domain class "FBSLI"
    /// </summary>
    /// <param name="root">Function block instance</param>
    /// <returns>Network instance</returns>
    public static Network GetParentForFBSLI(FunctionBlockBase root)
    {
      Network tmpNetwork;
      if ((tmpNetwork = root.Network) != null)
      {
        return tmpNetwork;
      }
      else
      {
        return null;
      }
    }

    /// <summary>
    /// Parent for domain class "FBEnvelope"
    /// </summary>
    /// <param name="root">Function block instance</param>
    /// <returns>Network instance</returns>
    public static Network GetParentForFBEnvelope(FunctionBlockBase root)
    {
      Network tmpNetwork;
      if ((tmpNetwork = root.Network) != null)
      {
        return tmpNetwork;
      }
      else
      {
        return null;
      }
    }

    /// <summary>
    /// Parent for domain class "FBXor"
    /// </summary>
    /// <param name="root">Function block instance</param>
    /// <returns>Network instance</returns>
    public static Network GetParentForFBXor(FunctionBlockBase root)
    {
      Network tmpNetwork;
      if ((tmpNetwork = root.Network) != null)
      {
        return tmpNetwork;
      }
      else
      {
        return null;
      }
    }

    /// <summary>
    /// Parent for domain class "FBTon2"
    /// </summary>
    /// <param name="root">Function block instance</param>
    /// <returns>Network instance</returns>
    public static Network GetParentForFBTon2(FunctionBlockBase root)
    {
      Network tmpNetwork;
      if ((tmpNetwork = root.Network) != null)
      {
        return tmpNetwork;
      }
      else
      {
        return null;
      }
    }

    /// <summary>
    /// Parent for domain class "FBSLI2"
    /// </summary>
    /// <param name="root">Function block instance</param>
    /// <returns>Network instance</returns>
    public static Network GetParentForFBSLI2(FunctionBlockBase root)
    {
      Network tmpNetwork;
      if ((tmpNetwork = root.Network) != null)
      {
        return tmpNetwork;
      }
      else
      {
        return null;
      }
    }

    /// <summary>
    /// Parent for domain class "FBSBT"
    /// </summary>
    /// <param name="root">Function block instance</param>
    /// <returns>Network instance</returns>
    public static Network GetParentForFBSBT(FunctionBlockBase root)
    {
      Network tmpNetwork;
      if ((tmpNetwork = root.Network) != null)
      {
        return tmpNetwork;
      }
      else
      {
        return null;
      }
    }

    /// <summary>
    /// Parent for domain class "FBSLP"
    /// </summary>
    /// <param name="root">Function block instance</param>
    /// <returns>Network instance</returns>
    public static Network GetParentForFBSLP(FunctionBlockBase root)
    {
      Network tmpNetwork;
      if ((tmpNetwork = root.Network) != null)
      {
        return tmpNetwork;
      }
      else
      {
        return null;
      }
    }

    /// <summary>
    /// Parent for domain class "FBAdvPosMon"
    /// </summary>
    /// <param name="root">Function block instance</param>
    /// <returns>Network instance</returns>
    public static Network GetParentForFBAdvPosMon(FunctionBlockBase root)
    {
      Network tmpNetwork;
      if ((tmpNetwork = root.Network) != null)
      {
        return tmpNetwork;
      }
      else
      {
        return null;
      }
    }

    #region Helper methods

    /// <summary>
    /// Get the parent for this element link. By default, the links are drawn between elements on the same level. 
    /// This method returns the common parent for the linked elements.
    /// </summary>
    /// <param name="elementLink">The link whose parent is looked up</param>
    /// <returns>The common parent element, or null</returns>
    private static ModelElement GetParentForRelationship(ElementLink elementLink)
    {
      // Only binary links are handled. A link with any other number of ends returns null and gets
      // no shape.
      ReadOnlyCollection<ModelElement> linkedElements = elementLink.LinkedElements;
      if (linkedElements.Count == 2)
      {
        // An end may already be a shape, as in diagram-only links. Otherwise the shape is looked
        // up from the model element's presentations.
        ShapeElement fromShape = linkedElements[0] as ShapeElement;
        ShapeElement toShape = linkedElements[1] as ShapeElement;

        if (fromShape == null)
        {
          // Only the first shape presentation of the element is used. If the element appears on
          // more than one diagram, the other shapes are ignored here.
          foreach (PresentationElement pe in PresentationViewsSubject.GetPresentation(linkedElements[0]))
          {
            ShapeElement possibleToShape = pe as ShapeElement;
            if (possibleToShape != null)
            {
              fromShape = possibleToShape;
              break;
            }
          }
        }

        if (toShape == null)
        {
          foreach (PresentationElement pe in PresentationViewsSubject.GetPresentation(linkedElements[1]))
          {
            ShapeElement possibleToShape = pe as ShapeElement;
            if (possibleToShape != null)
            {
              toShape = possibleToShape;
              break;
            }
          }
        }

        // If either end has no shape yet, the method returns null, and the link is not drawn
        // during this commit.
        if (fromShape != null && toShape != null)
        {
            // get the nesting level of fromShape and toShape
            ShapeElement level1 = fromShape.ParentShape;
            ShapeElement level2 = toShape.ParentShape;
            // This finds the closest shape that contains both ends. For each ancestor of the
            // source shape, starting from its own parent, the loop walks the whole ancestor chain
            // of the target shape. The cost grows with the product of the two depths. Example: the
            // source shape's chain is A, N, D and the target shape's chain is B, N, D. A is not on
            // the target's chain, so the loop moves to N, which is found, and level1 becomes N.
            while (level1 != null)
            {
              ShapeElement tmpLevel1 = level2;
              // The inner walk stops either on a match or at the top of the target's chain, where
              // the value is null.
              while (level1 != tmpLevel1 && tmpLevel1 != null)
              {
                  tmpLevel1 = tmpLevel1.ParentShape;
              }
              if (level1 == tmpLevel1)
              {
                  break;
              }
              // There is no match at this level, so the loop moves one level up on the source
              // side. If the chains share nothing, level1 ends as null.
              level1 = level1.ParentShape;
            }

            // get parent for level1
            while (level1 != null)
            {
              // A common ancestor such as a block or network shape does not host links. The search
              // climbs until it reaches the diagram or a swimlane, and the link is parented to
              // that shape's model element.
              if ((level1 is Diagram) || (level1 is SwimlaneShape))
              {
                break;
              }
              level1 = level1.ParentShape;
            }
            return level1.ModelElement;
        }
      }
      return null;
    }

    #endregion
  }

  /// <summary>
  /// Custom decorator display rule.
  /// </summary>
  [RuleOn(typeof(FunctionBlockPort), InitiallyDisabled = true)]
  [RuleOn(typeof(InPort), InitiallyDisabled = true)]
  internal sealed class DecoratorPropertyChanged : ChangeRule
  {
    /// <summary>
    /// Called when a property is changed.
    /// </summary>
    /// <param name="e">Event args.</param>
    public override void ElementPropertyChanged(ElementPropertyChangedEventArgs e)
    {
      // This rule runs for every property change on a port. Every branch ends with a return, so
      // each change refreshes the decorators for one property only.
      if (e == null)
      {
        throw new ArgumentNullException("e");
      }
      // The assigned variable is shown on both in and out port shapes. Each shape class's
      // decorator is refreshed separately, and only shapes of the matching domain class are
      // updated.
      if (e.DomainProperty.Id == FunctionBlockPort.AssignedVariableDomainPropertyId)
      {
        Decorator decorator;

        // The decorator is looked up by name. The name must match the decorator name defined on
        // the shape, or null comes back and the label quietly stops updating.
        decorator = InPortShapeBase.FindInPortShapeDecorator("AssignedVariable");
        if (decorator != null)
        {
            // The changed element and the in port class are passed, so only shapes showing an in
            // port redraw this label. A change on an out port leaves these shapes alone.
            decorator.UpdateDecoratorHostShapes(e.ModelElement, InPort.DomainClassId);
        }

        decorator = OutPortShapeBase.FindOutPortShapeDecorator("AssignedVariable");
        if (decorator != null)
        {
            decorator.UpdateDecoratorHostShapes(e.ModelElement, OutPort.DomainClassId);
        }

        decorator = OutPortShapeBase.FindOutPortShapeDecorator("AssignedVariable");
        if (decorator != null)
        {
          decorator.UpdateDecoratorHostShapes(e.ModelElement, OutPort.DomainClassId);
        }
        return;
      }

      // Only in port shapes show the discrepancy time, so no other shape class is refreshed.
      if (e.DomainProperty.Id == InPort.DiscrepancyTimeDomainPropertyId)
      {
        Decorator decorator;

        decorator = InPortShapeBase.FindInPortShapeDecorator("DiscrepancyTime");
        if (decorator != null)
        {
            decorator.UpdateDecoratorHostShapes(e.ModelElement, InPort.DomainClassId);
        }
        return;
      }

      // The port name is the one label shown on all three port shape kinds: in, out and parameter.
      if (e.DomainProperty.Id == FunctionBlockPort.PortNameDomainPropertyId)
      {
        Decorator decorator;

        decorator = InPortShapeBase.FindInPortShapeDecorator("PortName");
        if (decorator != null)
        {
          decorator.UpdateDecoratorHostShapes(e.ModelElement, InPort.DomainClassId);
        }

        decorator = OutPortShapeBase.FindOutPortShapeDecorator("PortName");
        if (decorator != null)
        {
          decorator.UpdateDecoratorHostShapes(e.ModelElement, OutPort.DomainClassId);
        }

        // Parameter ports use their own shape class, so their name decorator is looked up on that
        // class rather than on the in or out port shapes.
        decorator = ParamPortShapeBase.FindParamPortShapeDecorator("PortName");
        if (decorator != null)
        {
          decorator.UpdateDecoratorHostShapes(e.ModelElement, ParameterPort.DomainClassId);
        }
        return;
      }

      // The online value is refreshed on in and out ports only. Parameter port shapes are not
      // updated when this property changes.
      if (e.DomainProperty.Id == FunctionBlockPort.OnlineValueDomainPropertyId)
      {
        Decorator decorator;

        decorator = InPortShapeBase.FindInPortShapeDecorator("OnlineValue");
        if (decorator != null)
        {
          decorator.UpdateDecoratorHostShapes(e.ModelElement, InPort.DomainClassId);
        }

        decorator = OutPortShapeBase.FindOutPortShapeDecorator("OnlineValue");
        if (decorator != null)
        {
          decorator.UpdateDecoratorHostShapes(e.ModelElement, OutPort.DomainClassId);
        }
        return;
      }
    }
  }
}
