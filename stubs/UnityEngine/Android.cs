// Stand-in for Unity's Java bridge (AndroidJavaObject, AndroidJavaClass): every call is printed as
// "[Android] Class.method(args)" and not executed. Settings$Secure.getString(resolver, "android_id")
// answers the device id (Engine.DeviceId); other string calls answer "", object calls a new
// AndroidJavaObject, other values their default.
using System;
using System.Linq;
using UnityEngine.Headless;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        internal readonly string className;

        public AndroidJavaObject(string className, params object[] args)
        {
            this.className = className;
            Print("new " + className, args);
        }

        internal AndroidJavaObject(string className, bool silent) { this.className = className; }

        public void Call(string methodName, params object[] args) { Print(className + "." + methodName, args); }

        /// <summary>
        /// Unlike Unity, which invokes the Java method through JNI, nothing runs here: the call is
        /// printed and Answer makes up the value.
        /// </summary>
        public T Call<T>(string methodName, params object[] args)
        {
            Print(className + "." + methodName, args);
            return Answer<T>(methodName);
        }

        public void CallStatic(string methodName, params object[] args) { Print(className + "." + methodName, args); }

        public T CallStatic<T>(string methodName, params object[] args)
        {
            Print(className + "." + methodName, args);
            if (className == "android.provider.Settings$Secure" && methodName == "getString" && args.Length == 2 && "android_id".Equals(args[1]))
            {
                return (T)(object)Engine.DeviceId;
            }
            return Answer<T>(methodName);
        }

        public T GetStatic<T>(string fieldName)
        {
            Print(className + "." + fieldName, null);
            return Answer<T>(fieldName);
        }

        /// <summary>
        /// Does nothing, while Unity's Dispose releases the Java object's reference.
        /// </summary>
        public void Dispose() { }

        public override string ToString() { return className; }

        private static T Answer<T>(string member)
        {
            if (typeof(T) == typeof(string)) return (T)(object)string.Empty;
            if (typeof(AndroidJavaObject).IsAssignableFrom(typeof(T))) return (T)(object)new AndroidJavaObject(member, true);
            return default(T);
        }

        private static void Print(string call, object[] args)
        {
            string list = args == null ? string.Empty : "(" + string.Join(", ", args.Select(a => a is string ? "\"" + a + "\"" : a == null ? "null" : a.ToString())) + ")";
            Console.Out.WriteLine("[Android] " + call + list);
            Console.Out.Flush();
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className, true) { }
    }
}
