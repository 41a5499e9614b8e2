/*
 * Holds the export dialog's state: local and global mode radio buttons with their panels, a mail
 * tree, a domain text box with browse buttons, and a progress bar, status label and
 * BackgroundWorker. It also defines nested holders for an export run. ExportRequest names a
 * format, file name, folder and header option and points to an ExportBatch, which lists
 * ExportSource entries (a source and a path) with total and processed counts. ExportBanner carries
 * banner text and positions, and ExportLayout carries margins, sizes and a page count for a
 * format.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using MimeKit;

public class ExportForm : Form
{
    /// <summary>
    /// The read counts are whole multiples of ReadChunkSize: DefaultReadCount 50 is 5 chunks of 10,
    /// and MaximumReadCount 250 is 25 chunks.
    /// </summary>
    private const int ReadChunkSize = 10;
    private const int DefaultReadCount = 50;
    private const int MaximumReadCount = 250;
    private const int MaximumApiOffset = 1000;
    /// <summary>
    /// This static readonly Regex is shared by every ExportForm and fixed once the type is
    /// initialised.
    /// </summary>
    private static readonly Regex HtmlPattern;
    private bool _fromSearch;
    private bool _isTreeBuilding;
    private TreeView _mainTreeView;
    private string _exportPath;
    private IContainer components;
    private RadioButton modeGlobal;
    private Panel modeLocalPanel;
    private TreeView treeViewMail;
    private Panel panel3;
    private Button btnLocalBrowse;
    private TextBox txtPrivateDomain;
    private Button buttonPrivateDomainBrowse;
    private RadioButton modeLocal;
    private Panel modeGlobalPanel;
    private Label label7;
    private Label statusLabel;
    private Panel progressPanel;
    private Panel panel13;
    private ProgressBar progressBar;
    private BackgroundWorker worker;
    private Panel panel1;
    private Label label5;
    private Label label4;
    private Label label3;
    private Label label2;
    private Label label6;
    private Panel panel2;
    private Panel panel5;
    private Panel panel6;
    private RadioButton rbModeNildcream;
    private RadioButton radioButton1;
    private RadioButton radioButton2;
    private RadioButton radioButton3;
    /// <summary>
    /// ExportTree hands out and accepts the TreeView object itself, so the form and its caller
    /// share one control, and changes through either affect both.
    /// </summary>
    public TreeView ExportTree
    {
        get { return _mainTreeView; }
        set { _mainTreeView = value; }
    }
    public string ExportPath
    {
        get { return _exportPath; }
        set { _exportPath = value; }
    }

    public ExportForm()
    {
        InitializeComponent();
    }

    private void mode_CheckedChanged(object sender, EventArgs e)
    {
        modeLocalPanel.Enabled = modeLocal.Checked;
        modeGlobalPanel.Enabled = modeGlobal.Checked;
    }

    private void btnLocalBrowse_Click(object sender, EventArgs e)
    {
        string folder = BrowseFolder();
        if (folder != null)
            ExportPath = folder;
    }

    private void buttonPrivateDomainBrowse_Click(object sender, EventArgs e)
    {
        string folder = BrowseFolder();
        if (folder != null)
            txtPrivateDomain.Text = folder;
    }

    private string BrowseFolder()
    {
        using (FolderBrowserDialog dialog = new FolderBrowserDialog())
            return dialog.ShowDialog(this) == DialogResult.OK ? dialog.SelectedPath : null;
    }

    private void InitializeComponent()
    {
        this.components = new Container();
        this.panel1 = new Panel();
        this.label2 = new Label();
        this.modeLocal = new RadioButton();
        this.modeGlobal = new RadioButton();
        this.modeLocalPanel = new Panel();
        this.label3 = new Label();
        this.treeViewMail = new TreeView();
        this.panel3 = new Panel();
        this.label4 = new Label();
        this.btnLocalBrowse = new Button();
        this.modeGlobalPanel = new Panel();
        this.label5 = new Label();
        this.panel2 = new Panel();
        this.txtPrivateDomain = new TextBox();
        this.buttonPrivateDomainBrowse = new Button();
        this.panel5 = new Panel();
        this.label6 = new Label();
        this.rbModeNildcream = new RadioButton();
        this.radioButton1 = new RadioButton();
        this.radioButton2 = new RadioButton();
        this.radioButton3 = new RadioButton();
        this.progressPanel = new Panel();
        this.panel13 = new Panel();
        this.progressBar = new ProgressBar();
        this.statusLabel = new Label();
        this.panel6 = new Panel();
        this.label7 = new Label();
        this.worker = new BackgroundWorker();
        this.SuspendLayout();
        // panel1: the Local and Global mode choice
        this.panel1.Controls.Add(this.modeGlobal);
        this.panel1.Controls.Add(this.modeLocal);
        this.panel1.Controls.Add(this.label2);
        this.panel1.Dock = DockStyle.Top;
        this.panel1.Height = 32;
        this.panel1.Name = "panel1";
        this.label2.Location = new Point(8, 8);
        this.label2.Name = "label2";
        this.label2.Text = "Mode";
        this.label2.Width = 60;
        this.modeLocal.Checked = true;
        this.modeLocal.Location = new Point(80, 6);
        this.modeLocal.Name = "modeLocal";
        this.modeLocal.Text = "Local";
        this.modeLocal.CheckedChanged += new EventHandler(this.mode_CheckedChanged);
        this.modeGlobal.Location = new Point(190, 6);
        this.modeGlobal.Name = "modeGlobal";
        this.modeGlobal.Text = "Global";
        this.modeGlobal.CheckedChanged += new EventHandler(this.mode_CheckedChanged);
        // modeLocalPanel: the mail tree and the export folder
        this.modeLocalPanel.Controls.Add(this.treeViewMail);
        this.modeLocalPanel.Controls.Add(this.panel3);
        this.modeLocalPanel.Controls.Add(this.label3);
        this.modeLocalPanel.Dock = DockStyle.Fill;
        this.modeLocalPanel.Name = "modeLocalPanel";
        this.label3.Dock = DockStyle.Top;
        this.label3.Name = "label3";
        this.label3.Text = "Folders";
        this.treeViewMail.Dock = DockStyle.Fill;
        this.treeViewMail.Name = "treeViewMail";
        this.panel3.Controls.Add(this.label4);
        this.panel3.Controls.Add(this.btnLocalBrowse);
        this.panel3.Dock = DockStyle.Bottom;
        this.panel3.Height = 32;
        this.panel3.Name = "panel3";
        this.label4.Dock = DockStyle.Fill;
        this.label4.Name = "label4";
        this.label4.Text = "Export folder";
        this.label4.TextAlign = ContentAlignment.MiddleLeft;
        this.btnLocalBrowse.Dock = DockStyle.Right;
        this.btnLocalBrowse.Name = "btnLocalBrowse";
        this.btnLocalBrowse.Text = "Browse...";
        this.btnLocalBrowse.Click += new EventHandler(this.btnLocalBrowse_Click);
        // modeGlobalPanel: the private domain folder
        this.modeGlobalPanel.Controls.Add(this.panel2);
        this.modeGlobalPanel.Controls.Add(this.label5);
        this.modeGlobalPanel.Dock = DockStyle.Bottom;
        this.modeGlobalPanel.Enabled = false;
        this.modeGlobalPanel.Height = 56;
        this.modeGlobalPanel.Name = "modeGlobalPanel";
        this.label5.Dock = DockStyle.Top;
        this.label5.Name = "label5";
        this.label5.Text = "Private domain";
        this.panel2.Controls.Add(this.txtPrivateDomain);
        this.panel2.Controls.Add(this.buttonPrivateDomainBrowse);
        this.panel2.Dock = DockStyle.Top;
        this.panel2.Height = 28;
        this.panel2.Name = "panel2";
        this.txtPrivateDomain.Dock = DockStyle.Fill;
        this.txtPrivateDomain.Name = "txtPrivateDomain";
        this.buttonPrivateDomainBrowse.Dock = DockStyle.Right;
        this.buttonPrivateDomainBrowse.Name = "buttonPrivateDomainBrowse";
        this.buttonPrivateDomainBrowse.Text = "Browse...";
        this.buttonPrivateDomainBrowse.Click += new EventHandler(this.buttonPrivateDomainBrowse_Click);
        // panel5: the format choice
        this.panel5.Controls.Add(this.radioButton3);
        this.panel5.Controls.Add(this.radioButton2);
        this.panel5.Controls.Add(this.radioButton1);
        this.panel5.Controls.Add(this.rbModeNildcream);
        this.panel5.Controls.Add(this.label6);
        this.panel5.Dock = DockStyle.Bottom;
        this.panel5.Height = 32;
        this.panel5.Name = "panel5";
        this.label6.Location = new Point(8, 8);
        this.label6.Name = "label6";
        this.label6.Text = "Format";
        this.label6.Width = 60;
        this.rbModeNildcream.Checked = true;
        this.rbModeNildcream.Location = new Point(80, 6);
        this.rbModeNildcream.Name = "rbModeNildcream";
        this.rbModeNildcream.Text = "Csv";
        this.rbModeNildcream.Width = 70;
        this.radioButton1.Location = new Point(160, 6);
        this.radioButton1.Name = "radioButton1";
        this.radioButton1.Text = "Vcf";
        this.radioButton1.Width = 70;
        this.radioButton2.Location = new Point(240, 6);
        this.radioButton2.Name = "radioButton2";
        this.radioButton2.Text = "Json";
        this.radioButton2.Width = 70;
        this.radioButton3.Location = new Point(320, 6);
        this.radioButton3.Name = "radioButton3";
        this.radioButton3.Text = "Txt";
        this.radioButton3.Width = 70;
        // progressPanel: the progress bar and status line
        this.progressPanel.Controls.Add(this.panel13);
        this.progressPanel.Controls.Add(this.statusLabel);
        this.progressPanel.Dock = DockStyle.Bottom;
        this.progressPanel.Height = 48;
        this.progressPanel.Name = "progressPanel";
        this.panel13.Controls.Add(this.progressBar);
        this.panel13.Dock = DockStyle.Fill;
        this.panel13.Name = "panel13";
        this.progressBar.Dock = DockStyle.Fill;
        this.progressBar.Name = "progressBar";
        this.statusLabel.Dock = DockStyle.Top;
        this.statusLabel.Name = "statusLabel";
        this.panel6.Controls.Add(this.label7);
        this.panel6.Dock = DockStyle.Bottom;
        this.panel6.Height = 8;
        this.panel6.Name = "panel6";
        this.label7.Dock = DockStyle.Fill;
        this.label7.Name = "label7";
        // ExportForm
        this.ClientSize = new Size(520, 460);
        this.Controls.Add(this.modeLocalPanel);
        this.Controls.Add(this.modeGlobalPanel);
        this.Controls.Add(this.panel5);
        this.Controls.Add(this.progressPanel);
        this.Controls.Add(this.panel6);
        this.Controls.Add(this.panel1);
        this.Name = "ExportForm";
        this.Text = "Export";
        this.ResumeLayout(false);
    }

    private sealed class ExportSource
    {
        private ItemSource _source;
        private string _path;

        public ItemSource Source
        {
            get { return _source; }
            set { _source = value; }
        }

        public string Path
        {
            get { return _path; }
            set { _path = value; }
        }
    }

    private sealed class ExportBatch
    {
        private readonly List<ExportSource> _sources;
        /// <summary>
        /// Total and Processed are unchecked ints. A percentage such as Processed * 100 / Total
        /// needs Total above zero; for example, 3 of 12 gives 25.
        /// </summary>
        private int _total;
        private int _processed;

        public List<ExportSource> Sources
        {
            get { return _sources; }
        }

        public int Total
        {
            get { return _total; }
            set { _total = value; }
        }

        public int Processed
        {
            get { return _processed; }
            set { _processed = value; }
        }
    }

    private sealed class ExportRequest
    {
        private ExportFormat _format;
        private string _fileName;
        private string _folder;
        private bool _includeHeaders;
        /// <summary>
        /// Batch is held by reference, so requests given the same ExportBatch see each other's
        /// Processed updates.
        /// </summary>
        private ExportBatch _batch;

        public ExportFormat Format
        {
            get { return _format; }
            set { _format = value; }
        }

        public string FileName
        {
            get { return _fileName; }
            set { _fileName = value; }
        }

        public string Folder
        {
            get { return _folder; }
            set { _folder = value; }
        }

        public bool IncludeHeaders
        {
            get { return _includeHeaders; }
            set { _includeHeaders = value; }
        }

        public ExportBatch Batch
        {
            get { return _batch; }
            set { _batch = value; }
        }
    }

    private sealed class ExportBanner
    {
        private int _left;
        private int _top;
        private string _title;
        private string _subtitle;
        private string _footer;

        public int Left
        {
            get { return _left; }
            set { _left = value; }
        }

        public int Top
        {
            get { return _top; }
            set { _top = value; }
        }

        public string Title
        {
            get { return _title; }
            set { _title = value; }
        }

        public string Subtitle
        {
            get { return _subtitle; }
            set { _subtitle = value; }
        }

        public string Footer
        {
            get { return _footer; }
            set { _footer = value; }
        }
    }

    private sealed class ExportLayout
    {
        private ExportFormat _format;
        private string _fileName;
        /// <summary>
        /// Margins, sizes and PageCount accept any int, including zero and negatives, so any
        /// division by them must first check for zero.
        /// </summary>
        private int _marginLeft;
        private int _marginTop;
        private int _marginRight;
        private int _marginBottom;
        private int _columnWidth;
        private int _rowHeight;
        private int _headerHeight;
        private int _pageCount;

        public ExportFormat Format
        {
            get { return _format; }
            set { _format = value; }
        }

        public string FileName
        {
            get { return _fileName; }
            set { _fileName = value; }
        }

        public int MarginLeft
        {
            get { return _marginLeft; }
            set { _marginLeft = value; }
        }

        public int MarginTop
        {
            get { return _marginTop; }
            set { _marginTop = value; }
        }

        public int MarginRight
        {
            get { return _marginRight; }
            set { _marginRight = value; }
        }

        public int MarginBottom
        {
            get { return _marginBottom; }
            set { _marginBottom = value; }
        }

        public int ColumnWidth
        {
            get { return _columnWidth; }
            set { _columnWidth = value; }
        }

        public int RowHeight
        {
            get { return _rowHeight; }
            set { _rowHeight = value; }
        }

        public int HeaderHeight
        {
            get { return _headerHeight; }
            set { _headerHeight = value; }
        }

        public int PageCount
        {
            get { return _pageCount; }
            set { _pageCount = value; }
        }
    }

    /// <summary>
    /// The explicit values 0 to 5 fix each format's number, so an int stored elsewhere casts back
    /// to the same member. A value outside 0–5 still casts but matches no named format.
    /// </summary>
    private enum ExportFormat
    {
        Csv = 0,
        Vcf = 1,
        Json = 2,
        Txt = 3,
        Xml = 4,
        Html = 5,
    }
}
