using System.Windows.Forms;

namespace RenreTor
{
    /// <summary>
    /// Queue detection data/grid that gets displayed in the GUI (16 queue detectors).
    /// The file holds the vehicle detector as its position in the Veh Detectors table
    /// (1-based, 0 = none); the grid shows that detector's number.
    /// </summary>
    public class QueueDetection : NodeTable
    {
        /// <summary>
        /// vars holds the live values; bVars is the last read or written state that revert goes
        /// back to.
        /// </summary>
        private VarsQueueDetection vars = new VarsQueueDetection();
        private VarsQueueDetection bVars = new VarsQueueDetection();
        private DataGridViewTextBoxColumn[] detectors = new DataGridViewTextBoxColumn[16];

        /// <summary>
        /// Initializes a new instance of the <see cref="QueueDetection"/> class.
        /// </summary>
        /// <param name="p">The panel to which the table is added.</param>
        /// <param name="mParent">The MainForm</param>
        public QueueDetection(Panel p, OBLENOR mParent)
            : base(p, mParent)
        {
            tableName = "Queue Detection";
            gridLabel.Text = "Queue Detectors";
            grid.Name = "queueGrid";
            grid.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.AllCellsExceptHeader;
        }

        /// <summary>
        /// Creates the 16 queue detector columns.
        /// </summary>
        protected override void addColumns()
        {
            // Column index 0-15 is the queue detector index into every vars array; headers show it
            // 1-based.
            for (int i = 0; i < 16; i++)
            {
                detectors[i] = new DataGridViewTextBoxColumn();
                detectors[i].HeaderText = "" + (i + 1);
                detectors[i].Name = "queue" + (i + 1);
                detectors[i].SortMode = DataGridViewColumnSortMode.NotSortable;
                detectors[i].Width = 38;
                detectors[i].MinimumWidth = 38;
                detectors[i].Resizable = DataGridViewTriState.False;
                columnsDisplayed++;
            }
            grid.Columns.AddRange(detectors);
        }

        /// <summary>
        /// Adds the rows in the order of <see cref="QueueDetectionRows"/>.
        /// </summary>
        protected override void addRows()
        {
            // Row order must match QueueDetectionRows, since row indexes are cast to that enum in
            // validateCell and GetValue.
            addTextRow("Veh. Detector Number", true);
            addTextRow("Delay On", true);
            addTextRow("Delay Off", true);
            addTextRow("Control", true);
            addTextRow("Action", true);
            addTextRow("Action Index", true);
        }

        /// <summary>
        /// The columns are queue detectors 1-16, not signal groups: their headers stay.
        /// </summary>
        public override void updateSG(int index, int SG) { }

        #region reading/writing

        /// <summary>
        /// Clears the table
        /// </summary>
        public override void clear()
        {
            if (!locked)
            {
                // The grid is only cleared when not already locked, but vars and bVars are cleared
                // either way.
                Lock();
                clear(grid);
                UnLock();
            }
            vars.clear();
            bVars.clear();
        }

        /// <summary>
        /// Reverts the table back to the last written and read instance of the table.
        /// </summary>
        public override void revert()
        {
            vars.Copy(bVars);
        }

        /// <summary>
        /// Reads the information into this instance of the table from the file.
        /// </summary>
        /// <param name="reader">The reader to read the file with.</param>
        public override void readFromFile(Reader reader)
        {
            clear();
            // Drops any edit in progress so it cannot be committed over the loaded values.
            grid.CancelEdit();
            vars.readFromFile(reader);
            // A zero value shows as an empty cell. The detector row shows the detector number, not
            // its stored position.
            for (int i = 0; i < 16; i++)
                for (int r = 0; r < grid.Rows.Count; r++)
                    grid.Rows[r].Cells[i].Value = CellText(GetValue(vars, r, i));
            bVars.Copy(vars);
        }

        /// <summary>
        /// Writes the table data to the writer.
        /// </summary>
        /// <param name="writer">The current instance of the Writer class.</param>
        /// <returns>Returns a boolean indicating whether or not the table should be written to the file.</returns>
        public override bool writeToFile(Writer writer)
        {
            // Saved before EndEdit, which can commit a pending edit through validateCell and
            // change vars.
            bVars.Copy(vars);
            grid.EndEdit();
            for (int i = 0; i < 16; i++)
            {
                int det = 0;
                getCell((int)QueueDetectionRows.DetectorNum, i, ref det);
                // The grid shows the detector number, but the file gets its 1-based position in
                // Veh Detectors, with 0 for none.
                vars.DetectorNumber[i] = GUI.VehDetectorsTable.getIndexFromDetector(det);
                getCell((int)QueueDetectionRows.DelayOn, i, ref vars.DelayOn[i]);
                getCell((int)QueueDetectionRows.DelayOff, i, ref vars.DelayOff[i]);
                getCell((int)QueueDetectionRows.Control, i, ref vars.ControlType[i]);
                getCell((int)QueueDetectionRows.Action, i, ref vars.Action[i]);
                getCell((int)QueueDetectionRows.ActionIdx, i, ref vars.ActionIndex[i]);
            }
            vars.writeToFile(writer);
            // Once written, this state becomes the revert point.
            bVars.Copy(vars);
            return true;
        }

        /// <summary>
        /// Writes the table data to the writer when the table is locked and not available for processing.
        /// </summary>
        /// <param name="writer">The current instance of the Writer class.</param>
        /// <returns>Returns a boolean indicating whether or not the table should be written to the file.</returns>
        public override bool writeDirectToFile(Writer writer)
        {
            vars.writeToFile(writer);
            return true;
        }
        #endregion

        #region validators
        /// <summary>
        /// Validates the edited cell: the detector number must be one of the Veh Detectors,
        /// the delays are 16-bit values, the others 8-bit values.
        /// </summary>
        /// <param name="rowIndex">the row index of the cell</param>
        /// <param name="colIndex">the column index of the cell</param>
        /// <param name="gr">the grid of the cell</param>
        protected override void validateCell(int rowIndex, int colIndex, DataGridViewExt gr)
        {
            // Guards against indexes outside the grid, such as -1 for header cells.
            if (rowIndex < 0 || rowIndex >= gr.Rows.Count || colIndex < 0 || colIndex >= gr.Columns.Count)
                return;

            double d = 0;
            getCell(rowIndex, colIndex, ref d);
            int val;
            switch ((QueueDetectionRows)rowIndex)
            {
                case QueueDetectionRows.DetectorNum:
                    // The detector number is limited to 0xffff (65535). Delays take the same
                    // 16-bit limit, and the other rows 255.
                    val = getIntValue(d, 0xffff);
                    vars.DetectorNumber[colIndex] = GUI.VehDetectorsTable.getIndexFromDetector(val);
                    // Position 0 means the number is not among the Veh Detectors, so the cell is
                    // cleared rather than showing an unknown detector.
                    if (vars.DetectorNumber[colIndex] == 0)
                        val = 0;
                    break;
                case QueueDetectionRows.DelayOn:
                    vars.DelayOn[colIndex] = val = getIntValue(d, 0xffff);
                    break;
                case QueueDetectionRows.DelayOff:
                    vars.DelayOff[colIndex] = val = getIntValue(d, 0xffff);
                    break;
                case QueueDetectionRows.Control:
                    vars.ControlType[colIndex] = val = getIntValue(d, 255);
                    break;
                case QueueDetectionRows.Action:
                    vars.Action[colIndex] = val = getIntValue(d, 255);
                    break;
                default:
                    // Covers ActionIdx and any row index past the named rows.
                    vars.ActionIndex[colIndex] = val = getIntValue(d, 255);
                    break;
            }
            // Writes the limited value back to the grid so it matches vars; 0 shows as empty.
            setMultipleCells(rowIndex, colIndex, CellText(val), gr);

            string debugMsg = "QueueDetection::validateCell(" + rowIndex + ", " + colIndex + ")";
            // Warnings and errors are re-checked after every validated edit.
            GUI.MessageContainer.WarningsList.CheckForAnyWarnings(debugMsg);
            GUI.MessageContainer.ErrorsList.CheckForAnyErrors(debugMsg);
        }
        #endregion

        /// <summary>
        /// Gets the cell text of the stored value.
        /// </summary>
        /// <param name="row">The row index.</param>
        /// <param name="col">The column index.</param>
        /// <param name="ver">Get the value from the actual vars <c>true</c> or the backup <c>false</c>.</param>
        /// <returns>the string of the stored value at the specified cell</returns>
        public override string GetStoredValueAsString(int row, int col, bool ver)
        {
            return ConvertValToString(GetValue(ver ? vars : bVars, row, col));
        }

        /// <summary>
        /// The value shown at a cell for the given vars (the detector number, not its position).
        /// </summary>
        private int GetValue(VarsQueueDetection v, int row, int col)
        {
            // The detector row converts the stored 1-based position back to the detector number;
            // the other rows return the stored value.
            switch ((QueueDetectionRows)row)
            {
                case QueueDetectionRows.DetectorNum: return GUI.VehDetectorsTable.getDetectorFromIndex(v.DetectorNumber[col]);
                case QueueDetectionRows.DelayOn: return v.DelayOn[col];
                case QueueDetectionRows.DelayOff: return v.DelayOff[col];
                case QueueDetectionRows.Control: return v.ControlType[col];
                case QueueDetectionRows.Action: return v.Action[col];
                default: return v.ActionIndex[col];
            }
        }

        /// <summary>
        /// Cell text of a value: empty for 0.
        /// </summary>
        private static string CellText(int v)
        {
            // For example, 0 gives "" and 12 gives "12".
            return v == 0 ? "" : "" + v;
        }
    }
}
