using FenteFen.SALDesigner.SafetyApplicationLanguage;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling
{
    public abstract partial class TargetSystemConfigHSafetyPLC : TargetSystemConfig
    {
        public abstract partial class OnlineViewHSafetyPLC : OnlineViewSafetyPLC
        {
            protected partial class GlobalVariableListOnlineUpdateHelper
            {
                private partial class InitializationContext : IDisposable

                {
                    #region IDisposable Related
                    protected virtual void Dispose(bool disposing)
                    {
                        // The flag makes repeated Dispose calls do nothing, so the context can be
                        // disposed more than once without clearing or disposing anything twice.
                        if (!mIsDisposed)
                        {
                            if (disposing)
                            {
                                // The batch query context is disposed only on an explicit Dispose.
                                // On the finalizer path, with disposing false, managed members are
                                // not touched.
                                if (mApplicationLanguageBatchQueryContext != null)
                                {
                                    mApplicationLanguageBatchQueryContext.Dispose();
                                    // The field is set to null after disposing so that no later
                                    // code can reach the disposed context.
                                    mApplicationLanguageBatchQueryContext = null;
                                }

                                if (mSafetyApplicationIdToSafetyFileNode != null)
                                {
                                    // The dictionaries are cleared before being set to null. This
                                    // drops their entries even if another reference to the same
                                    // dictionary is still held.
                                    mSafetyApplicationIdToSafetyFileNode.Clear();
                                    mSafetyApplicationIdToSafetyFileNode = null;
                                }

                                if (mSafetyApplicationIdToNumberOfFbsInGroupsBefore != null)
                                {
                                    mSafetyApplicationIdToNumberOfFbsInGroupsBefore.Clear();
                                    mSafetyApplicationIdToNumberOfFbsInGroupsBefore = null;
                                }

                                if (mSafetyApplicationIdToGroupOnlineDataIndex != null)
                                {
                                    mSafetyApplicationIdToGroupOnlineDataIndex.Clear();
                                    mSafetyApplicationIdToGroupOnlineDataIndex = null;
                                }
                            }

                            // The flag is set whether or not disposing is true, so a later
                            // explicit Dispose after a finalizer pass still does nothing.
                            mIsDisposed = true;
                        }
                    }

                    /// <summary>
                    /// Trigger disposing.
                    /// 
                    /// This should be done by simply adding a using statement before the method call.
                    /// </summary>
                    public void Dispose()
                    {
                        // GC.SuppressFinalize is not called here. Dispose(true) is the only
                        // cleanup path this class shows.
                        Dispose(true);
                    }
                    #endregion
                }
            }

            /// <summary>
            /// Wrapper for actually containing/accessing the function block online data. Needed
            /// since in union function blocks, the 2 sub function blocks do not each have the full
            /// function block online data, but less-than.
            /// Actually, it would "be sufficient" to only use one Wrapper instance, but if we don't
            /// want to add any if-s in the function block online data handling code, the apply code
            /// needs to be covered, this is a quick win, and a wrapper is needed anyways.
            /// It would be simpler if there were more than the very small subset of LINQ methods
            /// available in .NET 3.5.
            /// </summary>
            protected interface IFbOnlineDataWrapper
            {
                /// <summary>
                /// These are the full online data the wrapper was created from. For a sub block of
                /// a union block, GetPortOnlineDataBytes reads only its share of this data.
                /// </summary>
                FBOnlineData SourceOnlineData { get; }

                /// <summary>
                /// Get the FB online data byte of the specified port
                /// </summary>
                byte[] GetPortOnlineDataBytes(FunctionBlockPort port);

                FunctionBlock FunctionBlock { get; }
            }

            /// <summary>
            /// Factory to create rather than the class directly
            /// </summary>
            protected interface IFbOnlineDataWrapperFactory
            {
                /// <summary>
                /// Code creates wrappers through this factory instead of calling a constructor. The
                /// same online-data handling can then work on whole blocks and on the parts of
                /// union blocks.
                /// </summary>
                IFbOnlineDataWrapper CreateFbOnlineDataWrapper(FBOnlineData fBOnlineData, FunctionBlock fb);
            }


            /// <summary>
            /// method pointer to online View update methods of usr-fb safety and hidden safety FBs
            /// </summary>
            /// <param name="diagram">diagram where to stop the update</param>
            /// <param name="onlineDataInfo">contains the online variable data</param>
            /// <param name="fbsInOrder">contains all function block wrappers in current file to be updated</param>
            /// <param name="fbOffsetCounter">position for each FB in the online data</param>
            protected delegate void UpdateOnlineViewDelegate(SafetyApplicationLanguageDiagram diagram, int groupIndex, OnlineDataInformation onlineDataInfo,
                List<FunctionBlockWrapper> fbsInOrder, ref int fbOffsetCounter);

            /// <summary>
            /// method pointer to online View update methods of usr-fb safety
            /// </summary>
            /// <param name="diagram">diagram where to stop the update</param>
            /// <param name="onlineDataInfo">contains the online variable data</param>
            /// <param name="kvp">contains the safety file node mapped to coresponding safetyapplication</param>
            protected delegate void UpdateOnlineViewUFbDelegate(SafetyApplicationLanguageDiagram diagram, OnlineDataInformation onlineDataInfo, KeyValuePair<SafetyFileNode, SafetyApplication> kvp);

            /// <summary>
            /// method pointer to online View update methods of usr-fb library
            /// </summary>
            /// <param name="diagram">diagram where to stop the update</param>
            /// <param name="onlineDataInfo">contains the online variable data</param>
            /// <param name="kvp">contains the user fb library mapped to coresponding user fb library path and safetyapplication</param>
            protected delegate void UpdateOnlineViewUFbLibraryDelegate(SafetyApplicationLanguageDiagram diagram, OnlineDataInformation onlineDataInfo, KeyValuePair<String, Tuple<UserFbLibraryHandling.UserFbLibrary, SafetyApplication>> kvp);
        }

        public abstract class DebuggerHSafetyPLC : DebuggerSafetyPLC
        {
            /// <summary>
            /// This path is relative, so the load depends on the directory Windows searches for the
            /// DLL. The DLL is loaded on the first call to any import below, not when the class
            /// loads.
            /// </summary>
            private const string SAFETYDEBUGGER_DLL_PATH = "..\\Common\\SafetyDebugger.dll";

            /// <summary>
            /// Create a new instance of the safety debugger sim core
            /// </summary>
            /// <returns>instance id of safety debugger</returns> 
            [DllImport(SAFETYDEBUGGER_DLL_PATH, CallingConvention = CallingConvention.Cdecl)]
            public static extern uint CreateInstance();

            /// <summary>
            /// Initialize a safety debugger sim core instance with the safety config
            /// </summary>
            /// <params>
            ///     instance:    instance id of safety debugger base class
            ///     pData:       data pointer to the data array holding the safety config data
            ///     nData:       length of the array holding the data
            ///     fsoeAddress: FSoE address of the device
            /// </params>
            /// <returns>0 if successfull, otherwise >0</returns> 
            [DllImport(SAFETYDEBUGGER_DLL_PATH, CallingConvention = CallingConvention.Cdecl)]
            public static extern int Init(uint instance, byte[] pData, uint nData, uint fsoeAddress);

            /// <summary>
            /// Starts the safety sim core
            /// </summary>
            /// <params>
            ///     instance:    instance id of safety debugger base class
            /// </params>
            [DllImport(SAFETYDEBUGGER_DLL_PATH, CallingConvention = CallingConvention.Cdecl)]
            public static extern void Start(uint instance);

            /// <summary>
            /// Stops the safety sim core
            /// </summary>
            /// <params>
            ///     instance:    instance id of safety debugger base class
            /// </params>
            [DllImport(SAFETYDEBUGGER_DLL_PATH, CallingConvention = CallingConvention.Cdecl)]
            public static extern void Stop(uint instance);

            /// <summary>
            /// Pause the safety sim core
            /// </summary>
            /// <params>
            ///     instance:    instance id of safety debugger base class
            /// </params>
            [DllImport(SAFETYDEBUGGER_DLL_PATH, CallingConvention = CallingConvention.Cdecl)]
            public static extern void Pause(uint instance);

            /// <summary>
            /// Executes one cycle of the sim core
            /// </summary>
            /// <params>
            ///     instance:    instance id of safety debugger base class
            /// </params>
            [DllImport(SAFETYDEBUGGER_DLL_PATH, CallingConvention = CallingConvention.Cdecl)]
            public static extern void StepCycle(uint instance);

            /// <summary>
            /// Executes one event of the sim core
            /// </summary>
            /// <params>
            ///     instance:    instance id of safety debugger base class 
            ///  Return: event in the queue -> 0; no event in the queue -< 1 
            /// </params>
            [DllImport(SAFETYDEBUGGER_DLL_PATH, CallingConvention = CallingConvention.Cdecl)]
            public static extern int StepSingle(uint instance);

            /// <summary>
            /// Sets the time for the safety simulation	in ms
            /// </summary>
            /// <params>
            ///     instance:    instance id of safety debugger base class
            ///     intervall:   intervall in ms which represents the duration of one safty cycle
            /// </params>
            [DllImport(SAFETYDEBUGGER_DLL_PATH, CallingConvention = CallingConvention.Cdecl)]
            public static extern void SetTime(uint instance, double intervall);

            /// <summary>
            /// Retrieves the safety cycle time of the safety simulation	in ms
            /// </summary>
            /// <params>
            ///     instance:    instance id of safety debugger base class
            /// Return: in ms which represents the duration of one safty cycle
            /// </params>
            [DllImport(SAFETYDEBUGGER_DLL_PATH, CallingConvention = CallingConvention.Cdecl)]
            public static extern double GetMinTimeIntervall(uint instance);

            /// <summary>
            /// Generates a safety telegram and places it into the safety queue
            /// </summary>
            /// <params>
            ///     instance:    instance id of safety debugger base class
            /// Return: discrep nr or 0
            /// </params>
            [DllImport(SAFETYDEBUGGER_DLL_PATH, CallingConvention = CallingConvention.Cdecl)]
            public static extern IntPtr TryRead(uint instance);

            /// <summary>
            /// Set the safe process data
            /// </summary>
            /// <params>
            ///     instance:    instance id of safety debugger base class
            ///     pData:       data pointer to array holding the safe process data
            ///     nData:       length of the array holding the data
            /// </params>
            [DllImport(SAFETYDEBUGGER_DLL_PATH, CallingConvention = CallingConvention.Cdecl)]
            public static extern void SetSafeInput(uint instance, byte[] pData, uint nData);

            /// <summary>
            /// Set the local safe process data (only relevant for TcMotion)
            /// </summary>
            /// <params>
            ///     instance:    instance id of safety debugger base class
            ///     pData:       data pointer to array holding the safe process data
            ///     nData:       length of the array holding the data
            /// </params>
            [DllImport(SAFETYDEBUGGER_DLL_PATH, CallingConvention = CallingConvention.Cdecl)]
            public static extern void SetLocalSafeInput(uint instance, byte[] pData, uint nData);

            /// <summary>
            /// Set the standard process data
            /// </summary>
            /// <params>
            ///     instance:    instance id of safety debugger base class
            ///     pData:       data pointer to array holding the standard process data
            ///     nData:       length of the array holding the data
            /// </params>
            [DllImport(SAFETYDEBUGGER_DLL_PATH, CallingConvention = CallingConvention.Cdecl)]
            public static extern void SetStandardInput(uint instance, byte[] pData, uint nData);

            /// <summary>
            /// Write an object to the safety portion of the EEPROM
            /// </summary>
            /// <params>
            ///    instance:    instance id of safety debugger base class
            ///    pData:       data pointer to array holding the data which should be written to the EEPROM 
            ///    nData:       length of the array holding the data
            /// </params>
            [DllImport(SAFETYDEBUGGER_DLL_PATH, CallingConvention = CallingConvention.Cdecl)]
            public static extern void WriteObject(uint instance, byte[] pData, uint nData);

            /// <summary>
            /// Read all CoE objects from the safety portion of the EEPROM
            /// </summary>
            /// <params>
            ///    instanceId:  instance id of safety debugger base class 
            ///    u16Index:    CoE Index of the CoE object
            ///    u8Subindex:  CoE Subindex of the CoE object
            ///    bComplete:   Flag if complete access should be used for the read operation
            ///    dataSize:    output of the size of the returned, concated CoE Objects
            /// Return:    returns a data array holding all data of the CoE objects
            /// </params>
            [DllImport(SAFETYDEBUGGER_DLL_PATH, CallingConvention = CallingConvention.Cdecl)]
            public static extern IntPtr ReadCoEObjects(uint instanceId, uint u16Index, uint u8Subindex, bool bComplete, ref uint dataSize);

            /// <summary>
            /// free data array 
            /// </summary>
            /// <params>
            ///      ptr: array pointer
            /// </params>
            [DllImport(SAFETYDEBUGGER_DLL_PATH, CallingConvention = CallingConvention.Cdecl)]
            public static extern void FreeMemoryArray(IntPtr ptr);

            /// <summary>
            /// The base class constructor keeps the project node. This class holds no state of its
            /// own besides the native imports.
            /// </summary>
            public DebuggerHSafetyPLC(SafetyProjectNode spn) : base(spn) {}

            /// <summary>
            /// Start debugger
            /// </summary>
            public virtual void StartDebugger(Action<bool> setInDebuggingAction) { }

            /// <summary>
            /// Stop debugger
            /// </summary>
            public virtual void StopDebugger() { }
            #region OnlineData functions

            /// <summary>
            /// The base version returns null, so a caller must handle null when a subclass does not
            /// override this. softVersion defaults to 0, and the safe-connection window is updated
            /// unless false is passed.
            /// </summary>
            internal virtual OnlineViewHSafetyPLC.OnlineDataInformation GetOnlineData(int softVersion = 0, bool updateSafeConnWindow = true) { return null; }
            #endregion
        }

        /// <summary>
        /// The colours and texts are static fields that all converters share. Subclasses change
        /// them through the virtual properties below, not by writing to the fields.
        /// </summary>
        protected abstract class GroupStateToTextConverterBase : IGroupStateToTextConverter
        {

            #region Colors

            /// <summary>
            /// Color for background of group state
            /// </summary>
            private static Color mRunBackColor = Color.Green;

            /// <summary>
            /// Color for background of group state
            /// </summary>
            private static Color mErrorBackColor = Color.FromArgb(239, 0, 0);

            /// <summary>
            /// Color for background of group state
            /// </summary>
            private static Color mInfoBackColor = Color.Blue;

            /// <summary>
            /// Color for background of group state
            /// </summary>
            private static Color mErrorInfoBackColor = Color.Purple;

            /// <summary>
            /// Color for background of group state w/ online debugger active
            /// </summary>
            private static Color mRunDebuggerIsActiveBackColor = Color.Gold;

            /// <summary>
            /// Color for background of group state w/ online debugger running
            /// </summary>
            private static Color mRunDebuggerIsRunningBackColor = Color.YellowGreen;

            /// <summary>
            /// Color for background of group state w/ online debugger running
            /// </summary>
            private static Color mErrorDebuggerIsRunningBackColor = Color.DarkOrange;

            /// <summary>
            /// Color for background of group state w/ online debugger running
            /// </summary>
            private static Color mInfoDebuggerIsRunningBackColor = Color.SkyBlue;

            /// <summary>
            /// Color for background of group state w/ online debugger running
            /// </summary>
            private static Color mErrorInfoDebuggerIsRunningBackColor = Color.Plum;

            /// <summary>
            /// Color for text of group state
            /// </summary>
            private static Color mRunForeColor = Color.White;

            /// <summary>
            /// Color for text of group state
            /// </summary>
            private static Color mErrorForeColor = Color.White;

            /// <summary>
            /// Color for text of group state
            /// </summary>
            private static Color mInfoForeColor = Color.White;

            /// <summary>
            /// Color for text of group state
            /// </summary>
            private static Color mErrorInfoForeColor = Color.White;

            /// <summary>
            /// Color for text of group state w/ online debugger active and in "RUN" state
            /// </summary>
            private static Color mRunDebuggerIsActiveForeColor = Color.Black;

            /// <summary>
            /// Color for text of group state w/ online debugger active and in "ERROR" state
            /// </summary>
            private static Color mErrorDebuggerIsActiveForeColor = Color.Black;

            /// <summary>
            /// Color for text of group state w/ online debugger active and in "INFO" state
            /// </summary>
            private static Color mInfoDebuggerIsActiveForeColor = Color.Black;

            /// <summary>
            /// Color for text of group state w/ online debugger active and in "ERROR_INFO" state
            /// </summary>
            private static Color mErrorInfoDebuggerIsActiveForeColor = Color.Black;

            /// <summary>
            /// Color for text of group state w/ online debugger running
            /// </summary>
            private static Color mRunDebuggerIsRunningForeColor = Color.Black;

            /// <summary>
            /// Color for text of group state w/ online debugger running
            /// </summary>
            private static Color mErrorDebuggerIsRunningForeColor = Color.Black;

            /// <summary>
            /// Color for text of group state w/ online debugger running
            /// </summary>
            private static Color mInfoDebuggerIsRunningForeColor = Color.Black;

            /// <summary>
            /// Color for text of group state w/ online debugger running
            /// </summary>
            private static Color mErrorInfoDebuggerIsRunningForeColor = Color.Black;

            #endregion

            #region Messages

            /// <summary>
            /// This is read once from the resources during type initialization. A later change of
            /// UI culture does not change the suffix.
            /// </summary>
            private static string mNotInRunSuffix = Resources.TwinSAFEGroupState_Description_NotInRunSuffix;

            /// <summary>
            /// This format takes the group state as {0}. MessageFormatNotInRun builds on it by
            /// appending " {1}" for the suffix.
            /// </summary>
            private static string mMessageFormat = Resources.TwinSAFEGroupState_Description_Format;

            public abstract string GetMessage(int groupState);

            public abstract Color GetMessageBackColor(int groupState);

            public abstract Color GetMessageForeColor(int groupState);

            /// <summary>
            /// This builds the shown text for a group state from the resource format strings.
            /// Subclasses change the text through the virtual format and suffix properties instead
            /// of overriding this method.
            /// </summary>
            protected string GetMessage(string groupState, bool appendNotInRunSuffix)
            {
                String returnValue = string.Empty;

                if (appendNotInRunSuffix)
                {
                    // The not-in-run format is the in-run format with " {1}" appended. The group
                    // state fills {0} and the suffix fills {1}, so the suffix always comes last,
                    // after a single space.
                    returnValue = String.Format(MessageFormatNotInRun, groupState, NotInRunSuffix);
                }
                else
                {
                    // The in-run format gets only one argument. A {1} in the resource text would
                    // make String.Format throw here.
                    returnValue = String.Format(MessageFormatInRun, groupState);
                }

                return returnValue;
            }

            #endregion

            #region Colors

            /// <summary>
            /// Plain online view, no debugger: every state has a coloured background with white
            /// text.
            /// </summary>
            protected virtual Color RunBackColor
            {
                get { return mRunBackColor; }
            }

            protected virtual Color ErrorBackColor
            {
                get { return mErrorBackColor; }
            }

            protected virtual Color InfoBackColor
            {
                get { return mInfoBackColor; }
            }

            protected virtual Color ErrorInfoBackColor
            {
                get { return mErrorInfoBackColor; }
            }

            /// <summary>
            /// When the debugger is active, this one background is used for all states. Only the
            /// text colour varies by state.
            /// </summary>
            protected virtual Color DebuggerActiveBackColor
            {
                get { return mRunDebuggerIsActiveBackColor; }
            }

            /// <summary>
            /// When the debugger is running, the background colours are lighter versions of the
            /// online ones. This is why all the fore colours below are black rather than white.
            /// </summary>
            protected virtual Color RunDebuggerRunningBackColor
            {
                get { return mRunDebuggerIsRunningBackColor; }
            }

            protected virtual Color ErrorDebuggerRunningBackColor
            {
                get { return mErrorDebuggerIsRunningBackColor; }
            }

            protected virtual Color InfoDebuggerRunningBackColor
            {
                get { return mInfoDebuggerIsRunningBackColor; }
            }

            protected virtual Color ErrorInfoDebuggerRunningBackColor
            {
                get { return mErrorInfoDebuggerIsRunningBackColor; }
            }

            protected virtual Color RunForeColor
            {
                get { return mRunForeColor; }
            }

            protected virtual Color ErrorForeColor
            {
                get { return mErrorForeColor; }
            }

            protected virtual Color InfoForeColor
            {
                get { return mInfoForeColor; }
            }

            protected virtual Color ErrorInfoForeColor
            {
                get { return mErrorInfoForeColor; }
            }

            protected virtual Color RunDebuggerIsActiveForeColor
            {
                get { return mRunDebuggerIsActiveForeColor; }
            }

            protected virtual Color ErrorDebuggerIsActiveForeColor
            {
                get { return mErrorDebuggerIsActiveForeColor; }
            }

            /// <summary>
            /// The capital E in this name is kept because overrides must match it exactly.
            /// </summary>
            protected virtual Color InfoDEbuggerIsActiveForeColor
            {
                get { return mInfoDebuggerIsActiveForeColor; }
            }

            protected virtual Color ErrorInfoDebuggerIsActiveForeColor
            {
                get { return mErrorInfoDebuggerIsActiveForeColor; }
            }

            protected virtual Color RunDebuggerIsRunningForeColor
            {
                get { return mRunDebuggerIsRunningForeColor; }
            }

            protected virtual Color ErrorDebuggerIsRunningForeColor
            {
                get { return mErrorDebuggerIsRunningForeColor; }
            }

            protected virtual Color InfoDebuggerIsRunningForeColor
            {
                get { return mInfoDebuggerIsRunningForeColor; }
            }

            protected virtual Color ErrorInfoDebuggerIsRunningForeColor
            {
                get { return mErrorInfoDebuggerIsRunningForeColor; }
            }

            #endregion

            #region Messages
            protected virtual String NotInRunSuffix
            {
                get { return mNotInRunSuffix; }
            }

            protected virtual string MessageFormatInRun
            {
                get { return mMessageFormat; }
            }

            protected virtual string MessageFormatNotInRun
            {
                get
                {
                    // Only {0} and {1} are placeholders here, so the in-run format must use {0}
                    // alone and never {1}, or String.Format throws a FormatException. An override
                    // of MessageFormatInRun changes this format as well.
                    return MessageFormatInRun + " {1}";
                }
            }

            #endregion
        }

        /// <summary>
        /// The order of the members sets their numeric values, starting at Add = 0. Reordering them
        /// changes any stored or compared integer value.
        /// </summary>
        public enum UserAdministrationActions
        {
            Add,
            Delete,
            ChangePassword,
            ChangeAccessRights,
        }
    }
}
