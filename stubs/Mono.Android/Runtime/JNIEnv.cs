// Stand-in for Mono.Android (not on this host): Android.Runtime.JNIEnv, the JNI calls of bound code,
// served by the stand-in VM (Java.Interop.JniVM).
using System;
using Java.Interop;

namespace Android.Runtime {

	public static unsafe partial class JNIEnv {

		public static IntPtr StartCreateInstance (string jniClassName, string signature, params JValue [] constructorParameters)
		{
			fixed (JValue* args = constructorParameters)
				return JniVM.NewObject (jniClassName, signature, (JniArgumentValue*) args);
		}

		/// <summary>
		/// Empty here, because StartCreateInstance already builds the object. In Mono.Android this
		/// call runs the constructor on the allocated instance.
		/// </summary>
		public static void FinishCreateInstance (IntPtr instance, string signature, params JValue [] constructorParameters)
		{
		}

		public static IntPtr NewString (string text)
		{
			return JniVM.NewRef (text);
		}

		public static string GetString (IntPtr value, JniHandleOwnership transfer)
		{
			var text = (string) JniVM.Target (value);
			JniVM.Release (value, transfer);
			return text;
		}

		public static IntPtr NewArray<T> (T [] array)
		{
			return JniVM.NewRef (array?.Clone ());
		}

		public static Array GetArray (IntPtr array_ptr, JniHandleOwnership transfer, Type element_type)
		{
			var source = (Array) JniVM.Target (array_ptr);
			Array copy = null;
			if (source != null) {
				copy = Array.CreateInstance (element_type, source.Length);
				Array.Copy (source, copy, source.Length);
			}
			JniVM.Release (array_ptr, transfer);
			return copy;
		}

		public static void CopyArray (IntPtr src, Array dest)
		{
			var source = (Array) JniVM.Target (src);
			Array.Copy (source, dest, Math.Min (source.Length, dest.Length));
		}

		public static void CopyArray (Array src, IntPtr dest)
		{
			var target = (Array) JniVM.Target (dest);
			Array.Copy (src, target, Math.Min (src.Length, target.Length));
		}

		public static IntPtr ToLocalJniHandle (IJavaObject value)
		{
			return value == null ? IntPtr.Zero : JniVM.NewRef (JniVM.Target (value.Handle));
		}

		public static IntPtr NewGlobalRef (IntPtr jobject)
		{
			return JniVM.NewRef (JniVM.Target (jobject));
		}

		public static void DeleteGlobalRef (IntPtr jobject)
		{
			JniVM.DeleteRef (jobject);
		}

		public static void DeleteLocalRef (IntPtr jobject)
		{
			JniVM.DeleteRef (jobject);
		}

		public static IntPtr GetObjectClass (IntPtr jobject)
		{
			return JniVM.NewRef (JniVM.Target (JniVM.ClassRef (JniVM.ClassName (JniVM.Target (jobject)))));
		}

		public static string GetClassNameFromInstance (IntPtr jobject)
		{
			return JniVM.ClassName (JniVM.Target (jobject)).Replace ('/', '.');
		}

		public static bool IsInstanceOf (IntPtr obj, IntPtr clazz)
		{
			return JniVM.IsInstanceOf (JniVM.Target (obj), ((JniVM.JavaClass) JniVM.Target (clazz)).Name);
		}

		public static IntPtr GetMethodID (IntPtr kls, string name, string signature)
		{
			// The class handle is ignored here. JNI looks the method up on that class and fails
			// when the class does not declare it.
			return JniVM.MethodRef (name, signature);
		}

		public static void CallVoidMethod (IntPtr jobject, IntPtr jmethod)
		{
			JniVM.CallVirtual (jobject, jmethod, null);
		}

		public static void CallVoidMethod (IntPtr jobject, IntPtr jmethod, JValue* parms)
		{
			JniVM.CallVirtual (jobject, jmethod, (JniArgumentValue*) parms);
		}
	}
}
