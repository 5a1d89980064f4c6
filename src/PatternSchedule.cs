using System;
using System.Windows.Forms;
using System.Drawing;
using System.IO;
using System.Collections.Generic;

namespace RenreTor
{
    /// <summary>
    /// Lists pattern number and It's Starting Time
    /// </summary>
    public class PatternSchedule : DropDownNodeTable
    {
        #region Accessors

        /// <summary>
        /// Accessor for Pattern Schedule
        /// </summary>
        public int[,] Schedule { get { return this.vars.Schedule; } set { this.vars.Schedule = value; } }

        #endregion

        /// <summary>
        /// Variables local to object
        /// </summary>
        VarsPatternSchedule vars = new VarsPatternSchedule();
        /// <summary>
        /// Snapshot of the schedule as last read from or written to file. revert and
        /// GetStoredValueAsString(..., false) read it.
        /// </summary>
        VarsPatternSchedule bVars = new VarsPatternSchedule();
        /// <summary>
        /// Distinct pattern numbers currently shown in the pattern column, rebuilt by
        /// UpdateScheduledPatterns.
        /// </summary>
        List<int> scheduledPatterns = new List<int>();

        #region Constructor
        /// <summary>
        /// Constructor
        /// </summary>
        public PatternSchedule(Panel p, OBLENOR mParent): base(p,mParent)
        {
            scheduledPatterns.Clear();
            setupListBox(p, sgList);
            sgList.SelectionMode = SelectionMode.One;
            //Grid gets initially setup here
            //readOnly Row headers
            grid.RowHeadersVisible = false;

            gridLabel.Text = "Schedule";
            grid.Name = "scheduleGrid";
                        
            //represent the SG list box
            for (int i = 0; i < 9; i++)
            {
                // Nine entries: item 0 is "Free" and items 1 to 8 are pattern numbers, so the item
                // index equals the stored value, with Free stored as 0.
                if (i == 0)
                {
                    sgList.Items.Add("Free");
                }
                else
                {
                    sgList.Items.Add("" + i);
                }
            }
            
            //wire up the extra events Edit
            
            //leave this event to last!
            grid.CellClick += new DataGridViewCellEventHandler(grid_CellClick);
            grid.CellEnter += new DataGridViewCellEventHandler(grid_CellEnter);
        }

        #endregion

        #region Methods
        /// <summary>        
        /// Popup list box is modified as cell is entered to be relevent to the current row
        /// </summary>
        /// <param name="rowHeader">Row Header being updated, not used</param>
        /// <param name="colIdx">Column index of column being updated.  </param>
        protected override void setListBox(string rowHeader, int colIdx)
        {
            // Rebuilt on each cell entry with the same nine items as the constructor, which drops
            // any previous selection.
            sgList.Items.Clear();
            sgList.SelectionMode = SelectionMode.One;
            sgList.Width = this.grid.Columns[0].Width; // the pattern column (Mono's GetFirstColumn finds none)
            sgList.Items.Add("Free");
            for (int i = 1; i <= 8; i++) sgList.Items.Add("" + i);
            sgList.CollectionMap = this.sgNums;
        }

        /// <summary>
        /// Reads vars data & copies to grid - override method
        /// </summary>
        /// <param name="reader">File reader reference</param>
        public override void readFromFile(Reader reader)
        {
            // Ends any open cell edit before the grid is cleared and refilled.
            grid.EndEdit();

            clear();
            vars.readFromFile(reader);
            //update grid
            for (int x = 0; x < 8; x++)
            {
                // Schedule is indexed [column, row]: [0, x] is the pattern number and [1, x] the
                // start time for grid row x. Pattern 0 shows as "Free" when the row has a start
                // time. When the start time is also 0 the cell stays empty, except in row 0, which
                // always shows "Free".
                if (Schedule[0, x] == 0 && Schedule[1, x] != 0) grid.Rows[x].Cells[0].Value = "Free";
                else if (Schedule[0, x] != 0) grid.Rows[x].Cells[0].Value = Schedule[0, x];
                else if (x == 0 && Schedule[0, x] == 0) grid.Rows[x].Cells[0].Value = "Free";
                // The start time is always written, including 0.
                grid.Rows[x].Cells[1].Value = Schedule[1, x];
            }
            UpdateScheduledPatterns();
            // Snapshot taken after loading, so revert returns to the file contents.
            bVars.Copy(vars);
        }

       /// <summary>
        /// Save grid to varables - override method
       /// </summary>
       /// <param name="writer">Working file</param>
       /// <returns>true</returns>
        public override bool writeToFile(Writer writer)
        {
            // Copied again after writing, so after a write the snapshot equals what went to the
            // file.
            bVars.Copy(vars);
            grid.EndEdit();
            //update schedule from grid
            for (int y = 0; y < 2; y++)
            {
                for (int x = 0; x < 8; x++)
                {
                    String val = "";
                    // Each cell is read as text first: "Free" and empty cells store 0, and
                    // anything else is parsed into the int slot. y is the column, x the row, and
                    // getCell takes (row, col).
                    getCell(x, y, ref val);
                    if (val == "Free" || val == "")
                    {
                        Schedule[y, x] = 0;
                    }
                    else
                        getCell(x, y, ref Schedule[y, x]);
                }
            }
            vars.writeToFile(writer);
            bVars.Copy(vars);
            return true;
        }

        /// <summary>
        /// Override: Due to scheduled update problems (Grid_End_Editing event), uses this method to 
        /// go directly to file rather than updating grid
        /// </summary>
        /// <param name="writer">File Writer</param>
        /// <returns>true</returns>
        public override bool writeDirectToFile(Writer writer)
        {
            // Writes vars as they stand. Grid edits not yet copied into vars by validateCell or
            // grid_CellUpdate are not included, and bVars is not updated.
            vars.writeToFile(writer);
            return true;
        }

        /// <summary>
        /// Adds the pattern number and pattern start time columns
        /// </summary>
        protected override void addColumns()
        {
            
            // Only this column uses ExtendedDGVColumn. grid_CellUpdate applies list picks only to
            // ExtendedDGVCell cells.
            ExtendedDGVColumn c1 = new ExtendedDGVColumn();
            c1.HeaderText = "Pattern Number";
            c1.Name = "Patterns";
            c1.SortMode = DataGridViewColumnSortMode.NotSortable;
            // Fixed 140-pixel width with resizing off. setListBox sizes the popup list to this
            // column's width.
            c1.Width = 140;
            c1.MinimumWidth = 140;
            c1.Resizable = DataGridViewTriState.False;
            grid.Columns.Add(c1);

            DataGridViewTextBoxColumn c2 = new DataGridViewTextBoxColumn();
            c2.HeaderText = "Pattern Start Time";
            c2.Name = "Patterns";
            c2.SortMode = DataGridViewColumnSortMode.NotSortable;
            c2.Width = 140;
            c2.MinimumWidth = 140;
            c2.Resizable = DataGridViewTriState.False;
            grid.Columns.Add(c2);
        }

        /// <summary>
        /// Adds the eight schedule rows
        /// </summary>
        protected override void addRows()
        {
            addTextRow("Pattern 1", false);
            // Only the first row is prefilled, with "Free" and start time 0. The other rows start
            // empty.
            grid.Rows[0].Cells[0].Value = "Free";
            grid.Rows[0].Cells[1].Value = "0";
            addTextRow("Pattern 2", false);
            addTextRow("Pattern 3", false);
            addTextRow("Pattern 4", false);
            addTextRow("Pattern 5", false);
            addTextRow("Pattern 6", false);
            addTextRow("Pattern 7", false);
            addTextRow("Pattern 8", false);
        }
    
        /// <summary>
        /// Customizes the grid cell painting
        /// </summary>
        /// <param name="sender">Object sending this event</param>
        /// <param name="e">Passes Cell values</param>
        protected override void grid_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
            // Header cells other than the corner get a vertical gradient, with the border and text
            // painted over it. Handled skips the default painting.
            if (e.RowIndex == -1 && e.ColumnIndex > 0)
            {

                Brush legendBackground2 = new System.Drawing.Drawing2D.LinearGradientBrush(e.CellBounds, Color.White, SystemColors.ButtonFace, System.Drawing.Drawing2D.LinearGradientMode.Vertical);
                e.Graphics.FillRectangle(legendBackground2, e.CellBounds);
                legendBackground2.Dispose();
                e.Paint(e.CellBounds, DataGridViewPaintParts.Border | DataGridViewPaintParts.ContentForeground);
                e.Handled = true;
                return;
            }
            else if (e.RowIndex > -1 && e.ColumnIndex == 0)
            {

                // Exact match on the state flags. A selected cell with any further flag set still
                // gets the gradient; only this exact combination falls through to the default
                // selection painting.
                if (e.State == (DataGridViewElementStates.Displayed | DataGridViewElementStates.Selected | DataGridViewElementStates.Visible)) return;
                Brush legendBackground2 = new System.Drawing.Drawing2D.LinearGradientBrush(e.CellBounds, Color.White, SystemColors.ButtonFace, System.Drawing.Drawing2D.LinearGradientMode.Horizontal);
                e.Graphics.FillRectangle(legendBackground2, e.CellBounds);
                legendBackground2.Dispose();
                e.Paint(e.CellBounds, DataGridViewPaintParts.Border | DataGridViewPaintParts.ContentForeground);
                e.Handled = true;
            }
            else if (e.RowIndex == -1 && e.ColumnIndex == 0)
            {
                // The top-left corner gets a diagonal gradient. Start time cells below the header
                // keep the default painting.
                Brush legendBackground2 = new System.Drawing.Drawing2D.LinearGradientBrush(e.CellBounds, Color.White, SystemColors.ButtonFace, System.Drawing.Drawing2D.LinearGradientMode.ForwardDiagonal);
                e.Graphics.FillRectangle(legendBackground2, e.CellBounds);
                legendBackground2.Dispose();
                e.Paint(e.CellBounds, DataGridViewPaintParts.Border | DataGridViewPaintParts.ContentForeground);
                e.Handled = true;
            }
        }

        /// <summary>
        /// Not used by this table
        /// </summary>
        /// <param name="index">Index being updated</param>
        /// <param name="SG">Signal group</param>
        public override void updateSG(int index, int SG)
        {
        }

        /// <summary>
        /// Built from grid text, not from vars, so it reflects edits not yet stored.
        /// </summary>
        protected void UpdateScheduledPatterns()
        {
            int pattern = 0;
            String val = "";
            scheduledPatterns.Clear();
            for(int i = 0; i < grid.Rows.Count; i++)
            {
                getCell(i, 0, ref val);
                // Only one-character text counts, which matches the single digits from the list.
                // "Free" and empty cells are skipped, and a repeated number is added once.
                if(val != null && val.Length <= 1 && val.Length != 0)
                {
                    getCell(i, 0, ref pattern);
                    if(!scheduledPatterns.Contains(pattern)) scheduledPatterns.Add(pattern);
                }
            }
        }

        /// <summary>
        /// Accurate as of the last UpdateScheduledPatterns call: on load, on pattern cell
        /// validation, or after a list pick.
        /// </summary>
        public bool ScheduleContainsPattern(int pNum)
        {
            return scheduledPatterns.Contains(pNum);
        }

        #region Validate Patternsg SG
        /// <summary>
        /// precondition: row and col are valid indices in the spreadsheet.
        /// postcondition: the pattern column refreshes the list of scheduled patterns,
        /// the start time column is stored as an integer.
        /// </summary>
        /// <param name="row">Row index</param>
        /// <param name="col">Column index</param>
        /// <param name="gr">Grid being validated</param>
        protected override void validateCell(int row, int col, DataGridViewExt gr)
        {
            // Out-of-range indices return without running the warning and error checks.
            if (row < 0 || row >= gr.Rows.Count || col < 0 || col >= gr.Columns.Count)
            {
                return;
            }

            String strVal = "";
            switch (col)
            {
                case 0: //pattern number selection
                    // The pattern value itself is stored in grid_CellUpdate once the list pick is
                    // in the cell. Here only the scheduled set is refreshed.
                    UpdateScheduledPatterns();
                    break;
                case 1:
                    double temp = 0.0;
                    getCell(row, col, ref temp);
                    int data = getIntValue(temp, Int32.MaxValue);
                    // Shown text is a nonzero time as digits, or zero as "0" only when the pattern
                    // cell in the same row has text; otherwise it is empty. Schedule stores the
                    // number either way, so a 0 beside an empty pattern cell displays blank but is
                    // stored as 0.
                    if (data != 0)
                        strVal = "" + data;
                    else if (grid.Rows[row].Cells[col-1].Value != null && grid.Rows[row].Cells[col-1].Value.ToString() != "")
                        strVal = "" + data;

                    Schedule[col, row] = data;
                    break;
            }

            // Exact type test, so only plain text box cells are rewritten, and only when they
            // already hold a value.
            if (gr.Rows[row].Cells[col].GetType() == typeof(DataGridViewTextBoxCell))
            {
                if (gr.Rows[row].Cells[col].Value != null)
                {
                    if (strVal != gr.Rows[row].Cells[col].Value.ToString())
                        gr.Rows[row].Cells[col].Value = strVal;
                }
            }
            String frm = "PatternSchedule::validateCell(" + row + ", " + col + ")";
            GUI.MessageContainer.WarningsList.CheckForAnyWarnings(frm);
            GUI.MessageContainer.ErrorsList.CheckForAnyErrors(frm);
        }

        #endregion Validate Patternsg SG

        /// <summary>
        /// Clears the grid - override method
        /// </summary>
        public override void clear()
        {
            // While locked the grid is left as it is, but vars are always cleared.
            if (locked == false)
            {
                Lock();
                clear(grid);
                UnLock();
            }
            vars.clear();
        }

        /// <summary>
        /// Resets working variables to match file
        /// </summary>
        public override void revert()
        {
            // Only vars are restored; the grid is not refreshed here.
            vars.Copy(bVars);
        }

        public override string GetStoredValueAsString(int row, int col, bool ver) 
        {
            if (ver)
            {
                // ver true reads the working values and false reads the snapshot. Both arrays are
                // indexed [col, row].
                return ConvertValToString(vars.Schedule[col, row]);
            } 
            else 
            {
                return ConvertValToString(bVars.Schedule[col, row]);
            }
        }
        #region Event Handling

        /// <summary>
        /// override cell update...customized to this table as well as specific pattern functions. 
        /// </summary>
        /// <param name="rowIndex">Row index of the updated cell</param>
        /// <param name="colIndex">Column index of the updated cell</param>
        protected override void grid_CellUpdate(int rowIndex, int colIndex)
        {
            // Runs only after grid_CellEndEdit has scheduled an update.
            if (isScheduledForUpdate)
            {
                try
                {
                    if (rowIndex >= 0 && colIndex >= 0
                        && rowIndex < grid.Rows.Count
                        && colIndex < grid.Columns.Count)
                    {
                        // Reads sgListCopy because sgList is hidden in grid_CellEndEdit and
                        // refilled by setListBox on the next cell entry.
                        if (grid.Rows[rowIndex].Cells[colIndex].GetType() ==
                            typeof(ExtendedDGVCell))
                        {
                            ((ExtendedDGVCell)grid.Rows[rowIndex].Cells[colIndex]).SetSelected(
                                sgListCopy.SelectedItems, sgListCopy.Items);
                            String val = "";
                            getCell(rowIndex, colIndex, ref val);
                            if (val == "Free" || val == "")
                            {
                                Schedule[colIndex, rowIndex] = 0;
                            }
                            else
                                getCell(rowIndex, colIndex, ref Schedule[colIndex, rowIndex]);
                            UpdateScheduledPatterns(); // the pick is in the cell only now (validateCell saw it empty)
                        }
                        sgList.SelectedItems.Clear();
                    }
                }
                catch{}
                finally
                {
                    // The flag is cleared even after an exception, so a failed update is not
                    // retried. The warning and error checks still run.
                    isScheduledForUpdate = false;
                    String frm = tableName + "::grid_CellUpdate(" + rowIndex + ", " + colIndex + ")";
                    GUI.MessageContainer.WarningsList.CheckForAnyWarnings(frm);
                    GUI.MessageContainer.ErrorsList.CheckForAnyErrors(frm);
                }
            }
        }

        /// <summary>
        /// Called after cell has ended editing, presents popup box
        /// to alter grid contents
        /// </summary>
        /// <param name="sender">The object sending this event</param>
        /// <param name="e">Passes Cell data as DataGridViewCellEventArgs</param>
        protected override void grid_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            // Ignored while locked, for example while clear empties the grid.
            if (locked) return;
            try
            {
                if (e.RowIndex >= 0 && e.ColumnIndex >= 0 && e.RowIndex < grid.Rows.Count
                    && e.ColumnIndex < grid.Columns.Count)
                {
                    base.grid_CellEndEdit(sender, e);
                    if (!sgList.Visible)
                        return; // no list open, nothing picked: keep the cell
                    // The lock is held only while copying; the finally block releases it.
                    Lock();
                    isScheduledForUpdate = true;
                    updRow = e.RowIndex;
                    updCol = e.ColumnIndex;
                    // Items and selection are copied because sgList is hidden below and rebuilt on
                    // the next cell entry. grid_CellUpdate reads the copy.
                    sgListCopy.Items.Clear();
                    sgListCopy.SelectionMode = sgList.SelectionMode;
                    for (int i = 0; i < sgList.Items.Count; i++)
                        sgListCopy.Items.Add(sgList.Items[i]);

                    sgListCopy.SelectedItems.Clear();
                    for (int i = 0; i < sgList.SelectedItems.Count; i++)
                        sgListCopy.SelectedItems.Add(sgList.SelectedItems[i]);
                }
            }
            catch{}
            finally
            {
                // Runs on every path, including the early return, so the list is always hidden and
                // UnLock is always called.
                lastLoc = new Point(e.RowIndex, e.ColumnIndex);
                sgList.Visible = false;
                UnLock();
            }
        }

        #endregion Event Handling
    }
    #endregion
}
