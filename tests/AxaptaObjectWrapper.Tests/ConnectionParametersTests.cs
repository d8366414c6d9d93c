/*
 * Checks that AxaptaConnection.xml in the working directory is rebuilt with every expected element
 * when it is missing or not XML. It also checks that values set on AxaptaConnectionParameters come
 * back unchanged after SaveConnectionParams and a fresh InitConnectionParams. Each test reads the
 * file directly with XDocument to see what was written.
 */
using System.IO;
using System.Linq;
using System.Xml.Linq;

using Xunit;

namespace AxaptaObjectWrapper.Tests
{
    public class ConnectionParametersTests : TestDirectory
    {
        private const string m_strFile = "AxaptaConnection.xml";

        [Fact]
        public void MissingOrUnreadableFile_IsCreatedWithEveryElement()
        {
            // The expected root child element names, in document order. Assert.Equal compares the
            // projected sequence by order as well as content, so a reordered file fails.
            string[] arstrElements = { "BusinessConnector", "Company", "Language", "ObjectServer", "Configuration", "User", "Domain", "Password", "ServerManager" };

            Assert.True(new AxaptaConnectionParameters().InitConnectionParams());
            Assert.Equal(arstrElements, XDocument.Load(m_strFile).Root.Elements().Select(xmlElement => xmlElement.Name.LocalName));

            // Overwrites the file with text that is not XML. The second InitConnectionParams must
            // still return true, rewrite the full element set, and fall back to an empty object
            // server and the Ax4_0_DotNet method.
            File.WriteAllText(m_strFile, "Object server: none");
            AxaptaConnectionParameters clsConnectionParams = new AxaptaConnectionParameters();
            Assert.True(clsConnectionParams.InitConnectionParams());
            Assert.Equal(arstrElements, XDocument.Load(m_strFile).Root.Elements().Select(xmlElement => xmlElement.Name.LocalName));
            Assert.Equal("", clsConnectionParams.ObjectServer);
            Assert.Equal(WizConnMethod.Ax4_0_DotNet, clsConnectionParams.WizConnectionMethod);
        }

        [Fact]
        public void Values_SurviveASaveAndReopen()
        {
            AxaptaConnectionParameters clsConnectionParams = new AxaptaConnectionParameters();
            clsConnectionParams.InitConnectionParams();
            clsConnectionParams.WizConnectionMethod = WizConnMethod.Ax4_0_DotNet_LogonAs;
            clsConnectionParams.User = "admin";
            clsConnectionParams.Domain = "contoso";
            clsConnectionParams.Password = "secret";
            clsConnectionParams.Language = "en-us";
            clsConnectionParams.Configuration = "Test";
            clsConnectionParams.ServerManager = "aos01";
            clsConnectionParams.SaveConnectionParams();
            // The password is read back below as plain text, yet the literal text must not appear
            // in the saved file.
            Assert.DoesNotContain("secret", File.ReadAllText(m_strFile));

            // A new instance proves the values come from the file rather than from the previous
            // object's fields.
            clsConnectionParams = new AxaptaConnectionParameters();
            clsConnectionParams.InitConnectionParams();
            Assert.Equal(WizConnMethod.Ax4_0_DotNet_LogonAs, clsConnectionParams.WizConnectionMethod);
            Assert.Equal(new[] { "admin", "contoso", "secret", "en-us", "Test", "aos01" },
                new[] { clsConnectionParams.User, clsConnectionParams.Domain, clsConnectionParams.Password, clsConnectionParams.Language, clsConnectionParams.Configuration, clsConnectionParams.ServerManager });
        }
    }
}
