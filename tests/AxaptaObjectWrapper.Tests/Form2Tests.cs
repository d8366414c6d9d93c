/*
 * Drives the method chooser Form2 for the SampleCalc class. The form lists the class's methods as
 * available in AOT order and moves them to the selected list by button or double-click, and back.
 * On finish it stores the selected ones in TableClassDeclaration.MethodDeclarations. The
 * constructor opens the form on fresh block parameters and keeps both list boxes, and Names turns
 * a list's items into their display names.
 */
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

using Xunit;

namespace AxaptaObjectWrapper.Tests
{
    public class Form2Tests : TestDirectory
    {
        private readonly Form2 m_frmMethods;
        private readonly ListBox m_clsAvailable;
        private readonly ListBox m_clsSelected;

        public Form2Tests()
        {
            m_frmMethods = new Form2("SampleCalc", "SampleCalc.cs", "SampleCalc", tvNodeType.Class, CreateBlockParameters(SampleAot, true));
            m_frmMethods.Show();
            m_clsAvailable = Find<ListBox>(m_frmMethods, "listBoxAvailableMethods");
            m_clsSelected = Find<ListBox>(m_frmMethods, "listBoxSelectedMethods");
        }

        private static string[] Names(ListBox clsList)
        {
            // The items are AxMethodDeclaration objects, whose ToString gives the bare method
            // name.
            return clsList.Items.Cast<AxMethodDeclaration>().Select(clsMethod => clsMethod.ToString()).ToArray();
        }

        private void Click(string strButton)
        {
            Find<Button>(m_frmMethods, strButton).PerformClick();
        }

        [Fact]
        public void Methods_MoveBetweenTheLists_InAotOrder_AndFinishKeepsTheSelected()
        {
            Assert.Equal(new[] { "calcAmount", "construct", "findRecord", "status", "setAddress", "pack" }, Names(m_clsAvailable));

            // Index 4 is setAddress. Selecting it shows its full signature, with the original X++
            // types, in the signature box.
            m_clsAvailable.SelectedIndex = 4;
            Assert.Equal("public void setAddress(SampleAddressMap _address, Args _args, date _date)", Find<TextBox>(m_frmMethods, "textBoxMethodSignature").Text);
            Click("buttonAddMethod");
            m_clsAvailable.SelectedIndex = 1;
            // Double-click is raised through the protected OnDoubleClick and adds the selected
            // method just as buttonAddMethod does. The selected list keeps AOT order, so construct
            // lands before setAddress although it was added later.
            typeof(Control).GetMethod("OnDoubleClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(m_clsAvailable, new object[] { System.EventArgs.Empty });
            Assert.Equal(new[] { "construct", "setAddress" }, Names(m_clsSelected));

            Click("buttonAddAllMethods");
            Assert.Equal(new[] { "calcAmount", "construct", "findRecord", "status", "setAddress", "pack" }, Names(m_clsSelected));
            Assert.Empty(Names(m_clsAvailable));
            Click("buttonRemoveAllMethods");
            Assert.Equal(new[] { "calcAmount", "construct", "findRecord", "status", "setAddress", "pack" }, Names(m_clsAvailable));

            // Worked trace: pack is added, then index 0 is added twice. The first add takes
            // calcAmount; the second takes construct, which has moved up to index 0. Selected
            // index 1 is then construct, and removing it returns it to the available list in AOT
            // order.
            m_clsAvailable.SelectedIndex = 5;
            Click("buttonAddMethod");
            m_clsAvailable.SelectedIndex = 0;
            Click("buttonAddMethod");
            Click("buttonAddMethod");
            m_clsSelected.SelectedIndex = 1;
            Click("buttonRemoveMethod");
            Assert.Equal(new[] { "calcAmount", "pack" }, Names(m_clsSelected));
            Assert.Equal(new[] { "construct", "findRecord", "status", "setAddress" }, Names(m_clsAvailable));

            Click("buttonfinish");
            Assert.Equal(DialogResult.OK, m_frmMethods.DialogResult);
            Assert.Equal(new[] { "calcAmount", "pack" }, m_frmMethods.TableClassDeclaration.MethodDeclarations.Select(clsMethod => clsMethod.ToString()));
        }

        [Fact]
        public void Cancel_AbandonsTheWrap()
        {
            // Cancel leaves MethodDeclarations null, not an empty list.
            Click("buttoncancel");

            Assert.Equal(DialogResult.Cancel, m_frmMethods.DialogResult);
            Assert.Null(m_frmMethods.TableClassDeclaration.MethodDeclarations);
        }
    }
}
