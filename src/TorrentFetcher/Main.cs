/*
 * Runs the main window of a torrent search client. It fetches HTML result pages from a torrent
 * site, parses each row into a TorrentResult, and shows the rows in an ObjectListView with
 * grouping, color coding and a computed weight. A search click clears the shared torrent_results
 * list and calls DoSearch once, or several times for composite categories, so parsed rows are
 * appended page by page. The list is then bound and sorted. Double-clicking a row downloads its
 * .torrent to a temp file, which is then moved to the output folder or opened through the shell.
 * Settings live under a per-user registry key: they are loaded in the constructor and saved on
 * close and whenever an option changes.
 */
#region

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using BrightIdeasSoftware;
using Microsoft.Win32;

#endregion

namespace TorrentFetcher
{
    public partial class Main : Form
    {
        /// <summary>
        /// Not read or written anywhere.
        /// </summary>
        private readonly Dictionary<int, string> TorrentURLs = new Dictionary<int, string>();
        /// <summary>
        /// Holds the parsed rows for the current search. btnGo_Click clears it, and each DoSearch
        /// call appends to it, so composite categories merge the results of several queries before
        /// the list is bound to oblstTorrents.
        /// </summary>
        private readonly List<TorrentResult> torrent_results = new List<TorrentResult>();

        /// <summary>
        /// Builds the form, restores saved settings and installs the grouping and display delegates
        /// for every column. Each group key carries a leading digit that orders the groups, and the
        /// matching title converter strips that digit.
        /// </summary>
        public Main()
        {
            InitializeComponent();

            // Both combo boxes get a selection before LoadSettings runs. If loading fails or no
            // key exists, sCategory, iCategory and DoSearch still find a non-null SelectedItem.
            lstCategories.SelectedIndex = 0;
            lstResultCap.SelectedIndex = 0;

            LoadSettings();

            txtTitle.Focus();

            Text = Application.ProductName + "  v" +
                   Utils.SubStrings(Application.ProductVersion, ".")[0] + "." +
                   Utils.CInt(Utils.SubStrings(Application.ProductVersion, ".")[1]).ToString("00");


            // Groups titles by their first character after every bracket and parenthesis character
            // is removed, upper-cased. For example, "(the) Show" yields "T".
            olvTitle.GroupKeyGetter = delegate(object rowObject)
                                           {
                                               var tr = (TorrentResult) rowObject;

                                               var key =
                                                   tr.Title.Replace("[", string.Empty).Replace("]", string.Empty).
                                                       Replace("(",
                                                               string.Empty).Replace(")", string.Empty).
                                                       Replace("{",
                                                               string.Empty).Replace("}", string.Empty).
                                                       Substring(0, 1).ToUpper();
                                               // A key that round-trips through Utils.CInt
                                               // unchanged is a digit. All such titles share one
                                               // "#" group, so "(1) Foo" lands under "#" instead of
                                               // under "1".
                                               if (Utils.CInt(key).ToString() == key)
                                               {
                                                   return "#";
                                               }
                                               return key;
                                           };

            olvTitle.GroupKeyToTitleConverter = delegate(object groupKey) { return groupKey.ToString(); };


            // Vote buckets run from best to worst through the digit prefix. For example, 20 votes
            // falls in "2Great" because it fails the < 15 test but passes < 40, and any negative
            // count is "5Bad".
            olvVotes.GroupKeyGetter = delegate(object rowObject)
                                           {
                                               var tr = (TorrentResult) rowObject;
                                               if (tr.iVotes < 0) return "5Bad";
                                               if (tr.iVotes == 0) return "4Neutral";
                                               if (tr.iVotes < 15) return "3Good";
                                               if (tr.iVotes < 40) return "2Great";

                                               return "1Excellent";
                                           };

            // Drops the ordering digit, so the group header reads "Great" rather than "2Great".
            olvVotes.GroupKeyToTitleConverter = delegate(object groupKey) { return groupKey.ToString().Substring(1); };


            // Zero or negative comment counts go to "None", 1 to 9 go to "Few", and 10 or more go
            // to "Many".
            olvComments.GroupKeyGetter = delegate(object rowObject)
                                              {
                                                  var tr = (TorrentResult) rowObject;
                                                  if (tr.iComments < 1) return "3None";
                                                  if (tr.iComments < 10) return "2Few";

                                                  return "1Many";
                                              };

            olvComments.GroupKeyToTitleConverter =
                delegate(object groupKey) { return groupKey.ToString().Substring(1); };


            // Seed thresholds are checked in ascending order, so the first matching bound wins.
            // For example, 60 seeds fails < 1, < 10 and < 25, then matches < 70, giving "Good".
            olvSeeds.GroupKeyGetter = delegate(object rowObject)
                                          {
                                              var tr = (TorrentResult) rowObject;

                                              if (tr.iSeeds < 1) return "6Dead";
                                              if (tr.iSeeds < 10) return "5Bad";
                                              if (tr.iSeeds < 25) return "4Poor";
                                              if (tr.iSeeds < 70) return "3Good";
                                              if (tr.iSeeds < 150) return "2Great";

                                              return "1Excellent";
                                          };

            olvSeeds.GroupKeyToTitleConverter = delegate(object groupKey) { return groupKey.ToString().Substring(1); };



            // Uses the same thresholds and labels as the seed grouping, applied to the peer count.
            olvPeers.GroupKeyGetter = delegate(object rowObject)
                                          {
                                              var tr = (TorrentResult) rowObject;

                                              if (tr.iPeers < 1) return "6Dead";
                                              if (tr.iPeers < 10) return "5Bad";
                                              if (tr.iPeers < 25) return "4Poor";
                                              if (tr.iPeers < 70) return "3Good";
                                              if (tr.iPeers < 150) return "2Great";

                                              return "1Excellent";
                                          };

            olvPeers.GroupKeyToTitleConverter = delegate(object groupKey) { return groupKey.ToString().Substring(1); };


            // Sizes are in megabytes, as parsed by iSize. For example, 300 falls in "Large"
            // because it is at least 100 but under 500. A size that failed to parse, and so reads
            // as 0, lands in "Tiny".
            olvSize.GroupKeyGetter = delegate(object rowObject)
                                          {
                                              var tr = (TorrentResult) rowObject;

                                              if (tr.iSize < 1) return "1Tiny";
                                              if (tr.iSize < 25) return "2Small";
                                              if (tr.iSize < 100) return "3Average";
                                              if (tr.iSize < 500) return "4Large";
                                              if (tr.iSize < 2000) return "5Very Large";

                                              return "6Gigantic";
                                          };

            olvSize.GroupKeyToTitleConverter = delegate(object groupKey) { return groupKey.ToString().Substring(1); };


            // Formats the megabyte count with the largest unit that keeps a readable number. For
            // example, 1536 becomes "1.5 GB", 850 becomes "850 MB", and 1048576 becomes "1 TB".
            olvSize.AspectToStringConverter = delegate(object colObject)
                                                  {
                                                      var t = (int) colObject;

                                                      // The switch to the larger unit happens at 900 of
                                                      // the smaller one rather than at 1024. So 950 MB
                                                      // already shows as "0.9 GB".
                                                      if (t >= 900000)
                                                      {
                                                          return (t/1024d/1024d).ToString("#,##0.#") + " TB";
                                                      }

                                                      if (t >= 900)
                                                      {
                                                          return (t/1024d).ToString("#,##0.#") + " GB";
                                                      }

                                                      return t.ToString("#,##0") + " MB";
                                                  };


            // A date that DateReal could not parse comes back as DateTime.MinValue and gets its
            // own "Unknown" group. Other rows are bucketed by age against the local clock. For
            // example, a row added two days ago is "Recent".
            olvDate.GroupKeyGetter = delegate(object rowObject)
                                          {
                                              var tr = (TorrentResult) rowObject;

                                              if (tr.DateReal == DateTime.MinValue) return "0Unknown";
                                              var ts = DateTime.Now - tr.DateReal;

                                              if (ts.TotalDays < 1) return "5New";
                                              if (ts.TotalDays < 4) return "4Recent";
                                              if (ts.TotalDays < 8) return "3Week";
                                              if (ts.TotalDays < 30) return "2Month";

                                              return "1Older";
                                          };

            olvDate.GroupKeyToTitleConverter = delegate(object groupKey) { return groupKey.ToString().Substring(1); };

            // Shows only month and day, without padding. For example, March 7 renders as "3/7".
            olvDate.AspectToStringConverter = delegate(object colObject)
                                                  {
                                                      var t = (DateTime) colObject;

                                                      return t.Month + "/" + t.Day;
                                                  };

            // Every row gets the same key, so grouping by the weight column yields one group and
            // the rows keep their weight order.
            olvTorrentValue.GroupKeyGetter = delegate { return "Weight"; };

            olvTorrentValue.GroupKeyToTitleConverter = delegate(object groupKey) { return groupKey.ToString(); };
        }

        /// <summary>
        /// Persists the output path, start option and last selections whenever the window closes,
        /// including through the Exit menu item.
        /// </summary>
        private void Main_FormClosing(object sender, FormClosingEventArgs e)
        {
            SaveSettings();
        }

        /// <summary>
        /// Minimizing sends the app to the tray by hiding the window; the tray icon stays visible.
        /// The explanatory balloon is shown only until the "SeenBalloonTooltip" app setting records
        /// that it has appeared once.
        /// </summary>
        private void Main_SizeChanged(object sender, EventArgs e)
        {
            if (WindowState == FormWindowState.Minimized)
            {
                if (Utils.GetAppSetting("SeenBalloonTooltip") != "True")
                {
                    ntfyMin.Visible = true;
                    ntfyMin.BalloonTipTitle = "TorrentFetcher";
                    ntfyMin.BalloonTipText =
                        "TorrentFetcher is running in the system tray.  To restore the window, double-click this icon.";
                    ntfyMin.ShowBalloonTip(500);
                    Utils.SetAppSetting("SeenBalloonTooltip", "True");
                }

                Hide();
            }
        }

        /// <summary>
        /// Restores the hidden window from the tray. Show and Activate bring it back, and resetting
        /// WindowState clears the minimized state so it does not hide again.
        /// </summary>
        private void ntfyMin_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            Show();
            Activate();
            WindowState = FormWindowState.Normal;
        }

        private void exitToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Toggles the check mark by hand and saves at once, so the choice survives even if the app
        /// ends without a normal close.
        /// </summary>
        private void startImmediatelyAfterDownloadToolStripMenuItem_Click(object sender, EventArgs e)
        {
            startImmediatelyAfterDownloadToolStripMenuItem.Checked =
                !startImmediatelyAfterDownloadToolStripMenuItem.Checked;

            SaveSettings();
        }

        /// <summary>
        /// Downloads up to the capped number of result pages and parses each into TorrentResult
        /// rows appended to torrent_results. sRequestOpts is used only for categories above 8.
        /// Lower categories build their own query from the search box, or a browse address from
        /// sCategory when the box is blank. The request runs synchronously and shows a wait cursor
        /// meanwhile.
        /// </summary>
        private void DoSearch(string sRequestOpts)
        {
            var ret = string.Empty;
            Cursor = Cursors.WaitCursor;


            var toSrch = txtTitle.Text;

            // Each page is treated as 50 results, so the cap becomes a page count. For example,
            // "250 results" maps to 5 pages.
            var iNumPagesToDL = 1;
            if (lstResultCap.SelectedItem.ToString() == "100 results") iNumPagesToDL = 2;
            if (lstResultCap.SelectedItem.ToString() == "250 results") iNumPagesToDL = 5;
            if (lstResultCap.SelectedItem.ToString() == "500 results") iNumPagesToDL = 10;
            if (lstResultCap.SelectedItem.ToString() == "1,000 results") iNumPagesToDL = 20;

            for (var iPage = 0; iPage < iNumPagesToDL; iPage++)
            {
                try
                {
                    var sPageParam = string.Empty;
                    var sWebURL = string.Empty;

                    // The first page carries no page parameter. Later pages use a one-based
                    // number, so the loop index 1 sends "p=2&".
                    if (iPage > 0) sPageParam = "p=" + (iPage + 1) + "&";

                    // Categories above 8 are local composite codes. btnGo_Click has already built
                    // their full query string, so only the page parameter is prepended.
                    if (iCategory > 8)
                    {
                        sWebURL = "http://btjunkie.org/search?" + sPageParam + sRequestOpts;
                    }
                    else
                    {
                        // A blank search box browses the category listing instead of searching,
                        // with the one-based page number placed in the path.
                        if (toSrch.Trim() == string.Empty)
                            sWebURL = "http://btjunkie.org/browse/" + sCategory + "/page" + (iPage + 1) + "/?o=52&t=1";
                        else
                            sWebURL = "http://btjunkie.org/search?" + sPageParam + "o=52&t=1&c=" + iCategory + "&q=" +
                                      toSrch.Replace(' ', '+');
                    }

                    var wrqWeb = WebRequest.Create(sWebURL);
                    var wrqHTTP = (HttpWebRequest) wrqWeb;
                    wrqHTTP.Accept = "*/*";
                    wrqHTTP.Referer = "http://btjunkie.org/";
                    wrqWeb.Headers.Add("Accept-Language: en-us");
                    wrqWeb.Headers.Add("Accept-Encoding: plain");
                    wrqHTTP.UserAgent =
                        "Mozilla/4.0 (compatible; MSIE 7.0; Windows NT 5.1; Mozilla/4.0 (compatible; MSIE 6.0; Windows NT 5.1; SV1))";
                    wrqHTTP.Connection = "false";
                    wrqWeb.Headers.Add("Pragma: no-cache");
                    wrqWeb.Method = "GET";
                    // Any failure while requesting or reading a page ends the loop without parsing
                    // that page. Rows already added from earlier pages are kept.
                    var wrsWeb = wrqWeb.GetResponse();
                    var srWeb = new StreamReader(wrsWeb.GetResponseStream());
                    ret = srWeb.ReadToEnd();
                    wrsWeb.Close();
                }
                catch
                {
                    break; //no more pages
                }

                // Only the text between the results-table marker and the footer marker is parsed.
                // Splitting on "onmouseover=" gives one chunk per row. Chunks with no title, such
                // as the header, are dropped.
                var sResultsTable = Utils.TextChop(ret, "\"tab_results\"", "\"row_footer\"");
                foreach (
                    var sEach in sResultsTable.Split(new[] {"onmouseover="}, StringSplitOptions.RemoveEmptyEntries))
                {
                    var tr = new TorrentResult(sEach);
                    if (tr.Title.Trim().Length > 0)
                    {
                        torrent_results.Add(tr);
                    }
                }

                // When text was entered, paging stops as soon as a page lacks the "Next" link.
                // Blank browse requests keep fetching until the cap is reached or a request fails.
                if (!ret.Contains("lass=\"WhtUnd\">Next >>") && toSrch.Trim() != string.Empty)
                    break;
                //don't auto dl multiple pages on all searches
            }
            Cursor = Cursors.Default;
        }

        /// <summary>
        /// Starts a new search. Composite categories (codes 9 to 20) issue several site searches
        /// with extra keywords and size filters appended, and their results accumulate. Plain
        /// categories make a single DoSearch call. The merged list is then shown sorted by weight,
        /// highest first.
        /// </summary>
        private void btnGo_Click(object sender, EventArgs e)
        {
            torrent_results.Clear();

            if (iCategory == 9) //btjunkie t.v full seasons category doesn't function
            {
                // Builds each query by appending terms to the search text, trimming, and turning
                // spaces into '+'. For example, "Foo" becomes "Foo+complete+size>600". With an
                // empty box, the trim removes the leading space.
                DoSearch("o=52&t=1&c=4&q=" + (txtTitle.Text + " complete size>600").Trim().Replace(' ', '+'));
                DoSearch("o=52&t=1&c=4&q=" + (txtTitle.Text + " season* size>600").Trim().Replace(' ', '+'));
                DoSearch("o=52&t=1&c=6&q=" + (txtTitle.Text + " complete size>600").Trim().Replace(' ', '+'));
                DoSearch("o=52&t=1&c=6&q=" + (txtTitle.Text + " season* size>600").Trim().Replace(' ', '+'));
            }
            else if (iCategory == 10) // movies (aXXo)
            {
                DoSearch("o=52&t=1&c=6&q=" +
                         (txtTitle.Text + " aXXo size>500 size<2500").Trim().Replace(' ', '+'));
            }
            else if (iCategory == 11) // movies (DVD releases)
            {
                DoSearch("o=52&t=1&c=6&q=" +
                         (txtTitle.Text + " DVDRip size>500 size<2500").Trim().Replace(' ', '+'));
            }
            else if (iCategory == 12) // movies (high def)
            {
                DoSearch("o=52&t=1&c=6&q=" +
                         (txtTitle.Text + " BluRay size>2500 size<15000").Trim().Replace(' ', '+'));
                DoSearch("o=52&t=1&c=6&q=" +
                         (txtTitle.Text + " HD size>2500 size<15000").Trim().Replace(' ', '+'));
                DoSearch("o=52&t=1&c=6&q=" +
                         (txtTitle.Text + " Hi Def size>2500 size<15000").Trim().Replace(' ', '+'));
                DoSearch("o=52&t=1&c=6&q=" +
                         (txtTitle.Text + " 720p size>2500 size<15000").Trim().Replace(' ', '+'));
                DoSearch("o=52&t=1&c=6&q=" +
                         (txtTitle.Text + " 1080p size>2500 size<15000").Trim().Replace(' ', '+'));
            }
            else if (iCategory == 13) //games (PSP)
            {
                DoSearch("o=52&t=1&c=2&q=" +
                         (txtTitle.Text + " PSP size>15").Trim().Replace(' ', '+'));
            }
            else if (iCategory == 14) //games (Wii)
            {
                DoSearch("o=52&t=1&c=2&q=" +
                         (txtTitle.Text + " Wii size>500 size<9500").Trim().Replace(' ', '+'));
            }
            else if (iCategory == 17) //XXX (DVD releases)
            {
                DoSearch("o=52&t=1&c=8&q=" +
                         (txtTitle.Text + " DVD size>500 size<2500").Trim().Replace(' ', '+'));
            }
            else if (iCategory == 18) //XXX (high def)
            {
                DoSearch("o=52&t=1&c=8&q=" +
                         (txtTitle.Text + " BluRay size>500 size<15000").Trim().Replace(' ', '+'));
                DoSearch("o=52&t=1&c=8&q=" +
                         (txtTitle.Text + " HD size>500 size<15000").Trim().Replace(' ', '+'));
                DoSearch("o=52&t=1&c=8&q=" +
                         (txtTitle.Text + " Hi Def size>500 size<15000").Trim().Replace(' ', '+'));
                DoSearch("o=52&t=1&c=8&q=" +
                         (txtTitle.Text + " 720p size>500 size<15000").Trim().Replace(' ', '+'));
                DoSearch("o=52&t=1&c=8&q=" +
                         (txtTitle.Text + " 1080p size>500 size<15000").Trim().Replace(' ', '+'));
            }
            else if (iCategory == 19) //games (Xbox 360)
            {
                DoSearch("o=52&t=1&c=2&q=" +
                         (txtTitle.Text + " Xbox* *360 size>1100 size<15000").Trim().Replace(' ', '+'));
            }
            else if (iCategory == 20) //games (Nintendo DS)
            {
                DoSearch("o=52&t=1&c=2&q=" +
                         (txtTitle.Text + " NDS size>15").Trim().Replace(' ', '+'));
            }
            else
            {
                DoSearch(string.Empty);
            }
            oblstTorrents.SetObjects(torrent_results);
            oblstTorrents.Sort(olvTorrentValue, SortOrder.Descending);
        }

        /// <summary>
        /// Lets the user pick an output folder. Only a non-blank path that exists is accepted, and
        /// it is saved immediately. Cancelling or choosing an invalid path leaves the current
        /// folder unchanged.
        /// </summary>
        private void btnBrowse_Click(object sender, EventArgs e)
        {
            var fb = new FolderBrowser();
            fb.Title = "Select an output folder for downloaded torrents...";
            fb.Flags = BrowseFlags.BIF_EDITBOX | BrowseFlags.BIF_NEWDIALOGSTYLE | BrowseFlags.BIF_STATUSTEXT;

            if (fb.ShowDialog() == DialogResult.OK)
            {
                if (fb.DirectoryPath.Trim() != string.Empty)
                {
                    if (Directory.Exists(fb.DirectoryPath.Trim()))
                    {
                        txtSaveTo.Text = fb.DirectoryPath.Trim();
                        SaveSettings();
                    }
                }
            }
        }

        /// <summary>
        /// Stores a status on the selected row's model and redraws that row, which runs
        /// oblstTorrents_FormatRow to apply the status color. It does nothing when no row is
        /// selected.
        /// </summary>
        private void RefreshSelection(TorrentStatusCode status)
        {
            var idx = oblstTorrents.SelectedIndex;
            if (idx == -1)
            {
                return;
            }
            var tr = (TorrentResult) oblstTorrents.GetModelObject(idx);
            tr.TorrentStatus = status;

            oblstTorrents.RefreshObject(tr);
        }

        /// <summary>
        /// Downloads the selected row's .torrent to a uniquely named temp file. The file is then
        /// moved into the output folder, or opened with its associated application when "start
        /// immediately" is checked. The mouse arguments are never read, which lets the context-menu
        /// handler pass null.
        /// </summary>
        private void oblstTorrents_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            var wc = new WebClient();
            var sFile = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName()) + ".torrent";
            var tr = (TorrentResult) oblstTorrents.GetSelectedObject();
            if (tr == null)
            {
                return;
            }

            // A file with the sanitized title already in the output folder counts as done, so the
            // click is silently ignored.
            if (File.Exists(txtSaveTo.Text + "\\" + SafeDownloadFilename(tr.Title) + ".torrent")) return;

            try
            {
                wc.DownloadFile(tr.URL, sFile);
            }
            catch
            {
                RefreshSelection(TorrentStatusCode.Error);
                MessageBox.Show(
                    "There was a problem downloading the torrent.\r\n\r\nCheck your internet connection and try again.\r\n\r\n\r\n\r\nIt's also possible that you've reached your torrent download limit for the day\r\nfrom btjunkie.org or btjunkie.org is offline or temporarily unavailable.",
                    "Problem Downloading Torrent", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            finally
            {
                wc.Dispose();
            }

            // Without "start immediately", the temp file is renamed into the output folder under
            // the sanitized title. A failed move marks the row as an error and reports it.
            if (startImmediatelyAfterDownloadToolStripMenuItem.Checked == false)
            {
                try
                {
                    File.Move(sFile, txtSaveTo.Text + "\\" + SafeDownloadFilename(tr.Title) + ".torrent");
                }
                catch
                {
                    RefreshSelection(TorrentStatusCode.Error);
                    MessageBox.Show(
                        "There was a problem moving the .torrent file from the temporary files\r\nto your configured output path.  Check your output path and try again.",
                        "Problem Moving Torrent", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
                RefreshSelection(TorrentStatusCode.Downloaded);

                return;
            }
            //start immediately after download option checked (else)

            RefreshSelection(TorrentStatusCode.Downloaded);

            try
            {
                // Hands the temp .torrent to the shell, which opens it with the associated
                // program. If that fails, the file is moved into the output folder so the download
                // is not lost.
                Process.Start(sFile);
            }
            catch
            {
                RefreshSelection(TorrentStatusCode.Error);
                //try to save it so people don't lose
                try
                {
                    File.Move(sFile, txtSaveTo.Text + "\\" + SafeDownloadFilename(tr.Title) + ".torrent");

                    MessageBox.Show(
                        "There was a problem starting the .torrent file.\r\n\r\nAre your associations set correctly?",
                        "Problem Launching Torrent", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
                catch
                {
                    MessageBox.Show(
                        "There was a problem starting the .torrent file.\r\n\r\nAdditionally, there was a problem moving the .torrent from the temporary files\r\nto your configured output path.  Check your output path and .torrent file associations\r\nand try again.",
                        "Problem Launching Torrent", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        /// <summary>
        /// Reads settings from the current user's TorrentFetcher registry key, starting from the
        /// Desktop as the default output folder. If the key does not exist, OpenSubKey returns null
        /// and the next call throws, which the catch absorbs. Any failure skips the remaining
        /// steps, so the selections set in the constructor stay in place.
        /// </summary>
        private void LoadSettings()
        {
            try
            {
                txtSaveTo.Text = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);

                var regKey = Registry.CurrentUser;
                regKey = regKey.OpenSubKey("Software\\" + "TorrentFetcher");

                txtSaveTo.Text = regKey.GetValue("OutputPath", txtSaveTo.Text).ToString();

                // The value is written as a DWORD. Comparing its text with "1" covers both that
                // form and a missing value, which defaults to "0".
                if (regKey.GetValue("StartImmediately", "0").ToString() == "1")
                {
                    startImmediatelyAfterDownloadToolStripMenuItem.Checked = true;
                }

                lstCategories.SelectedIndex = Utils.CInt(regKey.GetValue("LastCategory", "0"));
                lstResultCap.SelectedIndex = Utils.CInt(regKey.GetValue("LastResultsCap", "0"));
                regKey.Close();
            }
            catch
            {
                //settings probably haven't been saved yet
            }
        }

        /// <summary>
        /// Writes the four settings under the current user's Software\TorrentFetcher key. The key
        /// is created first if needed, so the open that follows finds it on the first run as well.
        /// </summary>
        private void SaveSettings()
        {
            var regKey = Registry.CurrentUser;
            regKey = regKey.OpenSubKey("Software", true);
            try
            {
                regKey.CreateSubKey("TorrentFetcher").Close();
            }
            catch
            {
            }
            var regSoftware = regKey;
            regKey = regKey.OpenSubKey("TorrentFetcher", true);
            regSoftware.Close();
            regKey.SetValue("OutputPath", txtSaveTo.Text, RegistryValueKind.String);
            regKey.SetValue("StartImmediately", (startImmediatelyAfterDownloadToolStripMenuItem.Checked ? 1 : 0),
                            RegistryValueKind.DWord);
            regKey.SetValue("LastCategory", lstCategories.SelectedIndex, RegistryValueKind.DWord);
            regKey.SetValue("LastResultsCap", lstResultCap.SelectedIndex, RegistryValueKind.DWord);
            regKey.Close();
        }

        /// <summary>
        /// Gives the listing name used in browse addresses for plain categories. Categories without
        /// one, including every composite category, return an empty string.
        /// </summary>
        private string sCategory
        {
            get
            {
                if (lstCategories.SelectedItem.ToString() == "All Categories") return string.Empty;
                if (lstCategories.SelectedItem.ToString() == "Audio & Music") return "Audio";
                if (lstCategories.SelectedItem.ToString() == "Animé") return "Anime";
                if (lstCategories.SelectedItem.ToString() == "Games") return "Games";
                if (lstCategories.SelectedItem.ToString() == "General video") return "Video";
                if (lstCategories.SelectedItem.ToString() == "Software") return "Software";
                if (lstCategories.SelectedItem.ToString() == "T.V. Episodes") return "TV";
                if (lstCategories.SelectedItem.ToString() == "Unsorted / Other") return "Unsorted";
                if (lstCategories.SelectedItem.ToString() == "XXX") return "XXX";

                return string.Empty;
            }
        }

        /// <summary>
        /// Turns the selected category text into a number. Values up to 8 are sent directly as the
        /// site's category parameter. Values above 8 are composite codes that btnGo_Click expands
        /// into several queries. Unknown text falls back to 0, matching "All Categories".
        /// </summary>
        private int iCategory
        {
            get
            {
                if (lstCategories.SelectedItem.ToString() == "All Categories") return 0;
                if (lstCategories.SelectedItem.ToString() == "Audio & Music") return 1;
                if (lstCategories.SelectedItem.ToString() == "Animé") return 7;
                if (lstCategories.SelectedItem.ToString() == "Games") return 2;
                if (lstCategories.SelectedItem.ToString() == "Games (Nintendo DS)") return 20;
                if (lstCategories.SelectedItem.ToString() == "Games (PSP)") return 13;
                if (lstCategories.SelectedItem.ToString() == "Games (Wii)") return 14;
                if (lstCategories.SelectedItem.ToString() == "Games (Xbox 360)") return 19;
                if (lstCategories.SelectedItem.ToString() == "General video") return 6;
                if (lstCategories.SelectedItem.ToString() == "Movies (aXXo)") return 10;
                if (lstCategories.SelectedItem.ToString() == "Movies (DVD releases)") return 11;
                if (lstCategories.SelectedItem.ToString() == "Movies (high def)") return 12;
                if (lstCategories.SelectedItem.ToString() == "Software") return 3;
                if (lstCategories.SelectedItem.ToString() == "T.V. Episodes") return 4;
                if (lstCategories.SelectedItem.ToString() == "T.V. Full Seasons") return 9;
                if (lstCategories.SelectedItem.ToString() == "Unsorted / Other") return 5;
                if (lstCategories.SelectedItem.ToString() == "XXX") return 8;
                if (lstCategories.SelectedItem.ToString() == "XXX (DVD releases)") return 17;
                if (lstCategories.SelectedItem.ToString() == "XXX (high def)") return 18;
                return 0;
            }
        }

        /// <summary>
        /// Replaces characters that Windows does not allow in file names, so a title can name a
        /// .torrent file. The colon patterns are handled before the lone colon. For example, "Show:
        /// Part 2" becomes "Show, Part 2", while "A:B" becomes "A-B".
        /// </summary>
        private static string SafeDownloadFilename(string sFilename)
        {
            sFilename = sFilename.Replace("/", "-");
            sFilename = sFilename.Replace("\\", "-");
            sFilename = sFilename.Replace(":.", ",.");
            sFilename = sFilename.Replace(": ", ", ");
            sFilename = sFilename.Replace(":", "-");
            sFilename = sFilename.Replace("*", "x");
            sFilename = sFilename.Replace("|", "I");
            sFilename = sFilename.Replace("\"", "''");
            sFilename = sFilename.Replace("?", "_");
            return sFilename;
        }

        /// <summary>
        /// Colors each row by its first cell, then copies that cell's colors to the other seven
        /// subitems so the whole row matches.
        /// </summary>
        private void oblstTorrents_FormatRow(object sender, FormatRowEventArgs e)
        {
            // Without this, every subitem would inherit the item style and the per-cell colors set
            // below would be ignored.
            e.Item.UseItemStyleForSubItems = false;

            if (e.Model.GetType() == typeof (TorrentResult))
            {
                var tr = (TorrentResult) e.Model;

                // Rules are checked in priority order, and the first match wins. Downloaded rows,
                // or rows whose file already exists in the output folder, are green. Error rows
                // are red. Negative votes, low seeds and peers, or under 25 seeds give pink.
                // Positive votes with more than 100 seeds or more than 250 peers give light green.
                if (tr.TorrentStatus == TorrentStatusCode.Downloaded ||
                    File.Exists(txtSaveTo.Text + "\\" + SafeDownloadFilename(tr.Title) + ".torrent"))
                {
                    e.Item.SubItems[0].ForeColor = Color.White;
                    e.Item.SubItems[0].BackColor = Color.Green;
                }
                else if (tr.TorrentStatus == TorrentStatusCode.Error)
                {
                    e.Item.SubItems[0].ForeColor = Color.White;
                    e.Item.SubItems[0].BackColor = Color.Red;
                }
                else if (tr.Votes.Contains("-"))
                {
                    e.Item.SubItems[0].BackColor = Color.FromArgb(255, 191, 191);
                }
                else if (tr.iSeeds < 50 && tr.iPeers < 50)
                {
                    e.Item.SubItems[0].BackColor = Color.FromArgb(255, 191, 191);
                }
                else if (tr.iSeeds < 25)
                {
                    e.Item.SubItems[0].BackColor = Color.FromArgb(255, 191, 191);
                }
                else if (tr.Votes.Contains("+"))
                {
                    if (tr.iSeeds > 100)
                    {
                        e.Item.SubItems[0].BackColor = Color.FromArgb(191, 255, 191);
                    }
                    else if (tr.iPeers > 250)
                    {
                        e.Item.SubItems[0].BackColor = Color.FromArgb(191, 255, 191);
                    }
                }
            }

            // Subitems 1 through 7 are the other columns. This assumes all eight columns are
            // present in every row.
            for (var iSub = 1; iSub <= 7; iSub++)
            {
                e.Item.SubItems[iSub].ForeColor = e.Item.SubItems[0].ForeColor;
                e.Item.SubItems[iSub].BackColor = e.Item.SubItems[0].BackColor;
            }
        }

        /// <summary>
        /// Shows the executable's file version, with the minor part padded to two digits, followed
        /// by its build and private parts, in an About box.
        /// </summary>
        private void aboutTorrentFetToolStripMenuItem_Click(object sender, EventArgs e)
        {
            var fvi = FileVersionInfo.GetVersionInfo(Application.ExecutablePath);

            MessageBox.Show(
                "Version " + fvi.FileMajorPart + "." + fvi.FileMinorPart.ToString("00") + ", build ID " +
                fvi.FileBuildPart + "." + fvi.FilePrivatePart +
                "\r\n\r\nWritten by Jordan Sample\r\nwww.author.example\r\nCopyright © " +
                (DateTime.Now.Year <= 2008 ? "2008" : "2009-" + DateTime.Now.Year) +
                " Jordan Sample.\r\nAll Rights Reserved.",
                "About " + Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        /// <summary>
        /// Reuses the double-click download path for the selected row. The handler does not read
        /// its mouse arguments, so null is passed.
        /// </summary>
        private void downloadTorrentToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (oblstTorrents.SelectedIndex != -1)
            {
                oblstTorrents_MouseDoubleClick(sender, null);
            }
        }

        private void openTorrentDetailslaunchesBrowserToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (oblstTorrents.SelectedIndex != -1)
            {
                // Opens the row's detail page with the shell's default handler for that address.
                var tr = (TorrentResult) oblstTorrents.SelectedObject;
                // A row whose detail-page link was not parsed has no address to open.
                if (tr.Web != string.Empty)
                    Process.Start(tr.Web);
            }
        }

        /// <summary>
        /// Cancels the context menu when nothing is selected, so both menu actions can count on a
        /// selected row.
        /// </summary>
        private void mnuRightClick_Opening(object sender, CancelEventArgs e)
        {
            if (oblstTorrents.SelectedIndex == -1)
            {
                e.Cancel = true;
            }
        }

        #region Nested type: TorrentResult

        /// <summary>
        /// Holds one scraped result row. The raw strings come from the HTML, and integer, date and
        /// weight properties derived from them feed the list view's columns, grouping and sorting.
        /// </summary>
        private class TorrentResult
        {
            private string sTitle = string.Empty;
            private string sURL = string.Empty;
            private string sVotes = string.Empty;
            private string sComments = string.Empty;
            private string sSize = string.Empty;
            private string sDate = string.Empty;
            private string sSeeds = string.Empty;
            private string sPeers = string.Empty;
            private string sWeb = string.Empty;
            /// <summary>
            /// Starts as None and is changed only through RefreshSelection after a download
            /// attempt; oblstTorrents_FormatRow reads it.
            /// </summary>
            public TorrentStatusCode TorrentStatus;

            /// <summary>
            /// Parses one HTML row chunk by cutting text between fixed markup markers. A chunk
            /// without "onmouseout=" leaves every field empty, and DoSearch then discards it
            /// because the title is blank.
            /// </summary>
            public TorrentResult(string s)
            {
                if (s.Contains("onmouseout="))
                {
                    // Takes the anchor text after the title marker, strips any HTML tags with the
                    // regex, and drops the one character that follows the marker.
                    sTitle =
                        Regex.Replace(Utils.TextChop(s, "class=\"BlckUnd\"", "</a>"), "<(.|\\n)*?>", string.Empty).
                            Substring(1);

                    if (s.Contains("http://dl.btjunkie.org/torrent/"))
                    sURL = "http://dl.btjunkie.org/torrent/" + Utils.TextChop(s, "http://dl.btjunkie.org/torrent/", "\"");
                    if (s.Contains("\t<a href=\""))
                        sWeb = "http://btjunkie.org" +
                            Utils.TextChop(s.Replace("\r", string.Empty), "&nbsp;\n\t\t<a href=\"", "\"");
                    // The vote count can appear with or without a font tag after the vote icon. If
                    // the first extraction still contains '>', the other marker form is tried. The
                    // '-' or '+' prefix records the vote direction, which oblstTorrents_FormatRow
                    // checks.
                    if (s.Contains("/images/vote_down.png')\">"))
                    {
                        sVotes = "-" + Utils.TextChop(s, "/images/vote_down.png')\">", "</");
                        if (sVotes.Contains(">"))
                        {
                            sVotes = "-" + Utils.TextChop(s, "/images/vote_down.png')\"><font size=\"-2\">", "</");
                        }
                    }
                    else if (s.Contains("/images/vote_up.png')\">"))
                    {
                        sVotes = "+" + Utils.TextChop(s, "/images/vote_up.png')\"><font size=\"-2\">", "</");
                        if (sVotes.Contains(">"))
                        {
                            sVotes = "+" + Utils.TextChop(s, "/images/vote_up.png')\">", "</");
                        }
                    }

                    // Uses the same two-marker fallback as the vote count: a '>' in the result
                    // means the wrong markup form was matched.
                    if (s.Contains("/images/comment_icon.png"))
                    {
                        sComments = Utils.TextChop(s, "/images/comment_icon.png')\"><font size=\"-2\">", "</font>");
                        if (sComments.Contains(">"))
                        {
                            sComments = Utils.TextChop(s, "/images/comment_icon.png')\">", "</");
                        }
                    }

                    // Size, date, seeds and peers sit in header cells that differ only by width
                    // and font color. Each marker therefore includes both, so the right cell is
                    // matched.
                    sSize =
                        Utils.TextChop(s,
                                       "<th width=\"10%\" align=\"center\"><font color=\"#808080\" " +
                                       "style=\"font-weight: bold;\">",
                                       "</font>");

                    sDate =
                        Utils.TextChop(s,
                                       "<th width=\"5%\" align=\"center\"><font color=\"#808080\" style=\"font-weight: " +
                                       "bold;\">",
                                       "</font>");

                    sSeeds =
                        Utils.TextChop(s,
                                       "<th width=\"5%\" align=\"center\"><font color=\"#32CD32\" style=\"font-weight: " +
                                       "bold;\">",
                                       "</font>");
                    // An "X" in the seed or peer cell is stored as "--". That text does not parse
                    // as a number, so it contributes no seeds or peers.
                    if (sSeeds == "X")
                    {
                        sSeeds = "--";
                    }
                    sPeers =
                        Utils.TextChop(s,
                                       "<th width=\"5%\" align=\"center\"><font color=\"#00CED1\" style=\"font-weight: " +
                                       "bold;\">",
                                       "</font>");
                    if (sPeers == "X")
                    {
                        sPeers = "--";
                    }
                }
            }

            public string Title
            {
                get { return sTitle; }
                set { sTitle = value; }
            }

            public string URL
            {
                get { return sURL; }
                set { sURL = value; }
            }

            public string Votes
            {
                get { return sVotes; }
                set { sVotes = value; }
            }

            public int iComments
            {
                get { return Utils.CInt(sComments); }
                set { sComments = value.ToString(); }
            }

            /// <summary>
            /// Removes the "MB" unit so the remaining number parses. The size columns treat the
            /// result as megabytes.
            /// </summary>
            public int iSize
            {
                get { return Utils.CInt(sSize.Replace("MB", string.Empty)); }
            }

            public int iSeeds
            {
                get { return Utils.CInt(sSeeds); }
                set { sSeeds = value.ToString(); }
            }

            public int iPeers
            {
                get { return Utils.CInt(sPeers); }
                set { sPeers = value.ToString(); }
            }

            public int iVotes
            {
                get { return Utils.CInt(sVotes); }
                set { sVotes = value.ToString(); }
            }

            public string Comments
            {
                get { return sComments; }
                set { sComments = value; }
            }

            public string Size
            {
                get { return sSize; }
                set { sSize = value; }
            }

            public string Date
            {
                get { return sDate; }
                set { sDate = value; }
            }

            public string Seeds
            {
                get { return sSeeds; }
                set { sSeeds = value; }
            }

            public string Peers
            {
                get { return sPeers; }
                set { sPeers = value; }
            }

            public string Web
            {
                get { return sWeb; }
                set { sWeb = value; }
            }

            /// <summary>
            /// Parses the scraped date with the current culture's rules. Any parse failure yields
            /// DateTime.MinValue, which the date grouping labels "Unknown".
            /// </summary>
            public DateTime DateReal
            {
                get
                {
                    try
                    {
                        return DateTime.Parse(Date);
                    }
                    catch
                    {
                    }
                    return DateTime.MinValue;
                }
            }

            /// <summary>
            /// Ranks rows for the default sort. Seeds and peers are clamped to at least 1, then
            /// (seeds·10/peers + 1)·15·(seeds/50) is computed and rounded to one decimal. Any
            /// negative vote count forces -100. For example, 100 seeds and 20 peers give (50 +
            /// 1)·15 = 765, times 2, for a weight of 1530.
            /// </summary>
            public double TorrentValue
            {
                get
                {
                    var dPeers = Utils.CDbl(Peers);
                    if (dPeers < 1) dPeers = 1;

                    var dSeeds = Utils.CDbl(Seeds);
                    if (dSeeds < 1) dSeeds = 1;

                    var ret = (dSeeds * 10/dPeers + 1) * 15;

                    ret = ret*(dSeeds/50); // weight it towards torrents with better seed:peer ratios

                    if (Utils.CInt(Votes) < 0) ret = -100;

                    return Math.Round(ret, 1);
                }
            }
        }

        #endregion

        /// <summary>
        /// Download state of a row. New results start as None, and RefreshSelection sets Downloaded
        /// or Error after an attempt; oblstTorrents_FormatRow colors the title cell from it.
        /// </summary>
        private enum TorrentStatusCode
        {
            None,
            Downloaded,
            Error
        }
    }
}
