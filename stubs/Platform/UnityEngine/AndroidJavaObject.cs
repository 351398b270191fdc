// Stand-in for Unity's Android bridge: maps each Java class name that the game uses to a small C#
// stand-in under Android/ and calls its members by name.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Android;

namespace UnityEngine
{
    public delegate void AndroidJavaRunnable();

    public class AndroidJavaObject
    {
        private static readonly Dictionary<string, Type> classes = new Dictionary<string, Type>
        {
            { "com.unity3d.player.UnityPlayer", typeof(UnityPlayer) },
            { "java.lang.String", typeof(JavaString) },
            { "android.widget.Toast", typeof(Toast) },
            { "com.example.trand.myapplication.MyAdsController", typeof(MyAdsController) }
        };
        protected readonly Type type;
        private readonly object target;

        public AndroidJavaObject(string className, params object[] args)
        {
            // An unmapped class name throws KeyNotFoundException here; Unity throws
            // AndroidJavaException for an unknown Java class.
            type = classes[className];
            target = Activator.CreateInstance(type, Unwrap(args));
        }

        protected AndroidJavaObject(string className)
        {
            type = classes[className];
        }

        private AndroidJavaObject(object target)
        {
            type = target.GetType();
            this.target = target;
        }

        public void Call(string methodName, params object[] args)
        {
            Invoke(target, methodName, args);
        }

        public T Call<T>(string methodName, params object[] args)
        {
            return Wrap<T>(Invoke(target, methodName, args));
        }

        protected object Invoke(object obj, string methodName, object[] args)
        {
            // Lookup is by name alone, so an overloaded name throws AmbiguousMatchException here;
            // Unity matches the Java overload by argument types.
            return type.GetMethod(methodName).Invoke(obj, Unwrap(args));
        }

        /// <summary>
        /// A Java object handed back to the game comes wrapped, as the bridge does.
        /// </summary>
        protected static T Wrap<T>(object value)
        {
            return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(value) : (T)value;
        }

        private static object[] Unwrap(object[] args)
        {
            return args.Select(a => a is AndroidJavaObject ? ((AndroidJavaObject)a).target : a).ToArray();
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }

        public T GetStatic<T>(string fieldName)
        {
            return Wrap<T>(type.GetField(fieldName).GetValue(null));
        }

        public T CallStatic<T>(string methodName, params object[] args)
        {
            return Wrap<T>(Invoke(null, methodName, args));
        }
    }
}
