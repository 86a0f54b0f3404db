// Stand-in for two of Visual Studio's services that the safety project asks its package for: the
// file change service (SVsFileChangeEx: advises of changes to files on disk, ignores and syncs
// files while the project writes them) and the query edit/save service (SVsQueryEditQuerySave: may
// a file be changed or saved; here: when it is not read-only). Written from the callers in 013.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Shell.Interop;

namespace Host
{
    /// <summary>
    /// File changes reach the sinks only when the host calls CheckFiles, which compares each
    /// advised file's last write time with the one it recorded; Visual Studio instead watches the
    /// disk and reports changes on its own, and it also supports directory advises, which here
    /// return E_NOTIMPL.
    /// </summary>
    public class FileChangeService : IVsFileChangeEx
    {
        private class Advise
        {
            public string File;
            public uint Flags;
            public IVsFileChangeEvents Sink;
            public DateTime Time;
        }

        private readonly Dictionary<uint, Advise> advises = new Dictionary<uint, Advise>();
        private readonly HashSet<string> ignored = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        private uint lastCookie;

        /// <summary>The files advised of, by cookie.</summary>
        public IEnumerable<string> AdvisedFiles { get { return advises.Values.Select(a => a.File); } }

        public int AdviseFileChange(string pszMkDocument, uint grfFilter, IVsFileChangeEvents pFCE, out uint pvsCookie)
        {
            pvsCookie = ++lastCookie;
            advises[pvsCookie] = new Advise { File = pszMkDocument, Flags = grfFilter, Sink = pFCE, Time = TimeOf(pszMkDocument) };
            return VSConstants.S_OK;
        }

        public int UnadviseFileChange(uint VSCOOKIE)
        {
            return advises.Remove(VSCOOKIE) ? VSConstants.S_OK : VSConstants.E_INVALIDARG;
        }

        public int SyncFile(string pszMkDocument)
        {
            foreach (Advise advise in advises.Values.Where(a => string.Equals(a.File, pszMkDocument, StringComparison.OrdinalIgnoreCase)))
                advise.Time = TimeOf(advise.File);
            return VSConstants.S_OK;
        }

        public int IgnoreFile(uint VSCOOKIE, string pszMkDocument, int fIgnore)
        {
            // The cookie is not read, so a file is ignored by its name for every advise on it.
            if (fIgnore != 0) ignored.Add(pszMkDocument); else ignored.Remove(pszMkDocument);
            return VSConstants.S_OK;
        }

        public int AdviseDirChange(string pszDir, int fWatchSubDir, IVsFileChangeEvents pFCE, out uint pvsCookie)
        {
            pvsCookie = 0;
            return VSConstants.E_NOTIMPL;
        }

        public int UnadviseDirChange(uint VSCOOKIE) { return VSConstants.E_NOTIMPL; }

        /// <summary>Tells the sinks of the files changed on disk since they were advised or synced (not the ignored ones).</summary>
        public void CheckFiles()
        {
            foreach (Advise advise in advises.Values.ToList())
            {
                DateTime time = TimeOf(advise.File);
                if (time == advise.Time || ignored.Contains(advise.File)) continue;
                advise.Time = time;
                uint change = (uint)(File.Exists(advise.File) ? _VSFILECHANGEFLAGS.VSFILECHG_Time : _VSFILECHANGEFLAGS.VSFILECHG_Del) & advise.Flags;
                if (change != 0) advise.Sink.FilesChanged(1, new[] { advise.File }, new[] { change });
            }
        }

        private static DateTime TimeOf(string file) { return File.Exists(file) ? File.GetLastWriteTimeUtc(file) : DateTime.MinValue; }
    }

    public class QueryEditQuerySave : IVsQueryEditQuerySave2
    {
        private static bool Writable(string[] files)
        {
            return files == null || files.All(f => !File.Exists(f) || (File.GetAttributes(f) & FileAttributes.ReadOnly) == 0);
        }

        public int QueryEditFiles(uint rgfQueryEdit, int cFiles, string[] rgpszMkDocuments, uint[] rgrgf, VSQEQS_FILE_ATTRIBUTE_DATA[] rgFileInfo, out uint pfEditVerdict, out uint prgfMoreInfo)
        {
            pfEditVerdict = (uint)(Writable(rgpszMkDocuments) ? tagVSQueryEditResult.QER_EditOK : tagVSQueryEditResult.QER_NoEdit_UserCanceled);
            prgfMoreInfo = pfEditVerdict == (uint)tagVSQueryEditResult.QER_EditOK ? 0u : (uint)tagVSQueryEditResultFlags.QER_ReadOnlyNotUnderScc;
            return VSConstants.S_OK;
        }

        public int QuerySaveFiles(uint rgfQuerySave, int cFiles, string[] rgpszMkDocuments, uint[] rgrgf, VSQEQS_FILE_ATTRIBUTE_DATA[] rgFileInfo, out uint pdwQSResult)
        {
            pdwQSResult = (uint)(Writable(rgpszMkDocuments) ? tagVSQuerySaveResult.QSR_SaveOK : tagVSQuerySaveResult.QSR_NoSave_Cancel);
            return VSConstants.S_OK;
        }

        public int QuerySaveFile(string pszMkDocument, uint rgf, VSQEQS_FILE_ATTRIBUTE_DATA[] pFileInfo, out uint pdwQSResult)
        {
            return QuerySaveFiles(0, 1, new[] { pszMkDocument }, null, pFileInfo, out pdwQSResult);
        }

        public int DeclareReloadableFile(string pszMkDocument, uint rgf, VSQEQS_FILE_ATTRIBUTE_DATA[] pFileInfo) { return VSConstants.S_OK; }
        public int DeclareUnreloadableFile(string pszMkDocument, uint rgf, VSQEQS_FILE_ATTRIBUTE_DATA[] pFileInfo) { return VSConstants.S_OK; }
        public int OnAfterSaveUnreloadableFile(string pszMkDocument, uint rgf, VSQEQS_FILE_ATTRIBUTE_DATA[] pFileInfo) { return VSConstants.S_OK; }
        public int IsReloadable(string pszMkDocument, out int pbResult) { pbResult = 1; return VSConstants.S_OK; }
        public int BeginQuerySaveBatch() { return VSConstants.S_OK; }
        public int EndQuerySaveBatch() { return VSConstants.S_OK; }
    }
}
