/*
 * Holds the shared state for one session against the Axapta Business Connector. This state is the
 * connection parameters, the adapter and factory built from them, a C# CodeDom provider, several
 * caches and a set of cached AOT tree nodes. Callers construct it, call InitAxFactory to create
 * the adapter and its DictTypeCache, then call Logon to open the session, look up the top-level
 * tree nodes and fetch the class id of "Object". Logoff releases the nodes and ends the adapter's
 * session. Dispose releases the nodes, caches, adapter and provider, logging off first when a
 * session is open.
 */
using System;
using System.CodeDom.Compiler;
using System.Collections;
using System.Diagnostics;
using Debugger = System.Diagnostics.Debugger;

using EnvDTE;

using EnvDTE80;

using Microsoft.CSharp;
using Microsoft.Dynamics.AX.ProgrammingModel.AxaptaObjectModel;

using AxaptaObjectWrapper;

namespace AxaptaObjectWrapper
{
    public class AxBlockParameters : IDisposable
    {
        /// <summary>
        /// Set by Logon from Global::className2Id("Object"), and replaced by 65535 when the lookup
        /// leaves it 0. It stays 0 until a Logon reaches that lookup.
        /// </summary>
        private int                     m_iObjectClassId;

        private string                  m_strProjectPath;
        /// <summary>
        /// Becomes true only when Logon reaches its last step. Logoff clears it in every case, even
        /// when the adapter's logoff returns false or throws.
        /// </summary>
        private bool                    m_fIsLoggedOn;
        /// <summary>
        /// Starts at 1. This class only stores it for callers through MaxRecursion.
        /// </summary>
        private int                     m_iMaxRecursion;
        private bool                    m_fIsDisposed;
        private AxaptaConnectionParameters  m_clsConnectionParams;
        
        /// <summary>
        /// Owned by this object: InitAxFactory disposes the previous adapter before creating
        /// another, and Dispose disposes the current one.
        /// </summary>
        private IAxaptaAdapter          m_clsAxaptaAdapter;
        private AxaptaObjectModelFactory    m_clsAxaptaFactory;
        /// <summary>
        /// Supplied by the caller. Dispose only drops the reference and does not dispose it.
        /// </summary>
        private WrappedTypeMapper           m_clsWrappedTypes;

        /// <summary>
        /// Created in the constructor and disposed in Dispose.
        /// </summary>
        private CodeDomProvider         m_clsProvider;

        // Cache of AxClassTableDecl objects
        private AxClassTableDeclCache   m_clsClassTableDeclCache;

        /// <summary>
        /// Cache of base type info built from scanning project directory
        /// </summary>
        private DictTypeCache           m_clsDictTypeCache;

        // Cache of root AOT tree nodes
        private AxaptaTreeNodeAdapter       m_clsAOTRoot;
        /// <summary>
        /// These nodes, like the root, are null until Logon finds them by name and null again after
        /// Logoff or Dispose.
        /// </summary>
        private AxaptaTreeNodeAdapter       m_clsAOTDataDict;
        private AxaptaTreeNodeAdapter       m_clsAOTJobs;
        private AxaptaTreeNodeAdapter       m_clsAOTEnums;
        private AxaptaTreeNodeAdapter       m_clsAOTTables;
        private AxaptaTreeNodeAdapter       m_clsAOTClasses;
        private AxaptaTreeNodeAdapter       m_clsAOTMaps;

        // Fields from the Common table ID 0
        private ArrayList               m_alCommonTableFields;

        /// <summary>
        /// Set by callers through EnumProjectItem. It is not released here.
        /// </summary>
        private ProjectItem             m_clsEnumProjectItem;

        /// <summary>
        /// Opens no connection. Only the provider and the class/table declaration cache are created
        /// here, and DictTypeCache stays null until InitAxFactory runs.
        /// </summary>
        public AxBlockParameters(string strProjectPath, AxaptaConnectionParameters clsConnectionParams, WrappedTypeMapper clsWrappedTypes)
        {
            m_strProjectPath        = strProjectPath;
            m_fIsLoggedOn           = false;
            m_fIsDisposed           = false;
            m_iMaxRecursion         = 1;
            
            m_clsConnectionParams   = clsConnectionParams;
            m_clsAxaptaAdapter      = null;
            m_clsAxaptaFactory      = null;
            m_clsWrappedTypes       = clsWrappedTypes;

            m_clsProvider           = new CSharpCodeProvider();

            m_clsDictTypeCache      = null;

            m_alCommonTableFields   = null;
            m_clsEnumProjectItem    = null;

            m_clsClassTableDeclCache = new AxClassTableDeclCache();
        }

        /// <summary>
        /// With fDisposing false, Dispose releases nothing and only sets the disposed flag.
        /// </summary>
        ~AxBlockParameters()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Releases child nodes before their parents: Maps, Tables and Enums come before Data
        /// Dictionary, and the root is released last. Because the nodes are already null by the
        /// time Logoff runs, Logoff only ends the adapter's session.
        /// </summary>
        protected virtual void Dispose(bool fDisposing)
        {
            if (!m_fIsDisposed)
            {
                if (fDisposing)
                {
                    if (m_clsClassTableDeclCache != null)
                    {
                        m_clsClassTableDeclCache.Dispose();
                        m_clsClassTableDeclCache = null;
                    }

                    if (m_clsAOTMaps != null)
                    {
                        m_clsAOTMaps.TreeNodeRelease();
                        m_clsAOTMaps = null;
                    }

                    if (m_clsAOTTables != null)
                    {
                        m_clsAOTTables.TreeNodeRelease();
                        m_clsAOTTables = null;
                    }

                    if (m_clsAOTEnums != null)
                    {
                        m_clsAOTEnums.TreeNodeRelease();
                        m_clsAOTEnums = null;
                    }

                    if (m_clsAOTClasses != null)
                    {
                        m_clsAOTClasses.TreeNodeRelease();
                        m_clsAOTClasses = null;
                    }

                    if (m_clsAOTJobs != null)
                    {
                        m_clsAOTJobs.TreeNodeRelease();
                        m_clsAOTJobs = null;
                    }

                    if (m_clsAOTDataDict != null)
                    {
                        m_clsAOTDataDict.TreeNodeRelease();
                        m_clsAOTDataDict = null;
                    }

                    if (m_clsAOTRoot != null)
                    {
                        m_clsAOTRoot.TreeNodeRelease();
                        m_clsAOTRoot = null;
                    }

                    // Must run before the adapter is disposed below, because Logoff calls into the
                    // adapter.
                    if (m_fIsLoggedOn && m_clsAxaptaAdapter != null)
                    {
                        Logoff();
                    }

                    if (m_clsDictTypeCache != null)
                    {
                        m_clsDictTypeCache.Dispose();
                        m_clsDictTypeCache = null;
                    }

                    if (m_clsAxaptaAdapter != null)
                    {
                        ((IDisposable)m_clsAxaptaAdapter).Dispose();
                        m_clsAxaptaAdapter = null;
                    }

                    if (m_clsProvider != null)
                    {
                        m_clsProvider.Dispose();
                        m_clsProvider = null;
                    }
                    m_clsConnectionParams = null;
                    m_clsAxaptaFactory = null;
                    m_clsWrappedTypes = null;
                }
            }
            // Set outside the check, so a second call to Dispose does nothing.
            m_fIsDisposed = true;
        }

        /// <summary>
        /// Disposes any earlier adapter and replaces it. It does not call Logoff or touch the
        /// cached tree nodes or the logged-on flag. It returns true whenever it does not throw.
        /// </summary>
        public bool InitAxFactory()
        {
            if (m_clsAxaptaAdapter != null)
            {
                ((IDisposable)m_clsAxaptaAdapter).Dispose();
                m_clsAxaptaAdapter = null;
            }

            // Create Axapta Object Adapter
            m_clsAxaptaFactory = null;
            // Both handled methods build the same Ax4_0 factory and adapter. They differ only in
            // Logon, which picks Logon or LogonAs from the same setting. For any other method,
            // both the factory and the adapter stay null.
            switch (m_clsConnectionParams.WizConnectionMethod)
            {
                case WizConnMethod.Ax4_0_DotNet:
                    m_clsAxaptaFactory = new AxaptaObjectModelFactory(AxaptaObjectModelFactory.Version.Ax4_0);
                    m_clsAxaptaAdapter = m_clsAxaptaFactory.CreateAxaptaObject();

                    break;

                case WizConnMethod.Ax4_0_DotNet_LogonAs:
                    m_clsAxaptaFactory = new AxaptaObjectModelFactory(AxaptaObjectModelFactory.Version.Ax4_0);
                    m_clsAxaptaAdapter = m_clsAxaptaFactory.CreateAxaptaObject();

                    break;
            }

            // This must follow the switch so the cache wraps the adapter just created. The cache
            // of an earlier adapter is disposed first.
            if (m_clsDictTypeCache != null)
            {
                m_clsDictTypeCache.Dispose();
            }
            // A reference to the cache taken before a later call to this method points to a
            // disposed object.
            m_clsDictTypeCache = new DictTypeCache(m_clsAxaptaAdapter);

            return true;
        }

        /// <summary>
        /// Needs InitAxFactory first. With a null adapter, the call below throws, and the catch
        /// turns that into a false result. A null or empty ObjectServer returns false without
        /// touching an existing session.
        /// </summary>
        public bool Logon()
        {
            bool    fSuccess    = false;

            Debugger.Log(0, "Logon", "Attempting logon");

            try
            {
                // When this check fails, nothing below runs, so a session that is already open and
                // its cached nodes stay as they were.
                if (!string.IsNullOrEmpty(m_clsConnectionParams.ObjectServer))
                {
                    // A session already open is logged off first, so its cached nodes are
                    // released before they are replaced.
                    if (m_fIsLoggedOn)
                    {
                        Logoff();
                    }

                    if (m_clsConnectionParams.WizConnectionMethod == WizConnMethod.Ax4_0_DotNet)
                    {
                        Debugger.Log(0, "Logon", "Calling logon - AX4");

                        m_clsAxaptaAdapter.Logon(   m_clsConnectionParams.Company,
                                                    m_clsConnectionParams.Language,
                                                    m_clsConnectionParams.ObjectServer,
                                                    m_clsConnectionParams.Configuration);
                    }
                    else if (m_clsConnectionParams.WizConnectionMethod == WizConnMethod.Ax4_0_DotNet_LogonAs)
                    {
                        Debugger.Log(0, "Logon", "Calling logon - AX4 LogonAs");

                        // The user and domain are passed both on their own and inside a
                        // NetworkCredential that also carries the password.
                        m_clsAxaptaAdapter.LogonAs( m_clsConnectionParams.User,
                                                    m_clsConnectionParams.Domain,
                                                    new System.Net.NetworkCredential(m_clsConnectionParams.User, m_clsConnectionParams.Password, m_clsConnectionParams.Domain),
                                                    m_clsConnectionParams.Company,
                                                    m_clsConnectionParams.Language,
                                                    m_clsConnectionParams.ObjectServer,
                                                    m_clsConnectionParams.Configuration);
                    }
                    else
                    {
                        // Debug.Assert has an effect only in debug builds. After it, the code
                        // still goes on to build the tree nodes.
                        System.Diagnostics.Debug.Assert(false, "Invalid Business Connector selected for LOGON");
                    }

                    // Create the Root tree node and cache some top-level nodes
                    m_clsAOTRoot        = new AxaptaTreeNodeAdapter(m_clsAxaptaAdapter);    // The root
                    
                    // AotFindChild looks up a child by its AOT name. Enums, Tables and Maps are
                    // looked up under Data Dictionary, so that node has to be found first.
                    m_clsAOTDataDict    = m_clsAOTRoot.AotFindChild("Data Dictionary");     // DataDict
                    m_clsAOTJobs        = m_clsAOTRoot.AotFindChild("Jobs");                // Jobs
                    m_clsAOTClasses     = m_clsAOTRoot.AotFindChild("Classes");             // Classes

                    m_clsAOTEnums       = m_clsAOTDataDict.AotFindChild("Base Enums");      // Enums
                    m_clsAOTTables      = m_clsAOTDataDict.AotFindChild("Tables");          // Tables
                    m_clsAOTMaps        = m_clsAOTDataDict.AotFindChild("Maps");            // Maps

                    // Cache the class id for class "Object", won't change easily
                    try
                    {
                        object[]    args    = {"Object"};
                        // The boxed result is unboxed to int. Any exception, including a cast
                        // failure, is swallowed, and the field keeps its previous value. So after
                        // a failed lookup on a later logon, it still holds the id from the earlier
                        // session rather than 65535.
                        m_iObjectClassId    = (int)m_clsAxaptaAdapter.CallStaticClassMethod("Global", "className2Id", args);
                    }
                    catch (Exception)
                    {
                    }

                    // We may get this if the Business Connector is hosed.
                    //  If this occurs we'll fail some things later on in this block
                    //  But we'll make otherwise unused ones greater than the range
                    //  used by Axapta for some sanity
                    if (m_iObjectClassId == 0)
                    {
                        m_iObjectClassId = 65535;
                    }

                    // If any step above throws, this line is skipped and the flag stays false.
                    // Nodes already assigned stay in their fields, and Dispose still releases them
                    // because it checks each field rather than the flag.
                    m_fIsLoggedOn = true;
                    fSuccess = true;
                }
            }
            catch (Exception)
            {
                Debugger.Log(0, "Logon", "Exception calling logon");
            }

            Debugger.Log(0, "Logon", "Returning Success? from logon");

            return fSuccess;
        }

        /// <summary>
        /// Releases child nodes before their parents, then ends the adapter's session. It returns
        /// the adapter's result, true when not logged on, and false when an exception is caught.
        /// </summary>
        public bool Logoff()
        {
            bool    fSuccess    = false;

            Debugger.Log(0, "Logoff", "Attempting logoff");

            if (IsLoggedOn)
            {
                try
                {
                    if (m_clsAOTMaps != null)
                    {
                        m_clsAOTMaps.TreeNodeRelease();
                        m_clsAOTMaps = null;
                    }

                    if (m_clsAOTTables != null)
                    {
                        m_clsAOTTables.TreeNodeRelease();
                        m_clsAOTTables = null;
                    }

                    if (m_clsAOTEnums != null)
                    {
                        m_clsAOTEnums.TreeNodeRelease();
                        m_clsAOTEnums = null;
                    }

                    if (m_clsAOTClasses != null)
                    {
                        m_clsAOTClasses.TreeNodeRelease();
                        m_clsAOTClasses = null;
                    }

                    if (m_clsAOTJobs != null)
                    {
                        m_clsAOTJobs.TreeNodeRelease();
                        m_clsAOTJobs = null;
                    }

                    if (m_clsAOTDataDict != null)
                    {
                        m_clsAOTDataDict.TreeNodeRelease();
                        m_clsAOTDataDict = null;
                    }

                    if (m_clsAOTRoot != null)
                    {
                        m_clsAOTRoot.TreeNodeRelease();
                        m_clsAOTRoot = null;
                    }

                    // The adapter is logged off but not disposed, so Logon can be called on it
                    // again without InitAxFactory.
                    fSuccess = m_clsAxaptaAdapter.Logoff();

                    if (fSuccess)
                    {
                        Debugger.Log(0, "Logoff", "Successful logoff");
                    }
                    else
                    {
                        Debugger.Log(0, "Logoff", "Logoff returned FALSE");
                    }
                }
                catch (Exception)
                {           
                    Debugger.Log(0, "Logoff", "Exception calling Logoff");
                }
            }
            else
            {
                Debugger.Log(0, "Logoff", "Skipping logoff, not logged on");
                fSuccess = true;
            }

            // Cleared even after a false result or an exception, so a later Logon or Dispose will
            // not call Logoff again for this session.
            m_fIsLoggedOn = false;

            Debugger.Log(0, "Logoff", "Returning Success? on logoff");

            return fSuccess;
        }

        /// <summary>
        /// The same object passed to the constructor, or null after Dispose.
        /// </summary>
        public AxaptaConnectionParameters ConnectionParams
        {
            get { return m_clsConnectionParams; }
        }

        /// <summary>
        /// Null before InitAxFactory and after Dispose.
        /// </summary>
        public IAxaptaAdapter AxaptaAdapter
        {
            get { return m_clsAxaptaAdapter; }
        }

        /// <summary>
        /// Null before InitAxFactory and after Dispose, and also null when the connection method
        /// matched no case in InitAxFactory.
        /// </summary>
        public AxaptaObjectModelFactory AxaptaFactory
        {
            get { return m_clsAxaptaFactory; }
        }

        public WrappedTypeMapper WrappedTypes
        {
            get { return m_clsWrappedTypes; }
        }

        /// <summary>
        /// A CSharpCodeProvider created in the constructor, or null after Dispose.
        /// </summary>
        public CodeDomProvider CSCodeDomProvider
        {
            get { return m_clsProvider; }
        }

        /// <summary>
        /// Callers read and write it. Nothing in this class checks its range.
        /// </summary>
        public int MaxRecursion
        {
            get { return m_iMaxRecursion; }
            set { m_iMaxRecursion = value; }
        }

        public bool IsLoggedOn
        {
            get { return m_fIsLoggedOn; }
        }

        /// <summary>
        /// Null until InitAxFactory runs. Each call to InitAxFactory replaces this cache with a new
        /// one.
        /// </summary>
        public DictTypeCache DictTypeCache
        {
            get { return m_clsDictTypeCache; }
        }

        /// <summary>
        /// Null unless Logon has run. The same applies to each AOT node property below.
        /// </summary>
        public AxaptaTreeNodeAdapter AOTRootTreeNode
        {
            get { return m_clsAOTRoot; }
        }

        public AxaptaTreeNodeAdapter AOTDataDictTreeNode
        {
            get { return m_clsAOTDataDict; }
        }

        public AxaptaTreeNodeAdapter AOTJobsTreeNode
        {
            get { return m_clsAOTJobs; }
        }

        public AxaptaTreeNodeAdapter AOTEnumsTreeNode
        {
            get { return m_clsAOTEnums; }
        }

        public AxaptaTreeNodeAdapter AOTTablesTreeNode
        {
            get { return m_clsAOTTables; }
        }

        public AxaptaTreeNodeAdapter AOTClassesTreeNode
        {
            get { return m_clsAOTClasses; }
        }

        public AxaptaTreeNodeAdapter AOTMapsTreeNode
        {
            get { return m_clsAOTMaps; }
        }

        /// <summary>
        /// Null until a caller stores the list. This class neither fills nor clears it.
        /// </summary>
        public ArrayList CommonTableFields
        {
            get { return m_alCommonTableFields; }
            set { m_alCommonTableFields = value; }
        }

        /// <summary>
        /// The path passed to the constructor, returned unchanged.
        /// </summary>
        public string ProjectPath
        {
            get { return m_strProjectPath; }
        }

        /// <summary>
        /// Holds whatever project item a caller stores. Dispose does not clear or release it.
        /// </summary>
        public ProjectItem EnumProjectItem
        {
            get    { return m_clsEnumProjectItem;  }
            set    { m_clsEnumProjectItem = value; }
        }

        /// <summary>
        /// Created in the constructor, and disposed and set to null by Dispose.
        /// </summary>
        public AxClassTableDeclCache ClassTableDeclCache
        {
            get
            {
                return m_clsClassTableDeclCache;
            }
        }

        /// <summary>
        /// Returns 0 before any Logon reaches the lookup. After that, it returns the looked-up id,
        /// or 65535 when the lookup gave 0.
        /// </summary>
        public int ObjectClassId
        {
            get
            {
                return m_iObjectClassId;
            }
        }
    }
}
