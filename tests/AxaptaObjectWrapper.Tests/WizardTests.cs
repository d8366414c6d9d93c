/*
 * Runs WizardClass.Execute as Visual Studio would and answers each dialog from a WhenOpen timer.
 * The timers are registered before Execute, because Execute blocks inside the modal forms and the
 * timers only fire from their message loop. LogOnAndPick writes a small cache file for Form1 to
 * list, fills in the object server in Form0 and picks a node in Form1. Results are checked through
 * the files written to the test directory and through the items and commands recorded by Host.
 */
using System.IO;
using System.Windows.Forms;

using EnvDTE;
using Xunit;

namespace AxaptaObjectWrapper.Tests
{
    /// <summary>
    /// WizardClass.Execute as Visual Studio calls it, with the dialogs answered from timers.
    /// </summary>
    public class WizardTests : TestDirectory
    {
        /// <summary>
        /// tResult starts as failure, so a run that never sets it reads as failure.
        /// </summary>
        private wizardResult Execute()
        {
            object[] arContextParams = new object[0];
            object[] arCustomParams = new object[0];
            wizardResult tResult = wizardResult.wizardResultFailure;
            new WizardClass().Execute(m_clsDTE, System.IntPtr.Zero, ref arContextParams, ref arCustomParams, ref tResult);
            return tResult;
        }

        /// <summary>
        /// Depth-first search. The ?? keeps the first match, so a later sibling cannot overwrite
        /// it. It returns null when no node has the text.
        /// </summary>
        private static TreeNode FindNode(TreeNodeCollection clsNodes, string strText)
        {
            TreeNode clsFound = null;
            foreach (TreeNode clsNode in clsNodes)
            {
                clsFound = clsFound ?? ((clsNode.Text == strText) ? clsNode : FindNode(clsNode.Nodes, strText));
            }
            return clsFound;
        }

        private void LogOnAndPick(string strObject)
        {
            // The file must carry the MetaData, Classes, Tables, Enumerations and Jobs sections:
            // the failure test shows that a cache without them makes Form1 throw.
            File.WriteAllText("AxaptaAOTDataCache.xml", "<AOTCache><MetaData/><Classes><Class Name='SampleCalc'/></Classes><Tables/>"
                + "<Enumerations><Enumeration Name='SampleStatus'/></Enumerations><Jobs/></AOTCache>");
            WhenOpen("Form0", delegate(Form frmConnection)
            {
                Find<TextBox>(frmConnection, "textBoxObjectServer").Text = SampleAot;
                Find<Button>(frmConnection, "buttonfinish").PerformClick();
            });
            // Polls until Form1 is visible, which happens only after the Form0 handler has clicked
            // finish.
            WhenOpen("Form1", delegate(Form frmSelect)
            {
                TreeView clsTree = Find<TreeView>(frmSelect, "treeView1");
                clsTree.SelectedNode = FindNode(clsTree.Nodes, strObject);
                Find<Button>(frmSelect, "buttonfinish").PerformClick();
            });
        }

        [Fact]
        public void Execute_WrapsTheClassWithTheChosenMethods()
        {
            LogOnAndPick("SampleCalc");
            WhenOpen("Form2", delegate(Form frmMethods)
            {
                ListBox clsAvailable = Find<ListBox>(frmMethods, "listBoxAvailableMethods");
                // The assertions below expect these two picks to add construct and pack and to
                // leave out calcAmount, so these indices depend on the order of SampleAot's method
                // list.
                clsAvailable.SelectedIndex = 1;
                Find<Button>(frmMethods, "buttonAddMethod").PerformClick();
                clsAvailable.SelectedIndex = 4;
                Find<Button>(frmMethods, "buttonAddMethod").PerformClick();
                Find<Button>(frmMethods, "buttonfinish").PerformClick();
            });

            Assert.Equal(wizardResult.wizardResultSuccess, Execute());
            string strCode = File.ReadAllText("SampleCalc.cs");
            Assert.Contains("construct(Axapta axapta)", strCode);
            Assert.Contains("pack()", strCode);
            Assert.DoesNotContain("calcAmount", strCode);
            Assert.Contains("<SampleCalc WrapperName=\"SampleCalc\" />", File.ReadAllText("AxDynWrappers.xml"));
            // SampleBase.cs is added too although only SampleCalc was picked, and class files get
            // no format command, unlike the enum file.
            Assert.Equal(new[] { "AxDynWrappers.xml", "SampleBase.cs", "SampleCalc.cs" }, Host.AddedItems);
            Assert.Empty(Host.Commands);
        }

        [Fact]
        public void Execute_WrapsAnEnum_AndFormatsItsFile()
        {
            // No Form2 handler is registered, so this test relies on the enum path not opening the
            // method form.
            LogOnAndPick("SampleStatus");

            Assert.Equal(wizardResult.wizardResultSuccess, Execute());
            Assert.Contains("enum SampleStatus", File.ReadAllText("AxDynamicsEnums.cs"));
            Assert.Equal(new[] { "AxDynWrappers.xml", "AxDynamicsEnums.cs" }, Host.AddedItems);
            Assert.Equal(new[] { "Edit.FormatDocument" }, Host.Commands);
        }

        [Fact]
        public void Execute_ReportsFailure_WhenAFormThrowsOrThePickedObjectIsGone()
        {
            // A cache file without its sections makes Form1 throw as it loads.
            File.WriteAllText("AxaptaAOTDataCache.xml", "<AOTCache />");
            WhenOpen("Form0", delegate(Form frmConnection)
            {
                Find<TextBox>(frmConnection, "textBoxObjectServer").Text = SampleAot;
                Find<Button>(frmConnection, "buttonfinish").PerformClick();
            });
            // The wizard reports the thrown exception in a message box with this caption, which
            // must be closed for Execute to return.
            WhenOpen("Exception generating wrapper", delegate(Form frmMessage) { frmMessage.Close(); });
            Assert.Equal(wizardResult.wizardResultFailure, Execute());

            // The cache still lists an enum that the AOT no longer holds.
            LogOnAndPick("OldStatus");
            // This overwrites the cache that LogOnAndPick just wrote. The timers only fire once
            // Execute runs, so Form1 reads this file and offers OldStatus, which SampleAot.xml
            // does not hold.
            File.WriteAllText("AxaptaAOTDataCache.xml", "<AOTCache><MetaData/><Classes/><Tables/>"
                + "<Enumerations><Enumeration Name='OldStatus'/></Enumerations><Jobs/></AOTCache>");
            Assert.Equal(wizardResult.wizardResultFailure, Execute());
            Assert.False(File.Exists("AxDynamicsEnums.cs"));
        }

        [Fact]
        public void Execute_CancelledInForm0_ReturnsCancel()
        {
            // Cancel on the first form must stop the wizard before any file is formatted.
            WhenOpen("Form0", delegate(Form frmConnection) { Find<Button>(frmConnection, "buttoncancel").PerformClick(); });

            Assert.Equal(wizardResult.wizardResultCancel, Execute());
            Assert.Empty(Host.Commands);
        }
    }
}
