/*
 * Holds the main window's state: tree views for folders and all items, a message list, preview
 * tabs with a WebBrowser, header labels, two BackgroundWorkers, a FileSystemWatcher, and fields
 * for row paging, search, selection and the last tree walk. It imports the Windows
 * SetThreadExecutionState call and defines the flags passed to it. SearchState and SelectionState
 * group the values for a search range and a set of selected rows.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Net.Http;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using MimeKit;
using Timer = System.Windows.Forms.Timer;

public class MainForm : Form
{
    /// <summary>
    /// 2147483648 is 0x80000000. OR-ed with EsSystemRequired it gives 0x80000001, a request that
    /// lasts until the thread calls again; passed alone, it clears an earlier continuous request.
    /// </summary>
    public const uint EsContinuous = 2147483648u;
    public const uint EsSystemRequired = 1u;
    public const uint EsDisplayRequired = 2u;
    public string FilePath;
    public PreviewRenderer Renderer;
    /// <summary>
    /// Because it is static, one logger is shared by every MainForm instance.
    /// </summary>
    internal static Diagnostics2 logger;
    private ExportForm exportForm;
    private List<MessageRow> messageRows;
    private int _rowIndex;
    private int _rowCount;
    private int _rowTotal;
    public string SearchText;
    private List<string> fileEntries;
    private readonly object _jsonLoadLock;
    /// <summary>
    /// readonly fixes only the outer dictionary reference; its inner dictionaries and HitRecord
    /// lists can still be added to and cleared.
    /// </summary>
    private readonly Dictionary<string, Dictionary<int, List<HitRecord>>> _metadataArchiveCache;
    private int _entryCount;
    private int _filteredCount;
    private int _selectedCount;
    private SearchState _searchState;
    private bool _twoPane;
    private readonly object _walkLock;
    private MessageRow _lastWalkedRoot;
    private int _lastWalkedSelectedCount;
    private bool _lastWalkAutoCompressed;
    private static readonly Regex Pattern1;
    private static readonly Regex Pattern2;
    private static readonly Regex Pattern3;
    private static readonly Regex Pattern4;
    private static readonly Regex Pattern5;
    /// <summary>
    /// A single static HttpClient is shared by all instances, so connections can be reused instead
    /// of creating a client per request.
    /// </summary>
    private static readonly HttpClient httpClient;
    /// <summary>
    /// The meta charset tag makes the WebBrowser decode the page as UTF-8 regardless of its default
    /// encoding.
    /// </summary>
    private const string LoadingHtml = "<html><head><meta charset=\"utf-8\"></head><body style=\"font-family:'Segoe UI',sans-serif;padding:18px;color:#555;\">Loading message...</body></html>";
    private const string EmptyHtml = "<html><head><meta charset=\"utf-8\"></head><body></body></html>";
    private const int HtmlLengthLimit = 750000;
    /// <summary>
    /// 2097152 is 2 × 1024 × 1024; AttachmentTotalLimit, 6291456, is exactly three times it.
    /// </summary>
    private const int PreviewSizeLimit = 2097152;
    private const int RowBatchSize = 20;
    private const int ScrollStep = 75;
    /// <summary>
    /// 12000 ms is 12 seconds, three seconds shorter than RenderTimeoutMs at 15000 ms.
    /// </summary>
    private const int PreviewTimeoutMs = 12000;
    private const int RenderTimeoutMs = 15000;
    private const string PreviewErrorMessage = "Preview could not be loaded. The message may be malformed, too large, or took too long to process.";
    private const int MaxRetries = 5;
    private const int MaxDepth = 8;
    private const int AttachmentInlineLimit = 2097152;
    private const int AttachmentTotalLimit = 6291456;
    private const int RefreshIntervalMs = 1000;
    private TreeNode titleTreeNode;
    private long currentFileLength;
    private int currentRefreshSec;
    private string currentTitle;
    private MessageRow mailTreeNode;
    private string convertTarget;
    private string saveFileInTitle;
    private IContainer components;
    /// <summary>
    /// FileSystemWatcher raises its events on thread-pool threads unless SynchronizingObject is
    /// set, so handlers that touch controls must marshal back to the UI thread.
    /// </summary>
    private FileSystemWatcher fileSystemWatcher;
    private Panel pnlMain;
    private Panel pnlCenter;
    private TabControl tabControlPreview;
    private TabPage tabPageMessageModern;
    private TabPage tabPagePdf;
    private TabPage tabPageAll;
    private TabPage tabPageArchives;
    private TreeView treeViewMail;
    private Panel panel3;
    private Panel panel4;
    private MessageListView messageListView;
    private FlowLayoutPanel fileIconsPanel;
    private Panel panel6;
    private Panel panel7;
    private Panel panel5;
    private TreeView treeViewAll;
    public Label FromLabel;
    public Label ToLabel;
    public Label DateLabel;
    public Label SubjectLabel;
    private Panel pnlArcMain;
    private Panel panel10;
    private Label lblProps;
    private Panel panel13;
    private Label label9;
    private Panel pnlArchives;
    private Panel panel8;
    private Label label2;
    private Panel panel11;
    private Label lblHeaderCount;
    private Panel panel12;
    private Panel pnlArcBody;
    public Label TitleLabel;
    private Label label1;
    private Label label3;
    public Label ErrorLabel;
    private Panel panel17;
    private Panel panel19;
    /// <summary>
    /// A BackgroundWorker runs DoWork on a pool thread; ProgressChanged and RunWorkerCompleted come
    /// back to the UI thread when the work was started from it.
    /// </summary>
    private BackgroundWorker bgWorker1;
    public Label LoadingLabel;
    private BackgroundWorker messagePreviewWorker;
    private Panel pnlMessageModern;
    private Panel pnlMessageModernToolbar;
    private Button btnExport;
    private TableLayoutPanel tableLayoutPanel1;
    private Label ckbArcToSizes;
    private Label ckbArcToMessageId;
    private Label ckbArcToFolder;
    private Panel pnlPdf;
    private Panel pnlPdfToolbar;
    public WebBrowser PreviewBrowser;
    private ProgressBar pdfPreviewProgress;
    private Panel panel18;
    /// <summary>
    /// Returns the thread's previous execution-state flags, or 0 on failure. The request is tied to
    /// the calling thread and is released when that thread exits.
    /// </summary>
    [DllImport("kernel32.dll", EntryPoint = "SetThreadExecutionState")]
    public static extern uint SetThreadExecutionState(uint esFlags);

    public List<string> SelectedFiles { get; set; }

    /// <summary>
    /// This property is get-only; the constructor sets it to the folder tree, treeViewMail.
    /// </summary>
    public TreeView FolderTree { get; }

    public MainForm()
    {
        InitializeComponent();
        FolderTree = treeViewMail;
    }

    private void btnExport_Click(object sender, EventArgs e)
    {
        if (exportForm == null || exportForm.IsDisposed)
            exportForm = new ExportForm();
        exportForm.ExportTree = FolderTree;
        exportForm.Show(this);
    }

    private void InitializeComponent()
    {
        this.components = new Container();
        this.fileSystemWatcher = new FileSystemWatcher();
        this.pnlMain = new Panel();
        this.pnlCenter = new Panel();
        this.tabControlPreview = new TabControl();
        this.tabPageMessageModern = new TabPage();
        this.tabPagePdf = new TabPage();
        this.tabPageAll = new TabPage();
        this.tabPageArchives = new TabPage();
        this.treeViewMail = new TreeView();
        this.panel3 = new Panel();
        this.panel4 = new Panel();
        this.messageListView = new MessageListView();
        this.fileIconsPanel = new FlowLayoutPanel();
        this.panel6 = new Panel();
        this.panel7 = new Panel();
        this.panel5 = new Panel();
        this.treeViewAll = new TreeView();
        this.FromLabel = new Label();
        this.ToLabel = new Label();
        this.DateLabel = new Label();
        this.SubjectLabel = new Label();
        this.pnlArcMain = new Panel();
        this.panel10 = new Panel();
        this.lblProps = new Label();
        this.panel13 = new Panel();
        this.label9 = new Label();
        this.pnlArchives = new Panel();
        this.panel8 = new Panel();
        this.label2 = new Label();
        this.panel11 = new Panel();
        this.lblHeaderCount = new Label();
        this.panel12 = new Panel();
        this.pnlArcBody = new Panel();
        this.TitleLabel = new Label();
        this.label1 = new Label();
        this.label3 = new Label();
        this.ErrorLabel = new Label();
        this.panel17 = new Panel();
        this.panel19 = new Panel();
        this.bgWorker1 = new BackgroundWorker();
        this.LoadingLabel = new Label();
        this.messagePreviewWorker = new BackgroundWorker();
        this.pnlMessageModern = new Panel();
        this.pnlMessageModernToolbar = new Panel();
        this.btnExport = new Button();
        this.tableLayoutPanel1 = new TableLayoutPanel();
        this.ckbArcToSizes = new Label();
        this.ckbArcToMessageId = new Label();
        this.ckbArcToFolder = new Label();
        this.pnlPdf = new Panel();
        this.pnlPdfToolbar = new Panel();
        this.PreviewBrowser = new WebBrowser();
        this.pdfPreviewProgress = new ProgressBar();
        this.panel18 = new Panel();
        ((ISupportInitialize)this.fileSystemWatcher).BeginInit();
        this.pnlMain.SuspendLayout();
        this.SuspendLayout();
        this.fileSystemWatcher.SynchronizingObject = this;
        // pnlMain: folder tree on the left, message list in the middle, preview tabs on the right
        this.pnlMain.Controls.Add(this.pnlCenter);
        this.pnlMain.Controls.Add(this.panel18);
        this.pnlMain.Controls.Add(this.tabControlPreview);
        this.pnlMain.Controls.Add(this.panel12);
        this.pnlMain.Controls.Add(this.panel3);
        this.pnlMain.Dock = DockStyle.Fill;
        this.pnlMain.Name = "pnlMain";
        this.panel3.Controls.Add(this.treeViewMail);
        this.panel3.Controls.Add(this.panel4);
        this.panel3.Dock = DockStyle.Left;
        this.panel3.Name = "panel3";
        this.panel3.Width = 220;
        this.panel4.Controls.Add(this.label1);
        this.panel4.Dock = DockStyle.Top;
        this.panel4.Height = 24;
        this.panel4.Name = "panel4";
        this.label1.Dock = DockStyle.Fill;
        this.label1.Name = "label1";
        this.label1.Text = "Folders";
        this.label1.TextAlign = ContentAlignment.MiddleLeft;
        this.treeViewMail.Dock = DockStyle.Fill;
        this.treeViewMail.HideSelection = false;
        this.treeViewMail.Name = "treeViewMail";
        this.panel12.Dock = DockStyle.Left;
        this.panel12.Name = "panel12";
        this.panel12.Width = 4;
        this.pnlCenter.Controls.Add(this.messageListView);
        this.pnlCenter.Controls.Add(this.panel5);
        this.pnlCenter.Dock = DockStyle.Fill;
        this.pnlCenter.Name = "pnlCenter";
        this.panel5.Controls.Add(this.label2);
        this.panel5.Controls.Add(this.panel11);
        this.panel5.Dock = DockStyle.Top;
        this.panel5.Height = 24;
        this.panel5.Name = "panel5";
        this.label2.Dock = DockStyle.Fill;
        this.label2.Name = "label2";
        this.label2.Text = "Messages";
        this.label2.TextAlign = ContentAlignment.MiddleLeft;
        this.panel11.Controls.Add(this.lblHeaderCount);
        this.panel11.Dock = DockStyle.Right;
        this.panel11.Name = "panel11";
        this.panel11.Width = 80;
        this.lblHeaderCount.Dock = DockStyle.Fill;
        this.lblHeaderCount.Name = "lblHeaderCount";
        this.lblHeaderCount.TextAlign = ContentAlignment.MiddleRight;
        this.messageListView.AutoScroll = true;
        this.messageListView.BorderStyle = BorderStyle.FixedSingle;
        this.messageListView.Dock = DockStyle.Fill;
        this.messageListView.Name = "messageListView";
        this.panel18.Dock = DockStyle.Right;
        this.panel18.Name = "panel18";
        this.panel18.Width = 4;
        this.tabControlPreview.Controls.Add(this.tabPageMessageModern);
        this.tabControlPreview.Controls.Add(this.tabPagePdf);
        this.tabControlPreview.Controls.Add(this.tabPageAll);
        this.tabControlPreview.Controls.Add(this.tabPageArchives);
        this.tabControlPreview.Dock = DockStyle.Right;
        this.tabControlPreview.Name = "tabControlPreview";
        this.tabControlPreview.Width = 480;
        // tabPageMessageModern: toolbar, header labels, then the message in PreviewBrowser
        this.tabPageMessageModern.Controls.Add(this.pnlMessageModern);
        this.tabPageMessageModern.Name = "tabPageMessageModern";
        this.tabPageMessageModern.Text = "Message";
        this.pnlMessageModern.Controls.Add(this.PreviewBrowser);
        this.pnlMessageModern.Controls.Add(this.fileIconsPanel);
        this.pnlMessageModern.Controls.Add(this.panel7);
        this.pnlMessageModern.Controls.Add(this.panel6);
        this.pnlMessageModern.Controls.Add(this.pnlMessageModernToolbar);
        this.pnlMessageModern.Dock = DockStyle.Fill;
        this.pnlMessageModern.Name = "pnlMessageModern";
        this.pnlMessageModernToolbar.Controls.Add(this.btnExport);
        this.pnlMessageModernToolbar.Dock = DockStyle.Top;
        this.pnlMessageModernToolbar.Height = 32;
        this.pnlMessageModernToolbar.Name = "pnlMessageModernToolbar";
        this.btnExport.Location = new Point(4, 4);
        this.btnExport.Name = "btnExport";
        this.btnExport.Text = "Export";
        this.btnExport.Click += new EventHandler(this.btnExport_Click);
        this.panel6.Controls.Add(this.SubjectLabel);
        this.panel6.Controls.Add(this.DateLabel);
        this.panel6.Controls.Add(this.ToLabel);
        this.panel6.Controls.Add(this.FromLabel);
        this.panel6.Controls.Add(this.TitleLabel);
        this.panel6.Dock = DockStyle.Top;
        this.panel6.Height = 100;
        this.panel6.Name = "panel6";
        this.TitleLabel.Dock = DockStyle.Top;
        this.TitleLabel.Font = new Font(this.Font, FontStyle.Bold);
        this.TitleLabel.Name = "TitleLabel";
        this.FromLabel.Dock = DockStyle.Top;
        this.FromLabel.Name = "FromLabel";
        this.ToLabel.Dock = DockStyle.Top;
        this.ToLabel.Name = "ToLabel";
        this.DateLabel.Dock = DockStyle.Top;
        this.DateLabel.Name = "DateLabel";
        this.SubjectLabel.Dock = DockStyle.Top;
        this.SubjectLabel.Name = "SubjectLabel";
        this.panel7.Controls.Add(this.ErrorLabel);
        this.panel7.Controls.Add(this.LoadingLabel);
        this.panel7.Dock = DockStyle.Top;
        this.panel7.Height = 24;
        this.panel7.Name = "panel7";
        this.ErrorLabel.Dock = DockStyle.Fill;
        this.ErrorLabel.ForeColor = Color.Firebrick;
        this.ErrorLabel.Name = "ErrorLabel";
        this.LoadingLabel.Dock = DockStyle.Left;
        this.LoadingLabel.Name = "LoadingLabel";
        this.LoadingLabel.Width = 120;
        this.fileIconsPanel.Dock = DockStyle.Bottom;
        this.fileIconsPanel.Height = 40;
        this.fileIconsPanel.Name = "fileIconsPanel";
        this.PreviewBrowser.Dock = DockStyle.Fill;
        this.PreviewBrowser.Name = "PreviewBrowser";
        // tabPagePdf: a toolbar with pdfPreviewProgress over the page area
        this.tabPagePdf.Controls.Add(this.pnlPdf);
        this.tabPagePdf.Name = "tabPagePdf";
        this.tabPagePdf.Text = "PDF";
        this.pnlPdf.Controls.Add(this.panel17);
        this.pnlPdf.Controls.Add(this.pnlPdfToolbar);
        this.pnlPdf.Dock = DockStyle.Fill;
        this.pnlPdf.Name = "pnlPdf";
        this.pnlPdfToolbar.Controls.Add(this.pdfPreviewProgress);
        this.pnlPdfToolbar.Dock = DockStyle.Top;
        this.pnlPdfToolbar.Height = 32;
        this.pnlPdfToolbar.Name = "pnlPdfToolbar";
        this.pdfPreviewProgress.Dock = DockStyle.Right;
        this.pdfPreviewProgress.Name = "pdfPreviewProgress";
        this.pdfPreviewProgress.Width = 160;
        this.panel17.Dock = DockStyle.Fill;
        this.panel17.Name = "panel17";
        // tabPageAll: the all-items tree
        this.tabPageAll.Controls.Add(this.treeViewAll);
        this.tabPageAll.Controls.Add(this.panel8);
        this.tabPageAll.Name = "tabPageAll";
        this.tabPageAll.Text = "All";
        this.panel8.Controls.Add(this.label3);
        this.panel8.Dock = DockStyle.Top;
        this.panel8.Height = 24;
        this.panel8.Name = "panel8";
        this.label3.Dock = DockStyle.Fill;
        this.label3.Name = "label3";
        this.label3.Text = "All items";
        this.label3.TextAlign = ContentAlignment.MiddleLeft;
        this.treeViewAll.Dock = DockStyle.Fill;
        this.treeViewAll.Name = "treeViewAll";
        // tabPageArchives: a header, the properties line, then the archive body
        this.tabPageArchives.Controls.Add(this.pnlArchives);
        this.tabPageArchives.Name = "tabPageArchives";
        this.tabPageArchives.Text = "Archives";
        this.pnlArchives.Controls.Add(this.pnlArcMain);
        this.pnlArchives.Controls.Add(this.panel13);
        this.pnlArchives.Dock = DockStyle.Fill;
        this.pnlArchives.Name = "pnlArchives";
        this.panel13.Controls.Add(this.label9);
        this.panel13.Dock = DockStyle.Top;
        this.panel13.Height = 24;
        this.panel13.Name = "panel13";
        this.label9.Dock = DockStyle.Fill;
        this.label9.Name = "label9";
        this.label9.Text = "Archives";
        this.label9.TextAlign = ContentAlignment.MiddleLeft;
        this.pnlArcMain.Controls.Add(this.pnlArcBody);
        this.pnlArcMain.Controls.Add(this.panel10);
        this.pnlArcMain.Dock = DockStyle.Fill;
        this.pnlArcMain.Name = "pnlArcMain";
        this.panel10.Controls.Add(this.lblProps);
        this.panel10.Dock = DockStyle.Top;
        this.panel10.Height = 24;
        this.panel10.Name = "panel10";
        this.lblProps.Dock = DockStyle.Fill;
        this.lblProps.Name = "lblProps";
        this.pnlArcBody.Controls.Add(this.panel19);
        this.pnlArcBody.Controls.Add(this.tableLayoutPanel1);
        this.pnlArcBody.Dock = DockStyle.Fill;
        this.pnlArcBody.Name = "pnlArcBody";
        this.tableLayoutPanel1.ColumnCount = 3;
        this.tableLayoutPanel1.Controls.Add(this.ckbArcToSizes, 0, 0);
        this.tableLayoutPanel1.Controls.Add(this.ckbArcToMessageId, 1, 0);
        this.tableLayoutPanel1.Controls.Add(this.ckbArcToFolder, 2, 0);
        this.tableLayoutPanel1.Dock = DockStyle.Top;
        this.tableLayoutPanel1.Height = 24;
        this.tableLayoutPanel1.Name = "tableLayoutPanel1";
        this.tableLayoutPanel1.RowCount = 1;
        this.ckbArcToSizes.Name = "ckbArcToSizes";
        this.ckbArcToSizes.Text = "Sizes";
        this.ckbArcToMessageId.Name = "ckbArcToMessageId";
        this.ckbArcToMessageId.Text = "Message-ID";
        this.ckbArcToFolder.Name = "ckbArcToFolder";
        this.ckbArcToFolder.Text = "Folder";
        this.panel19.Dock = DockStyle.Fill;
        this.panel19.Name = "panel19";
        // MainForm
        this.ClientSize = new System.Drawing.Size(1100, 700);
        this.Controls.Add(this.pnlMain);
        this.Name = "MainForm";
        this.Text = "Security";
        ((ISupportInitialize)this.fileSystemWatcher).EndInit();
        this.pnlMain.ResumeLayout(false);
        this.ResumeLayout(false);
    }

    /// <summary>
    /// Query, Start, Length and Limit are stored with no checks, so nothing here stops negative
    /// values or keeps Start + Length within Limit.
    /// </summary>
    private sealed class SearchState
    {
        private string _query;
        private int _start;
        private int _length;
        private int _limit;

        public string Query
        {
            get { return _query; }
            set { _query = value; }
        }

        public int Start
        {
            get { return _start; }
            set { _start = value; }
        }

        public int Length
        {
            get { return _length; }
            set { _length = value; }
        }

        public int Limit
        {
            get { return _limit; }
            set { _limit = value; }
        }
    }

    /// <summary>
    /// The Rows setter keeps the caller's list itself, not a copy, so later changes to that list
    /// show through Rows.
    /// </summary>
    private sealed class SelectionState
    {
        private string _name;
        private int _index;
        private int _count;
        private int _depth;
        private int _weight;
        private List<MessageRow> _rows;

        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        public int Index
        {
            get { return _index; }
            set { _index = value; }
        }

        public int Count
        {
            get { return _count; }
            set { _count = value; }
        }

        public int Depth
        {
            get { return _depth; }
            set { _depth = value; }
        }

        public int Weight
        {
            get { return _weight; }
            set { _weight = value; }
        }

        public List<MessageRow> Rows
        {
            get { return _rows; }
            set { _rows = value; }
        }
    }
}
