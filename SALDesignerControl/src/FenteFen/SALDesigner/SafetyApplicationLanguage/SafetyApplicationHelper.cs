using System;
using System.Linq;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.ApplicationLanguageHandling;
using Microsoft.VisualStudio.Modeling;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
    /// <summary>
    /// Provides well known helper functionality that is specific for SafetyApplication model elements.
    /// </summary>
    public static class SafetyApplicationHelper
    {
        /// <summary>
        /// Gets the specified <paramref name="modelElement"/>'s next ancestor of type <see cref="T"/>.
        /// </summary>
        /// <typeparam name="T">The type of ancestor to find.</typeparam>
        /// <param name="modelElement">The end point to start search for with the fix preference order containment (parent node), reference, embedding (wrapping node).</param>
        /// <returns>The <paramref name="modelElement"/>'s next ancestor of type <see cref="T"/>, or null if it doesn't have one.</returns>
        /// <seealso cref="DslHelper.GetNextAncestorOfType{T}(ModelElement)"/>
#pragma warning disable SA1604 // Element documentation must have summary
        public static T GetNextAncestorOfType<T>(ModelElement modelElement) where T : ModelElement
#pragma warning restore SA1604 // Element documentation must have summary
        {
            return DslHelper.GetNextAncestorOfType<T>(modelElement);
        }

        /// <summary>
        /// Gets the specified <paramref name="modelElement"/>'s self or next ancestor of type <see cref="T"/>.
        /// </summary>
        /// <typeparam name="T">The type of ancestor to find.</typeparam>
        /// <param name="modelElement">The end point to start search for with the fix preference order containment (parent node), reference, embedding (wrapping node).</param>
        /// <returns>The <paramref name="modelElement"/>'s next ancestor of type <see cref="T"/>, or null if he doesn't have one.</returns>
        /// <seealso cref="DslHelper.GetSelfOrNextAncestorOfType{T}(ModelElement)"/>
#pragma warning disable SA1604 // Element documentation must have summary
        public static T GetSelfOrNextAncestorOfType<T>(ModelElement modelElement) where T : ModelElement
#pragma warning restore SA1604 // Element documentation must have summary
        {
            return DslHelper.GetSelfOrNextAncestorOfType<T>(modelElement);
        }

        /// <summary>
        /// Gets the specified <paramref name="modelElement"/>'s parenting (contained in) <see cref="ModelElement"/>.
        /// </summary>
        /// <param name="modelElement">The <see cref="ModelElement"/> get the next <see cref="ModelElement"/> embedding this model element for.</param>
        /// <returns>The <paramref name="modelElement"/>'s parenting (contained in) <see cref="ModelElement"/>, or null if it doesn't have one. If the <paramref name="modelElement"/> is an ExtensionModelElement it returns the next extended element.</returns>
        /// <seealso cref="DslHelper.GetParentingModelElement(ModelElement)"/>
#pragma warning disable SA1604 // Element documentation must have summary
        public static ModelElement GetParentingModelElement(ModelElement modelElement)
#pragma warning restore SA1604 // Element documentation must have summary
        {
            return DslHelper.GetParentingModelElement(modelElement);
        }

        /// <summary>
        /// Opens the given <paramref name="modelElement"/> in a viewer (graphical editor, grid view, type specific editor) corresponding to the found <see cref="SafetyApplication"/> whether it is part of the given <paramref name="projectNode"/> or the INTERFACE part directory of it containing the USER FB library file.
        /// </summary>
        /// <typeparam name="T">The derived type of the <paramref name="modelElement"/> of interest.</typeparam>
        /// <param name="modelElement">The model element of interest.</param>
        /// <param name="projectNode">The <see cref="SafetyProjectNode"/> owning the opened project node.</param>
        /// <param name="returnNullInsteadOfThrowException">if set to <c>true</c> returns null instead of throwing an exception if the operation failed or had no effect.</param>
        /// <returns>The opened <see cref="modelElement"/>.</returns>
        /// <exception cref="System.ArgumentNullException">If <paramref name="modelElement"/> or <paramref name="projectNode"/> or &quot;projectNode.DocData&quot; is null.</exception>
        /// <exception cref="System.ArgumentException">If <paramref name="modelElement"/> or <paramref name="projectNode"/> is deleted or deleting.</exception>
        /// <exception cref="System.Exception">If opened file does not contain the searched <see cref="ModelElement"/> or respective types doesn't matche.</exception>
#pragma warning disable SA1604 // Element documentation must have summary
        public static T Open<T>(T modelElement, SafetyProjectNode projectNode, bool returnNullInsteadOfThrowException = false) where T : ModelElement
#pragma warning restore SA1604 // Element documentation must have summary
        {
            if (modelElement == null)
            {
                return ThrowOrReturnOnFailure(new ArgumentNullException("modelElement"), (T)null, returnNullInsteadOfThrowException);
            }

            if (modelElement.IsDeleting)
            {
                return ThrowOrReturnOnFailure(new ArgumentException("'modelElement' is deleting"), (T)null, returnNullInsteadOfThrowException);
            }

            if (modelElement.IsDeleted)
            {
                return ThrowOrReturnOnFailure(new ArgumentException("'modelElement' is deleted"), (T)null, returnNullInsteadOfThrowException);
            }

            // The element itself may be the SafetyApplication; the file node lookups below are
            // keyed by this root, not by the element passed in.
            var safetyApplication = SafetyApplicationHelper.GetSelfOrNextAncestorOfType<SafetyApplication>(modelElement);
            if (safetyApplication == null)
            {
                return ThrowOrReturnOnFailure(new ArgumentException(string.Format("'modelElement' is not embedded in a '{0}'", typeof(SafetyApplication).Name)), (T)null, returnNullInsteadOfThrowException);
            }

            SafetyFileNode fileNode = null;

            if (projectNode == null)
            {
                return ThrowOrReturnOnFailure(new ArgumentNullException("projectNode"), (T)null, returnNullInsteadOfThrowException);
            }

            if (projectNode.IsDisposed)
            {
                return ThrowOrReturnOnFailure(new ArgumentException("'projectNode' is disposed"), (T)null, returnNullInsteadOfThrowException);
            }

            // The root's file extension decides the lookup: SAL callback applications are found
            // through the SafetyDsl of the language handler, everything else through the UserFB
            // handler.
            if (safetyApplication.IsFileExtensionSalCallback())
            {
                if (projectNode.ApplicationLanguageHandler == null)
                {
                    return ThrowOrReturnOnFailure(new ArgumentException("'projectNode' does not have set the 'ApplicationLanguageHandler' property"), (T)null, returnNullInsteadOfThrowException);
                }

                if (projectNode.ApplicationLanguageHandler.ApplicationLanguage == null)
                {
                    return ThrowOrReturnOnFailure(new ArgumentException("'projectNode.ApplicationLanguageHandler' does not have set the 'ApplicationLanguage' property"), (T)null, returnNullInsteadOfThrowException);
                }

                // The language handler may carry any application language; only a SafetyDsl can
                // map a model to its file node, so any other kind is treated as a failure.
                var safetyDsl = (projectNode.ApplicationLanguageHandler.ApplicationLanguage as SafetyDsl);
                if (safetyDsl == null)
                {
                    return ThrowOrReturnOnFailure(new ArgumentException(string.Format("'projectNode.ApplicationLanguageHandler.ApplicationLanguage' is not a '{0}'", typeof(SafetyDsl).Name)), (T)null, returnNullInsteadOfThrowException);
                }

                fileNode = safetyDsl.GetSafetyFileNodeByModel(safetyApplication);
            }
            else
            {
                if (projectNode.UserFbHandler == null)
                {
                    return ThrowOrReturnOnFailure(new ArgumentException("'projectNode' does not have set the 'UserFbHandler' property"), (T)null, returnNullInsteadOfThrowException);
                }

                // A null result here is not yet a failure; the library check below can still
                // return the element.
                fileNode = projectNode.UserFbHandler.GetSafetyFileNodeByModel(safetyApplication);

                if (fileNode == null)
                {
                    // With a non-empty LibraryGuid and no file node, the original element is
                    // returned unopened, so callers get an element from the library store and not
                    // from an opened document.
                    if (safetyApplication.LibraryGuid != Guid.Empty)
                    {
                        // A library UserFB SafetyApplication has no file node of its own; the element is returned as is.
                        return modelElement;
                    }
                }
            }

            // Reached when the SAL lookup found nothing, or the UserFB lookup found nothing and
            // the application is not from a library.
            if (fileNode == null)
            {
                return ThrowOrReturnOnFailure(new ArgumentException("'modelElement' seems to be not part of the given SafetyProject."), (T)null, returnNullInsteadOfThrowException);
            }

            // Checks on projectNode happen only after the element checks, so a null element is
            // reported before a null project even when both are null.
            return SafetyApplicationHelper.OpenInternal<T>(modelElement, fileNode, returnNullInsteadOfThrowException);
        }

        /// <summary>
        /// Opens the given <paramref name="modelElement"/> in a viewer (graphical editor, grid view, type specific editor) corresponding to the found <see cref="SafetyApplication"/> in the given <paramref name="fileNode"/>.
        /// </summary>
        /// <typeparam name="T">The derived type of the <paramref name="modelElement"/> of interest.</typeparam>
        /// <param name="modelElement">The model element of interest.</param>
        /// <param name="fileNode">The <see cref="SafetyFileNode"/> owning the opened <see cref="SafetyApplication"/>.</param>
        /// <param name="returnNullInsteadOfThrowException">if set to <c>true</c> returns null instead of throwing an exception if the operation failed or had no effect.</param>
        /// <returns>The opened <see cref="modelElement"/>.</returns>
        /// <exception cref="System.ArgumentNullException">Thrown in the case of given <paramref name="modelElement"/> is null or corresponding <see cref="DocData"/> in <paramref name="fileNode"/> is null</exception>
        /// <exception cref="System.ArgumentException">Thrown in the case of given <paramref name="modelElement"/> is deleting or deleted</exception>
        /// <exception cref="System.Exception">Thrown in the case of given <paramref name="modelElement"/>'s derived type is of unexpetected type <typeparam name="T"/></exception>
        /// <remarks>
        /// This is necessary in the case of opening a UserFB which is not referenced yet by a project but still in the directory. In this case a project is not necessary and fileNode is always not null.
        /// </remarks>
#pragma warning disable SA1604 // Element documentation must have summary
        public static T Open<T>(T modelElement, SafetyFileNode fileNode, bool returnNullInsteadOfThrowException = false) where T : ModelElement
#pragma warning restore SA1604 // Element documentation must have summary
        {
            if (modelElement == null)
            {
                return ThrowOrReturnOnFailure(new ArgumentNullException("modelElement"), (T)null, returnNullInsteadOfThrowException);
            }

            if (modelElement.IsDeleting)
            {
                return ThrowOrReturnOnFailure(new ArgumentException("'modelElement' is deleting"), (T)null, returnNullInsteadOfThrowException);
            }

            if (modelElement.IsDeleted)
            {
                return ThrowOrReturnOnFailure(new ArgumentException("'modelElement' is deleted"), (T)null, returnNullInsteadOfThrowException);
            }

            var safetyApplication = SafetyApplicationHelper.GetSelfOrNextAncestorOfType<SafetyApplication>(modelElement);
            if (safetyApplication == null)
            {
                return ThrowOrReturnOnFailure(new ArgumentException(string.Format("'modelElement' is not embedded in a '{0}'", typeof(SafetyApplication).Name)), (T)null, returnNullInsteadOfThrowException);
            }

            // Unlike the project overload, fileNode is not checked here; a null fileNode is
            // reported later by OpenDocDataInternal as an ArgumentNullException.
            return SafetyApplicationHelper.OpenInternal<T>(modelElement, fileNode, returnNullInsteadOfThrowException);
        }

        internal static SafetyApplicationLanguageDocView Open(SafetyFileNode fileNode, bool returnNullInsteadOfThrowException = false)
        {
            SafetyApplicationLanguageDocView result = null;

            var docData = OpenDocDataInternal(fileNode, returnNullInsteadOfThrowException);

            if (docData != null)
            {
                // First() throws if the doc data has no views, even when
                // returnNullInsteadOfThrowException is true. The cast assumes the first view is a
                // SafetyApplicationLanguageDocView.
                result = (SafetyApplicationLanguageDocView)docData.DocViews.First();
            }

            return result;
        }

        /// <summary>
        /// The private implementation of both <see cref="Open{T}(T, SafetyProjectNode, bool)"/> and <see cref="Open{T}(T, SafetyFileNode, bool)"/> because they are almost identical and only differ in the argument processing of the input arguments.
        /// </summary>
        /// <typeparam name="T">The derived type of the <paramref name="modelElement"/> of interest.</typeparam>
        /// <param name="modelElement">The model element of interest.</param>
        /// <param name="fileNode">The <see cref="SafetyFileNode"/> owning the opened <see cref="SafetyApplication"/>.</param>
        /// <param name="returnNullInsteadOfThrowException">Used to indicate if an exception shall be thrown in case of error.</param>
        /// <returns>null or the opened <see cref="modelElement"/>.</returns>
        /// <exception cref="System.ArgumentNullException"></exception>
        private static T OpenInternal<T>(T modelElement, SafetyFileNode fileNode, bool returnNullInsteadOfThrowException = false) where T : ModelElement
        {
            try
            {
                // The flag is not passed on, so a failure here throws and is caught below, where
                // the caller's flag decides between rethrow and null.
                var docData = OpenDocDataInternal(fileNode);
                if (docData == null)
                {
                    return ThrowOrReturnOnFailure(new ArgumentNullException("DocData"), (T)null, returnNullInsteadOfThrowException);
                }

                var safetyApplication = docData.RootElement as SafetyApplication;

                if (safetyApplication == null)
                {
                    return ThrowOrReturnOnFailure(new Exception(string.Format("RootElement of opened '{0}' is not a '{1}'", docData.GetType().Name, typeof(SafetyApplication).Name)), (T)null, returnNullInsteadOfThrowException);
                }

                // The element may belong to another store than the opened document, so it is
                // looked up again by Id in the opened document's store. Opening the same file
                // twice gives the same element, and a stale copy is swapped for the live one.
                ModelElement resultModelElement = safetyApplication.Store.ElementDirectory.FindElement(modelElement.Id);

                if (resultModelElement == null)
                {
                    return ThrowOrReturnOnFailure(new Exception(string.Format("Opened file does not contain the searched '{0}'", typeof(ModelElement).Name)), (T)null, returnNullInsteadOfThrowException);
                }

                // An element with the same Id but of an unrelated type is reported as a failure
                // and not silently cast.
                T result = resultModelElement as T;

                if (result == null)
                {
                    return ThrowOrReturnOnFailure(new Exception(string.Format("Opened file does contain the searched '{0}', but its type '{1}' does not match '{2}'", typeof(ModelElement).Name, resultModelElement.GetType().Name, typeof(T).Name)), (T)null, returnNullInsteadOfThrowException);
                }

                return result;
            }
            catch (Exception ex)
            {
                // Every exception, including those made and thrown above, ends here, so the flag
                // alone decides whether the caller sees it.
                return ThrowOrReturnOnFailure(ex, (T)null, returnNullInsteadOfThrowException);
            }
        }

        /// <summary>
        /// Only these two file types have SafetyApplicationLanguageDocData behind them; opening any
        /// other type would not give the expected doc data.
        /// </summary>
        private static SafetyFileType[] SupportedFileTypesToOpen = new SafetyFileType[] { SafetyFileType.ApplicationLanguage, SafetyFileType.UserFB };

        /// <summary>
        /// The private implementation used to encapsulate the opening the doc data in the respective specialized implementations. 
        /// </summary>
        /// <param name="fileNode">The <see cref="SafetyFileNode"/> to get the doc data for.</param>
        /// <param name="returnNullInsteadOfThrowException">Used to indicate if an exception shall be thrown in case of error.</param>
        /// <returns>null or the <paramref name="fileNode"/>'s corresponding doc data.</returns>
        /// <exception cref="System.ArgumentNullException"></exception>
        private static SafetyApplicationLanguageDocData OpenDocDataInternal(SafetyFileNode fileNode, bool returnNullInsteadOfThrowException = false)
        {
            if (fileNode == null)
            {
                return ThrowOrReturnOnFailure(new ArgumentNullException("fileNode"), (SafetyApplicationLanguageDocData)null, returnNullInsteadOfThrowException);
            }

            if (!SupportedFileTypesToOpen.Contains(fileNode.Type))
            {
                return ThrowOrReturnOnFailure(new ArgumentException("'fileNode' seems to be not of a supported type."), (SafetyApplicationLanguageDocData)null, returnNullInsteadOfThrowException);
            }

            var helper = fileNode.GetDocumentManager();

            if (helper == null)
            {
                return ThrowOrReturnOnFailure(new ArgumentException(string.Format("Failed to get '{0}' from corresponding '{1}'", typeof(Microsoft.VisualStudio.Project.DocumentManager).Name, fileNode.GetType().Name)), (SafetyApplicationLanguageDocData)null, returnNullInsteadOfThrowException);
            }

            try
            {
                bool isOpen, isDirty, isOpenedByUs;
                uint docCookie;
                Microsoft.VisualStudio.Shell.Interop.IVsPersistDocData docData;

                helper.GetDocInfo(out isOpen, out isDirty, out isOpenedByUs, out docCookie, out docData);

                // A document that is already open with the right doc data is reused. Otherwise it
                // is opened, or reopened, through the document manager.
                if (!isOpen || docData == null || !(docData is SafetyApplicationLanguageDocData))
                {
                    System.IntPtr unknownDocData = System.IntPtr.Zero;
                    try
                    {
                        // An already loaded doc data is handed over as an IUnknown pointer so the
                        // editor binds to it and does not load the file again; Zero lets the
                        // manager load it.
                        unknownDocData = (docData != null) ? System.Runtime.InteropServices.Marshal.GetIUnknownForObject(docData) : IntPtr.Zero;
                        Microsoft.VisualStudio.Shell.Interop.IVsWindowFrame windowFrame = null;
                        Guid viewGuid = Microsoft.VisualStudio.VSConstants.LOGVIEWID_Primary;
                        // ShowNoActivate opens the window without moving focus away from the
                        // caller's view.
                        if (Microsoft.VisualStudio.ErrorHandler.Succeeded(helper.Open(ref viewGuid, unknownDocData, out windowFrame, Microsoft.VisualStudio.Project.WindowFrameShowAction.ShowNoActivate)))
                        {
                            // A failed Open keeps the earlier docData, which the type check below
                            // then turns into a failure.
                            helper.GetDocInfo(out isOpen, out isDirty, out isOpenedByUs, out docCookie, out docData);
                        }
                    }
                    finally
                    {
                        // GetIUnknownForObject adds a COM reference; releasing it here keeps the
                        // reference count balanced even when Open throws.
                        if (unknownDocData != IntPtr.Zero)
                        {
                            System.Runtime.InteropServices.Marshal.Release(unknownDocData);
                        }
                    }
                }

                var result = docData as SafetyApplicationLanguageDocData;

                if (result == null)
                {
                    return ThrowOrReturnOnFailure(new Exception(string.Format("Opened file is not represented by a '{0}'", typeof(SafetyApplicationLanguageDocData).Name)), (SafetyApplicationLanguageDocData)null, returnNullInsteadOfThrowException);
                }

                return result;
            }
            catch (Exception ex)
            {
                return ThrowOrReturnOnFailure(ex, (SafetyApplicationLanguageDocData)null, returnNullInsteadOfThrowException);
            }
        }

        /// <summary>
        /// A templatized method to return the given result or throw an exception depending on <paramref name="returnResultInsteadOfThrowException"/>.
        /// </summary>
        /// <typeparam name="T">The result type.</typeparam>
        /// <param name="ex">The <see cref="System.Exception" /> to be thrown if <paramref name="returnResultInsteadOfThrowException"/> is false.</param>
        /// <param name="result">The result known as the result of the computation, this produced the <paramref name="ex"/>.</param>
        /// <param name="returnResultInsteadOfThrowException">if set to <c>true</c> returns <paramref name="result"/> instead of throwing an exception.</param>
        /// <exception cref="System.Exception"></exception>
        private static T ThrowOrReturnOnFailure<T>(Exception ex, T result, bool returnResultInsteadOfThrowException)
        {
            if (returnResultInsteadOfThrowException)
            {
                return result;
            }
            else
            {
                // Throwing here resets the stack trace of exceptions caught from callees, which
                // are passed back into this method.
                throw ex;
            }
        }
    }
}
