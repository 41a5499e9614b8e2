/*
 * Defines two data holders. MailPart wraps a PackageMetadata entity with text fields, flags, and
 * links to an owning folder, header state and data source. FolderNode links folders into a tree
 * through Parent and Children and keeps each folder's messages. Each member only stores or returns
 * a backing field, except Parts, which first makes its list, and Path, which returns Name.
 */
using System.Collections.Generic;
using System.Net.Security;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using MimeKit;

public class MailPart
{
    private List<ResourceItem> _mailList;


    private PackageMetadata _mimeMessage;

    public PackageMetadata Entity
    {
        get { return _mimeMessage; }
        set { _mimeMessage = value; }
    }


    private ValueHolder<Reference> _previewState;

    internal ValueHolder<Reference> Items
    {
        get { return _previewState; }
        set { _previewState = value; }
    }

    private string _outputPath;

    /// <summary>
    /// Subject, Sender, Recipient, Text, Content and Depth keep their values in fields whose names
    /// differ from the property names, so inside this class trace the field, not the property.
    /// </summary>
    public string Subject
    {
        get { return _outputPath; }
        set { _outputPath = value; }
    }

    private string _inputFile;

    public string Sender
    {
        get { return _inputFile; }
        set { _inputFile = value; }
    }


    private string _selectedMessage;

    public string Recipient
    {
        get { return _selectedMessage; }
        set { _selectedMessage = value; }
    }


    private FolderRef _viewState;

    internal FolderRef Owner
    {
        get { return _viewState; }
        set { _viewState = value; }
    }

    private string _lastFilterText;

    public string Text
    {
        get { return _lastFilterText; }
        set { _lastFilterText = value; }
    }

    private string _lastMessageId;

    public string Content
    {
        get { return _lastMessageId; }
        set { _lastMessageId = value; }
    }

    public bool IsLoaded { get; set; }

    /// <summary>
    /// Summary, Label, IsEmpty, HasBody, Preview, CanOpen, CanSave and IsDirty are get-only, so
    /// they can be given a value only in a MailPart constructor or initializer; otherwise they read
    /// null or false.
    /// </summary>
    public string Summary { get; }

    private int _zoomPrecent;

    public int Depth
    {
        get { return _zoomPrecent; }
        set { _zoomPrecent = value; }
    }

    private Header _storedPage;

    internal Header State
    {
        get { return _storedPage; }
        set { _storedPage = value; }
    }

    private DataSource _previewKind;

    internal DataSource Source
    {
        get { return _previewKind; }
        set { _previewKind = value; }
    }

    private object _messageBitmap;

    internal object Tag
    {
        get { return _messageBitmap; }
        set { _messageBitmap = value; }
    }


    public bool IsEmpty { get; }

    public bool HasBody { get; }

    public bool IsSelected { get; set; }

    public bool IsHidden { get; set; }

    public string Label
    {
        // NoInlining keeps this getter a separate call, so it shows as its own frame in stack
        // traces.
        [MethodImpl(MethodImplOptions.NoInlining)]
        get;
    }

    public string Preview { get; }

    public bool CanOpen { get; }

    public bool CanSave { get; }

    public bool IsDirty { get; }

    public List<ResourceItem> Parts
    {
        get
        {
            // The first call makes and keeps the list, so every call returns that same list.
            if (this._mailList == null)
                this._mailList = new List<ResourceItem>();
            return this._mailList;
        }
    }
}

public class FolderNode
{
    private MailStore _metadata;

    public MailStore Store
    {
        get { return _metadata; }
        set { _metadata = value; }
    }


    private string _mergedText;

    public string Name
    {
        get { return _mergedText; }
        set { _mergedText = value; }
    }


    private uint _nodeHash;

    public uint Uid
    {
        get { return _nodeHash; }
        set { _nodeHash = value; }
    }

    private bool _restore;

    public bool IsFlagged
    {
        get { return _restore; }
        set { _restore = value; }
    }

    private Header _xmp;

    internal Header State
    {
        get { return _xmp; }
        set { _xmp = value; }
    }

    private FolderNode _parent;

    /// <summary>
    /// Setting Parent does not add the node to the parent's Children list, so callers must update
    /// both to keep the tree consistent.
    /// </summary>
    public FolderNode Parent
    {
        get { return _parent; }
        set { _parent = value; }
    }

    private List<FolderNode> _children = new List<FolderNode>();

    /// <summary>
    /// The setter is private, but the list itself is exposed, so outside code can still add and
    /// remove children through it.
    /// </summary>
    public List<FolderNode> Children
    {
        get { return _children; }
        private set { _children = value; }
    }

    private List<PackageMetadata> _mimeMessages = new List<PackageMetadata>();

    public List<PackageMetadata> Messages
    {
        get { return _mimeMessages; }
        private set { _mimeMessages = value; }
    }

    public string Path
    {
        // Returns this node's Name alone; it does not walk Parent to build a full path.
        [MethodImpl(MethodImplOptions.NoInlining)]
        get
        {
            return this.Name;
        }
    }
}
