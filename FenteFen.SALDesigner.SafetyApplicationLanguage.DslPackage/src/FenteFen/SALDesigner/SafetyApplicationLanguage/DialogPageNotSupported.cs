/*
 * Stands in for a dialog page that cannot be shown: it exposes a window handle whose control fills
 * its parent with a centred "not supported" label. The constructor wraps the given service
 * provider in a private container and adds itself to it, so the component's service lookups go
 * through that container. The container answers AmbientProperties requests itself, builds them
 * from the UI service's dialog font, and passes every other request to the provider and then the
 * base container. Dispose releases the container and then the window.
 */
using System;
using System.Linq;

using System.ComponentModel.Design;
using System.Windows.Forms;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
    /// <summary>
    /// derived from Microsoft.VisualStudio.Editors.ComponentEditorPageSite.ComponentControlNotSupported
    /// </summary>
    internal class DialogPageNotSupported : System.ComponentModel.Component, System.Windows.Forms.IWin32Window
    {
        #region fields
        /// <summary>
        /// Host control built on the first read of Window and cached; it is set back to null on
        /// dispose.
        /// </summary>
        private System.Windows.Forms.Control _window;
        /// <summary>
        /// service container.  This will typically provide a bunch of services that these "controls" look
        /// for, including UI services.
        /// </summary>
        private DialogPageNotSupportedContainer _container;
        #endregion fields
        #region constructors and destructors
        /// <summary>
        /// Creates a new instance of DialogPageNotSupported.
        /// </summary>
        public DialogPageNotSupported(IServiceProvider serviceProvider)
        {
            // critical.  We need to set this up so we can parent our controls in the designer.
            this._container = new DialogPageNotSupportedContainer(serviceProvider);
            this._container.Add(this);  // this causes our field to be implicitly sited and made fully visible to services.
        }

        /// <summary>
        /// Builds the control only once; every later read, including the Handle getter below, gets
        /// the same cached instance.
        /// </summary>
        protected virtual System.Windows.Forms.IWin32Window Window
        {
            get
            {
                if (_window == null)
                {
                    _window = new System.Windows.Forms.Control();
                    _window.Dock = DockStyle.Fill;
                    // Creates the native window now, so the handle returned through IWin32Window
                    // exists before the label is added.
                    _window.CreateControl();

                    Label tmpLabel = new Label();
                    tmpLabel.AutoSize = false;
                    tmpLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
                    tmpLabel.Dock = DockStyle.Fill;
                    tmpLabel.Text = FenteFen.SALDesigner.SafetyApplicationLanguage.Properties.Resources.Error_DialogPageNotSupported;

                    // Applies the ambient font only when the container supplied one; without a UI
                    // service the label keeps its default font.
                    if ((_container != null) && (_container.AmbientProperties != null) && (_container.AmbientProperties.Font != null))
                    {
                        tmpLabel.Font = _container.AmbientProperties.Font;
                    }
                    _window.Controls.Add(tmpLabel);

                }
                return _window;
            }
        }

        /// <summary>
        /// When disposing is true, releases the container first and then the window. A failure in
        /// either is reported through Debug.Fail and does not stop the other. Both fields are
        /// nulled, so a second call skips them, and base.Dispose runs in the finally even if
        /// something throws.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (disposing)
                {
                    if (_container != null)
                    {
                        if (_container != null)
                        {
                            try
                            {
                                _container.Dispose();
                            }
                            catch (Exception e)
                            {
                                System.Diagnostics.Debug.Fail(e.ToString());
                            }
                            _container = null;
                        }
                    }
                    // NOTE: _window should be a child of Handle.
                    if (_window != null)
                    {
                        if (_window != null)
                        {
                            try
                            {
                                _window.Dispose();
                            }
                            catch (Exception e)
                            {
                                System.Diagnostics.Debug.Fail(e.ToString());
                            }
                            _window = null;
                        }
                    }
                }

            }
            finally
            {
                base.Dispose(disposing);
            }

        }
        #endregion constructors and destructors
        #region IWin32Window interface
        IntPtr System.Windows.Forms.IWin32Window.Handle
        {
            // Reading the handle is what triggers the lazy build of the control and label.
            get { return this.Window.Handle; }
        }
        #endregion IWin32Window interface
        #region nested class DialogPageNotSupportedContainer

        private class DialogPageNotSupportedContainer : System.ComponentModel.Container
        {
            #region fields
            /// <summary>
            /// May be null; GetService checks it before use.
            /// </summary>
            private IServiceProvider _serviceProvider;
            /// <summary>
            /// Cached once built, but stays null while no IUIService is found, so each read retries
            /// the lookup.
            /// </summary>
            private System.Windows.Forms.AmbientProperties _ambientProperties;
            #endregion fields

            #region properties
            public System.Windows.Forms.AmbientProperties AmbientProperties
            {
                get
                {
                    if (_ambientProperties == null)
                    {
                        // This goes through the GetService override below, so the UI service comes
                        // from the wrapped provider or the base container.
                        System.Windows.Forms.Design.IUIService uiService = this.GetService(typeof(System.Windows.Forms.Design.IUIService)) as System.Windows.Forms.Design.IUIService;
                        if (uiService != null)
                        {
                            _ambientProperties = new System.Windows.Forms.AmbientProperties();
                            _ambientProperties.Font = (System.Drawing.Font)uiService.Styles["DialogFont"];
                        }
                    }
                    return _ambientProperties;
                }
            }
            #endregion properties

            #region constructors and destructors
            /// <summary>
            /// Creates a new instance of DialogPageNotSupportedContainer.
            /// </summary>
            public DialogPageNotSupportedContainer(IServiceProvider serviceProvider)
            {
                this._serviceProvider = serviceProvider;
            }
            #endregion constructors and destructors

            #region public & protected methods
            /// <summary>
            /// Resolves in a fixed order: AmbientProperties locally, then the wrapped provider,
            /// then the base container. For example, a request for IContainer that the provider
            /// answers with null falls through to the base.
            /// </summary>
            protected override object GetService(Type serviceType)
            {
                if (serviceType == null)
                {
                    throw new ArgumentNullException("serviceType");
                }
                // IsEquivalentTo also matches equivalent types, not only the identical Type
                // object.
                if (serviceType.IsEquivalentTo(typeof(System.Windows.Forms.AmbientProperties)))
                {
                    return this.AmbientProperties;
                }
                if (this._serviceProvider != null)
                {
                    object service = this._serviceProvider.GetService(serviceType);
                    // A null result is not returned, so the base container still gets a chance.
                    if (service != null)
                    {
                        return service;
                    }
                }

                return base.GetService(serviceType);
            }
            #endregion public & protected methods
        }
        #endregion nested class DialogPageNotSupportedContainer
    }
}
