/*
 * Runs a wizard dialog where the user picks a Dynamics AX table, base enum, class or job from a
 * tree built from an AOT cache, and names the C# class and file to generate. On load the cache is
 * initialized, and its table, enum, class and job lists become leaves under fixed category nodes.
 * Each node's image index doubles as its tvNodeType, and the selection logic reads it back.
 * Picking a leaf proposes names, and Next writes the recursion limit into the shared
 * AxBlockParameters, stores the choices in the Out properties and closes with OK. A refresh
 * rebuilds the cache on a BackgroundWorker, shows progress and then rebuilds the tree; closing
 * during a refresh leaves disposing the cache to the worker's completion.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;

namespace AxaptaObjectWrapper
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// Images here are indexed by the numeric value of tvNodeType; the list is built by
        /// LoadIcons and attached to the tree in SetTreeNodeProperties.
        /// </summary>
        ImageList m_ImageList = null;
        /// <summary>
        /// Type-ahead prefix for the tree's keyboard search; it is cleared when the tree gets focus
        /// or is clicked, and grown or shortened in treeView1_KeyPress.
        /// </summary>
        private string m_strKeysPressed;
        /// <summary>
        /// Created in the constructor, filled at load and rebuilt by the background refresh; it is
        /// disposed and set to null on close, so it is null once the form has closed.
        /// </summary>
        private AxaptaAOTCache m_clsAOTCache;
        private enum BackgroundOperations
        {
            None = 0,
            EnumerateAOT = 1
        };
        /// <summary>
        /// Holds EnumerateAOT while a refresh runs; CheckEnableFinish keeps Next disabled until
        /// this is back to None.
        /// </summary>
        private BackgroundOperations m_tBackgroundOps;
        /// <summary>
        /// The four Out fields are set only by a successful Next; after Cancel the name fields stay
        /// null.
        /// </summary>
        private string m_strOutCsClassName;
        private string m_strOutCsFileName;
        private string m_strOutXppObjectName;
        private tvNodeType m_tOutXppObjectType;
        /// <summary>
        /// Shared with the caller: Next writes MaxRecursion into it, and the refresh reads its
        /// ConnectionParams.
        /// </summary>
        private AxBlockParameters m_clsBlockParameters;

        public Form1(AxBlockParameters clsBlockParameters)
        {
            this.m_clsBlockParameters = clsBlockParameters;
            this.InitializeComponent();
            // The cache is only constructed here; Form1_Load initializes it before the tree is
            // filled from it.
            this.m_clsAOTCache = new AxaptaAOTCache();
        }

        ~Form1()
        {
        }

        public string OutCsClassName
        {
            get { return this.m_strOutCsClassName; }
        }

        public string OutCsFileName
        {
            get { return this.m_strOutCsFileName; }
        }

        public string OutXppObjectName
        {
            get { return this.m_strOutXppObjectName; }
        }

        public tvNodeType OutXppObjectType
        {
            get { return this.m_tOutXppObjectType; }
        }

        private void Form1_Load(object sender, EventArgs e)
        {
            // Next and Stop start disabled; Next is switched on only by CheckEnableFinish, once a
            // leaf and both names exist.
            this.buttonfinish.Enabled = false;
            this.buttonStopAotRefresh.Enabled = false;
            this.m_tBackgroundOps = BackgroundOperations.None;
            this.progressBarText.Text = "";

            // Escape triggers Cancel and Enter triggers Next through the form's cancel and accept
            // buttons.
            this.CancelButton = this.buttoncancel;
            this.AcceptButton = this.buttonfinish;

            // Must run before PopulateTreeViewFromAOTCache below, which enumerates this cache.
            this.m_clsAOTCache.InitializeCache();

            // The limit ranges from 0 to 9999999 and starts at 1 with the unlimited box cleared,
            // so the spinner is editable at first.
            this.updownMaxRecursion.Minimum = 0;
            this.updownMaxRecursion.Maximum = 9999999;
            this.checkBoxUnlimitedRecursion.CheckState = CheckState.Unchecked;
            this.updownMaxRecursion.Value = 0;
            this.updownMaxRecursion.Enabled = true;
			this.updownMaxRecursion.Value = 1;
			// The wait cursor shows while this handler keeps the UI thread busy loading icons and
			// nodes.
			System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;

            this.LoadIcons();
			this.PopulateTreeViewFromAOTCache();

			System.Windows.Forms.Cursor.Current = Cursors.Default;
        }

		/// <summary>
		/// Rebuilds the whole tree from the cache, both at load and after each refresh; any current
		/// selection is lost because the nodes are cleared.
		/// </summary>
		private void PopulateTreeViewFromAOTCache()
		{
            this.treeView1.Sorted = true;
			this.treeView1.BeginUpdate();
            this.treeView1.Nodes.Clear();
			// SetTreeNodeProperties turns Sorted back off, so nodes are added unsorted inside
			// BeginUpdate/EndUpdate and then sorted once by the Sort call that follows.
			this.SetTreeNodeProperties();
			this.PopulateTreeNodes();
			this.treeView1.EndUpdate();
			this.treeView1.Sort();
			this.treeView1.Refresh();
		}

        /// <summary>
        /// Loads the icons from resources into m_ImageList. The order of the Add calls matters:
        /// each node's ImageIndex is the int value of its tvNodeType, and the selection code casts
        /// that index back, so every icon's list position must equal its enum value.
        /// </summary>
        private void LoadIcons()
        {
            // Setup imagelist
            var clsIconAot = (Icon)Resources.ResourceManager.GetObject("Icon_AOT");
            var clsIconDict = (Icon)Resources.ResourceManager.GetObject("Icon_DataDictionary");
            var clsIconTables = (Icon)Resources.ResourceManager.GetObject("Icon_TableList");
            var clsIconClasses = (Icon)Resources.ResourceManager.GetObject("Icon_ClassList");
            var clsIconJobs = (Icon)Resources.ResourceManager.GetObject("Icon_JobList");
            var clsIconEnums = (Icon)Resources.ResourceManager.GetObject("Icon_EnumList");
            var clsIconTypes = (Icon)Resources.ResourceManager.GetObject("Icon_TypeList");
            var clsIconTable = (Icon)Resources.ResourceManager.GetObject("Icon_Table");
            var clsIconClass = (Icon)Resources.ResourceManager.GetObject("Icon_Class");
            var clsIconJob = (Icon)Resources.ResourceManager.GetObject("Icon_Job");
            var clsIconEnum = (Icon)Resources.ResourceManager.GetObject("Icon_Enum");
            var clsIconType = (Icon)Resources.ResourceManager.GetObject("Icon_Type");

			this.m_ImageList = new ImageList();
			// Position 0 stands for tvNodeType.Unspecified, which no node shows.
			this.m_ImageList.Images.Add(new Bitmap(1, 1));
			this.m_ImageList.Images.Add(clsIconAot);
			this.m_ImageList.Images.Add(clsIconDict);
			this.m_ImageList.Images.Add(clsIconTables);
			this.m_ImageList.Images.Add(clsIconClasses);
			this.m_ImageList.Images.Add(clsIconJobs);
            this.m_ImageList.Images.Add(clsIconEnums);
            this.m_ImageList.Images.Add(clsIconTypes);
            this.m_ImageList.Images.Add(clsIconTable);
            this.m_ImageList.Images.Add(clsIconClass);
            this.m_ImageList.Images.Add(clsIconJob);
            this.m_ImageList.Images.Add(clsIconEnum);
            this.m_ImageList.Images.Add(clsIconType);
        }

		/// <summary>
		/// Sets fixed display options; it is called before nodes are added, so the image list is
		/// present when ImageIndex values are used.
		/// </summary>
		private void SetTreeNodeProperties()
		{
			this.treeView1.ImageList = this.m_ImageList;
			this.treeView1.LabelEdit = false;
			this.treeView1.AllowDrop = false;
			this.treeView1.CheckBoxes = false;
			this.treeView1.Enabled = true;
			this.treeView1.HideSelection = false;
			this.treeView1.FullRowSelect = false;
			this.treeView1.PathSeparator = @"\";
			this.treeView1.Scrollable = true;
			this.treeView1.ShowLines = false;
			this.treeView1.ShowNodeToolTips = true;
			this.treeView1.ShowPlusMinus = true;
			this.treeView1.ShowRootLines = false;
			this.treeView1.Sorted = false;
		}
        
        private void PopulateTreeNodes()
		{
            // Builds the fixed category skeleton: AOT holds Data Dictionary, Classes and Jobs, and
            // Data Dictionary holds Tables and Base Enums. Category nodes use list types as their
            // image index, and IsLeafNodeSelected treats these as non-leaves.
            var clsRootAOT = new TreeNode(this.GetNameOfNodeType(tvNodeType.AOT));
            var clsRootDataDict = new TreeNode(this.GetNameOfNodeType(tvNodeType.DataDict));
            var clsRootTableList = new TreeNode(this.GetNameOfNodeType(tvNodeType.TableList));
            var clsRootEnumList = new TreeNode(this.GetNameOfNodeType(tvNodeType.EnumList));
            var clsRootClassList = new TreeNode(this.GetNameOfNodeType(tvNodeType.ClassList));
            var clsRootJobList = new TreeNode(this.GetNameOfNodeType(tvNodeType.JobList));

			clsRootAOT.ImageIndex = (int)tvNodeType.AOT;
			clsRootAOT.SelectedImageIndex = (int)tvNodeType.AOT;
            clsRootAOT.ToolTipText = "AOT - This is tree has similar structure to the AOT in Axapta";
			clsRootDataDict.ImageIndex = (int)tvNodeType.DataDict;
			clsRootDataDict.SelectedImageIndex = (int)tvNodeType.DataDict;
            clsRootDataDict.ToolTipText = "Data Dictionary - Contains definitions of Tables, enumerations, and extended data types";
            clsRootTableList.ImageIndex = (int)tvNodeType.TableList;
            clsRootTableList.SelectedImageIndex = (int)tvNodeType.TableList;
            clsRootTableList.ToolTipText = "Tables - Select the table you want to create a wrapper for";
            clsRootEnumList.ImageIndex = (int)tvNodeType.EnumList;
            clsRootEnumList.SelectedImageIndex = (int)tvNodeType.EnumList;
            clsRootEnumList.ToolTipText = "Base Enums - Select the Base Enumeration you would like a wrapper for";
            clsRootClassList.ImageIndex = (int)tvNodeType.ClassList;
            clsRootClassList.SelectedImageIndex = (int)tvNodeType.ClassList;
            clsRootClassList.ToolTipText = "Classes - Select the class you want to create a wrapper for";
            clsRootJobList.ImageIndex = (int)tvNodeType.JobList;
            clsRootJobList.SelectedImageIndex = (int)tvNodeType.JobList;
            clsRootJobList.ToolTipText = "Jobs - Select a job you would like to call in your wrapper";

            this.treeView1.Nodes.Add(clsRootAOT);
            // Nodes[0] is the AOT root just added, and its Nodes[0] is the Data Dictionary node,
            // because the tree was cleared first.
            this.treeView1.Nodes[0].Nodes.Add(clsRootDataDict);
            this.treeView1.Nodes[0].Nodes[0].Nodes.Add(clsRootTableList);
            this.treeView1.Nodes[0].Nodes[0].Nodes.Add(clsRootEnumList);                  // Add base enums under data dictionary
            this.treeView1.Nodes[0].Nodes.Add(clsRootClassList);
            this.treeView1.Nodes[0].Nodes.Add(clsRootJobList);

            clsRootAOT.Expand();
            clsRootDataDict.Expand();

            // Leaves are attached only under the four list nodes.
            this.AddTreeLeafNodes(ref clsRootTableList, ref clsRootEnumList, ref clsRootClassList, ref clsRootJobList);
        }

        /// <summary>
        /// Adds one child node. A null tooltip falls back to the node text, and a selected image
        /// index of -1 reuses the normal index. Both indexes then hold the same tvNodeType value,
        /// which AfterSelect and IsLeafNodeSelected each read.
        /// </summary>
        private void AddTreeViewNode(ref TreeNode clsNodeParent, string strNodeText, string strToolTipText, int iImageIndex, int iSelectedImageIndex)
		{
            var clsNewNode = new TreeNode(strNodeText);

            clsNewNode.ToolTipText = (strToolTipText == null) ? strNodeText : strToolTipText;
            clsNewNode.ImageIndex = iImageIndex;
			clsNewNode.SelectedImageIndex = (iSelectedImageIndex == -1) ? iImageIndex : iSelectedImageIndex;
            clsNodeParent.Nodes.Add(clsNewNode);
        }

        /// <summary>
        /// For each of the four cache lists, starts from the first XML node the cache returns and
        /// follows NextSibling, adding one leaf per node labelled with the value of its first
        /// attribute. A null first node means an empty list and adds nothing.
        /// </summary>
        private void AddTreeLeafNodes(ref TreeNode clsTables, ref TreeNode clsBaseEnums, ref TreeNode clsClasses, ref TreeNode clsJobs)
        {
			XmlNode clsNode;
			clsNode = this.m_clsAOTCache.BeginEnumerateTables();
			while (clsNode != null)
			{
				this.AddTreeViewNode(ref clsTables, clsNode.Attributes.Item(0).Value, null, (int)tvNodeType.Table, -1);
                clsNode = clsNode.NextSibling;
			}

			clsNode = this.m_clsAOTCache.BeginEnumerateBaseEnums();
			while (clsNode != null)
			{
				this.AddTreeViewNode(ref clsBaseEnums, clsNode.Attributes.Item(0).Value, null, (int)tvNodeType.Enum, -1);
				clsNode = clsNode.NextSibling;
			}

			clsNode = this.m_clsAOTCache.BeginEnumerateClasses();
			while (clsNode != null)
			{
				this.AddTreeViewNode(ref clsClasses, clsNode.Attributes.Item(0).Value, null, (int)tvNodeType.Class, -1);
				clsNode = clsNode.NextSibling;
			}

			clsNode = this.m_clsAOTCache.BeginEnumerateJobs();
			while (clsNode != null)
			{
				this.AddTreeViewNode(ref clsJobs, clsNode.Attributes.Item(0).Value, null, (int)tvNodeType.Job, -1);
				clsNode = clsNode.NextSibling;
			}
        }

        private void treeView1_AfterSelect(object sender, TreeViewEventArgs e)
        {
            // Names are only proposed for leaf objects; category nodes leave the text boxes as
            // they are but still update Next.
            if (this.IsLeafNodeSelected())
            {
                this.textBoxClassName.Text = e.Node.Text;

                // Class and table leaves get a file named after the object, for example Foo gives
                // Foo.cs, while all enums share one file and all jobs share another.
                switch ((tvNodeType)this.treeView1.SelectedNode.ImageIndex)
                {
                    case tvNodeType.Class:
                        {
                            this.textBoxClassFile.Text = e.Node.Text + ".cs";
                        }
                        break;

                    case tvNodeType.Enum:
                        {
                            this.textBoxClassFile.Text = "AxDynamicsEnums.cs";
                        }
                        break;

                    case tvNodeType.Job:
                        {
                            this.textBoxClassFile.Text = "AxDynamicsJobs.cs";
                        }
                        break;

                    case tvNodeType.Table:
                        {
                            this.textBoxClassFile.Text = e.Node.Text + ".cs";
                        }
                        break;
                };
            }

            // Also runs for non-leaf selections, so Next is disabled when a category is chosen.
            this.CheckEnableFinish();
        }

        private void textBoxClassName_TextChanged(object sender, EventArgs e)
        {
            this.CheckEnableFinish();
        }

        private void textBoxClassFile_TextChanged(object sender, EventArgs e)
        {
            this.CheckEnableFinish();
        }

        /// <summary>
        /// Returns true only when the selected node's SelectedImageIndex is Class, Table, Enum or
        /// Job; no selection or a category node gives false.
        /// </summary>
        private bool IsLeafNodeSelected()
        {
            bool blnRet = false;

            if (this.treeView1.SelectedNode != null)
            {
                switch ((tvNodeType)this.treeView1.SelectedNode.SelectedImageIndex)
                {
                    case tvNodeType.Class:
                        {
                            blnRet = true;
                        }
                        break;

                    case tvNodeType.Table:
                        {
                            blnRet = true;
                        }
                        break;

                    case tvNodeType.Enum:
                        {
                            blnRet = true;
                        }
                        break;

                    case tvNodeType.Job:
                        {
                            blnRet = true;
                        }
                        break;
                };
            }

            return blnRet;
        }

        /// <summary>
        /// Sets Next's Enabled state and returns it: true only when no background operation runs, a
        /// leaf is selected and neither name box is null or empty.
        /// </summary>
        private bool CheckEnableFinish()
        {
            bool blnRet = false;

            if (this.m_tBackgroundOps == BackgroundOperations.None)
            {
                if (this.IsLeafNodeSelected() == true)
                {
                    if ((String.IsNullOrEmpty(this.textBoxClassName.Text) == false) && (String.IsNullOrEmpty(this.textBoxClassFile.Text) == false))
                    {
                        blnRet = true;
                    }
                }
            }

            this.buttonfinish.Enabled = blnRet;

            return blnRet;
        }

		private void buttonfinish_Click(object sender, EventArgs e)
		{
			Cursor clsCursor = null;
            int recursionRequested;

			// A running refresh is asked to stop before the dialog closes.
			if ( m_tBackgroundOps == BackgroundOperations.EnumerateAOT )
			{
				backgroundWorker1.CancelAsync();
			}

			// Re-checks Enabled, so the selection read below is a leaf and never null.
			if ( this.buttonfinish.Enabled )
			{
				clsCursor = this.Cursor;
				this.Cursor = Cursors.WaitCursor;
                try
                {
					// Unlimited recursion is passed on as a limit of 100000; otherwise the
					// spinner's value, from 0 to 9999999, is used as it is.
					if ( checkBoxUnlimitedRecursion.CheckState == CheckState.Checked )
					{
						recursionRequested = 100000;
					}
					else
					{
						recursionRequested = (int)updownMaxRecursion.Value;
					}
					m_clsBlockParameters.MaxRecursion = recursionRequested;
					this.m_strOutCsClassName = this.textBoxClassName.Text;
					this.m_strOutCsFileName = this.textBoxClassFile.Text;
					this.m_strOutXppObjectName = this.treeView1.SelectedNode.Text;
					this.m_tOutXppObjectType = this.GetSelectedNodeType();

					// Setting DialogResult before Close lets the caller read the Out properties
					// after an OK result; Close also raises FormClosing, which disposes the cache.
					this.DialogResult = DialogResult.OK;
					this.Close();
				}
				catch (Exception ex)
				{
					// Any failure leaves the dialog open and shows the full exception text.
					string strException = String.Format("Exception: {0}", ex.ToString());

					MessageBox.Show(strException, "Exception calling GenerateAOTWrapper", MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
			}

            // The saved cursor is only restored when the wait cursor was set.
            if ( clsCursor != null )
            {
				this.Cursor = clsCursor;
            }
        }

        private void buttoncancel_Click(object sender, EventArgs e)
        {
            // Tell the wizard we're cancelling the wizard proper.
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        private void buttonhelp_Click(object sender, EventArgs e)
        {
            MessageBox.Show("This should be help text but for now it's a placeholder", "Help Window Caption");
        }

        /// <summary>
        /// Reads ImageIndex as the object type; callers must make sure a node is selected.
        /// </summary>
        private tvNodeType GetSelectedNodeType()
        {
            return (tvNodeType)this.treeView1.SelectedNode.ImageIndex;
        }

        /// <summary>
        /// Gives the display text for category and leaf node types; any other value gets an empty
        /// string.
        /// </summary>
        private string GetNameOfNodeType(tvNodeType tNodeType)
        {
            string strRet = "";

            switch (tNodeType)
            {
                case tvNodeType.AOT:
                    {
                        strRet = "AOT";
                    }
                    break;

                case tvNodeType.Class:
                    {
                        strRet = "Class";
                    }
                    break;

                case tvNodeType.ClassList:
                    {
                        strRet = "Classes";
                    }
                    break;

                case tvNodeType.DataDict:
                    {
                        strRet = "Data Dictionary";
                    }
                    break;

                case tvNodeType.Enum:
                    {
                        strRet = "Enumeration";
                    }
                    break;

                case tvNodeType.EnumList:
                    {
                        strRet = "Base Enumerations";
                    }
                    break;

                case tvNodeType.Job:
                    {
                        strRet = "Job";
                    }
                    break;

                case tvNodeType.JobList:
                    {
                        strRet = "Jobs";
                    }
                    break;

                case tvNodeType.Table:
                    {
                        strRet = "Table";
                    }
                    break;

                case tvNodeType.TableList:
                    {
                        strRet = "Tables";
                    }
                    break;
            }

            return strRet;
        }

        /// <summary>
        /// Disables Next, Cancel and Refresh and enables Stop for the run. Setting EnumerateAOT
        /// keeps CheckEnableFinish from re-enabling Next, and clearing the tree drops the old
        /// selection; RunWorkerCompleted restores all of this.
        /// </summary>
        private void RefreshAOT_Click(object sender, EventArgs e)
        {
			this.buttonfinish.Enabled = false;
			this.buttoncancel.Enabled = false;
			this.buttonStopAotRefresh.Enabled = true;
			this.RefreshAOT.Enabled = false;

			this.m_tBackgroundOps = BackgroundOperations.EnumerateAOT;
            this.treeView1.Nodes.Clear();

			// The refresh runs on a worker thread through backgroundWorker1_DoWork.
			backgroundWorker1.RunWorkerAsync();
        }

		/// <summary>
		/// Only requests cancellation; the worker's completion handler still rebuilds the tree and
		/// re-enables the buttons.
		/// </summary>
		private void buttonStopAotRefresh_Click(object sender, EventArgs e)
		{
			this.m_tBackgroundOps = BackgroundOperations.None;
			this.backgroundWorker1.CancelAsync();
		}


		/// <summary>
		/// The spinner is greyed out while unlimited recursion is chosen, because
		/// buttonfinish_Click then ignores its value.
		/// </summary>
		private void checkBoxUnlimited_CheckedChanged(object sender, EventArgs e)
		{
			if (this.checkBoxUnlimitedRecursion.CheckState == CheckState.Checked)
			{
				this.updownMaxRecursion.Enabled = false;
			}
			else
			{
				this.updownMaxRecursion.Enabled = true;
			}
		}

        /// <summary>
        /// Type-ahead search among the siblings of the selected node. Letters extend the prefix,
        /// Backspace drops its last letter, and the first sibling whose text starts with the
        /// prefix, ignoring case, is selected. For example, typing c then u selects the first
        /// sibling starting with "Cu", and a Backspace goes back to the first one starting with
        /// "C". Other keys are left to the tree.
        /// </summary>
        private void treeView1_KeyPress(object sender, KeyPressEventArgs e)
        {
            bool blnMoveSelection = false;
            TreeNode clsThisNode, clsParentNode, clsSiblingNode;

            // Backspace removes the last typed letter and then searches again with the shorter
            // prefix.
            if (e.KeyChar == (char)Keys.Back)
            {
                if (String.IsNullOrEmpty(this.m_strKeysPressed) == false)
                {
                    this.m_strKeysPressed = this.m_strKeysPressed.Remove(this.m_strKeysPressed.Length - 1, 1);
                }

                blnMoveSelection = true;
            }

            if (Char.IsLetter(e.KeyChar) == true)
            {
                this.m_strKeysPressed += e.KeyChar.ToString();

                blnMoveSelection = true;
            }

            if (blnMoveSelection == true)
            {
                clsThisNode = this.treeView1.SelectedNode;
                clsParentNode = (clsThisNode != null) ? clsThisNode.Parent : null;

                // A top-level node has no parent, so nothing moves, but the key is still marked
                // handled. With an empty prefix every sibling matches and the first one is
                // selected.
                if (clsParentNode != null)
                {
                    for (int i = 0; i < clsParentNode.Nodes.Count; i++)
                    {
                        clsSiblingNode = clsParentNode.Nodes[i];

                        if (clsSiblingNode.Text.StartsWith(this.m_strKeysPressed ?? "", true, System.Globalization.CultureInfo.CurrentCulture) == true)
                        {
                            this.treeView1.SelectedNode = clsSiblingNode;
                            break;
                        }
                    }
                }

                e.Handled = true;
            }
        }

        /// <summary>
        /// Backspace is marked handled on key down and key up too, so only the KeyPress search acts
        /// on it.
        /// </summary>
        private void treeView1_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Back)
            {
                e.Handled = true;
            }
        }

        private void treeView1_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Back)
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Each new focus on the tree starts a fresh type-ahead prefix.
        /// </summary>
        private void treeView1_Enter(object sender, EventArgs e)
        {
            this.m_strKeysPressed = "";
        }

		/// <summary>
		/// Runs on a worker thread; RefreshCache receives the worker and the connection parameters
		/// from the shared block parameters. Cancellation is recorded only after RefreshCache
		/// returns. An exception is shown in a message box and swallowed, so completion still runs
		/// and rebuilds the tree from whatever the cache then holds.
		/// </summary>
		private void backgroundWorker1_DoWork(object sender, DoWorkEventArgs e)
		{
			try
			{
				this.m_clsAOTCache.RefreshCache(backgroundWorker1, this.m_clsBlockParameters.ConnectionParams);
				if (this.backgroundWorker1.CancellationPending)
				{
					e.Cancel = true;
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.ToString());
			}
		}

		/// <summary>
		/// Runs on the UI thread for each report, and UserState must be a BackgroundWorkerProgress.
		/// The first report sets the bar's Maximum and marks InitialUpdate on that object so later
		/// reports skip it. For MaxCount 200 and CurrentValue 50, the text reads 150 objects
		/// remaining.
		/// </summary>
		private void backgroundWorker1_ProgressChanged(object sender, ProgressChangedEventArgs e)
		{
			string strProgressText;
			BackgroundWorkerProgress clsState = (BackgroundWorkerProgress)e.UserState;

			if (!clsState.InitialUpdate)
			{
				clsState.InitialUpdate = true;

				this.progressBar1.Maximum = clsState.MaxCount;
			}
			this.progressBar1.Value = clsState.CurrentValue;

			strProgressText = String.Format("Refreshing AOT, Objects remaining: {0}", clsState.MaxCount - clsState.CurrentValue);
			this.progressBarText.Text = strProgressText;
		}

		/// <summary>
		/// Runs whether the refresh finished, was cancelled or failed.
		/// </summary>
		private void backgroundWorker1_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			// A form closed during the refresh only disposes the cache that the worker has let go.
			if (!this.Visible)
			{
				// Passing null works because Form1_Closing does not read its event arguments; the
				// worker is no longer busy here, so that call takes the dispose branch.
				this.Form1_Closing(this, null);
			}
			// Because this operation updates the UI elements, execute the sequence only if we're still in the non-modal (non-InvokeRequired) context.
			else if (!this.InvokeRequired)
			{
				this.progressBarText.Text = "";
				this.progressBar1.Value = 0;

				this.PopulateTreeViewFromAOTCache();

				// The state returns to None before CheckEnableFinish; otherwise Next would stay
				// disabled.
				this.m_tBackgroundOps = BackgroundOperations.None;

				this.buttonStopAotRefresh.Enabled = false;
				this.buttoncancel.Enabled = true;
				this.CheckEnableFinish();
				this.RefreshAOT.Enabled = true;
			}
		}

		private void Form1_Shown(object sender, EventArgs e)
		{
		}

        /// <summary>
        /// The cache is disposed and cleared on close, so it must not be used once the form is
        /// closing. A refresh still running is cancelled instead, and the cache is disposed when
        /// the worker has completed.
        /// </summary>
        private void Form1_Closing(object sender, FormClosingEventArgs e)
		{
			if (this.backgroundWorker1.IsBusy)
			{
				this.backgroundWorker1.CancelAsync();
			}
			else if (this.m_clsAOTCache != null)
			{
				// Setting the field to null keeps a later close or completion from disposing the
				// cache twice.
				this.m_clsAOTCache.Dispose();
				this.m_clsAOTCache = null;
			}
		}

        /// <summary>
        /// Clicking starts a fresh type-ahead prefix, as entering the tree does.
        /// </summary>
        private void treeView1_Click(object sender, EventArgs e)
        {
            this.m_strKeysPressed = "";
        }

    }
}
