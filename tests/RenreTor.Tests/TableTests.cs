using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace RenreTor.Tests
{
    /// <summary>
    /// The tables as the form creates them, driven through their grids as the form does:
    /// a typed edit, a pick from a drop-down list, a tree check, a signal group renumbering, a save and an open.
    /// </summary>
    public class TableTests
    {
        /// <summary>Types text into a cell and ends the edit, as the user does.</summary>
        static void Type(DataGridViewExt g, int row, int col, string text)
        {
            g.CurrentCell = g[col, row];
            g.BeginEdit(true);
            g.EditingControl.Text = text;
            g.EndEdit();
        }

        /// <summary>Picks items in a drop-down cell: enters the cell (its list opens), selects in the list, leaves it.</summary>
        internal static void Pick(NodeTable t, int row, int col, params string[] items)
        {
            t.Grid.CurrentCell = t.Grid[col, row];
            ListBox list = EditorHost.Get<ListBox>(t, "sgList");
            bool focused = list.Focused;   // not always so under Xvfb
            list.SelectedItems.Clear();
            foreach (string s in items)
                list.SelectedItems.Add(s);
            t.Grid.Focus();
            if (!focused)
                EditorHost.Call(t, "listBox_OnLostFocus", list, EventArgs.Empty);
        }

        static NodeTable Table(OBLENOR form, string name)
        {
            return EditorHost.Get<List<NodeTable>>(form, "controls").Find(t => t.tableName == name);
        }

        static string Changes(OBLENOR form)
        {
            string s = "";
            foreach (NodeTable t in EditorHost.Get<List<NodeTable>>(form, "controls"))
                s += t.FindChanges();
            return s;
        }

        /// <summary>Saves through File > Save with the file name already chosen.</summary>
        static void Save(OBLENOR form, string path)
        {
            typeof(OBLENOR).GetField("pathName", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(form, Path.GetDirectoryName(path));
            typeof(OBLENOR).GetField("fileName", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(form, Path.GetFileName(path));
            EditorHost.Call(form, "saveFileToolStripMenuItem_Click", null, EventArgs.Empty);
        }

        static void SetSGs(OBLENOR form, int n)
        {
            for (int i = 0; i < n; i++)
                Type(form.BasicTable.Grid, 0, i, "" + (i + 1));
        }

        [Fact]
        public void TypedValueIsValidatedAndStored()
        {
            OBLENOR form = EditorHost.Start();
            DataGridViewExt g = form.BasicTable.Grid;
            Type(g, 2, 0, "300");   // Min Green: at most 255
            Type(g, 5, 1, "3.46");  // Yellow: tenths, at most 25.5
            Assert.Equal("255", g[0, 2].Value);
            Assert.Equal("3.5", g[1, 5].Value);
            Assert.Equal(255, form.BasicTable.MinGreen[0]);
            Assert.Equal(3.5, form.BasicTable.Yellow[1]);

            // in a drop-down table a typed cell is not copied into the cell selected next
            NodeTable tc = Table(form, "Track Clearance 1");
            Type(tc.Grid, 0, 2, "20");
            tc.Grid.CurrentCell = tc.Grid[3, 0];
            EditorHost.Call(tc, "grid_CellClick", tc.Grid, new DataGridViewCellEventArgs(0, 1));
            Assert.Equal("20", tc.Grid[2, 0].Value);
            Assert.Equal("", "" + tc.Grid[3, 0].Value);
            form.Dispose();
        }

        [Fact]
        public void TextTypedIntoACellReadFromAFileIsValidated()
        {
            string path = Path.Combine(Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "tables-" + Guid.NewGuid().ToString("N"))).FullName, "t.rbc");
            OBLENOR form = EditorHost.Start();
            SetSGs(form, 2);
            Save(form, path);
            EditorHost.Call(form, "openFile", path);   // the cells hold the numbers read
            DataGridViewExt g = form.BasicTable.Grid;
            Type(g, 4, 0, "abc");   // Max 1
            Type(g, 4, 1, "300");
            Assert.False(g.IsCurrentCellInEditMode);
            Assert.Equal("", g[0, 4].Value);
            Assert.Equal("255", g[1, 4].Value);
            form.Dispose();
        }

        [Fact]
        public void FindChangesIsEmptyAfterSaveAndOpenNamesAnEditAndRevertUndoesIt()
        {
            string dir = Path.Combine(Path.GetTempPath(), "tables-" + Guid.NewGuid().ToString("N"));
            string path = Path.Combine(Directory.CreateDirectory(dir).FullName, "t.rbc");
            OBLENOR form = EditorHost.Start();
            SetSGs(form, 2);
            Type(Table(form, "SC Communication").Grid, 0, 0, "7");       // stored only on saving
            form.GetPattern(8).Grid[0, 26].Value = "0.5";                // WF Delay of the custom pattern (a hidden row)
            NodeTable veh = Table(form, "Vehicle Detectors");
            Pick(veh, 7, 0, "2");
            Type(Table(form, "Overlaps").Grid, 0, 0, "41");
            Pick(Table(form, "Dwell"), 2, 0, "41");                       // Dwell Ovl SGs
            Save(form, path);
            Assert.Equal("", Changes(form));
            form.Dispose();

            OBLENOR other = EditorHost.Start();
            Assert.True((bool)EditorHost.Call(other, "openFile", path));
            Directory.Delete(dir, true);
            Assert.Equal("", Changes(other));
            Assert.Equal("2", Table(other, "Vehicle Detectors").Grid[0, 7].Value);   // the numbers came with the file
            Assert.Equal("2", other.ConflictPhasesTable.Grid.Columns[1].HeaderText);
            Assert.Equal("41", Table(other, "Dwell").Grid[0, 2].Value);

            Type(other.BasicTable.Grid, 2, 0, "12");
            Assert.Contains("Basic[2,0] : 12 -> 0", Changes(other));
            EditorHost.Call(other, "revertTables", false);
            Assert.Equal(0, other.BasicTable.MinGreen[0]);
            Assert.Equal("", Changes(other));
            other.Dispose();
        }

        [Fact]
        public void DropDownOffersItsListAndKeepsThePick()
        {
            OBLENOR form = EditorHost.Start();
            SetSGs(form, 4);
            VehDetectors veh = form.VehDetectorsTable;
            Pick(veh, 7, 0, "2", "4");
            veh.updateGrid();                        // what every menu and tree click does first to the current table
            Assert.Equal("2,4", veh.Grid[0, 7].Value);
            Assert.True(veh.Call[0][1] && veh.Call[0][3] && !veh.Call[0][0]);
            NodeTable overlaps = Table(form, "Overlaps");
            Pick(overlaps, 5, 0, "2");
            overlaps.updateGrid();
            Assert.Equal("2", overlaps.Grid[0, 5].Value);

            // a pick the next list depends on is stored at once
            NodeTable comm = Table(form, "SC Communication");
            Pick(comm, 1, 0, "SG Status");
            Assert.Equal(2, ((SCCommunication)comm).ConnectTo[0]);
            comm.Grid.CurrentCell = comm.Grid[0, 2];
            Assert.True(EditorHost.Get<ListBox>(comm, "sgList").Items.Contains("Out"));

            // the schedule's list opens on its pattern cells
            NodeTable schedule = form.PatternScheduleTable;
            schedule.Grid.CurrentCell = schedule.Grid[0, 2];
            Assert.True(EditorHost.Get<ListBox>(schedule, "sgList").Visible);
            form.Dispose();
        }

        [Fact]
        public void TreeUncheckHidesTableOrRowAndCheckShowsIt()
        {
            OBLENOR form = EditorHost.Start();
            TreeView tree = EditorHost.Get<TreeView>(form, "treeView1");
            TreeNode conflicts = form.GetChildNodeFromParent(tree.Nodes, "Base Timing\\Conflict SGs", "\\");
            TreeNode delayGreen = form.GetChildNodeFromParent(tree.Nodes, "Base Timing\\Overlaps\\Delay Green", "\\");
            NodeTable overlaps = Table(form, "Overlaps");

            conflicts.Checked = false;
            delayGreen.Checked = false;
            Assert.False(form.ConflictPhasesTable.Grid.Visible);
            Assert.False(overlaps.Grid.Rows[1].Visible);
            conflicts.Checked = true;
            delayGreen.Checked = true;
            Assert.True(form.ConflictPhasesTable.Grid.Visible);
            Assert.True(overlaps.Grid.Rows[1].Visible);

            // the balance rows are off in the editor, in the custom pattern too
            Assert.False(form.GetPattern(8).Grid.Rows[26].Visible);
            Assert.True(form.GetPattern(8).Grid.Rows[25].Visible);
            form.Dispose();
        }

        [Fact]
        public void GridsRaiseTheStandardFocusAndHeaderEvents()
        {
            OBLENOR form = EditorHost.Start();
            DataGridViewExt g = form.BasicTable.Grid;
            string log = "";
            g.GotFocus += delegate { log += "got "; };
            g.LostFocus += delegate { log += "lost "; };
            g.Focus();
            EditorHost.Get<TreeView>(form, "treeView1").Focus();
            Assert.Contains("got", log);
            Assert.Contains("lost", log);

            // a double click on a column header of the sequence: the handler runs once, and the table still toggles its barrier
            DataGridViewExt seq = form.SequenceTable.Grid;
            int raised = 0, divider = seq.Columns[0].DividerWidth;
            seq.ColumnHeaderMouseDoubleClick += delegate { raised++; };
            EditorHost.Call(seq, "OnColumnHeaderMouseDoubleClick",
                new DataGridViewCellMouseEventArgs(0, -1, 5, 5, new MouseEventArgs(MouseButtons.Left, 2, 5, 5, 0)));
            Assert.Equal(1, raised);
            Assert.NotEqual(divider, seq.Columns[0].DividerWidth);
            form.Dispose();
        }

        [Fact]
        public void SignalGroupRenumberingCascadesAndZeroRemovesIt()
        {
            OBLENOR form = EditorHost.Start();
            SetSGs(form, 5);
            DataGridViewExt seq = form.SequenceTable.Grid;
            for (int i = 0; i < 4; i++)
                seq[i, 0].Value = "" + (i + 1);
            Pick(form.VehDetectorsTable, 7, 0, "2", "4");
            OVLTiming overlaps = (OVLTiming)Table(form, "Overlaps");
            Pick(overlaps, 5, 0, "2", "4");

            Type(form.BasicTable.Grid, 0, 1, "12");
            Assert.Equal("12", "" + seq[1, 0].Value);
            Assert.Equal("12", form.ConflictPhasesTable.Grid.Columns[1].HeaderText);
            Assert.Equal("12,4", form.VehDetectorsTable.Grid[0, 7].Value);

            Type(form.BasicTable.Grid, 0, 3, "0");
            Assert.Equal("", "" + seq[3, 0].Value);
            Assert.Equal(" ", form.ConflictPhasesTable.Grid.Columns[3].HeaderText);
            Assert.Equal("12,D4", form.VehDetectorsTable.Grid[0, 7].Value);
            Assert.Equal("12,D4", overlaps.Grid[0, 5].Value);

            // saved: the parent is SG 12 only (the unnumbered D4 is no SG of the file)
            string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "tables-" + Guid.NewGuid().ToString("N"))).FullName;
            Save(form, Path.Combine(dir, "t.rbc"));
            Directory.Delete(dir, true);
            Assert.Equal(new[] { false, true, false, false, false }, Array.ConvertAll(new[] { 0, 1, 2, 3, 4 }, i => overlaps.ParentPhase[0][i]));
            form.Dispose();
        }
    }
}
