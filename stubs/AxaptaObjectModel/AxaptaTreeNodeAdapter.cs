// Stand-in for the ERP object server's client object model (not the real product): the AOT tree
// nodes and the extended data type dictionary, read from the XML file the session logged on to.
// See AxaptaAdapter.cs.
using System;
using System.Xml;

namespace Microsoft.Dynamics.AX.ProgrammingModel.AxaptaObjectModel
{
    /// <summary>
    /// A node of the AOT. Built on an adapter it is the AOT root. A released node can no longer
    /// be used.
    /// </summary>
    public class AxaptaTreeNodeAdapter
    {
        private XmlElement m_xmlNode;

        public AxaptaTreeNodeAdapter(IAxaptaAdapter clsAxaptaAdapter)
        {
            m_xmlNode = ((AxaptaAdapter)clsAxaptaAdapter).Aot;
        }

        private AxaptaTreeNodeAdapter(XmlElement xmlNode)
        {
            m_xmlNode = xmlNode;
        }

        private XmlElement Node
        {
            get
            {
                if (m_xmlNode == null)
                {
                    throw new AxaptaObjectModelException("Tree node used after release");
                }
                return m_xmlNode;
            }
        }

        private static AxaptaTreeNodeAdapter Create(XmlNode xmlNode)
        {
            return (xmlNode == null) ? null : new AxaptaTreeNodeAdapter((XmlElement)xmlNode);
        }

        public AxaptaTreeNodeAdapter AotFindChild(string strName)
        {
            return Create(AxaptaAdapter.FindChild(Node, strName));
        }

        public AxaptaTreeNodeAdapter AotFirstChild()
        {
            return Create(Node.SelectSingleNode("Node"));
        }

        public AxaptaTreeNodeAdapter AotNextSibling()
        {
            return Create(Node.SelectSingleNode("following-sibling::Node"));
        }

        public string AotName()
        {
            return Node.GetAttribute("Name");
        }

        public int AotChildNodeCount()
        {
            return Node.SelectNodes("Node").Count;
        }

        /// <summary>
        /// The X++ source of a method, class declaration or job; empty for other nodes.
        /// </summary>
        public string AotGetSource()
        {
            XmlNode xmlSource = Node.SelectSingleNode("Source");
            return (xmlSource == null) ? "" : xmlSource.InnerText;
        }

        /// <summary>
        /// A property of the node, such as Id, ExtendedDataType or EnumValue; empty when unset.
        /// </summary>
        public string AotGetProperty(string strName)
        {
            return Node.GetAttribute(strName);
        }

        public void TreeNodeRelease()
        {
            m_xmlNode = null;
        }
    }

    /// <summary>
    /// The extended data type with an id: its base type and, over an enum, the enum's id.
    /// </summary>
    public class AxaptaDictTypeAdapter
    {
        private XmlElement m_xmlType;
        private AxaptaAdapter m_clsAxaptaAdapter;

        public AxaptaDictTypeAdapter(IAxaptaAdapter clsAxaptaAdapter, int iId)
        {
            m_clsAxaptaAdapter = (AxaptaAdapter)clsAxaptaAdapter;
            m_xmlType = m_clsAxaptaAdapter.FindById(@"Data Dictionary\Extended Data Types", iId);
            if (m_xmlType == null)
            {
                throw new AxaptaObjectModelException(string.Format("No extended data type has id {0}", iId));
            }
        }

        public Types BaseType()
        {
            return (Types)Enum.Parse(typeof(Types), m_xmlType.GetAttribute("Type"), true);
        }

        public int EnumId()
        {
            object[] args = { m_xmlType.GetAttribute("EnumType") };
            return (int)m_clsAxaptaAdapter.CallStaticClassMethod("Global", "enumName2Id", args);
        }
    }
}
