/*
 * A static queue feeds test actions to one STA background thread, which creates the main window on
 * first use and reuses it afterwards. Run resets that window, the profile file and SessionInfo
 * after each test so the next one starts alike. Reflection helpers reach private controls and
 * methods by field name, and Until and Answering pump messages so handlers and modal dialogs run
 * on that same thread. Server launches LinkServer.exe under mono on a free loopback port and
 * records its output, and Peer is a raw TCP client using the client's Encryption class.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace LinkClient.Tests
{
    /// <summary>
    /// Runs test bodies on one long-lived UI thread that holds the one frmMain of the run, as the
    /// program itself has one; its CheckProfiles threads never end, so no second one is made.
    /// </summary>
    static class Ui
    {
        /// <summary>
        /// Filled by Run and drained in order by the UI thread; it is never completed, so that
        /// thread waits for work for the rest of the run.
        /// </summary>
        private static readonly BlockingCollection<Action> qWork = new BlockingCollection<Action>();
        private static frmMain fMain;

        static Ui()
        {
            // SessionInfo builds the profile file's path from the application data folder.
            string sConfig = Path.Combine(Path.GetTempPath(), "linktests-" + Guid.NewGuid().ToString("N"));
            // A folder named by a fresh GUID is unique to the run, so a profile file left by
            // another run is not read.
            Directory.CreateDirectory(sConfig);
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", sConfig);

            // Runs queued actions one after another; Windows Forms needs STA, and a background
            // thread lets the process exit while it still blocks on the queue.
            Thread tUi = new Thread(() => { foreach (Action aWork in qWork.GetConsumingEnumerable()) aWork(); });
            tUi.SetApartmentState(ApartmentState.STA);
            tUi.IsBackground = true;
            tUi.Start();
        }

        public static void Run(Action<frmMain> aTest)
        {
            Exception eFailure = null;
            ManualResetEvent mDone = new ManualResetEvent(false);

            qWork.Add(() =>
            {
                try
                {
                    if (fMain == null)
                    {
                        fMain = new frmMain();
                        fMain.Show();
                    }

                    aTest(fMain);
                }
                catch (Exception e) { eFailure = e; }
                finally
                {
                    // Leave the one window as a new test expects it: disconnected, no chat text.
                    if (Get<Button>(fMain, "btnDisconnect").Enabled) Click(fMain, "btnDisconnect");
                    // The file is deleted last so the next test starts with none, as ProfileTests
                    // asserts after its rejected save.
                    if (File.Exists(SessionInfo.GetProfileFile()))
                    {
                        // An empty profile list unlocks the fields again.
                        File.WriteAllText(SessionInfo.GetProfileFile(), "<Profiles />");
                        Call(fMain, "LoadProfileList");
                        File.Delete(SessionInfo.GetProfileFile());
                    }
                    Get<TextBox>(fMain, "txtRData").Clear();
                    // ToList copies OpenForms first, since disposing a form removes it from that
                    // collection during the loop.
                    foreach (Form fOther in Application.OpenForms.Cast<Form>().Where(f => f != fMain).ToList()) fOther.Dispose();
                    Array.Clear(SessionInfo.PrivateForm, 0, SessionInfo.PrivateForm.Length);
                    SessionInfo.ServerInformation = null;
                    SessionInfo.UserlistRequest = false;
                    mDone.Set();
                }
            });

            // On timeout the assert fails while the UI thread may still be inside the test.
            Assert.True(mDone.WaitOne(60000), "the UI thread did not finish the test");
            // The UI thread's exception becomes the inner exception, keeping its own stack trace
            // in the report.
            if (eFailure != null) throw new Exception(eFailure.Message, eFailure);
        }

        public static T Shown<T>() where T : Form
        {
            T fForm = null;
            Assert.True(Until(() => (fForm = Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible)) != null));
            return fForm;
        }

        public static T Get<T>(object oForm, string sName)
        {
            // An unknown field name makes GetField return null and GetValue throw
            // NullReferenceException.
            return (T)oForm.GetType().GetField(sName, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(oForm);
        }

        public static object Call(object oForm, string sMethod, params object[] oArgs)
        {
            return oForm.GetType().GetMethod(sMethod, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke(oForm, oArgs);
        }

        public static void Click(object oForm, string sButton)
        {
            object oControl = Get<object>(oForm, sButton);
            // Menu entries are ToolStripItems, not Controls, so they need their own PerformClick;
            // anything else is cast to Button.
            if (oControl is ToolStripItem) ((ToolStripItem)oControl).PerformClick(); else ((Button)oControl).PerformClick();
        }

        public static void SetText(object oForm, string sTextBox, string sText)
        {
            Get<TextBox>(oForm, sTextBox).Text = sText;
        }

        /// <summary>Pumps the UI thread's messages until the condition holds or time runs out.</summary>
        public static bool Until(Func<bool> fCondition, int iMilliseconds = 5000)
        {
            Stopwatch sWatch = Stopwatch.StartNew();
            // A condition already true returns at once; with a limit of 0, a false condition still
            // gets about one round of DoEvents and a 10 ms sleep before false is returned.
            while (!fCondition())
            {
                if (sWatch.ElapsedMilliseconds > iMilliseconds) return false;
                // Callers run on the UI thread, so DoEvents is what lets timers and BeginInvoke
                // calls be handled while waiting.
                Application.DoEvents();
                Thread.Sleep(10);
            }
            return true;
        }

        /// <summary>
        /// Runs the action while a timer answers the modal dialogs it opens (a message box with
        /// the given result, an input box with the given text). Returns each message box's text.
        /// </summary>
        public static List<string> Answering(Action aTrigger, DialogResult dResult = DialogResult.OK, string sInput = null, int iWait = 0)
        {
            List<string> lTexts = new List<string>();
            Dictionary<Form, int> dSeen = new Dictionary<Form, int>();
            System.Windows.Forms.Timer tAnswer = new System.Windows.Forms.Timer();
            // Timer ticks arrive on the UI thread, even inside the modal loop aTrigger enters, so
            // dialogs get answered while the trigger is still blocked.
            tAnswer.Interval = 50;
            tAnswer.Tick += (s, e) =>
            {
                foreach (Form fDialog in Application.OpenForms.Cast<Form>().Where(f => f.Modal && f.Visible).ToList())
                {
                    // Answered once, a few ticks after it shows, and after this tick returns, so that
                    // a dialog opened by the answer (a save dialog's overwrite question) is seen too.
                    dSeen[fDialog] = dSeen.ContainsKey(fDialog) ? dSeen[fDialog] + 1 : 1;
                    // With 50 ms ticks a dialog is answered on its third visible tick, about 100
                    // to 150 ms after it appears, and only once because its count only grows.
                    if (dSeen[fDialog] != 3) continue;

                    // A form with a private msgbox_text field is treated as a message box: its
                    // text is recorded and setting DialogResult closes it.
                    FieldInfo fText = fDialog.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic);
                    if (fText != null)
                    {
                        lock (lTexts) lTexts.Add((string)fText.GetValue(fDialog));
                        fDialog.BeginInvoke(new Action(() => fDialog.DialogResult = dResult));
                    }
                    else
                    {
                        // An input box gets the text; a save dialog keeps the name it proposes.
                        if (sInput != null) AllControls(fDialog).OfType<TextBox>().First().Text = sInput;
                        // Mnemonic ampersands are stripped, so "&OK" and "&Save" match; First
                        // throws if no such button exists.
                        Button bAnswer = AllControls(fDialog).OfType<Button>().First(b => b.Text.Replace("&", "") == "OK" || b.Text.Replace("&", "") == "Save");
                        fDialog.BeginInvoke(new Action(bAnswer.PerformClick));
                    }
                }
            };
            tAnswer.Start();
            try
            {
                aTrigger();
                // With the default iWait of 0 this is a brief pump; a larger value keeps pumping
                // until one message box is answered, for dialogs opened after aTrigger returns.
                Until(() => { lock (lTexts) return lTexts.Count > 0; }, iWait);
            }
            finally { tAnswer.Stop(); }
            return lTexts;
        }

        private static IEnumerable<Control> AllControls(Control cParent)
        {
            // Each control is yielded before its children, so First picks the earliest match in
            // that walk.
            foreach (Control cChild in cParent.Controls)
            {
                yield return cChild;
                foreach (Control cInner in AllControls(cChild)) yield return cInner;
            }
        }

        public static int FreePort()
        {
            // Port 0 lets the system choose a free port; the listener is stopped so the server
            // process can bind the number returned.
            TcpListener tListener = new TcpListener(IPAddress.Loopback, 0);
            tListener.Start();
            int iPort = ((IPEndPoint)tListener.LocalEndpoint).Port;
            tListener.Stop();
            return iPort;
        }

        /// <summary>Fills the main window's fields and presses Connect.</summary>
        public static void Connect(frmMain fMain, Server sServer, string sNickname, string sPassword = Server.Password)
        {
            SetText(fMain, "txtNickname", sNickname);
            SetText(fMain, "txtIPAddress", "127.0.0.1");
            SetText(fMain, "txtPassword", sPassword);
            SetText(fMain, "txtPort", sServer.Port.ToString());
            Click(fMain, "btnConnect");
        }

        /// <summary>Connects as alice and waits for the user list to hold the given number.</summary>
        public static void ConnectWith(frmMain fMain, Server sServer, int iUsers)
        {
            Connect(fMain, sServer, "alice");
            Assert.True(Until(() => Users(fMain).Length == iUsers));
        }

        public static string[] Users(frmMain fMain)
        {
            return Get<ListBox>(fMain, "lstUsers").Items.Cast<object>().Select(o => o.ToString()).ToArray();
        }
    }

    /// <summary>The server stand-in, run as its own process on a free loopback port.</summary>
    class Server : IDisposable
    {
        public const string Password = "serverpass";
        public const string AdminPassword = "adminpass";
        /// <summary>
        /// Field initialisers run before the constructor body, so the port exists before the
        /// process is started with it.
        /// </summary>
        public readonly int Port = Ui.FreePort();
        public readonly List<string> Lines = new List<string>();
        private readonly Process pServer;

        public Server()
        {
            // The quoted executable path comes from the test output folder; port, password and
            // admin password follow as arguments.
            ProcessStartInfo pInfo = new ProcessStartInfo("mono", "\"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "LinkServer.exe") + "\" " + Port + " " + Password + " " + AdminPassword);
            pInfo.UseShellExecute = false;
            pInfo.RedirectStandardOutput = true;
            pServer = Process.Start(pInfo);
            // Output arrives on another thread, so Lines is locked; the null Data sent at end of
            // stream is skipped.
            pServer.OutputDataReceived += (s, e) => { if (e.Data != null) lock (Lines) Lines.Add(e.Data); };
            pServer.BeginOutputReadLine();
            // Blocks up to 10 seconds until some output line contains "Listening".
            Assert.True(SpinWait.SpinUntil(() => Printed("Listening"), 10000), "the server stand-in did not start");
        }

        public bool Printed(string sText)
        {
            lock (Lines) return Lines.Any(l => l.Contains(sText));
        }

        public void Dispose()
        {
            if (!pServer.HasExited) pServer.Kill();
        }
    }

    /// <summary>A second user: a raw socket speaking the protocol through the client's own cipher.</summary>
    class Peer : IDisposable
    {
        public readonly List<string> Packets = new List<string>();
        private readonly TcpClient tClient;

        public Peer(Server sServer, string sNickname)
        {
            tClient = new TcpClient("127.0.0.1", sServer.Port);
            // Each Read's bytes are decoded as ASCII and decrypted as one entry, and Got compares
            // whole entries.
            Thread tRead = new Thread(() =>
            {
                byte[] bBuffer = new byte[8192];
                int iRead;
                try
                {
                    while ((iRead = tClient.GetStream().Read(bBuffer, 0, bBuffer.Length)) > 0)
                        lock (Packets) Packets.Add(Encryption.DecryptData(Encoding.ASCII.GetString(bBuffer, 0, iRead).ToCharArray()));
                }
                catch (Exception) { }
                // Added when the stream ends or reading fails, so Got("closed") detects a dropped
                // connection.
                lock (Packets) Packets.Add("closed");
            });
            tRead.IsBackground = true;
            tRead.Start();
            // The first packet joins the version text with the server password, and the second
            // sends the nickname prefixed with N.
            Send("0.35|Link" + Server.Password);
            Send("N" + sNickname);
        }

        public void Send(string sPacket)
        {
            byte[] bPacket = Encoding.ASCII.GetBytes(Encryption.EncryptData(sPacket.ToCharArray()));
            tClient.GetStream().Write(bPacket, 0, bPacket.Length);
            // The pause spaces consecutive packets apart in time, such as the two sends above.
            Thread.Sleep(150);
        }

        public bool Got(string sPacket)
        {
            return Ui.Until(() => { lock (Packets) return Packets.Contains(sPacket); });
        }

        public void Dispose()
        {
            tClient.Close();
        }
    }
}
