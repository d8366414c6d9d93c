/*
 * Looks up DictTypeElement records by integer ID, building each one through the Axapta adapter on
 * a miss and storing it, while counting hits. An ID whose lookup throws AxaptaObjectModelException
 * yields null and is not cached. FlushCache empties the entries but keeps the adapter, so later
 * lookups rebuild them. Dispose drops both the adapter and the table.
 */
using System;
using System.Collections;
using Microsoft.Dynamics.AX.ProgrammingModel.AxaptaObjectModel;
using System.Diagnostics;

namespace AxaptaObjectWrapper
{
    public class DictTypeCache : IDisposable
    {
        private int m_iCacheHits;
        private bool m_fDisposed;
        private Hashtable m_clsHashTable;
        private IAxaptaAdapter m_clsAxaptaAdapter;

        public DictTypeCache(IAxaptaAdapter clsAxaptaAdapter)
        {
            Debug.Assert(null != clsAxaptaAdapter);

            m_iCacheHits = 0;
            m_fDisposed = false;
            m_clsHashTable = new Hashtable();
            m_clsAxaptaAdapter = clsAxaptaAdapter;
        }

        ~DictTypeCache()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Managed fields are released only on an explicit Dispose(); the finalizer call just sets
        /// the flag.
        /// </summary>
        protected virtual void Dispose(bool fDisposing)
        {
            if (false == m_fDisposed)
            {
                if (true == fDisposing)
                {
                    // Release all manged resources here
                    m_clsAxaptaAdapter = null;
                    m_clsHashTable.Clear();
                    m_clsHashTable = null;
                }
            }

            // Set disposed flag to true
            m_fDisposed = true;
        }

        public DictTypeElement FindNode(Int32 ID)
        {
            // The Int32 key is boxed. Hashtable compares boxed integers by value, so equal IDs
            // find the same entry.
            DictTypeElement clsDictTypeElem = (DictTypeElement)m_clsHashTable[ID];
            if (null == clsDictTypeElem)
            {
                // If the adapter throws AxaptaObjectModelException, null is returned and nothing
                // is stored, so the next call with that ID tries again. Other exceptions propagate
                // to the caller.
                try
                {
                    AxaptaDictTypeAdapter clsAdapter = new AxaptaDictTypeAdapter(m_clsAxaptaAdapter, ID);
                    clsDictTypeElem = new DictTypeElement(ID, clsAdapter.BaseType(), clsAdapter.EnumId());
                    m_clsHashTable.Add(ID, clsDictTypeElem);
                }
                catch (AxaptaObjectModelException)
                {
                    clsDictTypeElem = null;
                }
            }
            else
            {
                ++m_iCacheHits;
            }
            return clsDictTypeElem;
        }

        // Flushes the HashTable (Destroys all elements in the collection)
        public void FlushCache()
        {
            // Clears only the entries; the hit count and the adapter stay as they are.
            m_clsHashTable.Clear();
        }
    }
}
