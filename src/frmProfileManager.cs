/*
 * Lets the user list, view, create, edit and delete connection profiles, stored as Profile
 * elements with Name, Host, Port, Nickname, Password and Default attributes under a Profiles root
 * in the file that SessionInfo.GetProfileFile returns. Loading the list selects the first default
 * entry, and that selection event reads the matching element back into the read-only fields. Edit
 * and New unlock the fields and set the EditProfile flag, which SaveProfileSettings uses to choose
 * between rewriting the node found by the name captured at Edit and appending a new one. Every
 * save or delete rewrites the file and refreshes the list.
 */
using System;
using System.Windows.Forms;
using System.Xml;
using System.IO;

namespace LinkClient
{
    public partial class frmProfileManager : Form
    {
        /// <summary>
        /// Decides whether Save overwrites a matching profile node or appends a new one. Edit sets
        /// it; New, selecting in the list or reloading clears it.
        /// </summary>
        private bool bEditProfile;

        /// <summary>
        /// The stored name of the profile that Edit opened, which Save looks up even when the
        /// name field has been changed.
        /// </summary>
        private string sEditProfileName;

        /// <summary>
        /// Thin wrapper over bEditProfile; the field is read and written nowhere else.
        /// </summary>
        private bool EditProfile
        {
            get { return this.bEditProfile; }
            set { this.bEditProfile = value; }
        }

        /// <summary>
        /// Scans only Profile children of the Profiles root and returns the first whose Name
        /// attribute equals sProfileName under ordinal, case-sensitive comparison. It returns null
        /// when nothing matches or the name is null, and it skips nodes without a Name attribute
        /// instead of throwing.
        /// </summary>
        private XmlNode FindProfileNode(XmlDocument xDocument, string sProfileName)
        {
            foreach (XmlNode xNode in xDocument.SelectNodes("Profiles/Profile"))
            {
                XmlAttribute xName = xNode.Attributes["Name"];

                if (xName != null && xName.Value.Equals(sProfileName))
                {
                    return xNode;
                }
            }

            return null;
        }
        
        private void LoadProfileSettings(string sSelectedProfileName)
        {
            // List entries carry a display suffix, so "Home (Default)" becomes "Home" before it is
            // compared with the stored Name attribute.
            sSelectedProfileName = sSelectedProfileName.Replace(" (Default)", "");

            XmlReaderSettings xSettings = new XmlReaderSettings();
            XmlReader xReader = null;

            // With no profile file the fields are left exactly as they were.
            if (File.Exists(SessionInfo.GetProfileFile()))
            {
                string sName = null;
                string sDefault = null;
                string sHost = null;
                string sPort = null;
                string sNickname = null;
                string sPassword = null;

                xSettings.CloseInput = true;

                // A forward-only reader is enough because this path only reads, and reading stops
                // at the first match.
                xReader = XmlReader.Create(SessionInfo.GetProfileFile(), xSettings);

                try
                {
                    while (xReader.Read())
                    {
                        // Only start tags named Profile that carry attributes are considered, so
                        // the attribute-less Profiles root is passed over.
                        if (xReader.NodeType == XmlNodeType.Element && xReader.LocalName.Equals("Profile") && xReader.HasAttributes)
                        {
                            sName = xReader.GetAttribute("Name");

                            // The first Profile whose Name equals the stripped selection fills
                            // every field and enables Edit. The break below means later duplicates
                            // are never reached, and if nothing matches the fields keep their
                            // previous contents.
                            if (sSelectedProfileName.Equals(sName))
                            {
                                sDefault = xReader.GetAttribute("Default");
                                sHost = xReader.GetAttribute("Host");
                                sPort = xReader.GetAttribute("Port");
                                sNickname = xReader.GetAttribute("Nickname");
                                sPassword = xReader.GetAttribute("Password");   

                                this.btnEdit.Enabled = true;
                                this.txtProfileName.Text = sName;
                                this.txtIPAddress.Text = sHost;
                                this.txtPassword.Text = sPassword;
                                this.txtNickname.Text = sNickname;
                                this.txtPort.Text = sPort;

                                // Only the exact text Yes checks the box; any other Default value
                                // clears it.
                                if (sDefault.Equals("Yes"))
                                {
                                    this.chkDefaultProfile.Checked = true;
                                }
                                else
                                {
                                    this.chkDefaultProfile.Checked = false;
                                }

                                break;
                            }
                        }
                    }
                }
                catch (XmlException e)
                {
                    // Only parse errors are handled here. An I/O failure in XmlReader.Create
                    // happens before the try and propagates to the caller.
                    MessageBox.Show(e.Message, "Link", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                finally
                {
                    if (xReader != null)
                    {
                        // Closing in finally releases the file after a break or a parse error, so
                        // a later save can rewrite it.
                        xReader.Close();
                    }
                }
            }
        }

        /// <summary>
        /// Makes the default exclusive by loading the whole document, setting Default to Yes on
        /// every Profile whose Name equals sProfileName and to No on every other Profile with
        /// attributes, then saving. For profiles A, B and C with sProfileName B, the result is No,
        /// Yes, No.
        /// </summary>
        private void SetProfileDefault(string sProfileName)
        {
            if (File.Exists(SessionInfo.GetProfileFile()))
            {
                try
                {
                    XmlDocument xDocument = new XmlDocument();
                    // With no resolver, loading never fetches external resources referenced from
                    // the file.
                    xDocument.XmlResolver = null;
                    xDocument.Load(SessionInfo.GetProfileFile());

                    string sSelectXPath = "Profiles/Profile";

                    XmlNodeList xNodeList = xDocument.SelectNodes(sSelectXPath);

                    foreach (XmlNode xNode in xNodeList)
                    {
                        if (xNode.Attributes.Count > 0)
                        {
                            if (xNode.Attributes["Name"].InnerText.Equals(sProfileName))
                            {
                                xNode.Attributes["Default"].InnerText = "Yes";
                            }
                            else
                            {
                                xNode.Attributes["Default"].InnerText = "No";
                            }
                        }
                    }

                    xDocument.Save(SessionInfo.GetProfileFile());
                }
                catch (XmlException)
                {
                    MessageBox.Show("Failed to create your new profile for Link", "Link", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }   

        /// <summary>
        /// Rebuilds the list from the file and resets edit mode. Only the first Profile with
        /// Default Yes gets the " (Default)" suffix and the selection, so Default values Yes, No,
        /// Yes show as "A (Default)", "B", "C". Assigning SelectedItem raises SelectedIndexChanged,
        /// which loads that profile into the fields.
        /// </summary>
        private void LoadProfileList()
        {
            bool bDefault = false;

            XmlReaderSettings xSettings = new XmlReaderSettings();
            XmlReader xReader = null;

            if (File.Exists(SessionInfo.GetProfileFile()))
            {
                xSettings.CloseInput = true;
                
                // The flag and the list are reset only when the file exists; without a file both
                // keep their current state.
                this.EditProfile = false;
                this.lstProfiles.Items.Clear();

                xReader = XmlReader.Create(SessionInfo.GetProfileFile(), xSettings);

                try
                {
                    while (xReader.Read())
                    {
                        if (xReader.NodeType == XmlNodeType.Element && xReader.LocalName.Equals("Profile") && xReader.HasAttributes)
                        {
                            string sDefault = xReader.GetAttribute("Default");
                            string sName = xReader.GetAttribute("Name");

                            // bDefault stops a second Yes from also getting the suffix and taking
                            // the selection.
                            if (sDefault.Equals("Yes") && !bDefault)
                            {
                                this.lstProfiles.Items.Add(sName + " (Default)");
                                this.lstProfiles.SelectedItem = sName + " (Default)";
                                bDefault = true;
                            }
                            else
                            {
                                this.lstProfiles.Items.Add(sName);
                            }
                        }
                    }
                }
                catch (XmlException e)
                {
                    MessageBox.Show(e.Message, "Link", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                finally
                {
                    if (xReader != null)
                    {
                        xReader.Close();
                    }
                }
            }
        }

        /// <summary>
        /// Strips the display suffix, removes the first matching Profile from the root, saves, and
        /// reloads the list whether or not a node was found. Only XmlException is caught here;
        /// other load or save errors propagate to btnDelete_Click.
        /// </summary>
        private void DeleteProfile(string sProfileName)
        {
            XmlDocument xDocument = new XmlDocument();
            xDocument.XmlResolver = null;
            
            sProfileName = sProfileName.Replace(" (Default)", "");

            try
            {
                xDocument.Load(SessionInfo.GetProfileFile());

                XmlNode xDeleteNode = this.FindProfileNode(xDocument, sProfileName);
                XmlElement xRoot = xDocument.DocumentElement;

                if (xDeleteNode != null)
                {
                    // RemoveChild on the root works because FindProfileNode only returns direct
                    // Profile children of Profiles.
                    xRoot.RemoveChild(xDeleteNode);
                    xDocument.Save(SessionInfo.GetProfileFile());
                }

                this.LoadProfileList();
            }
            catch (XmlException)
            {
                MessageBox.Show("Failed to delete your selected profile for Link", "Link", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Has two paths. With no profile file, it creates the folder and a file holding one
        /// Profile built from the fields. With an existing file, it either rewrites the node found
        /// by sEditProfileName in edit mode or appends a new Profile. In both cases a checked
        /// default box then calls SetProfileDefault to clear Default on the other profiles.
        /// </summary>
        private void SaveProfileSettings(string sSelectedProfileName)
        {
            sSelectedProfileName = sSelectedProfileName.Replace(" (Default)", "");

            if (!File.Exists(SessionInfo.GetProfileFile()))
            {
                /* This lets us know our file doesn't exist so we need to create our xml file. */
                
                if (!Directory.Exists(SessionInfo.GetProfileFolder()))
                {
                    Directory.CreateDirectory(SessionInfo.GetProfileFolder());
                }

                // Creates an empty file before the writer opens the path.
                File.WriteAllText(SessionInfo.GetProfileFile(), "");

                XmlWriter xWriter = null;
                XmlWriterSettings xSettings = new XmlWriterSettings();

                xSettings.Indent = true;
                xSettings.CheckCharacters = true;
                xSettings.ConformanceLevel = ConformanceLevel.Fragment;  

                try
                {
                    xWriter = XmlWriter.Create(SessionInfo.GetProfileFile(), xSettings);

                    xWriter.WriteStartElement("Profiles");

                    xWriter.WriteStartElement("Profile");
                    xWriter.WriteAttributeString("Name", sSelectedProfileName);
                    xWriter.WriteAttributeString("Host", this.txtIPAddress.Text);
                    xWriter.WriteAttributeString("Port", this.txtPort.Text);
                    xWriter.WriteAttributeString("Nickname", this.txtNickname.Text);
                    xWriter.WriteAttributeString("Password", this.txtPassword.Text);

                    if (this.chkDefaultProfile.Checked)
                    {
                        xWriter.WriteAttributeString("Default", "Yes");
                    }
                    else
                    {
                        xWriter.WriteAttributeString("Default", "No");
                    }

                    xWriter.WriteEndElement();

                    xWriter.WriteEndElement();

                    // Flushing and closing inside the try ensures the file is complete before
                    // SetProfileDefault reloads it; the finally block covers the case where
                    // writing throws first.
                    xWriter.Flush();
                    xWriter.Close();
                }
                catch (XmlException)
                {
                    MessageBox.Show("Failed to create your profile for Link", "Link", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                finally
                {
                    if (xWriter != null)
                    {
                        xWriter.Close();
                    }
                }

                // On this path the new profile is the only one, so this call rewrites its Default
                // as Yes.
                if (this.chkDefaultProfile.Checked)
                {
                    this.SetProfileDefault(sSelectedProfileName);
                }
            }
            else
            {
                XmlDocument xDocument = new XmlDocument();
                xDocument.XmlResolver = null;
                // Load sits outside the try, so malformed XML here propagates to btnSave_Click,
                // whose general catch shows the parser message.
                xDocument.Load(SessionInfo.GetProfileFile());

                // The lookup runs before the branch but is used only in edit mode.
                // sEditProfileName holds the name captured by btnEdit_Click, so the old node is
                // still found after the user renames the profile in txtProfileName.
                XmlNode xModifyNode = this.FindProfileNode(xDocument, this.sEditProfileName);
                
                try
                {
                    if (this.EditProfile)
                    {
                        // Overwrites each attribute in place, including Name, so an edit can
                        // rename the profile. This requires the node to carry all six attributes,
                        // as nodes written by this form do.
                        xModifyNode.Attributes["Name"].InnerText = this.txtProfileName.Text;
                        xModifyNode.Attributes["Host"].InnerText = this.txtIPAddress.Text;
                        xModifyNode.Attributes["Port"].InnerText = this.txtPort.Text;
                        xModifyNode.Attributes["Nickname"].InnerText = this.txtNickname.Text;
                        xModifyNode.Attributes["Password"].InnerText = this.txtPassword.Text;

                        if (this.chkDefaultProfile.Checked)
                        {
                            xModifyNode.Attributes["Default"].InnerText = "Yes";
                        }
                        else
                        {
                            xModifyNode.Attributes["Default"].InnerText = "No";
                        }
                    }
                    else
                    {
                        XmlElement xRoot;
                        XmlElement xNewElement;

                        xRoot = xDocument.DocumentElement;
                        xNewElement = xDocument.CreateElement("Profile");

                        xNewElement.SetAttribute("Name", this.txtProfileName.Text);
                        xNewElement.SetAttribute("Host", this.txtIPAddress.Text);
                        xNewElement.SetAttribute("Port", this.txtPort.Text);
                        xNewElement.SetAttribute("Nickname", this.txtNickname.Text);
                        xNewElement.SetAttribute("Password", this.txtPassword.Text);

                        if (this.chkDefaultProfile.Checked)
                        {
                            xNewElement.SetAttribute("Default", "Yes");
                        }
                        else
                        {
                            xNewElement.SetAttribute("Default", "No");
                        }

                        // New profiles go at the end of the root, so they appear last in the list
                        // after reload.
                        xRoot.AppendChild(xNewElement);
                    }

                    xDocument.Save(SessionInfo.GetProfileFile());
                }
                catch (XmlException)
                {
                    MessageBox.Show("Failed to create your new profile for Link", "Link", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }

                // sSelectedProfileName is the stripped text of the name field, which matches the
                // renamed or appended node.
                if (this.chkDefaultProfile.Checked)
                {
                    this.SetProfileDefault(sSelectedProfileName);
                }

                this.LoadProfileList();
            }
        }

        public frmProfileManager()
        {
            InitializeComponent();
        }
        
        private void frmProfileManager_Load(object sender, EventArgs e)
        {
            this.LoadProfileList();
        }

        /// <summary>
        /// Viewing a profile always leaves edit mode and locks the fields, so an unsaved Edit or
        /// New is dropped when the selection changes.
        /// </summary>
        private void lstProfiles_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (lstProfiles.SelectedItem != null)
            {
                this.LoadProfileSettings(this.lstProfiles.SelectedItem.ToString());

                this.EditProfile = false;
                this.btnEdit.Enabled = true;
                this.btnSave.Enabled = false;
                this.btnDelete.Enabled = true;
                this.chkDefaultProfile.Enabled = false;
                this.txtIPAddress.ReadOnly = true;
                this.txtNickname.ReadOnly = true;
                this.txtPassword.ReadOnly = true;
                this.txtPort.ReadOnly = true;
                this.txtProfileName.ReadOnly = true;
            }
            else
            {
                // When the selection clears, for example during Items.Clear in LoadProfileList,
                // only Delete is disabled and the fields keep their last values.
                this.btnDelete.Enabled = false;
            }
        }

        /// <summary>
        /// Starts a blank, editable profile with EditProfile false, so Save appends a node rather
        /// than overwriting one.
        /// </summary>
        private void btnNewProfile_Click(object sender, EventArgs e)
        {
            this.EditProfile = false;
            this.btnSave.Enabled = true;
            this.btnEdit.Enabled = false;
            this.txtIPAddress.ReadOnly = false;
            this.txtNickname.ReadOnly = false;
            this.txtPassword.ReadOnly = false;
            this.txtPort.ReadOnly = false;
            this.txtProfileName.ReadOnly = false;
            this.chkDefaultProfile.Enabled = true;

            this.txtProfileName.Text = null;
            this.txtNickname.Text = null;
            this.txtPassword.Text = null;
            this.txtPort.Text = null;
            this.txtIPAddress.Text = null;
            this.chkDefaultProfile.Checked = false;
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            try
            {
                // Parses only to reject non-numeric text or values outside the Int32 range, and
                // the parsed value is discarded. Because this runs before SaveProfileSettings, a
                // bad port writes nothing to the file.
                int.Parse(this.txtPort.Text);

                this.SaveProfileSettings(this.txtProfileName.Text);

                this.btnSave.Enabled = false;
                this.btnEdit.Enabled = true;
                this.txtIPAddress.ReadOnly = true;
                this.txtNickname.ReadOnly = true;
                this.txtPassword.ReadOnly = true;
                this.txtPort.ReadOnly = true;
                this.txtProfileName.ReadOnly = true;
                this.chkDefaultProfile.Enabled = false;
                // SaveProfileSettings reloads the list only when the file already existed, so this
                // call covers the first save. It also reselects the default entry, which refills
                // the fields.
                this.LoadProfileList();
                // Set once SaveProfileSettings returns, including when that method caught an
                // XmlException internally and showed its own message.
                SessionInfo.SavedProfilesRequest = true;
            }
            catch (Exception ex) when (ex is FormatException || ex is OverflowException)
            {
                MessageBox.Show("Please input a valid port number!", "Invalid Port Number", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch (Exception ex)
            {
                // Any other failure, such as a file error or a parse error from loading, shows its
                // message and leaves the fields editable.
                MessageBox.Show(ex.Message, "Link", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void btnEdit_Click(object sender, EventArgs e)
        {
            this.EditProfile = true;
            // Captures the stored, unsuffixed name that LoadProfileSettings put in the field
            // before the user can change it; SaveProfileSettings finds the node by this value.
            this.sEditProfileName = this.txtProfileName.Text;
            this.btnSave.Enabled = true;
            this.btnEdit.Enabled = false;
            this.txtIPAddress.ReadOnly = false;
            this.txtNickname.ReadOnly = false;
            this.txtPassword.ReadOnly = false;
            this.txtPort.ReadOnly = false;
            this.txtProfileName.ReadOnly = false;
            this.chkDefaultProfile.Enabled = true;
        }

        private void btnDelete_Click(object sender, EventArgs e)
        {
            if (lstProfiles.SelectedItem != null)
            {
                DialogResult dResult = MessageBox.Show("Are you sure you want to delete this profile?", "Delete Profile", MessageBoxButtons.YesNo, MessageBoxIcon.Question);

                if (dResult == DialogResult.Yes)
                {
                    // DeleteProfile reloads the list, which may select the default entry and
                    // refill the fields before the Clear calls below empty them.
                    this.DeleteProfile(this.lstProfiles.SelectedItem.ToString());
                    SessionInfo.SavedProfilesRequest = true;

                    this.txtIPAddress.Clear();
                    this.txtNickname.Clear();
                    this.txtPassword.Clear();
                    this.txtPort.Clear();
                    this.txtProfileName.Clear();
                }
            }
        }
    }
}
