/*
 * Starts the editor through EditorHost and drives its tree, buttons, grids and launcher by calling
 * private handlers by name, then checks what the form shows, keeps or saves. The saving tests
 * write to a new temporary folder with WriteFile and read the file back into a second editor made
 * by Open. Enter and Pick stand in for a user's typing and drop-down choice, and both end by
 * calling or letting run the table's own handlers. The launcher test finds its editor among
 * Application.OpenForms, so it notes the forms already open first.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace RenreTor.Tests
{
    public class FormTests
    {
        [Fact]
        public void EveryTableNodeMapsToItsTableAndBack()
        {
            OBLENOR form = EditorHost.Start();
            int mapped = 0;
            // walk starts as null so the lambda below can call itself on each node's children.
            Action<TreeNodeCollection> walk = null;
            walk = nodes =>
            {
                foreach (TreeNode node in nodes)
                {
                    NodeTable table = form.GetTableFromNode(node);
                    if (table != null)
                    {
                        // A table found from a node must lead back to that same node object, not
                        // just an equal one.
                        Assert.Same(node, form.GetNodeFromTable(table));
                        mapped++;
                    }
                    walk(node.Nodes);
                }
            };
            walk(EditorHost.Get<TreeView>(form, "treeView1").Nodes);
            // all tables but the three shown with another one (sub-sequence, coordinated and priority min green)
            Assert.Equal(EditorHost.Get<List<NodeTable>>(form, "controls").Count - 3, mapped);
            form.Close();
        }

        [Fact]
        public void LevelTwoDisablesTheTransitPriorityTablesAndLevelThreeDoesNot()
        {
            foreach (int level in new[] { 2, 3 })
            {
                OBLENOR form = EditorHost.Start(level);
                // At level 2 only the grids of these two transit tables are disabled; the preempt
                // inputs grid stays enabled at both levels.
                Assert.Equal(level == 3, EditorHost.Get<NodeTable>(form, "TransitPriorityTable").Grid.Enabled);
                Assert.Equal(level == 3, EditorHost.Get<NodeTable>(form, "TransitDetectorTable").Grid.Enabled);
                Assert.True(form.PreemptInputsTable.Grid.Enabled);
                form.Close();
            }
        }

        [Fact]
        public void LauncherGivesTheLevelOfItsArgumentAndDisposesTheClosedEditor()
        {
            List<Form> before = new List<Form>();
            foreach (Form f in Application.OpenForms)
                before.Add(f);
            // After Main returns, the loop below waits up to 500 × 20 ms = 10 s for a visible
            // OBLENOR that was not open before the call.
            typeof(GUILauncher).GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static)
                .Invoke(null, new object[] { new[] { "-L2" } });
            OBLENOR form = null;
            for (int i = 0; i < 500 && form == null; i++)
            {
                System.Threading.Thread.Sleep(20);
                foreach (Form f in Application.OpenForms)
                    if (f is OBLENOR && f.Visible && !before.Contains(f)) form = (OBLENOR)f;
            }
            Assert.NotNull(form);
            Assert.Equal(2, form.Level);
            // Close goes through Invoke so it runs on the thread that owns the form.
            form.Invoke((MethodInvoker)form.Close);
            // Waits up to another 10 s for the closed editor to be disposed.
            for (int i = 0; i < 500 && !form.IsDisposed; i++)
                System.Threading.Thread.Sleep(20);
            Assert.True(form.IsDisposed);   // while GDI+ lives: Mono's finalizer would lay the form out at exit
        }

        [Fact]
        public void DiagramAndMessageButtonsShowAndHideTheirPanels()
        {
            OBLENOR form = EditorHost.Start();
            Panel diagram = EditorHost.Get<Panel>(form, "panel1"), messages = EditorHost.Get<Panel>(form, "panel3");
            // The message panel's height before any click counts as its collapsed height.
            int collapsed = messages.Height;
            // Each click of button1 toggles the diagram panel, so two clicks hide it and show it
            // again.
            EditorHost.Call(form, "button1_Click", form, EventArgs.Empty);
            Assert.Equal(0, diagram.Height);
            EditorHost.Call(form, "button1_Click", form, EventArgs.Empty);
            Assert.True(diagram.Height > 0);
            EditorHost.Call(form, "button3_Click", form, EventArgs.Empty);
            Assert.True(messages.Height > collapsed);
            EditorHost.Call(form, "button3_Click", form, EventArgs.Empty);
            Assert.True(messages.Height <= collapsed);
            form.Close();
        }

        [Fact]
        public void PreviewButtonOnlyWithAHostThatHandlesIt()
        {
            OBLENOR form = EditorHost.Start();
            Assert.False(EditorHost.Get<Button>(form, "previewButton").Visible);
            form.Close();

            // Made without Start so the handler is on OnPreviewClicked before Show; the button is
            // expected visible only then.
            OBLENOR hosted = new OBLENOR();
            int clicks = 0;
            hosted.OnPreviewClicked += delegate { clicks++; };
            hosted.Show();
            Application.DoEvents();
            Button preview = EditorHost.Get<Button>(hosted, "previewButton");
            Assert.True(preview.Visible);
            preview.PerformClick();
            Assert.Equal(1, clicks);
            hosted.Close();
        }

        [Fact]
        public void PickedSignalGroupsAreKeptRenumberedAndSaved()
        {
            string dir = TempDir();
            OBLENOR form = EditorHost.Start();
            NodeTable clearance = EditorHost.Get<NodeTable>(form, "TrackClearanceTable");
            // Signal group 2 in the basic table is what the clearance drop-down then offers and
            // the pick below takes.
            Enter(form.BasicTable, 0, 0, "2");
            Pick(clearance, 0, 1, "2");
            Pick(form.PreemptInputsTable, 1, 0, "Checkin / Checkout");
            Assert.Equal("2", clearance.Grid[0, 1].Value);
            // Renumbering the signal group from 2 to 12 must carry over to the cell picked in the
            // clearance table.
            Enter(form.BasicTable, 0, 0, "12");
            Assert.Equal("12", clearance.Grid[0, 1].Value);
            Assert.True(form.WriteFile(dir, "a.rbc", false));
            form.Close();

            OBLENOR again = Open(dir, "a.rbc");
            Assert.Equal("12", EditorHost.Get<NodeTable>(again, "TrackClearanceTable").Grid[0, 1].Value);
            Assert.Equal("Checkin / Checkout", again.PreemptInputsTable.Grid[1, 0].Value);
            again.Close();
        }

        [Fact]
        public void TypedQueueValuesAreSavedAndReadBack()
        {
            string dir = TempDir();
            OBLENOR form = EditorHost.Start();
            NodeTable queue = EditorHost.Get<NodeTable>(form, "QueueDetectionTable");
            Enter(form.VehDetectorsTable, 2, 0, "5");   // detector 5 is the third one
            string[] typed = { "5", "12", "300", "1", "2", "3" };
            // Rows 0 to 5 of the first queue column take the typed values; "5" names the detector
            // entered above.
            for (int row = 0; row < typed.Length; row++)
                Enter(queue, 0, row, typed[row]);
            Enter(queue, 1, 0, "7");                    // no detector 7
            Assert.Equal("", queue.Grid[1, 0].Value);
            Assert.True(form.WriteFile(dir, "q.rbc", false));
            form.Close();

            OBLENOR again = Open(dir, "q.rbc");
            queue = EditorHost.Get<NodeTable>(again, "QueueDetectionTable");
            for (int row = 0; row < typed.Length; row++)
                Assert.Equal(typed[row], queue.Grid[0, row].Value);
            again.Close();
        }

        /// <summary>Types text into a cell and leaves it, as the user does.</summary>
        internal static void Enter(NodeTable table, int col, int row, string text)
        {
            // The cell is made current first, as it is while a user types in it.
            table.Grid.CurrentCell = table.Grid[col, row];
            table.Grid[col, row].Value = text;
            EditorHost.Call(table, "grid_CellEndEdit", table.Grid, new DataGridViewCellEventArgs(col, row));
        }

        /// <summary>Enters a drop-down cell (its list opens with the focus), picks an item of the list and leaves it, as the user does.</summary>
        internal static void Pick(NodeTable table, int col, int row, string item)
        {
            // Moving to the next row and back enters the cell anew so its list opens; row + 1 must
            // exist in the grid.
            table.Grid.CurrentCell = table.Grid[col, row + 1];
            table.Grid.CurrentCell = table.Grid[col, row];
            ListBox list = EditorHost.Get<ListBox>(table, "sgList");
            list.Focus();         // a click in the list
            list.SelectedItem = item;
            table.Grid.Focus();   // leaving the list
            // DoEvents lets the focus changes' events run before the caller reads the cell.
            Application.DoEvents();
        }

        internal static OBLENOR Open(string dir, string name)
        {
            OBLENOR form = EditorHost.Start();
            // openFile reads the path and name set here, and must report success.
            form.PathName = dir;
            form.FileName = name;
            Assert.True(form.openFile());
            return form;
        }

        internal static string TempDir()
        {
            // A random name gives a new folder on each call, so tests do not share files.
            string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(dir);
            return dir;
        }
    }
}
