/*
 * Edits the settings of eight transit detectors in a grid, one column per detector, and keeps them
 * in a VarsTransitDetectors store that the public properties expose. readFromFile loads the store
 * and pushes each value into its row. User edits come back through validateCell and
 * grid_CellUpdate, which parse the cell text and write the matching array slot. writeToFile pulls
 * every row back into the store before serializing it. A second store, bVars, holds a snapshot
 * taken after each load and save, which revert restores and GetStoredValueAsString can read.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace RenreTor
{
    public class TransitDetector : DropDownNodeTable
    {
        /// <summary>
        /// Each property forwards straight to vars, so the grid code, the file reader and writer
        /// and outside callers all share the same arrays. Assigning a property replaces the array
        /// or list held by vars rather than copying into it.
        /// </summary>
        public List<bool[]> Call
        {
            get { return vars.Call; }
            set { vars.Call = value; }
        }
        public List<bool[]> CallLRV
        {
            get { return vars.CallLRV; }
            set { vars.CallLRV = value; }
        }
        public List<bool[]> CheckOut
        {
            get { return vars.CheckOut; }
            set { vars.CheckOut = value; }
        }
        public double[] DelayTime
        {
            get { return vars.DelayTime; }
            set { vars.DelayTime = value; }
        }
        public double[] ExtendTime
        {
            get { return vars.ExtendTime; }
            set { vars.ExtendTime = value; }
        }
        public int[] TravelTime
        {
            get { return vars.TravelTime; }
            set { vars.TravelTime = value; }
        }
        public int[] TravelTimeSlack
        {
            get { return vars.TravelTimeSlack; }
            set { vars.TravelTimeSlack = value; }
        }
        public int[] CheckoutLimit
        {
            get { return vars.CheckoutLimit; }
            set { vars.CheckoutLimit = value; }
        }
        public int[] CheckoutMode
        {
            get { return vars.CheckoutMode; }
            set { vars.CheckoutMode = value; }
        }
        public int[] DetectorType
        {
            get { return vars.DetectorType; }
            set { vars.DetectorType = value; }
        }
        public int[] AdjustStep
        {
            get { return vars.AdjustStep; }
            set { vars.AdjustStep = value; }
        }
        public int[] AdjustMax
        {
            get { return vars.AdjustMax; }
            set { vars.AdjustMax = value; }
        }
        public int[] Lateness
        {
            get { return vars.Lateness; }
            set { vars.Lateness = value; }
        }
        public int[] PresenceNumber
        {
            get { return vars.PresenceNumber; }
            set { vars.PresenceNumber = value; }
        }
        public int[] CheckinNumber
        {
            get { return vars.CheckinNumber; }
            set { vars.CheckinNumber = value; }
        }
        public int[] CheckoutNumber
        {
            get { return vars.CheckoutNumber; }
            set { vars.CheckoutNumber = value; }
        }
        public bool[] CallingPoint
        {
            get { return vars.CallingPoint; }
            set { vars.CallingPoint = value; }
        }

        /// <summary>
        /// Read-only exposure of vars.detNums, the list validateCell consults so that two columns
        /// cannot take the same check-in number. Callers can still change the list's contents.
        /// </summary>
        public List<int> DetectorNumber
        {
            get { return vars.detNums; }
        }
        /// <summary>
        /// One column per detector, filled by addColumns; the size of 8 matches the 8-column loops
        /// used throughout.
        /// </summary>
        ExtendedDGVColumn[] phases = new ExtendedDGVColumn[8];
        public VarsTransitDetectors vars = new VarsTransitDetectors();
        /// <summary>
        /// Snapshot of vars taken at the end of readFromFile and around writeToFile; revert copies
        /// it back and GetStoredValueAsString reads it when ver is false.
        /// </summary>
        VarsTransitDetectors bVars = new VarsTransitDetectors();
        
        /// <summary>
        /// Rows and columns come from the base constructor; this adds the titles and hooks
        /// CellClick and CellEnter to grid_CellClick and grid_CellEnter.
        /// </summary>
        public TransitDetector(Panel p, OBLENOR mParent) : base(p, mParent)
        {
            setupListBox(p, sgList);
            gridLabel.Text = "Transit Inputs";
            grid.Name = "priorityDetectorGrid";
            grid.TopLeftHeaderCell.Value = "Inputs";
            grid.CellClick += new DataGridViewCellEventHandler(grid_CellClick);
            grid.CellEnter += new DataGridViewCellEventHandler(grid_CellEnter);
            grid.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.AllCellsExceptHeader;
        }

        /// <summary>
        /// Refills sgList with the choices for the row named rowHeader; colIdx is not used. The
        /// mode and type rows allow one pick, the others several.
        /// </summary>
        protected override void setListBox(string rowHeader, int colIdx)
        {
            sgList.Items.Clear();
            switch (rowHeader)
            {
                case "Detector Type":
                    sgList.Width = 120;
                    sgList.SelectionMode = SelectionMode.One;
                    sgList.Items.Add("Presence");
                    sgList.Items.Add("Checkin / Checkout");
                    break;
                case "Check Out Mode":
                    sgList.Width = 80;
                    sgList.SelectionMode = SelectionMode.One;
                    sgList.Items.Add("Normal");
                    sgList.Items.Add("StopBar");
                    break;
                case "Checkout Detectors":
                    sgList.SelectionMode = SelectionMode.MultiExtended;
                    // Checkout detectors are picked by detector number 1 to 8, the numbers
                    // GetOVLValue reads back.
                    for (int i = 1; i <= 8; i++)
                        sgList.Items.Add(i + "");
                    break;
                case "Call Transit SGs":
                    sgList.SelectionMode = SelectionMode.MultiExtended;
                    // Offers 301 to 308; GetPedValue maps 301 to slot 0 through 308 to slot 7.
                    for (int i = 1; i <= 8; i++)
                        sgList.Items.Add((300 + i) + "");
                    break;
                default:
                    // Any other row, such as Call, lists the 16 signal group slots. A positive
                    // sgNums entry shows as its number and -1 shows as D plus the 1-based slot, so
                    // slot index 2 holding -1 shows D3. Every other value is left out.
                    sgList.SelectionMode = SelectionMode.MultiExtended;
                    for (int i = 0; i < 16; i++)
                        if (sgNums[i] > 0)
                            sgList.Items.Add(sgNums[i] + "");
                        else if (sgNums[i] == -1)
                            sgList.Items.Add("D" + (i + 1));
                    sgList.CollectionMap = sgNums;
                    break;
            }
        }

        /// <summary>
        /// Commits the drop-down choice held in sgListCopy into the cell and then into vars.
        /// Nothing happens unless isScheduledForUpdate was set. The finally block clears that flag
        /// on every path, including when the catch discards an exception, so one scheduled update
        /// is applied at most once.
        /// </summary>
        protected override void grid_CellUpdate(int rowIndex, int colIndex)
        {
            if (!isScheduledForUpdate)
                return;
            try
            {
                // Negative indices, such as clicks on header cells, skip the update entirely.
                if (rowIndex >= 0 && colIndex >= 0 && rowIndex < grid.Rows.Count && colIndex < grid.Columns.Count)
                {
                    if (grid.Rows[rowIndex].Cells[colIndex].GetType() == typeof(ExtendedDGVCell))
                    {
                        // Mode and type are single-choice text rows and go through
                        // SetTextSelected; the multi-select rows go through SetSelected.
                        switch (rowIndex)
                        {
                            case (int)TransDetectRowNames.TransDetectCOMode:
                            case (int)TransDetectRowNames.TransDetectType:
                                ((ExtendedDGVCell)grid.Rows[rowIndex].Cells[colIndex]).SetTextSelected(sgListCopy.SelectedItems, sgListCopy.Items);
                                break;
                            default:
                                ((ExtendedDGVCell)grid.Rows[rowIndex].Cells[colIndex]).SetSelected(sgListCopy.SelectedItems, sgListCopy.Items);
                                break;
                        }

                        string value = "";
                        // The cast reuses the row index as TransDetectRowNames, so the row order
                        // in addRows must match that enum. Rows not listed here only change the
                        // cell, not vars.
                        switch ((TransDetectRowNames)rowIndex)
                        {
                            case TransDetectRowNames.TransDetectCall:
                                Call[colIndex] = GetCellValue(rowIndex, colIndex, grid);
                                break;
                            case TransDetectRowNames.TransDetectCallLRV:
                                CallLRV[colIndex] = GetPedCellValue(rowIndex, colIndex, grid);
                                break;
                            case TransDetectRowNames.TransDetect:
                                // GetOVLValue builds one flag array per column, starting at column
                                // 0. Asking for colIndex + 1 columns and taking the last array
                                // yields this column: for colIndex 2 it reads columns 0 to 2 and
                                // keeps element 2.
                                CheckOut[colIndex] = GetOVLValue(rowIndex, colIndex + 1)[colIndex];
                                break;
                            case TransDetectRowNames.TransDetectCOMode:
                                getCell(rowIndex, colIndex, ref value);
                                // Text that is neither Normal nor StopBar, including a blank cell,
                                // parses to 0.
                                CheckoutMode[colIndex] = ParseCheckoutMode(value);
                                break;
                            case TransDetectRowNames.TransDetectType:
                                getCell(rowIndex, colIndex, ref value);
                                DetectorType[colIndex] = ParseDetectorType(value);
                                break;
                        }
                    }
                    sgList.SelectedItems.Clear();
                }
            }
            catch { }
            finally { isScheduledForUpdate = false; }
        }

        /// <summary>
        /// Loads vars from the reader, rebuilds the grid from it, then snapshots vars into bVars so
        /// a later revert returns to the loaded state. clear runs first, so cells the loop does not
        /// write start blank; it also empties vars and bVars before the read.
        /// </summary>
        public override void readFromFile(Reader reader)
        {
            clear();
            grid.CancelEdit();
            vars.readFromFile(reader);
            for(int index = 0; index<8; index++)
            {
                // Only 8 detectors are shown, so each array in vars must hold at least 8 entries
                // or the indexing throws.
                grid.Rows[(int)TransDetectRowNames.TransDetectType].Cells[index].Value = ParseDetectorType(DetectorType[index]);
                grid.Rows[(int)TransDetectRowNames.TransDetectDelay].Cells[index].Value = DelayTime[index];
                grid.Rows[(int)TransDetectRowNames.TransDetectExtend].Cells[index].Value = ExtendTime[index];
                grid.Rows[(int)TransDetectRowNames.TransDetectTravelTime].Cells[index].Value = TravelTime[index];
                grid.Rows[(int)TransDetectRowNames.TransDetectTravelTimeSlack].Cells[index].Value = TravelTimeSlack[index];
                grid.Rows[(int)TransDetectRowNames.TransDetectAdjustStep].Cells[index].Value = AdjustStep[index];
                grid.Rows[(int)TransDetectRowNames.TransDetectAdjustMax].Cells[index].Value = AdjustMax[index];
                grid.Rows[(int)TransDetectRowNames.TransDetectLateness].Cells[index].Value = Lateness[index];
                grid.Rows[(int)TransDetectRowNames.TransDetectCheckOutLimit].Cells[index].Value = CheckoutLimit[index];
                grid.Rows[(int)TransDetectRowNames.TransDetectCOMode].Cells[index].Value = ParseCheckoutMode(CheckoutMode[index]);
                grid.Rows[(int)TransDetectRowNames.TransDetectCallPoint].Cells[index].Value = CallingPoint[index];
                // A zero number means none was stored, so a default is filled in and kept in vars.
                // For example, detector index 2 gets presence 303, check-in 313 and check-out 323.
                if (PresenceNumber[index] == 0) PresenceNumber[index] = (301 + index);
                if (CheckinNumber[index] == 0) CheckinNumber[index] = (311 + index);
                if (CheckoutNumber[index] == 0) CheckoutNumber[index] = (321 + index);
                // Type 1 shows the check-in and check-out numbers; any other type shows only the
                // presence number, as text.
                if (DetectorType[index] == 1)
                {
                    grid.Rows[(int)TransDetectRowNames.TransDetectCheckIn].Cells[index].Value = CheckinNumber[index];
                    grid.Rows[(int)TransDetectRowNames.TransDetectCheckOut].Cells[index].Value = CheckoutNumber[index];
                }
                else
                    grid.Rows[(int)TransDetectRowNames.TransDetectPresence].Cells[index].Value = PresenceNumber[index] + "";
            }
            // The three list rows are filled after the loop from the Call, CallLRV and CheckOut
            // lists, 8 columns each.
            setValue((int)TransDetectRowNames.TransDetectCall, Call, 8);
            setPedValue((int)TransDetectRowNames.TransDetectCallLRV, CallLRV, 8);
            setOVLValue((int)TransDetectRowNames.TransDetect, CheckOut, 8);
            bVars.Copy(vars);            
        }

        /// <summary>
        /// Pulls every editable row back into vars, parses the type and mode text into 0 or 1, and
        /// rebuilds the three list rows. It then serializes vars and snapshots it into bVars.
        /// EndEdit first commits any cell still being edited, so that cell's value is not lost.
        /// </summary>
        public override bool writeToFile(Writer writer)
        {
            bVars.Copy(vars);
            grid.EndEdit();
            for (int col = 0; col < 8; col++)
            {
                // Type and mode are read as text and parsed after the other rows; the numeric rows
                // are read straight into the vars arrays by reference.
                string Type = "";
                string Mode = "";
                getCell((int)TransDetectRowNames.TransDetectType, col, ref Type);
                getCell((int)TransDetectRowNames.TransDetectCOMode, col, ref Mode);
                getCell((int)TransDetectRowNames.TransDetectDelay, col, ref DelayTime[col]);
                getCell((int)TransDetectRowNames.TransDetectExtend, col, ref ExtendTime[col]);
                getCell((int)TransDetectRowNames.TransDetectTravelTime, col, ref TravelTime[col]);
                getCell((int)TransDetectRowNames.TransDetectTravelTimeSlack, col, ref TravelTimeSlack[col]);
                getCell((int)TransDetectRowNames.TransDetectAdjustStep, col, ref AdjustStep[col]);
                getCell((int)TransDetectRowNames.TransDetectAdjustMax, col, ref AdjustMax[col]);
                getCell((int)TransDetectRowNames.TransDetectLateness, col, ref Lateness[col]);
                getCell((int)TransDetectRowNames.TransDetectCheckOutLimit, col, ref CheckoutLimit[col]);
                getCell((int)TransDetectRowNames.TransDetectCallPoint, col, ref CallingPoint[col]);
          
                DetectorType[col] = ParseDetectorType(Type);
                CheckoutMode[col] = ParseCheckoutMode(Mode);
            }
            // These three assignments replace the lists in vars with new ones built from the cell
            // selections.
            Call = GetValue((int)TransDetectRowNames.TransDetectCall, 8);
            CallLRV = GetPedValue((int)TransDetectRowNames.TransDetectCallLRV, 8);
            CheckOut = GetOVLValue((int)TransDetectRowNames.TransDetect, 8);
            vars.writeToFile(writer);
            bVars.Copy(vars);
            return true;
        }

        /// <summary>
        /// Writes vars as it stands, without reading the grid or touching bVars.
        /// </summary>
        public override bool writeDirectToFile(Writer writer)
        {
            vars.writeToFile(writer);
            return true;
        }

        /// <summary>
        /// Adds 8 fixed-width, unsortable columns headed 1 to 8, one per detector, and counts each
        /// one in columnsDisplayed.
        /// </summary>
        protected override void addColumns()
        {
            for (int i = 0; i < 8; i++)
            {
                phases[i] = new ExtendedDGVColumn();
                phases[i].HeaderText = (i + 1) + "";
                phases[i].Name = "Detector" + (i + 1);
                phases[i].SortMode = DataGridViewColumnSortMode.NotSortable;
                phases[i].Width = 38;
                phases[i].MinimumWidth = 38;
                phases[i].Resizable = DataGridViewTriState.False;
                columnsDisplayed += 1;
            }
            grid.Columns.AddRange(phases);
        }

        /// <summary>
        /// The order of these calls sets the row indices that TransDetectRowNames is cast to and
        /// from throughout, so inserting or moving a row means changing that enum too. Calling Pt.
        /// Detector uses addRow rather than addTextRow, and validateCell reads it as a bool.
        /// </summary>
        protected override void addRows()
        {
            addTextRow("Call", false);
            addTextRow("Call Transit SGs", false);
            addTextRow("Checkout Detectors", false);
            addTextRow("Delay Time", true);
            addTextRow("Extend Time", true);
            addTextRow("Travel Time", true);
            addTextRow("Travel Time Slack", true);
            addTextRow("Adjust Step", true);
            addTextRow("Adjust Max", true);
            addRow("Calling Pt. Detector", true);
            addTextRow("Lateness", true);
            lockRow();
            addTextRow("Check Out Limit", true);
            addTextRow("Check Out Mode", false);
            addTextRow("Detector Type", false);
            addTextRow("Presence", true);
            lockRow();
            addTextRow("Check In", true);
            addTextRow("Check Out", true);
            lockRow();
            // New columns default to the check-in / check-out type and show the check-in and
            // check-out numbers currently in vars.
            for (int i = 0; i < grid.Columns.Count; i++)
            {          
                grid.Rows[(int)TransDetectRowNames.TransDetectType].Cells[i].Value = "Checkin / Checkout";
                grid.Rows[(int)TransDetectRowNames.TransDetectCheckIn].Cells[i].Value = CheckinNumber[i];
                grid.Rows[(int)TransDetectRowNames.TransDetectCheckOut].Cells[i].Value = CheckoutNumber[i];
            }
        }

        /// <summary>
        /// Resets the grid to its defaults unless locked is already set. It then empties vars and
        /// bVars in either case.
        /// </summary>
        public override void clear()
        {
            if (!locked)
            {
                Lock();
                clear(grid);
                for (int i = 0; i < grid.Columns.Count; i++)
                {
                    grid.Rows[(int)TransDetectRowNames.TransDetectType].Cells[i].Value = "Checkin / Checkout";
                    grid.Rows[(int)TransDetectRowNames.TransDetectCheckIn].Cells[i].Value = CheckinNumber[i];
                    grid.Rows[(int)TransDetectRowNames.TransDetectCheckOut].Cells[i].Value = CheckoutNumber[i];
                    grid.Rows[(int)TransDetectRowNames.TransDetectPresence].Cells[i].Value = "";
                }
                UnLock();
            }
            vars.clear();
            bVars.clear();
        }

        /// <summary>
        /// Blanks every text and extended cell and unticks every check box, skipping the presence,
        /// check-in and check-out rows. It then restores the default type and numbers in every
        /// column.
        /// </summary>
        public override void clear(DataGridViewExt g)
        {
            for (int i = 0; i < g.Rows.Count; i++)
            {
                if (i != (int)TransDetectRowNames.TransDetectPresence && i != (int)TransDetectRowNames.TransDetectCheckIn && i != (int)TransDetectRowNames.TransDetectCheckOut)
                {
                    for (int c = 0; c < g.Columns.Count; c++)
                    {
                        // Cells of any other type are left as they are.
                        Type type = g.Rows[i].Cells[c].GetType();
                        if (type == typeof(DataGridViewTextBoxCell) || type == typeof(ExtendedDGVCell))
                            g.Rows[i].Cells[c].Value = "";
                        else if (type == typeof(DataGridViewCheckBoxCell))
                            g.Rows[i].Cells[c].Value = false;
                    }
                }
            }

            for (int i = 0; i < grid.Columns.Count; i++)
            {
                grid.Rows[(int)TransDetectRowNames.TransDetectType].Cells[i].Value = "Checkin / Checkout";
                grid.Rows[(int)TransDetectRowNames.TransDetectCheckIn].Cells[i].Value = CheckinNumber[i];
                grid.Rows[(int)TransDetectRowNames.TransDetectCheckOut].Cells[i].Value = CheckoutNumber[i];
                grid.Rows[(int)TransDetectRowNames.TransDetectPresence].Cells[i].Value = "";
            }
        }

        /// <summary>
        /// Restores vars from the last snapshot; the grid is not redrawn here.
        /// </summary>
        public override void revert()
        {
            vars.Copy(bVars);
        }

        /// <summary>
        /// Records that signal group slot index now holds SG and lets every Call cell replace or
        /// drop oldSG through validate. sgList is emptied, and setListBox fills it again when it is
        /// next called.
        /// </summary>
        public override void updateSG(int index, int SG)
        {
            int oldSG = sgNums[index];
            sgNums[index] = SG;
            sgList.Items.Clear();
            for (int i = 0; i < grid.Columns.Count; i++)
                ((ExtendedDGVCell)grid.Rows[(int)TransDetectRowNames.TransDetectCall].Cells[i]).validate(oldSG, SG, index);
        }

        /// <summary>
        /// 0 and 1 map to the two list captions; any other stored value shows as a blank cell.
        /// </summary>
        private string ParseDetectorType(int i)
        {
            switch (i)
            {
                case 0:
                    return "Presence";
                case 1:
                    return "Checkin / Checkout";
            }
            return "";
        }

        /// <summary>
        /// Inverse of the caption map: blank or unknown text parses to 0, the value for Presence.
        /// </summary>
        private int ParseDetectorType(string i)
        {
            switch (i)
            {
                case "Presence":
                    return 0;
                case "Checkin / Checkout":
                    return 1;
                default:
                    return 0;
            }
        }

        /// <summary>
        /// 0 and 1 map to Normal and StopBar; any other stored value shows as a blank cell.
        /// </summary>
        private string ParseCheckoutMode(int i)
        {
            switch (i)
            {
                case 0:
                    return "Normal";
                case 1:
                    return "StopBar";
            }
            return "";
        }

        /// <summary>
        /// Blank or unknown text parses to 0, the value for Normal.
        /// </summary>
        private int ParseCheckoutMode(string i)
        {
            switch (i)
            {
                case "Normal":
                    return 0;
                case "StopBar":
                    return 1;
                default:
                    return 0;
            }
        }

        /// <summary>
        /// Runs after a cell edit. It reads the cell, bounds or parses the value, stores it in vars
        /// and writes the result back through setMultipleCells. It then asks the warning and error
        /// lists to recheck this cell's location. Positions outside the grid do nothing.
        /// </summary>
        protected override void validateCell(int rowIndex, int colIndex, DataGridViewExt gr)
        {
            if ((rowIndex >= 0 && rowIndex < gr.Rows.Count) && (colIndex >= 0 && colIndex < gr.Columns.Count))
            {
                string value = "";
                switch (rowIndex)
                {
                    case (int)TransDetectRowNames.TransDetectDelay:
                    case (int)TransDetectRowNames.TransDetectExtend:
                        double d = 0;
                        getCell(rowIndex, colIndex, ref d);
                        // getDoubleValue is given 25.5 as its limit. A result of 0 is stored as 0
                        // but shown as a blank cell.
                        double ds = getDoubleValue(d, 25.5);
                        if (ds != 0)
                            value = ds + "";
                        switch (rowIndex)
                        {
                            case (int)TransDetectRowNames.TransDetectDelay:
                                DelayTime[colIndex] = ds;
                                break;
                            case (int)TransDetectRowNames.TransDetectExtend:
                                ExtendTime[colIndex] = ds;
                                break;
                        }
                        setMultipleCells(rowIndex, colIndex, value, gr);
                        break;

                    case (int)TransDetectRowNames.TransDetectTravelTime:
                    case (int)TransDetectRowNames.TransDetectTravelTimeSlack:
                    case (int)TransDetectRowNames.TransDetectAdjustStep:
                    case (int)TransDetectRowNames.TransDetectAdjustMax:
                        double dval = 0;
                        getCell(rowIndex, colIndex, ref dval);
                        // The four integer timing rows follow the same pattern, using getIntValue
                        // with a limit of 255.
                        int i = getIntValue(dval, 255);
                        if (i != 0)                        
                            value = i + "";
                        switch (rowIndex)
                        {
                            case (int)TransDetectRowNames.TransDetectTravelTime:
                                TravelTime[colIndex] = i;
                                break;
                            case (int)TransDetectRowNames.TransDetectTravelTimeSlack:
                                TravelTimeSlack[colIndex] = i;
                                break;
                            case (int)TransDetectRowNames.TransDetectAdjustStep:
                                AdjustStep[colIndex] = i;
                                break;
                            case (int)TransDetectRowNames.TransDetectAdjustMax:
                                AdjustMax[colIndex] = i;
                                break;
                        }
                        setMultipleCells(rowIndex, colIndex, value, gr);
                        break;

                    case (int)TransDetectRowNames.TransDetectCallPoint:
                        bool b = false;
                        getCell(rowIndex, colIndex, ref b);
                        // Unticking the calling point locks the Lateness cell in the same column
                        // and ticking it unlocks that cell, so lateness can only be edited for
                        // calling points.
                        CallingPoint[colIndex] = b;
                        if (!b)
                            lockCell((int)TransDetectRowNames.TransDetectLateness, colIndex);
                        else
                            unLockCell((int)TransDetectRowNames.TransDetectLateness, colIndex);
                        setMultipleCells(rowIndex, colIndex, gr.Rows[rowIndex].Cells[colIndex].Value, gr);
                        break;

                    case (int)TransDetectRowNames.TransDetectLateness:
                        double lateness = 0;
                        // Without a calling point the typed lateness is not parsed, and vars keeps
                        // its old value.
                        if(!CallingPoint[colIndex])
                            value = Lateness[colIndex] + "";                            
                        else
                        {
                            getCell(rowIndex, colIndex, ref lateness);
                            // Lateness goes through getIntRange with bounds -600 and 600. Unlike
                            // the other numeric rows, 0 is written back as 0, not as a blank.
                            int l = getIntRange(lateness, -600, 600);
                            Lateness[colIndex] = l;
                            setMultipleCells(rowIndex, colIndex, l + "", gr);
                        }
                        break;

                    case (int)TransDetectRowNames.TransDetectCheckOutLimit:
                        double t = 0;
                        getCell(rowIndex, colIndex, ref t);
                        // Check-out limit uses getIntValue with a limit of 65535 and shows a zero
                        // as a blank.
                        int m = getIntValue(t, 65535);
                        if(m != 0)
                            value = m + "";
                        CheckoutLimit[colIndex] = m;
                        setMultipleCells(rowIndex, colIndex, value, gr);
                        break;

                    case (int)TransDetectRowNames.TransDetectType:
                        string type = "";
                        getCell(rowIndex, colIndex, ref type);
                        // A blank type cell stores 0 without changing any other row.
                        if (type == "")
                            DetectorType[colIndex] = ParseDetectorType(type);
                        else
                        {
                            getCell(rowIndex, colIndex, ref value);
                            // Switching type swaps which number rows are shown. Presence shows the
                            // presence number and blanks check-in and check-out; check-in /
                            // check-out does the reverse.
                            if (ParseDetectorType(value) == 0)
                            {
                                grid.Rows[(int)TransDetectRowNames.TransDetectPresence].Cells[colIndex].Value = PresenceNumber[colIndex] + "";
                                grid.Rows[(int)TransDetectRowNames.TransDetectCheckIn].Cells[colIndex].Value = "";
                                grid.Rows[(int)TransDetectRowNames.TransDetectCheckOut].Cells[colIndex].Value = "";
                            }
                            if (ParseDetectorType(value) == 1)
                            {
                                grid.Rows[(int)TransDetectRowNames.TransDetectPresence].Cells[colIndex].Value = "";
                                grid.Rows[(int)TransDetectRowNames.TransDetectCheckIn].Cells[colIndex].Value = CheckinNumber[colIndex] + "";
                                grid.Rows[(int)TransDetectRowNames.TransDetectCheckOut].Cells[colIndex].Value = CheckoutNumber[colIndex] + "";
                            }
                            DetectorType[colIndex] = ParseDetectorType(value);
                            setMultipleCells(rowIndex, colIndex, value, gr);
                        }
                        break;
                    // Presence text is written back as entered; no number is parsed or stored in
                    // vars here.
                    case (int)TransDetectRowNames.TransDetectPresence:
                        getCell(rowIndex, colIndex, ref value);
                        setMultipleCells(rowIndex, colIndex, value, gr);
                        break;
                    case (int)TransDetectRowNames.TransDetectCheckIn:
                        double tempIn = 0;
                        getCell(rowIndex, colIndex, ref tempIn);
                        // The new check-in number is taken only when the column's type is check-in
                        // / check-out; otherwise the cell is blanked.
                        int tempCheckin = getIntValue(tempIn, 65535);
                        getCell((int)TransDetectRowNames.TransDetectType, colIndex, ref value);
                        if (ParseDetectorType(value) == 1)
                        {
                            // A number already in detNums is refused and the old one kept. With
                            // detNums {311, 312} and column 0 holding 311, typing 312 leaves 311,
                            // while typing 350 swaps 311 for 350 in detNums. detNums is updated
                            // only when the old number was listed, but CheckinNumber takes the new
                            // value either way.
                            if (vars.detNums.Contains(tempCheckin))
                                tempCheckin = CheckinNumber[colIndex];
                            else
                                if (vars.detNums.Contains(CheckinNumber[colIndex]))
                                {
                                    vars.detNums.Remove(CheckinNumber[colIndex]);
                                    vars.detNums.Add(tempCheckin);
                                }
                            CheckinNumber[colIndex] = tempCheckin;
                            value = tempCheckin + "";
                        }
                        else
                            value = "";
                        setMultipleCells(rowIndex, colIndex, value, gr);
                        break;
                    // As with presence, check-out text is written back as entered and vars is not
                    // changed.
                    case (int)TransDetectRowNames.TransDetectCheckOut:
                        getCell(rowIndex, colIndex, ref value);
                        setMultipleCells(rowIndex, colIndex, value, gr);
                        break;
                    default:
                        // Other rows, such as the drop-down rows, are written back with the value
                        // they hold.
                        setMultipleCells(rowIndex, colIndex, gr.Rows[rowIndex].Cells[colIndex].Value, gr);
                        break;
                }

                // The location string names this method with its row and column for the warning
                // and error checks.
                string loc = "TransitDetectors::validateCell(" + rowIndex + ", " + colIndex + ")";
                GUI.MessageContainer.WarningsList.CheckForAnyWarnings(loc);
                GUI.MessageContainer.ErrorsList.CheckForAnyErrors(loc);
            }
        }  

        /// <summary>
        /// Builds one 8-slot flag array per column from the cell's selected items, mapping 301 to
        /// slot 0 through 308 to slot 7; an item of 303 sets slot 2. Empty items and numbers
        /// outside 301 to 308 set nothing, and text that is not an integer makes Int32.Parse throw.
        /// </summary>
        protected override List<bool[]> GetPedValue(int param, int columns)
        {
            List<bool[]> value = new List<bool[]>();
            for (int col = 0; col < columns; col++)
            {
                bool[] dets = new bool[8];
                foreach (object obj in ((ExtendedDGVCell)currentGrid.Rows[param].Cells[col]).GetSelected())
                {
                    int num = obj.ToString().Length > 0 ? Int32.Parse(obj.ToString()) : -1;
                    if (num >= 0)
                    {
                        for (int i = 0; i < 8; i++)
                            if (num == (i + 301))
                            {
                                dets[i] = true;
                                break;
                            }
                    }
                 
                }
                value.Add(dets);
            }
            return value;
        }

        /// <summary>
        /// Writes each column's flags back as a comma list of 301-based numbers: flags at slots 0
        /// and 3 become 301,304, and no flags give an empty cell. It also appends 301 to 308 to
        /// sgList.
        /// </summary>
        protected override void setPedValue(int param, List<bool[]> setValues, int columns)
        {
            for (int i = 301; i <= 308; i++)
                sgList.Items.Add(i + "");
                for (int col = 0; col < columns; col++)
                {
                    string str = "";
                    List<int> detected = new List<int>();
                    for (int i = 0; i < 8; i++)
                        if (setValues[col][i]) detected.Add(i + 301);
                    for(int i = 0; i < detected.Count; i++)
                    {
                        if (i == (detected.Count - 1))
                            str += detected[i];
                        else
                            str += detected[i] + ",";
                    }
                    currentGrid.Rows[param].Cells[col].Value = str;
                }    
        }

        /// <summary>
        /// Works like GetPedValue but for detector numbers 1 to 8, so an item of 1 sets slot 0.
        /// </summary>
        protected override List<bool[]> GetOVLValue(int param, int columns)
        {
            List<bool[]> value = new List<bool[]>();
            for (int col = 0; col < columns; col++)
            {
                bool[] dets = new bool[8];
                foreach (object obj in ((ExtendedDGVCell)currentGrid.Rows[param].Cells[col]).GetSelected())
                {
                    int num = obj.ToString().Length > 0 ? Int32.Parse(obj.ToString()) : -1;
                    if (num >= 0)
                    {
                        for (int i = 0; i < 8; i++)
                            if (num == (i + 1))
                            {
                                dets[i] = true;
                                break;
                            }
                    }
                      
                }
                value.Add(dets);
            }
            return value;
        }

        /// <summary>
        /// Mirror of setPedValue for 1-based detector numbers: flags at slots 1 and 2 give 2,3.
        /// </summary>
        protected override void setOVLValue(int param, List<bool[]> setValues, int columns)
        {
            for (int i = 1; i <= 8; i++)
                sgList.Items.Add(i + "");
                for (int col = 0; col < columns; col++)
                {
                    string str = "";
                    List<int> detected = new List<int>();
                    for (int i = 0; i < 8; i++)
                        if (setValues[col][i]) detected.Add(i + 1);
                    for (int i = 0; i < detected.Count; i++)
                    {
                        if (i == (detected.Count - 1))
                            str += detected[i];
                        else
                            str += detected[i] + ",";
                    }
                    currentGrid.Rows[param].Cells[col].Value = str;
                }            
        }

        /// <summary>
        /// Returns one stored value as text, from vars when ver is true and from the bVars snapshot
        /// otherwise, so current and saved values can be compared. List rows return an empty string
        /// when col is past the end of the list, while array rows index directly. Any row not
        /// listed returns an empty string.
        /// </summary>
        public override string GetStoredValueAsString(int row, int col, bool ver)
        {
            string s = "";
            VarsTransitDetectors v = ver ? vars : bVars;
            switch (row)
            {
                case (int)TransDetectRowNames.TransDetectCall:
                    if (v.Call.Count > col)
                    {
                        s = ConvertValToString(v.Call[col]);
                    }
                    else
                        break;
                    break;
                    
                case (int)TransDetectRowNames.TransDetectCallLRV:
                    if (v.CallLRV.Count > col)
                    {
                        s = ConvertValToString(v.CallLRV[col]);
                    }
                    else
                        break;
                    break;
                case (int)TransDetectRowNames.TransDetect:
                    if (v.CheckOut.Count > col)
                    {
                        s = ConvertValToString(v.CheckOut[col]);
                    }
                    else
                        break;
                    break;

                case (int)TransDetectRowNames.TransDetectDelay:
                    s = ConvertValToString(v.DelayTime[col]);
                    break;

                case (int)TransDetectRowNames.TransDetectExtend:
                    s = ConvertValToString(v.ExtendTime[col]);
                    break;

                case (int)TransDetectRowNames.TransDetectTravelTime:
                    s = ConvertValToString(v.TravelTime[col]);
                    break;

                case (int)TransDetectRowNames.TransDetectTravelTimeSlack:
                    s = ConvertValToString(v.TravelTimeSlack[col]);
                    break;

                case (int)TransDetectRowNames.TransDetectAdjustStep:
                    s = ConvertValToString(v.AdjustStep[col]);
                    break;

                case (int)TransDetectRowNames.TransDetectAdjustMax:
                    s = ConvertValToString(v.AdjustMax[col]);
                    break;

                case (int)TransDetectRowNames.TransDetectLateness:
                    s = ConvertValToString(v.Lateness[col]);
                    break;

                case (int)TransDetectRowNames.TransDetectCheckOutLimit:
                    s = ConvertValToString(v.CheckoutLimit[col]);
                    break;

                case (int)TransDetectRowNames.TransDetectCOMode:
                    s = ConvertValToString(v.CheckoutMode[col]);
                    break;

                case (int)TransDetectRowNames.TransDetectType:
                    s = ConvertValToString(v.DetectorType[col]);
                    break;  
                          
                case (int)TransDetectRowNames.TransDetectPresence:
                    s = ConvertValToString(v.PresenceNumber[col]);
                    break;
                case (int)TransDetectRowNames.TransDetectCheckIn:
                    s = ConvertValToString(v.CheckinNumber[col]);
                    break;
                case (int)TransDetectRowNames.TransDetectCheckOut:
                    s = ConvertValToString(v.CheckoutNumber[col]);
                    break;
            }
            return s;
        }
    }     
}
