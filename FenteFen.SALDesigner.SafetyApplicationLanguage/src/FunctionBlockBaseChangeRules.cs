/*
 * Two add rules run at local commit when a function block is added. They act only when the block
 * sits in a network owned by a safety application and the store is not undoing, redoing, rolling
 * back or loading, so loaded or restored blocks keep their stored values. One rule gives the block
 * an instance name that no other block in any network of the application uses. The other gives it
 * the lowest free execution order slot after the slots the other blocks take. Both rules scan
 * every network of the application, not only the block's own.
 */
#region Using directives

using System;
using System.Drawing;
using System.Linq;
using System.ComponentModel;
using System.Collections.Generic;

using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Diagrams;
using MsPoint = System.Drawing.Point;

#endregion

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
    #region FunctionBlock Change Rules

    /// <summary>
    /// AddRule: typeof(FunctionBlockBase)
    /// </summary>
    [RuleOn(typeof(FunctionBlockBase), FireTime = TimeToFire.LocalCommit)]
    public sealed class InstanceNameFunctionBlockAddRule : AddRule
    {
        public override void ElementAdded(ElementAddedEventArgs e)
        {
            base.ElementAdded(e);
            FunctionBlockBase element = e.ModelElement as FunctionBlockBase;
            if (null != element && null != element.Network && null != element.Network.SafetyApplication && !element.Store.InUndoRedoOrRollback && !element.Store.InSerializationTransaction)
            {
                // Holds the names of every other block in the application, with each name kept
                // once. The new block is left out, so its own current name does not count as
                // taken.
                List<string> usedInstanceNames = new List<string>();

                foreach (Network network in element.Network.SafetyApplication.Networks)
                {
                    foreach (FunctionBlockBase fb in network.FunctionBlockBases)
                    {
                        if (fb != element && !usedInstanceNames.Contains(fb.InstanceName))
                        {
                            usedInstanceNames.Add(fb.InstanceName);
                        }
                    }
                }

                // The base name falls back in turn: the current instance name, then the domain
                // class display name with spaces removed plus "1" (for example "And Gate" becomes
                // "AndGate1"), then the element name, then the fixed prefix.
                var instanceName = element.InstanceName;
                if (String.IsNullOrWhiteSpace(instanceName))
                {
                    instanceName = element.GetDomainClass().DisplayName.Replace(" ", "").Trim();
                    if (!String.IsNullOrWhiteSpace(instanceName))
                    {
                        instanceName = instanceName + "1";
                    }
                }
                if (String.IsNullOrWhiteSpace(instanceName))
                {
                    instanceName = element.Name;
                }
                if (String.IsNullOrWhiteSpace(instanceName))
                {
                    instanceName = "FB_";
                }

                // Trailing digits are split off so numbering carries on from the base name. With
                // "Timer3", the base is "Timer" and the suffix is "3".
                var matchString = System.Text.RegularExpressions.Regex.Match(instanceName, @"\d+$").Value;

                if (!String.IsNullOrWhiteSpace(matchString))
                {
                    instanceName = instanceName.Substring(0, instanceName.Length - matchString.Length);
                }

                int matches = 1;
                string result = instanceName;
                // The name with its own suffix is tried first, and the loop counts up from 1 only
                // on a clash. Example: "Timer3", with "Timer3" and "Timer1" taken, tries Timer3,
                // then Timer1, then settles on Timer2. A name without digits, such as "FB_", is
                // tried bare first and then as FB_1, FB_2 and so on.
                if (!String.IsNullOrWhiteSpace(matchString))
                {
                    result = String.Format("{0}{1}", instanceName, matchString);
                }
                while (usedInstanceNames.Contains(result))
                {
                    
                    result = String.Format("{0}{1}", instanceName, matches++);
                    
                }
                element.InstanceName = result;
            }
        }
    }

    #endregion

    #region FunctionBlock Change Rules

    /// <summary>
    /// AddRule: typeof(FunctionBlockBase)
    /// </summary>
    [RuleOn(typeof(FunctionBlockBase), FireTime = TimeToFire.LocalCommit)]
    public sealed class OrderOfExecutionFunctionBlockAddRule : AddRule
    {
        public override void ElementAdded(ElementAddedEventArgs e)
        {
            base.ElementAdded(e);
            FunctionBlockBase element = e.ModelElement as FunctionBlockBase;
            if (null != element 
                && null != element.Network
                && null != element.Network.SafetyApplication
                && !element.Store.InUndoRedoOrRollback 
                && !element.Store.InSerializationTransaction)
            {
                // Slots in use come from the blocks in every network, with the new block taken
                // out.
                List<FunctionBlockBase> fbs = new List<FunctionBlockBase>();
                foreach (Network nw in element.Network.SafetyApplication.Networks)
                {
                    fbs.AddRange(nw.FunctionBlockBases);
                }
                fbs.Remove(element);
                //Order the collection of function blocks and iterate through the ordered list.
                fbs = fbs
                    .OrderBy(fb => fb.OrderOfExecution) //Order collection
                    .ToList();
                // The counter moves past each sorted block's span (its size, or 1 if the size is
                // not positive) until a free slot appears before the next block. Blocks with order
                // 0 or below are skipped. Example: orders 1 (size 2), 3 and 6 move the counter to
                // 2 and then 3, and the loop breaks at 6 because 4 < 6, so the new block gets 4.
                long currentOrderOfExecution = 0;
                foreach (FunctionBlockBase fb in fbs)
                {
                    if (fb.OrderOfExecution > 0)  
                    {
                        if ((currentOrderOfExecution + 1) < fb.OrderOfExecution)
                        {
                            break; // there is enough room between two function blocks to be assigned to this function block
                        }

                        currentOrderOfExecution += fb.OrderOfExecutionSize > 0 ? fb.OrderOfExecutionSize : 1;
                    }
                }
                // With no other assigned blocks the counter stays 0 and the block gets 1. Without
                // a gap, the block goes right after the last span.
                element.OrderOfExecution = currentOrderOfExecution + 1;
            }
        }
    }

    #endregion
}
