// Stand-in for Unity's Java bridge and the Android activity behind it with its channel ad SDKs,
// which are not rebuilt here: each call is written to the record, and answered from
// Engine.Answers by method name, else with a new object or the type's default.
using System;
using System.Linq;

namespace UnityEngine
{
    public delegate void AndroidJavaRunnable();

    public class AndroidJavaObject : IDisposable
    {
        readonly string name;

        public AndroidJavaObject(string name) => this.name = name;

        public void Call(string methodName, params object[] args) => Answer<object>(methodName, args);
        public T Call<T>(string methodName, params object[] args) => Answer<T>(methodName, args);
        public T CallStatic<T>(string methodName, params object[] args) => Answer<T>(methodName, args);
        public T GetStatic<T>(string fieldName) => Answer<T>(fieldName, null);

        T Answer<T>(string member, object[] args)
        {
            var shown = args?.Select(a => a is string[] s ? "[" + string.Join(", ", s) + "]" : a);
            Engine.Write($"java: {name}.{member}" + (args == null ? "" : $"({string.Join(", ", shown)})"));
            if (member == "runOnUiThread") ((AndroidJavaRunnable)args[0])();
            if (Engine.Answers.TryGetValue(member, out var answer)) return (T)answer;
            return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(member) : default;
        }

        public override string ToString() => name;

        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
