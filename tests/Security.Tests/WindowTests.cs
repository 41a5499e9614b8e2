/*
 * Builds the real MainForm, ExportForm and MessageRow and finds their controls by name, checking
 * that the main window has its trees, list and four preview tabs, that the export dialog shares
 * the main folder tree, that its mode radio buttons switch which panel is enabled, and that row
 * properties reach their labels.
 */
using System.Linq;
using System.Windows.Forms;
using Xunit;

public class WindowTests
{
    /// <summary>
    /// Searches all descendants, and Single throws unless exactly one control has that name, so a
    /// missing or duplicate name fails the test, as does a cast to the wrong control type.
    /// </summary>
    private static T Find<T>(Control parent, string name) where T : Control
    {
        return (T)parent.Controls.Find(name, true).Single();
    }

    [Fact]
    public void MainWindowHoldsTreesMessageListAndPreviewTabs()
    {
        using (var form = new MainForm())
        {
            var tree = Find<TreeView>(form, "treeViewMail");
            Find<TreeView>(form, "treeViewAll");
            Find<Panel>(form, "messageListView");
            Assert.Equal(4, Find<TabControl>(form, "tabControlPreview").TabPages.Count);
            Assert.Same(tree, form.FolderTree);
        }
    }

    [Fact]
    public void ExportButtonOpensDialogOnFolderTreeAndModesSwitchPanels()
    {
        using (var form = new MainForm())
        {
            form.Show();
            Find<Button>(form, "btnExport").PerformClick();
            // The dialog is found through OwnedForms, so exactly one owned form must exist after
            // the click.
            var export = (ExportForm)form.OwnedForms.Single();
            Assert.Same(form.FolderTree, export.ExportTree);

            var local = Find<Panel>(export, "modeLocalPanel");
            var global = Find<Panel>(export, "modeGlobalPanel");
            Assert.True(local.Enabled);
            Assert.False(global.Enabled);
            // Checking the global radio button alone flips the Enabled state of both panels.
            Find<RadioButton>(export, "modeGlobal").Checked = true;
            Assert.False(local.Enabled);
            Assert.True(global.Enabled);

            // A closed dialog is disposed, so the button makes a new one.
            export.Close();
            Find<Button>(form, "btnExport").PerformClick();
            Assert.NotSame(export, form.OwnedForms.Single());
        }
    }

    [Fact]
    public void MessageRowShowsItsValuesInItsLabels()
    {
        using (var row = new MessageRow { Sender = "ann@example.org", Subject = "Hello", Date = "2026-12-24", Size = "4 KB" })
        {
            Assert.Equal("ann@example.org", Find<Label>(row, "label1").Text);
            Assert.Equal("Hello", Find<Label>(row, "label2").Text);
            Assert.Equal("2026-12-24", Find<Label>(row, "label3").Text);
            Assert.Equal("4 KB", Find<Label>(row, "label4").Text);
        }
    }
}
