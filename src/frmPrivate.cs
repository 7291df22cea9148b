/*
 * Runs one private chat window. Outgoing text is framed as "P", the partner's name, ":" and the
 * trimmed text, shifted by Encryption, and written as ASCII to the shared SessionInfo stream. It
 * is then echoed here with an hh:mm stamp and the user's own nickname. Incoming lines arrive
 * through UpdateReceivedMessages. Send is enabled only for 1 to 500 characters.
 */
using System;
using System.Text;
using System.Windows.Forms;

namespace LinkClient
{
    /// <summary>
    /// One private chat. frmMain keeps it in SessionInfo.PrivateForm and shows it again, so
    /// closing it only hides it.
    /// </summary>
    public partial class frmPrivate : Form
    {
        private string sClientName;

        public frmPrivate()
        {
            InitializeComponent();
        }

        public void setClientName(string sName)
        {
            this.sClientName = sName;
            this.Text = "Private Chat - " + sName;
        }

        public string getClientName()
        {
            return this.sClientName;
        }

        public void UpdateReceivedMessages(string sMessage)
        {
            this.txtRData.AppendText(sMessage + Environment.NewLine);
        }

        private void SendMessage(string sMessage)
        {
            DateTime dtDate = DateTime.Now;

            // If the socket is down or the stream can't be written, nothing happens and the typed
            // text stays in the box.
            if (SessionInfo.SocketClient.Connected)
            {
                if (SessionInfo.TransmitStream.CanWrite)
                {
                    // Only the message is trimmed, not the name: to bob, "  hi " becomes
                    // "Pbob:hi".
                    string sPacket = "P" + this.sClientName + ":" + sMessage.Trim();
                    sPacket = Encryption.EncryptData(sPacket.ToCharArray());
                    byte[] myWriteBuffer = Encoding.ASCII.GetBytes(sPacket);

                    try
                    {
                        SessionInfo.TransmitStream.Write(myWriteBuffer, 0, myWriteBuffer.Length);
                        SessionInfo.TransmitStream.Flush();
                    }
                    catch (System.IO.IOException)
                    {
                        // Not sent, so the message stays in the box; the main window reports the lost connection.
                        return;
                    }

                    // The local echo comes only after a successful write, so a failed send leaves
                    // no line here. Example: "(09:05) alice: hi".
                    this.UpdateReceivedMessages("(" + dtDate.Hour.ToString("00") + ":" + dtDate.Minute.ToString("00") + ") " + SessionInfo.Nickname + ": " + sMessage.Trim());
                    // Clearing the box raises TextChanged, which disables Send again until
                    // something is typed.
                    this.txtMessage.Text = null;
                    this.txtMessage.Select();
                }
            }
        }

        private void btnSend_Click(object sender, EventArgs e)
        {
            this.SendMessage(this.txtMessage.Text);
        }

        private void txtMessage_TextChanged(object sender, EventArgs e)
        {
            this.btnSend.Enabled = (this.txtMessage.Text.Length > 0) && (this.txtMessage.Text.Length <= 500);
        }

        private void frmPrivate_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Only a close by the user becomes a hide, so the window and its history can be shown
            // again. Closes for any other reason dispose it as usual.
            if (e.CloseReason == CloseReason.UserClosing)
            {
                e.Cancel = true;
                this.Hide();
            }
        }
    }
}
