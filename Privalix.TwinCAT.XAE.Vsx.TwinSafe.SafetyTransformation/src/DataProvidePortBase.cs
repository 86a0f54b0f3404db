/*
 * Provide side of a connection. It holds the single request port it feeds, and subclasses
 * implement OutputUpdate to hand data on. The `|` operator wires it to a request port through
 * DataPortBase.DoConnect.
 */
namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.SafetyTransformation
{
    public abstract class DataProvidePortBase<T> : DataPortBase, IPipelineSync where T : IPipelineSync
    {
        protected DataRequestPortBase<T> mRequester;  // set during graph assembly


          
        public DataProvidePortBase(PipelineModuleBase module)
            : base(module)
        {
        }

        
        /// <summary>
        /// Writing `provide | request` connects the two ports both ways. It always returns true, so
        /// the result can be assigned or ignored.
        /// </summary>
        public static bool operator |(DataProvidePortBase<T> p, DataRequestPortBase<T> r)
        {
            DataPortBase.DoConnect<T>(p, r);
            return true;
        }

        public void SetRequester(DataRequestPortBase<T> requester)
        {
            mRequester = requester;
            mIsConnected = true;
        }

        /// <summary>
        /// Fork and join-fork modules pass each provide port's position (0, 1, 2, ...).
        /// Single-output modules use the default 0.
        /// </summary>
        public abstract bool OutputUpdate(int portnum = 0);  
    }
}
