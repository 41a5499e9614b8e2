/*
 * Two small holders: MimePartInfo pairs a MimeKit MimeEntity with a file name, and ItemPosition
 * pairs a text label with an integer offset. Neither checks its values.
 */
using MimeKit;

internal sealed class MimePartInfo
{
    private MimeEntity _entity;
    private string _fileName;

    public MimeEntity Entity
    {
        get { return _entity; }
        set { _entity = value; }
    }

    public string FileName
    {
        get { return _fileName; }
        set { _fileName = value; }
    }
}

internal sealed class ItemPosition
{
    private string _label;
    private int _offset;

    public string Label
    {
        get { return _label; }
        set { _label = value; }
    }

    public int Offset
    {
        get { return _offset; }
        set { _offset = value; }
    }
}
