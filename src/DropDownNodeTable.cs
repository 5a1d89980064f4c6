/*
 * Shows a pop-up list box beside grid cells of type ExtendedDGVCell so a cell's value is picked
 * from a list instead of typed. The list is filled from the 16 sgNums slots. Entering a cell opens
 * the list, positions it and restores the cell's current picks. Ending the edit copies the list's
 * items and picks into sgListCopy and schedules an update, and grid_CellUpdate then writes that
 * copy into the cell and validates it. The handlers coordinate through lastLoc, updRow/updCol,
 * isScheduledForUpdate and the Lock/UnLock flag. Helper methods turn a cell's picks into 16-slot
 * bool arrays against sgNums, pedsgNums or overlapNums, and turn such arrays back into
 * comma-joined cell text.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

namespace RenreTor
{
    public class DropDownNodeTable : NodeTable
    {
        /// <summary>
        /// One pop-up list reused for every cell; it lives in the parent panel, not in the grid.
        /// </summary>
        protected ListBoxExt sgList = new ListBoxExt();
        /// <summary>
        /// Snapshot of sgList's items and picks taken in grid_CellEndEdit, so grid_CellUpdate can
        /// still apply them after sgList has been hidden, cleared or refilled for another cell.
        /// </summary>
        protected ListBoxExt sgListCopy = new ListBoxExt();
        /// <summary>
        /// Last entered or edited cell, with X holding the row and Y the column; (-1, -1) matches
        /// no real cell, so the first real cell always counts as new.
        /// </summary>
        protected Point lastLoc = new Point(-1, -1);
        /// <summary>
        /// Set when the list opens. grid_CellClick clears it, so the click that entered the cell
        /// leaves the list open and only a later click on the same cell hides it.
        /// </summary>
        protected bool entering = true;
        /// <summary>
        /// The first CellEnter only records its position and opens no list.
        /// </summary>
        protected bool firstEnter = true;
        protected int minColWidth = 38;
        public DropDownNodeTable(Panel p, OBLENOR parent)
            : base(p, parent)
        {
        }

        /// <summary>
        /// Adds one item per sgNums slot: a positive value is shown as its number, -1 as "D" plus
        /// the 1-based slot, and any other value is skipped. For example, {4, -1, 0, ...} gives "4"
        /// and "D2". rowHeader and colIdx are not used here, but overrides may switch on them.
        /// </summary>
        protected virtual void setListBox(string rowHeader, int colIdx)
        {
            sgList.Items.Clear();
            sgList.SelectionMode = SelectionMode.MultiExtended;
            for (int i = 0; i < 16; i++)
            {
                if (sgNums[i] > 0)
                    sgList.Items.Add(sgNums[i] + "");
                else if (sgNums[i] == -1)
                    sgList.Items.Add("D" + (i + 1));
            }
            sgList.CollectionMap = sgNums;
        }
        /// <summary>
        /// Enter sends focus back to the grid, which ends picking. Back or Delete first drops every
        /// pick, so the cell is committed with nothing selected.
        /// </summary>
        protected virtual void sgList_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
                currentGrid.Focus();
            if (e.KeyCode == Keys.Back || e.KeyCode == Keys.Delete)
            {
                sgList.ClearSelected();
                currentGrid.Focus();
            }
        }
        protected virtual void sgList_DoubleClick(object sender, EventArgs e)
        {
            currentGrid.Focus();
        }
        /// <summary>
        /// In single-select mode one click is the whole choice. In multi-select mode clicks only
        /// build the selection, and Enter or a double-click finishes it.
        /// </summary>
        protected virtual void sgList_Click(object sender, EventArgs e)
        {
            if (sgList.SelectionMode == SelectionMode.One)
                currentGrid.Focus();
        }

        /// <summary>
        /// Starts hidden and is added to the panel rather than the grid, so checkListPos must work
        /// in panel coordinates.
        /// </summary>
        protected virtual void setupListBox(Panel p, ListBoxExt listBox)
        {
            listBox.Visible = false;
            listBox.Click += new System.EventHandler(this.sgList_Click);
            listBox.DoubleClick += new System.EventHandler(this.sgList_DoubleClick);
            listBox.KeyDown += new KeyEventHandler(this.sgList_KeyDown);
            listBox.OnLostFocusExt += new System.EventHandler(this.listBox_OnLostFocus);
            listBox.OnLeaveExt += new System.EventHandler(this.listBox_OnLeave);
            listBox.OnGotFocusExt += new System.EventHandler(this.listBox_OnGotFocus);
            listBox.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            p.Controls.Add(listBox);
        }
        /// <summary>
        /// Order matters here: grid_CellEndEdit takes the snapshot and sets updRow/updCol and the
        /// update flag, and only then can grid_CellUpdate apply it to that cell.
        /// </summary>
        protected virtual void listBox_OnLostFocus(object sender, EventArgs e)
        {
            currentGrid.Focus();
            grid_CellEndEdit(currentGrid, new DataGridViewCellEventArgs(
                currentGrid.CurrentCell.ColumnIndex,
                currentGrid.CurrentCell.RowIndex));
            grid_CellUpdate(updRow, updCol);
        }
        protected virtual void listBox_OnLeave(object sender, EventArgs e)
        {
        }
        protected virtual void listBox_OnGotFocus(object sender, EventArgs e)
        {
        }
        /// <summary>
        /// Applies a snapshot scheduled by grid_CellEndEdit, and does nothing unless one is
        /// pending. The finally block clears the flag even on an out-of-range index or an
        /// exception, so each snapshot is applied at most once.
        /// </summary>
        protected virtual void grid_CellUpdate(int rowIndex, int colIndex)
        {
            if (!isScheduledForUpdate)
                return;
            // Gives back the column auto-sizing that grid_CellEnter froze while the list was open.
            currentGrid.Columns[colIndex].AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCellsExceptHeader;
            try
            {
                if (rowIndex < 0 || colIndex < 0 || rowIndex >= grid.Rows.Count || colIndex >= grid.Columns.Count)
                    return;

                // Exact type match only: other cell types keep their value but are still
                // validated.
                if (grid.Rows[rowIndex].Cells[colIndex].GetType() == typeof(ExtendedDGVCell))
                    ((ExtendedDGVCell)grid.Rows[rowIndex].Cells[colIndex]).SetSelected(sgListCopy.SelectedItems, sgListCopy.Items);
                validateCell(rowIndex, colIndex, grid);
                // Leaves no picks in the shared list for the next cell.
                sgList.SelectedItems.Clear();
            }
            catch { }
            finally
            {
                isScheduledForUpdate = false;

                string loc = tableName + "::grid_CellUpdate(" + rowIndex + ", " + colIndex + ")";
                GUI.MessageContainer.WarningsList.CheckForAnyWarnings(loc);
                GUI.MessageContainer.ErrorsList.CheckForAnyErrors(loc);
            }
        }

        /// <summary>
        /// Copies srcVal into every selected cell of the row and into column colIdx. isCopyingCell
        /// turns away a nested call made while copying, for example one set off by a cell value
        /// change. Cells already equal to srcVal (by Equals) are left alone. For example, with
        /// colIdx 0, cell 3 selected and srcVal "5", cell 3 changes from "4" to "5" and is
        /// validated.
        /// </summary>
        protected override void setMultipleCells(int rowIdx, int colIdx, object srcVal, DataGridViewExt gr)
        {
            if (rowIdx < 0 || rowIdx >= gr.RowCount || isCopyingCell)
                return;
            isCopyingCell = true;
            for (int j = 0; j < gr.ColumnCount; j++)
            {
                // If a cell is selected or in the same column as the current cell, set its value 
                // to the current cell's value.
                if ((gr.Rows[rowIdx].Cells[j].Selected) || (j == colIdx))
                {
                    object cellValue = gr.Rows[rowIdx].Cells[j].Value;
                    // Both empty: nothing to change.
                    if (cellValue == null && srcVal == null)
                        continue;
                    else if (cellValue != null && srcVal != null)
                    {
                        if (!cellValue.Equals(srcVal))
                        {
                            gr.Rows[rowIdx].Cells[j].Value = srcVal;
                            // The source cell itself is only assigned here; validation and
                            // auto-size apply only to the other cells.
                            if (j != colIdx)
                            {
                                this.validateCell(rowIdx, j, gr);
                                gr.Columns[j].AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCellsExceptHeader;
                            }
                        }
                    }
                    else
                    {
                        // One side is null, so the values differ; every such cell, source column
                        // included, is assigned and validated.
                        gr.Rows[rowIdx].Cells[j].Value = srcVal;
                        this.validateCell(rowIdx, j, gr);
                        gr.Columns[j].AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCellsExceptHeader;
                    }
                }
            }
            isCopyingCell = false;
        }

        /// <summary>
        /// The list sits at fixed panel coordinates, so after a scroll it would no longer be under
        /// its cell; hiding it avoids that.
        /// </summary>
        protected virtual void grid_Scroll(object sender, ScrollEventArgs e)
        {
            grid.Refresh();
            currentGrid = grid;
            sgList.Visible = false;
        }

        public override void grid_cleanup()
        {
            sgList.Hide();
        }

        /// <summary>
        /// Opens the list when the user moves to a different ExtendedDGVCell and hides it for other
        /// cell types. locked makes the handler ignore CellEnter events raised by its own Focus
        /// calls and value changes.
        /// </summary>
        protected virtual void grid_CellEnter(object sender, DataGridViewCellEventArgs e)
        {
            if (locked)
                return;

            if (firstEnter)
            {
                firstEnter = false;
                lastLoc = new Point(e.RowIndex, e.ColumnIndex);
                return;
            }

            try
            {
                Lock();
                // Pins the column at its current width, so blanking the cell below does not shrink
                // it; grid_CellEndEdit and grid_CellUpdate turn auto-size back on.
                int w = currentGrid.Columns[e.ColumnIndex].Width;
                currentGrid.Columns[e.ColumnIndex].AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
                currentGrid.Columns[e.ColumnIndex].Width = w;
                // Only one table owns the pop-up at a time: a different current table is first
                // asked to update its grid, and an unset current table is claimed by this one.
                if (GUI.CurrentTable == null)
                {
                    GUI.CurrentTable = this;
                    grid_OnGotFocus(sender, new EventArgs());
                }
                else if (GUI.CurrentTable != this)
                    GUI.CurrentTable.updateGrid(sender, new EventArgs());

                // Re-entering the cell already recorded in lastLoc does not reopen the list.
                if (!lastLoc.Equals(new Point(e.RowIndex, e.ColumnIndex)))
                {
                    if (grid.Rows[e.RowIndex].Cells[e.ColumnIndex].GetType() == typeof(ExtendedDGVCell))
                    {
                        // Rows without a header have no list; this return still runs the finally
                        // block, so lastLoc and the lock are updated.
                        if (grid.Rows[e.RowIndex].HeaderCell.Value == null) 
                            return; 
                        entering = true; 
                        sgList.Width = listBoxWidth; 
                        setListBox(grid.Rows[e.RowIndex].HeaderCell.Value.ToString(), e.ColumnIndex); 
                        // The cell's stored picks are read before the cell text is blanked at the
                        // end, so the list can show them selected again.
                        List<object> list = ((ExtendedDGVCell)grid.Rows[e.RowIndex].Cells[e.ColumnIndex]).GetSelected(); 
                        sgList.SelectedItems.Clear(); 
                        sgList.Location = checkListPos(e, sgList, (DataGridViewExt)sender); 
                        sgList.Visible = true; 
                        sgList.BringToFront(); 
                        sgList.Focus(); 
                        if (list.Count > 0) 
                        { 
                            foreach (object obj in list) 
                                sgList.SelectedItems.Add(obj); 
                        } 
                        // Blanks the cell text while the list is open; grid_CellUpdate later
                        // writes the picks back through SetSelected.
                        currentGrid.Rows[e.RowIndex].Cells[e.ColumnIndex].Value = "";
                    }
                    else 
                        sgList.Hide(); 
                }
            }
            catch { }
            finally
            {
                // Runs on every path, so the next CellEnter compares against this cell.
                lastLoc = new Point(e.RowIndex, e.ColumnIndex);
                UnLock();
            }
        }

        /// <summary>
        /// Leaving the grid commits any pick still pending.
        /// </summary>
        protected override void grid_OnLostFocus(object sender, EventArgs e)
        {
            grid_CellUpdate(updRow, updCol);
        }

        /// <summary>
        /// Turns the list's current state into a pending update for grid_CellUpdate. It only
        /// snapshots when the list is visible; otherwise the cell keeps what it has. The finally
        /// block hides the list in every case.
        /// </summary>
        protected override void grid_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            if (locked)
                return;
            if (e.ColumnIndex >= 0)
            {
                if (e.RowIndex >= 0)
                    currentGrid.Columns[e.ColumnIndex].AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCellsExceptHeader;
            }
            try
            {
                if (e.RowIndex < 0 || e.ColumnIndex < 0 || e.RowIndex >= grid.Rows.Count || e.ColumnIndex >= grid.Columns.Count)
                    return;
                base.grid_CellEndEdit(sender, e);
                if (!sgList.Visible)
                    return; // no list open, nothing picked (as in grid2_CellEndEdit): keep the cell
                Lock();
                isScheduledForUpdate = true;
                updRow = e.RowIndex;
                updCol = e.ColumnIndex;
                // Copies item by item instead of keeping a reference, because sgList is cleared
                // and refilled for the next cell before the update may run.
                sgListCopy.Items.Clear();
                sgListCopy.SelectionMode = sgList.SelectionMode;
                for (int i = 0; i < sgList.Items.Count; i++)
                    sgListCopy.Items.Add(sgList.Items[i]);
                sgListCopy.SelectedItems.Clear();
                for (int i = 0; i < sgList.SelectedItems.Count; i++)
                    sgListCopy.SelectedItems.Add(sgList.SelectedItems[i]);
            }
            catch { }
            finally
            {
                lastLoc = new Point(e.RowIndex, e.ColumnIndex);
                sgList.Visible = false;
                UnLock();
            }
        }
        /// <summary>
        /// A click on any cell other than the pending one first commits that pending cell.
        /// </summary>
        protected virtual void grid_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            try
            {
                if (e.RowIndex != updRow || e.ColumnIndex != updCol)
                    grid_CellUpdate(updRow, updCol);
                // Second click on the same cell, after the entering click, closes the list.
                if (!entering)
                    if (lastLoc.Equals(new Point(e.RowIndex, e.ColumnIndex)))
                        sgList.Visible = false;
                entering = false;
            }
            catch { }
        }

        /// <summary>
        /// Commits an open list for the last cell. DataGridViewCellEventArgs takes (column, row),
        /// hence Y then X from lastLoc.
        /// </summary>
        public override void updateGrid()
        {
            if (!sgList.Visible)
                return; // no list open: the cell already holds its pick
            grid_CellEndEdit(grid, new DataGridViewCellEventArgs(lastLoc.Y, lastLoc.X));
            grid_CellUpdate(updRow, updCol);
        }

        /// <summary>
        /// Places the list under the cell, left edge aligned with the cell, in panel coordinates.
        /// If it would pass the panel's right edge, it moves left so its right edge meets the
        /// cell's left edge. If it would pass the bottom, it moves above the cell. Example: cell X
        /// 100, Top 140, Bottom 160, grid at (10, 20), list 80x120, panel 150x250 gives X 110,
        /// moved to 30, and Y 180, moved to 20 + 140 - 120 = 40.
        /// </summary>
        protected virtual Point checkListPos(DataGridViewCellEventArgs e, System.Windows.Forms.ListBox listBox, DataGridViewExt sender)
        {
            Rectangle rect = sender.GetCellDisplayRectangle(e.ColumnIndex, e.RowIndex, false);
            int newX = rect.X + sender.Location.X;
            int newY = rect.Bottom + sender.Location.Y;
            if (newX + listBox.Width > parentPanel.Width)
                newX = rect.X + sender.Location.X - listBox.Width;
            if (newY + listBox.Height > parentPanel.Height)
                newY = sender.Location.Y + rect.Top - listBox.Height;
            return new Point(newX, newY);
        }

        /// <summary>
        /// Returns the first pick that matches a sgNums value, as text, or "" if none does. For
        /// example, with picks "7" and "9" and 7 in sgNums, the result is "7".
        /// </summary>
        protected virtual string GetSGCellValue(int row, int col, DataGridViewExt g)
        {
            // Get the Selected parameter from the cell.
            List<object> sels = ((ExtendedDGVCell)g.Rows[row].Cells[col]).GetSelected();
            foreach (object o in sels)
            {
                int cellSG = 0;
                int j = 0;
                string str = o.ToString();
                if (str.Length > 0)
                {
                    // "Dn" means slot n (1-based). A slot holding 0, or n outside the array, gives
                    // -1 and the pick is skipped. "D3" with sgNums[2] == -1 also gives -1.
                    if (str.StartsWith("D"))
                    {
                        int.TryParse(str.Replace("D", ""), out cellSG);
                        try
                        {
                            cellSG = sgNums[cellSG - 1] == 0 ? -1 : sgNums[cellSG - 1];
                        }
                        catch
                        {
                            cellSG = -1;
                        }
                    }
                    else
                        int.TryParse(str, out cellSG);
                }
                if (str.Length == 0 || cellSG < 0)
                    continue;
                for (j = 0; j < 16; j++)
                {
                    if (cellSG == sgNums[j])
                        return sgNums[j] + "";
                }
            }
            return "";
        }

        /// <summary>
        /// Same parsing as GetSGCellValue, but marks every matched slot: ret[j] is set for the
        /// first j whose sgNums value equals the pick. For example, picks "5" and "9" with sgNums
        /// {5, 9, ...} give ret[0] and ret[1].
        /// </summary>
        protected virtual bool[] GetCellValue(int row, int col, DataGridViewExt g)
        {
            bool[] ret = new bool[16];
            List<object> sels = ((ExtendedDGVCell)g.Rows[row].Cells[col]).GetSelected();

            foreach (object o in sels)
            {
                int cellSG = 0;
                int j = 0;
                string str = o.ToString();
                if (str.Length > 0)
                {
                    if (str.StartsWith("D"))
                    {
                        int.TryParse(str.Replace("D", ""), out cellSG);
                        try
                        {
                            cellSG = sgNums[cellSG - 1] == 0 ? -1 : sgNums[cellSG - 1];
                        }
                        catch
                        {
                            cellSG = -1;
                        }
                    }
                    else
                        int.TryParse(str, out cellSG);
                }
                if (str.Length == 0 || cellSG < 0)
                    continue;
                for (j = 0; j < 16; j++)
                {
                    if (cellSG == sgNums[j])
                    {
                        ret[j] = true;
                        break;
                    }
                }
            }
            return ret;
        }
        /// <summary>
        /// GetCellValue applied to columns 0..columns-1 of row param in currentGrid, one array per
        /// column. Every cell read must be an ExtendedDGVCell, or the cast throws.
        /// </summary>
        protected virtual List<bool[]> GetValue(int param, int columns)
        {
            List<bool[]> values = new List<bool[]>();
            for (int i = 0; i < columns; i++)
            {
                bool[] selected = new bool[16];
                List<object> sels = ((ExtendedDGVCell)currentGrid.Rows[param].Cells[i]).GetSelected();
                foreach (object o in sels)
                {
                    int cellSG = 0;
                    int j = 0;
                    string str = o.ToString();
                    if (str.Length > 0)
                    {
                        if (str.StartsWith("D"))
                        {
                            int.TryParse(str.Replace("D", ""), out cellSG);
                            try
                            {
                                cellSG = sgNums[cellSG - 1] == 0 ? -1 : sgNums[cellSG - 1];
                            }
                            catch
                            {
                                cellSG = -1;
                            }
                        }
                        else
                            int.TryParse(str, out cellSG);
                    }
                    if (str.Length == 0 || cellSG < 0)
                        continue;
                    for (j = 0; j < 16; j++)
                    {
                        if (cellSG == sgNums[j])
                        {
                            selected[j] = true;
                            break;
                        }
                    }
                }
                values.Add(selected);
            }
            return values;
        }

        /// <summary>
        /// Same as GetCellValue, but matched against pedsgNums.
        /// </summary>
        protected virtual bool[] GetPedCellValue(int row, int col, DataGridViewExt g)
        {
            bool[] ret = new bool[16];
            List<object> sels = ((ExtendedDGVCell)g.Rows[row].Cells[col]).GetSelected();

            foreach (object o in sels)
            {
                int cellSG = 0;
                int j = 0;
                string str = o.ToString();
                if (str.Length > 0)
                {
                    if (str.StartsWith("D"))
                    {
                        int.TryParse(str.Replace("D", ""), out cellSG);
                        try
                        {
                            cellSG = pedsgNums[cellSG - 1] == 0 ? -1 : pedsgNums[cellSG - 1];
                        }
                        catch
                        {
                            cellSG = -1;
                        }
                    }
                    else
                        int.TryParse(str, out cellSG);
                }
                if (str.Length == 0 || cellSG < 0)
                    continue;
                for (j = 0; j < 16; j++)
                {
                    if (cellSG == pedsgNums[j])
                    {
                        ret[j] = true;
                        break;
                    }
                }
            }
            return ret;
        }
        /// <summary>
        /// Same as GetValue, but matched against pedsgNums.
        /// </summary>
        protected virtual List<bool[]> GetPedValue(int param, int columns)
        {
            List<bool[]> values = new List<bool[]>();
            for (int i = 0; i < columns; i++)
            {
                bool[] selected = new bool[16];
                List<object> sels = ((ExtendedDGVCell)currentGrid.Rows[param].Cells[i]).GetSelected();
                foreach (object o in sels)
                {
                    int cellSG = 0;
                    int j = 0;
                    string str = o.ToString();
                    if (str.Length > 0)
                    {
                        if (str.StartsWith("D"))
                        {
                            int.TryParse(str.Replace("D", ""), out cellSG);
                            try
                            {
                                cellSG = pedsgNums[cellSG - 1] == 0 ? -1 : pedsgNums[cellSG - 1];
                            }
                            catch
                            {
                                cellSG = -1;
                            }
                        }
                        else
                            int.TryParse(str, out cellSG);
                    }
                    if (str.Length == 0 || cellSG < 0)
                        continue;
                    for (j = 0; j < 16; j++)
                    {
                        if (cellSG == pedsgNums[j])
                        {
                            selected[j] = true;
                            break;
                        }
                    }
                }
                values.Add(selected);
            }
            return values;
        }

        /// <summary>
        /// Same as GetCellValue, but matched against overlapNums.
        /// </summary>
        protected virtual bool[] GetOVLCellValue(int row, int col, DataGridViewExt g)
        {
            bool[] ret = new bool[16];
            List<object> sels = ((ExtendedDGVCell)g.Rows[row].Cells[col]).GetSelected();

            foreach (object o in sels)
            {
                int cellSG = 0;
                int j = 0;
                string str = o.ToString();
                if (str.Length > 0)
                {
                    if (str.StartsWith("D"))
                    {
                        int.TryParse(str.Replace("D", ""), out cellSG);
                        try
                        {
                            cellSG = overlapNums[cellSG - 1] == 0 ? -1 : overlapNums[cellSG - 1];
                        }
                        catch
                        {
                            cellSG = -1;
                        }
                    }
                    else
                        int.TryParse(str, out cellSG);
                }
                if (str.Length == 0 || cellSG < 0)
                    continue;
                for (j = 0; j < 16; j++)
                {
                    if (cellSG == overlapNums[j])
                    {
                        ret[j] = true;
                        break;
                    }
                }
            }
            return ret;
        }
        /// <summary>
        /// Same as GetValue, but matched against overlapNums.
        /// </summary>
        protected virtual List<bool[]> GetOVLValue(int param, int columns)
        {
            List<bool[]> values = new List<bool[]>();
            for (int i = 0; i < columns; i++)
            {
                bool[] selected = new bool[16];
                List<object> sels = ((ExtendedDGVCell)currentGrid.Rows[param].Cells[i]).GetSelected();
                foreach (object o in sels)
                {
                    int cellSG = 0;
                    int j = 0;
                    string str = o.ToString();
                    if (str.Length > 0)
                    {
                        if (str.StartsWith("D"))
                        {
                            int.TryParse(str.Replace("D", ""), out cellSG);
                            try
                            {
                                cellSG = overlapNums[cellSG - 1] == 0 ? -1 : overlapNums[cellSG - 1];
                            }
                            catch
                            {
                                cellSG = -1;
                            }
                        }
                        else
                            int.TryParse(str, out cellSG);
                    }
                    if (str.Length == 0 || cellSG < 0)
                        continue;
                    for (j = 0; j < 16; j++)
                    {
                        if (cellSG == overlapNums[j])
                        {
                            selected[j] = true;
                            break;
                        }
                    }
                }
                values.Add(selected);
            }
            return values;
        }

        /// <summary>
        /// Reverses GetValue: for each column, the sgNums values of the true slots, in slot order,
        /// are joined with commas and written as the cell text. For example, true at slots 1 and 4
        /// with sgNums[1] = 2 and sgNums[4] = 6 gives "2,6", and all false gives "". setValues
        /// needs at least columns arrays of 16.
        /// </summary>
        protected virtual void setValue(int param, List<bool[]> setValues, int columns)
        {
            for (int i = 0; i < columns; i++)
            {
                string str = "";
                List<int> setsg = new List<int>();
                for (int j = 0; j < 16; j++)
                {
                    if (setValues[i][j])
                        setsg.Add(j);
                }
                for (int j = 0; j < setsg.Count; j++)
                {
                    if (j == setsg.Count - 1)
                        str += sgNums[setsg[j]];
                    else
                        str += sgNums[setsg[j]] + ",";
                }
                currentGrid.Rows[param].Cells[i].Value = str;
            }
        }
        /// <summary>
        /// Same as setValue, but writes pedsgNums values.
        /// </summary>
        protected virtual void setPedValue(int param, List<bool[]> setValues, int columns)
        {
            for (int i = 0; i < columns; i++)
            {
                string str = "";
                List<int> setsg = new List<int>();
                for (int j = 0; j < 16; j++)
                {
                    if (setValues[i][j])
                        setsg.Add(j);
                }
                for (int j = 0; j < setsg.Count; j++)
                {
                    if (j == setsg.Count - 1)
                        str += pedsgNums[setsg[j]];
                    else
                        str += pedsgNums[setsg[j]] + ",";
                }
                currentGrid.Rows[param].Cells[i].Value = str;
            }
        }
        /// <summary>
        /// Same as setValue, but writes overlapNums values.
        /// </summary>
        protected virtual void setOVLValue(int param, List<bool[]> setValues, int columns)
        {
            for (int i = 0; i < columns; i++)
            {
                string str = "";
                List<int> setsg = new List<int>();
                for (int j = 0; j < 16; j++)
                {
                    if (setValues[i][j])
                        setsg.Add(j);
                }
                for (int j = 0; j < setsg.Count; j++)
                {
                    if (j == setsg.Count - 1)
                        str += overlapNums[setsg[j]];
                    else
                        str += overlapNums[setsg[j]] + ",";
                }
                currentGrid.Rows[param].Cells[i].Value = str;
            }
        }
    }
}
