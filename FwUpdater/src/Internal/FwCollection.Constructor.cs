/*
 * Declares the empty public parameterless constructor of the partial FwCollection class.
 */
namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.FwUpdater.Internal {
    partial class FwCollection {      
        public FwCollection() {
        }                
    }
}
