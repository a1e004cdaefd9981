/*
 * Wraps a List<T> and records which items were added or removed since the list was last marked
 * clean. Each mutating member changes the inner list and passes the affected items to Create or
 * Delete, which keep the two pending lists apart: recording an item in one removes it from the
 * other. Any change sets IsDirty, and setting IsDirty to false discards both pending lists.
 * DeletedItems exposes the removals, and all reads go straight to the inner list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;

namespace Swift.OBSARIX.ListService.Data.Abstract
{
    [Serializable]
    public class DataObjectList<T> : IList<T> where T : DataObject
    {
        #region Instance level vars

        /// <summary>
        /// The live contents in order; indexing, search, count and enumeration all read from here.
        /// </summary>
        private List<T> oList;
        /// <summary>
        /// Items added since the last clean state; null until the first addition and again after
        /// IsDirty is set to false.
        /// </summary>
        private List<T> oCreateList;
        /// <summary>
        /// Items removed since the last clean state, with the same null rules as oCreateList.
        /// </summary>
        private List<T> oDeleteList;
        private bool bIsDirty;

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets a boolean declaring if this object contains a new value.
        /// </summary>
        public bool IsDirty
        {
            get
            {
                return bIsDirty;
            }
            // Setting false accepts the pending changes: both lists become null, so the next edit
            // starts a fresh record. Setting true leaves them as they are.
            internal set
            {
                this.bIsDirty = value;
                if (!bIsDirty)
                {
                    this.oCreateList = null;
                    this.oDeleteList = null;
                }
            }
        }

        #endregion

        #region Constructors

        #region Default and multi-args constructors

        /// <summary>
        /// Initializes a new instanceof the DataObjectList object with 
        /// no values unset.
        /// </summary>
        internal DataObjectList()
        {
            bIsDirty = false;
            oList = new List<T>();
        }

        /// <summary>
        /// Initializes a new instanceof the DataObjectList object with 
        /// a set of ArrayList objects.
        /// </summary>
        internal DataObjectList(T[] oTs)
            : this()
        {
            // Items given here are not recorded as created and IsDirty stays false, so they count
            // as existing content.
            oList.AddRange(oTs);
        }

        #endregion

        #endregion

        #region Mondo heavy weight functions...

        internal T[] DeletedItems
        {
            get
            {
                // A null list means no removals have been recorded, so an empty array is returned
                // instead of null.
                return oDeleteList != null ? oDeleteList.ToArray() : new T[0];
            }
        }

        #endregion

        #region IList<T> Members

        public T this[int index]
        {
            get
            {
                return this.oList[index];
            }
            // Reading oList[index] first makes a bad index throw before anything is recorded. If
            // the same item is assigned back, Create runs after Delete, so it ends up only in the
            // create list: for [a], this[0] = a gives create=[a] and delete=[].
            set
            {
                this.Delete(this.oList[index]);
                this.oList[index] = value;
                this.Create(value);
                this.bIsDirty = true;
            }
        }

        private void Create(T oT)
        {
            if (this.oCreateList == null)
            {
                this.oCreateList = new List<T>();
            }
            if (!this.oCreateList.Contains(oT))
            {
                this.oCreateList.Add(oT);
            }
            if (this.oDeleteList != null)
            {
                // Every copy is removed, so an item is never in both the create and delete lists.
                while (this.oDeleteList.Contains(oT))
                {
                    this.oDeleteList.Remove(oT);
                }
            }
        }

        /// <summary>
        /// The batch overloads enumerate oTs twice, so the sequence must yield the same items each
        /// time.
        /// </summary>
        private void Create(IEnumerable<T> oTs)
        {
            if (this.oCreateList == null)
            {
                this.oCreateList = new List<T>();
            }
            foreach (T oTTemp in oTs)
            {
                if (!this.oCreateList.Contains(oTTemp))
                {
                    this.oCreateList.Add(oTTemp);
                }
            }
            if (this.oDeleteList != null)
            {
                foreach (T oTTemp in oTs)
                {
                    while (this.oDeleteList.Contains(oTTemp))
                    {
                        this.oDeleteList.Remove(oTTemp);
                    }
                }
            }
        }

        private void Delete(T oT)
        {
            if (this.oDeleteList == null)
            {
                this.oDeleteList = new List<T>();
            }
            if (!this.oDeleteList.Contains(oT))
            {
                this.oDeleteList.Add(oT);
            }
            if (this.oCreateList != null)
            {
                while (this.oCreateList.Contains(oT))
                {
                    this.oCreateList.Remove(oT);
                }
            }
        }

        private void Delete(IEnumerable<T> oTs)
        {
            if (this.oDeleteList == null)
            {
                this.oDeleteList = new List<T>();
            }
            foreach (T oTTemp in oTs)
            {
                if (!this.oDeleteList.Contains(oTTemp))
                {
                    this.oDeleteList.Add(oTTemp);
                }
            }
            if (this.oCreateList != null)
            {
                foreach (T oTTemp in oTs)
                {
                    while (this.oCreateList.Contains(oTTemp))
                    {
                        this.oCreateList.Remove(oTTemp);
                    }
                }
            }
        }

        public void Add(T item)
        {
            this.bIsDirty = true;
            this.Create(item);
            this.oList.Add(item);
        }

        public void Clear()
        {
            this.bIsDirty = true;
            // Delete must run before Clear because it enumerates oList; clearing first would
            // record no deletions.
            this.Delete(this.oList);
            this.oList.Clear();
        }

        public bool Contains(T item)
        {
            return this.oList.Contains(item);
        }

        public void CopyTo(T[] array, int arrayIndex)
        {
            this.oList.CopyTo(array,arrayIndex);
        }

        public int Count
        {
            get { return this.oList.Count; }
        }

        public bool IsReadOnly
        {
            get { return false; }
        }

        public bool Remove(T item)
        {
            // For an item that is not present, the early return leaves IsDirty and the pending
            // lists untouched.
            if (!this.oList.Contains(item))
            {
                return false;
            }
            this.bIsDirty = true;
            this.Delete(item);
            return this.oList.Remove(item);
        }

        public IEnumerator<T> GetEnumerator()
        {
            return this.oList.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return this.oList.GetEnumerator();
        }

        #endregion

        #region IList<T> Members

        public int IndexOf(T item)
        {
            return this.oList.IndexOf(item);
        }

        public void Insert(int index, T item)
        {
            // An invalid index throws here, before Create, so a failed insert records nothing.
            this.oList.Insert(index, item);
            this.Create(item);
            this.bIsDirty = true;
        }

        public void RemoveAt(int index)
        {
            // An invalid index throws here, before Delete is called or IsDirty is set.
            this.Delete(this.oList[index]);
            this.oList.RemoveAt(index);
            this.bIsDirty = true;
        }

        #endregion
    }
}
