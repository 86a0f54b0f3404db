/*
 * Lets listeners subscribe to every change event of a file model directory through WPF's
 * WeakEventManager, so the directory does not keep them alive. One manager per closed type T is
 * created on first use and registered for that type. The base class calls StartListening when a
 * source gets its first listener, which attaches one handler to all five item events, and
 * StopListening detaches them. Every event, of any kind, reaches the listeners' ReceiveWeakEvent
 * tagged with this manager type.
 */
using System;
using System.Windows;

using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities;

namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.VSVersionSpecific.EditorBase
{
    public class FileModelDirectoryChangedWeakEventManager<T> : WeakEventManager
        where T : IFileModelDirectory
    {
        /// <summary>
        /// The protected constructor leaves creation to CurrentManager, so each type T has one
        /// registered instance.
        /// </summary>
        protected FileModelDirectoryChangedWeakEventManager() {}

        public static void AddListener(T source, IWeakEventListener listener)
        {
            if (source == null) { throw new ArgumentNullException("source"); }
            if (listener == null) { throw new ArgumentNullException("listener"); }
            CurrentManager.ProtectedAddListener(source, listener);
        }

        public static void RemoveListener(T source, IWeakEventListener listener)
        {
            if (source == null) { throw new ArgumentNullException("source"); }
            if (listener == null) { throw new ArgumentNullException("listener"); }
            CurrentManager.ProtectedRemoveListener(source, listener);
        }

        /// <summary>
        /// GetCurrentManager is keyed by the closed generic type, so each T gets its own manager,
        /// created and registered on first access.
        /// </summary>
        private static FileModelDirectoryChangedWeakEventManager<T> CurrentManager
        {
            get
            {
                Type managerType = typeof(FileModelDirectoryChangedWeakEventManager<T>);
                FileModelDirectoryChangedWeakEventManager<T> manager = (FileModelDirectoryChangedWeakEventManager<T>)GetCurrentManager(managerType);

                if (manager == null)
                {
                    manager = new FileModelDirectoryChangedWeakEventManager<T>();
                    SetCurrentManager(managerType, manager);
                }
                return manager;
            }
        }

        protected override void StartListening(object source)
        {
            T typedSource = (T)source;
            typedSource.ItemReloaded += OnFileModelDirectoryChanged;
            typedSource.ItemAdded += OnFileModelDirectoryChanged;
            typedSource.ItemRemoved += OnFileModelDirectoryChanged;
            typedSource.ItemSaved += OnFileModelDirectoryChanged;
            typedSource.ItemRenamed += OnFileModelDirectoryChanged;
        }

        protected override void StopListening(object source)
        {
            T typedSource = (T)source;
            typedSource.ItemReloaded -= OnFileModelDirectoryChanged;
            typedSource.ItemAdded -= OnFileModelDirectoryChanged;
            typedSource.ItemRemoved -= OnFileModelDirectoryChanged;
            typedSource.ItemSaved -= OnFileModelDirectoryChanged;
            typedSource.ItemRenamed -= OnFileModelDirectoryChanged;
        }

        /// <summary>
        /// Each item event's argument type derives from FileModelDirectoryEventArgs, so this single
        /// method binds to all five events through delegate parameter contravariance.
        /// </summary>
        private void OnFileModelDirectoryChanged(object sender, FileModelDirectoryEventArgs e)
        {
            DeliverEvent(sender, e);
        }
    }
}
