// Stand-in for the Java VM behind JNI (part of the Mono.Android stand-in; there is no Java VM on this
// host). A JNI handle is a GCHandle to the Java-side object: a managed peer of a class no stand-in
// implements stands for its own Java object; strings, arrays, lists and maps are held as .NET ones;
// the Java classes of a library that a stand-in provides are plain .NET classes under the Java name
// (package as namespace, '$' as nesting, Java member names), found among the app's assemblies.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Android.Runtime;

namespace Java.Interop {

	static unsafe partial class JniVM {

		internal sealed class JavaClass {
			internal string Name;
		}

		sealed class JavaMethod {
			internal string Name;
			internal string Signature;
		}

		// What a new Java object is when no stand-in Java class makes it: the peer then stands for itself.
		internal static readonly object NewPeer = new object ();

		static readonly Dictionary<string, IntPtr> classRefs = new Dictionary<string, IntPtr> ();
		static readonly Dictionary<string, IntPtr> methodRefs = new Dictionary<string, IntPtr> ();
		static readonly Dictionary<string, Type> javaClasses = new Dictionary<string, Type> ();
		static readonly Dictionary<Assembly, ILookup<string, Type>> boundTypes = new Dictionary<Assembly, ILookup<string, Type>> ();
		static readonly ConditionalWeakTable<object, WeakReference<Java.Lang.Object>> peers = new ConditionalWeakTable<object, WeakReference<Java.Lang.Object>> ();
		static bool libraries_loaded;

		internal static IntPtr NewRef (object value, GCHandleType type = GCHandleType.Normal)
		{
			return value == null ? IntPtr.Zero : GCHandle.ToIntPtr (GCHandle.Alloc (value, type));
		}

		internal static object Target (IntPtr handle)
		{
			return handle == IntPtr.Zero ? null : GCHandle.FromIntPtr (handle).Target;
		}

		internal static void DeleteRef (IntPtr handle)
		{
			if (handle != IntPtr.Zero)
				GCHandle.FromIntPtr (handle).Free ();
		}

		internal static void Release (IntPtr handle, JniHandleOwnership transfer)
		{
			if (transfer != JniHandleOwnership.DoNotTransfer)
				DeleteRef (handle);
		}

		/// <summary>
		/// Every name gets a handle, even one that no class has, where JNI's FindClass returns null
		/// and throws NoClassDefFoundError for an unknown class.
		/// </summary>
		internal static IntPtr ClassRef (string name)
		{
			lock (classRefs) {
				if (!classRefs.TryGetValue (name, out var handle))
					classRefs [name] = handle = NewRef (new JavaClass { Name = name });
				return handle;
			}
		}

		/// <summary>
		/// Handles are keyed by name and signature alone, made for any pair and shared by all
		/// classes, while JNI's GetMethodID ties an id to one class and throws NoSuchMethodError
		/// when that class lacks the method.
		/// </summary>
		internal static IntPtr MethodRef (string name, string signature)
		{
			lock (methodRefs) {
				if (!methodRefs.TryGetValue (name + signature, out var handle))
					methodRefs [name + signature] = handle = NewRef (new JavaMethod { Name = name, Signature = signature });
				return handle;
			}
		}

		// The Java names of an object's class, its superclasses and its interfaces, most derived first.
		static IEnumerable<string> ClassNames (object target)
		{
			if (target is string)
				yield return "java/lang/String";
			var types = new List<Type> ();
			for (var type = target.GetType (); type != typeof (object); type = type.BaseType)
				types.Add (type);
			types.AddRange (target.GetType ().GetInterfaces ());
			foreach (var type in types) {
				var name = target is Java.Lang.Object ? type.GetCustomAttribute<RegisterAttribute> (false)?.Name : JavaName (type);
				if (name != null)
					yield return name;
			}
			yield return "java/lang/Object";
		}

		static string JavaName (Type type)
		{
			return type.FullName.Replace ('.', '/').Replace ('+', '$');
		}

		internal static string ClassName (object target)
		{
			return ClassNames (target).First ();
		}

		internal static bool IsInstanceOf (object target, string className)
		{
			return target != null && ClassNames (target).Contains (className);
		}

		// The stand-in Java class of that name, looked for in the loaded assemblies and, once, in every
		// assembly of the app's folder (its class path).
		internal static Type FindClass (string jniName)
		{
			lock (javaClasses) {
				if (javaClasses.TryGetValue (jniName, out var type))
					return type;
				var name = jniName.Replace ('/', '.').Replace ('$', '+');
				type = Search (name);
				if (type == null && !libraries_loaded) {
					libraries_loaded = true;
					foreach (var path in Directory.GetFiles (AppContext.BaseDirectory, "*.dll")) {
						try {
							Assembly.Load (AssemblyName.GetAssemblyName (path));
						} catch (Exception e) when (e is BadImageFormatException || e is IOException) {
						}
					}
					type = Search (name);
				}
				return javaClasses [jniName] = type;
			}
		}

		static Type Search (string name)
		{
			foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies ()) {
				var type = assembly.GetType (name);
				if (type != null)
					return type;
			}
			return null;
		}

		internal static IntPtr NewObject (string className, string signature, JniArgumentValue* args)
		{
			var type = FindClass (className);
			var parameters = Parameters (signature);
			var constructor = type == null || type.IsAbstract ? null : type.GetConstructors ().FirstOrDefault (c => Matches (c.GetParameters (), parameters));
			if (constructor == null)
				return NewRef (NewPeer);
			return NewRef (constructor.Invoke (BindingFlags.DoNotWrapExceptions, null, Arguments (parameters, args), null));
		}

		// A call from bound code to the Java method behind it ("name.(args)result").
		internal static object Call (IJavaObject self, string encodedMember, JniArgumentValue* args)
		{
			var target = Target (self.Handle);
			// A peer that stands for its own Java object has nothing here to run, so the call
			// gives null instead of running a Java method.
			if (target == null || target is Java.Lang.Object)
				return null;
			int dot = encodedMember.IndexOf ('.');
			return CallMethod (target.GetType (), target, encodedMember.Substring (0, dot), encodedMember.Substring (dot + 1), args);
		}

		internal static object CallStatic (string className, string encodedMember, JniArgumentValue* args)
		{
			var type = FindClass (className);
			if (type == null)
				return null;
			int dot = encodedMember.IndexOf ('.');
			return CallMethod (type, null, encodedMember.Substring (0, dot), encodedMember.Substring (dot + 1), args);
		}

		static object CallMethod (Type type, object self, string name, string signature, JniArgumentValue* args)
		{
			var parameters = Parameters (signature);
			var flags = BindingFlags.Public | BindingFlags.FlattenHierarchy | (self == null ? BindingFlags.Static : BindingFlags.Instance);
			var method = type.GetMethods (flags).FirstOrDefault (m => m.Name == name && Matches (m.GetParameters (), parameters));
			// When no public method matches, the result is null, where JNI's GetMethodID would
			// fail with NoSuchMethodError.
			return method?.Invoke (self, BindingFlags.DoNotWrapExceptions, null, Arguments (parameters, args), null);
		}

		internal static object GetField (object target, string encodedMember)
		{
			if (target == null || target is Java.Lang.Object)
				return null;
			return Field (target.GetType (), encodedMember, BindingFlags.Instance)?.GetValue (target);
		}

		internal static void SetField (object target, string encodedMember, object value)
		{
			if (target != null && !(target is Java.Lang.Object))
				Field (target.GetType (), encodedMember, BindingFlags.Instance)?.SetValue (target, value);
		}

		internal static object GetStaticField (string className, string encodedMember)
		{
			var type = FindClass (className);
			return type == null ? null : Field (type, encodedMember, BindingFlags.Static)?.GetValue (null);
		}

		static FieldInfo Field (Type type, string encodedMember, BindingFlags flags)
		{
			// Only the name before the dot is used and the type after it is ignored, while JNI's
			// GetFieldID needs both name and type to match.
			return type.GetField (encodedMember.Substring (0, encodedMember.IndexOf ('.')), flags | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.FlattenHierarchy);
		}

		// A call made from the Java side: a managed peer gets it through the connector named by the
		// [Register] of the member (the binding's n_ callback), a stand-in Java object directly.
		internal static object CallVirtual (IntPtr jobject, IntPtr jmethod, JniArgumentValue* args)
		{
			var target = Target (jobject);
			var method = (JavaMethod) Target (jmethod);
			if (target is Java.Lang.Object peer)
				return CallManaged (peer, jobject, method.Name, method.Signature, args);
			return target == null ? null : CallMethod (target.GetType (), target, method.Name, method.Signature, args);
		}

		static object CallManaged (Java.Lang.Object peer, IntPtr self, string name, string signature, JniArgumentValue* args)
		{
			var methods = new List<MethodInfo> ();
			for (var type = peer.GetType (); type != null; type = type.BaseType)
				methods.AddRange (type.GetMethods (BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic));
			foreach (var type in peer.GetType ().GetInterfaces ())
				methods.AddRange (type.GetMethods ());
			foreach (var method in methods) {
				var register = method.GetCustomAttribute<RegisterAttribute> (false);
				if (register == null || register.Name != name || register.Signature != signature || string.IsNullOrEmpty (register.Connector))
					continue;
				var connector = register.Connector.Split (new [] { ':' }, 2);
				var declaring = connector.Length > 1 ? Type.GetType (connector [1], true) : method.DeclaringType;
				var handler = (Delegate) declaring.GetMethod (connector [0], BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).Invoke (null, null);
				var parameters = Parameters (signature);
				var values = new object [parameters.Count + 2];
				values [0] = IntPtr.Zero;
				values [1] = self;
				for (int i = 0; i < parameters.Count; i++)
					values [i + 2] = parameters [i] [0] == 'L' || parameters [i] [0] == '[' ? args [i].l : Arguments (parameters.GetRange (i, 1), args + i) [0];
				return handler.Method.Invoke (handler.Target, BindingFlags.DoNotWrapExceptions, null, values, null);
			}
			return null;
		}

		// The managed peer of a Java object: the object itself when it is one, else the one bound to it,
		// else a new one of the bound type of its Java class (or the invoker of the type asked for).
		internal static Java.Lang.Object GetPeer (object target, Type type, IntPtr handle)
		{
			if (target is Java.Lang.Object self)
				return self;
			if (peers.TryGetValue (target, out var weak) && weak.TryGetTarget (out var peer) && peer.Handle != IntPtr.Zero)
				return peer;
			return (Java.Lang.Object) Activator.CreateInstance (PeerType (target, type), BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new object [] { handle, JniHandleOwnership.DoNotTransfer }, null);
		}

		internal static IntPtr Bind (object target, Java.Lang.Object peer)
		{
			peers.AddOrUpdate (target, new WeakReference<Java.Lang.Object> (peer));
			return NewRef (target);
		}

		static Type PeerType (object target, Type type)
		{
			ILookup<string, Type> bound;
			lock (boundTypes) {
				if (!boundTypes.TryGetValue (type.Assembly, out bound))
					boundTypes [type.Assembly] = bound = type.Assembly.GetTypes ()
						.Where (t => !t.IsAbstract && typeof (Java.Lang.Object).IsAssignableFrom (t) && t.IsDefined (typeof (RegisterAttribute), false))
						.ToLookup (t => t.GetCustomAttribute<RegisterAttribute> (false).Name);
			}
			foreach (var name in ClassNames (target)) {
				var peerType = bound [name].FirstOrDefault (type.IsAssignableFrom);
				if (peerType != null)
					return peerType;
			}
			if (!type.IsInterface && !type.IsAbstract)
				return type;
			var invoker = type.IsInterface ? type.GetCustomAttribute<RegisterAttribute> (false)?.Connector : null;
			return type.Assembly.GetType (string.IsNullOrEmpty (invoker) ? type.FullName + "Invoker" : invoker, true);
		}

		// The JNI types of a signature's parameters, e.g. "([ILorg/x/Y;F)V" gives "[I", "Lorg/x/Y;", "F".
		static List<string> Parameters (string signature)
		{
			var list = new List<string> ();
			for (int i = 1; signature [i] != ')';) {
				int start = i;
				while (signature [i] == '[')
					i++;
				i = signature [i] == 'L' ? signature.IndexOf (';', i) + 1 : i + 1;
				list.Add (signature.Substring (start, i - start));
			}
			return list;
		}

		static Type Primitive (char type)
		{
			switch (type) {
			case 'Z': return typeof (bool);
			case 'B': return typeof (sbyte);
			case 'C': return typeof (char);
			case 'S': return typeof (short);
			case 'I': return typeof (int);
			case 'J': return typeof (long);
			case 'F': return typeof (float);
			case 'D': return typeof (double);
			default: return null;
			}
		}

		static bool Matches (ParameterInfo [] parameters, List<string> types)
		{
			return parameters.Length == types.Count && parameters.Select ((p, i) => Matches (types [i], p.ParameterType)).All (m => m);
		}

		static bool Matches (string jniType, Type type)
		{
			if (jniType [0] == '[')
				return type.IsArray && Matches (jniType.Substring (1), type.GetElementType ());
			// Every class descriptor but String matches any reference type, so the first overload
			// in reflection order wins, where Java matches the exact class.
			if (jniType [0] == 'L')
				return !type.IsValueType && (jniType == "Ljava/lang/String;") == (type == typeof (string));
			return type == Primitive (jniType [0]);
		}

		static object [] Arguments (List<string> types, JniArgumentValue* args)
		{
			var values = new object [types.Count];
			for (int i = 0; i < types.Count; i++) {
				switch (types [i] [0]) {
				case 'Z': values [i] = args [i].z; break;
				case 'B': values [i] = args [i].b; break;
				case 'C': values [i] = args [i].c; break;
				case 'S': values [i] = args [i].s; break;
				case 'I': values [i] = args [i].i; break;
				case 'J': values [i] = args [i].j; break;
				case 'F': values [i] = args [i].f; break;
				case 'D': values [i] = args [i].d; break;
				default: values [i] = Target (args [i].l); break;
				}
			}
			return values;
		}
	}
}
