// Stand-in for the UnityScript.Lang runtime (Unity's UnityScript.Lang.dll): only what the game's scripts call.
using System;
using System.Collections;
using System.Globalization;

namespace UnityScript.Lang
{
    // The JavaScript-style untyped list of UnityScript. CollectionBase supplies Count, Clear() and foreach.
    public class Array : CollectionBase
    {
        public Array() { }

        public Array(IEnumerable items)
        {
            if (items != null)
                foreach (object item in items) InnerList.Add(item);
        }

        public int length => InnerList.Count;

        // Reading past the end throws (as a list does); writing past the end grows the list with nulls, as in JavaScript.
        public object this[int index]
        {
            get => InnerList[index];
            set
            {
                while (InnerList.Count <= index) InnerList.Add(null);
                InnerList[index] = value;
            }
        }

        public void Add(object value) { InnerList.Add(value); }

        // Appends; returns the new length.
        public int Push(object value)
        {
            InnerList.Add(value);
            return InnerList.Count;
        }

        // Removes and returns the last item (null when empty).
        public object Pop()
        {
            if (InnerList.Count == 0) return null;
            object last = InnerList[InnerList.Count - 1];
            InnerList.RemoveAt(InnerList.Count - 1);
            return last;
        }

        // Removes and returns the first item (null when empty).
        public object Shift()
        {
            if (InnerList.Count == 0) return null;
            object first = InnerList[0];
            InnerList.RemoveAt(0);
            return first;
        }

        // Inserts the items at the front, keeping their order; returns the new length.
        public int Unshift(object value, params object[] more)
        {
            InnerList.Insert(0, value);
            if (more != null) InnerList.InsertRange(1, more);
            return InnerList.Count;
        }

        // Removes every item equal to value.
        public void Remove(object value)
        {
            for (int i = InnerList.Count - 1; i >= 0; i--)
                if (object.Equals(InnerList[i], value)) InnerList.RemoveAt(i);
        }

        // Sorts in place with Comparer.Default; returns this array.
        public Array Sort()
        {
            InnerList.Sort(Comparer.Default);
            return this;
        }

        // A typed array (e.g. string[]) of the items.
        public System.Array ToBuiltin(Type type) => InnerList.ToArray(type);
    }

    public static class UnityBuiltins
    {
        public static float parseFloat(float value) => value;
        public static float parseFloat(int value) => value;
        public static float parseFloat(string value) => float.Parse(value, CultureInfo.InvariantCulture);
    }

    public static class UnityRuntimeServices
    {
        // The enumerator of an IEnumerable (an empty one for null).
        public static IEnumerator GetEnumerator(object value)
        {
            if (value == null) return new object[0].GetEnumerator();
            if (value is IEnumerable e) return e.GetEnumerator();
            throw new InvalidCastException("Cannot iterate over " + value.GetType());
        }

        // UnityScript calls this after each pass of a for-in loop to write a changed value-type
        // loop variable back into the collection. The game only iterates reference types
        // (UIbuttoninfo, Transform, GameObject), so there is nothing to write back: a no-op.
        public static void Update(IEnumerator enumerator, object value) { }
    }
}
