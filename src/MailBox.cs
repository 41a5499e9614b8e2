/*
 * Defines two data holders. MailPart wraps a PackageMetadata entity with text fields, flags, and
 * links to an owning folder, header state and data source. FolderNode links folders into a tree
 * through Parent and Children and keeps each folder's messages. Each member only stores or returns
 * a backing field, except Parts, which first makes its list, and Path, which returns Name.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using MimeKit;

public class MailPart
{
    private List<ResourceItem> _parts;


    private PackageMetadata _entity;

    public PackageMetadata Entity
    {
        get { return _entity; }
        set { _entity = value; }
    }


    private ValueHolder<Reference> _items;

    internal ValueHolder<Reference> Items
    {
        get { return _items; }
        set { _items = value; }
    }

    private string _subject;

    public string Subject
    {
        get { return _subject; }
        set { _subject = value; }
    }

    private string _sender;

    public string Sender
    {
        get { return _sender; }
        set { _sender = value; }
    }


    private string _recipient;

    public string Recipient
    {
        get { return _recipient; }
        set { _recipient = value; }
    }


    private FolderRef _owner;

    internal FolderRef Owner
    {
        get { return _owner; }
        set { _owner = value; }
    }

    private string _text;

    public string Text
    {
        get { return _text; }
        set { _text = value; }
    }

    private string _content;

    public string Content
    {
        get { return _content; }
        set { _content = value; }
    }

    public bool IsLoaded { get; set; }

    /// <summary>
    /// Summary, Label, IsEmpty, HasBody, Preview, CanOpen, CanSave and IsDirty are get-only, so
    /// they can be given a value only in a MailPart constructor or initializer; otherwise they read
    /// null or false.
    /// </summary>
    public string Summary { get; }

    private int _depth;

    public int Depth
    {
        get { return _depth; }
        set { _depth = value; }
    }

    private Header _state;

    internal Header State
    {
        get { return _state; }
        set { _state = value; }
    }

    private DataSource _source;

    internal DataSource Source
    {
        get { return _source; }
        set { _source = value; }
    }

    private object _tag;

    internal object Tag
    {
        get { return _tag; }
        set { _tag = value; }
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
            if (this._parts == null)
                this._parts = new List<ResourceItem>();
            return this._parts;
        }
    }
}

public class FolderNode
{
    private MailStore _store;

    public MailStore Store
    {
        get { return _store; }
        set { _store = value; }
    }


    private string _name;

    public string Name
    {
        get { return _name; }
        set { _name = value; }
    }


    private uint _uid;

    public uint Uid
    {
        get { return _uid; }
        set { _uid = value; }
    }

    private bool _isFlagged;

    public bool IsFlagged
    {
        get { return _isFlagged; }
        set { _isFlagged = value; }
    }

    private Header _state;

    internal Header State
    {
        get { return _state; }
        set { _state = value; }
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

    private List<PackageMetadata> _messages = new List<PackageMetadata>();

    public List<PackageMetadata> Messages
    {
        get { return _messages; }
        private set { _messages = value; }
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
