using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace XamlForms.Tests
{
    /// <summary>
    /// Starts Forms as the launcher does (Forms.Init with an activity) once for all the tests.
    /// </summary>
    public static class FormsHost
    {
        private static readonly object initLock = new object();

        public static void Init()
        {
            lock (initLock)
            {
                if (!Forms.IsInitialized)
                    Forms.Init(new Android.App.Activity(), null);
            }
        }
    }

    /// <summary>
    /// An implementation of an interface whose members do nothing and answer defaults (completed
    /// tasks for async members).
    /// </summary>
    public class Recorder<T> : DispatchProxy where T : class
    {
        public static T Create(out Recorder<T> recorder)
        {
            var proxy = DispatchProxy.Create<T, Recorder<T>>();
            recorder = (Recorder<T>)(object)proxy;
            return proxy;
        }

        protected override object Invoke(MethodInfo targetMethod, object[] args)
        {
            return DefaultOf(targetMethod.ReturnType);
        }

        private static object DefaultOf(Type type)
        {
            if (type == typeof(void))
                return null;
            if (type == typeof(Task))
                return Task.CompletedTask;
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Task<>))
            {
                var result = type.GetGenericArguments()[0];
                return typeof(Task).GetMethod(nameof(Task.FromResult)).MakeGenericMethod(result).Invoke(null, new[] { DefaultValue(result) });
            }
            return DefaultValue(type);
        }

        private static object DefaultValue(Type type) => type.IsValueType ? Activator.CreateInstance(type) : null;
    }
}
