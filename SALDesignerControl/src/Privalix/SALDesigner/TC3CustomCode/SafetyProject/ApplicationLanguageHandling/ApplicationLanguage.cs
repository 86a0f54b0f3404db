using System;
using System.Collections.Generic;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.ApplicationLanguageHandling
{
    /// <summary>
    /// The programming language of a safety project's applications: the graphical editor's models
    /// (SafetyDsl) or SafetyC headers and sources (SafetyC). The ApplicationLanguageHandler holds
    /// one instance for its project.
    /// </summary>
    public abstract class ApplicationLanguage : IDisposable
    {
        protected SafetyProjectNode mSafetyProjectNode;

        /// <summary>
        /// eventArgs is the event that made the language (AppLangInitAdded when a project is
        /// opened), or null for a copy that fills itself.
        /// </summary>
        protected ApplicationLanguage(SafetyProjectNode spn, ApplicationLanguageChangedEventArgs eventArgs)
        {
            mSafetyProjectNode = spn;
        }

        public abstract ApplicationLanguageEnum Name { get; }

        public abstract bool CanCalculateProcessImageOrProjectCrc { get; }

        public virtual bool HasErrorListItems
        {
            get { return false; }
        }

        public virtual void ClearErrorListItems()
        {
        }

        public abstract List<string> GetAllApplicationNames();

        public abstract ushort GetGroupOrderIdByGroupFolderNodeId(uint groupFolderNodeId);

        internal abstract bool IsUpgradeableToNewFileFormat(SafetyFileNode safetyFileNode);

        internal abstract bool UpgradeAndWriteInNewFileFormat(SafetyFileNode safetyFileNode);

        /// <summary>
        /// Upgrades the loaded applications in memory; true if any changed.
        /// </summary>
        internal virtual bool PerformInMemoryUpgrade()
        {
            return false;
        }

        internal abstract void AdaptTemplate(string groupName);

        internal abstract void SetGroupInfo(string groupName);

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected abstract void Dispose(bool disposing);
    }
}
