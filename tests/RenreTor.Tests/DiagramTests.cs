/*
 * Builds a four-phase timing through the editor's tables, then checks the ring-barrier diagram
 * against it. The checks cover phase widths as seconds scaled by CycleFactor, and drags that write
 * back into the pattern grid or are refused when the diagram is locked or the drag goes below
 * clearance. Scrolling, printing, fitting, barrier removal and pattern selection are checked as
 * well. The helpers type into grid cells, click pattern menu items and drive simplePhase's mouse
 * handlers by name through EditorHost, so each test acts as a user would. Timing is the common
 * starting point, and WiderThanThePanel adds a Free Running diagram that overruns the panel for
 * the scroll and fit tests.
 */
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Printing;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace RenreTor.Tests
{
    /// <summary>
    /// The ring-barrier diagram (panel1): what it draws for the selected pattern, dragging a split,
    /// Lock Diagram, Resize to fit screen, its scroll bar and print, its barriers, the pattern button's menu
    /// and the sequence tables' order, barriers and saved alternate sequence.
    /// </summary>
    public class DiagramTests
    {
        /// <summary>Types text into a cell of the table's grid and leaves the cell, as the user does.</summary>
        static void Type(NodeTable table, int row, int col, string text)
        {
            DataGridView grid = table.Grid;
            grid.CurrentCell = grid[col, row];
            // BeginEdit(true) selects all existing text, so setting EditingControl.Text replaces
            // the old value, and EndEdit then commits it as leaving the cell would.
            grid.BeginEdit(true);
            grid.EditingControl.Text = text;
            grid.EndEdit();
        }

        /// <summary>
        /// The editor with SGs 1-4 (Max 1 20/30/25/35, yellow 3, red 2), rings 1,2 | 3,4 and
        /// Pattern 1 (cycle 100, splits 40/60/45/55) selected.
        /// </summary>
        static OBLENOR Timing()
        {
            OBLENOR form = EditorHost.Start();
            string[] max1 = { "20", "30", "25", "35" }, splits = { "40", "60", "45", "55" };
            // For c from 0 to 3, BasicTable row 0 gets SG c+1, row 4 its Max 1 and rows 5 and 6
            // yellow 3 and red 2. SequenceTable cell (c/2, c%2) puts SGs 1 and 2 in ring row 0 and
            // SGs 3 and 4 in row 1, and pattern 1 row 0 gets the split.
            for (int c = 0; c < 4; c++)
            {
                Type(form.BasicTable, 0, c, (c + 1).ToString());
                Type(form.BasicTable, 4, c, max1[c]);
                Type(form.BasicTable, 5, c, "3");
                Type(form.BasicTable, 6, c, "2");
                Type(form.SequenceTable, c / 2, c % 2, (c + 1).ToString());
                Type(form.GetPattern(1), 0, c, splits[c]);
            }
            // Pattern 1 must be selected before the cycle edit, because Edit changes whichever
            // pattern the property grid currently shows.
            Select(form, "Pattern 1");
            Edit(form, "CycleLength", "100");
            return form;
        }

        /// <summary>Clicks an item of the pattern button's menu.</summary>
        static void Select(OBLENOR form, string item)
        {
            ContextMenuStrip menu = EditorHost.Get<ContextMenuStrip>(form, "contextMenuStrip1");
            // First throws when no item has that text, so a wrong item name fails the test at
            // once.
            EditorHost.Call(form, "contextMenuStrip1_ItemClicked", menu, new ToolStripItemClickedEventArgs(menu.Items.Cast<ToolStripItem>().First(i => i.Text == item)));
        }

        /// <summary>Edits a property shown in the pattern property grid (propertyGrid1).</summary>
        static void Edit(OBLENOR form, string property, string value)
        {
            object globals = EditorHost.Get<PropertyGrid>(form, "propertyGrid1").SelectedObject;
            // The property is looked up by name on the selected object, so an unknown name yields
            // null and the call fails.
            TypeDescriptor.GetProperties(globals)[property].SetValue(globals, value);
        }

        static RingBarrier Diagram(OBLENOR form)
        {
            return EditorHost.Get<RingBarrier>(form, "rbDiagram");
        }

        /// <summary>The Free Running diagram with SG 2 dragged a panel's width longer, so it runs past the panel.</summary>
        static RingBarrier WiderThanThePanel(OBLENOR form)
        {
            Select(form, "Free Running");
            RingBarrier rb = Diagram(form);
            // Index 1 of Ring0:Barrier0 is SG 2, and dragging it by TimeDiagramWidth pixels adds a
            // whole panel's width to its end.
            Drag(rb.PhaseMap["Ring0:Barrier0"][1], rb.TimeDiagramWidth);
            return rb;
        }

        /// <summary>Phase numbers of a ring's phases in the diagram, in drawing order.</summary>
        static int[] Order(OBLENOR form, int ring)
        {
            // Only barrier 0 of the ring is read, under keys of the form RingN:BarrierM with a
            // zero-based N.
            return Diagram(form).PhaseMap["Ring" + ring + ":Barrier0"].Select(p => p.PhaseNumber).ToArray();
        }

        /// <summary>Drags the phase's green panel by dx pixels through simplePhase's mouse handlers.</summary>
        static void Drag(simplePhase phase, int dx)
        {
            Panel green = EditorHost.Get<Panel>(phase, "greenPanel");
            // Down at x=5, then move and up at 5+dx, so the drag spans exactly dx pixels; the move
            // carries 0 clicks, as a plain mouse move does.
            EditorHost.Call(phase, "PanelDown", green, new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0));
            EditorHost.Call(phase, "PanelMove", green, new MouseEventArgs(MouseButtons.Left, 0, 5 + dx, 5, 0));
            EditorHost.Call(phase, "PanelUp", green, new MouseEventArgs(MouseButtons.Left, 1, 5 + dx, 5, 0));
        }

        [Fact]
        public void DiagramDrawsThePatternSplitsOrTheBaseTimingUnderFreeRunning()
        {
            OBLENOR form = Timing();
            RingBarrier rb = Diagram(form);
            Assert.Equal(new[] { 1, 2 }, Order(form, 0));
            Assert.Equal(new[] { 3, 4 }, Order(form, 1));
            // SG 1 is ring 0's first phase and SG 4 ring 1's second; their 40 s and 55 s splits
            // are scaled by CycleFactor and truncated by the cast.
            Assert.Equal((int)(40 * rb.CycleFactor), rb.PhaseMap["Ring0:Barrier0"][0].Splits);
            Assert.Equal((int)(55 * rb.CycleFactor), rb.PhaseMap["Ring1:Barrier0"][1].Splits);

            Select(form, "Free Running"); // Max 1 + yellow + red
            // Free Running gives SG 1 20 + 3 + 2 = 25 s and SG 4 35 + 3 + 2 = 40 s in place of the
            // pattern splits.
            Assert.Equal((int)(25 * rb.CycleFactor), rb.PhaseMap["Ring0:Barrier0"][0].Splits);
            Assert.Equal((int)(40 * rb.CycleFactor), rb.PhaseMap["Ring1:Barrier0"][1].Splits);
            form.Dispose();
        }

        [Fact]
        public void DraggingAPhaseChangesTheSplitUnlessTheDiagramIsLocked()
        {
            OBLENOR form = Timing();
            RingBarrier rb = Diagram(form);
            // Dragging SG 1 by 10 s worth of pixels turns its 40 s split into 50 in the pattern
            // grid.
            Drag(rb.PhaseMap["Ring0:Barrier0"][0], (int)(10 * rb.CycleFactor));
            Assert.Equal("50", form.GetPattern(1).Grid[0, 0].Value.ToString());

            rb.locked.Checked = true;
            Drag(rb.PhaseMap["Ring0:Barrier0"][0], (int)(10 * rb.CycleFactor));
            // With the diagram locked, the same drag leaves the split at 50.
            Assert.Equal("50", form.GetPattern(1).Grid[0, 0].Value.ToString());
            form.Dispose();
        }

        [Fact]
        public void DraggingASplitBelowItsClearanceKeepsTheScrollRangeOnTheDiagram()
        {
            OBLENOR form = Timing();
            RingBarrier rb = WiderThanThePanel(form);   // SG 1: 25 s, of which 5 s clearance
            // Dragging back by 24 s would leave 1 s, below the 5 s of yellow and red, so the split
            // stops at 5 s, compared here rounded rather than truncated.
            Drag(rb.PhaseMap["Ring0:Barrier0"][0], -(int)(24 * rb.CycleFactor));
            Assert.Equal((int)System.Math.Round(5 * rb.CycleFactor), rb.PhaseMap["Ring0:Barrier0"][0].Splits);
            // After the shrink, the scroll range must still end exactly at the last barrier,
            // counting the part scrolled off to the left.
            Assert.Equal(rb.LastBarrierEnd + rb.ScrollBarValue, rb.ScrollBarMax);
            form.Dispose();
        }

        [Fact]
        public void ScrolledDiagramStaysScrolledOnRefreshAndPrints()
        {
            OBLENOR form = Timing();
            RingBarrier rb = WiderThanThePanel(form);
            rb.ScrollBarValue = 40;   // the first barrier starts left of the panel

            TreeView tree = EditorHost.Get<TreeView>(form, "treeView1");
            // Unchecking every top-level node and then checking only Base Timing\Sequence limits
            // the print job to that section.
            foreach (TreeNode node in tree.Nodes)
                node.Checked = false;
            form.GetChildNodeFromParent(tree.Nodes, "Base Timing\\Sequence", "\\").Checked = true;
            PrintDocument doc = EditorHost.Get<PrintDocument>(form, "printDoc");
            // PreviewPrintController renders the pages to images instead of a printer, so their
            // pixels can be read back.
            PreviewPrintController preview = new PreviewPrintController();
            doc.PrintController = preview;
            doc.Print();
            Bitmap last = (Bitmap)preview.GetPreviewPageInfo().Last().Image;  // the diagram
            Assert.Contains(Enumerable.Range(0, last.Width), x => last.GetPixel(x, last.Height / 2).ToArgb() == Color.Blue.ToArgb());

            // Refresh(true) must keep the 40 pixel offset and the visible scroll bar rather than
            // resetting them.
            rb.Refresh(true);
            Assert.Equal(40, rb.ScrollBarValue);
            Assert.True(rb.ScrollBarVisibility);
            form.Dispose();
        }

        [Fact]
        public void RemovingABarrierLeavesTheNextOneMovable()
        {
            OBLENOR form = Timing();
            form.SequenceTable.addBarrier(0);   // 1 | 2 and 3 | 4
            RingBarrier rb = Diagram(form);
            // After the diagram's barrier 0 is removed, BarrierList[0] must follow the end of the
            // dragged first phase, so the remaining barrier stays tied to the phases.
            rb.RemoveBarrier(0);
            simplePhase two = rb.PhaseMap["Ring0:Barrier0"][0];
            Drag(two, 40);
            Assert.Equal(two.EndLocation, rb.BarrierList[0].EndLocationX);
            form.Dispose();
        }

        [Fact]
        public void ResizeToFitScreenFitsTheDiagramIntoThePanel()
        {
            OBLENOR form = Timing();
            RingBarrier rb = WiderThanThePanel(form);
            // Before the fit, the diagram's end plus the scrolled-off part overruns the panel.
            Assert.True(rb.LastBarrierEnd + rb.ScrollBarValue > rb.TimeDiagramWidth);

            // The cMenuItem click must leave the last barrier ending no more than 5 pixels short
            // of the panel's width.
            EditorHost.Get<ToolStripMenuItem>(rb, "cMenuItem").PerformClick();
            Assert.InRange(rb.LastBarrierEnd, rb.TimeDiagramWidth - 5, rb.TimeDiagramWidth);
            form.Dispose();
        }

        [Fact]
        public void PatternMenuSelectsWhatThePropertyGridAndDiagramShow()
        {
            OBLENOR form = Timing();
            Select(form, "Pattern 2");
            // Selecting Pattern 2 points the property grid at that pattern's Globals, points the
            // diagram at the pattern, and sets button2's caption to its name.
            Assert.Same(form.GetPattern(2).Globals, EditorHost.Get<PropertyGrid>(form, "propertyGrid1").SelectedObject);
            Assert.Same(form.GetPattern(2), Diagram(form).Pattern);
            Assert.Equal("Pattern 2", EditorHost.Get<Button>(form, "button2").Text);

            // The cycle edit reaches only pattern 2: the diagram takes 120 while pattern 1 keeps
            // 100.
            Edit(form, "CycleLength", "120");
            Assert.Equal(120, form.GetPattern(2).Globals.cyLen);
            Assert.Equal(120, Diagram(form).CycleLength);
            Assert.Equal(100, form.GetPattern(1).Globals.cyLen);
            form.Dispose();
        }

        [Fact]
        public void SequenceAndAlternateSequenceSetTheOrderOfPhases()
        {
            OBLENOR form = Timing();
            // Entering 2 then 1 in ring row 0 makes the diagram draw ring 0 in that order.
            Type(form.SequenceTable, 0, 0, "2");
            Type(form.SequenceTable, 0, 1, "1");
            Assert.Equal(new[] { 2, 1 }, Order(form, 0));

            // Under Pattern 8, typing 4 at ring row 1, column 0 of the alternate sequence reorders
            // ring 1 to 4, 3; back under Pattern 1 the order 3, 4 returns.
            Select(form, "Pattern 8");
            Type(form.SequenceTable.AltSeqEdit, 1, 0, "4");
            Assert.Equal(new[] { 4, 3 }, Order(form, 1));
            Select(form, "Pattern 1");
            Assert.Equal(new[] { 3, 4 }, Order(form, 1));
            form.Dispose();
        }

        [Fact]
        public void AlternateSequenceFillsOnlyTheBarrierGroupOfTheSequence()
        {
            OBLENOR form = Timing();
            form.SequenceTable.addBarrier(1);   // 1 2 | and 3 4 |
            VarsSequenceAlt alt = form.SequenceTable.AltSeqEdit.Vars;
            // The alternate sequence must hold the same barriers as the base sequence after one is
            // added there.
            Assert.Equal(form.SequenceTable.Barriers, alt.Barriers);
            Assert.Equal(-1, alt.FindNextAvailableColumnIndex(1, 0));  // where a phase typed into column 2 goes: none left before the barrier
            form.Dispose();
        }

        [Fact]
        public void AlternateSequenceOfSixteenPhasesIsSavedAndOpened()
        {
            OBLENOR form = EditorHost.Start();
            // Sixteen SGs in four rings of four, with SequenceTable cell (c/4, c%4) getting SG
            // c+1.
            for (int c = 0; c < 16; c++)
            {
                Type(form.BasicTable, 0, c, (c + 1).ToString());
                Type(form.SequenceTable, c / 4, c % 4, (c + 1).ToString());
            }
            Type(form.SequenceTable.AltSeqEdit, 0, 0, "2");   // ring 1: 2 1 3 4
            string dir = FormTests.TempDir();
            Assert.True(form.WriteFile(dir, "a.rbc", false));
            // Setting PathName and FileName and calling openFile reloads the saved file into the
            // same form instead of a new one.
            form.PathName = dir;
            form.FileName = "a.rbc";
            Assert.True(form.openFile());
            Assert.Equal(2, form.SequenceTable.AltSeqEdit.Vars.Cell[0, 0]);
            form.Dispose();
        }
    }
}
