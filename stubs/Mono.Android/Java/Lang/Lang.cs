// Stand-in for Mono.Android (not on this host): the java.lang types the app names: runnables, char
// sequences and strings, Math, Runtime and the errors.
using System;

namespace Java.Lang
{
    public partial interface IRunnable
    {
        void Run();
    }

    public partial class Runnable : Object, IRunnable
    {
        readonly Action handler;

        public Runnable(Action handler)
        {
            this.handler = handler;
        }

        public void Run()
        {
            handler?.Invoke();
        }
    }

    public partial interface ICharSequence
    {
    }

    public sealed partial class String : Object, ICharSequence
    {
        readonly string value;

        public String(string value)
        {
            this.value = value;
        }

        public override string ToString()
        {
            return value;
        }

        public override bool Equals(object obj)
        {
            return obj is String other && other.value == value;
        }

        public override int GetHashCode()
        {
            return value?.GetHashCode() ?? 0;
        }
    }
}

namespace Java.Lang
{
    public sealed partial class Math : Object
    {
        public static double Ceil(double d)
        {
            return System.Math.Ceiling(d);
        }

        public static double Floor(double d)
        {
            return System.Math.Floor(d);
        }

        public static long Round(double d)
        {
            // Java gives 0 for NaN and clamps values out of range. Here the cast leaves those
            // inputs to .NET's conversion.
            return (long)System.Math.Floor(d + 0.5);
        }
    }

    /// <summary>A Java class, as the .NET type of its peer; it declares no Java methods on this host.</summary>
    public sealed partial class Class : Object
    {
        readonly System.Type type;

        internal Class(System.Type type)
        {
            this.type = type;
        }

        public Java.Lang.Reflect.Method GetDeclaredMethod(string name, params Class[] parameterTypes)
        {
            // Every lookup fails here, even for a method that the Java class declares.
            throw new NoSuchMethodException(type.FullName + "." + name);
        }
    }

    public partial class NoSuchMethodException : Exception
    {
        public NoSuchMethodException(string message)
            : base(message)
        {
        }
    }
}

namespace Java.Lang.Reflect
{
    public sealed partial class Method : Java.Lang.Object
    {
        public Java.Lang.Object Invoke(Java.Lang.Object receiver, params Java.Lang.Object[] args)
        {
            // Returns null without calling anything, unlike Java's Method.invoke.
            return null;
        }
    }
}

namespace Java.Lang
{
    public partial class Error : Throwable
    {
        public Error(string message)
            : base(message)
        {
        }
    }

    public partial class OutOfMemoryError : Error
    {
        public OutOfMemoryError(string message)
            : base(message)
        {
        }
    }

    /// <summary>The process; Exit ends it as the Java runtime does.</summary>
    public partial class Runtime : Object
    {
        static readonly Runtime runtime = new Runtime();

        public static Runtime GetRuntime()
        {
            return runtime;
        }

        public void Exit(int status)
        {
            System.Environment.Exit(status);
        }
    }
}
