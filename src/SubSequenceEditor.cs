/*
 * Edits one alternate ring sequence as a grid of 4 rows by 16 columns, one row per ring. Cells
 * show signal-group numbers, while vars.Cell stores what GetPhaseIndexFromSignalGroupNumber
 * returns for them, with 0 for a blank. Each user edit goes through grid_CellValueChanged, which
 * checks the entry's ring and barrier group against the main sequence table and swaps it with the
 * column that already holds it. It then calls AlignEmptyColumns so blank slots line up with the
 * main sequence. A barrier is any column whose divider is wider than the default, and bVars keeps
 * the backup that revert restores.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace RenreTor
{
    public class SubSequenceEditor : NodeTable
    {
        /// <summary>
        /// Live sequence data. Cell[ring, column] holds the mapped phase value, or 0 for a blank
        /// slot.
        /// </summary>
        private VarsSequenceAlt vars = new VarsSequenceAlt();
        /// <summary>
        /// Backup that revert copies back into vars; GetStoredValueAsString reads it when ver is
        /// false.
        /// </summary>
        private VarsSequenceAlt bVars = new VarsSequenceAlt();
        private DataGridViewTextBoxColumn[] sequence =
            new DataGridViewTextBoxColumn[16];
        /// <summary>
        /// Default column divider width, taken at construction. Any wider divider marks a barrier
        /// after that column.
        /// </summary>
        private int dividerWidth;
        /// <summary>
        /// When true, cell edits are stored without ring, barrier or duplicate checks, and the
        /// diagram refresh and blank alignment are skipped.
        /// </summary>
        public bool skipSeqSynch;

        public SubSequenceEditor(Panel p, int altSeqNum, VarsBasic b, OBLENOR rbcParent) : base(p, rbcParent)
        {
            AltSequenceNumber = altSeqNum;
            vars.Basic = b;
            gridLabel.Width = (int)(1.5 * gridLabel.Width);
            gridLabel.Text = "Alternate Sequence Editor";
            grid.Name = "sequenceEditorGrid";
            // Reads column 0, so the grid must already have its columns when this constructor body
            // runs.
            dividerWidth = grid.Columns[0].DividerWidth;
            grid.TopLeftHeaderCell.Value = " ";
            grid.CellEnter +=
                new DataGridViewCellEventHandler(grid_CellEnter);
            grid.CellValueChanged +=
                new DataGridViewCellEventHandler(grid_CellValueChanged);
        }

        /// <summary>
        /// Returns the live object, so a caller's changes go straight into what writeToFile writes.
        /// </summary>
        public VarsSequenceAlt Vars 
        {
            get { return vars; }
        }

        public int AltSequenceNumber 
        {
            get { return vars.AltSequenceNumber; }
            set { vars.AltSequenceNumber = value; }
        }

        public override void Show()
        {
            grid.Show();
            gridLabel.Show();
            checkHoriz();
        }

        public override void Hide()
        {
            grid.Hide();
            gridLabel.Hide();                  
        }

        public void BackupCopy() 
        { 
            bVars.Copy(vars); 
        }

        /// <summary>
        /// Reads nothing from reader. It restores the default divider on all 16 columns, drops any
        /// edit in progress and clears the grid and the data. It does nothing when there is no GUI.
        /// </summary>
        public override void readFromFile(Reader reader)
        {
            if (GUI == null)
                return;
            for (int c = 0; c < 16; c++)
                grid.Columns[c].DividerWidth = dividerWidth;
            grid.CancelEdit();
            clear();
        }

        public override bool writeToFile(Writer writer)
        {
            bVars.Copy(vars);

            // Commits a pending edit so that the grid read below includes it.
            grid.EndEdit();
            // Snapshot of the cells before the grid is read back; the backup taken after writing
            // gets these older cells.
            int[,] savedCells = (int[,])vars.Cell.Clone();
            for (int c = 0; c < grid.Columns.Count; c++)
            {
                for (int r = 0; r < grid.Rows.Count; r++)
                {
                    int val = 0;
                    getCell(r, c, ref val);
                    // The grid shows signal-group numbers, so each one is mapped back here, and a
                    // negative (unmapped) result is stored as 0.
                    int ph = vars.Basic.GetPhaseIndexFromSignalGroupNumber(val);
                    if (ph < 0)
                        ph = 0;
                    vars.Cell[r, c] = ph;
                }
            }

            vars.writeToFile(writer);
            // The backup takes the written state except for its cells, which get the pre-write
            // snapshot, so a revert after a save restores those cells.
            bVars.Copy(vars);
            bVars.Cell = savedCells;
            return true;
        }

        public override bool writeDirectToFile(Writer writer)
        {
            // Writes vars as stored, without re-reading the grid or touching the backup.
            vars.writeToFile(writer);
            return true;
        }

        public override void clear()
        {
            // The grid is cleared under the lock so the change handlers ignore the value changes
            // this causes; if a caller already holds the lock, that lock covers it. Phase data in
            // both copies is cleared either way.
            if (!locked)
            {
                Lock();
                clear(grid);
                UnLock();
            }
            vars.clearPhases();
            bVars.clearPhases();
        }

        public override void clear(DataGridViewExt g)
        {
            for (int c = 0; c < g.Columns.Count; c++)
            {
                for (int r = 0; r < g.Rows.Count; r++)
                {
                    // Matches exact types: text and ExtendedDGVCell cells become empty, checkbox
                    // cells become false, and any other cell type keeps its value.
                    Type type = g.Rows[r].Cells[c].GetType();
                    if (type == typeof(DataGridViewTextBoxCell) || type == typeof(ExtendedDGVCell))
                        g.Rows[r].Cells[c].Value = "";
                    else if (type == typeof(DataGridViewCheckBoxCell))
                        g.Rows[r].Cells[c].Value = false;
                }
                
                // Restores the default divider, which removes any barrier on this column from the
                // grid.
                g.Columns[c].DividerWidth = dividerWidth;
            }
        }

        public override void revert()
        {
            // Only the data is restored; the grid cells are not refreshed here.
            vars.Copy(bVars);
        }

        protected override void addColumns()
        {
            for (int c = 0; c < 16; c++)
            {
                sequence[c] = new DataGridViewTextBoxColumn();
                sequence[c].HeaderText = " ";
                // Column names run from sequence1 to sequence16.
                sequence[c].Name = "sequence" + (c + 1);
                sequence[c].SortMode = DataGridViewColumnSortMode.NotSortable;
                sequence[c].Width = 38;
                sequence[c].Resizable = DataGridViewTriState.False;
            }
            grid.Columns.AddRange(sequence);
        }

        protected override void addRows()
        {
            // One row per ring, Ring 1 to Ring 4. ValidateCell compares the row index with the
            // ring found in the main sequence.
            for (int c = 0; c < 4; c++)
                addRow("Ring " + (c + 1), false);
        }

        private bool ValidateCell(int row, int col)
        {
            // Rejects the cell when there is no main sequence table, the position is out of range,
            // or the grid size does not match vars.Cell.
            if (GUI.SequenceTable != null && col >= 0 && 
                col < grid.Columns.Count && row >= 0 && row < grid.Rows.Count &&
                grid.Rows.Count == vars.Cell.GetLength(0) &&
                grid.Columns.Count == vars.Cell.GetLength(1))
            {
                int val = 0;

                if (grid.Rows[row].Cells[col].Value == null)
                {
                    return false;
                }

                // Text that does not parse leaves val at 0, so it fails the range test below.
                int.TryParse(grid.Rows[row].Cells[col].Value.ToString(), out val);
                if (val < 1 || val > 32767)
                {
                    return false;  
                }
                else if (skipSeqSynch)
                {
                    return true;
                }

                // now we know the cell has a valid value
                Sequence seq = GUI.SequenceTable;
                int RingNum = 0;
                int BarrierNum = 0;
                int BarrierLoc = 0;
                // Looks up the entered number in the main sequence to learn which ring and barrier
                // group it belongs to.
                if (!seq.Vars.FindRingAndBarrierLoc(val, ref RingNum, ref BarrierNum, ref BarrierLoc))
                    return false;
                if (RingNum != row)  // can't put a phase # for a different ring
                    return false;
                else
                {
                    // loop through the column widths to find the turning point, i.e. BarrierNum
                    int TurnPt = 0;
                    // Counts the barriers left of this column: each column before col with a
                    // divider wider than the default adds one. Example: with wide dividers on
                    // columns 1 and 3, col 4 checks columns 0 to 3 and gets TurnPt 2, so only an
                    // entry from barrier group 2 passes.
                    for (int c = 1; c <= col; c++)
                    {
                        if (grid.Columns[c - 1].DividerWidth > dividerWidth)
                            TurnPt++;
                    }
                    return (TurnPt == BarrierNum);
                }
            }
            return false;
        }

        private void grid_CellEnter(object sender, DataGridViewCellEventArgs e)
        {
            if (locked)
                return;
            try
            {
                Lock();
                // The first table entered becomes current and gets the focus handler. Entering
                // this table while another table is current asks that table to update its grid.
                if (GUI.CurrentTable == null)
                {
                    GUI.CurrentTable = this;
                    grid_OnGotFocus(sender, new EventArgs());
                }
                else
                {
                    // The finally block still unlocks on this early return. Exceptions from these
                    // calls are swallowed.
                    if (GUI.CurrentTable == this)
                        return;
                    GUI.CurrentTable.updateGrid(sender, new EventArgs());
                }
            }
            catch { }
            finally { UnLock(); }
        }

        private void grid_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            int val = 0;
            // Returns at once while locked, so grid writes this class makes under Lock do not
            // re-enter here.
            if (locked || rbc == null || rbc.BasicTable == null)
                return;
            Lock();
            Sequence BasicSeq = GUI.SequenceTable;
            if (!ValidateCell(e.RowIndex, e.ColumnIndex))
            {
                // An invalid entry is undone by redrawing the cell from vars.Cell: a stored
                // nonzero value is shown as its signal group, and a stored 0 is shown blank. When
                // skipSeqSynch is set, nothing is redrawn.
                if (e.RowIndex >= 0 && e.RowIndex < grid.Rows.Count && e.ColumnIndex >= 0 &&
                    e.ColumnIndex < grid.Columns.Count && grid.Rows.Count == vars.Cell.GetLength(0) &&
                    grid.Columns.Count == vars.Cell.GetLength(1) && !skipSeqSynch)
                {
                    if (vars.Cell[e.RowIndex, e.ColumnIndex] > 0)
                    {
                        int sigGrp = rbc.BasicTable.GetSignalGroupFromPhaseNumber(vars.Cell[e.RowIndex, e.ColumnIndex]);
                        if (sigGrp < 0)
                            sigGrp = 0;
                        grid.Rows[e.RowIndex].Cells[e.ColumnIndex].Value = sigGrp;
                    }
                    else
                        grid.Rows[e.RowIndex].Cells[e.ColumnIndex].Value = "";
                }
            }
            else if (skipSeqSynch)
            {    // Don't check for or remove duplicates, and update cell value.... simply set the cell value and skip everything else.
                // Stores the mapped value directly; a null cell is stored as 0.
                if (grid.Rows[e.RowIndex].Cells[e.ColumnIndex].Value == null)
                    val = 0;
                else
                    int.TryParse(grid.Rows[e.RowIndex].Cells[e.ColumnIndex].Value.ToString(), out val);
                int ph = rbc.BasicTable.GetPhaseIndexFromSignalGroupNumber(val);
                if (ph < 0)
                    ph = 0;
                vars.Cell[e.RowIndex, e.ColumnIndex] = ph;
            }
            else
            {
                if (grid.Rows[e.RowIndex].Cells[e.ColumnIndex].Value == null)
                    val = 0;
                else
                    int.TryParse(grid.Rows[e.RowIndex].Cells[e.ColumnIndex].Value.ToString(), out val);
                int ph = rbc.BasicTable.GetPhaseIndexFromSignalGroupNumber(val);
                if (ph < 0)
                    ph = 0;
                // Looks for another column in the same ring that already holds the mapped value. A
                // blank entry maps to 0 and so finds the first other blank column.
                int column = -1;
                for (int c = 0; c < grid.Columns.Count; c++)
                {
                    if (c != e.ColumnIndex && vars.Cell[e.RowIndex, c] == ph)
                    {
                        column = c;
                        break;
                    }
                }
                // When no other column holds the value, the cell is redrawn from its stored value,
                // so vars.Cell does not change and the typed value is not kept.
                if (column < 0 || column >= grid.Columns.Count)
                {
                    if (vars.Cell[e.RowIndex, e.ColumnIndex] > 0)
                    {
                        int sigGrp = rbc.BasicTable.GetSignalGroupFromPhaseNumber(vars.Cell[e.RowIndex, e.ColumnIndex]);
                        if (sigGrp < 0)
                            sigGrp = 0;
                        grid.Rows[e.RowIndex].Cells[e.ColumnIndex].Value = sigGrp;
                    }
                    else
                        grid.Rows[e.RowIndex].Cells[e.ColumnIndex].Value = "";

                }
                else
                {
                    // swap the duplicate cells....
                    vars.Cell[e.RowIndex, column] = vars.Cell[e.RowIndex, e.ColumnIndex];
                    vars.Cell[e.RowIndex, e.ColumnIndex] = ph;
                    // Example: a ring holding 2 at column 0 and 1 at column 1, with the number for
                    // 1 entered at column 0, finds column 1 and ends as 1 then 2. Only column 1 is
                    // redrawn, because the edited cell already shows what was typed.
                    if (vars.Cell[e.RowIndex, column] == 0)
                    {
                        grid.Rows[e.RowIndex].Cells[column].Value = "";
                    }
                    else
                    {
                        int sigGrp = rbc.BasicTable.GetSignalGroupFromPhaseNumber(vars.Cell[e.RowIndex, column]);
                        if (sigGrp < 0)
                            sigGrp = 0;
                        grid.Rows[e.RowIndex].Cells[column].Value = sigGrp;
                    }
                }
            }
            // Unlocks before AlignEmptyColumns, which returns at once while locked.
            UnLock();
            if (!skipSeqSynch)
            {
                // Redraws the main table's ring-barrier diagram, passing whether its panel height
                // is positive.
                if (GUI != null && GUI.SequenceTable != null && GUI.SequenceTable.RingBarrier != null)
                    GUI.SequenceTable.UpdateRingBarrierDiagram(GUI.SequenceTable.RingBarrier.PanelHeight > 0);
                AlignEmptyColumns(e.RowIndex, BasicSeq.Vars);
            }
            string hint = "AlternateSequenceEditor::CellValueChanged(" + e.RowIndex + ", " + e.ColumnIndex + ")";
            // Warnings and errors are rechecked after every change, including a rejected one, with
            // a hint that names the cell.
            GUI.MessageContainer.WarningsList.CheckForAnyWarnings(hint);
            GUI.MessageContainer.ErrorsList.CheckForAnyErrors(hint);
        }

        public override string GetStoredValueAsString(int row, int col, bool ver)
        {
            // When ver is true this reads the live data; when false it reads the backup.
            return ConvertValToString((ver) ? vars.Cell[row, col] : bVars.Cell[row, col]);
        }

        /// <summary>
        /// Opens a blank at startIdx by shifting the cells from startIdx up to the first later
        /// blank one column right, in both vars.Cell and the grid. Example: 3, 4, 0, 5 with
        /// startIdx 0 finds the blank at 2 and becomes 0, 3, 4, 5. With no later blank, nothing
        /// changes.
        /// </summary>
        public void PushToNextBlank(int ringIdx, int startIdx)
        {
            if (startIdx < 0 || startIdx >= grid.Columns.Count ||    // index check
                ringIdx < 0 || ringIdx >= grid.Rows.Count)
                return;
            int blank = -1;
            for (int idx = startIdx + 1; idx < grid.Columns.Count; idx++)
            {
                if (vars.Cell[ringIdx, idx] == 0)
                {
                    blank = idx;
                    break;
                }
            }
            // The search starts at startIdx + 1, which is at least 1, so blank below 1 only means
            // no blank was found.
            if (blank < 1)
                return;

            for (int i = blank; i > startIdx; i--)
            {
                vars.Cell[ringIdx, i] = vars.Cell[ringIdx, i - 1];
                grid.Rows[ringIdx].Cells[i].Value = grid.Rows[ringIdx].Cells[i - 1].Value;
            }
            vars.Cell[ringIdx, startIdx] = 0;
            grid.Rows[ringIdx].Cells[startIdx].Value = null;
        }

        /// <summary>
        /// Moves the first nonzero cell at or after startIdx into startIdx and blanks its old slot,
        /// in both the data and the grid. Example: 0, 0, 7 with startIdx 0 becomes 7, 0, 0.
        /// AlignEmptyColumns calls it when the start cell is blank.
        /// </summary>
        public void SwapNextNonBlank(int ringIdx, int startIdx)
        {
            if (startIdx < 0 || startIdx >= grid.Columns.Count ||    // index check
                ringIdx < 0 || ringIdx >= grid.Rows.Count)
                return;
            for (int idx = startIdx; idx < grid.Columns.Count; idx++)
            {
                if (vars.Cell[ringIdx, idx] != 0)
                {
                    vars.Cell[ringIdx, startIdx] = vars.Cell[ringIdx, idx];
                    vars.Cell[ringIdx, idx] = 0;
                    grid.Rows[ringIdx].Cells[startIdx].Value = grid.Rows[ringIdx].Cells[idx].Value;
                    grid.Rows[ringIdx].Cells[idx].Value = null;
                    return;
                }
            }
        }

        /// <summary>
        /// Makes the blanks in this ring line up with those in par, the main sequence. Where par is
        /// blank but this ring has a value, the value is pushed right; where par has a value but
        /// this ring is blank, the next value is pulled left. Nothing happens while locked, and
        /// par.Cell needs at least as many columns as the grid.
        /// </summary>
        public void AlignEmptyColumns(int ringIdx, VarsSequence par)
        {
            if (ringIdx < 0 || ringIdx >= grid.Rows.Count || par == null || locked)
                return;

            Lock();    // make sure updateSG func is not called, etc..
            // Loop through by columns
            for (int idx = 0; idx < grid.Columns.Count; idx++)
            {
                // Does the check column also have a blank?
                if (par.Cell[ringIdx, idx] == 0)
                {
                    if (vars.Cell[ringIdx, idx] != 0)
                        PushToNextBlank(ringIdx, idx);
                }
                else
                {
                    if (vars.Cell[ringIdx, idx] == 0) // need to replace this one, swap with next non-blank.
                        SwapNextNonBlank(ringIdx, idx);
                }
            }
            UnLock();
        }

        public void SetBarriers(int colIndex, int width)
        {
            grid.Columns[colIndex].DividerWidth = width;
            // Records whether this column ends a barrier; ValidateCell reads the grid dividers
            // rather than this array.
            Vars.Barriers[colIndex] = width > dividerWidth;
        }

        public void SetSG(int colIndex, int rowIndex, string SG)
        {

            if (rbc == null || rbc.BasicTable == null)
                return;
            int val = 0;
            // A non-numeric SG gives 0 and is stored as 0, while the grid still shows SG as given.
            // Setting the cell value can raise CellValueChanged, which acts only when the table is
            // not locked.
            int.TryParse(SG, out val);
            int ph = rbc.BasicTable.GetPhaseIndexFromSignalGroupNumber(val);
            if (ph < 0)
                ph = 0;
            Vars.Cell[rowIndex, colIndex] = ph;
            grid.Rows[rowIndex].Cells[colIndex].Value = SG;
        }

        public override void updateSG(int index, int SG)
        {
            // Only stores the number in the base class's sgNums; the grid is not touched.
            sgNums[index] = SG;
        }
    }
}
