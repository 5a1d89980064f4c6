/*
 * Edits coordination priority settings for eight transit phases in a grid with four rows: vehicle
 * signal-group omits, pedestrian signal-group omits, priority mode and extend limit. The values
 * live in vars; readFromFile loads vars and pushes them into the grid, and writeToFile pulls the
 * grid back into vars before writing. bVars is a snapshot taken after each read and write, which
 * revert restores and GetStoredValueAsString can report instead of the current values. One shared
 * list box is refilled per row by setListBox, and grid_CellUpdate copies its selection into the
 * edited cell and the matching vars entry.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;

namespace RenreTor
{
    public class Coordination : DropDownNodeTable
    {
        //We could store ClassStructures in varsStruct and index by table name,
        //but it is simpler to expose them in the Upper Level tables
        public List<bool[]> VehiclePhaseOmits
        {
            get { return vars.VehiclePhaseOmits; }
            set { vars.VehiclePhaseOmits = value; }
        }

        public List<bool[]> PedPhaseOmits
        {
            get { return vars.PedPhaseOmits; }
            set { vars.PedPhaseOmits = value; }
        }

        public int[] PriorityMode
        {
            get { return vars.PriorityMode; }
            set { vars.PriorityMode = value; }
        }

        public int[] ExtendLimit
        {
            get { return vars.ExtendLimit; }
            set { vars.ExtendLimit = value; }
        }

        /// <summary>
        /// One column per transit phase, shown with headers 301 to 308.
        /// </summary>
        private ExtendedDGVColumn[] phases = new ExtendedDGVColumn[8];

        /// <summary>
        /// Field initializers run before the base constructor, so vars and bVars already exist if
        /// base-class code calls overrides such as clear during construction.
        /// </summary>
        public VarsCoordinationPriority vars = new VarsCoordinationPriority();

        /// <summary>
        /// Snapshot of vars, refreshed after every read and write, restored by revert and read by
        /// GetStoredValueAsString when ver is false.
        /// </summary>
        private VarsCoordinationPriority bVars = new VarsCoordinationPriority();
        

        public Coordination(Panel p, OBLENOR mParent)
            : base(p, mParent)
        {
            setupListBox(p, sgList);
            gridLabel.Text = "Coordination Priority";
            grid.TopLeftHeaderCell.Value = "Transit SG:";
            labelSize.Width = 120;
            grid.Name = "CoordPriorityGrid";
            grid.CellClick += new DataGridViewCellEventHandler(this.grid_CellClick);
            grid.CellEnter += new DataGridViewCellEventHandler(this.grid_CellEnter);
            grid.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.AllCellsExceptHeader;

            // The grid rows must already exist here, and ExtendLimit is indexed 0 to 7, so it must
            // hold at least eight entries.
            for (int i = 0; i < 8; ++i)
                grid.Rows[(int)CoordPriorityRowNames.CoordExtendLimit].Cells[i].Value = ExtendLimit[i];
        }

        /// <summary>
        /// The default label sits on the vehicle case, so any unrecognised header lists vehicle
        /// signal groups.
        /// </summary>
        protected override void setListBox(string rowHeader, int colIdx)
        {
            sgList.Items.Clear();
            sgList.SelectionMode = SelectionMode.One;
            switch (rowHeader)
            {
                case "Vehicle SG Omits":
                default:
                    // Each of the 16 slots becomes an item only when positive (shown as the
                    // number) or -1 (shown as D plus the slot number); for example -1 in slot 4
                    // gives "D5", and zero or other negatives add nothing.
                    for (int i = 0; i < 16; ++i)
                    {
                        if (sgNums[i] > 0)
                            sgList.Items.Add("" + sgNums[i]);
                        else if (sgNums[i] == -1)
                            sgList.Items.Add("D" + (i + 1));
                    }
                    // The map lets the list box relate its items back to the 16 slots, since
                    // skipped slots leave item positions and slot indexes out of step.
                    sgList.CollectionMap = sgNums;
                    sgList.SelectionMode = SelectionMode.MultiExtended;
                    break;
                case "Ped SG Omits":
                    for (int i = 0; i < 16; ++i)
                    {
                        if (pedsgNums[i] > 0)
                            sgList.Items.Add("" + pedsgNums[i]);
                        else if (pedsgNums[i] == -1)
                            sgList.Items.Add("D" + (i + 1));
                    }
                    sgList.CollectionMap = pedsgNums;
                    sgList.SelectionMode = SelectionMode.MultiExtended;
                    break;
                // Priority mode allows one choice and keeps SelectionMode.One from the start of
                // the method.
                case "Priority Mode":
                    sgList.Width = 100;
                    sgList.Items.Add("None");
                    sgList.Items.Add("Early / Extend");
                    sgList.Items.Add("Extend Only");
                    break;
            }
        }


        /// <summary>
        /// Maps the stored mode to its list text; any value outside 0 to 2 shows as "None", so a
        /// stored 5 reads back as 0 once the grid is saved.
        /// </summary>
        private string ParsePriorityMode(int mode)
        {
            switch (mode)
            {
                case 0:
                    return "None";
                case 1:
                    return "Early / Extend";
                case 2:
                    return "Extend Only";
                default:
                    return "None";
            }
        }


        /// <summary>
        /// Inverse of the integer overload; any unrecognised text, including an empty cell, becomes
        /// 0.
        /// </summary>
        private int ParsePriorityMode(string mode)
        {
            switch (mode)
            {
                case "None":
                    return 0;
                case "Early / Extend":
                    return 1;
                case "Extend Only":
                    return 2;
                default:
                    return 0;
            }
        }


        public override void readFromFile(Reader reader)
        {
            // Must precede vars.readFromFile, because clear also empties vars.
            clear(); //just to be safe
            grid.CancelEdit();
            vars.readFromFile(reader);

            for (int i = 0; i < 8; ++i) 
            {
                grid.Rows[(int)CoordPriorityRowNames.CoordExtendLimit].Cells[i].Value = ExtendLimit[i];
                // Loads the priority-mode choices into the list box before each priority cell is
                // set.
                setListBox(grid.Rows[(int)CoordPriorityRowNames.CoordPriorityRow].HeaderCell.Value.ToString(), i);
                grid.Rows[(int)CoordPriorityRowNames.CoordPriorityRow].Cells[i].Value = ParsePriorityMode(PriorityMode[i]);
            }

            // The list box is refilled with the matching signal groups just before each omit row
            // is filled from vars.
            setListBox(grid.Rows[(int)CoordPriorityRowNames.CoordPedPhaseRow].HeaderCell.Value.ToString(), 0);
            setPedValue((int)CoordPriorityRowNames.CoordPedPhaseRow, PedPhaseOmits, 8);

            setListBox(grid.Rows[(int)CoordPriorityRowNames.CoordVehPhaseRow].HeaderCell.Value.ToString(), 0);
            setValue((int)CoordPriorityRowNames.CoordVehPhaseRow, VehiclePhaseOmits, 8);
            // Makes the values just loaded the baseline that revert returns to.
            bVars.Copy(vars);
        }

        public override bool writeToFile(Writer writer)
        {
            bVars.Copy(vars);
            // Commits any cell still being edited so the reads below see it.
            grid.EndEdit();

            for (int i = 0; i < 8; ++i)
            {
                string value = "";

                // Passing the array element by ref writes the cell value straight into
                // vars.ExtendLimit.
                getCell((int)CoordPriorityRowNames.CoordExtendLimit, i, ref ExtendLimit[i]);
                getCell((int)CoordPriorityRowNames.CoordPriorityRow, i, ref value);
                PriorityMode[i] = ParsePriorityMode(value);
            }

            PedPhaseOmits = GetPedValue((int)CoordPriorityRowNames.CoordPedPhaseRow, 8);
            VehiclePhaseOmits = GetValue((int)CoordPriorityRowNames.CoordVehPhaseRow, 8);

            vars.writeToFile(writer);
            // After writing, the saved values become the new revert baseline.
            bVars.Copy(vars);
            return true;
        }

        /// <summary>
        /// Writes vars as they stand, without pulling anything from the grid first.
        /// </summary>
        public override bool writeDirectToFile(Writer writer)
        {
            vars.writeToFile(writer);
            return true;
        }

        protected override void addColumns()
        {
            for (int i = 0; i < 8; ++i)
            {
                phases[i] = new ExtendedDGVColumn();
                phases[i].HeaderText = "" + (i + 301);
                phases[i].Name = "TransitPhase" + (i + 1);
                phases[i].SortMode = DataGridViewColumnSortMode.NotSortable;
                phases[i].Width = 38;
                phases[i].MinimumWidth = 38;
                phases[i].Resizable = DataGridViewTriState.False;
                // Counts each added column in the base class's columnsDisplayed total.
                columnsDisplayed++;
            }
            DataGridViewColumn[] temp = { phases[0], phases[1], phases[2], phases[3], phases[4], //Transit Phases
                                          phases[5], phases[6], phases[7] };
            grid.Columns.AddRange(temp);
        }

        protected override void addRows()
        {
            // Rows are added in this order, so the CoordPriorityRowNames values used elsewhere
            // must match it.
            addTextRow("Vehicle SG Omits", false);
            addTextRow("Ped SG Omits", false);
            addTextRow("Priority Mode", false);
            addTextRow("Extend Limit", true);
            for (int i = 0; i < grid.Columns.Count; ++i)
                grid.Rows[(int)CoordPriorityRowNames.CoordPriorityRow].Cells[i].Value = "None";

        }

        public override void clear()
        {
            // vars and bVars are reset even when the grid is locked; only the grid reset is
            // skipped then.
            vars.clear();
            bVars.clear();
            if (locked)
                return;
            Lock();
            clear(grid);

            for (int i = 0; i < grid.Columns.Count; ++i)
            {
                grid.Rows[(int)CoordPriorityRowNames.CoordPriorityRow].Cells[i].Value = "None";
                // Shows the extend limits just reset by vars.clear, so ExtendLimit needs an entry
                // for every grid column.
                grid.Rows[(int)CoordPriorityRowNames.CoordExtendLimit].Cells[i].Value = ExtendLimit[i];
            }

            UnLock();
        }

        public override void revert()
        {
            vars.Copy(bVars);
        }

        public override void updateSG(int index, int SG)
        {
            // Keeps the old number so each vehicle-omit cell can swap its reference from previous
            // to SG for this slot; every cell in that row must be an ExtendedDGVCell or the cast
            // throws.
            int previous = sgNums[index];
            sgNums[index] = SG;

            //update row 0, since previous and new values are both easily determinable
            for (int i = 0; i < grid.Columns.Count; ++i)
                ((ExtendedDGVCell)grid.Rows[(int)CoordPriorityRowNames.CoordVehPhaseRow].Cells[i]).validate(previous, SG, index);

        }

        protected override void validateCell(int rowIndex, int colIndex, DataGridViewExt gr)
        {
            if (rowIndex < 0 || rowIndex >= gr.Rows.Count || colIndex < 0 || colIndex >= gr.Columns.Count)
                return;

            string val = "";

            // A zero limit is stored as 0 but shown as an empty cell; typing 12 stores 12 and
            // shows "12".
            if (rowIndex == (int)CoordPriorityRowNames.CoordExtendLimit) //convert empty to 0
            {
                double cell = 0;
                getCell(rowIndex, colIndex, ref cell);
                int x = getIntValue(cell, 255);

                if (x != 0)
                    val = "" + x;

                ExtendLimit[colIndex] = x;
                setMultipleCells(rowIndex, colIndex, val, gr);
            }
            else
                setMultipleCells(rowIndex, colIndex, gr.Rows[rowIndex].Cells[colIndex].Value, gr);

            // Location text such as "CoordinationPriority::validateCell(3, 2)" tags any warnings
            // or errors raised by the update.
            string location = "CoordinationPriority::validateCell(" + rowIndex + ", " + colIndex + ")";
            GUI.MessageContainer.WarningsList.CheckForAnyWarnings(location);
            GUI.MessageContainer.ErrorsList.CheckForAnyErrors(location);
        }

        protected override void grid_CellUpdate(int rowIndex, int colIndex)
        {
            // Runs only once an update has been scheduled; the finally block clears that flag,
            // including after the early bounds return.
            if (isScheduledForUpdate == false)
                return;

            currentGrid.Columns[colIndex].AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCellsExceptHeader;

            try
            {
                if ((rowIndex < 0) || (colIndex < 0) || (rowIndex >= grid.Rows.Count) || (colIndex >= grid.Columns.Count))
                    return;

                // Matches the exact type only, so cells of a derived type are not updated.
                if (grid.Rows[rowIndex].Cells[colIndex].GetType() == typeof(ExtendedDGVCell))
                {
                    ((ExtendedDGVCell)grid.Rows[rowIndex].Cells[colIndex]).SetSelected(sgListCopy.SelectedItems, sgListCopy.Items);

                    string val = "";

                    // The extend-limit row has no case here; validateCell keeps ExtendLimit in
                    // step instead.
                    switch (rowIndex)
                    {
                        case (int)CoordPriorityRowNames.CoordVehPhaseRow:
                            VehiclePhaseOmits[colIndex] = GetCellValue(rowIndex, colIndex, grid);
                            break;
                        case (int)CoordPriorityRowNames.CoordPedPhaseRow:
                            PedPhaseOmits[colIndex] = GetPedCellValue(rowIndex, colIndex, grid);
                            break;
                        case (int)CoordPriorityRowNames.CoordPriorityRow:
                            getCell(rowIndex, colIndex, ref val);
                            PriorityMode[colIndex] = ParsePriorityMode(val);
                            break;
                    }
                }

                // Clears the selection so the next cell starts with nothing chosen.
                sgList.SelectedItems.Clear();
            }
            catch (Exception)
            {
            }
            finally
            {
                isScheduledForUpdate = false;
                string location = tableName + "::grid_CellUpdate(" + rowIndex + ", " + colIndex + ")";
                GUI.MessageContainer.WarningsList.CheckForAnyWarnings(location);
                GUI.MessageContainer.ErrorsList.CheckForAnyErrors(location);
            }
        }

        /// <summary>
        /// Pedestrian counterpart of updateSG, working on pedsgNums and the ped-omit row.
        /// </summary>
        public void updatePedSG(int index, int SG)
        {
            int previous = pedsgNums[index];
            pedsgNums[index] = SG;

            //update row 1, since previous and new values are both easily determinable
            for (int i = 0; i < grid.Columns.Count; ++i)
                ((ExtendedDGVCell)grid.Rows[(int)CoordPriorityRowNames.CoordPedPhaseRow].Cells[i]).validate(previous, SG, index);

        }

        public override string GetStoredValueAsString(int row, int col, bool ver)
        {
            string result = "";
            // ver true reads the current values, false the snapshot in bVars.
            VarsCoordinationPriority s = ver ? vars : bVars;

            switch (row)
            {
                case (int)CoordPriorityRowNames.CoordVehPhaseRow:
                    // Omit lists are bounds-checked against col, so a short list yields an empty
                    // string; any other row index also returns empty.
                    if (s.VehiclePhaseOmits.Count > col)
                    {
                        result = ConvertValToString(s.VehiclePhaseOmits[col]);
                    }
                    break;
                case (int)CoordPriorityRowNames.CoordPedPhaseRow:
                    if (s.PedPhaseOmits.Count > col)
                    {
                        result = ConvertValToString(s.PedPhaseOmits[col]);
                    }
                    break;
                case (int)CoordPriorityRowNames.CoordPriorityRow:
                    result = ConvertValToString(s.PriorityMode[col]);
                    break;
                case (int)CoordPriorityRowNames.CoordExtendLimit:
                    result = ConvertValToString(s.ExtendLimit[col]);
                    break;
            }
            return result;
        }
    }
}
