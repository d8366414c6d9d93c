/*
 * Drives the connection dialog Form0 through its named controls. A click on buttonfinish attempts
 * a logon through the AxBlockParameters passed in. After a successful logon the form closes with
 * DialogResult.OK, and a new AxaptaConnectionParameters reads back the entered values. With no
 * object server, a window titled "Logon failed" appears and the form stays open.
 */
using System.Windows.Forms;

using Xunit;

namespace AxaptaObjectWrapper.Tests
{
    public class Form0Tests : TestDirectory
    {
        [Fact]
        public void Next_LogsOnWithTheSampleAot_AndSavesTheParameters()
        {
            AxBlockParameters clsBlockParameters = CreateBlockParameters("", false);
            using (Form0 frmConnection = new Form0(clsBlockParameters))
            {
                frmConnection.Show();
                Find<TextBox>(frmConnection, "textBoxObjectServer").Text = SampleAot;
                Find<TextBox>(frmConnection, "textBoxCompany").Text = "dat";
                // The combo box index is set from the enum's integer value, so the combo's item
                // order must match WizConnMethod's declaration order.
                Find<ComboBox>(frmConnection, "comboBoxConnectionMethod").SelectedIndex = (int)WizConnMethod.Ax4_0_DotNet_LogonAs;
                Find<Button>(frmConnection, "buttonfinish").PerformClick();

                Assert.Equal(DialogResult.OK, frmConnection.DialogResult);
            }
            Assert.True(clsBlockParameters.IsLoggedOn);

            AxaptaConnectionParameters clsSaved = new AxaptaConnectionParameters();
            clsSaved.InitConnectionParams();
            Assert.Equal(SampleAot, clsSaved.ObjectServer);
            Assert.Equal("dat", clsSaved.Company);
            Assert.Equal(WizConnMethod.Ax4_0_DotNet_LogonAs, clsSaved.WizConnectionMethod);
        }

        [Fact]
        public void Next_WithNoObjectServer_SaysTheLogonFailed_AndStaysOpen()
        {
            string strMessage = null;
            AxBlockParameters clsBlockParameters = CreateBlockParameters("", false);
            using (Form0 frmConnection = new Form0(clsBlockParameters))
            {
                frmConnection.Show();
                // Registered before the click, because the message window opens during it. The
                // handler records the window's title and closes it.
                WhenOpen("Logon failed", delegate(Form frmMessage) { strMessage = frmMessage.Text; frmMessage.Close(); });
                Find<Button>(frmConnection, "buttonfinish").PerformClick();

                Assert.Equal("Logon failed", strMessage);
                Assert.True(frmConnection.Visible);
                // DialogResult.None shows the form did not accept the failed logon, which is why
                // it is still visible.
                Assert.Equal(DialogResult.None, frmConnection.DialogResult);
            }
            Assert.False(clsBlockParameters.IsLoggedOn);
        }
    }
}
