// Stand-in for Boo.Lang.Runtime.RuntimeServices: the equality and string-addition helpers the compiled UnityScript calls.
using System;

namespace Boo.Lang.Runtime
{
    public static class RuntimeServices
    {
        public static bool EqualityOperator(object lhs, object rhs)
        {
            if (ReferenceEquals(lhs, rhs)) return true;
            if (lhs is UnityEngine.Object || rhs is UnityEngine.Object) return lhs is UnityEngine.Object ? lhs.Equals(rhs) : rhs.Equals(lhs);
            if (lhs == null || rhs == null) return false;
            if (IsNumber(lhs) && IsNumber(rhs)) return Convert.ToDouble(lhs) == Convert.ToDouble(rhs);
            return lhs.Equals(rhs);
        }
        static bool IsNumber(object o) { return o is int || o is long || o is float || o is double || o is short || o is byte || o is uint || o is ulong || o is decimal; }

        public static bool op_Equality(Array lhs, Array rhs)
        {
            if (ReferenceEquals(lhs, rhs)) return true;
            if (lhs == null || rhs == null || lhs.Length != rhs.Length) return false;
            for (int i = 0; i < lhs.Length; i++) if (!EqualityOperator(lhs.GetValue(i), rhs.GetValue(i))) return false;
            return true;
        }

        public static string op_Addition(string lhs, string rhs) { return lhs + rhs; }
        public static string op_Addition(string lhs, object rhs) { return lhs + rhs; }
        public static string op_Addition(object lhs, string rhs) { return lhs + rhs; }
    }
}
