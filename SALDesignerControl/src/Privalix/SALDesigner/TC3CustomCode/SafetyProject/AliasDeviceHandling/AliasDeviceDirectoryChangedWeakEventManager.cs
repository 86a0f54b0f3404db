/*
 * Lets listeners receive the AliasDeviceDirectoryChanged event of an AliasDeviceDirectory without
 * the event holding a strong reference to them, built on the WPF WeakEventManager. AddListener and
 * RemoveListener check their arguments and go through the single manager instance that
 * CurrentManager creates on first use. The base class then calls StartListening or StopListening
 * to hook or unhook the real event on a source. OnAliasDeviceDirectoryChanged hands each raised
 * event to DeliverEvent, which passes it to the registered listeners.
 */
using System;
using System.Windows;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling
{
    public class AliasDeviceDirectoryChangedWeakEventManager : WeakEventManager
    {
        /// <summary>
        /// Private, so the only instance is the one that CurrentManager registers.
        /// </summary>
        private AliasDeviceDirectoryChangedWeakEventManager() { }

        public static void AddListener(AliasDeviceDirectory source, IWeakEventListener listener)
        {
            if (source == null)
                throw new ArgumentNullException("source");

            if (listener == null)
                throw new ArgumentNullException("listener");

            CurrentManager.ProtectedAddListener(source, listener);
        }

        public static void RemoveListener(AliasDeviceDirectory source, IWeakEventListener listener)
        {
            if (source == null)
                throw new ArgumentNullException("source");

            if (listener == null)
                throw new ArgumentNullException("listener");

            CurrentManager.ProtectedRemoveListener(source, listener);
        }

        /// <summary>
        /// Looks the manager up by its type. If none is found, a new one is created and stored so
        /// that later calls reuse it.
        /// </summary>
        private static AliasDeviceDirectoryChangedWeakEventManager CurrentManager
        {
            get
            {
                Type managerType = typeof(AliasDeviceDirectoryChangedWeakEventManager);
                var manager = (AliasDeviceDirectoryChangedWeakEventManager)GetCurrentManager(managerType);

                // at first use, create and register a new manager 
                if (manager == null)
                {
                    manager = new AliasDeviceDirectoryChangedWeakEventManager();
                    SetCurrentManager(managerType, manager);
                }
                return manager;
            }
        }

        /// <summary>
        /// Casts without a check; sources only get here through AddListener, whose parameter is
        /// typed as AliasDeviceDirectory.
        /// </summary>
        protected override void StartListening(object source)
        {
            ((AliasDeviceDirectory)source).AliasDeviceDirectoryChanged += OnAliasDeviceDirectoryChanged;
        }

        protected override void StopListening(object source)
        {
            ((AliasDeviceDirectory)source).AliasDeviceDirectoryChanged -= OnAliasDeviceDirectoryChanged;
        }

        /// <summary>
        /// DeliverEvent passes the sender and the args on to the listeners registered for that
        /// source.
        /// </summary>
        private void OnAliasDeviceDirectoryChanged(object sender,AliasDeviceDirectoryChangedEventArgs e)
        {
            DeliverEvent(sender, e);
        }
    }
}
