/*
 * Moves IFileModel objects between files and memory streams. Load reads the file into a
 * MemoryStream, using FileToMemStream or a caller's delegate, then rewinds it and has a new T fill
 * itself through LoadFromMemoryStream. Save asks the model for SaveToMemoryStream and passes the
 * rewound stream to MemStreamToFile or a caller's writer. Both dispose the intermediate stream
 * when the call returns, and the delegate overloads fall back to the file-based defaults when
 * given null.
 */
using System;
using System.IO;

namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.FileModel
{
    public static class FileModelSerializingHelper
    {
        /// <summary>
        /// The caller owns the returned stream. Without the position reset, the next reader would
        /// start at the end that CopyTo leaves behind.
        /// </summary>
        public static MemoryStream FileToMemStream(string fileName)
        {
            MemoryStream memStream = new MemoryStream();

            // Read the file
            using (FileStream fs = new FileStream(fileName, FileMode.OpenOrCreate, FileAccess.Read))
            {
                // Copy content to stream
                fs.CopyTo(memStream);
            }

            // It's important to reset the position
            memStream.Position = 0;

            return memStream;
        }

        public static void MemStreamToFile(MemoryStream memStream, string filename)
        {
            // Save memory stream to file
            using (FileStream fs = new FileStream(filename, FileMode.Create, FileAccess.Write))
            {
                // WriteTo copies the whole buffer whatever Position is, and FileMode.Create
                // truncates an existing file first.
                memStream.WriteTo(fs);
            }
        }

        public static T Load<T>(string filename)
           where T : class, IFileModel, new()
        {
            return Load<T>(filename, null);
        }

        public static T Load<T>(string filename, Func<string, MemoryStream> fileToMemStreamDelegate)
            where T : class, IFileModel, new()
        {
            // Guard
            if (fileToMemStreamDelegate == null) return Load<T>(filename, FileToMemStream);

            // Init possible null return object
            T fileModel = default(T);

            // Read the file
            using (MemoryStream memStream = fileToMemStreamDelegate(filename))
            {
                // Don't forget resetting position
                memStream.Position = 0;

                // Implicitly convert the content to FileModel
                fileModel = MemStreamToFileModel<T>(memStream);

                // Return the FileModel
                return fileModel;
            }
        }

        public static void Save<T>(T fileModel, string filename)
           where T : class, IFileModel, new()
        {
            Save<T>(fileModel, filename, null);
        }

        public static void Save<T>(T fileModel, string filename, Action<MemoryStream, string> memStreamToFile)
            where T : class, IFileModel, new()
        {
            // Guard
            if (memStreamToFile == null)
            {
                // This recurses with the default writer. The return keeps the custom path from
                // running with a null delegate.
                Save<T>(fileModel, filename, MemStreamToFile);
                return;
            }

            // Perform the conversion to stream
            using (MemoryStream memStream = FileModelToMemStream<T>(fileModel))
            {
                // The stream is disposed as soon as the callback returns, so a custom writer must
                // finish with it inside the call and not keep it.
                memStreamToFile(memStream, filename);
            }
        }

        /// <summary>
        /// A null model is replaced by new T(), so saving null writes a default model instead of
        /// failing.
        /// </summary>
        private static MemoryStream FileModelToMemStream<T>(T fileModel)
            where T : class, IFileModel, new()
        {
            // Guard
            T lfileModel = fileModel ?? new T();

            MemoryStream memStream = lfileModel.SaveToMemoryStream();
            memStream.Position = 0;
            return memStream;
        }

        private static T MemStreamToFileModel<T>(MemoryStream stream)
            where T : class, IFileModel, new()
        {
            // Position is saved and restored in finally, so the caller's stream position is
            // unchanged even if LoadFromMemoryStream throws, while reading always starts at 0.
            long pos = stream.Position;

            try
            {
                // Always use the full SRS project
                stream.Position = 0;

                T srsProject = new T();
                srsProject.LoadFromMemoryStream(stream);
                return srsProject;
            }
            finally
            {
                stream.Position = pos;
            }
        }
    }
}
