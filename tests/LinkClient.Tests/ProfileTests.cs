/*
 * Drives the profile manager through its buttons and fields, then checks both the saved profile
 * XML file and the main window's profile list. NewProfile fills the form for a new default
 * profile, and Stored reads one attribute back from the file. The single test runs a rejected
 * save, two adds, a rename, a delete and a selection in that order, each step relying on the state
 * the previous one left.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using Xunit;

namespace LinkClient.Tests
{
    public class ProfileTests
    {
        /// <summary>
        /// Leaves the form unsaved with Default checked; the nickname is the name lowercased, so
        /// "Home" gets "home".
        /// </summary>
        private static void NewProfile(frmProfileManager fProfiles, string sName, string sPort)
        {
            Ui.Click(fProfiles, "btnNewProfile");
            Ui.SetText(fProfiles, "txtProfileName", sName);
            Ui.SetText(fProfiles, "txtNickname", sName.ToLower());
            Ui.SetText(fProfiles, "txtIPAddress", "127.0.0.1");
            Ui.SetText(fProfiles, "txtPassword", "pass");
            Ui.SetText(fProfiles, "txtPort", sPort);
            Ui.Get<CheckBox>(fProfiles, "chkDefaultProfile").Checked = true;
        }

        /// <summary>
        /// Reloads the file on each call; Single throws if no profile, or more than one, carries
        /// the name.
        /// </summary>
        private static string Stored(string sName, string sAttribute)
        {
            return XDocument.Load(SessionInfo.GetProfileFile()).Root.Elements("Profile")
                .Single(x => (string)x.Attribute("Name") == sName).Attribute(sAttribute).Value;
        }

        [Fact]
        public void ProfileManagerKeepsProfilesAndTheMainListFollows()
        {
            Ui.Run(fMain =>
            {
                Ui.Click(fMain, "itemOpenProfileManager");
                frmProfileManager fProfiles = Ui.Shown<frmProfileManager>();
                ComboBox cMain = Ui.Get<ComboBox>(fMain, "cboProfileSelect");

                NewProfile(fProfiles, "Home", "70a");
                // The port "70a" is rejected with exactly one message box, and nothing is written,
                // since the file does not exist yet.
                Assert.Equal("Please input a valid port number!", Ui.Answering(() => Ui.Click(fProfiles, "btnSave")).Single());
                Assert.False(File.Exists(SessionInfo.GetProfileFile()));
                Ui.SetText(fProfiles, "txtPort", "7000");
                Ui.Click(fProfiles, "btnSave");
                // New after Edit adds a profile rather than editing one.
                Ui.Click(fProfiles, "btnEdit");
                NewProfile(fProfiles, "Work", "7001");
                Assert.Empty(Ui.Answering(() => Ui.Click(fProfiles, "btnSave")));

                // Checking Default on Work cleared it on Home, leaving a single default.
                Assert.Equal("No", Stored("Home", "Default"));
                Assert.Equal("Yes", Stored("Work", "Default"));
                // Until pumps messages while polling, so the main combo box is read after its
                // pending updates run; only the default entry carries the suffix.
                Assert.True(Ui.Until(() => cMain.Items.Count == 2));
                Assert.Equal(new[] { "Home", "Work (Default)" }, cMain.Items.Cast<string>());

                Ui.Get<ListBox>(fProfiles, "lstProfiles").SelectedItem = "Home";
                Ui.Click(fProfiles, "btnEdit");
                // Renaming keeps the nickname, which is why the main window later shows "home" for
                // House.
                Ui.SetText(fProfiles, "txtProfileName", "House");
                Ui.SetText(fProfiles, "txtPort", "7002");
                Assert.Empty(Ui.Answering(() => Ui.Click(fProfiles, "btnSave")));
                Assert.Equal("7002", Stored("House", "Port"));

                Ui.Get<ListBox>(fProfiles, "lstProfiles").SelectedItem = "Work (Default)";
                // The confirmation is answered Yes, so only House stays in the file.
                Assert.Equal("Are you sure you want to delete this profile?", Ui.Answering(() => Ui.Click(fProfiles, "btnDelete"), DialogResult.Yes).Single());
                Assert.Equal(new[] { "House" }, XDocument.Load(SessionInfo.GetProfileFile()).Root.Elements("Profile").Select(x => (string)x.Attribute("Name")));
                Assert.True(Ui.Until(() => cMain.Items.Count == 1));

                cMain.SelectedItem = "House";
                Assert.Equal("7002", Ui.Get<TextBox>(fMain, "txtPort").Text);
                Assert.Equal("home", Ui.Get<TextBox>(fMain, "txtNickname").Text);
                Assert.False(Ui.Get<TextBox>(fMain, "txtPort").Enabled);
            });
        }
    }
}
