using System.Collections.Generic;
using System.Linq;
using Microsoft.VisualStudio.Modeling;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.ApplicationLanguageHandling;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.DslPackage.CustomCode.UserFunctionBlockHandling
{
    /// <summary>
    /// Base of the classes that build a user function block (create, extract, retrieve, update):
    /// holds the project, the application and network worked on, the blocks the user function
    /// block stands for and the block being built; the steps are filled in by the derived classes.
    /// </summary>
    public abstract class UserFunctionBlockBuilderBase
    {
        protected SafetyProjectNode mSafetyProjectNode;
        protected SafetyApplication mSafety;
        protected Network mNetwork;
        protected List<FunctionBlockBase> mFunctionBlockBases;
        protected UserFunctionBlock mUserFunctionBlock;

        protected UserFunctionBlockBuilderBase(SafetyProjectNode safetyProjectNode, SafetyApplication safety, Network net)
        {
            mSafetyProjectNode = safetyProjectNode;
            mSafety = safety;
            mNetwork = net;
        }

        protected UserFunctionBlockBuilderBase(SafetyProjectNode safetyProjectNode, SafetyApplication safety, Network net, List<FunctionBlockBase> fbbs)
            : this(safetyProjectNode, safety, net)
        {
            mFunctionBlockBases = fbbs;
        }

        /// <summary>
        /// The user function block built by Execute.
        /// </summary>
        public UserFunctionBlock UserFunctionBlock
        {
            get { return mUserFunctionBlock; }
        }

        public abstract void Execute();

        protected abstract void SetConfiguration();

        protected abstract void AddInPorts();

        protected abstract void AddOutPorts();

        /// <summary>
        /// A parameter port of a user function block definition (appl) was replaced by a new one:
        /// the instances of that definition in the project's other models (the parents) map their meta
        /// parameter ports from the old port to the new one.
        /// </summary>
        internal void UpdateParentParameterPorts(SafetyApplication appl, ParameterPort oldPort, ParameterPort newPort)
        {
            if (appl == null || oldPort == null || newPort == null || mSafetyProjectNode == null)
            {
                return;
            }

            var models = new List<SafetyApplication>();
            var applicationLanguage = mSafetyProjectNode.ApplicationLanguageHandler?.ApplicationLanguage as SafetyDsl;
            if (applicationLanguage != null)
            {
                models.AddRange(applicationLanguage.GetFreshestModelsDictionary().Values);
            }
            if (mSafetyProjectNode.UserFbHandler != null)
            {
                models.AddRange(mSafetyProjectNode.UserFbHandler.GetFreshestModelsDictionary().Values);
            }

            foreach (var model in models.Where(i => i != null && i != appl))
            {
                var parentPorts = model.Networks.SelectMany(i => i.UserFunctionBlocks)
                    .Where(i => i.SchematicGuid == appl.UserFbId)
                    .SelectMany(i => i.ParameterPorts).OfType<MetaParameterPort>()
                    .Where(i => i.SchematicPortId == oldPort.Id && i.SchematicFunctionblockId == oldPort.FbBase.Id)
                    .ToList();
                if (!parentPorts.Any())
                {
                    continue;
                }
                using (var t = model.Store.TransactionManager.BeginTransaction("Update parent parameter ports"))
                {
                    foreach (var parentPort in parentPorts)
                    {
                        parentPort.SchematicPortId = newPort.Id;
                        parentPort.SchematicFunctionblockId = newPort.FbBase.Id;
                    }
                    t.Commit();
                }
            }
        }
    }
}
