/*
 * Main window for building a multiband OFDM UWB waveform project, editing it through property
 * grids and a segment table, and driving the signal instruments. A tree on the left picks which
 * right-hand panel is shown: each TreeNodeEntry carries its panel, BeforeSelect hides the old
 * panel and AfterSelect refreshes and shows the new one. The loaded project is uwbProject plus
 * static state on UwbProject (name, WfCore.sequences, totalSamples). The segment list is mirrored
 * by index in three places: WfCore.sequences, the child nodes of segmentsTreeNode and the rows of
 * dataTableSequences, so every edit must touch all three at the same position. Menu, toolbar and
 * panel buttons all funnel into shared helpers such as OpenProject, CalculateProject and
 * UpdateConnections, and each instrument action first pushes the current addresses into
 * toolkitProject. Closing the window saves the quick setups and instrument settings, then offers
 * to save a modified project.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using Agilent.BasebandStudio.Framework;
using Agilent.SignalStudio.Toolkit;

namespace Multiband_OFDM_UWB
{
	/// <summary>
	/// Main application form.
	/// </summary>
	public class frmMbOfdmUwb : System.Windows.Forms.Form
	{
        /// <summary>
        /// Passed to the About dialog as the application version.
        /// </summary>
        private const string Version = "1.0.1.0";
        /// <summary>
        /// Passed to the About dialog as its release date.
        /// </summary>
        private const string ReleaseDate = "May, 2005";

        /// <summary>
        /// Bare help file name handed to the Help.ShowHelp and Help.ShowHelpIndex calls in the Help
        /// menu handlers.
        /// </summary>
        private const string helpfile = "Help.chm";

        /// <summary>
        /// These texts both label the fixed tree nodes and serve as case labels in BeforeSelect and
        /// AfterSelect. Any node whose text matches none of them is treated as a segment name, so
        /// these texts act as reserved names: a segment with one of them as its name would be
        /// routed to the fixed panel instead.
        /// </summary>
        private const string QuickSetupTreeNodeText = "Quick Setup";
        private const string InstrumentsTreeNodeText = "Instrument Connections";
        private const string ProjectTreeNodeText = "Project";
        private const string ArbTreeNodeText = "Arb Waveform Generator";
        private const string PsgTreeNodeText = "PSG Signal Generator";
        private const string CorrectionsTreeNodeText = "Corrections";
        private const string ImpairmentsTreeNodeText = "Impairments";
        private const string SegmentsTreeNodeText = "Waveform";

        /// <summary>
        /// All controls below are created, laid out and wired to their handlers in
        /// InitializeComponent.
        /// </summary>
        private System.Windows.Forms.MainMenu mainMenu;
		private System.Windows.Forms.MenuItem menuFile;
		private System.Windows.Forms.MenuItem menuView;
		private System.Windows.Forms.MenuItem menuProject;
		private System.Windows.Forms.MenuItem menuHelp;
		private System.Windows.Forms.MenuItem menuViewToolbar;
		private System.Windows.Forms.StatusBar statusBarMain;
		private System.Windows.Forms.Panel panelMain1;
		private System.Windows.Forms.Panel panelMain2;
		private System.Windows.Forms.TreeView treeViewMain;
		private System.Windows.Forms.Label labelMain1TreeView;
		private System.Windows.Forms.Panel panelMain1Underline;
		private System.Windows.Forms.Panel panelQuickSetup;
		private System.Windows.Forms.Panel panelInstruments;
		private System.Windows.Forms.Panel panelProject;
		private System.Windows.Forms.PropertyGrid propertyGridUwbProject;
		private System.Windows.Forms.Panel panelArb;
		private System.Windows.Forms.PropertyGrid propertyGridArb;
		private System.Windows.Forms.Panel panelPsg;
		private System.Windows.Forms.PropertyGrid propertyGridPsg;
		private System.Windows.Forms.Panel panelCorrections;
		private System.Windows.Forms.PropertyGrid propertyGridCorrections;
		private System.Windows.Forms.Panel panelImpairments;
		private System.Windows.Forms.Panel panelImpairmentsButtons;
		private System.Windows.Forms.PropertyGrid propertyGridImpairments;
		private System.Windows.Forms.Panel panelWaveform;
		private System.Windows.Forms.PropertyGrid propertyGridWaveform;
		private System.Windows.Forms.Panel panelSequences;
		private System.Windows.Forms.Panel panelSequencesButtons;
		/// <summary>
		/// Bound to the static QuickSetup.table and read-only; a quick setup is opened from the
		/// MouseDown hit test, not from a row edit.
		/// </summary>
		private System.Windows.Forms.DataGrid dataGridQuickSetup;
		private System.Windows.Forms.Panel panelQuickSetupButtons;
		private System.Windows.Forms.Button buttonQuickSetupSaveAs;
		private System.Windows.Forms.ImageList imageList1;
		private System.Windows.Forms.Button buttonQuickSetupDelete;
		private System.Windows.Forms.Panel panelInstrumentsButtons;
		private System.Windows.Forms.PropertyGrid propertyGridInstruments;
		private System.Windows.Forms.Label labelInstrumentsConfiguration;
		private System.Windows.Forms.Button buttonInstrumentsRunSelfTests;
		private System.Windows.Forms.Button buttonInstrumentsTestConnections;
		private System.Windows.Forms.Button buttonInstrumentsViewConnectionDiagram;
		/// <summary>
		/// Starts hidden, together with panelMain2Bottom_Dock, so only the top area of panelMain2
		/// is in use.
		/// </summary>
		private System.Windows.Forms.Splitter splitterMain2TopBottom;
		private System.Windows.Forms.Panel panelMain2Top_Fill;
		private System.Windows.Forms.Panel panelMain2Top;
		private System.Windows.Forms.Panel panelMain2Bottom_Dock;
		private System.Windows.Forms.Panel panelMain2Bottom;
		private System.Windows.Forms.Splitter splitterMain2TopLeftRight;
		private System.Windows.Forms.Panel panelMain2TopRight_Fill;
		private System.Windows.Forms.Panel panelMain2TopLeft_Dock;
		private System.Windows.Forms.Panel panelMain2TopLeft;
		private System.Windows.Forms.Panel panelMain2TopRight;
		private System.Windows.Forms.Panel panelProjectButtons;
		private System.Windows.Forms.Panel panelArbButtons;
		private System.Windows.Forms.Panel panelPsgButtons;
		private System.Windows.Forms.Panel panelCorrectionsButtons;
		private System.Windows.Forms.Panel panelWaveformButtons;
		/// <summary>
		/// toolBar1Main_ButtonClick dispatches on a button's position in this toolbar's Buttons
		/// collection, so reordering the buttons in InitializeComponent changes which action each
		/// one runs.
		/// </summary>
		private System.Windows.Forms.ToolBar toolBar1Main;
		private System.Windows.Forms.ToolBarButton toolBar1ButtonNew;
		private System.Windows.Forms.ToolBarButton toolBar1ButtonOpen;
		private System.Windows.Forms.ToolBarButton toolBar1ButtonSave;
		private System.Windows.Forms.ToolBarButton toolBar1Separator1;
		private System.Windows.Forms.ToolBarButton toolBar1ButtonCalculate;
		private System.Windows.Forms.ToolBarButton toolBar1ButtonShowGraph;
		private System.Windows.Forms.ToolBarButton toolBar1Separator2;
		private System.Windows.Forms.ToolBarButton toolBar1ButtonDownload;
		private System.Windows.Forms.ToolBarButton toolBar1ButtonDownloadAndPlay;
		private System.Windows.Forms.ToolBarButton toolBar1ButtonPlay;
		private System.Windows.Forms.ToolBarButton toolBar1ButtonStop;
		/// <summary>
		/// The four status panels show, in order, activity text, instrument configuration, project
		/// file name and total sample count.
		/// </summary>
		private System.Windows.Forms.StatusBarPanel statusBarPanelStatus;
		private System.Windows.Forms.StatusBarPanel statusBarPanelInstruments;
		private System.Windows.Forms.StatusBarPanel statusBarPanelProjectSize;
		private System.Windows.Forms.StatusBarPanel statusBarPanelCurrentProject;
		private System.Windows.Forms.MenuItem menuProjectDownload;
		private System.Windows.Forms.MenuItem menuProjectDownloadPlay;
		private System.Windows.Forms.MenuItem menuProjectPlay;
		private System.Windows.Forms.MenuItem menuProjectStop;
		private System.Windows.Forms.MenuItem menuViewHints;
		private System.Windows.Forms.MenuItem menuFileSeparator1;
		private System.Windows.Forms.MenuItem menuHelpSeparator1;
		/// <summary>
		/// Its item index is cast straight to Instruments.InstrumentConfigurations and back, so the
		/// item order must match the enum order.
		/// </summary>
		private System.Windows.Forms.ComboBox comboBoxInstrumentsConfiguration;
		private System.Windows.Forms.MenuItem menuProjectNew;
		private System.Windows.Forms.MenuItem menuProjectOpen;
		private System.Windows.Forms.MenuItem menuProjectSave;
		private System.Windows.Forms.MenuItem menuProjectCalculate;
		private System.Windows.Forms.MenuItem menuProjectCalculateSize;
		private System.Windows.Forms.MenuItem menuProjectShowGraph;
		private System.Windows.Forms.MenuItem menuProjectSeparator1;
		private System.Windows.Forms.MenuItem menuProjectExit;
		private System.Windows.Forms.MenuItem menuHelpContents;
		private System.Windows.Forms.MenuItem menuHelpIndex;
		private System.Windows.Forms.MenuItem menuHelpSearch;
		private System.Windows.Forms.MenuItem menuHelpAbout;
		/// <summary>
		/// Read-only view of dataTableSequences; its row index is used directly as an index into
		/// WfCore.sequences and into segmentsTreeNode.Nodes.
		/// </summary>
		private System.Windows.Forms.DataGrid dataGridSequences;
		private System.Windows.Forms.Button buttonSequencesAdd;
		private System.Windows.Forms.Button buttonSequencesCopy;
		private System.Windows.Forms.Button buttonSequencesUp;
		private System.Windows.Forms.Button buttonSequencesDown;
		private System.Windows.Forms.Button buttonSequencesDelete;
		private System.Windows.Forms.Button buttonSegmentSave;
		private System.Windows.Forms.Button buttonSegmentOpen;
		private System.Windows.Forms.Button buttonProjectOpen;
		private System.Windows.Forms.Button buttonProjectSave;
		private System.Windows.Forms.Button buttonArbSCPI;
		private System.Windows.Forms.Button buttonPsgSCPI;
		private System.Windows.Forms.Button buttonPsgDoPowerSearch;
		private System.Windows.Forms.Button buttonCorrectionsPsaSCPI;
		private System.Windows.Forms.Button buttonCorrectionsGenerate;
		private System.Windows.Forms.Button buttonCorrectionsClearDatabase;
		private System.Windows.Forms.MenuItem menuProjectExport;
		private System.Windows.Forms.Button buttonCorrectionsDownloadAndPlayTestSignal;
		private System.Windows.Forms.Button buttonWaveformDevelopmentMode;
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Keeps the quick setup entries; the grid itself shows the static QuickSetup.table.
        /// </summary>
        public QuickSetup						quickSetup;					// Quick Setup User Data
        /// <summary>
        /// Row of the quick setup last opened or saved. It restores the selection after a rejected
        /// click and picks the entry for Delete.
        /// </summary>
        public int								quickSetupSelectedRow;		// Quick Setup user data selected row
        /// <summary>
        /// Replaced by a configuration-specific subclass each time SelectInstrumentConfiguration
        /// runs, and shown in propertyGridInstruments; connection data is read through the static
        /// Instruments.arb, psg and psa.
        /// </summary>
        public Instruments						instruments;				// Instruments

        /// <summary>
        /// Null means no project is loaded, and most actions check this first; the project data
        /// itself is read through static members of UwbProject.
        /// </summary>
        internal UwbProject						uwbProject;					// Project
        /// <summary>
        /// Created in the constructor before InitializeInstruments, which queries it for the IO
        /// library and sets its PsaEnable flag.
        /// </summary>
        public ToolkitProject					toolkitProject;				// Toolkit Project

        /// <summary>
        /// The five adapters below are created once in InitializeUwbProject and bound to their
        /// grids for the whole session.
        /// </summary>
        private CustPropUwbProject				custPropUwbProject;			// Property Grid user interface
        private CustPropArb						custPropArb;				// Property Grid user interface
        private CustPropPsg						custPropPsg;				// Property Grid user interface
        private CustPropCorrections				custPropCorrections;		// Property Grid user interface
        private CustPropImpairments				custPropImpairments;		// Property Grid user interface
		/// <summary>
		/// Rows stay index-aligned with WfCore.sequences and the segment tree nodes.
		/// </summary>
		private DataTableSequences				dataTableSequences;			// Data Grid tables
		/// <summary>
		/// Set when a compliant segment is selected. The development mode button reads its
		/// currentSeqIndex, and that button is visible only while a compliant segment is shown.
		/// </summary>
		private CustPropCompliantSegment		compliantSegment;			// Property Grid user interface
		private CustPropDevelopmentSegment		developmentSegment;			// Property Grid user interface

		/// <summary>
		/// projectTreeNode and its five children are built once; projectTreeNode is added to the
		/// tree when a project loads and removed when it is cleared.
		/// </summary>
		private TreeNodeEntry quickSetupTreeNode;
		private TreeNodeEntry instrumentsTreeNode;
		private TreeNodeEntry projectTreeNode;
		private TreeNodeEntry arbTreeNode;
		private TreeNodeEntry psgTreeNode;
		private TreeNodeEntry correctionsTreeNode;
		private TreeNodeEntry impairmentsTreeNode;
		private TreeNodeEntry segmentsTreeNode;

        /// <summary>
        /// Null until the first splash timer tick; while it is set, the next tick closes the splash
        /// instead of opening one.
        /// </summary>
        private Agilent.BasebandStudio.Framework.SplashForm frmSplash;
		private System.Windows.Forms.Timer splashTimer;
        /// <summary>
        /// The three SCPI forms are created anew on every button click.
        /// </summary>
        private frmScpiControl frmScpiArb;           // Scpi Control Form
        private frmScpiControl frmScpiPsg;           // Scpi Control Form
        private frmScpiControl frmScpiPsa;           // Scpi Control Form

		/// <summary>
		/// Order matters here: the controls must exist before the Initialize helpers bind data to
		/// them, and toolkitProject must exist before InitializeInstruments uses it.
		/// </summary>
		public frmMbOfdmUwb()
		{
			InitializeComponent();

			ConfigData configData = new ConfigData();

			// ProjectControlMethodsEnabled, reached from InitializeInstruments, reads uwbProject,
			// so it must be null before that call; this leaves all project actions hidden or
			// disabled at startup.
			uwbProject = null;

	        toolkitProject = new ToolkitProject();

			// Adds the Quick Setup node first, so it is the first root node; ClearProject falls
			// back to it.
			InitializeQuickSetup();

			InitializeInstruments();

			// Builds the project subtree and binds the property grids but does not add the subtree
			// to the tree; that happens only when a project is opened.
			InitializeUwbProject();

            // Two-tick splash: the first tick, after 500 ms, opens the splash modally and re-arms
            // the timer for 3000 ms; the second tick closes it.
            splashTimer = new System.Windows.Forms.Timer();
            splashTimer.Tick += new EventHandler(this.splashTimerEventProcessor);
            splashTimer.Interval = 500;
            splashTimer.Start();
            frmSplash = null;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
        protected override void Dispose( bool disposing )
        {
            // Runs on every Dispose call, whether disposing is true or false, before the
            // components are released.
            TempFileMgr.CleanUp();
            if( disposing )
            {
                if(components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(frmMbOfdmUwb));
			this.mainMenu = new System.Windows.Forms.MainMenu();
			this.menuFile = new System.Windows.Forms.MenuItem();
			this.menuProjectNew = new System.Windows.Forms.MenuItem();
			this.menuProjectOpen = new System.Windows.Forms.MenuItem();
			this.menuProjectSave = new System.Windows.Forms.MenuItem();
			this.menuProjectExport = new System.Windows.Forms.MenuItem();
			this.menuFileSeparator1 = new System.Windows.Forms.MenuItem();
			this.menuProjectExit = new System.Windows.Forms.MenuItem();
			this.menuView = new System.Windows.Forms.MenuItem();
			this.menuViewToolbar = new System.Windows.Forms.MenuItem();
			this.menuViewHints = new System.Windows.Forms.MenuItem();
			this.menuProject = new System.Windows.Forms.MenuItem();
			this.menuProjectCalculate = new System.Windows.Forms.MenuItem();
			this.menuProjectCalculateSize = new System.Windows.Forms.MenuItem();
			this.menuProjectShowGraph = new System.Windows.Forms.MenuItem();
			this.menuProjectSeparator1 = new System.Windows.Forms.MenuItem();
			this.menuProjectDownload = new System.Windows.Forms.MenuItem();
			this.menuProjectDownloadPlay = new System.Windows.Forms.MenuItem();
			this.menuProjectPlay = new System.Windows.Forms.MenuItem();
			this.menuProjectStop = new System.Windows.Forms.MenuItem();
			this.menuHelp = new System.Windows.Forms.MenuItem();
			this.menuHelpContents = new System.Windows.Forms.MenuItem();
			this.menuHelpIndex = new System.Windows.Forms.MenuItem();
			this.menuHelpSearch = new System.Windows.Forms.MenuItem();
			this.menuHelpSeparator1 = new System.Windows.Forms.MenuItem();
			this.menuHelpAbout = new System.Windows.Forms.MenuItem();
			this.toolBar1Main = new System.Windows.Forms.ToolBar();
			this.toolBar1ButtonNew = new System.Windows.Forms.ToolBarButton();
			this.toolBar1ButtonOpen = new System.Windows.Forms.ToolBarButton();
			this.toolBar1ButtonSave = new System.Windows.Forms.ToolBarButton();
			this.toolBar1Separator1 = new System.Windows.Forms.ToolBarButton();
			this.toolBar1ButtonCalculate = new System.Windows.Forms.ToolBarButton();
			this.toolBar1ButtonShowGraph = new System.Windows.Forms.ToolBarButton();
			this.toolBar1Separator2 = new System.Windows.Forms.ToolBarButton();
			this.toolBar1ButtonDownload = new System.Windows.Forms.ToolBarButton();
			this.toolBar1ButtonDownloadAndPlay = new System.Windows.Forms.ToolBarButton();
			this.toolBar1ButtonPlay = new System.Windows.Forms.ToolBarButton();
			this.toolBar1ButtonStop = new System.Windows.Forms.ToolBarButton();
			this.imageList1 = new System.Windows.Forms.ImageList(this.components);
			this.statusBarMain = new System.Windows.Forms.StatusBar();
			this.statusBarPanelStatus = new System.Windows.Forms.StatusBarPanel();
			this.statusBarPanelInstruments = new System.Windows.Forms.StatusBarPanel();
			this.statusBarPanelCurrentProject = new System.Windows.Forms.StatusBarPanel();
			this.statusBarPanelProjectSize = new System.Windows.Forms.StatusBarPanel();
			this.panelMain1 = new System.Windows.Forms.Panel();
			this.labelMain1TreeView = new System.Windows.Forms.Label();
			this.panelMain2 = new System.Windows.Forms.Panel();
			this.splitterMain2TopBottom = new System.Windows.Forms.Splitter();
			this.panelMain2Top_Fill = new System.Windows.Forms.Panel();
			this.panelMain2Top = new System.Windows.Forms.Panel();
			this.panelMain2TopRight_Fill = new System.Windows.Forms.Panel();
			this.panelMain2TopRight = new System.Windows.Forms.Panel();
			this.panelInstruments = new System.Windows.Forms.Panel();
			this.propertyGridInstruments = new System.Windows.Forms.PropertyGrid();
			this.panelInstrumentsButtons = new System.Windows.Forms.Panel();
			this.buttonInstrumentsViewConnectionDiagram = new System.Windows.Forms.Button();
			this.buttonInstrumentsRunSelfTests = new System.Windows.Forms.Button();
			this.comboBoxInstrumentsConfiguration = new System.Windows.Forms.ComboBox();
			this.buttonInstrumentsTestConnections = new System.Windows.Forms.Button();
			this.labelInstrumentsConfiguration = new System.Windows.Forms.Label();
			this.panelProject = new System.Windows.Forms.Panel();
			this.panelProjectButtons = new System.Windows.Forms.Panel();
			this.buttonProjectSave = new System.Windows.Forms.Button();
			this.buttonProjectOpen = new System.Windows.Forms.Button();
			this.propertyGridUwbProject = new System.Windows.Forms.PropertyGrid();
			this.panelArb = new System.Windows.Forms.Panel();
			this.propertyGridArb = new System.Windows.Forms.PropertyGrid();
			this.panelArbButtons = new System.Windows.Forms.Panel();
			this.buttonArbSCPI = new System.Windows.Forms.Button();
			this.panelPsg = new System.Windows.Forms.Panel();
			this.panelPsgButtons = new System.Windows.Forms.Panel();
			this.buttonPsgDoPowerSearch = new System.Windows.Forms.Button();
			this.buttonPsgSCPI = new System.Windows.Forms.Button();
			this.propertyGridPsg = new System.Windows.Forms.PropertyGrid();
			this.panelCorrections = new System.Windows.Forms.Panel();
			this.panelCorrectionsButtons = new System.Windows.Forms.Panel();
			this.buttonCorrectionsDownloadAndPlayTestSignal = new System.Windows.Forms.Button();
			this.buttonCorrectionsGenerate = new System.Windows.Forms.Button();
			this.buttonCorrectionsClearDatabase = new System.Windows.Forms.Button();
			this.buttonCorrectionsPsaSCPI = new System.Windows.Forms.Button();
			this.propertyGridCorrections = new System.Windows.Forms.PropertyGrid();
			this.panelImpairments = new System.Windows.Forms.Panel();
			this.propertyGridImpairments = new System.Windows.Forms.PropertyGrid();
			this.panelImpairmentsButtons = new System.Windows.Forms.Panel();
			this.panelWaveform = new System.Windows.Forms.Panel();
			this.panelWaveformButtons = new System.Windows.Forms.Panel();
			this.buttonWaveformDevelopmentMode = new System.Windows.Forms.Button();
			this.propertyGridWaveform = new System.Windows.Forms.PropertyGrid();
			this.panelSequences = new System.Windows.Forms.Panel();
			this.dataGridSequences = new System.Windows.Forms.DataGrid();
			this.panelSequencesButtons = new System.Windows.Forms.Panel();
			this.buttonSegmentSave = new System.Windows.Forms.Button();
			this.buttonSegmentOpen = new System.Windows.Forms.Button();
			this.buttonSequencesDown = new System.Windows.Forms.Button();
			this.buttonSequencesUp = new System.Windows.Forms.Button();
			this.buttonSequencesCopy = new System.Windows.Forms.Button();
			this.buttonSequencesDelete = new System.Windows.Forms.Button();
			this.buttonSequencesAdd = new System.Windows.Forms.Button();
			this.panelQuickSetup = new System.Windows.Forms.Panel();
			this.dataGridQuickSetup = new System.Windows.Forms.DataGrid();
			this.panelQuickSetupButtons = new System.Windows.Forms.Panel();
			this.buttonQuickSetupDelete = new System.Windows.Forms.Button();
			this.buttonQuickSetupSaveAs = new System.Windows.Forms.Button();
			this.splitterMain2TopLeftRight = new System.Windows.Forms.Splitter();
			this.panelMain2TopLeft_Dock = new System.Windows.Forms.Panel();
			this.panelMain2TopLeft = new System.Windows.Forms.Panel();
			this.treeViewMain = new System.Windows.Forms.TreeView();
			this.panelMain2Bottom_Dock = new System.Windows.Forms.Panel();
			this.panelMain2Bottom = new System.Windows.Forms.Panel();
			this.panelMain1Underline = new System.Windows.Forms.Panel();
			((System.ComponentModel.ISupportInitialize)(this.statusBarPanelStatus)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.statusBarPanelInstruments)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.statusBarPanelCurrentProject)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.statusBarPanelProjectSize)).BeginInit();
			this.panelMain1.SuspendLayout();
			this.panelMain2.SuspendLayout();
			this.panelMain2Top_Fill.SuspendLayout();
			this.panelMain2Top.SuspendLayout();
			this.panelMain2TopRight_Fill.SuspendLayout();
			this.panelMain2TopRight.SuspendLayout();
			this.panelInstruments.SuspendLayout();
			this.panelInstrumentsButtons.SuspendLayout();
			this.panelProject.SuspendLayout();
			this.panelProjectButtons.SuspendLayout();
			this.panelArb.SuspendLayout();
			this.panelArbButtons.SuspendLayout();
			this.panelPsg.SuspendLayout();
			this.panelPsgButtons.SuspendLayout();
			this.panelCorrections.SuspendLayout();
			this.panelCorrectionsButtons.SuspendLayout();
			this.panelImpairments.SuspendLayout();
			this.panelWaveform.SuspendLayout();
			this.panelWaveformButtons.SuspendLayout();
			this.panelSequences.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.dataGridSequences)).BeginInit();
			this.panelSequencesButtons.SuspendLayout();
			this.panelQuickSetup.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.dataGridQuickSetup)).BeginInit();
			this.panelQuickSetupButtons.SuspendLayout();
			this.panelMain2TopLeft_Dock.SuspendLayout();
			this.panelMain2TopLeft.SuspendLayout();
			this.panelMain2Bottom_Dock.SuspendLayout();
			this.SuspendLayout();
			// 
			// mainMenu
			// 
			this.mainMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					 this.menuFile,
																					 this.menuView,
																					 this.menuProject,
																					 this.menuHelp});
			// 
			// menuFile
			// 
			this.menuFile.Index = 0;
			this.menuFile.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					 this.menuProjectNew,
																					 this.menuProjectOpen,
																					 this.menuProjectSave,
																					 this.menuProjectExport,
																					 this.menuFileSeparator1,
																					 this.menuProjectExit});
			this.menuFile.Text = "File";
			// 
			// menuProjectNew
			// 
			this.menuProjectNew.Index = 0;
			this.menuProjectNew.Text = "New Project";
			this.menuProjectNew.Click += new System.EventHandler(this.menuProjectNew_Click);
			// 
			// menuProjectOpen
			// 
			this.menuProjectOpen.Index = 1;
			this.menuProjectOpen.Text = "Open Project";
			this.menuProjectOpen.Click += new System.EventHandler(this.menuProjectOpen_Click);
			// 
			// menuProjectSave
			// 
			this.menuProjectSave.Index = 2;
			this.menuProjectSave.Text = "Save Project";
			this.menuProjectSave.Click += new System.EventHandler(this.menuProjectSave_Click);
			// 
			// menuProjectExport
			// 
			this.menuProjectExport.Index = 3;
			this.menuProjectExport.Text = "Export Project Report";
			this.menuProjectExport.Click += new System.EventHandler(this.menuProjectExport_Click);
			// 
			// menuFileSeparator1
			// 
			this.menuFileSeparator1.Index = 4;
			this.menuFileSeparator1.Text = "-";
			// 
			// menuProjectExit
			// 
			this.menuProjectExit.Index = 5;
			this.menuProjectExit.Text = "Exit";
			this.menuProjectExit.Click += new System.EventHandler(this.menuProjectExit_Click);
			// 
			// menuView
			// 
			this.menuView.Index = 1;
			this.menuView.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					 this.menuViewToolbar,
																					 this.menuViewHints});
			this.menuView.Text = "View";
			// 
			// menuViewToolbar
			// 
			this.menuViewToolbar.Checked = true;
			this.menuViewToolbar.Index = 0;
			this.menuViewToolbar.Text = "Toolbar";
			this.menuViewToolbar.Click += new System.EventHandler(this.menuViewToolbar_Click);
			// 
			// menuViewHints
			// 
			this.menuViewHints.Checked = true;
			this.menuViewHints.Index = 1;
			this.menuViewHints.Text = "Hints";
			this.menuViewHints.Click += new System.EventHandler(this.menuViewHints_Click);
			// 
			// menuProject
			// 
			this.menuProject.Index = 2;
			this.menuProject.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																						this.menuProjectCalculate,
																						this.menuProjectCalculateSize,
																						this.menuProjectShowGraph,
																						this.menuProjectSeparator1,
																						this.menuProjectDownload,
																						this.menuProjectDownloadPlay,
																						this.menuProjectPlay,
																						this.menuProjectStop});
			this.menuProject.Text = "Project";
			// 
			// menuProjectCalculate
			// 
			this.menuProjectCalculate.Index = 0;
			this.menuProjectCalculate.Text = "Calculate";
			this.menuProjectCalculate.Click += new System.EventHandler(this.menuProjectCalculate_Click);
			// 
			// menuProjectCalculateSize
			// 
			this.menuProjectCalculateSize.Index = 1;
			this.menuProjectCalculateSize.Text = "Calculate Size";
			this.menuProjectCalculateSize.Click += new System.EventHandler(this.menuProjectCalculateSize_Click);
			// 
			// menuProjectShowGraph
			// 
			this.menuProjectShowGraph.Index = 2;
			this.menuProjectShowGraph.Text = "Show Graph";
			this.menuProjectShowGraph.Click += new System.EventHandler(this.menuProjectShowGraph_Click);
			// 
			// menuProjectSeparator1
			// 
			this.menuProjectSeparator1.Index = 3;
			this.menuProjectSeparator1.Text = "-";
			// 
			// menuProjectDownload
			// 
			this.menuProjectDownload.Index = 4;
			this.menuProjectDownload.Text = "Download";
			this.menuProjectDownload.Click += new System.EventHandler(this.menuProjectDownload_Click);
			// 
			// menuProjectDownloadPlay
			// 
			this.menuProjectDownloadPlay.Index = 5;
			this.menuProjectDownloadPlay.Text = "Download && Play";
			this.menuProjectDownloadPlay.Click += new System.EventHandler(this.menuProjectDownloadPlay_Click);
			// 
			// menuProjectPlay
			// 
			this.menuProjectPlay.Index = 6;
			this.menuProjectPlay.Text = "Play";
			this.menuProjectPlay.Click += new System.EventHandler(this.menuProjectPlay_Click);
			// 
			// menuProjectStop
			// 
			this.menuProjectStop.Index = 7;
			this.menuProjectStop.Text = "Stop";
			this.menuProjectStop.Click += new System.EventHandler(this.menuProjectStop_Click);
			// 
			// menuHelp
			// 
			this.menuHelp.Index = 3;
			this.menuHelp.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					 this.menuHelpContents,
																					 this.menuHelpIndex,
																					 this.menuHelpSearch,
																					 this.menuHelpSeparator1,
																					 this.menuHelpAbout});
			this.menuHelp.Text = "Help";
			// 
			// menuHelpContents
			// 
			this.menuHelpContents.Index = 0;
			this.menuHelpContents.Text = "Contents";
			this.menuHelpContents.Click += new System.EventHandler(this.menuHelpContents_Click);
			// 
			// menuHelpIndex
			// 
			this.menuHelpIndex.Index = 1;
			this.menuHelpIndex.Text = "Index";
			this.menuHelpIndex.Click += new System.EventHandler(this.menuHelpIndex_Click);
			// 
			// menuHelpSearch
			// 
			this.menuHelpSearch.Index = 2;
			this.menuHelpSearch.Text = "Search";
			this.menuHelpSearch.Click += new System.EventHandler(this.menuHelpSearch_Click);
			// 
			// menuHelpSeparator1
			// 
			this.menuHelpSeparator1.Index = 3;
			this.menuHelpSeparator1.Text = "-";
			// 
			// menuHelpAbout
			// 
			this.menuHelpAbout.Index = 4;
			this.menuHelpAbout.Text = "About";
			this.menuHelpAbout.Click += new System.EventHandler(this.menuHelpAbout_Click);
			// 
			// toolBar1Main
			// 
			this.toolBar1Main.Appearance = System.Windows.Forms.ToolBarAppearance.Flat;
			this.toolBar1Main.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
																							this.toolBar1ButtonNew,
																							this.toolBar1ButtonOpen,
																							this.toolBar1ButtonSave,
																							this.toolBar1Separator1,
																							this.toolBar1ButtonCalculate,
																							this.toolBar1ButtonShowGraph,
																							this.toolBar1Separator2,
																							this.toolBar1ButtonDownload,
																							this.toolBar1ButtonDownloadAndPlay,
																							this.toolBar1ButtonPlay,
																							this.toolBar1ButtonStop});
			this.toolBar1Main.ButtonSize = new System.Drawing.Size(16, 20);
			this.toolBar1Main.DropDownArrows = true;
			this.toolBar1Main.ImageList = this.imageList1;
			this.toolBar1Main.Location = new System.Drawing.Point(0, 0);
			this.toolBar1Main.Name = "toolBar1Main";
			this.toolBar1Main.ShowToolTips = true;
			this.toolBar1Main.Size = new System.Drawing.Size(788, 28);
			this.toolBar1Main.TabIndex = 1;
			this.toolBar1Main.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.toolBar1Main_ButtonClick);
			// 
			// toolBar1ButtonNew
			// 
			this.toolBar1ButtonNew.ImageIndex = 9;
			this.toolBar1ButtonNew.ToolTipText = "New";
			// 
			// toolBar1ButtonOpen
			// 
			this.toolBar1ButtonOpen.ImageIndex = 8;
			this.toolBar1ButtonOpen.ToolTipText = "Open Project";
			// 
			// toolBar1ButtonSave
			// 
			this.toolBar1ButtonSave.ImageIndex = 0;
			this.toolBar1ButtonSave.ToolTipText = "Save Project";
			// 
			// toolBar1Separator1
			// 
			this.toolBar1Separator1.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// toolBar1ButtonCalculate
			// 
			this.toolBar1ButtonCalculate.ImageIndex = 7;
			this.toolBar1ButtonCalculate.ToolTipText = "Calculate";
			// 
			// toolBar1ButtonShowGraph
			// 
			this.toolBar1ButtonShowGraph.ImageIndex = 12;
			this.toolBar1ButtonShowGraph.ToolTipText = "Show Graph";
			// 
			// toolBar1Separator2
			// 
			this.toolBar1Separator2.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// toolBar1ButtonDownload
			// 
			this.toolBar1ButtonDownload.ImageIndex = 3;
			this.toolBar1ButtonDownload.ToolTipText = "Download";
			// 
			// toolBar1ButtonDownloadAndPlay
			// 
			this.toolBar1ButtonDownloadAndPlay.ImageIndex = 13;
			this.toolBar1ButtonDownloadAndPlay.ToolTipText = "Download And Play";
			// 
			// toolBar1ButtonPlay
			// 
			this.toolBar1ButtonPlay.ImageIndex = 10;
			this.toolBar1ButtonPlay.ToolTipText = "Play";
			// 
			// toolBar1ButtonStop
			// 
			this.toolBar1ButtonStop.ImageIndex = 11;
			this.toolBar1ButtonStop.ToolTipText = "Stop";
			// 
			// imageList1
			// 
			this.imageList1.ColorDepth = System.Windows.Forms.ColorDepth.Depth4Bit;
			this.imageList1.ImageSize = new System.Drawing.Size(16, 16);
			this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
			this.imageList1.TransparentColor = System.Drawing.Color.FromArgb(((System.Byte)(212)), ((System.Byte)(208)), ((System.Byte)(200)));
			// 
			// statusBarMain
			// 
			this.statusBarMain.Location = new System.Drawing.Point(0, 505);
			this.statusBarMain.Name = "statusBarMain";
			this.statusBarMain.Panels.AddRange(new System.Windows.Forms.StatusBarPanel[] {
																							  this.statusBarPanelStatus,
																							  this.statusBarPanelInstruments,
																							  this.statusBarPanelCurrentProject,
																							  this.statusBarPanelProjectSize});
			this.statusBarMain.ShowPanels = true;
			this.statusBarMain.Size = new System.Drawing.Size(788, 24);
			this.statusBarMain.TabIndex = 2;
			// 
			// statusBarPanelStatus
			// 
			this.statusBarPanelStatus.Alignment = System.Windows.Forms.HorizontalAlignment.Center;
			this.statusBarPanelStatus.Text = "Ready";
			this.statusBarPanelStatus.Width = 75;
			// 
			// statusBarPanelInstruments
			// 
			this.statusBarPanelInstruments.Alignment = System.Windows.Forms.HorizontalAlignment.Center;
			this.statusBarPanelInstruments.ToolTipText = "Instrument Configuration";
			this.statusBarPanelInstruments.Width = 140;
			// 
			// statusBarPanelCurrentProject
			// 
			this.statusBarPanelCurrentProject.Alignment = System.Windows.Forms.HorizontalAlignment.Center;
			this.statusBarPanelCurrentProject.AutoSize = System.Windows.Forms.StatusBarPanelAutoSize.Contents;
			this.statusBarPanelCurrentProject.MinWidth = 150;
			this.statusBarPanelCurrentProject.ToolTipText = "Project Name";
			this.statusBarPanelCurrentProject.Width = 150;
			// 
			// statusBarPanelProjectSize
			// 
			this.statusBarPanelProjectSize.Alignment = System.Windows.Forms.HorizontalAlignment.Center;
			this.statusBarPanelProjectSize.AutoSize = System.Windows.Forms.StatusBarPanelAutoSize.Contents;
			this.statusBarPanelProjectSize.MinWidth = 60;
			this.statusBarPanelProjectSize.ToolTipText = "Total Samples in Project";
			this.statusBarPanelProjectSize.Width = 60;
			// 
			// panelMain1
			// 
			this.panelMain1.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
			this.panelMain1.Controls.AddRange(new System.Windows.Forms.Control[] {
																					 this.labelMain1TreeView,
																					 this.panelMain2,
																					 this.panelMain1Underline});
			this.panelMain1.Location = new System.Drawing.Point(0, 28);
			this.panelMain1.Name = "panelMain1";
			this.panelMain1.Size = new System.Drawing.Size(788, 478);
			this.panelMain1.TabIndex = 0;
			// 
			// labelMain1TreeView
			// 
			this.labelMain1TreeView.AutoSize = true;
			this.labelMain1TreeView.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.labelMain1TreeView.Location = new System.Drawing.Point(0, 8);
			this.labelMain1TreeView.Name = "labelMain1TreeView";
			this.labelMain1TreeView.Size = new System.Drawing.Size(52, 16);
			this.labelMain1TreeView.TabIndex = 2;
			this.labelMain1TreeView.Text = "TreeView";
			this.labelMain1TreeView.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// panelMain2
			// 
			this.panelMain2.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
			this.panelMain2.Controls.AddRange(new System.Windows.Forms.Control[] {
																					 this.splitterMain2TopBottom,
																					 this.panelMain2Top_Fill,
																					 this.panelMain2Bottom_Dock});
			this.panelMain2.Location = new System.Drawing.Point(0, 28);
			this.panelMain2.Name = "panelMain2";
			this.panelMain2.Size = new System.Drawing.Size(788, 450);
			this.panelMain2.TabIndex = 1;
			// 
			// splitterMain2TopBottom
			// 
			this.splitterMain2TopBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.splitterMain2TopBottom.Location = new System.Drawing.Point(0, 347);
			this.splitterMain2TopBottom.Name = "splitterMain2TopBottom";
			this.splitterMain2TopBottom.Size = new System.Drawing.Size(788, 3);
			this.splitterMain2TopBottom.TabIndex = 2;
			this.splitterMain2TopBottom.TabStop = false;
			this.splitterMain2TopBottom.Visible = false;
			// 
			// panelMain2Top_Fill
			// 
			this.panelMain2Top_Fill.Controls.AddRange(new System.Windows.Forms.Control[] {
																							 this.panelMain2Top});
			this.panelMain2Top_Fill.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panelMain2Top_Fill.Location = new System.Drawing.Point(0, 0);
			this.panelMain2Top_Fill.Name = "panelMain2Top_Fill";
			this.panelMain2Top_Fill.Size = new System.Drawing.Size(788, 350);
			this.panelMain2Top_Fill.TabIndex = 1;
			// 
			// panelMain2Top
			// 
			this.panelMain2Top.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
			this.panelMain2Top.Controls.AddRange(new System.Windows.Forms.Control[] {
																						this.panelMain2TopRight_Fill,
																						this.splitterMain2TopLeftRight,
																						this.panelMain2TopLeft_Dock});
			this.panelMain2Top.Location = new System.Drawing.Point(0, 0);
			this.panelMain2Top.Name = "panelMain2Top";
			this.panelMain2Top.Size = new System.Drawing.Size(788, 348);
			this.panelMain2Top.TabIndex = 0;
			// 
			// panelMain2TopRight_Fill
			// 
			this.panelMain2TopRight_Fill.Controls.AddRange(new System.Windows.Forms.Control[] {
																								  this.panelMain2TopRight});
			this.panelMain2TopRight_Fill.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panelMain2TopRight_Fill.Location = new System.Drawing.Point(203, 0);
			this.panelMain2TopRight_Fill.Name = "panelMain2TopRight_Fill";
			this.panelMain2TopRight_Fill.Size = new System.Drawing.Size(585, 348);
			this.panelMain2TopRight_Fill.TabIndex = 2;
			// 
			// panelMain2TopRight
			// 
			this.panelMain2TopRight.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
			this.panelMain2TopRight.Controls.AddRange(new System.Windows.Forms.Control[] {
																							 this.panelInstruments,
																							 this.panelProject,
																							 this.panelArb,
																							 this.panelPsg,
																							 this.panelCorrections,
																							 this.panelImpairments,
																							 this.panelWaveform,
																							 this.panelSequences,
																							 this.panelQuickSetup});
			this.panelMain2TopRight.Location = new System.Drawing.Point(0, 0);
			this.panelMain2TopRight.Name = "panelMain2TopRight";
			this.panelMain2TopRight.Size = new System.Drawing.Size(585, 348);
			this.panelMain2TopRight.TabIndex = 0;
			// 
			// panelInstruments
			// 
			this.panelInstruments.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
			this.panelInstruments.Controls.AddRange(new System.Windows.Forms.Control[] {
																						   this.propertyGridInstruments,
																						   this.panelInstrumentsButtons});
			this.panelInstruments.Location = new System.Drawing.Point(0, 0);
			this.panelInstruments.Name = "panelInstruments";
			this.panelInstruments.Size = new System.Drawing.Size(585, 348);
			this.panelInstruments.TabIndex = 0;
			this.panelInstruments.Visible = false;
			// 
			// propertyGridInstruments
			// 
			this.propertyGridInstruments.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
			this.propertyGridInstruments.CausesValidation = false;
			this.propertyGridInstruments.CommandsVisibleIfAvailable = true;
			this.propertyGridInstruments.LargeButtons = false;
			this.propertyGridInstruments.LineColor = System.Drawing.SystemColors.ScrollBar;
			this.propertyGridInstruments.Location = new System.Drawing.Point(0, 54);
			this.propertyGridInstruments.Name = "propertyGridInstruments";
			this.propertyGridInstruments.Size = new System.Drawing.Size(585, 294);
			this.propertyGridInstruments.TabIndex = 1;
			this.propertyGridInstruments.Text = "Instruments";
			this.propertyGridInstruments.ToolbarVisible = false;
			this.propertyGridInstruments.ViewBackColor = System.Drawing.SystemColors.Window;
			this.propertyGridInstruments.ViewForeColor = System.Drawing.SystemColors.WindowText;
			// 
			// panelInstrumentsButtons
			// 
			this.panelInstrumentsButtons.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
			this.panelInstrumentsButtons.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.panelInstrumentsButtons.Controls.AddRange(new System.Windows.Forms.Control[] {
																								  this.buttonInstrumentsViewConnectionDiagram,
																								  this.buttonInstrumentsRunSelfTests,
																								  this.comboBoxInstrumentsConfiguration,
																								  this.buttonInstrumentsTestConnections,
																								  this.labelInstrumentsConfiguration});
			this.panelInstrumentsButtons.Location = new System.Drawing.Point(0, 0);
			this.panelInstrumentsButtons.Name = "panelInstrumentsButtons";
			this.panelInstrumentsButtons.Size = new System.Drawing.Size(585, 52);
			this.panelInstrumentsButtons.TabIndex = 0;
			// 
			// buttonInstrumentsViewConnectionDiagram
			// 
			this.buttonInstrumentsViewConnectionDiagram.Enabled = false;
			this.buttonInstrumentsViewConnectionDiagram.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.buttonInstrumentsViewConnectionDiagram.Location = new System.Drawing.Point(248, 0);
			this.buttonInstrumentsViewConnectionDiagram.Name = "buttonInstrumentsViewConnectionDiagram";
			this.buttonInstrumentsViewConnectionDiagram.Size = new System.Drawing.Size(158, 24);
			this.buttonInstrumentsViewConnectionDiagram.TabIndex = 4;
			this.buttonInstrumentsViewConnectionDiagram.Text = "View Connection Diagram";
			this.buttonInstrumentsViewConnectionDiagram.Visible = false;
			this.buttonInstrumentsViewConnectionDiagram.Click += new System.EventHandler(this.buttonInstrumentsViewConnectionDiagram_Click);
			// 
			// buttonInstrumentsRunSelfTests
			// 
			this.buttonInstrumentsRunSelfTests.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.buttonInstrumentsRunSelfTests.Location = new System.Drawing.Point(156, 0);
			this.buttonInstrumentsRunSelfTests.Name = "buttonInstrumentsRunSelfTests";
			this.buttonInstrumentsRunSelfTests.Size = new System.Drawing.Size(92, 24);
			this.buttonInstrumentsRunSelfTests.TabIndex = 2;
			this.buttonInstrumentsRunSelfTests.Text = "Run Self-Tests";
			this.buttonInstrumentsRunSelfTests.Click += new System.EventHandler(this.buttonInstrumentsRunSelfTests_Click);
			// 
			// comboBoxInstrumentsConfiguration
			// 
			this.comboBoxInstrumentsConfiguration.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxInstrumentsConfiguration.Items.AddRange(new object[] {
																				  "Simulated: PSG + External AWG + PSA",
																				  "PSG + External AWG + PSA",
																				  "PSG + External AWG"});
			this.comboBoxInstrumentsConfiguration.Location = new System.Drawing.Point(124, 26);
			this.comboBoxInstrumentsConfiguration.Name = "comboBoxInstrumentsConfiguration";
			this.comboBoxInstrumentsConfiguration.Size = new System.Drawing.Size(316, 21);
			this.comboBoxInstrumentsConfiguration.TabIndex = 5;
			this.comboBoxInstrumentsConfiguration.SelectedIndexChanged += new System.EventHandler(this.comboBoxInstrumentsConfiguration_SelectedIndexChanged);
			// 
			// buttonInstrumentsTestConnections
			// 
			this.buttonInstrumentsTestConnections.Image = ((System.Drawing.Image)(resources.GetObject("buttonInstrumentsTestConnections.Image")));
			this.buttonInstrumentsTestConnections.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.buttonInstrumentsTestConnections.Location = new System.Drawing.Point(0, 0);
			this.buttonInstrumentsTestConnections.Name = "buttonInstrumentsTestConnections";
			this.buttonInstrumentsTestConnections.Size = new System.Drawing.Size(156, 24);
			this.buttonInstrumentsTestConnections.TabIndex = 1;
			this.buttonInstrumentsTestConnections.Text = "Test Connections";
			this.buttonInstrumentsTestConnections.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.buttonInstrumentsTestConnections.Click += new System.EventHandler(this.buttonInstrumentsTestConnections_Click);
			// 
			// labelInstrumentsConfiguration
			// 
			this.labelInstrumentsConfiguration.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.labelInstrumentsConfiguration.Location = new System.Drawing.Point(0, 25);
			this.labelInstrumentsConfiguration.Name = "labelInstrumentsConfiguration";
			this.labelInstrumentsConfiguration.Size = new System.Drawing.Size(132, 24);
			this.labelInstrumentsConfiguration.TabIndex = 0;
			this.labelInstrumentsConfiguration.Text = "Instrument Configuration:";
			this.labelInstrumentsConfiguration.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// panelProject
			// 
			this.panelProject.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
			this.panelProject.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.panelProject.Controls.AddRange(new System.Windows.Forms.Control[] {
																					   this.panelProjectButtons,
																					   this.propertyGridUwbProject});
			this.panelProject.Location = new System.Drawing.Point(0, 0);
			this.panelProject.Name = "panelProject";
			this.panelProject.Size = new System.Drawing.Size(585, 348);
			this.panelProject.TabIndex = 0;
			this.panelProject.Visible = false;
			// 
			// panelProjectButtons
			// 
			this.panelProjectButtons.Controls.AddRange(new System.Windows.Forms.Control[] {
																							  this.buttonProjectSave,
																							  this.buttonProjectOpen});
			this.panelProjectButtons.Location = new System.Drawing.Point(0, 0);
			this.panelProjectButtons.Name = "panelProjectButtons";
			this.panelProjectButtons.Size = new System.Drawing.Size(585, 28);
			this.panelProjectButtons.TabIndex = 2;
			// 
			// buttonProjectSave
			// 
			this.buttonProjectSave.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.buttonProjectSave.ImageIndex = 0;
			this.buttonProjectSave.ImageList = this.imageList1;
			this.buttonProjectSave.Location = new System.Drawing.Point(96, 2);
			this.buttonProjectSave.Name = "buttonProjectSave";
			this.buttonProjectSave.Size = new System.Drawing.Size(96, 24);
			this.buttonProjectSave.TabIndex = 1;
			this.buttonProjectSave.Text = "Save Project";
			this.buttonProjectSave.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.buttonProjectSave.Click += new System.EventHandler(this.buttonProjectSave_Click);
			// 
			// buttonProjectOpen
			// 
			this.buttonProjectOpen.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.buttonProjectOpen.ImageIndex = 8;
			this.buttonProjectOpen.ImageList = this.imageList1;
			this.buttonProjectOpen.Location = new System.Drawing.Point(0, 2);
			this.buttonProjectOpen.Name = "buttonProjectOpen";
			this.buttonProjectOpen.Size = new System.Drawing.Size(96, 24);
			this.buttonProjectOpen.TabIndex = 0;
			this.buttonProjectOpen.Text = "Open Project";
			this.buttonProjectOpen.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.buttonProjectOpen.Click += new System.EventHandler(this.buttonProjectOpen_Click);
			// 
			// propertyGridUwbProject
			// 
			this.propertyGridUwbProject.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
			this.propertyGridUwbProject.CommandsVisibleIfAvailable = true;
			this.propertyGridUwbProject.LargeButtons = false;
			this.propertyGridUwbProject.LineColor = System.Drawing.SystemColors.ScrollBar;
			this.propertyGridUwbProject.Location = new System.Drawing.Point(0, 30);
			this.propertyGridUwbProject.Name = "propertyGridUwbProject";
			this.propertyGridUwbProject.Size = new System.Drawing.Size(584, 318);
			this.propertyGridUwbProject.TabIndex = 1;
			this.propertyGridUwbProject.Text = "Project";
			this.propertyGridUwbProject.ToolbarVisible = false;
			this.propertyGridUwbProject.ViewBackColor = System.Drawing.SystemColors.Window;
			this.propertyGridUwbProject.ViewForeColor = System.Drawing.SystemColors.WindowText;
			// 
			// panelArb
			// 
			this.panelArb.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
			this.panelArb.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.panelArb.Controls.AddRange(new System.Windows.Forms.Control[] {
																				   this.propertyGridArb,
																				   this.panelArbButtons});
			this.panelArb.Location = new System.Drawing.Point(0, 0);
			this.panelArb.Name = "panelArb";
			this.panelArb.Size = new System.Drawing.Size(585, 348);
			this.panelArb.TabIndex = 0;
			this.panelArb.Visible = false;
			// 
			// propertyGridArb
			// 
			this.propertyGridArb.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
			this.propertyGridArb.CommandsVisibleIfAvailable = true;
			this.propertyGridArb.LargeButtons = false;
			this.propertyGridArb.LineColor = System.Drawing.SystemColors.ScrollBar;
			this.propertyGridArb.Location = new System.Drawing.Point(0, 30);
			this.propertyGridArb.Name = "propertyGridArb";
			this.propertyGridArb.Size = new System.Drawing.Size(584, 318);
			this.propertyGridArb.TabIndex = 1;
			this.propertyGridArb.Text = "Arb";
			this.propertyGridArb.ToolbarVisible = false;
			this.propertyGridArb.ViewBackColor = System.Drawing.SystemColors.Window;
			this.propertyGridArb.ViewForeColor = System.Drawing.SystemColors.WindowText;
			// 
			// panelArbButtons
			// 
			this.panelArbButtons.Controls.AddRange(new System.Windows.Forms.Control[] {
																						  this.buttonArbSCPI});
			this.panelArbButtons.Location = new System.Drawing.Point(0, 0);
			this.panelArbButtons.Name = "panelArbButtons";
			this.panelArbButtons.Size = new System.Drawing.Size(585, 28);
			this.panelArbButtons.TabIndex = 2;
			// 
			// buttonArbSCPI
			// 
			this.buttonArbSCPI.Location = new System.Drawing.Point(0, 2);
			this.buttonArbSCPI.Name = "buttonArbSCPI";
			this.buttonArbSCPI.Size = new System.Drawing.Size(148, 24);
			this.buttonArbSCPI.TabIndex = 0;
			this.buttonArbSCPI.Text = "Arb SCPI Control...";
			this.buttonArbSCPI.Click += new System.EventHandler(this.buttonArbSCPI_Click);
			// 
			// panelPsg
			// 
			this.panelPsg.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
			this.panelPsg.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.panelPsg.Controls.AddRange(new System.Windows.Forms.Control[] {
																				   this.panelPsgButtons,
																				   this.propertyGridPsg});
			this.panelPsg.Location = new System.Drawing.Point(0, 0);
			this.panelPsg.Name = "panelPsg";
			this.panelPsg.Size = new System.Drawing.Size(585, 348);
			this.panelPsg.TabIndex = 0;
			this.panelPsg.Visible = false;
			// 
			// panelPsgButtons
			// 
			this.panelPsgButtons.Controls.AddRange(new System.Windows.Forms.Control[] {
																						  this.buttonPsgDoPowerSearch,
																						  this.buttonPsgSCPI});
			this.panelPsgButtons.Location = new System.Drawing.Point(0, 0);
			this.panelPsgButtons.Name = "panelPsgButtons";
			this.panelPsgButtons.Size = new System.Drawing.Size(585, 28);
			this.panelPsgButtons.TabIndex = 2;
			// 
			// buttonPsgDoPowerSearch
			// 
			this.buttonPsgDoPowerSearch.Location = new System.Drawing.Point(204, 2);
			this.buttonPsgDoPowerSearch.Name = "buttonPsgDoPowerSearch";
			this.buttonPsgDoPowerSearch.Size = new System.Drawing.Size(116, 24);
			this.buttonPsgDoPowerSearch.TabIndex = 1;
			this.buttonPsgDoPowerSearch.Text = "Do Power Search";
			this.buttonPsgDoPowerSearch.Visible = false;
			this.buttonPsgDoPowerSearch.Click += new System.EventHandler(this.buttonPsgDoPowerSearch_Click);
			// 
			// buttonPsgSCPI
			// 
			this.buttonPsgSCPI.Location = new System.Drawing.Point(0, 2);
			this.buttonPsgSCPI.Name = "buttonPsgSCPI";
			this.buttonPsgSCPI.Size = new System.Drawing.Size(204, 24);
			this.buttonPsgSCPI.TabIndex = 0;
			this.buttonPsgSCPI.Text = "Signal Generator SCPI Control...";
			this.buttonPsgSCPI.Click += new System.EventHandler(this.buttonPsgSCPI_Click);
			// 
			// propertyGridPsg
			// 
			this.propertyGridPsg.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
			this.propertyGridPsg.CommandsVisibleIfAvailable = true;
			this.propertyGridPsg.LargeButtons = false;
			this.propertyGridPsg.LineColor = System.Drawing.SystemColors.ScrollBar;
			this.propertyGridPsg.Location = new System.Drawing.Point(0, 30);
			this.propertyGridPsg.Name = "propertyGridPsg";
			this.propertyGridPsg.Size = new System.Drawing.Size(584, 318);
			this.propertyGridPsg.TabIndex = 1;
			this.propertyGridPsg.Text = "Psg";
			this.propertyGridPsg.ToolbarVisible = false;
			this.propertyGridPsg.ViewBackColor = System.Drawing.SystemColors.Window;
			this.propertyGridPsg.ViewForeColor = System.Drawing.SystemColors.WindowText;
			// 
			// panelCorrections
			// 
			this.panelCorrections.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
			this.panelCorrections.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.panelCorrections.Controls.AddRange(new System.Windows.Forms.Control[] {
																						   this.panelCorrectionsButtons,
																						   this.propertyGridCorrections});
			this.panelCorrections.Location = new System.Drawing.Point(0, 0);
			this.panelCorrections.Name = "panelCorrections";
			this.panelCorrections.Size = new System.Drawing.Size(585, 348);
			this.panelCorrections.TabIndex = 0;
			this.panelCorrections.Visible = false;
			// 
			// panelCorrectionsButtons
			// 
			this.panelCorrectionsButtons.Controls.AddRange(new System.Windows.Forms.Control[] {
																								  this.buttonCorrectionsDownloadAndPlayTestSignal,
																								  this.buttonCorrectionsGenerate,
																								  this.buttonCorrectionsClearDatabase,
																								  this.buttonCorrectionsPsaSCPI});
			this.panelCorrectionsButtons.Location = new System.Drawing.Point(0, 0);
			this.panelCorrectionsButtons.Name = "panelCorrectionsButtons";
			this.panelCorrectionsButtons.Size = new System.Drawing.Size(585, 52);
			this.panelCorrectionsButtons.TabIndex = 2;
			// 
			// buttonCorrectionsDownloadAndPlayTestSignal
			// 
			this.buttonCorrectionsDownloadAndPlayTestSignal.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.buttonCorrectionsDownloadAndPlayTestSignal.Location = new System.Drawing.Point(0, 28);
			this.buttonCorrectionsDownloadAndPlayTestSignal.Name = "buttonCorrectionsDownloadAndPlayTestSignal";
			this.buttonCorrectionsDownloadAndPlayTestSignal.Size = new System.Drawing.Size(176, 24);
			this.buttonCorrectionsDownloadAndPlayTestSignal.TabIndex = 3;
			this.buttonCorrectionsDownloadAndPlayTestSignal.Text = "Download And Play Test Signal";
			this.buttonCorrectionsDownloadAndPlayTestSignal.Click += new System.EventHandler(this.buttonCorrectionsDownloadAndPlayTestSignal_Click);
			// 
			// buttonCorrectionsGenerate
			// 
			this.buttonCorrectionsGenerate.Location = new System.Drawing.Point(192, 2);
			this.buttonCorrectionsGenerate.Name = "buttonCorrectionsGenerate";
			this.buttonCorrectionsGenerate.Size = new System.Drawing.Size(116, 24);
			this.buttonCorrectionsGenerate.TabIndex = 1;
			this.buttonCorrectionsGenerate.Text = "Generate Correction";
			this.buttonCorrectionsGenerate.Click += new System.EventHandler(this.buttonCorrectionsGenerate_Click);
			// 
			// buttonCorrectionsClearDatabase
			// 
			this.buttonCorrectionsClearDatabase.Location = new System.Drawing.Point(308, 2);
			this.buttonCorrectionsClearDatabase.Name = "buttonCorrectionsClearDatabase";
			this.buttonCorrectionsClearDatabase.Size = new System.Drawing.Size(148, 24);
			this.buttonCorrectionsClearDatabase.TabIndex = 2;
			this.buttonCorrectionsClearDatabase.Text = "Clear Correction Database";
			this.buttonCorrectionsClearDatabase.Click += new System.EventHandler(this.buttonCorrectionsClearDatabase_Click);
			// 
			// buttonCorrectionsPsaSCPI
			// 
			this.buttonCorrectionsPsaSCPI.Location = new System.Drawing.Point(0, 2);
			this.buttonCorrectionsPsaSCPI.Name = "buttonCorrectionsPsaSCPI";
			this.buttonCorrectionsPsaSCPI.Size = new System.Drawing.Size(192, 24);
			this.buttonCorrectionsPsaSCPI.TabIndex = 0;
			this.buttonCorrectionsPsaSCPI.Text = "Spectrum Analyzer SCPI Control...";
			this.buttonCorrectionsPsaSCPI.Click += new System.EventHandler(this.buttonCorrectionsPsaSCPI_Click);
			// 
			// propertyGridCorrections
			// 
			this.propertyGridCorrections.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
			this.propertyGridCorrections.CommandsVisibleIfAvailable = true;
			this.propertyGridCorrections.LargeButtons = false;
			this.propertyGridCorrections.LineColor = System.Drawing.SystemColors.ScrollBar;
			this.propertyGridCorrections.Location = new System.Drawing.Point(0, 54);
			this.propertyGridCorrections.Name = "propertyGridCorrections";
			this.propertyGridCorrections.Size = new System.Drawing.Size(584, 298);
			this.propertyGridCorrections.TabIndex = 1;
			this.propertyGridCorrections.Text = "Corrections";
			this.propertyGridCorrections.ToolbarVisible = false;
			this.propertyGridCorrections.ViewBackColor = System.Drawing.SystemColors.Window;
			this.propertyGridCorrections.ViewForeColor = System.Drawing.SystemColors.WindowText;
			// 
			// panelImpairments
			// 
			this.panelImpairments.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
			this.panelImpairments.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.panelImpairments.Controls.AddRange(new System.Windows.Forms.Control[] {
																						   this.propertyGridImpairments,
																						   this.panelImpairmentsButtons});
			this.panelImpairments.Location = new System.Drawing.Point(0, 0);
			this.panelImpairments.Name = "panelImpairments";
			this.panelImpairments.Size = new System.Drawing.Size(585, 348);
			this.panelImpairments.TabIndex = 0;
			this.panelImpairments.Visible = false;
			// 
			// propertyGridImpairments
			// 
			this.propertyGridImpairments.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
			this.propertyGridImpairments.CommandsVisibleIfAvailable = true;
			this.propertyGridImpairments.LargeButtons = false;
			this.propertyGridImpairments.LineColor = System.Drawing.SystemColors.ScrollBar;
			this.propertyGridImpairments.Location = new System.Drawing.Point(0, 30);
			this.propertyGridImpairments.Name = "propertyGridImpairments";
			this.propertyGridImpairments.Size = new System.Drawing.Size(584, 318);
			this.propertyGridImpairments.TabIndex = 1;
			this.propertyGridImpairments.Text = "Impairments";
			this.propertyGridImpairments.ToolbarVisible = false;
			this.propertyGridImpairments.ViewBackColor = System.Drawing.SystemColors.Window;
			this.propertyGridImpairments.ViewForeColor = System.Drawing.SystemColors.WindowText;
			// 
			// panelImpairmentsButtons
			// 
			this.panelImpairmentsButtons.Location = new System.Drawing.Point(0, 0);
			this.panelImpairmentsButtons.Name = "panelImpairmentsButtons";
			this.panelImpairmentsButtons.Size = new System.Drawing.Size(585, 28);
			this.panelImpairmentsButtons.TabIndex = 2;
			// 
			// panelWaveform
			// 
			this.panelWaveform.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
			this.panelWaveform.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.panelWaveform.Controls.AddRange(new System.Windows.Forms.Control[] {
																						this.panelWaveformButtons,
																						this.propertyGridWaveform});
			this.panelWaveform.Location = new System.Drawing.Point(0, 0);
			this.panelWaveform.Name = "panelWaveform";
			this.panelWaveform.Size = new System.Drawing.Size(585, 348);
			this.panelWaveform.TabIndex = 0;
			this.panelWaveform.Visible = false;
			// 
			// panelWaveformButtons
			// 
			this.panelWaveformButtons.Controls.AddRange(new System.Windows.Forms.Control[] {
																							   this.buttonWaveformDevelopmentMode});
			this.panelWaveformButtons.Location = new System.Drawing.Point(0, 0);
			this.panelWaveformButtons.Name = "panelWaveformButtons";
			this.panelWaveformButtons.Size = new System.Drawing.Size(585, 28);
			this.panelWaveformButtons.TabIndex = 2;
			// 
			// buttonWaveformDevelopmentMode
			// 
			this.buttonWaveformDevelopmentMode.Location = new System.Drawing.Point(0, 2);
			this.buttonWaveformDevelopmentMode.Name = "buttonWaveformDevelopmentMode";
			this.buttonWaveformDevelopmentMode.Size = new System.Drawing.Size(132, 24);
			this.buttonWaveformDevelopmentMode.TabIndex = 0;
			this.buttonWaveformDevelopmentMode.Text = "Development Mode";
			this.buttonWaveformDevelopmentMode.Click += new System.EventHandler(this.buttonWaveformDevelopmentMode_Click);
			// 
			// propertyGridWaveform
			// 
			this.propertyGridWaveform.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
			this.propertyGridWaveform.CommandsVisibleIfAvailable = true;
			this.propertyGridWaveform.LargeButtons = false;
			this.propertyGridWaveform.LineColor = System.Drawing.SystemColors.ScrollBar;
			this.propertyGridWaveform.Location = new System.Drawing.Point(0, 30);
			this.propertyGridWaveform.Name = "propertyGridWaveform";
			this.propertyGridWaveform.Size = new System.Drawing.Size(584, 318);
			this.propertyGridWaveform.TabIndex = 1;
			this.propertyGridWaveform.Text = "Waveform";
			this.propertyGridWaveform.ToolbarVisible = false;
			this.propertyGridWaveform.ViewBackColor = System.Drawing.SystemColors.Window;
			this.propertyGridWaveform.ViewForeColor = System.Drawing.SystemColors.WindowText;
			// 
			// panelSequences
			// 
			this.panelSequences.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
			this.panelSequences.Controls.AddRange(new System.Windows.Forms.Control[] {
																						 this.dataGridSequences,
																						 this.panelSequencesButtons});
			this.panelSequences.Location = new System.Drawing.Point(0, 0);
			this.panelSequences.Name = "panelSequences";
			this.panelSequences.Size = new System.Drawing.Size(585, 348);
			this.panelSequences.TabIndex = 0;
			this.panelSequences.Visible = false;
			// 
			// dataGridSequences
			// 
			this.dataGridSequences.AllowSorting = false;
			this.dataGridSequences.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
			this.dataGridSequences.BackgroundColor = System.Drawing.SystemColors.Window;
			this.dataGridSequences.CaptionVisible = false;
			this.dataGridSequences.DataMember = "";
			this.dataGridSequences.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.dataGridSequences.Location = new System.Drawing.Point(0, 54);
			this.dataGridSequences.Name = "dataGridSequences";
			this.dataGridSequences.ParentRowsVisible = false;
			this.dataGridSequences.PreferredColumnWidth = 136;
			this.dataGridSequences.ReadOnly = true;
			this.dataGridSequences.Size = new System.Drawing.Size(585, 312);
			this.dataGridSequences.TabIndex = 0;
			// 
			// panelSequencesButtons
			// 
			this.panelSequencesButtons.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
			this.panelSequencesButtons.BackColor = System.Drawing.SystemColors.Control;
			this.panelSequencesButtons.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.panelSequencesButtons.Controls.AddRange(new System.Windows.Forms.Control[] {
																								this.buttonSegmentSave,
																								this.buttonSegmentOpen,
																								this.buttonSequencesDown,
																								this.buttonSequencesUp,
																								this.buttonSequencesCopy,
																								this.buttonSequencesDelete,
																								this.buttonSequencesAdd});
			this.panelSequencesButtons.Location = new System.Drawing.Point(0, 0);
			this.panelSequencesButtons.Name = "panelSequencesButtons";
			this.panelSequencesButtons.Size = new System.Drawing.Size(585, 52);
			this.panelSequencesButtons.TabIndex = 1;
			// 
			// buttonSegmentSave
			// 
			this.buttonSegmentSave.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.buttonSegmentSave.ImageIndex = 0;
			this.buttonSegmentSave.ImageList = this.imageList1;
			this.buttonSegmentSave.Location = new System.Drawing.Point(104, 0);
			this.buttonSegmentSave.Name = "buttonSegmentSave";
			this.buttonSegmentSave.Size = new System.Drawing.Size(108, 24);
			this.buttonSegmentSave.TabIndex = 6;
			this.buttonSegmentSave.Text = "Save Segment";
			this.buttonSegmentSave.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.buttonSegmentSave.Click += new System.EventHandler(this.buttonSegmentSave_Click);
			// 
			// buttonSegmentOpen
			// 
			this.buttonSegmentOpen.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.buttonSegmentOpen.ImageIndex = 8;
			this.buttonSegmentOpen.ImageList = this.imageList1;
			this.buttonSegmentOpen.Location = new System.Drawing.Point(0, 0);
			this.buttonSegmentOpen.Name = "buttonSegmentOpen";
			this.buttonSegmentOpen.Size = new System.Drawing.Size(104, 24);
			this.buttonSegmentOpen.TabIndex = 5;
			this.buttonSegmentOpen.Text = "Open Segment";
			this.buttonSegmentOpen.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.buttonSegmentOpen.Click += new System.EventHandler(this.buttonSegmentOpen_Click);
			// 
			// buttonSequencesDown
			// 
			this.buttonSequencesDown.Image = ((System.Drawing.Image)(resources.GetObject("buttonSequencesDown.Image")));
			this.buttonSequencesDown.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.buttonSequencesDown.Location = new System.Drawing.Point(340, 24);
			this.buttonSequencesDown.Name = "buttonSequencesDown";
			this.buttonSequencesDown.Size = new System.Drawing.Size(24, 24);
			this.buttonSequencesDown.TabIndex = 4;
			this.buttonSequencesDown.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.buttonSequencesDown.Click += new System.EventHandler(this.buttonSequencesDown_Click);
			// 
			// buttonSequencesUp
			// 
			this.buttonSequencesUp.Image = ((System.Drawing.Image)(resources.GetObject("buttonSequencesUp.Image")));
			this.buttonSequencesUp.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.buttonSequencesUp.Location = new System.Drawing.Point(316, 24);
			this.buttonSequencesUp.Name = "buttonSequencesUp";
			this.buttonSequencesUp.Size = new System.Drawing.Size(24, 24);
			this.buttonSequencesUp.TabIndex = 3;
			this.buttonSequencesUp.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.buttonSequencesUp.Click += new System.EventHandler(this.buttonSequencesUp_Click);
			// 
			// buttonSequencesCopy
			// 
			this.buttonSequencesCopy.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.buttonSequencesCopy.ImageIndex = 4;
			this.buttonSequencesCopy.ImageList = this.imageList1;
			this.buttonSequencesCopy.Location = new System.Drawing.Point(212, 24);
			this.buttonSequencesCopy.Name = "buttonSequencesCopy";
			this.buttonSequencesCopy.Size = new System.Drawing.Size(104, 24);
			this.buttonSequencesCopy.TabIndex = 2;
			this.buttonSequencesCopy.Text = "Copy Segment";
			this.buttonSequencesCopy.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.buttonSequencesCopy.Click += new System.EventHandler(this.buttonSequencesCopy_Click);
			// 
			// buttonSequencesDelete
			// 
			this.buttonSequencesDelete.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.buttonSequencesDelete.ImageIndex = 1;
			this.buttonSequencesDelete.ImageList = this.imageList1;
			this.buttonSequencesDelete.Location = new System.Drawing.Point(104, 24);
			this.buttonSequencesDelete.Name = "buttonSequencesDelete";
			this.buttonSequencesDelete.Size = new System.Drawing.Size(108, 24);
			this.buttonSequencesDelete.TabIndex = 1;
			this.buttonSequencesDelete.Text = "Delete Segment";
			this.buttonSequencesDelete.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.buttonSequencesDelete.Click += new System.EventHandler(this.buttonSequencesDelete_Click);
			// 
			// buttonSequencesAdd
			// 
			this.buttonSequencesAdd.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.buttonSequencesAdd.ImageIndex = 2;
			this.buttonSequencesAdd.ImageList = this.imageList1;
			this.buttonSequencesAdd.Location = new System.Drawing.Point(0, 24);
			this.buttonSequencesAdd.Name = "buttonSequencesAdd";
			this.buttonSequencesAdd.Size = new System.Drawing.Size(104, 24);
			this.buttonSequencesAdd.TabIndex = 0;
			this.buttonSequencesAdd.Text = "Add Segment";
			this.buttonSequencesAdd.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.buttonSequencesAdd.Click += new System.EventHandler(this.buttonSequencesAdd_Click);
			// 
			// panelQuickSetup
			// 
			this.panelQuickSetup.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
			this.panelQuickSetup.Controls.AddRange(new System.Windows.Forms.Control[] {
																						  this.dataGridQuickSetup,
																						  this.panelQuickSetupButtons});
			this.panelQuickSetup.Location = new System.Drawing.Point(0, 0);
			this.panelQuickSetup.Name = "panelQuickSetup";
			this.panelQuickSetup.Size = new System.Drawing.Size(585, 348);
			this.panelQuickSetup.TabIndex = 0;
			// 
			// dataGridQuickSetup
			// 
			this.dataGridQuickSetup.AllowSorting = false;
			this.dataGridQuickSetup.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
			this.dataGridQuickSetup.BackgroundColor = System.Drawing.SystemColors.Window;
			this.dataGridQuickSetup.CaptionVisible = false;
			this.dataGridQuickSetup.DataMember = "";
			this.dataGridQuickSetup.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.dataGridQuickSetup.Location = new System.Drawing.Point(0, 30);
			this.dataGridQuickSetup.Name = "dataGridQuickSetup";
			this.dataGridQuickSetup.ParentRowsVisible = false;
			this.dataGridQuickSetup.PreferredColumnWidth = 250;
			this.dataGridQuickSetup.ReadOnly = true;
			this.dataGridQuickSetup.Size = new System.Drawing.Size(585, 318);
			this.dataGridQuickSetup.TabIndex = 0;
			this.dataGridQuickSetup.MouseDown += new System.Windows.Forms.MouseEventHandler(this.dataGridQuickSetup_MouseDown);
			this.dataGridQuickSetup.DoubleClick += new System.EventHandler(this.dataGridQuickSetup_DoubleClick);
			// 
			// panelQuickSetupButtons
			// 
			this.panelQuickSetupButtons.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
			this.panelQuickSetupButtons.BackColor = System.Drawing.SystemColors.Control;
			this.panelQuickSetupButtons.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.panelQuickSetupButtons.Controls.AddRange(new System.Windows.Forms.Control[] {
																								 this.buttonQuickSetupDelete,
																								 this.buttonQuickSetupSaveAs});
			this.panelQuickSetupButtons.Location = new System.Drawing.Point(0, 0);
			this.panelQuickSetupButtons.Name = "panelQuickSetupButtons";
			this.panelQuickSetupButtons.Size = new System.Drawing.Size(585, 28);
			this.panelQuickSetupButtons.TabIndex = 1;
			// 
			// buttonQuickSetupDelete
			// 
			this.buttonQuickSetupDelete.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.buttonQuickSetupDelete.ImageIndex = 1;
			this.buttonQuickSetupDelete.ImageList = this.imageList1;
			this.buttonQuickSetupDelete.Location = new System.Drawing.Point(136, 0);
			this.buttonQuickSetupDelete.Name = "buttonQuickSetupDelete";
			this.buttonQuickSetupDelete.Size = new System.Drawing.Size(128, 24);
			this.buttonQuickSetupDelete.TabIndex = 1;
			this.buttonQuickSetupDelete.Text = "Delete Quick Setup";
			this.buttonQuickSetupDelete.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.buttonQuickSetupDelete.Click += new System.EventHandler(this.buttonQuickSetupDelete_Click);
			// 
			// buttonQuickSetupSaveAs
			// 
			this.buttonQuickSetupSaveAs.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.buttonQuickSetupSaveAs.ImageIndex = 0;
			this.buttonQuickSetupSaveAs.ImageList = this.imageList1;
			this.buttonQuickSetupSaveAs.Location = new System.Drawing.Point(0, 0);
			this.buttonQuickSetupSaveAs.Name = "buttonQuickSetupSaveAs";
			this.buttonQuickSetupSaveAs.Size = new System.Drawing.Size(136, 24);
			this.buttonQuickSetupSaveAs.TabIndex = 0;
			this.buttonQuickSetupSaveAs.Text = "Save As Quick Setup";
			this.buttonQuickSetupSaveAs.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.buttonQuickSetupSaveAs.Click += new System.EventHandler(this.buttonQuickSetupSaveAs_Click);
			// 
			// splitterMain2TopLeftRight
			// 
			this.splitterMain2TopLeftRight.Location = new System.Drawing.Point(200, 0);
			this.splitterMain2TopLeftRight.Name = "splitterMain2TopLeftRight";
			this.splitterMain2TopLeftRight.Size = new System.Drawing.Size(3, 348);
			this.splitterMain2TopLeftRight.TabIndex = 1;
			this.splitterMain2TopLeftRight.TabStop = false;
			// 
			// panelMain2TopLeft_Dock
			// 
			this.panelMain2TopLeft_Dock.Controls.AddRange(new System.Windows.Forms.Control[] {
																								 this.panelMain2TopLeft});
			this.panelMain2TopLeft_Dock.Dock = System.Windows.Forms.DockStyle.Left;
			this.panelMain2TopLeft_Dock.Location = new System.Drawing.Point(0, 0);
			this.panelMain2TopLeft_Dock.Name = "panelMain2TopLeft_Dock";
			this.panelMain2TopLeft_Dock.Size = new System.Drawing.Size(200, 348);
			this.panelMain2TopLeft_Dock.TabIndex = 0;
			// 
			// panelMain2TopLeft
			// 
			this.panelMain2TopLeft.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
			this.panelMain2TopLeft.Controls.AddRange(new System.Windows.Forms.Control[] {
																							this.treeViewMain});
			this.panelMain2TopLeft.Location = new System.Drawing.Point(0, 0);
			this.panelMain2TopLeft.Name = "panelMain2TopLeft";
			this.panelMain2TopLeft.Size = new System.Drawing.Size(200, 348);
			this.panelMain2TopLeft.TabIndex = 0;
			// 
			// treeViewMain
			// 
			this.treeViewMain.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
			this.treeViewMain.HideSelection = false;
			this.treeViewMain.ImageIndex = -1;
			this.treeViewMain.Location = new System.Drawing.Point(0, 0);
			this.treeViewMain.Name = "treeViewMain";
			this.treeViewMain.SelectedImageIndex = -1;
			this.treeViewMain.Size = new System.Drawing.Size(200, 348);
			this.treeViewMain.TabIndex = 0;
			this.treeViewMain.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeViewMain_AfterSelect);
			this.treeViewMain.BeforeSelect += new System.Windows.Forms.TreeViewCancelEventHandler(this.treeViewMain_BeforeSelect);
			// 
			// panelMain2Bottom_Dock
			// 
			this.panelMain2Bottom_Dock.Controls.AddRange(new System.Windows.Forms.Control[] {
																								this.panelMain2Bottom});
			this.panelMain2Bottom_Dock.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.panelMain2Bottom_Dock.Location = new System.Drawing.Point(0, 350);
			this.panelMain2Bottom_Dock.Name = "panelMain2Bottom_Dock";
			this.panelMain2Bottom_Dock.Size = new System.Drawing.Size(788, 100);
			this.panelMain2Bottom_Dock.TabIndex = 0;
			this.panelMain2Bottom_Dock.Visible = false;
			// 
			// panelMain2Bottom
			// 
			this.panelMain2Bottom.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
			this.panelMain2Bottom.Location = new System.Drawing.Point(0, 0);
			this.panelMain2Bottom.Name = "panelMain2Bottom";
			this.panelMain2Bottom.Size = new System.Drawing.Size(788, 98);
			this.panelMain2Bottom.TabIndex = 0;
			// 
			// panelMain1Underline
			// 
			this.panelMain1Underline.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
			this.panelMain1Underline.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.panelMain1Underline.Location = new System.Drawing.Point(0, 0);
			this.panelMain1Underline.Name = "panelMain1Underline";
			this.panelMain1Underline.Size = new System.Drawing.Size(790, 4);
			this.panelMain1Underline.TabIndex = 0;
			// 
			// frmMbOfdmUwb
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(788, 529);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.statusBarMain,
																		  this.toolBar1Main,
																		  this.panelMain1});
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Menu = this.mainMenu;
			this.Name = "frmMbOfdmUwb";
			this.Text = "Agilent Signal Studio for Multiband OFDM UWB";
			((System.ComponentModel.ISupportInitialize)(this.statusBarPanelStatus)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.statusBarPanelInstruments)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.statusBarPanelCurrentProject)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.statusBarPanelProjectSize)).EndInit();
			this.panelMain1.ResumeLayout(false);
			this.panelMain2.ResumeLayout(false);
			this.panelMain2Top_Fill.ResumeLayout(false);
			this.panelMain2Top.ResumeLayout(false);
			this.panelMain2TopRight_Fill.ResumeLayout(false);
			this.panelMain2TopRight.ResumeLayout(false);
			this.panelInstruments.ResumeLayout(false);
			this.panelInstrumentsButtons.ResumeLayout(false);
			this.panelProject.ResumeLayout(false);
			this.panelProjectButtons.ResumeLayout(false);
			this.panelArb.ResumeLayout(false);
			this.panelArbButtons.ResumeLayout(false);
			this.panelPsg.ResumeLayout(false);
			this.panelPsgButtons.ResumeLayout(false);
			this.panelCorrections.ResumeLayout(false);
			this.panelCorrectionsButtons.ResumeLayout(false);
			this.panelImpairments.ResumeLayout(false);
			this.panelWaveform.ResumeLayout(false);
			this.panelWaveformButtons.ResumeLayout(false);
			this.panelSequences.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.dataGridSequences)).EndInit();
			this.panelSequencesButtons.ResumeLayout(false);
			this.panelQuickSetup.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.dataGridQuickSetup)).EndInit();
			this.panelQuickSetupButtons.ResumeLayout(false);
			this.panelMain2TopLeft_Dock.ResumeLayout(false);
			this.panelMain2TopLeft.ResumeLayout(false);
			this.panelMain2Bottom_Dock.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		#region Main

		/// <summary>
		/// e.Cancel is never set, so closing cannot be stopped here; exit() saves settings and may
		/// prompt to save the project before the window goes.
		/// </summary>
		protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
		{
			System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;

			exit();
		}

		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		[STAThread]
		static void Main() 
		{
			// Runs the message loop with this form as the main window; the constructor does all
			// the setup.
			Application.Run(new frmMbOfdmUwb());
		}
		#endregion

		#region Form Events
		/// <summary>
		/// First tick: frmSplash is null, so the splash is created, the timer is re-armed for 3000
		/// ms and the splash is shown modally. Second tick: arrives through the dialog's own
		/// message loop and closes it, which also ends the ShowDialog call.
		/// </summary>
		private void splashTimerEventProcessor(Object myObject, EventArgs myEventArgs)
		{
			// Stopped first so that this handler cannot run again while ShowDialog below blocks.
			splashTimer.Stop();

			if (frmSplash == null)
			{
				frmSplash = new SplashForm();

				frmSplash.ApplicationTitle = "Agilent Signal Studio for     Multiband OFDM UWB";
				frmSplash.CopyrightYear    = "2005";

				// Re-armed before ShowDialog because ShowDialog does not return until the splash
				// is closed.
				splashTimer.Interval = 3000;
				splashTimer.Start();
				frmSplash.ShowDialog(); 
			}
			else
			{
				// The timer stays stopped after this tick, so there are no further ticks.
				frmSplash.Close();
			}
		}

		/// <summary>
		/// User data and instruments are saved before the project prompt, so they are kept whatever
		/// the answer. The YesNo buttons give the user no way to cancel the shutdown.
		/// </summary>
		private void exit()
		{
			// Save the User Data
			quickSetup.SaveUserData();

			// Save Instruments
			instruments.Save();

			// Check if the project is modified
			CheckSaveProject(MessageBoxButtons.YesNo);
		}
		#endregion

		#region Menu Project 
		private void menuProjectNew_Click(object sender, System.EventArgs e)
		{
			NewProject();
		}

		private void menuProjectOpen_Click(object sender, System.EventArgs e)
		{
			OpenProject();
		}

		private void menuProjectSave_Click(object sender, System.EventArgs e)
		{
			SaveProject();
		}

		private void menuProjectExport_Click(object sender, System.EventArgs e)
		{
			ExportProject();
		}

		private void menuProjectExit_Click(object sender, System.EventArgs e)
		{

			System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;

			Application.Exit();
		}
		#endregion

		#region Menu View 
		/// <summary>
		/// Hides or shows the toolbar and moves panelMain1 up or down by the toolbar height. With
		/// the designer sizes (toolbar 28 high, panelMain1 at y=28 and 478 high), hiding it moves
		/// the panel to y=0 and makes it 506 high; showing it undoes exactly that.
		/// </summary>
		private void menuViewToolbar_Click(object sender, System.EventArgs e)
		{
			if (menuViewToolbar.Checked)
			{
				menuViewToolbar.Checked = false;

				this.panelMain1.Location = new Point(this.panelMain1.Location.X, this.panelMain1.Location.Y - this.toolBar1Main.Size.Height);
				this.panelMain1.Size = new Size(this.panelMain1.Size.Width, this.panelMain1.Size.Height + this.toolBar1Main.Size.Height);
				this.toolBar1Main.Visible = false;
			}
			else
			{
				menuViewToolbar.Checked = true;

				this.panelMain1.Location = new Point(this.panelMain1.Location.X, this.panelMain1.Location.Y + this.toolBar1Main.Size.Height);
				this.panelMain1.Size = new Size(this.panelMain1.Size.Width, this.panelMain1.Size.Height - this.toolBar1Main.Size.Height);
				this.toolBar1Main.Visible = true;
			}
		}

		/// <summary>
		/// Toggles the hint pane on all seven property grids at once. SelectInstrumentConfiguration
		/// and InitializeUwbProject read the same Checked state, so grids they set up later match
		/// this setting.
		/// </summary>
		private void menuViewHints_Click(object sender, System.EventArgs e)
		{
			if (menuViewHints.Checked)
				menuViewHints.Checked = false;
			else
				menuViewHints.Checked = true;

			propertyGridInstruments.HelpVisible = menuViewHints.Checked;
			propertyGridUwbProject.HelpVisible = menuViewHints.Checked;
			propertyGridArb.HelpVisible = menuViewHints.Checked;
			propertyGridPsg.HelpVisible = menuViewHints.Checked;
			propertyGridCorrections.HelpVisible = menuViewHints.Checked;
			propertyGridImpairments.HelpVisible = menuViewHints.Checked;
			propertyGridWaveform.HelpVisible = menuViewHints.Checked;

			// Repaints the right-hand panels so the changed help panes are redrawn at once.
			panelMain2TopRight.Refresh();
		}
		#endregion

		#region Menu Project 
		/// <summary>
		/// The wait cursor covers the whole calculation; CalculateProject reports success or
		/// failure itself.
		/// </summary>
		private void menuProjectCalculate_Click(object sender, System.EventArgs e)
		{
			System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;

			CalculateProject();

			System.Windows.Forms.Cursor.Current = Cursors.Default;
		}

		private void menuProjectCalculateSize_Click(object sender, System.EventArgs e)
		{
			System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;

			CalculateProjectSize();

			System.Windows.Forms.Cursor.Current = Cursors.Default;
		}

		/// <summary>
		/// Recalculates the waveform and opens the graph only when Calculate returns true. A false
		/// result ends silently with the status at Ready. The inner catch swallows errors raised
		/// while creating or showing the graph, and the outer catch reports errors thrown by
		/// Calculate.
		/// </summary>
		private void menuProjectShowGraph_Click(object sender, System.EventArgs e)
		{
			if (uwbProject != null)
			{
				try
				{
					System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;

					statusBarPanelStatus.Text = "Calculating";
					if (uwbProject.Calculate())
					{
						// Writes the sample count straight to the status panel; the toolbar
						// version of this action calls UpdateMainStatusBar instead.
						statusBarPanelProjectSize.Text = UwbProject.totalSamples.ToString();

						try
						{
							frmGraph frmGraph = new frmGraph();
							statusBarPanelStatus.Text = "Ready";
							frmGraph.ShowDialog();
						}
						catch
						{
							statusBarPanelStatus.Text = "Ready";
							System.Windows.Forms.Cursor.Current = Cursors.Default;
						}
					}
				}
				catch (Exception)
				{
					System.Windows.Forms.Cursor.Current = Cursors.Default;
					statusBarPanelStatus.Text = "Ready";
					MessageBox.Show("Project Waveform Calculation Failed");
				}

				statusBarPanelStatus.Text = "Ready";
			}
		}

		/// <summary>
		/// Does nothing without a project or with simulated hardware. Addresses are pushed first,
		/// and the waveform is recalculated before every download so the instrument gets the
		/// current parameters. A false result from either step is turned into an exception so that
		/// both share the single failure path.
		/// </summary>
		private void menuProjectDownload_Click(object sender, System.EventArgs e)
		{
			if ((uwbProject != null) && (instruments.Simulated() == false))
			{
				System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;

				UpdateConnections();

				try
				{
					bool status = uwbProject.Calculate();
					if (!status)
						throw new System.Exception();

					statusBarPanelStatus.Text = "Downloading";
					status = toolkitProject.Download();
					if (!status)
						throw new System.Exception();

					UpdateMainStatusBar();
					statusBarPanelStatus.Text = "Ready";
					MessageBox.Show("Download Complete");
				}
				catch (Exception)
				{
					statusBarPanelStatus.Text = "Ready";
					MessageBox.Show("Download Failed");
				}

				System.Windows.Forms.Cursor.Current = Cursors.Default;
			}
		}

		/// <summary>
		/// Same flow as Download, except that the final call also starts playback.
		/// </summary>
		private void menuProjectDownloadPlay_Click(object sender, System.EventArgs e)
		{
			if ((uwbProject != null) && (instruments.Simulated() == false))
			{
				System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;

				UpdateConnections();

				try
				{
					bool status = uwbProject.Calculate();
					if (!status)
						throw new System.Exception();

					statusBarPanelStatus.Text = "Downloading";
					status = toolkitProject.DownloadAndPlay();
					if (!status)
						throw new System.Exception();

					UpdateMainStatusBar();
					statusBarPanelStatus.Text = "Ready";
					MessageBox.Show("Download and Play Complete");
				}
				catch (Exception)
				{
					statusBarPanelStatus.Text = "Ready";
					MessageBox.Show("Download and Play Failed");
				}

				System.Windows.Forms.Cursor.Current = Cursors.Default;
			}
		}

		/// <summary>
		/// Unlike Download, this does not recalculate; it only pushes the current addresses and
		/// asks the toolkit to play.
		/// </summary>
		public void menuProjectPlay_Click(object sender, System.EventArgs e) 
		{
			System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;

			if ((uwbProject != null) && (instruments.Simulated() == false))
			{
				UpdateConnections();

				toolkitProject.Play();
			}

			System.Windows.Forms.Cursor.Current = Cursors.Default;
		}

		/// <summary>
		/// Same guard as Play: no project or simulated hardware means no instrument call.
		/// </summary>
		private void menuProjectStop_Click(object sender, System.EventArgs e)
		{
			System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;

			if ((uwbProject != null) && (instruments.Simulated() == false))
			{
				UpdateConnections();

				toolkitProject.Stop();
			}

			System.Windows.Forms.Cursor.Current = Cursors.Default;
		}
		#endregion

		#region Menu Help 
		private void menuHelpContents_Click(object sender, System.EventArgs e)
		{
			Help.ShowHelp(this, helpfile);
		}

		private void menuHelpIndex_Click(object sender, System.EventArgs e)
		{
			Help.ShowHelpIndex(this, helpfile);
		}

		private void menuHelpSearch_Click(object sender, System.EventArgs e)
		{
			// HelpNavigator.Find opens the help file on its search page; the empty parameter gives
			// no search text.
			HelpNavigator nav = HelpNavigator.Find;
			Help.ShowHelp(this, helpfile, nav, "");
		}

		private void menuHelpAbout_Click(object sender, System.EventArgs e)
		{
			AboutForm frmAbout = new AboutForm();
			frmAbout.ApplicationTitle = "Agilent Signal Studio for     Multiband OFDM UWB";
			frmAbout.ApplicationVersion = Version;
			frmAbout.ReleaseDate = ReleaseDate;
			frmAbout.CopyrightYear = "2005";
			frmAbout.ShowDialog(); 
		}
		#endregion

		#region Toolbar
		/// <summary>
		/// Dispatches on the button's position in the toolbar: 0 New, 1 Open, 2 Save, 4 Calculate,
		/// 5 Show Graph, 7 Download, 8 Download and Play, 9 Play, 10 Stop. Positions 3 and 6 are
		/// separators and have no case.
		/// </summary>
		private void toolBar1Main_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
		{
			switch (toolBar1Main.Buttons.IndexOf(e.Button))
			{
                case 0:     // New
					NewProject();
                    break;
                case 1:     // Open
					OpenProject();
                    break;
                case 2:     // Save
					SaveProject();
                    break;
                case 4:     // Calculate
					System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;
					CalculateProject();
					System.Windows.Forms.Cursor.Current = Cursors.Default;
                    break;
                // Differs from the menu version in that the status bar is updated through
                // UpdateMainStatusBar, and the cursor is reset before the modal graph opens.
                case 5:     // Show Graph
					if (uwbProject == null)
						break;

					System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;

					try
					{
						statusBarPanelStatus.Text = "Calculating";
						if (uwbProject.Calculate())
						{
							UpdateMainStatusBar();

							frmGraph frmGraph = new frmGraph();
							statusBarPanelStatus.Text = "Ready";
							System.Windows.Forms.Cursor.Current = Cursors.Default;
							frmGraph.ShowDialog();
						}
					}
					catch (Exception)
					{
						statusBarPanelStatus.Text = "Ready";
						System.Windows.Forms.Cursor.Current = Cursors.Default;
						MessageBox.Show("Project Waveform Calculation Failed");
					}

					statusBarPanelStatus.Text = "Ready";
                    break;
                // The guard is inverted relative to the menu handler so that it can break out of
                // the switch early.
                case 7:     // Download
					if ((uwbProject == null) || (instruments.Simulated() == true))
						break;

					System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;

					UpdateConnections();

					try
					{
						bool status = uwbProject.Calculate();
						if (!status)
							throw new System.Exception();

						statusBarPanelStatus.Text = "Downloading";
						status = toolkitProject.Download();
						if (!status)
							throw new System.Exception();

						System.Windows.Forms.Cursor.Current = Cursors.Default;
						UpdateMainStatusBar();
						statusBarPanelStatus.Text = "Ready";
						MessageBox.Show("Download Complete");
					}
					catch (Exception)
					{
						System.Windows.Forms.Cursor.Current = Cursors.Default;
						statusBarPanelStatus.Text = "Ready";
						MessageBox.Show("Download Failed");
					}

                    break;
				case 8:     // Download and Play
					if ((uwbProject == null) || (instruments.Simulated() == true))
						break;

					System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;

					UpdateConnections();

					try
					{
						bool status = uwbProject.Calculate();
						if (!status)
							throw new System.Exception();

						statusBarPanelStatus.Text = "Downloading";
						status = toolkitProject.DownloadAndPlay();
						if (!status)
							throw new System.Exception();

						System.Windows.Forms.Cursor.Current = Cursors.Default;
						UpdateMainStatusBar();
						statusBarPanelStatus.Text = "Ready";
						MessageBox.Show("Download And Play Complete");
					}
					catch (Exception)
					{
						System.Windows.Forms.Cursor.Current = Cursors.Default;
						statusBarPanelStatus.Text = "Ready";
						MessageBox.Show("Download And Play Failed");
					}

					break;
				case 9:     // Play
					System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;

					if ((uwbProject != null) && (instruments.Simulated() == false))
					{
						UpdateConnections();
						toolkitProject.Play();
					}

					System.Windows.Forms.Cursor.Current = Cursors.Default;
					break;
				case 10:    // Stop
					
					System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;

					if ((uwbProject != null) && (instruments.Simulated() == false))
					{
						UpdateConnections();
						toolkitProject.Stop();
					}

					System.Windows.Forms.Cursor.Current = Cursors.Default;
					break;
			}
		}
		#endregion

		#region Tree Main 

		/// <summary>
		/// Hides the panel of the node being left; AfterSelect then shows the panel of the new
		/// node. The cast assumes every node in the tree is a TreeNodeEntry.
		/// </summary>
		private void treeViewMain_BeforeSelect(object sender, System.Windows.Forms.TreeViewCancelEventArgs e)
		{
			// The wait cursor set here is reset at the end of AfterSelect.
			System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;

			// SelectedNode is null on the very first selection, when no panel is showing yet.
			if (treeViewMain.SelectedNode != null)
			{
				((TreeNodeEntry) treeViewMain.SelectedNode).panelMain2TopRight.Visible = false;

				switch (e.Node.Text)
				{
					case QuickSetupTreeNodeText:
						break;
					case InstrumentsTreeNodeText:
						break;
					case ProjectTreeNodeText:
						break;
					case ArbTreeNodeText:
						break;
					case PsgTreeNodeText:
						break;
					case CorrectionsTreeNodeText:
						break;
					case ImpairmentsTreeNodeText:
						break;
					case SegmentsTreeNodeText:

						break;
					default:

						propertyGridWaveform.SuspendLayout();
                    
						foreach (Sequence s in UwbProject.WfCore.sequences)
						{
							if (s.name == e.Node.Text)											// Each Segment
							{
								if (s.compliant)
								{
								}
								else
								{
								}
                            
								break;
							}
						}
						propertyGridWaveform.ResumeLayout();
					
						break;
				}
			}
		}

		/// <summary>
		/// Updates the title label and status bar, then refreshes the grid of the selected fixed
		/// node. Any other node is looked up by name among the segments, and its position is given
		/// to a new property adapter. Finally the node's panel is shown.
		/// </summary>
		private void treeViewMain_AfterSelect(object sender, System.Windows.Forms.TreeViewEventArgs e)
		{
			labelMain1TreeView.Text = e.Node.Text;

			UpdateMainStatusBar();

			switch (e.Node.Text)
			{
				case QuickSetupTreeNodeText:
					dataGridQuickSetup.Refresh();
					break;
				case InstrumentsTreeNodeText:
					propertyGridInstruments.Refresh();
					break;
				case ProjectTreeNodeText:
					propertyGridUwbProject.Refresh();
					break;
				case ArbTreeNodeText:
					propertyGridArb.Refresh();
					break;
				case PsgTreeNodeText:
					propertyGridPsg.Refresh();
					break;
				case CorrectionsTreeNodeText:
					propertyGridCorrections.Refresh();
					break;
				case ImpairmentsTreeNodeText:
					propertyGridImpairments.Refresh();
					break;
				case SegmentsTreeNodeText:
					dataGridSequences.Refresh();
					break;
				default:

					propertyGridWaveform.SuspendLayout();

					// i counts the list position of the matching segment. For segments named A, B
					// and C, selecting "C" gives i = 2, which is the index the adapter uses. With
					// duplicate names the first match wins, and if nothing matches, the grid keeps
					// its previous object.
					int i = 0;
					foreach (Sequence s in UwbProject.WfCore.sequences)
					{
						if (s.name == e.Node.Text)											// Each Segment
						{
							// Only compliant segments get the Development Mode button, because the
							// conversion is one-way and development segments have nothing to
							// convert.
							if (s.compliant)
							{
								buttonWaveformDevelopmentMode.Visible = true;
								compliantSegment = new CustPropCompliantSegment(i);
								propertyGridWaveform.SelectedObject = compliantSegment;
							}
							else
							{
								buttonWaveformDevelopmentMode.Visible = false;
								developmentSegment = new CustPropDevelopmentSegment(i);
								propertyGridWaveform.SelectedObject = developmentSegment;
							}

							break;
						}

						i ++;
					}

					propertyGridWaveform.Refresh();
					propertyGridWaveform.ResumeLayout();
					break;
			}
			((TreeNodeEntry) treeViewMain.SelectedNode).panelMain2TopRight.Visible = true;

			System.Windows.Forms.Cursor.Current = Cursors.Default;
		}
		#endregion

		#region Quick Setup 
		/// <summary>
		/// The grid is bound to the static table, not to the quickSetup instance. Row 0 counts as
		/// selected until the user clicks another row.
		/// </summary>
		private void InitializeQuickSetup()
		{
			quickSetup = new QuickSetup();

			dataGridQuickSetup.DataSource = QuickSetup.table;
			dataGridQuickSetup.AllowSorting = false;
			this.quickSetupSelectedRow = 0;

			quickSetupTreeNode = new TreeNodeEntry(QuickSetupTreeNodeText, panelQuickSetup);
			treeViewMain.Nodes.Add(quickSetupTreeNode);
		}

		/// <summary>
		/// A single press on a cell or row header opens that quick setup at once. A press anywhere
		/// else in the grid does nothing.
		/// </summary>
		protected void dataGridQuickSetup_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			DataGrid.HitTestInfo hitTestInfo;

			// hitTestInfo stores information about the x and y position of the mouse
			hitTestInfo = dataGridQuickSetup.HitTest(e.X, e.Y);

			if (hitTestInfo.Type == DataGrid.HitTestType.Cell ||
				hitTestInfo.Type == DataGrid.HitTestType.RowHeader)
			{
				System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;

				// Layout is suspended while OpenQuickSetup rebuilds the tree and the segment
				// table.
				panelMain1.SuspendLayout();

				// For both cell and row-header hits, Row is the data row index, which also indexes
				// the quick setup entries.
				int row = hitTestInfo.Row;												// Get rows that was hit

				// Check unsaved project
				DialogResult answer = CheckSaveProject(MessageBoxButtons.YesNo);
				if (answer == DialogResult.Cancel)
				{
					// Restore selection
					dataGridQuickSetup.UnSelect(row);
					dataGridQuickSetup.CurrentRowIndex = quickSetupSelectedRow;
					dataGridQuickSetup.Select(quickSetupSelectedRow);
					dataGridQuickSetup.Refresh();
				}
				else
				{
					// Instantiate a User Projects object for the selected user project
					OpenQuickSetup(dataGridQuickSetup[row,0].ToString(), quickSetup.IsDefaultQuickSetup(row));	//  0 is name
					this.quickSetupSelectedRow = row;				// Save selected row, for deleting, in the event Quick Setup is file not found

					// Shows the name and sample count of the project just opened.
					UpdateMainStatusBar();
				}

				panelMain1.ResumeLayout();

				System.Windows.Forms.Cursor.Current = Cursors.Default;
			}
		}

		protected void dataGridQuickSetup_DoubleClick(object sender, System.EventArgs e)
		{
			// Cancel the default Double Click
		}

		/// <summary>
		/// Works only when a project is loaded. The suggested name is the project file name without
		/// its folder and extension: "C:\p\Demo.Project" gives "Demo". It is suggested only if no
		/// entry with that name exists yet.
		/// </summary>
		private void buttonQuickSetupSaveAs_Click(object sender, System.EventArgs e)
		{
			string suggestedEntryName = "";

			if (uwbProject != null)
			{
				// Get sugested name from project
				string name = UwbProject.name.Substring(UwbProject.name.LastIndexOf("\\")+1);
				// Using > 0 rather than >= 0 keeps a name that starts with a dot, such as ".x",
				// whole.
				if (name.LastIndexOf(".") > 0)
					name = name.Substring(0, name.LastIndexOf("."));

				// If sugested name already exist then don't suggest one
				if (quickSetup.IsEntry(name) == false)
					suggestedEntryName = name;

				frmQuickSetupEnterName frmQuickSetupEnterName = new frmQuickSetupEnterName(suggestedEntryName, quickSetup);
				frmQuickSetupEnterName.ShowDialog();

				dataGridQuickSetup.SuspendLayout();

				// Force a datagrid update by resetting the datasource
				dataGridQuickSetup.DataSource = null;
				dataGridQuickSetup.DataSource = QuickSetup.table;
            
				// A negative newEntryIndex leaves the grid selection as it was.
				if (frmQuickSetupEnterName.newEntryIndex >= 0)
				{
					// if row was selected then select the row
					quickSetupSelectedRow = frmQuickSetupEnterName.newEntryIndex;
					dataGridQuickSetup.Select(quickSetupSelectedRow);
					dataGridQuickSetup.CurrentRowIndex = quickSetupSelectedRow;
				}

				UpdateMainStatusBar();

				dataGridQuickSetup.ResumeLayout();
			}
		}

		/// <summary>
		/// Entries that IsDefaultQuickSetup reports as default cannot be deleted. The file path is
		/// built from the grid before DeleteEntry removes the row.
		/// </summary>
		private void buttonQuickSetupDelete_Click(object sender, System.EventArgs e)
		{
			if (quickSetup.IsDefaultQuickSetup(quickSetupSelectedRow) == false)
			{
				// The file is looked up as <quick setups path><entry name>.QuickSetup.
				string fullname = ConfigData.appQuickSetupsPath + dataGridQuickSetup[quickSetupSelectedRow, 0].ToString() + ".QuickSetup";

				DialogResult answer = MessageBox.Show("Quick Setup will be deleted.\n\nAre you sure?", 
					"Delete Quick Setup confirmation", 
					MessageBoxButtons.YesNo, 
					MessageBoxIcon.Warning, 
					MessageBoxDefaultButton.Button1);

				if (answer == DialogResult.Yes)
				{
					if (quickSetup.DeleteEntry(quickSetupSelectedRow))
					{
						dataGridQuickSetup.SuspendLayout();

						// When the last row was deleted, the old index equals the new row count.
						// For example, with 5 rows and row 4 selected, the count drops to 4 and
						// the selection moves to row 3. Deleting the only row leaves -1, and
						// nothing is selected.
						if (quickSetupSelectedRow == QuickSetup.table.Rows.Count)
						{
							// If last row was deleted then decreament selected row
							quickSetupSelectedRow --;
						}

						// Drops the loaded project before the grid is rebound.
						ClearProject();

						// Force a datagrid update by resetting the datasource
						dataGridQuickSetup.DataSource = null;
						dataGridQuickSetup.DataSource = QuickSetup.table;

						// Delete the Quick Setup project file
						try 
						{
							// Any error while deleting the file is ignored, so the list and grid
							// stay updated even if the file is left behind.
							if (System.IO.File.Exists(fullname))
								System.IO.File.Delete(fullname);
						} 
						catch (Exception) 
						{
							// Do nothing
						} 

						if (quickSetupSelectedRow >= 0)
						{
							// If row was selected then select the row
							dataGridQuickSetup.Select(quickSetupSelectedRow);
							dataGridQuickSetup.CurrentRowIndex = quickSetupSelectedRow;
						}

						dataGridQuickSetup.ResumeLayout();
					}
				}
			}
		}

		/// <summary>
		/// Replaces the current project with one restored from a quick setup. A default quick setup
		/// whose stored file cannot be restored is rebuilt from its name and saved back as a
		/// default. On success the segment table, segment nodes and project subtree are rebuilt; on
		/// failure uwbProject is left null, which keeps every project action off.
		/// </summary>
		private bool OpenQuickSetup(string quickSetupName, bool defaultQuickSetup)
		{
			// Create the UWB Project
			ClearProject();												// Clear project
        
			uwbProject = new UwbProject();

			bool status;
			if (defaultQuickSetup)
			{
				status = uwbProject.RestoreFromDefaultQuickSetup(quickSetupName);

				if (status == false)
				{
					// Did not find default quick setup in path using  ConfigData.appQuickSetupsPath
					uwbProject = new UwbProject(quickSetupName);
					status = uwbProject.SaveAsDefaultQuickSetup(quickSetupName);
				}
			}
			else
				status = uwbProject.RestoreFromQuickSetup(quickSetupName);

			if (status)
			{															// If Project restore from Default Project File 
				// Create seqencess and segment tree nodes for each sequence
				foreach (Sequence s in UwbProject.WfCore.sequences)
				{
					// The row and the tree node are added in the same pass, so their indices match
					// WfCore.sequences.
					dataTableSequences.AddRow(s);						
					segmentsTreeNode.Nodes.Add(new TreeNodeEntry(s.name, panelWaveform));
				}

				dataGridSequences.DataSource = dataTableSequences;

				treeViewMain.Nodes.Add(projectTreeNode);
				treeViewMain.ExpandAll();

				// Unlike OpenProject, the project node is added and expanded but not selected, so
				// the Quick Setup panel stays in view.
				ProjectControlMethodsEnabled(true);
			}
			else
			{													 
				uwbProject = null;										// Otherwise set the UWB Project Object to null
			}

			UpdateMainStatusBar();

			return status;
		}
		#endregion

		#region Instruments
		/// <summary>
		/// Reads the saved configuration. A non-simulated configuration falls back to the simulated
		/// one when toolkitProject reports no IO library installed.
		/// </summary>
		private void InitializeInstruments()
		{
			instruments = new Instruments();
			instruments.Restore();										// Restore Instrument Connection types and corresponding fields

			if ((Instruments.config != Instruments.InstrumentConfigurations.SimulatedTekArb1PsgPsa) && (!toolkitProject.IsAgilentIOLibInstalled()))
				Instruments.config = Instruments.InstrumentConfigurations.SimulatedTekArb1PsgPsa;

			// Setting SelectedIndex raises SelectedIndexChanged, and that handler also runs
			// SelectInstrumentConfiguration; the explicit call below then applies the same
			// configuration again.
			comboBoxInstrumentsConfiguration.SelectedIndex = (int) Instruments.config;
			SelectInstrumentConfiguration(Instruments.config);
			instrumentsTreeNode = new TreeNodeEntry(InstrumentsTreeNodeText, panelInstruments);
			treeViewMain.Nodes.Add(instrumentsTreeNode);
		}

		/// <summary>
		/// Each case replaces instruments with a configuration-specific object, enables the
		/// hardware test buttons only for real hardware, and sets the status text. PsaEnable is set
		/// true only in the case that includes a spectrum analyzer. An unknown value leaves
		/// instruments and the controls as they were.
		/// </summary>
		private void SelectInstrumentConfiguration(Instruments.InstrumentConfigurations config)
		{
			switch (config)
			{
				case Instruments.InstrumentConfigurations.SimulatedTekArb1PsgPsa:
					instruments = new SimulatedTekArb1PsgPsa();					// Simulated only with the Arb / Sig Gen / Spec Analyzer
					buttonInstrumentsRunSelfTests.Enabled = false;
					buttonInstrumentsTestConnections.Enabled = false;
					buttonInstrumentsViewConnectionDiagram.Enabled = false;
					statusBarPanelInstruments.Text = "Simulated Hardware";
					toolkitProject.PsaEnable = false;
					// Re-evaluates the project controls, since Simulated() may have changed with
					// the new instruments object.
					ProjectControlMethodsEnabled(true);
					break;
				case Instruments.InstrumentConfigurations.TekArb1PsgPsa:
					// arb, psg and psa instruments
					instruments = new TekArb1PsgPsa();
					buttonInstrumentsRunSelfTests.Enabled = true;
					buttonInstrumentsTestConnections.Enabled = true;
					buttonInstrumentsViewConnectionDiagram.Enabled = true;
					statusBarPanelInstruments.Text = "PSG, External AWG, PSA";
					toolkitProject.PsaEnable = true;
					ProjectControlMethodsEnabled(true);
					break;
				case Instruments.InstrumentConfigurations.TekArb1Psg:
					// arb and psg
					instruments = new TekArb1Psg();
					buttonInstrumentsRunSelfTests.Enabled = true;
					buttonInstrumentsTestConnections.Enabled = true;
					buttonInstrumentsViewConnectionDiagram.Enabled = true;
					statusBarPanelInstruments.Text = "PSG, External AWG";
					toolkitProject.PsaEnable = false;
					ProjectControlMethodsEnabled(true);
					break;
				default:
					break;
			}

			propertyGridInstruments.HelpVisible = menuViewHints.Checked;			// Show the help
			propertyGridInstruments.SelectedObject = instruments;
		}

		/// <summary>
		/// The cast relies on the combo item order matching the enum. Reverting SelectedIndex
		/// inside the handler raises the event again, so the simulated configuration is applied by
		/// the nested call and then once more here.
		/// </summary>
		private void comboBoxInstrumentsConfiguration_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;

			Instruments.config = (Instruments.InstrumentConfigurations) comboBoxInstrumentsConfiguration.SelectedIndex;

			if ((Instruments.config != Instruments.InstrumentConfigurations.SimulatedTekArb1PsgPsa) && (!toolkitProject.IsAgilentIOLibInstalled()))
			{
				Instruments.config = Instruments.InstrumentConfigurations.SimulatedTekArb1PsgPsa;
				comboBoxInstrumentsConfiguration.SelectedIndex = (int) Instruments.config;
			}

			SelectInstrumentConfiguration(Instruments.config);

			System.Windows.Forms.Cursor.Current = Cursors.Default;
		}

		/// <summary>
		/// Refreshes the grid afterwards because TestConnections rewrites the ConnectionStatus
		/// values it shows.
		/// </summary>
		private void buttonInstrumentsTestConnections_Click(object sender, System.EventArgs e)
		{
			System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;

			TestConnections();

			propertyGridInstruments.Refresh();

			System.Windows.Forms.Cursor.Current = Cursors.Default;
		}

		/// <summary>
		/// A false result from RunSelfTests shows no message here.
		/// </summary>
		private void buttonInstrumentsRunSelfTests_Click(object sender, System.EventArgs e)
		{
			System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;

			UpdateConnections();

			if (toolkitProject.RunSelfTests())
				MessageBox.Show("Self Tests PASSED");

			propertyGridInstruments.Refresh();

			System.Windows.Forms.Cursor.Current = Cursors.Default;
		}

		/// <summary>
		/// Probes only instruments whose status is neither Disabled nor Simulated, and the analyzer
		/// only when PsaEnable is set. Each probed status becomes Connected or Failed. The summary
		/// checks all three statuses, including the analyzer's when it was not probed.
		/// </summary>
		private void TestConnections()
		{
			UpdateConnections();

			if ((Instruments.arb.ConnectionStatus != Instrument.ConnectionStatusType.Disabled) && (Instruments.arb.ConnectionStatus != Instrument.ConnectionStatusType.Simulated))
				if (toolkitProject.TestArbConnection())
					Instruments.arb.ConnectionStatus = Instrument.ConnectionStatusType.Connected;
				else
					Instruments.arb.ConnectionStatus = Instrument.ConnectionStatusType.Failed;

			if ((Instruments.psg.ConnectionStatus != Instrument.ConnectionStatusType.Disabled) && (Instruments.psg.ConnectionStatus != Instrument.ConnectionStatusType.Simulated))
				if (toolkitProject.TestPsgConnection())
					Instruments.psg.ConnectionStatus = Instrument.ConnectionStatusType.Connected;
				else
					Instruments.psg.ConnectionStatus = Instrument.ConnectionStatusType.Failed;

			if ((toolkitProject.PsaEnable) && 
				(Instruments.psa.ConnectionStatus != Instrument.ConnectionStatusType.Disabled) && 
				(Instruments.psa.ConnectionStatus != Instrument.ConnectionStatusType.Simulated))
				if (toolkitProject.TestPsaConnection())
					Instruments.psa.ConnectionStatus = Instrument.ConnectionStatusType.Connected;
				else
					Instruments.psa.ConnectionStatus = Instrument.ConnectionStatusType.Failed;

			if ((Instruments.arb.ConnectionStatus == Instrument.ConnectionStatusType.Failed) ||
				(Instruments.psg.ConnectionStatus == Instrument.ConnectionStatusType.Failed) ||
				(Instruments.psa.ConnectionStatus == Instrument.ConnectionStatusType.Failed))
				MessageBox.Show("Instrument Connections Failed");
			else
				MessageBox.Show("Instruments Connected");
		}

		private void buttonInstrumentsViewConnectionDiagram_Click(object sender, System.EventArgs e)
		{
		}

		/// <summary>
		/// Pushes the addresses from the instrument settings into toolkitProject before any
		/// instrument call, so edits made in the property grid take effect without a separate apply
		/// step. For each instrument: LAN with an empty HostName passes Ep, LAN with a host name
		/// passes the host name, and any other connection type passes the GPIB board number and
		/// address. The analyzer is skipped unless PsaEnable is set.
		/// </summary>
		private void UpdateConnections()
		{
			if (Instruments.arb.ConnectionType == Instrument.ConnectionTypeType.LAN)
			{
				if (Instruments.arb.HostName == "")
					toolkitProject.ArbAddress(Instruments.arb.Ep);
				else
					toolkitProject.ArbAddress(Instruments.arb.HostName);
			}
			else
				toolkitProject.ArbAddress(Instruments.arb.GpibBoardNumber, Instruments.arb.GpibAddress);

			if (Instruments.psg.ConnectionType == Instrument.ConnectionTypeType.LAN)
			{
				if (Instruments.psg.HostName == "")
					toolkitProject.PsgAddress(Instruments.psg.Ep);
				else
					toolkitProject.PsgAddress(Instruments.psg.HostName);
			}
			else
				toolkitProject.PsgAddress(Instruments.psg.GpibBoardNumber, Instruments.psg.GpibAddress);

			if (toolkitProject.PsaEnable)
			{
				if (Instruments.psa.ConnectionType == Instrument.ConnectionTypeType.LAN)
				{
					if (Instruments.psa.HostName == "")
						toolkitProject.PsaAddress(Instruments.psa.Ep);
					else
						toolkitProject.PsaAddress(Instruments.psa.HostName);
				}
				else
					toolkitProject.PsaAddress(Instruments.psa.GpibBoardNumber, Instruments.psa.GpibAddress);
			}
		}

		#endregion

		#region Project
		/// <summary>
		/// Builds the project subtree: Arb, PSG, Corrections, Impairments and Waveform under
		/// Project. It binds the fixed adapters to their grids and applies the current hint setting
		/// to each grid. The segment table starts empty and is filled when a project loads.
		/// </summary>
		private void InitializeUwbProject()
		{
			projectTreeNode = new TreeNodeEntry(ProjectTreeNodeText, panelProject);
			arbTreeNode = new TreeNodeEntry(ArbTreeNodeText, panelArb);
			psgTreeNode = new TreeNodeEntry(PsgTreeNodeText, panelPsg);
			correctionsTreeNode = new TreeNodeEntry(CorrectionsTreeNodeText, panelCorrections);
			impairmentsTreeNode = new TreeNodeEntry(ImpairmentsTreeNodeText, panelImpairments);
			segmentsTreeNode = new TreeNodeEntry(SegmentsTreeNodeText, panelSequences);
			projectTreeNode.Nodes.Add(arbTreeNode);
			projectTreeNode.Nodes.Add(psgTreeNode);
			projectTreeNode.Nodes.Add(correctionsTreeNode);
			projectTreeNode.Nodes.Add(impairmentsTreeNode);
			projectTreeNode.Nodes.Add(segmentsTreeNode);

			custPropUwbProject = new CustPropUwbProject();
			propertyGridUwbProject.SelectedObject = custPropUwbProject;

			custPropArb = new CustPropArb();
			propertyGridArb.SelectedObject = custPropArb;
            
			custPropPsg = new CustPropPsg();
			propertyGridPsg.SelectedObject = custPropPsg;

			custPropCorrections = new CustPropCorrections();
			propertyGridCorrections.SelectedObject = custPropCorrections;

			custPropImpairments = new CustPropImpairments();
			propertyGridImpairments.SelectedObject = custPropImpairments;

			dataTableSequences = new DataTableSequences();

			propertyGridUwbProject.HelpVisible = menuViewHints.Checked;
			propertyGridArb.HelpVisible = menuViewHints.Checked;
			propertyGridPsg.HelpVisible = menuViewHints.Checked;
			propertyGridCorrections.HelpVisible = menuViewHints.Checked;
			propertyGridImpairments.HelpVisible = menuViewHints.Checked;
			propertyGridWaveform.HelpVisible = menuViewHints.Checked;
		}

		private void buttonProjectOpen_Click(object sender, System.EventArgs e)
		{
			OpenProject();
		}

		private void buttonProjectSave_Click(object sender, System.EventArgs e)
		{
			SaveProject();
		}

		/// <summary>
		/// Returns false only when the user cancels the save prompt; OpenProject and
		/// OpenDalbedexProject then keep the current project. A Yes or No answer clears it.
		/// </summary>
		private bool NewProject()
		{
			// Check for unsaved project
			DialogResult dialogResult = CheckSaveProject(MessageBoxButtons.YesNoCancel);
			if (dialogResult == DialogResult.Cancel)
				return false;

			// Clear project
			ClearProject();
			UpdateMainStatusBar();
			return true;
		}

		/// <summary>
		/// Does nothing without a project. Otherwise it hides the current panel, then selects the
		/// Quick Setup node, which runs BeforeSelect and AfterSelect. It keeps that panel hidden
		/// while the project node, segment nodes and table are removed, and shows the Quick Setup
		/// panel again at the end.
		/// </summary>
		private void ClearProject()
		{
			if (uwbProject != null)
			{
				((TreeNodeEntry) treeViewMain.SelectedNode).panelMain2TopRight.Visible = false;

				uwbProject = null;

				// Called after uwbProject is set to null, so it blanks the project name and size
				// panels.
				UpdateMainStatusBar();

				treeViewMain.SelectedNode = quickSetupTreeNode;
				((TreeNodeEntry) treeViewMain.SelectedNode).panelMain2TopRight.Visible = false;

				treeViewMain.Nodes.Remove(projectTreeNode);
				segmentsTreeNode.Nodes.Clear();
				// The grid is unbound while its table is emptied; it is bound again when the next
				// project loads.
				dataGridSequences.DataSource = null;
				dataTableSequences.ClearRows();

				ProjectControlMethodsEnabled(false);

				((TreeNodeEntry) treeViewMain.SelectedNode).panelMain2TopRight.Visible = true;
			}
		}

		/// <summary>
		/// The chosen file holds four lines, each a file name relative to the projects folder: a
		/// project, a development segment, a compliant segment and a bit file. Each '0' in the bit
		/// file adds a clone of the development segment and each '1' a clone of the compliant one;
		/// other characters are skipped. The segments that came with the project are then removed
		/// from the front. Example: a project with 2 segments and the bit line "101" ends with the
		/// segments 1bit0, 0bit1 and 1bit2. Any exception is shown with its full text.
		/// </summary>
		private void OpenDalbedexProject()
		{
			System.IO.Stream stream;
			System.Windows.Forms.OpenFileDialog dialog = new System.Windows.Forms.OpenFileDialog();

			dialog.Title = "Open Dalbedex File";
			dialog.Filter = "Dalbedex File (*.Dalbedex)|*.Dalbedex";
			dialog.FilterIndex = 1;
			dialog.InitialDirectory = ConfigData.appProjectsPath;
			dialog.RestoreDirectory = true;
			dialog.Multiselect = false;

			if (dialog.ShowDialog() == DialogResult.OK)
			{
				if ((stream = dialog.OpenFile()) != null)
				{
					try
					{
						// Clear previous project; Cancel at the save prompt keeps it
						if (!NewProject())
						{
							stream.Close();
							return;
						}

						string section, development, compliant, sequence;
						using ( System.IO.TextReader tr = new System.IO.StreamReader(stream) )
						{
							section = tr.ReadLine();
							development = tr.ReadLine();
							compliant = tr.ReadLine();
							sequence = tr.ReadLine();
						}
						stream.Close();

						uwbProject = new UwbProject();
						// The @ in @section is only an identifier prefix; the file name is used
						// exactly as read.
						if (uwbProject.Restore(ConfigData.appProjectsPath + @section))
						{															// If Project restore from Default Project File 
							// Create seqencess and segment tree nodes for each sequence
							foreach (Sequence s in UwbProject.WfCore.sequences)
							{
								dataTableSequences.AddRow(s);						
								segmentsTreeNode.Nodes.Add(new TreeNodeEntry(s.name, panelWaveform));
							}

							// Taken before any generated segments are added, so that exactly these
							// original segments are removed afterwards.
							int numberOfSegments = UwbProject.WfCore.sequences.Count;


							Sequence tempSeq;

							Sequence developmentPattern = new Sequence();
							developmentPattern = developmentPattern.Restore(ConfigData.appProjectsPath + @development);

							Sequence compliantPattern = new Sequence();
							compliantPattern = compliantPattern.Restore(ConfigData.appProjectsPath + @compliant);

							System.IO.StreamReader seqFile = System.IO.File.OpenText(ConfigData.appProjectsPath + @sequence);

							int count = 0;
							string seqLine;
							while((seqLine = seqFile.ReadLine()) != null)
							{
								foreach(char c in seqLine)
								{
									if(c == '0')
									{
										tempSeq = developmentPattern.Clone();
										tempSeq.name = "0bit" + count.ToString();
										tempSeq.comment = "";

										UwbProject.WfCore.AddSequence(tempSeq);
										segmentsTreeNode.Nodes.Add(new TreeNodeEntry(tempSeq.name, panelWaveform));
										dataTableSequences.AddRow(tempSeq);

										// The counter runs across both bit values, so each
										// generated name is unique within the file.
										count++;
									}
									else if(c == '1')
									{
										tempSeq = compliantPattern.Clone();
										tempSeq.name = "1bit" + count.ToString();
										tempSeq.comment = "";

										UwbProject.WfCore.AddSequence(tempSeq);
										segmentsTreeNode.Nodes.Add(new TreeNodeEntry(tempSeq.name, panelWaveform));
										dataTableSequences.AddRow(tempSeq);

										count++;
									}
								}
							}

							seqFile.Close();

							// Remove the default dev pattern and compliant pattern
							for(int i = 0; i < numberOfSegments; i++)
							{
								UwbProject.WfCore.sequences.RemoveAt(0);
								segmentsTreeNode.Nodes.RemoveAt(0);
								dataTableSequences.Rows.RemoveAt(0);
							}

							dataGridSequences.DataSource = dataTableSequences;

							treeViewMain.Nodes.Add(projectTreeNode);
							treeViewMain.SelectedNode = projectTreeNode;
							treeViewMain.ExpandAll();

							ProjectControlMethodsEnabled(true);
						}
						else
							uwbProject = null;

						UpdateMainStatusBar();
						propertyGridUwbProject.Refresh();
					}
					catch(Exception ex)
					{
						MessageBox.Show("Failed: " + ex.ToString());
					}
				}
			}
        }
		/// <summary>
		/// Asks to save any modified project, clears it, and restores a new one from the chosen
		/// file. On success it rebuilds the segment table and nodes and selects the project node;
		/// on failure uwbProject is left null. The stream is closed on both paths.
		/// </summary>
		private void OpenProject()
		{
			System.IO.Stream stream;
			System.Windows.Forms.OpenFileDialog dialog = new System.Windows.Forms.OpenFileDialog();

			dialog.Title = "Open Project File";
			dialog.Filter = "Project File (*.Project)|*.Project";
			dialog.FilterIndex = 1;
			dialog.InitialDirectory = ConfigData.appProjectsPath;
			dialog.RestoreDirectory = true;
			dialog.Multiselect = false;

			if (dialog.ShowDialog() == DialogResult.OK)
			{
				if ((stream = dialog.OpenFile()) != null)
				{
					// Clear previous project; Cancel at the save prompt keeps it
					if (!NewProject())
					{
						stream.Close();
						return;
					}

					uwbProject = new UwbProject();
					if (uwbProject.Restore(stream))											// If Project file valid and restore successful
					{
						// Create seqencess and segment tree nodes for each sequence
						foreach (Sequence s in UwbProject.WfCore.sequences)
						{
							dataTableSequences.AddRow(s);						
							segmentsTreeNode.Nodes.Add(new TreeNodeEntry(s.name, panelWaveform));
						}

						dataGridSequences.DataSource = dataTableSequences;

						treeViewMain.Nodes.Add(projectTreeNode);
						treeViewMain.SelectedNode = projectTreeNode;
						treeViewMain.ExpandAll();

						ProjectControlMethodsEnabled(true);
					}
					else
						uwbProject = null;

					stream.Close();
					UpdateMainStatusBar();
					propertyGridUwbProject.Refresh();
				}
			}
		}

		/// <summary>
		/// The dialog starts from the current project name. After a successful save, the name
		/// becomes the chosen full path, which the status bar shows trimmed to the file name. With
		/// a single filter, FilterIndex is always 1.
		/// </summary>
		private void SaveProject()
		{
			if (uwbProject != null)
			{
				System.Windows.Forms.SaveFileDialog dialog = new System.Windows.Forms.SaveFileDialog();
				dialog.Title = "Save Project File";
				dialog.Filter = "Project File (*.Project)|*.Project";
				dialog.FilterIndex = 1;
				dialog.InitialDirectory = ConfigData.appProjectsPath;
				dialog.RestoreDirectory = true;
                
				dialog.FileName = UwbProject.name;											// Initialize save/open file dialog with project name

				// Open the dialog
				if (dialog.ShowDialog() == DialogResult.OK)
				{
					if (dialog.FileName != "")
					{
						// OpenFile on the save dialog creates the file, or truncates an existing
						// one, before Save writes to it.
						System.IO.FileStream stream = (System.IO.FileStream) dialog.OpenFile();

						int fileType = dialog.FilterIndex;
						switch (fileType)
						{
							case 1:														// Project
								UwbProject.name = dialog.FileName;
								uwbProject.Save(stream);
								break;
						}

						stream.Close();
						UpdateMainStatusBar();
						propertyGridUwbProject.Refresh();
					}
				}
			}
		}

		/// <summary>
		/// Computes sizes only, without the full waveform calculation, and reports the resulting
		/// total sample count.
		/// </summary>
		private void CalculateProjectSize()
		{
			if (uwbProject != null)
			{
				bool status = UpdateUwbProjectSize();
				if (status)
					MessageBox.Show("Project Waveform Size Calculation Complete\n\n" + 
						UwbProject.totalSamples.ToString() + " Total Samples"); 
				else
					MessageBox.Show("Project Waveform Size Calculation Failed"); 
			}
		}

		/// <summary>
		/// A false result from Calculate is turned into an exception so it shares the failure
		/// message with thrown errors.
		/// </summary>
		private void CalculateProject()
		{
			if (uwbProject != null)
			{
				try
				{
					statusBarPanelStatus.Text = "Calculating";
					bool status = uwbProject.Calculate();
					if (status)
					{
						statusBarPanelStatus.Text = "Ready";
						statusBarPanelProjectSize.Text = UwbProject.totalSamples.ToString();
						MessageBox.Show("Project Waveform Calculation Complete\n\n" + 
							UwbProject.totalSamples.ToString() + " Total Samples");
					}
					else
						throw new System.Exception();
				}
				catch (Exception)
				{
					statusBarPanelStatus.Text = "Ready";
					MessageBox.Show("Project Waveform Calculation Failed");
				}
			}
		}

		/// <summary>
		/// Writes a text report of the project. The suggested name is the project path with its
		/// extension removed: "C:\p\Demo.Project" becomes "C:\p\Demo".
		/// </summary>
		private void ExportProject() 
		{
			if (uwbProject != null)
			{
				System.Windows.Forms.SaveFileDialog dialog = new System.Windows.Forms.SaveFileDialog();

				dialog.Title = "Export Project File";
				dialog.Filter = "Project Report File (*.Report)|*.Report";
				dialog.FilterIndex = 1;
				dialog.InitialDirectory = ConfigData.appProjectsPath;
				dialog.RestoreDirectory = true;

				dialog.FileName = UwbProject.name;											// Initialize save/open file dialog with project name

				if (dialog.FileName.LastIndexOf(".") > 0)
					dialog.FileName = dialog.FileName.Substring(0, dialog.FileName.LastIndexOf("."));

				// Open the dialog
				if (dialog.ShowDialog() == DialogResult.OK)
				{
					if (dialog.FileName != "")
					{
						try
						{
							// Open File
							System.IO.FileStream stream = (System.IO.FileStream) dialog.OpenFile();
							// The stream from OpenFile is closed at once; CreateText then reopens
							// the same path for writing text.
							stream.Close();
							System.IO.StreamWriter sw = System.IO.File.CreateText(dialog.FileName);
							int fileType = dialog.FilterIndex;
							switch (fileType)
							{
								// Project
								case 1:
									// The report header carries the current local time, followed
									// by a blank line and the project's own report text.
									sw.WriteLine("Agilent Signal Studio for Multiband OFDM UWB - Project Report      \t\t" + DateTime.Now.ToString());
									sw.WriteLine();
									if (!uwbProject.Report(sw))
										MessageBox.Show("Error writing to file: \n" + dialog.FileName);
									sw.Close();
									break;
								default:
									sw.Close();
									break;
							}
						}
						catch (Exception)
						{
							MessageBox.Show("Could not write to file: \n" + dialog.FileName);
						}
						UpdateMainStatusBar();
						propertyGridUwbProject.Refresh();
					}
				}
			}
		}

		/// <summary>
		/// Returns No when there is no project or it is unmodified; otherwise it returns the user's
		/// answer. On Yes it saves without a file dialog, under the bare file name:
		/// "C:\p\Demo.Project" is saved as "Demo", and an empty name becomes "Untitled". With YesNo
		/// buttons, Cancel is never returned.
		/// </summary>
		private DialogResult CheckSaveProject(MessageBoxButtons buttons)
		{
			DialogResult answer = DialogResult.No;

			if ((uwbProject != null) && (uwbProject.IsModifiedAll()))
			{
				answer = MessageBox.Show("Parameters will be lost.\nDo you want to save them?", "Get confirmation", buttons, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
				if (answer == DialogResult.Yes)
				{
					if (UwbProject.name == "")
						UwbProject.name = "Untitled";

					// Save the project file
					string name = UwbProject.name.Substring(UwbProject.name.LastIndexOf("\\")+1); 
					if (name.LastIndexOf(".") > 0)
						name = name.Substring(0, name.LastIndexOf("."));

					if (uwbProject.SaveToProjectFile(name))
						MessageBox.Show("Project Saved As: " + UwbProject.name.ToString());

					UpdateMainStatusBar();
				}
			}

			return answer;
		}

		/// <summary>
		/// Works in two tiers. Calculate, Calculate Size and Show Graph need only a loaded project.
		/// Download, Play, Stop, power search and the correction buttons also need non-simulated
		/// hardware. For example, a loaded project on simulated hardware shows Calculate but hides
		/// Download. Passing true cannot override either condition.
		/// </summary>
		public void ProjectControlMethodsEnabled(bool enable)
		{
			if (uwbProject == null)
				enable = false;

			toolBar1ButtonCalculate.Visible = enable;
			toolBar1ButtonShowGraph.Visible = enable;
			menuProjectCalculate.Enabled = enable;
			menuProjectCalculateSize.Enabled = enable;
			menuProjectShowGraph.Enabled = enable;
			
			if (instruments.Simulated())
				enable = false;

			toolBar1Separator2.Visible = enable;
			toolBar1ButtonDownload.Visible = enable;
			toolBar1ButtonDownloadAndPlay.Visible = enable;
			toolBar1ButtonPlay.Visible = enable;
			toolBar1ButtonStop.Visible = enable;
			menuProjectDownload.Enabled = enable;
			menuProjectDownloadPlay.Enabled = enable;
			menuProjectPlay.Enabled = enable;
			menuProjectStop.Enabled = enable;

			buttonPsgDoPowerSearch.Enabled = enable;

			buttonCorrectionsGenerate.Enabled = enable;
			buttonCorrectionsClearDatabase.Enabled = enable;
			buttonCorrectionsDownloadAndPlayTestSignal.Enabled = enable;
		}
		#endregion

		#region Property Grid User Interface

		#region Arb
		/// <summary>
		/// Passes the static arb settings and the shared toolkit to the SCPI form.
		/// </summary>
		private void buttonArbSCPI_Click(object sender, System.EventArgs e)
		{
			// Start the ScpiControl Form for the arb
			frmScpiArb = new frmScpiControl(Instruments.arb, toolkitProject);
			frmScpiArb.ShowDialog();
		}
		#endregion

		#region Psg
		private void buttonPsgSCPI_Click(object sender, System.EventArgs e)
		{
			// Start the ScpiControl Form for the psg
			frmScpiPsg = new frmScpiControl(Instruments.psg, toolkitProject);
			frmScpiPsg.ShowDialog();
		}
		
		/// <summary>
		/// Runs only with ALC off; otherwise it only shows an error message.
		/// </summary>
		private void buttonPsgDoPowerSearch_Click(object sender, System.EventArgs e)
		{
			// Only Power Search if the ALC is off
			if (UwbProject.Psg.alcOn == false)
			{
				System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;

				UpdateConnections();

				if (toolkitProject.DoPowerSearch())
					MessageBox.Show("Power Search Complete");
				else
					MessageBox.Show("Power Search Failed");

				System.Windows.Forms.Cursor.Current = Cursors.Default;
			}
			else
				MessageBox.Show("Power Search Error\n\nALC must be Off");
		}
		#endregion

		#region Corrections
		private void buttonCorrectionsPsaSCPI_Click(object sender, System.EventArgs e)
		{
			// Start the ScpiControl Form for the psa
			frmScpiPsa = new frmScpiControl(Instruments.psa, toolkitProject);
			frmScpiPsa.ShowDialog();
		}

		/// <summary>
		/// Needs a project and an enabled analyzer. Any exception, including one from
		/// UpdateConnections, ends in the single failure message.
		/// </summary>
		private void buttonCorrectionsGenerate_Click(object sender, System.EventArgs e)
		{
			if (uwbProject != null)
			{
				if(toolkitProject.PsaEnable == false)
				{
					MessageBox.Show("Cannot generate corrections without Spectrum Analyzer.");
					return;
				}

				System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;

				try
				{
					UpdateConnections();

					bool status = toolkitProject.GenerateCorrection();
					if (status)
						MessageBox.Show("Generate Correction Complete"); 
					else
						throw new System.Exception();
				}
				catch (Exception)
				{
					MessageBox.Show("Generate Correction Failed"); 
				}

				System.Windows.Forms.Cursor.Current = Cursors.Default;
			}
		}

		/// <summary>
		/// Asks for confirmation before touching the instruments; only a Yes answer continues.
		/// </summary>
		private void buttonCorrectionsClearDatabase_Click(object sender, System.EventArgs e)
		{
			if (uwbProject != null)
			{
				DialogResult answer = MessageBox.Show("Corrections Database will be Cleared.\n\nAre you sure?", 
					"Clear corrections database confirmation",
					MessageBoxButtons.YesNo,
					MessageBoxIcon.Warning,
					MessageBoxDefaultButton.Button1);
				if (answer == DialogResult.Yes)
				{
					System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;

					try
					{
						UpdateConnections();

						bool status = toolkitProject.ClearCorrectionsDatabase();
						if (status)
							MessageBox.Show("Corrections Database Cleared"); 
						else
							throw new System.Exception();
					}
					catch (Exception)
					{
						MessageBox.Show("Clear Corrections Database Failed"); 
					}

					System.Windows.Forms.Cursor.Current = Cursors.Default;
				}
			}
		}

		/// <summary>
		/// Runs whether or not a project is loaded; a false result shows no message.
		/// </summary>
		private void buttonCorrectionsDownloadAndPlayTestSignal_Click(object sender, System.EventArgs e)
		{
			System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;

			UpdateConnections();

			if (toolkitProject.DownloadAndPlayTestSignal())
				MessageBox.Show("Download and Play Test Signal Complete"); 

			System.Windows.Forms.Cursor.Current = Cursors.Default;
		}
		#endregion

		#region Waveform
		/// <summary>
		/// The new segment is named after its file, without folder or extension. A "1" is appended
		/// until the name is unique: with Burst and Burst1 already present, the segment becomes
		/// Burst11. A file that fails to restore adds nothing.
		/// </summary>
		private void buttonSegmentOpen_Click(object sender, System.EventArgs e)
		{
			System.IO.Stream stream;
			System.Windows.Forms.OpenFileDialog dialog = new System.Windows.Forms.OpenFileDialog();

			dialog.Title = "Open Segment File";
			dialog.Filter = "Segment Files (*.Segment)|*.Segment";
			dialog.FilterIndex = 1;
			dialog.InitialDirectory = ConfigData.appProjectsPath;
			dialog.RestoreDirectory = true;
			dialog.Multiselect = false;

			if (dialog.ShowDialog() == DialogResult.OK)
			{
				if ((stream = dialog.OpenFile()) != null)
				{
					string seqName = dialog.FileName.Substring(dialog.FileName.LastIndexOf(@"\")+1);
					if (seqName.LastIndexOf(".") > 0)
						seqName = seqName.Substring(0, seqName.LastIndexOf("."));

					while (UwbProject.WfCore.FindSequence(seqName) != null)						// If sequence name already exist then change name
						seqName += "1";

					Sequence newSeq = new Sequence();
					newSeq = newSeq.Restore(stream);											// restore from segment file
					stream.Close();

					if (newSeq != null)															// If restore successful
					{
						newSeq.name = seqName;

						// Appended to the list, the tree and the table in the same order, so the
						// indices stay aligned.
						UwbProject.WfCore.AddSequence(newSeq);									// Add to list

						segmentsTreeNode.Nodes.Add(new TreeNodeEntry(newSeq.name, panelWaveform));
						dataTableSequences.AddRow(newSeq);

						UpdateUwbProjectSize();													// Update Total Size
						dataGridSequences.Refresh();
					}
					else
						MessageBox.Show("Segment Open Failed.");
				}
			}
		}

		/// <summary>
		/// Saves the selected segment to a file and renames it after that file. The row index is
		/// used directly on WfCore.sequences, which relies on the row and list alignment.
		/// </summary>
		private void buttonSegmentSave_Click(object sender, System.EventArgs e)
		{
			if (dataGridSequences.CurrentRowIndex != -1)
			{
				System.Windows.Forms.SaveFileDialog dialog = new System.Windows.Forms.SaveFileDialog();

				dialog.Title = "Save Segment File";
				dialog.Filter = "Segment Files (*.Segment)|*.Segment";
				dialog.FilterIndex = 1;
				dialog.InitialDirectory = ConfigData.appProjectsPath;
				dialog.RestoreDirectory = true;

				dialog.FileName = ((Sequence) UwbProject.WfCore.sequences[dataGridSequences.CurrentRowIndex]).name;

				// Open the dialog
				if (dialog.ShowDialog() == DialogResult.OK)
				{
					if (dialog.FileName != "")
					{
						string name = dialog.FileName.Substring(dialog.FileName.LastIndexOf("\\")+1);
						if (name.LastIndexOf(".") > 0)
							name = name.Substring(0, name.LastIndexOf("."));
						Sequence sameName = UwbProject.WfCore.FindSequence(name);
						// A segment may keep its own name; only a different segment with the
						// chosen name blocks the save, and either dialog answer returns.
						if ((sameName != null) && (sameName != (Sequence) UwbProject.WfCore.sequences[dataGridSequences.CurrentRowIndex]))
						{
							MessageBox.Show(this, "Segment names must be unique.", "Error ", MessageBoxButtons.OKCancel, MessageBoxIcon.Error);
							return;
						}

						System.IO.FileStream stream = (System.IO.FileStream) dialog.OpenFile();

						int fileType = dialog.FilterIndex;
						switch (fileType)
						{
							// The rename is applied to the list, the tree node and the table row
							// before the segment is written.
							case 1:														// Segment
								((Sequence) UwbProject.WfCore.sequences[dataGridSequences.CurrentRowIndex]).name = name;
								segmentsTreeNode.Nodes[dataGridSequences.CurrentRowIndex].Text = name;
								dataTableSequences.Rows[dataGridSequences.CurrentRowIndex][DataTableSequences.ColumnSegmentName] = name;

								((Sequence) UwbProject.WfCore.sequences[dataGridSequences.CurrentRowIndex]).Save(stream);
								break;
						}

						stream.Close();
						dataGridSequences.Refresh();
					}
				}
			}
		}

		/// <summary>
		/// The dialog is given the segment list, table, segment node and waveform panel; the sizes
		/// are recomputed after it closes.
		/// </summary>
		private void buttonSequencesAdd_Click(object sender, System.EventArgs e)
		{
			frmSequenceAdd frmSequenceAdd = new frmSequenceAdd(UwbProject.WfCore, dataTableSequences, segmentsTreeNode, panelWaveform);
			frmSequenceAdd.ShowDialog();

			UpdateUwbProjectSize();
		}

		/// <summary>
		/// Nothing happens with no selected row or only one row, so a project always keeps at least
		/// one segment. On OK the same index is removed from all three collections, and SetChanged
		/// marks the project as modified.
		/// </summary>
		private void buttonSequencesDelete_Click(object sender, System.EventArgs e)
		{
			if ((dataGridSequences.CurrentRowIndex == -1) || (dataTableSequences.Rows.Count == 1))
				return;

			string answerMessage = "Delete Segment : " + ((Sequence) UwbProject.WfCore.sequences[dataGridSequences.CurrentRowIndex]).name + "\n\nAre you sure?\n";
			MessageBoxButtons buttons = MessageBoxButtons.OKCancel;

			DialogResult result = MessageBox.Show(this, answerMessage,
				"Delete ", buttons, MessageBoxIcon.Question);

			if (result == DialogResult.OK)												// Delete
			{
				UwbProject.WfCore.sequences.RemoveAt(dataGridSequences.CurrentRowIndex);
				segmentsTreeNode.Nodes.RemoveAt(dataGridSequences.CurrentRowIndex);
				dataTableSequences.Rows.RemoveAt(dataGridSequences.CurrentRowIndex);
				UwbProject.WfCore.SetChanged();

				UpdateUwbProjectSize();													// Update Total Size

				dataGridSequences.Refresh();
			}
		}

		/// <summary>
		/// The dialog is given the selected index and the same three collections as Add; the sizes
		/// are recomputed afterwards.
		/// </summary>
		private void buttonSequencesCopy_Click(object sender, System.EventArgs e)
		{
			if (dataGridSequences.CurrentRowIndex == -1)
				return;

			frmSequenceCopy frmSequenceCopy = new frmSequenceCopy(dataGridSequences.CurrentRowIndex, UwbProject.WfCore, dataTableSequences, 
				segmentsTreeNode, panelWaveform);
			frmSequenceCopy.ShowDialog();

			UpdateUwbProjectSize();
		}

		/// <summary>
		/// Moves the selected segment one place up in both the list and the tree, then rebuilds the
		/// table from the list instead of moving a single row. Example: the segment at index 2
		/// moves to 1, and the grid selection follows it to row 1.
		/// </summary>
		private void buttonSequencesUp_Click(object sender, System.EventArgs e)
		{
			if (dataGridSequences.CurrentRowIndex <= 0)
				return;

			int index = dataGridSequences.CurrentRowIndex;

			// Move sequence up
			Sequence sequence = (Sequence) UwbProject.WfCore.sequences[index];
			UwbProject.WfCore.sequences.RemoveAt(index);
			UwbProject.WfCore.sequences.Insert(index-1, sequence);

			TreeNodeEntry treeNodeEntry = (TreeNodeEntry) segmentsTreeNode.Nodes[index];
			segmentsTreeNode.Nodes.RemoveAt(index);
			segmentsTreeNode.Nodes.Insert(index-1, treeNodeEntry);

			// Copy the sequences to the table
			dataGridSequences.DataSource = null;
			dataTableSequences.ClearRows();
			foreach (Sequence s in UwbProject.WfCore.sequences)
				dataTableSequences.AddRow(s);
			dataGridSequences.DataSource = dataTableSequences;

			// Update the data grid and selection
			dataGridSequences.Select(index-1);
			dataGridSequences.CurrentRowIndex = index-1;
			UwbProject.WfCore.SetChanged();

			dataGridSequences.Refresh();
		}

		/// <summary>
		/// Same as Up in the other direction; the last row and a missing selection are rejected
		/// before anything moves.
		/// </summary>
		private void buttonSequencesDown_Click(object sender, System.EventArgs e)
		{
			if ((dataGridSequences.CurrentRowIndex < 0) || (dataGridSequences.CurrentRowIndex >= dataTableSequences.Rows.Count-1))
				return;

			int index = dataGridSequences.CurrentRowIndex;

			// Move sequence down
			Sequence sequence = (Sequence) UwbProject.WfCore.sequences[index];
			UwbProject.WfCore.sequences.RemoveAt(index);
			UwbProject.WfCore.sequences.Insert(index+1, sequence);

			TreeNodeEntry treeNodeEntry = (TreeNodeEntry) segmentsTreeNode.Nodes[index];
			segmentsTreeNode.Nodes.RemoveAt(index);
			segmentsTreeNode.Nodes.Insert(index+1, treeNodeEntry);

			// Copy the sequences to the table
			dataGridSequences.DataSource = null;
			dataTableSequences.ClearRows();
			foreach (Sequence s in UwbProject.WfCore.sequences)
				dataTableSequences.AddRow(s);
			dataGridSequences.DataSource = dataTableSequences;

			// Update the data grid and selection
			dataGridSequences.Select(index+1);
			dataGridSequences.CurrentRowIndex = index+1;
			UwbProject.WfCore.SetChanged();

			dataGridSequences.Refresh();
		}

		/// <summary>
		/// Recomputes sizes and copies each segment's sample count into the table row at the same
		/// index, then shows the total. It returns false, leaving the size panel unchanged, when
		/// there is no project or CalculateSize fails.
		/// </summary>
		private bool UpdateUwbProjectSize()
		{
			if ((uwbProject != null) && (uwbProject.CalculateSize()))
			{
				// Update the data table size column
				int i = 0;
				Sequence sequence;
				foreach (DataRow row in dataTableSequences.Rows)
				{
					sequence = (Sequence) UwbProject.WfCore.sequences[i++];
					row[DataTableSequences.ColumnNumberOfSamples] = sequence.numberOfSamples.ToString();
				}

				statusBarPanelProjectSize.Text = UwbProject.totalSamples.ToString();

				return true;
			}

			return false;
		}

		/// <summary>
		/// Converts the selected compliant segment to a development segment after confirmation. The
		/// conversion is one-way, so the button is hidden and the grid switches to the development
		/// adapter for the same index.
		/// </summary>
		private void buttonWaveformDevelopmentMode_Click(object sender, System.EventArgs e)
		{
			string answerMessage = "Note: Once this segment has been converted to a development segment\nit can not be set back to a compliant segment.\n\n" + 
				"Are you sure want to convert to a development segment?\n";
			MessageBoxButtons buttons = MessageBoxButtons.OKCancel;

			DialogResult result = MessageBox.Show(this, answerMessage,
				"Development Mode ", buttons, MessageBoxIcon.Question);

			if (result == DialogResult.OK)												// Update
			{
				propertyGridWaveform.SuspendLayout();

				buttonWaveformDevelopmentMode.Visible = false;

				// Copy the compliant parameters to the development parameters
				Sequence sequence = (Sequence) UwbProject.WfCore.sequences[compliantSegment.currentSeqIndex];
				// Copies the compliant parameters into the development ones before the development
				// adapter reads them.
				sequence.UpdateDevelopmentParameters();

				developmentSegment = new CustPropDevelopmentSegment(compliantSegment.currentSeqIndex);
				propertyGridWaveform.SelectedObject = developmentSegment;

				DataRow row = dataTableSequences.Rows[compliantSegment.currentSeqIndex];
				// Keeps the Type column of the table in step with the converted segment.
				row[DataTableSequences.ColumnSegmentType] = "Development";

				UpdateMainStatusBar();
				propertyGridWaveform.ResumeLayout();
			}
		}
		#endregion

		#endregion

		/// <summary>
		/// Refreshes the sizes and shows the project file name without its folder:
		/// "C:\p\Demo.Project" is shown as "Demo.Project". With no project, both project panels are
		/// cleared. Tree selection and most project actions call this, so sizes are recomputed
		/// often.
		/// </summary>
		private void UpdateMainStatusBar()
		{
			if (uwbProject != null)
			{
				UpdateUwbProjectSize();

				// Update project name
				string name = UwbProject.name.Substring(UwbProject.name.LastIndexOf("\\")+1);
				statusBarPanelCurrentProject.Text = name;
			}
			else
			{
				statusBarPanelCurrentProject.Text = "";
				statusBarPanelProjectSize.Text = "";
			}
		}
	}
}
