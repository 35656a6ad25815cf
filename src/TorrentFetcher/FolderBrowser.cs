using System;
using System.Windows.Forms;

namespace TorrentFetcher
{
    /// <summary>
    /// The shell's folder-browse flags that btnBrowse_Click sets.
    /// </summary>
    [Flags]
    public enum BrowseFlags
    {
        BIF_STATUSTEXT = 0x4,
        BIF_EDITBOX = 0x10,
        BIF_NEWDIALOGSTYLE = 0x40
    }

    /// <summary>
    /// Asks for a folder through Windows Forms' FolderBrowserDialog, with Title as its description.
    /// DirectoryPath is the folder chosen, empty when none was.
    /// </summary>
    public class FolderBrowser
    {
        public string Title { get; set; }

        public BrowseFlags Flags { get; set; }

        public string DirectoryPath { get; private set; }

        public DialogResult ShowDialog()
        {
            using (var dialog = new FolderBrowserDialog())
            {
                dialog.Description = Title;
                // The new dialog style is the one with the "Make New Folder" button.
                dialog.ShowNewFolderButton = (Flags & BrowseFlags.BIF_NEWDIALOGSTYLE) != 0;
                var result = dialog.ShowDialog();
                DirectoryPath = dialog.SelectedPath;
                return result;
            }
        }
    }
}
