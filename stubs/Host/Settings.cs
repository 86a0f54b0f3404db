// Stand-in for three of Visual Studio's services that the VS Shell library's DialogPage asks for when
// it loads and saves a page's settings: the settings persistence manager (SVsSettingsPersistenceManager,
// the settings store that a page's properties are read from and written to, each under its
// "<store path>.<property>" name; here the store is kept in memory for the host's run: what is written
// is given back, a name never written is answered with the caller's default, and the subsets asked
// for a name hear of its changes) and the profile data manager's control of lazily imported settings
// (SVsProfileDataManager as IVsProfileLazyImportControl; the host imports no settings profile, so none
// is pending), and the Tools/Options dialog service (SVsToolsOptions: a page asks whether the dialog
// is open before it loads its settings; the host shows no such dialog). Members the library does not
// call are not supported.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.Internal.VisualStudio.Shell.Interop;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Settings;
using Microsoft.VisualStudio.Shell.Interop;

namespace Host
{
    public class SettingsStore : ISettingsManager2
    {
        private readonly Dictionary<string, object> values = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
        private readonly Dictionary<string, Subset> subsets = new Dictionary<string, Subset>(StringComparer.OrdinalIgnoreCase);
        private readonly UpdateLogger logger = new UpdateLogger();

        public IStoreUpdateLoggerWithAmbientContext StoreUpdateLogger { get { return logger; } }

        public Task SetValueAsync(string name, object value, bool isMachineLocal)
        {
            values[name] = value;
            return Task.WhenAll(subsets.Values.Where(s => s.Matches(name)).Select(s => s.Changed(this, name)).ToArray());
        }

        public T GetValueOrDefault<T>(string name, T defaultValue = default(T))
        {
            object value;
            return values.TryGetValue(name, out value) && value is T ? (T)value : defaultValue;
        }

        public ISettingsSubset GetSubset(string namePattern)
        {
            Subset subset;
            if (!subsets.TryGetValue(namePattern, out subset))
                subsets.Add(namePattern, subset = new Subset(namePattern));
            return subset;
        }

        public GetValueResult TryGetValue<T>(string name, out T value) { throw NotCalled(); }
        public ISettingsList GetOrCreateList(string name, bool isMachineLocal) { throw NotCalled(); }
        public string[] NamesStartingWith(string prefix) { throw NotCalled(); }
        public void SetSharedStore(IAsyncStringStorage store) { throw NotCalled(); }
        public void SetOnlineStore(IAsyncStringStorage store) { throw NotCalled(); }
        public int? GetRevision(string settingName) { throw NotCalled(); }

        private static NotSupportedException NotCalled() { return new NotSupportedException("not offered by the host's settings store"); }

        /// <summary>The settings whose names match a pattern (a trailing '*' matches any rest), told of changes.</summary>
        private class Subset : ISettingsSubset
        {
            private readonly string pattern;

            public Subset(string pattern) { this.pattern = pattern; }

            public event PropertyChangedAsyncEventHandler SettingChangedAsync;

            public bool Matches(string name)
            {
                return pattern.EndsWith("*", StringComparison.Ordinal)
                    ? name.StartsWith(pattern.Substring(0, pattern.Length - 1), StringComparison.OrdinalIgnoreCase)
                    : string.Equals(name, pattern, StringComparison.OrdinalIgnoreCase);
            }

            public Task Changed(object store, string name)
            {
                PropertyChangedAsyncEventHandler handler = SettingChangedAsync;
                return handler == null ? Task.FromResult(0) : handler(store, new PropertyChangedEventArgs(name));
            }
        }

        /// <summary>The store's update log: callers set the source of their updates for a while; no update is logged here.</summary>
        private class UpdateLogger : IStoreUpdateLoggerWithAmbientContext
        {
            public IDisposable SetContext(params StoreLogPropertyInstance[] properties) { return new Context(); }

            public Task LogSettingUpdateAsync(string storeName, string settingName, string settingValue, bool isMachineLocal, string source = null, int? onlineRevision = null, int? localRevision = null, string listMergeBaseline = null, bool? isRoamingEnabled = null, bool? isRoamable = null) { throw NotCalled(); }
            public Task LogSettingUpdateFailureAsync(Exception exception, string storeName, string settingName, string settingValue, bool isMachineLocal, string source = null, int? onlineRevision = null, int? localRevision = null, string listMergeBaseline = null, bool? isRoamingEnabled = null, bool? isRoamable = null) { throw NotCalled(); }
            public Task LogSettingUpdateFailureAsync(string failureDescription, string storeName, string settingName, string settingValue, bool isMachineLocal, bool shouldLogTelemetry, string source = null, int? onlineRevision = null, int? localRevision = null, string listMergeBaseline = null, bool? isRoamingEnabled = null, bool? isRoamable = null) { throw NotCalled(); }
            public Task LogSettingDeletionAsync(string storeName, string settingName, string source = null, bool? isRoamingEnabled = null, bool? isRoamable = null) { throw NotCalled(); }
            public Task LogSettingDeletionFailureAsync(Exception exception, string storeName, string settingName, string source = null, bool? isRoamingEnabled = null, bool? isRoamable = null) { throw NotCalled(); }
            public Task LogClearSettingsAsync(string storeName, string source = null, bool? isRoamingEnabled = null) { throw NotCalled(); }
            public Task LogClearSettingsFailureAsync(Exception ex, string storeName, string source = null, bool? isRoamingEnabled = null) { throw NotCalled(); }
            public IDisposable BeginNoisyOperation() { throw NotCalled(); }

            private class Context : IDisposable
            {
                public void Dispose() { }
            }
        }
    }

    public class ProfileDataManager : IVsProfileLazyImportControl
    {
        public void CompletePendingLazyImportsForLoadedPackages() { }
    }

    public class ToolsOptions : IVsToolsOptions
    {
        public int IsToolsOptionsOpen(out int pfOpen)
        {
            pfOpen = 0;
            return VSConstants.S_OK;
        }

        public int RefreshPageVisibility() { return VSConstants.E_NOTIMPL; }
    }
}
