/*
 * Keeps one AxClassTableDeclaration per X++ object name, building it on the first request and
 * returning the stored instance on later ones. A new declaration has its method declarations
 * loaded before it is stored. Jobs use a separate key so they never share an entry with another
 * object of the same name. Disposing the cache disposes every stored declaration and then empties
 * the table.
 */
using System;

using EnvDTE;
using EnvDTE80;
using System.Collections;

namespace AxaptaObjectWrapper
{
    public class AxClassTableDeclCache : IDisposable
    {
        // Dispose flag
        private bool m_fIsDisposed;

        // Declaration cache
        private Hashtable m_AxClassTableDeclCollection;

        public AxClassTableDeclCache()
        {
            m_fIsDisposed = false;
            m_AxClassTableDeclCollection = new Hashtable(2000); // hashed to access AxClassTableDeclarations faster
        }

        ~AxClassTableDeclCache()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        public AxClassTableDeclaration CreateRetrieveEntry(string strXppObjectName, string strCsClassName, string strCsProjectFileName, tvNodeType tXppObjectType, Object clsDictAdapter, int iCurrentRecursionLevel, bool fDirectInitiated, AxBlockParameters clsBlockParameters)
        {
            string strKey = strXppObjectName;
            AxClassTableDeclaration axClassTableDeclaration = null;
            // A job named Foo is stored under "Foo_Job", so it stays apart from a class or table
            // also named Foo.
            if (tvNodeType.Job == tXppObjectType)
            {
                strKey = strXppObjectName + "_Job";
            }
            else
            {
                strKey = strXppObjectName;
            }
            // The Hashtable indexer yields null for a missing key. On a hit, every argument except
            // the name and job type is ignored, so the first caller's settings stay in the entry.
            axClassTableDeclaration = (AxClassTableDeclaration)m_AxClassTableDeclCollection[strKey];
            if (null == axClassTableDeclaration)
            {
                axClassTableDeclaration = new AxClassTableDeclaration(strXppObjectName, strCsClassName, strCsProjectFileName, tXppObjectType, clsDictAdapter, iCurrentRecursionLevel, fDirectInitiated, clsBlockParameters);
                // Method declarations are loaded before the entry is stored, so if this call
                // throws, nothing is cached and a later request builds the declaration again.
                axClassTableDeclaration.GetMethodDeclarations();
                m_AxClassTableDeclCollection[strKey] = axClassTableDeclaration;
            }
            return axClassTableDeclaration;
        }

        /// <summary>
        /// Only a call through Dispose() disposes the stored declarations; the finalizer path skips
        /// them. The flag makes any later call do nothing.
        /// </summary>
        protected virtual void Dispose(bool fIsDisposing)
        {
            if (false == m_fIsDisposed)
            {
                if (true == fIsDisposing)
                {
                    // Release all manged resources here
                    foreach (DictionaryEntry clsKVPair in m_AxClassTableDeclCollection)
                    {
                        ((AxClassTableDeclaration)clsKVPair.Value).Dispose();
                    }
                    m_AxClassTableDeclCollection.Clear();
                }
            }
            m_fIsDisposed = true;
        }
    }
}
