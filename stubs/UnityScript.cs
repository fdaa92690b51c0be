// Replacement for the runtime library of the engine's older script language (UnityScript.Lang and
// Boo.Lang.Runtime), with the members that the scripts converted from it still call.
using System;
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

    public static class UnityBuiltins
    {
        public static float parseFloat(int value) { return value; }
    }

    public static class UnityRuntimeServices
    {
        /// <summary>An enumerator with nothing in it.</summary>
        public static IEnumerator EmptyEnumerator { get { return new object[0].GetEnumerator(); } }
    }
}

namespace Boo.Lang.Runtime
{
    public static class RuntimeServices
    {
        public static bool EqualityOperator(object lhs, object rhs)
        {
            if (lhs is UnityEngine.Object || rhs is UnityEngine.Object) return (lhs as UnityEngine.Object) == (rhs as UnityEngine.Object);
            return Equals(lhs, rhs);
        }

        public static object Coerce(object value, Type toType)
        {
            if (value == null || toType.IsInstanceOfType(value)) return value;
            return Convert.ChangeType(value, toType);
        }
    }
}
