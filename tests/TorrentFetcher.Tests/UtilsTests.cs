/*
 * Tests the Utils helpers for numbers, dollar amounts, cutting text between markers and splitting,
 * with worked inputs.
 */
using NUnit.Framework;

namespace TorrentFetcher.Tests
{
    public class UtilsTests
    {
        [Test]
        public void NumbersGiveMinusOneForNullAndZeroForBadText()
        {
            // Null gives -1 and unparsable text gives 0, so a missing value can be told apart from
            // a bad one; surrounding spaces are allowed.
            Assert.That(Utils.CInt(null), Is.EqualTo(-1));
            Assert.That(Utils.CInt(" 42 "), Is.EqualTo(42));
            Assert.That(Utils.CInt("12MB"), Is.EqualTo(0));
            Assert.That(Utils.CDbl(null), Is.EqualTo(-1));
            Assert.That(Utils.CDbl("1.5"), Is.EqualTo(1.5));
            Assert.That(Utils.CDbl("--"), Is.EqualTo(0));
        }

        [Test]
        public void FormatDollarsShowsNothingForAMissingAmount()
        {
            Assert.That(Utils.FormatDollars("1234.5"), Is.EqualTo("$1,234.50"));
            Assert.That(Utils.FormatDollars(null), Is.Empty);
        }

        [Test]
        public void TextChopCutsBetweenMarkers()
        {
            Assert.That(Utils.TextChop("a <b>text</b> c", "<b>", "</b>"), Is.EqualTo("text"));
            // A missing end marker keeps everything after the start marker, and when neither
            // marker is present the whole input comes back.
            Assert.That(Utils.TextChop("a <b>text", "<b>", "</b>"), Is.EqualTo("text"));
            Assert.That(Utils.TextChop("no markers", "<b>", "</b>"), Is.EqualTo("no markers"));
        }

        [Test]
        public void SubStringsKeepsEmptyParts()
        {
            // The two dots in "1.0..2" leave an empty part between them, giving four parts.
            Assert.That(Utils.SubStrings("1.0..2", "."), Is.EqualTo(new[] {"1", "0", "", "2"}));
        }
    }
}
