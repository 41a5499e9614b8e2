/*
 * Holds the export dialog's state: local and global mode radio buttons with their panels, a mail
 * tree, a domain text box with browse buttons, and a progress bar, status label and
 * BackgroundWorker. It also defines nested holders for an export run. ExportRequest names a
 * format, file name, folder and header option and points to an ExportBatch, which lists
 * ExportSource entries (a source and a path) with total and processed counts. ExportBanner carries
 * banner text and positions, and ExportLayout carries margins, sizes and a page count for a
 * format.
 */
using System.Collections.Generic;
using System.ComponentModel;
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
    /// <summary>
    /// keyToUse backs ExportPath, so inside the form the path is read and written under this field
    /// name.
    /// </summary>
    private string keyToUse;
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
        get { return keyToUse; }
        set { keyToUse = value; }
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
