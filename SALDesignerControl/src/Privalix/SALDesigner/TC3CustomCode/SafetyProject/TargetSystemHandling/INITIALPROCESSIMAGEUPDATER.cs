/*
 * Abstract base for process image updaters, with nested helpers that take a snapshot of TwinCAT
 * variable links and later create them again. LinkBackup records one link's target path, offsets
 * and size, and LinkBackupCollection holds one LinkBackup per link of a variable. VarBackup
 * captures a variable's name, type, bit size and links, and recurses into its child variables.
 * Restore walks the same tree against a live variable and adds back only links that are not
 * already present.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Xml;

using TCatSysManagerLib;
using EnvDTE;
using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.TextManager.Interop;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling
{
    public abstract class InitialProcessImageUpdater
    {
        public abstract void AnalyzeCurrentProcessImage();
        public abstract void UpdateLinks();

        protected class LinkBackupCollection : List<LinkBackup>
        {
            /// <summary>
            /// Takes a snapshot of every link of the variable, using indices 0 to LinkCount - 1; a
            /// variable with no links gives an empty collection.
            /// </summary>
            public static LinkBackupCollection Create(ITcVariable2 tcVariable)
            {
                if (null == tcVariable)
                {
                    throw new ArgumentNullException("tcVariable");
                }

                LinkBackupCollection linkBackups = new LinkBackupCollection();
                for (int i = 0; i < tcVariable.LinkCount; i++)
                {
                    linkBackups.Add(LinkBackup.Create(tcVariable, i));
                }
                return linkBackups;
            }

            /// <summary>
            /// Each backup is restored in order, and a failure inside one backup is absorbed there,
            /// so it does not stop the rest.
            /// </summary>
            public void Restore(ITcVariable2 tcVariable)
            {
                if (null == tcVariable)
                {
                    throw new ArgumentNullException("tcVariable");
                }

                foreach (LinkBackup lb in this)
                {
                    lb.Restore(tcVariable);
                }
            }
        }

        protected class LinkBackup
        {
            public string Path { get; private set; }
            public int Offs { get; private set; }
            public int OffsVar { get; private set; }
            public int Size { get; private set; }

            private LinkBackup(string path, int offs, int offsVar, int size)
            {
                this.Path = path;
                this.Offs = offs;
                this.OffsVar = offsVar;
                this.Size = size;
            }

            /// <summary>
            /// Reads the target path and the offset/size triple of the link at linkNo, which is a
            /// zero-based index.
            /// </summary>
            public static LinkBackup Create(ITcVariable2 tcVariable, int linkNo)
            {
                if (null == tcVariable)
                {
                    throw new ArgumentNullException("tcVariable");
                }

                String path = tcVariable.GetPathOfLinkedVariable(linkNo);
                int offs, offsVar, size;
                tcVariable.GetLinkedVariableOffsSize(linkNo, out offs, out offsVar, out size);
                return new LinkBackup(path, offs, offsVar, size);
            }

            public void Restore(ITcVariable2 tcVariable)
            {
                if (null == tcVariable)
                {
                    throw new ArgumentNullException("tcVariable");
                }

                // Skipping an identical existing link avoids adding a duplicate when the variable
                // still has that link.
                if (!this.LinkAlreadyExists(tcVariable))
                {
                    try
                    {
                        // Any exception from adding the link is caught and ignored, which leaves
                        // only this backup unrestored.
                        tcVariable.AddLinkToVariable(this.Path, this.Offs, this.OffsVar, this.Size);
                    }
                    catch (Exception) { }
                }
            }

            private bool LinkAlreadyExists(ITcVariable2 tcVariable)
            {
                if (null == tcVariable)
                {
                    throw new ArgumentNullException("tcVariable");
                }

                // A link counts as existing only if path, offset, variable offset and size all
                // match; a link with the same path but different offsets does not count.
                for (int i = 0; i < tcVariable.LinkCount; i++)
                {
                    if (tcVariable.GetPathOfLinkedVariable(i) == this.Path)
                    {
                        // also check other values
                        int offs, offsVar, size ;
                        tcVariable.GetLinkedVariableOffsSize(i, out offs, out offsVar, out size);

                        if (offs == this.Offs && offsVar == this.OffsVar && size == this.Size)
                        {
                            return true;
                        }
                    }
                }
                return false;
            }
        }

        protected class VarBackup
        {
            public string Name { get; private set; }
            public int Position { get; private set; }
            public string DataType { get; private set; }
            public int Size { get; private set; }

            public List<VarBackup> SubVars { get; private set; }
            public LinkBackupCollection LinkBackups { get; private set; }

            /// <summary>
            /// Builds the snapshot recursively. position is the 1-based child index under the
            /// parent, which Restore later uses to find the matching child.
            /// </summary>
            public VarBackup(ITcVariable2 tcVariable, int position)
            {
                if (null == tcVariable)
                {
                    throw new ArgumentNullException("tcVariable");
                }

                ITcSmTreeItem7 item = tcVariable as ITcSmTreeItem7;
                Name = item.Name;
                Position = position;

                // Extract the data type from xml
                try
                {
                    // Type and bit size are read from the item's XML. A missing or unparsable node
                    // leaves DataType null or Size 0, and any exception resets both.
                    XmlDocument xmlDocument = new XmlDocument();
                    xmlDocument.LoadXml(item.ProduceXml(true));
                    XmlText dataType = xmlDocument.SelectSingleNode("/TreeItem/VarDef/VarType/text()") as XmlText;
                    if (null != dataType)
                    {
                        DataType = dataType.Value;
                    }
                    XmlText bitSize = xmlDocument.SelectSingleNode("/TreeItem/VarDef/VarBitSize/text()") as XmlText;
                    int iBitSize;
                    if (null != bitSize && int.TryParse(bitSize.Value, out iBitSize))
                    {
                        Size = iBitSize;
                    }
                }
                catch
                {
                    DataType = null;
                    Size = 0;
                }

                LinkBackups = LinkBackupCollection.Create(tcVariable);

                SubVars = new List<VarBackup>();
                // Children are indexed from 1 to ChildCount. Only children that are variables are
                // captured, but each one keeps its original index, so gaps are possible.
                for (int i = 1; i <= item.ChildCount; i++)
                {
                    ITcVariable2 subVar = item[i] as ITcVariable2;
                    if (null != subVar)
                    {
                        SubVars.Add(new VarBackup(subVar, i));
                    }
                }
            }

            /// <summary>
            /// Restores this variable's links, then pairs children by their saved position, skipping
            /// positions beyond the current child count.
            /// </summary>
            public virtual void Restore(ITcVariable2 tcVariable)
            {
                if (null == tcVariable)
                {
                    throw new ArgumentNullException("tcVariable");
                }

                // Restore links
                ITcSmTreeItem item = tcVariable as ITcSmTreeItem;
                LinkBackups.Restore(tcVariable);
                foreach (VarBackup subVarBackup in this.SubVars)
                {
                    // Adding or removing children can shift indices. A saved position past the
                    // current child count is skipped, and a child found at that index is restored
                    // whatever its name.
                    if (subVarBackup.Position > item.ChildCount)
                    {
                        continue;
                    }
                    ITcVariable2 subvar = item[subVarBackup.Position] as ITcVariable2;
                    if (null != subvar)
                    {
                        subVarBackup.Restore(subvar);
                    }
                }
            }

        }
    }
}
