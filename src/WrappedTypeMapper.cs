/*
 * Keeps an XML file on disk that maps Ax element names to wrapper names, with separate Classes,
 * Enumerations and Tables sections under one root element. The constructor works out the file path
 * and either creates a new document with the three empty sections or loads the existing one. Both
 * paths cache the section nodes, and the constructor then adds the file to the DTE project.
 * Inserts and lookups by Ax name treat each entry as a child element named after the Ax element,
 * holding a WrapperName attribute; reverse lookups scan those children by attribute value. Each
 * delete, and each insert that adds an entry, saves the whole document right away.
 */
using System;
using System.IO;
using System.Xml;
using EnvDTE;
using EnvDTE80;

namespace AxaptaObjectWrapper
{
    public class WrappedTypeMapper
    {
        private const string m_strBaseFileName = "AxDynWrappers.xml";
        private const string m_strDocElementName = "AxDynWrappedElements";
        private const string m_strClassesElementName = "Classes";
        private const string m_strEnumerationsElementName = "Enumerations";
        private const string m_strTablesElementName = "Tables";
        private const string m_strAxNameElementName = "AxName";
        private const string m_strWrapperNameAttributeName = "WrapperName";

        /// <summary>
        /// Built by plain concatenation with m_strBaseFileName, so the wrap path must already end
        /// with a directory separator: "out\" gives "out\AxDynWrappers.xml", while "out" gives
        /// "outAxDynWrappers.xml".
        /// </summary>
        private string m_strFileName;
        private XmlDocument m_clsXMLDocument;
        /// <summary>
        /// Cached section nodes that every lookup, insert and delete goes through; they are set
        /// only by InitialCreateWrapFile or InitialOpenWrapFile.
        /// </summary>
        private XmlNode m_clsXmlNodeClasses;
        private XmlNode m_clsXmlNodeEnumerations;
        private XmlNode m_clsXmlNodeTables;

        public WrappedTypeMapper(string strWrapPath, DTE2 clsDTE)
        {
            m_strFileName = strWrapPath + m_strBaseFileName;

            if (!File.Exists(m_strFileName))
            {
                InitialCreateWrapFile();
            }
            else
            {
                InitialOpenWrapFile();
            }

            // Runs after either branch, so the file already exists on disk; the create branch
            // saves before returning.
            clsDTE.ItemOperations.AddExistingItem(m_strFileName);
        }

        public bool InsertWrappedClass(string strAxClassName, string strWrapperName)
        {
            // Returns false only when the lookup finds a non-empty wrapper name, and then nothing
            // is written. An entry whose WrapperName is empty counts as absent, so a second
            // element with the same name gets appended.
            bool result = false;
            string strWrapperNameTemp;

            strWrapperNameTemp = GetWrapperNameForAxClass(strAxClassName);
            if (String.IsNullOrEmpty(strWrapperNameTemp))
            {
                result = InsertAxWrapper(strAxClassName, strWrapperName, m_clsXmlNodeClasses);

                m_clsXMLDocument.Save(m_strFileName);
                // The value from InsertAxWrapper is replaced here, so a successful insert always
                // reports true.
                result = true;
            }

            return result;
        }

        public bool InsertWrappedEnumeration(string strAxEnumName, string strWrapperName)
        {
            bool result = false;
            string strWrapperNameTemp;

            // Same check-append-save pattern as InsertWrappedClass, applied to the Enumerations
            // section.
            strWrapperNameTemp = GetWrapperNameForAxEnumeration(strAxEnumName);
            if (String.IsNullOrEmpty(strWrapperNameTemp))
            {
                result = InsertAxWrapper(strAxEnumName, strWrapperName, m_clsXmlNodeEnumerations);

                m_clsXMLDocument.Save(m_strFileName);
                result = true;
            }

            return result;
        }

        public bool InsertWrappedTable(string strAxTableName, string strWrapperName)
        {
            bool result = false;
            string strWrapperNameTemp;

            // Same check-append-save pattern as InsertWrappedClass, applied to the Tables section.
            strWrapperNameTemp = GetWrapperNameForAxTable(strAxTableName);
            if (String.IsNullOrEmpty(strWrapperNameTemp))
            {
                result = InsertAxWrapper(strAxTableName, strWrapperName, m_clsXmlNodeTables);

                m_clsXMLDocument.Save(m_strFileName);
                result = true;
            }

            return result;
        }

        public string GetWrapperNameForAxClass(string strAxClassName)
        {
            string result = "";
            XmlNode clsNode;

            // The Ax name is used as an XPath expression relative to the Classes node, so a plain
            // name matches a child element of that name and the first match wins; no match yields
            // "".
            clsNode = m_clsXmlNodeClasses.SelectSingleNode(strAxClassName);
            if (clsNode != null)
            {
                // Assumes a matched element carries the WrapperName attribute, as every element
                // added by InsertAxWrapper does.
                result = clsNode.Attributes.GetNamedItem(m_strWrapperNameAttributeName).Value;
            }

            return result;
        }

        public string GetWrapperNameForAxEnumeration(string strAxEnumName)
        {
            string result = "";
            XmlNode enumNode;

            enumNode = m_clsXmlNodeEnumerations.SelectSingleNode(strAxEnumName);
            if (enumNode != null)
            {
                result = enumNode.Attributes.GetNamedItem(m_strWrapperNameAttributeName).Value;
            }
            
            return result;
        }

        public string GetWrapperNameForAxTable(string strAxTableName)
        {
            string result = "";
            XmlNode tableNode;

            tableNode = m_clsXmlNodeTables.SelectSingleNode(strAxTableName);
            if (tableNode != null)
            {
                result = tableNode.Attributes.GetNamedItem(m_strWrapperNameAttributeName).Value;
            }

            return result;
        }

        /// <summary>
        /// Gets the name of the ax element that has this wrapper.  If one cannot be found, an
        /// empty string is returned.  Typically the wrapper is related to a table, or Ax class.
        /// </summary>
        /// <param name="strWrapperName">Wrapper name to lookup</param>
        /// <param name="tNodeType">the type of the element (class, table or enum)</param>
        public string GetAxNameForWrapper(tvNodeType tNodeType, string strWrapperName)
        {
            string result = "";

            XmlNode clsFoundNode = null;

            // Node types other than Class, Table and Enum leave clsFoundNode null, so the method
            // returns "".
            switch (tNodeType)
            {
                case tvNodeType.Class:
                    clsFoundNode = FindNodeByWrapperName(m_clsXmlNodeClasses, strWrapperName);
                    break;
                case tvNodeType.Table:
                    clsFoundNode = FindNodeByWrapperName(m_clsXmlNodeTables, strWrapperName);
                    break;
                case tvNodeType.Enum:
                    clsFoundNode = FindNodeByWrapperName(m_clsXmlNodeEnumerations, strWrapperName);
                    break;
            }

            if (clsFoundNode != null)
            {
                // The element's own name is the Ax name, because InsertAxWrapper names each
                // element after the Ax element.
                result = clsFoundNode.Name;
            }
            
            return result;
        }

        /// <summary>
        ///  Removes the the wrapper for this element.
        /// </summary>
        /// <param name="tNodeType">the type of this node</param>
        /// <param name="strAxNodeName">the name of the node that wrapper is to be removed from XML.</param>
        public void DeleteWrappedElement(tvNodeType tNodeType, string strAxNodeName)
        {
            // Any other node type is ignored and the file is not saved.
            switch (tNodeType)
            {
                case tvNodeType.Class:
                    DeleteWrappedClass(strAxNodeName);
                    break;
                case tvNodeType.Enum:
                    DeleteWrappedEnumeration(strAxNodeName);
                    break;
                case tvNodeType.Table:
                    DeleteWrappedTable(strAxNodeName);
                    break;
            }
        }

        /// <summary>
        ///  Removes the wrapper for a Wrapper Class based on the class name.
        /// </summary>
        /// <param name="strAxClassName">the name of the class that wrapper is to be removed from XML.</param>
        private void DeleteWrappedClass(string strAxClassName)
        {
            // Only the first element matching the name is removed; any duplicates stay.
            XmlNode classNode = m_clsXmlNodeClasses.SelectSingleNode(strAxClassName);
            if (classNode != null)
            {
                m_clsXmlNodeClasses.RemoveChild(classNode);
            } 

            // Saves even when no element matched.
            m_clsXMLDocument.Save(m_strFileName);
        }

        /// <summary>
        ///  Removes the wrapper for a Wrapper Enumeration based on the Enumeration name.
        /// </summary>
        /// <param name="strAxEnumName">the name of the Enumeration that wrapper is to be removed from XML.</param>
        private void DeleteWrappedEnumeration(string strAxEnumName)
        {
            // Same as DeleteWrappedClass, applied to the Enumerations section.
            XmlNode enumNode = m_clsXmlNodeEnumerations.SelectSingleNode(strAxEnumName);
            if (enumNode != null)
            {
                m_clsXmlNodeEnumerations.RemoveChild(enumNode);
            }

            m_clsXMLDocument.Save(m_strFileName);
        }

        /// <summary>
        ///  Removes the wrapper for a Wrapper Table based on the table name.
        /// </summary>
        /// <param name="strAxTableName">the name of the table that wrapper is to be removed from XML.</param>
        private void DeleteWrappedTable(string strAxTableName)
        {
            // Same as DeleteWrappedClass, applied to the Tables section.
            XmlNode tableNode = m_clsXmlNodeTables.SelectSingleNode(strAxTableName);
            if (tableNode != null)
            {
                m_clsXmlNodeTables.RemoveChild(tableNode);
            }

            m_clsXMLDocument.Save(m_strFileName);
        }

        private bool InitialCreateWrapFile()
        {
            XmlNode clsXmlNode;

            m_clsXMLDocument = new XmlDocument();
            m_clsXMLDocument.CreateXmlDeclaration("1.0", "UTF-8", null);

            // The root holds the three sections in a fixed order: Classes, Enumerations, Tables.
            // InitialOpenWrapFile finds them by name, not by position.
            clsXmlNode = m_clsXMLDocument.CreateElement(m_strDocElementName);
            m_clsXMLDocument.AppendChild(clsXmlNode);

            m_clsXmlNodeClasses = m_clsXMLDocument.CreateElement(m_strClassesElementName);
            clsXmlNode.AppendChild(m_clsXmlNodeClasses);

            m_clsXmlNodeEnumerations = m_clsXMLDocument.CreateElement(m_strEnumerationsElementName);
            clsXmlNode.AppendChild(m_clsXmlNodeEnumerations);

            m_clsXmlNodeTables = m_clsXMLDocument.CreateElement(m_strTablesElementName);
            clsXmlNode.AppendChild(m_clsXmlNodeTables);

            // Saving here makes sure the file exists before the constructor adds it to the
            // project.
            m_clsXMLDocument.Save(m_strFileName);

            return (true);
        }

        private bool InitialOpenWrapFile()
        {
            m_clsXMLDocument = new XmlDocument();
            m_clsXMLDocument.Load(m_strFileName);

            // Expects each section as a direct child of the root; a file without one leaves that
            // field null, and later calls on that section then fail.
            m_clsXmlNodeClasses = m_clsXMLDocument.DocumentElement.SelectSingleNode(m_strClassesElementName);
            m_clsXmlNodeEnumerations = m_clsXMLDocument.DocumentElement.SelectSingleNode(m_strEnumerationsElementName);
            m_clsXmlNodeTables = m_clsXMLDocument.DocumentElement.SelectSingleNode(m_strTablesElementName);

            return (true);
        }

        private bool InsertAxWrapper(string strAxName, string strWrapperName, XmlNode clsXmlNodeParent)
        {
            bool result = false;
            XmlNode clsNewNode;
            XmlAttribute clsXmlWrapperNameAttribute;

            // XmlDocument.CreateElement throws for names that are not valid XML element names, so
            // the Ax name must be one. The element is attached before its attribute is added,
            // which makes no difference to the saved output.
            clsNewNode = m_clsXMLDocument.CreateElement(strAxName);
            clsXmlNodeParent.AppendChild(clsNewNode);

            clsXmlWrapperNameAttribute = m_clsXMLDocument.CreateAttribute(m_strWrapperNameAttributeName);
            clsXmlWrapperNameAttribute.Value = strWrapperName;
            clsNewNode.Attributes.Append(clsXmlWrapperNameAttribute);

            result = true;
            return result;
        }

        /// <summary>
        /// Returns the first element in the section whose WrapperName equals the given name, or
        /// null when there is none.
        /// </summary>
        private XmlNode FindNodeByWrapperName(XmlNode clsXmlNodeParent, string strWrapperName)
        {
            foreach (XmlNode clsChildNode in clsXmlNodeParent.ChildNodes)
            {
                // Skips text, whitespace and comment nodes, which have no attributes to compare.
                if (clsChildNode.NodeType != XmlNodeType.Element || clsChildNode.Attributes == null)
                {
                    continue;
                }

                XmlNode clsAttribute = clsChildNode.Attributes.GetNamedItem(m_strWrapperNameAttributeName);
                // A null wrapper name is compared as "", so it matches only an element whose
                // attribute value is empty.
                if (clsAttribute != null && clsAttribute.Value == (strWrapperName ?? ""))
                {
                    return clsChildNode;
                }
            }

            return null;
        }
    }
}
