/*
 * Shows and edits a symmetric table of which signal-group slots conflict, drawn as a
 * lower-triangle grid of 15 rows by 16 columns. Grid cell (row, col) stands for slot row+1 against
 * slot col. Edits go through validateCell into both halves of the working array in vars, and
 * setMultipleCells spreads each edit to the other selected cells. bVars is a snapshot taken after
 * every load and save, which revert restores and GetStoredValueAsString can read. readFromFile
 * fills the grid from vars, and writeToFile reads the grid back before writing.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace RenreTor
{
    public class ConflictPhases:NodeTable
    {
        /// <summary>
        /// Working copy that grid edits write into; bVars is the snapshot used by revert and by
        /// GetStoredValueAsString when ver is false.
        /// </summary>
        VarsConflictPhases vars = new VarsConflictPhases();
        VarsConflictPhases bVars = new VarsConflictPhases();
        /// <summary>
        /// One column per slot, 16 in all, while rows cover slots 1 to 15 only, which makes the
        /// grid a lower triangle.
        /// </summary>
        DataGridViewTextBoxColumn[] sGrps = new DataGridViewTextBoxColumn[16];

        public ConflictPhases(Panel p, OBLENOR mParent)
            : base(p, mParent)
        {
            gridLabel.Text = "Conflict SGs";
            grid.Name = "conflictPhases";
        }

        /// <summary>
        /// Exposes the working array itself, so writes through it change vars and not bVars.
        /// </summary>
        public bool[,] Conflicts
        {
            get
            {
                return vars.Conflicts;
            }

            set
            {
                vars.Conflicts = value;
            }
        }

        public override void readFromFile(Reader reader)
        {
            clear();
            vars.readFromFile(reader);
            grid.CancelEdit();
            // Row i holds slot i+1 and column j holds slot j, so only cells with j <= i are
            // filled: row 0 has one cell and row 14 has fifteen. Only the [i+1, j] half is read
            // into the grid.
            for (int i = 0; i < 15; i++)
            {
                for (int j = 0; j <= i; j++)
                    grid.Rows[i].Cells[j].Value = Conflicts[i + 1, j];
            }
            // Snapshot taken after filling, so a later revert returns to the loaded state.
            bVars.Copy(vars);
        }

        public override bool writeToFile(Writer writer)
        {
            bVars.Copy(vars);
            // Commits any pending cell edit so that its value is read in the loop below.
            grid.EndEdit();
            for (int i = 0; i < 15; i++)
            {
                for (int j = 0; j <= i; j++)
                {
                    getCell(i, j, ref Conflicts[i + 1, j]);
                    // Each cell is stored in both [i+1, j] and [j, i+1], which keeps the matrix
                    // symmetric; for example, cell (2, 0) sets Conflicts[3,0] and Conflicts[0,3].
                    getCell(i, j, ref Conflicts[j, i + 1]);
                }
            }
            vars.writeToFile(writer);
            // Snapshot taken after writing, so bVars matches what was saved.
            bVars.Copy(vars);
            return true;
        }
        /// <summary>
        /// Writes vars as it stands, without reading grid cells or updating bVars.
        /// </summary>
        public override bool writeDirectToFile(Writer writer)
        {
            vars.writeToFile(writer);
            return true;
        }

        protected override void addColumns()
        {
            for (int i = 0; i < 16; i++)
            {
                sGrps[i] = new DataGridViewTextBoxColumn();
                sGrps[i].HeaderText = " ";
                sGrps[i].Name = "phase" + (i + 1);
                sGrps[i].SortMode = DataGridViewColumnSortMode.NotSortable;
                sGrps[i].Width = 38;
                sGrps[i].Resizable = DataGridViewTriState.False;
                columnsDisplayed++;
            }
            grid.Columns.AddRange(sGrps);
        }

        protected override void addRows()
        {
            for (int i = 0; i < 15; i++)
            {
                // Labels come from sgNums at index i+1, matching the row-to-slot offset; a number
                // of zero or less gives a blank label.
                if (sgNums[i+1] <= 0)
                    addTriangleRow("", i+1);
                else 
                    addTriangleRow(sgNums[i+1]+"", i+1);
            }
        }

        /// <summary>
        /// The column index maps straight to a header, but the row for a slot is index-1 because
        /// row r holds slot r+1, and slot 0 has no row. Example: updateSG(3, 7) labels column 3 and
        /// row 2 with "7".
        /// </summary>
        public override void updateSG(int index, int SG)
        {
            if (SG > 0)
            {
                grid.Columns[index].HeaderText = ("" + SG);
                if (index > 0)
                    grid.Rows[index-1].HeaderCell.Value = ("" + SG);
            }
            else
            {
                grid.Columns[index].HeaderText = " ";
                if (index > 0)
                    grid.Rows[index - 1].HeaderCell.Value = (" ");
            }
        }

        public override void clear()
        {
            // The grid is cleared only when it is not already locked, but both arrays are cleared
            // in either case.
            if (!locked)
            {
                Lock();
                clear(grid);
                UnLock();
            }
            vars.clear();
            bVars.clear();
        }

        public override void revert()
        {
            // Restores only the array; grid cells keep the values they show.
            vars.Copy(bVars);
        }

        protected override void validateCell(int row, int col, DataGridViewExt gr)
        {
            // Only cells on or below the diagonal map to a slot pair; any other cell is ignored.
            if (row >= 0 && row < gr.Rows.Count && col >= 0 && col < gr.Columns.Count && col <= row)
            {
                bool val = false;
                getCell(row, col, ref val, gr);
                Conflicts[row + 1, col] = val;
                Conflicts[col, row + 1] = val;
                // Once the pair is stored, the same value is spread to any other selected cells.
                setMultipleCells(row, col, gr.Rows[row].Cells[col].Value, gr);

                string location = "ConflictPhases::validateCell(" + row + ", " + col + ")";
                GUI.MessageContainer.WarningsList.CheckForAnyWarnings(location);
                GUI.MessageContainer.ErrorsList.CheckForAnyErrors(location);
            }
        }

        protected override void setMultipleCells(int rowIdx, int colIdx, object srcVal, DataGridViewExt gr)
        {
            // isCopyingCell blocks re-entry, because validateCell calls back here for every cell
            // it changes.
            if (rowIdx < 0 || rowIdx >= gr.RowCount || isCopyingCell)
                return;
            isCopyingCell = true;
            for (int i = 0; i < gr.RowCount; i++)
            {
                for (int j = 0; j <= i && j <= gr.ColumnCount; j++)
                {
                    // Acts on each selected cell in the lower triangle, and on the source cell
                    // even when it is not selected.
                    if (gr.Rows[i].Cells[j].Selected || (j == colIdx && i == rowIdx))
                    {
                        object curr = gr.Rows[i].Cells[j].Value;
                        if (curr != null || srcVal != null)
                        {
                            if (curr != null && srcVal != null)
                            {
                                if (!curr.Equals(srcVal))
                                {
                                    gr.Rows[i].Cells[j].Value = srcVal;
                                    // The caller has already validated the source cell, so only
                                    // the other cells are revalidated here.
                                    if (j != colIdx || i != rowIdx)
                                        validateCell(i, j, gr);
                                }
                            }
                            else
                            {
                                // When exactly one of the two values is null, the cell is set and
                                // validated, the source cell included.
                                gr.Rows[i].Cells[j].Value = srcVal;
                                validateCell(i, j, gr);
                            }
                        }
                    }
                }
            }
            isCopyingCell = false;
        }

        public override void ToggleGridCheckbox(int rowIdx, int colIdx)
        {
            // Only checkbox cells inside the grid bounds can be toggled.
            if (rowIdx < 0 || rowIdx >= grid.Rows.Count || colIdx < 0 || colIdx >= grid.Columns.Count ||
                grid.Rows[rowIdx].Cells[colIdx].GetType() != typeof(DataGridViewCheckBoxCell))
                return;
            grid.Rows[rowIdx].Cells[colIdx].Value = !(bool)grid.Rows[rowIdx].Cells[colIdx].Value;
            // validateCell stores the new value into both halves of Conflicts and spreads it to
            // the selected cells.
            validateCell(rowIdx, colIdx, currentGrid);
        }

        public override string GetStoredValueAsString(int row, int col, bool ver)
        {
            // ver picks the working array when true and the snapshot when false.
            VarsConflictPhases v = ver ? vars : bVars;
            // For the row whose index plus one equals the row count, the result is the string for
            // false and the array is not read.
            if (row + 1 == grid.Rows.Count)
                return ConvertValToString(false);
            else
                return ConvertValToString(v.Conflicts[row + 1, col]);
        }
    }
}
