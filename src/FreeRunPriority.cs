/*
 * Edits free-running transit priority settings for eight transit phase columns in a grid, backed
 * by a VarsFreeRunPriority record. readFromFile loads that record and pushes each value into the
 * grid. Cell edits flow back through grid_CellUpdate and validateCell, and writeToFile pulls every
 * cell into the record before serializing it. The paired ParsePriorityMode and
 * ParseFreeRecoveryMode overloads convert between dropdown text and stored integers. A second
 * record, bVars, holds the state from the last load or save so that revert and
 * GetStoredValueAsString can reach it.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace RenreTor
{
    public class FreeRunPriority : DropDownNodeTable
    {
        #region Properties

        /// <summary>
        /// Each of these properties reads and writes the live vars record, never bVars, so
        /// assigning one replaces the array or list held there and changes what writeToFile
        /// serializes.
        /// </summary>
        public List<bool[]> VehiclePhaseOmits
        {
            get
            {
                return vars.VehiclePhaseOmits;
            }
            set
            {
                vars.VehiclePhaseOmits = value;
            }
        }

        public List<bool[]> PedPhaseOmits
        {
            get
            {
                return vars.PedPhaseOmits;
            }
            set
            {
                vars.PedPhaseOmits = value;
            }
        }

        public int[] PriorityMode
        {
            get
            {
                return vars.PriorityMode;
            }
            set
            {
                vars.PriorityMode = value;
            }
        }

        public int[] ExtendLimit
        {
            get
            {
                return vars.ExtendLimit;
            }
            set
            {
                vars.ExtendLimit = value;
            }
        }

        public int[] FreeRecovery
        {
            get
            {
                return vars.FreeRecovery;
            }
            set
            {
                vars.FreeRecovery = value;
            }
        }

        #endregion

        /// <summary>
        /// One column per transit phase; addColumns fills all eight before adding them to the grid
        /// in a single AddRange.
        /// </summary>
        private ExtendedDGVColumn[] phases = new ExtendedDGVColumn[8];
        /// <summary>
        /// Working record that grid edits update and writeToFile serializes.
        /// </summary>
        public VarsFreeRunPriority vars = new VarsFreeRunPriority();
        /// <summary>
        /// Snapshot of vars taken after loading and after saving; revert copies it back, and
        /// GetStoredValueAsString reads it when ver is false.
        /// </summary>
        private VarsFreeRunPriority bVars = new VarsFreeRunPriority();

        public FreeRunPriority(Panel p, OBLENOR mParent) : base(p, mParent)
        {
            setupListBox(p, sgList);
            gridLabel.Text = "Free Running Priority";
            labelSize.Width = 120;
            this.grid.Name = "FreeRunPriorityGrid";

            grid.TopLeftHeaderCell.Value = "Transit SG:";

            grid.CellClick += new DataGridViewCellEventHandler(grid_CellClick);
            grid.CellEnter += new DataGridViewCellEventHandler(grid_CellEnter);
            grid.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.AllCellsExceptHeader;
        }

        /// <summary>
        /// Refills the shared sgList with the choices for the row named by rowHeader; colIdx is not
        /// used. Every call clears the previous items, so the list always matches the last row
        /// asked for. Omit rows allow several selections, while the mode rows allow one.
        /// </summary>
        protected override void setListBox(string rowHeader, int colIdx)
        {
            sgList.Items.Clear();
            sgList.SelectionMode = SelectionMode.One;
            switch (rowHeader)
            {

                case "Priority Mode":
                    sgList.Width = 100;
                    sgList.Items.Add("None");
                    sgList.Items.Add("Early / Extend");
                    sgList.Items.Add("Extend Only");
                    break;
                case "Ped SG Omits":
                    sgList.SelectionMode = SelectionMode.MultiExtended;

                    // A slot holding a positive number is listed by that number, a slot holding -1
                    // as D plus its one-based position, and any other value is skipped; for
                    // example pedsgNums[2] = -1 gives D3.
                    for (int c = 0; c < 16; c++)
                    {
                        if (pedsgNums[c] > 0)
                            sgList.Items.Add("" + pedsgNums[c]);
                        else if (pedsgNums[c] == -1)
                            sgList.Items.Add("D" + (c + 1));
                    }
                    // CollectionMap is set to the same array the items came from; because skipped
                    // slots leave no item, item positions can differ from array indices.
                    sgList.CollectionMap = pedsgNums;
                    break;
                case "Recovery Mode":
                    sgList.Width = 80;
                    sgList.Items.Add("Normal");
                    sgList.Items.Add("Service Omit");
                    break;
                // Any other header, including Vehicle SG Omits, lists vehicle signal groups from
                // sgNums with the same rules as the ped row.
                default:
                    sgList.SelectionMode = SelectionMode.MultiExtended;

                    for (int c = 0; c < 16; c++)
                    {
                        if (sgNums[c] > 0)
                            sgList.Items.Add("" + sgNums[c]);
                        else if (sgNums[c] == -1)
                            sgList.Items.Add("D" + (c + 1));
                    }
                    sgList.CollectionMap = sgNums;
                    break;
            }
        }

        /// <summary>
        /// Maps a stored priority mode to dropdown text: 0 None, 1 Early / Extend, 2 Extend Only.
        /// Any other number, such as 5 or -1, shows as None.
        /// </summary>
        private string ParsePriorityMode(int i)
        {
            switch (i)
            {
                case 0:
                    {
                        return "None";
                    }
                case 1:
                    {
                        return "Early / Extend";
                    }
                case 2:
                    {
                        return "Extend Only";
                    }
                default:
                    return "None";
            }
        }

        /// <summary>
        /// Inverse of the int overload. Text outside the three items, including an empty string,
        /// gives 0, so a blank cell saves as None.
        /// </summary>
        private int ParsePriorityMode(string i)
        {
            switch (i)
            {
                case "None":
                    {
                        return 0;
                    }
                case "Early / Extend":
                    {
                        return 1;
                    }
                case "Extend Only":
                    {
                        return 2;
                    }
                default:
                    return 0;
            }
        }

        /// <summary>
        /// Clears both records and the grid, discards any edit in progress, reads vars, then
        /// mirrors every field into the grid. bVars is copied last, so it equals the freshly loaded
        /// state.
        /// </summary>
        public override void readFromFile(Reader reader)
        {
            clear();
            grid.CancelEdit();
            vars.readFromFile(reader);
            for (int i = 0; i < 8; i++)
            {
                grid.Rows[(int)FreeRunPriorityRowNames.FreeRunExtendLimit].Cells[i].Value = ExtendLimit[i];
                // The list is refilled for the row before its cell is assigned, so the text placed
                // there is one of that row's items.
                setListBox(grid.Rows[(int)FreeRunPriorityRowNames.FreeRunPriorityRow].HeaderCell.Value.ToString(), i);
                grid.Rows[(int)FreeRunPriorityRowNames.FreeRunPriorityRow].Cells[i].Value = ParsePriorityMode(PriorityMode[i]);
                setListBox(grid.Rows[(int)FreeRunPriorityRowNames.FreeRecovery].HeaderCell.Value.ToString(), i);
                grid.Rows[(int)FreeRunPriorityRowNames.FreeRecovery].Cells[i].Value = ParseFreeRecoveryMode(FreeRecovery[i]);
            }
            // Each omit row is filled for all columns in one call after the per-column loop; the
            // column argument 0 is ignored by setListBox.
            setListBox(grid.Rows[(int)FreeRunPriorityRowNames.FreeRunPedPhaseRow].HeaderCell.Value.ToString(), 0);
            setPedValue((int)FreeRunPriorityRowNames.FreeRunPedPhaseRow, PedPhaseOmits, 8);

            setListBox(grid.Rows[(int)FreeRunPriorityRowNames.FreeRunVehPhaseRow].HeaderCell.Value.ToString(), 0);
            setValue((int)FreeRunPriorityRowNames.FreeRunVehPhaseRow, VehiclePhaseOmits, 8);
            bVars.Copy(vars);
        }

        /// <summary>
        /// bVars is synced both before and after the grid is read, and the final copy makes the
        /// backup match exactly what was written. EndEdit commits a cell still being edited so that
        /// its value is included.
        /// </summary>
        public override bool writeToFile(Writer writer)
        {
            bVars.Copy(vars);
            grid.EndEdit();
            for (int colIdx = 0; colIdx < 8; colIdx++)
            {
                string val = "";
                // Reads the cell by reference straight into the ExtendLimit element held in vars.
                getCell((int)FreeRunPriorityRowNames.FreeRunExtendLimit, colIdx, ref ExtendLimit[colIdx]);
                // val is reused for the priority text and then the recovery text of the same
                // column.
                getCell((int)FreeRunPriorityRowNames.FreeRunPriorityRow, colIdx, ref val);

                PriorityMode[colIdx] = ParsePriorityMode(val);
                getCell((int)FreeRunPriorityRowNames.FreeRecovery, colIdx, ref val);
                FreeRecovery[colIdx] = ParseFreeRecoveryMode(val);
            }
            // The omit rows are rebuilt from the grid and assigned through the properties,
            // replacing the lists in vars.
            PedPhaseOmits = GetPedValue((int)FreeRunPriorityRowNames.FreeRunPedPhaseRow, 8);
            VehiclePhaseOmits = GetValue((int)FreeRunPriorityRowNames.FreeRunVehPhaseRow, 8);

            vars.writeToFile(writer);
            bVars.Copy(vars);
            return true;
        }

        /// <summary>
        /// Serializes vars as it stands, without reading the grid or updating bVars.
        /// </summary>
        public override bool writeDirectToFile(Writer writer)
        {
            vars.writeToFile(writer);
            return true;
        }

        protected override void addColumns()
        {
            for (int idx = 0; idx < 8; ++idx)
            {
                this.phases[idx] = new ExtendedDGVColumn();
                // Headers read 301 to 308, while names run TransitPhase1 to TransitPhase8; idx 0
                // gives 301 and TransitPhase1.
                this.phases[idx].HeaderText = (idx + 301).ToString();
                this.phases[idx].Name = "TransitPhase" + (idx + 1);
                this.phases[idx].SortMode = DataGridViewColumnSortMode.NotSortable;
                this.phases[idx].Width = 38;
                this.phases[idx].MinimumWidth = 38;
                this.phases[idx].Resizable = DataGridViewTriState.False;
                columnsDisplayed++;
            }
            grid.Columns.AddRange(phases);
        }

        protected override void addRows()
        {
            // Elsewhere, rows are addressed by casting FreeRunPriorityRowNames values, so this add
            // order decides which row each of those values reaches.
            addTextRow("Vehicle SG Omits", false);
            addTextRow("Ped SG Omits", false);
            addTextRow("Priority Mode", false);
            addTextRow("Recovery Mode", false);
            addTextRow("Extend Limit", true);

            // Seeds the two mode rows with the text for 0 and the extend row with whatever vars
            // currently holds.
            for (int i = 0; i < grid.Columns.Count; ++i)
            {
                grid.Rows[(int)FreeRunPriorityRowNames.FreeRunPriorityRow].Cells[i].Value = "None";
                grid.Rows[(int)FreeRunPriorityRowNames.FreeRecovery].Cells[i].Value = "Normal";
                grid.Rows[(int)FreeRunPriorityRowNames.FreeRunExtendLimit].Cells[i].Value = ExtendLimit[i];
            }
        }

        /// <summary>
        /// Both records are cleared on every call, but the grid is reset only when it is not
        /// locked. Lock and UnLock bracket the reset, and the early return while locked leaves the
        /// grid untouched.
        /// </summary>
        public override void clear()
        {
            vars.clear();
            bVars.clear();
            if (locked) return;
            Lock();

            clear(grid);

            for (int i = 0; i < grid.Columns.Count; ++i)
            {
                grid.Rows[(int)FreeRunPriorityRowNames.FreeRunPriorityRow].Cells[i].Value = "None";
                grid.Rows[(int)FreeRunPriorityRowNames.FreeRecovery].Cells[i].Value = "Normal";
                grid.Rows[(int)FreeRunPriorityRowNames.FreeRunExtendLimit].Cells[i].Value = ExtendLimit[i];
            }
            UnLock();
        }

        /// <summary>
        /// Restores only the data record from the backup; the grid is not repainted here.
        /// </summary>
        public override void revert()
        {
            vars.Copy(bVars);
        }

        /// <summary>
        /// Reads the old number for slot index before overwriting it. Then each vehicle omit cell
        /// gets the old number, the new number and the slot to reconcile.
        /// </summary>
        public override void updateSG(int index, int SG)
        {
            int origNum = sgNums[index];
            sgNums[index] = SG;
            // Every cell in this row is cast to ExtendedDGVCell, so a cell of another type would
            // throw here.
            for (int i = 0; i < grid.Columns.Count; i++)
                ((ExtendedDGVCell)grid.Rows[(int)FreeRunPriorityRowNames.FreeRunVehPhaseRow].Cells[i]).validate(origNum, SG, index);
        }

        protected override void validateCell(int rowIndex, int colIndex, DataGridViewExt gr)
        {
            // Out-of-range indexes return before any warning or error check runs.
            if (rowIndex < 0 || rowIndex >= gr.Rows.Count ||
                colIndex < 0 || colIndex >= gr.Columns.Count)
                return;

            string value = "";

            switch (rowIndex)
            {
                case (int)FreeRunPriorityRowNames.FreeRunExtendLimit:
                    {
                        double result = 0;
                        getCell(rowIndex, colIndex, ref result);
                        // getIntValue receives the number read together with 255. A result of 0
                        // leaves value empty, so the cell shows blank rather than 0, yet 0 is
                        // still stored in ExtendLimit.
                        int iVal = getIntValue(result, 255);
                        if (iVal != 0) value = "" + iVal;
                        ExtendLimit[colIndex] = iVal;

                        setMultipleCells(rowIndex, colIndex, value, gr);
                        break;
                    }
                default:
                    // Other rows pass their current cell value unchanged to setMultipleCells.
                    setMultipleCells(rowIndex, colIndex, gr.Rows[rowIndex].Cells[colIndex].Value, gr);
                    break;
            }

            // The name carries the row and column, for example FreeRunPriority::validateCell(4,
            // 2), and both lists are checked under it.
            string messageName = "FreeRunPriority::validateCell(" + rowIndex + ", " + colIndex + ")";

            GUI.MessageContainer.WarningsList.CheckForAnyWarnings(messageName);
            GUI.MessageContainer.ErrorsList.CheckForAnyErrors(messageName);
        }

        protected override void grid_CellUpdate(int rowIndex, int colIndex)
        {
            // When no update is scheduled, the method returns without touching the flag. Otherwise
            // the finally block clears the flag whether the work succeeds, throws or is skipped by
            // the bounds test.
            if (!isScheduledForUpdate) return;

            currentGrid.Columns[colIndex].AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCellsExceptHeader;

            try
            {
                if (rowIndex >= 0 && colIndex >= 0 && rowIndex < grid.Rows.Count && colIndex < grid.Columns.Count)
                {
                    // Only ExtendedDGVCell cells take the list selection. For them, the selection
                    // from sgListCopy is applied first and then decoded back into vars for the row
                    // that was edited.
                    if (grid.Rows[rowIndex].Cells[colIndex].GetType() == typeof(ExtendedDGVCell))
                    {
                        ((ExtendedDGVCell)grid.Rows[rowIndex].Cells[colIndex]).SetSelected(sgListCopy.SelectedItems, sgListCopy.Items);

                        string value = "";
                        switch (rowIndex)
                        {
                            case (int)FreeRunPriorityRowNames.FreeRunVehPhaseRow:
                                // The omit rows store one bool array per column, built from the
                                // cell.
                                VehiclePhaseOmits[colIndex] = GetCellValue(rowIndex, colIndex, grid);
                                break;
                            case (int)FreeRunPriorityRowNames.FreeRunPedPhaseRow:
                                PedPhaseOmits[colIndex] = GetPedCellValue(rowIndex, colIndex, grid);
                                break;
                            // The mode rows go from text to number through the Parse helpers, so
                            // unrecognised text stores 0.
                            case (int)FreeRunPriorityRowNames.FreeRunPriorityRow:
                                getCell(rowIndex, colIndex, ref value);

                                PriorityMode[colIndex] = ParsePriorityMode(value);
                                break;
                            case (int)FreeRunPriorityRowNames.FreeRecovery:
                                getCell(rowIndex, colIndex, ref value);
                                FreeRecovery[colIndex] = ParseFreeRecoveryMode(value);
                                break;
                        }
                    }
                    // The live list's selection is cleared for any in-range cell, whatever its
                    // type.
                    sgList.SelectedItems.Clear();
                }
            }
            catch
            {
            }
            finally
            {
                isScheduledForUpdate = false;
                string messageName = tableName + "::grid_CellUpdate(" + rowIndex + ", " + colIndex + ")";

                GUI.MessageContainer.WarningsList.CheckForAnyWarnings(messageName);
                GUI.MessageContainer.ErrorsList.CheckForAnyErrors(messageName);
            }
        }

        #region Ped Safety

        /// <summary>
        /// Pedestrian counterpart of updateSG, working on pedsgNums and the ped omit row, with the
        /// same cast requirement on each cell.
        /// </summary>
        public void updatePedSG(int index, int SG)
        {
            int origNum = pedsgNums[index];
            pedsgNums[index] = SG;
            for (int i = 0; i < grid.Columns.Count; i++)
                ((ExtendedDGVCell)grid.Rows[(int)FreeRunPriorityRowNames.FreeRunPedPhaseRow].Cells[i]).validate(origNum, SG, index);
        }

        #endregion

        /// <summary>
        /// 0 gives Normal and 1 gives Service Omit; any other number falls through to Normal.
        /// </summary>
        private string ParseFreeRecoveryMode(int i)
        {
            switch (i)
            {
                case 0:
                    {
                        return "Normal";
                    }
                case 1:
                    {
                        return "Service Omit";
                    }
            }

            return "Normal";
        }

        /// <summary>
        /// Unknown text, including an empty string, maps to 0, which is Normal.
        /// </summary>
        private int ParseFreeRecoveryMode(string i)
        {
            switch (i)
            {
                case "Normal":
                    {
                        return 0;
                    }
                case "Service Omit":
                    {
                        return 1;
                    }
                default:
                    return 0;
            }
        }

        /// <summary>
        /// ver true reads the live vars, and false reads the bVars backup. The omit rows check the
        /// list length and return empty text for a column past its end, while the array rows index
        /// directly. An unknown row gives an empty string.
        /// </summary>
        public override string GetStoredValueAsString(int row, int col, bool ver)
        {
            string value = "";

            VarsFreeRunPriority currentVars = ver ? vars : bVars;

            switch (row)
            {
                case (int)FreeRunPriorityRowNames.FreeRunVehPhaseRow: // Vehicle SG Omits
                    if (currentVars.VehiclePhaseOmits.Count > col)
                    {
                        value = ConvertValToString(currentVars.VehiclePhaseOmits[col]);
                    }
                    break;

                case (int)FreeRunPriorityRowNames.FreeRunPedPhaseRow: // Ped SG Omits
                    if (currentVars.PedPhaseOmits.Count > col)
                    {
                        value = ConvertValToString(currentVars.PedPhaseOmits[col]);
                    }
                    break;

                case (int)FreeRunPriorityRowNames.FreeRunPriorityRow: // Priority Mode
                    value = ConvertValToString(currentVars.PriorityMode[col]);
                    break;

                case (int)FreeRunPriorityRowNames.FreeRecovery:
                    value = ConvertValToString(currentVars.FreeRecovery[col]);
                    break;

                case (int)FreeRunPriorityRowNames.FreeRunExtendLimit:
                    value = ConvertValToString(currentVars.ExtendLimit[col]);
                    break;

                default:
                    break;
            }
            return value;
        }
    }
}
