using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace RenreTor
{
    /// <summary>
    /// Popup page for additional vars in RBC file
    /// </summary>
    public class Advanced : NodeTable
    {
        /// <summary>
        /// Optional. When set, edits to some timing rows refresh its RingBarrier view. Every use
        /// checks both patt and patt.RingBarrier for null.
        /// </summary>
        private Pattern patt = null;
        /// <summary>
        /// Working values edited through the grid. The public array properties below return these
        /// arrays themselves, so writing an element through a property changes vars in place.
        /// </summary>
        private VarsAdvanced vars = new VarsAdvanced();
        /// <summary>
        /// Baseline snapshot taken after every read and full write. revert copies it back into
        /// vars, and GetStoredValueAsString reads it when ver is false.
        /// </summary>
        private VarsAdvanced bVars = new VarsAdvanced();
        // THIS AIN'T PRETTY BUT IT NEEDS TO BE DONE...
        private DataGridViewTextBoxColumn[] phases = new DataGridViewTextBoxColumn[16];

        /// <summary>
        /// Initialize internal slats below panel and mParent specified
        /// </summary>
        /// <param name="p">Panel control that will house this "page"</param>
        /// <param name="mParent">RBC form that houses this panel Following the
        /// pattern of other classes all the "setting" of data is done through this object.
        /// Because of that this parameter is required</param>
        public Advanced(Panel p, OBLENOR mParent)
            : base(p, mParent)
        {
            gridLabel.Text = "Advanced";
            grid.Name = "advancedGrid";
            // THE CONTROLLER DOES NOT LISTEN TO WHAT COLUMNS DISPLAY AS HEADERS AS IT TREATS THEM AS
            // NUMERIC COLUMNS, SO CHANGING THE GUI FORMAT IS DIFFICULT.  PLEASE DO NOT ATTEMPT TO
            // CHANGE THE COLUMN HEADERS WITHOUT CONSULTING THE CODE FIRST

            // We are goin to need to find cell click events
            grid.CellEnter += new DataGridViewCellEventHandler(grid_CellEnter);
        }

        /// <summary>
        /// Encapsulation of the VarAdvanced object Max2 (maximum time for phases available
        /// in unit during tt=2...pretty much only useful in ring and barrier mode)
        /// </summary>
        public double[] Max2
        {
            // Getters hand out the live array from vars, not a copy. Setters swap the array inside
            // vars and leave bVars untouched.
            get { return vars.Max2; }
            set { vars.Max2 = value; }
        }

        /// <summary>
        /// Max3 (maximum time for phases available in unit during tt=3...pretty much only
        /// useful in ring and barrier mode)
        /// </summary>
        public double[] Max3
        {
            get { return vars.Max3; }
            set { vars.Max3 = value; }
        }

        /// <summary>
        /// Maximum amount of extension for phases available in unit
        /// </summary>
        public double[] MaxExt
        {
            get { return vars.MaxExt; }
            set { vars.MaxExt = value; }
        }

        /// <summary>
        /// Amount of added gree to initial gap intervals
        /// </summary>
        public double[] AddedInitial
        {
            get { return vars.AddedInitial; }
            set { vars.AddedInitial = value; }
        }

        /// <summary>
        /// Maximum amount of time to hold an initial interval due to extended max add unit or
        /// restricted cars waiting at stop line when max time is reached and first interval still active
        /// </summary>
        public double[] MaxInitial
        {
            get { return vars.MaxInitial; }
            set { vars.MaxInitial = value; }
        }

        /// <summary>
        /// Minimum gap allowed for phases available in unit
        /// </summary>
        public double[] MinGap
        {
            get { return vars.MinGap; }
            set { vars.MinGap = value; }
        }

        /// <summary>
        /// Has something to do with reducing the minimum gap time
        /// </summary>
        public double[] ReduceAfter
        {
            get { return vars.ReduceAfter; }
            set { vars.ReduceAfter = value; }
        }

        /// <summary>
        /// Has something to do with reducing the minimum gap time
        /// </summary>
        public double[] TTReduce
        {
            get { return vars.TTReduce; }
            set { vars.TTReduce = value; }
        }

        /// <summary>
        /// Delayed walk time
        /// </summary>
        public double[] DelayWalk
        {
            get { return vars.DelayWalk; }
            set { vars.DelayWalk = value; }
        }

        /// <summary>
        /// Flag to allow pedestrian walk time to expand past the prescribed time if conflicting traffic
        /// is waiting
        /// </summary>
        public bool[] WalkExpand
        {
            get { return vars.WalkExpand; }
            set { vars.WalkExpand = value; }
        }

        /// <summary>
        /// Flag to alow the phases walk time to remain active waiting for conflicting traffic to arrive
        /// </summary>
        public bool[] WalkRest
        {
            get { return vars.WalkRest; }
            set { vars.WalkRest = value; }
        }

        /// <summary>
        /// Flag to allow pedestrian actuations to recycle their pedestrian clearance time instead of going
        /// through pedestrian clearance again
        /// </summary>
        public bool[] PedRecycle
        {
            get { return vars.PedRecycle; }
            set { vars.PedRecycle = value; }
        }

        /// <summary>
        /// Flag to allow pedestrians to "scramble" when a combination of barriers and rings cycle back
        /// into a phase that is progressing through its pedestrian timing.
        /// </summary>
        public bool[] PedScramble
        {
            get { return vars.PedScramble; }
            set { vars.PedScramble = value; }
        }

        /// <summary>
        /// Flag to lock the yellow clearance time for a particular phase
        /// </summary>
        public bool[] YelLock
        {
            get { return vars.YelLock; }
            set { vars.YelLock = value; }
        }

        /// <summary>
        /// Flag to lock the full clearance time for a particular phase
        /// </summary>
        public bool[] RedLock
        {
            get { return vars.RedLock; }
            set { vars.RedLock = value; }
        }

        /// <summary>
        /// Revert time when communications to a send/receive partner time out
        /// </summary>
        public double[] RedRevert
        {
            get { return vars.RedRevert; }
            set { vars.RedRevert = value; }
        }

        /// <summary>
        /// Flag to turn on no termination call capabilities for a particular phase
        /// </summary>
        public bool[] NoTermCall
        {
            get { return vars.NoTermCall; }
            set { vars.NoTermCall = value; }
        }

        /// <summary>
        /// Flag for conditional service
        /// </summary>
        public bool[] CondService
        {
            get { return vars.CondService; }
            set { vars.CondService = value; }
        }

        /// <summary>
        /// Minimum green time for conditional service
        /// </summary>
        public double[] CSMinGreen
        {
            get { return vars.CSMinGreen; }
            set { vars.CSMinGreen = value; }
        }

        /// <summary>
        /// Flag to turn off the minimum yellow time for extended phases
        /// </summary>
        public bool[] NoMinYel
        {
            get { return vars.NoMinYel; }
            set { vars.NoMinYel = value; }
        }

        /// <summary>
        /// Flag to allow conflicting side street phase to be terminated if peak demand occurs
        /// </summary>
        public bool[] CNA
        {
            get { return vars.CNA; }
            set { vars.CNA = value; }
        }

        /// <summary>
        /// Get the pattern this object is associated with
        /// </summary>
        public Pattern Pattern
        {
            get { return patt; }
            set { patt = value; }
        }

        /// <summary>
        /// Reader's interface encapsulating the readFromFile concept
        /// Called by the Reader object

        /// IF YOU CALL THIS FUNCTION IT *WILL NOT* LOCK THIS OBJECT FROM GETTING UPDATED AND BARFING
        /// MAKE SURE YOU LOCK THIS OBJECT BEFORE CALLING THIS FUNCTION AND YOU UNLOCK IT AFTERWARDS
        /// </summary>
        /// <param name="reader">a reader object reading from a file</param>
        public override void readFromFile(Reader reader)
        {
            // clear() empties both vars and bVars, but it skips the grid when this table is
            // already locked, as callers are told it must be. The loop below then overwrites all
            // 16 cells of every row.
            clear();
            // Read the file and save the contents into this object's Vars object
            vars.readFromFile(reader);

            // Update GUI
            grid.CancelEdit();
            // Columns 0 to 15 are the 16 phase columns. The row index is the AdvancedRowNames
            // value cast to int, so that enum must keep the order addRows uses. Each vars array
            // must hold at least 16 entries.
            for (int i = 0; i < 16; i++)
            {
                grid.Rows[(int)AdvancedRowNames.Max2].Cells[i].Value = Max2[i];
                grid.Rows[(int)AdvancedRowNames.Max3].Cells[i].Value = Max3[i];
                grid.Rows[(int)AdvancedRowNames.MaxExtension].Cells[i].Value = MaxExt[i];
                grid.Rows[(int)AdvancedRowNames.RedRevert].Cells[i].Value = RedRevert[i];
                grid.Rows[(int)AdvancedRowNames.CSMinGreen].Cells[i].Value = CSMinGreen[i];
                grid.Rows[(int)AdvancedRowNames.AddedInitial].Cells[i].Value = AddedInitial[i];
                grid.Rows[(int)AdvancedRowNames.MaxInitial].Cells[i].Value = MaxInitial[i];
                grid.Rows[(int)AdvancedRowNames.MinGap].Cells[i].Value = MinGap[i];
                grid.Rows[(int)AdvancedRowNames.ReduceAfter].Cells[i].Value = ReduceAfter[i];
                grid.Rows[(int)AdvancedRowNames.TTReduce].Cells[i].Value = TTReduce[i];
                grid.Rows[(int)AdvancedRowNames.WalkExpand].Cells[i].Value = WalkExpand[i];
                grid.Rows[(int)AdvancedRowNames.WalkRest].Cells[i].Value = WalkRest[i];
                grid.Rows[(int)AdvancedRowNames.DelayWalk].Cells[i].Value = DelayWalk[i];
                grid.Rows[(int)AdvancedRowNames.PedRecycle].Cells[i].Value = PedRecycle[i];
                grid.Rows[(int)AdvancedRowNames.PedScramble].Cells[i].Value = PedScramble[i];
                grid.Rows[(int)AdvancedRowNames.YelLock].Cells[i].Value = YelLock[i];
                grid.Rows[(int)AdvancedRowNames.RedLock].Cells[i].Value = RedLock[i];
                grid.Rows[(int)AdvancedRowNames.NoTermCall].Cells[i].Value = NoTermCall[i];
                grid.Rows[(int)AdvancedRowNames.CondService].Cells[i].Value = CondService[i];
                grid.Rows[(int)AdvancedRowNames.CNA].Cells[i].Value = CNA[i];
            }
            // Save the current state of the vars as saved...
            bVars.Copy(vars);
        }

        /// <summary>
        /// Writer's interface encapsulating the writeToFile concept
        /// Called by the Writer object
        /// IF YOU CALL THIS FUNCTION IT *WILL NOT* LOCK THIS OBJECT FROM GETTING UPDATED AND BARFING
        /// MAKE SURE YOU LOCK THIS OBJECT BEFORE CALLING THIS FUNCTION AND YOU UNLOCK IT AFTERWARDS
        /// </summary>
        /// <param name="writer">a writer object writing to a file</param>
        /// <returns>True if successfully written false otherwise</returns>
        public override bool writeToFile(Writer writer)
        {
            // Update ourselves with the latest changes...
            bVars.Copy(vars);
            // Commits the cell being edited so its text is in the grid before the read-back. With
            // this table locked, as the caller is told, grid_CellEndEdit returns early, so that
            // value does not pass through validateCell.
            grid.EndEdit();
            // Reads every grid cell back into the vars arrays by reference, replacing what
            // validateCell stored. The row order matches readFromFile and addRows.
            for (int i = 0; i < 16; i++)
            {
                getCell((int)AdvancedRowNames.Max2, i, ref vars.Max2[i]);
                getCell((int)AdvancedRowNames.Max3, i, ref vars.Max3[i]);
                getCell((int)AdvancedRowNames.MaxExtension, i, ref vars.MaxExt[i]);
                getCell((int)AdvancedRowNames.RedRevert, i, ref vars.RedRevert[i]);
                getCell((int)AdvancedRowNames.CSMinGreen, i, ref vars.CSMinGreen[i]);
                getCell((int)AdvancedRowNames.AddedInitial, i, ref vars.AddedInitial[i]);
                getCell((int)AdvancedRowNames.MaxInitial, i, ref vars.MaxInitial[i]);
                getCell((int)AdvancedRowNames.MinGap, i, ref vars.MinGap[i]);
                getCell((int)AdvancedRowNames.ReduceAfter, i, ref vars.ReduceAfter[i]);
                getCell((int)AdvancedRowNames.TTReduce, i, ref vars.TTReduce[i]);
                getCell((int)AdvancedRowNames.DelayWalk, i, ref vars.DelayWalk[i]);
                getCell((int)AdvancedRowNames.WalkExpand, i, ref vars.WalkExpand[i]);
                getCell((int)AdvancedRowNames.WalkRest, i, ref vars.WalkRest[i]);
                getCell((int)AdvancedRowNames.PedRecycle, i, ref vars.PedRecycle[i]);
                getCell((int)AdvancedRowNames.PedScramble, i, ref vars.PedScramble[i]);
                getCell((int)AdvancedRowNames.YelLock, i, ref vars.YelLock[i]);
                getCell((int)AdvancedRowNames.RedLock, i, ref vars.RedLock[i]);
                getCell((int)AdvancedRowNames.NoTermCall, i, ref vars.NoTermCall[i]);
                getCell((int)AdvancedRowNames.CondService, i, ref vars.CondService[i]);
                getCell((int)AdvancedRowNames.CNA, i, ref vars.CNA[i]);
            }
            // Write the contents of this object's Vars object to the file
            vars.writeToFile(writer);

            // Save the current state of the vars as saved...
            bVars.Copy(vars);
            // Always returns true.
            return true;
        }

        /// <summary>
        /// Writes vars as they stand. The grid is not read back and bVars is not updated, so a
        /// later revert returns to the last read or full write. Always returns true.
        /// </summary>
        public override bool writeDirectToFile(Writer writer)
        {
            // Write the contents of this object's Vars object to the file
            vars.writeToFile(writer);
            return true;
        }

        /// <summary>
        /// Override to add columns.  This is the column part of the six steps of building
        /// a node table up.  Makes it easier to add more/less features in a table if they
        /// adhere to to this pattern.
        /// </summary>
        protected override void addColumns()
        {
            // THIS AIN'T PRETTY BUT IT NEEDS TO BE DONE...
            for (int i = 0; i < 16; i++)
            {
                phases[i] = new DataGridViewTextBoxColumn();
                // Header is a single space. Cells are addressed by index, so the meaning of each
                // column comes from its position alone.
                phases[i].HeaderText = " ";
                // Names run phase1 to phase16, one above the zero-based index.
                phases[i].Name = "phase" + (i + 1).ToString();
                // Sorting stays off because a sort would reorder rows and break the mapping from
                // row index to AdvancedRowNames.
                phases[i].SortMode = DataGridViewColumnSortMode.NotSortable;
                // Fixed 38-pixel width that the user cannot resize, so all 16 columns keep the
                // same size.
                phases[i].Width = 38;
                phases[i].Resizable = DataGridViewTriState.False;
                // Adds to the base table's columnsDisplayed count, 16 in all from this loop.
                columnsDisplayed++;
            }
            // Added in one call, only after all 16 columns are configured.
            grid.Columns.AddRange(phases);
        }

        /// <summary>
        /// Row section of validation of the six steps of creating a node table.  The GUI
        /// part of this needs to be kept up to date with validateRow and validateCol fuctions.
        /// </summary>
        protected override void addRows()
        {
            // THE CONTROLLER DOES NOT LISTEN TO WHAT ROWS DISPLAY AS HEADERS AS IT TREATS THEM AS
            // NUMERIC ROWS, SO CHANGING THE GUI FORMAT IS DIFFICULT.  PLEASE DO NOT ATTEMPT TO
            // CHANGE THE ROW HEADERS WITHOUT CONSULTING THE CODE FIRST
            addRow("Max 2", false);
            addRow("Max 3", false);
            addRow("Max Extension", false);
            addRow("Red Revert", false);
            addRow("CS Min Green", false);
            addRow("Added Initial", false);
            addRow("Max Initial", false);
            addRow("Min Gap", false);
            addRow("Reduce After", false);
            addRow("Time To Reduce", false);
            addRow("Delayed Walk", false);
            // From here on the second argument is true. These last nine rows map to bool arrays,
            // and validateCell casts their cell values straight to bool. The eleven rows above
            // hold numbers.
            addRow("Walk Expand", true);
            addRow("Walk Rest", true);
            addRow("Ped Recycle", true);
            addRow("Ped Scramble", true);
            addRow("Yellow Lock", true);
            addRow("Red Lock", true);
            addRow("No Term Call", true);
            addRow("Cond Service", true);
            addRow("CNA", true);
        }

        /// <summary>
        /// Clear the table
        /// </summary>
        public override void clear()
        {
            // Clears the grid only when nobody holds the lock. Locking around clear(grid) makes
            // the cell event handlers return early while cells change.
            if (!locked)
            {
                Lock();
                clear(grid);
                UnLock();
            }
            // Working and baseline values are reset whether or not the grid was cleared.
            vars.clear();
            bVars.clear();
        }

        /// <summary>
        /// Called when an undo is requested
        /// </summary>
        public override void revert()
        {
            // Restore the  bVars
            vars.Copy(bVars);
        }

        /// <summary>
        /// Override to do things differently when this check is required NOTE: row and column parameters help
        /// you determine which row/column customization is required.  This still needs to be keyed off
        /// the correct row / column when updating fields
        /// </summary>
        /// <param name="row">What row are we checking...might want to be careful other because most of
        /// the columns of this table are disabled.
        /// </param>
        /// <param name="col">which column we are currently editing</param>
        /// <param name="gr">The grid you are editing.  IT WILL *NOT* BE THE SAME GRID EVERY
        /// TIME THIS FUNCTION IS CALLED</param>
        protected override void validateCell(int row, int col, RenreTor.DataGridViewExt gr)
        {
            // Event indices are -1 for header cells. Anything outside the grid is ignored,
            // including the warning and error checks below.
            if (row >= 0 && row < gr.Rows.Count && col >= 0 && col < gr.Columns.Count)
            {
                // Stays empty when the constrained value is 0, so a zero shows as a blank cell
                // rather than "0".
                String defaultValue = "";
                switch ((AdvancedRowNames)row)
                {
                    case AdvancedRowNames.Max2:
                    case AdvancedRowNames.Max3:
                    case AdvancedRowNames.MaxExtension:
                    case AdvancedRowNames.CSMinGreen:
                    case AdvancedRowNames.MaxInitial:
                    case AdvancedRowNames.ReduceAfter:
                    case AdvancedRowNames.TTReduce:
                        {
                            // Whole-number rows. The cell is read as a double and limited by
                            // getIntValue with 255 as the bound before it is stored.
                            double result = 0;
                            getCell(row, col, ref result);
                            int constrainedResult = getIntValue(result, 255);
                            if (constrainedResult != 0)
                                defaultValue = constrainedResult.ToString();
                            
                            // Writes through the properties, which changes the vars arrays in
                            // place.
                            switch ((AdvancedRowNames)row)
                            {
                                case AdvancedRowNames.Max2:
                                    Max2[col] = constrainedResult;
                                    break;
                                case AdvancedRowNames.Max3:
                                    Max3[col] = constrainedResult;
                                    break;
                                case AdvancedRowNames.MaxExtension:
                                    MaxExt[col] = constrainedResult;
                                    break;
                                case AdvancedRowNames.CSMinGreen:
                                    CSMinGreen[col] = constrainedResult;
                                    break;
                                case AdvancedRowNames.MaxInitial:
                                    MaxInitial[col] = constrainedResult;
                                    break;
                                case AdvancedRowNames.ReduceAfter:
                                    ReduceAfter[col] = constrainedResult;
                                    break;
                                case AdvancedRowNames.TTReduce:
                                    TTReduce[col] = constrainedResult;
                                    break;
                            }
                            // Puts the constrained text back into the grid, so the cell shows what
                            // was stored.
                            setMultipleCells(row, col, defaultValue, gr);
                            // Among the rows, only these and Delayed Walk refresh the pattern's
                            // ring-barrier view. The other rows change nothing outside this table.
                            if (patt != null && patt.RingBarrier != null)
                                patt.RingBarrier.Refresh(true);
                        }
                        break;
                    case AdvancedRowNames.RedRevert:
                    case AdvancedRowNames.AddedInitial:
                    case AdvancedRowNames.MinGap:
                    case AdvancedRowNames.DelayWalk:
                        {
                            double result = 0;
                            getCell(row, col, ref result);
                            // Rows with fractional values are bounded by 25.5 instead of 255.
                            double constrainedResult = getDoubleValue(result, 25.5);
                            if (constrainedResult != 0)
                                defaultValue = constrainedResult.ToString();

                            switch ((AdvancedRowNames)row)
                            {
                                case AdvancedRowNames.RedRevert:
                                    RedRevert[col] = constrainedResult;
                                    break;
                                case AdvancedRowNames.AddedInitial:
                                    AddedInitial[col] = constrainedResult;
                                    break;
                                case AdvancedRowNames.MinGap:
                                    MinGap[col] = constrainedResult;
                                    break;
                                case AdvancedRowNames.DelayWalk:
                                    DelayWalk[col] = constrainedResult;
                                    // Delayed Walk is the only one of these four rows that
                                    // refreshes the ring-barrier view.
                                    if (patt != null && patt.RingBarrier != null)
                                        patt.RingBarrier.Refresh(true);
                                    break;
                            }
                            setMultipleCells(row, col, defaultValue, gr);
                        }
                        break;
                    // Flag rows. The cell Value must already hold a boxed bool because it is
                    // unboxed directly, and the same object is handed back unchanged.
                    case AdvancedRowNames.WalkExpand:
                        WalkExpand[col] = (bool)gr.Rows[row].Cells[col].Value;
                        setMultipleCells(row, col, gr.Rows[row].Cells[col].Value, gr);
                        break;
                    case AdvancedRowNames.WalkRest:
                        WalkRest[col] = (bool)gr.Rows[row].Cells[col].Value;
                        setMultipleCells(row, col, gr.Rows[row].Cells[col].Value, gr);
                        break;
                    case AdvancedRowNames.PedRecycle:
                        PedRecycle[col] = (bool)gr.Rows[row].Cells[col].Value;
                        setMultipleCells(row, col, gr.Rows[row].Cells[col].Value, gr);
                        break;
                    case AdvancedRowNames.PedScramble:
                        PedScramble[col] = (bool)gr.Rows[row].Cells[col].Value;
                        setMultipleCells(row, col, gr.Rows[row].Cells[col].Value, gr);
                        break;
                    case AdvancedRowNames.YelLock:
                        YelLock[col] = (bool)gr.Rows[row].Cells[col].Value;
                        setMultipleCells(row, col, gr.Rows[row].Cells[col].Value, gr);
                        break;
                    case AdvancedRowNames.RedLock:
                        RedLock[col] = (bool)gr.Rows[row].Cells[col].Value;
                        setMultipleCells(row, col, gr.Rows[row].Cells[col].Value, gr);
                        break;
                    case AdvancedRowNames.NoTermCall:
                        NoTermCall[col] = (bool)gr.Rows[row].Cells[col].Value;
                        setMultipleCells(row, col, gr.Rows[row].Cells[col].Value, gr);
                        break;
                    case AdvancedRowNames.CondService:
                        CondService[col] = (bool)gr.Rows[row].Cells[col].Value;
                        setMultipleCells(row, col, gr.Rows[row].Cells[col].Value, gr);
                        break;
                    case AdvancedRowNames.CNA:
                        CNA[col] = (bool)gr.Rows[row].Cells[col].Value;
                        setMultipleCells(row, col, gr.Rows[row].Cells[col].Value, gr);
                        break;
                }
                // Location tag for the warning and error checks. For example, row 3 and col 5 give
                // "Advanced::validateCell(3, 5)".
                String s = "Advanced::validateCell(" + row + ", " + col + ")";
                GUI.MessageContainer.WarningsList.CheckForAnyWarnings(s);
                GUI.MessageContainer.ErrorsList.CheckForAnyErrors(s);
            }
        }

        /// <summary>
        /// What occurs when the cell is done being edited...
        /// </summary>
        /// <param name="sender">should be the datagridviewext control</param>
        /// <param name="e">cell event args</param>
        protected override void grid_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            // Changes made while locked, as in readFromFile and clear, must not be validated back
            // into vars.
            if (locked)
                return;
            // Held for the whole validation so cell events raised by setMultipleCells return
            // without re-entering.
            Lock();
            validateCell(e.RowIndex, e.ColumnIndex, (DataGridViewExt)sender);
            UnLock();
        }

        /// <summary>
        /// What occurs when the cell has recieved focus...
        /// </summary>
        /// <param name="sender">should be the datagridviewext control</param>
        /// <param name="e">cell event args</param>
        private void grid_CellEnter(object sender, DataGridViewCellEventArgs e)
        {
            // Ignores focus changes that happen while this table is locked.
            if (locked)
                return;
           
            try
            {
                // The lock lasts for the rest of the handler. finally releases it on every path,
                // including when the empty catch swallows an exception.
                Lock();
                // Set the current table to this table and trigger table enter functions
                if (GUI.CurrentTable == null)
                {
                    // The first table to get focus becomes current and runs its own focus
                    // handling.
                    GUI.CurrentTable = this;
                    grid_OnGotFocus(sender, new EventArgs());
                }
                else if (GUI.CurrentTable != this)
                    // Make sure the old table is told it is time to save
                    GUI.CurrentTable.updateGrid(sender, new EventArgs());
                // else this is directly clicking on the data and we dont need to do anything
                // since the CellEndEdit is going to do all the work for that..
            }
            catch {}
            finally
            {
                UnLock();
            }
        }

        /// <summary>
        /// Where is the current value called
        /// </summary>
        /// <param name="row">Row of the grid we are dealing with</param>
        /// <param name="col">Col of the grid we are dealing with</param>
        /// <param name="ver">Use the working value (vars) instead of the currently saved value (bVars)</param>
        /// <returns>Returns a string representing value at the corresponding location</returns>
        public override string GetStoredValueAsString(int row, int col, bool ver)
        {
            // Rows not listed in the switch give an empty string.
            String current = "";
            // When ver is true the working values are read. When false, the snapshot from the last
            // read or full write is read.
            VarsAdvanced vrs = ((ver) ? (vars) : (bVars));
            // col is used as an array index without checks, so it must be 0 to 15.
            switch ((AdvancedRowNames)row)
            {
                case AdvancedRowNames.Max2:
                    current = ConvertValToString(vrs.Max2[col]);
                    break;
                case AdvancedRowNames.Max3:
                    current = ConvertValToString(vrs.Max3[col]);
                    break;
                case AdvancedRowNames.MaxExtension:
                    current = ConvertValToString(vrs.MaxExt[col]);
                    break;
                case AdvancedRowNames.RedRevert:
                    current = ConvertValToString(vrs.RedRevert[col]);
                    break;
                case AdvancedRowNames.CSMinGreen:
                    current = ConvertValToString(vrs.CSMinGreen[col]);
                    break;
                case AdvancedRowNames.AddedInitial:
                    current = ConvertValToString(vrs.AddedInitial[col]);
                    break;
                case AdvancedRowNames.MaxInitial:
                    current = ConvertValToString(vrs.MaxInitial[col]);
                    break;
                case AdvancedRowNames.MinGap:
                    current = ConvertValToString(vrs.MinGap[col]);
                    break;
                case AdvancedRowNames.ReduceAfter:
                    current = ConvertValToString(vrs.ReduceAfter[col]);
                    break;
                case AdvancedRowNames.TTReduce:
                    current = ConvertValToString(vrs.TTReduce[col]);
                    break;
                case AdvancedRowNames.DelayWalk:
                    current = ConvertValToString(vrs.DelayWalk[col]);
                    break;
                case AdvancedRowNames.WalkExpand:
                    current = ConvertValToString(vrs.WalkExpand[col]);
                    break;
                case AdvancedRowNames.WalkRest:
                    current = ConvertValToString(vrs.WalkRest[col]);
                    break;
                case AdvancedRowNames.PedRecycle:
                    current = ConvertValToString(vrs.PedRecycle[col]);
                    break;
                case AdvancedRowNames.PedScramble:
                    current = ConvertValToString(vrs.PedScramble[col]);
                    break;
                case AdvancedRowNames.YelLock:
                    current = ConvertValToString(vrs.YelLock[col]);
                    break;
                case AdvancedRowNames.RedLock:
                    current = ConvertValToString(vrs.RedLock[col]);
                    break;
                case AdvancedRowNames.NoTermCall:
                    current = ConvertValToString(vrs.NoTermCall[col]);
                    break;
                case AdvancedRowNames.CondService:
                    current = ConvertValToString(vrs.CondService[col]);
                    break;
                case AdvancedRowNames.CNA:
                    current = ConvertValToString(vrs.CNA[col]);
                    break;
            }
            return current;
        }
    }
}
