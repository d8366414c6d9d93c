/*
 * Exercises the AOT object picker Form1 against a small hand-written AOT cache file. It covers the
 * tree the form builds, the class and file names it suggests for a selected leaf, typed-prefix
 * navigation, the values it hands back on buttonfinish, and the background AOT refresh. The
 * constructor writes the cache before creating the form, so every test starts from the same six
 * objects. It keeps the form, its tree and the block parameters in fields for the tests and the
 * Node, Texts and Type helpers.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;

using Xunit;

namespace AxaptaObjectWrapper.Tests
{
    public class Form1Tests : TestDirectory
    {
        private readonly AxBlockParameters m_clsBlockParameters;
        private readonly Form1 m_frmSelect;
        private readonly TreeView m_clsTree;

        public Form1Tests()
        {
            // Three classes, one table, one enumeration and one job, with an empty MetaData
            // element. The classes are listed unsorted, so the tree assertions show that the form
            // sorts them.
            File.WriteAllText("AxaptaAOTDataCache.xml", "<AOTCache><MetaData/>"
                + "<Classes><Class Name='SampleCalc'/><Class Name='SampleBase'/><Class Name='Object'/></Classes>"
                + "<Tables><Table Name='SampleTable'/></Tables>"
                + "<Enumerations><Enumeration Name='SampleStatus'/></Enumerations>"
                + "<Jobs><Job Name='SampleJob'/></Jobs></AOTCache>");
            m_clsBlockParameters = CreateBlockParameters(SampleAot, false);
            m_frmSelect = new Form1(m_clsBlockParameters);
            m_frmSelect.Show();
            m_clsTree = Find<TreeView>(m_frmSelect, "treeView1");
        }

        /// <summary>
        /// Walks down from the root collection following a path of node texts, one level per
        /// argument. At each level the last child with matching text wins. A text with no match
        /// leaves clsNode null, so reading its Nodes throws NullReferenceException. An empty path
        /// returns null.
        /// </summary>
        private TreeNode Node(params string[] arstrPath)
        {
            TreeNodeCollection clsNodes = m_clsTree.Nodes;
            TreeNode clsNode = null;
            foreach (string strText in arstrPath)
            {
                clsNode = null;
                foreach (TreeNode clsChild in clsNodes)
                {
                    clsNode = (clsChild.Text == strText) ? clsChild : clsNode;
                }
                clsNodes = clsNode.Nodes;
            }
            return clsNode;
        }

        /// <summary>
        /// Texts of the direct children only, in display order, so assertions check the sort order
        /// too.
        /// </summary>
        private static List<string> Texts(TreeNode clsParent)
        {
            List<string> lstTexts = new List<string>();
            foreach (TreeNode clsNode in clsParent.Nodes)
            {
                lstTexts.Add(clsNode.Text);
            }
            return lstTexts;
        }

        /// <summary>
        /// OnKeyPress is protected on Control, so reflection is used to raise KeyPress on the tree
        /// as a keystroke would.
        /// </summary>
        private void Type(char chKey)
        {
            typeof(Control).GetMethod("OnKeyPress", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(m_clsTree, new object[] { new KeyPressEventArgs(chKey) });
        }

        [Fact]
        public void Tree_ShowsTheCachedObjects_AndALeafSuggestsItsFile()
        {
            Button clsNext = Find<Button>(m_frmSelect, "buttonfinish");
            TextBox clsClassName = Find<TextBox>(m_frmSelect, "textBoxClassName");
            TextBox clsClassFile = Find<TextBox>(m_frmSelect, "textBoxClassFile");

            // Tables and enumerations sit under Data Dictionary, which is listed between Classes
            // and Jobs.
            Assert.Equal(new[] { "Classes", "Data Dictionary", "Jobs" }, Texts(Node("AOT")));
            Assert.Equal(new[] { "Base Enumerations", "Tables" }, Texts(Node("AOT", "Data Dictionary")));
            Assert.Equal(new[] { "Object", "SampleBase", "SampleCalc" }, Texts(Node("AOT", "Classes")));

            // A group node leaves Next disabled. A leaf fills the class name with the object name
            // and the file name with that name plus .cs. Enumerations and jobs are the exception
            // and get the shared files AxDynamicsEnums.cs and AxDynamicsJobs.cs.
            m_clsTree.SelectedNode = Node("AOT", "Data Dictionary", "Tables");
            Assert.False(clsNext.Enabled);
            m_clsTree.SelectedNode = Node("AOT", "Data Dictionary", "Tables", "SampleTable");
            Assert.Equal("SampleTable", clsClassName.Text);
            Assert.Equal("SampleTable.cs", clsClassFile.Text);
            Assert.True(clsNext.Enabled);
            m_clsTree.SelectedNode = Node("AOT", "Data Dictionary", "Base Enumerations", "SampleStatus");
            Assert.Equal("AxDynamicsEnums.cs", clsClassFile.Text);
            m_clsTree.SelectedNode = Node("AOT", "Jobs", "SampleJob");
            Assert.Equal("AxDynamicsJobs.cs", clsClassFile.Text);
            m_clsTree.SelectedNode = Node("AOT", "Classes", "SampleCalc");
            Assert.Equal("SampleCalc.cs", clsClassFile.Text);

            // Next also needs both text boxes to be non-empty, even with a leaf selected.
            clsClassName.Text = "";
            Assert.False(clsNext.Enabled);
            clsClassName.Text = "Calc";
            clsClassFile.Text = "";
            Assert.False(clsNext.Enabled);
        }

        [Fact]
        public void TypedLetters_SelectTheFirstSiblingWithThatPrefix_AndBackspaceShortensIt()
        {
            // Starts on Object so the typed prefix has to move the selection to a later sibling.
            m_clsTree.SelectedNode = Node("AOT", "Classes", "Object");

            // Worked trace: after "sample" the first sibling with that prefix is SampleBase, and
            // the final "c" moves to SampleCalc, so matching ignores case. Backspace drops the
            // "c", leaving "sample", whose first match is SampleBase again.
            foreach (char chKey in "samplec")
            {
                Type(chKey);
            }
            Assert.Equal("SampleCalc", m_clsTree.SelectedNode.Text);
            Type('\b');
            Assert.Equal("SampleBase", m_clsTree.SelectedNode.Text);
        }

        [Fact]
        public void Next_HandsOutTheChoice_AndTheRecursionDepth()
        {
            // Picks the table leaf and then overrides the suggested class name; the file name
            // stays at the suggestion.
            m_clsTree.SelectedNode = Node("AOT", "Data Dictionary", "Tables", "SampleTable");
            Find<TextBox>(m_frmSelect, "textBoxClassName").Text = "TableWrapper";
            // The spin value is written to the shared AxBlockParameters.MaxRecursion when Next is
            // clicked.
            Find<NumericUpDown>(m_frmSelect, "updownMaxRecursion").Value = 3;
            Find<Button>(m_frmSelect, "buttonfinish").PerformClick();

            Assert.Equal(DialogResult.OK, m_frmSelect.DialogResult);
            Assert.Equal("SampleTable", m_frmSelect.OutXppObjectName);
            Assert.Equal(tvNodeType.Table, m_frmSelect.OutXppObjectType);
            Assert.Equal("TableWrapper", m_frmSelect.OutCsClassName);
            Assert.Equal("SampleTable.cs", m_frmSelect.OutCsFileName);
            Assert.Equal(3, m_clsBlockParameters.MaxRecursion);

            // A second form over the same block parameters. Nodes[0].Nodes[0].Nodes[0] is AOT,
            // Classes, Object, the first class after sorting.
            Form1 frmUnlimited = new Form1(m_clsBlockParameters);
            frmUnlimited.Show();
            Find<TreeView>(frmUnlimited, "treeView1").SelectedNode = Find<TreeView>(frmUnlimited, "treeView1").Nodes[0].Nodes[0].Nodes[0];
            // With unlimited recursion checked, MaxRecursion becomes 100000 instead of a spin
            // value.
            Find<CheckBox>(frmUnlimited, "checkBoxUnlimitedRecursion").Checked = true;
            Find<Button>(frmUnlimited, "buttonfinish").PerformClick();
            Assert.Equal(tvNodeType.Class, frmUnlimited.OutXppObjectType);
            Assert.Equal(100000, m_clsBlockParameters.MaxRecursion);
        }

        [Fact]
        public void RefreshAot_ShowsTheObjectsRemaining_AndRebuildsTheTree()
        {
            // Collects every text the progress label shows, since only an intermediate text can
            // prove the countdown reached zero.
            List<string> lstProgress = new List<string>();
            Button clsRefresh = Find<Button>(m_frmSelect, "RefreshAOT");
            Find<Label>(m_frmSelect, "progressBarText").TextChanged += delegate(object sender, EventArgs e) { lstProgress.Add(((Label)sender).Text); };
            // Deleting the cache makes the refresh read the AOT itself, whose objects differ from
            // the constructor's file; Common, SampleLine and NoYes appear afterwards.
            File.Delete("AxaptaAOTDataCache.xml");

            clsRefresh.PerformClick();
            // The Refresh button stays disabled while the refresh runs. Pumping messages lets its
            // progress and completion callbacks run on this thread, and the 20 second limit makes
            // a hang fail the test instead of blocking it.
            for (DateTime dtEnd = DateTime.Now.AddSeconds(20); !clsRefresh.Enabled && DateTime.Now < dtEnd; )
            {
                Application.DoEvents();
            }

            Assert.True(clsRefresh.Enabled);
            Assert.Contains("Refreshing AOT, Objects remaining: 0", lstProgress);
            Assert.True(File.Exists("AxaptaAOTDataCache.xml"));
            // The rebuilt tree reflects the new cache, not the deleted file.
            Assert.Equal(new[] { "Common", "SampleLine", "SampleTable" }, Texts(Node("AOT", "Data Dictionary", "Tables")));
            Assert.Equal(new[] { "NoYes", "SampleStatus" }, Texts(Node("AOT", "Data Dictionary", "Base Enumerations")));
        }

        [Fact]
        public void Closing_DuringARefresh_LetsTheRefreshEndWithoutAnError()
        {
            Exception exThrown = null;
            // Exceptions raised in UI-thread event handlers reach Application.ThreadException
            // rather than propagating here, so the test captures them there.
            ThreadExceptionEventHandler onThreadException = delegate(object sender, ThreadExceptionEventArgs e) { exThrown = e.Exception; };
            // The worker is a private field, read by reflection so the test can wait until it
            // finishes.
            BackgroundWorker clsWorker = (BackgroundWorker)typeof(Form1).GetField("backgroundWorker1", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(m_frmSelect);

            Application.ThreadException += onThreadException;
            Find<Button>(m_frmSelect, "RefreshAOT").PerformClick();
            // Closes the form while the worker is still busy, so its callbacks then run against a
            // closed form.
            m_frmSelect.Close();
            for (DateTime dtEnd = DateTime.Now.AddSeconds(20); clsWorker.IsBusy && DateTime.Now < dtEnd; )
            {
                Application.DoEvents();
            }
            // Unhooked so the handler does not outlive this test.
            Application.ThreadException -= onThreadException;

            Assert.False(clsWorker.IsBusy);
            Assert.Null(exThrown);
        }
    }
}
