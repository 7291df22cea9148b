/*
 * Checks frmMain's connection life cycle against a Server and scripted Peer clients. It covers
 * connecting, refused logins, disconnecting, global chat, user list refreshes, server information,
 * nickname changes, and kick and ban. Results are read from the status label, control states,
 * SessionInfo and the lines the server printed. Replies arrive asynchronously, so they are waited
 * for with Ui.Until.
 */
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace LinkClient.Tests
{
    public class NetworkTests
    {
        /// <summary>
        /// The status label holds the connection state the tests compare, such as "Connected" or
        /// "Disconnected".
        /// </summary>
        private static string Status(frmMain fMain)
        {
            return Ui.Get<Label>(fMain, "lblStatus").Text;
        }

        [Fact]
        public void ConnectShowsTheUsersAndLocksTheFields()
        {
            using (Server sServer = new Server())
            using (Peer pBob = new Peer(sServer, "bob"))
            {
                Ui.Run(fMain =>
                {
                    Ui.Connect(fMain, sServer, "alice");

                    Assert.Equal("Connected", Status(fMain));
                    // The user list arrives some time after the status changes, so it is polled
                    // until both users show.
                    Assert.True(Ui.Until(() => Ui.Users(fMain).Length == 2));
                    Assert.Equal(new[] { "alice", "bob" }, Ui.Users(fMain).OrderBy(u => u));
                    // While connected, every field that defines the connection is locked.
                    Assert.False(Ui.Get<TextBox>(fMain, "txtNickname").Enabled);
                    Assert.False(Ui.Get<TextBox>(fMain, "txtIPAddress").Enabled);
                    Assert.False(Ui.Get<ComboBox>(fMain, "cboProfileSelect").Enabled);
                    Assert.False(Ui.Get<Button>(fMain, "btnConnect").Enabled);
                });
            }
        }

        [Fact]
        public void ConnectRefusesABadNicknameOrServerPassword()
        {
            using (Server sServer = new Server())
            {
                Ui.Run(fMain =>
                {
                    // A one-letter nickname is refused before anything reaches the server, which
                    // is why it has printed no received packet.
                    string sMessage = Ui.Answering(() => Ui.Connect(fMain, sServer, "a")).Single();
                    Assert.StartsWith("There appears to be an error in your nickname.", sMessage);
                    Assert.False(sServer.Printed("<-"));

                    Ui.SetText(fMain, "txtNickname", "alice");
                    // A port containing a letter fails at once, and the form stays ready to
                    // connect.
                    Ui.SetText(fMain, "txtPort", "70a");
                    Ui.Click(fMain, "btnConnect");
                    Assert.Equal("Couldn't connect to server!", Status(fMain));
                    Assert.True(Ui.Get<Button>(fMain, "btnConnect").Enabled);

                    // The server resets a connection whose login packet holds the wrong password,
                    // so the error shows up only after a delay. The box is therefore awaited for
                    // up to five seconds.
                    Ui.Connect(fMain, sServer, "alice", "wrong");
                    // The error waits for the user while the user list timer comes due.
                    Ui.Until(() => false, 1500);
                    sMessage = Ui.Answering(() => { }, iWait: 5000).Single();
                    Assert.StartsWith("Link has encountered an error.", sMessage);
                    // The status is polled rather than read once, since it may change only after
                    // the error box is answered.
                    Assert.True(Ui.Until(() => Status(fMain) == "Disconnected"));
                    Assert.True(Ui.Get<Button>(fMain, "btnConnect").Enabled);
                    Assert.True(Ui.Get<TextBox>(fMain, "txtNickname").Enabled);
                    Assert.False(Ui.Get<Button>(fMain, "btnDisconnect").Enabled);
                });
            }
        }

        [Fact]
        public void DisconnectFreesTheControlsAndLeavesTheServer()
        {
            using (Server sServer = new Server())
            {
                Ui.Run(fMain =>
                {
                    Ui.SetText(fMain, "txtNickname", "alice");
                    Ui.SetText(fMain, "txtIPAddress", "127.0.0.1");
                    Ui.SetText(fMain, "txtPassword", Server.Password);
                    Ui.SetText(fMain, "txtPort", sServer.Port.ToString());
                    // Connects through the menu item instead of the button. The login counts as
                    // done once alice appears in her own list.
                    Ui.Click(fMain, "itemConnect");
                    Assert.True(Ui.Until(() => Ui.Users(fMain).Contains("alice")));

                    Ui.Click(fMain, "itemDisconnect");

                    Assert.Equal("Disconnected", Status(fMain));
                    Assert.True(Ui.Get<TextBox>(fMain, "txtNickname").Enabled);
                    Assert.True(Ui.Get<ToolStripMenuItem>(fMain, "itemConnect").Enabled);
                    Assert.False(Ui.Get<TextBox>(fMain, "txtMessage").Enabled);
                    // The server prints "alice left" when her socket closes, which shows that the
                    // disconnect reached it.
                    Assert.True(Ui.Until(() => sServer.Printed("alice left")));
                });
            }
        }

        [Fact]
        public void GlobalChatReachesEveryClient()
        {
            using (Server sServer = new Server())
            using (Peer pBob = new Peer(sServer, "bob"))
            {
                Ui.Run(fMain =>
                {
                    Ui.ConnectWith(fMain, sServer, 2);
                    Button bSend = Ui.Get<Button>(fMain, "btnSend");
                    // Send is enabled only for 1 to 500 characters: 501 characters or an empty box
                    // disable it.
                    Ui.SetText(fMain, "txtMessage", new string('x', 501));
                    Assert.False(bSend.Enabled);
                    Ui.SetText(fMain, "txtMessage", "");
                    Assert.False(bSend.Enabled);
                    Ui.SetText(fMain, "txtMessage", "hello there");
                    Assert.True(bSend.Enabled);
                    Ui.Click(fMain, "btnSend");
                    pBob.Send("Mhi alice");

                    TextBox tChat = Ui.Get<TextBox>(fMain, "txtRData");
                    // Waits until both alice's message and bob's have appeared in the global chat.
                    Assert.True(Ui.Until(() => tChat.Text.Contains("bob: hi alice") && tChat.Text.Contains("alice: hello there")));
                    Assert.Matches(@"\(\d\d:\d\d\) alice: hello there", tChat.Text);
                    // Bob sees alice's text with her name and a colon put in front.
                    Assert.True(pBob.Got("Malice: hello there"));

                    // The server goes away unseen (no messages pumped): a send disconnects and keeps the text.
                    sServer.Dispose();
                    System.Threading.Thread.Sleep(500);
                    // A write to a peer that has gone may still succeed the first time. Sending is
                    // therefore retried, up to five times and 200 ms apart, until the status turns
                    // to Disconnected.
                    for (int i = 0; i < 5 && Status(fMain) != "Disconnected"; i++)
                    {
                        Ui.SetText(fMain, "txtMessage", "anyone?");
                        Ui.Click(fMain, "btnSend");
                        System.Threading.Thread.Sleep(200);
                    }
                    Assert.Equal("Disconnected", Status(fMain));
                    Assert.Equal("anyone?", Ui.Get<TextBox>(fMain, "txtMessage").Text);
                });
            }
        }

        [Fact]
        public void UserListRefreshesAndAsksToWait()
        {
            using (Server sServer = new Server())
            {
                Ui.Run(fMain =>
                {
                    Ui.ConnectWith(fMain, sServer, 1);

                    using (Peer pCarol = new Peer(sServer, "carol"))
                    using (Peer pDave = new Peer(sServer, "dave"))
                    {
                        Ui.Click(fMain, "btnRequestUserList");
                        // A second request while the first is still pending is refused with a
                        // message and sends nothing.
                        string sMessage = Ui.Answering(() => Ui.Click(fMain, "btnRequestUserList")).Single();

                        Assert.Equal("Please wait for the userlist to update!", sMessage);
                        Assert.True(Ui.Until(() => Ui.Users(fMain).Contains("dave")));

                        // A refresh keeps the user selected in the list.
                        ListBox lUsers = Ui.Get<ListBox>(fMain, "lstUsers");
                        lUsers.SelectedItem = "carol";
                        Ui.Click(fMain, "btnRequestUserList");
                        // UserlistRequest going false marks the reply as handled, so the selection
                        // is checked only after the list has been rebuilt.
                        Assert.True(Ui.Until(() => !SessionInfo.UserlistRequest));
                        Assert.Equal("carol", lUsers.SelectedItem);
                    }

                    // A shorter list drops the users who left; a list of more than 20 is kept whole.
                    Assert.True(Ui.Until(() => sServer.Printed("carol left") && sServer.Printed("dave left")));
                    Ui.Click(fMain, "btnRequestUserList");
                    Assert.True(Ui.Until(() => !Ui.Users(fMain).Contains("dave")));
                    Assert.False(SessionInfo.IsUserAvailable("dave"));
                    // Here there are 21 names, user0 to user20, and the last one is still found.
                    SessionInfo.SetAvailableUsers(Enumerable.Range(0, 21).Select(i => "user" + i).ToArray());
                    Assert.True(SessionInfo.IsUserAvailable("user20"));
                });
            }
        }

        [Fact]
        public void ServerInformationShowsWhatTheServerSent()
        {
            using (Server sServer = new Server())
            {
                Ui.Run(fMain =>
                {
                    Ui.Connect(fMain, sServer, "alice");
                    // Server information is asked for during login, so the button is clicked only
                    // once a reply has been stored.
                    Assert.True(Ui.Until(() => SessionInfo.ServerInformation != null));

                    string sMessage = Ui.Answering(() => Ui.Click(fMain, "btnServerInformation")).Single();

                    // The server's reply names its port, which ties the message box to what the
                    // server actually sent.
                    Assert.Contains("port " + sServer.Port, sMessage);
                });
            }
        }

        [Fact]
        public void ChangeNicknameRenamesUnlessTheNameIsTaken()
        {
            using (Server sServer = new Server())
            using (Peer pBob = new Peer(sServer, "bob"))
            {
                Ui.Run(fMain =>
                {
                    Ui.ConnectWith(fMain, sServer, 2);

                    // A free name gives no message box, and the new name replaces the old one in
                    // the list.
                    Assert.Empty(Ui.Answering(() => Ui.Click(fMain, "btnCNick"), sInput: "alison"));
                    Assert.True(Ui.Until(() => Ui.Users(fMain).Contains("alison")));
                    Assert.DoesNotContain("alice", Ui.Users(fMain));

                    // Taking a name that bob already holds is refused with the nickname error.
                    string sMessage = Ui.Answering(() => Ui.Click(fMain, "btnCNick"), sInput: "bob").Single();
                    Assert.StartsWith("There appears to be an error in your nickname.", sMessage);
                });
            }
        }

        [Fact]
        public void KickAndBanNeedTheAdminPasswordAndDisconnectTheTarget()
        {
            using (Server sServer = new Server())
            using (Peer pBob = new Peer(sServer, "bob"))
            {
                Ui.Run(fMain =>
                {
                    Ui.ConnectWith(fMain, sServer, 2);
                    Ui.Get<ListBox>(fMain, "lstUsers").SelectedItem = "bob";
                    Ui.Call(fMain, "menuChat_Opening", null, new System.ComponentModel.CancelEventArgs());

                    // An empty admin password is refused at once with the password error.
                    string sMessage = Ui.Answering(() => Ui.Click(fMain, "itemKick"), sInput: "").Single();
                    Assert.StartsWith("There appears to be an error in your password.", sMessage);

                    // With the right password, bob first receives the one-letter "K" packet and
                    // then has his connection closed.
                    Ui.Answering(() => Ui.Click(fMain, "itemKick"), sInput: Server.AdminPassword);
                    Assert.True(pBob.Got("K"));
                    Assert.True(pBob.Got("closed"));

                    using (Peer pCarol = new Peer(sServer, "carol"))
                    {
                        // Carol bans alice with an admin packet of her own. Alice's client shows
                        // the ban message and ends up disconnected.
                        sMessage = Ui.Answering(() => pCarol.Send("B" + Server.AdminPassword + "|alice"), iWait: 5000).Single();
                        Assert.Equal("You have been banned from the server!", sMessage);
                        Assert.Equal("Disconnected", Status(fMain));
                    }

                    // The banned name can't log in again: the server resets the connection, and
                    // the client reports a general error.
                    sMessage = Ui.Answering(() => Ui.Connect(fMain, sServer, "alice"), iWait: 5000).Single();
                    Assert.StartsWith("Link has encountered an error.", sMessage);
                    Assert.True(Ui.Until(() => Status(fMain) == "Disconnected"));
                });
            }
        }
    }
}
