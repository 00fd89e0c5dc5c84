// Stand-in for Unity's Android Java bridge (UnityEngine): there is no Java VM here. Each call is
// recorded in Engine.JavaCalls; a call that wants a value gets the type's empty value. The host or a
// test plays the Java side by calling a proxy's methods through AndroidJavaProxy.Invoke.
using System;
using System.Linq;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        readonly string className;

        public AndroidJavaObject(string className, params object[] args)
        {
            this.className = className;
            if (GetType() == typeof(AndroidJavaObject)) Record("new", args);
        }

        protected void Record(string method, object[] args) =>
            Engine.JavaCalls.Add(className + "." + method + "(" + string.Join(", ", args) + ")");

        public void Call(string methodName, params object[] args) => Record(methodName, args);
        public void Dispose() => Record("dispose", new object[0]);
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }

        public void CallStatic(string methodName, params object[] args) => Record(methodName, args);

        public T CallStatic<T>(string methodName, params object[] args)
        {
            Record(methodName, args);
            return default(T);
        }
    }

    public class AndroidJavaProxy
    {
        public AndroidJavaProxy(string javaInterface) { }

        /// <summary>What Java does to call the C# side: the method of that name with those arguments.</summary>
        public virtual object Invoke(string methodName, object[] args) =>
            GetType().GetMethods().First(m => m.Name == methodName && m.GetParameters().Length == args.Length).Invoke(this, args);
    }
}
