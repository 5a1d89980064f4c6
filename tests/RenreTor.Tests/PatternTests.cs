using System.Windows.Forms;
using Xunit;

namespace RenreTor.Tests
{
    /// <summary>
    /// The splits and start of green a pattern works out from its explicit force offs (the force offs typed,
    /// the coordinated phase checked, the cycle length given), and the Negative Overlap picks of the Overlaps table.
    /// </summary>
    public class PatternTests
    {
        /// <summary>
        /// The editor with SGs 1-16 (clearance 3+1, SG 1 2+1, SG 4 3+2, SG 8 4+2), the rings' phases
        /// and a barrier after the second column, and Pattern 1 coordinated on phase 1 with a cycle
        /// of 100 and the force offs given (by SG).
        /// </summary>
        static Pattern ForceOffs(OBLENOR form, int[][] rings, params int[] forceOffs)
        {
            for (int c = 0; c < 16; c++)
            {
                FormTests.Enter(form.BasicTable, c, 0, "" + (c + 1));
                FormTests.Enter(form.BasicTable, c, 5, c == 0 ? "2" : c == 7 ? "4" : "3");
                FormTests.Enter(form.BasicTable, c, 6, c == 3 || c == 7 ? "2" : "1");
            }
            for (int r = 0; r < rings.Length; r++)
                for (int c = 0; c < rings[r].Length; c++)
                    if (rings[r][c] > 0)
                        FormTests.Enter(form.SequenceTable, c, r, "" + rings[r][c]);
            form.SequenceTable.addBarrier(1);
            Pattern p = form.GetPattern(1);
            p.Globals.ExplicitForceOffs = forceOffMode.On;
            for (int i = 0; i < forceOffs.Length; i += 2)
                FormTests.Enter(p, forceOffs[i] - 1, 9, "" + forceOffs[i + 1]);
            p.Grid.CurrentCell = p.Grid[0, 15];
            p.Grid[0, 15].Value = true;
            EditorHost.Call(p, "grid_CellEndEdit", p.Grid, new DataGridViewCellEventArgs(0, 15));
            p.Globals.CycleLength = "100";
            return p;
        }

        [Fact]
        public void SplitsFromForceOffsTakeTheClearanceOfEachPhaseAndBarrier()
        {
            OBLENOR form = EditorHost.Start();
            Pattern p = ForceOffs(form, new[] { new[] { 1, 2, 3, 4 }, new[] { 0, 0, 7, 8 } }, 1, 20, 2, 45, 3, 70, 4, 96, 7, 75, 8, 96);
            // phase 1 starts after the second barrier's clearance (6, of SG 8), phase 2 after phase 1's (3)
            Assert.Equal(new double[] { 21, 26, 25, 28 }, new[] { p.Splits[0], p.Splits[1], p.Splits[2], p.Splits[3] });
            Assert.Equal(23, p.Splits[7]);   // ring 2, empty in the first barrier: 96 - 75 - 4 + 6
            Assert.Equal(2, p.StartOfGreen);   // of phase 1: force off 96 of SG 4, then the barrier's clearance 6
            form.Dispose();
        }

        [Fact]
        public void Phase16LastInItsRingGetsItsSplits()
        {
            OBLENOR form = EditorHost.Start();
            Pattern p = ForceOffs(form, new[] { new[] { 1, 2, 3, 16 } }, 1, 20, 2, 45, 3, 70, 16, 96);
            Assert.Equal(new double[] { 23, 26, 25, 26 }, new[] { p.Splits[0], p.Splits[1], p.Splits[2], p.Splits[15] });
            Assert.Empty(form.MessageContainer.ErrorsList.Data);
            form.Dispose();
        }

        [Fact]
        public void SplitOver212GivesATransitionMaxOf255ThatTheFileKeeps()
        {
            OBLENOR form = EditorHost.Start();
            FormTests.Enter(form.BasicTable, 2, 0, "3");
            FormTests.Enter(form.GetPattern(1), 2, (int)PatternRowNames.Splits, "220");
            Assert.Equal(255, System.Convert.ToDouble(form.GetPattern(1).Grid[2, (int)PatternRowNames.TransitionMax].Value));
            string dir = FormTests.TempDir();
            Assert.True(form.WriteFile(dir, "t.rbc", false));
            EditorHost.Call(form, "openFile", System.IO.Path.Combine(dir, "t.rbc"));
            Assert.Equal(255, form.GetPattern(1).TransitionMax[2]);   // not 264 less 256
            form.Dispose();
        }

        [Fact]
        public void NegativeOverlapPickOfAnUnnumberedColumnSavesNoOtherOverlap()
        {
            OBLENOR form = EditorHost.Start();
            FormTests.Enter(form.BasicTable, 1, 0, "2");
            FormTests.Enter(form.BasicTable, 1, 0, "0");   // column 2 unnumbered: listed as D2
            OVLTiming overlaps = EditorHost.Get<OVLTiming>(form, "OVLTimingTable");
            FormTests.Enter(overlaps, 0, 0, "41");
            FormTests.Enter(overlaps, 2, 0, "43");
            TableTests.Pick(overlaps, 10, 0, "D2");
            Assert.True(form.WriteFile(FormTests.TempDir(), "o.rbc", false));
            Assert.False(overlaps.NegativeOverlap[0][2]);   // not overlap 43, of the column after D2
            form.Dispose();
        }
    }
}
