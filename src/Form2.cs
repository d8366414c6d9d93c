/*
 * Lets the user pick which methods of one object are wrapped, by moving method declarations
 * between an available list and a selected list. The constructor only stores its arguments, and
 * Form2_Load then gets the declaration from ClassTableDeclCache and fills the available list. Both
 * lists are kept in ascending Index order by InsertAtRightIndex, so an item always returns to its
 * original position. The Enabled state of the four move buttons is shared by every handler and is
 * recomputed after each move. On Finish the selected items replace MethodDeclarations, and callers
 * read the result through TableClassDeclaration once the dialog closes.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace AxaptaObjectWrapper
{
    public partial class Form2 : Form
    {
        String m_strCsClassName;
        String m_strCsFileName;
        String m_strXppObjectName;
        tvNodeType m_tNodeType;
        AxBlockParameters m_clsBlockParameters;
        /// <summary>
        /// Stays null until Form2_Load runs, so TableClassDeclaration and the Finish and Cancel
        /// handlers depend on the form having been loaded.
        /// </summary>
        AxClassTableDeclaration m_clsTableClassDeclaration;


        public Form2(String strCsClassName, String strCsFileName, String strXppObjectName,
                        tvNodeType tNodeType, AxBlockParameters clsBlockParameters)
        {
            // Controls must exist before any handler runs; the stored values are used only later,
            // in Form2_Load.
            InitializeComponent();

            m_strCsClassName = strCsClassName;
            m_strCsFileName = strCsFileName;
            m_strXppObjectName = strXppObjectName;
            m_tNodeType = tNodeType;
            m_clsBlockParameters = clsBlockParameters;
        }

        public AxClassTableDeclaration TableClassDeclaration
        {
            get { return m_clsTableClassDeclaration; }
        }

        private void Form2_Load(object sender, EventArgs e)
        {
            CancelButton = buttoncancel;
            AcceptButton = buttonfinish;

            // All move buttons start disabled; the Add and Remove buttons are enabled only by a
            // selection, and the Add All and Remove All buttons only by a non-empty list.
            buttonAddMethod.Enabled = false;
            buttonRemoveMethod.Enabled = false;
            buttonRemoveAllMethods.Enabled = false;
            buttonAddAllMethods.Enabled = false;

            textBoxMethodSignature.Text = "";

            Cursor.Current = Cursors.WaitCursor;

            // Gets the declaration for this object from the shared cache, which creates it when it
            // is not already there.
            m_clsTableClassDeclaration = m_clsBlockParameters.ClassTableDeclCache.CreateRetrieveEntry (
                                                            m_strXppObjectName,
                                                            m_strCsClassName,
                                                            m_strCsFileName,
                                                            m_tNodeType,
                                                            null,
                                                            0,
                                                            true,
                                                            m_clsBlockParameters);

            bool bRes = m_clsTableClassDeclaration.GetMethodDeclarations ();
            // If the declarations cannot be read, the dialog is ended with a Cancel result.
            if (bRes == false)
            {
                DialogResult = DialogResult.Cancel;
                Close ();
            }

            // A null or empty array leaves the available list empty, so Add All stays disabled.
            if ( m_clsTableClassDeclaration.MethodDeclarations != null &&
                    m_clsTableClassDeclaration.MethodDeclarations.Length > 0)
            {
                listBoxAvailableMethods.Items.AddRange (m_clsTableClassDeclaration.MethodDeclarations);
            }

            Cursor.Current = Cursors.Default;

            if (listBoxSelectedMethods.Items.Count > 0)
            {
                buttonRemoveAllMethods.Enabled = true;
            }

            if (listBoxAvailableMethods.Items.Count > 0)
            {
                buttonAddAllMethods.Enabled = true;
            }
        }


        void buttonAddMethod_Click ( Object sender, EventArgs e )
        {
            // With nothing selected, SelectedIndex is -1 and MoveMethodFromTo does nothing.
            MoveMethodFromTo ( listBoxAvailableMethods.SelectedIndex, listBoxAvailableMethods, listBoxSelectedMethods );

            if (listBoxAvailableMethods.Items.Count == 0)
            {
                buttonAddAllMethods.Enabled = false;
            }
        }

        void buttonRemoveMethod_Click ( Object sender, EventArgs e )
        {
            MoveMethodFromTo ( listBoxSelectedMethods.SelectedIndex, listBoxSelectedMethods, listBoxAvailableMethods );

            if (listBoxSelectedMethods.Items.Count == 0)
            {
                buttonRemoveAllMethods.Enabled = false;
            }
        }

        void buttonAddAllMethods_Click ( Object sender, EventArgs e )
        {
            // Always takes item 0, because each removal shifts the remaining items up; the
            // destination still ends up sorted by Index because each item is placed by its Index,
            // not appended.
            while (listBoxAvailableMethods.Items.Count > 0)
            {
                MoveMethodFromTo ( 0, listBoxAvailableMethods, listBoxSelectedMethods );
            }
            buttonAddAllMethods.Enabled = false;
        }

        void buttonRemoveAllMethods_Click ( Object sender, EventArgs e )
        {
            while (listBoxSelectedMethods.Items.Count > 0)
            {
                MoveMethodFromTo ( 0, listBoxSelectedMethods, listBoxAvailableMethods );
            }
            buttonRemoveAllMethods.Enabled = false;
        }

        private void buttonfinish_Click ( object sender, EventArgs e )
        {
            int iNumSelected = 0;
            Cursor cOrigCursor = null;

            cOrigCursor = Cursor;
            Cursor = Cursors.WaitCursor;

            // marshal method data back into AxClassTableDeclaration object
            iNumSelected = listBoxSelectedMethods.Items.Count;
            if ( iNumSelected > 0 )
            {
                // Items are copied in list order, which is ascending Index, so the new array keeps
                // the methods' original relative order.
                AxMethodDeclaration [] arMethodDeclarations = new AxMethodDeclaration [iNumSelected];

                for ( int i = 0; i < iNumSelected; i++ )
                {
                    arMethodDeclarations [i] = (AxMethodDeclaration) listBoxSelectedMethods.Items [i];
                }

                // With no items selected this assignment is skipped, and the array loaded in
                // Form2_Load stays on the declaration.
                m_clsTableClassDeclaration.MethodDeclarations = arMethodDeclarations;
            }

            if ( cOrigCursor != null )
            {
                Cursor = cOrigCursor;
            }

            DialogResult = DialogResult.OK;
            Close ();
        }

        void buttoncancel_Click ( Object sender, EventArgs e )
        {
            // Lets the declaration undo whatever the wrap had set up before the dialog closes with
            // Cancel.
            m_clsTableClassDeclaration.CancelWrap ();

            DialogResult = DialogResult.Cancel;
            Close ();
        }

        private void buttonhelp_Click ( object sender, EventArgs e )
        {
            MessageBox.Show ( "This should be help text but for now it's a placeholder",
                                "Help Window Caption" );
        }

        void MoveMethodFromTo ( int iSelectedIndex, ListBox clsListSource, ListBox clsListDest )
        {
            AxMethodDeclaration clsItemToMove;

            // A value of -1 means no row is selected, and then nothing is moved.
            if (iSelectedIndex != -1)
            {
                clsItemToMove = (AxMethodDeclaration) clsListSource.Items [iSelectedIndex];
                clsListSource.Items.RemoveAt ( iSelectedIndex );
                InsertAtRightIndex ( clsItemToMove, clsListDest );
                // After removing an item, the same index is selected again, so the item that moved
                // up becomes current and repeated clicks walk down the list. For example, removing
                // index 1 from three items leaves two and selects the former third item, while
                // removing index 2 of three leaves no selection because the count of 2 is not
                // greater than 2.
                if (clsListSource == listBoxSelectedMethods)
                {
                    if ( clsListSource.Items.Count == 0 )
                    {
                        buttonRemoveAllMethods.Enabled = false;
                    }
                    else if ( listBoxSelectedMethods.Items.Count > iSelectedIndex )
                    {
                        listBoxSelectedMethods.SelectedIndex = iSelectedIndex;
                   }

                }
                else if (clsListSource == listBoxAvailableMethods)
                {
                    if ( clsListSource.Items.Count == 0 )
                    {
                        buttonAddAllMethods.Enabled = false;
                    }
                    else if ( listBoxAvailableMethods.Items.Count > iSelectedIndex )
                    {
                        listBoxAvailableMethods.SelectedIndex = iSelectedIndex;
                    }
                }

                // The destination now holds at least one item, so its bulk-move button is enabled.
                if (clsListDest == listBoxAvailableMethods)
                {
                    buttonAddAllMethods.Enabled = true;
                }

                if (clsListDest == listBoxSelectedMethods)
                {
                    buttonRemoveAllMethods.Enabled = true;
                }
            }
        }

        /// <summary>
        /// Places the item before the first entry with a greater Index and returns the position
        /// used. For example, with destination Indexes 2, 5, 9 and a new Index of 6, the loop stops
        /// at i = 2 and inserts before 9. A new Index of 10 runs the loop to i = 3, equal to the
        /// count, so the item is appended. Entries with an equal Index stay ahead of the new item.
        /// </summary>
        int InsertAtRightIndex ( AxMethodDeclaration clsItemToInsert, ListBox clsListDestination )
        {
            int i, iNumItems;
            AxMethodDeclaration clsListitem;

            // An empty list skips the scan and adds the item at position 0.
            if ( clsListDestination.Items.Count == 0 )
            {
                i = 0;
                clsListDestination.Items.Add ( clsItemToInsert );
            }
            else
            {
                iNumItems = clsListDestination.Items.Count;

                for ( i = 0; i < iNumItems; i++ )
                {
                    clsListitem = (AxMethodDeclaration) clsListDestination.Items [i];
                    if ( clsListitem.Index > clsItemToInsert.Index )
                    {
                        clsListDestination.Items.Insert ( i, clsItemToInsert );
                        break;
                    }
                }
                // Reaching the end of the loop without a break means no larger Index was found.
                if ( i == iNumItems )
                {
                    clsListDestination.Items.Add ( clsItemToInsert );
                }
            }
            return i;
        }

        private void listBoxAvailableMethods_SelectedIndexChanged(object sender, EventArgs e)
        {
            int index = listBoxAvailableMethods.SelectedIndex;

            // Shows the signature of the highlighted method and allows a single Add only while a
            // row is selected.
            if (index != -1)
            {
                textBoxMethodSignature.Text = ((AxMethodDeclaration)listBoxAvailableMethods.Items[index]).GetMethodDeclarationString();
                buttonAddMethod.Enabled = true;
            }
            else
            {
                textBoxMethodSignature.Text = "";
                buttonAddMethod.Enabled = false;
            }
        }

        private void listBoxSelectedMethods_SelectedIndexChanged(object sender, EventArgs e)
        {
            int index = listBoxSelectedMethods.SelectedIndex;

            // Works like the handler for the available list, but drives the Remove button instead
            // of the Add button.
            if (index != -1)
            {
                textBoxMethodSignature.Text = ((AxMethodDeclaration)listBoxSelectedMethods.Items[index]).GetMethodDeclarationString();
                buttonRemoveMethod.Enabled = true;
            }
            else
            {
                textBoxMethodSignature.Text = "";
                buttonRemoveMethod.Enabled = false;
            }
        }

        private void listBoxAvailableMethods_DoubleClick(object sender, EventArgs e)
        {
            int index = listBoxAvailableMethods.SelectedIndex;
            // A double-click moves the row, like clicking Add Method, but leaves the Add All state
            // to MoveMethodFromTo.
            if (index != -1)
            {
                MoveMethodFromTo(index, listBoxAvailableMethods, listBoxSelectedMethods);
            }
        }

        private void listBoxSelectedMethods_DoubleClick(object sender, EventArgs e)
        {
            int index = listBoxSelectedMethods.SelectedIndex;
            if (index != -1)
            {
                MoveMethodFromTo(index, listBoxSelectedMethods, listBoxAvailableMethods);
            }
        }

        /// <summary>
        /// On focus, the first row is selected and the other list's selection is cleared, so only
        /// one list holds a selection at a time. Clearing it runs that list's SelectedIndexChanged
        /// handler, which disables that list's single-move button.
        /// </summary>
        private void listBoxAvailableMethods_Enter(object sender, EventArgs e)
        {
            if (listBoxAvailableMethods.Items.Count > 0)
            {
                listBoxAvailableMethods.SelectedIndex = 0;
            }
            listBoxSelectedMethods.SelectedIndex = -1;
        }

        private void listBoxSelectedMethods_Enter(object sender, EventArgs e)
        {
            // The reverse of the handler above: this list takes the selection and the available
            // list is cleared.
            if (listBoxSelectedMethods.Items.Count > 0)
            {
                listBoxSelectedMethods.SelectedIndex = 0;
            }
            listBoxAvailableMethods.SelectedIndex = -1;
        }

    }
}
