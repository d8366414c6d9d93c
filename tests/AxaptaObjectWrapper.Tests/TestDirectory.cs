using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;

using EnvDTE80;
using Xunit;

using AxaptaObjectWrapper;
using VisualStudio;

// The wizard writes its files to the current directory, which every test changes.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace AxaptaObjectWrapper.Tests
{
    /// <summary>
    /// Runs each test in a new empty directory that stands for the Visual Studio project folder.
    /// </summary>
    public abstract class TestDirectory : IDisposable
    {
        private readonly string m_strPreviousDirectory = Environment.CurrentDirectory;
        protected readonly string m_strDirectory = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        protected readonly DTE2 m_clsDTE;

        protected TestDirectory()
        {
            Directory.CreateDirectory(m_strDirectory);
            Environment.CurrentDirectory = m_strDirectory;
            m_clsDTE = VisualStudioHost.Create(Path.Combine(m_strDirectory, "Test.csproj"));
        }

        public void Dispose()
        {
            // A form a test left open must not answer for the next test's dialogs.
            foreach (Form clsForm in new List<Form>(Application.OpenForms.Cast<Form>()))
            {
                clsForm.Dispose();
            }
            Environment.CurrentDirectory = m_strPreviousDirectory;
            Directory.Delete(m_strDirectory, true);
        }

        protected static string SampleAot
        {
            get { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SampleAot.xml"); }
        }

        protected VisualStudioHost Host
        {
            get { return VisualStudioHost.For(m_clsDTE); }
        }

        /// <summary>
        /// Block parameters over the saved connection file with this Object server, logged on
        /// when fLogon is set.
        /// </summary>
        protected AxBlockParameters CreateBlockParameters(string strObjectServer, bool fLogon)
        {
            AxaptaConnectionParameters clsConnectionParams = new AxaptaConnectionParameters();
            clsConnectionParams.InitConnectionParams();
            clsConnectionParams.ObjectServer = strObjectServer;

            AxBlockParameters clsBlockParameters = new AxBlockParameters("", clsConnectionParams, new WrappedTypeMapper("", m_clsDTE));
            if (fLogon)
            {
                clsBlockParameters.InitAxFactory();
                Assert.True(clsBlockParameters.Logon());
            }
            return clsBlockParameters;
        }

        protected static T Find<T>(Control clsParent, string strName) where T : Control
        {
            return (T)clsParent.Controls.Find(strName, true)[0];
        }

        /// <summary>
        /// Runs the action once on the first open form with this name or caption, from a timer, so
        /// it also reaches modal dialogs and message boxes.
        /// </summary>
        protected static void WhenOpen(string strNameOrText, Action<Form> action)
        {
            Timer clsTimer = new Timer();
            clsTimer.Interval = 50;
            clsTimer.Tick += delegate
            {
                foreach (Form clsForm in Application.OpenForms)
                {
                    if (clsForm.Visible && (clsForm.Name == strNameOrText || clsForm.Text == strNameOrText))
                    {
                        clsTimer.Stop();
                        try
                        {
                            action(clsForm);
                        }
                        catch (Exception)
                        {
                            // Ends a dialog the action could not finish, so the test fails instead of hanging.
                            clsForm.DialogResult = DialogResult.Abort;
                        }
                        return;
                    }
                }
            };
            clsTimer.Start();
        }
    }
}
