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

public class MainForm : Form, IDisposable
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
    /// This property is get-only, so it can be set only in a MainForm constructor or initializer;
    /// otherwise it reads null.
    /// </summary>
    public TreeView FolderTree { get; }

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
