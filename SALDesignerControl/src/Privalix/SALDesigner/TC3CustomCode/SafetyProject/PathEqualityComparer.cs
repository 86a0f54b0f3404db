using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.VisualStudio.Project;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject
{
    /// <summary>
    /// A comparer that can be used to compare file paths such that equivalent but different paths are still
    /// recognized to be the same (e.g. "C:\Dir1\..\Foo.txt" and "C:\Foo.txt" with the second being the
    /// canonical variant of the first)
    /// </summary>
    public class PathEqualityComparer : IEqualityComparer<string>
    {
        /// <summary>
        /// Compares two paths for equality
        /// </summary>
        /// <param name="file1">A file path</param>
        /// <param name="file2">A file path</param>
        /// <returns>True if the two paths are considered the same</returns>
        /// <remarks>Not case sensitive</remarks>
        public bool Equals(string file1, string file2)
        {
            return NativeMethods.IsSamePath(file1, file2);
        }

        /// <summary>
        /// Computes a hash for a given file path.
        /// </summary>
        /// <param name="file">A file path</param>
        /// <returns>The hash value for the file path.</returns>
        /// <remarks>Files with a local absolute path are hashed by their lower-cased local path, all other absolute paths by the string that makes them up; paths that are not absolute hash to 0.</remarks>
        public int GetHashCode(string file)
        {
            // Null and empty paths share one hash, the hash of the empty string.
            if(file == null || file.Length == 0)
            {
                return String.Empty.GetHashCode();
            }

            Uri uri = null;

            try
            {
                // Strings that are not absolute URIs, such as relative paths, all hash to 0. This
                // keeps them in one bucket and leaves the decision to Equals.
                if (!Uri.TryCreate(file, UriKind.Absolute, out uri))
                {
                    return 0;
                }

                // If the item is a local file, it can be hashed according to its absolute path
                if (uri != null && uri.IsFile)
                {
                    // The trailing separator is trimmed and the path lower-cased, so "C:\Dir\" and
                    // "c:\dir" get the same hash.
                    return uri.LocalPath.TrimEnd(Path.DirectorySeparatorChar).ToLowerInvariant().GetHashCode();
                }

                // Absolute non-file URIs are hashed case-sensitively by the original string.
                return file.GetHashCode();
            }
            catch (UriFormatException)
            {
                return 0;
            }
        }
    }
}
