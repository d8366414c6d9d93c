/*
 * Tests the AOT metadata cache, the logon and the extended type lookup against SampleAot.xml, each
 * in its own temporary current directory. ConnectionTo points a connection at an AOT file,
 * NewWorker gives the progress-reporting, cancellable worker that RefreshCache expects, and Names
 * flattens a run of sibling cache nodes into their Name attributes. The cache tests check the file
 * on disk and then read it back through a new AxaptaAOTCache, so they cover what is persisted and
 * not only what is held in memory.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Xml;

using Microsoft.Dynamics.AX.ProgrammingModel.AxaptaObjectModel;
using Xunit;

namespace AxaptaObjectWrapper.Tests
{
    /// <summary>
    /// The AOT cache refresh, the logon and the type dictionary, through the object server
    /// stand-in serving SampleAot.xml.
    /// </summary>
    public class ObjectServerTests : TestDirectory
    {
        /// <summary>
        /// A relative name, so it resolves inside the per-test directory that TestDirectory makes
        /// current.
        /// </summary>
        private const string m_strCacheFile = "AxaptaAOTDataCache.xml";

        /// <summary>
        /// ObjectServer is set after InitConnectionParams, so the path given here is the last value
        /// written to it.
        /// </summary>
        private AxaptaConnectionParameters ConnectionTo(string strObjectServer)
        {
            AxaptaConnectionParameters clsConnectionParams = new AxaptaConnectionParameters();
            clsConnectionParams.InitConnectionParams();
            clsConnectionParams.ObjectServer = strObjectServer;
            return clsConnectionParams;
        }

        /// <summary>
        /// Both flags are needed: BackgroundWorker throws InvalidOperationException from
        /// ReportProgress when progress reporting is off, and from CancelAsync when cancellation is
        /// off.
        /// </summary>
        private static BackgroundWorker NewWorker()
        {
            BackgroundWorker clsWorker = new BackgroundWorker();
            clsWorker.WorkerReportsProgress = true;
            clsWorker.WorkerSupportsCancellation = true;
            return clsWorker;
        }

        /// <summary>
        /// Follows NextSibling from the given node until null, so passing the first entry returns
        /// the whole section in document order, and a null start gives an empty list. A node
        /// without a Name attribute throws NullReferenceException.
        /// </summary>
        private static List<string> Names(XmlNode xmlNode)
        {
            List<string> lstNames = new List<string>();
            for (; xmlNode != null; xmlNode = xmlNode.NextSibling)
            {
                lstNames.Add(xmlNode.Attributes["Name"].Value);
            }
            return lstNames;
        }

        [Fact]
        public void RefreshCache_WritesEverySection_AndInitializeCacheReadsItBack()
        {
            // RunWorkerAsync is never called, so ReportProgress invokes this handler directly on
            // the test thread, and the list is complete when RefreshCache returns.
            List<int> lstRemaining = new List<int>();
            BackgroundWorker clsWorker = NewWorker();
            clsWorker.ProgressChanged += delegate(object sender, ProgressChangedEventArgs e)
            {
                BackgroundWorkerProgress clsProgress = (BackgroundWorkerProgress)e.UserState;
                lstRemaining.Add(clsProgress.MaxCount - clsProgress.CurrentValue);
            };

            // The first report must show 8 steps still to go and the last must show 0, so the
            // refresh reports from its start through to completion.
            Assert.True(new AxaptaAOTCache().RefreshCache(clsWorker, ConnectionTo(SampleAot)));
            Assert.True(File.Exists(m_strCacheFile));
            Assert.Equal(8, lstRemaining[0]);
            Assert.Equal(0, lstRemaining[lstRemaining.Count - 1]);

            // A fresh instance, so these lists can only come from the file the refresh wrote.
            AxaptaAOTCache clsCache = new AxaptaAOTCache();
            Assert.True(clsCache.InitializeCache());
            Assert.Equal(new[] { "SampleBase", "SampleCalc", "Object" }, Names(clsCache.BeginEnumerateClasses()));
            Assert.Equal(new[] { "SampleTable", "SampleLine", "Common" }, Names(clsCache.BeginEnumerateTables()));
            Assert.Equal(new[] { "SampleStatus", "NoYes" }, Names(clsCache.BeginEnumerateBaseEnums()));
            Assert.Equal(new[] { "SampleJob" }, Names(clsCache.BeginEnumerateJobs()));
            Assert.Equal(tvNodeType.Enum, clsCache.GetTypeForTypeName("NoYes"));
            Assert.Equal(tvNodeType.Table, clsCache.GetTypeForTypeName("Common"));
            // A job name maps to no node type, unlike the enum and table names above.
            Assert.Equal(tvNodeType.Unspecified, clsCache.GetTypeForTypeName("SampleJob"));
        }

        [Fact]
        public void RefreshCache_Cancelled_LeavesAnEmptyCacheAndNoFile()
        {
            // A successful refresh first fills both the file and the cache, so the cancelled
            // refresh below has to clear both.
            AxaptaAOTCache clsCache = new AxaptaAOTCache();
            Assert.True(clsCache.RefreshCache(NewWorker(), ConnectionTo(SampleAot)));

            BackgroundWorker clsWorker = NewWorker();
            // CancellationPending is already set before the refresh starts.
            clsWorker.CancelAsync();

            Assert.False(clsCache.RefreshCache(clsWorker, ConnectionTo(SampleAot)));
            Assert.False(File.Exists(m_strCacheFile));
            // After a cancel, enumeration gives null, not an empty section.
            Assert.Null(clsCache.BeginEnumerateClasses());
            Assert.Null(clsCache.BeginEnumerateTables());
        }

        [Fact]
        public void RefreshCache_WhoseLogonFails_ThrowsAndLeavesNoFile()
        {
            // A cache file already exists, so the test shows that a failed logon removes it and
            // does not just fail to create one.
            File.WriteAllText(m_strCacheFile, "<AOTCache />");

            Assert.Throws<AxaptaObjectModelException>(() => new AxaptaAOTCache().RefreshCache(NewWorker(), ConnectionTo("NoSuchAot.xml")));
            Assert.False(File.Exists(m_strCacheFile));
        }

        [Fact]
        public void InitializeCache_ReplacesACorruptFile()
        {
            // Unterminated XML: InitializeCache still returns true, but it deletes the file and
            // leaves the cache empty.
            File.WriteAllText(m_strCacheFile, "<AOTCache><Classes>");
            AxaptaAOTCache clsCache = new AxaptaAOTCache();

            Assert.True(clsCache.InitializeCache());
            Assert.False(File.Exists(m_strCacheFile));
            Assert.Null(clsCache.BeginEnumerateClasses());
        }

        [Fact]
        public void Logon_SucceedsWithTheSampleAot_AndFailsWithNoObjectServer()
        {
            AxBlockParameters clsBlockParameters = CreateBlockParameters(SampleAot, true);
            Assert.Equal("Tables", clsBlockParameters.AOTTablesTreeNode.AotName());
            Assert.Equal(1, clsBlockParameters.ObjectClassId);
            Assert.True(clsBlockParameters.Logoff());

            // With fLogon false the helper skips InitAxFactory, so it is called here; this failure
            // comes back as false rather than as the exception RefreshCache throws.
            clsBlockParameters = CreateBlockParameters("", false);
            clsBlockParameters.InitAxFactory();
            Assert.False(clsBlockParameters.Logon());
            Assert.False(clsBlockParameters.IsLoggedOn);
            Assert.Null(clsBlockParameters.AOTRootTreeNode);
        }

        [Fact]
        public void DictTypeCache_FindsAKnownExtendedTypeOnly()
        {
            DictTypeCache clsDictTypeCache = CreateBlockParameters(SampleAot, true).DictTypeCache;

            // A second lookup of the same id must return the same instance. The EnumID read from
            // 50036 is not itself an extended type id, so FindNode gives null for it.
            DictTypeElement clsAmount = clsDictTypeCache.FindNode(50031);
            Assert.Equal(Types.Real, clsAmount.BaseType);
            Assert.Same(clsAmount, clsDictTypeCache.FindNode(50031));
            Assert.Equal(50020, clsDictTypeCache.FindNode(50036).EnumID);
            Assert.Null(clsDictTypeCache.FindNode(50020));
        }
    }
}
