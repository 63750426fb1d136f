// Stand-in for the game engine's Android bridge (UnityEngine.AndroidJavaObject / AndroidJavaClass):
// there is no device here, so each call is only logged and recorded in AndroidJavaObject.Calls,
// the list of what would have reached the device.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    // One call that reached the (absent) device.
    public sealed class AndroidJavaCall
    {
        public string ClassName { get; }
        public string Method { get; }
        public object[] Args { get; }

        public AndroidJavaCall(string className, string method, object[] args)
        {
            ClassName = className;
            Method = method;
            Args = args;
        }

        public override string ToString()
        {
            return "AndroidJava " + ClassName + "." + Method + "(" + string.Join(", ", Args.Select(Format)) + ")";
        }

        internal static string Format(object a)
        {
            if (a == null) return "null";
            if (a is AndroidJavaObject o) return o.ClassName;
            if (a is IEnumerable e && !(a is string)) return string.Join(",", e.Cast<object>().Select(Format));
            return a.ToString();
        }
    }

    public class AndroidJavaObject
    {
        // Every call, in order; lock on the list to read it while calls may come in.
        public static readonly List<AndroidJavaCall> Calls = new List<AndroidJavaCall>();

        public string ClassName { get; }

        public AndroidJavaObject(string className, params object[] args)
        {
            ClassName = className;
            Record("<init>", args);
        }

        // An object handed out by the bridge itself (e.g. a static field), not constructed by a caller.
        internal AndroidJavaObject(string className, bool fromBridge)
        {
            ClassName = className;
        }

        public void Call(string methodName, params object[] args)
        {
            Record(methodName, args);
        }

        public T GetStatic<T>(string fieldName)
        {
            Record("GetStatic", new object[] { fieldName });
            if (typeof(T) == typeof(AndroidJavaObject))
                return (T)(object)new AndroidJavaObject(fieldName, true);
            return default(T);
        }

        protected void Record(string method, object[] args)
        {
            // Copy the arguments (and arrays among them) as they were at the call.
            object[] copy = (args ?? new object[0]).Select(a => a is System.Array arr ? arr.Clone() : a).ToArray();
            var call = new AndroidJavaCall(ClassName, method, copy);
            lock (Calls) Calls.Add(call);
            Debug.Log(call.ToString());
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }
    }
}
