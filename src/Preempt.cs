/*
 * Edits the preempt settings in two grids, grid and grid2, where each column is one preempt, and
 * keeps the values in a VarsPreempt object (vars) with a second copy (bVars) used for revert and
 * for stored-value lookups. readFromFile fills vars from the reader and then the cells: integer
 * codes become display text through the Parse* pairs, and bool-array rows go through the set*Value
 * helpers. writeToFile runs the other way, reading every cell back into vars before vars writes
 * itself out. While a list cell is edited, entering it shows a list box (sgList for grid, sgList2
 * for grid2) that setListBox fills for that row, and the CellUpdate handlers copy the selection
 * back into the cell and into vars. currentGrid is pointed at a grid before that grid's row
 * helpers run, and the locked flag stops handlers from re-entering while one is already changing
 * cells.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace RenreTor {
    /// <summary>
    ///   Preempts table
    /// </summary>
    public class Preempt : DualNodeTable {
        // Preempt 1 getters/setters

        #region
        public int[] ExitMode {
            // Each property in this region reads and writes vars directly and leaves bVars alone,
            // so revert() can still bring back the last snapshot.
            get { return vars.ExitMode; }
            set { vars.ExitMode = value; }
        }
        public int[] ChangePhaseNext {
            get { return vars.ChangePhaseNext; }
            set { vars.ChangePhaseNext = value; }
        }
        public int[] Enabled {
            get { return vars.Enabled; }
            set { vars.Enabled = value; }
        }
        /// <summary>
        /// Each list holds one bool array per preempt column, and the array positions line up with
        /// the positions in the number arrays used to fill the list boxes; writeToFile replaces the
        /// whole list rather than editing it in place.
        /// </summary>
        public List<bool[]> EnablePhases {
            get { return vars.EnablePhases; }
            set { vars.EnablePhases = value; }
        }
        public List<bool[]> PreemptInputs {
            get { return vars.PreemptInputs; }
            set { vars.PreemptInputs = value; }
        }
        public int[] ServicePriority {
            get { return vars.ServicePriority; }
            set { vars.ServicePriority = value; }
        }
        public int[] StartGreen {
            get { return vars.StartGreen; }
            set { vars.StartGreen = value; }
        }
        public int[] StartWalk {
            get { return vars.StartWalk; }
            set { vars.StartWalk = value; }
        }
        public int[] StartPedClr {
            get { return vars.StartPedClr; }
            set { vars.StartPedClr = value; }
        }
        public int[] ReserviceInSame {
            get { return vars.ReserviceInSame; }
            set { vars.ReserviceInSame = value; }
        }
        public int[] ReserviceInAll {
            get { return vars.ReserviceInAll; }
            set { vars.ReserviceInAll = value; }
        }
        public List<bool[]> ZeroPhaseWalk {
            get { return vars.ZeroPhaseWalk; }
            set { vars.ZeroPhaseWalk = value; }
        }
        public List<bool[]> ZeroPhaseClear {
            get { return vars.ZeroPhaseClear; }
            set { vars.ZeroPhaseClear = value; }
        }
        public List<bool[]> ZeroPhaseGreen {
            get { return vars.ZeroPhaseGreen; }
            set { vars.ZeroPhaseGreen = value; }
        }
        public List<bool[]> ZeroOvlGreen {
            get { return vars.ZeroOvlGreen; }
            set { vars.ZeroOvlGreen = value; }
        }
        /// <summary>
        /// Read-only, and it bounds every per-preempt loop in this class; addColumns stores that
        /// many columns in the ten-slot preempts array, so the value is expected to be at most 10.
        /// </summary>
        public int PreemptSize {
            get { return vars.PreemptSize; }
        }
        #endregion

        /// <summary>
        ///   Variables to save preempts into memory
        /// </summary>
        private VarsPreempt vars = new VarsPreempt();
        /// <summary>
        /// Snapshot of vars, taken after readFromFile and before and after writeToFile; revert()
        /// copies it back, and GetStoredValueAsString reads it when ver is false.
        /// </summary>
        private VarsPreempt bVars = new VarsPreempt();

        /// <summary>
        ///   Array for preempts columns
        /// </summary>
        private ExtendedDGVColumn[] preempts = new ExtendedDGVColumn[10];

        /// <summary>
        /// Builds the list boxes, the two grids, their names and event hooks, then the extend
        /// button, and last writes the initial Change SG Next and Preempt Inputs cells from vars.
        /// </summary>
        public Preempt(Panel p, OBLENOR mParent) : base(p, mParent) {

            // Both list boxes are set up on the same panel as the grids; sgList serves grid and
            // sgList2 serves grid2.
            setupListBox(p, sgList);
            setupListBox(p, sgList2);

            editGridSetup();
            setupDG2(p);

            
            gridLabel.Text = "Preempts"; // label is at top of dataGridView
            grid.Name = "preemptGrid1";
            grid2.Name = "preemptGrid2";
            grid.TopLeftHeaderCell.Value = "Preempt Number"; // title for top left cell of dataGridView
            grid.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.AllCellsExceptHeader;
            grid2.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.AllCellsExceptHeader;

            // grid only needs click, enter and scroll hooks here; grid2 also gets the extended
            // focus, leave and double-click events below.
            grid.CellClick += new DataGridViewCellEventHandler(grid_CellClick);
            grid.CellEnter += new DataGridViewCellEventHandler(grid_CellEnter);
            grid.Scroll += new ScrollEventHandler(grid_Scroll);

            grid2.OnLostFocusExt += new EventHandler(grid_OnLostFocus);
            grid2.OnGotFocusExt += new EventHandler(grid_OnGotFocus);
            grid2.OnLeaveExt += new EventHandler(grid_OnLeave);
            grid2.OnMouseDoubleClickExt += new MouseEventHandler(grid_OnMouseDoubleClick);
            grid2.CellClick += new DataGridViewCellEventHandler(grid2_CellClick);
            grid2.CellEnter += new DataGridViewCellEventHandler(grid2_CellEnter);
            // CellValueChanged fires for any committed value change, including values set in code,
            // and it is routed to the grid2_CellEndEdit handler.
            grid2.CellValueChanged += new DataGridViewCellEventHandler(grid2_CellEndEdit);
            grid2.Scroll += new ScrollEventHandler(grid2_Scroll);

            extendButton = new Button();
            extendButton.Name = "extendButton_Preempt";
            // Column indexes 0 through 3 start out visible, which is four preempts; addColumns
            // hides any index above lastColumnDisplayed.
            lastColumnDisplayed = 3;
            currLastColDisplayed = 3;
            // The button image is read from a resource stream embedded in the running assembly.
            extendButton.Image = Image.FromStream(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("RenreTor.Graphics.expandplus.ico"));
            extendButton.Click += new EventHandler(extendButton_Click);
            extendButton.Location = new Point(grid.Location.X + panelWidth, grid.Location.Y);
            extendButton.Size = new System.Drawing.Size(20, grid.Height);
            extendButton.Visible = false;

            // Removes an earlier button with the same name, compared without regard to case, so
            // building this table again on the same panel does not leave two buttons; walking
            // backward keeps RemoveAt from shifting indexes that are still to be checked.
            for (int i = p.Controls.Count - 1; i >= 0; i--) {
                if (p.Controls[i].Name.Equals(extendButton.Name, StringComparison.CurrentCultureIgnoreCase)) {
                    p.Controls.RemoveAt(i);
                    break;
                }
            }
            p.Controls.Add(extendButton); // add button to the table panel

            // For each column, ChangePhaseNext 0 shows "Yes" and anything else shows "No";
            // setinputValue rewrites the whole Preempt Inputs row on each pass.
            for (int i = 0; i < PreemptSize; i++) {
                setListBox(Preempt1RowNames.ChangePhaseNext);
                grid.Rows[(int)Preempt1RowNames.ChangePhaseNext].Cells[i].Value = ParseChangePhsNxt(this.ChangePhaseNext[i]);
                setListBox(Preempt1RowNames.PreemptInputs);
                setinputValue((int)Preempt1RowNames.PreemptInputs, PreemptInputs, PreemptSize);
            }


        }

        /// <summary>
        /// Clears sgList, resets both lists to single selection, then loads the choices for the
        /// row; only the row kinds that allow several picks switch back to MultiExtended, and only
        /// the number-list branch sets CollectionMap.
        /// </summary>
        protected override void setListBox(Preempt1RowNames row) {

            this.sgList.Items.Clear();
            this.sgList.SelectionMode = SelectionMode.One;
            this.sgList2.SelectionMode = SelectionMode.One;

            switch (row) {
                case Preempt1RowNames.Enabled:
                case Preempt1RowNames.ChangePhaseNext:
                    this.sgList.Items.Add("Yes");
                    this.sgList.Items.Add("No");
                    break;
                case Preempt1RowNames.ExitMode:
                    // ExitMode is the only row that narrows the list; grid_CellEnter puts the
                    // width back to listBoxWidth before calling this method.
                    this.sgList.Width = 80;
                    this.sgList.Items.Add("Normal");
                    this.sgList.Items.Add("Next");
                    this.sgList.Items.Add("In Step");
                    break;
                case Preempt1RowNames.PreemptInputs:
                    this.sgList.SelectionMode = SelectionMode.MultiExtended;
                    this.sgList2.SelectionMode = SelectionMode.MultiExtended;
                    // Items are the text "1" to "10"; GetinputValue parses them back into array
                    // positions 0 to 9.
                    for (int i = 1; i <= 10; i++)
                        this.sgList.Items.Add("" + i);
                    break;
                default:
                    this.sgList.SelectionMode = SelectionMode.MultiExtended;
                    this.sgList2.SelectionMode = SelectionMode.MultiExtended;
                    // Positive entries are shown as their number, -1 as "D" plus the 1-based
                    // position, and 0 is skipped; for example sgNums {4, -1, 0, 7, …} gives "4",
                    // "D2", "7".
                    for (int i = 0; i < 16; i++) {
                        if (this.sgNums[i] > 0)
                            this.sgList.Items.Add("" + this.sgNums[i]);
                        else if (this.sgNums[i] == -1)
                            this.sgList.Items.Add("D" + (i + 1));
                    }
                    this.sgList.CollectionMap = sgNums;
                    break;
            }
        }

        /// <summary>
        /// Same pattern as the first overload but on sgList2, and every branch allows several
        /// picks; the walk and ped clear rows list pedsgNums, the overlap row lists overlapNums,
        /// and every other row lists sgNums.
        /// </summary>
        protected override void setListBox(Preempt2RowNames row) {

            this.sgList2.Items.Clear();
            this.sgList2.SelectionMode = SelectionMode.One;
            this.sgList.SelectionMode = SelectionMode.One;

            switch (row) {
                case Preempt2RowNames.ZeroPhaseWalk:
                case Preempt2RowNames.ZeroPhasePedClr:
                    this.sgList2.SelectionMode = SelectionMode.MultiExtended;
                    this.sgList.SelectionMode = SelectionMode.MultiExtended;
                    for (int i = 0; i < 16; i++) {
                        if (this.pedsgNums[i] > 0)
                            this.sgList2.Items.Add("" + this.pedsgNums[i]);
                        else if (this.pedsgNums[i] == -1)
                            this.sgList2.Items.Add("D" + (i + 1));
                    }
                    this.sgList2.CollectionMap = pedsgNums;
                    break;
                // overlapNums use the same rule: positive values shown as numbers, -1 as "D" plus
                // the position, 0 left out.
                case Preempt2RowNames.ZeroOVLGreen:
                    this.sgList2.SelectionMode = SelectionMode.MultiExtended;
                    this.sgList.SelectionMode = SelectionMode.MultiExtended;
                    for (int i = 0; i < 16; i++) {
                        if (this.overlapNums[i] > 0)
                            this.sgList2.Items.Add("" + this.overlapNums[i]);
                        else if (this.overlapNums[i] == -1)
                            this.sgList2.Items.Add("D" + (i + 1));
                    }
                    this.sgList2.CollectionMap = overlapNums;
                    break;
                default:
                    this.sgList2.SelectionMode = SelectionMode.MultiExtended;
                    this.sgList.SelectionMode = SelectionMode.MultiExtended;
                    for (int i = 0; i < 16; i++) {
                        if (this.sgNums[i] > 0)
                            this.sgList2.Items.Add("" + this.sgNums[i]);
                        else if (this.sgNums[i] == -1)
                            this.sgList2.Items.Add("D" + (i + 1));
                    }
                    this.sgList2.CollectionMap = sgNums;
                    break;
            }
        }

        /// <summary>
        ///   Hides unused columns in preempt 1 table
        /// </summary>
        protected override void addColumns() {
            // Creates one fixed 38-pixel, non-sortable, non-resizable column per preempt, headed
            // with its 1-based number.
            for (int i = 0; i < PreemptSize; i++) {
                preempts[i] = new ExtendedDGVColumn();
                preempts[i].HeaderText = (i + 1).ToString();
                preempts[i].Name = "preempt" + (i + 1);
                preempts[i].SortMode = DataGridViewColumnSortMode.NotSortable;
                preempts[i].Width = 38;
                preempts[i].MinimumWidth = 38;
                preempts[i].Resizable = DataGridViewTriState.False;
                // columnsDisplayed goes up for every column created, hidden or not, and
                // addColumns2 adds to it again.
                columnsDisplayed++;
                // With lastColumnDisplayed 3 and PreemptSize 10, headers 1–4 show and 5–10 start
                // hidden.
                if (i > lastColumnDisplayed) preempts[i].Visible = false;
            }
            grid.Columns.AddRange(preempts);
        }

        /// <summary>
        ///   Hides unused columns in preempt 2 table
        /// </summary>
        protected override void addColumns2() {
            for (int i = 0; i < PreemptSize; i++) {
                preempts[i] = new ExtendedDGVColumn();
                preempts[i].HeaderText = (i + 1).ToString();
                // The "preempt2" prefix keeps these column names apart from the first grid's
                // "preempt" columns.
                preempts[i].Name = "preempt2" + (i + 1);
                preempts[i].SortMode = DataGridViewColumnSortMode.NotSortable;
                preempts[i].Width = 38;
                preempts[i].MinimumWidth = 38;
                preempts[i].Resizable = DataGridViewTriState.False;
                columnsDisplayed++;
                if (i > lastColumnDisplayed) preempts[i].Visible = false;
            }

            grid2.Columns.AddRange(preempts);
        }

        /// <summary>
        ///   Build the rows for preempt 1 table
        /// </summary>
        protected override void addRows() {
            // Rows are reached elsewhere through (int)Preempt1RowNames, so this order has to match
            // that enum: Enabled, ExitMode, ChangePhaseNext, EnablePhases, PreemptInputs,
            // StartGreen, StartWalk, StartPedClr.
            addTextRow("Enabled", false);
            addTextRow("Exit Mode", false);
            addTextRow("Change SG Next", false);
            addTextRow("Enable SGs", false);
            addTextRow("Preempt Inputs", false);
            addTextRow("Start Green", true);
            addTextRow("Start Walk", true);
            addTextRow("Start Ped Clr", true);

            // "No" and "Normal" are what ParseEnabled(0) and ParseExitMode(0) produce, so empty
            // settings show the same text as zero codes.
            for (int i = 0; i < grid.Columns.Count; i++) {
                grid.Rows[(int)Preempt1RowNames.Enabled].Cells[i].Value = "No";
                grid.Rows[(int)Preempt1RowNames.ExitMode].Cells[i].Value = "Normal";
            }
        }

        /// <summary>
        ///   Build the rows for preempt 2 table
        /// </summary>
        protected override void addRows2() {
            // This order has to match Preempt2RowNames, because grid2 rows are indexed through
            // that enum.
            addTextRow2("Zero SG Walk", false);
            addTextRow2("Zero SG Ped Clr", false);
            addTextRow2("Zero SG Green", false);
            addTextRow2("Zero Ovl Green", false);
            addTextRow2("Reservice Inh. Same", true);
            addTextRow2("Reservice Inh. All", true);
            addTextRow2("Service Priority", true);
        }

        /// <summary>
        ///   Update the SG number in the class
        /// </summary>
        /// <param name="index">Cell index of list to allow changes</param>
        /// <param name="SG">New SG number</param>
        public override void updateSG(int index, int SG) {
            // The old number is read before it is overwritten so that each cell can match entries
            // that used it; only the EnablePhases and ZeroPhaseGreen rows are checked, because
            // their lists are built from sgNums.
            int oldSG = sgNums[index];
            sgNums[index] = SG;
            for (int i = 0; i < PreemptSize; i++) {
                ((ExtendedDGVCell)grid.Rows[(int)Preempt1RowNames.EnablePhases].Cells[i]).validate(oldSG, SG, index);
                ((ExtendedDGVCell)grid2.Rows[(int)Preempt2RowNames.ZeroPhaseGreen].Cells[i]).validate(oldSG, SG, index);
            }
        }

        /// <summary>
        /// Same idea for pedsgNums, which feed the walk and ped clear rows of grid2.
        /// </summary>
        public void updatePedSG(int index, int SG) {
            int oldSG = pedsgNums[index];
            pedsgNums[index] = SG;

            for (int i = 0; i < PreemptSize; i++) {
                ((ExtendedDGVCell)grid2.Rows[(int)Preempt2RowNames.ZeroPhaseWalk].Cells[i]).validate(oldSG, SG, index);
                ((ExtendedDGVCell)grid2.Rows[(int)Preempt2RowNames.ZeroPhasePedClr].Cells[i]).validate(oldSG, SG, index);
            }
        }

        /// <summary>
        /// Same idea for overlapNums, which feed only the overlap green row.
        /// </summary>
        public void updateOvlSG(int index, int SG) {
            int oldSG = overlapNums[index];
            overlapNums[index] = SG;

            for (int i = 0; i < PreemptSize; i++)
                ((ExtendedDGVCell)grid2.Rows[(int)Preempt2RowNames.ZeroOVLGreen].Cells[i]).validate(oldSG, SG, index);
        }

        /// <summary>
        ///   Read the tables from file
        /// </summary>
        /// <param name="reader">Reader object to start reading from the file</param>
        public override void readFromFile(Reader reader) {
            // clear() wipes both grids and both copies of the values first; CancelEdit then drops
            // any edit in progress so it cannot be committed over the loaded values.
            clear();
            this.grid.CancelEdit();
            this.grid2.CancelEdit();

            // Every cell below is filled from vars, so vars has to be read before the loop.
            vars.readFromFile(reader);
            for (int i = 0; i < PreemptSize; i++) {
                setListBox(Preempt1RowNames.Enabled);
                grid.Rows[(int)Preempt1RowNames.Enabled].Cells[i].Value = ParseEnabled(Enabled[i]);
                setListBox(Preempt1RowNames.ExitMode);
                grid.Rows[(int)Preempt1RowNames.ExitMode].Cells[i].Value = ParseExitMode(ExitMode[i]);
                setListBox(Preempt1RowNames.ChangePhaseNext);
                grid.Rows[(int)Preempt1RowNames.ChangePhaseNext].Cells[i].Value = ParseChangePhsNxt(ChangePhaseNext[i]);
                // Numeric rows get the stored integer as is; validateCell later shows 0 as an
                // empty cell.
                grid.Rows[(int)Preempt1RowNames.StartGreen].Cells[i].Value = StartGreen[i];
                grid.Rows[(int)Preempt1RowNames.StartWalk].Cells[i].Value = StartWalk[i];
                grid.Rows[(int)Preempt1RowNames.StartPedClr].Cells[i].Value = StartPedClr[i];
                grid2.Rows[(int)Preempt2RowNames.ReserviceInSame].Cells[i].Value = ReserviceInSame[i];
                grid2.Rows[(int)Preempt2RowNames.ReserviceInAll].Cells[i].Value = ReserviceInAll[i];
                grid2.Rows[(int)Preempt2RowNames.ServicePriority].Cells[i].Value = ServicePriority[i];
            }

            // currentGrid is switched before each grid's row helpers run, grid for the first block
            // and grid2 for the second.
            currentGrid = grid;
            setListBox(Preempt1RowNames.EnablePhases);
            setValue((int)Preempt1RowNames.EnablePhases, EnablePhases, PreemptSize);
            setListBox(Preempt1RowNames.PreemptInputs);
            setinputValue((int)Preempt1RowNames.PreemptInputs, PreemptInputs, PreemptSize);
            
            currentGrid = grid2;
            setListBox(Preempt2RowNames.ZeroPhaseWalk);
            setPedValue((int)Preempt2RowNames.ZeroPhaseWalk, ZeroPhaseWalk, PreemptSize);
            setListBox(Preempt2RowNames.ZeroPhasePedClr);
            // The ZeroPhasePedClr row is backed by the ZeroPhaseClear list.
            setPedValue((int)Preempt2RowNames.ZeroPhasePedClr, ZeroPhaseClear, PreemptSize);
            setListBox(Preempt2RowNames.ZeroPhaseGreen);
            setValue((int)Preempt2RowNames.ZeroPhaseGreen, ZeroPhaseGreen, PreemptSize);
            setListBox(Preempt2RowNames.ZeroOVLGreen);
            setOVLValue((int)Preempt2RowNames.ZeroOVLGreen, ZeroOvlGreen, PreemptSize);
            

            // Taken after loading, so revert() goes back to the file contents.
            bVars.Copy(vars); // used for revert
        }

        /// <summary>
        ///   Write the tables to a file
        /// </summary>
        /// <param name="writer">Writer object to start writing to the file</param>
        /// <returns>True if successful, false otherwise</returns>
        public override bool writeToFile(Writer writer) {
            // EndEdit commits a pending edit into its cell before the cells are read back.
            bVars.Copy(vars);
            grid.EndEdit();
            grid2.EndEdit();

            // Text rows are read into local strings and parsed at the end of the loop; numeric
            // rows are passed by ref as array elements, and because the properties return vars'
            // own arrays, getCell writes straight into vars.
            for (int i = 0; i < PreemptSize; i++) {
                // table 1 stuff
                string enabled = "";
                string exit = "";
                string change = "";
                getCell((int)Preempt1RowNames.Enabled, i, ref enabled, grid);
                getCell((int)Preempt1RowNames.ExitMode, i, ref exit, grid);
                getCell((int)Preempt1RowNames.ChangePhaseNext, i, ref change, grid);
                getCell((int)Preempt1RowNames.StartGreen, i, ref StartGreen[i], grid);
                getCell((int)Preempt1RowNames.StartWalk, i, ref StartWalk[i], grid);
                getCell((int)Preempt1RowNames.StartPedClr, i, ref StartPedClr[i], grid);

                // table 2 stuff
                getCell((int)Preempt2RowNames.ReserviceInSame, i, ref ReserviceInSame[i], grid2);
                getCell((int)Preempt2RowNames.ReserviceInAll, i, ref ReserviceInAll[i], grid2);
                getCell((int)Preempt2RowNames.ServicePriority, i, ref ServicePriority[i], grid2);

                // For example "Yes", "In Step", "No" store Enabled 1, ExitMode 2, ChangePhaseNext
                // 1; any text not listed in the parsers gives 0 for the first two and 1 for the
                // last.
                Enabled[i] = ParseEnabled(enabled);
                ExitMode[i] = ParseExitMode(exit);
                ChangePhaseNext[i] = ParseChangePhsNxt(change);
            }

            currentGrid = grid;
            // The bool-array rows are rebuilt from the cell selections and replace the lists in
            // vars.
            EnablePhases = GetValue((int)Preempt1RowNames.EnablePhases, PreemptSize);
            PreemptInputs = GetinputValue((int)Preempt1RowNames.PreemptInputs, PreemptSize);
            

            currentGrid = grid2;
            ZeroPhaseWalk = GetPedValue((int)Preempt2RowNames.ZeroPhaseWalk, PreemptSize);
            ZeroPhaseClear = GetPedValue((int)Preempt2RowNames.ZeroPhasePedClr, PreemptSize);
            ZeroPhaseGreen = GetValue((int)Preempt2RowNames.ZeroPhaseGreen, PreemptSize);
            ZeroOvlGreen = GetOVLValue((int)Preempt2RowNames.ZeroOVLGreen, PreemptSize);

            // There is no try block, so an exception from the writer propagates; otherwise bVars
            // is brought in line with what was written, and the method returns true.
            vars.writeToFile(writer);
            bVars.Copy(vars);
            return true;
        }

        /// <summary>
        ///   Write the tables directly to the controller
        /// </summary>
        /// <param name="writer">Writer object to start writing to the file (controller)</param>
        /// <returns>True if successful, false otherwise</returns>
        /// <remarks>
        /// This is to avoid setting up the tables, which causes size to be greater than the max packet size for the controller interface
        /// </remarks>
        public override bool writeDirectToFile(Writer writer) {
            // Writes vars as it stands without reading the grids, so cell edits not yet stored in
            // vars are left out.
            vars.writeToFile(writer);
            return true;
        }

        // check if preempts are assigned and update cells if necessary
        protected override void grid_CellEnter(object sender, DataGridViewCellEventArgs e) {
            // locked stops this handler from running again while it is changing cell values and
            // focus itself; the first enter after firstEnter is set is swallowed.
            if (locked) return;
            if (firstEnter) {
                firstEnter = false;
                return;
            }
            try {
                Lock();
                // Makes this table the current one, or tells the table that is current to update
                // its grid.
                if (GUI.CurrentTable == null) {
                    GUI.CurrentTable = this;
                    grid_OnGotFocus(sender, new EventArgs());
                }
                else if (GUI.CurrentTable != this)
                    GUI.CurrentTable.updateGrid(sender, new EventArgs());

                // Coming over from grid2 hides sgList2; gridChanged also stops the same-cell check
                // below from skipping a cell whose position matches the last cell used in grid2.
                gridChanged = !currentGrid.Equals(grid);
                if (gridChanged) {
                    this.sgList2.Hide();
                    currentGrid = grid;
                }

                // Returning here still runs the finally block, so lastLoc is updated and the lock
                // is released.
                if (lastLoc.Equals(new Point(e.RowIndex, e.ColumnIndex)) && !gridChanged) return;

                // Only ExtendedDGVCell cells get a pop-up list; entering any other cell hides it.
                if (grid.Rows[e.RowIndex].Cells[e.ColumnIndex].GetType() == typeof(ExtendedDGVCell)) { // check if it is an checkbox column
                    entering = true;
                    this.sgList.Width = listBoxWidth;
                    setListBox((Preempt1RowNames)e.RowIndex);
                    // The list's choices are preselected from what the cell reports as selected,
                    // and the cell text is blanked while the list is open; grid_CellUpdate later
                    // writes the choice back from sgListCopy.
                    List<object> selected = ((ExtendedDGVCell)grid.Rows[e.RowIndex].Cells[e.ColumnIndex]).GetSelected();
                    this.sgList.SelectedItems.Clear();
                    if (selected.Count > 0) {
                        foreach (object s in selected)
                            this.sgList.SelectedItems.Add(s);
                    }
                    this.currentGrid.Rows[e.RowIndex].Cells[e.ColumnIndex].Value = "";
                    sgList.Location = checkListPos(e, sgList, (DataGridViewExt)sender);
                    sgList.Visible = true;
                    this.sgList.BringToFront();
                    this.sgList.Focus();
                }
                else
                    sgList.Hide();
            }
            catch { }
            finally {
                // Runs even after the early return or a swallowed exception, so the next enter
                // compares against this cell.
                lastLoc = new Point(e.RowIndex, e.ColumnIndex);
                UnLock();
            }
        }

        protected override void grid_CellUpdate(int rowIndex, int colIndex) {
            // Runs at most once per scheduling, because the finally block always clears
            // isScheduledForUpdate.
            if (!isScheduledForUpdate) return;
            try {
                // Indexes outside the grid exit quietly, which also covers header positions at -1.
                if (rowIndex < 0 || colIndex < 0 || rowIndex >= this.grid.Rows.Count || colIndex >= this.grid.Columns.Count) return;

                // Yes/No and exit-mode rows store the chosen text, while the number-list rows
                // store a set of selections.
                if (this.grid.Rows[rowIndex].Cells[colIndex].GetType() == typeof(ExtendedDGVCell)) {
                    switch (rowIndex) {
                        case (int)Preempt1RowNames.Enabled:
                        case (int)Preempt1RowNames.ExitMode:
                        case (int)Preempt1RowNames.ChangePhaseNext:
                            ((ExtendedDGVCell)this.grid.Rows[rowIndex].Cells[colIndex]).SetTextSelected(sgListCopy.SelectedItems, sgListCopy.Items);
                            break;
                        default:
                            ((ExtendedDGVCell)this.grid.Rows[rowIndex].Cells[colIndex]).SetSelected(sgListCopy.SelectedItems, sgListCopy.Items);
                            break;
                    }

                    // The new selection is then copied into vars: text rows through their parsers,
                    // bool rows through GetCellValue for this column.
                    string value = "";
                    switch (rowIndex) {
                        case (int)Preempt1RowNames.Enabled:
                            getCell(rowIndex, colIndex, ref value);
                            Enabled[colIndex] = ParseEnabled(value);
                            break;
                        case (int)Preempt1RowNames.ExitMode:
                            getCell(rowIndex, colIndex, ref value);
                            ExitMode[colIndex] = ParseExitMode(value);
                            break;
                        case (int)Preempt1RowNames.ChangePhaseNext:
                            getCell(rowIndex, colIndex, ref value);
                            ChangePhaseNext[colIndex] = ParseChangePhsNxt(value);
                            break;
                        case (int)Preempt1RowNames.EnablePhases:
                            this.EnablePhases[colIndex] = GetCellValue(rowIndex, colIndex, this.grid);
                            break;
                        case (int)Preempt1RowNames.PreemptInputs:
                            this.PreemptInputs[colIndex] = GetCellValue(rowIndex, colIndex, this.grid);
                            break;
                    }
                }
                // Runs for every cell type, so numeric rows that never open a list are still
                // validated and stored here.
                validateCell(rowIndex, colIndex, this.grid);
                sgList.SelectedItems.Clear();
            }
            catch (Exception ex) {
                // Errors are reported with the table name and cell position, not rethrown.
                GUI.Messenger.WriteMessage(ErrorLevel.Error, ex.Message, tableName + "::grid_CellUpdate(" + rowIndex + ", " + colIndex + ")");
            }
            finally {
                isScheduledForUpdate = false;
            }
        }

        /// <summary>
        /// Mirrors grid_CellEnter for grid2, using sgList2 and Preempt2RowNames; setListBox clears
        /// sgList2's items, and with them any earlier selection, before the cell's choices are
        /// selected.
        /// </summary>
        protected override void grid2_CellEnter(object sender, DataGridViewCellEventArgs e) {
            if (locked) return;
            if (firstEnter) {
                firstEnter = false;
                return;
            }
            try {
                Lock();
                if (GUI.CurrentTable == null) {
                    GUI.CurrentTable = this;
                    grid_OnGotFocus(sender, new EventArgs());
                }
                else if (GUI.CurrentTable != this)
                    GUI.CurrentTable.updateGrid(sender, new EventArgs());

                // Coming over from grid hides sgList and makes grid2 current.
                gridChanged = !currentGrid.Equals(grid2);
                if (gridChanged) {
                    this.sgList.Hide();
                    currentGrid = grid2;
                }

                if (lastLoc.Equals(new Point(e.RowIndex, e.ColumnIndex)) && !gridChanged) return;

                if (grid2.Rows[e.RowIndex].Cells[e.ColumnIndex].GetType() == typeof(ExtendedDGVCell)) { // check if it is an checkbox column
                    this.sgList2.Width = listBoxWidth;
                    setListBox((Preempt2RowNames)e.RowIndex);
                    entering = true;

                    // The cell's own selections are preselected, then the cell text is blanked
                    // until grid2_CellUpdate writes the choice back.
                    List<object> selected = ((ExtendedDGVCell)grid2.Rows[e.RowIndex].Cells[e.ColumnIndex]).GetSelected();
                    if (selected.Count > 0) {
                        foreach (object s in selected)
                            this.sgList2.SelectedItems.Add(s);
                    }
                    grid2.Rows[e.RowIndex].Cells[e.ColumnIndex].Value = "";
                    sgList2.Location = checkListPos(e, this.sgList2, (DataGridViewExt)sender);

                    sgList2.Visible = true;
                    this.sgList2.BringToFront();
                }
                else
                    sgList2.Hide();
            }
            catch { }
            finally {
                lastLoc = new Point(e.RowIndex, e.ColumnIndex);
                UnLock();
            }
        }

        protected override void grid2_CellUpdate(int rowIndex, int colIndex) {
            // Same once-per-scheduling rule as grid_CellUpdate, cleared in finally.
            if (!isScheduledForUpdate) return;
            try {
                if (rowIndex < 0 || colIndex < 0 || rowIndex >= this.grid2.Rows.Count || colIndex >= this.grid2.Columns.Count) return;

                // Every list row in grid2 stores a set of selections, taken from sgListCopy2.
                if (this.grid2.Rows[rowIndex].Cells[colIndex].GetType() == typeof(ExtendedDGVCell)) {
                    switch (rowIndex) {
                        default:
                            ((ExtendedDGVCell)this.grid2.Rows[rowIndex].Cells[colIndex]).SetSelected(sgListCopy2.SelectedItems, sgListCopy2.Items);
                            break;
                    }
                    // Each row is read back with the helper that matches its number source:
                    // pedsgNums for walk and ped clear, sgNums for green, overlapNums for overlap
                    // green.
                    switch (rowIndex) {
                        case (int)Preempt2RowNames.ZeroPhaseWalk:
                            this.ZeroPhaseWalk[colIndex] = GetPedCellValue(rowIndex, colIndex, this.grid2);
                            break;
                        case (int)Preempt2RowNames.ZeroPhasePedClr:
                            this.ZeroPhaseClear[colIndex] = GetPedCellValue(rowIndex, colIndex, this.grid2);
                            break;
                        case (int)Preempt2RowNames.ZeroPhaseGreen:
                            this.ZeroPhaseGreen[colIndex] = GetCellValue(rowIndex, colIndex, this.grid2);
                            break;
                        case (int)Preempt2RowNames.ZeroOVLGreen:
                            this.ZeroOvlGreen[colIndex] = GetOVLCellValue(rowIndex, colIndex, this.grid2);
                            break;
                    }
                }
                validateCell(rowIndex, colIndex, this.grid2);
                sgList2.SelectedItems.Clear();
            }
            catch (Exception ex) {
                GUI.Messenger.WriteMessage(ErrorLevel.Error, ex.Message, tableName + "::grid2_CellUpdate(" + rowIndex + ", " + colIndex + ")");
            }
            finally {
                isScheduledForUpdate = false;
            }
        }

        protected override void grid2_CellPainting(object sender, DataGridViewCellPaintingEventArgs e) {
            // Catches this grid's shown columns up with lastColumnDisplayed before painting; the
            // loop depends on each extendButton_Click raising currLastColDisplayed.
            while (currLastColDisplayed < lastColumnDisplayed) {
                extendButton_Click(new object(), new EventArgs());
            }

            // Column headers get a vertical gradient, row headers a horizontal one, and the
            // top-left cell a diagonal one; ordinary cells fall through to default painting.
            if (e.RowIndex == -1 && e.ColumnIndex > -1) {
                // A header whose state is exactly displayed, selected and visible is left to the
                // default painter.
                if (e.State == (DataGridViewElementStates.Displayed | DataGridViewElementStates.Selected | DataGridViewElementStates.Visible)) return;

                // The brush is disposed right after the fill because a new one is made for each
                // header painted.
                Brush gridBrush = new LinearGradientBrush(e.CellBounds, Color.White, SystemColors.ButtonFace, LinearGradientMode.Vertical);
                e.Graphics.FillRectangle(gridBrush, e.CellBounds);
                gridBrush.Dispose();

                // Only border and text are painted over the gradient; setting Handled stops the
                // grid's default painting from covering it.
                e.Paint(e.CellBounds, DataGridViewPaintParts.Border | DataGridViewPaintParts.ContentForeground);

                e.Handled = true;
            }
            else if (e.RowIndex > -1 && e.ColumnIndex == -1) {
                if (e.State == (DataGridViewElementStates.Displayed | DataGridViewElementStates.Selected | DataGridViewElementStates.Visible)) return;

                Brush gridBrush = new LinearGradientBrush(e.CellBounds, Color.White, SystemColors.ButtonFace, LinearGradientMode.Horizontal);
                e.Graphics.FillRectangle(gridBrush, e.CellBounds);
                gridBrush.Dispose();

                // Row headers also paint the content background, unlike the other two header
                // kinds.
                e.Paint(e.CellBounds, DataGridViewPaintParts.Border | DataGridViewPaintParts.ContentBackground | DataGridViewPaintParts.ContentForeground);

                e.Handled = true;
            }
            else if (e.RowIndex == -1 && e.ColumnIndex == -1) {
                if (e.State == (DataGridViewElementStates.Displayed | DataGridViewElementStates.Selected | DataGridViewElementStates.Visible)) return;

                Brush gridBrush = new LinearGradientBrush(e.CellBounds, Color.White, SystemColors.ButtonFace, LinearGradientMode.ForwardDiagonal);
                e.Graphics.FillRectangle(gridBrush, e.CellBounds);
                gridBrush.Dispose();

                e.Paint(e.CellBounds, DataGridViewPaintParts.Border | DataGridViewPaintParts.ContentForeground);

                e.Handled = true;
            }
        }

        /// <summary>
        /// Codes outside 0–2 show as "Normal", so a stored 5 becomes "Normal" and is saved back as
        /// 0.
        /// </summary>
        private string ParseExitMode(int i) {
            switch (i) {
                case 0:
                    return "Normal";
                case 1:
                    return "Next";
                case 2:
                    return "In Step";
                default:
                    return "Normal";
            }
        }

        /// <summary>
        /// Text that matches none of the cases, including an empty cell, becomes 0.
        /// </summary>
        private int ParseExitMode(string i) {
            switch (i) {
                case "Normal":
                    return 0;
                case "Next":
                    return 1;
                case "In Step":
                    return 2;
                default:
                    return 0;
            }
        }

        /// <summary>
        /// Any nonzero code shows "Yes", so a stored 2 comes back as 1 after a save.
        /// </summary>
        private string ParseEnabled(int i) {
            if (i == 0) return "No";
            else return "Yes";
        }

        /// <summary>
        /// Only the exact text "Yes" is enabled; blank or other text is 0.
        /// </summary>
        private int ParseEnabled(string i) {
            if (i == "Yes")
                return 1;
            else
                return 0;
        }

        /// <summary>
        /// 0, 1 and 2 map to None, High and Low, and any other code shows "None"; the reverse
        /// overload maps unknown text to 0.
        /// </summary>
        private string ParsePriorityMode(int i) {
            switch (i) {
                case 0:
                    return "None";
                case 1:
                    return "High";
                case 2:
                    return "Low";
                default:
                    return "None";
            }
        }

        private int ParsePriorityMode(string i) {
            switch (i) {
                case "None":
                    return 0;
                case "High":
                    return 1;
                case "Low":
                    return 2;
                default:
                    return 0;
            }
        }

        // 0 is yes, 1 is no
        private string ParseChangePhsNxt(int i) {
            // Any nonzero code shows "No".
            return (i == 0) ? "Yes" : "No";
        }

        /// <summary>
        /// Any text but "Yes", including a blank cell, is stored as 1.
        /// </summary>
        private int ParseChangePhsNxt(string i) {
            return (i == "Yes") ? 0 : 1;
        }

        public override void clear() {
            // The grid cells are reset only when no handler holds the lock, but both copies of the
            // values are cleared either way.
            if (!locked) {
                Lock();
                clear(grid);
                clear(grid2);

                for (int i = 0; i < grid.Columns.Count; i++) {
                    grid.Rows[(int)Preempt1RowNames.Enabled].Cells[i].Value = "No";
                    grid.Rows[(int)Preempt1RowNames.ExitMode].Cells[i].Value = "Normal";
                }
                UnLock();
            }
            // Clearing bVars as well means revert() after clear() has nothing older to return to.
            vars.clear();
            bVars.clear();

            // When the view had been widened to the last column (index 9), the extend button is
            // added back to the parent and placed to the right of grid2.
            if (currLastColDisplayed == 9 && Parent != null) {
                currLastColDisplayed = 3;
                Parent.Controls.Add(extendButton);
                PanelSize = parentPanel.Width;
                extendButton.Location = new Point(grid2.Location.X + grid2.Width + 4, grid2.Location.Y);
                Parent.Size = new Size(Parent.Width, Parent.Height);
            }

            // Both grids go back to four shown columns; the loop uses grid's column count for
            // grid2 too, so both grids are expected to have the same number of columns.
            lastColumnDisplayed = 3;
            currLastColDisplayed = 3;
            for (int i = 0; i < grid.Columns.Count; i++) {
                grid.Columns[i].Visible = i <= lastColumnDisplayed;
                grid2.Columns[i].Visible = i <= lastColumnDisplayed;
            }
        }

        /// <summary>
        /// Only vars is restored; the grid cells are not refreshed here.
        /// </summary>
        public override void revert() {
            vars.Copy(bVars);
        }

        /// <summary>
        ///   Validation for cells values. Different from basic validate
        /// </summary>
        /// <param name="rowIndex">Row number</param>
        /// <param name="colIndex">Column number</param>
        /// <param name="gr">Grid object</param>
        protected override void validateCell(int rowIndex, int colIndex, DataGridViewExt gr) {
            // Positions outside the grid are ignored; otherwise numeric rows are checked and
            // stored, and every other row has its current value passed on unchanged.
            if (rowIndex < 0 || rowIndex >= gr.Rows.Count || colIndex < 0 || colIndex >= gr.Columns.Count) return;
            string s = "";

            // The same row number means different rows in each grid, so the grid is checked first.
            if (gr.Equals(grid)) {
                switch (rowIndex) {
                    case (int)Preempt1RowNames.StartGreen:
                    case (int)Preempt1RowNames.StartWalk:
                    case (int)Preempt1RowNames.StartPedClr:
                        double value = 0;
                        getCell(rowIndex, colIndex, ref value, gr);
                        // The cell value is passed to getIntValue with a limit of 255, and the
                        // result is what gets stored in vars.
                        int v = getIntValue(value, 255);
                        // A zero shows as an empty cell while 0 is still stored; for example 45
                        // shows "45" and 0 shows "".
                        if (v != 0) s = "" + v;
                        switch (rowIndex) {
                            case (int)Preempt1RowNames.StartGreen:
                                this.StartGreen[colIndex] = v;
                                break;
                            case (int)Preempt1RowNames.StartWalk:
                                this.StartWalk[colIndex] = v;
                                break;
                            case (int)Preempt1RowNames.StartPedClr:
                                this.StartPedClr[colIndex] = v;
                                break;
                        }
                        setMultipleCells(rowIndex, colIndex, s, gr);
                        break;
                    default:
                        // List and text rows are handed to setMultipleCells with their value
                        // unchanged.
                        setMultipleCells(rowIndex, colIndex, gr.Rows[rowIndex].Cells[colIndex].Value, gr);
                        break;
                }
            }
            else if (gr.Equals(grid2)) {
                switch (rowIndex) {
                    case (int)Preempt2RowNames.ReserviceInSame:
                    case (int)Preempt2RowNames.ReserviceInAll:
                    case (int)Preempt2RowNames.ServicePriority:
                        double value = 0;
                        getCell(rowIndex, colIndex, ref value, gr);
                        int v = getIntValue(value, 255);
                        if (v != 0) s = "" + v;
                        switch (rowIndex) {
                            case (int)Preempt2RowNames.ReserviceInSame:
                                this.ReserviceInSame[colIndex] = v;
                                break;
                            case (int)Preempt2RowNames.ReserviceInAll:
                                this.ReserviceInAll[colIndex] = v;
                                break;
                            case (int)Preempt2RowNames.ServicePriority:
                                this.ServicePriority[colIndex] = v;
                                break;
                        }
                        setMultipleCells(rowIndex, colIndex, s, gr);
                        break;
                    default:
                        setMultipleCells(rowIndex, colIndex, gr.Rows[rowIndex].Cells[colIndex].Value, gr);
                        break;
                }
            }

            // Warning and error lists are checked against a location string built from this cell.
            string loc = "Preempt::validateCell(" + rowIndex + ", " + colIndex + ")";
            GUI.MessageContainer.WarningsList.CheckForAnyWarnings(loc);
            GUI.MessageContainer.ErrorsList.CheckForAnyErrors(loc);
        }

        /// <summary>
        /// Reads grid directly, whatever currentGrid is, and builds one 16-slot array per column in
        /// which only slots 0–9 can be set.
        /// </summary>
        private List<bool[]> GetinputValue(int param, int columns) { //getting the list of input values on a row
            List<bool[]> values = new List<bool[]>();
            for (int i = 0; i < columns; i++) {
                // A new array per column means unselected inputs stay false.
                bool[] inputsets = new bool[16];
                foreach (object value in ((ExtendedDGVCell)grid.Rows[param].Cells[i]).GetSelected()) {
                    int v = 0;
                    if (value.ToString().Length > 0) {
                        int.TryParse(value.ToString(), out v);
                        // Text that does not parse, and "0", become -1 and are skipped, as are
                        // values above 10; selected "3" and "7" set slots 2 and 6.
                        if (v == 0)
                            v = -1;
                        if (v >= 0) {
                            // Input n sets slot n - 1, matching the "1" to "10" items in
                            // setListBox.
                            for (int inputvalue = 0; inputvalue < 10; inputvalue++) {
                                if (v == inputvalue + 1) {
                                    inputsets[inputvalue] = true;
                                    break;
                                }
                            }
                        }
                    }
                }
                // Exactly one array is added per column, so the list has the same length as
                // columns.
                values.Add(inputsets);
            }
            return values;
        }

        /// <summary>
        /// Turns each column's first ten flags into comma-separated 1-based numbers; flags at slots
        /// 2 and 6 give "3,7", and no flags give an empty cell.
        /// </summary>
        private void setinputValue(int param, List<bool[]> setValues, int columns) {
            for (int i = 0; i < columns; i++) {
                string value = "";
                List<int> inp = new List<int>();
                // Each array needs at least ten slots and setValues needs at least columns
                // entries, or the indexing throws.
                for (int j = 0; j < 10; j++) {
                    if (setValues[i][j])
                        inp.Add(j+1);
                }
                // A comma goes after every number except the last.
                for (int a = 0; a < inp.Count; a++) {
                    if (a == inp.Count - 1)
                        value += (inp[a]);
                    else
                        value += (inp[a]) + ",";
                }
                grid.Rows[param].Cells[i].Value = value;
            }
        }

        /// <summary>
        /// ver true reads the live values and false the snapshot, so a caller can compare the
        /// current and stored text for one cell of the first grid.
        /// </summary>
        public override string GetStoredValueAsString(int row, int col, bool ver) {
            string sval = "";
            // Rows not named in the switch return an empty string.
            VarsPreempt vObj = (ver ? vars : bVars);

            switch (row) {
                case (int)Preempt1RowNames.Enabled:
                    sval = ConvertValToString(vObj.Enabled[col]);
                    break;
                case (int)Preempt1RowNames.ExitMode:
                    sval = ConvertValToString(vObj.ExitMode[col]);
                    break;
                case (int)Preempt1RowNames.ChangePhaseNext:
                    sval = ConvertValToString(vObj.ChangePhaseNext[col]);
                    break;
                case (int)Preempt1RowNames.EnablePhases:
                    // The bool-array rows check Count first and give an empty string for a missing
                    // column; the integer rows index their arrays directly.
                    if (vObj.EnablePhases.Count > col)
                        sval = ConvertValToString(vObj.EnablePhases[col]);
                    break;
                case (int)Preempt1RowNames.PreemptInputs:
                    if (vObj.PreemptInputs.Count > col)
                        sval = ConvertValToString(vObj.PreemptInputs[col]);
                    break;
                case (int)Preempt1RowNames.StartGreen:
                    sval = ConvertValToString(vObj.StartGreen[col]);
                    break;
                case (int)Preempt1RowNames.StartWalk:
                    sval = ConvertValToString(vObj.StartWalk[col]);
                    break;
                case (int)Preempt1RowNames.StartPedClr:
                    sval = ConvertValToString(vObj.StartPedClr[col]);
                    break;
            }
            return sval;
        }

        /// <summary>
        /// Same lookup as GetStoredValueAsString, for the rows of grid2.
        /// </summary>
        public override string GetStoredValueAsString2(int row, int col, bool ver) {
            string sval = "";
            VarsPreempt vObj = (ver ? vars : bVars);

            switch (row) {
                case (int)Preempt2RowNames.ZeroPhaseWalk:
                    // The ZeroPhasePedClr row reads the ZeroPhaseClear list, the same pairing
                    // readFromFile and writeToFile use.
                    if (vObj.ZeroPhaseWalk.Count > col)
                        sval = ConvertValToString(vObj.ZeroPhaseWalk[col]);
                    break;
                case (int)Preempt2RowNames.ZeroPhasePedClr:
                    if (vObj.ZeroPhaseClear.Count > col)
                        sval = ConvertValToString(vObj.ZeroPhaseClear[col]);
                    break;
                case (int)Preempt2RowNames.ZeroPhaseGreen:
                    if (vObj.ZeroPhaseGreen.Count > col)
                        sval = ConvertValToString(vObj.ZeroPhaseGreen[col]);
                    break;
                case (int)Preempt2RowNames.ZeroOVLGreen:
                    if (vObj.ZeroOvlGreen.Count > col)
                        sval = ConvertValToString(vObj.ZeroOvlGreen[col]);
                    break;
                case (int)Preempt2RowNames.ReserviceInSame:
                    sval = ConvertValToString(vObj.ReserviceInSame[col]);
                    break;
                case (int)Preempt2RowNames.ReserviceInAll:
                    sval = ConvertValToString(vObj.ReserviceInAll[col]);
                    break;
                case (int)Preempt2RowNames.ServicePriority:
                    sval = ConvertValToString(vObj.ServicePriority[col]);
                    break;
            }
            return sval;
        }
    }
}
