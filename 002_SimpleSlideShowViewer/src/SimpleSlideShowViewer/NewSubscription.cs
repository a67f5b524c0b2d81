/*
 * Lets the user create or edit a slide show subscription by picking one of four sources (web site,
 * Flickr account, POP3 email account, FTP server) and filling in that source's fields. Checking a
 * source's radio button enables its controls and disables those of the other three. The
 * ShowDefinition setter loads an existing definition into the boxes and retitles the form, while
 * the getter writes the chosen source's boxes back into the held definition, or into a new one,
 * and keeps it. OK checks the chosen source's required fields and sets DialogResult only when all
 * are filled, and Advanced hands the held definition to a second dialog.
 */
using System;
using System.Windows.Forms;

namespace SimpleSlideShowViewer
{
    public partial class NewSubscription : Form
    {
        /// <summary>
        /// Definition the dialog works on. It is null for a new subscription until ShowDefinition
        /// is set or read or Advanced is clicked, and the getter writes into this same object
        /// rather than a copy.
        /// </summary>
        SlideShowDef m_ssd;
        
        /// <summary>
        /// Set before showing the dialog to edit a definition; read after OK to collect what the
        /// user entered.
        /// </summary>
        public SlideShowDef ShowDefinition
        {
            get
            {
                // Each source stores its main identifier in Address: the web URL, the Flickr user
                // name, the POP3 server or the FTP host. The definition being edited is filled in,
                // so its sync/view flags, what the Advanced dialog set and the fields of the sources
                // not chosen are kept; a new definition has the defaults.
                SlideShowDef ssd = ( m_ssd != null ) ? m_ssd : new SlideShowDef();
                // The first checked source wins. If none is checked, only Name is written and the
                // source fields of the definition are left as they were.
                if ( rbWeb.Checked )
                {
                    ssd.ShowSyncType = SlideShowDef.SyncType.Web;
                    ssd.Address = txtWebAddress.Text;
                }
                else if ( rbFlickr.Checked )
                {
                    ssd.ShowSyncType = SlideShowDef.SyncType.Flickr;
                    ssd.Address = txtFlickrUserName.Text;
                }
                else if ( rbEmail.Checked )
                {
                    ssd.ShowSyncType = SlideShowDef.SyncType.Email;
                    // Set account name to POP3 server address in order to have
                    // a nice label in dialogs
                    ssd.Address = txtPOP3Server.Text;
                    ssd.EmailUserName = txtEmailUserName.Text;
                    // We don't really need this - we could get it from the account name
                    ssd.POP3Server = txtPOP3Server.Text;
                    ssd.SMTPServer = txtSMTPServer.Text;
                    ssd.EmailPassword = txtEmailPassword.Text;
                }
                else if ( rbFtp.Checked )
                {
                    ssd.ShowSyncType = SlideShowDef.SyncType.FTP;
                    // The FTP host goes into both FTPServer and Address, so the host also serves
                    // as the label, as the POP3 server does for email.
                    ssd.FTPServer = txtFtpHostName.Text;
                    ssd.Address = txtFtpHostName.Text;
                    ssd.FTPUserName = txtFtpUserName.Text;
                    ssd.FTPPassword = txtFtpPassword.Text;
                    ssd.FTPRemotePath = txtFtpRemotePath.Text;
                    // The anonymous flag is stored whatever the user name and password boxes hold.
                    ssd.FTPAnonymous = chkAnonymous.Checked;
                }
                // Name is written for every source, after the source-specific fields.
                ssd.Name = txtShowName.Text;
                // Keeping the result means a later Advanced click, or a second read of this
                // property, works on this same object with the typed values already in it.
                m_ssd = ssd;
                return ssd;
            }

            set
            {
                // The value must not be null, since its Name is read on the next line.
                m_ssd = value;
                txtShowName.Text = m_ssd.Name;
                // Each branch checks the matching radio button, whose CheckedChanged handler then
                // enables that source's controls. A type that matches none of the four leaves the
                // radio selection as it was.
                if ( m_ssd.ShowSyncType == SlideShowDef.SyncType.Web )
                {
                    rbWeb.Checked = true;
                    txtWebAddress.Text = m_ssd.Address;
                }
                else if ( m_ssd.ShowSyncType == SlideShowDef.SyncType.Flickr )
                {
                    rbFlickr.Checked = true;
                    txtFlickrUserName.Text = m_ssd.Address;
                }
                else if ( m_ssd.ShowSyncType == SlideShowDef.SyncType.Email )
                {
                    // Address is not loaded here, because the getter rebuilds it from the POP3
                    // box.
                    rbEmail.Checked = true;
                    txtEmailUserName.Text = m_ssd.EmailUserName;
                    txtPOP3Server.Text = m_ssd.POP3Server;
                    txtSMTPServer.Text = m_ssd.SMTPServer;
                    txtEmailPassword.Text = m_ssd.EmailPassword;
                }
                else if ( m_ssd.ShowSyncType == SlideShowDef.SyncType.FTP )
                {
                    rbFtp.Checked = true;
                    txtFtpHostName.Text = m_ssd.FTPServer;
                    // This overwrites the line above, so the host box ends up showing Address. For
                    // a definition last written by the getter, both values are the same host.
                    txtFtpHostName.Text = m_ssd.Address;
                    txtFtpUserName.Text = m_ssd.FTPUserName;
                    txtFtpPassword.Text = m_ssd.FTPPassword;
                    txtFtpRemotePath.Text = m_ssd.FTPRemotePath;
                    chkAnonymous.Checked = m_ssd.FTPAnonymous;
                }

                // The title changes on any assignment, so a dialog that is given a definition
                // reads as an edit.
                this.Text = "Edit slide show subscription";
            }
        }

        public NewSubscription()
        {
            InitializeComponent();
            // The designer leaves all four radio buttons unchecked. Checking Web here fires
            // rbWeb_CheckedChanged, so a new dialog opens with only the web controls enabled.
            rbWeb.Checked = true;
        }

        /// <summary>
        /// Each Enable method switches one source's controls. The email and FTP versions switch a
        /// whole group box, which also disables every control inside it.
        /// </summary>
        private void EnableWebControls( bool bEnable )
        {
            labelWebAddress.Enabled = bEnable;
            txtWebAddress.Enabled = bEnable;
            btnFauxWeb.Enabled = bEnable;
        }

        private void EnableFlickrControls( bool bEnable )
        {
            btnFauxFlickr.Enabled = bEnable;
            txtFlickrUserName.Enabled = bEnable;
        }

        private void EnableEmailControls( bool bEnable )
        {
            btnFauxEmail.Enabled = bEnable;
            groupBoxEmail.Enabled = bEnable;
        }

        private void EnableFtpControls( bool bEnable )
        {
            btnFauxFTP.Enabled = bEnable;
            groupBoxFTP.Enabled = bEnable;
        }

        /// <summary>
        /// Runs whenever rbWeb's Checked flips in either direction. When checked, only the web
        /// controls are enabled; when unchecked, the web controls are disabled and the other three
        /// sets are enabled.
        /// </summary>
        private void rbWeb_CheckedChanged( object sender, EventArgs e )
        {
            EnableWebControls( rbWeb.Checked );
            EnableFlickrControls( !rbWeb.Checked );
            EnableEmailControls( !rbWeb.Checked );
            EnableFtpControls( !rbWeb.Checked );
        }

        /// <summary>
        /// Same pattern as rbWeb_CheckedChanged, with the Flickr controls as the selected set.
        /// </summary>
        private void rbFlickr_CheckedChanged( object sender, EventArgs e )
        {
            EnableWebControls( !rbFlickr.Checked );
            EnableFlickrControls( rbFlickr.Checked );
            EnableEmailControls( !rbFlickr.Checked );
            EnableFtpControls( !rbFlickr.Checked );
        }

        /// <summary>
        /// Same pattern, with the email group box and its picture button as the selected set.
        /// </summary>
        private void rbEmail_CheckedChanged( object sender, EventArgs e )
        {
            EnableWebControls( !rbEmail.Checked );
            EnableFlickrControls( !rbEmail.Checked );
            EnableEmailControls( rbEmail.Checked );
            EnableFtpControls( !rbEmail.Checked );
        }

        /// <summary>
        /// Same pattern, with the FTP group box and its picture button as the selected set.
        /// </summary>
        private void rbFtp_CheckedChanged( object sender, EventArgs e )
        {
            EnableWebControls( !rbFtp.Checked );
            EnableFlickrControls( !rbFtp.Checked );
            EnableEmailControls( !rbFtp.Checked );
            EnableFtpControls( rbFtp.Checked );
        }

        /// <summary>
        /// The checks run in order, and the first empty field found is reported. A failed check
        /// shows a message and returns with DialogResult unset, so the dialog stays open with the
        /// user's input intact.
        /// </summary>
        private void btnOK_Click( object sender, EventArgs e )
        {
            // The show name is required for every source and is checked before any source field.
            if ( txtShowName.Text.Length == 0 )
            {
                MessageBox.Show(
                    "Please enter the name of the slide show to " +
                        "which you wish to connect",
                    "Missing show name",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Asterisk );
                return;
            }

            if ( rbWeb.Checked )
            {
                if ( txtWebAddress.Text.Length == 0 )
                {
                    MessageBox.Show(
                        "Please enter the web address of the slide show to " +
                            "which you wish to connect",
                        "Missing web address (URL)",
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Asterisk );
                    return;
                }

                if ( !txtWebAddress.Text.Contains( "http://" ) && !txtWebAddress.Text.Contains( "https://" ) )
                {
                    // The box itself is rewritten, so reading ShowDefinition after OK returns the
                    // prefixed address.
                    txtWebAddress.Text = "http://" + txtWebAddress.Text;
                }
            }
            else if ( rbFlickr.Checked )
            {
                // Flickr needs only the user name; nothing else about it is checked.
                if ( txtFlickrUserName.Text.Length == 0 )
                {
                    MessageBox.Show(
                        "Please enter the Flickr(TM) user name of the slide show " +
                            "publisher",
                        "Missing Flickr(TM) user name",
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Asterisk );
                    return;
                }
            }
            else if ( rbEmail.Checked )
            {
                // Check for missing user name in provided email account parameters
                if ( txtEmailUserName.Text.Length == 0 )
                {
                    MessageBox.Show(
                        "Please enter the email user name (often an email address) of the " +
                            "slide show synchronization account",
                        "Missing email user name",
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Asterisk );
                    // Email checks run in the order user name, password, POP3 server, SMTP server.
                    // The SPA box is never checked or read here.
                    return;
                }

                // Check for missing email password in provided email account parameters
                if ( txtEmailPassword.Text.Length == 0 )
                {
                    MessageBox.Show(
                        "Please enter the password for the slide show synchronization account",
                        "Missing email password",
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Asterisk );
                    return;
                }

                // Check for missing POP3 server address in provided email account parameters
                if ( txtPOP3Server.Text.Length == 0 )
                {
                    MessageBox.Show(
                        "Please enter the POP3 server address of the slide show synchronization account",
                        "Missing POP3 server",
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Asterisk );
                    return;
                }

                // Check for missing SMTP server address in provided email account parameters
                if ( txtSMTPServer.Text.Length == 0 )
                {
                    MessageBox.Show(
                        "Please enter the SMTP server address of the slide show synchronization account",
                        "Missing SMTP server",
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Asterisk );
                    return;
                }
            }
            else if ( rbFtp.Checked )
            {
                // Check for missing FTP user name in provided account parameters. An anonymous log
                // on needs no user name or password, and the remote path is never checked.
                if ( !chkAnonymous.Checked && txtFtpUserName.Text.Length == 0 )
                {
                    MessageBox.Show(
                        "Please enter the FTP user name of the slide show synchronization server",
                        "Missing FTP user name",
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Asterisk );
                    return;
                }

                // Check for missing password in provided FTP account parameters
                if ( !chkAnonymous.Checked && txtFtpPassword.Text.Length == 0 )
                {
                    MessageBox.Show(
                        "Please enter the password for the slide show synchronization FTP server",
                        "Missing FTP password",
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Asterisk );
                    return;
                }

                // Check for missing FTP server address in provided FTP account parameters
                if ( txtFtpHostName.Text.Length == 0 )
                {
                    MessageBox.Show(
                        "Please enter the FTP server host name (address) of the slide show synchronization server",
                        "Missing FTP server host name",
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Asterisk );
                    // The host is checked last, after the credentials, even for an anonymous log
                    // on.
                    return;
                }
            }

            // Setting DialogResult on a modal form closes it with that result. Cancel needs no
            // handler, because its button carries DialogResult.Cancel.
            DialogResult = DialogResult.OK;
        }

        private void btnAdvancedEmailSettings_Click( object sender, EventArgs e )
        {
            AdvancedEmailSettings aes = new AdvancedEmailSettings();
            // A new subscription has no definition yet, so one is made for Advanced to edit.
            if ( m_ssd == null ) m_ssd = new SlideShowDef();
            // This hands over m_ssd, the definition last assigned or read through ShowDefinition
            // or made just above, not the values now typed in the boxes.
            aes.ShowDefinition = m_ssd;
            // The Advanced dialog is modal and its result is not checked, so this method returns
            // only after it closes, whichever way it was closed.
            aes.ShowDialog();
        }
    }
}
