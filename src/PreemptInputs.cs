/*
 * Edits ten preempt inputs in a grid, with one column per input and one row per setting, and keeps
 * the grid in step with a VarsPreemptInput held in vars. readFromFile loads vars and copies each
 * value into the grid as text. writeToFile reads the grid cells back into the same arrays and
 * writes vars out. bVars is a snapshot taken after each load and save; revert copies it back, and
 * GetStoredValueAsString reads it when asked for the older version. During editing, validateCell
 * applies per-row rules and grid_CellUpdate turns list-box picks into cell text. Row indices are
 * cast to PreemptInputRowNames, so the row order built in addRows must match that enum.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace RenreTor
{
    public class PreemptInputs: DropDownNodeTable
    {
        /// <summary>
        /// Each of these properties hands out the live array inside vars, not a copy. Element
        /// writes through them, such as ref Presence[i] in writeToFile, therefore change vars
        /// directly.
        /// </summary>
        public int[] Presence
        {
            get { return vars.Presence; }
            set { vars.Presence = value; }
        }
        public int[] CheckIn
        {
            get { return vars.CheckIn; }
            set { vars.CheckIn = value; }
        }
        public int[] CheckOut
        {
            get { return vars.CheckOut; }
            set { vars.CheckOut = value; }
        }
        public int[] DetectorType
        {
            get { return vars.DetectorType; }
            set { vars.DetectorType = value; }
        }
        public int[] DelayCallTime
        {
            get { return vars.DelayCallTime; }
            set { vars.DelayCallTime = value; }
        }
        public int[] CheckOutLimitTime
        {
            get { return vars.CheckOutLimitTime; }
            set { vars.CheckOutLimitTime = value; }
        }
        public int[] LockedCall
        {
            get { return vars.LockedCall; }
            set { vars.LockedCall = value; }
        }
        public int[] Lateness
        {
            get { return vars.Lateness; }
            set { vars.Lateness = value; }
        }
        public bool[] CallingPoint
        {
            get { return vars.CallingPoint; }
            set { vars.CallingPoint = value; }
        }

        /// <summary>
        /// The live detector number list of vars. validateCell edits it in place when a check-in
        /// number changes, so callers see those edits without a reload.
        /// </summary>
        public List<int> DetectorNumbers
        {
            get { return vars.detNums; }
        }

        /// <summary>
        /// One column per preempt input. The count of 10 matches the column loops in readFromFile
        /// and writeToFile, which index the arrays from 0 to 9.
        /// </summary>
        private ExtendedDGVColumn[] phases = new ExtendedDGVColumn[10];

        /// <summary>
        /// Working values: the grid is copied into these, and writeToFile saves them.
        /// </summary>
        private VarsPreemptInput vars = new VarsPreemptInput();
        /// <summary>
        /// Snapshot of vars taken after a load or save. revert restores from it, and
        /// GetStoredValueAsString reads it when ver is false.
        /// </summary>
        private VarsPreemptInput bVars = new VarsPreemptInput();

        public PreemptInputs(Panel p, OBLENOR mParent)
            : base(p, mParent)
        { 
            setupListBox(p, sgList);
            gridLabel.Text = "Preempt Inputs";
            grid.Name = "preemptInputGrid";
            grid.TopLeftHeaderCell.Value = "Inputs";
            grid.CellClick +=new DataGridViewCellEventHandler(grid_CellClick);
            grid.CellEnter +=new DataGridViewCellEventHandler(grid_CellEnter);
            // Columns are sized by their cell contents only, not by the short header numbers.
            grid.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.AllCellsExceptHeader;
        }
        /// <summary>
        /// Fills sgList for the row whose header text is given. The named rows get fixed
        /// single-choice lists, whose words must match the strings the Parse methods accept; any
        /// other row gets a multi-select list of signal group numbers.
        /// </summary>
        protected override void setListBox(string rowHeader, int colIdx)
        {
            sgList.Items.Clear();
            sgList.SelectionMode = SelectionMode.One;
            switch (rowHeader)
            {
                case "Detector Type":
                    sgList.Width = 120;
                    sgList.Items.Add("Presence");
                    sgList.Items.Add("Checkin / Checkout");
                    return;
                case "Input Pri. Mode":
                    sgList.Width = 50;
                    sgList.Items.Add("All");
                    sgList.Items.Add("High");
                    sgList.Items.Add("Low");
                    return;
                case "Locked Call":
                    sgList.Width = 50;
                    sgList.Items.Add("Yes");
                    sgList.Items.Add("No");
                    return;
                default:
                    sgList.SelectionMode = SelectionMode.MultiExtended;
                    // Lists the nonzero entries of sgNums[0..15]. A positive number is shown as
                    // itself, -1 is shown as D plus its one-based slot, and 0 or other negatives
                    // are skipped; for example, {5, -1, 0, ...} gives "5" and "D2".
                    for (int i = 0; i < 16; i++)
                    {
                        if (sgNums[i] > 0)
                            sgList.Items.Add(sgNums[i].ToString());
                        else if (sgNums[i] == -1)
                            sgList.Items.Add("D" + (i + 1));
                    }
                    break;
            }
        }
        /// <summary>
        /// Applies the picks held in sgListCopy to one cell and, for the two text-choice rows,
        /// parses the cell back into the int arrays. The update runs once per scheduling: the
        /// finally block clears isScheduledForUpdate even when the indices are out of range or an
        /// exception is swallowed.
        /// </summary>
        protected override void grid_CellUpdate(int rowIndex, int colIndex)
        {
            if (!isScheduledForUpdate)
                return;
            try
            {
                if (rowIndex >= 0 && colIndex >= 0 && rowIndex < grid.Rows.Count && colIndex < grid.Columns.Count)
                {
                    if (grid.Rows[rowIndex].Cells[colIndex].GetType() == typeof(ExtendedDGVCell))
                    {
                        switch ((PreemptInputRowNames)rowIndex)
                        {
                            // These rows hold one word from a fixed list, so the chosen text is
                            // written; other rows get the selected signal group entries.
                            case PreemptInputRowNames.DetectorType:
                            case PreemptInputRowNames.LockedCall:
                                ((ExtendedDGVCell)grid.Rows[rowIndex].Cells[colIndex]).SetTextSelected(sgListCopy.SelectedItems, sgListCopy.Items);
                                break;
                             default:
                                 ((ExtendedDGVCell)grid.Rows[rowIndex].Cells[colIndex]).SetSelected(sgListCopy.SelectedItems, sgListCopy.Items);
                                 break;
                        }
                        // Reads back the cell just written and stores its code. Unknown or empty
                        // text parses to 0, so it is stored as Presence or Yes.
                        string value = "";
                        switch ((PreemptInputRowNames)rowIndex)
                        {
                            case PreemptInputRowNames.DetectorType:
                                getCell(rowIndex, colIndex, ref value);
                                DetectorType[colIndex] = ParseDetectorType(value);
                                break;
                            case PreemptInputRowNames.LockedCall:
                                getCell(rowIndex, colIndex, ref value);
                                LockedCall[colIndex] = ParseLockedCall(value);
                                break;
                        }
                    }
                    // Clears the copied selection so the next update does not apply it again.
                    sgListCopy.SelectedItems.Clear();
                }
            }
            catch { }
            finally
            {
                isScheduledForUpdate = false;
            }
        }
        /// <summary>
        /// Loads vars from reader and mirrors it into the grid. clear() runs first and also empties
        /// vars and bVars, so nothing from the previous file survives. bVars is copied only at the
        /// end, after the zero defaults below are filled in.
        /// </summary>
        public override void readFromFile(Reader reader)
        {
            clear();
            grid.CancelEdit();
            vars.readFromFile(reader);
            for (int i = 0; i < 10; i++)
            {
                // The header may be null, in which case the cell keeps its cleared default.
                // Otherwise sgList is filled for that row before the cell text is set.
                if (grid.Rows[(int)PreemptInputRowNames.DetectorType].HeaderCell.Value != null)
                {
                    setListBox(grid.Rows[(int)PreemptInputRowNames.DetectorType].HeaderCell.Value.ToString(), i);
                    grid.Rows[(int)PreemptInputRowNames.DetectorType].Cells[i].Value = ParseDetectorType(DetectorType[i]);
                }
                grid.Rows[(int)PreemptInputRowNames.DelayCall].Cells[i].Value = DelayCallTime[i];
                grid.Rows[(int)PreemptInputRowNames.CheckOutLimTime].Cells[i].Value = CheckOutLimitTime[i];

                if (grid.Rows[(int)PreemptInputRowNames.LockedCall].HeaderCell.Value != null)
                {
                    setListBox(grid.Rows[(int)PreemptInputRowNames.LockedCall].HeaderCell.Value.ToString(), i);
                    grid.Rows[(int)PreemptInputRowNames.LockedCall].Cells[i].Value = ParseLockedCall(LockedCall[i]);
                }

                grid.Rows[(int)PreemptInputRowNames.Lateness].Cells[i].Value = Lateness[i];
                grid.Rows[(int)PreemptInputRowNames.CallingPoint].Cells[i].Value = CallingPoint[i];

                // A zero number falls back to a fixed block per input: input 0 gets 401, 411 and
                // 421, and input 9 gets 410, 420 and 430.
                if (Presence[i] == 0)   //this is necessary if some things got clobbered.
                    Presence[i] = 401 + i;
                if (CheckIn[i] == 0)
                    CheckIn[i] = 411 + i;
                if (CheckOut[i] == 0)
                    CheckOut[i] = 421 + i;

                // Check-in and check-out cells are shown only for detector type 1; Presence is
                // shown in both branches.
                if (DetectorType[i] == 1)
                {
                    grid.Rows[(int)PreemptInputRowNames.Presence].Cells[i].Value = Presence[i].ToString();
                    grid.Rows[(int)PreemptInputRowNames.CheckIn].Cells[i].Value = CheckIn[i];
                    grid.Rows[(int)PreemptInputRowNames.CheckOut].Cells[i].Value = CheckOut[i];
                }
                else
                    grid.Rows[(int)PreemptInputRowNames.Presence].Cells[i].Value = Presence[i].ToString();
            }
            // Makes the loaded state the baseline for revert and for comparisons through
            // GetStoredValueAsString.
            bVars.Copy(vars);
        }

        /// <summary>
        /// Copies grid cells back into the vars arrays, then saves. EndEdit commits a cell that is
        /// still being typed so its text is included. bVars is copied both before and after, so it
        /// ends equal to what was written.
        /// </summary>
        public override bool writeToFile(Writer writer)
        {
            bVars.Copy(vars);
            grid.EndEdit();
            for (int i = 0; i < 10; i++)
            {
                string sDetType = "";
                string sLockCall = "";
                // The ref targets are elements of the live vars arrays, so each getCell call fills
                // vars in place.
                getCell((int)PreemptInputRowNames.Presence, i, ref Presence[i]);
                getCell((int)PreemptInputRowNames.CheckIn, i, ref CheckIn[i]);
                getCell((int)PreemptInputRowNames.CheckOut, i, ref CheckOut[i]);
                getCell((int)PreemptInputRowNames.DetectorType, i, ref sDetType);
                getCell((int)PreemptInputRowNames.DelayCall, i, ref DelayCallTime[i]);
                getCell((int)PreemptInputRowNames.CheckOutLimTime, i, ref CheckOutLimitTime[i]);
                getCell((int)PreemptInputRowNames.LockedCall, i, ref sLockCall);
                getCell((int)PreemptInputRowNames.Lateness, i, ref Lateness[i]);
                getCell((int)PreemptInputRowNames.CallingPoint, i, ref CallingPoint[i]);

                // Text choices become codes here; any text other than the listed words becomes 0.
                DetectorType[i] = ParseDetectorType(sDetType);
                LockedCall[i] = ParseLockedCall(sLockCall);
            }
            vars.writeToFile(writer);
            bVars.Copy(vars);
            return true;
        }
        /// <summary>
        /// Writes vars as they stand, without reading the grid or touching bVars. Grid edits not
        /// yet copied into vars are not saved.
        /// </summary>
        public override bool writeDirectToFile(Writer writer)
        {
            vars.writeToFile(writer);
            return true;
        }

        /// <summary>
        /// Builds ten fixed-width, unsortable, non-resizable columns headed 1 to 10 and named
        /// Input1 to Input10; columnsDisplayed grows by one per column.
        /// </summary>
        protected override void addColumns()
        {
            for (int i = 0; i < 10; i++)
            {
                phases[i] = new ExtendedDGVColumn();
                phases[i].HeaderText = (i + 1).ToString();
                phases[i].Name = "Input" + (i + 1);
                phases[i].SortMode = DataGridViewColumnSortMode.NotSortable;
                phases[i].Width = 38;
                phases[i].MinimumWidth = 38;
                phases[i].Resizable = DataGridViewTriState.False;
                columnsDisplayed++;
            }
            grid.Columns.AddRange(phases);
        }
        /// <summary>
        /// The row order here sets the indices cast to PreemptInputRowNames throughout the class,
        /// so moving a row shifts every such cast.
        /// </summary>
        protected override void addRows()
        {
            addTextRow("Detector Type", false);
            addTextRow("Presence", true);
            lockRow();
            addTextRow("Check In", true);
            addTextRow("Check Out", true);
            lockRow();
            addRow("Calling Point Detector", true);
            addTextRow("Lateness", true);
            lockRow();
            addTextRow("Delay Call Time", true);
            addTextRow("CheckOut Lim. Time", true);
            addTextRow("Locked Call", false);
            // Seeds each column with the same defaults that clear() uses: Presence type, Yes for
            // locked call, blank check-in and check-out cells, and the current Presence number.
            for (int i = 0; i < grid.Columns.Count; i++)
            {
                grid.Rows[(int)PreemptInputRowNames.DetectorType].Cells[i].Value = "Presence";
                grid.Rows[(int)PreemptInputRowNames.CheckIn].Cells[i].Value = "";
                grid.Rows[(int)PreemptInputRowNames.CheckOut].Cells[i].Value = "";
                grid.Rows[(int)PreemptInputRowNames.Presence].Cells[i].Value = Presence[i].ToString();
                grid.Rows[(int)PreemptInputRowNames.LockedCall].Cells[i].Value = "Yes";
            }
        }

        /// <summary>
        /// Resets the grid only when it is not already locked, and holds the lock while cells
        /// change. vars and bVars are cleared in either case. The Presence row is refilled from
        /// vars before vars.clear() runs.
        /// </summary>
        public override void clear()
        {
            if (!locked)
            {
                Lock();
                clear(grid);
                for (int i = 0; i < grid.Columns.Count; i++)
                {
                    grid.Rows[(int)PreemptInputRowNames.DetectorType].Cells[i].Value = "Presence";
                    grid.Rows[(int)PreemptInputRowNames.CheckIn].Cells[i].Value = "";
                    grid.Rows[(int)PreemptInputRowNames.CheckOut].Cells[i].Value = "";
                    grid.Rows[(int)PreemptInputRowNames.Presence].Cells[i].Value = Presence[i].ToString();
                    grid.Rows[(int)PreemptInputRowNames.LockedCall].Cells[i].Value = "Yes";
                }
                UnLock();
            }
            vars.clear();
            bVars.clear();
        }
        /// <summary>
        /// Blanks every row of g except Presence, CheckIn and CheckOut. Text cells get empty text,
        /// checkbox cells get false, and other cell types are left as they are. The loop after that
        /// resets the default columns on this class's grid.
        /// </summary>
        public override void clear(DataGridViewExt g)
        {
            for (int r = 0; r < g.Rows.Count; r++)
            {
                if(r != (int)PreemptInputRowNames.Presence && r != (int)PreemptInputRowNames.CheckIn && r != (int)PreemptInputRowNames.CheckOut)
                { 
                    for (int c = 0; c < g.Columns.Count; c++)
                    {
                        Type t = g.Rows[r].Cells[c].GetType();
                        if (t == typeof(DataGridViewTextBoxCell) || t == typeof(ExtendedDGVCell))
                            g.Rows[r].Cells[c].Value = "";
                        else if (t == typeof(DataGridViewCheckBoxCell))
                            g.Rows[r].Cells[c].Value = false;
                    }
                }
            }
            for (int i = 0; i < grid.Columns.Count; i++)
            {
                grid.Rows[(int)PreemptInputRowNames.DetectorType].Cells[i].Value = "Presence";
                grid.Rows[(int)PreemptInputRowNames.CheckIn].Cells[i].Value = "";
                grid.Rows[(int)PreemptInputRowNames.CheckOut].Cells[i].Value = "";
                grid.Rows[(int)PreemptInputRowNames.Presence].Cells[i].Value = Presence[i];
                grid.Rows[(int)PreemptInputRowNames.LockedCall].Cells[i].Value = "Yes";
            }            
        }
        /// <summary>
        /// Restores vars from the last snapshot; the grid cells are not refreshed here.
        /// </summary>
        public override void revert()
        {
            vars.Copy(bVars);
        }
        /// <summary>
        /// Stores one signal group number at slot index, which the loop bounds to 0..15. It then
        /// rebuilds sgList the same way as the default case of setListBox.
        /// </summary>
        public override void updateSG(int index, int SG)
        {
            sgNums[index] = SG;
            sgList.Items.Clear();
            for (int i = 0; i < 16; i++)
            {
                if (sgNums[i] > 0)
                    sgList.Items.Add(sgNums[i].ToString());
                else if (sgNums[i] == -1)
                    sgList.Items.Add("D" + (i + 1));
            }
        }

        /// <summary>
        /// Code to text for detector type: 0 is Presence, 1 is Checkin / Checkout, and anything
        /// else gives empty text, which the string overload turns back into 0.
        /// </summary>
        private string ParseDetectorType(int i)
        {
            switch (i)
            {
                case 0: return "Presence";
                case 1: return "Checkin / Checkout";
            }
            return "";
        }
        /// <summary>
        /// Text to code; any text that matches no entry gives 0.
        /// </summary>
        private int ParseDetectorType(string i)
        {
            switch (i)
            {
                case "Presence": return 0;
                case "Checkin / Checkout": return 1;
                default: return 0;
            }
        }
        /// <summary>
        /// Same pattern for locked call: 0 is Yes and 1 is No. Unknown codes give empty text, and
        /// unknown text gives 0, which is Yes.
        /// </summary>
        private string ParseLockedCall(int i)
        {
            switch (i)
            {
                case 0: return "Yes";
                case 1: return "No";
            }
            return "";
        }
        private int ParseLockedCall(string i)
        {
            switch (i)
            {
                case "Yes": return 0;
                case "No": return 1;
                default: return 0;
            }
        }
        /// <summary>
        /// Same pattern for input priority mode: All is 0, High is 1 and Low is 2, and unknown text
        /// gives 0.
        /// </summary>
        private string ParseInputPriorityMode(int i)
        {
            switch (i)
            {
                case 0: return "All";
                case 1: return "High";
                case 2: return "Low";
            }
            return "";
        }
        private int ParseInputPriorityMode(string i)
        {
            switch (i)
            {
                case "All": return 0;
                case "High": return 1;
                case "Low": return 2;
                default: return 0;
            }
        }

        /// <summary>
        /// Applies the rule of the edited row, stores the accepted value in vars where the row has
        /// one, and passes the display text to setMultipleCells. It then reruns the warning and
        /// error checks, tagged with the cell, e.g. PreemptInputs::validateCell(3, 0). Out-of-range
        /// indices return before any of this.
        /// </summary>
        protected override void validateCell(int rowIndex, int colIndex, DataGridViewExt gr)
        {
            if (rowIndex < 0 || rowIndex >= gr.Rows.Count || colIndex < 0 || colIndex >= gr.Columns.Count)
                return;
            string val = "";
            switch ((PreemptInputRowNames)rowIndex)
            {
                case PreemptInputRowNames.DetectorType:  
                    getCell(rowIndex, colIndex, ref val);
                    // Switching type swaps which number rows are shown. Type 0, which also covers
                    // unrecognised text, shows Presence and blanks check-in and check-out; type 1
                    // does the reverse.
                    if (ParseDetectorType(val) == 0)
                    {
                        grid.Rows[(int)PreemptInputRowNames.Presence].Cells[colIndex].Value = Presence[colIndex].ToString();
                        grid.Rows[(int)PreemptInputRowNames.CheckIn].Cells[colIndex].Value = "";
                        grid.Rows[(int)PreemptInputRowNames.CheckOut].Cells[colIndex].Value = "";
                    }
                    if (ParseDetectorType(val) == 1)
                    {
                        grid.Rows[(int)PreemptInputRowNames.Presence].Cells[colIndex].Value = "";
                        grid.Rows[(int)PreemptInputRowNames.CheckIn].Cells[colIndex].Value = CheckIn[colIndex].ToString();
                        grid.Rows[(int)PreemptInputRowNames.CheckOut].Cells[colIndex].Value = CheckOut[colIndex].ToString();
                    }
                    setMultipleCells(rowIndex, colIndex, val, gr);
                    break;
                // These numbers pass through unchanged, with no range check and no update of vars
                // here.
                case PreemptInputRowNames.Presence:
                case PreemptInputRowNames.CheckOut:
                    getCell(rowIndex, colIndex, ref val);
                    setMultipleCells(rowIndex, colIndex, val, gr);
                    break;
                // A new check-in number is kept only for type 1 inputs, and only when detNums does
                // not already hold it. For example, with detNums {411, 500} and CheckIn[0] = 411,
                // entering 500 keeps 411, while entering 600 replaces 411 with 600 in both detNums
                // and CheckIn[0]. If the old number is not in detNums, CheckIn changes but detNums
                // does not.
                case PreemptInputRowNames.CheckIn:
                    double valC = 0;
                    getCell(rowIndex, colIndex, ref valC);
                    // getIntValue is given 65535 as the upper limit.
                    int checkIn = getIntValue(valC, 65535);
                    // The detector type of the same column decides whether a check-in number
                    // applies; for other types the cell becomes empty and CheckIn keeps its old
                    // value.
                    getCell((int)PreemptInputRowNames.DetectorType, colIndex, ref val);
                    if (ParseDetectorType(val) == 1)
                    {
                        if (vars.detNums.Contains(checkIn))
                            checkIn = CheckIn[colIndex];
                        else if (vars.detNums.Contains(CheckIn[colIndex]))
                        {
                            vars.detNums.Remove(CheckIn[colIndex]);
                            vars.detNums.Add(checkIn);
                        }
                        CheckIn[colIndex] = checkIn;
                        val = checkIn.ToString();
                    }
                    else
                        val = "";
                    setMultipleCells(rowIndex, colIndex, val, gr);
                    break;
                // Lateness is editable only while the column is a calling point; turning the flag
                // off locks that column's Lateness cell.
                case PreemptInputRowNames.CallingPoint:
                    bool isCP = false;
                    getCell(rowIndex, colIndex, ref isCP);
                    CallingPoint[colIndex] = isCP;
                    if (!isCP)
                        lockCell((int)PreemptInputRowNames.Lateness, colIndex);
                    else
                        unLockCell((int)PreemptInputRowNames.Lateness, colIndex);
                    setMultipleCells(rowIndex, colIndex, gr.Rows[rowIndex].Cells[colIndex].Value, gr);
                    break;
                case PreemptInputRowNames.Lateness:
                    double tDouble = 0;
                    // When the column is not a calling point, the edit is not stored and nothing
                    // is passed to setMultipleCells.
                    if (!CallingPoint[colIndex])
                    {
                        val = Lateness[colIndex].ToString();
                    }
                    else
                    {
                        // getIntRange is given -600 and 600 as bounds, and its result is both
                        // stored and shown.
                        getCell(rowIndex, colIndex, ref tDouble);
                        int t = getIntRange(tDouble, -600, 600);
                        Lateness[colIndex] = t;
                        val = t.ToString();
                        setMultipleCells(rowIndex, colIndex, val, gr);
                    }
                    break;
                case PreemptInputRowNames.DelayCall:
                case PreemptInputRowNames.CheckOutLimTime:
                    tDouble = 0;
                    getCell(rowIndex, colIndex, ref tDouble);
                    // Both time rows share a limit of 255. A time of 0 is shown as an empty cell
                    // but still stored as 0.
                    int time = getIntValue(tDouble, 255);
                    if (time != 0)
                        val = time.ToString();
                    else
                        val = "";
                    switch ((PreemptInputRowNames)rowIndex)
                    {
                        case PreemptInputRowNames.DelayCall:
                            DelayCallTime[colIndex] = time;
                            break;
                        case PreemptInputRowNames.CheckOutLimTime:
                            CheckOutLimitTime[colIndex] = time;
                            break;
                    }
                    setMultipleCells(rowIndex, colIndex, val, gr);
                    break;
                default:
                    // Rows without their own rule pass the raw cell value on.
                    setMultipleCells(rowIndex, colIndex, gr.Rows[rowIndex].Cells[colIndex].Value, gr);
                    break;
            }
            string sSender = "PreemptInputs::validateCell(" + rowIndex + ", " + colIndex + ")";
            GUI.MessageContainer.WarningsList.CheckForAnyWarnings(sSender);
            GUI.MessageContainer.ErrorsList.CheckForAnyErrors(sSender);
        }
        /// <summary>
        /// Returns a stored value as text: ver true reads the working vars, and false reads the
        /// snapshot in bVars. A row with no case gives empty text, and col must lie within the
        /// arrays.
        /// </summary>
        public override string GetStoredValueAsString(int row, int col, bool ver)
        {
            string ret = "";
            VarsPreemptInput tVar;
            if (ver)
                tVar = vars;
            else
                tVar = bVars;
            switch ((PreemptInputRowNames)row)
            {
                case PreemptInputRowNames.DetectorType:
                    ret = ConvertValToString(tVar.DetectorType[col]);
                    break;
                case PreemptInputRowNames.Presence:
                    ret = ConvertValToString(tVar.Presence[col]);
                    break;
                case PreemptInputRowNames.CheckIn:
                    ret = ConvertValToString(tVar.CheckIn[col]);
                    break;
                case PreemptInputRowNames.CheckOut:
                    ret = ConvertValToString(tVar.CheckOut[col]);
                    break;
                case PreemptInputRowNames.CallingPoint:
                    ret = ConvertValToString(tVar.CallingPoint[col]);
                    break;
                case PreemptInputRowNames.Lateness:
                    ret = ConvertValToString(tVar.Lateness[col]);
                    break;
                case PreemptInputRowNames.DelayCall:
                    ret = ConvertValToString(tVar.DelayCallTime[col]);
                    break;
                case PreemptInputRowNames.CheckOutLimTime:
                    ret = ConvertValToString(tVar.CheckOutLimitTime[col]);
                    break;
                case PreemptInputRowNames.LockedCall:
                    ret = ConvertValToString(tVar.LockedCall[col]);
                    break;
            }
            return ret;
        }

    }
}
