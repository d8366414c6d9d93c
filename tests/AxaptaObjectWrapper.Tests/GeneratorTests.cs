/*
 * Runs AxClassTableDeclaration's wrapper generation against the sample AOT and checks the C# files
 * it writes to the working directory. It then compiles every .cs file there, together with a
 * minimal shape of the business connector types, to prove the output builds. Each test's
 * declarations share one set of block parameters, so MaxRecursion, the wrapped-type registry and
 * the common table fields carry state between calls. At depth 1 a class wrapper also wraps the
 * types its signatures use; at depth 0 it falls back to raw connector types.
 */
using System;
using System.CodeDom.Compiler;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

using Microsoft.CSharp;
using Xunit;

namespace AxaptaObjectWrapper.Tests
{
    /// <summary>
    /// AxClassTableDeclaration against SampleAot.xml and the Visual Studio stand-in, reading the
    /// files it writes.
    /// </summary>
    public class GeneratorTests : TestDirectory
    {
        // The shape of the ERP client types the wrappers call, to compile them against
        private const string m_strBusinessConnector = @"namespace Microsoft.Dynamics.BusinessConnectorNet {
            public class AxaptaContainer { }
            public class AxaptaObject { public object Call(string m, params object[] a) { return null; } }
            public class AxaptaRecord { public object Call(string m, params object[] a) { return null; }
                public object get_Field(string f) { return null; } public void set_Field(string f, object v) { } }
            public class Axapta { public AxaptaObject CreateAxaptaObject(string c) { return null; }
                public AxaptaRecord CreateAxaptaRecord(string t) { return null; }
                public object CallStaticClassMethod(string c, string m, params object[] a) { return null; }
                public object CallStaticRecordMethod(string t, string m, params object[] a) { return null; }
                public object CallJob(string j) { return null; } } }";

        /// <summary>
        /// Shared by every declaration a test creates. Generation reads and changes its
        /// MaxRecursion, wrapped-type registry and EnumProjectItem.
        /// </summary>
        private readonly AxBlockParameters m_clsBlockParameters;

        public GeneratorTests()
        {
            m_clsBlockParameters = CreateBlockParameters(SampleAot, true);
        }

        /// <summary>
        /// Creates a declaration directly rather than through ClassTableDeclCache, so repeated
        /// calls give separate objects for the same AOT name.
        /// </summary>
        private AxClassTableDeclaration Declare(string strXppObjectName, string strCsClassName, string strCsFileName, tvNodeType tXppObjectType)
        {
            return new AxClassTableDeclaration(strXppObjectName, strCsClassName, strCsFileName, tXppObjectType, null, 0, true, m_clsBlockParameters);
        }

        /// <summary>
        /// Sets the recursion depth first, because depth decides whether dependent types get their
        /// own wrappers. It then takes the declaration from ClassTableDeclCache, using the AOT name
        /// as the C# class name, and returns the text of the file it wrote.
        /// </summary>
        private string Wrap(string strXppObjectName, string strCsFileName, tvNodeType tXppObjectType, int iMaxRecursion)
        {
            m_clsBlockParameters.MaxRecursion = iMaxRecursion;
            AxClassTableDeclaration clsDeclaration = m_clsBlockParameters.ClassTableDeclCache.CreateRetrieveEntry(
                strXppObjectName, strXppObjectName, strCsFileName, tXppObjectType, null, 0, true, m_clsBlockParameters);
            Assert.True(clsDeclaration.GenerateWrapperForObject(m_clsDTE));
            return File.ReadAllText(strCsFileName);
        }

        private void AssertCompiles()
        {
            // Takes every .cs file in the directory, so dependent wrappers and shared enum files
            // compile together with the main wrapper. The connector shape supplies the types they
            // reference.
            string[] arstrSources = Directory.GetFiles(".", "*.cs").Select(File.ReadAllText).Concat(new[] { m_strBusinessConnector }).ToArray();
            // Compiles in memory. Warnings are ignored and only errors fail the test, each
            // reported with its position.
            CompilerResults clsResults = new CSharpCodeProvider().CompileAssemblyFromSource(new CompilerParameters { GenerateInMemory = true }, arstrSources);
            Assert.Empty(clsResults.Errors.Cast<CompilerError>().Where(clsError => !clsError.IsWarning).Select(clsError => clsError.ToString()));
        }

        [Fact]
        public void ClassWrapper_DerivesFromItsSuperclass_AndWrapsDependentTypesFirst()
        {
            // At depth 1 the superclass SampleBase, the table SampleTable and the enum
            // SampleStatus used in signatures are wrapped as well.
            string strCode = Wrap("SampleCalc", "SampleCalc.cs", tvNodeType.Class, 1);

            Assert.Contains("using Microsoft.Dynamics.BusinessConnectorNet;", strCode);
            Assert.Contains("public class SampleCalc : SampleBase", strCode);
            Assert.Contains("base(axapta, axapta.CreateAxaptaObject(\"SampleCalc\"))", strCode);
            // The object field is inherited from SampleBase's wrapper (checked below), so the
            // derived class does not declare it.
            Assert.DoesNotContain("m_axObject;", strCode);
            Assert.Contains("public decimal calcAmount(SampleTable _sampleTable, SampleStatus _status, decimal _amount, SampleBase _other)", strCode);
            // Wrapped arguments are unwrapped for the call: the table wrapper through
            // AxaptaRecord, the enum cast to int, the class wrapper through AxaptaObject. The
            // plain decimal passes through as is.
            Assert.Contains("object calcAmountResult = m_axObject.Call(\"calcAmount\", _sampleTable.AxaptaRecord, (int)_status, _amount, _other.AxaptaObject);", strCode);
            Assert.Contains("return (decimal)calcAmountResult;", strCode);
            Assert.Contains("public static SampleCalc construct(Axapta axapta)", strCode);
            Assert.Contains("axapta.CallStaticClassMethod(\"SampleCalc\", \"construct\");", strCode);
            Assert.Contains("return new SampleCalc(axapta, (AxaptaObject)constructResult);", strCode);
            Assert.Contains("return new SampleTable(m_axapta, (AxaptaRecord)findRecordResult);", strCode);
            // The parameter types map to raw types: SampleAddressMap becomes AxaptaRecord, Args
            // becomes object and date becomes DateTime.
            Assert.Contains("public void setAddress(AxaptaRecord _address, object _args, DateTime _date)", strCode);
            Assert.Contains("return (AxaptaContainer)packResult;", strCode);

            Assert.Contains("protected AxaptaObject m_axObject;", File.ReadAllText("SampleBase.cs"));
            Assert.Contains("enum SampleStatus", File.ReadAllText("AxDynamicsEnums.cs"));
            Assert.Equal("SampleTable", m_clsBlockParameters.WrappedTypes.GetWrapperNameForAxTable("SampleTable"));
            Assert.Equal("SampleCalc", m_clsBlockParameters.WrappedTypes.GetWrapperNameForAxClass("SampleCalc"));
            // Path.Combine with an empty first part yields just the bare file name.
            Assert.Contains(Path.Combine("", "SampleCalc.cs"), Host.AddedItems);
            Assert.Contains("AxDynamicsEnums.cs", Host.AddedItems);
            AssertCompiles();
        }

        [Fact]
        public void ClassWrapper_AtDepthZero_LeavesDependentTypesUnwrapped()
        {
            string strCode = Wrap("SampleCalc", "SampleCalc.cs", tvNodeType.Class, 0);

            // With no base class the class name ends the line. Carriage returns are stripped so
            // that either line ending matches.
            Assert.Contains("public class SampleCalc\n", strCode.Replace("\r", ""));
            Assert.Contains("protected AxaptaObject m_axObject;", strCode);
            Assert.Contains("m_axObject = axapta.CreateAxaptaObject(\"SampleCalc\");", strCode);
            // Without wrappers the table argument is AxaptaRecord, the enum int and the class
            // AxaptaObject, all passed straight to Call. construct still returns the class's own
            // wrapper.
            Assert.Contains("public decimal calcAmount(AxaptaRecord _sampleTable, int _status, decimal _amount, AxaptaObject _other)", strCode);
            Assert.Contains("object calcAmountResult = m_axObject.Call(\"calcAmount\", _sampleTable, _status, _amount, _other);", strCode);
            Assert.Contains("return (AxaptaRecord)findRecordResult;", strCode);
            Assert.Contains("return new SampleCalc(axapta, (AxaptaObject)constructResult);", strCode);
            // Only the requested file exists, so no dependent wrapper or enum file was written.
            Assert.Equal(new[] { "SampleCalc.cs" }, Directory.GetFiles(".", "*.cs").Select(Path.GetFileName));
            AssertCompiles();
        }

        [Fact]
        public void TableWrapper_HasAPropertyPerField_AndPerCommonField()
        {
            // Each field becomes a property over get_Field and set_Field. Enum fields convert
            // through int in both directions.
            string strCode = Wrap("SampleTable", "SampleTable.cs", tvNodeType.Table, 1);

            Assert.Contains("m_axRecord = axapta.CreateAxaptaRecord(\"SampleTable\");", strCode);
            Assert.Contains("public AxaptaRecord AxaptaRecord", strCode);
            Assert.Contains("public string AccountNum", strCode);
            Assert.Contains("return (string)m_axRecord.get_Field(\"AccountNum\");", strCode);
            Assert.Contains("m_axRecord.set_Field(\"AccountNum\", value);", strCode);
            Assert.Contains("public SampleStatus Status", strCode);
            Assert.Contains("return (SampleStatus)(int)m_axRecord.get_Field(\"Status\");", strCode);
            Assert.Contains("m_axRecord.set_Field(\"Status\", (int)value);", strCode);
            // RecId and DataAreaId appear alongside the table's own fields, and after this run the
            // block parameters hold two common fields.
            Assert.Contains("public long RecId", strCode);
            Assert.Contains("public string DataAreaId", strCode);
            // Static table methods go through CallStaticRecordMethod, while instance methods call
            // the record directly.
            Assert.Contains("public static SampleTable find(Axapta axapta, string _accountNum, bool _forUpdate)", strCode);
            Assert.Contains("axapta.CallStaticRecordMethod(\"SampleTable\", \"find\", _accountNum, _forUpdate);", strCode);
            Assert.Contains("object totalAmountResult = m_axRecord.Call(\"totalAmount\");", strCode);
            Assert.Equal(2, m_clsBlockParameters.CommonTableFields.Count);
            AssertCompiles();
        }

        [Fact]
        public void EnumWrapper_IsAppendedOnce_AndMarkedForFormatting()
        {
            // The first enum generation sets EnumProjectItem on the block parameters. Generating
            // SampleStatus again must not append a second definition.
            Assert.True(Declare("SampleStatus", "SampleStatus", "AxDynamicsEnums.cs", tvNodeType.Enum).GenerateWrapperForObject(m_clsDTE));
            Assert.NotNull(m_clsBlockParameters.EnumProjectItem);
            Assert.True(Declare("SampleStatus", "SampleStatus", "AxDynamicsEnums.cs", tvNodeType.Enum).GenerateWrapperForObject(m_clsDTE));
            Assert.True(Declare("NoYes", "NoYes", "AxDynamicsEnums.cs", tvNodeType.Enum).GenerateWrapperForObject(m_clsDTE));

            string strCode = File.ReadAllText("AxDynamicsEnums.cs");
            // The word boundary keeps a longer enum name beginning with SampleStatus from counting
            // as a match.
            Assert.Single(Regex.Matches(strCode, @"enum SampleStatus\b"));
            // Enum values are written with explicit numbers, here Closed = 4.
            Assert.Contains("Closed = 4", strCode);
            Assert.Contains("enum NoYes", strCode);
            // The three generations add the shared enum file to the project only twice.
            Assert.Equal(2, Host.AddedItems.Count(strItem => strItem == "AxDynamicsEnums.cs"));
            Assert.Equal("NoYes", m_clsBlockParameters.WrappedTypes.GetWrapperNameForAxEnumeration("NoYes"));
            AssertCompiles();
        }

        [Fact]
        public void JobWrapper_RunsTheJob_AndIsNotRegistered()
        {
            // The job wrapper's class is named after the chosen C# name, not the job.
            Assert.True(Declare("SampleJob", "SampleJobRunner", "AxDynamicsJobs.cs", tvNodeType.Job).GenerateWrapperForObject(m_clsDTE));

            string strCode = File.ReadAllText("AxDynamicsJobs.cs");
            Assert.Contains("public class SampleJobRunner", strCode);
            Assert.Contains("public static void Run(Microsoft.Dynamics.BusinessConnectorNet.Axapta axapta)", strCode);
            Assert.Contains("axapta.CallJob(\"SampleJob\");", strCode);
            // Jobs are left out of the AxDynWrappers.xml registry of wrapped types.
            Assert.DoesNotContain("SampleJob", File.ReadAllText("AxDynWrappers.xml"));
            AssertCompiles();
        }

        [Fact]
        public void Wrapper_TakesTheAotSpelling_AndReplacesAnotherRegisteredName()
        {
            // Pre-registers SampleBase under another wrapper name, so the generation below must
            // replace that entry.
            m_clsBlockParameters.WrappedTypes.InsertWrappedClass("SampleBase", "OldName");

            // The AOT name is given in lower case. The generator uses the AOT's own spelling,
            // SampleBase, in both the registry and the CreateAxaptaObject call.
            Assert.True(Declare("samplebase", "BaseWrapper", "BaseWrapper.cs", tvNodeType.Class).GenerateWrapperForObject(m_clsDTE));

            Assert.Equal("BaseWrapper", m_clsBlockParameters.WrappedTypes.GetWrapperNameForAxClass("SampleBase"));
            // An empty string here means the old wrapper name no longer maps to any AOT class.
            Assert.Equal("", m_clsBlockParameters.WrappedTypes.GetAxNameForWrapper(tvNodeType.Class, "OldName"));
            Assert.Contains("CreateAxaptaObject(\"SampleBase\")", File.ReadAllText("BaseWrapper.cs"));
        }

        [Fact]
        public void GetMethodDeclarations_ListsMethodsInAotOrder_WithoutTheClassDeclaration()
        {
            AxClassTableDeclaration clsClass = Declare("SampleCalc", "SampleCalc", "SampleCalc.cs", tvNodeType.Class);
            AxClassTableDeclaration clsTable = Declare("SampleTable", "SampleTable", "SampleTable.cs", tvNodeType.Table);

            // Listing returns true and numbers Index from 1 in AOT order, leaving out the class
            // declaration.
            Assert.True(clsClass.GetMethodDeclarations());
            Assert.Equal(new[] { "calcAmount", "construct", "findRecord", "status", "setAddress", "pack" }, clsClass.MethodDeclarations.Select(clsMethod => clsMethod.ToString()));
            Assert.Equal(new[] { 1, 2, 3, 4, 5, 6 }, clsClass.MethodDeclarations.Select(clsMethod => clsMethod.Index));
            Assert.True(clsTable.GetMethodDeclarations());
            Assert.Equal(new[] { "find", "totalAmount" }, clsTable.MethodDeclarations.Select(clsMethod => clsMethod.ToString()));

            // An unknown AOT name makes both listing and generation return false.
            Assert.False(Declare("NoSuchClass", "NoSuchClass", "NoSuchClass.cs", tvNodeType.Class).GetMethodDeclarations());
            Assert.False(Declare("NoSuchClass", "NoSuchClass", "NoSuchClass.cs", tvNodeType.Class).GenerateWrapperForObject(m_clsDTE));
            // After logging off, listing fails even for a class that listed before.
            m_clsBlockParameters.Logoff();
            Assert.False(clsClass.GetMethodDeclarations());
        }
    }
}
