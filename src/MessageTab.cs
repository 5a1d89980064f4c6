/*
 * Shows one of a MessageContainer's message lists as a three-column grid on a tab page. Item rows
 * are stacked newest first, above a bottom row that holds the list's total. The constructor builds
 * the styles and columns and then calls updateGrid(true), so the parent must be non-null and the
 * tab text must start with the kind of list. updateGrid picks the list from the tab text and
 * rebuilds the rows when asked or when the counts differ; it then rewrites the text as "Kind (N)".
 * The row helpers insert at the top or near the bottom and number the first column, while the
 * resize handlers keep the message column filling the width.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

namespace RenreTor
{
    /// <summary>
    /// Each instance displays exactly one of the parent's lists, and which one is decided by the
    /// tab text rather than by a field.
    /// </summary>
    public class MessageTab : TabPage 
    {
        /// <summary>
        /// The container whose lists this tab displays; updateGrid reads its WarningsList,
        /// ErrorsList and MessageList without checking for null, unlike the properties below.
        /// </summary>
        protected MessageContainer mParent;

        public DataGridViewExt Grid
        {
            get { return grid; }
        }

        public WarningMsg Warnings
        {
            get { if (mParent == null) return null; else return mParent.WarningsList; }
        }
        public ErrorMsg Errors
        {
            get { if (mParent == null) return null; else return mParent.ErrorsList; }
        }
        public MessageLog Messages
        {
            get { if (mParent == null) return null; else return mParent.MessageList; }
        }
       
        protected DataGridViewExt grid = new DataGridViewExt();
        /// <summary>
        /// cellHeader styles the column and row headers, cellEvenRow and cellOddRow alternate down
        /// the grid, and cellHeader2 marks the number cells and a reused total row.
        /// </summary>
        protected DataGridViewCellStyle cellHeader = new DataGridViewCellStyle();
        protected DataGridViewCellStyle cellEvenRow = new DataGridViewCellStyle();
        protected DataGridViewCellStyle cellOddRow = new DataGridViewCellStyle();
        protected DataGridViewCellStyle cellHeader2 = new DataGridViewCellStyle();

        public MessageTab(MessageContainer parent, string text)
        {
            mParent = parent;
            this.Name = "Tab" + text;
            this.Text = text;
            this.Controls.Add(grid);
            this.Resize += new EventHandler(MessageTab_Resize);
          
            grid.Location = new Point(2, 0);
            grid.Dock = System.Windows.Forms.DockStyle.Fill;
            grid.RowHeadersWidth = 40;
            grid.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            
            // Create header style
            cellHeader.BackColor = Color.FromArgb(215, 215, 220);
            cellHeader.Alignment = DataGridViewContentAlignment.MiddleCenter;
            cellHeader.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            cellHeader.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            cellHeader.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            cellHeader.ForeColor = System.Drawing.SystemColors.ControlText; // Mono draws an unset ForeColor as no colour
            cellHeader.WrapMode = System.Windows.Forms.DataGridViewTriState.True;

            cellHeader2.BackColor = Color.FromArgb(245, 245, 255);
            cellHeader2.Alignment = DataGridViewContentAlignment.MiddleLeft;
            cellHeader2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            cellHeader2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            cellHeader2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            cellHeader2.WrapMode = System.Windows.Forms.DataGridViewTriState.True;

            cellOddRow.BackColor = Color.FromArgb(245, 245, 255);
            cellOddRow.Alignment = DataGridViewContentAlignment.MiddleLeft;
            cellOddRow.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            cellOddRow.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            cellOddRow.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            cellOddRow.ForeColor = System.Drawing.SystemColors.ControlText; // Mono draws an unset ForeColor as no colour
            cellOddRow.WrapMode = System.Windows.Forms.DataGridViewTriState.True;

            cellEvenRow.BackColor = System.Drawing.SystemColors.Window;
            cellEvenRow.Alignment = DataGridViewContentAlignment.MiddleLeft;
            cellEvenRow.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            cellEvenRow.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            cellEvenRow.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            cellEvenRow.ForeColor = System.Drawing.SystemColors.ControlText; // Mono draws an unset ForeColor as no colour
            cellEvenRow.WrapMode = System.Windows.Forms.DataGridViewTriState.True;

            // Row headers stay hidden; the first column carries the row numbers instead.
            grid.RowHeadersVisible = false;
            grid.RowHeadersDefaultCellStyle = cellHeader;
            grid.ColumnHeadersDefaultCellStyle = cellHeader;
            grid.DefaultCellStyle = cellEvenRow;
            grid.AlternatingRowsDefaultCellStyle = cellOddRow;
            // DisplayedCells sizes only the visible rows to their content, which the WrapMode set
            // on every style lets span several lines.
            grid.AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.DisplayedCells;
            grid.ColumnWidthChanged += new DataGridViewColumnEventHandler(grid_ColumnWidthChanged);
    
            // Column 0 holds the row number, column 1 the location and column 2 the message; every
            // helper below writes cells by these indexes.
            DataGridViewTextBoxColumn[] dataColumn = new DataGridViewTextBoxColumn[3] { new DataGridViewTextBoxColumn(), new DataGridViewTextBoxColumn(), new DataGridViewTextBoxColumn() };
            dataColumn[0].HeaderText = "";
            dataColumn[1].HeaderText = "Location";
            dataColumn[2].HeaderText = "Message";
            dataColumn[0].Width = 60;
            dataColumn[1].Width = 120;
            // The grid has not been laid out yet, so its width may be small or zero, and Math.Max
            // keeps the column at least at its minimum. Example: a 400-pixel grid gives 400 - (60
            // + 120 + 20) = 200.
            dataColumn[2].Width = Math.Max(dataColumn[2].MinimumWidth, grid.Width - (dataColumn[0].Width + dataColumn[1].Width + 20));
           
            for (int i = 0; i < 3; i++)
            {
                // The columns are read-only, so cell contents change only through the helpers
                // below.
                dataColumn[i].Name = "message" + (i + 1);
                dataColumn[i].SortMode = DataGridViewColumnSortMode.Automatic;
                dataColumn[i].Resizable = DataGridViewTriState.True;
                dataColumn[i].ReadOnly = true;
            }
            grid.Columns.AddRange(dataColumn);
            // Builds the total row and any existing items, and puts the count into the tab text.
            updateGrid(true);

        }

        /// <summary>
        /// withClear forces a full rebuild. Otherwise a rebuild happens only when the item rows
        /// (Rows.Count - 1, leaving out the bottom row) differ from the list count, and if they
        /// match only the total cell and the text are refreshed.
        /// </summary>
        public void updateGrid(bool withClear)
        {
            string s = this.Text;

            // The text is rewritten to "Kind (N)" further down, so the suffix is cut off together
            // with the space before the parenthesis. For "Errors (3)", "(" is at 7, giving
            // Substring(0, 6) = "Errors".
            if (this.Text.IndexOf("(") > 0)
                s = s.Substring(0, this.Text.IndexOf("(") - 1);
            bool messageMismatch;
            // Any text other than Warnings or Errors falls through to the message log.
            switch (s)
            {
                case "Warnings":
                    messageMismatch = (grid.Rows.Count - 1 == mParent.WarningsList.Data.Count) ? false : true;
                    break;
                case "Errors":
                    messageMismatch = (grid.Rows.Count - 1 == mParent.ErrorsList.Data.Count) ? false : true;
                    break;
                default:
                    messageMismatch = (grid.Rows.Count - 1 == mParent.MessageList.Data.Count) ? false : true;
                    break;
            }

            if (withClear || messageMismatch)
            {
                // If a row is still in the grid after clearing, it is reused as the total row;
                // otherwise add_row creates one.
                grid.Rows.Clear();
                if(s.Equals("Warnings"))
                {
                    if (grid.Rows.Count > 0 && grid.Columns.Count >= 3)
                    {
                        grid.Rows[grid.Rows.Count - 1].Cells[1].Value = "Total Warnings:" ;
                        grid.Rows[grid.Rows.Count - 1].Cells[2].Value = "" + mParent.WarningsList.Data.Count;
                        grid.Rows[grid.Rows.Count - 1].DefaultCellStyle = cellHeader2;
                    }
                    else
                        add_row("Total Warnings:", "" + mParent.WarningsList.Data.Count);

                    // push_row inserts at index 0, so walking the list from oldest to newest
                    // leaves the newest item on top and the total row at the bottom. Null items
                    // get no row, which keeps the counts unequal and forces a rebuild on every
                    // call.
                    for (int i = 0; i < mParent.WarningsList.Data.Count; i++)
                    {
                        LogItem item = mParent.WarningsList.Data[i];
                        if (item != null)
                            push_row(item.LogLocation, item.LogMessage);
                    }
                    this.Text = "Warnings (" + mParent.WarningsList.Data.Count + ")";
                }
                else if (s.Equals("Errors"))
                {
                    if (grid.Rows.Count > 0 && grid.Columns.Count >= 3)
                    {
                        grid.Rows[grid.Rows.Count - 1].Cells[1].Value = "Total Errors:";
                        grid.Rows[grid.Rows.Count - 1].Cells[2].Value = "" + mParent.ErrorsList.Data.Count;
                        grid.Rows[grid.Rows.Count - 1].DefaultCellStyle = cellHeader2;
                    }
                    else
                        add_row("Total Errors:", "" + mParent.ErrorsList.Data.Count);

                    for (int i = 0; i < mParent.ErrorsList.Data.Count; i++)
                    {
                        LogItem item = mParent.ErrorsList.Data[i];
                        if (item != null)
                            push_row(item.LogLocation, item.LogMessage);
                    }
                    this.Text = "Errors (" + mParent.ErrorsList.Data.Count + ")";
                    
                }
                else
                {
                    if (grid.Rows.Count > 0 && grid.Columns.Count >= 3)
                    {
                        grid.Rows[grid.Rows.Count - 1].Cells[1].Value = "Total Messages:";
                        grid.Rows[grid.Rows.Count - 1].Cells[2].Value = "" + mParent.MessageList.Data.Count;
                        grid.Rows[grid.Rows.Count - 1].DefaultCellStyle = cellHeader2;
                    }
                    else
                        add_row("Total Messages:", "" + mParent.MessageList.Data.Count);

                    for (int i = 0; i < mParent.MessageList.Data.Count; i++)
                    {
                        LogItem item = mParent.MessageList.Data[i];
                        if (item != null)
                            push_row(item.LogLocation, item.LogMessage);
                    }
                    this.Text = "Messages (" + mParent.MessageList.Data.Count + ")";
                }
            }
            else if (grid.Rows.Count > 0 && grid.Columns.Count >= 3)
            {
                string total;
                switch (s)
                {
                    case "Warnings":
                        total = "" + mParent.WarningsList.Data.Count;
                        this.Text = "Warnings (" + total + ")";
                        break;
                    
                    case "Errors":
                        total = "" + mParent.ErrorsList.Data.Count;
                        this.Text = "Errors (" + total + ")";
                        break;
                    
                    default:
                        total = "" + mParent.MessageList.Data.Count;
                        this.Text = "Messages (" + total + ")";
                        break;
                }
                grid.Rows[grid.Rows.Count - 1].Cells[2].Value = total;
            }
        }

        /// <summary>
        /// Adds a blank row at the top and writes the item-row count into the second-to-last row,
        /// leaving the new row unnumbered.
        /// </summary>
        public void push_row()
        {
            grid.Rows.Insert(0, 1);
            if (grid.Rows.Count > 1)
            {
                grid.Rows[grid.Rows.Count - 2].Cells[0].Value = "" + (grid.Rows.Count - 1);
                grid.Rows[grid.Rows.Count - 2].Cells[0].Style = cellHeader2;
            }
        }

        /// <summary>
        /// Appends a blank row and writes the item-row count into the number cell of the first row.
        /// </summary>
        public void add_row()
        {
            grid.Rows.Add(1);
            if (grid.Rows.Count > 1)
            {
                grid.Rows[0].Cells[0].Value = "" + (grid.Rows.Count - 1);
                grid.Rows[0].Cells[0].Style = cellHeader2;
            }
        }

        /// <summary>
        /// The new top row gets the highest number, Rows.Count - 1, so the numbers count down
        /// toward the bottom.
        /// </summary>
        public void push_row(string msg)
        {
            grid.Rows.Insert(0, 1);
            if (grid.Rows.Count > 1 && grid.Rows[0].Cells.Count >=3)
            {
                grid.Rows[0].Cells[0].Value = "" + (grid.Rows.Count - 1);
                grid.Rows[0].Cells[2].Value = msg;
                grid.Rows[0].Cells[0].Style = cellHeader2;
            }
        }

        /// <summary>
        /// After appending, this writes into the row at Rows.Count - 2, the one just above the
        /// grid's last row, and numbers it Rows.Count - 1.
        /// </summary>
        public void add_row(string msg)
        {
            grid.Rows.Add(1);
            if (grid.Rows.Count > 1 && grid.Rows[grid.Rows.Count - 2].Cells.Count >= 3)
            {
                grid.Rows[grid.Rows.Count - 2].Cells[0].Value = "" + (grid.Rows.Count - 1);
                grid.Rows[grid.Rows.Count - 2].Cells[2].Value = msg;
                grid.Rows[grid.Rows.Count - 2].Cells[0].Style = cellHeader2;
            }
        }

        /// <summary>
        /// This is the form used by updateGrid and MessageLog.Add. Example: with only the total row
        /// present, the first call leaves two rows and labels the new one "1"; the next call labels
        /// its new top row "2".
        /// </summary>
        public void push_row(string loc, string msg)
        {
            grid.Rows.Insert(0, 1);
            if (grid.Rows.Count > 1 && grid.Rows[0].Cells.Count >=3)
            {
                grid.Rows[0].Cells[0].Value = "" + (grid.Rows.Count - 1);
                grid.Rows[0].Cells[1].Value = loc;
                grid.Rows[0].Cells[2].Value = msg;
                grid.Rows[0].Cells[0].Style = cellHeader2;
            }
        }

        /// <summary>
        /// pos counts down from the top, where the newest item sits. A negative pos goes to the top
        /// and a pos at or past the last row goes through add_row. Otherwise the new row is
        /// labelled Rows.Count - (1 + pos): with 5 rows after inserting at 1, that label is 3.
        /// </summary>
        public void insert_row(string loc, string msg, int pos)
        {
            if (pos < (grid.Rows.Count - 1))
            {
                if (pos < 0)
                {
                    push_row(loc, msg);
                }
                else
                {
                    grid.Rows.Insert(pos, 1);
                    if (grid.Rows.Count > pos && grid.Rows[pos].Cells.Count >=3)
                    {
                        grid.Rows[pos].Cells[0].Value = "" + (grid.Rows.Count - (1 + pos));
                        grid.Rows[pos].Cells[1].Value = loc;
                        grid.Rows[pos].Cells[2].Value = msg;
                        grid.Rows[pos].Cells[0].Style = cellHeader2;
                        // Rows below the new one, except the last, are renumbered with the same
                        // formula, while rows above pos keep their labels.
                        for (int i = pos + 1; i < grid.Rows.Count - 1; i++)
                            grid.Rows[i].Cells[0].Value = "" + (grid.Rows.Count - (1 + i));
                    }
                }
            }
            else
                add_row(loc, msg);
        }

        /// <summary>
        /// This is the bottom counterpart of push_row(loc, msg): after Rows.Add, the filled row is
        /// at Rows.Count - 2, one above the grid's last row.
        /// </summary>
        public void add_row(string loc, string msg)
        {
            grid.Rows.Add(1);
            if (grid.Rows.Count > 0 && grid.Rows[grid.Rows.Count - 2].Cells.Count >= 3)
            {
                grid.Rows[grid.Rows.Count - 2].Cells[0].Value = "" + (grid.Rows.Count - 1);
                grid.Rows[grid.Rows.Count - 2].Cells[1].Value = loc;
                grid.Rows[grid.Rows.Count - 2].Cells[2].Value = msg;
                grid.Rows[grid.Rows.Count - 2].Cells[0].Style = cellHeader2;
            }
        }

        /// <summary>
        /// Removes rows from the top until only the bottom one is left, then updateGrid(false)
        /// checks it against the parent's list. MessageList.Clear empties that list first, so the
        /// total reads 0.
        /// </summary>
        public void clear_rows()
        {
            while (grid.Rows.Count > 1)
                grid.Rows.RemoveAt(0);
            updateGrid(false);
        }

        /// <summary>
        /// Rewrites the location and message in place without touching the number cell or the row
        /// order; a row index out of range is ignored.
        /// </summary>
        public void update_row(int row, string newLoc, string newMsg)
        {
            if (row >= 0 && grid.Rows.Count > row && grid.Rows[row].Cells.Count >= 3)
            {
                grid.Rows[row].Cells[1].Value = newLoc;
                grid.Rows[row].Cells[2].Value = newMsg;
            }
        }

        /// <summary>
        /// Both handlers give column 2 whatever width columns 0 and 1 and a 20-pixel margin leave,
        /// but never less than its MinimumWidth.
        /// </summary>
        private void MessageTab_Resize(object sender, EventArgs e)
        {
            if(grid.Columns.Count >=3)
                grid.Columns[2].Width = Math.Max(grid.Columns[2].MinimumWidth, grid.Width - (grid.Columns[0].Width + grid.Columns[1].Width + 20));
        }

        /// <summary>
        /// Dragging column 0 or 1 therefore shrinks or widens the message column in step.
        /// </summary>
        private void grid_ColumnWidthChanged(object sender, DataGridViewColumnEventArgs e)
        {
            if (grid.Columns.Count >= 3)
                grid.Columns[2].Width = Math.Max(grid.Columns[2].MinimumWidth, grid.Width - (grid.Columns[0].Width + grid.Columns[1].Width + 20));
        }

    }
}
