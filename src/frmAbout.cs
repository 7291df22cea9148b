/*
 * Shows the program name and, once the form loads, the version taken from the application
 * settings; OK closes the window.
 */
using System;
using System.Windows.Forms;

namespace LinkClient
{
    public partial class frmAbout : Form
    {
        public frmAbout()
        {
            InitializeComponent();
        }

        private void frmAbout_Load(object sender, EventArgs e)
        {
            this.lblVersion.Text = "Version " + Properties.Settings.Default.Version;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            this.Close();
        }
    }
}
