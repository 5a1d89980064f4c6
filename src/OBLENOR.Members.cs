using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;

namespace RenreTor
{
    /// <summary>
    /// Main editor form: constructor, tables, properties, state and the designer-wired handlers
    /// that the other parts of the form use.
    /// </summary>
    public partial class OBLENOR : Form
    {
        #region Constructor
        /// <summary>
        /// Creates the form, its tables (stacked in panel2 in tree order), the ring barrier diagram (panel1),
        /// the message area (panel3), the messenger, the backup manager, the print document and the mouse wheel filter.
        /// </summary>
        public OBLENOR()
        {
            // Saved before anything changes the current directory, and restored once the messenger
            // is created in the program folder.
            parentWorkingDirectory = Environment.CurrentDirectory;
            InitializeComponent();
            // The designer's title, kept as the base of the window header.
            baseHeader = Text;
            settingsFileName = exeLocation + "\\rbc.ini";
            MessageContainer = new MessageContainer(panel3, this);

            // Tree order. Basic and Advanced first: the sub-sequence editor, the diagram and the sequence read them.
            BasicTable = addTable(new Basic(panel2, this), "Basic");
            AdvancedTable = addTable(new Advanced(panel2, this), "Advanced");
            // Patterns 1-7 are Pattern and pattern 8 is a CustomSequencePattern, in
            // patterns[0..7]. They must exist before the diagram, which takes pattern currPattern.
            for (int n = 1; n <= 8; n++)
                patterns[n - 1] = addTable(n < 8 ? new Pattern(panel2, n, this) : new CustomSequencePattern(panel2, n, this), "Pattern " + n);
            // Added right after pattern 8, so it stacks directly below it as that pattern's
            // companion table.
            subSequence = addTable(new SubSequenceEditor(panel2, 1, BasicTable.Vars, this), "Alternate Sequence Editor");
            PatternScheduleTable = addTable(new PatternSchedule(panel2, this), "Pattern Schedule");
            // currPattern is still 1 here. The diagram must exist before the sequence, which takes
            // it, and the sequence is handed back to it next.
            rbDiagram = new RingBarrier(panel1, BasicTable, AdvancedTable, GetPattern(currPattern));
            SequenceTable = addTable(new Sequence(panel2, rbDiagram, this, subSequence), "Sequence");
            rbDiagram.Sequence = SequenceTable;
            foreach (Pattern p in patterns)
                p.RingBarrier = rbDiagram; // links the pattern to the sequence and basic timing
            ConflictPhasesTable = addTable(new ConflictPhases(panel2, this), "Conflict SGs");
            OVLTimingTable = addTable(new OVLTiming(panel2, this), "Overlaps");
            VehDetectorsTable = addTable(new VehDetectors(panel2, this), "Vehicle Detectors");
            PedDetectorsTable = addTable(new PedDetectors(panel2, this), "Pedestrian Detectors");
            QueueDetectionTable = addTable(new QueueDetection(panel2, this), "Queue Detection");
            SCCommunicationTable = addTable(new SCCommunication(panel2, this), "SC Communication");
            PreemptTable = addTable(new Preempt(panel2, this), "Preempts");
            TrackClearanceTable = addTable(new TrackClearance(panel2, this), "Track Clearance 1");
            PreemptExitTable = addTable(new PreemptExit(panel2, this), "Dwell");
            PreemptInputsTable = addTable(new PreemptInputs(panel2, this), "Preempt Inputs");
            TransitGlobalsTable = addTable(new TransitGlobals(panel2, this), "Transit Globals");
            TransitPriorityTable = addTable(new TransitPriority(panel2, this), "Transit Priority");
            // Coordination and Coordinated Min Green are companions and must stay adjacent in
            // controls, as must Free Running and Priority Min Green.
            CoordinationTable = addTable(new Coordination(panel2, this), "Coordinated");
            CoordinatedGreenTimeTable = addTable(new CoordinatedGreenTime(panel2, this), "Coordinated Min Green");
            FreeRunPriorityTable = addTable(new FreeRunPriority(panel2, this), "Free Running");
            TransitGreenTimeTable = addTable(new TransitGreenTime(panel2, this), "Priority Min Green");
            TransitDetectorTable = addTable(new TransitDetector(panel2, this), "Transit Inputs");

            // LogFileWriter.MergeLogFile keeps the log under its name without the first character, so the name is
            // relative: the session log "_rbc.log" (kept as "rbc.log") is in the program folder, where closeDialog merges it.
            Environment.CurrentDirectory = exeLocation;
            messenger = new Messenger("_rbc.log", MessageContainer);
            Environment.CurrentDirectory = parentWorkingDirectory; // files named relative to it (-TSPImport) are the caller's
            bkMgr = new BackupMgr();
            printDoc = new PrintDocumentExt();
            printDoc.PrintPage += printDoc_PrintPage;
            printDoc.BeginPrint += printDoc_BeginPrint;
            mouseWheelFilter = new MouseWheelFilter(vScrollBar, panel2);
            Application.AddMessageFilter(mouseWheelFilter); // removed by closeDialog

            // Selects the first entry of each combo box, since Frequency n is index n - 1.
            Frequency = 1;
            FrequencyType = 0;
            toolStripComboBox1.MouseDown += toolStripComboBox_MouseDown;
            toolStripComboBox2.MouseDown += toolStripComboBox_MouseDown;
            toolStripTextBox1.TextBox.MinimumSize = new Size(300, 0); // its designed width: Mono sizes the notes box to its text
            propertyGrid2.SelectedObject = Globals;
            // Handlers can only subscribe to OnPreviewClicked after construction, so the button's
            // visibility is decided when the form is shown.
            Shown += delegate { previewButton.Visible = ShowPreviewButton; };
            // Kept so the View menu can restore the tree width after the tree has been hidden.
            treeWidth = splitContainer1.SplitterDistance;
            minTreeWidth = splitContainer1.Panel1MinSize;

            SelectPattern();
            // The tables start shown: check every node so the tree agrees (this also stacks the tables).
            foreach (TreeNode node in treeView1.Nodes)
                node.Checked = true;
        }

        /// <summary>
        /// Names the table and appends it to controls and dataMapping.
        /// </summary>
        private T addTable<T>(T table, string name) where T : NodeTable
        {
            // The position in controls is also the stacking order in panel2.
            table.tableName = name;
            // dataMapping keeps one index per type, and a later table of the same type replaces
            // it. So Pattern maps to pattern 7, and only CustomSequencePattern maps to pattern 8.
            dataMapping[table.GetType()] = controls.Count;
            controls.Add(table);
            return table;
        }
        #endregion

        #region Tables
        /// <summary>Basic timing by SG.</summary>
        public Basic BasicTable { get; private set; }
        /// <summary>Advanced timing by SG.</summary>
        public Advanced AdvancedTable { get; private set; }
        /// <summary>Pattern schedule.</summary>
        public PatternSchedule PatternScheduleTable { get; private set; }
        /// <summary>Sequence (rings and barriers).</summary>
        public Sequence SequenceTable { get; private set; }
        /// <summary>Conflicting SGs.</summary>
        public ConflictPhases ConflictPhasesTable { get; private set; }
        OVLTiming OVLTimingTable { get; set; }
        /// <summary>Vehicle detectors.</summary>
        public VehDetectors VehDetectorsTable { get; private set; }
        PedDetectors PedDetectorsTable { get; set; }
        NodeTable QueueDetectionTable { get; set; }
        SCCommunication SCCommunicationTable { get; set; }
        Preempt PreemptTable { get; set; }
        TrackClearance TrackClearanceTable { get; set; }
        PreemptExit PreemptExitTable { get; set; }
        /// <summary>Preempt inputs.</summary>
        public PreemptInputs PreemptInputsTable { get; private set; }
        TransitPriority TransitPriorityTable { get; set; }
        TransitGlobals TransitGlobalsTable { get; set; }
        Coordination CoordinationTable { get; set; }
        FreeRunPriority FreeRunPriorityTable { get; set; }
        TransitDetector TransitDetectorTable { get; set; }
        CoordinatedGreenTime CoordinatedGreenTimeTable { get; set; }
        TransitGreenTime TransitGreenTimeTable { get; set; }

        /// <summary>
        /// Returns pattern n (1..8; 8 is the custom sequence pattern), null for any other n.
        /// </summary>
        public Pattern GetPattern(int n)
        {
            // GetPattern(3) is patterns[2]; 0 and 9 give null.
            return (n >= 1 && n <= 8) ? patterns[n - 1] : null;
        }

        /// <summary>
        /// Returns the sub-sequence editor shown below pattern n (only pattern 8 has one), otherwise null.
        /// </summary>
        NodeTable GetPatternSubSeq(int n)
        {
            return (n == 8) ? subSequence : null;
        }

        /// <summary>
        /// The table shown and hidden together with the given one, right below it.
        /// </summary>
        private NodeTable GetCompanionTable(NodeTable table)
        {
            // Each companion is added to controls right after its table, which is what places it
            // below.
            if (table == GetPattern(8)) return GetPatternSubSeq(8);
            if (table == CoordinationTable) return CoordinatedGreenTimeTable;
            return (table == FreeRunPriorityTable) ? TransitGreenTimeTable : null;
        }

        /// <summary>
        /// Height of all stacked tables, i.e. the scrollable extent of panel2.
        /// </summary>
        int GetTablesExtentsHeight()
        {
            // Every table in controls counts: tables of 200, 300 and 150 give 650.
            int height = 0;
            foreach (NodeTable table in controls)
                height += table.Height;
            return height;
        }
        #endregion

        #region Properties
        /// <summary>The table being edited (set by the tables).</summary>
        public NodeTable CurrentTable { get; set; }
        /// <summary>The message area (tabs Log, Warnings, Errors) in panel3.</summary>
        public MessageContainer MessageContainer { get; private set; }
        /// <summary>Writes to the log file and the Log tab.</summary>
        public Messenger Messenger { get { return messenger; } }
        /// <summary>The vertical scroll bar of the table panel.</summary>
        public VScrollBar PanelScrollBar { get { return vScrollBar; } }
        /// <summary>Default folder of files and settings ("" until loadSettings sets the program folder).</summary>
        public string DefaultPath { get; set; } = "";
        /// <summary>Folder of the current file.</summary>
        public string PathName { get { return pathName; } set { pathName = value; } }
        /// <summary>Name of the current file ("" if not saved).</summary>
        public string FileName { get { return fileName; } set { fileName = value; } }
        /// <summary>File format version, "dd.dd.dd" (read from and written to the file).</summary>
        public string FileVersion { get; set; } = "01.60.00";
        /// <summary>VISSIM version stored in the file, "dd.dd.dd".</summary>
        public string VissimVersion { get; set; } = "";
        string VersionNo { get { return Assembly.GetExecutingAssembly().GetName().Version.ToString(); } }
        /// <summary>Frequency type: 0 none, 1 min of all controllers, 2 max of all controllers, 3 resolution.</summary>
        public int FrequencyType
        {
            // -1 when nothing is selected.
            get { return toolStripComboBox1.SelectedIndex; }
            set { toolStripComboBox1.SelectedIndex = value; }
        }
        /// <summary>Controller frequency, 1..10.</summary>
        public int Frequency
        {
            // 0 when nothing is selected, and Frequency 3 is index 2. Setting 0 clears the
            // selection (index -1).
            get { return toolStripComboBox2.SelectedIndex + 1; }
            set { toolStripComboBox2.SelectedIndex = value - 1; }
        }
        /// <summary>Whether vehicle detectors 33-64 are kept in the file.</summary>
        public bool Enable64Detectors { get; set; } = true;
        /// <summary>Controller globals (transition mode, offset reference), shown in propertyGrid2.</summary>
        public Globals Globals { get; } = new Globals();
        /// <summary>Licence level (0..3); setting it disables what the level does not cover.</summary>
        public int Level
        {
            get { return level; }
            set
            {
                // Stored before SetLevel, which reads the field.
                level = value;
                locked = level < 1; // level 0 edits nothing, so it saves nothing
                // SetLevel only disables controls; nothing here enables them again.
                SetLevel();
            }
        }
        /// <summary>The notes of the file (the Notes box).</summary>
        public string NoteBox
        {
            get { return toolStripTextBox1.Text; }
            set { toolStripTextBox1.Text = value; }
        }
        /// <summary>Signal controller name.</summary>
        public string SCName { get { return scName; } set { scName = value; } }
        DialogResult Result { get; set; }
        /// <summary>Whether the timing diagram (panel1) is expanded.</summary>
        public bool TimingDiagramExpanded { get { return timingExpanded; } }
        /// <summary>Whether the form is shown (messages are only checked then).</summary>
        public bool FormVisible { get { return Visible; } }
        /// <summary>Whether a file is being read.</summary>
        public bool OpeningFile { get { return openingFile; } }
        /// <summary>Whether files may be saved outside DefaultPath.</summary>
        public bool AllowSaveToAnywhere { get; } = true;
        /// <summary>
        /// Pattern mode: index in the pattern menu (0 Free Running, n Pattern n). Set by the calling program,
        /// which then keeps it over the one in the settings file and is asked about changes on closing.
        /// </summary>
        public int PatternMode
        {
            get
            {
                // Finds the menu item whose text is button2's caption, or -1 when none matches.
                foreach (ToolStripItem item in contextMenuStrip1.Items)
                    if (item.Text == button2.Text) return contextMenuStrip1.Items.IndexOf(item);
                return -1;
            }
            set
            {
                // Set even for an out-of-range value; OBLENOR_Load then keeps PatternMode as
                // initCustomPattern.
                skipPatternInINI = true;
                if (value >= 0 && value < contextMenuStrip1.Items.Count)
                    contextMenuStrip1_ItemClicked(contextMenuStrip1, new ToolStripItemClickedEventArgs(contextMenuStrip1.Items[value]));
            }
        }
        /// <summary>The Preview button is offered when the calling program handles OnPreviewClicked.</summary>
        bool ShowPreviewButton { get { return OnPreviewClicked != null; } }
        /// <summary>Balance rows/nodes (Max Speed, CallIDs, WF weights) are offered only if enabled; off in the editor.</summary>
        bool EnableBalance { get; }

        /// <summary>
        /// Raised by the Preview button.
        /// </summary>
        public event CustomVoidCallbackType OnPreviewClicked;
        #endregion

        #region Fields
        /// <summary>Signal group number by index (0-15 vehicle, +16 ped, +32 overlap, +48 transit).</summary>
        public Dictionary<int, int> sgData = new Dictionary<int, int>();
        /// <summary>
        /// Keyed by VISSIM SG number; see FindVissimSGIdx.
        /// </summary>
        Dictionary<int, VData> vissimData = new Dictionary<int, VData>();
        List<NodeTable> controls = new List<NodeTable>();
        Dictionary<Type, int> dataMapping = new Dictionary<Type, int>();
        Pattern[] patterns = new Pattern[8];
        SubSequenceEditor subSequence;
        RingBarrier rbDiagram;
        Messenger messenger;
        BackupMgr bkMgr;
        PrintDocumentExt printDoc;
        MouseWheelFilter mouseWheelFilter;
        Writer writer;
        Reader reader;
        /// <summary>
        /// Full level until Level is set.
        /// </summary>
        int level = 3;
        bool locked;
        string pathName = "";
        string fileName = "";
        string scName = "";
        string baseHeader;
        string parentWorkingDirectory;
        string exeLocation = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
        string settingsFileName;
        string incomingFilename = "";
        bool openingFile;
        bool handlingOK;
        bool fileLoaded;
        int currPattern = 1;
        bool skipPatternInINI;
        bool allowSkipPatternInINI;
        /// <summary>
        /// -1 until OBLENOR_Load records a PatternMode set by the caller.
        /// </summary>
        int initCustomPattern = -1;
        int[] sigGrNum = new int[16];
        int[] pedSGNum = new int[16];
        int[] ovlSGNum = new int[16];
        int treeWidth;
        int minTreeWidth;
        int collapsedMessagesHeight = 24; // message area height when collapsed (0 if hidden by the View menu)
        bool propertiesExpanded;
        bool globalsExpanded;
        bool timingExpanded = true;
        bool messagingExpanded;
        bool expanding;              // set while a node's check is passed on to its children
        TreeNode lastSelectedNode;
        float lastLocation;
        bool imageDrawn;
        bool LastPage;
        #endregion

        #region Event handlers
        /// <summary>
        /// Expands or collapses the timing diagram.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            // Lets the table being edited update its grid and clean up before the layout changes,
            // as the other handlers do.
            if (CurrentTable != null)
            {
                CurrentTable.updateGrid();
                CurrentTable.grid_cleanup();
            }
            Directory.SetCurrentDirectory(Application.StartupPath);
            timingExpanded = !timingExpanded;
            button1.Image = Image.FromStream(Assembly.GetExecutingAssembly().GetManifestResourceStream(
                timingExpanded ? "RenreTor.Graphics.collapseminus.ico" : "RenreTor.Graphics.expandplus.ico"));
            if (timingExpanded) // the sequence sizes panel1 to its rings
            {
                SequenceTable.UpdateRingBarrierDiagram(true);
                rbDiagram.FitDiagramToScreen();
            }
            else
                rbDiagram.PanelHeight = 0;
        }

        /// <summary>
        /// Expands or collapses the message area.
        /// </summary>
        private void button3_Click(object sender, EventArgs e)
        {
            if (CurrentTable != null)
            {
                CurrentTable.updateGrid();
                CurrentTable.grid_cleanup();
            }
            Directory.SetCurrentDirectory(Application.StartupPath);
            messagingExpanded = !messagingExpanded;
            button3.Image = Image.FromStream(Assembly.GetExecutingAssembly().GetManifestResourceStream(
                messagingExpanded ? "RenreTor.Graphics.collapseminus.ico" : "RenreTor.Graphics.expandplus.ico"));
            // 150 pixels when open. Closed, it takes collapsedMessagesHeight, which is 24 or 0.
            panel3.Height = messagingExpanded ? 150 : collapsedMessagesHeight;
        }

        private void panel3_Click(object sender, EventArgs e)
        {
            if (CurrentTable != null)
            {
                CurrentTable.updateGrid();
                CurrentTable.grid_cleanup();
            }
        }

        /// <summary>
        /// Shows or hides the table (or grid row) of the node. A check by the user is passed on to the node's
        /// children and then the tables are resized and restacked; while loadNodes sets each node (expanding) it is not.
        /// </summary>
        private void treeView1_AfterCheck(object sender, TreeViewEventArgs e)
        {
            // A node with no table of its own is a grid row of its parent's table, and its Index
            // is the row index.
            NodeTable table = GetTableFromNode(e.Node), owner = GetTableFromNode(e.Node.Parent);
            if (table != null)
            {
                // The companion always follows its table's check state.
                foreach (NodeTable t in new NodeTable[] { table, GetCompanionTable(table) })
                {
                    if (t == null) continue;
                    if (e.Node.Checked) t.Show();
                    else t.Hide();
                }
            }
            else if (owner != null && e.Node.Index < owner.Grid.RowCount)
                owner.Grid.Rows[e.Node.Index].Visible = e.Node.Checked;

            // Checks set on the children re-enter this handler. With expanding set they only show
            // or hide and return here, so resizing and restacking run once for the whole subtree.
            if (expanding) return;
            expanding = true;
            checkChildNodes(e.Node, e.Node.Checked);
            expanding = false;
            foreach (NodeTable t in controls)
                t.Height = t.CalculateHeight() - t.HiddenHeight();
            UpdateTablePositionsAfterNode(e.Node);
            CheckAndUpdateIfVScrollBarNeeded();
        }

        private void checkChildNodes(TreeNode node, bool check)
        {
            foreach (TreeNode child in node.Nodes)
            {
                child.Checked = check;
                // The children's own handlers return early, so this recursion is what reaches the
                // grandchildren.
                checkChildNodes(child, check);
            }
        }
        #endregion
    }
}
