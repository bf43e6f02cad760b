/*
 * A generic base for configuration collections that adds typed add, replace, remove, lookup and
 * enumeration over ConfigurationElementCollection. Subclasses supply only GetElementKey, and each
 * keyed operation here finds elements through that key. Both factory overrides build a plain
 * ELEMENT, so the element name in the file never changes the type created.
 */
using System.Collections;
using System.Collections.Generic;
using System.Configuration;

namespace LorsaTec.Conduit.Configuration
{
    abstract class BasicConfigurationElementCollection<ELEMENT>
        : ConfigurationElementCollection, IEnumerable<ELEMENT>
        where ELEMENT : ConfigurationElement, new()
    {
        protected override ConfigurationElement CreateNewElement()
        {
            return new ELEMENT();
        }

        protected override ConfigurationElement CreateNewElement(string elementName)
        {
            return new ELEMENT();
        }

        public override bool IsReadOnly()
        {
            return false;
        }

        public void Add(ELEMENT toAdd)
        {
            // An element with the same key is replaced rather than rejected. Locks are cleared on
            // the old item, the collection and the new item so that none of them blocks the
            // change.
            ELEMENT element = (ELEMENT)BaseGet(GetElementKey(toAdd));
            if (element != null)
            {
                element.LockItem = false;
                BaseRemove(GetElementKey(toAdd));
            }
            this.LockItem = false;
            toAdd.LockItem = false;
            BaseAdd(toAdd);
        }

        public ELEMENT this[int index]
        {
            get
            {
                return (ELEMENT)BaseGet(index);
            }
            set
            {
                // The value is inserted at this index after any element already there is removed.
                if (BaseGet(index) != null)
                {
                    BaseRemoveAt(index);
                }
                this.LockItem = false;
                BaseAdd(index, value);
            }
        }

        public ELEMENT this[object key]
        {
            get
            {
                return (ELEMENT)BaseGet(key);
            }
            // The value is stored under its own key from GetElementKey, whatever key the indexer
            // was called with.
            set
            {
                if (BaseGet(key) != null)
                {
                    BaseRemove(key);
                }
                this.LockItem = false;
                BaseAdd(value);
            }
        }

        public bool Remove(ELEMENT toRemove)
        {
            // Returns false only when BaseRemove throws, and the exception is swallowed.
            try
            {
                BaseRemove(GetElementKey(toRemove));
                return true;
            }
            catch (System.Exception)
            {
                return false;
            }
        }

        public void Clear()
        {
            BaseClear();
        }

        IEnumerator<ELEMENT> IEnumerable<ELEMENT>.GetEnumerator()
        {
            // All keys are read first, then each element is fetched by key through the indexer
            // above.
            foreach (object key in this.BaseGetAllKeys())
            {
                yield return this[key];
            }
        }
    }
}
