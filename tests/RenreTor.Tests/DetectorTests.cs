/*
 * Drives the editor form the way a user would, then reads the tables' grids and backing arrays to
 * check detector behaviour. It covers transit check-out picks and their round trip through a saved
 * file, how typed check-in numbers are shown, and which list the second preempt grid binds. It
 * also checks how vehicle detector numbers are freed and how numbers past the first 32 survive a
 * direct write. Each test starts its own form and disposes it, and the save-and-reopen tests write
 * to a fresh temp directory and reopen through FormTests.Open.
 */
using System;
using System.Windows.Forms;
using Xunit;

namespace RenreTor.Tests
{
    /// <summary>
    /// The detector, preempt and transit input tables as the form creates them: picks, typed numbers, saves and opens.
    /// </summary>
    public class DetectorTests
    {
        [Fact]
        public void TransitCheckoutDetectorsAreStoredInTheirSlots()
        {
            string dir = FormTests.TempDir();
            OBLENOR form = EditorHost.Start();
            TransitDetector transit = EditorHost.Get<TransitDetector>(form, "TransitDetectorTable");
            // Picking 8 in row 0 sets slot 7 of CheckOut[0], because picks are one-based and slots
            // zero-based; picking 1 in row 1 likewise sets slot 0 of CheckOut[1].
            FormTests.Pick(transit, 0, 2, "8");
            FormTests.Pick(transit, 1, 2, "1");
            Assert.True(transit.CheckOut[0][7]);
            // Written with the flag false, unlike the direct write with true in the last test.
            Assert.True(form.WriteFile(dir, "t.rbc", false));
            form.Dispose();

            // Reopening into a new form shows that both the grid text and the CheckOut slots come
            // back from the file, not from the disposed form.
            OBLENOR again = FormTests.Open(dir, "t.rbc");
            transit = EditorHost.Get<TransitDetector>(again, "TransitDetectorTable");
            Assert.Equal("8", transit.Grid[0, 2].Value);
            Assert.Equal("1", transit.Grid[1, 2].Value);
            // Slot 1 of row 1 must stay clear, so a pick sets one slot only, not a range up to it.
            Assert.True(transit.CheckOut[0][7] && transit.CheckOut[1][0] && !transit.CheckOut[1][1]);
            again.Dispose();
        }

        [Fact]
        public void CheckInNumbersAreShownAsStored()
        {
            OBLENOR form = EditorHost.Start();
            TransitDetector transit = EditorHost.Get<TransitDetector>(form, "TransitDetectorTable");
            FormTests.Enter(transit, 0, 15, "321");   // the check out number of input 1
            // Both the shown text and CheckinNumber hold 311 rather than the typed 321, so the
            // test pins the conversion the table applies on entry.
            Assert.Equal("311", transit.Grid[0, 15].Value);
            Assert.Equal(311, transit.CheckinNumber[0]);

            PreemptInputs inputs = form.PreemptInputsTable;
            FormTests.Enter(inputs, 0, 2, "5");       // a presence detector has no check in
            // The cell stays empty because row 0 is still a presence detector.
            Assert.Equal("", inputs.Grid[0, 2].Value);
            // Row 1 is switched to Checkin / Checkout first so that its check in number can be
            // entered; 421 is then shown as 412.
            FormTests.Pick(inputs, 1, 0, "Checkin / Checkout");
            FormTests.Enter(inputs, 1, 2, "421");     // the check out number of input 1
            Assert.Equal("412", inputs.Grid[1, 2].Value);
            form.Dispose();
        }

        [Fact]
        public void SecondPreemptTableMapsItsOwnList()
        {
            OBLENOR form = EditorHost.Start();
            Preempt preempt = EditorHost.Get<Preempt>(form, "PreemptTable");
            DataGridViewExt g2 = EditorHost.Get<DataGridViewExt>(preempt, "grid2");
            // Stepping through row 4 first makes the move to row 3 a real change of current cell,
            // whatever cell was current before.
            g2.CurrentCell = g2[0, 4];
            g2.CurrentCell = g2[0, 3];                // Zero Ovl Green
            // Assert.Same requires the list box to map through the very array held in overlapNums,
            // so the two always see the same numbers.
            Assert.Same(EditorHost.Get<int[]>(preempt, "overlapNums"), EditorHost.Get<ListBoxExt>(preempt, "sgList2").CollectionMap);
            form.Dispose();
        }

        [Fact]
        public void ClearedOrDuplicateDetectorNumbersAreFreedAndDirectWriteKeepsTheExtendedOnes()
        {
            string dir = FormTests.TempDir();
            OBLENOR form = EditorHost.Start();
            VehDetectors veh = form.VehDetectorsTable;
            FormTests.Enter(veh, 0, 0, "5");
            // Clearing the column frees 5 again, which is why column 1 can take it next.
            FormTests.Enter(veh, 0, 0, "");
            FormTests.Enter(veh, 1, 0, "5");
            Assert.Equal("5", veh.Grid[1, 0].Value);
            FormTests.Enter(veh, 2, 0, "6");
            FormTests.Enter(veh, 2, 0, "5");          // taken: the column is cleared
            Assert.Equal("", veh.Grid[2, 0].Value);
            // Column 2 held 6 before the clash, and clearing it freed 6 as well, so column 3
            // accepts 6 here.
            FormTests.Enter(veh, 3, 0, "6");
            Assert.Equal("6", veh.Grid[3, 0].Value);

            // Seven extend clicks must give the table at least 41 columns for column 40 to exist.
            for (int i = 0; i < 7; i++)
                EditorHost.Call(veh, "extendButton_Click", null, EventArgs.Empty);
            FormTests.Enter(veh, 40, 0, "41");        // detector 41: past the first 32
            // Written with the flag true, the direct write the test name refers to; after
            // reopening, column 40 must still hold 41.
            Assert.True(form.WriteFile(dir, "d.rbc", true));
            form.Dispose();

            OBLENOR again = FormTests.Open(dir, "d.rbc");
            Assert.Equal(41, again.VehDetectorsTable.DetectorNumber[40]);
            again.Dispose();
        }
    }
}
