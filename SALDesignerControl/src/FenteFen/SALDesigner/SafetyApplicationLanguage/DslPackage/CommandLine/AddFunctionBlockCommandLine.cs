/*
 * Parses a command of the form "type instanceName networkName" and adds a new function block of
 * the matching domain class, under the given name, to the named network of the current
 * SafetyApplication. The public CanExecute and Execute both go through the private CanExecute
 * overload. That overload checks the store state and the command text, and hands back the resolved
 * class id, instance name and target network through out parameters. Execute runs that check again
 * and only then creates, initializes and merges the block inside its own transaction. A static
 * table filled once by the static constructor decides which type keywords are accepted.
 */
namespace FenteFen.SALDesigner.SafetyApplicationLanguage.DslPackage.CommandLine
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text.RegularExpressions;

    using Microsoft.VisualStudio.Modeling;

    internal class AddFunctionBlockCommandLine : CommandLineBase
    {
        /// <summary>
        /// Group names used to read the parts of a match; each must equal a named group in the
        /// IsMatchCommand pattern or the lookup yields an empty value.
        /// </summary>
        private const string REGEX_GRP_FBTYPE = "fbType";
        private const string REGEX_GRP_FBNAME = "instanceName";
        private const string REGEX_GRP_NETNAME = "networkName";

        public AddFunctionBlockCommandLine(CommandLineHandler commandLineHandler) : base(commandLineHandler) { }

        /// <summary>
        /// Maps a type keyword to the domain class id to instantiate. Lookups use the default
        /// ordinal comparer, so "SafeAnd" is not found while "safeAnd" is.
        /// </summary>
        private static Dictionary<string, Guid> mFbTypes;

        /// <summary>
        /// The whole text must match: an alphanumeric type, then the instance name and the network
        /// name as identifiers, separated by whitespace. For example "safeAnd And_1 Net1" gives
        /// fbType "safeAnd", instanceName "And_1" and networkName "Net1".
        /// </summary>
        private static Regex IsMatchCommand = new Regex(@"^(?<fbType>[a-zA-Z0-9]+)\s+(?<instanceName>[a-zA-Z_][a-zA-Z0-9_]*)\s+(?<networkName>[a-zA-Z_][a-zA-Z0-9_]*)$");

        /// <summary>
        /// Runs once before the first use of the type. Dictionary.Add throws on a repeated key, so
        /// each keyword may appear only once in this list.
        /// </summary>
        static AddFunctionBlockCommandLine()
        {
            mFbTypes = new Dictionary<string, Guid>();

            mFbTypes.Add("safeAnd", FBAndBase.DomainClassId);
            mFbTypes.Add("safeConnShutdown", FBConnShutdownBase.DomainClassId);
            mFbTypes.Add("safeDecouple", FBDecoupleBase.DomainClassId);
            mFbTypes.Add("safeEdm", FBEdmBase.DomainClassId);
            mFbTypes.Add("safeEstop", FBEstopBase.DomainClassId);
            mFbTypes.Add("safeMon", FBMonBase.DomainClassId);
            mFbTypes.Add("safeMuting", FBMutingBase.DomainClassId);
            mFbTypes.Add("safeOpmode", FBOpmodeBase.DomainClassId);
            mFbTypes.Add("safeOr", FBOrBase.DomainClassId);
            mFbTypes.Add("safeRs", FBRsBase.DomainClassId);
            mFbTypes.Add("safeSr", FBSrBase.DomainClassId);
            mFbTypes.Add("safeTof", FBTofBase.DomainClassId);
            mFbTypes.Add("safeTon", FBTonBase.DomainClassId);
            mFbTypes.Add("safeTon2", FBTon2Base.DomainClassId);
            mFbTypes.Add("safeTwohand", FBTwohandBase.DomainClassId);
            mFbTypes.Add("safeXor", FBXorBase.DomainClassId);
            mFbTypes.Add("safeAdd", FBAddBase.DomainClassId);
            mFbTypes.Add("safeCompare", FBCompareBase.DomainClassId);
            mFbTypes.Add("safeCounter", FBCounterBase.DomainClassId);
            mFbTypes.Add("safeDiv", FBDivBase.DomainClassId);
            mFbTypes.Add("safeLimit", FBLimitBase.DomainClassId);
            mFbTypes.Add("safeMul", FBMulBase.DomainClassId);
            mFbTypes.Add("safeScaling", FBScalingBase.DomainClassId);
            mFbTypes.Add("safeSub", FBSubBase.DomainClassId);
            mFbTypes.Add("safeSpeed", FBSpeedBase.DomainClassId);
            mFbTypes.Add("safeCamMonitor", FBCamMonitorBase.DomainClassId);
            mFbTypes.Add("safeLoadSensing", FBLoadSensingBase.DomainClassId);
            mFbTypes.Add("safeViolationCNT", FBViolationCNTBase.DomainClassId);
            mFbTypes.Add("safeSLI", FBSLIBase.DomainClassId);
            mFbTypes.Add("safeSLI2", FBSLI2Base.DomainClassId);
            mFbTypes.Add("safeEnvelope", FBEnvelopeBase.DomainClassId);
            mFbTypes.Add("safeSLP", FBSLPBase.DomainClassId);
            mFbTypes.Add("safeSBT", FBSBTBase.DomainClassId);
        }

        /// <summary>
        /// Throws away the resolved values; it only reports whether the command text would be
        /// accepted right now.
        /// </summary>
        public override bool CanExecute(string commandLineText)
        {
            Guid fbDomainClassId;
            string instanceName;
            Network targetNetwork;
            return this.CanExecute(commandLineText, out fbDomainClassId, out instanceName, out targetNetwork);
        }

        /// <summary>
        /// Returns at the first check that fails. On false the out values may already be partly
        /// filled (the class id after the type lookup, the network after the network search), so
        /// callers must use them only when the result is true.
        /// </summary>
        private bool CanExecute(string commandLineText, out Guid fbDomainClassId, out string instanceName, out Network targetNetwork)
        {
            fbDomainClassId = Guid.Empty;
            instanceName = null;
            targetNetwork = null;

            // Refuses while the application is missing or being deleted, is in online data view,
            // or the store is undoing, redoing, rolling back or deserializing. It also refuses
            // when the directory or the factory needed later is absent.
            if (Safety == null || Safety.IsDeleted || Safety.IsDeleting || Safety.IsInOnlineDataView || Safety.Store == null || Safety.Store.InUndoRedoOrRollback || Safety.Store.InSerializationTransaction || Safety.Store.ElementDirectory == null || Safety.Store.ElementFactory == null)
            {
                return false;
            }

            if (string.IsNullOrWhiteSpace(commandLineText))
            {
                return false;
            }

            Match m = IsMatchCommand.Match(commandLineText);
            if (!m.Success)
            {
                return false;
            }

            // A keyword missing from mFbTypes rejects the command, even though the pattern
            // accepted it.
            if (!mFbTypes.TryGetValue(m.Groups[REGEX_GRP_FBTYPE].Value, out fbDomainClassId))
            {
                return false;
            }

            //target network name
            string targetNetworkName = m.Groups[REGEX_GRP_NETNAME].Value;
            if (string.IsNullOrWhiteSpace(targetNetworkName))
            {
                return false;
            }

            //search for network
            var networks = from n in Safety.Networks
                           where n.NetworkName == targetNetworkName
                           select n;

            // The network name must identify exactly one network; no match, or two networks with
            // the same name, both reject the command.
            if (networks.Count() != 1)
            {
                return false;
            }

            targetNetwork = networks.FirstOrDefault();
            if (targetNetwork == null)
            {
                return false;
            }


            //fb name
            string instanceNameProposal = m.Groups[REGEX_GRP_FBNAME].Value;
            if (string.IsNullOrWhiteSpace(instanceNameProposal))
            {
                return false;
            }

            //check if fb name is free
            var fbsWithName = from fb in Safety.Store.ElementDirectory.FindElements<FunctionBlock>(true)
                              where fb.InstanceName == instanceNameProposal
                              select fb;

            // The search covers every FunctionBlock in the store, derived types included, so a
            // name already used in any network blocks the command, not just one in the target
            // network.
            if (fbsWithName.Any())
            {
                return false;
            }

            // instanceName is set only here, after every check has passed.
            instanceName = instanceNameProposal;

            return true;
        }

        /// <summary>
        /// Validation is repeated here, so a call with text that CanExecute would refuse does
        /// nothing.
        /// </summary>
        public override void Execute(string commandLineText)
        {
            Guid fbDomainClassId;
            string instanceName;
            Network targetNetwork;

            if (!this.CanExecute(commandLineText, out fbDomainClassId, out instanceName, out targetNetwork))
            {
                return;
            }

            // If the transaction is not committed, disposing it rolls back everything done inside,
            // including a block that was created but not merged.
            using (Microsoft.VisualStudio.Modeling.Transaction tx = Safety.Store.TransactionManager.BeginTransaction("Add FunctionBlock"))
            {
                //create fb
                try
                {
                    // The instance name is passed at creation, so the block exists under its final
                    // name from the start.
                    PropertyAssignment pa = new PropertyAssignment(FunctionBlock.InstanceNameDomainPropertyId, instanceName);
                    // The id from mFbTypes picks the concrete class. If the created element is not
                    // a FunctionBlock, the cast gives null and nothing is committed.
                    FunctionBlock fb = Safety.Store.ElementFactory.CreateElement(fbDomainClassId, new PropertyAssignment[] { pa }) as FunctionBlock;

                    if (fb != null)
                    {
                        Microsoft.VisualStudio.Modeling.ElementGroup eg = new Microsoft.VisualStudio.Modeling.ElementGroup(Safety.Store);

                        // The block returned by the initializer is the one grouped and merged from
                        // here on.
                        fb = new FunctionBlockInitializer().createBlock(fb);

                        eg.Add(fb);
                        // The block is the root of the group and its ports go in with it, so the
                        // merge places the block in the network and carries its in, out and
                        // parameter ports along.
                        eg.MarkAsRoot(fb);

                        eg.AddRange(fb.InPorts);
                        eg.AddRange(fb.OutPorts);
                        eg.AddRange(fb.ParameterPorts);

                        Microsoft.VisualStudio.Modeling.ElementOperations elementOperations = new Microsoft.VisualStudio.Modeling.ElementOperations(Safety.Store, Safety.Store.DefaultPartition);
                        // Merges the group into targetNetwork, which makes the network the block's
                        // parent in the model.
                        elementOperations.MergeElementGroup(targetNetwork, eg);

                        // Commit is reached only when the block was created and merged without an
                        // exception. Otherwise the empty catch leaves the transaction uncommitted,
                        // it rolls back on disposal, and Execute returns normally.
                        tx.Commit();
                    }
                }
                catch (Exception)
                {
                }
            };
        }
    }
}
