/*
 * Holds one pattern's per-phase settings for sixteen phase columns and keeps a grid of setting
 * rows in step with a VarsPattern value set. Loading fills vars from a reader, copies every array
 * into the grid and snapshots vars into bVars. Saving commits the open edit, reads every cell back
 * into vars, writes them and snapshots again, so revert and GetStoredValueAsString can compare
 * live and stored values. Cell edits reach validateCell through grid_CellEndEdit under the locked
 * flag; validateCell stores the value, updates dependent cells and refreshes any attached
 * ring-barrier view. In explicit force-off mode, setForceOffSplits derives splits from force-offs
 * and then has setStartOfGreen compute a coordinated start from sequence rings, barriers and
 * clearances.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;

namespace RenreTor
{
    /// <summary>
    /// Contains all data contained in a pattern datatable
    /// </summary>
    public class Pattern : NodeTable
    {

        /// <summary>
        /// Ring-barrier view this pattern feeds. It stays null until the RingBarrier property is
        /// set, and every refresh or diagram update below is skipped while it is null.
        /// </summary>
        protected RingBarrier rb = null;
        /// <summary>
        /// Live values being edited. The grid cells mirror these arrays, and each array is indexed
        /// by grid column, one entry per phase column 0 to 15.
        /// </summary>
        private VarsPattern vars = new VarsPattern();
        /// <summary>
        /// Snapshot of the values as last read or written. revert copies it back into vars, and
        /// GetStoredValueAsString reads it when asked for the stored rather than the live version.
        /// </summary>
        private VarsPattern bVars = new VarsPattern();
        /// <summary>
        /// The sixteen phase columns built by addColumns, kept in an array so they can be added to
        /// the grid in a single AddRange call.
        /// </summary>
        private DataGridViewTextBoxColumn[] phases = new DataGridViewTextBoxColumn[16];

        /// <summary>
        /// Filled by setStartOfGreen and read by GetPrevBarrierMax and getMaxClearofAllRings. It
        /// maps a barrier number to an array with one slot per ring, holding the yellow plus red
        /// clearance of that ring's last phase in that barrier. It is rebuilt on each computation,
        /// so its contents are only meaningful during one.
        /// </summary>
        private Dictionary<int, double[]> maxRbClear = new Dictionary<int, double[]>();

        /// <summary>
        /// Creates a pattern table, places its grid into the passed panel.
        /// </summary>
        /// <param name="p">panel that will contain the pattern's grid</param>
        /// <param name="patternNum">pattern number</param>
        /// <param name="mParent">editor form</param>
        public Pattern(Panel p, int patternNum, OBLENOR mParent)
            : base(p, mParent)
        {
            // The number is stored before Globals is built, and PatternGlobal receives the same
            // number together with this table.
            vars.PatternNumber = patternNum;
            Globals = new PatternGlobal(patternNum, this);
            gridLabel.Text = "Pattern " + patternNum;
            grid.Name = "patternGrid";
            // The ring-barrier link starts empty and is attached later through the RingBarrier
            // property, which also wires vars to its sequence and basic data.
            this.rb = null;
            // Unlocking lets the cell handlers below run. While locked is set they return at once.
            UnLock();
            // Hooking CellEnter lets entering any cell of this grid move the GUI's current-table
            // focus to this pattern.
            this.grid.CellEnter += new System.Windows.Forms.DataGridViewCellEventHandler(this.grid_CellEnter);  
        }

        /// <summary>
        /// This property and all the ones after it, except RingBarrier, forward to the matching
        /// member of vars. Reading or writing through the Pattern or through PatternVars reaches
        /// the same storage.
        /// </summary>
        public virtual int PatternNumber
        {
            get { return vars.PatternNumber; }
            set { vars.PatternNumber = value; }
        }

        public virtual PatternGlobal Globals
        {
            get { return vars.Globals; }
            set { vars.Globals = value; }
        }

        public virtual double[] Splits
        {
            get { return vars.Splits; }
            set { vars.Splits = value; }
        }

        public virtual double[] WorstCaseSplits
        {
            get { return vars.WorstCaseSplits; }
            set { vars.WorstCaseSplits = value; }
        }

        public virtual int[] SplitsExt
        {
            get { return vars.SplitsExt; }
            set { vars.SplitsExt = value; }
        }

        public virtual double[] FloatingGreen
        {
            get { return vars.FloatingGreen; }
            set { vars.FloatingGreen = value; }
        }

        public virtual double[] PermMinGreen
        {
            get { return vars.PermMinGreen; }
            set { vars.PermMinGreen = value; }
        }
      
        public virtual bool[] Max2
        {
            get { return vars.Max2; }
            set { vars.Max2 = value; }
        }
    

        public virtual bool[] Max3
        {
            get { return vars.Max3; }
            set { vars.Max3 = value; }
        }

        public virtual double[] ForceOff
        {
            get { return vars.ForceOff; }
            set { vars.ForceOff = value; }
        }

        public virtual double[] PermStart
        {
            get { return vars.PermStart; }
            set { vars.PermStart = value; }
        }

        public virtual double[] PermEnd
        {
            get { return vars.PermEnd; }
            set { vars.PermEnd = value; }
        }

        public virtual double[] MinGreen
        {
            get { return vars.MinGreen; }
            set { vars.MinGreen = value; }
        }

        public virtual double[] VehExt
        {
            get { return vars.VehExt; }
            set { vars.VehExt = value; }
        }

        public virtual bool[] FloatForceOff
        {
            get { return vars.FloatForceOff; }
            set { vars.FloatForceOff = value; }
        }

        public virtual bool[] Coordinated
        {
            get { return vars.Coordinated; }
            set { vars.Coordinated = value; }
        }

        public virtual bool[] WalkRest
        {
            get { return vars.WalkRest; }
            set { vars.WalkRest = value; }
        }

        public virtual bool[] PedRecall
        {
            get { return vars.PedRecall; }
            set { vars.PedRecall = value; }
        }

        public virtual bool[] MinRecall
        {
            get { return vars.MinRecall; }
            set { vars.MinRecall = value; }
        }

        public virtual bool[] MaxRecall
        {
            get { return vars.MaxRecall; }
            set { vars.MaxRecall = value; }
        }

        public virtual bool[] NSEMaxRecall
        {
            get { return vars.NSEMaxRecall; }
            set { vars.NSEMaxRecall = value; }
        }

        public virtual bool[] MaxInhibit
        {
            get { return vars.MaxInhibit; }
            set { vars.MaxInhibit = value; }
        }

        public virtual bool[] Lead
        {
            get { return vars.Lead; }
            set { vars.Lead = value; }
        }

        public virtual double[] TransitionMin
        {
            get { return vars.TransitionMin; }
            set { vars.TransitionMin = value; }
        }

        public virtual double[] TransitionMax
        {
            get { return vars.TransitionMax; }
            set { vars.TransitionMax = value; }
        }

        public virtual double[] AlternativeMax
        {
            get { return vars.AlternativeMax; }
            set { vars.AlternativeMax = value; }
        }

        public virtual double[] BalanceWFDelay
        {
            get { return vars.BalanceWFDelay; }
            set { vars.BalanceWFDelay = value; }
        }

        public virtual double[] BalanceWFNumStops
        {
            get { return vars.BalanceWFNumStops; }
            set { vars.BalanceWFNumStops = value; }
        }

        public virtual double[] BalanceWFQueueLen
        {
            get { return vars.BalanceWFQueueLen; }
            set { vars.BalanceWFQueueLen = value; }
        }

        /// <summary>
        /// Setting a ring-barrier also points vars at that ring-barrier's sequence and basic
        /// values, when they exist. Setting null only clears rb and leaves vars.Sequence and
        /// vars.Basic as they were.
        /// </summary>
        public virtual RingBarrier RingBarrier
        {
            get
            {
                return rb;
            }
            set
            {
                rb = value;
                if (rb == null) return;
                if (rb.Sequence != null)
                    vars.Sequence = rb.Sequence.Vars;
                if (rb.Basic != null)
                    vars.Basic = rb.Basic.Vars;
            }
        }

        /// <summary>
        /// Exposes the live value set, not the snapshot kept in bVars.
        /// </summary>
        public virtual VarsPattern PatternVars { get { return vars; } }

        public virtual bool[] VehOmit
        {
            get { return vars.VehOmit; }
            set { vars.VehOmit = value; }
        }

        public virtual bool[] PedOmit
        {
            get { return vars.PedOmit; }
            set { vars.PedOmit = value; }
        }

        public virtual bool[] CNA
        {
            get { return vars.CNA; }
            set { vars.CNA = value; }
        }

        public virtual bool[] VehPedPermissive
        {
            get { return vars.VehPedPermissive; }
            set { vars.VehPedPermissive = value; }
        }

        /// <summary>
        /// Read-only here. A new value is stored only by setStartOfGreen, and only when it finds a
        /// positive result.
        /// </summary>
        public virtual double StartOfGreen { get { return vars.StartOfGreen; } }


        /// <summary>
        /// Read pattern data from file
        /// </summary>
        /// <param name="reader">(Reader)reader to be read from</param>
        public override void readFromFile(Reader reader)
        {
            // Clearing first empties the grid (when not locked) and both value sets, so nothing
            // from a previously loaded pattern survives in fields the reader leaves untouched.
            clear();
            vars.readFromFile(reader);
            // Dropping any in-progress cell edit keeps a half-typed value from being committed
            // over the freshly loaded data.
            grid.CancelEdit();
            // Copies each loaded array into its grid row, one cell per phase column. The loop
            // indexes every array up to 15, so each must hold at least sixteen entries after
            // reading.
            for (int i = 0; i < 16; ++i)
            {
                grid.Rows[(int)PatternRowNames.Splits].Cells[i].Value = Splits[i];
                grid.Rows[(int)PatternRowNames.SplitsExtension].Cells[i].Value = SplitsExt[i];
                grid.Rows[(int)PatternRowNames.FloatingGreen].Cells[i].Value = FloatingGreen[i];
                grid.Rows[(int)PatternRowNames.PermMinGreen].Cells[i].Value = PermMinGreen[i];
                grid.Rows[(int)PatternRowNames.ForceOff].Cells[i].Value = ForceOff[i];
                grid.Rows[(int)PatternRowNames.PermStart].Cells[i].Value = PermStart[i];
                grid.Rows[(int)PatternRowNames.PermEnd].Cells[i].Value = PermEnd[i];
                grid.Rows[(int)PatternRowNames.MinGreen].Cells[i].Value = MinGreen[i];
                grid.Rows[(int)PatternRowNames.AltMax].Cells[i].Value = AlternativeMax[i];
                grid.Rows[(int)PatternRowNames.VehExtension].Cells[i].Value = VehExt[i];
                grid.Rows[(int)PatternRowNames.TransitionMin].Cells[i].Value = TransitionMin[i];
                grid.Rows[(int)PatternRowNames.TransitionMax].Cells[i].Value = TransitionMax[i];
                grid.Rows[(int)PatternRowNames.BalWFDelay].Cells[i].Value = BalanceWFDelay[i];
                grid.Rows[(int)PatternRowNames.BalWFNumStops].Cells[i].Value = BalanceWFNumStops[i];
                grid.Rows[(int)PatternRowNames.BalWFQueueLen].Cells[i].Value = BalanceWFQueueLen[i];
                // The rows added with true in addRows receive bool values here. validateCell later
                // casts those cells straight back to bool.
                grid.Rows[(int)PatternRowNames.Max2].Cells[i].Value = Max2[i];
                grid.Rows[(int)PatternRowNames.Max3].Cells[i].Value = Max3[i];
                grid.Rows[(int)PatternRowNames.FloatingForceOff].Cells[i].Value = FloatForceOff[i];
                grid.Rows[(int)PatternRowNames.Coordinated].Cells[i].Value = Coordinated[i];
                grid.Rows[(int)PatternRowNames.WalkRest].Cells[i].Value = WalkRest[i];
                grid.Rows[(int)PatternRowNames.PedRecall].Cells[i].Value = PedRecall[i];
                grid.Rows[(int)PatternRowNames.MinRecall].Cells[i].Value = MinRecall[i];
                grid.Rows[(int)PatternRowNames.MaxRecall].Cells[i].Value = MaxRecall[i];
                grid.Rows[(int)PatternRowNames.NSEMaxRecall].Cells[i].Value = NSEMaxRecall[i];
                grid.Rows[(int)PatternRowNames.VehOmit].Cells[i].Value = VehOmit[i];
                grid.Rows[(int)PatternRowNames.PedOmit].Cells[i].Value = PedOmit[i];
                grid.Rows[(int)PatternRowNames.MaxInhibit].Cells[i].Value = MaxInhibit[i];
                grid.Rows[(int)PatternRowNames.Lead].Cells[i].Value = Lead[i];
                grid.Rows[(int)PatternRowNames.CNA].Cells[i].Value = CNA[i];
                grid.Rows[(int)PatternRowNames.vehPedPermissive].Cells[i].Value = VehPedPermissive[i];
            }
            // The snapshot is taken after loading, so revert and GetStoredValueAsString with ver
            // false return the values that came from the file.
            bVars.Copy(vars);
        }

        /// <summary>
        /// Write Pattern Data to File
        /// </summary>
        /// <param name="writer">(Writer)writer being written to</param>
        /// <returns>true</returns>
        public override bool writeToFile(Writer writer)
        {
            // This first snapshot captures vars before the grid is read back. The second copy
            // after the write leaves bVars equal to what was written.
            bVars.Copy(vars);
            // EndEdit commits the cell currently being typed in, so its text is included in the
            // values read back below.
            grid.EndEdit();
            // Reads every row's cell back into the matching array element through getCell's ref
            // parameter, the reverse of the loop in readFromFile. The row-to-array pairing here
            // has to stay in step with that loop and with addRows.
            for (int i = 0; i < 16; ++i)
            {
                getCell((int)PatternRowNames.Splits, i, ref Splits[i]);
                getCell((int)PatternRowNames.SplitsExtension, i, ref SplitsExt[i]);
                getCell((int)PatternRowNames.FloatingGreen, i, ref FloatingGreen[i]);
                getCell((int)PatternRowNames.PermMinGreen, i, ref PermMinGreen[i]);
                getCell((int)PatternRowNames.ForceOff, i, ref ForceOff[i]);
                getCell((int)PatternRowNames.PermStart, i, ref PermStart[i]);
                getCell((int)PatternRowNames.PermEnd, i, ref PermEnd[i]);
                getCell((int)PatternRowNames.MinGreen, i, ref MinGreen[i]);
                getCell((int)PatternRowNames.AltMax, i, ref AlternativeMax[i]);
                getCell((int)PatternRowNames.VehExtension, i, ref VehExt[i]);
                getCell((int)PatternRowNames.TransitionMin, i, ref TransitionMin[i]);
                getCell((int)PatternRowNames.TransitionMax, i, ref TransitionMax[i]);
                getCell((int)PatternRowNames.BalWFDelay, i, ref BalanceWFDelay[i]);
                getCell((int)PatternRowNames.BalWFNumStops, i, ref BalanceWFNumStops[i]);
                getCell((int)PatternRowNames.BalWFQueueLen, i, ref BalanceWFQueueLen[i]);
                getCell((int)PatternRowNames.Max2, i, ref Max2[i]);
                getCell((int)PatternRowNames.Max3, i, ref Max3[i]);
                getCell((int)PatternRowNames.FloatingForceOff, i, ref FloatForceOff[i]);
                getCell((int)PatternRowNames.Coordinated, i, ref Coordinated[i]);
                getCell((int)PatternRowNames.WalkRest, i, ref WalkRest[i]);
                getCell((int)PatternRowNames.PedRecall, i, ref PedRecall[i]);
                getCell((int)PatternRowNames.MinRecall, i, ref MinRecall[i]);
                getCell((int)PatternRowNames.MaxRecall, i, ref MaxRecall[i]);
                getCell((int)PatternRowNames.NSEMaxRecall, i, ref NSEMaxRecall[i]);
                getCell((int)PatternRowNames.VehOmit, i, ref VehOmit[i]);
                getCell((int)PatternRowNames.PedOmit, i, ref PedOmit[i]);
                getCell((int)PatternRowNames.MaxInhibit, i, ref MaxInhibit[i]);
                getCell((int)PatternRowNames.Lead, i, ref Lead[i]);
                getCell((int)PatternRowNames.CNA, i, ref CNA[i]);
                getCell((int)PatternRowNames.vehPedPermissive, i, ref VehPedPermissive[i]);
            }
            // Only after the arrays are refreshed from the grid does vars serialize itself, so the
            // file reflects what is on screen.
            vars.writeToFile(writer);
            // After the write the snapshot matches the file, so a later revert returns to these
            // values.
            bVars.Copy(vars);
            // Reports success unconditionally. Exceptions from getCell or vars.writeToFile are not
            // caught here and propagate to the caller.
            return true;
        }


        /// <summary>
        /// Write Pattern Data to File
        /// </summary>
        /// <param name="writer">(Writer)writer being written to</param>
        /// <returns>true</returns>
        public override bool writeDirectToFile(Writer writer)
        {                    
            // Writes vars as they stand, without EndEdit, without reading the grid and without
            // touching bVars, so pending cell edits are left out of the output.
            vars.writeToFile(writer);            
            return true;
        }

        /// <summary>
        /// Creates the header row for the grid.
        /// </summary>
        protected override void addColumns()
        {
            // Builds sixteen fixed columns named phase1 through phase16. Their header text is a
            // single space, so the header line Print draws is blank. A width of 38 with sorting
            // and resizing disabled keeps the layout fixed, and Print advances by these widths.
            for (int i = 0; i < 16; ++i)
            {
                phases[i] = new DataGridViewTextBoxColumn();
                phases[i].HeaderText = " ";
                phases[i].Name = "phase" + (i + 1);
                phases[i].SortMode = DataGridViewColumnSortMode.NotSortable;
                phases[i].Width = 38;
                phases[i].Resizable = DataGridViewTriState.False;
            }
            grid.Columns.AddRange(phases);
        }

        /// <summary>
        /// Creates the first column of the grid. Each represent a specific pattern setting.
        /// </summary>
        protected override void addRows()
        {
            // Row order sets the row indices, and the code uses PatternRowNames values cast to int
            // as those indices, so this order has to match that enum. validateCell's row - 27 also
            // assumes WF Delay is the row at index 27.
            addRow("Splits", false);
            addRow("Splits Extension", false);
            addRow("Floating Green", false);
            addRow("Perm Min Green", false);
            addRow("Min Green", false);
            addRow("Alternate Max", false);
            addRow("Veh Extension", false);
            addRow("Transition Min", false);
            addRow("Transition Max", false);
            addRow("Force Off",false);
            // lockRow is called right after Force Off, Permissive Start and Permissive End.
            // setForceOffSplits and setPermissiveEditable later switch those rows' cells between
            // locked and unlocked according to the global modes.
            lockRow();
            addRow("Permissive Start",false);
            lockRow();
            addRow("Permissive End", false);
            lockRow();
            // Rows from Max 2 through Veh=Ped Permissive are added with true and are the rows
            // backed by bool arrays.
            addRow("Max 2", true);
            addRow("Max 3", true);
            addRow("Floating Force Off", true);
            addRow("Coordinated", true);
            addRow("Walk Rest", true);
            addRow("Ped Recall", true);
            addRow("Min Recall", true);
            addRow("Max Recall", true);
            addRow("NSE Max Recall", true);
            addRow("Veh Omit", true);
            addRow("Ped Omit", true);
            addRow("Max Inhibit", true);
            addRow("Lead", true);
            addRow("CNA", true);
            addRow("Veh=Ped Permissive", true);
            // The three WF rows come last. They hold fractional values and are validated with
            // getDoubleValue rather than getIntValue.
            addRow("WF Delay", false);
            addRow("WF Num Stops", false);
            addRow("WF Queue Length", false);
        }


        /// <summary>
        /// Rewrites only the Lead row from the Lead array, for when lead flags change outside this
        /// grid. No validation or ring-barrier refresh follows.
        /// </summary>
        public void UpdateLeads()
        {
            for (int k = 0; k < 16; k++)
                grid.Rows[(int)PatternRowNames.Lead].Cells[k].Value = Lead[k];
        }

        /// <summary>
        /// Clears all pattern data.
        /// </summary>
        public override void clear()
        {
            // The grid is wiped only when no other operation holds the lock. The lock is held
            // during the wipe, so the cell handlers that check locked return early while cells
            // change.
            if (!locked)
            {
                Lock();
                clear(this.grid);
                UnLock();
            }
            // Both value sets are cleared even when the grid was locked and left untouched, so the
            // grid can show old values until it is repopulated, as readFromFile does next.
            vars.clear();
            bVars.clear();
        }

        /// <summary>
        /// Reverts to the pattern stored on disk.
        /// </summary>
        public override void revert()
        {
            // Restores only the live values from the snapshot. The grid cells are not rewritten
            // here, so the display matches only after something refreshes it.
            vars.Copy(bVars);
        }

        /// <summary>
        /// Checks if the entered data for the given cell is valid and corrects any errors.
        /// </summary>
        /// <param name="row">the row number of the cell</param>
        /// <param name="col">the column number of the cell</param>
        protected override void validateCell(int row, int col, DataGridViewExt gr)
        {
            // Out-of-range coordinates, such as a -1 index from a header cell, return before any
            // value is read or stored.
            if (row < 0 || row >= gr.Rows.Count || col < 0 || col >= gr.Columns.Count)
                return;

            string str = "";
            double temp = 0;

            double dub;
            string err;

            // Each case reads the edited cell, converts it, stores it in this column's slot of the
            // matching array and passes display text to setMultipleCells. Some cases then
            // recompute dependent values or refresh the ring-barrier view.
            switch (row)
            {
                // These eleven rows hold whole numbers. The cell is read as a double into temp,
                // and getIntValue is called on it with 255 to produce the stored integer.
                case (int)PatternRowNames.Splits:
                case (int)PatternRowNames.SplitsExtension:
                case (int)PatternRowNames.FloatingGreen:
                case (int)PatternRowNames.PermMinGreen:
                case (int)PatternRowNames.MinGreen:
                case (int)PatternRowNames.AltMax:                    
                case (int)PatternRowNames.TransitionMin:
                case (int)PatternRowNames.TransitionMax:
                case (int)PatternRowNames.ForceOff:
                case (int)PatternRowNames.PermStart:
                case (int)PatternRowNames.PermEnd:                                     
                    getCell(row, col, ref temp);
                    int iVal = getIntValue(temp, 255);
                    // A zero result leaves str empty, so setMultipleCells receives an empty string
                    // for zero and the number's text otherwise.
                    if (iVal != 0)
                    {
                        str += iVal;
                    }
                        switch (row)
                        {
                            case (int)PatternRowNames.Splits:
                                Splits[col] = iVal;
                                // Editing a split also sets transition max to the split plus 20
                                // percent (truncated), capped at 255, and writes it into the
                                // TransitionMax cell. For example, 40 gives 40 + 8 = 48, and 230
                                // gives 230 + 46 = 276, which is capped to 255. A direct edit of
                                // TransitionMax afterwards replaces this derived value.
                                TransitionMax[col] = Math.Min(255, iVal + (int)(0.2 * iVal));
                                this.currentGrid.Rows[(int)PatternRowNames.TransitionMax].Cells[col].Value = TransitionMax[col];

                                setMultipleCells(row, col, str, gr);
                                if (rb != null)
                                     rb.Refresh(true);
                                break;
                            case (int)PatternRowNames.SplitsExtension:
                                SplitsExt[col] = iVal;
                                setMultipleCells(row, col, str, gr);
                                break;
                            case (int)PatternRowNames.FloatingGreen:
                                FloatingGreen[col] = iVal;
                                setMultipleCells(row, col, str, gr);
                                break;
                            case (int)PatternRowNames.PermMinGreen:
                                PermMinGreen[col] = iVal;
                                setMultipleCells(row, col, str, gr);
                                break;
                            case (int)PatternRowNames.MinGreen:
                                MinGreen[col] = iVal;
                                setMultipleCells(row, col, str, gr);
                                if (rb != null)
                                    rb.Refresh(true);
                                break;
                            case (int)PatternRowNames.AltMax:
                                AlternativeMax[col] = iVal;
                                setMultipleCells(row, col, str, gr);
                                if (rb != null)
                                    rb.Refresh(true);
                                break;
                            case (int)PatternRowNames.TransitionMin:
                                TransitionMin[col] = iVal;
                                setMultipleCells(row, col, str, gr);
                                break;
                            case (int)PatternRowNames.TransitionMax:
                                TransitionMax[col] = iVal;
                                setMultipleCells(row, col, str, gr);
                                break;
                            case (int)PatternRowNames.ForceOff:
                                ForceOff[col] = iVal;
                                setMultipleCells(row, col, str, gr);
                                // validateCell runs with the lock taken by grid_CellEndEdit. The
                                // lock is released while setForceOffSplits locks and unlocks cells
                                // and rewrites splits, then taken again before the caller
                                // continues.
                                UnLock();
                                setForceOffSplits();
                                Lock();
                                break;
                            case (int)PatternRowNames.PermStart:
                                PermStart[col] = iVal;
                                setMultipleCells(row, col, str, gr);
                                break;
                            case (int)PatternRowNames.PermEnd:
                                PermEnd[col] = iVal;
                                setMultipleCells(row, col, str, gr);
                                break;
                        }
                        // This refresh runs after every one of the eleven whole-number rows, so
                        // the ring-barrier view reflects any of these edits.
                        if (rb != null)
                            rb.Refresh(true);
                    break;
                // Vehicle extension keeps a fractional value from getDoubleValue, which is called
                // with 12.7. As with the integer rows, a zero gives setMultipleCells an empty
                // string.
                case (int)PatternRowNames.VehExtension:
                    temp = 0;
                    getCell(row, col, ref temp);
                    dub = getDoubleValue(temp, 12.7);
                    if (dub != 0)
                        str += dub;
                    VehExt[col] = dub;
                    setMultipleCells(row, col, str, gr);                 
                    break;
                // Flag rows cast the cell value straight to bool, so these cells are expected to
                // hold a bool by the time editing ends. The same object is passed to
                // setMultipleCells.
                case (int)PatternRowNames.Max2:
                    Max2[col] = (bool)gr.Rows[row].Cells[col].Value;
                    setMultipleCells(row, col, gr.Rows[row].Cells[col].Value, gr);
                    if (rb != null)
                        rb.Refresh(true);
                    break;
                case (int)PatternRowNames.Max3:
                    Max3[col] = (bool)gr.Rows[row].Cells[col].Value;
                    setMultipleCells(row, col, gr.Rows[row].Cells[col].Value, gr);
                    if (rb != null)
                        rb.Refresh(true);
                    break;
                case (int)PatternRowNames.FloatingForceOff:
                    FloatForceOff[col] = (bool)gr.Rows[row].Cells[col].Value;
                    setMultipleCells(row, col, gr.Rows[row].Cells[col].Value, gr);
                    break;
                case (int)PatternRowNames.Coordinated:
                    Coordinated[col] = (bool)gr.Rows[row].Cells[col].Value;
                    setMultipleCells(row, col, gr.Rows[row].Cells[col].Value, gr);
                    // Changing which phases are coordinated goes through setForceOffSplits, which
                    // in explicit force-off mode recomputes splits and the start of green. Unlike
                    // the ForceOff case, the lock is not released around this call.
                    setForceOffSplits();
                    if (rb != null)
                        rb.Refresh(true);
                    break;
                case (int)PatternRowNames.WalkRest:
                    WalkRest[col] = (bool)gr.Rows[row].Cells[col].Value;
                    setMultipleCells(row, col, gr.Rows[row].Cells[col].Value, gr);
                    break;
                case (int)PatternRowNames.PedRecall:
                    PedRecall[col] = (bool)gr.Rows[row].Cells[col].Value;
                    setMultipleCells(row, col, gr.Rows[row].Cells[col].Value, gr);
                    break;
                case (int)PatternRowNames.MinRecall:
                    MinRecall[col] = (bool)gr.Rows[row].Cells[col].Value;
                    setMultipleCells(row, col, gr.Rows[row].Cells[col].Value, gr);
                    break;
                case (int)PatternRowNames.MaxRecall:
                    MaxRecall[col] = (bool)gr.Rows[row].Cells[col].Value;
                    setMultipleCells(row, col, gr.Rows[row].Cells[col].Value, gr);
                    break;
                case (int)PatternRowNames.NSEMaxRecall:
                    NSEMaxRecall[col] = (bool)gr.Rows[row].Cells[col].Value;
                    setMultipleCells(row, col, gr.Rows[row].Cells[col].Value, gr);
                    break;
                case (int)PatternRowNames.VehOmit:
                    VehOmit[col] = (bool)gr.Rows[row].Cells[col].Value;
                    setMultipleCells(row, col, gr.Rows[row].Cells[col].Value, gr);
                    break;
                case (int)PatternRowNames.PedOmit:
                    PedOmit[col] = (bool)gr.Rows[row].Cells[col].Value;
                    setMultipleCells(row, col, gr.Rows[row].Cells[col].Value, gr);
                    break;
                case (int)PatternRowNames.MaxInhibit:
                    MaxInhibit[col] = (bool)gr.Rows[row].Cells[col].Value;
                    setMultipleCells(row, col, gr.Rows[row].Cells[col].Value, gr);
                    break;
                case (int)PatternRowNames.Lead:
                    Lead[col] = (bool)gr.Rows[row].Cells[col].Value;
                    setMultipleCells(row, col, gr.Rows[row].Cells[col].Value, gr);
                    // A lead change redraws the ring-barrier diagram through its sequence table,
                    // passing whether the ring-barrier panel currently has a height above zero.
                    if (rb != null)
                    {
                        rb.Sequence.UpdateRingBarrierDiagram(this.rb.PanelHeight > 0);                        
                    }
                    break;
                case (int)PatternRowNames.CNA:
                    CNA[col] = (bool)gr.Rows[row].Cells[col].Value;
                    setMultipleCells(row, col, gr.Rows[row].Cells[col].Value, gr);
                    break;
                case (int)PatternRowNames.vehPedPermissive:
                    VehPedPermissive[col] = (bool)gr.Rows[row].Cells[col].Value;
                    setMultipleCells(row, col, gr.Rows[row].Cells[col].Value, gr);
                    break;

                // The three WF rows share one branch with getDoubleValue called with 25.5. Unlike
                // the other numeric rows, str always holds the number, so a zero is passed on as
                // "0" rather than an empty string.
                case (int)PatternRowNames.BalWFDelay:
                case (int)PatternRowNames.BalWFNumStops:
                case (int)PatternRowNames.BalWFQueueLen:
                    temp = 0;
                    getCell(row, col, ref temp);
                    dub = getDoubleValue(temp, 25.5);
                    str = dub + "";
                    // row - 27 turns the row index into 0, 1 or 2 for WF Delay, WF Num Stops and
                    // WF Queue Length, matching their positions 27 to 29 in addRows.
                    switch (row - 27)
                    {
                        case 0:
                            BalanceWFDelay[col] = dub;
                            break;
                        case 1:
                            BalanceWFNumStops[col] = dub;
                            break;
                        case 2:
                            BalanceWFQueueLen[col] = dub;
                            break;
                    }
                    setMultipleCells(row, col, str, gr);
                    break;
            }

            // Builds a key naming this table and cell, which the warning and error lists are then
            // checked against. For example, a tableName longer than two characters ending in "05",
            // with row 3 and column 4, gives "Pattern(05)::validateCell(3, 4)". Names of two
            // characters or fewer use "?".
            err = "Pattern(" + ((tableName.Length > 2) ? tableName.Substring(tableName.Length - 2) : "?") + ")::validateCell(" + row + ", " + col + ")";
            GUI.MessageContainer.WarningsList.CheckForAnyWarnings(err);
            GUI.MessageContainer.ErrorsList.CheckForAnyErrors(err);
            // The flag is cleared directly rather than through UnLock, so the table is unlocked on
            // return from every path through validateCell.
            locked = false;
        }

        /// <summary>
        /// Validation runs under the lock, so grid changes validateCell makes to other cells cannot
        /// re-enter this handler or grid_CellEnter. An edit that ends while locked is ignored
        /// entirely.
        /// </summary>
        protected override void grid_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            if(locked) return;
            Lock();
            validateCell(e.RowIndex, e.ColumnIndex, (DataGridViewExt)sender);
            UnLock();
        }

        private void grid_CellEnter(object sender, DataGridViewCellEventArgs e)
        {
            // Entering a cell makes this pattern the GUI's current table when none is set, and
            // focus handling runs. When a different table is current, that table is asked to
            // update its grid instead. Exceptions are swallowed, and finally always releases the
            // lock.
            if (locked) return;
            try
            {
                Lock();
                if (GUI.CurrentTable == null)
                {
                    GUI.CurrentTable = this;
                    grid_OnGotFocus(sender, new EventArgs());
                }
                else if (GUI.CurrentTable != this)
                {
                    GUI.CurrentTable.updateGrid(sender, new EventArgs());
                }
            }
            catch (Exception) { }
            finally
            {
                UnLock();
            }
        }

        /// <summary>
        /// Draws the pattern starting at vertical position row and returns the position for
        /// whatever is printed next. printed records whether any draw call reported drawing, and
        /// together with the start position it decides pd.Offset.
        /// </summary>
        public override float Print(PrintDocumentExt pd, Graphics g, float row, float lastLocation)
        {
            float initial = row;
            int left = (int)g.ClipBounds.Left;
            bool printed = false;

            // The title is drawn in a bold copy of the grid font, 15 below the start. The using
            // block disposes that font afterwards.
            using (Font bold = new Font(grid.Font, FontStyle.Bold))
                if (pd.DrawText(tableName, row + 15, left, g, bold))
                    printed = true;
            row = initial + 15;

            // The rule line sits one unit below the title's text position, running the full clip
            // width.
            if (pd.DrawLine(new Point((int)g.ClipBounds.Left, (int)row + 16), new Point((int)g.ClipBounds.Right, (int)row + 16), g))
                printed = true;
            // Column headers start after the row header width and advance by each column's width,
            // the same x steps the cells use below.
            if (grid.ColumnHeadersVisible)
            {
                int headerLeft;
                headerLeft = grid.RowHeadersWidth + (int)g.ClipBounds.Left;
                for (int c = 0; c < grid.Columns.Count; c++)
                {
                    if (grid.Columns[c].HeaderCell.Value != null)
                        pd.DrawText(grid.Columns[c].HeaderCell.Value.ToString(), row, headerLeft, g, grid.Font);
                    headerLeft += grid.Columns[c].Width;
                }

            }
            foreach (DataGridViewRow r in grid.Rows)
            {
                // Every third grid row, at indices 0, 3, 6 and so on, gets a shaded band behind
                // it.
                if (r.Index % 3 == 0)
                    pd.ShadeRectangle(row + 16, (int)g.ClipBounds.Left, (int)g.ClipBounds.Width, grid.Font.Height, g);
                int xcoord = (int)g.ClipBounds.Left;
                if (r.HeaderCell != null && r.HeaderCell.Value != null && pd.DrawText(r.HeaderCell.Value.ToString(), row + 15, xcoord, g, grid.Font))
                    printed = true;
                int rowLeft = xcoord + grid.RowHeadersWidth;
                foreach (DataGridViewColumn c in grid.Columns)
                {
                    // Bool cells print as a 10 by 10 square, filled when true and outlined when
                    // false. Other cells print their text, using the column's own font when one is
                    // set.
                    if (r.Cells[c.Index].ValueType == typeof(bool))
                    {
                        if ((bool)r.Cells[c.Index].Value)
                        {
                            if (pd.FillRectangle(row + 16, rowLeft, 10, 10, g))
                                printed = true;
                        }
                        else if (pd.DrawRectangle(row + 16, rowLeft, 10, 10, g))
                            printed = true;
                    }
                    else
                    {
                        string value = "";
                        if (r.Cells[c.Index].Value != null)
                            value = r.Cells[c.Index].Value.ToString();

                        if (c.DefaultCellStyle.Font != null)
                        {
                            if (pd.DrawText((value), row + 15, rowLeft, g, c.DefaultCellStyle.Font))
                                printed = true;
                        }
                        else if (pd.DrawText(value, row + 15, rowLeft, g, grid.Font))
                            printed = true;
                    }
                    rowLeft += c.Width;
                }
                // Each grid row moves the position down 15.
                row += 15;
            }

            // Six global settings follow the rows, one every 15 units, with labels at the left
            // edge and values 130 to the right. For 30 grid rows starting at 0, row is 465 after
            // the rows, the labels land at 495 through 570, End is 585 and the closing line is
            // drawn at 600.
            float Initial = row + 15;
            if (pd.DrawText("Cycle Length :", Initial + 15, (int)g.ClipBounds.Left, g, grid.Font))
                printed = true;
            pd.DrawText(Globals.CycleLength, Initial + 15, (int)g.ClipBounds.Left + 130, g, grid.Font);
            float MaxGreen = Initial + 15;
            if (pd.DrawText("Max Green Mode :", MaxGreen + 15, (int)g.ClipBounds.Left, g, grid.Font))
                printed = true;
            pd.DrawText(Globals.MaxGreenMode.ToString(), MaxGreen + 15, (int)g.ClipBounds.Left + 130, g, grid.Font);
            float Offset = MaxGreen + 15;
            if (pd.DrawText("Offset :", Offset + 15, (int)g.ClipBounds.Left, g, grid.Font))
                printed = true;
            pd.DrawText(Globals.Offset, Offset + 15, (int)g.ClipBounds.Left + 130, g, grid.Font);
            float PedPerm = Offset + 15;
            if (pd.DrawText("Ped Permissive Mode :", PedPerm + 15, (int)g.ClipBounds.Left, g, grid.Font))
                printed = true;
            pd.DrawText(Globals.PedPermMode.ToString(), PedPerm + 15, (int)g.ClipBounds.Left + 130, g, grid.Font);
            float Perm = PedPerm + 15;
            if (pd.DrawText("Permissive Mode :", Perm + 15, (int)g.ClipBounds.Left, g, grid.Font))
                printed = true;
            pd.DrawText(Globals.PermissiveMode.ToString(), Perm + 15, (int)g.ClipBounds.Left + 130, g, grid.Font);
            float WalkRest = Perm + 15;
            if (pd.DrawText("Walk Rest Mode :", WalkRest + 15, (int)g.ClipBounds.Left, g, grid.Font))
                printed = true;
            pd.DrawText(Globals.WalkRestMode.ToString(), WalkRest + 15, (int)g.ClipBounds.Left + 130, g, grid.Font);
            float End = WalkRest + 15 + 15;

            if (pd.DrawLine(new Point((int)g.ClipBounds.Left, (int)End + 15), new Point((int)g.ClipBounds.Right, (int)End + 15), g))
                printed = true;
            // pd.Offset is set to 15 only when something was drawn and the starting position lay
            // strictly inside the clip's vertical bounds.
            if (printed && initial < g.ClipBounds.Bottom && initial > g.ClipBounds.Top)
                pd.Offset = 15;
            headerAdded = false;
            return End;
        }

        public override string GetStoredValueAsString(int row, int col, bool ver)
        {
            string str = "";
            // ver selects the live values when true and the snapshot when false, so calling both
            // for one cell shows whether it changed since the last read or write. A row index
            // without a case returns an empty string.
            VarsPattern vars1 = ver ? vars : bVars;

            switch (row)
            {
                case (int)PatternRowNames.Splits:
                    str = ConvertValToString(vars1.Splits[col]);
                    break;
                case (int)PatternRowNames.SplitsExtension:
                    str = ConvertValToString(vars1.SplitsExt[col]);
                    break;
                case (int)PatternRowNames.FloatingGreen:
                    str = ConvertValToString(vars1.FloatingGreen[col]);
                    break;
                case (int)PatternRowNames.PermMinGreen:
                    str = ConvertValToString(vars1.PermMinGreen[col]);
                    break;
                case (int)PatternRowNames.MinGreen:
                    str = ConvertValToString(vars1.MinGreen[col]);
                    break;
                case (int)PatternRowNames.AltMax:
                    str = ConvertValToString(vars1.AlternativeMax[col]);
                    break;
                case (int)PatternRowNames.VehExtension:
                    str = ConvertValToString(vars1.VehExt[col]);
                    break;
                case (int)PatternRowNames.TransitionMin:
                    str = ConvertValToString(vars1.TransitionMin[col]);
                    break;
                case (int)PatternRowNames.TransitionMax:
                    str = ConvertValToString(vars1.TransitionMax[col]);
                    break;
                case (int)PatternRowNames.ForceOff:
                    str = ConvertValToString(vars1.ForceOff[col]);
                    break;
                case (int)PatternRowNames.PermStart:
                    str = ConvertValToString(vars1.PermStart[col]);
                    break;
                case (int)PatternRowNames.PermEnd:
                    str = ConvertValToString(vars1.PermEnd[col]);
                    break;
                case (int)PatternRowNames.Max2:
                    str = ConvertValToString(vars1.Max2[col]);
                    break;
                case (int)PatternRowNames.Max3:
                    str = ConvertValToString(vars1.Max3[col]);
                    break;
                case (int)PatternRowNames.FloatingForceOff:
                    str = ConvertValToString(vars1.FloatForceOff[col]);
                    break;
                case (int)PatternRowNames.Coordinated:
                    str = ConvertValToString(vars1.Coordinated[col]);
                    break;
                case (int)PatternRowNames.WalkRest:
                    str = ConvertValToString(vars1.WalkRest[col]);
                    break;
                case (int)PatternRowNames.PedRecall:
                    str = ConvertValToString(vars1.PedRecall[col]);
                    break;
                case (int)PatternRowNames.MinRecall:
                    str = ConvertValToString(vars1.MinRecall[col]);
                    break;
                case (int)PatternRowNames.MaxRecall:
                    str = ConvertValToString(vars1.MaxRecall[col]);
                    break;
                case (int)PatternRowNames.NSEMaxRecall:
                    str = ConvertValToString(vars1.NSEMaxRecall[col]);
                    break;
                case (int)PatternRowNames.VehOmit:
                    str = ConvertValToString(vars1.VehOmit[col]);
                    break;
                case (int)PatternRowNames.PedOmit:
                    str = ConvertValToString(vars1.PedOmit[col]);
                    break;
                case (int)PatternRowNames.MaxInhibit:
                    str = ConvertValToString(vars1.MaxInhibit[col]);
                    break;
                case (int)PatternRowNames.Lead:
                    str = ConvertValToString(vars1.Lead[col]);
                    break;
                case (int)PatternRowNames.CNA:
                    str = ConvertValToString(vars1.CNA[col]);
                    break;
                case (int)PatternRowNames.vehPedPermissive:
                    str = ConvertValToString(vars1.VehPedPermissive[col]);
                    break;
                case (int)PatternRowNames.BalWFDelay:
                    str = ConvertValToString(vars1.BalanceWFDelay[col]);
                    break;
                case (int)PatternRowNames.BalWFNumStops:
                    str = ConvertValToString(vars1.BalanceWFNumStops[col]);
                    break;
                case (int)PatternRowNames.BalWFQueueLen:
                    str = ConvertValToString(vars1.BalanceWFQueueLen[col]);
                    break;
            }
            return str;
        }

        /// <summary>
        /// In explicit force-off mode, splits become derived. Split cells are locked, force-off
        /// cells unlocked, and vars computes splits from the force-offs. Otherwise the two rows
        /// swap editability back. Any exception is added to the errors list instead of being
        /// thrown.
        /// </summary>
        public void setForceOffSplits()
        {
            try
            {
                if (this.Globals.ExplicitForceOffs == forceOffMode.On)
                {
                    for (int i = 0; i < grid.Columns.Count; i++)
                    {
                        lockCell((int)PatternRowNames.Splits, i); //lock splits
                        unLockCell((int)PatternRowNames.ForceOff, i); // unlock force off splits
                    }

                    // One parsed sequence is built for each ring index 0 to 3, from the sequence
                    // table's barriers and this pattern's Lead flags, and passed with the basic
                    // table's values.
                    vars.setForceOffSplits(new List<List<List<int>>>() { 
                        vars.parseSeq(0, rbc.SequenceTable.Vars.Barriers, Lead, rbc.SequenceTable.Vars), 
                        vars.parseSeq(1, rbc.SequenceTable.Vars.Barriers, Lead, rbc.SequenceTable.Vars),
                        vars.parseSeq(2, rbc.SequenceTable.Vars.Barriers, Lead, rbc.SequenceTable.Vars),
                        vars.parseSeq(3, rbc.SequenceTable.Vars.Barriers, Lead, rbc.SequenceTable.Vars)}, rbc.BasicTable.Vars);
                    // Only nonzero computed splits are written back to the grid, so a cell whose
                    // split came out zero keeps its previous display.
                    for (int i = 0; i < Splits.Length; i++)
                        if (Splits[i] != 0)
                            currentGrid.Rows[(int)PatternRowNames.Splits].Cells[i].Value = Splits[i];
                    // Start of green depends on the force-offs and splits just set, so it is
                    // recomputed last.
                    this.setStartOfGreen();
                }
                else
                {
                    for (int i = 0; i < grid.Columns.Count; i++)
                    {
                        lockCell((int)PatternRowNames.ForceOff, i);
                        unLockCell((int)PatternRowNames.Splits, i);
                    }
                }
            }
            catch (Exception e)
            {
                GUI.MessageContainer.ErrorsList.Add("Pattern::SetForceOffSplits", e.ToString(), ClearLevel.Always);
                e.ToString();
            }
        }

        /// <summary>
        /// Returns the larger of the given phase's own yellow plus red clearance and any other
        /// ring's entry in maxs. For example, yellow 4 and red 1 give 5. With maxs {5, 6.5} and
        /// currRing 0 the result is 6.5; with currRing 1 it stays 5, because the current ring's
        /// slot is skipped.
        /// </summary>
        private double getMaxClearofAllRings(int sg, int currRing, double[] maxs)
        {
            double max = GUI.BasicTable.Yellow[sg] + GUI.BasicTable.RedClr[sg];
            for (int i = 0; i < maxs.Length; i++)
                if (i != currRing && maxs[i] > max)
                    max = maxs[i];
            return max;
        }


        public void setPermissiveEditable()
        {
            // Permissive start and end cells are editable only while explicit permissives are on
            // and locked otherwise. The stored values are left as they are in both cases.
            if (this.Globals.ExplicitPermissives == forceOffMode.On)
            {
                for (int i = 0; i < grid.Columns.Count; i++)
                {
                    unLockCell((int)PatternRowNames.PermStart, i);
                    unLockCell((int)PatternRowNames.PermEnd, i);
                }
            }
            else
            {
                for (int i = 0; i < grid.Columns.Count; i++)
                {
                    lockCell((int)PatternRowNames.PermStart, i);
                    lockCell((int)PatternRowNames.PermEnd, i);
                }
            
            }
        }



        public void setStartOfGreen()
        {
            try
            {
                // min stays at double.MaxValue unless a candidate is found, and the final check
                // then leaves StartOfGreen unchanged. This is also the result when explicit
                // force-offs are off, no phase is coordinated, or the cycle length is "0".
                double min = double.MaxValue;
                if (this.Globals.ExplicitForceOffs == forceOffMode.On)
                {
                    bool anyCoords = false;
                    // Only the first grid-column-count entries of Coordinated are checked.
                    for (int i = 0; i < grid.Columns.Count; i++)
                        if (vars.Coordinated[i])
                            anyCoords = true;

                    if (anyCoords && vars.Globals.CycleLength != "0")
                    {

                        // Turns the parsed sequence into rings of (phase index, barrier) pairs.
                        // Signal-group numbers become zero-based phase indices, entries of zero or
                        // less are skipped, and so is any entry whose lookups give a negative
                        // index or barrier.
                        List<List<Pair>> rings = new List<List<Pair>>();
                        foreach (int[] ring in (ArrayList)GUI.SequenceTable.GetParsedSequence(this).First)
                        {
                            List<Pair> phaseList = new List<Pair>();
                            foreach (int current in ring)
                            {
                                //get the index of the sg/phase
                                int ind = -1;
                                int barrNum = -1;
                                if (current > 0)
                                    ind = GUI.BasicTable.GetPhaseIndexFromSignalGroupNumber(current) - 1;
                                if (current > 0)
                                    barrNum = GUI.SequenceTable.getBarrier(current);

                                if (ind > -1 && barrNum > -1)
                                    phaseList.Add(new Pair(ind, barrNum));
                            }
                            rings.Add(phaseList);
                        }
                        // With no rings nothing is computed and StartOfGreen keeps its value.
                        if (rings.Count == 0)
                            return;

                        //the clearance of each ring's last phase in each barrier
                        maxRbClear.Clear();
                        // Later phases of the same ring and barrier overwrite earlier ones, so
                        // each slot ends with the clearance of that ring's last phase in that
                        // barrier. A ring with no phase in a barrier leaves its slot at 0.
                        for (int r = 0; r < rings.Count; r++)
                            foreach (Pair current in rings[r])
                            {
                                if (!maxRbClear.ContainsKey((int)current.Second))
                                    maxRbClear.Add((int)current.Second, new double[rings.Count]);
                                maxRbClear[(int)current.Second][r] = GUI.BasicTable.Yellow[(int)current.First] + GUI.BasicTable.RedClr[(int)current.First];
                            }

                        // For each coordinated phase, a candidate start is the force-off of the
                        // phase that precedes it plus the clearance that must pass after that
                        // force-off, folded into the cycle.
                        foreach (List<Pair> ring in rings)
                        {
                            if (ring.Count == 0)
                                continue;
                            List<double> temp = new List<double>();
                            foreach (Pair current in ring)
                            {
                                if (Coordinated[(int)current.First])
                                {
                                    int thisBarrier = (int)current.Second;
                                    double startOfGreenCandidate;
                                    // A ring holding a single phase has no predecessor of its own,
                                    // so the candidate is built from the other rings through
                                    // GetPrevBarrierMax.
                                    if (ring.IndexOf(current) == 0 && ring.Count == 1)
                                    {
                                        int thisRing = rings.IndexOf(ring);
                                        if (thisBarrier == 0)
                                        {
                                            //for every other ring, find the last pair in the ring, and get its barrier switch
                                            List<Pair> pp = new List<Pair>();
                                            // In barrier 0, the predecessor in each other
                                            // non-empty ring is that ring's last phase, wrapping
                                            // around the cycle.
                                            for (int i = 0; i < rings.Count; i++)
                                            {
                                                if (i != thisRing)
                                                {
                                                    if (rings[i].Count > 0)
                                                    {
                                                        List<Pair> r = rings[i];
                                                        pp.Add(r[r.Count - 1]);
                                                    }
                                                }
                                            }
                                            startOfGreenCandidate = GetPrevBarrierMax(pp, thisBarrier, thisRing);
                                        }
                                        else
                                        {
                                            //for every other ring, find the last element of this barrier
                                            List<Pair> pp = new List<Pair>();

                                            // In a later barrier, each other ring contributes its
                                            // last phase before its first phase in this barrier. A
                                            // ring whose first phase is already in this barrier
                                            // contributes nothing, and a ring with no phase in
                                            // this barrier contributes its last phase.
                                            for (int i = 0; i < rings.Count; i++)
                                            {
                                                if (i != thisRing)
                                                {

                                                    if (rings[i].Count > 0)
                                                    {
                                                        List<Pair> r = rings[i];
                                                        Pair found = null;
                                                        for (int rcounter = 0; rcounter < r.Count; rcounter++)
                                                        {
                                                            if ((int)r[rcounter].Second == thisBarrier)
                                                                break;
                                                            found = r[rcounter];
                                                        }

                                                        if (found != null)
                                                            pp.Add(found);

                                                    }
                                                }

                                            }

                                            startOfGreenCandidate = GetPrevBarrierMax(pp, thisBarrier, thisRing);

                                        }
                                    }
                                    else if (ring.IndexOf(current) == 0)
                                    {
                                        // The first phase of a longer ring follows the ring's last
                                        // phase, wrapping around. The clearance used is the
                                        // cross-ring maximum from the maxRbClear entry for that
                                        // last phase's barrier.
                                        int prevPhase = (int)ring[ring.Count - 1].First;
                                        int prevBarr = (int)ring[ring.Count - 1].Second;

                                        startOfGreenCandidate = getMaxClearofAllRings(prevPhase, rings.IndexOf(ring), maxRbClear[prevBarr]) + this.ForceOff[prevPhase];

                                    }
                                    else
                                    {
                                        int prevPhase = (int)ring[ring.IndexOf(current) - 1].First;
                                        int prevBarr = (int)ring[ring.IndexOf(current) - 1].Second;
                                        // Within the same barrier only the previous phase's own
                                        // clearance counts. Across a barrier change,
                                        // getMaxClearofAllRings compares it with the other rings'
                                        // entries for the previous barrier.
                                        if (prevBarr == thisBarrier)
                                            startOfGreenCandidate = GUI.BasicTable.Yellow[prevPhase] + GUI.BasicTable.RedClr[prevPhase] + this.ForceOff[prevPhase];
                                        else
                                            startOfGreenCandidate = getMaxClearofAllRings(prevPhase, rings.IndexOf(ring), maxRbClear[prevBarr]) + this.ForceOff[prevPhase];
                                    }
                                    // The candidate is folded into one cycle by repeatedly
                                    // subtracting the cycle length. For example, force-off 95 plus
                                    // clearance 6 with a cycle of 100 gives 101, then 1. A value
                                    // exactly equal to the cycle length stays unchanged. A
                                    // non-numeric cycle length makes int.Parse throw, and the
                                    // catch logs it.
                                    int cLen = int.Parse(this.Globals.CycleLength);
                                    while (startOfGreenCandidate > cLen)
                                        startOfGreenCandidate -= cLen;
                                    temp.Add(startOfGreenCandidate);
                                }
                                // After each phase of the ring, temp is sorted and its largest
                                // value is compared with min. For candidates 30 then 10 in one
                                // ring, min becomes at most 30 after the first, and the second
                                // comparison again uses 30.
                                temp.Sort();
                                if (temp.Count > 0)
                                    if (min > temp.Last())
                                        min = temp.Last();
                            }
                        }
                    }
                }
                //check for valid min
                if (min > 0 && min < double.MaxValue)
                    vars.StartOfGreen = min;
            }
            catch (Exception e)
            {
                // Failures, including a missing maxRbClear key or a bad cycle length, are logged
                // with ClearLevel.Always, and StartOfGreen keeps its previous value.
                GUI.MessageContainer.ErrorsList.Add("Pattern::SetStartOfGreen", e.ToString(), ClearLevel.Always);
            }
        }

        private double GetPrevBarrierMax(List<Pair> pList, int barNum, int ringNum)
        {
            // Only phases in the highest barrier number among those given count. Since maxBarrier
            // starts at 0, phases all in barrier 0 all qualify, and an empty list returns 0.
            int maxBarrier = 0;
            double retVal = 0;
            int cLen;
            foreach (Pair p in pList)
            {
                if ((int)p.Second > maxBarrier)
                    maxBarrier = (int)p.Second;
            }

            cLen = int.Parse(this.Globals.CycleLength);

            foreach (Pair p in pList)
            {
                if ((int)p.Second == maxBarrier)
                {
                    // Each qualifying phase's force-off plus the cross-ring clearance for that
                    // barrier is folded into the cycle, and the largest result is kept. For
                    // example, force-off 98 plus clearance 5 with a cycle of 100 gives 103, then
                    // 3.
                    double temp = ForceOff[(int)p.First] + getMaxClearofAllRings((int)p.First, ringNum, maxRbClear[maxBarrier]);
                    while (temp > cLen)
                        temp -= cLen;
                    if (temp > retVal)
                        retVal = temp;
                }
            }

                return retVal;
        }
    }
}
