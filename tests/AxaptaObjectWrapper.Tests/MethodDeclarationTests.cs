/*
 * Checks how AxMethodDeclaration.CreateFromDeclaration parses X++ method or class declaration
 * text. It covers modifiers in any order and case, client plus server giving RunOn.Both, and
 * default values and comments dropped from parameters. It also covers class and superclass names
 * from class declarations, and null for text that does not parse. GetMethodDeclarationString
 * rebuilds a header with visibility first, then static, client and server, without display or
 * edit.
 */
using System.Linq;

using Xunit;

namespace AxaptaObjectWrapper.Tests
{
    public class MethodDeclarationTests
    {
        [Fact]
        public void Modifiers_InAnyOrder_WithClientAndServerGivingBoth()
        {
            // Modifier words come in mixed order with a capitalised STATIC and both client and
            // server, and the body after the parameter list is ignored.
            AxMethodDeclaration clsMethod = AxMethodDeclaration.CreateFromDeclaration("server STATIC display client private int calc()\n{\n}", 3);

            Assert.Equal(MethodType.Static, clsMethod.MethodType);
            Assert.Equal(Visibility.Private, clsMethod.Visibility);
            Assert.Equal(RunOn.Both, clsMethod.RunOn);
            // display is kept in Modifiers but left out of the rebuilt string.
            Assert.Equal(new[] { Modifier.Display }, clsMethod.Modifiers);
            Assert.Equal(3, clsMethod.Index);
            // An empty parameter list gives null, not an empty array.
            Assert.Null(clsMethod.ParameterDescriptors);
            Assert.Equal("private static client server int calc()", clsMethod.GetMethodDeclarationString());

            // With no visibility word the method defaults to Public, and with no static it is
            // Member. edit is dropped from the rebuilt string, and server alone stays server.
            clsMethod = AxMethodDeclaration.CreateFromDeclaration("edit server AmountMST amount(boolean _set, AmountMST _amount)", 0);
            Assert.Equal(MethodType.Member, clsMethod.MethodType);
            Assert.Equal(Visibility.Public, clsMethod.Visibility);
            Assert.Equal("public server AmountMST amount(boolean _set, AmountMST _amount)", clsMethod.GetMethodDeclarationString());
        }

        [Fact]
        public void DefaultValues_WithCallsAndNestedCommas_AndComments_AreSkipped()
        {
            // Defaults contain nested calls with commas and a string literal, and commas inside
            // parentheses must not split parameters. The block comment before _b and the line
            // comment before the last comma are skipped.
            AxMethodDeclaration clsMethod = AxMethodDeclaration.CreateFromDeclaration(
                "// Runs it\npublic void run(int _a = max(1, min(2, 3)), /* the text */ str _b = strFmt(\"%1\", 1) // b\n, NoYes _c)", 1);

            Assert.Equal("run", clsMethod.ToString());
            Assert.Equal(new[] { "_a", "_b", "_c" }, clsMethod.ParameterDescriptors.Select(clsParam => clsParam.Name));
            Assert.Equal(new[] { "int", "str", "NoYes" }, clsMethod.ParameterDescriptors.Select(clsParam => clsParam.ParamTypeName));
            Assert.Equal("public void run(int _a, str _b, NoYes _c)", clsMethod.GetMethodDeclarationString());
        }

        [Fact]
        public void ClassDeclaration_GivesTheClassAndItsSuperclass()
        {
            // The leading block comment is skipped, extends supplies the superclass, and Index
            // becomes -1 although 0 was passed.
            AxMethodDeclaration clsClass = AxMethodDeclaration.CreateFromDeclaration("/* sample */\nclass SampleCalc extends SampleBase\n{\n}", 0);
            Assert.True(clsClass.IsClassDecl);
            Assert.Equal("SampleCalc", clsClass.XppClassName);
            Assert.Equal("SampleBase", clsClass.XppSuperClass);
            Assert.Equal(-1, clsClass.Index);

            // Without extends the superclass is an empty string, and a leading final does not stop
            // the text being read as a class.
            Assert.Equal("", AxMethodDeclaration.CreateFromDeclaration("final class SampleBase\n{\n}", 0).XppSuperClass);
        }

        [Theory]
        [InlineData("")]
        [InlineData("public int calc(int _a")]
        [InlineData("public int calc int _a)")]
        [InlineData("void run(int _a _b)")]
        public void Declaration_ThatDoesNotParse_GivesNull(string strDeclaration)
        {
            Assert.Null(AxMethodDeclaration.CreateFromDeclaration(strDeclaration, 0));
        }
    }
}
