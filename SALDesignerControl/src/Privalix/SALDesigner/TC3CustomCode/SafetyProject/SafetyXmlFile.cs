using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using Microsoft.VisualStudio.Project;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject
{
    /// <summary>
    /// Reads, writes and finds the XML files the project's handlers keep (group configurations,
    /// data types, lookup tables, multi setting, alias devices).
    /// </summary>
    internal static class SafetyXmlFile
    {
        internal delegate bool CoreSettingsReader(XmlDocument xdoc, out Version version);

        /// <summary>
        /// Reads the node's file; false where it does not exist or its core settings are refused.
        /// </summary>
        internal static bool TryRead(SafetyFileNode node, CoreSettingsReader tryLoadCoreSettings, out XmlDocument xdoc, out Version version)
        {
            version = null;
            xdoc = new XmlDocument();
            xdoc.XmlResolver = null;
            if (!File.Exists(node.Url))
            {
                return false;
            }
            xdoc.Load(node.Url);
            return tryLoadCoreSettings(xdoc, out version);
        }

        /// <summary>
        /// Writes what toXml puts in a memory stream to the file, which is touched only then.
        /// </summary>
        internal static void Write(Action<MemoryStream> toXml, string filename, FileMode fileMode = FileMode.Create)
        {
            using (MemoryStream memStream = new MemoryStream())
            {
                toXml(memStream);
                byte[] bytes = memStream.ToArray();
                using (FileStream fileStream = new FileStream(filename, fileMode, FileAccess.Write))
                {
                    fileStream.Write(bytes, 0, bytes.Length);
                }
            }
        }

        /// <summary>
        /// Writes the node's file while the node ignores changes of it.
        /// </summary>
        internal static void Save(SafetyFileNode node, Action<MemoryStream> toXml)
        {
            node.IgnoreItemFileChanges(true);
            try
            {
                Write(toXml, node.Url);
            }
            finally
            {
                node.IgnoreItemFileChanges(false);
            }
        }

        /// <summary>
        /// The file nodes of the type below parent, in tree order.
        /// </summary>
        internal static IEnumerable<SafetyFileNode> FileNodes(HierarchyNode parent, SafetyFileType type)
        {
            for (HierarchyNode child = parent.FirstChild; child != null; child = child.NextSibling)
            {
                SafetyFileNode fileNode = child as SafetyFileNode;
                if (fileNode != null && fileNode.Type == type)
                {
                    yield return fileNode;
                }
                foreach (SafetyFileNode descendant in FileNodes(child, type))
                {
                    yield return descendant;
                }
            }
        }
    }
}
