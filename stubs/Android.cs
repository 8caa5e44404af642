// Stand-in for Unity's Android bridge: no Android here; each call is printed and objects are handed back so the code runs on.
using System;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        protected string className;

        public AndroidJavaObject(string className, params object[] args)
        {
            this.className = className;
            Console.WriteLine("[android] new " + className + "(" + Join(args) + ")");
        }

        // Quiet constructor for handed-back objects and classes.
        protected AndroidJavaObject(string className, bool quiet)
        {
            this.className = className;
        }

        public void Call(string method, params object[] args)
        {
            Print(method, args);
        }

        public T Call<T>(string method, params object[] args)
        {
            Print(method, args);
            return Result<T>(method);
        }

        public T CallStatic<T>(string method, params object[] args)
        {
            Print(method, args);
            return Result<T>(method);
        }

        public override string ToString()
        {
            return className;
        }

        protected void Print(string member, object[] args)
        {
            string call = className + "." + member;
            if (args != null)
            {
                call += "(" + Join(args) + ")";
            }
            Console.WriteLine("[android] " + call);
        }

        protected T Result<T>(string member)
        {
            if (typeof(T).IsAssignableFrom(typeof(AndroidJavaObject)))
            {
                return (T)(object)new AndroidJavaObject(className + "." + member, true);
            }
            // Any other result is default here (0, false or null) rather than the Java method's or
            // field's value that Unity returns.
            return default(T);
        }

        static string Join(object[] args)
        {
            return args == null ? "" : string.Join(", ", args);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className, true)
        {
            Console.WriteLine("[android] class " + className);
        }

        public T GetStatic<T>(string field)
        {
            Print(field, null);
            return Result<T>(field);
        }
    }
}
