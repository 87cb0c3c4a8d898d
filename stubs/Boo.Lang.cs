// Stand-in for the Boo runtime (Boo.Lang.dll: Boo.Lang.ICallable and Boo.Lang.Runtime.RuntimeServices): only what the game's scripts call.
using System;
using System.Globalization;

namespace Boo.Lang
{
    // A callable value (UnityScript passes functions as these).
    public interface ICallable
    {
        object Call(object[] args);
    }
}

namespace Boo.Lang.Runtime
{
    // The dynamic operations the UnityScript compiler emitted for untyped values.
    public static class RuntimeServices
    {
        // value converted to type: null stays null, strings by ToString(), numbers/bools/enums by conversion.
        public static object Coerce(object value, Type toType)
        {
            if (value == null || toType == null || toType.IsInstanceOfType(value)) return value;
            if (toType == typeof(string)) return value.ToString();
            if (toType.IsEnum) return Enum.ToObject(toType, Convert.ToInt64(value, CultureInfo.InvariantCulture));
            if (value is IConvertible) return Convert.ChangeType(value, toType, CultureInfo.InvariantCulture);
            throw new InvalidCastException("Cannot coerce " + value.GetType() + " to " + toType);
        }

        // UnityScript's ==: both null → true; numbers by value across types; otherwise the left side's Equals.
        // Against null the other side's own Equals(null) decides, so a destroyed UnityEngine.Object equals null.
        public static bool EqualityOperator(object lhs, object rhs)
        {
            if (lhs == null && rhs == null) return true;
            if (lhs == null) return rhs.Equals(null);
            if (rhs == null) return lhs.Equals(null);
            if (IsNumber(lhs) && IsNumber(rhs))
                return Convert.ToDouble(lhs, CultureInfo.InvariantCulture) == Convert.ToDouble(rhs, CultureInfo.InvariantCulture);
            return object.Equals(lhs, rhs);
        }

        public static string op_Addition(string lhs, string rhs) => lhs + rhs;

        // null → false, bool → itself, numbers → not zero, strings → not empty, anything else → true.
        public static bool ToBool(object value)
        {
            if (value == null) return false;
            if (value is bool b) return b;
            if (IsNumber(value)) return Convert.ToDouble(value, CultureInfo.InvariantCulture) != 0.0;
            if (value is string s) return s.Length != 0;
            return true;
        }

        // Numbers, numeric strings and bools as an int (null → 0).
        public static int UnboxInt32(object value) => Convert.ToInt32(value, CultureInfo.InvariantCulture);

        static bool IsNumber(object o) =>
            o is int || o is float || o is double || o is long || o is short || o is byte
            || o is sbyte || o is ushort || o is uint || o is ulong || o is decimal;
    }
}
