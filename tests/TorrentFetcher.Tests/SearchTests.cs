/*
 * Tests searching through the title box, the category and the cap. It covers titled searches
 * against empty-title browses, composite categories that merge several searches, how many pages a
 * cap fetches as counted in the site's request log, and how row fields are parsed. Each test runs
 * Search from the base class and then reads titles from the first column, or parsed values from
 * the row models.
 */
using System.Linq;
using NUnit.Framework;

namespace TorrentFetcher.Tests
{
    /// <summary>Searches and browses against the stand-in site.</summary>
    public class SearchTests : WindowTest
    {
        private string[] Titles
        {
            get { return Column(0).ToArray(); }
        }

        [Test]
        public void TitledSearchListsTheMatchingRowsOfThatCategory()
        {
            Search("psp", "Games");

            // EquivalentTo ignores the order of the rows.
            Assert.That(Titles, Is.EquivalentTo(new[] {"Kart Racing PSP ISO", "Tiny Tactics PSP"}));
        }

        [Test]
        public void EmptyTitleBrowsesTheCategory()
        {
            Search("", "T.V. Episodes");

            // An empty title browses the whole category: seven rows here.
            Assert.That(Titles, Has.Length.EqualTo(7).And.Contains("Quiz Night 2026-12-10 PDTV"));
        }

        /// <summary>
        /// Merged searches can return the same torrent more than once, and the list keeps the
        /// repeats: "T.V. Full Seasons" gives 6 rows but only 4 distinct titles, while "Movies (DVD
        /// releases)" gives 3 rows with 3 titles.
        /// </summary>
        [TestCase("T.V. Full Seasons", 6, "Comedy Hour Season 3 Complete|Garden Makeover Season 1 DVDRip|Harbour Patrol Season 3 Complete|Science Hour Complete Series")]
        [TestCase("Movies (aXXo)", 2, "Night Train 2025 DVDRip aXXo|Winter Road 2026 aXXo")]
        [TestCase("Movies (DVD releases)", 3, "Film: Part 2 DVDRip|Harbour Lights 2026 DVDRip XviD|Night Train 2025 DVDRip aXXo")]
        [TestCase("Movies (high def)", 8, "City Lights 2025 720p BluRay|Forest Tales Hi Def 720p|Mountain Story 2026 HD 1080p|Ocean Deep 2026 1080p BluRay x264")]
        [TestCase("Games (PSP)", 2, "Kart Racing PSP ISO|Tiny Tactics PSP")]
        [TestCase("Games (Wii)", 2, "Dance Party Wii NTSC|Island Sports Wii PAL")]
        [TestCase("Games (Xbox 360)", 2, "Space Raiders Xbox 360 RF|Street League XBOX360 PAL")]
        [TestCase("Games (Nintendo DS)", 2, "Brain Trainer NDS|Pocket Farm NDS Europe")]
        [TestCase("XXX (DVD releases)", 2, "Late Show Vol 3 DVD|Late Show Vol 4 DVD")]
        [TestCase("XXX (high def)", 5, "After Hours 1080p BluRay|After Hours Hi Def 720p|Midnight Club HD")]
        public void CompositeCategoryMergesItsSearches(string category, int rows, string titles)
        {
            Search("", category);

            Assert.That(Titles, Has.Length.EqualTo(rows));
            // Titles are deduplicated and sorted before they are compared with the expected list.
            Assert.That(Titles.Distinct().OrderBy(title => title), Is.EqualTo(titles.Split('|')));
        }

        [Test]
        public void CompositeSearchAddsTheTitleToItsKeywords()
        {
            Search("winter", "Movies (aXXo)");

            // The title "winter" narrows the composite search to a single row.
            Assert.That(Titles, Is.EqualTo(new[] {"Winter Road 2026 aXXo"}));
        }

        [Test]
        public void ResultCapSetsThePagesFetched()
        {
            Search("linux", "All Categories");
            // The default cap of 50 gives exactly 50 rows.
            Assert.That(Titles, Has.Length.EqualTo(50));

            Search("linux", "All Categories", "100 results");
            // With a cap of 100 the list has only 60 rows, fewer than the cap, and every one of
            // them contains Linux.
            Assert.That(Titles, Has.Length.EqualTo(60).And.All.Contains("Linux"));
        }

        // A titled search stops at the page without "Next >>"; a browse fetches every page of its cap.
        [TestCase("linux", "Software", 60, "q=linux", 2)]
        [TestCase("", "All Categories", 102, "/browse//page", 5)]
        public void PagesFetchedFor250Results(string title, string category, int rows, string request, int pages)
        {
            // The log counts all requests made during the run, so the pages this search fetched
            // are the difference between the counts before and after it.
            var before = SiteRequests(request);

            Search(title, category, "250 results");

            Assert.That(Titles, Has.Length.EqualTo(rows));
            Assert.That(SiteRequests(request) - before, Is.EqualTo(pages));
        }

        [Test]
        public void RowsAreParsedWithVoteSignsUnknownCountsAndWeight()
        {
            Search("", "All Categories", "250 results");

            var upVoted = Row(RowOf("Harbour Patrol S04E07 HDTV XviD"));
            // The vote count keeps its sign as text ("+12") and is parsed to the number 12.
            Assert.That(Value(upVoted, "Votes"), Is.EqualTo("+12"));
            Assert.That(Value(upVoted, "iVotes"), Is.EqualTo(12));
            Assert.That(Value(upVoted, "TorrentValue"), Is.EqualTo(4325.5));
            Assert.That(Value(upVoted, "URL"), Does.StartWith("http://dl.btjunkie.org/torrent/harbour-patrol-s04e07-hdtv-xvid/"));
            Assert.That(Value(upVoted, "Web"), Does.StartWith("http://btjunkie.org/torrent/harbour-patrol-s04e07-hdtv-xvid/"));

            var downVoted = Row(RowOf("Podcast Archive 2026"));
            Assert.That(Value(downVoted, "Votes"), Is.EqualTo("-2"));
            // A down-voted row's weight can be negative: -100 here.
            Assert.That(Value(downVoted, "TorrentValue"), Is.EqualTo(-100));

            var unknown = Row(RowOf("Photo Editor 2.10 Setup"));
            // Unknown seed and peer counts stay "--", missing votes become an empty string and
            // missing comments become 0, yet the row still gets a weight of 3.3.
            Assert.That(Value(unknown, "Seeds"), Is.EqualTo("--"));
            Assert.That(Value(unknown, "Peers"), Is.EqualTo("--"));
            Assert.That(Value(unknown, "Votes"), Is.EqualTo(""));
            Assert.That(Value(unknown, "iComments"), Is.EqualTo(0));
            Assert.That(Value(unknown, "TorrentValue"), Is.EqualTo(3.3));
        }
    }
}
