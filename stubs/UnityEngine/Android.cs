// Stand-in for the Unity engine (UnityEngine): runs the game's scripts, draws nothing. The Android bridge: calls are printed, nothing runs.
using System;
using System.Globalization;
using System.Linq;

namespace UnityEngine
{
    /// <summary>Stands in for the device: GetStatic hands an object; Call and CallStatic print
    /// "AndroidJavaObject.Call &lt;method&gt;(&lt;args joined by ', '&gt;)" (CallStatic: "AndroidJavaObject.CallStatic ...") to
    /// standard output; Call&lt;T&gt; answers default(T).</summary>
    public class AndroidJavaObject : IDisposable
    {
        public AndroidJavaObject(string className, params object[] args) { this.className = className; }
        internal readonly string className;

        public void Call(string methodName, params object[] args) => Print("Call", methodName, args);
        public T Call<T>(string methodName, params object[] args) { Print("Call", methodName, args); return default; }
        public void CallStatic(string methodName, params object[] args) => Print("CallStatic", methodName, args);
        public T GetStatic<T>(string fieldName) => typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(fieldName) : default;
        public void Dispose() { }

        static void Print(string kind, string methodName, object[] args) =>
            Console.Out.WriteLine("AndroidJavaObject." + kind + " " + methodName + "(" +
                string.Join(", ", (args ?? new object[0]).Select(a => Convert.ToString(a, CultureInfo.InvariantCulture))) + ")");
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
