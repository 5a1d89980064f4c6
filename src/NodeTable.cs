using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace RenreTor
{
    /// <summary>
    /// Base class of every table of the editor: a bold label above a DataGridViewExt
    /// (22-pixel rows) placed in the form's table panel, with the cell helpers, the
    /// layout, change tracking and printing that all tables share.
    /// </summary>
    public class NodeTable
    {
        /// <summary>Name of the table, assigned by the form (tree node / message keys).</summary>
        public string tableName;

        protected DataGridViewExt grid = new DataGridViewExt();
        protected DataGridViewExt currentGrid;   // grid last used (grid or grid2)
        protected Label gridLabel = new Label();
        protected bool locked;                   // set while code changes cells: handlers ignore events
        protected OBLENOR rbc;
        protected Panel parentPanel;

        // signal group / ped signal group / overlap numbers, indexed by column
        protected int[] sgNums = new int[16];
        protected int[] pedsgNums = new int[16];
        protected int[] overlapNums = new int[16];

        protected int columnsDisplayed;
        protected bool isScheduledForUpdate;
        protected bool isCopyingCell;
        protected int updRow;
        protected int updCol;
        protected Size labelSize = new Size(100, 16);
        protected int panelWidth;
        protected bool horizShowing;             // grid requires horizontal scrolling
        protected int listBoxWidth = 60;
        protected bool headerAdded;
        protected List<bool> rowSelected = new List<bool>();
        protected DataGridViewCellStyle cellStyle1 = new DataGridViewCellStyle();
        protected DataGridViewCellStyle cellStyle2 = new DataGridViewCellStyle();
        protected DataGridViewCellStyle cellStyle3 = new DataGridViewCellStyle();

        #region constructors

        /// <summary>
        /// Builds the label and the grid (columns and rows from addColumns/addRows) in panel p.
        /// </summary>
        /// <param name="p">Panel to draw this in.</param>
        /// <param name="parent">GUI that this belongs to.</param>
        public NodeTable(Panel p, OBLENOR parent)
        {
            parentPanel = p;
            rbc = parent;
            currentGrid = grid;
            panelWidth = p.Width - 4;

            gridLabel.AutoSize = false;
            gridLabel.BackColor = Color.FromArgb(245, 245, 255);
            gridLabel.Name = "gridLabel";
            gridLabel.Size = labelSize;
            gridLabel.BorderStyle = BorderStyle.FixedSingle;
            gridLabel.Font = new Font(gridLabel.Font, FontStyle.Bold);
            gridLabel.Visible = false;   // Show() shows it (tables without a label never do)

            // stop from adding rows & removing rows & resizing rows
            grid.ClipboardCopyMode = DataGridViewClipboardCopyMode.EnableWithoutHeaderText;
            grid.AllowUserToAddRows = false;
            grid.AllowUserToDeleteRows = false;
            grid.AllowUserToResizeRows = false;
            cellStyle1.BackColor = Color.FromArgb(245, 245, 255);
            grid.AlternatingRowsDefaultCellStyle = cellStyle1;
            grid.Anchor = AnchorStyles.Top | AnchorStyles.Left;
            grid.BackgroundColor = SystemColors.Control;
            cellStyle2.Alignment = DataGridViewContentAlignment.MiddleCenter;
            cellStyle2.BackColor = SystemColors.Control;
            cellStyle2.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            cellStyle2.ForeColor = SystemColors.WindowText;
            cellStyle2.SelectionBackColor = SystemColors.Highlight;
            cellStyle2.SelectionForeColor = SystemColors.HighlightText;
            cellStyle2.WrapMode = DataGridViewTriState.True;
            grid.ColumnHeadersDefaultCellStyle = cellStyle2;
            grid.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;

            // addColumns must run before addRows, because the row helpers loop over
            // grid.ColumnCount. These virtual calls run before the body of a derived constructor,
            // so overrides must not rely on state that body sets.
            addColumns();
            addRows();

            cellStyle3.Alignment = DataGridViewContentAlignment.MiddleCenter;
            cellStyle3.BackColor = SystemColors.Window;
            cellStyle3.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            cellStyle3.ForeColor = SystemColors.ControlText;
            cellStyle3.SelectionBackColor = SystemColors.Highlight;
            cellStyle3.SelectionForeColor = SystemColors.HighlightText;
            cellStyle3.WrapMode = DataGridViewTriState.False;
            grid.DefaultCellStyle = cellStyle3;
            grid.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            // The bold header font is derived from cellStyle2's font, which was assigned above.
            grid.ColumnHeadersDefaultCellStyle.Font = new Font(grid.ColumnHeadersDefaultCellStyle.Font, FontStyle.Bold);
            grid.RowHeadersWidth = 140;
            grid.Location = new Point(2, 13);
            // The initial height uses the same 22 pixels per row as CalculateHeight, without the
            // scroll bar allowance.
            grid.Size = new Size(panelWidth, grid.Rows.Count * 22 + grid.ColumnHeadersHeight + 3);
            grid.TabIndex = 0;
            grid.ClearSelection();

            grid.CellEndEdit += new DataGridViewCellEventHandler(grid_CellEndEdit);
            grid.CellPainting += new DataGridViewCellPaintingEventHandler(grid_CellPainting);
            grid.ColumnWidthChanged += new DataGridViewColumnEventHandler(grid_ColumnWidthChanged);
            grid.Resize += new EventHandler(grid_Resize);
            grid.OnLostFocusExt += new EventHandler(grid_OnLostFocus);
            grid.OnGotFocusExt += new EventHandler(grid_OnGotFocus);
            grid.OnLeaveExt += new EventHandler(grid_OnLeave);
            grid.OnMouseDoubleClickExt += new MouseEventHandler(grid_OnMouseDoubleClick);
            // The DataError handler is attached only under Mono.
            if (Type.GetType("Mono.Runtime") != null) grid.DataError += grid_DataError;

            // the grid is added first so that it stays above the label where they overlap
            p.Controls.Add(grid);
            p.Controls.Add(gridLabel);
        }

        #endregion
        #region properties

        /// <summary>The editor form that owns this table.</summary>
        public OBLENOR GUI
        {
            get { return rbc; }
        }

        /// <summary>The panel that holds this table.</summary>
        public Panel Parent
        {
            get { return parentPanel; }
        }

        /// <summary>The table's grid.</summary>
        public DataGridViewExt Grid
        {
            get { return grid; }
        }

        /// <summary>The table's grid (same as Grid).</summary>
        public DataGridViewExt Control
        {
            get { return grid; }
        }

        /// <summary>Number of columns of the grid.</summary>
        public int GridColumns
        {
            get { return grid.Columns.Count; }
        }

        /// <summary>Width available to the table in the panel.</summary>
        public virtual int PanelSize
        {
            get { return panelWidth; }
            set
            {
                // The same 4-pixel margin as in the constructor is kept off the panel width.
                panelWidth = value - 4;
                grid.Width = panelWidth;
            }
        }

        /// <summary>Height taken by the table (label and grid); 0 when hidden.</summary>
        public virtual int Height
        {
            get
            {
                if (!grid.Visible) return 0;
                // The getter counts the label, a 6-pixel gap and the grid. The setter changes only
                // the grid height.
                return gridLabel.Height + 6 + grid.Height;
            }
            set { grid.Height = value; }
        }

        /// <summary>Height of the label above the grid.</summary>
        public virtual int LabelHeight
        {
            get { return gridLabel.Height; }
        }

        /// <summary>Vertical position of the top of the table in the panel.</summary>
        public virtual int yLoc
        {
            // This is the inverse of the setter: the label sits 2 pixels below the table's top.
            get { return gridLabel.Location.Y - 2; }
            set
            {
                // For example, with value 100 and a 16-pixel label, the label goes to y 102 and
                // the grid to y 120, leaving 2 pixels between them.
                gridLabel.Location = new Point(2, value + 2);
                grid.Location = new Point(2, value + gridLabel.Height + 4);
            }
        }

        #endregion
        #region file and data

        /// <summary>Writes the table to the file; false stops the save loop.</summary>
        public virtual bool writeToFile(Writer writer)
        {
            return true;
        }

        /// <summary>Writes the stored values to the file without reading the grid.</summary>
        public virtual bool writeDirectToFile(Writer writer)
        {
            return true;
        }

        /// <summary>Reads the table from the file.</summary>
        public virtual void readFromFile(Reader reader) { }

        /// <summary>Restores the values last read or written.</summary>
        public virtual void revert() { }

        /// <summary>Clears the table.</summary>
        public virtual void clear()
        {
            clear(grid);
        }

        /// <summary>Empties the cells of g (check boxes become unchecked).</summary>
        public virtual void clear(DataGridViewExt g)
        {
            foreach (DataGridViewRow r in g.Rows)
                foreach (DataGridViewCell c in r.Cells)
                    c.Value = (c is DataGridViewCheckBoxCell) ? (object)false : "";
        }

        /// <summary>Signal group number SG was given to column index: the column's header shows it (0 or -1: none).</summary>
        public virtual void updateSG(int index, int SG)
        {
            sgNums[index] = SG;
            // A non-positive SG shows a single space rather than a number.
            grid.Columns[index].HeaderText = (SG > 0) ? "" + SG : " ";
        }

        /// <summary>Stored (ver true) or backup (ver false) value of a cell as text.</summary>
        public virtual string GetStoredValueAsString(int row, int col, bool ver)
        {
            return "";
        }

        protected string GetStoredValueAsString(int row, int col)
        {
            return GetStoredValueAsString(row, col, true);
        }

        protected string GetBackupValueAsString(int row, int col)
        {
            return GetStoredValueAsString(row, col, false);
        }

        protected bool CheckForChanges(int row, int col)
        {
            try
            {
                string cur = GetStoredValueAsString(row, col);
                string back = GetBackupValueAsString(row, col);
                // A difference in length always counts as a change, and two empty values never do.
                // Otherwise the values are compared ignoring case, so "On" against "ON" is not a
                // change. Any exception from the overrides is logged and treated as no change.
                return back.Length != cur.Length ||
                       (back.Length != 0 && !cur.ToLower().Equals(back.ToLower()));
            }
            catch
            {
                Console.WriteLine("  error: " + tableName + "[" + row + ", " + col + "]");
                return false;
            }
        }

        /// <summary>
        /// Lists the cells whose stored value differs from the backup; "" when nothing changed.
        /// </summary>
        public virtual string FindChanges()
        {
            string ret = "";
            // Entries run row by row and then column by column, in the form "name[2,3] : stored ->
            // backup; ".
            for (int i = 0; i < grid.RowCount; i++)
                for (int j = 0; j < grid.ColumnCount; j++)
                    if (CheckForChanges(i, j))
                        ret += tableName + "[" + i + "," + j + "] : "
                               + GetStoredValueAsString(i, j) + " -> "
                               + GetBackupValueAsString(i, j) + "; ";
            return ret;
        }

        #endregion
        #region cells

        /// <summary>Reads a number cell of the grid (0 when empty or not a number).</summary>
        public void getCell(int row, int col, ref double val)
        {
            getCell(row, col, ref val, grid);
        }

        /// <summary>Reads an integer cell of the grid (0 when empty or not an integer).</summary>
        public void getCell(int row, int col, ref int val)
        {
            getCell(row, col, ref val, grid);
        }

        /// <summary>Reads the text of a cell of the grid ("" when empty).</summary>
        public void getCell(int row, int col, ref string val)
        {
            getCell(row, col, ref val, grid);
        }

        protected void getCell(int row, int col, ref bool val)
        {
            getCell(row, col, ref val, grid);
        }

        protected void getCell(int row, int col, ref double val, DataGridViewExt g)
        {
            // TryParse writes 0 on failure, so an empty or non-numeric cell overwrites the
            // caller's value with 0. Parsing uses the current culture.
            double.TryParse(Convert.ToString(g[col, row].Value), out val);
        }

        protected void getCell(int row, int col, ref int val, DataGridViewExt g)
        {
            int.TryParse(Convert.ToString(g[col, row].Value), out val);
        }

        protected void getCell(int row, int col, ref string val, DataGridViewExt g)
        {
            val = Convert.ToString(g[col, row].Value);
        }

        protected void getCell(int row, int col, ref bool val, DataGridViewExt g)
        {
            // A check box value converts to "True" or "False", which bool.TryParse accepts. Any
            // other text gives false.
            bool.TryParse(Convert.ToString(g[col, row].Value), out val);
        }

        protected string ConvertValToString(int v)
        {
            return v.ToString();
        }

        protected string ConvertValToString(double v)
        {
            return v.ToString();
        }

        protected string ConvertValToString(bool v)
        {
            return v.ToString();
        }

        protected string ConvertValToString(string v)
        {
            return v + "";
        }

        /// <summary>
        /// A selection of signal groups as the drop-down cells show it: the SG numbers
        /// (sgNums) of the selected indices, separated by commas, e.g. "2,6".
        /// </summary>
        protected string ConvertValToString(bool[] v)
        {
            List<string> sgs = new List<string>();
            // The loop stops at the shorter of v and sgNums. For example, v = {false, true, false,
            // true} with sgNums {1, 2, 5, 6} gives "2,6". No selection gives "".
            for (int j = 0; j < v.Length && j < sgNums.Length; j++)
                if (v[j])
                    sgs.Add(sgNums[j] + "");
            return string.Join(",", sgs.ToArray());
        }

        /// <summary>v rounded to an integer within 0..max.</summary>
        protected int getIntValue(double v, int max)
        {
            return getIntRange(v, 0, max);
        }

        /// <summary>v rounded to tenths within 0..max.</summary>
        protected double getDoubleValue(double v, double max)
        {
            // The value is clamped to 0..max and then rounded to tenths, with halves going away
            // from zero. For example, 4.25 gives 4.3 and -1 gives 0.
            return Math.Round(Math.Max(0, Math.Min(v, max)), 1, MidpointRounding.AwayFromZero);
        }

        /// <summary>v rounded to an integer within min..max.</summary>
        protected int getIntRange(double v, int min, int max)
        {
            // The value is rounded before clamping, with halves away from zero. For example, 2.5
            // gives 3, and 12.4 with max 10 gives 10. When min > max, min wins because it is
            // applied last.
            return (int)Math.Max(min, Math.Min(Math.Round(v, MidpointRounding.AwayFromZero), max));
        }

        /// <summary>Adds a row of check boxes (checkBoxes true) or of the columns' cells (checkBoxes false).</summary>
        protected void addRow(string header, bool checkBoxes)
        {
            DataGridViewRow newRow = new DataGridViewRow();
            newRow.HeaderCell.Value = header;
            if (checkBoxes)
                for (int i = 0; i < grid.ColumnCount; i++)
                {
                    newRow.Cells.Add(new DataGridViewCheckBoxCell());
                    newRow.Cells[i].Value = false;
                }
            grid.Rows.Add(newRow);
            // rowSelected runs parallel to the rows, one entry per added row, and starts true.
            rowSelected.Add(true);
        }

        /// <summary>Adds a row of text cells (text true) or of the columns' cells, e.g. drop-down lists (text false).</summary>
        protected void addTextRow(string header, bool text)
        {
            DataGridViewRow newRow = new DataGridViewRow();
            newRow.HeaderCell.Value = header;
            if (text)
                for (int i = 0; i < grid.ColumnCount; i++)
                {
                    newRow.Cells.Add(new DataGridViewTextBoxCell());
                    newRow.Cells[i].ValueType = typeof(string);
                    newRow.Cells[i].Value = ""; // not null, so we can add stuff later
                }
            grid.Rows.Add(newRow);
            rowSelected.Add(true);
        }

        /// <summary>Adds a row with check boxes in its first n columns; the other cells are locked.</summary>
        protected void addTriangleRow(string header, int n)
        {
            DataGridViewRow newRow = new DataGridViewRow();
            newRow.HeaderCell.Value = header;
            for (int i = 0; i < grid.ColumnCount; i++)
            {
                // The first n cells are check boxes and the rest are locked text cells. With n >=
                // ColumnCount every cell is a check box; with n <= 0 every cell is locked.
                newRow.Cells.Add(i < n ? (DataGridViewCell)new DataGridViewCheckBoxCell() : new DataGridViewTextBoxCell());
                newRow.Cells[i].Value = (i < n) ? (object)false : "";
            }
            int row = grid.Rows.Add(newRow);
            rowSelected.Add(true);
            for (int i = n; i < grid.ColumnCount; i++)
                lockCell(row, i);
        }

        /// <summary>Makes the last added row read-only.</summary>
        protected void lockRow()
        {
            // This acts on the last row, so it must be called right after that row is added.
            int row = grid.Rows.Count - 1;
            for (int i = 0; i < grid.ColumnCount; i++)
                lockCell(row, i);
        }

        protected void lockCell(int row, int col)
        {
            grid[col, row].ReadOnly = true;
            grid[col, row].Style.BackColor = SystemColors.Control;
        }

        protected void unLockCell(int row, int col)
        {
            grid[col, row].ReadOnly = false;
            // Color.Empty drops the locked grey, so the default and alternating row colours show
            // again.
            grid[col, row].Style.BackColor = Color.Empty;
        }

        /// <summary>Checks and stores the value of a cell after it was edited.</summary>
        protected virtual void validateCell(int row, int col, DataGridViewExt gr) { }

        /// <summary>
        /// Puts srcVal into the cell and into every other selected, editable cell of the
        /// same row and cell type, validating each of those.
        /// </summary>
        protected virtual void setMultipleCells(int rowIdx, int colIdx, object srcVal, DataGridViewExt gr)
        {
            // isCopyingCell stops re-entry, because validateCell and the value setters below can
            // raise events that lead back here while the row is being filled.
            if (rowIdx < 0 || rowIdx >= gr.RowCount || colIdx < 0 || colIdx >= gr.ColumnCount || isCopyingCell)
                return;
            isCopyingCell = true;
            try
            {
                DataGridViewCell src = gr[colIdx, rowIdx];
                // The source cell is written only when its value differs, so an unchanged cell
                // raises no value-change event.
                if (!Equals(src.Value, srcVal))
                    src.Value = srcVal;
                foreach (DataGridViewCell c in gr.Rows[rowIdx].Cells)
                {
                    // Only other selected, editable cells of the same cell class get the value.
                    // Cells that already hold it are skipped, so they are not validated again.
                    if (c == src || !c.Selected || c.ReadOnly || c.GetType() != src.GetType() || Equals(c.Value, srcVal))
                        continue;
                    c.Value = srcVal;
                    validateCell(rowIdx, c.ColumnIndex, gr);
                }
            }
            finally
            {
                isCopyingCell = false;
            }
        }

        /// <summary>Toggles a check box cell.</summary>
        public virtual void ToggleGridCheckbox(int rowIdx, int colIdx) { }

        /// <summary>Stops the table's handlers from reacting to cell changes.</summary>
        public void Lock()
        {
            locked = true;
        }

        /// <summary>Lets the table's handlers react to cell changes again.</summary>
        public void UnLock()
        {
            locked = false;
        }

        #endregion
        #region event handlers

        protected virtual void grid_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            // While locked, edits made by validateCell do not start another validation. The
            // finally block unlocks even when validation throws.
            if (locked) return;
            Lock();
            try
            {
                validateCell(e.RowIndex, e.ColumnIndex, (DataGridViewExt)sender);
            }
            finally
            {
                UnLock();
            }

            // Warnings and errors are checked only after the table is unlocked. They are keyed by
            // the table name and the cell.
            string cellAddress = tableName + "::grid_CellEndEdit(" + e.RowIndex + ", " + e.ColumnIndex + ")";
            GUI.MessageContainer.WarningsList.CheckForAnyWarnings(cellAddress);
            GUI.MessageContainer.ErrorsList.CheckForAnyErrors(cellAddress);
        }

        protected virtual void grid_CellPainting(object sender, DataGridViewCellPaintingEventArgs e) { }

        protected virtual void grid_OnLostFocus(object sender, EventArgs e) { }

        /// <summary>Makes this table the form's current table, updating the previous one.</summary>
        protected void grid_OnGotFocus(object sender, EventArgs e)
        {
            // When the table is already current, nothing happens. Otherwise the previous table
            // first commits its edit and hides its drop-downs, and only then does this table
            // become current.
            if (GUI == null || GUI.CurrentTable == this) return;
            if (GUI.CurrentTable != null)
            {
                GUI.CurrentTable.updateGrid();
                GUI.CurrentTable.grid_cleanup();
            }
            GUI.CurrentTable = this;
        }

        protected void grid_OnLeave(object sender, EventArgs e) { }

        /// <summary>
        /// Mono parses the text typed into a cell by the type of the value the cell held (a number read from the file)
        /// and raises DataError where .NET keeps the text: the text is kept, so the edit ends and the table validates it.
        /// </summary>
        protected void grid_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            DataGridView g = (DataGridView)sender;
            // Only a text box cell in edit mode whose value is not a string is handled here. Any
            // other data error keeps its default handling.
            if (!g.IsCurrentCellInEditMode || !(g.CurrentCell is DataGridViewTextBoxCell) || g.CurrentCell.Value is string) return;
            g.CurrentCell.Value = g.CurrentCell.EditedFormattedValue;
            g.EndEdit();
        }

        protected void grid_OnMouseDoubleClick(object sender, MouseEventArgs e) { }

        protected void grid_ColumnWidthChanged(object sender, DataGridViewColumnEventArgs e)
        {
            checkHoriz();
        }

        protected void grid_Resize(object sender, EventArgs e)
        {
            checkHoriz();
        }

        /// <summary>Commits the edit in progress.</summary>
        public virtual void updateGrid()
        {
            // Ending the edit raises CellEndEdit, which validates the cell.
            grid.EndEdit();
        }

        /// <summary>Commits the edit in progress (event handler form).</summary>
        public void updateGrid(object sender, EventArgs e)
        {
            updateGrid();
        }

        /// <summary>Hides helper controls (drop-down lists) of the table.</summary>
        public virtual void grid_cleanup() { }

        #endregion
        #region layout

        protected virtual void addColumns() { }

        protected virtual void addRows() { }

        /// <summary>Makes this the form's current table and scrolls it to the top of the panel.</summary>
        public void focus()
        {
            if (GUI == null) return;
            GUI.CurrentTable = this;
            ScrollBar sb = GUI.PanelScrollBar;
            // The new value is clamped to Minimum..(Maximum - LargeChange). For example, with
            // Value 100, yLoc 250, Maximum 1000 and LargeChange 300, the result is min(350, 700) =
            // 350.
            sb.Value = Math.Max(sb.Minimum, Math.Min(sb.Value + yLoc, sb.Maximum - sb.LargeChange));
        }

        /// <summary>Grid height for all rows (with header and horizontal scroll bar).</summary>
        public virtual int CalculateHeight()
        {
            // Each row is 22 pixels, plus the header when visible, 3 for the border and 18 when a
            // horizontal scroll bar is showing. For example, 5 rows with a 20-pixel header give
            // 110 + 20 + 3 = 133, or 151 with the bar.
            return grid.Rows.Count * 22 + (grid.ColumnHeadersVisible ? grid.ColumnHeadersHeight : 0) + 3 +
                   (horizShowing ? 18 : 0);
        }

        /// <summary>Height of the hidden rows.</summary>
        public int HiddenHeight()
        {
            // Hidden rows are counted over the whole grid, from row 0 to the last row.
            return NumRowsHidden(grid.Rows.Count - 1) * 22;
        }

        /// <summary>Number of hidden rows from the first one up to row.</summary>
        protected int NumRowsHidden(int row)
        {
            int n = 0;
            for (int i = 0; i <= row && i < grid.Rows.Count; i++)
                if (!grid.Rows[i].Visible)
                    n++;
            return n;
        }

        /// <summary>Vertical position of the current cell in the panel.</summary>
        public virtual int ActiveCellPos()
        {
            int r = grid.CurrentCellAddress.Y;
            // The row count includes the current row itself, minus the hidden rows up to it. For
            // example, with r = 3, one hidden row, a 20-pixel header and a 16-pixel label: yLoc +
            // 3 * 22 + 20 + 16 + 6 = yLoc + 108.
            return yLoc + ((r + 1) - NumRowsHidden(r)) * 22 + grid.ColumnHeadersHeight + gridLabel.Height + 6;
        }

        /// <summary>
        /// Notes whether the grid needs a horizontal scroll bar and fits the grid's height
        /// to its rows, moving the tables below when it changes.
        /// </summary>
        public virtual void checkHoriz()
        {
            if (!grid.Visible) return;   // nothing to edit here

            // The needed width is the row header, 4 pixels, and the visible columns. The bar is
            // needed when this exceeds the grid's width.
            int width = grid.RowHeadersWidth + 4 + grid.Columns.GetColumnsWidth(DataGridViewElementStates.Visible);
            horizShowing = width > grid.Width;

            int newHeight = CalculateHeight() - HiddenHeight();
            // The tables below are moved only when the height really changes, so repeated resize
            // and column-width events do not relayout the panel.
            if (newHeight != grid.Height)
            {
                Height = newHeight;
                GUI.UpdateTablePositionsAfterNode(GUI.GetNodeFromTable(this));
            }
        }

        public virtual void Show()
        {
            // The label size is restored before showing. checkHoriz runs after the grid is shown
            // because it does nothing while the grid is hidden.
            gridLabel.Size = labelSize;
            gridLabel.Show();
            grid.Show();
            checkHoriz();
        }

        public virtual void Hide()
        {
            gridLabel.Hide();
            grid.Hide();
        }

        /// <summary>Greys the grid out for a license without this feature.</summary>
        public virtual void Disable()
        {
            Label label1 = new Label();
            label1.Text = "Your license does not support this feature.";
            label1.TextAlign = ContentAlignment.MiddleCenter;
            label1.Width = 75;
            label1.Anchor = AnchorStyles.Left;
            label1.Dock = DockStyle.Right;
            label1.BorderStyle = BorderStyle.FixedSingle;
            label1.BackColor = Color.LightPink;
            // The notice is placed inside the grid, docked right, and then the grid is disabled.
            grid.Controls.Add(label1);
            grid.Enabled = false;
        }

        #endregion
        #region printing

        /// <summary>
        /// print all cells in table to graphics g.
        /// </summary>
        /// <param name="row">Current position used for printing.</param>
        /// <param name="lastLocation">right of last printed table.</param>
        /// <returns>new row location.</returns>
        public virtual float Print(PrintDocumentExt pd, Graphics g, float row, float lastLocation)
        {
            float origRow = row;
            int left = (int)g.ClipBounds.Left;
            Font bold = new Font(grid.Font, FontStyle.Bold);
            // The title is drawn 15 below the start, with a rule 16 below that.
            bool texted = pd.DrawText(tableName, row + 15, left, g, bold);
            bold.Dispose();

            float orig = origRow + 15;
            if (pd.DrawLine(new Point(left, (int)orig + 16), new Point((int)g.ClipBounds.Right, (int)orig + 16), g))
                texted = true;

            // draw headers
            if (grid.ColumnHeadersVisible)
            {
                int column = grid.RowHeadersWidth + left;
                foreach (DataGridViewColumn c in grid.Columns)
                {
                    if (!c.Visible) continue;
                    if (c.HeaderCell.Value != null)
                        pd.DrawText(c.HeaderCell.Value.ToString(), orig, column, g, grid.Font);
                    column += c.Width;
                }
            }

            // draw cells
            foreach (DataGridViewRow r in grid.Rows)
            {
                if (!r.Visible && rbc.printSelectedToolStripMenuItem.Checked) continue;   // hidden in the tree: left out of Print Selected
                int column = left;
                if (r.HeaderCell.Value != null &&
                    pd.DrawText(r.HeaderCell.Value.ToString(), orig + 15, column, g, grid.Font))
                    texted = true;
                column += grid.RowHeadersWidth;

                foreach (DataGridViewColumn c in grid.Columns)
                {
                    if (!c.Visible) continue;
                    object v = r.Cells[c.Index].Value;
                    if (v is bool)
                    {
                        // Boolean cells print as 10 by 10 squares, filled when true and empty when
                        // false.
                        if ((bool)v ? pd.FillRectangle(orig + 15, column, 10, 10, g)
                                    : pd.DrawRectangle(orig + 15, column, 10, 10, g))
                            texted = true;
                    }
                    else if (pd.DrawText(v == null ? "" : v.ToString(), orig + 15, column, g,
                                         c.DefaultCellStyle.Font ?? grid.Font))
                        texted = true;
                    column += c.Width;
                }
                // Each printed row advances 15.
                orig += 15;
            }

            row = orig + 15;

            // draw bottom line, border before the next table
            if (pd.DrawLine(new Point(left, (int)row + 15), new Point((int)g.ClipBounds.Right, (int)row + 15), g))
                texted = true;

            // The next offset is set only when something was reported drawn and the table started
            // strictly inside the clip bounds.
            if (texted && origRow < g.ClipBounds.Bottom && origRow > g.ClipBounds.Top)
                pd.Offset = 15;

            // headerAdded is cleared after every table.
            headerAdded = false;
            return row;
        }

        #endregion
    }
}
