/*
 * Holds a list of kitchen items that several threads can add to, remove from and read. Every
 * access to the list runs under one private lock object, and readers get a copied snapshot rather
 * than the live list.
 */
namespace Renrotec.KitchenEngine.QSRAdapter
{
    using System.Collections.Generic;
    using Renrotec.QSRLibrary.Data;


    public class KitchenItemCollection
    {
        List<KitchenItem> list = new List<KitchenItem>();

        object key = new object();

        public void Add(KitchenItem item)
        {
            lock (key)
            {
                this.list.Add(item);
            }

        }

        public void Add(List<KitchenItem> items)
        {
            lock (key)
            {
                this.list.AddRange(items);
            }
        }

        public void Remove(KitchenItem item)
        {
            lock (key)
            {
                // Only the first equal entry is removed, so an item added twice is still present
                // once afterwards.
                if (this.list.Contains(item))
                {
                    this.list.Remove(item);
                }
            }
        }

        public void Remove(List<KitchenItem> items)
        {
            lock (key)
            {
                foreach (KitchenItem item in items)
                {
                    if (this.list.Contains(item))
                    {
                        this.list.Remove(item);
                    }
                }
            }
        }

        public List<KitchenItem> Content
        {
            get
            {
                // The copy is filled under the lock and returned after the lock is released, so
                // callers can enumerate or change it while other threads keep adding and removing.
                var cloneList = new List<KitchenItem>();
                lock (key)
                {
                    cloneList.AddRange(this.list);
                }

                return cloneList;
            }
        }

        public int Count
        {
            get
            {
                lock (key)
                {
                    return this.list.Count;
                }
            }
        }
    }
}
