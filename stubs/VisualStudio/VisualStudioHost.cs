// Stand-in for the Visual Studio host (not the real IDE): one object per DTE interface, answering
// only the members the wizard calls: ActiveSolutionProjects (one project), Project.FullName,
// ItemOperations.AddExistingItem, ProjectItem.Document, Document.Activate and ExecuteCommand.
// Items added and commands run are recorded for the caller to read; every other member throws
// NotSupportedException naming itself.
using System;
using System.Collections.Generic;
using System.Reflection;

using EnvDTE;
using EnvDTE80;

namespace VisualStudio
{
    public class VisualStudioHost : DispatchProxy
    {
        private string m_strProjectFileName;
        private List<string> m_lstAddedItems;
        private List<string> m_lstCommands;

        /// <summary>
        /// A host whose active project is the project file named.
        /// </summary>
        public static DTE2 Create(string strProjectFileName)
        {
            DTE2 clsDTE = DispatchProxy.Create<DTE2, VisualStudioHost>();
            VisualStudioHost clsHost = For(clsDTE);

            clsHost.m_strProjectFileName = strProjectFileName;
            clsHost.m_lstAddedItems = new List<string>();
            clsHost.m_lstCommands = new List<string>();
            return clsDTE;
        }

        /// <summary>
        /// The stand-in behind a DTE object that Create made.
        /// </summary>
        public static VisualStudioHost For(object clsDTE)
        {
            return (VisualStudioHost)clsDTE;
        }

        /// <summary>
        /// The paths given to ItemOperations.AddExistingItem, in order.
        /// </summary>
        public List<string> AddedItems
        {
            get { return m_lstAddedItems; }
        }

        /// <summary>
        /// The commands given to ExecuteCommand, in order.
        /// </summary>
        public List<string> Commands
        {
            get { return m_lstCommands; }
        }

        private T CreateShared<T>()
        {
            T clsProxy = DispatchProxy.Create<T, VisualStudioHost>();
            VisualStudioHost clsHost = For(clsProxy);

            clsHost.m_strProjectFileName = m_strProjectFileName;
            clsHost.m_lstAddedItems = m_lstAddedItems;
            clsHost.m_lstCommands = m_lstCommands;
            return clsProxy;
        }

        protected override object Invoke(MethodInfo clsMethod, object[] args)
        {
            object retVal = null;

            switch (clsMethod.DeclaringType.Name + "." + clsMethod.Name)
            {
                case "DTE2.get_ActiveSolutionProjects":
                    retVal = new object[] { CreateShared<Project>() };
                    break;
                case "Project.get_FullName":
                    retVal = m_strProjectFileName;
                    break;
                case "DTE2.get_ItemOperations":
                    retVal = CreateShared<ItemOperations>();
                    break;
                case "ItemOperations.AddExistingItem":
                    m_lstAddedItems.Add((string)args[0]);
                    retVal = CreateShared<ProjectItem>();
                    break;
                case "ProjectItem.get_Document":
                    retVal = CreateShared<Document>();
                    break;
                case "Document.Activate":
                    break;
                case "DTE2.ExecuteCommand":
                    m_lstCommands.Add((string)args[0]);
                    break;
                default:
                    throw new NotSupportedException(clsMethod.DeclaringType.Name + "." + clsMethod.Name + " is not served by the Visual Studio stand-in");
            }
            return retVal;
        }
    }
}
