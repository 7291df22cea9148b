/*
 * Checks three start-up behaviours. Loading the main form reads the profile file and locks the
 * fields of the default profile, the About window shows the version and closes on OK, and the
 * Encryption class round-trips text.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace LinkClient.Tests
{
    public class StartTests
    {
        [Fact]
        public void StartLoadsAndLocksTheDefaultProfile()
        {
            Ui.Run(fMain =>
            {
                // The fresh temporary config folder may not contain the profile folder yet.
                Directory.CreateDirectory(SessionInfo.GetProfileFolder());
                File.WriteAllText(SessionInfo.GetProfileFile(),
                    "<Profiles><Profile Name=\"Work\" Host=\"work.host\" Port=\"7001\" Nickname=\"worker\" Password=\"wp\" Default=\"No\" />" +
                    "<Profile Name=\"Home\" Host=\"home.host\" Port=\"7002\" Nickname=\"homer\" Password=\"hp\" Default=\"Yes\" /></Profiles>");

                // The Load handler is invoked through reflection because the shared main form was
                // already shown and its Load event has passed.
                Ui.Call(fMain, "frmMain_Load", fMain, EventArgs.Empty);

                ComboBox cProfiles = Ui.Get<ComboBox>(fMain, "cboProfileSelect");
                // Items keep the file's order, and only the profile with Default="Yes" gets the
                // suffix and is selected.
                Assert.Equal(new[] { "Work", "Home (Default)" }, cProfiles.Items.Cast<string>());
                Assert.Equal("Home (Default)", cProfiles.SelectedItem);
                Assert.Equal("homer", Ui.Get<TextBox>(fMain, "txtNickname").Text);
                Assert.Equal("home.host", Ui.Get<TextBox>(fMain, "txtIPAddress").Text);
                Assert.Equal("7002", Ui.Get<TextBox>(fMain, "txtPort").Text);
                Assert.Equal("hp", Ui.Get<TextBox>(fMain, "txtPassword").Text);
                Assert.False(Ui.Get<TextBox>(fMain, "txtNickname").Enabled);
                Assert.False(Ui.Get<TextBox>(fMain, "txtPort").Enabled);
            });
        }

        [Fact]
        public void AboutShowsTheVersion()
        {
            Ui.Run(fMain =>
            {
                Ui.Click(fMain, "itemAbout");

                Form fAbout = Application.OpenForms.OfType<frmAbout>().Single(f => f.Visible);
                Assert.Equal("Version 0.35", Ui.Get<Label>(fAbout, "lblVersion").Text);
                Ui.Click(fAbout, "btnOK");
                // OK disposes the form rather than only hiding it.
                Assert.True(fAbout.IsDisposed);
            });
        }

        [Fact]
        public void CipherRoundTripsAndKeepsControlCharacters()
        {
            string sPlain = "Malice: Hello, World! ~ {0.35|Link}\0\0\n\r";
            string sCipher = Encryption.EncryptData(sPlain.ToCharArray());

            Assert.NotEqual(sPlain, sCipher);
            Assert.Equal(sPlain, Encryption.DecryptData(sCipher.ToCharArray()));
            // The last four characters (two nulls, newline, carriage return) come out unchanged,
            // while every other cipher character stays within printable ASCII, space through
            // tilde.
            Assert.Equal("\0\0\n\r", sCipher.Substring(sCipher.Length - 4));
            Assert.All(sCipher.Substring(0, sCipher.Length - 4), c => Assert.InRange(c, ' ', '~'));
        }
    }
}
