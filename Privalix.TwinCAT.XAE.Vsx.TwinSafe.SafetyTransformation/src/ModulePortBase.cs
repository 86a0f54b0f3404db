/*
 * Root of every port type. It stores the owning module, which is set once in the constructor and
 * returned by GetModule.
 */
namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.SafetyTransformation
{
    public abstract class ModulePortBase
    {
        protected PipelineModuleBase mModule;


        public PipelineModuleBase GetModule()
        {
            return mModule;
        }

        public ModulePortBase(PipelineModuleBase module)
        {
            mModule = module;
        }
    }
}
