/*
 * The types that MailStore, MailPart, FolderNode, MainForm and ExportForm name for their fields.
 * No caller uses a member of them, so each is a plain type with none. MessageListView is the main
 * window's panel that holds the message rows.
 */
using System.Windows.Forms;

internal class PackageReader
{
}

internal class ArchiveReader
{
}

internal class Cache<T>
{
}

public class PackageMetadata
{
}

internal class ResourceGroup
{
}

internal class KeyValue
{
}

public class ResourceItem
{
}

internal class ValueHolder<T>
{
}

internal class Reference
{
}

internal class FolderRef
{
}

internal class DataSource
{
}

public class PreviewRenderer
{
}

internal class Diagnostics2
{
}

internal class HitRecord
{
}

internal class ItemSource
{
}

internal class MessageListView : Panel
{
}
