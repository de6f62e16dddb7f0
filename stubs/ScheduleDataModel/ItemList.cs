// Stand-in for the scheduling host's data model: the common body of its Count/Get(index) lists.
using System.Collections;
using System.Collections.Generic;

namespace ScheduleDataModel
{
    public class ItemList<T> : IEnumerable<T> where T : class
    {
        public readonly List<T> Items = new List<T>();

        public void Add(T item) { Items.Add(item); }

        // An index outside the list gives null, as the library checks the entries it gets.
        protected T Get(int index) { return index >= 0 && index < Items.Count ? Items[index] : null; }

        public IEnumerator<T> GetEnumerator() { return Items.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return Items.GetEnumerator(); }
    }
}
