// Stand-in for the ERP object server and its client object model (not the real product). The
// server is not rebuilt: Logon reads the application object tree (AOT) from the XML file named
// by the Object server setting, and the calls the wizard makes are answered from that file.
// Credentials are not checked. The file holds nested <Node Name="..."> elements that mirror the
// AOT; other attributes are a node's properties and a <Source> child is its X++ source.
using System;
using System.IO;
using System.Net;
using System.Xml;

namespace Microsoft.Dynamics.AX.ProgrammingModel.AxaptaObjectModel
{
    /// <summary>
    /// The base types of the X++ type system that the wrapper generator maps.
    /// </summary>
    public enum Types
    {
        Unknown, Void, String, Integer, Int64, Real, Date, UtcDateTime, Enum, Container, Guid, AnyType, Record, Class
    }

    public class AxaptaObjectModelException : Exception
    {
        public AxaptaObjectModelException(string strMessage) : base(strMessage)
        {
        }
    }

    public interface IAxaptaAdapter : IDisposable
    {
        void Logon(string strCompany, string strLanguage, string strObjectServer, string strConfiguration);
        void LogonAs(string strUser, string strDomain, NetworkCredential clsCredential, string strCompany, string strLanguage, string strObjectServer, string strConfiguration);
        bool Logoff();
        object CallStaticClassMethod(string strClassName, string strMethodName, object[] args);
    }

    public class AxaptaObjectModelFactory
    {
        public enum Version
        {
            Ax4_0
        }

        private Version m_tVersion;

        public AxaptaObjectModelFactory(Version tVersion)
        {
            m_tVersion = tVersion;
        }

        public IAxaptaAdapter CreateAxaptaObject()
        {
            return new AxaptaAdapter();
        }
    }

    /// <summary>
    /// One session with the object server; the AOT is held from Logon to Logoff.
    /// </summary>
    internal class AxaptaAdapter : IAxaptaAdapter
    {
        private XmlElement m_xmlAot;

        public void Logon(string strCompany, string strLanguage, string strObjectServer, string strConfiguration)
        {
            if (string.IsNullOrEmpty(strObjectServer) || !File.Exists(strObjectServer))
            {
                throw new AxaptaObjectModelException(string.Format("Object server '{0}' cannot be reached", strObjectServer));
            }

            XmlDocument xmlAot = new XmlDocument();
            xmlAot.XmlResolver = null;
            try
            {
                xmlAot.Load(strObjectServer);
            }
            catch (XmlException ex)
            {
                throw new AxaptaObjectModelException(string.Format("Object server '{0}' sent no AOT: {1}", strObjectServer, ex.Message));
            }
            m_xmlAot = xmlAot.DocumentElement;
        }

        public void LogonAs(string strUser, string strDomain, NetworkCredential clsCredential, string strCompany, string strLanguage, string strObjectServer, string strConfiguration)
        {
            Logon(strCompany, strLanguage, strObjectServer, strConfiguration);
        }

        public bool Logoff()
        {
            bool fWasLoggedOn = m_xmlAot != null;
            m_xmlAot = null;
            return fWasLoggedOn;
        }

        public void Dispose()
        {
            m_xmlAot = null;
        }

        /// <summary>
        /// Only the Global class's look-ups between names and ids are served.
        /// </summary>
        public object CallStaticClassMethod(string strClassName, string strMethodName, object[] args)
        {
            if (string.Equals(strClassName, "Global", StringComparison.OrdinalIgnoreCase))
            {
                switch (strMethodName)
                {
                    case "className2Id":
                        return NameToId((string)args[0], "Classes", @"System Documentation\Classes");
                    case "tableName2Id":
                        return NameToId((string)args[0], @"Data Dictionary\Tables", @"System Documentation\Tables");
                    case "enumName2Id":
                        return NameToId((string)args[0], @"Data Dictionary\Base Enums");
                    case "extendedTypeName2Id":
                        return NameToId((string)args[0], @"Data Dictionary\Extended Data Types");
                    case "enumId2Name":
                        XmlElement xmlEnum = FindById(@"Data Dictionary\Base Enums", (int)args[0]);
                        return (xmlEnum == null) ? "" : xmlEnum.GetAttribute("Name");
                }
            }
            throw new AxaptaObjectModelException(string.Format("{0}::{1} is not served by this object server", strClassName, strMethodName));
        }

        internal XmlElement Aot
        {
            get
            {
                if (m_xmlAot == null)
                {
                    throw new AxaptaObjectModelException("Not logged on");
                }
                return m_xmlAot;
            }
        }

        /// <summary>
        /// The element at a backslash-separated path below the AOT root, or null.
        /// </summary>
        internal XmlElement FindPath(string strPath)
        {
            XmlElement xmlNode = Aot;
            foreach (string strName in strPath.Split('\\'))
            {
                if (xmlNode != null)
                {
                    xmlNode = FindChild(xmlNode, strName);
                }
            }
            return xmlNode;
        }

        /// <summary>
        /// AOT names are case-insensitive, as in X++.
        /// </summary>
        internal static XmlElement FindChild(XmlElement xmlParent, string strName)
        {
            foreach (XmlNode xmlChild in xmlParent.ChildNodes)
            {
                if (xmlChild.Name == "Node" && string.Equals(((XmlElement)xmlChild).GetAttribute("Name"), strName, StringComparison.OrdinalIgnoreCase))
                {
                    return (XmlElement)xmlChild;
                }
            }
            return null;
        }

        internal XmlElement FindById(string strSection, int iId)
        {
            XmlElement xmlSection = FindPath(strSection);
            if (xmlSection != null)
            {
                foreach (XmlNode xmlChild in xmlSection.ChildNodes)
                {
                    if (xmlChild.Name == "Node" && ((XmlElement)xmlChild).GetAttribute("Id") == iId.ToString())
                    {
                        return (XmlElement)xmlChild;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// The Id of the first node of that name in the sections, 0 when there is none.
        /// </summary>
        private int NameToId(string strName, params string[] arstrSections)
        {
            foreach (string strSection in arstrSections)
            {
                XmlElement xmlSection = FindPath(strSection);
                XmlElement xmlNode = (xmlSection == null) ? null : FindChild(xmlSection, strName);
                if (xmlNode != null)
                {
                    return int.Parse(xmlNode.GetAttribute("Id"));
                }
            }
            return 0;
        }
    }
}
