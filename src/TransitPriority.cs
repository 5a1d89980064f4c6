/*
 * Edits the transit-priority settings for eight columns, numbered 301 to 308, whose properties
 * forward to a VarsTransitPriority store held in vars. readFromFile loads vars from a Reader and
 * pushes each value into the grid, and writeToFile pulls the cells back into vars before writing.
 * validateCell and grid_CellUpdate keep vars in step with single edits as the user makes them.
 * bVars holds a snapshot taken after each read and write; revert copies it back, and
 * GetStoredValueAsString can read it instead of vars. Ticking a column in the use-as-SG row
 * registers that column's number with rbc through addTransitSGNums.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Linq;

namespace RenreTor
{
    public class TransitPriority : DropDownNodeTable
    {
        /// <summary>
        /// Each property below forwards get and set to the same-named member of vars; the getCell
        /// calls in writeToFile write by ref into elements of whatever these getters return.
        /// </summary>
        public int[] UseAsSG
        {
            get { return vars.UseAsSG; }
            set { vars.UseAsSG = value; }
        }
        public List<bool[]> ParentPhase
        {
            get { return vars.ParentPhase; }
            set { vars.ParentPhase = value; }
        }
        public List<bool[]> NoCallPhase
        {
            get { return vars.NoCallPhase; }
            set { vars.NoCallPhase = value; }
        }
        public List<bool[]> PriorityPhase
        {
            get { return vars.PriorityPhase; }
            set { vars.PriorityPhase = value; }
        }
        public double[] MinGreen
        {
            get { return vars.MinGreen; }
            set { vars.MinGreen = value; }
        }
        public double[] Yellow
        {
            get { return vars.Yellow; }
            set { vars.Yellow = value; }
        }
        public double[] RedClearance
        {
            get { return vars.RedClearance; }
            set { vars.RedClearance = value; }
        }
        public int[] AdvancedCallTime
        {
            get { return vars.AdvancedCallTime; }
            set { vars.AdvancedCallTime = value; }
        }
        public int[] Extension
        {
            get { return vars.Extension; }
            set { vars.Extension = value; }
        }
        public int[] CallMode
        {
            get { return vars.CallMode; }
            set { vars.CallMode = value; }
        }
        public int[] Priority
        {
            get { return vars.Priority; }
            set { vars.Priority = value; }
        }
        public int[] ReserviceSame
        {
            get { return vars.ReserviceSame; }
            set { vars.ReserviceSame = value; }
        }
        public int[] ReserviceAll
        {
            get { return vars.ReserviceAll; }
            set { vars.ReserviceAll = value; }
        }

        /// <summary>
        /// The eight grid columns, created in addColumns.
        /// </summary>
        private ExtendedDGVColumn[] phases = new ExtendedDGVColumn[8];
        /// <summary>
        /// Current values, read from and written to file, and updated cell by cell while the user
        /// edits.
        /// </summary>
        public VarsTransitPriority vars = new VarsTransitPriority();
        /// <summary>
        /// Snapshot of vars, taken after readFromFile and around writeToFile; revert restores from
        /// it.
        /// </summary>
        private VarsTransitPriority bVars = new VarsTransitPriority();
        //---------------------------------------------------------------------------------------------------------
        public TransitPriority(Panel p, OBLENOR mParent) : base(p, mParent)
        {
            // Attaches sgList to the panel; setListBox refills it whenever a different row needs
            // choices.
            setupListBox(p, sgList);
            gridLabel.Text = "Transit SGs";
            grid.Name = "TransitPhaseGrid";
            grid.TopLeftHeaderCell.Value = "Transit SG";
            // Hooks the grid's click and enter events to the grid_CellClick and grid_CellEnter
            // handlers.
            grid.CellClick += new DataGridViewCellEventHandler(grid_CellClick);
            grid.CellEnter += new DataGridViewCellEventHandler(grid_CellEnter);
            grid.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.AllCellsExceptHeader;
        }
        //---------------------------------------------------------------------------------------------------------
        protected override void setListBox(string rowHeader, int colIdx)
        {
            // The list is rebuilt on every call, so its contents always reflect the row header
            // passed in.
            sgList.Items.Clear();
            sgList.SelectionMode = SelectionMode.One;

            switch (rowHeader)
            {            
                // These four entries appear in the same order as the 0 to 3 codes used by
                // ParseCallMode.
                case "Call Mode":
                    sgList.Width = 80;
                    sgList.Items.Add("Recall");
                    sgList.Items.Add("Locked");
                    sgList.Items.Add("Non-Locked");
                    sgList.Items.Add("Soft Recall");
                    break;
                default:
                    // Every row except Call Mode offers signal-group numbers, and several can be
                    // chosen at once.
                    sgList.SelectionMode = SelectionMode.MultiExtended;
                    //list only has sg numbers

                    for (int i = 0; i < 16; i++)
                    {
                        // A positive sgNums entry is shown as its number, and -1 at index 4 is
                        // shown as "D5"; zero and other negative entries get no list item.
                        if (sgNums[i] > 0)
                            sgList.Items.Add("" + sgNums[i]);
                        else if (sgNums[i] == -1)
                            sgList.Items.Add("D" + (i + 1));
                    }
                    // CollectionMap is given the same sgNums array used to build the items.
                    sgList.CollectionMap = sgNums;
                    break;
            }        
        }
        //---------------------------------------------------------------------------------------------------------
        public override void readFromFile(Reader reader)
        {
            // clear() resets the grid, vars and bVars, so nothing from the previous file survives
            // the read.
            clear();

            // Drops any cell edit in progress before the cells are overwritten.
            grid.CancelEdit();

            vars.readFromFile(reader);
            //touch all fields to display
            for (int i = 0; i < 8; i++)
            {
                // A positive stored value ticks the box and registers the column with rbc as i +
                // 301, so column 2 becomes 303; otherwise 0 is registered.
                if (UseAsSG[i] > 0)
                {
                    rbc.addTransitSGNums(i, i + 301);
                    grid.Rows[(int)TransitPriorityRowNames.UseAsSG].Cells[i].Value = true;
                }
                else
                {
                    rbc.addTransitSGNums(i, 0);
                    grid.Rows[(int)TransitPriorityRowNames.UseAsSG].Cells[i].Value = false;
                }

                grid.Rows[(int)TransitPriorityRowNames.PriotityMinGreen].Cells[i].Value = MinGreen[i];
                grid.Rows[(int)TransitPriorityRowNames.PriorityYellow].Cells[i].Value = Yellow[i];
                grid.Rows[(int)TransitPriorityRowNames.PriorityClearance].Cells[i].Value = RedClearance[i];
                grid.Rows[(int)TransitPriorityRowNames.AdvCallTime].Cells[i].Value = AdvancedCallTime[i];
                grid.Rows[(int)TransitPriorityRowNames.PriorityExtension].Cells[i].Value = Extension[i];

                // The list is switched to the call-mode names before each call-mode cell is
                // filled. The stored code 0 to 3 becomes its text; any other code shows as
                // "Recall".
                setListBox(grid.Rows[(int)TransitPriorityRowNames.PriorityCallMode].HeaderCell.Value.ToString(), i);
                grid.Rows[(int)TransitPriorityRowNames.PriorityCallMode].Cells[i].Value = ParseCallMode(CallMode[i]);

                grid.Rows[(int)TransitPriorityRowNames.Priority].Cells[i].Value = Priority[i];
                grid.Rows[(int)TransitPriorityRowNames.ReserviceSame].Cells[i].Value = ReserviceSame[i];
                grid.Rows[(int)TransitPriorityRowNames.ReserviceAll].Cells[i].Value = ReserviceAll[i];
            }

            // The "No Call SGs" header falls into setListBox's default branch, which puts the
            // signal-group entries back before setValue fills the three SG-list rows for eight
            // columns.
            setListBox(grid.Rows[(int)TransitPriorityRowNames.NoCallPriority].HeaderCell.Value.ToString(), 0);
            setValue((int)TransitPriorityRowNames.NoCallPriority, NoCallPhase, 8);
            setValue((int)TransitPriorityRowNames.PriorityParent, ParentPhase, 8);
            setValue((int)TransitPriorityRowNames.PriorityPhases, PriorityPhase, 8);
            // Snapshot of the freshly loaded values.
            bVars.Copy(vars);
        }
        //---------------------------------------------------------------------------------------------------------
        public override bool writeToFile(Writer writer)
        {
            // Snapshot of vars as it stood before the grid is read back.
            bVars.Copy(vars);

            // Commits any pending cell edit so that getCell sees the value being typed.
            grid.EndEdit();
            for (int i = 0; i < 8; i++)
            {
                string tmpCallMode = "";
                bool useAsSG = false;

                getCell((int)TransitPriorityRowNames.UseAsSG, i, ref useAsSG);
                // Same encoding as readFromFile and validateCell: ticked gives i + 301, unticked
                // gives 0.
                UseAsSG[i] = (!useAsSG) ? 0 : (i + 301);

                // Each getCell writes by ref straight into element i of the array the property
                // returns.
                getCell((int)TransitPriorityRowNames.PriotityMinGreen, i, ref MinGreen[i]);
                getCell((int)TransitPriorityRowNames.PriorityYellow, i, ref Yellow[i]);
                getCell((int)TransitPriorityRowNames.PriorityClearance, i, ref RedClearance[i]);
                getCell((int)TransitPriorityRowNames.AdvCallTime, i, ref AdvancedCallTime[i]);
                getCell((int)TransitPriorityRowNames.PriorityExtension, i, ref Extension[i]);

                // Call mode is read as text and converted at the end of the loop; blank or
                // unrecognised text becomes 0 (Recall).
                getCell((int)TransitPriorityRowNames.PriorityCallMode, i, ref tmpCallMode);
                getCell((int)TransitPriorityRowNames.Priority, i, ref Priority[i]);

                getCell((int)TransitPriorityRowNames.ReserviceSame, i, ref ReserviceSame[i]);
                getCell((int)TransitPriorityRowNames.ReserviceAll, i, ref ReserviceAll[i]);

                CallMode[i] = ParseCallMode(tmpCallMode);
            }

            // The three SG-list rows are rebuilt from the grid as lists of eight entries,
            // replacing the lists in vars.
            NoCallPhase = GetValue((int)TransitPriorityRowNames.NoCallPriority, 8);
            ParentPhase = GetValue((int)TransitPriorityRowNames.PriorityParent, 8);
            PriorityPhase = GetValue((int)TransitPriorityRowNames.PriorityPhases, 8);

            vars.writeToFile(writer);

            // Snapshot again, so that revert returns to the values just written.
            bVars.Copy(vars);

            return true;
        }
        //---------------------------------------------------------------------------------------------------------
        public override bool writeDirectToFile(Writer writer)
        {
            // Writes vars as it stands, without reading the grid first, so edits made only in
            // cells and not yet taken into vars are not written.
            vars.writeToFile(writer);
            return true;
        }
        //---------------------------------------------------------------------------------------------------------

        protected override void addColumns()
        {
            // Column headers read 301 to 308, matching the i + 301 numbers stored in UseAsSG,
            // while the names run TransitPhase1 to TransitPhase8.
            for (int i = 0; i < 8; i++)
            {
                phases[i] = new ExtendedDGVColumn();
                phases[i].HeaderText = "" + (i + 301);
                phases[i].Name = "TransitPhase" + (i + 1);
                phases[i].SortMode = DataGridViewColumnSortMode.NotSortable;
                phases[i].Width = 38;
                phases[i].MinimumWidth = 38;
                phases[i].Resizable = DataGridViewTriState.False;
                // Adds one to the base-class count for each of the eight columns.
                columnsDisplayed++;
            }

            grid.Columns.AddRange(phases);

        }
        //---------------------------------------------------------------------------------------------------------
        protected override void addRows()
        {
            // Rows must be added in TransitPriorityRowNames order, because every later lookup
            // indexes rows by casting those enum values.
            addRow("Use as Vissim SG", true);                   //index 0
            addTextRow("Parent SGs", false);                    //index 1
            addTextRow("No Call SGs", false);                   //index 2
            addTextRow("Priority SGs", false);                  //index 3
            addTextRow("Min Green", true);                      //index 4
            addTextRow("Yellow", true);                         //index 5
            addTextRow("Red Clearance", true);                  //index 6
            addTextRow("Adv. Call Time", true);                 //index 7
            addTextRow("Extension", true);                      //index 8
            addTextRow("Call Mode", false);                     //index 9
            addTextRow("Priority", true);                       //index 10
            addTextRow("Reservice Inh. Same", true);            //index 11
            addTextRow("Reservice Inh. All", true);             //index 12

            // Every column starts with "Non-Locked", which ParseCallMode turns into code 2 on
            // write.
            for (int i = 0; i < grid.Columns.Count; i++)
                grid.Rows[(int)TransitPriorityRowNames.PriorityCallMode].Cells[i].Value = "Non-Locked";
        }
        //---------------------------------------------------------------------------------------------------------
        private string ParseCallMode(int i)
        {
            // Maps stored codes to list text: 0 Recall, 1 Locked, 2 Non-Locked, 3 Soft Recall.
            switch (i)
            {
                case 0:
                    return "Recall";
                case 1:
                    return "Locked";
                case 2:
                    return "Non-Locked";
                case 3:
                    return "Soft Recall";
            }
            // Any code outside 0 to 3 is shown as "Recall".
            return "Recall";
        }
        //---------------------------------------------------------------------------------------------------------
        private int ParseCallMode(string i)
        {
            // Inverse of the overload above; empty or unknown text returns 0, the same code as
            // "Recall".
            switch (i)
            {
                case "Recall":
                    return 0;
                case "Locked":
                    return 1;
                case "Non-Locked":
                    return 2;
                case "Soft Recall":
                    return 3;
            }
            return 0;
        }
        //---------------------------------------------------------------------------------------------------------
        public override void clear()
        {
            // The grid is reset only when it is not already locked; vars and bVars are cleared in
            // every case.
            if (!locked)
            {
                Lock();
                clear(grid);
                // Restores the "Non-Locked" default that clear(grid) wiped from the call-mode row.
                for (int i = 0; i < grid.Columns.Count; i++)
                    grid.Rows[(int)TransitPriorityRowNames.PriorityCallMode].Cells[i].Value = "Non-Locked";
                UnLock();
            }
            vars.clear();
            bVars.clear();
        }
        //---------------------------------------------------------------------------------------------------------
        public override void revert()
        {
            // Only vars is restored; the grid cells are not refreshed here.
            vars.Copy(bVars);
        }
        //---------------------------------------------------------------------------------------------------------
        public override void updateSG(int index, int SG)
        {
            // The old number is kept so that each SG-list cell can update its entries from the old
            // value to the new one.
            int oldSG = sgNums[index];
            sgNums[index] = SG;

            // Rebuilds the list with the same rule setListBox uses: positive numbers as-is, -1 as
            // "D" plus position.
            sgList.Items.Clear();
            for (int i = 0; i < 16; i++)
            {
                if (sgNums[i] > 0)
                    sgList.Items.Add("" + sgNums[i]);
                else if (sgNums[i] == -1)
                    sgList.Items.Add("D" + (i + 1));
            }

            // In each of the eight columns, the three SG-list rows are revalidated against the
            // changed number at this index.
            for (int c = 0; c < grid.Columns.Count; c++)
            {
                //Vissim 6 CS/6B- allowable numbers in grid follow what phaser has for a value
                ((ExtendedDGVCell)grid.Rows[(int)TransitPriorityRowNames.PriorityParent].Cells[c]).validate(oldSG, SG, index);
                ((ExtendedDGVCell)grid.Rows[(int)TransitPriorityRowNames.NoCallPriority].Cells[c]).validate(oldSG, SG, index);
                ((ExtendedDGVCell)grid.Rows[(int)TransitPriorityRowNames.PriorityPhases].Cells[c]).validate(oldSG, SG, index);
            }
        }
        //---------------------------------------------------------------------------------------------------------
        protected override void validateCell(int rowIndex, int colIndex, DataGridViewExt gr)
        {
            // Indexes outside the grid are ignored without any change.
            if (rowIndex >= 0 && rowIndex < gr.Rows.Count && colIndex >= 0 && colIndex < gr.Columns.Count)
            {
                // val stays empty when the parsed result is 0, so a zero is written back as a
                // blank cell.
                string val = "";

                switch (rowIndex)
                {
                    // Keeps vars and rbc in step with the tick box at once, using the same 0 / i +
                    // 301 encoding as readFromFile.
                    case (int)TransitPriorityRowNames.UseAsSG:
                        {
                            bool useAsSG = false;

                            getCell(rowIndex, colIndex, ref useAsSG);
                            if (useAsSG)
                            {
                                rbc.addTransitSGNums(colIndex, colIndex + 301);
                                UseAsSG[colIndex] = colIndex + 301;
                            }
                            else
                            {
                                rbc.addTransitSGNums(colIndex, 0);
                                UseAsSG[colIndex] = 0;
                            }

                            setMultipleCells(rowIndex, colIndex, gr.Rows[rowIndex].Cells[colIndex].Value, gr);
                            break;
                        }
                    case (int)TransitPriorityRowNames.PriotityMinGreen:
                    case (int)TransitPriorityRowNames.PriorityYellow:
                    case (int)TransitPriorityRowNames.PriorityClearance:
                        {
                            double gValue = 0;
                            getCell(rowIndex, colIndex, ref gValue);
                            // Timing rows are parsed as doubles through getDoubleValue with 25.5;
                            // the result goes into vars and back into the cell.
                            double temp = getDoubleValue(gValue, 25.5);
                            if (temp != 0)
                                val = "" + temp;

                            switch (rowIndex)
                            {
                                case (int)TransitPriorityRowNames.PriotityMinGreen:
                                    MinGreen[colIndex] = temp;
                                    break;
                                case (int)TransitPriorityRowNames.PriorityYellow:
                                    Yellow[colIndex] = temp;
                                    break;
                                case (int)TransitPriorityRowNames.PriorityClearance:
                                    RedClearance[colIndex] = temp;
                                    break;
                                default:
                                    break;
                            }
                            setMultipleCells(rowIndex, colIndex, val, gr);
                            break;
                        }
                    case (int)TransitPriorityRowNames.AdvCallTime:
                    case (int)TransitPriorityRowNames.PriorityExtension:
                    case (int)TransitPriorityRowNames.Priority:
                        {
                            double gValue = 0;
                            getCell(rowIndex, colIndex, ref gValue);
                            // These rows are parsed through getIntValue with 255 and stored as
                            // whole numbers.
                            int temp = getIntValue(gValue, 255);
                            if (temp != 0)
                                val = "" + temp;

                            switch (rowIndex)
                            {
                                case (int)TransitPriorityRowNames.AdvCallTime:
                                    AdvancedCallTime[colIndex] = temp;
                                    break;
                                case (int)TransitPriorityRowNames.PriorityExtension:
                                    Extension[colIndex] = temp;
                                    break;
                                case (int)TransitPriorityRowNames.Priority:
                                    Priority[colIndex] = temp;
                                    break;
                                default:
                                    break;
                            }
                            setMultipleCells(rowIndex, colIndex, val, gr);
                            break;
                        }
                    case (int)TransitPriorityRowNames.ReserviceSame:
                    case (int)TransitPriorityRowNames.ReserviceAll:
                        {
                            double gValue = 0;
                            getCell(rowIndex, colIndex, ref gValue);
                            // The reservice rows use getIntValue with 65535.
                            int temp = getIntValue(gValue, 65535);
                            if (temp != 0)
                                val = "" + temp;

                            if (rowIndex == (int)TransitPriorityRowNames.ReserviceSame)
                                ReserviceSame[colIndex] = temp;
                            else
                                ReserviceAll[colIndex] = temp;
                            setMultipleCells(rowIndex, colIndex, val, gr);
                            break;
                        }
                    // The SG-list rows and Call Mode pass their cell value on unchanged; vars is
                    // not touched here. SG lists are updated in grid_CellUpdate, and the call mode
                    // only changes at writeToFile.
                    default:
                        {
                            setMultipleCells(rowIndex, colIndex, gr.Rows[rowIndex].Cells[colIndex].Value, gr);
                            break;
                        }
                }

                // After every validation the warning and error lists are checked with a location
                // tag, for example "TransitPriority::validateCell(4, 2)".
                string loc = "TransitPriority::validateCell(" + rowIndex + ", " + colIndex + ")";
                GUI.MessageContainer.WarningsList.CheckForAnyWarnings(loc);
                GUI.MessageContainer.ErrorsList.CheckForAnyErrors(loc);
            }
        }
        //---------------------------------------------------------------------------------------------------------
        protected override void grid_CellUpdate(int rowIndex, int colIndex)
        {
            // Runs only when an update was scheduled; the flag is cleared in finally, so each
            // later update must be scheduled again.
            if (!isScheduledForUpdate)
                return;
            currentGrid.Columns[colIndex].AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCellsExceptHeader;
            try
            {
                if (rowIndex >= 0 && colIndex >= 0 && rowIndex < grid.Rows.Count && colIndex < grid.Columns.Count)
                {
                    // Only ExtendedDGVCell cells take the selection from sgListCopy; other cell
                    // types skip straight to clearing the list selection.
                    if (grid.Rows[rowIndex].Cells[colIndex].GetType() == typeof(ExtendedDGVCell))
                    {
                        ((ExtendedDGVCell)grid.Rows[rowIndex].Cells[colIndex]).SetSelected(sgListCopy.SelectedItems, sgListCopy.Items);

                        // For the three SG-list rows, the cell's selection is copied into the
                        // matching vars list at this column.
                        switch (rowIndex)
                        {
                            case (int)TransitPriorityRowNames.PriorityParent:
                                ParentPhase[colIndex] = GetCellValue(rowIndex, colIndex, grid);
                                break;
                            case (int)TransitPriorityRowNames.NoCallPriority:
                                NoCallPhase[colIndex] = GetCellValue(rowIndex, colIndex, grid);
                                break;
                            case (int)TransitPriorityRowNames.PriorityPhases:
                                PriorityPhase[colIndex] = GetCellValue(rowIndex, colIndex, grid);
                                break;
                        }
                    }

                    sgList.SelectedItems.Clear();
                }
            }
            catch { }
            finally
            {
                // Reached even when an exception was swallowed above, so the flag is always reset
                // and the message lists are always checked.
                isScheduledForUpdate = false;
                string loc = tableName + "::grid_CellUpdate(" + rowIndex + ", " + colIndex + ")";
                GUI.MessageContainer.WarningsList.CheckForAnyWarnings(loc);
                GUI.MessageContainer.ErrorsList.CheckForAnyErrors(loc);
            }
        }
        //---------------------------------------------------------------------------------------------------------
        public override string GetStoredValueAsString(int row, int col, bool ver)
        {
            // Rows without a case return this empty string.
            string retValue = "";
            // ver selects the current values (true) or the bVars snapshot (false).
            VarsTransitPriority v = ver ? vars : bVars;
            switch (row)
            {
                case (int)TransitPriorityRowNames.UseAsSG:
                    retValue = ConvertValToString(v.UseAsSG[col]);
                    break;
                case (int)TransitPriorityRowNames.PriorityParent:
                    // The SG lists are checked against Count before indexing; the fixed arrays are
                    // indexed directly.
                    if (v.ParentPhase.Count > col)
                        retValue = ConvertValToString(v.ParentPhase[col]);
                    break;
                case (int)TransitPriorityRowNames.NoCallPriority:
                    if (v.NoCallPhase.Count > col)
                        retValue = ConvertValToString(v.NoCallPhase[col]);
                    break;
                case (int)TransitPriorityRowNames.PriorityPhases:
                    if (v.PriorityPhase.Count > col)
                        retValue = ConvertValToString(v.PriorityPhase[col]);
                    break;
                case (int)TransitPriorityRowNames.PriotityMinGreen:
                    retValue = ConvertValToString(v.MinGreen[col]);
                    break;
                case (int)TransitPriorityRowNames.PriorityYellow:
                    retValue = ConvertValToString(v.Yellow[col]);
                    break;
                case (int)TransitPriorityRowNames.PriorityClearance:
                    retValue = ConvertValToString(v.RedClearance[col]);
                    break;
                case (int)TransitPriorityRowNames.AdvCallTime:
                    retValue = ConvertValToString(v.AdvancedCallTime[col]);
                    break;
                case (int)TransitPriorityRowNames.PriorityExtension:
                    retValue = ConvertValToString(v.Extension[col]);
                    break;
                // Call mode is returned as its numeric code, not the text shown in the grid.
                case (int)TransitPriorityRowNames.PriorityCallMode:
                    retValue = ConvertValToString(v.CallMode[col]);
                    break;
                case (int)TransitPriorityRowNames.Priority:
                    retValue = ConvertValToString(v.Priority[col]);
                    break;
                case (int)TransitPriorityRowNames.ReserviceSame:
                    retValue = ConvertValToString(v.ReserviceSame[col]);
                    break;
                case (int)TransitPriorityRowNames.ReserviceAll:
                    retValue = ConvertValToString(v.ReserviceAll[col]);
                    break;
            }
            return retValue;
        }
        //---------------------------------------------------------------------------------------------------------
        public bool parseUseAsSG(int value)
        {
            // Any positive value counts as in use, matching the 0 / i + 301 encoding of UseAsSG.
            if (value > 0)
                return true;
            return false;
        }
    }
}
