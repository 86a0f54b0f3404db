using System;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.ApplicationLanguageHandling
{
    /// <summary>
    /// Holds the application language of a safety project, chosen by the project property
    /// ProgrammingLanguage, and keeps it and the target system's process image in step with the
    /// changes of the project's applications.
    /// </summary>
    public class ApplicationLanguageHandler
    {
        private readonly SafetyProjectNode mSafetyProjectNode;

        public event EventHandler<ApplicationLanguageChangedEventArgs> ApplicationLanguageHandlerChanged;

        /// <summary>
        /// Loads all applications of the project. The project property is read without spaces,
        /// so "Graphical Editor" names ApplicationLanguageEnum.GraphicalEditor.
        /// </summary>
        public ApplicationLanguageHandler(SafetyProjectNode spn)
        {
            mSafetyProjectNode = spn;

            string key = spn.GetProjectProperty(SafetyProjectFileConstants.ProgrammingLanguage, false).Replace(" ", string.Empty);
            ApplicationLanguageEnum applicationLanguageEnum = (ApplicationLanguageEnum)Enum.Parse(typeof(ApplicationLanguageEnum), key);
            var initArgs = new ApplicationLanguageChangedEventArgs(ApplicationLanguageChangedType.AppLangInitAdded, spn.Url);
            if (applicationLanguageEnum == ApplicationLanguageEnum.SafetyC)
            {
                this.ApplicationLanguage = new SafetyC(spn, initArgs);
            }
            else
            {
                this.ApplicationLanguage = new SafetyDsl(spn, initArgs);
            }

            // The handler subscribes to its own event first, so the language is updated before
            // any other listener sees the change.
            ApplicationLanguageHandlerChanged += ApplicationLanguageHandler_ApplicationLanguageHandlerChanged;
            // Files added to a group of the open project (the group's application) reach the
            // language; project files (data types, lookup tables) belong to no group.
            spn.ItemAdded += (sender, e) => { if (spn.NodeFromItemId(e.itemidAdded) is SafetyFileNode node && node.GroupNode != null) OnApplicationLanguageHandlerChanged(ApplicationLanguageChangedType.AppLangAdded, node.Url); };
        }

        public ApplicationLanguage ApplicationLanguage { get; private set; }

        public bool HasErrorListItems
        {
            get { return this.ApplicationLanguage.HasErrorListItems; }
        }

        public void ClearErrorListItems()
        {
            this.ApplicationLanguage.ClearErrorListItems();
        }

        public void OnApplicationLanguageHandlerChanged(ApplicationLanguageChangedType changedType, string filePath)
        {
            ApplicationLanguageHandlerChanged?.Invoke(this, new ApplicationLanguageChangedEventArgs(changedType, filePath));
        }

        public void OnApplicationLanguageHandlerChanged(ApplicationLanguageChangedType changedType, string filePath, string oldName, string newName)
        {
            ApplicationLanguageHandlerChanged?.Invoke(this, new ApplicationLanguageChangedEventArgs(changedType, filePath, oldName, newName));
        }

        private void ApplicationLanguageHandler_ApplicationLanguageHandlerChanged(object sender, ApplicationLanguageChangedEventArgs e)
        {
            SafetyDsl safetyDsl = this.ApplicationLanguage as SafetyDsl;
            SafetyC safetyC = this.ApplicationLanguage as SafetyC;
            switch (e.ChangedType)
            {
                case ApplicationLanguageChangedType.AppLangAdded:
                    if (safetyDsl != null) safetyDsl.Add(e);
                    if (safetyC != null) safetyC.Add(e);
                    break;
                case ApplicationLanguageChangedType.AppLangChanged:
                    // A changed model is loaded again without a new group order id.
                    if (safetyDsl != null)
                    {
                        safetyDsl.Remove(e.FilePath);
                        safetyDsl.Add(e.FilePath);
                    }
                    if (safetyC != null) safetyC.HandleAppLangChanged(e);
                    break;
                case ApplicationLanguageChangedType.AppLangRenamed:
                    if (safetyDsl != null)
                    {
                        safetyDsl.Remove(e.FilePath);
                        safetyDsl.Add(e.FilePath);
                    }
                    if (safetyC != null) safetyC.HandleAppLangRenamed(e);
                    break;
                case ApplicationLanguageChangedType.AppLangRemoved:
                    if (safetyDsl != null) safetyDsl.Remove(e.FilePath);
                    if (safetyC != null) safetyC.RemoveFiles(e);
                    break;
                default:
                    return;
            }

            // The process image links and the offline CRC follow the applications.
            var targetSystemHandler = mSafetyProjectNode.TargetSystemHandler;
            if (targetSystemHandler != null && targetSystemHandler.StoredTargetSystemConfig != null)
            {
                targetSystemHandler.StoredTargetSystemConfig.TargetSystemProcessImage.UpdateProcessImage(e);
                targetSystemHandler.StoredTargetSystemConfig.CalculateOfflineProjectCrc();
            }
        }
    }
}
