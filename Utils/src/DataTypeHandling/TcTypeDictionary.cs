/*
 * Caches a TwinCAT type system as two maps, GUID to name and name to every GUID carrying that
 * name, so names and GUIDs can be translated without querying the type system each time. The
 * constructors and Initialize all go through Refresh, which clears and rebuilds both maps, so
 * lookups only see the types present at the last Refresh. A name lookup succeeds only when exactly
 * one GUID has that name. The static overloads do the same lookups directly against a type system,
 * without the cache.
 */
using System;
using System.Collections.Generic;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.DataTypeHandling;
using TCatSysManagerLib;

namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.DataTypeHandling
{
    public class TcTypeDictionary
    {
        Dictionary<Guid, string> mGuidToName;
        /// <summary>
        /// Each name holds a list because several type instances can share one name.
        /// </summary>
        Dictionary<string, List<Guid>> mNameToGuids;

        public TcTypeDictionary()
        {
            mGuidToName = new Dictionary<Guid, string>();
            mNameToGuids = new Dictionary<string, List<Guid>>();
        }

        public TcTypeDictionary(ITcSysManager4 tcSysManager) : this()
        {
            Initialize(tcSysManager);
        }

        public TcTypeDictionary(ITcTypeSystem tcTypeSystem) : this()
        {
            Initialize(tcTypeSystem);
        }

        public void Initialize(ITcSysManager4 tcSysManager)
        {
            Refresh(tcSysManager);
        }

        public void Initialize(ITcTypeSystem tcTypeSystem)
        {
            Refresh(tcTypeSystem);
        }

        public void Refresh(ITcSysManager4 tcSysManager)
        {
            // A null system manager leaves the maps untouched, whereas the ITcTypeSystem overload
            // throws ArgumentNullException for a null type system.
            if (tcSysManager == null) return;
            Refresh(tcSysManager.GetTypeSystem());
        }

        public void Refresh(ITcTypeSystem tcTypeSystem)
        {
            if (tcTypeSystem == null) throw new ArgumentNullException("tcTypeSystem");

            // Clearing first makes types that have left the type system drop out of the cache.
            mGuidToName.Clear();
            mNameToGuids.Clear();

            foreach (ITcTypeInstance tcTypeInstance in tcTypeSystem)
            {
                Guid guid = tcTypeInstance.Guid;
                string name = tcTypeInstance.Name;

                if (!mNameToGuids.ContainsKey(name)) mNameToGuids[name] = new List<Guid>();

                // Dictionary.Add throws ArgumentException if the type system yields the same GUID
                // twice.
                mGuidToName.Add(guid, name);
                mNameToGuids[name].Add(guid);
            }   
        }

        public bool GetTypeGuid(string name, ref Guid guid)
        {
            var found = false;
            guid = Guid.Empty;

            // A name shared by two GUIDs returns false with Guid.Empty, exactly like an unknown
            // name.
            if (mNameToGuids.ContainsKey(name) && mNameToGuids[name].Count == 1)
            {
                guid = mNameToGuids[name][0];
                found = true;
            }

            return found;
        }

        public bool GetTypeName(Guid guid, out string name)
        {
            var found = false;
            name = string.Empty;
            if (mGuidToName.ContainsKey(guid))
            {
                name = mGuidToName[guid];
                found = true;
            }

            return found;
        }
        
        /// <summary>
        /// determine type guid with special treatment of unknown length or WSTRING string types
        /// </summary>
        /// <param name="tcSysManager"></param>
        /// <param name="name">data type name, including size for string types in the form STRING(x)</param>
        /// <param name="guid"></param>
        /// <returns>indicates success of operation</returns>
        public static bool GetTypeGuid(ITcSysManager4 tcSysManager, string name, out Guid guid)
        {
            guid = Guid.Empty;
            if (tcSysManager == null) return false;

            ITcTypeSystem tcTypeSystem = tcSysManager.GetTypeSystem();
            return GetTypeGuid(tcTypeSystem, name, out guid);
        }

        /// <summary>
        /// determine type guid with special treatment of unknown length or WSTRING string types
        /// </summary>
        /// <param name="tcTypeSystem"></param>
        /// <param name="name">data type name, including size for string types in the form STRING(x)</param>
        /// <param name="guid"></param>
        /// <returns>indicates success of operation</returns>
        public static bool GetTypeGuid(ITcTypeSystem tcTypeSystem, string name, out Guid guid)
        {
            var found = false;
            guid = Guid.Empty;
            if (tcTypeSystem == null) return found;

            // ensure that no "dummy" STRING or WSTRING types (unknown length) are used
            List<Guid> guidList = new List<Guid>();
            // Scans every type instance on each call and collects the GUIDs whose name matches
            // exactly, using case-sensitive equality. The call succeeds only with exactly one
            // match.
            foreach (ITcTypeInstance tcTypeInstance in tcTypeSystem)
            {
                if (tcTypeInstance.Name == name)
                    guidList.Add(tcTypeInstance.Guid);
            }
            
            if (guidList.Count == 1)
            {
                guid = guidList[0];
                found = true;
            }

            return found;
        }

        public static bool GetTypeName(ITcSysManager4 tcSysManager, Guid guid, out string name)
        {
            var found = false;
            name = string.Empty;
            if (tcSysManager == null) return found;

            found = GetTypeName(tcSysManager.GetTypeSystem(), guid, out name);
            return found;
        }

        public static bool GetTypeName(ITcTypeSystem tcTypeSystem, Guid guid, out string name)
        {
            var found = false;
            name = string.Empty;
            if (tcTypeSystem == null) return found;

            // A null result from LookupType yields false and leaves name as an empty string.
            ITcTypeInstance tcTypeInstance = tcTypeSystem.LookupType(guid);
            if (tcTypeInstance != null)
            {
                name = tcTypeInstance.Name;
                found = true;
            }

            return found;
        }

    }
}
