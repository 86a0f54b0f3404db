// Stand-in for Microsoft.VisualStudio.Project.TrackDocumentsHelper of the managed project framework:
// passes file renames of a project on to the shell's document tracker (source control, open
// editors). Without the shell, or while tracker events are switched off, nothing is told.
using Microsoft.VisualStudio.Shell.Interop;

namespace Microsoft.VisualStudio.Project
{
    public class TrackDocumentsHelper
    {
        private readonly ProjectNode projectMgr;

        public TrackDocumentsHelper(ProjectNode project)
        {
            projectMgr = project;
        }

        private IVsTrackProjectDocuments2 Documents
            => (projectMgr.EventTriggeringFlag & ProjectNode.EventTriggering.DoNotTriggerTrackerEvents) != 0
                ? null
                : projectMgr.Site?.GetService(typeof(SVsTrackProjectDocuments)) as IVsTrackProjectDocuments2;

        public void OnItemRenamed(string strOldName, string strNewName, VSRENAMEFILEFLAGS flag)
        {
            IVsTrackProjectDocuments2 documents = Documents;
            if (documents == null) return;
            if ((flag & VSRENAMEFILEFLAGS.VSRENAMEFILEFLAGS_Directory) != 0)
                documents.OnAfterRenameDirectories(projectMgr, 1, new[] { strOldName }, new[] { strNewName }, new[] { VSRENAMEDIRECTORYFLAGS.VSRENAMEDIRECTORYFLAGS_NoFlags });
            else
                documents.OnAfterRenameFiles(projectMgr, 1, new[] { strOldName }, new[] { strNewName }, new[] { flag });
        }
    }
}
