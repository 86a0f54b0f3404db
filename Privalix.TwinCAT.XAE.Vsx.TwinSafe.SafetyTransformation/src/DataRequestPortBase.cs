/*
 * Request side of a connection. It holds the one provide port it reads from. NotifyData sets the
 * readiness flag that the module IsReady checks read, and subclasses implement InputUpdate to pull
 * the data before processing.
 */
namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.SafetyTransformation
{
    public abstract class DataRequestPortBase<T> : DataPortBase, IPipelineSync where T : IPipelineSync
    {
        protected DataProvidePortBase<T> mProvider;     // set during graph assembly
           

        public DataRequestPortBase(PipelineModuleBase module)
            : base(module)
        {
        }


        public void SetProvider(DataProvidePortBase<T> provider)
        {
            mProvider = provider;
            mIsConnected = true;
        }


        /// <summary>
        /// Sets readiness only. The flag stays set until DataPortBase.ResetAll clears it.
        /// </summary>
        public void NotifyData()
        {
            mReady = true;
        }

        public abstract bool InputUpdate(int portnum = 0);   
    }
}
