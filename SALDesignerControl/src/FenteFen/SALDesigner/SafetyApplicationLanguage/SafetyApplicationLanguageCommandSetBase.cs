namespace FenteFen.SALDesigner.SafetyApplicationLanguage {
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.Design;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;
    using Microsoft.VisualStudio.Modeling;
    using Microsoft.VisualStudio.Modeling.Design;
    using Microsoft.VisualStudio.Modeling.Diagrams;
    using Microsoft.VisualStudio.Modeling.Shell;
    using Microsoft.VisualStudio.Modeling.Validation;
    using Microsoft.VisualStudio.Project;
    using Microsoft.VisualStudio.Shell;
    using Microsoft.VisualStudio.Shell.Interop;
    using Microsoft.VisualStudio.TextTemplating.VSHost;
    using DslModeling = global::Microsoft.VisualStudio.Modeling;
    using DslDesign = global::Microsoft.VisualStudio.Modeling.Design;
    using DslShell = global::Microsoft.VisualStudio.Modeling.Shell;
    using DslDiagrams = global::Microsoft.VisualStudio.Modeling.Diagrams;

    /// <summary>
    /// Base class for the SafetyApplicationLanguage's <see cref="CommandSet"/> implementation.
    /// </summary>
    internal abstract class SafetyApplicationLanguageCommandSetBase : CommandSet {
        #region Constructor
        #region Base overrides
        /// <summary>
        /// Constructor for the SafetyApplicationLanguage <see cref="CommandSet"/>.
        /// </summary>
        /// <param name="serviceProvider">Value for <see cref="CommandSet.ServiceProvider"/> property.</param>
        protected SafetyApplicationLanguageCommandSetBase(IServiceProvider serviceProvider)
            : base(serviceProvider) {
        }
        #endregion
        #endregion

        /// <summary>
        /// Registers the command set menu items.
        /// </summary>
        protected override IList<MenuCommand> GetMenuCommands() {
            // The base command list is kept and extended, so the inherited commands remain
            // registered alongside the two validation commands.
            IList<MenuCommand> commands = base.GetMenuCommands();

            MenuCommand command = 
                new DynamicStatusMenuCommand(this.OnStatusValidateModel, this.OnMenuValidateModel,
                    CommonModelingCommands.ValidateModel);
            commands.Add(command);

            command = new DynamicStatusMenuCommand(this.OnStatusValidate, this.OnMenuValidate,
                    CommonModelingCommands.Validate);
            commands.Add(command);

            return commands;
        }

        #region validate model
        /// <summary>
        /// Model validation is always offered, even with no document. OnMenuValidateModel does the
        /// null checks when the command runs.
        /// </summary>
        internal virtual void OnStatusValidateModel(object sender, EventArgs e) {
            (sender as MenuCommand).Enabled = (sender as MenuCommand).Visible = true;
        }

        internal virtual void OnMenuValidateModel(object sender, EventArgs e) {
            // The current document can be some other kind or none at all, in which case this is
            // null, or it can be open without a store. In either case nothing is validated.
            if (this.CurrentSafetyApplicationLanguageDocData != null && this.CurrentSafetyApplicationLanguageDocData.Store != null) {

                this.CurrentSafetyApplicationLanguageDocData.ValidationController.Validate(this.CurrentSafetyApplicationLanguageDocData.GetAllElementsForValidation(),
                    ValidationCategories.Menu);
            }
        }

        #endregion

        #region validate
        /// <summary>
        /// The command starts hidden and becomes visible once any selected object resolves to a
        /// model element. An empty selection, or one holding only non-element objects, keeps it
        /// hidden.
        /// </summary>
        internal virtual void OnStatusValidate(object sender, EventArgs e) {
            MenuCommand menuCommand = sender as MenuCommand;
            menuCommand.Visible = menuCommand.Enabled = false;
            foreach (object selectedObject in this.CurrentSelection) {
                if (GetValidationTarget(selectedObject) != null) {
                    menuCommand.Visible = menuCommand.Enabled = true;
                    break;
                }
            }
        }

        internal virtual void OnMenuValidate(object sender, EventArgs e) {
            if (this.CurrentSafetyApplicationLanguageDocData != null && this.CurrentSafetyApplicationLanguageDocData.Store != null) {
                List<ModelElement> validationList = new List<ModelElement>();
                // The walker follows embedding links only, so it collects each target together
                // with the elements it embeds, and the visitor appends every visited element to
                // validationList.
                DepthFirstElementWalker walker = new DepthFirstElementWalker(new ValidateCommandVisitor(validationList), new EmbeddingVisitorFilter(), true);

                foreach (object selectedObject in this.CurrentSelection) {
                    ModelElement validationTarget = GetValidationTarget(selectedObject);
                    // A target already collected as part of an earlier selection's embedded tree
                    // is skipped, so selecting a parent and its child does not walk the child
                    // twice.
                    if (validationTarget != null && !validationList.Contains(validationTarget)) {
                        walker.DoTraverse(validationTarget);
                    }
                }
                // Validation runs even when validationList is empty, for example when no selected
                // object resolves to an element.
                this.CurrentSafetyApplicationLanguageDocData.ValidationController.Validate(validationList, ValidationCategories.Menu);
            }
        }
        #endregion

        /// <summary>
        /// Returns the validation target for a selected object. 
        /// For instance, if selectedObject is a diagram, then its model is the validation target.
        /// If selectedObject is a comment (shape or connector), this method returns null.
        /// </summary>
        /// <param name="selectedObject">The selected object.</param>
        /// <returns>The model element that is the target of validation.</returns>
        protected static ModelElement GetValidationTarget(object selectedObject) {
            ModelElement validationTarget = null;

            PresentationElement selectedPresentationElement = selectedObject as PresentationElement;

            if (selectedPresentationElement != null) {
                // A shape without a subject yields null, and such objects neither enable the
                // command nor get validated.
                if (selectedPresentationElement.Subject != null) {
                    validationTarget = selectedPresentationElement.Subject;
                }
            } else {
                // Objects that are neither presentation nor model elements become null through the
                // as cast.
                validationTarget = selectedObject as ModelElement;
            }

            return validationTarget;
        }

        /// <summary>
        /// Property to access the current document data.
        /// </summary>
        protected SafetyApplicationLanguageDocData CurrentSafetyApplicationLanguageDocData {
            get {
                // The result is null when the active document is not this designer's document
                // type.
                return this.MonitorSelection.CurrentDocument as SafetyApplicationLanguageDocData;
            }
        }

        /// <summary>
        /// Property to access the current document view.
        /// </summary>
        protected SafetyApplicationLanguageDocView CurrentSafetyApplicationLanguageDocView {
            get {
                // The result is null when the active view belongs to another editor.
                return this.MonitorSelection.CurrentDocumentView as SafetyApplicationLanguageDocView;
            }
        }

        /// <summary>
        /// DepthFirstElementWalker.IElementVisitor that creates a list of elements for validation.
        /// </summary>
        /// <remarks>
        /// This is a class, not a struct, because DepthFirstElementWalker keeps a ref to the visitor.
        /// </remarks>
        protected sealed class ValidateCommandVisitor : IElementVisitor {
            private IList<ModelElement> validationList;
            /// <summary>
            /// Constructor for ValidateCommandVisitor.
            /// </summary>
            /// <param name="elementList">The list of elements being collected to validate.</param>
            public ValidateCommandVisitor(IList<ModelElement> elementList) {
                this.validationList = elementList;
            }

            public void StartTraverse(ElementWalker walker) {
                // No operation.
            }
            public void EndTraverse(ElementWalker walker) {
                // No operation.
            }

            /// <summary>
            /// Returning true lets the walker continue into the embedded children of this element.
            /// </summary>
            public bool Visit(ElementWalker walker, ModelElement element) {
                this.validationList.Add(element);
                return true;
            }
        }

    }
}
