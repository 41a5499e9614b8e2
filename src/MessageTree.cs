/*
 * Defines UserSettings, a static holder for one DefaultFolder string, and MessageRow, a
 * UserControl that stores one message's header fields as strings plus unread, flagged and checked
 * flags. MessageRow's properties only keep values; nothing in the class copies them into its
 * labels or panel, so setting one does not change what the control shows.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using MimeKit;

public static class UserSettings
{
    /// <summary>
    /// Because it is static, one value is shared across the whole process; it is null until
    /// something assigns it.
    /// </summary>
    public static string DefaultFolder { get; set; }
}

public class MessageRow : UserControl
{
    private string cRowKey;

    private string cSender;

    private string cSubject;

    private string cDate;

    private string cSize;

    private string cFolder;

    private string cRecipient;

    private string cCarbonCopy;

    private string cBlindCopy;

    private string cReplyTo;

    private string cMessageId;

    private string cPriority;

    private bool cUnread;

    private bool cFlagged;

    private bool cChecked;

    private IContainer components;

    private Label label1;

    private Panel panel1;

    private Label label2;

    private Label label3;

    private Label label4;

    public string RowKey
    {
        get { return cRowKey; }
        set { cRowKey = value; }
    }

    public bool IsUnread
    {
        get { return cUnread; }
        set { cUnread = value; }
    }

    public bool IsFlagged
    {
        get { return cFlagged; }
        set { cFlagged = value; }
    }

    /// <summary>
    /// Category only groups the property under "Custom Props" in the designer's Properties window
    /// and has no effect at run time.
    /// </summary>
    [System.ComponentModel.Category("Custom Props")]
    public string Sender
    {
        get { return cSender; }
        set { cSender = value; }
    }

    [System.ComponentModel.Category("Custom Props")]
    public string Subject
    {
        get { return cSubject; }
        set { cSubject = value; }
    }

    /// <summary>
    /// Date and Size are stored as text, so ordering rows by them needs parsing; a plain string
    /// comparison puts "10" before "9".
    /// </summary>
    [System.ComponentModel.Category("Custom Props")]
    public string Date
    {
        get { return cDate; }
        set { cDate = value; }
    }

    /// <summary>
    /// new hides Control.Size. Code holding the row as a Control or UserControl still gets the
    /// pixel width and height; only a MessageRow-typed reference sees this string.
    /// </summary>
    [System.ComponentModel.Category("Custom Props")]
    public new string Size
    {
        get { return cSize; }
        set { cSize = value; }
    }

    [System.ComponentModel.Category("Custom Props")]
    public string Folder
    {
        get { return cFolder; }
        set { cFolder = value; }
    }

    [System.ComponentModel.Category("Custom Props")]
    public string Recipient
    {
        get { return cRecipient; }
        set { cRecipient = value; }
    }

    [System.ComponentModel.Category("Custom Props")]
    public string CarbonCopy
    {
        get { return cCarbonCopy; }
        set { cCarbonCopy = value; }
    }

    [System.ComponentModel.Category("Custom Props")]
    public string BlindCopy
    {
        get { return cBlindCopy; }
        set { cBlindCopy = value; }
    }

    [System.ComponentModel.Category("Custom Props")]
    public string ReplyTo
    {
        get { return cReplyTo; }
        set { cReplyTo = value; }
    }

    [System.ComponentModel.Category("Custom Props")]
    public string MessageId
    {
        get { return cMessageId; }
        set { cMessageId = value; }
    }

    [System.ComponentModel.Category("Custom Props")]
    public string Priority
    {
        get { return cPriority; }
        set { cPriority = value; }
    }

    public bool IsChecked
    {
        get { return cChecked; }
        set { cChecked = value; }
    }
}
