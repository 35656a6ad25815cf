/*
 * Base class for the form tests. It reaches the form's private controls by field name through
 * reflection, runs searches by filling in the inputs and clicking Go, finds rows by title, reads
 * model properties and reads registry values. Modal dialogs are handled by a WinForms timer that
 * ticks inside the dialog's own message loop and passes the first open form other than Main to a
 * callback, and MessageOf builds on that to read message boxes. The assembly attribute runs every
 * test on an STA thread, as Program does for the app.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using BrightIdeasSoftware;
using Microsoft.Win32;
using NUnit.Framework;
using TorrentFetcher;

[assembly: Apartment(ApartmentState.STA)]

namespace TorrentFetcher.Tests
{
    /// <summary>
    /// Shows the real Main form and drives it through its named controls and menus. Every test
    /// starts with no saved settings and its own save folder.
    /// </summary>
    public abstract class WindowTest
    {
        protected Main Form;
        protected string SaveFolder;

        [SetUp]
        public void OpenWindow()
        {
            // False means no error when no settings have been saved yet.
            Registry.CurrentUser.DeleteSubKeyTree("Software\\TorrentFetcher", false);
            // The random name gives each test its own empty save folder.
            SaveFolder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
            Form = Show();
            // The folder is set after Show, so it replaces the default that the form loaded and is
            // the one saved when the form closes.
            Get<TextBox>("txtSaveTo").Text = SaveFolder;
        }

        [TearDown]
        public void CloseWindow()
        {
            Form.Dispose();
        }

        protected static Main Show()
        {
            var form = new Main();
            form.Show();
            // DoEvents lets the form's start-up handling finish before any test reads its
            // controls.
            Application.DoEvents();
            return form;
        }

        protected T Get<T>(string name, Main form = null)
        {
            // A misspelled name gives a null field and a NullReferenceException; without a form
            // argument the current Form is read.
            return (T) typeof(Main).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form ?? Form);
        }

        protected ObjectListView List
        {
            get { return Get<ObjectListView>("oblstTorrents"); }
        }

        protected static object Saved(string name)
        {
            using (var key = Registry.CurrentUser.OpenSubKey("Software\\TorrentFetcher"))
            {
                // Returns null when the key does not exist, which is the case before anything has
                // been saved.
                return key == null ? null : key.GetValue(name);
            }
        }

        protected void Search(string title, string category, string cap = "50 results")
        {
            Get<TextBox>("txtTitle").Text = title;
            Get<ComboBox>("lstCategories").SelectedItem = category;
            Get<ComboBox>("lstResultCap").SelectedItem = cap;
            Get<Button>("btnGo").PerformClick();
        }

        /// <summary>The model (a parsed row) shown in row <paramref name="index"/>.</summary>
        protected object Row(int index)
        {
            return List.Items[index].Tag;
        }

        protected int RowOf(string title)
        {
            // Matches on the first column's text, and First throws when no row has that title.
            return List.Items.Cast<ListViewItem>().First(item => item.Text == title).Index;
        }

        protected static object Value(object row, string property)
        {
            return row.GetType().GetProperty(property).GetValue(row, null);
        }

        protected IEnumerable<string> Column(int column)
        {
            return List.Items.Cast<ListViewItem>().Select(item => item.SubItems[column].Text);
        }

        protected void Select(string title)
        {
            List.Items[RowOf(title)].Selected = true;
            // Pumps messages so the selection-changed handling runs before the test goes on.
            Application.DoEvents();
        }

        /// <summary>
        /// Runs <paramref name="action"/>; the first dialog it opens is handed to
        /// <paramref name="onDialog"/>, which must close it.
        /// </summary>
        protected static void WithDialog(Action action, Action<Form> onDialog)
        {
            // Timer ticks reach the UI thread even while a modal dialog's loop is running, so the
            // callback can act on the dialog.
            var timer = new System.Windows.Forms.Timer {Interval = 100};
            timer.Tick += delegate
                              {
                                  var dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(form => !(form is Main));
                                  if (dialog == null) return;
                                  // Stopped before the callback runs, so the next tick cannot hand
                                  // the same dialog over a second time.
                                  timer.Stop();
                                  onDialog(dialog);
                              };
            timer.Start();
            try
            {
                // A modal dialog blocks here until the callback closes it.
                action();
            }
            finally
            {
                // Disposed even when the action throws; if no dialog ever opened, the timer simply
                // stops.
                timer.Dispose();
            }
        }

        /// <summary>Runs <paramref name="action"/> and closes the message box it shows: "caption: text".</summary>
        protected static string MessageOf(Action action)
        {
            // Returned unchanged when the action opens no dialog.
            var shown = "no message box";
            WithDialog(action, box =>
                                   {
                                       // Mono's message box keeps its text in this field.
                                       var text = box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
                                       // Gives "caption: text", and an empty text part when the
                                       // field is not found.
                                       shown = box.Text + ": " + (text == null ? "" : text.GetValue(box));
                                       box.Close();
                                   });
            return shown;
        }

        /// <summary>How many requests the stand-in site has logged (run.sh sets BTJUNKIE_LOG).</summary>
        protected static int SiteRequests(string containing)
        {
            // Opened with ReadWrite sharing because the log may still be held open for writing
            // elsewhere.
            using (var log = new FileStream(Environment.GetEnvironmentVariable("BTJUNKIE_LOG"), FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                // Counts every logged line containing the text; the counts add up over the whole
                // run, so callers compare a before and an after value.
                return new StreamReader(log).ReadToEnd().Split('\n').Count(line => line.Contains(containing));
            }
        }
    }
}
