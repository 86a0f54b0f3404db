/*
 * Exercises the hash value model: a hand-built tree of HW and SW roots with leaves is hashed for
 * each definition, saved as a baseline file, read back and compared with a changed tree. Fill lays
 * out the same ids on every call, so a baseline and a later list can be matched by id. The
 * loaded-project tests drive HashValueDocData in the shell's order: LoadDocData, then
 * OnRegisterDocData with the project root, then RefreshData. The culture test puts the thread's
 * culture back in its finally block, so later tests on the same thread are not affected.
 */
using System;
using System.IO;
using System.Linq;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.HashValueCalculation;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Shell.Interop;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.FileModel;
using Tests.Project013;
using Xunit;

namespace Tests.Content013
{
    // The hash values of a project. The document (HashValueDocData, a VS doc data) hands the
    // project's tree to HashValueList and HashValueDefinitions: the test builds the tree as
    // HashValueList.Load appends it (roots HW/SW, leaves with values), calculates the hashes for each
    // definition, writes the baseline file, reads it back and merges and compares a changed project.
    public class HashValueTests
    {
        // A project's tree, as HashValueList.Load lays it out.
        private static void Fill(HashValueList list, uint watchdog, bool withGroup, bool withNewDevice)
        {
            // Both roots are given the list's GetSelectedDefinition, and every caller selects a
            // definition on the list before calling Fill.
            var hw = new ListItemRoot(null, HashValueListCategory.HW.ToString(), "Hardware", false, null, HashValueListCategory.HW, list.GetSelectedDefinition, "All hardware relevant information", false);
            list.Add(hw);
            // Each leaf names its parent, and the tests look up the ids this yields: this device
            // is "HW_1", and its children are "HW_1_A" and "HW_1_W".
            var device = new ListItemLeaf(hw, "_1", "Axis1.sds", false, null, "Alias device");
            list.Add(device);
            list.Add(new ListItemLeaf(device, "_A", "Safe Address", true, 42, "Safe Address of the Safety Alias Device"));
            // The watchdog is the only value that differs between the calls. Changing it from 100
            // to 200 is the change expected to alter HW_1_W and HW but leave HW_1_A alone.
            list.Add(new ListItemLeaf(device, "_W", "Watchdog", true, watchdog, "Watchdog of the Safety Alias Device"));
            // HW_2 is absent from a baseline filled without it, so after MergeMissing it shows as
            // New.
            if (withNewDevice)
                list.Add(new ListItemLeaf(hw, "_2", "Axis2.sds", true, "new", "Alias device"));
            var sw = new ListItemRoot(null, HashValueListCategory.SW.ToString(), "Software", false, null, HashValueListCategory.SW, list.GetSelectedDefinition, "All software relevant information", false);
            list.Add(sw);
            // Filling without the group and then merging a baseline that had it brings SW_T back
            // as Missing.
            if (withGroup)
                list.Add(new ListItemLeaf(sw, "_T", "TwinSAFE Group", true, "Group1", "All TwinSAFE Groups"));
        }

        /// <summary>
        /// Single throws unless the id occurs exactly once, so every lookup also checks that ids
        /// are unique.
        /// </summary>
        private static IListItem Item(HashValueList list, string id) => list.Single(i => i.Id == id);

        [Fact]
        public void HashesAreWrittenReadBackAndComparedWithAChangedProject()
        {
            // RefreshData(rebuildTree) and CreateBaseline of the document
            var definitions = new HashValueDefinitions();
            var list = new HashValueList(definitions);
            // A new HashValueDefinitions already holds a first definition, since First is used
            // without anything being added.
            list.SetSelectedDefinition(definitions.First());
            Fill(list, 100, true, false);
            // Each definition gets its own hashes over the same tree.
            foreach (var definition in definitions)
                list.CalculateHashes(null, definition);
            // BasedOnTree takes the list's items, and that copy is what the file keeps as the
            // baseline.
            definitions.BasedOnTree.CopyFrom(list);
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".shv");
            // The flag is set only around this Save and cleared right after, so later saves of
            // these definitions run without it.
            definitions.HandlingBaselineFile = true;
            FileModelSerializingHelper.Save(definitions, file);
            definitions.HandlingBaselineFile = false;

            HashValueDefinitions stored = FileModelSerializingHelper.Load<HashValueDefinitions>(file);
            Assert.Equal(list.Select(i => i.Id), stored.BasedOnTree.Select(i => i.Id));
            Assert.Equal(Item(list, "HW").HashValueString, Item(stored.BasedOnTree, "HW").HashValueString);
            // The length is checked on the value read back from the file, so the leaf hash
            // survives the round trip intact.
            Assert.Equal(64, Item(stored.BasedOnTree, "HW_1_W").HashValueString.Length);
            Assert.NotEqual(Item(list, "HW").HashValueString, Item(list, "SW").HashValueString);

            // the project changed: another watchdog, a new device, the group gone
            var current = new HashValueList(stored);
            current.SetSelectedDefinition(stored.First());
            Fill(current, 200, false, true);
            // The merge runs after Fill, so only ids missing from the fresh tree are taken from
            // the baseline, here SW_T.
            current.MergeMissing(stored.BasedOnTree);
            current.CalculateHashes(null, stored.First());

            Assert.Equal(ListItemExistence.New, Item(current, "HW_2").Existence);
            Assert.Equal(ListItemExistence.Missing, Item(current, "SW_T").Existence);
            // The safe address is 42 in both trees, so its hash matches. The watchdog went from
            // 100 to 200, so its hash and the HW root's hash differ.
            Assert.Equal(Item(stored.BasedOnTree, "HW_1_A").HashValueString, Item(current, "HW_1_A").HashValueString);
            Assert.NotEqual(Item(stored.BasedOnTree, "HW_1_W").HashValueString, Item(current, "HW_1_W").HashValueString);
            Assert.NotEqual(Item(stored.BasedOnTree, "HW").HashValueString, Item(current, "HW").HashValueString);
        }
    
        [Fact]
        public void AUserDefinitionHashesOnlyItsCheckedItemsAndKeepsItsChoiceInTheFile()
        {
            var definitions = new HashValueDefinitions();
            var list = new HashValueList(definitions);
            list.SetSelectedDefinition(definitions.First());
            Fill(list, 100, true, false);
            var user = new UserDefinedHashValueCollection("Addresses", "safe addresses only");
            definitions.Add(user);
            // The user definition is selected before the box is checked, so the check is recorded
            // on that definition and not on the default one.
            list.SetSelectedDefinition(user);
            Item(list, "HW_1_A").IsChecked = true;
            foreach (var definition in definitions)
                list.CalculateHashes(null, definition);

            // Under the user definition an unchecked leaf gets no hash at all.
            Assert.Equal(false, Item(list, "HW_1_W").IsChecked);
            Assert.Null(Item(list, "HW_1_W").HashValue);
            // HW has one checked and one unchecked leaf, so it reports null instead of true or
            // false.
            Assert.Null(Item(list, "HW").IsChecked);
            Assert.NotEqual(definitions.First().HashValueOfCompleteDefinition, user.HashValueOfCompleteDefinition);
            string userHash = user.HashValueOfCompleteDefinition;
            Assert.False(string.IsNullOrEmpty(userHash));

            // the document's Save: the choice is kept, the hashes follow from the project again
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".shv");
            // The file keeps the user's checked items. Hashes are worked out again from the tree
            // once the file is read back.
            FileModelSerializingHelper.Save(definitions, file);
            HashValueDefinitions stored = FileModelSerializingHelper.Load<HashValueDefinitions>(file);
            var storedUser = stored.OfType<UserDefinedHashValueCollection>().Single();
            Assert.Equal(user.Id, storedUser.Id);
            var current = new HashValueList(stored);
            current.SetSelectedDefinition(stored.First());
            // These are the same fill values as before saving, so the recalculated user hash can
            // only match if the checked item came back from the file.
            Fill(current, 100, true, false);
            foreach (var definition in stored)
                current.CalculateHashes(null, definition);
            Assert.Equal(userHash, storedUser.HashValueOfCompleteDefinition);
        }
    
        // Clone (the file model directory's copy for editing): the copy holds definitions of its own,
        // so renaming or checking in the copy leaves the original's definition, and its owner, as they were.
        [Fact]
        public void ACloneEditsItsOwnDefinitionsNotTheOriginals()
        {
            var definitions = new HashValueDefinitions();
            var user = new UserDefinedHashValueCollection("Addresses", "safe addresses only");
            definitions.Add(user);

            var clone = (HashValueDefinitions)definitions.Clone();
            var copy = clone.OfType<UserDefinedHashValueCollection>().Single();
            copy.Name = "Watchdogs";
            // SetIsChecked works by id alone, without any list, so the copy can hold a check for
            // an item the original never had.
            copy.SetIsChecked("HW_1_W", true);

            Assert.Equal(user.Id, copy.Id);
            // The original still belongs to the original definitions, so Clone did not move it
            // into the copy.
            Assert.Same(definitions, user.HashValueDefinitions);
            Assert.Equal("Addresses", user.Name);
            bool isChecked;
            user.GetIsChecked("HW_1_W", out isChecked);
            Assert.False(isChecked);
        }

        // Hash values in a loaded project: a .shv opened as the shell opens it through its editor (the
        // factory's doc data (HashValueEditorFactory.CreateDocData) loaded, registered with the
        // project, refreshed as its view refreshes it on open) lists the project's group and its
        // variables; its baseline written to a file; a variable deleted from the group and the
        // document refreshed: compared with the baseline the group's hashes differ and the
        // variable's row is unequal; pruned, the missing variable leaves the document.
        [Fact]
        public void TheDocumentListsTheProjectWritesItsBaselineComparesAndPrunes()
        {
            // Write returns the project file. Its folder holds the group, the .shv files and the
            // baseline, and the finally block deletes the whole folder.
            string file = SafetyProjects.Write("1.8.0.0", "Group1");
            string dir = Path.GetDirectoryName(file);
            try
            {
                // Group1's network gets an And block reading Door and writing Lamp, which are the
                // two variables the document is expected to list.
                Tests.Target013.VerifyProjectTests.WriteGroup(Path.Combine(dir, "Group1", "Group1.sal"), "safeAnd And1 Net1", "And1->AndIn1 = Door; And1->AndOut = Lamp", null);
                SafetyProjectNode project = SafetyProjects.Load(file);
                string shv = Path.Combine(dir, "Safety" + HashValueEditorFactory.Extension);
                // An empty definitions file is written first so that LoadDocData has something to
                // read.
                FileModelSerializingHelper.Save(new HashValueDefinitions(), shv);
                var doc = new HashValueDocData(project.Package, HashValueEditorFactory.GuidEditorFactory);
                Assert.Equal(VSConstants.S_OK, ((IVsPersistDocData)doc).LoadDocData(shv));
                // Registering with the project root comes before RefreshData, which builds the
                // tree from that project.
                Assert.Equal(VSConstants.S_OK, ((IVsPersistDocData)doc).OnRegisterDocData(1, project, VSConstants.VSITEMID_ROOT));
                doc.RefreshData(true, false);
                IListItem group = doc.HashValueList.Single(i => i.Name == "Group1" && i.Parent?.Id == "SW_T");
                // SingleOrDefault gives null once a variable has left the list. The id prefix
                // restricts the match to this group's variables.
                Func<string, IListItem> variable = name => doc.HashValueList.SingleOrDefault(i => i.Name == name && i.Parent?.Name == "Variables" && i.Id.StartsWith(group.Id));
                Assert.NotNull(variable("Door"));
                Assert.NotNull(variable("Lamp"));

                string baselineFile = Path.Combine(dir, "Baseline.shv");
                // CreateBaseline writes a file whose BasedOnTree has the same ids, in the same
                // order, as the document's list.
                doc.CreateBaseline(baselineFile);
                HashValueDefinitions baseline = FileModelSerializingHelper.Load<HashValueDefinitions>(baselineFile);
                Assert.Equal(doc.HashValueList.Select(i => i.Id), baseline.BasedOnTree.Select(i => i.Id));

                var model = ((Privalix.SALDesigner.TC3CustomCode.SafetyProject.ApplicationLanguageHandling.SafetyDsl)project.ApplicationLanguageHandler.ApplicationLanguage).GetModelByGroupName("Group1");
                // The deletion goes through a store transaction and only takes effect on Commit. A
                // transaction disposed without Commit is rolled back.
                using (var t = model.Store.TransactionManager.BeginTransaction("delete"))
                {
                    model.Variables.Single(v => v.Name == "Lamp").Delete();
                    t.Commit();
                }
                // After the refresh, Lamp stays in the list, marked Missing, instead of being
                // dropped.
                doc.RefreshData(true, false);
                Assert.Equal(ListItemExistence.Missing, variable("Lamp").Existence);
                Assert.True(doc.HasMissingItems());

                // The compare rows are built from the document's definitions and the baseline, and
                // are matched to list items by id.
                doc.HashValueCompareList.Load(doc.HashValueDefinitions, baseline);
                Func<IListItem, ListItemCompareBase> row = item => doc.HashValueCompareList.Single(r => r.Id == item.Id);
                // The group's row differs because one of its variables is gone, while Door's own
                // row still matches.
                Assert.False(row(group).ValuesAreEqual);
                Assert.False(row(variable("Lamp")).ValuesAreEqual);
                Assert.True(row(variable("Door")).ValuesAreEqual);

                // Prune removes only the Missing items, so Door stays and no missing items are
                // left.
                doc.Prune();
                Assert.Null(variable("Lamp"));
                Assert.NotNull(variable("Door"));
                Assert.False(doc.HasMissingItems());
                // reloaded, the list works on the document's new definitions
                Assert.Equal(VSConstants.S_OK, ((IVsPersistDocData)doc).ReloadDocData(0));
                Assert.Same(doc.HashValueDefinitions, doc.HashValueList.HashValueDefinitions);
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }

        // A function block's Map Diag row holds the block's map diagnosis flag (here set
        // unlike its map state), not its map state.
        [Fact]
        public void AFunctionBlocksMapDiagRowHoldsItsMapDiag()
        {
            string file = SafetyProjects.Write("1.8.0.0", "Group1");
            string dir = Path.GetDirectoryName(file);
            try
            {
                // The callback sets MapDiag opposite to MapState before the group is written, so
                // the two rows cannot hold the same value by chance.
                Tests.Target013.VerifyProjectTests.WriteGroup(Path.Combine(dir, "Group1", "Group1.sal"), "safeAnd And1 Net1", "And1->AndIn1 = Door", app =>
                {
                    var and1 = (FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlock)app.Networks.Single().FunctionBlocks.Single();
                    and1.MapDiag = !and1.MapState;
                });
                SafetyProjectNode project = SafetyProjects.Load(file);
                string shv = Path.Combine(dir, "Safety" + HashValueEditorFactory.Extension);
                FileModelSerializingHelper.Save(new HashValueDefinitions(), shv);
                var doc = new HashValueDocData(project.Package, HashValueEditorFactory.GuidEditorFactory);
                Assert.Equal(VSConstants.S_OK, ((IVsPersistDocData)doc).LoadDocData(shv));
                Assert.Equal(VSConstants.S_OK, ((IVsPersistDocData)doc).OnRegisterDocData(1, project, VSConstants.VSITEMID_ROOT));
                doc.RefreshData(true, false);

                IListItem mapState = doc.HashValueList.Single(i => i.Name == "Map State" && i.Parent?.Name == "And1");
                IListItem mapDiag = doc.HashValueList.Single(i => i.Name == "Map Diag" && i.Parent?.Name == "And1");
                Assert.Equal(!(bool)mapState.Value, mapDiag.Value);
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }

        // The timestamp of a file written under one culture reads back under another, and an
        // older file's date in the current culture keeps its day and month.
        [Fact]
        public void TheTimestampReadsBackUnderAnotherCulture()
        {
            // The current culture is kept so the finally block can put it back.
            var culture = System.Threading.Thread.CurrentThread.CurrentCulture;
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".shv");
            try
            {
                var stamp = new DateTime(2024, 5, 1, 10, 0, 0, DateTimeKind.Local);
                System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");
                FileModelSerializingHelper.Save(new HashValueDefinitions { Timestamp = stamp }, file);
                // Reading under de-DE a file written under en-US shows the stored timestamp does
                // not depend on the culture it was written in.
                System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
                Assert.Equal(stamp, FileModelSerializingHelper.Load<HashValueDefinitions>(file).Timestamp);

                var old = new System.Xml.XmlDocument();
                old.Load(file);
                // The attribute is rewritten with the current culture's default format, as in an
                // older file. Day and month are different numbers here, so reading them in the
                // wrong order would give a different value.
                old.DocumentElement.SetAttribute("Timestamp", stamp.ToString());
                old.Save(file);
                Assert.Equal(stamp, FileModelSerializingHelper.Load<HashValueDefinitions>(file).Timestamp);
            }
            finally
            {
                System.Threading.Thread.CurrentThread.CurrentCulture = culture;
                File.Delete(file);
            }
        }

        // HashValueDocData.Prune after a merge: the items gone from the project leave the list and
        // the file (the document's CanEdit answers the definitions' change query).
        [Fact]
        public void PruningDropsTheMissingItemsFromListAndFile()
        {
            var definitions = new HashValueDefinitions();
            var list = new HashValueList(definitions);
            list.SetSelectedDefinition(definitions.First());
            Fill(list, 100, true, false);
            definitions.BasedOnTree.CopyFrom(list);
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".shv");
            FileModelSerializingHelper.Save(definitions, file);

            HashValueDefinitions stored = FileModelSerializingHelper.Load<HashValueDefinitions>(file);
            // The stored definitions must accept changes before they can be pruned.
            stored.QueryCanChangeCallback = () => true;
            var current = new HashValueList(stored);
            current.SetSelectedDefinition(stored.First());
            Fill(current, 100, false, false);
            current.MergeMissing(stored.BasedOnTree);
            // After the merge the baseline copy includes SW_T again as Missing, so both the list
            // and the file hold it until the prune.
            stored.BasedOnTree.CopyFrom(current);
            Assert.Contains(current, i => i.Id == "SW_T");

            // The kept set holds every id that the current project still has.
            var keep = new System.Collections.Generic.HashSet<string>(current.Where(i => i.Existence != ListItemExistence.Missing).Select(i => i.Id));
            // The definitions and the list are pruned with the same set, so the saved file and the
            // list end up with the same ids.
            stored.Prune(keep);
            current.Prune(keep);
            Assert.DoesNotContain(current, i => i.Id == "SW_T");
            // SW_T was SW's only child, so SW is left with no children.
            Assert.Empty(Item(current, "SW").Children);
            FileModelSerializingHelper.Save(stored, file);
            Assert.Equal(current.Select(i => i.Id), FileModelSerializingHelper.Load<HashValueDefinitions>(file).BasedOnTree.Select(i => i.Id));
        }
    }
}
