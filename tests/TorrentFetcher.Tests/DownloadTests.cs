/*
 * Tests the actions on one result row, which setup finds with a general-video search for the film
 * and selects. The tests act through the form's menu items, its row context menu or a double click
 * sent by reflection. They then check the torrent file in the test's own save folder, the row's
 * colour, the message box shown, or how many requests the site has logged.
 */
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Net;
using System.Reflection;
using System.Windows.Forms;
using NUnit.Framework;

namespace TorrentFetcher.Tests
{
    /// <summary>The row jobs: download, start immediately, details and the row menu.</summary>
    public class DownloadTests : WindowTest
    {
        private const string Title = "Film: Part 2 DVDRip";

        private string SavedFile
        {
            // Title's colon becomes a comma in the saved name: "Film: Part 2 DVDRip" is looked for
            // as "Film, Part 2 DVDRip.torrent".
            get { return Path.Combine(SaveFolder, "Film, Part 2 DVDRip.torrent"); }
        }

        [SetUp]
        public void FindTheFilm()
        {
            // Select also pumps events, so the form has seen the selection before any test acts on
            // it.
            Search("film", "General video");
            Select(Title);
        }

        private void DoubleClickRow()
        {
            // OnMouseDoubleClick is protected, so reflection raises it on the list; the position
            // is 0,0, so the action depends on the current selection and not on where the click
            // lands.
            typeof(Control).GetMethod("OnMouseDoubleClick", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(List, new object[] {new MouseEventArgs(MouseButtons.Left, 2, 0, 0, 0)});
        }

        private Color RowColour
        {
            get { return List.Items[RowOf(Title)].SubItems[0].BackColor; }
        }

        [Test]
        public void DoubleClickSavesTheTorrentUnderASafeNameAndTurnsTheRowGreen()
        {
            DoubleClickRow();

            // Fetches the same URL directly, so the saved bytes must equal what the site serves.
            var served = new WebClient().DownloadData((string) Value(Row(RowOf(Title)), "URL"));
            Assert.That(File.ReadAllBytes(SavedFile), Is.EqualTo(served));
            Assert.That(RowColour, Is.EqualTo(Color.Green));
        }

        [Test]
        public void DownloadMenuFetchesNothingWhenTheFileIsThere()
        {
            Get<ToolStripMenuItem>("downloadTorrentToolStripMenuItem").PerformClick();
            Assert.That(File.Exists(SavedFile), Is.True);
            // The log keeps growing across tests, so its count before the second click is the
            // baseline; an unchanged count means the second click made no request because the file
            // already exists.
            var fetched = SiteRequests("dl.btjunkie.org");

            Get<ToolStripMenuItem>("downloadTorrentToolStripMenuItem").PerformClick();

            Assert.That(SiteRequests("dl.btjunkie.org"), Is.EqualTo(fetched));
        }

        [Test]
        public void FailedDownloadTurnsTheRowRedAndWarns()
        {
            // Swaps the row model's URL by reflection for another download address, so that the
            // fetch fails.
            Row(RowOf(Title)).GetType().GetProperty("URL").SetValue(Row(RowOf(Title)),
                "http://dl.btjunkie.org/torrent/film/0000000000000000000000000000000000000000/download.torrent", null);

            Assert.That(MessageOf(DoubleClickRow), Does.StartWith("Problem Downloading Torrent: "));
            Assert.That(RowColour, Is.EqualTo(Color.Red));
            // A failed download must not leave a file behind.
            Assert.That(File.Exists(SavedFile), Is.False);
        }

        [Test]
        public void StartImmediatelyIsSavedAtOnceAndFallsBackToTheSaveFolder()
        {
            Get<ToolStripMenuItem>("startImmediatelyAfterDownloadToolStripMenuItem").PerformClick();
            // Ticking the menu item writes StartImmediately to the registry at once, as 1, with no
            // close needed.
            Assert.That(Saved("StartImmediately"), Is.EqualTo(1));

            // Mono can't open a .torrent file with another program, so the code's fallback runs.
            Assert.That(MessageOf(DoubleClickRow), Does.StartWith("Problem Launching Torrent: There was a problem starting"));
            // The torrent is still saved although launching it failed, and the row turns red for
            // the launch problem.
            Assert.That(File.Exists(SavedFile), Is.True);
            Assert.That(RowColour, Is.EqualTo(Color.Red));
        }

        [Test]
        public void OpenDetailsStartsTheRowsDetailPage()
        {
            // Reading the page that the row's Web address serves checks that the address belongs
            // to this row.
            var page = new WebClient().DownloadString((string) Value(Row(RowOf(Title)), "Web"));
            Assert.That(page, Does.Contain("<h1>" + Title + "</h1>"));

            // Mono can't hand an address to a browser: Process.Start fails.
            Assert.Throws<Win32Exception>(Get<ToolStripMenuItem>("openTorrentDetailslaunchesBrowserToolStripMenuItem").PerformClick);
        }

        [Test]
        public void RowMenuOpensOnlyWithARowSelected()
        {
            // With the setup's row selected, the menu may open; once the selection is cleared, the
            // form cancels the opening.
            Assert.That(Opening().Cancel, Is.False);

            List.SelectedItems.Clear();
            Assert.That(Opening().Cancel, Is.True);
        }

        private CancelEventArgs Opening()
        {
            var opening = new CancelEventArgs();
            // OnOpening is protected, so reflection calls it with the form's own menu, which runs
            // its handler; the handler's choice comes back through Cancel.
            typeof(ToolStripDropDown).GetMethod("OnOpening", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(Get<ContextMenuStrip>("mnuRightClick"), new object[] {opening});
            return opening;
        }
    }
}
