/*
 * Shows a sixteen-column overlap timing table in a grid and keeps it in step with a VarsOverlap
 * data set. Loading fills the grid from vars. Saving reads the grid back into vars before writing.
 * A second VarsOverlap holds a copy taken after each load or save, which revert restores and
 * GetStoredValueAsString can report. Number rows are checked one cell at a time in validateCell.
 * The six multi-select rows are edited through the shared list box: grid_CellEndEdit snapshots the
 * box and sets isScheduledForUpdate, and grid_CellUpdate then applies that snapshot to the cell
 * and to the matching list in vars.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;

namespace RenreTor
{
    public class OVLTiming : DropDownNodeTable
    {
        /// <summary>
        /// Live data that the grid edits; every property in this class reads and writes through it.
        /// </summary>
        private VarsOverlap vars = new VarsOverlap();
        /// <summary>
        /// Copy of vars taken after reading and around writing; revert copies it back, and
        /// GetStoredValueAsString reads it when ver is false.
        /// </summary>
        private VarsOverlap bVars = new VarsOverlap();

        /// <summary>
        /// One column per overlap, filled by addColumns; column index x is the same index used for
        /// OverlapNumbers[x] and the four timing arrays.
        /// </summary>
        ExtendedDGVColumn[] overlaps = new ExtendedDGVColumn[16];
        
        /// <summary>
        /// Each column adds at most one list entry. It adds the overlap number when that is above
        /// zero, or else "D" plus the one-based column when sgNums at that index is -1. A column
        /// matching neither adds nothing.
        /// </summary>
        public OVLTiming(Panel p, OBLENOR mParent) : base(p, mParent)
        {            
            grid.ColumnHeadersVisible = false;
            setupListBox(p, sgList);
            gridLabel.Text = "Overlaps";
            grid.Name = "ovlTimingGrid";
            grid.TopLeftHeaderCell.Value = "Overlaps :";   

            grid.CellClick += new DataGridViewCellEventHandler(grid_CellClick);
            grid.CellEnter += new DataGridViewCellEventHandler(grid_CellEnter);


            for (int x = 0; x < 16; x++)
            {
                if (OverlapNumbers[x] > 0)
                    sgList.Items.Add("" + OverlapNumbers[x]);
                else if (sgNums[x] == -1)
                    sgList.Items.Add("D" + (x + 1));

            }
        }

        /// <summary>
        /// Each row counts 22 pixels, plus 3, plus 18 more when horizShowing is set; 11 rows give
        /// 11*22+3 = 245, or 263 with horizShowing set.
        /// </summary>
        public override int CalculateHeight()
        {
            return (grid.Rows.Count) * 22 + 3 + (horizShowing ? 18 : 0);
        }


        /// <summary>
        /// The four timing arrays are indexed by column in validateCell, readFromFile and
        /// writeToFile, so each must hold at least sixteen values.
        /// </summary>
        public double[] DelayGreen
        {
            get { return vars.DelayGreen; }
            set { vars.DelayGreen = value; }
        }
        public double[] TrailGreen
        {
            get { return vars.TrailGreen; }
            set { vars.TrailGreen = value; }
        }
        public double[] YellowClr
        {
            get { return vars.YellowClr; }
            set { vars.YellowClr = value; }
        }
        public double[] RedClr
        {
            get { return vars.RedClr; }
            set { vars.RedClr = value; }
        }

        #region Displayed Only

        /// <summary>
        /// These members reach straight into vars. writeToFile assigns them fresh lists built from
        /// the grid, and grid_CellUpdate replaces single entries.
        /// </summary>
        public int[] OverlapNumbers
        {
            get { return vars.OverlapNumbers; }
            set { vars.OverlapNumbers = value; }
        }

        public List<bool[]> ParentPhase
        {
            get { return vars.ParentPhase; }
            set { vars.ParentPhase = value; }
        }

        public List<bool[]> NegativeGreen
        {
            get { return vars.NegativeGreen; }
            set { vars.NegativeGreen = value; }
        }

        public List<bool[]> DelayEnable
        {
            get { return vars.DelayEnable; }
            set { vars.DelayEnable = value; }
        }

        public List<bool[]> TrailEnable
        {
            get { return vars.TrailEnable; }
            set { vars.TrailEnable = value; }
        }

        public List<bool[]> NegativeVehicle
        {
            get { return vars.NegativeVehicle; }
            set { vars.NegativeVehicle = value; }
        }

        public List<bool[]> NegativeOverlap
        {
            get { return vars.NegativeOverlap; }
            set { vars.NegativeOverlap = value; }
        }

        #endregion

        #region drop down lists
        /// <summary>
        /// Rebuilds the list box for the cell being edited and allows several items to be picked.
        /// rowHeader chooses the source: the Negative Overlap row offers overlap numbers, and every
        /// other row offers sgNums.
        /// </summary>
        protected override void setListBox(string rowHeader, int colIdx)
        {
            sgList.Items.Clear();
            sgList.SelectionMode = SelectionMode.MultiExtended;
            switch (rowHeader)
            {
                // Skips colIdx so an overlap cannot list itself; with OverlapNumbers starting 101,
                // 102 and colIdx 1, the first two columns add only "101". The "D" entries here
                // still test sgNums.
                case "Negative Overlap":
                    for (int x = 0; x < 16; x++)
                    {
                        if (OverlapNumbers[x] > 0 && x != colIdx)
                            sgList.Items.Add("" + OverlapNumbers[x]);
                        else if (sgNums[x] == -1 && x != colIdx)
                            sgList.Items.Add("D" + (x + 1));

                    }
                    // CollectionMap is given the array the entries came from: OverlapNumbers here,
                    // sgNums below.
                    sgList.CollectionMap = OverlapNumbers;
                    break;

                default:
                    for (int x = 0; x < 16; x++)
                        if (sgNums[x] > 0)
                            sgList.Items.Add("" + sgNums[x]);
                        else if (sgNums[x] == -1)
                            sgList.Items.Add("D" + (x + 1));
                    sgList.CollectionMap = sgNums;
                    break;
            }
        }        
        #endregion

        /// <summary>
        /// Reloads everything from reader. clear empties the grid and both data sets, and
        /// CancelEdit drops any pending cell edit before the grid is refilled. vars then reads the
        /// file, and each row is filled from it.
        /// </summary>
        public override void readFromFile(Reader reader)
        {
            clear();
            grid.CancelEdit();
            vars.readFromFile(reader);                       
            for (int x = 0; x < 16; x++)
            {
                // An overlap number of zero is shown as an empty cell rather than "0".
                // GUI.updateOvlNums is still given each column's number, zero included.
                if (OverlapNumbers[x] != 0)
                    grid.Rows[(int)OVLTimingRowNames.Overlaps].Cells[x].Value = OverlapNumbers[x];
                else
                    grid.Rows[(int)OVLTimingRowNames.Overlaps].Cells[x].Value = "";
                grid.Rows[(int)OVLTimingRowNames.DelayGreen].Cells[x].Value = DelayGreen[x];
                grid.Rows[(int)OVLTimingRowNames.TrailGreen].Cells[x].Value = TrailGreen[x];
                grid.Rows[(int)OVLTimingRowNames.YellowClearance].Cells[x].Value = YellowClr[x];
                grid.Rows[(int)OVLTimingRowNames.RedClearance].Cells[x].Value = RedClr[x];
                GUI.updateOvlNums(x, OverlapNumbers[x]);
            }

            // Selection rows become comma lists: five of them through sgNums, and Negative Overlap
            // through OverlapNumbers, which vars has just loaded.
            setValue((int)OVLTimingRowNames.Parent, ParentPhase);
            setValue((int)OVLTimingRowNames.NegativeGreen, NegativeGreen);
            setValue((int)OVLTimingRowNames.DelayEnable, DelayEnable);
            setValue((int)OVLTimingRowNames.TrailEnable, TrailEnable);
            setValue((int)OVLTimingRowNames.NegativeVehicle, NegativeVehicle);
            setOVLValue((int)OVLTimingRowNames.NegativeOverlap, NegativeOverlap);

            // Snapshot of the freshly loaded data, so revert returns here until the next save.
            bVars.Copy(vars);

            // Entries are appended to sgList without clearing it first, using the same rule as the
            // constructor.
            for (int x = 0; x < 16; x++)
            {
                if (OverlapNumbers[x] > 0)
                    sgList.Items.Add("" + OverlapNumbers[x]);
                else if (sgNums[x] == -1)
                    sgList.Items.Add("D" + (x + 1));
            }
            // Cancels any update scheduled by grid_CellEndEdit, so grid_CellUpdate does nothing
            // until the next edit ends.
            isScheduledForUpdate = false;
        }

        /// <summary>
        /// Commits the current cell edit, copies every grid cell back into vars, writes vars and
        /// refreshes the backup; it returns true when it completes.
        /// </summary>
        public override bool writeToFile(Writer writer)
        {
            // Snapshot taken before the grid is read, so bVars keeps the data from before the save
            // while the arrays are overwritten below.
            bVars.Copy(vars);
            grid.EndEdit();

            for (int x = 0; x < 16; x++)
            {
                // getCell writes straight into each array element through ref, so the arrays held
                // by vars change in place.
                getCell((int)OVLTimingRowNames.Overlaps, x, ref OverlapNumbers[x]);
                getCell((int)OVLTimingRowNames.DelayGreen, x, ref DelayGreen[x]);
                getCell((int)OVLTimingRowNames.TrailGreen, x, ref TrailGreen[x]);
                getCell((int)OVLTimingRowNames.YellowClearance, x, ref YellowClr[x]);
                getCell((int)OVLTimingRowNames.RedClearance, x, ref RedClr[x]);
            }

            // Each List<bool[]> is rebuilt from the cells' selected items, not from the cell text,
            // giving sixteen entries of sixteen flags.
            ParentPhase = GetValue((int)OVLTimingRowNames.Parent);
            NegativeGreen = GetValue((int)OVLTimingRowNames.NegativeGreen);
            DelayEnable = GetValue((int)OVLTimingRowNames.DelayEnable);
            TrailEnable = GetValue((int)OVLTimingRowNames.TrailEnable);
            NegativeVehicle = GetValue((int)OVLTimingRowNames.NegativeVehicle);
            NegativeOverlap = GetOVLValue((int)OVLTimingRowNames.NegativeOverlap);

            // vars is written only after every row has been read back from the grid.
            vars.writeToFile(writer);

            bVars.Copy(vars);
            return true;
        }

        /// <summary>
        /// Writes vars as they stand, without reading the grid or touching bVars.
        /// </summary>
        public override bool writeDirectToFile(Writer writer)
        {
            vars.writeToFile(writer);
            return true;
        }

        /// <summary>
        /// Shows each entry of setValues as the sgNums of its true positions, joined by commas. For
        /// example, flags true at 0 and 2 with sgNums starting 5, 7, 9 give "5,9", and no true flag
        /// gives an empty cell. The loop runs over setValues.Count, so n entries fill only the
        /// first n columns, and each entry needs at least sixteen flags.
        /// </summary>
        private void setValue(int row, List<bool[]> setValues)
        {
            for (int x = 0; x < setValues.Count; x++)
            {
                string text = "";
                List<int> tempList = new List<int>();
                for (int y = 0; y < 16; y++)
                {
                    if (setValues[x][y])
                        tempList.Add(y);
                }

                for (int y = 0; y < tempList.Count; y++)
                {
                    // The last number gets no trailing comma.
                    if (y == tempList.Count - 1)
                        text += "" + sgNums[tempList[y]];
                    else
                        text += "" + sgNums[tempList[y]] + ",";
                }
                grid.Rows[row].Cells[x].Value = text;
            }
        }

        /// <summary>
        /// Works like setValue, but the numbers come from OverlapNumbers, and it always reads
        /// sixteen entries, so setValues must hold at least sixteen.
        /// </summary>
        private void setOVLValue(int row, List<bool[]> setValues)
        {
            for (int x = 0; x < 16; x++)
            {
                string text = "";
                List<int> tempList = new List<int>();
                for (int y = 0; y < 16; y++)
                {
                    if (setValues[x][y])
                        tempList.Add(y);
                }

                for (int y = 0; y < tempList.Count; y++)
                {
                    if (y == tempList.Count - 1)
                        text += "" + OverlapNumbers[tempList[y]];
                    else
                        text += "" + OverlapNumbers[tempList[y]] + ",";
                }
                grid.Rows[row].Cells[x].Value = text;
            }
        }

        /// <summary>
        /// Rebuilds one row's flags from each column's selected list items, the reverse of
        /// setValue. An item "Dn" is looked up as sgNums[n-1], and any other item is parsed as a
        /// number. The result then marks the first index y whose sgNums[y] equals it.
        /// </summary>
        private List<bool[]> GetValue(int row)
        {
            List<bool[]> list = new List<bool[]>();
            for (int x = 0; x < 16; x++)
            {
                bool[] vals = new bool[16];

                List<object> selList = ((ExtendedDGVCell)grid.Rows[row].Cells[x]).GetSelected();

                if (selList.Count > 0)
                {
                    foreach (object obj in selList)
                    {
                        int sg = 0;
                        if (obj.ToString().Length > 0)
                        {
                            string tmpStr = obj.ToString();
                            if (tmpStr.StartsWith("D"))
                            {
                                // TryParse leaves sg at 0 when the text left after removing "D" is
                                // not a number, so sgNums[-1] throws and the catch sets -1.
                                int.TryParse(tmpStr.Replace("D", ""), out sg);
                                try
                                {//sgNums[x] returns SG num
                                    // A slot holding 0 becomes -1, and so does an out-of-range n.
                                    // For example, "D3" with sgNums[2] = 12 gives 12, while a slot
                                    // of -1 leaves sg negative.
                                    sg = (sgNums[sg - 1] == 0) ? -1 : sgNums[sg - 1];
                                }
                                catch
                                {
                                    sg = -1;
                                }
                            }
                            else int.TryParse(tmpStr, out sg);
                            // Negative results mark nothing. A plain item that fails to parse
                            // stays 0 and marks the first slot whose sgNums is 0, if any.
                            if (sg >= 0)
                            {
                                for (int y = 0; y < 16; y++)
                                {
                                    if (sg == sgNums[y])
                                    {
                                        vals[y] = true;
                                        // Only the first matching slot is marked, so a number held
                                        // twice in sgNums sets just the lower index.
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
                list.Add(vals);
            }
            return list;
        }

        /// <summary>
        /// Mirror of GetValue for the Negative Overlap row, using OverlapNumbers in place of sgNums
        /// both for "Dn" lookups and for the final match.
        /// </summary>
        private List<bool[]> GetOVLValue(int row)
        {
            List<bool[]> list = new List<bool[]>();
            for (int x = 0; x < 16; x++)
            {
                bool[] vals = new bool[16];

                List<object> selList = ((ExtendedDGVCell)grid.Rows[row].Cells[x]).GetSelected();

                if (selList.Count > 0)
                {
                    foreach (object obj in selList)
                    {
                        int sg = 0;
                        if (obj.ToString().Length > 0)
                        {
                            string tmpStr = obj.ToString();
                            if (tmpStr.StartsWith("D"))
                            {
                                int.TryParse(tmpStr.Replace("D", ""), out sg);
                                try
                                {
                                    sg = (OverlapNumbers[sg - 1] == 0) ? -1 : OverlapNumbers[sg - 1];
                                }
                                catch
                                {
                                    sg = -1;
                                }
                            }
                            else int.TryParse(tmpStr, out sg);
                            if (sg >= 0)
                            {
                                for (int y = 0; y < 16; y++)
                                {
                                    if (sg == OverlapNumbers[y])
                                    {
                                        vals[y] = true;
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
                list.Add(vals);
            }
            return list;
        }

        /// <summary>
        /// Adds sixteen fixed 38-pixel columns with blank headers that cannot be sorted or resized,
        /// counting each one in columnsDisplayed.
        /// </summary>
        protected override void addColumns()
        {
            for (int x = 0; x < 16; x++)
            {
                overlaps[x] = new ExtendedDGVColumn();
                overlaps[x].HeaderText = " ";
                overlaps[x].Name = "overlap" + (x + 1);
                overlaps[x].SortMode = DataGridViewColumnSortMode.NotSortable;
                overlaps[x].Width = 38;
                overlaps[x].MinimumWidth = 38;
                overlaps[x].Resizable = DataGridViewTriState.False;

                columnsDisplayed++;
            }

            this.grid.Columns.AddRange(overlaps);
        }

        /// <summary>
        /// This order fixes the row indices the rest of the class reaches through
        /// OVLTimingRowNames, so the enum and this order must stay in step. The first five rows
        /// pass true, and the six selection rows pass false.
        /// </summary>
        protected override void addRows()
        {
            addTextRow("Overlap SG", true);
            addTextRow("Delay Green", true);
            addTextRow("Trail Green", true);
            addTextRow("Yellow Clearance", true);
            addTextRow("Red Clearance", true);

            addTextRow("Parent", false);
            addTextRow("Negative Green", false);
            addTextRow("Delay Enable", false);
            addTextRow("Trail Enable", false);
            addTextRow("Negative Vehicle", false);
            addTextRow("Negative Overlap", false);
        }

        /// <summary>
        /// The grid is cleared only when it is not already locked, under Lock and UnLock; both data
        /// sets are cleared either way.
        /// </summary>
        public override void clear()
        {
            if (!locked)
            {
                Lock();
                clear(grid);
                UnLock();
            }
            vars.clear();
            bVars.clear();
        }

        /// <summary>
        /// Restores the data from the backup only; the grid cells are not refilled here.
        /// </summary>
        public override void revert()
        {
            vars.Copy(bVars);
        }

        /// <summary>
        /// Stores the new number for column index and rebuilds the list box from sgNums. It then
        /// has every cell of the five sgNums-based rows validate against the old and new numbers.
        /// Negative Overlap cells are left out because they show OverlapNumbers.
        /// </summary>
        public override void updateSG(int index, int SG)
        {
            int oldSG = sgNums[index];
            sgNums[index] = SG;
            sgList.Items.Clear();
            for(int x = 0; x < 16; x++)
            {
                if (sgNums[x] > 0)
                    sgList.Items.Add("" + sgNums[x]);
                else if(sgNums[x] == -1)
                    sgList.Items.Add("D" + (x + 1));
            }

            for (int colIdx = 0; colIdx < grid.Columns.Count; colIdx++)
            {
                ((ExtendedDGVCell)grid.Rows[(int)OVLTimingRowNames.Parent].Cells[colIdx]).validate(oldSG, SG, index);
                ((ExtendedDGVCell)grid.Rows[(int)OVLTimingRowNames.NegativeGreen].Cells[colIdx]).validate(oldSG, SG, index);
                ((ExtendedDGVCell)grid.Rows[(int)OVLTimingRowNames.DelayEnable].Cells[colIdx]).validate(oldSG, SG, index);
                ((ExtendedDGVCell)grid.Rows[(int)OVLTimingRowNames.TrailEnable].Cells[colIdx]).validate(oldSG, SG, index);
                ((ExtendedDGVCell)grid.Rows[(int)OVLTimingRowNames.NegativeVehicle].Cells[colIdx]).validate(oldSG, SG, index);
            }
        }

        /// <summary>
        /// Checks one edited cell and writes the accepted value into vars; a row or column out of
        /// range does nothing. After any case, the warning and error lists are rechecked for this
        /// cell's location.
        /// </summary>
        protected override void validateCell(int row, int col, DataGridViewExt gr)
        {
            if (row >= 0 && row < gr.Rows.Count)
                if (col >= 0 && col < gr.Columns.Count)
                {
                    string s = "";
                    switch (row)
                    {
                        case (int)OVLTimingRowNames.Overlaps:
                            int sg = 0;
                            getCell(row, col, ref sg);
                            // A new overlap number must lie in 1..32767, must not appear among the
                            // GUI.sgData values, and must fall outside 301..308. For example, 120
                            // is accepted if unused, while 305 or 40000 is refused.
                            if (sg > 0 && sg < 32768 && !GUI.sgData.ContainsValue(sg) && (sg > 308 || sg < 301))
                            {
                                s = sg + "";
                                GUI.updateOvlNums(col, sg);
                            }
                            else if (sg == 0)
                            {
                                // Zero clears the overlap: s stays "", so the cell is blanked
                                // below and OverlapNumbers[col] becomes 0.
                                GUI.updateOvlNums(col, sg);
                            }
                            else
                            {
                                // A refused number restores the stored one, shown blank when zero,
                                // and the break skips the assignment to OverlapNumbers.
                                if (OverlapNumbers[col] != 0)
                                    gr.Rows[row].Cells[col].Value = OverlapNumbers[col];
                                else
                                    gr.Rows[row].Cells[col].Value = "";
                                // Nothing is reported when the refused value equals the stored
                                // one.
                                if (sg != OverlapNumbers[col])
                                {
                                    GUI.Messenger.WriteMessage(ErrorLevel.Info, "The SG number: " + sg + " is already in use.  Original value is being reverted.", "Basic::validateCell(SGNumber)");
                                }
                                break;
                            }
                            OverlapNumbers[col] = sg;
                            // An accepted number already shows as typed, so the cell is rewritten
                            // only for zero, where s is "" and sg.ToString() is "0".
                            if (s != sg.ToString())
                            {
                                gr.Rows[row].Cells[col].Value = s;
                            }
                            break;
                        case (int)OVLTimingRowNames.DelayGreen:
                        case (int)OVLTimingRowNames.TrailGreen:
                        case (int)OVLTimingRowNames.YellowClearance:
                        case (int)OVLTimingRowNames.RedClearance:
                            double d = 0.0;
                            getCell(row, col, ref d);
                            // The cell's number d goes through getDoubleValue with 25.5. A result
                            // of zero leaves s empty, so the cell shows blank rather than 0.
                            double time = getDoubleValue(d, 25.5);
                            if (time != 0) s = time + "";
                            switch (row)
                            {
                                case (int)OVLTimingRowNames.DelayGreen:
                                    DelayGreen[col] = time;
                                    break;
                                case (int)OVLTimingRowNames.TrailGreen:
                                    TrailGreen[col] = time;
                                    break;
                                case (int)OVLTimingRowNames.YellowClearance:
                                    YellowClr[col] = time;
                                    break;
                                case (int)OVLTimingRowNames.RedClearance:
                                    RedClr[col] = time;
                                    break;
                            }                            
                            // setMultipleCells receives the text after the data array has been set
                            // for this one column.
                            setMultipleCells(row, col, s, gr);
                            break;
                        // Negative Overlap cells are not handled here; their data changes only in
                        // grid_CellUpdate and writeToFile.
                        case (int)OVLTimingRowNames.NegativeOverlap:
                            break;
                        // The remaining selection rows pass their current cell value to
                        // setMultipleCells unchanged.
                        default:
                            setMultipleCells(row, col, gr.Rows[row].Cells[col].Value, gr);
                            break;
                    }

                    string sLocation = "OVLTiming::validateCell(" + row + ", " + col + ")";
                    GUI.MessageContainer.WarningsList.CheckForAnyWarnings(sLocation);
                    GUI.MessageContainer.ErrorsList.CheckForAnyErrors(sLocation);
                }
        }
        
        /// <summary>
        /// Paints the overlap-number row and the row headers with a white-to-ButtonFace gradient.
        /// The cell then draws its border and content on top, and the event is marked handled so
        /// default painting is skipped.
        /// </summary>
        protected override void grid_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
            // A cell whose state is exactly displayed, selected and visible keeps the default
            // painting.
            if (e.State == (DataGridViewElementStates.Displayed | DataGridViewElementStates.Selected | DataGridViewElementStates.Visible))
                return;

            // Data cells of the overlap row get a vertical gradient and are painted without
            // ContentBackground.
            if (e.RowIndex == (int)OVLTimingRowNames.Overlaps && e.ColumnIndex > -1)
            {
                Brush gradientBrush = new LinearGradientBrush(e.CellBounds, Color.White, SystemColors.ButtonFace, LinearGradientMode.Vertical);
                e.Graphics.FillRectangle(gradientBrush, e.CellBounds);
                gradientBrush.Dispose();
                e.Paint(e.CellBounds, DataGridViewPaintParts.Border | DataGridViewPaintParts.ContentForeground);
                e.Handled = true;
            }
            else if (e.RowIndex == (int)OVLTimingRowNames.Overlaps && e.ColumnIndex == -1)
            {
                // The overlap row's header gets a diagonal gradient.
                Brush gradientBrush = new LinearGradientBrush(e.CellBounds, Color.White, SystemColors.ButtonFace, LinearGradientMode.ForwardDiagonal);
                e.Graphics.FillRectangle(gradientBrush, e.CellBounds);
                gradientBrush.Dispose();
                e.Paint(e.CellBounds, DataGridViewPaintParts.Border | DataGridViewPaintParts.ContentBackground | DataGridViewPaintParts.ContentForeground);
                e.Handled = true;
            }
            else if (e.RowIndex > 0 && e.ColumnIndex == -1)
            {
                // Headers of the other rows above index 0 get a horizontal gradient; each brush is
                // disposed right after filling.
                Brush gradientBrush = new LinearGradientBrush(e.CellBounds, Color.White, SystemColors.ButtonFace, LinearGradientMode.Horizontal);
                e.Graphics.FillRectangle(gradientBrush, e.CellBounds);
                gradientBrush.Dispose();
                e.Paint(e.CellBounds, DataGridViewPaintParts.Border | DataGridViewPaintParts.ContentBackground | DataGridViewPaintParts.ContentForeground);
                e.Handled = true;
            }
        }

        /// <summary>
        /// Returns the stored text for one cell, from vars when ver is true or from bVars when
        /// false. Selection rows return "" when their list has no entry for col; the number arrays
        /// are indexed without a check. Rows matching no case give "".
        /// </summary>
        public override string GetStoredValueAsString(int row, int col, bool ver)
        {
            string val = "";
                      
            VarsOverlap v = (ver) ? vars : bVars;
            switch (row)
            {
                case (int)OVLTimingRowNames.Overlaps:
                    val = ConvertValToString(v.OverlapNumbers[col]);
                    break;
                case (int)OVLTimingRowNames.DelayGreen:
                    val = ConvertValToString(v.DelayGreen[col]);
                    break;
                case (int)OVLTimingRowNames.TrailGreen:
                    val = ConvertValToString(v.TrailGreen[col]);
                    break;
                case (int)OVLTimingRowNames.YellowClearance:
                    val = ConvertValToString(v.YellowClr[col]);
                    break;
                case (int)OVLTimingRowNames.RedClearance:
                    val = ConvertValToString(v.RedClr[col]);
                    break;
                case (int)OVLTimingRowNames.Parent:
                    if (v.ParentPhase.Count > col)
                    {
                        val = ConvertValToString(v.ParentPhase[col]);
                    }
                    break;
                case (int)OVLTimingRowNames.NegativeGreen:
                    if (v.NegativeGreen.Count > col)
                    {
                        val = ConvertValToString(v.NegativeGreen[col]);
                    }
                    break;
                case (int)OVLTimingRowNames.DelayEnable:
                    if (v.DelayEnable.Count > col)
                    {
                        val = ConvertValToString(v.DelayEnable[col]);
                    }
                    break;
                case (int)OVLTimingRowNames.TrailEnable:
                    if (v.TrailEnable.Count > col)
                    {
                        val = ConvertValToString(v.TrailEnable[col]);
                    }
                    break;
                case (int)OVLTimingRowNames.NegativeVehicle:
                    if (v.NegativeVehicle.Count > col)
                    {
                        val = ConvertValToString(v.NegativeVehicle[col]);
                    }
                    break;
                case (int)OVLTimingRowNames.NegativeOverlap:
                    if (v.NegativeOverlap.Count > col)
                    {
                        val = ConvertValToString(v.NegativeOverlap[col]);
                    }
                    break;
            }
            return val;
        }

        /// <summary>
        /// Applies an edit scheduled by grid_CellEndEdit: the cell takes the selection held in
        /// sgListCopy, and the matching list entry in vars is replaced from the cell. It acts once
        /// per scheduled edit, since the finally block clears the flag whatever happens.
        /// </summary>
        protected override void grid_CellUpdate(int rowIndex, int colIndex)
        {
            if (!isScheduledForUpdate)
                return;
            try
            {
                if (rowIndex >= 0 && colIndex >= 0)
                    if (rowIndex < grid.Rows.Count && colIndex < grid.Columns.Count)
                    {
                        // Only ExtendedDGVCell cells take a selection; other cells go straight to
                        // clearing the list selection.
                        if (grid.Rows[rowIndex].Cells[colIndex].GetType() == typeof(ExtendedDGVCell))
                        {
                            ((ExtendedDGVCell)grid.Rows[rowIndex].Cells[colIndex])
                                .SetSelected(sgListCopy.SelectedItems, sgListCopy.Items);

                            // The number rows match no case and change only the cell. Negative
                            // Overlap reads through GetOVLCellValue, and the rest through
                            // GetCellValue.
                            switch (rowIndex)
                            {
                                case (int)OVLTimingRowNames.Parent:
                                    ParentPhase[colIndex] = GetCellValue(rowIndex, colIndex, grid);
                                    break;
                                case (int)OVLTimingRowNames.NegativeGreen:
                                    NegativeGreen[colIndex] = GetCellValue(rowIndex, colIndex, grid);                                    
                                    break;
                                case (int)OVLTimingRowNames.DelayEnable:
                                    DelayEnable[colIndex] = GetCellValue(rowIndex, colIndex, grid);
                                    break;
                                case (int)OVLTimingRowNames.TrailEnable:
                                    TrailEnable[colIndex] = GetCellValue(rowIndex, colIndex, grid);
                                    break;
                                case (int)OVLTimingRowNames.NegativeVehicle:
                                    NegativeVehicle[colIndex] = GetCellValue(rowIndex, colIndex, grid);
                                    break;
                                case (int)OVLTimingRowNames.NegativeOverlap:
                                    NegativeOverlap[colIndex] = GetOVLCellValue(rowIndex, colIndex, grid);
                                    break;
                            }
                        }

                        // The live list's selection is cleared after the snapshot has been
                        // applied.
                        sgList.SelectedItems.Clear();
                    }
            }
            catch (Exception e)
            {
                // Any exception is reported as an error naming the cell and is not rethrown.
                GUI.Messenger.WriteMessage(ErrorLevel.Error, e.Message, tableName + "::grid_CellUpdate(" + rowIndex + ", " + colIndex + ")");
            }
            finally
            {
                // Cleared in finally, so a failed update is not tried again on the next call.
                isScheduledForUpdate = false;
                string sLocation = tableName + "::grid_CellUpdate(" + rowIndex + ", " + colIndex + ")";
                GUI.MessageContainer.WarningsList.CheckForAnyWarnings(sLocation);
                GUI.MessageContainer.ErrorsList.CheckForAnyErrors(sLocation);
            }
        }

        #region events
        /// <summary>
        /// Ends a cell edit by scheduling grid_CellUpdate rather than applying the list selection
        /// at once. Nothing happens while locked, and the lock taken here is released in finally.
        /// </summary>
        protected override void grid_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            if (locked)
                return;

            try
            {
                if (e.RowIndex >= 0 && e.ColumnIndex >= 0)
                    if (e.RowIndex < grid.Rows.Count && e.ColumnIndex < grid.Columns.Count)
                    {
                        // Base handling runs first; Lock is then held until the finally block.
                        base.grid_CellEndEdit(sender, e);

                        Lock();
                        isScheduledForUpdate = true;
                        // updRow and updCol record which cell the scheduled update is for.
                        updRow = e.RowIndex;
                        updCol = e.ColumnIndex;
                        // sgListCopy takes the items, selection mode and selected items of sgList,
                        // so grid_CellUpdate sees them as they were when editing ended, even after
                        // sgList is hidden.
                        sgListCopy.Items.Clear();
                        sgListCopy.SelectionMode = sgList.SelectionMode;
                        for (int x = 0; x < sgList.Items.Count; x++)
                            sgListCopy.Items.Add(sgList.Items[x]);

                        sgListCopy.SelectedItems.Clear();
                        for (int x = 0; x < sgList.SelectedItems.Count; x++)
                            sgListCopy.SelectedItems.Add(sgList.SelectedItems[x]);
                    }
            }
            catch { }
            finally
            {
                // lastLoc stores the row in X and the column in Y. The list box is hidden and the
                // lock released even when the cell was out of range or an exception was swallowed.
                lastLoc = new Point(e.RowIndex, e.ColumnIndex);
                sgList.Visible = false;
                UnLock();
            }
        }
        #endregion
    }
}
