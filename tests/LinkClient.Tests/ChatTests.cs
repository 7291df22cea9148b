/*
 * Drives frmMain and the private chat forms against a Server with scripted Peer clients. Each test
 * logs in as alice and acts through control and handler names. It then asserts on what the peers
 * received or what the forms show. The tests cover private messages, window reuse, blocking and
 * log saving.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace LinkClient.Tests
{
    public class ChatTests
    {
        /// <summary>Selects a user in the list and opens its menu, as a right click does.</summary>
        private static void OpenMenuFor(frmMain fMain, string sUser)
        {
            Ui.Get<ListBox>(fMain, "lstUsers").SelectedItem = sUser;
            // The menu's Opening handler sets which items are enabled and how they are labelled
            // from the selected user, so items are read or clicked only after this call.
            Ui.Call(fMain, "menuChat_Opening", null, new CancelEventArgs());
        }

        [Fact]
        public void PrivateChatSendsAndReopensTheSameWindow()
        {
            using (Server sServer = new Server())
            using (Peer pBob = new Peer(sServer, "bob"))
            {
                Ui.Run(fMain =>
                {
                    Ui.ConnectWith(fMain, sServer, 2);
                    OpenMenuFor(fMain, "bob");
                    Ui.Click(fMain, "itemPrivMsg");

                    frmPrivate fPrivate = Ui.Shown<frmPrivate>();
                    Assert.Equal("Private Chat - bob", fPrivate.Text);
                    Ui.SetText(fPrivate, "txtMessage", "secret");
                    Ui.Click(fPrivate, "btnSend");
                    // frmPrivate sends "Pbob:secret", and bob receives it with alice's name in
                    // place of his own and a space after the colon.
                    Assert.True(pBob.Got("Palice: secret"));
                    Assert.Matches(@"\(\d\d:\d\d\) alice: secret", Ui.Get<TextBox>(fPrivate, "txtRData").Text);

                    // Closing only hides the window, so the menu item must find and show the same
                    // instance rather than fill a second slot.
                    fPrivate.Close();
                    Assert.False(fPrivate.Visible);
                    Ui.Click(fMain, "itemPrivMsg");
                    Assert.Same(fPrivate, Ui.Shown<frmPrivate>());
                    Assert.Single(SessionInfo.PrivateForm, f => f != null);
                });
            }
        }

        [Fact]
        public void PrivateMessageOpensARequestOrTheOpenWindow()
        {
            using (Server sServer = new Server())
            using (Peer pBob = new Peer(sServer, "bob"))
            {
                Ui.Run(fMain =>
                {
                    Ui.ConnectWith(fMain, sServer, 2);
                    // Bob's message to alice, with no window open for him, raises a request
                    // instead of opening a chat.
                    pBob.Send("Palice:first");
                    frmPrivateRequest fRequest = Ui.Shown<frmPrivateRequest>();
                    Assert.Equal("bob: first", Ui.Get<TextBox>(fRequest, "txtMessage").Text);
                    Ui.Click(fRequest, "btnDecline");
                    // Declining disposes the request and opens no chat window.
                    Assert.True(fRequest.IsDisposed);
                    Assert.DoesNotContain(Application.OpenForms.OfType<frmPrivate>(), f => f.Visible);

                    pBob.Send("Palice:second");
                    fRequest = Ui.Shown<frmPrivateRequest>();
                    // The first message is kept in the request and moves into the accepted window.
                    // Later messages from bob go straight there without a new request.
                    Ui.Click(fRequest, "btnAccept");
                    frmPrivate fPrivate = Ui.Shown<frmPrivate>();
                    Assert.Equal("Private Chat - bob", fPrivate.Text);

                    pBob.Send("Palice:third");
                    TextBox tChat = Ui.Get<TextBox>(fPrivate, "txtRData");
                    Assert.True(Ui.Until(() => tChat.Text.Contains("bob: third")));
                    // The pattern checks both order and stamps: the accepted message comes first,
                    // then the next one on its own line.
                    Assert.Matches(@"^\(\d\d:\d\d\) bob: second\r?\n\(\d\d:\d\d\) bob: third", tChat.Text);
                    Assert.DoesNotContain(Application.OpenForms.OfType<frmPrivateRequest>(), f => f.Visible);
                });
            }
        }

        [Fact]
        public void BlockedUserIsNotHeardUntilUnblocked()
        {
            using (Server sServer = new Server())
            using (Peer pBob = new Peer(sServer, "bob"))
            using (Peer pCarol = new Peer(sServer, "carol"))
            {
                Ui.Run(fMain =>
                {
                    Ui.ConnectWith(fMain, sServer, 3);
                    // The user's own entry allows neither a private chat nor a block.
                    OpenMenuFor(fMain, "alice");
                    Assert.False(Ui.Get<ToolStripMenuItem>(fMain, "itemPrivMsg").Enabled);
                    Assert.False(Ui.Get<ToolStripMenuItem>(fMain, "itemBlockUser").Enabled);

                    OpenMenuFor(fMain, "bob");
                    Assert.Equal("Block User", Ui.Get<ToolStripMenuItem>(fMain, "itemBlockUser").Text);
                    Ui.Click(fMain, "itemBlockUser");
                    OpenMenuFor(fMain, "bob");
                    Assert.Equal("Unblock User", Ui.Get<ToolStripMenuItem>(fMain, "itemBlockUser").Text);

                    pBob.Send("Mhidden");
                    pBob.Send("Palice:hidden too");
                    // Carol's message arriving shows that bob's earlier packets have been
                    // processed too. Only then does the absence of "hidden" prove that both his
                    // public and his private message were dropped.
                    pCarol.Send("Mafter bob");
                    TextBox tChat = Ui.Get<TextBox>(fMain, "txtRData");
                    Assert.True(Ui.Until(() => tChat.Text.Contains("carol: after bob")));
                    Assert.DoesNotContain("hidden", tChat.Text);
                    Assert.DoesNotContain(Application.OpenForms.OfType<Form>(), f => f.Visible && (f is frmPrivateRequest || f is frmPrivate));

                    OpenMenuFor(fMain, "bob");
                    // A private chat with a blocked user asks first. Answering Yes unblocks bob
                    // and opens his window.
                    string sQuestion = Ui.Answering(() => Ui.Click(fMain, "itemPrivMsg"), DialogResult.Yes).Single();
                    Assert.StartsWith("bob is currently blocked", sQuestion);
                    Assert.Equal("Private Chat - bob", Ui.Shown<frmPrivate>().Text);
                    Assert.False(SessionInfo.IsUserBlocked("bob"));
                });
            }
        }

        [Fact]
        public void SaveLogAppendsTheGlobalChatToTheProposedFile()
        {
            Ui.Run(fMain =>
            {
                // A fresh folder for each run means the first save never finds an old log.
                string sFolder = Path.Combine(Path.GetTempPath(), "linklog-" + Guid.NewGuid().ToString("N"));
                Directory.CreateDirectory(sFolder);
                SaveFileDialog dSave = Ui.Get<SaveFileDialog>(fMain, "saveLogDialogue");
                dSave.InitialDirectory = sFolder;
                Ui.Get<TextBox>(fMain, "txtRData").Text = "(10:00) bob: hello";

                // The first save creates the file. The second proposes the same name, warns that
                // it already exists and appends, so the chat text appears twice with no separator.
                Ui.Answering(() => Ui.Click(fMain, "btnSaveLog"));
                Assert.Contains("already exists", Ui.Answering(() => Ui.Click(fMain, "btnSaveLog")).Single());

                // The proposed name carries today's date as day, month and year joined by dashes.
                string sFile = Path.Combine(sFolder, "Global Chat Log - " + DateTime.Now.ToString("dd-MM-yyyy") + ".txt");
                Assert.Equal(sFile, dSave.FileName);
                Assert.Equal("(10:00) bob: hello(10:00) bob: hello", File.ReadAllText(sFile));
                Directory.Delete(sFolder, true);
            });
        }
    }
}
