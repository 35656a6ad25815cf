/*
 * Tests the whole window: startup defaults, the save-folder browse dialog, settings that close
 * writes to the registry and a new form reads back, hiding to the tray on minimise, the About box
 * and Exit. A test that needs a fresh start disposes setup's form and stores a new one from Show
 * in Form, so teardown disposes that one. Dialogs are answered through WithDialog and message
 * boxes read through MessageOf.
 */
using System;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Linq;
using NUnit.Framework;

namespace TorrentFetcher.Tests
{
    public class MainWindowTests : WindowTest
    {
        [Test]
        public void StartsWithTitleDefaultsDesktopFolderAndTrayIcon()
        {
            // Setup has already written its save folder into txtSaveTo, so only a new form shows
            // the Desktop default.
            Form.Dispose();
            Form = Show();

            // The title has two spaces before the version.
            Assert.That(Form.Text, Is.EqualTo("TorrentFetcher  v1.00"));
            Assert.That(Get<ComboBox>("lstCategories").SelectedItem, Is.EqualTo("All Categories"));
            Assert.That(Get<ComboBox>("lstResultCap").SelectedItem, Is.EqualTo("50 results"));
            Assert.That(Get<TextBox>("txtSaveTo").Text, Is.EqualTo(Environment.GetFolderPath(Environment.SpecialFolder.Desktop)));
            Assert.That(Get<NotifyIcon>("ntfyMin").Icon, Is.Not.Null);
            Assert.That(Form.Icon, Is.Not.Null);
        }

        [Test]
        public void BrowseTakesAChosenExistingFolderAndIgnoresAMissingOne()
        {
            var desktop = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
            // ChooseFolder looks only among the children of the dialog tree's first node, so both
            // folders are made directly on the Desktop.
            var chosen = Directory.CreateDirectory(Path.Combine(desktop, "chosen")).FullName;
            var gone = Directory.CreateDirectory(Path.Combine(desktop, "gone")).FullName;

            WithDialog(Get<Button>("btnBrowse").PerformClick, dialog => ChooseFolder(dialog, chosen));
            Assert.That(Get<TextBox>("txtSaveTo").Text, Is.EqualTo(chosen));
            Assert.That(Saved("OutputPath"), Is.EqualTo(chosen));

            WithDialog(Get<Button>("btnBrowse").PerformClick, dialog =>
                                                                   {
                                                                       // The folder is deleted while the dialog is open and
                                                                       // still lists it, so the path picked no longer
                                                                       // exists and must be ignored.
                                                                       Directory.Delete(gone);
                                                                       ChooseFolder(dialog, gone);
                                                                   });
            Assert.That(Get<TextBox>("txtSaveTo").Text, Is.EqualTo(chosen));
        }

        private static void ChooseFolder(Form dialog, string folder)
        {
            // Single throws unless the dialog has exactly one TreeView and one OK button, so this
            // depends on how Mono builds the dialog.
            var tree = dialog.Controls.OfType<TreeView>().Single();
            // Each node's Tag is expected to hold its full path.
            tree.SelectedNode = tree.Nodes[0].Nodes.Cast<TreeNode>().Single(node => (string) node.Tag == folder);
            dialog.Controls.OfType<Button>().Single(button => button.Text == "OK").PerformClick();
        }

        [Test]
        public void SettingsSavedOnCloseAreLoadedByTheNextWindow()
        {
            Get<ToolStripMenuItem>("startImmediatelyAfterDownloadToolStripMenuItem").Checked = true;
            Get<ComboBox>("lstCategories").SelectedItem = "Games (Wii)";
            Get<ComboBox>("lstResultCap").SelectedItem = "500 results";
            // Closing the form is what saves the settings.
            Form.Close();

            // What the next start reads: Mono keeps HKCU in files under $HOME/.mono/registry.
            var stored = XDocument.Load(Path.Combine(Environment.GetEnvironmentVariable("HOME"), ".mono/registry/CurrentUser/software/torrentfetcher/values.xml"));
            // The result cap is stored as its index in the combo box, not as its text: "500
            // results" is saved as "3".
            Assert.That(stored.Root.Elements().Single(value => (string) value.Attribute("name") == "LastResultsCap").Value, Is.EqualTo("3"));

            Form = Show();
            // The save folder that setup typed in was saved on close and read by the new form.
            Assert.That(Get<TextBox>("txtSaveTo").Text, Is.EqualTo(SaveFolder));
            Assert.That(Get<ToolStripMenuItem>("startImmediatelyAfterDownloadToolStripMenuItem").Checked, Is.True);
            Assert.That(Get<ComboBox>("lstCategories").SelectedItem, Is.EqualTo("Games (Wii)"));
            Assert.That(Get<ComboBox>("lstResultCap").SelectedItem, Is.EqualTo("500 results"));
        }

        [Test]
        public void MinimisingHidesToTheTrayAndStoresThatTheBalloonWasSeen()
        {
            // The balloon flag goes to the app domain's configuration file, not to the registry.
            var config = AppDomain.CurrentDomain.SetupInformation.ConfigurationFile;
            var tray = Get<NotifyIcon>("ntfyMin");

            Form.WindowState = FormWindowState.Minimized;
            // Hiding happens while events are handled, so this pumps messages for up to 100 × 20
            // ms = 2 s until the form is hidden.
            for (var wait = 0; wait < 100 && Form.Visible; wait++)
            {
                Application.DoEvents();
                Thread.Sleep(20);
            }

            Assert.That(Form.Visible, Is.False);
            Assert.That(tray.BalloonTipText, Does.Contain("running in the system tray"));
            // Opening the file again reads what was written to disk, not a cached copy.
            var stored = ConfigurationManager.OpenMappedExeConfiguration(new ExeConfigurationFileMap {ExeConfigFilename = config},
                                                                         ConfigurationUserLevel.None);
            Assert.That(stored.AppSettings.Settings["SeenBalloonTooltip"].Value, Is.EqualTo("True"));
        }

        [Test]
        public void AboutShowsVersionBuildAndCopyright()
        {
            var about = MessageOf(Get<ToolStripMenuItem>("aboutTorrentFetToolStripMenuItem").PerformClick);

            Assert.That(about, Does.StartWith("About TorrentFetcher: Version "));
            Assert.That(about, Does.Contain(", build ID ").And.Contain("Copyright © 2009-" + DateTime.Now.Year));
        }

        [Test]
        public void ExitClosesAndSaves()
        {
            Get<ComboBox>("lstCategories").SelectedItem = "Software";

            Get<ToolStripMenuItem>("exitToolStripMenuItem").PerformClick();

            // Either a disposed form or a hidden one counts as closed.
            Assert.That(Form.IsDisposed || !Form.Visible, Is.True);
            // Like the cap, the category is saved as its index in the list.
            Assert.That(Saved("LastCategory"), Is.EqualTo(Get<ComboBox>("lstCategories").Items.IndexOf("Software")));
        }
    }
}
