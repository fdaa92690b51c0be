// Replacement for the runtime library of the engine's older script language (UnityScript.Lang),
// with the members that the scripts converted from it still call.
using System.Collections;

namespace UnityScript.Lang
{
    /// <summary>A growable list of any values.</summary>
    public class Array
    {
        readonly ArrayList items = new ArrayList();

        public int length { get { return items.Count; } }

        public object this[int index] { get { return items[index]; } set { items[index] = value; } }

        public int Push(object value) { items.Add(value); return items.Count; }

        public int push(object value) { return Push(value); }

        public object Pop()
        {
            object last = items[items.Count - 1];
            items.RemoveAt(items.Count - 1);
            return last;
        }

        public object Shift()
        {
            object first = items[0];
            items.RemoveAt(0);
            return first;
        }

        public void Remove(object value) { items.Remove(value); }

        public void RemoveAt(int index) { items.RemoveAt(index); }

        public void Reverse() { items.Reverse(); }
    }

    public static class UnityRuntimeServices
    {
        /// <summary>An enumerator with nothing in it.</summary>
        public static IEnumerator EmptyEnumerator { get { return new object[0].GetEnumerator(); } }
    }
}
