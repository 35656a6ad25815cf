/*
 * Tests how the results list shows parsed rows after browsing all categories with a cap of 250:
 * column texts, default order, sorting and grouping on a header click, and row colours set through
 * FormatRow. Rows are found by title with RowOf, and their models are read by reflection with
 * Value. The header click goes through the list's protected OnColumnClick, so the list's own
 * sort-and-group path runs.
 */
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using NUnit.Framework;

namespace TorrentFetcher.Tests
{
    /// <summary>The results list as the form fills it: texts, order, groups and colours.</summary>
    public class ResultsViewTests : WindowTest
    {
        [Test]
        public void ListShowsConvertedTextsWithBestWeightFirst()
        {
            Search("", "All Categories", "250 results");

            // Sizes are shown with a unit that matches their scale: 0.9 TB, 8.5 GB, 700 MB.
            Assert.That(List.Items[RowOf("Complete Archive Collection")].SubItems[3].Text, Is.EqualTo("0.9 TB"));
            var ocean = List.Items[RowOf("Ocean Deep 2026 1080p BluRay x264")];
            Assert.That(ocean.SubItems[3].Text, Is.EqualTo("8.5 GB"));
            Assert.That(ocean.SubItems[4].Text, Is.EqualTo("320"));
            Assert.That(ocean.SubItems[6].Text, Is.EqualTo("12/13"));
            Assert.That(List.Items[RowOf("Night Train 2025 DVDRip aXXo")].SubItems[3].Text, Is.EqualTo("700 MB"));
            var weights = List.Items.Cast<ListViewItem>().Select(item => (double) Value(item.Tag, "TorrentValue")).ToArray();
            Assert.That(weights, Is.Ordered.Descending);
            // The list starts in descending weight order, and column 7 shows the weight of the
            // first row, the highest.
            Assert.That(List.Items[0].SubItems[7].Text, Is.EqualTo(weights[0].ToString()));
        }

        [Test]
        public void HeaderClickSortsAndGroupsByThatColumn()
        {
            Search("", "All Categories", "250 results");

            // A first click sorts column 4 ascending, so the rows rise by seed count while the
            // groups follow the ascending order of their keys, which here puts Excellent (150
            // seeds or more) first.
            ClickHeader(4);
            Assert.That(GroupTitles(), Is.EqualTo(new[] {"Excellent", "Great", "Good", "Poor", "Bad", "Dead"}));
            Assert.That(List.Groups[0].Items.Cast<ListViewItem>().Select(item => (int) Value(item.Tag, "iSeeds")), Is.All.AtLeast(150));
            // ShowItemCountOnGroups is on, so each header ends with its row count.
            Assert.That(List.Groups[0].Header, Is.EqualTo("Excellent (" + List.Groups[0].Items.Count + " items)"));
            var seeds = List.Items.Cast<ListViewItem>().Select(item => (int) Value(item.Tag, "iSeeds"));
            Assert.That(seeds, Is.Ordered.Ascending);

            // A second click on the same column reverses the order, and the groups reverse with
            // it.
            ClickHeader(4);
            Assert.That(GroupTitles(), Is.EqualTo(new[] {"Dead", "Bad", "Poor", "Good", "Great", "Excellent"}));
        }

        private void ClickHeader(int column)
        {
            // OnColumnClick is invoked through ListView, but Invoke calls the virtual method, so
            // the override in ObjectListView runs.
            typeof(ListView).GetMethod("OnColumnClick", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(List, new object[] {new ColumnClickEventArgs(column)});
        }

        private string[] GroupTitles()
        {
            // Cuts the " (N items)" count off each header; a header without " (" makes Substring
            // throw.
            return List.Groups.Cast<ListViewGroup>().Select(group => group.Header.Substring(0, group.Header.IndexOf(" ("))).ToArray();
        }

        [Test]
        public void RowColoursFollowFormatRow()
        {
            // An empty file with the row's safe name in the save folder makes the row count as
            // already downloaded, which is shown green with white text.
            File.WriteAllText(Path.Combine(SaveFolder, "Wallpapers Pack 1920x1080.torrent"), "");

            Search("", "All Categories", "250 results");

            var saved = List.Items[RowOf("Wallpapers Pack 1920x1080")];
            // The colours are checked on column 7 because FormatRow sets them on each sub-item.
            Assert.That(saved.SubItems[7].BackColor, Is.EqualTo(Color.Green));
            Assert.That(saved.SubItems[7].ForeColor, Is.EqualTo(Color.White));
            var pink = Color.FromArgb(255, 191, 191);
            Assert.That(List.Items[RowOf("Podcast Archive 2026")].SubItems[7].BackColor, Is.EqualTo(pink));
            Assert.That(List.Items[RowOf("Tiny Tactics PSP")].SubItems[7].BackColor, Is.EqualTo(pink));
            Assert.That(List.Items[RowOf("Harbour Patrol S04E07 HDTV XviD")].SubItems[7].BackColor, Is.EqualTo(Color.FromArgb(191, 255, 191)));
            // A row that matches no colour rule keeps the list's own background.
            Assert.That(List.Items[RowOf("Office Suite 7.2 Portable")].SubItems[7].BackColor, Is.EqualTo(List.BackColor));
        }
    }
}
