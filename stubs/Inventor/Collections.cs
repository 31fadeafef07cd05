// Stand-in for the part of Autodesk Inventor's API that the add-in calls: the host's collections.
// It is not Inventor; it holds what the host's side gives it and lets the add-in's code run.
using System;
using System.Collections;
using System.Collections.Generic;

namespace Inventor
{
    /// <summary>
    /// A collection as the host gives it: counted, indexed from 1 and enumerable.
    /// </summary>
    public class IndexedCollection<T> : IEnumerable
    {
        private readonly List<T> items = new List<T>();

        public IndexedCollection(params T[] items)
        {
            this.items.AddRange(items);
        }

        public int Count => items.Count;

        public T this[int index] => items[index - 1];

        public IEnumerator GetEnumerator() => items.GetEnumerator();

        internal T Add(T item)
        {
            items.Add(item);
            return item;
        }

        internal void Remove(T item) => items.Remove(item);
    }

    /// <summary>
    /// A collection looked up by name. The host holds every entry that is asked for: a name seen
    /// for the first time gets a new entry.
    /// </summary>
    public class NamedCollection<T> : IEnumerable
    {
        private readonly Dictionary<string, T> items = new Dictionary<string, T>();
        private readonly Func<string, T> create;

        internal NamedCollection(Func<string, T> create)
        {
            this.create = create;
        }

        public T this[string name]
        {
            get
            {
                if (!items.TryGetValue(name, out T item))
                {
                    item = create(name);
                    items.Add(name, item);
                }

                return item;
            }
        }

        public IEnumerator GetEnumerator() => items.Values.GetEnumerator();
    }

    public class ObjectsEnumerator : IndexedCollection<object>
    {
        public ObjectsEnumerator(params object[] items) : base(items)
        {
        }
    }

    public class NameValueMap
    {
    }

    public class ObjectCollection
    {
    }
}
