/*
 * Defines UserSettings, a static holder for one DefaultFolder string, and MessageRow, a
 * UserControl that stores one message's header fields as strings plus unread, flagged and checked
 * flags. Sender, Subject, Date and Size also show their values in label1 to label4 on the row's
 * panel; the other properties only keep their values.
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

    public MessageRow()
    {
        InitializeComponent();
    }

    private void InitializeComponent()
    {
        this.components = new Container();
        this.panel1 = new Panel();
        this.label1 = new Label();
        this.label2 = new Label();
        this.label3 = new Label();
        this.label4 = new Label();
        this.panel1.SuspendLayout();
        this.SuspendLayout();
        this.panel1.Controls.Add(this.label2);
        this.panel1.Controls.Add(this.label3);
        this.panel1.Controls.Add(this.label4);
        this.panel1.Controls.Add(this.label1);
        this.panel1.Dock = DockStyle.Fill;
        this.panel1.Name = "panel1";
        this.label1.Dock = DockStyle.Left;
        this.label1.Name = "label1";
        this.label1.TextAlign = ContentAlignment.MiddleLeft;
        this.label1.Width = 160;
        this.label2.Dock = DockStyle.Fill;
        this.label2.Name = "label2";
        this.label2.TextAlign = ContentAlignment.MiddleLeft;
        this.label3.Dock = DockStyle.Right;
        this.label3.Name = "label3";
        this.label3.TextAlign = ContentAlignment.MiddleLeft;
        this.label3.Width = 130;
        this.label4.Dock = DockStyle.Right;
        this.label4.Name = "label4";
        this.label4.TextAlign = ContentAlignment.MiddleRight;
        this.label4.Width = 70;
        this.Controls.Add(this.panel1);
        this.Name = "MessageRow";
        base.Size = new System.Drawing.Size(500, 28);
        this.panel1.ResumeLayout(false);
        this.ResumeLayout(false);
    }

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
        set { cSender = value; label1.Text = value; }
    }

    [System.ComponentModel.Category("Custom Props")]
    public string Subject
    {
        get { return cSubject; }
        set { cSubject = value; label2.Text = value; }
    }

    /// <summary>
    /// Date and Size are stored as text, so ordering rows by them needs parsing; a plain string
    /// comparison puts "10" before "9".
    /// </summary>
    [System.ComponentModel.Category("Custom Props")]
    public string Date
    {
        get { return cDate; }
        set { cDate = value; label3.Text = value; }
    }

    /// <summary>
    /// new hides Control.Size. Code holding the row as a Control or UserControl still gets the
    /// pixel width and height; only a MessageRow-typed reference sees this string.
    /// </summary>
    [System.ComponentModel.Category("Custom Props")]
    public new string Size
    {
        get { return cSize; }
        set { cSize = value; label4.Text = value; }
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
