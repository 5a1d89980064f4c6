/*
 * Edits preempt track clearance settings in two grids, one for clearance 1 and one for clearance
 * 2, each with one column per preempt. Each grid has a numeric clearance row and three rows of SG
 * selections (vehicle, pedestrian, overlap) chosen through list boxes. The working values live in
 * `vars` and a snapshot lives in `bVars`. readFromFile pushes vars into the grids, writeToFile
 * pulls grid contents back into vars before writing, and revert restores vars from the snapshot.
 * Cell edits pass through the CellUpdate handlers, which store list-box selections and then call
 * validateCell. Only the first four preempt columns start visible; the extend button reveals more.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;


namespace RenreTor
{
    public class TrackClearance : DualNodeTable
    {
        /// <summary>
        /// These properties forward straight to `vars`, so every read or write through them touches
        /// the working set and never the `bVars` snapshot.
        /// </summary>
        public int[] TrackClearance1 { get { return vars.TrackClearance1; } set { vars.TrackClearance1 = value; } }
        public List<bool[]> TC1VehPermit { get { return vars.TC1VehPermit; } set { vars.TC1VehPermit = value; } }
        public List<bool[]> TC1PedPermit { get { return vars.TC1PedPermit; } set { vars.TC1PedPermit = value; } }
        public List<bool[]> TC1OvlPermit { get { return vars.TC1OvlPermit; } set { vars.TC1OvlPermit = value; } }
        public int[] TrackClearance2 { get { return vars.TrackClearance2; } set { vars.TrackClearance2 = value; } }
        public List<bool[]> TC2VehPermit { get { return vars.TC2VehPermit; } set { vars.TC2VehPermit = value; } }
        public List<bool[]> TC2PedPermit { get { return vars.TC2PedPermit; } set { vars.TC2PedPermit = value; } }
        public List<bool[]> TC2OvlPermit { get { return vars.TC2OvlPermit; } set { vars.TC2OvlPermit = value; } }
        public int PreemptSize { get { return vars.PreemptSize; } }

        /// <summary>
        /// Shared by addColumns and addColumns2. Each call fills it with fresh column objects
        /// before adding them, so the two grids never share a column. Its length of 10 requires
        /// PreemptSize to be at most 10.
        /// </summary>
        ExtendedDGVColumn[] preempts = new ExtendedDGVColumn[10];
        int[] preemptNums = new int[16];

        /// <summary>
        /// `vars` holds the values being edited. `bVars` is the snapshot taken after every load and
        /// save; revert and GetStoredValueAsString with ver false read from it.
        /// </summary>
        VarsTrackClearance vars = new VarsTrackClearance();
        VarsTrackClearance bVars = new VarsTrackClearance();

        /// <summary>
        /// Only grid2 gets the focus, leave, double-click and value-changed handlers; grid gets the
        /// click, enter and scroll handlers like grid2.
        /// </summary>
        public TrackClearance(Panel p, OBLENOR mParent)
            : base(p, mParent)
        {

            setupListBox(p, sgList);
            setupListBox(p, sgList2);
            editGridSetup();

            setupDG2(p);

            p.Controls.Add(gridLabel2);

            labelSize.Width += 10;
            gridLabel.Text = "Track Clearance 1";
            gridLabel2.Text = "Track Clearance 2";

            grid.Name = "preemptGrid1";
            grid2.Name = "preemptGrid2";

            grid.TopLeftHeaderCell.Value = "Preempt Number";
            grid.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.AllCells;
            grid2.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.AllCells;

            grid.CellClick += new DataGridViewCellEventHandler(grid_CellClick);
            grid.CellEnter += new DataGridViewCellEventHandler(grid_CellEnter);
            grid.Scroll += new ScrollEventHandler(grid_Scroll);

            grid2.OnLostFocusExt += new EventHandler(grid_OnLostFocus);
            grid2.OnGotFocusExt += new EventHandler(grid_OnGotFocus);
            grid2.OnLeaveExt += new EventHandler(grid_OnLeave);
            grid2.OnMouseDoubleClickExt += new MouseEventHandler(grid_OnMouseDoubleClick);
            grid2.CellClick += new DataGridViewCellEventHandler(grid2_CellClick);
            grid2.CellEnter += new DataGridViewCellEventHandler(grid2_CellEnter);
            // CellValueChanged on grid2 is routed to grid2_CellEndEdit, so that handler runs on
            // every value change, not only when an edit ends.
            grid2.CellValueChanged += new DataGridViewCellEventHandler(grid2_CellEndEdit);
            grid2.Scroll += new ScrollEventHandler(grid2_Scroll);

            extendButton = new Button();
            extendButton.Name = "extendButton_TrackClearance";
            // A value of 3 means column indexes 0 to 3 (preempts 1 to 4) are visible at first.
            // clear resets both fields to this same value.
            lastColumnDisplayed = 3;
            currLastColDisplayed = 3;
            extendButton.Image = System.Drawing.Image.FromStream(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("RenreTor.Graphics.expandplus.ico"));
            extendButton.Click += new EventHandler(extendButton_Click);
            extendButton.Location = new Point(grid.Location.X + panelWidth, grid.Location.Y);
            extendButton.Size = new System.Drawing.Size(20, grid.Height);
            extendButton.Visible = false;
            // Any control already on the panel with the button's name (case-insensitive) is
            // removed before the new button is added, so building this page again on the same
            // panel leaves one button. The loop walks backwards so RemoveAt cannot shift an
            // unvisited index, and it stops at the first match.
            for (int i = p.Controls.Count - 1; i >= 0; i--)
            {
                if (p.Controls[i].Name.Equals(extendButton.Name, StringComparison.CurrentCultureIgnoreCase))
                {
                    p.Controls.RemoveAt(i);
                    break;
                }
            }
            p.Controls.Add(extendButton);
        }

        /// <summary>
        /// Fills a list box from one of three 16-entry number arrays, chosen by the row header
        /// text. A positive entry is shown as its number, and -1 is shown as "D" plus its 1-based
        /// position. Zero and other negatives are skipped. Example: pedsgNums starting {3, -1, 0}
        /// yields items "3" and "D2". CollectionMap is set to the source array so selections can be
        /// mapped back to it.
        /// </summary>
        protected override void setListBox(string rowHeader, ListBoxExt lb)
        {
            lb.Items.Clear();
            lb.SelectionMode = SelectionMode.One;

            // The case labels must match the header texts given in addRows and addRows2, since
            // readFromFile passes those headers here. Vehicle rows and any unmatched header fall
            // to default and use sgNums.
            switch (rowHeader)
            {
                case "TC1 Ped SGs":
                case "TC2 Ped SGs":
                    // Every case overrides the single-selection mode set above with
                    // multi-selection.
                    lb.SelectionMode = SelectionMode.MultiExtended;
                    for (int i = 0; i < 16; i++)
                    {
                        if (pedsgNums[i] > 0)
                            lb.Items.Add(pedsgNums[i].ToString());
                        else if (pedsgNums[i] == -1)
                            lb.Items.Add("D" + (i + 1));
                        
                    }
                    lb.CollectionMap = pedsgNums;
                    break;
                case "TC1 Ovl SGs":
                case "TC2 Ovl SGs":
                    lb.SelectionMode = SelectionMode.MultiExtended;
                    for (int i = 0; i < 16; i++)
                    {
                        if (overlapNums[i] > 0)
                            lb.Items.Add(overlapNums[i].ToString());
                        else if (overlapNums[i] == -1)
                            lb.Items.Add("D" + (i + 1));
                    }
                    lb.CollectionMap = overlapNums;
                    break;
                default:
                    lb.SelectionMode = SelectionMode.MultiExtended;
                    for (int i = 0; i < 16; i++)
                    {
                        if (sgNums[i] > 0)
                            lb.Items.Add(sgNums[i].ToString());
                        else if (sgNums[i] == -1)
                            lb.Items.Add("D" + (i + 1));
                    }
                    lb.CollectionMap = sgNums;
                    break;
            }
        }

        protected override void addColumns()
        {
            
            // Creates PreemptSize columns named preempt1, preempt2 and so on. A column whose index
            // exceeds lastColumnDisplayed is hidden. With PreemptSize 10 and lastColumnDisplayed
            // 3, columns 1 to 4 show and 5 to 10 are hidden. columnsDisplayed is incremented for
            // hidden columns too.
            for (int i = 0; i < PreemptSize; i++)
            {
                preempts[i] = new ExtendedDGVColumn();
                preempts[i].HeaderText = (i + 1).ToString();
                preempts[i].Name = "preempt" + (i + 1);
                preempts[i].SortMode = DataGridViewColumnSortMode.NotSortable;
                preempts[i].Width = 38;
                preempts[i].MinimumWidth = 38;
                preempts[i].Resizable = DataGridViewTriState.False;
                columnsDisplayed++;
                if (i > lastColumnDisplayed)
                    preempts[i].Visible = false;
            }

            grid.Columns.AddRange(this.preempts);
        }

        protected override void addColumns2()
        {
            for (int i = 0; i < PreemptSize; i++)
            {
                preempts[i] = new ExtendedDGVColumn();
                preempts[i].HeaderText = (i + 1).ToString();
                // The number is appended to "preempt2", so the names run preempt21, preempt22 and
                // so on up to preempt210 for ten columns.
                preempts[i].Name = "preempt2" + (i + 1);
                preempts[i].SortMode = DataGridViewColumnSortMode.NotSortable;
                preempts[i].Width = 38;
                preempts[i].MinimumWidth = 38;
                preempts[i].Resizable = DataGridViewTriState.False;
                columnsDisplayed++;
                if (i > lastColumnDisplayed)
                    preempts[i].Visible = false;
            }

            grid2.Columns.AddRange(this.preempts);

        }


        /// <summary>
        /// Rows are found elsewhere by casting TrackClearance1RowNames to int, so this insertion
        /// order must stay in step with that enum. Only the clearance row passes true.
        /// </summary>
        protected override void addRows()
        {
            addTextRow("Track Clearance 1", true);
            addTextRow("TC1 Veh SGs", false);
            addTextRow("TC1 Ped SGs", false);
            addTextRow("TC1 Ovl SGs", false);
        }

        /// <summary>
        /// Row indexes here must likewise match TrackClearance2RowNames.
        /// </summary>
        protected override void addRows2()
        {
            addTextRow2("Track Clearance 2", true);

            addTextRow2("TC2 Veh SGs", false);
            addTextRow2("TC2 Ped SGs", false);
            addTextRow2("TC2 Ovl SGs", false);
        }

        /// <summary>
        /// Records the new vehicle SG number at `index`. It then calls validate with the old value,
        /// new value and index on every preempt cell of the vehicle row in both grids. Both grids
        /// must already hold at least PreemptSize columns.
        /// </summary>
        public override void updateSG(int index, int SG)
        {
            int prevVal = sgNums[index];
            sgNums[index] = SG;
            for (int i = 0; i < PreemptSize; i++)
            {
                ((ExtendedDGVCell)grid.Rows[(int)TrackClearance1RowNames.TCVehSGs].Cells[i]).validate(prevVal, SG, index);
                ((ExtendedDGVCell)grid2.Rows[(int)TrackClearance2RowNames.TCVehSGs].Cells[i]).validate(prevVal, SG, index);
            }
            
        }

        /// <summary>
        /// Same pattern as updateSG, for pedsgNums and the pedestrian rows of both grids.
        /// </summary>
        public void updatePedSG(int index, int SG)
        {
            int prevVal = pedsgNums[index];
            pedsgNums[index] = SG;
            for (int i = 0; i < PreemptSize; i++)
            {
                ((ExtendedDGVCell)grid.Rows[(int)TrackClearance1RowNames.TCPedSGs].Cells[i]).validate(prevVal, SG, index);
                ((ExtendedDGVCell)grid2.Rows[(int)TrackClearance2RowNames.TCPedSGs].Cells[i]).validate(prevVal, SG, index);
            }
            
        }
        
        /// <summary>
        /// Same pattern as updateSG, for overlapNums and the overlap rows of both grids.
        /// </summary>
        public void updateOvlSG(int index, int SG)
        {
            int prevVal = overlapNums[index];
            overlapNums[index] = SG;
            for (int i = 0; i < PreemptSize; i++)
            {
                ((ExtendedDGVCell)grid.Rows[(int)TrackClearance1RowNames.TCOvlSGs].Cells[i]).validate(prevVal, SG, index);
                ((ExtendedDGVCell)grid2.Rows[(int)TrackClearance2RowNames.TCOvlSGs].Cells[i]).validate(prevVal, SG, index);
            }
            
        }

        /// <summary>
        /// The order matters. The grids and both value sets are cleared, and any in-progress cell
        /// edit is cancelled, before vars is read. The clearance numbers go straight into cells.
        /// For each SG row, setListBox first loads the matching number array into the list box, and
        /// then the set helper fills the row. The snapshot is taken last, so revert returns to the
        /// loaded state.
        /// </summary>
        public override void readFromFile(Reader reader)
        {
            clear();
            grid.CancelEdit();
            grid2.CancelEdit();
            vars.readFromFile(reader);

            for (int i = 0; i < PreemptSize; i++)
            {
                grid.Rows[(int)TrackClearance1RowNames.TrackClearance].Cells[i].Value = TrackClearance1[i];
                grid2.Rows[(int)TrackClearance2RowNames.TrackClearance].Cells[i].Value = TrackClearance2[i];
            }

            // The set helpers take no grid argument, so currentGrid is switched before each grid's
            // group of calls.
            currentGrid = grid;

            setListBox(grid.Rows[(int)TrackClearance1RowNames.TCVehSGs].HeaderCell.Value.ToString(), sgList);
            setValue((int)TrackClearance1RowNames.TCVehSGs, TC1VehPermit, PreemptSize);

            setListBox(grid.Rows[(int)TrackClearance1RowNames.TCPedSGs].HeaderCell.Value.ToString(), sgList);
            setPedValue((int)TrackClearance1RowNames.TCPedSGs, TC1PedPermit, PreemptSize);

            setListBox(grid.Rows[(int)TrackClearance1RowNames.TCOvlSGs].HeaderCell.Value.ToString(), sgList);
            setOVLValue((int)TrackClearance1RowNames.TCOvlSGs, TC1OvlPermit, PreemptSize);

            currentGrid = grid2;

            setListBox(grid2.Rows[(int)TrackClearance2RowNames.TCVehSGs].HeaderCell.Value.ToString(), sgList2);
            setValue((int)TrackClearance2RowNames.TCVehSGs, TC2VehPermit, PreemptSize);

            setListBox(grid2.Rows[(int)TrackClearance2RowNames.TCPedSGs].HeaderCell.Value.ToString(), sgList2);
            setPedValue((int)TrackClearance2RowNames.TCPedSGs, TC2PedPermit, PreemptSize);

            setListBox(grid2.Rows[(int)TrackClearance2RowNames.TCOvlSGs].HeaderCell.Value.ToString(), sgList2);
            setOVLValue((int)TrackClearance2RowNames.TCOvlSGs, TC2OvlPermit, PreemptSize);

            bVars.Copy(vars);
        }

        /// <summary>
        /// EndEdit commits any open edit so its value is included. Clearance numbers are read
        /// through getCell into the arrays by reference. The permit lists are rebuilt from each
        /// grid in turn, with currentGrid switched between them. vars is then written and copied to
        /// the snapshot again, so a later revert returns to what was just saved. The method always
        /// returns true.
        /// </summary>
        public override bool writeToFile(Writer writer)
        {
            bVars.Copy(vars);
            grid.EndEdit();
            grid2.EndEdit();
            for (int i = 0; i < PreemptSize; i++)
            {
                getCell((int)TrackClearance1RowNames.TrackClearance, i, ref TrackClearance1[i], grid);
                getCell((int)TrackClearance2RowNames.TrackClearance, i, ref TrackClearance2[i], grid2);
            }

            currentGrid = grid;

            TC1VehPermit = GetValue((int)TrackClearance1RowNames.TCVehSGs, PreemptSize);
            TC1PedPermit = GetPedValue((int)TrackClearance1RowNames.TCPedSGs,PreemptSize);
            TC1OvlPermit = GetOVLValue((int)TrackClearance1RowNames.TCOvlSGs, PreemptSize);

            currentGrid = grid2;

            TC2VehPermit = GetValue((int)TrackClearance2RowNames.TCVehSGs, PreemptSize);
            TC2PedPermit = GetPedValue((int)TrackClearance2RowNames.TCPedSGs, PreemptSize);
            TC2OvlPermit = GetOVLValue((int)TrackClearance2RowNames.TCOvlSGs, PreemptSize);

            vars.writeToFile(writer);
            bVars.Copy(vars);
            return true;
        }

        /// <summary>
        /// Writes vars as it stands, without reading the grids or updating the snapshot.
        /// </summary>
        public override bool writeDirectToFile(Writer writer)
        {
            vars.writeToFile(writer);
            return true;
        }

        /// <summary>
        /// Acts only when an update was scheduled. The finally block clears that flag on every
        /// path, including an exception swallowed by the empty catch, such as a colIndex past the
        /// end of a permit list.
        /// </summary>
        protected override void grid_CellUpdate(int rowIndex, int colIndex)
        {
            if (!isScheduledForUpdate)
                return;

            try
            {
                try
                {
                    if (rowIndex >= 0 && colIndex >= 0 && rowIndex < grid.Rows.Count && colIndex < grid.Columns.Count)
                    {
                        // Only ExtendedDGVCell cells take the list selection. The clearance row
                        // matches no case but still goes through validateCell below.
                        if (grid.Rows[rowIndex].Cells[colIndex].GetType() == typeof(ExtendedDGVCell))
                        {
                            switch (rowIndex)
                            {
                                case (int)TrackClearance1RowNames.TCVehSGs:
                                    ((ExtendedDGVCell)this.grid.Rows[rowIndex].Cells[colIndex]).SetSelected(sgListCopy.SelectedItems, sgListCopy.Items);
                                    TC1VehPermit[colIndex] = GetCellValue(rowIndex, colIndex, grid);
                                    break;
                                case (int)TrackClearance1RowNames.TCPedSGs:
                                    ((ExtendedDGVCell)this.grid.Rows[rowIndex].Cells[colIndex]).SetSelected(sgListCopy.SelectedItems, sgListCopy.Items);
                                    TC1PedPermit[colIndex] = GetPedCellValue(rowIndex, colIndex, grid);
                                    break;
                                case (int)TrackClearance1RowNames.TCOvlSGs:
                                    ((ExtendedDGVCell)this.grid.Rows[rowIndex].Cells[colIndex]).SetSelected(sgListCopy.SelectedItems, sgListCopy.Items);
                                    TC1OvlPermit[colIndex] = GetOVLCellValue(rowIndex, colIndex, grid);
                                    break;

                            }
                        }

                        validateCell(rowIndex, colIndex, grid);

                        // The selection is cleared after it has been stored, so the next cell
                        // starts with an empty selection.
                        sgList.SelectedItems.Clear();
                    }
                }
                catch
                {
                }
            }
            finally
            {
                isScheduledForUpdate = false;
            }
        }

        /// <summary>
        /// Mirror of grid_CellUpdate for grid2. It uses sgListCopy2 and the TC2 permit lists and
        /// clears sgList2 afterwards.
        /// </summary>
        protected override void grid2_CellUpdate(int rowIndex, int colIndex)
        {
            if (!isScheduledForUpdate)
                return;

            try
            {
                try
                {
                    if (rowIndex >= 0 && colIndex >= 0 && rowIndex < grid2.Rows.Count && colIndex < grid2.Columns.Count)
                    {
                        if (grid2.Rows[rowIndex].Cells[colIndex].GetType() == typeof(ExtendedDGVCell))
                        {
                            switch (rowIndex)
                            {
                                case (int)TrackClearance2RowNames.TCVehSGs:
                                    ((ExtendedDGVCell)this.grid2.Rows[rowIndex].Cells[colIndex]).SetSelected(sgListCopy2.SelectedItems, sgListCopy2.Items);
                                    TC2VehPermit[colIndex] = GetCellValue(rowIndex, colIndex, grid2);
                                    break;
                                case (int)TrackClearance2RowNames.TCPedSGs:
                                    ((ExtendedDGVCell)this.grid2.Rows[rowIndex].Cells[colIndex]).SetSelected(sgListCopy2.SelectedItems, sgListCopy2.Items);
                                    TC2PedPermit[colIndex] = GetPedCellValue(rowIndex, colIndex, grid2);
                                    break;
                                case (int)TrackClearance2RowNames.TCOvlSGs:
                                    ((ExtendedDGVCell)this.grid2.Rows[rowIndex].Cells[colIndex]).SetSelected(sgListCopy2.SelectedItems, sgListCopy2.Items);
                                    TC2OvlPermit[colIndex] = GetOVLCellValue(rowIndex, colIndex, grid2);
                                    break;

                            }
                        }

                        validateCell(rowIndex, colIndex, grid2);

                        sgList2.SelectedItems.Clear();
                    }
                }
                catch
                {
                }
            }
            finally
            {
                isScheduledForUpdate = false;
            }
        }

        /// <summary>
        /// Before painting, this calls extendButton_Click until currLastColDisplayed catches up
        /// with lastColumnDisplayed. Nothing else in the loop changes either value, so it relies on
        /// each click advancing currLastColDisplayed.
        /// </summary>
        protected override void grid2_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
            while (currLastColDisplayed < lastColumnDisplayed)
                extendButton_Click(new object(), new EventArgs());

            // Column headers (row -1) get a vertical white-to-ButtonFace gradient, unless their
            // state is exactly Displayed, Selected and Visible. Setting Handled stops the default
            // painting from covering the gradient.
            if (e.RowIndex == -1 && e.ColumnIndex > -1 && (e.State != (DataGridViewElementStates.Displayed | DataGridViewElementStates.Selected | DataGridViewElementStates.Visible)))
            {
                Brush gridBrush = new LinearGradientBrush(e.CellBounds, Color.White, SystemColors.ButtonFace, LinearGradientMode.Vertical);
                e.Graphics.FillRectangle(gridBrush, e.CellBounds);
                gridBrush.Dispose();

                e.Paint(e.CellBounds, DataGridViewPaintParts.Border | DataGridViewPaintParts.ContentForeground);

                e.Handled = true;
                return;
            }
            else if (e.RowIndex > -1 && e.ColumnIndex == -1 && e.State != (DataGridViewElementStates.Displayed | DataGridViewElementStates.Selected | DataGridViewElementStates.Visible))
            {
                Brush gridBrush = new LinearGradientBrush(e.CellBounds, Color.White, SystemColors.ButtonFace, LinearGradientMode.Horizontal);
                e.Graphics.FillRectangle(gridBrush, e.CellBounds);
                gridBrush.Dispose();

                e.Paint(e.CellBounds, DataGridViewPaintParts.Border | DataGridViewPaintParts.ContentBackground | DataGridViewPaintParts.ContentForeground);

                e.Handled = true;
                return;
            }
            else if (e.RowIndex == -1 && e.ColumnIndex == -1)
            {
                Brush gridBrush = new LinearGradientBrush(e.CellBounds, Color.White, SystemColors.ButtonFace, LinearGradientMode.ForwardDiagonal);
                e.Graphics.FillRectangle(gridBrush, e.CellBounds);
                gridBrush.Dispose();

                e.Paint(e.CellBounds, DataGridViewPaintParts.Border | DataGridViewPaintParts.ContentForeground);

                e.Handled = true;
                return;
            }
        }

        /// <summary>
        /// Values other than 0, 1 and 2 map to "Normal", so 5 becomes "Normal" and then 0 on the
        /// way back.
        /// </summary>
        private string ParseExitMode(int i)
        {
            switch (i)
            {
                case 0: return "Normal";
                case 1: return "Next";
                case 2: return "In Step";
                default: return "Normal";
            }
        }
        /// <summary>
        /// Unknown strings, including different capitalisation, map to 0.
        /// </summary>
        private int ParseExitMode(string i)
        {
            switch (i)
            {
                case "Normal": return 0;
                case "Next": return 1;
                case "In Step": return 2;
                default: return 0;
            }
        }

        /// <summary>
        /// Any nonzero value gives "Yes". Only the exact string "Yes" maps back to 1, so "yes"
        /// gives 0.
        /// </summary>
        private string ParseEnabled(int i)
        {
            return i == 0 ? "No" : "Yes";
        }
        private int ParseEnabled(string i)
        {
            return i == "Yes" ? 1 : 0;
        }

        /// <summary>
        /// Same shape as ParseExitMode: unknown numbers give "None" and unknown strings give 0.
        /// </summary>
        private string ParsePriorityMode(int i)
        {
            switch (i)
            {
                case 0: return "None";
                case 1: return "High";
                case 2: return "Low";
                default: return "None";
            }
        }
        private int ParsePriorityMode(string i)
        {
            switch (i)
            {
                case "None": return 0;
                case "High": return 1;
                case "Low": return 2;
                default: return 0;
            }
        }

        /// <summary>
        /// Same rules as ParseEnabled: any nonzero value is "Yes", and only the exact "Yes" is 1.
        /// </summary>
        private string ParseChangePhsNxt(int i)
        {
            return i == 0 ? "No" : "Yes";
        }
        private int ParseChangePhsNxt(string i)
        {
            return i == "Yes" ? 1 : 0;
        }

        /// <summary>
        /// The grids are cleared under Lock only when no lock is already held. The value sets and
        /// snapshot are cleared in every case.
        /// </summary>
        public override void clear()
        {
            if (!locked)
            {
                Lock();
                clear(grid);
                clear(grid2);
                UnLock();
            }
            vars.clear();
            bVars.clear();

            // When currLastColDisplayed is 9 (all ten preempt columns shown) and a parent exists,
            // the extend button is added back and placed 4 pixels right of grid2.
            if (currLastColDisplayed == 9 && Parent != null)
            {
                currLastColDisplayed = 3;
                Parent.Controls.Add(extendButton);
                PanelSize = parentPanel.Width;
                extendButton.Location = new Point(grid2.Location.X + grid2.Width + 4, grid2.Location.Y);
                Parent.Size = new Size(Parent.Width, Parent.Height);
            }

            lastColumnDisplayed = 3;
            currLastColDisplayed = 3;
            // Makes columns 0 to 3 visible again in both grids. The loop bound comes from grid, so
            // grid2 needs at least as many columns.
            for (int i = 0; i < grid.Columns.Count; i++)
            {
                grid.Columns[i].Visible = (i <= lastColumnDisplayed);
                grid2.Columns[i].Visible = (i <= lastColumnDisplayed);
            }
        }

        /// <summary>
        /// Only the stored values are restored; the grid cells are not refreshed here.
        /// </summary>
        public override void revert()
        {
            vars.Copy(bVars);
        }

        /// <summary>
        /// Indexes outside the grid do nothing. For a clearance row, the cell is read as a double,
        /// converted by getIntValue with 255, stored in the matching array and written back as
        /// text. Zero is shown as an empty cell while 0 is stored. Other rows have their current
        /// value written back through setMultipleCells. The warnings and errors lists are then
        /// checked under a location string such as "TrackClearance::validateCell(0, 2)".
        /// </summary>
        protected override void validateCell(int rowIndex, int colIndex, DataGridViewExt gr)
        {
            if (rowIndex >= 0 && rowIndex < gr.Rows.Count && colIndex >= 0 && colIndex < gr.Columns.Count)
            {
                string text = "";

                if (gr.Equals(grid))
                {
                    if (rowIndex == (int)TrackClearance1RowNames.TrackClearance)
                    {
                        double value = 0;
                        getCell(rowIndex, colIndex, ref value, gr);
                        int clearance = getIntValue(value, 255);
                        if (clearance != 0)
                            text = clearance.ToString();
                        this.TrackClearance1[colIndex] = clearance;
                        setMultipleCells(rowIndex, colIndex, text, gr);
                    }
                    else
                    {
                        setMultipleCells(rowIndex, colIndex, gr.Rows[rowIndex].Cells[colIndex].Value, gr);
                    }
                }
                else if (gr.Equals(grid2))
                {
                    if (rowIndex == (int)TrackClearance2RowNames.TrackClearance)
                    {
                        double value = 0;
                        getCell(rowIndex, colIndex, ref value, gr);
                        int clearance = getIntValue(value, 255);
                        if (clearance != 0)
                            text = clearance.ToString();
                        this.TrackClearance2[colIndex] = clearance;
                        setMultipleCells(rowIndex, colIndex, text, gr);
                    }
                    else
                    {
                        setMultipleCells(rowIndex, colIndex, gr.Rows[rowIndex].Cells[colIndex].Value, gr);
                    }
                }
                string location = "TrackClearance::validateCell(" + rowIndex + ", " + colIndex + ")";

                GUI.MessageContainer.WarningsList.CheckForAnyWarnings(location);
                GUI.MessageContainer.ErrorsList.CheckForAnyErrors(location);
            }
        }

        /// <summary>
        /// ver true reads the working `vars`; false reads the `bVars` snapshot. A permit list
        /// shorter than col gives "". The clearance row indexes its array directly, and any other
        /// row gives "".
        /// </summary>
        public override string GetStoredValueAsString(int row, int col, bool ver)
        {
            string ret = "";
            VarsTrackClearance v = ver ? vars : bVars;

            switch (row)
            {
                case (int)TrackClearance1RowNames.TrackClearance:
                    ret = ConvertValToString(v.TrackClearance1[col]);
                    break;
                case (int)TrackClearance1RowNames.TCVehSGs:
                    if (v.TC1VehPermit.Count > col) { ret = ConvertValToString(v.TC1VehPermit[col]); } else return ret;
                    break;
                case (int)TrackClearance1RowNames.TCPedSGs:
                    if (v.TC1PedPermit.Count > col) { ret = ConvertValToString(v.TC1PedPermit[col]); } else return ret;
                    break;
                case (int)TrackClearance1RowNames.TCOvlSGs:
                    if (v.TC1OvlPermit.Count > col) { ret = ConvertValToString(v.TC1OvlPermit[col]); } else return ret;
                    break;
            }

            return ret;
        }

        /// <summary>
        /// Same lookup as GetStoredValueAsString, for the clearance 2 values.
        /// </summary>
        public override string GetStoredValueAsString2(int row, int col, bool ver)
        {
            string ret = "";
            VarsTrackClearance v = ver ? vars : bVars;

            switch (row)
            {
                case (int)TrackClearance2RowNames.TrackClearance:
                    ret = ConvertValToString(v.TrackClearance2[col]);
                    break;
                case (int)TrackClearance2RowNames.TCVehSGs:
                    if (v.TC2VehPermit.Count > col) { ret = ConvertValToString(v.TC2VehPermit[col]); } else return ret;
                    break;
                case (int)TrackClearance2RowNames.TCPedSGs:
                    if (v.TC2PedPermit.Count > col) { ret = ConvertValToString(v.TC2PedPermit[col]); } else return ret;
                    break;
                case (int)TrackClearance2RowNames.TCOvlSGs:
                    if (v.TC2OvlPermit.Count > col) { ret = ConvertValToString(v.TC2OvlPermit[col]); } else return ret;
                    break;
            }

            return ret;
        }
    }
}
