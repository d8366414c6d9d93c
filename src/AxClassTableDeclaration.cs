/*
 * Generates C# wrapper source for one X++ object in the AOT: a class or table becomes a class over
 * AxaptaObject or AxaptaRecord, a base enum becomes a C# enum and a job becomes a class with a
 * static Run method. Callers run GetMethodDeclarations first, because GenerateClassTableWrapper
 * emits only the declarations already read; GenerateWrapperForObject then finds the node again and
 * dispatches on the object type. Each return, parameter and field type is resolved through
 * ResolveType. That call may fetch a dependent declaration from the shared cache at the next
 * recursion level and generate it before this file is written. State shared across wrappers lives
 * in AxBlockParameters: the AOT section nodes, the wrapped-type registry, the cached common table
 * fields and the enum project item.
 */
using System;
using System.CodeDom;
using System.CodeDom.Compiler;
using System.Collections;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;

using EnvDTE80;

using Microsoft.Dynamics.AX.ProgrammingModel.AxaptaObjectModel;

namespace AxaptaObjectWrapper
{
    /// <summary>
    /// One X++ class, table, base enum or job to wrap. It reads the object's methods from the AOT
    /// and writes the object's C# wrapper into the project folder, wrapping the classes, tables and
    /// enums it depends on first while the recursion level is below MaxRecursion.
    /// </summary>
    public class AxClassTableDeclaration : IDisposable
    {
        /// <summary>
        /// Type names written into generated code for class and record values that have no wrapper
        /// of their own.
        /// </summary>
        private const string m_strAxaptaObject = "AxaptaObject";
        private const string m_strAxaptaRecord = "AxaptaRecord";
        /// <summary>
        /// File name given to enum dependents created in ResolveWrapper, so those enums are all
        /// appended to one file.
        /// </summary>
        private const string m_strEnumFileName = "AxDynamicsEnums.cs";

        // X++ primitive types, the C# types they map to and their base types, by position
        private static readonly string[] m_arstrXppPrimitives = { "void", "str", "int", "int64", "real", "date", "utcdatetime", "boolean", "guid", "anytype", "container" };
        /// <summary>
        /// Index-aligned with the X++ names above. For example, "real" at index 4 maps to decimal
        /// and Types.Real. Both date and utcdatetime map to DateTime, so an IndexOf on this array
        /// by C# name finds index 5.
        /// </summary>
        private static readonly string[] m_arstrCsPrimitives = { "void", "string", "int", "long", "decimal", "DateTime", "DateTime", "bool", "Guid", "object", "AxaptaContainer" };
        private static readonly Types[] m_artPrimitiveTypes = { Types.Void, Types.String, Types.Integer, Types.Int64, Types.Real, Types.Date, Types.UtcDateTime, Types.Enum, Types.Guid, Types.AnyType, Types.Container };
        // The .NET types behind those C# types that are keywords, which CodeDom would escape as names
        private static readonly Type[] m_artCsKeywords = { typeof(void), typeof(string), typeof(int), typeof(long), typeof(decimal), null, null, typeof(bool), null, typeof(object), null };

        /// <summary>
        /// BracingStyle "C" puts each opening brace on its own line; every file this class writes
        /// uses these options.
        /// </summary>
        private static readonly CodeGeneratorOptions m_clsGeneratorOptions = new CodeGeneratorOptions { BracingStyle = "C" };

        /// <summary>
        /// Makes a second Dispose do nothing beyond setting the flag again.
        /// </summary>
        private bool m_fIsDisposed;
        /// <summary>
        /// Replaced by FindObjectNode with the node's own name, so generated code and registrations
        /// use the AOT spelling.
        /// </summary>
        private string m_strXppObjectName;
        private string m_strCsClassName;
        /// <summary>
        /// Joined directly to ProjectPath with no separator added, so any separator must come from
        /// ProjectPath.
        /// </summary>
        private string m_strCsProjectFileName;
        private tvNodeType m_tXppObjectType;
        /// <summary>
        /// Depth in the chain of dependent wrappers. Dependents get this level plus one, and none
        /// are generated once the level reaches MaxRecursion.
        /// </summary>
        private int m_iCurrentRecursionLevel;
        private AxBlockParameters m_clsBlockParameters;
        /// <summary>
        /// The parsed class declaration, kept out of MethodDeclarations; ResolveSuperClass reads
        /// the superclass name from it.
        /// </summary>
        private AxMethodDeclaration m_clsClassDeclaration;
        private AxMethodDeclaration[] m_arMethodDeclarations;
        /// <summary>
        /// Set by GenerateWrapperForObject. It is passed on to dependents and used to add written
        /// files to the project.
        /// </summary>
        private DTE2 m_clsDTE;

        /// <summary>
        /// The dictionary adapter and the direct flag are taken as the callers pass them; nothing
        /// here depends on them.
        /// </summary>
        public AxClassTableDeclaration(string strXppObjectName, string strCsClassName, string strCsProjectFileName, tvNodeType tXppObjectType, Object clsDictAdapter, int iCurrentRecursionLevel, bool fDirectInitiated, AxBlockParameters clsBlockParameters)
        {
            m_fIsDisposed = false;
            m_strXppObjectName = strXppObjectName;
            m_strCsClassName = strCsClassName;
            m_strCsProjectFileName = strCsProjectFileName;
            m_tXppObjectType = tXppObjectType;
            m_iCurrentRecursionLevel = iCurrentRecursionLevel;
            m_clsBlockParameters = clsBlockParameters;
        }

        /// <summary>
        /// The finalizer passes false, so only the flag is set and no managed member is touched on
        /// the finalizer thread.
        /// </summary>
        ~AxClassTableDeclaration()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            // Cleanup is already done, so the finalizer does not need to run.
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool fDisposing)
        {
            // Managed members are released only on an explicit Dispose and only the first time;
            // the flag is set on both paths.
            if (!m_fIsDisposed && fDisposing)
            {
                ReleaseMethodDeclarations();
                if (m_clsClassDeclaration != null)
                {
                    m_clsClassDeclaration.Dispose();
                    m_clsClassDeclaration = null;
                }
                m_clsBlockParameters = null;
                m_clsDTE = null;
            }
            m_fIsDisposed = true;
        }

        /// <summary>
        /// The methods of a class or table, in AOT order; the class declaration is kept apart.
        /// </summary>
        public AxMethodDeclaration[] MethodDeclarations
        {
            get { return m_arMethodDeclarations; }
            set { m_arMethodDeclarations = value; }
        }

        /// <summary>
        /// Reads the methods of the class or table from the AOT; enums and jobs have none. Returns
        /// false when not logged on or when the object is not in the AOT.
        /// </summary>
        public bool GetMethodDeclarations()
        {
            bool fReturn = false;
            ArrayList alMethods = new ArrayList();
            // Null when not logged on, when the type has no section node, or when the object is
            // absent; a found node also renames the object to its AOT spelling.
            AxaptaTreeNodeAdapter clsObjectNode = FindObjectNode();

            if (clsObjectNode != null)
            {
                // A repeated call disposes the earlier set before reading a new one.
                ReleaseMethodDeclarations();
                // Class methods are direct children of the class node, whereas table methods sit
                // under its Methods child.
                if (m_tXppObjectType == tvNodeType.Class)
                {
                    ReadMethodDeclarations(clsObjectNode, alMethods);
                }
                else if (m_tXppObjectType == tvNodeType.Table)
                {
                    // A table with no Methods node still ends with an empty array and a true
                    // result.
                    AxaptaTreeNodeAdapter clsMethodsNode = clsObjectNode.AotFindChild("Methods");
                    if (clsMethodsNode != null)
                    {
                        ReadMethodDeclarations(clsMethodsNode, alMethods);
                        clsMethodsNode.TreeNodeRelease();
                    }
                }
                // Enums, jobs and tables without methods give an empty array rather than null.
                m_arMethodDeclarations = (AxMethodDeclaration[])alMethods.ToArray(typeof(AxMethodDeclaration));
                clsObjectNode.TreeNodeRelease();
                fReturn = true;
            }
            return fReturn;
        }

        /// <summary>
        /// The wrap is abandoned: the method declarations are disposed and dropped.
        /// </summary>
        public void CancelWrap()
        {
            ReleaseMethodDeclarations();
        }

        /// <summary>
        /// Writes the wrapper into the project folder and adds the file to the project. Returns
        /// false when the object cannot be read from the AOT.
        /// </summary>
        public bool GenerateWrapperForObject(DTE2 clsDTE)
        {
            bool fReturn = false;
            AxaptaTreeNodeAdapter clsObjectNode;

            // Stored first because ResolveWrapper passes it to any dependent generated while this
            // wrapper is being built.
            m_clsDTE = clsDTE;
            clsObjectNode = FindObjectNode();
            // Debugger.Log sends the message only when a debugger is listening.
            System.Diagnostics.Debugger.Log(0, "GenerateWrapperForObject", string.Format("Wrapping {0} as {1} in {2}", m_strXppObjectName, m_strCsClassName, m_strCsProjectFileName));
            if (clsObjectNode != null)
            {
                // Any other node type leaves the result false, but the node is still released.
                switch (m_tXppObjectType)
                {
                    case tvNodeType.Class:
                    case tvNodeType.Table:
                        fReturn = GenerateClassTableWrapper(clsObjectNode);
                        break;

                    case tvNodeType.Enum:
                        fReturn = GenerateEnumWrapper(clsObjectNode);
                        break;

                    case tvNodeType.Job:
                        fReturn = GenerateJobWrapper();
                        break;
                }
                clsObjectNode.TreeNodeRelease();
            }
            return fReturn;
        }

        private void ReleaseMethodDeclarations()
        {
            // Disposes the method declarations only; the class declaration is released in Dispose.
            if (m_arMethodDeclarations != null)
            {
                foreach (AxMethodDeclaration clsDeclaration in m_arMethodDeclarations)
                {
                    clsDeclaration.Dispose();
                }
                m_arMethodDeclarations = null;
            }
        }

        /// <summary>
        /// Each child's source is parsed with its position as Index; sources that do not parse
        /// are skipped.
        /// </summary>
        private void ReadMethodDeclarations(AxaptaTreeNodeAdapter clsParentNode, ArrayList alMethods)
        {
            // Counts every child, including the class declaration and sources that fail to parse,
            // so Index is the AOT position. For example, a class declaration at position 0 puts
            // the first method at 1.
            int iIndex = 0;
            AxaptaTreeNodeAdapter clsNode = clsParentNode.AotFirstChild();

            while (clsNode != null)
            {
                AxMethodDeclaration clsDeclaration = AxMethodDeclaration.CreateFromDeclaration(clsNode.AotGetSource(), iIndex);
                // The class declaration is held apart and never becomes one of the methods.
                if (clsDeclaration != null && clsDeclaration.IsClassDecl)
                {
                    m_clsClassDeclaration = clsDeclaration;
                }
                else if (clsDeclaration != null)
                {
                    alMethods.Add(clsDeclaration);
                }
                iIndex++;
                // Moves to the next child and releases the one just read.
                clsNode = ReleaseToNextSibling(clsNode);
            }
        }

        private static AxaptaTreeNodeAdapter ReleaseToNextSibling(AxaptaTreeNodeAdapter clsNode)
        {
            // The next sibling has to be fetched through the current node before that node is
            // released.
            AxaptaTreeNodeAdapter clsNextNode = clsNode.AotNextSibling();
            clsNode.TreeNodeRelease();
            return clsNextNode;
        }

        /// <summary>
        /// Returns one of the shared section nodes. Any other type gives null, which FindObjectNode
        /// checks; ResolveType passes only Enum, Class and Table.
        /// </summary>
        private AxaptaTreeNodeAdapter GetSectionNode(tvNodeType tXppObjectType)
        {
            AxaptaTreeNodeAdapter clsSectionNode = null;

            switch (tXppObjectType)
            {
                case tvNodeType.Class:
                    clsSectionNode = m_clsBlockParameters.AOTClassesTreeNode;
                    break;
                case tvNodeType.Table:
                    clsSectionNode = m_clsBlockParameters.AOTTablesTreeNode;
                    break;
                case tvNodeType.Enum:
                    clsSectionNode = m_clsBlockParameters.AOTEnumsTreeNode;
                    break;
                case tvNodeType.Job:
                    clsSectionNode = m_clsBlockParameters.AOTJobsTreeNode;
                    break;
            }
            return clsSectionNode;
        }

        /// <summary>
        /// The object's node, or null; the object's name takes the AOT's own spelling.
        /// </summary>
        private AxaptaTreeNodeAdapter FindObjectNode()
        {
            // Not being logged on is treated like an object that cannot be found.
            AxaptaTreeNodeAdapter clsSectionNode = m_clsBlockParameters.IsLoggedOn ? GetSectionNode(m_tXppObjectType) : null;
            AxaptaTreeNodeAdapter clsObjectNode = (clsSectionNode == null) ? null : clsSectionNode.AotFindChild(m_strXppObjectName);

            if (clsObjectNode != null)
            {
                // Whatever spelling the caller used is replaced by the node's own name.
                m_strXppObjectName = clsObjectNode.AotName();
            }
            return clsObjectNode;
        }

        /// <summary>
        /// Jobs and other types give an empty string. ResolveWrapper tests the result with
        /// IsNullOrEmpty, while RegisterWrapper compares it with the class name.
        /// </summary>
        private string GetRegisteredWrapperName(tvNodeType tXppObjectType, string strAxName)
        {
            string strWrapperName = "";

            switch (tXppObjectType)
            {
                case tvNodeType.Class:
                    strWrapperName = m_clsBlockParameters.WrappedTypes.GetWrapperNameForAxClass(strAxName);
                    break;
                case tvNodeType.Table:
                    strWrapperName = m_clsBlockParameters.WrappedTypes.GetWrapperNameForAxTable(strAxName);
                    break;
                case tvNodeType.Enum:
                    strWrapperName = m_clsBlockParameters.WrappedTypes.GetWrapperNameForAxEnumeration(strAxName);
                    break;
            }
            return strWrapperName;
        }

        /// <summary>
        /// Records the wrapper's name, replacing a different name recorded for the object before.
        /// </summary>
        private void RegisterWrapper()
        {
            WrappedTypeMapper clsWrappedTypes = m_clsBlockParameters.WrappedTypes;

            // Nothing changes when the same wrapper name is already recorded. Otherwise the old
            // entry is deleted before inserting, so one object keeps one entry.
            if (GetRegisteredWrapperName(m_tXppObjectType, m_strXppObjectName) != m_strCsClassName)
            {
                clsWrappedTypes.DeleteWrappedElement(m_tXppObjectType, m_strXppObjectName);
                switch (m_tXppObjectType)
                {
                    case tvNodeType.Class:
                        clsWrappedTypes.InsertWrappedClass(m_strXppObjectName, m_strCsClassName);
                        break;
                    case tvNodeType.Table:
                        clsWrappedTypes.InsertWrappedTable(m_strXppObjectName, m_strCsClassName);
                        break;
                    case tvNodeType.Enum:
                        clsWrappedTypes.InsertWrappedEnumeration(m_strXppObjectName, m_strCsClassName);
                        break;
                }
            }
        }

        /// <summary>
        /// Resolves an X++ type name into a parameter with its C# type: a primitive, a wrapped
        /// base enum, class or table, a map, or an extended data type by what it extends; anything
        /// else is an unresolved object.
        /// </summary>
        private XppParam ResolveType(string strName, string strXppType, ParamDirection tParamDirection)
        {
            XppParam clsParam = null;
            AxaptaTreeNodeAdapter clsNode;
            // The lookup ignores case on the X++ side. For example, "Real" lowers to "real", index
            // 4, which gives decimal with Types.Real.
            int iPrimitive = Array.IndexOf(m_arstrXppPrimitives, strXppType.ToLower());

            if (iPrimitive >= 0)
            {
                // Only container gets ContainerWrapper; every other primitive is Simple.
                clsParam = new XppParam(strName, m_arstrCsPrimitives[iPrimitive], m_artPrimitiveTypes[iPrimitive], 0,
                    (m_artPrimitiveTypes[iPrimitive] == Types.Container) ? ParamType.ContainerWrapper : ParamType.Simple, tParamDirection, false);
            }

            // Tried in the order enum, class, table. The first match wins, because later sections
            // are skipped once clsParam is set.
            foreach (tvNodeType tXppObjectType in new tvNodeType[] { tvNodeType.Enum, tvNodeType.Class, tvNodeType.Table })
            {
                clsNode = (clsParam == null) ? GetSectionNode(tXppObjectType).AotFindChild(strXppType) : null;
                if (clsNode != null)
                {
                    string strAotName = clsNode.AotName();
                    // The Id property is parsed as an int, so a value that is not numeric throws.
                    int iTypeId = int.Parse(clsNode.AotGetProperty("Id"));
                    // The node is released before ResolveWrapper, which may recurse into
                    // generating another wrapper.
                    clsNode.TreeNodeRelease();
                    clsParam = ResolveWrapper(strName, strAotName, iTypeId, tXppObjectType, tParamDirection);
                }
            }

            // A map becomes an AxaptaRecord with Types.Record and type id 0.
            clsNode = (clsParam == null) ? m_clsBlockParameters.AOTMapsTreeNode.AotFindChild(strXppType) : null;
            if (clsNode != null)
            {
                clsNode.TreeNodeRelease();
                clsParam = new XppParam(strName, m_strAxaptaRecord, Types.Record, 0, ParamType.Simple, tParamDirection, false);
            }

            if (clsParam == null)
            {
                // The last resort is the extended data type, which may call back into ResolveType
                // with an enum or primitive name.
                clsParam = ResolveExtendedType(strName, strXppType, tParamDirection);
            }
            return clsParam;
        }

        /// <summary>
        /// An enum, class or table takes the name of its wrapper, which is generated first when
        /// there is none yet and the recursion level allows; else it stays a plain Ax type.
        /// </summary>
        private XppParam ResolveWrapper(string strName, string strAotName, int iTypeId, tvNodeType tXppObjectType, ParamDirection tParamDirection)
        {
            XppParam clsParam;
            bool fWrapped;
            // The defaults describe a table; the switch below changes them for enums and classes.
            Types tType = Types.Record;
            ParamType tWrapperType = ParamType.TableWrapper;
            string strPlainType = m_strAxaptaRecord;
            string strWrapperName = GetRegisteredWrapperName(tXppObjectType, strAotName);

            // A dependent is generated only when no wrapper is recorded and the level allows it.
            // With MaxRecursion 2, level 0 creates level 1, level 1 creates level 2, and level 2
            // stops.
            if (String.IsNullOrEmpty(strWrapperName) && m_iCurrentRecursionLevel < m_clsBlockParameters.MaxRecursion)
            {
                // Enum dependents share the enum file, while classes and tables get their AOT name
                // plus ".cs". The C# class name is the AOT name, with a null dictionary adapter
                // and the direct flag false.
                AxClassTableDeclaration clsDependent = m_clsBlockParameters.ClassTableDeclCache.CreateRetrieveEntry(strAotName, strAotName,
                    (tXppObjectType == tvNodeType.Enum) ? m_strEnumFileName : strAotName + ".cs",
                    tXppObjectType, null, m_iCurrentRecursionLevel + 1, false, m_clsBlockParameters);
                clsDependent.GenerateWrapperForObject(m_clsDTE);
                // Read again because generation registers the wrapper; if generation returned
                // false before registering, the name stays empty.
                strWrapperName = GetRegisteredWrapperName(tXppObjectType, strAotName);
            }

            switch (tXppObjectType)
            {
                case tvNodeType.Enum:
                    tType = Types.Enum;
                    tWrapperType = ParamType.EnumWrapper;
                    strPlainType = "int";
                    break;
                case tvNodeType.Class:
                    tType = Types.Class;
                    tWrapperType = ParamType.ClassWrapper;
                    strPlainType = m_strAxaptaObject;
                    break;
            }
            // Without a wrapper, an enum stays int, a class AxaptaObject and a table AxaptaRecord,
            // all with ParamType Simple.
            fWrapped = !String.IsNullOrEmpty(strWrapperName);
            clsParam = new XppParam(strName, fWrapped ? strWrapperName : strPlainType, tType, iTypeId, fWrapped ? tWrapperType : ParamType.Simple, tParamDirection, false);
            return clsParam;
        }

        /// <summary>
        /// An extended data type over an enum resolves as that enum, any other by its base type.
        /// </summary>
        private XppParam ResolveExtendedType(string strName, string strXppType, ParamDirection tParamDirection)
        {
            XppParam clsParam = null;
            object[] args = { strXppType };
            // The X++ Global class maps the name to an id, and an id of 0 skips the dictionary
            // lookup.
            int iTypeId = (int)m_clsBlockParameters.AxaptaAdapter.CallStaticClassMethod("Global", "extendedTypeName2Id", args);
            DictTypeElement clsDictType = (iTypeId == 0) ? null : m_clsBlockParameters.DictTypeCache.FindNode(iTypeId);
            // Position of the base type in the primitive table, or -1 when there is no dictionary
            // entry or no match.
            int iPrimitive = (clsDictType == null) ? -1 : Array.IndexOf(m_artPrimitiveTypes, clsDictType.BaseType);

            // An enum-based type resolves through the enum's name, so it finds the enum section
            // and any wrapper for it.
            if (clsDictType != null && clsDictType.BaseType == Types.Enum)
            {
                object[] argsEnum = { clsDictType.EnumID };
                clsParam = ResolveType(strName, (string)m_clsBlockParameters.AxaptaAdapter.CallStaticClassMethod("Global", "enumId2Name", argsEnum), tParamDirection);
            }
            else if (iPrimitive >= 0)
            {
                // The base type's X++ name goes back through ResolveType. For example, Types.Real
                // at index 4 gives "real" and so decimal.
                clsParam = ResolveType(strName, m_arstrXppPrimitives[iPrimitive], tParamDirection);
            }
            else
            {
                // An unresolved type becomes object with ParamType Unresolved, keeping whatever
                // type id was found, including 0.
                clsParam = new XppParam(strName, "object", Types.Unknown, iTypeId, ParamType.Unresolved, tParamDirection, false);
            }
            return clsParam;
        }

        /// <summary>
        /// The superclass named by the class declaration, when it is not Object and its wrapper
        /// exists or can be generated; else null.
        /// </summary>
        private XppParam ResolveSuperClass()
        {
            XppParam clsSuperClass = null;

            // With no class declaration or no superclass named, the wrapper derives from nothing.
            if (m_clsClassDeclaration != null && !String.IsNullOrEmpty(m_clsClassDeclaration.XppSuperClass))
            {
                object[] args = { m_clsClassDeclaration.XppSuperClass };
                // The superclass is skipped when its id equals the block's ObjectClassId.
                if ((int)m_clsBlockParameters.AxaptaAdapter.CallStaticClassMethod("Global", "className2Id", args) != m_clsBlockParameters.ObjectClassId)
                {
                    // May generate the superclass wrapper first, subject to the recursion limit.
                    clsSuperClass = ResolveType("", m_clsClassDeclaration.XppSuperClass, ParamDirection.InParam);
                    // Only an actual class wrapper can serve as a base. A superclass left
                    // unwrapped, for example past MaxRecursion, comes back as plain AxaptaObject
                    // and is dropped.
                    if (clsSuperClass.ParamType != ParamType.ClassWrapper)
                    {
                        clsSuperClass = null;
                    }
                }
            }
            return clsSuperClass;
        }

        private static CodeTypeReference TypeReference(string strCsTypeName)
        {
            int iPrimitive = Array.IndexOf(m_arstrCsPrimitives, strCsTypeName);

            // A name whose .NET type is known is emitted through that type, such as "decimal"
            // through typeof(decimal). "DateTime", "Guid", "AxaptaContainer" and every wrapper
            // name stay as written names.
            return (iPrimitive >= 0 && m_artCsKeywords[iPrimitive] != null) ? new CodeTypeReference(m_artCsKeywords[iPrimitive]) : new CodeTypeReference(strCsTypeName);
        }

        private static CodeStatement Snippet(string strFormat, params object[] args)
        {
            // The formatted text goes into the output unchecked, as a statement of its own.
            return new CodeExpressionStatement(new CodeSnippetExpression(string.Format(strFormat, args)));
        }

        /// <summary>
        /// A class wrapper holds an AxaptaObject, a table wrapper an AxaptaRecord with a property
        /// per field. A class whose superclass is wrapped derives from that wrapper.
        /// </summary>
        private bool GenerateClassTableWrapper(AxaptaTreeNodeAdapter clsObjectNode)
        {
            bool fTable = (m_tXppObjectType == tvNodeType.Table);
            string strBaseType = fTable ? m_strAxaptaRecord : m_strAxaptaObject;
            string strMember = fTable ? "m_axRecord" : "m_axObject";
            string strParameter = fTable ? "axRecord" : "axObject";
            // Creation expression for the second constructor; for class Foo it reads
            // axapta.CreateAxaptaObject("Foo").
            string strCreate = string.Format("axapta.{0}(\"{1}\")", fTable ? "CreateAxaptaRecord" : "CreateAxaptaObject", m_strXppObjectName);
            CodeTypeDeclaration clsType = new CodeTypeDeclaration(m_strCsClassName);
            CodeConstructor clsConstructor = new CodeConstructor();
            CodeConstructor clsCreateConstructor = new CodeConstructor();
            XppParam clsSuperClass;

            // Registered before any types are resolved, so a dependent that refers back to this
            // object finds its wrapper name and does not generate it again.
            RegisterWrapper();
            // Table wrappers never derive from another wrapper.
            clsSuperClass = fTable ? null : ResolveSuperClass();

            // One constructor wraps an existing object or record; the other creates a new one
            // through the session.
            clsConstructor.Attributes = MemberAttributes.Public;
            clsConstructor.Parameters.Add(new CodeParameterDeclarationExpression("Axapta", "axapta"));
            clsConstructor.Parameters.Add(new CodeParameterDeclarationExpression(strBaseType, strParameter));
            clsCreateConstructor.Attributes = MemberAttributes.Public;
            clsCreateConstructor.Parameters.Add(new CodeParameterDeclarationExpression("Axapta", "axapta"));
            // A derived wrapper declares no fields of its own and hands both constructors'
            // arguments to the base wrapper, which holds the protected members.
            if (clsSuperClass != null)
            {
                clsType.BaseTypes.Add(clsSuperClass.ParamTypeName);
                clsConstructor.BaseConstructorArgs.Add(new CodeSnippetExpression("axapta"));
                clsConstructor.BaseConstructorArgs.Add(new CodeSnippetExpression(strParameter));
                clsCreateConstructor.BaseConstructorArgs.Add(new CodeSnippetExpression("axapta"));
                clsCreateConstructor.BaseConstructorArgs.Add(new CodeSnippetExpression(strCreate));
            }
            else
            {
                // A public property named after the base type, AxaptaObject or AxaptaRecord,
                // exposes the held object.
                CodeMemberProperty clsProperty = new CodeMemberProperty();
                clsType.Members.Add(new CodeMemberField("Axapta", "m_axapta") { Attributes = MemberAttributes.Family });
                clsType.Members.Add(new CodeMemberField(strBaseType, strMember) { Attributes = MemberAttributes.Family });
                clsConstructor.Statements.Add(Snippet("m_axapta = axapta"));
                clsConstructor.Statements.Add(Snippet("{0} = {1}", strMember, strParameter));
                clsCreateConstructor.Statements.Add(Snippet("m_axapta = axapta"));
                clsCreateConstructor.Statements.Add(Snippet("{0} = {1}", strMember, strCreate));
                clsProperty.Name = strBaseType;
                clsProperty.Type = new CodeTypeReference(strBaseType);
                clsProperty.Attributes = MemberAttributes.Public | MemberAttributes.Final;
                clsProperty.GetStatements.Add(new CodeMethodReturnStatement(new CodeSnippetExpression(strMember)));
                clsType.Members.Add(clsProperty);
            }
            clsType.Members.Add(clsConstructor);
            clsType.Members.Add(clsCreateConstructor);

            if (fTable)
            {
                ArrayList alFields;
                // The common fields are read once and kept in the block parameters for every table
                // wrapped later.
                if (m_clsBlockParameters.CommonTableFields == null)
                {
                    m_clsBlockParameters.CommonTableFields = ReadCommonTableFields();
                }
                alFields = ReadTableFields(clsObjectNode);
                // The table's own fields come first, then the common ones; each becomes a
                // property.
                alFields.AddRange(m_clsBlockParameters.CommonTableFields);
                foreach (XppParam clsField in alFields)
                {
                    clsType.Members.Add(CreateFieldProperty(clsField));
                }
            }

            // Methods appear only when GetMethodDeclarations has filled the array; each is
            // resolved again here before it is emitted.
            if (m_arMethodDeclarations != null)
            {
                foreach (AxMethodDeclaration clsDeclaration in m_arMethodDeclarations)
                {
                    clsType.Members.Add(CreateWrapperMethod(ResolveMethodDeclaration(clsDeclaration), fTable));
                }
            }

            WriteWrapperFile(clsType);
            // Once the node is found, generating the class or table wrapper always returns true.
            return true;
        }

        /// <summary>
        /// The declaration rebuilt with the return and parameter types resolved.
        /// </summary>
        private AxMethodDeclaration ResolveMethodDeclaration(AxMethodDeclaration clsDeclaration)
        {
            XppParam clsMethod = clsDeclaration.MethodDescriptor;
            XppParam[] arParameters = null;

            // A declaration with null parameters keeps null.
            if (clsDeclaration.ParameterDescriptors != null)
            {
                arParameters = new XppParam[clsDeclaration.ParameterDescriptors.Length];
                for (int i = 0; i < arParameters.Length; i++)
                {
                    XppParam clsParam = clsDeclaration.ParameterDescriptors[i];
                    // Parameters resolve as InParam and the return type as OutParam, which may
                    // generate wrappers for their types.
                    arParameters[i] = ResolveType(clsParam.Name, clsParam.ParamTypeName, ParamDirection.InParam);
                }
            }
            return new AxMethodDeclaration(clsDeclaration.Visibility, clsDeclaration.MethodType, clsDeclaration.Modifiers, clsDeclaration.RunOn,
                ResolveType(clsMethod.Name, clsMethod.ParamTypeName, ParamDirection.OutParam), arParameters, clsDeclaration.Index);
        }

        /// <summary>
        /// Instance methods call the wrapped object or record; static ones take the Axapta session
        /// first and call the class or table through it.
        /// </summary>
        private CodeMemberMethod CreateWrapperMethod(AxMethodDeclaration clsDeclaration, bool fTable)
        {
            CodeMemberMethod clsMethod = new CodeMemberMethod();
            XppParam clsResult = clsDeclaration.MethodDescriptor;
            // A static method has no wrapped instance, so it takes the session as an extra first
            // parameter.
            bool fStatic = (clsDeclaration.MethodType == MethodType.Static);
            string strAxapta = fStatic ? "axapta" : "m_axapta";
            string strCall;
            StringBuilder sbArguments = new StringBuilder();

            clsMethod.Name = clsResult.Name;
            clsMethod.ReturnType = TypeReference(clsResult.ParamTypeName);
            // Instance methods are Final, so they are emitted without virtual.
            clsMethod.Attributes = MemberAttributes.Public | (fStatic ? MemberAttributes.Static : MemberAttributes.Final);
            if (fStatic)
            {
                clsMethod.Parameters.Add(new CodeParameterDeclarationExpression("Axapta", "axapta"));
            }

            // The X++ method name goes first as a string literal, as in Call("find", a, b).
            sbArguments.AppendFormat("\"{0}\"", clsResult.Name);
            foreach (XppParam clsParam in clsDeclaration.ParameterDescriptors ?? new XppParam[0])
            {
                clsMethod.Parameters.Add(new CodeParameterDeclarationExpression(TypeReference(clsParam.ParamTypeName), clsParam.Name));
                switch (clsParam.ParamType)
                {
                    case ParamType.ClassWrapper:
                    case ParamType.TableWrapper:
                        // A wrapper argument passes the object it wraps, through the member named
                        // by the parameter's BaseType.
                        sbArguments.AppendFormat(", {0}.{1}", clsParam.Name, clsParam.BaseType);
                        break;
                    case ParamType.EnumWrapper:
                        // An enum wrapper argument is cast to int.
                        sbArguments.AppendFormat(", (int){0}", clsParam.Name);
                        break;
                    default:
                        sbArguments.AppendFormat(", {0}", clsParam.Name);
                        break;
                }
            }

            if (fStatic)
            {
                // For a static method find on table Foo this reads
                // axapta.CallStaticRecordMethod("Foo", "find", …).
                strCall = string.Format("axapta.{0}(\"{1}\", {2})", fTable ? "CallStaticRecordMethod" : "CallStaticClassMethod", m_strXppObjectName, sbArguments);
            }
            else
            {
                strCall = string.Format("{0}.Call({1})", fTable ? "m_axRecord" : "m_axObject", sbArguments);
            }

            // A void method is just the call statement.
            if (clsResult.ParamTypeName == "void")
            {
                clsMethod.Statements.Add(Snippet("{0}", strCall));
            }
            else
            {
                // Any other result is first held as object, in the variable named by ObjResult.
                clsMethod.Statements.Add(new CodeVariableDeclarationStatement(typeof(object), clsResult.ObjResult, new CodeSnippetExpression(strCall)));
                if (clsResult.ParamType == ParamType.ClassWrapper || clsResult.ParamType == ParamType.TableWrapper)
                {
                    // A wrapper result is wrapped again, using the session variable that suits the
                    // method (axapta when static, m_axapta otherwise) and a BaseTypeCast prefix.
                    clsMethod.Statements.Add(new CodeMethodReturnStatement(new CodeSnippetExpression(
                        string.Format("new {0}({1}, {2}{3})", clsResult.ParamTypeName, strAxapta, clsResult.BaseTypeCast, clsResult.ObjResult))));
                }
                else
                {
                    // Other results are returned through the TypeCast prefix.
                    clsMethod.Statements.Add(new CodeMethodReturnStatement(new CodeSnippetExpression(clsResult.TypeCast + clsResult.ObjResult)));
                }
            }
            return clsMethod;
        }

        /// <summary>
        /// A get/set property over the record's field; enum fields travel as int.
        /// </summary>
        private static CodeMemberProperty CreateFieldProperty(XppParam clsField)
        {
            CodeMemberProperty clsProperty = new CodeMemberProperty();
            string strGet = string.Format("m_axRecord.get_Field(\"{0}\")", clsField.Name);
            string strValue = "value";

            // Enum fields are cast to int in both directions: int on set, and an int prefix before
            // TypeCast on get.
            if (clsField.ParamType == ParamType.EnumWrapper)
            {
                strGet = "(int)" + strGet;
                strValue = "(int)value";
            }
            clsProperty.Name = clsField.Name;
            clsProperty.Type = TypeReference(clsField.ParamTypeName);
            clsProperty.Attributes = MemberAttributes.Public | MemberAttributes.Final;
            // The field value comes back from get_Field and is converted by the field's TypeCast
            // prefix.
            clsProperty.GetStatements.Add(new CodeMethodReturnStatement(new CodeSnippetExpression(clsField.TypeCast + strGet)));
            clsProperty.SetStatements.Add(Snippet("m_axRecord.set_Field(\"{0}\", {1})", clsField.Name, strValue));
            return clsProperty;
        }

        /// <summary>
        /// The fields of a table, each typed by its enum or its extended data type.
        /// </summary>
        private ArrayList ReadTableFields(AxaptaTreeNodeAdapter clsTableNode)
        {
            ArrayList alFields = new ArrayList();
            AxaptaTreeNodeAdapter clsFieldsNode = clsTableNode.AotFindChild("Fields");
            AxaptaTreeNodeAdapter clsFieldNode = (clsFieldsNode == null) ? null : clsFieldsNode.AotFirstChild();

            while (clsFieldNode != null)
            {
                // EnumType takes precedence; ExtendedDataType is read only when EnumType is empty.
                string strXppType = clsFieldNode.AotGetProperty("EnumType");
                if (String.IsNullOrEmpty(strXppType))
                {
                    strXppType = clsFieldNode.AotGetProperty("ExtendedDataType");
                }
                // Each field resolves as FieldParam under its node's name, and this may generate
                // wrappers for field types.
                alFields.Add(ResolveType(clsFieldNode.AotName(), strXppType, ParamDirection.FieldParam));
                clsFieldNode = ReleaseToNextSibling(clsFieldNode);
            }
            // A table with no Fields node yields an empty list.
            if (clsFieldsNode != null)
            {
                clsFieldsNode.TreeNodeRelease();
            }
            return alFields;
        }

        /// <summary>
        /// The fields every table has, from the Common table of the system documentation.
        /// </summary>
        private ArrayList ReadCommonTableFields()
        {
            ArrayList alFields = new ArrayList();
            // Walks System Documentation, then Tables, then Common. Any missing step gives an
            // empty list, which the caller caches like a full one.
            AxaptaTreeNodeAdapter clsSystemNode = m_clsBlockParameters.AOTRootTreeNode.AotFindChild("System Documentation");
            AxaptaTreeNodeAdapter clsTablesNode = (clsSystemNode == null) ? null : clsSystemNode.AotFindChild("Tables");
            AxaptaTreeNodeAdapter clsCommonNode = (clsTablesNode == null) ? null : clsTablesNode.AotFindChild("Common");

            // Nodes are released innermost first.
            if (clsCommonNode != null)
            {
                alFields = ReadTableFields(clsCommonNode);
                clsCommonNode.TreeNodeRelease();
            }
            if (clsTablesNode != null)
            {
                clsTablesNode.TreeNodeRelease();
            }
            if (clsSystemNode != null)
            {
                clsSystemNode.TreeNodeRelease();
            }
            return alFields;
        }

        /// <summary>
        /// A C# enum with the base enum's elements and values, appended to its file.
        /// </summary>
        private bool GenerateEnumWrapper(AxaptaTreeNodeAdapter clsEnumNode)
        {
            CodeTypeDeclaration clsType = new CodeTypeDeclaration(m_strCsClassName);
            AxaptaTreeNodeAdapter clsElementNode = clsEnumNode.AotFirstChild();
            EnvDTE.ProjectItem clsProjectItem;

            clsType.IsEnum = true;
            while (clsElementNode != null)
            {
                // Each element node becomes a member whose value is its EnumValue property parsed
                // as an int.
                CodeMemberField clsElement = new CodeMemberField(m_strCsClassName, clsElementNode.AotName());
                clsElement.InitExpression = new CodePrimitiveExpression(int.Parse(clsElementNode.AotGetProperty("EnumValue")));
                clsType.Members.Add(clsElement);
                clsElementNode = ReleaseToNextSibling(clsElementNode);
            }

            // Registered after the elements are read, whether or not the append below writes
            // anything.
            RegisterWrapper();
            // Detects an existing declaration by the keyword "enum" followed by the name.
            clsProjectItem = AppendTypeToFile(clsType, "enum");
            // The stored enum item changes only when this call actually wrote to the file.
            if (clsProjectItem != null)
            {
                m_clsBlockParameters.EnumProjectItem = clsProjectItem;
            }
            return true;
        }

        /// <summary>
        /// A class whose static Run method runs the job, appended to its file.
        /// </summary>
        private bool GenerateJobWrapper()
        {
            CodeTypeDeclaration clsType = new CodeTypeDeclaration(m_strCsClassName);
            CodeMemberMethod clsRun = new CodeMemberMethod();

            clsRun.Name = "Run";
            clsRun.Attributes = MemberAttributes.Public | MemberAttributes.Static;
            // The session type is fully qualified here, unlike the other generated members,
            // because the type is emitted without any imports.
            clsRun.Parameters.Add(new CodeParameterDeclarationExpression("Microsoft.Dynamics.BusinessConnectorNet.Axapta", "axapta"));
            clsRun.Statements.Add(Snippet("axapta.CallJob(\"{0}\")", m_strXppObjectName));
            clsType.Members.Add(clsRun);

            // True is returned even when the file already declared the class and nothing was
            // written.
            AppendTypeToFile(clsType, "class");
            return true;
        }

        /// <summary>
        /// Rewrites the wrapper's own file and adds it to the project.
        /// </summary>
        private void WriteWrapperFile(CodeTypeDeclaration clsType)
        {
            // ProjectPath supplies the folder and m_strCsProjectFileName the file name.
            string strPath = m_clsBlockParameters.ProjectPath + m_strCsProjectFileName;
            CodeCompileUnit clsUnit = new CodeCompileUnit();
            CodeNamespace clsNamespace = new CodeNamespace();

            clsNamespace.Imports.Add(new CodeNamespaceImport("System"));
            clsNamespace.Imports.Add(new CodeNamespaceImport("Microsoft.Dynamics.BusinessConnectorNet"));
            clsNamespace.Types.Add(clsType);
            clsUnit.Namespaces.Add(clsNamespace);
            // The second argument false makes the writer overwrite the file, so regenerating
            // replaces the previous wrapper.
            using (StreamWriter clsWriter = new StreamWriter(strPath, false))
            {
                m_clsBlockParameters.CSCodeDomProvider.GenerateCodeFromCompileUnit(clsUnit, clsWriter, m_clsGeneratorOptions);
            }
            // The file is added to the project after every write.
            m_clsDTE.ItemOperations.AddExistingItem(strPath);
        }

        /// <summary>
        /// Appends the type to a file shared by several wrappers, unless the file already declares
        /// it. Returns the project item of the written file, or null when nothing was written.
        /// </summary>
        private EnvDTE.ProjectItem AppendTypeToFile(CodeTypeDeclaration clsType, string strKeyword)
        {
            EnvDTE.ProjectItem clsProjectItem = null;
            string strPath = m_clsBlockParameters.ProjectPath + m_strCsProjectFileName;
            // A missing file counts as empty, so the first wrapper creates it.
            string strText = File.Exists(strPath) ? File.ReadAllText(strPath) : "";

            // The escaped name must stand as a whole word after the keyword. For example, "enum
            // FooBar" does not count as declaring Foo, but the text would match anywhere in the
            // file.
            if (!Regex.IsMatch(strText, string.Format(@"\b{0}\s+{1}\b", strKeyword, Regex.Escape(m_strCsClassName))))
            {
                // True opens the writer in append mode, which also creates the file when it is
                // missing.
                using (StreamWriter clsWriter = new StreamWriter(strPath, true))
                {
                    // GenerateCodeFromType writes only the type, with no imports or namespace
                    // around it.
                    m_clsBlockParameters.CSCodeDomProvider.GenerateCodeFromType(clsType, clsWriter, m_clsGeneratorOptions);
                }
                clsProjectItem = m_clsDTE.ItemOperations.AddExistingItem(strPath);
            }
            return clsProjectItem;
        }
    }
}
