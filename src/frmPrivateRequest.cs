/*
 * Keeps the requester's name and first message. Accept puts a new frmPrivate into the first empty
 * slot of SessionInfo.PrivateForm, titles it, seeds it with the stamped message and shows it.
 * Decline just closes the request.
 */
using System;
using System.Windows.Forms;

namespace LinkClient
{
    /// <summary>
    /// Asks whether to take a private chat from a user who has no window open yet.
    /// </summary>
    public partial class frmPrivateRequest : Form
    {
        private string sClientName;
        private string sMessage;

        public frmPrivateRequest()
        {
            InitializeComponent();
        }

        public void setClientName(string sName)
        {
            this.sClientName = sName;
            this.lblRequest.Text = sName + " would like to chat with you privately.";
        }

        public void setMessage(string sPacket)
        {
            this.sMessage = sPacket;
            this.txtMessage.Text = sPacket;
        }

        private void btnAccept_Click(object sender, EventArgs e)
        {
            DateTime dtDate = DateTime.Now;

            // If no slot is empty, no chat window is opened, but the request still closes.
            for (int z = 0; z < SessionInfo.PrivateForm.Length; z++)
            {
                if (SessionInfo.PrivateForm[z] == null)
                {
                    SessionInfo.PrivateForm[z] = new frmPrivate();
                    SessionInfo.PrivateForm[z].setClientName(this.sClientName);
                    SessionInfo.PrivateForm[z].lblUser.Text = this.sClientName;
                    // The stored text is shown as given, stamped with the time of accepting, not
                    // the time of arrival. For example, "bob: second" becomes "(14:07) bob:
                    // second".
                    SessionInfo.PrivateForm[z].UpdateReceivedMessages("(" + dtDate.Hour.ToString("00") + ":" + dtDate.Minute.ToString("00") + ") " + this.sMessage);
                    SessionInfo.PrivateForm[z].Show();
                    break;
                }
            }

            this.Close();
        }

        private void btnDecline_Click(object sender, EventArgs e)
        {
            this.Close();
        }
    }
}
