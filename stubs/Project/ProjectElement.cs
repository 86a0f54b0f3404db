// Stand-in for Microsoft.VisualStudio.Project.ProjectElement of the managed project framework:
// one item of the MSBuild project file (item type, include, metadata) behind a hierarchy node,
// or a virtual element that lives only in memory.
using System;
using System.Collections.Generic;
using System.IO;
using MSBuild = Microsoft.Build.Evaluation;

namespace Microsoft.VisualStudio.Project
{
    public class ProjectElement
    {
        private readonly ProjectNode itemProject;
        private MSBuild.ProjectItem item;
        private readonly bool isVirtual;
        private Dictionary<string, string> virtualProperties;

        /// <summary>Wraps an existing MSBuild item, or makes a virtual element when isVirtualNode is set.</summary>
        public ProjectElement(ProjectNode project, MSBuild.ProjectItem existingItem, bool isVirtualNode)
        {
            if (project == null) throw new ArgumentNullException(nameof(project));
            itemProject = project;
            item = existingItem;
            isVirtual = isVirtualNode;
            if (isVirtual) virtualProperties = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        }

        /// <summary>Adds a new item of the given type to the project file.</summary>
        public ProjectElement(ProjectNode project, string itemPath, string itemType)
        {
            if (project == null) throw new ArgumentNullException(nameof(project));
            if (string.IsNullOrEmpty(itemPath)) throw new ArgumentException(SR.GetString(SR.ParameterCannotBeNullOrEmpty), nameof(itemPath));
            if (string.IsNullOrEmpty(itemType)) throw new ArgumentException(SR.GetString(SR.ParameterCannotBeNullOrEmpty), nameof(itemType));
            itemProject = project;
            item = project.BuildProject.AddItem(itemType, MSBuild.ProjectCollection.Escape(ToIncludePath(itemPath)))[0];
            project.SetProjectFileDirty(true);
        }

        public MSBuild.ProjectItem Item => item;
        public bool IsVirtual => isVirtual;

        public string ItemName
        {
            get { return item != null ? item.ItemType : string.Empty; }
            set
            {
                if (item == null || item.ItemType == value) return;
                item.ItemType = value;
                itemProject.SetProjectFileDirty(true);
            }
        }

        public string GetMetadata(string attributeName)
        {
            if (isVirtual)
                return virtualProperties.TryGetValue(attributeName, out string v) ? v : string.Empty;
            if (item == null) return string.Empty;
            if (string.Equals(attributeName, ProjectFileConstants.Include, StringComparison.OrdinalIgnoreCase))
                return ToLocalPath(item.EvaluatedInclude);
            // In this stub BuildAction is read as plain metadata. The framework's GetMetadata
            // answers BuildAction with the item type instead.
            return item.GetMetadataValue(attributeName);
        }

        public void SetMetadata(string attributeName, string attributeValue)
        {
            if (isVirtual)
            {
                virtualProperties[attributeName] = attributeValue;
                return;
            }
            if (item == null) return;
            if (string.Equals(attributeName, ProjectFileConstants.Include, StringComparison.OrdinalIgnoreCase))
            {
                Rename(attributeValue);
                return;
            }
            // This stub writes metadata without first asking the project to check out its file,
            // and it does not treat BuildAction as the item type. The framework does both before
            // it changes the item.
            if (attributeValue == null) item.RemoveMetadata(attributeName);
            else item.SetMetadataValue(attributeName, attributeValue);
            itemProject.SetProjectFileDirty(true);
        }

        public void Rename(string newPath)
        {
            if (isVirtual || item == null) return;
            string escaped = MSBuild.ProjectCollection.Escape(ToIncludePath(newPath));
            if (item.UnevaluatedInclude == escaped) return;
            item.Rename(escaped);
            itemProject.ReEvaluateProjectFile();
            itemProject.SetProjectFileDirty(true);
        }

        public void RemoveFromProjectFile()
        {
            if (isVirtual || item == null) return;
            itemProject.BuildProject.RemoveItem(item);
            item = null;
            itemProject.SetProjectFileDirty(true);
        }

        /// <summary>The full path of the item, the include made absolute against the project folder.</summary>
        public string GetFullPathForElement()
        {
            string path = GetMetadata(ProjectFileConstants.Include);
            if (!Path.IsPathRooted(path)) path = Path.Combine(itemProject.ProjectFolder, path);
            return path;
        }

        public void RefreshProperties()
        {
            if (isVirtual || item == null) return;
            foreach (MSBuild.ProjectItem candidate in itemProject.BuildProject.GetItems(item.ItemType))
            {
                if (candidate.UnevaluatedInclude == item.UnevaluatedInclude)
                {
                    item = candidate;
                    return;
                }
            }
        }

        /// <summary>An include as a path of this machine (project files write '\\').</summary>
        internal static string ToLocalPath(string include)
            => Path.DirectorySeparatorChar == '\\' || include == null ? include : include.Replace('\\', Path.DirectorySeparatorChar);

        /// <summary>A relative path as the project file writes it.</summary>
        internal static string ToIncludePath(string path)
            => Path.DirectorySeparatorChar == '\\' || path == null ? path : path.Replace(Path.DirectorySeparatorChar, '\\');

        public override bool Equals(object obj)
        {
            if (!(obj is ProjectElement other)) return false;
            if (ReferenceEquals(this, other)) return true;
            if (isVirtual || other.isVirtual || item == null) return false;
            return item.Equals(other.item);
        }

        public override int GetHashCode() => item != null ? item.GetHashCode() : base.GetHashCode();
    }
}
