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
        private VarsBasic bVars = new VarsBasic();  //temporary storage for deleting/restoring table data
        private System.Windows.Forms.DataGridViewTextBoxColumn[] phases = new System.Windows.Forms.DataGridViewTextBoxColumn[16];
        /// <summary>
        /// Constructor for the BasicGrid object
        /// </summary>
        public Basic(Panel p, OBLENOR mParent):base(p, mParent)
        {
            gridLabel.Text = "Basic";
            grid.Name = "basicGrid";
            grid.ColumnHeadersVisible = false;
            //	Associate the events
            grid.CellEnter += new DataGridViewCellEventHandler(grid_CellEnter);
        }
        
        public override int CalculateHeight()
        {
            return grid.Rows.Count * 22 + 3 + (horizShowing ? 18 : 0);
        }

        public VarsBasic Vars
        {
            get { return vars; }
        }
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
            grid.CancelEdit();
            vars.readFromFile(reader);
            for (int i = 0; i < grid.Columns.Count; i++)
            {
                if (SigGrNum[i] != 0)
                    grid.Rows[0].Cells[i].Value = SigGrNum[i];
                else
                    grid.Rows[0].Cells[i].Value = "";
                grid.Rows[1].Cells[i].Value = SignalGroupName[i];
                grid.Rows[2].Cells[i].Value = MinGreen[i];
                grid.Rows[3].Cells[i].Value = VehExt[i];
                grid.Rows[4].Cells[i].Value = Max1[i];
                grid.Rows[5].Cells[i].Value = Yellow[i];
                grid.Rows[6].Cells[i].Value = RedClr[i];
                if (PedPhase[i] != 0)
                    grid.Rows[7].Cells[i].Value = PedPhase[i];
                else
                    grid.Rows[7].Cells[i].Value = "";
                grid.Rows[8].Cells[i].Value = Walk[i];
                grid.Rows[9].Cells[i].Value = PedClr[i];
                grid.Rows[17].Cells[i].Value = BalanceMaxSpeed[i];
                grid.Rows[10].Cells[i].Value = StartUp[i];
                grid.Rows[11].Cells[i].Value = MinRecalls[i];
                grid.Rows[12].Cells[i].Value = MaxRecalls[i];
                grid.Rows[13].Cells[i].Value = PedRecalls[i];
                grid.Rows[14].Cells[i].Value = SoftRecall[i];
                grid.Rows[15].Cells[i].Value = NSETypeRecall[i];
                grid.Rows[16].Cells[i].Value = DualEntry[i];
                GUI.updateSGNums(i, SigGrNum[i]);   // the other tables list the file's SGs
                GUI.updatePedNums(i, PedPhase[i]);
            }
            bVars.Copy(vars);   //update the temp variable for storage
        }

        public override bool writeToFile(Writer writer)
        {
            bVars.Copy(vars);

            grid.EndEdit();
            for (int i = 0; i < 16; i++)
            {
                getCell(0, i, ref SigGrNum[i]);
                getCell(1, i, ref SignalGroupName[i]);
                getCell(2, i, ref MinGreen[i]);
                getCell(3, i, ref VehExt[i]);
                getCell(4, i, ref Max1[i]);
                getCell(5, i, ref Yellow[i]);
                getCell(6, i, ref RedClr[i]);
                getCell(7, i, ref PedPhase[i]);
                getCell(8, i, ref Walk[i]);
                getCell(9, i, ref PedClr[i]);
                getCell(17, i, ref BalanceMaxSpeed[i]);
                getCell(10, i, ref StartUp[i]);
                getCell(11, i, ref MinRecalls[i]);
                getCell(12, i, ref MaxRecalls[i]);
                getCell(13, i, ref PedRecalls[i]);
                getCell(14, i, ref SoftRecall[i]);
                getCell(15, i, ref NSETypeRecall[i]);
                getCell(16, i, ref DualEntry[i]);
            }

            vars.writeToFile(writer);

            bVars.Copy(vars);   //update the temp variable for storage
            return true;
        }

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
                phases[i].HeaderText = (i + 1).ToString();
                phases[i].Name = "phase" + (i + 1).ToString();
                phases[i].SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
                phases[i].Width = 38;
                phases[i].Resizable = System.Windows.Forms.DataGridViewTriState.False;
                ++columnsDisplayed;
            }

            grid.Columns.AddRange(phases);
        }

        protected override void addRows()
        {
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
            return SigGrNum[(pNum + 15) % 16];
        }

        /// <summary>
        /// Returns the phase number (1 based) given a signal group number
        /// </summary>
        /// <param name="gNum">the signal group number</param>
        /// <returns>1 based phase number (1-16) or -1 if not found</returns>
        public int GetPhaseIndexFromSignalGroupNumber(int gNum)
        {
            int sg = 0;
            for (int i = 0; i < 16; i++)
            {
                getCell(0, i, ref sg);
                if (sg == gNum && sg != 0)
                    return i + 1;
            }
            return -1;
        }

        protected override void validateCell(int row, int col, DataGridViewExt gr)
        {
            if (row >= 0 && row < gr.Rows.Count && col >= 0 && col < gr.Columns.Count)
            {
                string valid;
                switch (row)
                {
                    case 0:  //SG Numbers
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
                            gr.Rows[row].Cells[col].Value = SigGrNum[col];
                            if (check != SigGrNum[col])  //don't issue message for repeated error
                                GUI.Messenger.WriteMessage(ErrorLevel.Info, "The SG number: " + check + " is already in use.  Original value is being reverted.", "Basic::validateCell(SGNumber)");
                            break;
                        }
                        SigGrNum[col] = check;
                        if (GUI.SequenceTable.RingBarrier != null)
                            GUI.SequenceTable.RingBarrier.Refresh(true);

                        if (sValid != check.ToString())
                        {
                            gr.Rows[row].Cells[col].Value = sValid;
                        }
                        break;
                    case 1:  //Signal Group name
                        valid = "";
                        getCell(row, col, ref valid);

                        if (valid.Length > 5)
                            valid = valid.Substring(0, 5);

                        SignalGroupName[col] = valid;
                        
                        setMultipleCells(row, col, valid, gr);
                        GUI.SequenceTable.UpdateRingBarrierDiagram(false);
                        break;
                    case 2:  //Min Green
                    case 4:  //Max 1
                    case 8:  //Walk
                    case 9:  //Ped Clear
                    case 17:  //Max Speed
                        string toSet = "";
                        double result = 0;
                        getCell(row, col, ref result);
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
                            case BasicRowNames.BalMaxSpeed:
                                BalanceMaxSpeed[col] = res;
                                break;
                        }
                        setMultipleCells(row, col, toSet, gr);
                        break;
                    case 3:  //Veh Extension
                    case 5:  //Yellow
                    case 6:  //RedClr
                        string valueSet = "";
                        double result2 = 0;
                        getCell(row, col, ref result2);
                        result2 = getDoubleValue(result2, 25.50);
                        if (result2 != 0) //limit minimum
                            valueSet = result2.ToString();
                        switch (row)
                        {
                            case 3:
                                VehExt[col] = result2;
                                break;
                            case 5:
                                Yellow[col] = result2;
                                if (GUI.SequenceTable.RingBarrier != null)
                                    GUI.SequenceTable.RingBarrier.Refresh(true);
                                GUI.recalcForceOffs();
                                break;
                            case 6:
                                RedClr[col] = result2;
                                if (GUI.SequenceTable.RingBarrier != null)
                                    GUI.SequenceTable.RingBarrier.Refresh(true);
                                GUI.recalcForceOffs();
                                break;
                        }
                        setMultipleCells(row, col, valueSet, gr);
                        break;
                    case 7:  //phase ped SG number
                        string valid2 = "";
                        int check2 = 0;
                        getCell(row, col, ref check2);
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
                    case 10:  //Start Up
                        StartUp[col] = (bool)gr.Rows[row].Cells[col].Value;
                        
                        setMultipleCells(row, col, gr.Rows[row].Cells[col].Value, gr);
                        break;
                    case 11:  //Min Recall
                        MinRecalls[col] = (bool)gr.Rows[row].Cells[col].Value;

                        setMultipleCells(row, col, gr.Rows[row].Cells[col].Value, gr);
                        break;

                    case 12:  //Max Recall
                        MaxRecalls[col] = (bool)gr.Rows[row].Cells[col].Value;

                        setMultipleCells(row, col, gr.Rows[row].Cells[col].Value, gr);
                        break;

                    case 13:  //Ped Recall
                        PedRecalls[col] = (bool)gr.Rows[row].Cells[col].Value;
                        setMultipleCells(row, col, gr.Rows[row].Cells[col].Value, gr);
                        break;

                    case 14:  //Soft Recall
                        SoftRecall[col] = (bool)gr.Rows[row].Cells[col].Value;
                        setMultipleCells(row, col, gr.Rows[row].Cells[col].Value, gr);
                        break;
                    case 15:  //NSE Max Recall
                        NSETypeRecall[col] = (bool)gr.Rows[row].Cells[col].Value;

                        setMultipleCells(row, col, gr.Rows[row].Cells[col].Value, gr);
                        break;

                    case 16:  //Dual Entry
                        DualEntry[col] = (bool)gr.Rows[row].Cells[col].Value;

                        setMultipleCells(row, col, gr.Rows[row].Cells[col].Value, gr);
                        break;
                }

                string location = "Basic::validateCell(" + row + ", " + col + ")";
                GUI.MessageContainer.WarningsList.CheckForAnyWarnings(location);
                GUI.MessageContainer.ErrorsList.CheckForAnyErrors(location);
            }
        }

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

        public override void revert()
        {
            vars.Copy(bVars);
        }


        protected override void grid_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
            if (e.State != (DataGridViewElementStates.Selected | DataGridViewElementStates.Visible | DataGridViewElementStates.Displayed))
            {
                if (e.RowIndex == 0 && e.ColumnIndex > -1)
                {
                    Brush b = new LinearGradientBrush(e.CellBounds, Color.White, SystemColors.ButtonFace, LinearGradientMode.Vertical);
                    e.Graphics.FillRectangle(b, e.CellBounds);
                    b.Dispose();
                    e.Paint(e.CellBounds, DataGridViewPaintParts.Border | DataGridViewPaintParts.ContentForeground);
                    e.Handled = true;

                }
                else if (e.RowIndex == 0 && e.ColumnIndex == -1)
                {
                    Brush b = new LinearGradientBrush(e.CellBounds, Color.White, SystemColors.ButtonFace, LinearGradientMode.ForwardDiagonal);
                    e.Graphics.FillRectangle(b, e.CellBounds);
                    b.Dispose();
                    e.Paint(e.CellBounds, DataGridViewPaintParts.Border | DataGridViewPaintParts.ContentBackground | DataGridViewPaintParts.ContentForeground);
                    e.Handled = true;
                }
                else if (e.RowIndex > 0 && e.ColumnIndex == -1)
                {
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
            if (locked)
                return;

            try
            {
                Lock();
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
            VarsBasic v = (ver) ? vars : bVars;
            switch (row)
            {
                case 0:  //SG Numbers
                    p = ConvertValToString(v.SigGrNum[col]);
                    break;

                case 1:  //Signal Group name
                    p = ConvertValToString(v.SignalGroupName[col]);
                    break;

                case 2:  //Min Green
                    p = ConvertValToString(v.MinGreen[col]);
                    break;
                case 3:  //Veh Extension
                    p = ConvertValToString(v.VehExt[col]);
                    break;
                case 4:  //Max 1
                    p = ConvertValToString(v.Max1[col]);
                    break;
                case 5:  //Yellow
                    p = ConvertValToString(v.Yellow[col]);
                    break;
                case 6:  //RedClr
                    p = ConvertValToString(v.RedClr[col]);
                    break;
                case 7:  //phase ped SG number
                    p = ConvertValToString(v.PedPhase[col]);
                    break;
                case 8:  //Walk
                    p = ConvertValToString(v.Walk[col]);
                    break;
                case 9:  //Ped Clear
                    p = ConvertValToString(v.PedClr[col]);
                    break;

                case 10:  //Start Up
                    p = ConvertValToString(v.StartUp[col]);
                    break;

                case 11:  //Min Recall
                    p = ConvertValToString(v.MinRecalls[col]);
                    break;

                case 12:  //Max Recall
                    p = ConvertValToString(v.MaxRecalls[col]);
                    break;

                case 13:  //Ped Recall
                    p = ConvertValToString(v.PedRecalls[col]);
                    break;
                case 14:  //Soft Recall
                    p = ConvertValToString(v.SoftRecall[col]);
                    break;

                case 15:  //NSE Max Recall
                    p = ConvertValToString(v.NSETypeRecall[col]);
                    break;

                case 16:  //Dual Entry
                    p = ConvertValToString(v.DualEntry[col]);
                    break;
                case 17:  //Balance max speed
                    p = ConvertValToString(v.BalanceMaxSpeed[col]);
                    break;
            }
            return p;
        }
    }
}
