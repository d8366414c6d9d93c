/*
 * Copies the connection parameters held by the block parameters into the dialog's controls when it
 * loads, and copies them back when Finish is pressed. Finish saves the edited values before it
 * tries to log on, so they are kept even when the logon fails. The logon is two steps:
 * InitAxFactory, then Logon.
 */
using System;
using System.Windows.Forms;

namespace AxaptaObjectWrapper
{
    /// <summary>
    /// The connection dialog: edits the saved connection parameters and logs on to the object
    /// server with them. It closes with OK only once the logon succeeded.
    /// </summary>
    public partial class Form0 : Form
    {
        /// <summary>
        /// Set once in the constructor. Both handlers reach the connection parameters through it,
        /// and Finish also logs on through it.
        /// </summary>
        private AxBlockParameters m_clsBlockParameters;

        public Form0(AxBlockParameters clsBlockParameters)
        {
            this.m_clsBlockParameters = clsBlockParameters;
            this.InitializeComponent();
        }

        private void Form0_Load(object sender, EventArgs e)
        {
            AxaptaConnectionParameters clsConnectionParams = this.m_clsBlockParameters.ConnectionParams;

            // The list positions follow the values of WizConnMethod.
            this.comboBoxConnectionMethod.SelectedIndex = (int)clsConnectionParams.WizConnectionMethod;
            this.textBoxObjectServer.Text = clsConnectionParams.ObjectServer;
            this.textBoxConfiguration.Text = clsConnectionParams.Configuration;
            this.textBoxCompany.Text = clsConnectionParams.Company;
            this.textBoxLanguage.Text = clsConnectionParams.Language;
            this.textBoxUser.Text = clsConnectionParams.User;
            this.textBoxDomain.Text = clsConnectionParams.Domain;
            this.textBoxPassword.Text = clsConnectionParams.Password;
            this.textBoxServerManager.Text = clsConnectionParams.ServerManager;
        }

        /// <summary>
        /// Saves the parameters, then logs on; a failed logon is reported and the dialog stays
        /// open.
        /// </summary>
        private void buttonfinish_Click(object sender, EventArgs e)
        {
            bool fLoggedOn;
            Cursor clsCursor = this.Cursor;
            AxaptaConnectionParameters clsConnectionParams = this.m_clsBlockParameters.ConnectionParams;

            // This reverses the index mapping made on load, so the combo box's item order must
            // keep matching the enum values.
            clsConnectionParams.WizConnectionMethod = (WizConnMethod)this.comboBoxConnectionMethod.SelectedIndex;
            clsConnectionParams.ObjectServer = this.textBoxObjectServer.Text;
            clsConnectionParams.Configuration = this.textBoxConfiguration.Text;
            clsConnectionParams.Company = this.textBoxCompany.Text;
            clsConnectionParams.Language = this.textBoxLanguage.Text;
            clsConnectionParams.User = this.textBoxUser.Text;
            clsConnectionParams.Domain = this.textBoxDomain.Text;
            clsConnectionParams.Password = this.textBoxPassword.Text;
            clsConnectionParams.ServerManager = this.textBoxServerManager.Text;
            // Saving comes before the logon attempt, so a failed logon still keeps the values the
            // user typed.
            clsConnectionParams.SaveConnectionParams();

            // The caller's cursor is kept in clsCursor and put back once the logon attempt
            // returns.
            this.Cursor = Cursors.WaitCursor;
            // If InitAxFactory returns false, the && skips Logon, and fLoggedOn is false.
            fLoggedOn = this.m_clsBlockParameters.InitAxFactory() && this.m_clsBlockParameters.Logon();
            this.Cursor = clsCursor;

            if (fLoggedOn)
            {
                // The OK result tells the code that showed the dialog that a session is now open.
                this.DialogResult = DialogResult.OK;
                this.Close();
            }
            else
            {
                // The dialog stays open, so the user can correct the fields and press Finish
                // again.
                MessageBox.Show("Logon to the object server failed. Check the connection parameters.", "Logon failed", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void buttoncancel_Click(object sender, EventArgs e)
        {
            // Tell the wizard we're cancelling the wizard proper.
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }
    }
}
