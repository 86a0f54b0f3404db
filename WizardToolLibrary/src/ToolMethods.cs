using System;
using System.Linq;
using EnvDTE;
using EnvDTE80;
using System.IO;
using System.Xml.XPath;

namespace WizardToolLibrary
{
    public class ToolMethods
    {
        /// <summary>
        /// Replaces msbuild project variables of the form $(VARIABLE)
        /// with environment variables of the form %VARIABLE%.
        /// </summary>
        /// <param name="input">The input string.</param>
        /// <returns></returns>
        public static string ResolveVisualStudioVariables(string input)
        {
            // Every ')' is replaced, not only those closing "$(": "$(A)\x(y)" becomes "%A%\x%y%"
            // before expansion. Names with no matching environment variable stay as %NAME%.
            if (input.Contains("$("))
            {
                input = input.Replace("$(", "%");
                input = input.Replace(')', '%');
                input = Environment.ExpandEnvironmentVariables(input);
            }
            return input;
        }

        /// <summary>
        /// Finds a project by name. Please note that the substring string is 
        /// searched in each project name and the first result is returned.
        /// This yields in valid results only in projects which have a unique
        /// naming convention.
        /// </summary>
        /// <param name="visualStudio">The active instance of visual studio.</param>
        /// <param name="subString">The substring which will searched in each
        /// project name.</param>
        /// <returns></returns>
        public static Project FindProject(DTE2 visualStudio, string subString)
        {
            if (visualStudio == null)
            {
                throw new ArgumentNullException("visualStudio");
            }

            // Name matching is a case-sensitive substring test and the first hit in solution order
            // wins: "App" also matches "AppTests".
            foreach (Project project in visualStudio.Solution.Projects)
            {
                if (project.Name.Contains(subString))
                {
                    return project;
                }
            }
            return null;
        }

        /// <summary>
        /// Finds a file in the projects File collection.
        /// </summary>
        /// <param name="project">The project to use.</param>
        /// <param name="fileName">The file name, including extension.</param>
        /// <returns>Null in the case that the file cannot be found, otherwise the VSProjectItem instance.</returns>
        public static dynamic FindFile(Project project, string fileName)
        {
            if (project == null)
            {
                throw new ArgumentNullException("project");
            }

            // Uses late binding on project.Object, so this works only for project types whose
            // automation object exposes Files (such as VC++ projects). For others it throws at
            // runtime. The name comparison is exact and case-sensitive.
            foreach (var file in ((dynamic)project.Object).Files)
            {
                string name = file.Name;
                if (name.Equals(fileName))
                {
                    return file;
                }
            }
            return null;
        }

        /// <summary>
        /// Finds a file in the projects File collection.
        /// </summary>
        /// <param name="project">The project to use.</param>
        /// <param name="fileName">The file name, including extension.</param>
        /// <returns>Null in the case that the file cannot be found, otherwise the VSProjectItem instance.</returns>
        public static string GetPathOfProjectFile(Project project, string fileName)
        {
            dynamic file = FindFile(project, fileName);
            if (file != null)
            {
                return file.FullPath;
            }
            return null;
        }

        /// <summary>
        /// Finds a file in the projects File collection.
        /// </summary>
        /// <param name="project">The project to use.</param>
        /// <param name="fileName">The file name, including extension.</param>
        /// <param name="throwException">Set to true if a FileNotFoundException shall be thrown in
        /// the case that the file coud not be found.</param>
        /// <returns>Null in the case that the file cannot be found, otherwise the VSProjectItem instance.</returns>
        public static dynamic FindFile(Project project, string fileName, bool throwException)
        {
            var result = FindFile(project, fileName);
            // Returning null is the default. An exception is raised only on request.
            if (result == null && throwException == true)
            {
                throw new FileNotFoundException("Cannot find the project file.", fileName);
            }
            return result;
        }

        /// <summary>
        /// Checks if the directory either doesn't exist or existst and
        /// is empty.
        /// </summary>
        /// <param name="path">The path to the directory.</param>
        /// <returns>Flag if the directory is empty or not existing in the
        /// file system.</returns>
        public static bool IsDirectoryNewOrEmpty(string path)
        {
            // A missing directory counts as empty, so the caller can create it.
            if (Directory.Exists(path))
            {
                if(!ToolMethods.IsDirectoryEmpty(path))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Checks if the given directory is empty or not.
        /// </summary>
        /// <param name="path">The path to the directory.</param>
        /// <returns>Flag if the directory is empty or not.</returns>
        public static bool IsDirectoryEmpty(string path)
        {
            return !System.IO.Directory.EnumerateFileSystemEntries(path).Any();
        }

        /// <summary>
        /// Expands the given path in the project, e.g. src\subsrc will
        /// add a new project folder to the project and create a subfolder
        /// also on disk.
        /// </summary>
        /// <param name="project">The project to use.</param>
        /// <param name="path">The path, e.g. src\subsrc</param>
        /// <param name="bCreateFolder">If set to true, new folders will be created also on disk.
        /// Otherwise only the project will be modified.</param>
        /// <returns>If no error occurs, the path is expanded and the destination
        /// project item will be returned, else null.</returns>
        public static ProjectItem GetProjectItem(Project project, string path, bool bCreateFolder)
        {
            string basedir = Path.GetDirectoryName(project.FullName);
            // Rooted paths are made relative by removing the project directory text. Matching is
            // case-sensitive, and every occurrence in the string is removed.
            if (Path.IsPathRooted(path)) path = path.Replace(basedir, "");
            string[] folders = path.Split(new char[] { '\\', Path.DirectorySeparatorChar }, StringSplitOptions.RemoveEmptyEntries);
            ProjectItems items = project.ProjectItems;
            ProjectItem parentItem = null;

            foreach (string folder in folders)
            {
                // Tracks the on-disk path alongside the project hierarchy so each created project
                // folder gets its matching directory.
                basedir = Path.Combine(basedir, folder);
                parentItem = null;
                foreach (ProjectItem item in items)
                {
                    if (item.Name.Equals(folder, StringComparison.OrdinalIgnoreCase))
                    {
                        parentItem = item;
                        break;
                    }
                }
                // Non-short-circuit '&', but both operands are plain bools, so the result is the
                // same as '&&'.
                if (parentItem == null & bCreateFolder)
                {
                    parentItem = items.AddFolder(folder, EnvDTE.Constants.vsProjectItemKindPhysicalFolder);
                    // The disk folder is created after the project folder. A directory that
                    // already exists is reused.
                    if (!Directory.Exists(basedir)) Directory.CreateDirectory(basedir);
                }
                if (parentItem == null)
                {
                    return null;
                }
                items = parentItem.ProjectItems;
            }

            // An empty path or one made only of separators returns null, because the loop never
            // runs.
            return parentItem;
        }

        public static ProjectItem FindItemInProject(Project project, string name)
        {
            return FindItem(project.ProjectItems, name);
        }

        /// <summary>
        /// Depth-first search that returns the first exact, case-sensitive name match. A match
        /// among a node's descendants is returned before its later siblings are checked.
        /// </summary>
        public static ProjectItem FindItem(ProjectItems items, string name)
        {
            if (items != null)
            {
                foreach (ProjectItem item in items)
                {
                    if (item.Name == name)
                    {
                        return item;
                    }
                    var itemByDepth = FindItem(item.ProjectItems, name);
                    if (itemByDepth != null)
                    {
                        return itemByDepth;
                    }
                }
            }
            return null;
        }
    }
}
