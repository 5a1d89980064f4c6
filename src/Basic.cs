/*
 * Backs an editable grid of 16 phase columns and 18 setting rows that holds per-phase signal group
 * numbers, timings, pedestrian settings and recall flags. The values live in arrays inside a
 * VarsBasic; the grid is only a view of them. readFromFile loads the arrays and fills the grid,
 * and writeToFile copies the grid back into the arrays before saving. Each finished cell edit goes
 * through validateCell under the table lock, which checks the input, stores it and notifies the
 * sequence table and message lists. A second VarsBasic keeps a snapshot taken after each load and
 * save, and revert copies that snapshot back.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace RenreTor
{
    public class Basic : NodeTable
    {
        private Pattern patt;
        /// <summary>
        /// Rather than having separate variables for the recall, detector types, lanetypes, etc.
        /// it is simpler just to have a variable of type "VarBasic" to store them in one place.
        /// </summary>
        private VarsBasic vars = new VarsBasic();
        /// <summary>
        /// Copied from vars at the end of every load and save and copied back by revert;
        /// GetStoredValueAsString reads it when asked for the stored rather than the current
        /// values.
        /// </summary>
        private VarsBasic bVars = new VarsBasic();  //temporary storage for deleting/restoring table data
        /// <summary>
        /// One text column per phase 1-16, filled in addColumns; a column index here is the same
        /// index used in every vars array.
        /// </summary>
        private System.Windows.Forms.DataGridViewTextBoxColumn[] phases = new System.Windows.Forms.DataGridViewTextBoxColumn[16];
        /// <summary>
        /// Constructor for the BasicGrid object
        /// </summary>
        public Basic(Panel p, OBLENOR mParent):base(p, mParent)
        {
            // The column headers are hidden, so phase numbers show only through the grid's own
            // rows; the CellEndEdit and CellPainting handlers further down are overrides, while
            // CellEnter is attached here.
            gridLabel.Text = "Basic";
            grid.Name = "basicGrid";
            grid.ColumnHeadersVisible = false;
            //	Associate the events
            grid.CellEnter += new DataGridViewCellEventHandler(grid_CellEnter);
        }
        
        public override int CalculateHeight()
        {
            // Uses 22 pixels per row plus 3, and 18 more when the horizontal scrollbar shows; with
            // the 18 rows from addRows that gives 18 * 22 + 3 = 399, or 417 with the scrollbar.
            return grid.Rows.Count * 22 + 3 + (horizShowing ? 18 : 0);
        }

        /// <summary>
        /// Returns the live VarsBasic, not a copy, so changes made through it are what writeToFile
        /// later saves.
        /// </summary>
        public VarsBasic Vars
        {
            get { return vars; }
        }
        /// <summary>
        /// Each array property passes straight through to vars: the getter hands out the same array
        /// object, so writing an element writes into vars, and the setter replaces the whole array
        /// inside vars.
        /// </summary>
        public int[] SigGrNum
        {
            get { return vars.SigGrNum; }
            set { vars.SigGrNum = value; }
        }
        public string[] SignalGroupName
        {
            get { return vars.SignalGroupName; }
            set { vars.SignalGroupName = value; }
        }
        public double[] MinGreen
        {
            get { return vars.MinGreen; }
            set { vars.MinGreen = value; }
        }
        public double[] VehExt
        {
            get { return vars.VehExt; }
            set { vars.VehExt = value; }
        }
        public double[] Max1
        {
            get { return vars.Max1; }
            set { vars.Max1 = value; }
        }
        public double[] Yellow
        {
            get { return vars.Yellow; }
            set { vars.Yellow = value; }
        }
        public double[] RedClr
        {
            get { return vars.RedClr; }
            set { vars.RedClr = value; }
        }
        public int[] PedPhase
        {
            get { return vars.PedPhase; }
            set { vars.PedPhase = value; }
        }
        public double[] Walk
        {
            get { return vars.Walk; }
            set { vars.Walk = value; }
        }
        public double[] PedClr
        {
            get { return vars.PedClr; }
            set { vars.PedClr = value; }
        }
        public bool[] StartUp
        {
            get { return vars.StartUp; }
            set { vars.StartUp = value; }
        }
        public bool[] MinRecalls
        {
            get { return vars.MinRecalls; }
            set { vars.MinRecalls = value; }
        }
        public bool[] MaxRecalls
        {
            get { return vars.MaxRecalls; }
            set { vars.MaxRecalls = value; }
        }
        public bool[] PedRecalls
        {
            get { return vars.PedRecalls; }
            set { vars.PedRecalls = value; }
        }
        public bool[] SoftRecall
        {
            get { return vars.SoftRecall; }
            set { vars.SoftRecall = value; }
        }
        public bool[] DualEntry
        {
            get { return vars.DualEntry; }
            set { vars.DualEntry = value; }
        }
        public bool[] NSETypeRecall
        {
            get { return vars.NSETypeRecall; }
            set { vars.NSETypeRecall = value; }
        }
        public int[] BalanceMaxSpeed
        {
            get { return vars.BalanceMaxSpeed; }
            set { vars.BalanceMaxSpeed = value; }
        }
        public Pattern Pattern
        {
            get { return patt; }
            set { patt = value; }
        }

        public override void readFromFile(Reader reader)
        {
            // Drops any edit in progress so it can't be committed over the values about to be
            // loaded.
            grid.CancelEdit();
            vars.readFromFile(reader);
            // The loop runs over the grid's column count, which addColumns sets to 16, so every
            // vars array must hold at least that many entries.
            for (int i = 0; i < grid.Columns.Count; i++)
            {
                // An SG number of 0 means no group and is shown as an empty cell rather than 0;
                // the ped SG number below follows the same rule.
                if (SigGrNum[i] != 0)
                    grid.Rows[(int)BasicRowNames.SGNumber].Cells[i].Value = SigGrNum[i];
                else
                    grid.Rows[(int)BasicRowNames.SGNumber].Cells[i].Value = "";
                grid.Rows[(int)BasicRowNames.SGName].Cells[i].Value = SignalGroupName[i];
                grid.Rows[(int)BasicRowNames.MinGreen].Cells[i].Value = MinGreen[i];
                grid.Rows[(int)BasicRowNames.VehExt].Cells[i].Value = VehExt[i];
                grid.Rows[(int)BasicRowNames.Max1].Cells[i].Value = Max1[i];
                grid.Rows[(int)BasicRowNames.Yellow].Cells[i].Value = Yellow[i];
                grid.Rows[(int)BasicRowNames.RedClr].Cells[i].Value = RedClr[i];
                if (PedPhase[i] != 0)
                    grid.Rows[(int)BasicRowNames.PedPhase].Cells[i].Value = PedPhase[i];
                else
                    grid.Rows[(int)BasicRowNames.PedPhase].Cells[i].Value = "";
                grid.Rows[(int)BasicRowNames.Walk].Cells[i].Value = Walk[i];
                grid.Rows[(int)BasicRowNames.PedClr].Cells[i].Value = PedClr[i];
                grid.Rows[(int)BasicRowNames.BalMaxSpeed].Cells[i].Value = BalanceMaxSpeed[i];
                grid.Rows[(int)BasicRowNames.StartUp].Cells[i].Value = StartUp[i];
                grid.Rows[(int)BasicRowNames.MinRecall].Cells[i].Value = MinRecalls[i];
                grid.Rows[(int)BasicRowNames.MaxRecall].Cells[i].Value = MaxRecalls[i];
                grid.Rows[(int)BasicRowNames.PedRecalls].Cells[i].Value = PedRecalls[i];
                grid.Rows[(int)BasicRowNames.SoftRecall].Cells[i].Value = SoftRecall[i];
                grid.Rows[(int)BasicRowNames.NSEMaxRecall].Cells[i].Value = NSETypeRecall[i];
                grid.Rows[(int)BasicRowNames.DualEntry].Cells[i].Value = DualEntry[i];
                // Passes each column's numbers on, zeros included, so the other tables see the
                // loaded groups.
                GUI.updateSGNums(i, SigGrNum[i]);   // the other tables list the file's SGs
                GUI.updatePedNums(i, PedPhase[i]);
            }
            // Takes the snapshot only after the grid is filled, so revert returns to exactly what
            // was loaded.
            bVars.Copy(vars);   //update the temp variable for storage
        }

        public override bool writeToFile(Writer writer)
        {
            // Snapshots before any cell is copied in, so bVars holds what vars had before this
            // save began.
            bVars.Copy(vars);

            // EndEdit commits a cell still being edited, so its text is part of the copy below.
            grid.EndEdit();
            // getCell writes each cell into the matching vars element through ref; the overload is
            // picked by the element type (int, string, double or bool).
            for (int i = 0; i < 16; i++)
            {
                getCell((int)BasicRowNames.SGNumber, i, ref SigGrNum[i]);
                getCell((int)BasicRowNames.SGName, i, ref SignalGroupName[i]);
                getCell((int)BasicRowNames.MinGreen, i, ref MinGreen[i]);
                getCell((int)BasicRowNames.VehExt, i, ref VehExt[i]);
                getCell((int)BasicRowNames.Max1, i, ref Max1[i]);
                getCell((int)BasicRowNames.Yellow, i, ref Yellow[i]);
                getCell((int)BasicRowNames.RedClr, i, ref RedClr[i]);
                getCell((int)BasicRowNames.PedPhase, i, ref PedPhase[i]);
                getCell((int)BasicRowNames.Walk, i, ref Walk[i]);
                getCell((int)BasicRowNames.PedClr, i, ref PedClr[i]);
                getCell((int)BasicRowNames.BalMaxSpeed, i, ref BalanceMaxSpeed[i]);
                getCell((int)BasicRowNames.StartUp, i, ref StartUp[i]);
                getCell((int)BasicRowNames.MinRecall, i, ref MinRecalls[i]);
                getCell((int)BasicRowNames.MaxRecall, i, ref MaxRecalls[i]);
                getCell((int)BasicRowNames.PedRecalls, i, ref PedRecalls[i]);
                getCell((int)BasicRowNames.SoftRecall, i, ref SoftRecall[i]);
                getCell((int)BasicRowNames.NSEMaxRecall, i, ref NSETypeRecall[i]);
                getCell((int)BasicRowNames.DualEntry, i, ref DualEntry[i]);
            }

            vars.writeToFile(writer);

            // Snapshots again after writing, so the saved values become the new baseline for
            // revert.
            bVars.Copy(vars);   //update the temp variable for storage
            return true;
        }

        /// <summary>
        /// Writes vars as they stand, without reading the grid and without touching the bVars
        /// snapshot.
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
                phases[i] = new System.Windows.Forms.DataGridViewTextBoxColumn();
                // Headers read "1" to "16" and names "phase1" to "phase16"; fixed width and no
                // sorting keep the 16 columns in phase order.
                phases[i].HeaderText = (i + 1).ToString();
                phases[i].Name = "phase" + (i + 1).ToString();
                phases[i].SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
                phases[i].Width = 38;
                phases[i].Resizable = System.Windows.Forms.DataGridViewTriState.False;
                // Counts each added column, 16 in all.
                ++columnsDisplayed;
            }

            grid.Columns.AddRange(phases);
        }

        protected override void addRows()
        {
            // Row order must match the BasicRowNames values, which every other method uses as row
            // indexes; the second argument is true for the seven rows whose cells validateCell
            // reads as bool.
            addRow("SG Number", false);
            addRow("SG Name", false);
            addRow("Min Green", false);
            addRow("Veh Extension", false);
            addRow("Max 1", false);
            addRow("Yellow", false);
            addRow("Red Clearance", false);
            addRow("Ped SG Number", false);
            addRow("Walk", false);
            addRow("Ped Clear (FDW)", false);
            addRow("Start Up", true);
            addRow("Min Recall", true);
            addRow("Max Recall", true);
            addRow("Ped Recall", true);
            addRow("Soft Recall", true);
            addRow("NSE Max Recall", true);
            addRow("Dual Entry", true);
            addRow("Max Speed", false);
        }

        /// <summary>
        /// Returns the signal group number by a given phase number.
        /// </summary>
        /// <param name="pNum"><value>1-16</value> the phase number to look up</param>
        /// <returns>the signal group associated with a phase number</returns>
        public int GetSignalGroupFromPhaseNumber(int pNum)
        {
            // Turns the 1-based phase into a 0-based index: phase 1 gives (1 + 15) % 16 = 0, and
            // phase 16 gives 31 % 16 = 15.
            return SigGrNum[(pNum + 15) % 16];
        }

        /// <summary>
        /// Returns the phase number (1 based) given a signal group number
        /// </summary>
        /// <param name="gNum">the signal group number</param>
        /// <returns>1 based phase number (1-16) or -1 if not found</returns>
        public int GetPhaseIndexFromSignalGroupNumber(int gNum)
        {
            // Reads the SG numbers from the grid cells, not from SigGrNum, so it reflects what is
            // shown even before a save.
            int sg = 0;
            for (int i = 0; i < 16; i++)
            {
                getCell((int)BasicRowNames.SGNumber, i, ref sg);
                // A cell holding 0 never matches, so asking for group 0 returns -1; if two columns
                // held the same number, the lower phase would win.
                if (sg == gNum && sg != 0)
                    return i + 1;
            }
            return -1;
        }

        protected override void validateCell(int row, int col, DataGridViewExt gr)
        {
            // Negative indexes come from header cells and are ignored, as are indexes beyond the
            // grid.
            if (row >= 0 && row < gr.Rows.Count && col >= 0 && col < gr.Columns.Count)
            {
                string valid;
                switch (row)
                {
                    case (int)BasicRowNames.SGNumber:
                        string sValid = "";
                        int check = 0;
                        getCell(row, col, ref check);
                        //note: fractional SG numbers are not allowed; 0 means "nothing"
                        if (check > 0 && check < 32768 && (!GUI.sgData.ContainsValue(check) || check == SigGrNum[col]) && (check > 308 || check < 301))
                        {//check the dictionary of exising values to make sure that this value doesn't already exist
                            sValid = check.ToString();
                            GUI.updateSGNums(col, check);
                        }
                        else if (check == 0)
                        {
                            GUI.updateSGNums(col, check);
                        }
                        else
                        {
                            // A refused value puts back the column's stored number; the break
                            // below leaves only the switch, so the warning and error checks at the
                            // end still run.
                            gr.Rows[row].Cells[col].Value = SigGrNum[col];
                            if (check != SigGrNum[col])  //don't issue message for repeated error
                                GUI.Messenger.WriteMessage(ErrorLevel.Info, "The SG number: " + check + " is already in use.  Original value is being reverted.", "Basic::validateCell(SGNumber)");
                            break;
                        }
                        // Stored only after the checks above, so SigGrNum always holds an accepted
                        // number or 0.
                        SigGrNum[col] = check;
                        if (GUI.SequenceTable.RingBarrier != null)
                            GUI.SequenceTable.RingBarrier.Refresh(true);

                        // When the value is 0, sValid is still empty and differs from "0", so the
                        // cell is blanked; this matches how readFromFile shows a zero.
                        if (sValid != check.ToString())
                        {
                            gr.Rows[row].Cells[col].Value = sValid;
                        }
                        break;
                    case (int)BasicRowNames.SGName:
                        valid = "";
                        getCell(row, col, ref valid);

                        // Names are cut to five characters, so "Ph1East" is stored as "Ph1Ea".
                        if (valid.Length > 5)
                            valid = valid.Substring(0, 5);

                        SignalGroupName[col] = valid;
                        
                        setMultipleCells(row, col, valid, gr);
                        GUI.SequenceTable.UpdateRingBarrierDiagram(false);
                        break;
                    case (int)BasicRowNames.MinGreen:
                    case (int)BasicRowNames.Max1:
                    case (int)BasicRowNames.Walk:
                    case (int)BasicRowNames.PedClr:
                    case (int)BasicRowNames.BalMaxSpeed:
                        string toSet = "";
                        double result = 0;
                        getCell(row, col, ref result);
                        // The stored value is the int from getIntValue, so MinGreen, Max1, Walk
                        // and PedClr keep whole numbers even though their arrays are double; a
                        // result of 0 is stored as 0 but shown as an empty cell.
                        int res = getIntValue(result, 255);  //check the upper limit
                        if (res != 0) //limit minimum
                            toSet = res.ToString();
                        switch ((BasicRowNames)row)
                        {
                            case BasicRowNames.MinGreen:
                                MinGreen[col] = res;
                                if (GUI.SequenceTable.RingBarrier != null)
                                    GUI.SequenceTable.RingBarrier.Refresh(true);
                                break;
                            case BasicRowNames.Max1:
                                Max1[col] = res;
                                if (GUI.SequenceTable.RingBarrier != null)
                                    GUI.SequenceTable.RingBarrier.Refresh(true);
                                break;
                            case BasicRowNames.Walk:
                                Walk[col] = res;
                                if (GUI.SequenceTable.RingBarrier != null)
                                    GUI.SequenceTable.RingBarrier.Refresh(true);
                                break;
                            case BasicRowNames.PedClr:
                                PedClr[col] = res;
                                if (GUI.SequenceTable.RingBarrier != null)
                                    GUI.SequenceTable.RingBarrier.Refresh(true);
                                break;
                            // Max Speed is the one row in this group that does not refresh the
                            // ring barrier diagram.
                            case BasicRowNames.BalMaxSpeed:
                                BalanceMaxSpeed[col] = res;
                                break;
                        }
                        setMultipleCells(row, col, toSet, gr);
                        break;
                    case (int)BasicRowNames.VehExt:
                    case (int)BasicRowNames.Yellow:
                    case (int)BasicRowNames.RedClr:
                        string valueSet = "";
                        double result2 = 0;
                        getCell(row, col, ref result2);
                        // These three rows keep fractional values; 25.50 is passed as the limit,
                        // and a result of 0 again shows as an empty cell.
                        result2 = getDoubleValue(result2, 25.50);
                        if (result2 != 0) //limit minimum
                            valueSet = result2.ToString();
                        switch (row)
                        {
                            case (int)BasicRowNames.VehExt:
                                VehExt[col] = result2;
                                break;
                            case (int)BasicRowNames.Yellow:
                                Yellow[col] = result2;
                                if (GUI.SequenceTable.RingBarrier != null)
                                    GUI.SequenceTable.RingBarrier.Refresh(true);
                                // Yellow and red clearance also make the GUI recalculate
                                // force-offs, which vehicle extension does not.
                                GUI.recalcForceOffs();
                                break;
                            case (int)BasicRowNames.RedClr:
                                RedClr[col] = result2;
                                if (GUI.SequenceTable.RingBarrier != null)
                                    GUI.SequenceTable.RingBarrier.Refresh(true);
                                GUI.recalcForceOffs();
                                break;
                        }
                        setMultipleCells(row, col, valueSet, gr);
                        break;
                    case (int)BasicRowNames.PedPhase:  //phase ped SG number
                        string valid2 = "";
                        int check2 = 0;
                        getCell(row, col, ref check2);
                        // Uses the same range and 301-308 exclusion as SG numbers, but checks
                        // against sgData with no exemption for this column's own value. Any
                        // refused value, 0 included, stores 0 without a message and blanks the
                        // cell.
                        if (check2 > 0 && check2 < 32768 && !GUI.sgData.ContainsValue(check2) && (check2 > 308 || check2 < 301))
                        {
                            valid2 = check2.ToString();
                            PedPhase[col] = check2;
                            GUI.updatePedNums(col, check2);
                        }
                        else
                        {
                            GUI.updatePedNums(col, 0);
                            PedPhase[col] = 0;
                        }
                        if (valid2 != check2.ToString())
                            gr.Rows[row].Cells[col].Value = valid2;
                        GUI.SequenceTable.UpdateRingBarrierDiagram(false);
                        break;
                    case (int)BasicRowNames.StartUp:
                        // The checkbox rows unbox the cell value straight to bool, so each of
                        // these cells must hold a boxed bool when editing ends.
                        StartUp[col] = (bool)gr.Rows[row].Cells[col].Value;
                        
                        setMultipleCells(row, col, gr.Rows[row].Cells[col].Value, gr);
                        break;
                    case (int)BasicRowNames.MinRecall:
                        MinRecalls[col] = (bool)gr.Rows[row].Cells[col].Value;

                        setMultipleCells(row, col, gr.Rows[row].Cells[col].Value, gr);
                        break;

                    case (int)BasicRowNames.MaxRecall:
                        MaxRecalls[col] = (bool)gr.Rows[row].Cells[col].Value;

                        setMultipleCells(row, col, gr.Rows[row].Cells[col].Value, gr);
                        break;

                    case (int)BasicRowNames.PedRecalls:
                        PedRecalls[col] = (bool)gr.Rows[row].Cells[col].Value;
                        setMultipleCells(row, col, gr.Rows[row].Cells[col].Value, gr);
                        break;

                    case (int)BasicRowNames.SoftRecall:
                        SoftRecall[col] = (bool)gr.Rows[row].Cells[col].Value;
                        setMultipleCells(row, col, gr.Rows[row].Cells[col].Value, gr);
                        break;
                    case (int)BasicRowNames.NSEMaxRecall:
                        NSETypeRecall[col] = (bool)gr.Rows[row].Cells[col].Value;

                        setMultipleCells(row, col, gr.Rows[row].Cells[col].Value, gr);
                        break;

                    case (int)BasicRowNames.DualEntry:
                        DualEntry[col] = (bool)gr.Rows[row].Cells[col].Value;

                        setMultipleCells(row, col, gr.Rows[row].Cells[col].Value, gr);
                        break;
                }

                // The location text, such as "Basic::validateCell(2, 5)", tells the message lists
                // which edit triggered the check; it runs after every row type, refused SG numbers
                // included.
                string location = "Basic::validateCell(" + row + ", " + col + ")";
                GUI.MessageContainer.WarningsList.CheckForAnyWarnings(location);
                GUI.MessageContainer.ErrorsList.CheckForAnyErrors(location);
            }
        }

        public override void clear()
        {
            // The grid is cleared only when no one else holds the lock, but vars and the snapshot
            // are cleared either way.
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
            // Restores only the arrays from the snapshot; the grid is not refilled here.
            vars.Copy(bVars);
        }


        protected override void grid_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
            // Custom painting applies only when the cell state is not exactly Selected, Visible
            // and Displayed together, so cells in that state get the default look.
            if (e.State != (DataGridViewElementStates.Selected | DataGridViewElementStates.Visible | DataGridViewElementStates.Displayed))
            {
                if (e.RowIndex == (int)BasicRowNames.SGNumber && e.ColumnIndex > -1)
                {
                    // SG Number data cells get a vertical gradient; the background part is left
                    // out of Paint so the gradient stays visible under the text and border.
                    Brush b = new LinearGradientBrush(e.CellBounds, Color.White, SystemColors.ButtonFace, LinearGradientMode.Vertical);
                    e.Graphics.FillRectangle(b, e.CellBounds);
                    b.Dispose();
                    e.Paint(e.CellBounds, DataGridViewPaintParts.Border | DataGridViewPaintParts.ContentForeground);
                    e.Handled = true;

                }
                else if (e.RowIndex == (int)BasicRowNames.SGNumber && e.ColumnIndex == -1)
                {
                    // The SG Number row header gets a diagonal gradient, which sets it apart from
                    // the other headers.
                    Brush b = new LinearGradientBrush(e.CellBounds, Color.White, SystemColors.ButtonFace, LinearGradientMode.ForwardDiagonal);
                    e.Graphics.FillRectangle(b, e.CellBounds);
                    b.Dispose();
                    e.Paint(e.CellBounds, DataGridViewPaintParts.Border | DataGridViewPaintParts.ContentBackground | DataGridViewPaintParts.ContentForeground);
                    e.Handled = true;
                }
                else if (e.RowIndex > 0 && e.ColumnIndex == -1)
                {
                    // The remaining row headers with an index above 0 get a horizontal gradient;
                    // setting Handled stops the grid's default painting from drawing over it.
                    Brush b = new LinearGradientBrush(e.CellBounds, Color.White, SystemColors.ButtonFace, LinearGradientMode.Horizontal);
                    e.Graphics.FillRectangle(b, e.CellBounds);
                    b.Dispose();
                    e.Paint(e.CellBounds, DataGridViewPaintParts.Border | DataGridViewPaintParts.ContentBackground | DataGridViewPaintParts.ContentForeground);
                    e.Handled = true;
                }
            }
        }

        public override void updateSG(int index, int SG)
        {

        }

        protected override void grid_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            // Validation runs only when the table is unlocked, and it keeps the lock while it
            // rewrites cell values so handlers that check locked skip those changes.
            if (locked == false)
            {
                Lock();
                validateCell(e.RowIndex, e.ColumnIndex, (DataGridViewExt)sender);
                UnLock();
            }
        }

        /// <summary>
        /// Fire when the cell gets focus -- let the GUI know which cell this object is using for copy ops.
        /// </summary>
        void grid_CellEnter(object sender, DataGridViewCellEventArgs e)
        {
            // Returns before the try, so the finally below never releases a lock this handler did
            // not take.
            if (locked)
                return;

            try
            {
                Lock();
                // The first table entered becomes the current table and gets the focus handling;
                // if another table is current, that table is asked to update its grid instead.
                if (GUI.CurrentTable == null)
                {
                    GUI.CurrentTable = this;
                    grid_OnGotFocus(sender, new EventArgs());
                }
                else if (GUI.CurrentTable != this)
                    GUI.CurrentTable.updateGrid(sender, new EventArgs());
            }
            catch { }
            finally
            {
                UnLock();
            }
        }

        public override string GetStoredValueAsString(int row, int col, bool ver)
        {
            string p = "";
            // ver chooses the live values when true and the saved snapshot when false; an unknown
            // row returns an empty string.
            VarsBasic v = (ver) ? vars : bVars;
            switch (row)
            {
                case (int)BasicRowNames.SGNumber:
                    p = ConvertValToString(v.SigGrNum[col]);
                    break;

                case (int)BasicRowNames.SGName:
                    p = ConvertValToString(v.SignalGroupName[col]);
                    break;

                case (int)BasicRowNames.MinGreen:
                    p = ConvertValToString(v.MinGreen[col]);
                    break;
                case (int)BasicRowNames.VehExt:
                    p = ConvertValToString(v.VehExt[col]);
                    break;
                case (int)BasicRowNames.Max1:
                    p = ConvertValToString(v.Max1[col]);
                    break;
                case (int)BasicRowNames.Yellow:
                    p = ConvertValToString(v.Yellow[col]);
                    break;
                case (int)BasicRowNames.RedClr:
                    p = ConvertValToString(v.RedClr[col]);
                    break;
                case (int)BasicRowNames.PedPhase:  //phase ped SG number
                    p = ConvertValToString(v.PedPhase[col]);
                    break;
                case (int)BasicRowNames.Walk:
                    p = ConvertValToString(v.Walk[col]);
                    break;
                case (int)BasicRowNames.PedClr:
                    p = ConvertValToString(v.PedClr[col]);
                    break;

                case (int)BasicRowNames.StartUp:
                    p = ConvertValToString(v.StartUp[col]);
                    break;

                case (int)BasicRowNames.MinRecall:
                    p = ConvertValToString(v.MinRecalls[col]);
                    break;

                case (int)BasicRowNames.MaxRecall:
                    p = ConvertValToString(v.MaxRecalls[col]);
                    break;

                case (int)BasicRowNames.PedRecalls:
                    p = ConvertValToString(v.PedRecalls[col]);
                    break;
                case (int)BasicRowNames.SoftRecall:
                    p = ConvertValToString(v.SoftRecall[col]);
                    break;

                case (int)BasicRowNames.NSEMaxRecall:
                    p = ConvertValToString(v.NSETypeRecall[col]);
                    break;

                case (int)BasicRowNames.DualEntry:
                    p = ConvertValToString(v.DualEntry[col]);
                    break;
                case (int)BasicRowNames.BalMaxSpeed:
                    p = ConvertValToString(v.BalanceMaxSpeed[col]);
                    break;
            }
            return p;
        }
    }
}
