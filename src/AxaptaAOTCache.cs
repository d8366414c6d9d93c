/*
 * Keeps an XML file beside the assembly that lists the names of classes, tables, base enums and
 * jobs read from an Axapta AOT, and answers which of those sections a given name belongs to.
 * InitializeCache loads that file or, when it is absent, builds an empty in-memory skeleton.
 * RefreshCache deletes the file, rebuilds the skeleton, logs on through the object model, walks
 * each AOT section into the matching XML element and saves the file only on full success. The
 * section element fields are shared state: both creation paths set them, and the BeginEnumerate
 * methods and GetTypeForTypeName dereference them, so InitializeCache or RefreshCache must run
 * first. During a refresh, the background worker and a progress object sit in fields so that
 * EnumerateAOTNode can report progress and stop on cancellation; they are cleared again before
 * RefreshCache returns.
 */
using System;
using Microsoft.Dynamics.AX.ProgrammingModel;
using Microsoft.Dynamics.AX.ProgrammingModel.AxaptaObjectModel;
using System.Xml;
using System.Windows.Forms;
using System.Reflection;
using System.IO;
using System.Collections.Generic;
using System.ComponentModel;

namespace AxaptaObjectWrapper
{
    /// <summary>
    /// Dispose only drops managed references; it closes no file, because the document is read fully
    /// by Load and written only by Save.
    /// </summary>
    internal class AxaptaAOTCache : IDisposable
    {
        #region Private Members
        //
        // Constant XML definitions
        //
        //  AOT Cache file Name
        private const string m_strBaseFileName = "AxaptaAOTDataCache.xml";

        //
        //  Root Node
        private const string m_strDocElementName = "AOTCache";

        //  MetaData Node
        private const string m_strMetaElementName = "MetaData";

        //  Classes Node
        private const string m_strClassesElementName = "Classes";

        //  Class Node
        private const string m_strClassElementName = "Class";

        //  Tables Node
        private const string m_strTablesElementName = "Tables";

        //  Table Node
        private const string m_strTableElementName = "Table";

        //  Enumerations Node
        private const string m_strEnumerationsElementName = "Enumerations";

        //  Enumeration Node
        private const string m_strEnumerationElementName = "Enumeration";

        //  Jobs Node
        private const string m_strJobsElementName = "Jobs";

        //  Job Node
        private const string m_strJobElementName = "Job";

        //  Name Attribute
        private const string m_strNameAttr = "Name";

        //
        //  AOT Section definitions
        //
        //  Classes AOT section
        private const string m_strClassesAot = "Classes";
        //  Jobs AOT Section
        private const string m_strJobsAot = "Jobs";
        //  Datadictonary AOT Section
        private const string m_strDataDictAot = "Data Dictionary";
        //  Tables AOT Section
        private const string m_strTablesAot = "Tables";
        //  BaseEnumerations AOT Section
        private const string m_strBaseEnumsAot = "Base Enums";
        //  Data Dictionary -> System Documentation AOT Section
        private const string m_strSysDocumentation = "System Documentation";

        // Class level Private members
        private static string m_strCacheFileName;
        /// <summary>
        /// The whole cache document, replaced wholesale by InitialCreateXMLDocument or
        /// InitialOpenXMLDocument and written to disk only by PopulateCacheElements after every
        /// section succeeded.
        /// </summary>
        private XmlDocument m_clXMLCache;
        /// <summary>
        /// The Meta element is created and located but nothing is ever added to it here.
        /// </summary>
        private XmlNode m_XMLMetaData;
        /// <summary>
        /// Holds one Class element per class name, from both the regular and the System
        /// Documentation class sections, so a name found in both appears twice.
        /// </summary>
        private XmlNode m_XMLClasses;
        /// <summary>
        /// When loaded from a file this comes from SelectSingleNode and is null if the file has no
        /// Tables element; the methods that read it would then throw.
        /// </summary>
        private XmlNode m_XMLTables;
        private XmlNode m_XMLEnumerations;
        /// <summary>
        /// Jobs are enumerated and stored, but GetTypeForTypeName never searches this element.
        /// </summary>
        private XmlNode m_XMLJobs;

        /// <summary>
        /// Non-null only while RefreshCache runs; PopulateCacheElements reads the connection method
        /// and logon values from it.
        /// </summary>
        private AxaptaConnectionParameters m_clsConnectionParams;
        /// <summary>
        /// Set only for the length of RefreshCache; EnumerateAOTNode calls ReportProgress and reads
        /// CancellationPending on it for every named node.
        /// </summary>
        private BackgroundWorker m_clsBackgroundWorker;
        /// <summary>
        /// Created in PopulateCacheElements with the expected total from CountNodesToEnumerate,
        /// incremented once per added node.
        /// </summary>
        private BackgroundWorkerProgress m_clsProgress;
        /// <summary>
        /// Makes a second Dispose, or the finalizer after Dispose, do nothing.
        /// </summary>
        private bool m_fDisposed;
        #endregion
        #region Constructors
        public AxaptaAOTCache()
        {
            m_fDisposed = false;

            string strShellDir = this.GetType().Assembly.Location;
            // Each new instance rewrites this static path, so all instances share one file. For an
            // assembly at C:\App\Wrapper.dll, LastIndexOf finds the last backslash and the result
            // is C:\App\AxaptaAOTDataCache.xml; with no backslash, -1 + 1 gives 0 and the bare
            // file name is used, relative to the current directory.
            m_strCacheFileName = strShellDir.Substring(0, strShellDir.LastIndexOf('\\') + 1) + m_strBaseFileName;
        }
        #endregion
        #region Destructors
        /// <summary>
        /// Destructor
        /// </summary>
        ~AxaptaAOTCache()
        {
            // Passing false keeps the finalizer from touching other objects, which may already
            // have been finalized.
            Dispose(false); // Just in case Dispose wasn't called.
        }
        #endregion
        #region Public Methods
        /// <summary>
        /// IDisposable Dispose
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            // After an explicit Dispose the finalizer has nothing left to do, so it is skipped.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Protected Dispose
        /// </summary>
        /// <param name="fDisposing"></param>
        protected virtual void Dispose(bool fDisposing)
        {
            // Only the first call clears fields; after that the BeginEnumerate methods would throw
            // because the section fields are null.
            if (!m_fDisposed)
            {
                if (fDisposing)
                {
                    m_XMLMetaData = null;
                    m_XMLClasses = null;
                    m_XMLTables = null;
                    m_XMLEnumerations = null;
                    m_XMLJobs = null;
                    m_clXMLCache = null;
                }
            }
            // Set outside the check so the finalizer path, which skips the clearing, still marks
            // the object as disposed.
            m_fDisposed = true;
        }
        /// <summary>
        /// IsCachePresent
        /// </summary>
        /// <returns>true if Cache is present, false otherwise</returns>
        public bool IsCachePresent()
        {
            // File.Exists also returns false when the path cannot be accessed, which makes
            // InitializeCache build a fresh empty skeleton.
            return File.Exists(m_strCacheFileName);
        }
        /// <returns> true on success </returns>
        public bool RefreshCache(BackgroundWorker clsBackgroundWorker, AxaptaConnectionParameters clsConnectionParams)
        {
            // The worker must have WorkerReportsProgress set, since
            // BackgroundWorker.ReportProgress throws InvalidOperationException otherwise; that
            // exception is not caught here.
            bool fReturn = false;

            // Data Members
            System.Diagnostics.Debugger.Log(0, "RefreshCache", "Begin");
            // Stored in fields because EnumerateAOTNode and PopulateCacheElements take no worker
            // or connection arguments.
            m_clsBackgroundWorker = clsBackgroundWorker;
            m_clsConnectionParams = clsConnectionParams;

            // Cleanup old cache
            if (this.IsCachePresent())
            {
                System.Diagnostics.Debugger.Log(0, "RefreshCache", "Cache present deleting cache");
                // The old file is removed before any rebuilding, so a failed or cancelled refresh
                // leaves no file on disk and the next InitializeCache starts from an empty
                // skeleton.
                File.Delete(m_strCacheFileName);
            }

            // null out memebers
            m_XMLMetaData = null;
            m_XMLClasses = null;
            m_XMLTables = null;
            m_XMLEnumerations = null;
            m_XMLJobs = null;
            m_clXMLCache = null;

            // As written, InitialCreateXMLDocument always returns true, so the population step
            // always runs.
            fReturn = InitialCreateXMLDocument();
            if (fReturn)
            {
                // PopulateCacheElements saves the document itself, and only when it returns true.
                fReturn = PopulateCacheElements();
                if (!fReturn)
                {
                    // Discard the partially populated cache
                    m_XMLClasses.RemoveAll();
                    // Emptying the in-memory sections means a cancelled refresh enumerates and
                    // resolves nothing, instead of serving a partial list; the file was already
                    // deleted above.
                    m_XMLTables.RemoveAll();
                    m_XMLEnumerations.RemoveAll();
                    m_XMLJobs.RemoveAll();
                }
                else
                {
                    fReturn = true;
                }
            }
            else
            {
                System.Diagnostics.Debugger.Log(0, "RefreshCache", "Failed initial creation of XMLDocument");
            }
            
            // Clear data members
            m_clsConnectionParams = null;
            // Cleared so the worker and the connection values, including the password, are not
            // kept after the call.
            m_clsBackgroundWorker = null;
            m_clsProgress = null;

            System.Diagnostics.Debugger.Log(0, "RefreshCache", "End");
            return fReturn;
        }
        /// <summary>
        /// Initializes the Cache for this instance object
        /// Either loads an existing cache or creates one.
        /// </summary>
        public bool InitializeCache()
        {
            // An existing file is loaded; a file that fails to load is deleted and replaced by an
            // empty skeleton inside InitialOpenXMLDocument, which then still returns true.
            bool fReturn = InitialOpenXMLDocument();
            if (!fReturn)
            {
                // Reached only when no file exists; the skeleton built here stays in memory, so
                // IsCachePresent remains false until a RefreshCache succeeds.
                fReturn = InitialCreateXMLDocument();
            }
            return fReturn;
        }
        /// <summary>
        /// Returns null for an empty section; otherwise callers step through the siblings, each a
        /// Class element with a Name attribute.
        /// </summary>
        public XmlNode BeginEnumerateClasses()
        {
            return m_XMLClasses.FirstChild;
        }
        public XmlNode BeginEnumerateTables()
        {
            return m_XMLTables.FirstChild;
        }
        public XmlNode BeginEnumerateJobs()
        {
            return m_XMLJobs.FirstChild;
        }
        public XmlNode BeginEnumerateBaseEnums()
        {
            return m_XMLEnumerations.FirstChild;
        }
        /// <summary>
        /// Looks in enumerations first, then classes, then tables; the first section that matches
        /// decides, so a name present as both an enum and a table yields Enum. Jobs are never
        /// searched, and Unspecified is returned when nothing matches.
        /// </summary>
        public tvNodeType GetTypeForTypeName(string strTypeName)
        {
            string strXPathStatement;
            tvNodeType rTypeNode = tvNodeType.Unspecified;
            XmlNode xmlNodeReturn = null;

            // Build XPath statement to search for node with this value of name attribute
            strXPathStatement = string.Format(@"./*[@{0}='{1}']", m_strNameAttr, strTypeName);

            //  Try to find node matching this name in Enums Node
            xmlNodeReturn = m_XMLEnumerations.SelectSingleNode(strXPathStatement);
            if (null != xmlNodeReturn)
            {
                // Found Node on Enums; set Type and return
                rTypeNode = tvNodeType.Enum;
            }
            else
            {
                // Try to find node matching this name in Classes Node
                xmlNodeReturn = m_XMLClasses.SelectSingleNode(strXPathStatement);
                if (null != xmlNodeReturn)
                {
                    // Found Node on Classes; set Type and return
                    rTypeNode = tvNodeType.Class;
                }
                else
                {
                    // Try to find node matching this name in Tables Node
                    xmlNodeReturn = m_XMLTables.SelectSingleNode(strXPathStatement);
                    if (null != xmlNodeReturn)
                    {
                        // Found Node on Tables; set Type and return
                        rTypeNode = tvNodeType.Table;
                    }
                }
            }
            return rTypeNode;
        }
        #endregion
        #region Private Methods
        /// <summary>
        /// Builds the root element and its five empty section elements in memory and points the
        /// fields at them; no file is written here.
        /// </summary>
        private bool InitialCreateXMLDocument()
        {
            bool fReturn = false;

            m_clXMLCache = new XmlDocument();
            m_clXMLCache.CreateXmlDeclaration("1.0", "UTF-8", null);

            XmlNode xmlNodeDoc = m_clXMLCache.CreateElement(m_strDocElementName);
            m_clXMLCache.AppendChild(xmlNodeDoc);

            m_XMLMetaData = m_clXMLCache.CreateElement(m_strMetaElementName);
            xmlNodeDoc.AppendChild(m_XMLMetaData);

            m_XMLClasses = m_clXMLCache.CreateElement(m_strClassesElementName);
            xmlNodeDoc.AppendChild(m_XMLClasses);

            m_XMLTables = m_clXMLCache.CreateElement(m_strTablesElementName);
            xmlNodeDoc.AppendChild(m_XMLTables);

            m_XMLEnumerations = m_clXMLCache.CreateElement(m_strEnumerationsElementName);
            xmlNodeDoc.AppendChild(m_XMLEnumerations);

            m_XMLJobs = m_clXMLCache.CreateElement(m_strJobsElementName);
            xmlNodeDoc.AppendChild(m_XMLJobs);

            // No step above reports failure, so the result is always true.
            fReturn = true;
            return fReturn;
        }
        /// <summary>
        /// Returns false only when the file is missing; a load failure is handled here by deleting
        /// the file and recreating an empty skeleton.
        /// </summary>
        private bool InitialOpenXMLDocument()
        {
            bool fReturn = false;
            XmlNode xmlNodeDoc;

            if (false == IsCachePresent())
            {
                return fReturn;
            }

            // Cleanup DataMembers
            m_XMLMetaData = null;
            m_XMLClasses = null;
            m_XMLTables = null;
            m_XMLEnumerations = null;
            m_XMLJobs = null;
            m_clXMLCache = null;

            m_clXMLCache = new XmlDocument();
            // With no resolver, external DTDs and entities referenced by the file are not fetched
            // while loading.
            m_clXMLCache.XmlResolver = null;

            try
            {
                // Load runs inside the try, so a file that is not well-formed XML reaches the
                // delete-and-recreate path below.
                m_clXMLCache.Load(m_strCacheFileName);
                // Load throws on an empty or malformed file, which sends control to the catch
                // block below.
                xmlNodeDoc = m_clXMLCache.DocumentElement;

                // Get handles to Child Nodes
                m_XMLMetaData = xmlNodeDoc.SelectSingleNode(m_strMetaElementName);
                // A child name as the XPath selects the first direct child element with that name;
                // a missing element gives null rather than an exception, so a well-formed file
                // without a section still returns true.
                m_XMLClasses = xmlNodeDoc.SelectSingleNode(m_strClassesElementName);
                m_XMLTables = xmlNodeDoc.SelectSingleNode(m_strTablesElementName);
                m_XMLEnumerations = xmlNodeDoc.SelectSingleNode(m_strEnumerationsElementName);
                m_XMLJobs = xmlNodeDoc.SelectSingleNode(m_strJobsElementName);
                fReturn = true;
            }
            catch (Exception)
            {
                // Cache exists but corrupted, delete it
                if (IsCachePresent())
                {
                    // The corrupted file is removed, and the replacement skeleton lives only in
                    // memory until a refresh saves it.
                    File.Delete(m_strCacheFileName);
                }
                // Create new cache
                fReturn = InitialCreateXMLDocument();
            }
            return fReturn;
        }
        /// <summary>
        /// Runs in a fixed order: log on, count nodes for progress, then classes, kernel classes,
        /// jobs, tables, kernel tables and base enums, save on success, and finally release every
        /// tree node and log off. Any section failure, including cancellation, jumps to the cleanup
        /// label with fReturn false.
        /// </summary>
        private bool PopulateCacheElements()
        {
            int iNodesToEnum;
            bool fLoggedOn = false;
            bool fReturn = false;
            IAxaptaAdapter clsAxaptaAdapter = null;
            AxaptaObjectModelFactory clsAxaptaFactory = null;

            //
            // Create/Logon to AxaptaObject
            switch (m_clsConnectionParams.WizConnectionMethod) 
            {
                // Logs on with the current Windows identity, using company, language, object
                // server and configuration.
                case WizConnMethod.Ax4_0_DotNet:
                    clsAxaptaFactory = new AxaptaObjectModelFactory(AxaptaObjectModelFactory.Version.Ax4_0);
                    clsAxaptaAdapter = clsAxaptaFactory.CreateAxaptaObject();
                    clsAxaptaAdapter.Logon(m_clsConnectionParams.Company, m_clsConnectionParams.Language, m_clsConnectionParams.ObjectServer, m_clsConnectionParams.Configuration);
                    break;

                case WizConnMethod.Ax4_0_DotNet_LogonAs:
                    clsAxaptaFactory = new AxaptaObjectModelFactory(AxaptaObjectModelFactory.Version.Ax4_0);
                    clsAxaptaAdapter = clsAxaptaFactory.CreateAxaptaObject();
                    // Logs on as a named user; the same user, password and domain also build the
                    // NetworkCredential passed alongside.
                    clsAxaptaAdapter.LogonAs(m_clsConnectionParams.User, m_clsConnectionParams.Domain, new System.Net.NetworkCredential(m_clsConnectionParams.User, m_clsConnectionParams.Password,m_clsConnectionParams.Domain), m_clsConnectionParams.Company, m_clsConnectionParams.Language, m_clsConnectionParams.ObjectServer, m_clsConnectionParams.Configuration);
                    break;

                default:
                    // Any other connection method only raises a debug assertion; no adapter is
                    // created.
                    System.Diagnostics.Debug.Assert(false, "Invalid CodeTarget");
                    break;
            }
            // Set once the switch finishes; an exception from Logon or LogonAs leaves this method
            // before this line, because nothing here catches it.
            fLoggedOn = true;

            //
            //  Get AOT Root and find all official data
            AxaptaTreeNodeAdapter clsAOTRoot = new AxaptaTreeNodeAdapter(clsAxaptaAdapter);
            AxaptaTreeNodeAdapter clsAOTNode = null;
            AxaptaTreeNodeAdapter clsAOTSystemDocRoot = null;
            AxaptaTreeNodeAdapter clsAOTDataDict = null;

            //
            // Get number of nodes we need to enum; for update (+-) on the progress bar
            iNodesToEnum = this.CountNodesToEnumerate(clsAOTRoot);
            System.Diagnostics.Debugger.Log(0, "PopulateCacheElements", string.Format("Nodes to add to cache: {0}", iNodesToEnum));
            // The total is taken before any walking, so the progress object can relate each
            // increment to the whole.
            m_clsProgress = new BackgroundWorkerProgress(iNodesToEnum);

            //
            // Enumerate Classes
            clsAOTNode = clsAOTRoot.AotFindChild(m_strClassesAot);
            System.Diagnostics.Debugger.Log(0, "Enumerate Classes", "Begin");
            // Only the direct children of the Classes node are added, each as a Class element.
            fReturn = this.EnumerateAOTNode(clsAOTNode, m_XMLClasses, m_strClassElementName);
            System.Diagnostics.Debugger.Log(0, "Enumerate Classes", "End");
            if (!fReturn)
            {
                System.Diagnostics.Debugger.Log(0, "PopulateCacheElements", "Failed to enumerate classes");
                goto CLEANUPEXIT;
            }

            // Each section node is released as soon as its walk ends, so the cleanup block only
            // releases one still held after an early exit.
            clsAOTNode.TreeNodeRelease();
            clsAOTNode = null;

            // Enumerate System Classes
            clsAOTSystemDocRoot = clsAOTRoot.AotFindChild(m_strSysDocumentation);
            // The System Documentation section is optional; without it, kernel classes and kernel
            // tables are skipped in both this method and the count.
            if (null != clsAOTSystemDocRoot)
            {
                clsAOTNode = clsAOTSystemDocRoot.AotFindChild(m_strClassesAot);
                if (null != clsAOTNode)
                {
                    System.Diagnostics.Debugger.Log(0, "Enumerate Kernel Classes", "Begin");
                    // Kernel classes go into the same Classes element as the regular ones.
                    fReturn = this.EnumerateAOTNode(clsAOTNode, m_XMLClasses, m_strClassElementName);
                    System.Diagnostics.Debugger.Log(0, "Enumerate Kernel Classes", "End");
                    if (!fReturn)
                    {
                        System.Diagnostics.Debugger.Log(0, "PopulateCacheElements", "Failed to enumerate Kernel classes");
                        goto CLEANUPEXIT;
                    }

                    clsAOTNode.TreeNodeRelease();
                    clsAOTNode = null;
                }
            }

            //
            // Enumerate Jobs
            clsAOTNode = clsAOTRoot.AotFindChild(m_strJobsAot);
            System.Diagnostics.Debugger.Log(0, "Enumerate Jobs", "Begin");
            fReturn = this.EnumerateAOTNode(clsAOTNode, m_XMLJobs, m_strJobElementName);
            System.Diagnostics.Debugger.Log(0, "Enumerate Jobs", "End");
            if (!fReturn)
            {
                System.Diagnostics.Debugger.Log(0, "PopulateCacheElements", "Failed to enumerate Jobs");
                goto CLEANUPEXIT;
            }

            clsAOTNode.TreeNodeRelease();
            clsAOTNode = null;

            // Enumerate Tables
            clsAOTDataDict = clsAOTRoot.AotFindChild(m_strDataDictAot);
            // The Data Dictionary node stays open for the Base Enums lookup below and is released
            // in the cleanup block.
            clsAOTNode = clsAOTDataDict.AotFindChild(m_strTablesAot);
            System.Diagnostics.Debugger.Log(0, "Enumerate Tables", "Begin");
            fReturn = this.EnumerateAOTNode(clsAOTNode, m_XMLTables, m_strTableElementName);
            System.Diagnostics.Debugger.Log(0, "Enumerate Tables", "End");
            if (!fReturn)
            {
                System.Diagnostics.Debugger.Log(0, "PopulateCacheElements", "Failed to enumerate Tables");
                goto CLEANUPEXIT;
            }

            clsAOTNode.TreeNodeRelease();
            clsAOTNode = null;

            // Enumerate System Tables
            if (null != clsAOTSystemDocRoot)
            {
                clsAOTNode = clsAOTSystemDocRoot.AotFindChild(m_strTablesAot);
                if (null != clsAOTNode)
                {
                    System.Diagnostics.Debugger.Log(0, "Enumerate Kernel Tables", "Begin");
                    // Kernel tables are appended to the same Tables element as the regular tables.
                    fReturn = this.EnumerateAOTNode(clsAOTNode, m_XMLTables, m_strTableElementName);
                    System.Diagnostics.Debugger.Log(0, "Enumerate Kernel Tables", "End");
                    if (!fReturn)
                    {
                        System.Diagnostics.Debugger.Log(0, "PopulateCacheElements", "Failed to enumerate System Tables");
                        goto CLEANUPEXIT;
                    }

                    clsAOTNode.TreeNodeRelease();
                    clsAOTNode = null;
                }
            }

            // Enumerate BaseEnums
            clsAOTNode = clsAOTDataDict.AotFindChild(m_strBaseEnumsAot);
            System.Diagnostics.Debugger.Log(0, "Enumerate Enums", "Begin");
            // Base enums are read from the Data Dictionary, under the Base Enums child.
            fReturn = this.EnumerateAOTNode(clsAOTNode, m_XMLEnumerations, m_strEnumerationElementName);
            System.Diagnostics.Debugger.Log(0, "Enumerate Enums", "End");
            if (!fReturn)
            {
                System.Diagnostics.Debugger.Log(0, "PopulateCacheElements", "Failed to enumerate Base Enums");
                goto CLEANUPEXIT;
            }

            clsAOTNode.TreeNodeRelease();
            clsAOTNode = null;

            // Save the Cache
            fReturn = true;

        // On success clsAOTNode is already null; after an early exit it still holds the section
        // being walked and is released below.
        CLEANUPEXIT:
            if (fReturn)
            {
                // Save the Cache
                System.Diagnostics.Debugger.Log(0, "RefreshCache", string.Format("Saving Cache to: {0}", m_strCacheFileName));
                // Save replaces the file; RefreshCache deleted the earlier one before population
                // began.
                m_clXMLCache.Save(m_strCacheFileName);
            }

            //
            // Release COM References and shutdown Axapta
            if (clsAOTNode != null)
            {
                clsAOTNode.TreeNodeRelease();
                clsAOTNode = null;
            }
            if (clsAOTDataDict != null)
            {
                clsAOTDataDict.TreeNodeRelease();
                clsAOTDataDict = null;
            }
            if (clsAOTSystemDocRoot != null)
            {
                clsAOTSystemDocRoot.TreeNodeRelease();
                clsAOTSystemDocRoot = null;
            }
            if (clsAOTRoot != null)
            {
                clsAOTRoot.TreeNodeRelease();
                clsAOTRoot = null;
            }
            if (fLoggedOn)
            {
                // Logoff runs on both the success and the failure path, before the adapter is
                // disposed.
                clsAxaptaAdapter.Logoff();
            }
            ((IDisposable)clsAxaptaAdapter).Dispose();
            clsAxaptaAdapter = null;
            clsAxaptaFactory = null;

            // The same message is logged whatever the outcome; fReturn carries the actual result.
            System.Diagnostics.Debugger.Log(0, "PopulateCacheElements", "Returning success");
            return fReturn;
        }
        /// <param name="treeNodeParent"></param>
        /// <param name="xmlNodeParent"></param>
        /// <param name="strXMLNodeName"></param>
        private bool EnumerateAOTNode(AxaptaTreeNodeAdapter treeNodeParent, XmlNode xmlNodeParent, string strXMLNodeName)
        {
            // Walks only the direct children of treeNodeParent, with no recursion, appending one
            // element named strXMLNodeName per child with a non-empty name. Each child handle is
            // released after its next sibling has been fetched.
            bool fReturn = false;
            string strNodeName;
            AxaptaTreeNodeAdapter treeNodeInstance = null;
            AxaptaTreeNodeAdapter treeNodePrevious = null;

            System.Diagnostics.Debugger.Log(0, "EnumerateAOTNode", "Begin");
            treeNodeInstance = treeNodeParent.AotFirstChild();
            while (treeNodeInstance != null)
            {
                strNodeName = treeNodeInstance.AotName();
                // Children with an empty name are skipped and not counted, so progress can finish
                // below the total from CountNodesToEnumerate.
                if (!string.IsNullOrEmpty(strNodeName))
                {
                    System.Diagnostics.Debugger.Log(0, "EnumerateAOTNode", string.Format("Adding Node: {0}", strNodeName));
                    // AddNode always returns true, so the only false result from this loop comes
                    // from cancellation.
                    fReturn = this.AddNode(strXMLNodeName, strNodeName, xmlNodeParent);
                    m_clsProgress.IncrementCount();
                    // The percentage argument is fixed at 0; the progress object passed as user
                    // state carries the running count.
                    m_clsBackgroundWorker.ReportProgress(0, m_clsProgress);
                    // Checked after each added node; returning false makes PopulateCacheElements
                    // skip the save and RefreshCache empty the sections.
                    if (m_clsBackgroundWorker.CancellationPending) // if cancel from UI thread, don't continue
                    {
                        System.Diagnostics.Debugger.Log(0, "EnumerateAOTNode", "Canceled enumeration due to UI action");
                        fReturn = false;
                        goto CLEANUPEXIT;
                    }
                }
                // The sibling must be fetched from the current node before that node is released.
                treeNodePrevious = treeNodeInstance;
                treeNodeInstance = treeNodeInstance.AotNextSibling();
                treeNodePrevious.TreeNodeRelease();
                // Nulled right away so the cleanup block cannot release the same node a second
                // time.
                treeNodePrevious = null;
            }
            fReturn = true;
            
        // After cancellation the current child is still held and is released here; after a normal
        // end both handles are already null.
        CLEANUPEXIT:
            if (treeNodePrevious != null)
            {
                treeNodePrevious.TreeNodeRelease();
                treeNodePrevious = null;
            }
            if (treeNodeInstance != null)
            {
                treeNodeInstance.TreeNodeRelease();
                treeNodeInstance = null;
            }
            System.Diagnostics.Debugger.Log(0, "EnumerateAOTNode", "End");
            return fReturn;
        }
        /// <param name="strNodeName"></param>
        /// <param name="strAttribName"></param>
        /// <param name="xmlNodeParent"></param>
        private bool AddNode(string strNodeName, string strAttribName, XmlNode xmlNodeParent)
        {
            // For AddNode("Table", "CustTable", m_XMLTables) this appends <Table
            // Name="CustTable"/>. Duplicate names are not checked, and the result is always true.
            bool fReturn = false;

            XmlNode xmlElementNew = m_clXMLCache.CreateElement(strNodeName);
            xmlNodeParent.AppendChild(xmlElementNew);

            XmlAttribute xmlNameAttrib = m_clXMLCache.CreateAttribute(m_strNameAttr);
            xmlNameAttrib.Value = strAttribName;
            xmlElementNew.Attributes.Append(xmlNameAttrib);

            fReturn = true;
            return fReturn;
        }
        /// <param name="clsTreeNodeRoot"></param>
        private int CountNodesToEnumerate(AxaptaTreeNodeAdapter clsTreeNodeRoot)
        {
            // Adds up the child counts of the same sections that PopulateCacheElements walks. For
            // example, 1200 classes, 40 jobs, no System Documentation, 800 tables and 300 base
            // enums give 2340. The counts include unnamed children that the enumeration skips.
            int iReturnCount = 0;
            // Data Members
            AxaptaTreeNodeAdapter clsTreeNodeDataDict = null;
            AxaptaTreeNodeAdapter clsTreeNodeSection = null;
            AxaptaTreeNodeAdapter clsTreeNodeKernel = null;

            // Classes
            clsTreeNodeSection = clsTreeNodeRoot.AotFindChild(m_strClassesAot);
            // Classes and Jobs are read without a null check, so both must exist under the root.
            iReturnCount = clsTreeNodeSection.AotChildNodeCount();
            clsTreeNodeSection.TreeNodeRelease();

            // Jobs
            clsTreeNodeSection = clsTreeNodeRoot.AotFindChild(m_strJobsAot);
            iReturnCount += clsTreeNodeSection.AotChildNodeCount();
            clsTreeNodeSection.TreeNodeRelease();

            // Kernel sections are counted only when System Documentation exists, matching the
            // enumeration path.
            clsTreeNodeKernel = clsTreeNodeRoot.AotFindChild(m_strSysDocumentation);
            if (null != clsTreeNodeKernel)
            {
                // Classes
                clsTreeNodeSection = clsTreeNodeKernel.AotFindChild(m_strClassesAot);
                if (null != clsTreeNodeSection)
                {
                    iReturnCount += clsTreeNodeSection.AotChildNodeCount();
                    clsTreeNodeSection.TreeNodeRelease();
                }

                // Tables
                clsTreeNodeSection = clsTreeNodeKernel.AotFindChild(m_strTablesAot);
                if (null != clsTreeNodeSection)
                {
                    iReturnCount += clsTreeNodeSection.AotChildNodeCount();
                    clsTreeNodeSection.TreeNodeRelease();
                }
            }

            // DataDictionary
            clsTreeNodeDataDict = clsTreeNodeRoot.AotFindChild(m_strDataDictAot);

            // Tables
            clsTreeNodeSection = clsTreeNodeDataDict.AotFindChild(m_strTablesAot);
            // Data Dictionary and its Tables child are read without a null check, so both must
            // exist.
            iReturnCount += clsTreeNodeSection.AotChildNodeCount();
            clsTreeNodeSection.TreeNodeRelease();

            // BaseEnums
            clsTreeNodeSection = clsTreeNodeDataDict.AotFindChild(m_strBaseEnumsAot);
            // The count is read before the null check below, so a missing Base Enums node throws
            // here.
            iReturnCount += clsTreeNodeSection.AotChildNodeCount();
            if (null != clsTreeNodeSection)
            {
                clsTreeNodeSection.TreeNodeRelease();
            }

            // Cleanup
            if (null != clsTreeNodeKernel)
            {
                clsTreeNodeKernel.TreeNodeRelease();
                clsTreeNodeKernel = null;
            }
            if (null != clsTreeNodeDataDict)
            {
                clsTreeNodeDataDict.TreeNodeRelease();
                clsTreeNodeDataDict = null;
            }

            // The returned total sizes the progress object in PopulateCacheElements.
            return iReturnCount;
        }
        #endregion
    }
}
