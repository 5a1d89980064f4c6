/*
 * Extends the drop-down node table with a second grid (grid2) placed to the right of the inherited
 * grid, with its own label and list box. Both grids share one edit pipeline. A CellEndEdit step
 * snapshots the cell and schedules it, and a CellUpdate step applies and validates it. currentGrid
 * and gridChanged record which grid the user is in, so each commit goes to the right grid.
 * checkHoriz lays the two grids out side by side and recomputes the table height. An extend button
 * reveals two more columns in both grids per click, up to column index 9. Subclasses supply
 * grid2's columns, rows, list contents and stored values through the virtual hooks.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;

namespace RenreTor
{
    /// <summary>
    /// Members such as grid, sgList, currentGrid, updRow, updCol, lastLoc, entering,
    /// isScheduledForUpdate and GUI come from DropDownNodeTable. Most grid-one handler here has a
    /// grid2 twin that uses sgList2 and sgListCopy2 in place of the base list boxes.
    /// </summary>
    public class DualNodeTable : DropDownNodeTable
    {
        // all possible columns, indexed like A-j, etc.
        // ** Note!
        //    when checking to see whether a graph has any horizontal scrollers,
        //    you have to account for the secondary grid.  See checkHoriz, below.

        protected static int preSize = 10;
        /// <summary>
        /// Static, so every DualNodeTable shares it. It only grows, by 2 when an extend click is
        /// made on a table already showing that many columns. grid2_CellPainting then widens each
        /// other table up to the same column.
        /// </summary>
        protected static int lastColumnDisplayed = 3;

        /// <summary>
        /// Pixel width of one column; the PanelSize setter subtracts two of these when recomputing
        /// grid2's width.
        /// </summary>
        protected int columnWidth = 38;
        /// <summary>
        /// sgList2 is the drop-down shown over ExtendedDGVCell cells of grid2. sgListCopy2 holds a
        /// snapshot of its items and selection, taken in grid2_CellEndEdit, so grid2_CellUpdate can
        /// apply it after sgList2 has been hidden or refilled.
        /// </summary>
        protected ListBoxExt sgList2 = new ListBoxExt();
        protected ListBoxExt sgListCopy2 = new ListBoxExt();

        /// <summary>
        /// Starts at 24 for the header and grows by 22 for each row added through addTextRow2; with
        /// three rows it is 24 + 66 = 90.
        /// </summary>
        protected int grid2Height = 24;

        /// <summary>
        /// Intended size of grid2; setupDG2 sets the first value and the PanelSize setter updates
        /// its width.
        /// </summary>
        protected Size grid2Size;

        /// <summary>
        /// Filled by checkHoriz from the visibility of grid2's first child control; CalculateHeight
        /// adds 18 pixels when it is set.
        /// </summary>
        protected bool horizShowing2;     // Grid2 requires horizontal scrolling
        /// <summary>
        /// Set by the CellEnter handlers when focus moves from one grid to the other. CellClick and
        /// grid_OnLostFocus use it to send the pending update to the grid that was left.
        /// </summary>
        protected bool gridChanged;       // did user last use secondary grid?
        protected DataGridViewExt grid2 = new DataGridViewExt();
        protected Label gridLabel2 = new Label();

        // stores how many columns are now displayed
        // indexed from 0 to 9.  values can be 3, 5, 7, or 9.
        protected int currLastColDisplayed = 3;

        // button to expand the datagridview horizontally
        protected Button extendButton;

        #region constructors

        /// <summary>
        /// Adds a button to make second grid viewable.
        /// </summary>
        /// <param name="p">Panel to draw this in.</param>
        /// <param name="parent">GUI that this will eventually belong to.</param>
        public DualNodeTable(Panel p, OBLENOR parent)
            : base(p, parent)
        {
            
        }

        #endregion
        #region properties

        /// <summary>
        /// The setter reserves room for the extend button plus 4 pixels while it is present; for
        /// example, with value 800 and a 20-pixel button, panelWidth becomes 776. Once all ten
        /// columns show, the button has been removed, so only the 4-pixel margin is taken.
        /// </summary>
        public override int PanelSize
        {
            // Returns the width left after that reservation, not the value last assigned.
            get { return panelWidth; }
            set
            {
                if (currLastColDisplayed != 9)
                {
                    panelWidth = value - extendButton.Width - 4;
                    grid.Width = panelWidth;

                    // update extend button position
                    extendButton.Location = new Point(grid.Location.X + grid.Width,
                                                      grid.Location.Y);

                    // update grid2 width as well
                    grid2.Width = panelWidth - grid.Width - 2 - 2 * columnWidth;
                    grid2Size.Width = panelWidth - grid.Width - 2 - 2 * columnWidth;
                }
                else
                {
                    panelWidth = value - 4;
                    grid.Width = panelWidth;

                    // update grid2 width as well
                    grid2.Width = panelWidth - grid.Width - 2 - 2 * columnWidth;
                    grid2Size.Width = panelWidth - grid.Width - 2 - 2 * columnWidth;
                }
            }
        }

        /// <summary>
        /// Returns the y pixel of the lower of the two current cells. Each visible row is 22
        /// pixels, and NumRowsHidden removes the rows hidden above. For example, row 3 with none
        /// hidden gives (3 + 1 - 0) * 22 = 88, added to yLoc, the header height, the label height
        /// and 6. gridLabel.Height is used for both grids because the labels sit on the same line.
        /// </summary>
        public override int ActiveCellPos()
        {
            int r1 = grid.CurrentCellAddress.Y;
            int r2 = grid2.CurrentCellAddress.Y;

            int g1 = ((r1 + 1) - NumRowsHidden(r1)) * 22;
            int g2 = ((r2 + 1) - NumRowsHidden(r2)) * 22;

            int cellPos1 = yLoc + g1 + grid.ColumnHeadersHeight + gridLabel.Height + 6;
            int cellPos2 = yLoc + g2 + grid2.ColumnHeadersHeight + gridLabel.Height + 6;

            return (cellPos1 > cellPos2) ? cellPos1 : cellPos2;
        }

        /// <summary>
        /// The taller grid sets the height: 22 per row, plus headers, plus 3, plus 18 when a
        /// horizontal scrollbar shows. For example, 5 rows with a 24-pixel header and no scrollbar
        /// give 110 + 24 + 3 = 137.
        /// </summary>
        public override int CalculateHeight()
        {
            int height1 = grid.Rows.Count * 22 + grid.ColumnHeadersHeight + 3 +
                          (horizShowing ? 18 : 0);
            int height2 = grid2.Rows.Count * 22 + grid2.ColumnHeadersHeight + 3 +
                          (horizShowing2 ? 18 : 0);

            return (height1 > height2) ? height1 : height2;
        }

        public override int Height
        {
            get
            {
                // A hidden table takes no space, which lets layout code skip it.
                if (!grid.Visible) return 0;

                return gridLabel.Height + 6 + ((grid.Height > grid2.Height) ? 
                       grid.Height : grid2.Height);
            }
            set
            {
                // The taller grid is set to the new value, and the shorter one moves by the same
                // amount, so the gap between them is kept. For example, grid 100 and grid2 80 with
                // value 120 gives grid2 100 and grid 120. When the heights are equal, the else
                // branch sets grid2 to the value and moves grid by the delta.
                if (grid.Height > grid2.Height)
                {
                    grid2.Height += (value - grid.Height);
                    grid.Height = value;
                }
                else
                {
                    grid.Height += (value - grid2.Height);
                    grid2.Height = value;
                }
            }
        }

        /// <summary>
        /// Calculate and set new vertical position for the downgage grid.
        /// </summary>
        public override int yLoc
        {
            get
            {
                // Undoes the 2-pixel offset the setter adds to the label.
                return gridLabel.Location.Y - 2;
            }
            set
            {
                // maps top left corner of the table to the new loc.
                gridLabel.Location = new Point(2, value + 2);
                // Only the vertical position changes for gridLabel2 and grid2; their X was set by
                // checkHoriz and is kept.
                gridLabel2.Location = new Point(gridLabel2.Location.X, value + 2);
                grid.Location = new Point(2, value + gridLabel.Height + 4);
                grid2.Location = new Point(grid2.Location.X, value + gridLabel.Height + 4);

                // At column 9 the button has been removed from the panel, so it is not
                // repositioned.
                if (currLastColDisplayed == 9) return;

                // The button sits just right of the grid's reserved width, matching the PanelSize
                // setter.
                extendButton.Location = new Point(grid.Location.X + panelWidth,
                                                  grid.Location.Y);
            }
        }

        #endregion
        #region event handlers

        /// <summary>
        /// First commits whatever table is being edited, or claims this table as current. It then
        /// makes the next two columns visible in both grids. For example, at 3, columns 4 and 5
        /// appear and the count becomes 5; a click at 7 reaches 9. Both grids need at least ten
        /// columns, since indices up to 9 are touched.
        /// </summary>
        protected void extendButton_Click(Object sender, EventArgs e)
        {
            if (GUI != null)
            {
                if (GUI.CurrentTable == null)
                {
                    GUI.CurrentTable = this;
                }
                else
                {
                    // Flushes the other table's pending cell and hides its list boxes before this
                    // table's layout changes.
                    GUI.CurrentTable.updateGrid(sender, new EventArgs());
                    GUI.CurrentTable.grid_cleanup();
                }
            }
            // are there more columns to display?
            if (currLastColDisplayed != 9)
            {
                // display new column(s)
                for (int i = currLastColDisplayed + 1; i < currLastColDisplayed + 3; i++)
                {
                    // Columns of grid and grid2 are addressed by the same index, so the two grids
                    // must line up column for column.
                    grid.Columns[i].Visible = true;
                    grid2.Columns[i].Visible = true;
                }

                // if we displayed all the columns possible based on
                // the numTeams in the junction, change the constant
                if (currLastColDisplayed == lastColumnDisplayed)
                    lastColumnDisplayed += 2;

                // The count moves in steps of 2 from 3, so it stays odd and can exactly equal 9
                // and the shared maximum.
                currLastColDisplayed += 2;
            }
            // A separate if, not else, so the click that reaches 9 also removes the button.
            if (currLastColDisplayed == 9)
            {
                // After removal, the PanelSize setter takes its 9-column branch and gives the grid
                // the button's former space.
                parentPanel.Controls.Remove(extendButton);
                PanelSize = parentPanel.Width;
            }

            // The grid just grew wider, so the layout and height are recomputed.
            checkHoriz();
            parentPanel.Refresh();
        }
        #endregion
        #region methods

        /// <summary>
        /// Sizes and shows both labels and grids. While columns remain hidden, it shows a 20-pixel
        /// extend button as tall as the grid. checkHoriz then places grid2 and fixes the height.
        /// </summary>
        public override void Show()
        {
            gridLabel.Size = labelSize;
            gridLabel2.Size = labelSize;
            gridLabel.Show();
            gridLabel2.Show();
            grid.Show();
            grid2.Show();

            if (currLastColDisplayed != 9)
            {
                extendButton.Visible = true;
                extendButton.Location = new Point(grid.Location.X + panelWidth, grid.Location.Y);
                extendButton.Height = grid.Height;
                extendButton.Width = 20;
            }

            checkHoriz();
        }


        /// <summary>
        /// Hides both grids, their labels and the extend button; the list boxes are hidden
        /// elsewhere.
        /// </summary>
        public override void Hide()
        {
            gridLabel.Hide();
            gridLabel2.Hide();
            grid.Hide();
            grid2.Hide();
            extendButton.Hide();
        }

        /// <summary>
        /// print all cells in table to graphics g.
        /// </summary>
        /// <param name="row">Current position used for printing.</param>
        /// <param name="lastLocation">right of last printed table.</param>
        /// <returns>new row location.</returns>
        public override float Print(PrintDocumentExt pd, Graphics g, float row, float lastLocation)
        {
            // origRow keeps the starting position. texted records whether any draw call reported
            // drawing; it decides pd.Offset at the end.
            float origRow = row;
            int left = (int)g.ClipBounds.Left;
            bool texted = false;

            // The bold font is used only for the two titles and is disposed right after them.
            Font bold = new Font(grid.Font, FontStyle.Bold);
            if (pd.DrawText(tableName, row + 15, left, g, bold))
                texted = true;

            // The secondary title is drawn at grid.Width from the left, so it sits above the
            // printed grid2, and only when its label has text.
            if (gridLabel2.Text != "" &&
                pd.DrawText(gridLabel2.Text, row + 15, left + (float)grid.Width, g, bold))
                texted = true;
            bold.Dispose();

            // Header text goes 15 below the start row, and each data row then moves down 15.
            float orig = origRow + 15;

            // draw line separating secondary grids
            if (pd.DrawLine(new Point((int)g.ClipBounds.Left, (int)orig + 16),
                            new Point((int)g.ClipBounds.Right, (int)orig + 16), g))
                texted = true;

            // draw headers
            if (grid.ColumnHeadersVisible)
            {
                // Column headers start after the row-header area, then advance by each column's
                // on-screen width.
                int column = grid.RowHeadersWidth + (int)g.ClipBounds.Left;
                for (int j = 0; j < grid.Columns.Count; j++)
                {
                    if (grid.Columns[j].HeaderCell.Value != null)
                        pd.DrawText(grid.Columns[j].HeaderCell.Value.ToString(), orig,
                                        column, g, grid.Font);

                    column += grid.Columns[j].Width;
                }
            }

            // draw headers of the secondary grid
            if (grid2.ColumnHeadersVisible)
            {
                // grid2's headers use the same scheme, shifted right by grid.Width.
                int column = grid2.RowHeadersWidth + grid.Width + (int)g.ClipBounds.Left;
                for (int j = 0; j < grid2.Columns.Count; j++)
                {
                    if (grid2.Columns[j].HeaderCell.Value != null)
                        pd.DrawText(grid2.Columns[j].HeaderCell.Value.ToString(), orig,
                                        column, g, grid.Font);

                    column += grid2.Columns[j].Width;
                }
            }

            // draw cells
            for (int i = 0; i < grid.Rows.Count; i++)
            {
                // Rows are driven by grid's row count. myRow2 stays null where grid2 has fewer
                // rows, and grid2 rows beyond grid's count are not printed.
                DataGridViewRow myRow = grid.Rows[i];
                DataGridViewRow myRow2 = null;
                if (i < grid2.Rows.Count)
                    myRow2 = grid2.Rows[i];
                int column = (int)g.ClipBounds.Left;

                // draw row header
                if (myRow.HeaderCell != null && myRow.HeaderCell.Value != null &&
                    pd.DrawText(myRow.HeaderCell.Value.ToString(), orig + 15, column, g,
                                grid.Font))
                    texted = true;

                if (myRow2 != null && myRow2.HeaderCell != null && 
                    myRow2.HeaderCell.Value != null)
                    pd.DrawText(myRow2.HeaderCell.Value.ToString(),
                                orig + 15, column + grid.Width, g,
                                grid2.Font);

                // Cell text starts after grid's row-header width in both halves.
                column += grid.RowHeadersWidth;

                // draw the actual cell
                foreach (DataGridViewColumn col in grid.Columns)
                {
                    // grid2's column is looked up by grid's column index, so grid2 needs at least
                    // as many columns as grid.
                    DataGridViewColumn col2 = grid2.Columns[col.Index];

                    // If either grid's cell in this column is Boolean, both take the checkbox
                    // path: a filled 10x10 square for true, an outlined one for false, and nothing
                    // for other values. A non-Boolean grid2 cell in such a column prints no text.
                    if (myRow.Cells[col.Index].ValueType == typeof(System.Boolean) ||
                        (myRow2 != null &&
                        myRow2.Cells[col2.Index].ValueType == typeof(System.Boolean)))
                    {
                        if (true.Equals(myRow.Cells[col.Index].Value))
                        {
                            if (pd.FillRectangle(orig + 15, column, 10, 10, g))
                                texted = true;
                        }
                        else if (false.Equals(myRow.Cells[col.Index].Value) &&
                            pd.DrawRectangle(orig + 15, column, 10, 10, g))
                            texted = true;

                        if (myRow2 != null)
                        {
                            if (true.Equals(myRow2.Cells[col2.Index].Value))
                                pd.FillRectangle(orig + 15, column + grid.Width, 10, 10, g);
                            else if (false.Equals(myRow2.Cells[col2.Index].Value))
                                pd.DrawRectangle(orig + 15, column + grid.Width, 10, 10, g);
                        }
                    }
                    else
                    {
                        // is it null, or contains 'null'?
                        string strval = "";
                        // Null cell values print as empty strings.
                        string strval2 = "";
                        if (myRow.Cells[col.Index].Value != null) 
                            strval = myRow.Cells[col.Index].Value.ToString();
                        if (myRow2 != null && myRow2.Cells[col2.Index].Value != null)
                            strval2 = myRow2.Cells[col2.Index].Value.ToString();

                        // use font of defaultCellStyle if there is one
                        if (col.DefaultCellStyle.Font != null)
                        {
                            // A column's DefaultCellStyle font overrides the grid font.
                            if (pd.DrawText(strval,
                                            orig + 15, column, g,
                                            col.DefaultCellStyle.Font))
                                texted = true;
                        }
                        else
                        {
                            if (pd.DrawText(strval,
                                            orig + 15, column, g,
                                            grid.Font))
                                texted = true;
                        }

                        // also do the same for secondary grid
                        if (col2.DefaultCellStyle.Font != null)
                            pd.DrawText(strval2,
                                        orig + 15, (float)column + (float)grid.Width, g,
                                        col2.DefaultCellStyle.Font);
                        else
                            pd.DrawText(strval2,
                                        orig + 15, (float)column + (float)grid.Width, g,
                                        grid.Font);
                    }
                    // grid2 cells are placed at grid's column position plus grid.Width, so they
                    // line up with grid's column widths, not grid2's own.
                    column += col.Width;
                }

                orig += 15;
            }

            // The returned position is one line past the last printed row; the next table starts
            // there.
            row = orig + 15;

            // draw line separating the two grids
            pd.DrawLine(new Point(grid.Width + (int)g.ClipBounds.Left, (int)origRow + 15),
                        new Point(grid.Width + (int)g.ClipBounds.Left, (int)row + 15), g);

            // draw bottom line, border before the next table
            if (pd.DrawLine(new Point((int)g.ClipBounds.Left, (int)row + 15),
                            new Point((int)g.ClipBounds.Right, (int)row + 15), g)) 
            texted = true;

            // When something was drawn and the table began inside the visible clip, pd.Offset is
            // set to 15.
            if (texted && origRow < g.ClipBounds.Bottom && origRow > g.ClipBounds.Top)
                pd.Offset = 15;

            // header has been taken care of!
            // not done in base class, since DualNodeTable would repeat
            headerAdded = false;

            return row;
        }

        protected override void sgList_KeyDown(Object sender, KeyEventArgs e)
        {
            // Only Enter commits; other keys fall through to the list box.
            if (e.KeyCode != Keys.Return) return;

            // force update
            if (currentGrid == grid)
            {
                // CellEndEdit has to run first: for grid2 it sets isScheduledForUpdate, updRow and
                // updCol from the list box, and grid2_CellUpdate returns at once without that
                // flag.
                grid_CellEndEdit(currentGrid,
                    new DataGridViewCellEventArgs(currentGrid.CurrentCell.ColumnIndex,
                                                  currentGrid.CurrentCell.RowIndex));
                grid_CellUpdate(updRow, updCol);
            }
            else
            {
                grid2_CellEndEdit(currentGrid,
                    new DataGridViewCellEventArgs(currentGrid.CurrentCell.ColumnIndex,
                                                  currentGrid.CurrentCell.RowIndex));
                grid2_CellUpdate(updRow, updCol);
            }
        }

        /// <summary>
        /// A double-click on the list commits the selection exactly as Enter does.
        /// </summary>
        protected override void sgList_DoubleClick(Object sender, EventArgs e)
        {
            // force update
            if (currentGrid == grid)
            {
                grid_CellEndEdit(currentGrid,
                    new DataGridViewCellEventArgs(currentGrid.CurrentCell.ColumnIndex,
                                                  currentGrid.CurrentCell.RowIndex));
                grid_CellUpdate(updRow, updCol);
            }
            else
            {
                grid2_CellEndEdit(currentGrid,
                    new DataGridViewCellEventArgs(currentGrid.CurrentCell.ColumnIndex,
                                                  currentGrid.CurrentCell.RowIndex));
                grid2_CellUpdate(updRow, updCol);
            }
        }

        ///
        /// Hook to rest datagridview focus. This way, when user is moving over listed
        /// elements, any changes that had just been made to the data will be saved,
        /// and the new clicked element will be shown
        ///
        protected override void listBox_OnLostFocus(Object sender, EventArgs e)
        {
            // lastLoc holds (row, column) as (X, Y). DataGridViewCellEventArgs takes the column
            // first, hence lastLoc.Y, lastLoc.X.
            currentGrid.Focus();

            if (currentGrid == grid)
            {
                grid_CellEndEdit(currentGrid, new System.Windows.Forms.DataGridViewCellEventArgs(
                                              lastLoc.Y, lastLoc.X));
                grid_CellUpdate(updRow, updCol);
            }
            else
            {
                grid2_CellEndEdit(currentGrid, new System.Windows.Forms.DataGridViewCellEventArgs(
                                  lastLoc.Y, lastLoc.X));
                grid2_CellUpdate(updRow, updCol);
            }
        }

        ///
        /// Configure a given listbox 
        ///
        protected override void setupListBox(Panel p, ListBoxExt listBox)
        {
            // List boxes start hidden and are shown only by the CellEnter handlers over extended
            // cells; several items can be selected.
            listBox.Visible = false;
            listBox.Click += new System.EventHandler(sgList_Click);
            listBox.DoubleClick += new System.EventHandler(sgList_DoubleClick);
            listBox.KeyDown += new System.Windows.Forms.KeyEventHandler(sgList_KeyDown);
            listBox.OnLostFocusExt +=
                new System.EventHandler(this.listBox_OnLostFocus);
            listBox.SelectionMode = SelectionMode.MultiExtended;

            p.Controls.Add(listBox);
        }

        /// <summary>
        /// Overridable function to change settings for the first DV Grid 
        /// before anything is loaded.
        /// </summary>
        protected virtual void editGridSetup()
        {
            // Room for the row headers plus preSize columns of 38 pixels and a 2-pixel border;
            // with 100-pixel row headers this is 100 + 380 + 2 = 482.
            grid.Width = grid.RowHeadersWidth + preSize * 38 + 2;
            grid.Anchor = AnchorStyles.Top | AnchorStyles.Left;
        }

        /// <summary>
        /// Builds grid2 and its label and adds grid2 to the panel. addColumns2 and addRows2 run
        /// before Rows[0] is read below, so addRows2 must add at least one row. Sizing is left for
        /// checkHoriz and Show.
        /// </summary>
        protected virtual void setupDG2(Panel p)
        {
            //
            // gridLabel2
            //
            this.gridLabel2.AutoSize = false;
            this.gridLabel2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(245)))), ((int)(((byte)(245)))), ((int)(((byte)(255)))));
            this.gridLabel2.Name = "gridLabel2";
            this.gridLabel2.Size = new System.Drawing.Size(0, 0);
            this.gridLabel2.TabIndex = 0;
            this.gridLabel2.BorderStyle = BorderStyle.FixedSingle;
            // Bold copy of the label's current font.
            this.gridLabel2.Font = new System.Drawing.Font(gridLabel2.Font, FontStyle.Bold);
            this.gridLabel2.Visible = false;

            // 
            // grid2
            // 
            this.grid2.KeyDown += new KeyEventHandler(grid2_KeyDown);
            this.grid2.LocationChanged += new System.EventHandler(this.grid2_LocationChanged);
            // Copies carry cell values only, without header text; grid2_KeyDown relies on this
            // when it builds the clipboard content.
            this.grid2.ClipboardCopyMode = DataGridViewClipboardCopyMode.EnableWithoutHeaderText;
            // settings that don't translate well from designer

            // stop from adding rows & removing rows & resizing rows
            this.grid2.AllowUserToAddRows = false;
            this.grid2.AllowUserToDeleteRows = false;
            this.grid2.AllowUserToResizeRows = false;
            cellStyle1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(245)))), ((int)(((byte)(245)))), ((int)(((byte)(255)))));
            this.grid2.AlternatingRowsDefaultCellStyle = cellStyle1;
            this.grid2.Anchor = ((AnchorStyles.Top | AnchorStyles.Left)
                                                | AnchorStyles.Right);
            this.grid2.BackgroundColor = System.Drawing.SystemColors.Control;
            cellStyle2.Alignment = DataGridViewContentAlignment.MiddleCenter;
            cellStyle2.BackColor = System.Drawing.SystemColors.Control;
            cellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular,
                    System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            cellStyle2.ForeColor = System.Drawing.SystemColors.WindowText;
            cellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            cellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            cellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.grid2.ColumnHeadersDefaultCellStyle = cellStyle2;
            grid2.ColumnHeadersHeightSizeMode =
                DataGridViewColumnHeadersHeightSizeMode.DisableResizing;

            // Columns!
            addColumns2();
            addRows2();

            cellStyle3.Alignment = DataGridViewContentAlignment.MiddleCenter;
            cellStyle3.BackColor = System.Drawing.SystemColors.Window;
            cellStyle3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular,
                    System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            cellStyle3.ForeColor = System.Drawing.SystemColors.ControlText;
            cellStyle3.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            cellStyle3.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            cellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.grid2.DefaultCellStyle = cellStyle3;
            this.grid2.Location = new System.Drawing.Point(2, 13);
            this.grid2.RowHeadersWidthSizeMode =
                    DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            // Takes grid's header font, so grid's header style must be set before setupDG2 runs.
            this.grid2.ColumnHeadersDefaultCellStyle.Font =
                    new System.Drawing.Font(grid.ColumnHeadersDefaultCellStyle.Font,
                                FontStyle.Bold);
            this.grid2.RowHeadersWidth = 140;

            // When the grid is first made, the visibility on this is set to false. Since
            // it will not have a location after that, the location is subtracted from the
            // anchor 0, 0.
            // When the visibility is set to true, the location of gridLabel2 is not reset so
            // it needs to be set manually.
            // Basically, this gridLabel must be set correctly before it is shown or the
            // parent panel will crash because it will be set offscreen.
            gridLabel2.Location = new Point(grid2.Location.X, grid2.Location.Y - gridLabel2.Height);

            this.grid2.Visible = false;
            // grid2 starts at zero size until checkHoriz and the Height setter size it. grid2Size
            // keeps the intended width of the panel minus grid minus 2, with grid2Height as its
            // height.
            this.grid2.Size = new System.Drawing.Size(0, 0);
            grid2Size = new Size(panelWidth - grid.Width - 2, grid2Height);
            this.grid2.TabIndex = 1;
            this.grid2.TopLeftHeaderCell.Value = "Preempt Number";
            // Clears the selection the grid gives its first cell, so nothing shows as selected at
            // start.
            this.grid2.Rows[0].Cells[0].Selected = false;
            this.grid2.CellPainting += new DataGridViewCellPaintingEventHandler(grid2_CellPainting);
            this.grid2.ColumnWidthChanged += new DataGridViewColumnEventHandler(grid2_ColumnWidthChanged);
            this.grid2.Resize += new EventHandler(grid2_Resize);

            p.Controls.Add(grid2);
        }

        /// <summary>
        /// Ctrl+C widens every selected cell to its whole column, then copies; one cell picked in
        /// column 2 copies every row of column 2. Ctrl+V splits the text into lines and tabs. It
        /// always starts at row 0 of the current cell's column and stops at an empty line or the
        /// last row. Surplus columns are dropped.
        /// </summary>
        private void grid2_KeyDown(Object sender, KeyEventArgs e)
        {
            if (e.Control && e.KeyCode == Keys.C)
            {
                foreach (DataGridViewCell t in grid2.SelectedCells)
                   for (int j = 0; j < grid2.Rows.Count; j++)
                       grid2.Rows[j].Cells[t.OwningColumn.Index].Selected = true;

                Clipboard.SetDataObject(grid2.GetClipboardContent());
                e.Handled = true;
                return;
            }

            if ((e.Control && e.KeyCode == Keys.V))
            {
                String[] lines = Clipboard.GetText().Split('\n');
                int rowInd = 0;

                DataGridView myView = grid2;
                int colOfBegin = myView.CurrentCell.ColumnIndex;

                foreach (String line in lines)
                {
                    // we're done!
                    if (rowInd >= myView.RowCount || line.Length == 0)
                        break;

                    String[] lineItems = line.Split('\t');

                    for (int colInd = 0;
                             colInd < lineItems.GetLength(0) 
                             && colOfBegin + colInd < myView.ColumnCount;
                             colInd++)
                    {
                        // Trims the carriage return left by splitting CR-LF text on the newline
                        // only.
                        lineItems[colInd] = lineItems[colInd].Trim(new char[] { '\r' });
                        // Each value is converted to the target cell's ValueType. Pasting "1\t2"
                        // and "3\t4" with column 1 current sets cells (1,0)=1, (2,0)=2, (1,1)=3
                        // and (2,1)=4.
                        myView[colOfBegin + colInd, rowInd].Value = 
                                Convert.ChangeType(
                                lineItems[colInd], myView[colOfBegin + colInd, rowInd].ValueType);
                    }
                    //move to next row
                    rowInd++;
                } //next rowInd
            } //end if
        }

        protected void grid2_LocationChanged(Object sender, EventArgs e)
        {
            // Keeps the label 2 pixels above grid2 whenever grid2 moves.
            gridLabel2.Location = new Point(gridLabel2.Location.X,
                                            grid2.Location.Y - (gridLabel2.Height + 2));
        }

        /// <summary>
        /// With text true, the row gets preSize string cells holding an empty string; with false,
        /// no cells are added. Each row adds 22 to grid2Height and one true entry to rowSelected,
        /// keeping that list one-to-one with rows.
        /// </summary>
        protected void addTextRow2(String header, bool text)
        {
            DataGridViewRow newRow = new DataGridViewRow();
            newRow.HeaderCell.Value = header;

            if (text)
            {
                for (int i = 0; i < preSize; i++)
                {
                    newRow.Cells.Add(new DataGridViewTextBoxCell());
                    newRow.Cells[i].ValueType = typeof(String);
                    newRow.Cells[i].Value = ""; // not null, so we can add stuff later
                }
            }

            grid2.Rows.Add(newRow);
            grid2Height += 22;

            rowSelected.Add(true);
        }

        /// <summary>
        /// If the user stayed in grid and clicked a different cell, the pending grid update is
        /// applied. If CellEnter flagged a switch, the pending update belongs to grid2 and is
        /// applied there. A second click on the same cell, not right after entering, hides sgList.
        /// Exceptions are swallowed.
        /// </summary>
        protected override void grid_CellClick(Object sender, DataGridViewCellEventArgs e)
        {
            try
            {
                if ((e.RowIndex != updRow || e.ColumnIndex != updCol)
                    && !gridChanged)
                    grid_CellUpdate(updRow, updCol);
                else if (gridChanged)
                    grid2_CellUpdate(updRow, updCol);

                // The switch is now handled; the next click counts as staying in this grid.
                gridChanged = false;
                currentGrid = grid;
                if (!entering && lastLoc.Equals(new Point(e.RowIndex, e.ColumnIndex)))
                    sgList.Visible = false;
                entering = false;
            }
            catch { /* possible length-related error (?) */ }
        }

        /// <summary>
        /// Makes this table GUI.CurrentTable, or flushes another table that holds it. It then notes
        /// a switch from grid2 and hides sgList2. For an ExtendedDGVCell it opens sgList next to
        /// the cell with that cell's selection. The finally block records lastLoc even when an
        /// earlier step returns.
        /// </summary>
        protected override void grid_CellEnter(Object sender, DataGridViewCellEventArgs e)
        {
            try
            {
                try
                {
                    // if we don't have any table currently being updated...
                    if (GUI.CurrentTable == null)
                    {
                        // flag this one as being updated
                        GUI.CurrentTable = this;

                        // and initialize
                        grid_OnGotFocus(sender, new EventArgs());
                    }
                    // otherwise, a different table can have focus - update that table!
                    else if (GUI.CurrentTable != this)
                        GUI.CurrentTable.updateGrid(sender, new EventArgs());

                    // finally, use this table to do the updating
                    gridChanged = !(currentGrid.Equals(grid));

                    // The other grid's list is hidden so that only one drop-down shows at a time.
                    if (gridChanged)
                    {
                        sgList2.Hide();
                        currentGrid = grid;
                    }

                    /// if this.cell == lastLocation of the listbox's cell
                    if (lastLoc.Equals(
                            new Point(e.RowIndex, e.ColumnIndex)) && !gridChanged)
                        return;

                    /// If the cell is one that should have a list of things
                    if (grid.Rows[e.RowIndex].Cells[e.ColumnIndex].GetType() ==
                        typeof(ExtendedDGVCell))
                    {
                        // setListBox fills the list from the row header text, so a row without a
                        // header gets no list.
                        if (grid.Rows[e.RowIndex].HeaderCell.Value == null) return;

                        sgList.Width = listBoxWidth;
                        setListBox(
                            grid.Rows[e.RowIndex].HeaderCell.Value.ToString(), sgList);
                        // Tells the following CellClick that the list has just opened, so that
                        // click does not close it.
                        entering = true;

                        List<Object> SelectedItems =
                                    ((ExtendedDGVCell)grid.Rows[e.RowIndex]
                                     .Cells[e.ColumnIndex]).GetSelected();

                        // Clears the previous cell's selection before the cell's own choices are
                        // applied.
                        sgList.SelectedItems.Clear();

                        if (SelectedItems.Count > 0)
                            foreach (Object s in SelectedItems)
                                sgList.SelectedItems.Add(s);

                        sgList.Location =
                                    checkListPos(e, sgList, (DataGridViewExt)sender);

                        sgList.Visible = true;
                        sgList.BringToFront();
                    }
                    else
                        sgList.Hide();
                }
                catch { /* possible length-related error (?) */ }
            }
            finally
            {
                lastLoc = new Point(e.RowIndex, e.ColumnIndex);
            }
        }

        /// <summary>
        /// Commits the cell at lastLoc in whichever grid is current; GUI calls this when another
        /// table takes over.
        /// </summary>
        public override void updateGrid()
        {
            if (currentGrid == grid)
            {
                grid_CellEndEdit(grid, new System.Windows.Forms.DataGridViewCellEventArgs(
                                       lastLoc.Y, lastLoc.X));
                grid_CellUpdate(updRow, updCol);
            }
            else
            {
                grid2_CellEndEdit(grid2, new System.Windows.Forms.DataGridViewCellEventArgs(
                                         lastLoc.Y, lastLoc.X));
                grid2_CellUpdate(updRow, updCol);
            }
        }

        protected override void grid_OnLostFocus(Object sender, EventArgs e)
        {
            // After a switch, the pending update still belongs to the grid the user left, so the
            // opposite grid's update runs.
            if (gridChanged)
            {
                if (currentGrid == grid)
                    grid2_CellUpdate(updRow, updCol);
                else
                    grid_CellUpdate(updRow, updCol);
            }
            else if (currentGrid == grid)
                grid_CellUpdate(updRow, updCol);
            else
                grid2_CellUpdate(updRow, updCol);
        }

        /// <summary>
        /// Hides both drop-downs; extendButton_Click calls this on the outgoing table after
        /// updateGrid.
        /// </summary>
        public override void grid_cleanup()
        {
            sgList.Hide();
            sgList2.Hide();
        }

        /// <summary>
        /// Make sure grid width is appropriate.
        /// </summary>
        public override void checkHoriz()
        {
            // Grid widths only change while shown. For example, with panelWidth 800, 140-pixel row
            // headers and five 38-pixel columns, the sum is 140 + 4 + 190 = 334, which fits in
            // 400. grid.Width becomes 334, grid2 starts at 2 + 334 + 4 = 340, and grid2 is 800 -
            // 344 = 456 wide.
            if (!grid.Visible) return;   // nothing to edit here

            // The node and the old height are taken first, so later tables are moved only when the
            // height really changes.
            TreeNode myNode = GUI.GetNodeFromTable(this);
            int oldHeight = grid.Height;

            // sum up all the cell widths and width of the rowheader
            int width = grid.RowHeadersWidth + 4;
            foreach (DataGridViewColumn col in grid.Columns)
                width += col.Width;

            // are they taking more than half of the panelWidth?
            horizShowing = width > panelWidth / 2;

            // if so, place them on the upper left half
            if (horizShowing)
                grid.Width = panelWidth / 2 - 4;
            // otherwise, resize them to fit perfectly
            else
                grid.Width = width;

            // put grid2 here
            grid2.Location = new Point(grid.Location.X + grid.Width + 4, grid.Location.Y);
            gridLabel2.Location = new Point(grid2.Location.X, gridLabel.Location.Y);

            // grid2 fills the rest of the panel, less a 4-pixel margin.
            grid2.Width = panelWidth - (grid2.Location.X + 4);
            horizShowing2 = grid2.Controls[0].Visible;

            int newHeight = CalculateHeight();
            if (newHeight != oldHeight)
            {
                Height = newHeight;
                // Other tables below this node are moved to match the new height.
                GUI.UpdateTablePositionsAfterNode(myNode);
            }

            try
            {
                // The button covers the visible content, leaving out the hidden rows' height; any
                // exception from this sizing is ignored.
                extendButton.Height = CalculateHeight() - HiddenHeight();
            }
            catch { }
        }

        /// <summary>
        /// Mirror of grid_CellClick with the grids swapped: it commits grid2's pending cell, or
        /// grid's after a switch, and toggles sgList2.
        /// </summary>
        protected void grid2_CellClick(Object sender, DataGridViewCellEventArgs e)
        {
            try
            {
                if (!gridChanged && (e.RowIndex != updRow || e.ColumnIndex != updCol))
                    grid2_CellUpdate(updRow, updCol);
                else if (gridChanged)
                    grid_CellUpdate(updRow, updCol);

                gridChanged = false;
                currentGrid = grid2;
                if (!entering && lastLoc.Equals(new Point(e.RowIndex, e.ColumnIndex)))
                    sgList2.Visible = false;
                entering = false;
            }
            catch { };
        }

        /// <summary>
        /// Mirror of grid_CellEnter for grid2. It also calls grid_OnGotFocus when claiming
        /// GUI.CurrentTable, so both grids share one set-up path, and it uses sgList2 in place of
        /// sgList.
        /// </summary>
        protected virtual void grid2_CellEnter(Object sender, DataGridViewCellEventArgs e)
        {
            try
            {
                try
                {
                    // if we don't have any table currently being updated...
                    if (GUI.CurrentTable == null)
                    {
                        // flag this one as being updated
                        GUI.CurrentTable = this;

                        // and initialize
                        grid_OnGotFocus(sender, new EventArgs());
                    }
                    // otherwise, a different table can have focus - update that table!
                    else if (GUI.CurrentTable != this)
                        GUI.CurrentTable.updateGrid(sender, new EventArgs());

                    // finally, use this table to do the updating
                    gridChanged = !(currentGrid.Equals(grid2));

                    if (gridChanged) 
                    {
                        // Hides grid's list so that only one drop-down shows.
                        sgList.Hide();
                        currentGrid = grid2;
                    }

                    /// if this.cell == lastLocation of the listbox's cell
                    if (lastLoc.Equals(new Point(e.RowIndex, e.ColumnIndex))
                        && !gridChanged)
                        return;

                    /// If the cell is one that should have a list of things
                    if (grid2.Rows[e.RowIndex].Cells[e.ColumnIndex].GetType() == 
                        typeof(ExtendedDGVCell))
                    {
                        if (grid2.Rows[e.RowIndex].HeaderCell.Value == null) return;

                        sgList2.Width = listBoxWidth;
                        setListBox(
                            grid2.Rows[e.RowIndex].HeaderCell.Value.ToString(), sgList2);
                        entering = true;

                        List<Object> SelectedItems =
                                    ((ExtendedDGVCell)grid2.Rows[e.RowIndex].Cells[e.ColumnIndex])
                                        .GetSelected();
                        if (SelectedItems.Count > 0)
                            foreach (Object s in SelectedItems)
                                sgList2.SelectedItems.Add(s);

                        sgList2.Location = checkListPos(e, sgList2, (DataGridViewExt)sender);

                        sgList2.Visible = true;
                        sgList2.BringToFront();
                    }
                    else
                        sgList2.Hide();
                }
                catch { /* possible length-related error (?) */ }
            }
            finally
            {
                lastLoc = new Point(e.RowIndex, e.ColumnIndex);
            }
        }

        /// <summary>
        /// Sets the current state of the Checklist to the data in the
        /// second data grid view.
        /// </summary>
        protected virtual void grid2_CellUpdate(int rowIndex, int colIndex)
        {
            // Works only after grid2_CellEndEdit has scheduled an update. Out-of-range indices
            // return; an extended cell takes its selection from the sgListCopy2 snapshot; then the
            // cell is validated. The finally block always clears the flag and re-checks warnings
            // and errors for the address. For table "T" and cell (2, 3) the address is
            // "T::grid2_CellUpdate(2, 3)".
            if (!isScheduledForUpdate) return;
            try
            {
                try
                {
                    if (rowIndex < 0 || colIndex < 0
                        || rowIndex >= grid2.Rows.Count || colIndex >= grid2.Columns.Count)
                        return;
                    if (grid2.Rows[rowIndex].Cells[colIndex].GetType() ==
                        typeof(ExtendedDGVCell))
                        ((ExtendedDGVCell)grid2.Rows[rowIndex].Cells[colIndex])
                            .SetSelected(sgListCopy2.SelectedItems, sgListCopy2.Items);
                    
                    validateCell(rowIndex, colIndex, grid2);
                    sgList2.SelectedItems.Clear();
                }
                catch { /* possible length-related error (?) */ }
            }
            finally
            {
                isScheduledForUpdate = false;

                String cellAddress = tableName + "::grid2_CellUpdate(" + rowIndex + ", " +
                                             colIndex + ")";
                GUI.MessageContainer.WarningsList.CheckForAnyWarnings(cellAddress);
                GUI.MessageContainer.ErrorsList.CheckForAnyErrors(cellAddress);
            }
        }

        /// <summary>
        /// With sgList2 open, it schedules the cell and copies the list's items and selection into
        /// sgListCopy2. The finally block hides sgList2, and a later CellEnter can refill it. Plain
        /// cells are validated at once; extended cells with the list closed, and out-of-range
        /// cells, are skipped. lastLoc is always updated.
        /// </summary>
        protected virtual void grid2_CellEndEdit(Object sender, DataGridViewCellEventArgs e)
        {
            try
            {
                try
                {
                    currentGrid = grid2;

                    // if the listbox is on the grid, it's an extended cell
                    if (sgList2.Visible)
                    {
                        // get the current state into the update queue
                        isScheduledForUpdate = true;
                        updRow = e.RowIndex;
                        updCol = e.ColumnIndex;

                        sgListCopy2.Items.Clear();
                        sgListCopy2.SelectionMode = sgList2.SelectionMode;

                        for (int i = 0; i < sgList2.Items.Count; i++)
                            sgListCopy2.Items.Add(sgList2.Items[i]);

                        // deselect all and then select stuff
                        sgListCopy2.SelectedItems.Clear();
                        for (int i = 0; i < sgList2.SelectedItems.Count; i++)
                            sgListCopy2.SelectedItems.Add(sgList2.SelectedItems[i]);
                    }
                    /// checkForChanges is already implemented in the validate call
                    /// so there's no need for it here.
                    else
                    {
                        if (e.RowIndex < 0 || e.RowIndex >= grid2.RowCount
                            || e.ColumnIndex < 0 || e.ColumnIndex >= grid2.ColumnCount
                            || grid2.Rows[e.RowIndex].Cells[e.ColumnIndex].GetType() ==
                            typeof(ExtendedDGVCell))
                            return;

                        /// if there is a change then take care of it!
                        validateCell(e.RowIndex, e.ColumnIndex, grid2);
                    }
                }
                catch { /* possible length-related error (?) */}
            }
            finally
            {
                lastLoc = new Point(e.RowIndex, e.ColumnIndex);
                sgList2.Visible = false;
            }
        }

        /// <summary>
        /// Commits the cell at lastLoc when grid2 scrolls; grid2_CellEndEdit's finally also hides
        /// sgList2.
        /// </summary>
        protected void grid2_Scroll(Object sender, ScrollEventArgs e)
        {
            currentGrid = grid2;
            grid2_CellEndEdit(sender, new DataGridViewCellEventArgs(lastLoc.Y, lastLoc.X));
        }

        /// <summary>
        /// Column width changes can push grid2 into or out of scrolling, so the layout is
        /// recomputed.
        /// </summary>
        protected void grid2_ColumnWidthChanged(Object sender, DataGridViewColumnEventArgs e)
        {
            checkHoriz();
        }

        /// <summary>
        /// A resize re-runs the layout, which also resets grid2's width.
        /// </summary>
        protected void grid2_Resize(Object sender, EventArgs e)
        {
            checkHoriz();
        }

        public override void Disable()
        {
            // Each grid gets its own notice label, since one control can only sit in one grid's
            // Controls.
            Label label1 = new Label();
            label1.Text = "Your license does not support this feature.";
            label1.TextAlign = ContentAlignment.MiddleCenter;
            label1.Width = 75;
            label1.Anchor = AnchorStyles.Left;
            label1.Dock = DockStyle.Right;
            label1.BorderStyle = BorderStyle.FixedSingle;
            label1.BringToFront();

            Label label2 = new Label();
            label2.Text = "Your license does not support this feature.";
            label2.TextAlign = ContentAlignment.MiddleCenter;
            label2.Width = 75;
            label2.Anchor = AnchorStyles.Left;
            label2.Dock = DockStyle.Right;
            label2.BorderStyle = BorderStyle.FixedSingle;
            label2.BringToFront();

            label1.BackColor = System.Drawing.Color.LightPink;
            label2.BackColor = System.Drawing.Color.LightPink;
            // The labels are added as children of the grids, and both grids are disabled, so cells
            // cannot be edited.
            grid.Controls.Add(label1);
            grid.Enabled = false;
            grid2.Controls.Add(label2);
            grid2.Enabled = false;
        }

        /// <summary>
        /// Hook for subclasses: setupDG2 calls it. The column-by-index code in Print and
        /// extendButton_Click expects grid2's columns to match grid's.
        /// </summary>
        protected virtual void addColumns2()
        {
            //add columns to the second grid in here
        }

        /// <summary>
        /// Hook for subclasses, called right after addColumns2; it must add at least one row, since
        /// setupDG2 then touches Rows[0].
        /// </summary>
        protected virtual void addRows2()
        {
            //add rows to the second grid in here
        }

        /// <summary>
        /// Each painted grid2 cell brings this table up to the shared lastColumnDisplayed through
        /// simulated extend clicks. Both counts stay odd and move in steps of 2, so the loop stops
        /// on equality. Each click also flushes the current table.
        /// </summary>
        protected virtual void grid2_CellPainting(Object sender, DataGridViewCellPaintingEventArgs e)
        {
            /// Check if table if current and force it to display the widest one
            
            while (currLastColDisplayed < lastColumnDisplayed) 
                extendButton_Click(new Object(), new EventArgs());
        }

        /// <summary>
        /// Subclasses fill lb with the choices for the row whose header text is given; the
        /// CellEnter handlers call it before showing a list.
        /// </summary>
        protected virtual void setListBox(String rowHeader, ListBoxExt lb) { }

        /// <summary>
        /// Overloads keyed by row-name values; empty here.
        /// </summary>
        protected virtual void setListBox(Preempt1RowNames row) { }
        protected virtual void setListBox(Preempt2RowNames row) { }

        /// <summary>
        /// ver true asks for the stored value and false for the backup. The empty result here means
        /// CheckForChanges2 finds no change unless a subclass overrides it.
        /// </summary>
        public virtual String GetStoredValueAsString2(int row, int col, bool ver)
        {
            return "";
        }

        public virtual String GetStoredValueAsString2(int row, int col)
        {
            return GetStoredValueAsString2(row, col, true);
        }
            
        public virtual String GetBackupValueAsString2(int row, int col)
        {
            return GetStoredValueAsString2(row, col, false);
        }

        public virtual bool CheckForChanges2(int row, int col)
        {
            try
            {
                String cur = GetStoredValueAsString2(row, col);
                String back = GetBackupValueAsString2(row, col);
                // Changed when the lengths differ, or when they match, are non-zero and differ
                // ignoring case. "Abc" against "abc" is unchanged; "" against "x" is changed. A
                // lookup exception is logged and counts as unchanged.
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
        /// Lists each changed cell as "name[i,j] : stored -&gt; backup; ", grid first and then
        /// grid2 with a "2" after the name. For example, table "T" with grid2 cell (1,2) stored "5"
        /// and backed up "4" adds "T2[1,2] : 5 -&gt; 4; ". With no changes the result is empty.
        /// </summary>
        public override String FindChanges()
        {
            String ret = "";
            for (int i = 0; i < grid.RowCount; i++)
            {
                for (int j = 0; j < grid.ColumnCount; j++)
                {
                    if (CheckForChanges(i, j))
                        ret += tableName + "[" + i + "," + j + "] : " 
                               + GetStoredValueAsString(i, j) + " -> " 
                               + GetBackupValueAsString(i, j) + "; ";
                }
            }

            for (int i = 0; i < grid2.RowCount; i++)
            {
                for (int j = 0; j < grid2.ColumnCount; j++)
                {
                    if (CheckForChanges2(i, j))
                        ret += tableName + "2[" + i + "," + j + "] : "
                                + GetStoredValueAsString2(i, j) + " -> "
                                + GetBackupValueAsString2(i, j) + "; ";
                }
            }
            return ret;
        }

        #endregion
    }
}
