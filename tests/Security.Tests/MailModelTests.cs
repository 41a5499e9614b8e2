/*
 * Checks that FolderNode and MailPart lists hold the very objects added to them, and that a
 * folder's messages are not copied up to its parent.
 */
using Xunit;

public class MailModelTests
{
    [Fact]
    public void FolderTreeAndPartsKeepWhatIsAdded()
    {
        var root = new FolderNode { Name = "Inbox" };
        var child = new FolderNode { Name = "Work", Parent = root };
        root.Children.Add(child);
        var message = new PackageMetadata();
        child.Messages.Add(message);
        Assert.Same(message, root.Children[0].Messages[0]);
        // A message added to the child leaves the root's own list empty.
        Assert.Empty(root.Messages);

        var part = new MailPart();
        var item = new ResourceItem();
        part.Parts.Add(item);
        Assert.Same(item, part.Parts[0]);
    }
}
