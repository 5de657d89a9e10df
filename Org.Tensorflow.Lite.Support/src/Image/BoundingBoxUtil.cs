/*
 * Exposes a Java static bounding-box conversion routine and its two Java enums to C# through JNI.
 * Convert packs a TensorBuffer, an int index array, an axis, a Type and a CoordinateType value,
 * and an image height and width into a stack-allocated argument block. It then calls the Java
 * static method and wraps the returned java.util.List as an IList of RectF. The nested Type and
 * CoordinateType classes read their constants from Java static fields on every property access,
 * and offer name lookup (ValueOf) and enumeration (Values) by calling back into Java. Each class
 * resolves its Java class through its own static JniPeerMembers instance.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Org.Tensorflow.Lite.Support.Image
{

	// Metadata.xml XPath class reference: path="/api/package[@name='org.tensorflow.lite.support.image']/class[@name='BoundingBoxUtil']"
	[global::Android.Runtime.Register ("org/tensorflow/lite/support/image/BoundingBoxUtil", DoNotGenerateAcw=true)]
	public sealed class BoundingBoxUtil : global::Java.Lang.Object {

		/// <summary>
		/// Caches the JNI class reference and the method and field lookups for the Java class.
		/// Every static call below goes through it, so the class name string must match the
		/// Register attribute or lookups fail at run time.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("org/tensorflow/lite/support/image/BoundingBoxUtil", typeof (BoundingBoxUtil));

		/// <summary>
		/// Raw JNI handle of the Java class. It is declared with new to hide the inherited
		/// class_ref, so lookups for this type get BoundingBoxUtil and not the base class.
		/// </summary>
		internal static new IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		/// <summary>
		/// Hands the runtime this class's member cache so member lookups resolve against the
		/// BoundingBoxUtil Java class. It is hidden from the debugger and from IntelliSense.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// Together with ThresholdType, lets the runtime tell whether an instance is exactly this
		/// managed type or a subclass when it chooses how to dispatch a Java call.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Used by the runtime to wrap an existing Java reference. transfer says whether the
		/// wrapper takes ownership of that reference.
		/// </summary>
		internal BoundingBoxUtil (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='org.tensorflow.lite.support.image']/class[@name='BoundingBoxUtil']/method[@name='convert' and count(parameter)=7 and parameter[1][@type='org.tensorflow.lite.support.tensorbuffer.TensorBuffer'] and parameter[2][@type='int[]'] and parameter[3][@type='int'] and parameter[4][@type='org.tensorflow.lite.support.image.BoundingBoxUtil.Type'] and parameter[5][@type='org.tensorflow.lite.support.image.BoundingBoxUtil.CoordinateType'] and parameter[6][@type='int'] and parameter[7][@type='int']]"
		[Register ("convert", "(Lorg/tensorflow/lite/support/tensorbuffer/TensorBuffer;[IILorg/tensorflow/lite/support/image/BoundingBoxUtil$Type;Lorg/tensorflow/lite/support/image/BoundingBoxUtil$CoordinateType;II)Ljava/util/List;", "")]
		public static unsafe global::System.Collections.Generic.IList<global::Android.Graphics.RectF> Convert (global::Org.Tensorflow.Lite.Support.Tensorbuffer.TensorBuffer tensor, int[] valueIndex, int boundingBoxAxis, global::Org.Tensorflow.Lite.Support.Image.BoundingBoxUtil.Type type, global::Org.Tensorflow.Lite.Support.Image.BoundingBoxUtil.CoordinateType coordinateType, int height, int width)
		{
			// Copies valueIndex into a new Java int[]. The finally block relies on this handle to
			// copy results back and free the reference.
			IntPtr native_valueIndex = JNIEnv.NewArray (valueIndex);
			try {
				// Seven slots whose order must match the JNI signature: tensor, index array, axis,
				// type, coordinate type, height, width. A null object argument is passed as
				// IntPtr.Zero, which Java sees as null.
				JniArgumentValue* __args = stackalloc JniArgumentValue [7];
				__args [0] = new JniArgumentValue ((tensor == null) ? IntPtr.Zero : ((global::Java.Lang.Object) tensor).Handle);
				__args [1] = new JniArgumentValue (native_valueIndex);
				__args [2] = new JniArgumentValue (boundingBoxAxis);
				__args [3] = new JniArgumentValue ((type == null) ? IntPtr.Zero : ((global::Java.Lang.Object) type).Handle);
				__args [4] = new JniArgumentValue ((coordinateType == null) ? IntPtr.Zero : ((global::Java.Lang.Object) coordinateType).Handle);
				__args [5] = new JniArgumentValue (height);
				__args [6] = new JniArgumentValue (width);
				// The lookup key is the method name joined to its JNI signature. Any mismatch with
				// the Java declaration makes the call fail at run time, not at build time.
				var __rm = _members.StaticMethods.InvokeObjectMethod ("convert.(Lorg/tensorflow/lite/support/tensorbuffer/TensorBuffer;[IILorg/tensorflow/lite/support/image/BoundingBoxUtil$Type;Lorg/tensorflow/lite/support/image/BoundingBoxUtil$CoordinateType;II)Ljava/util/List;", __args);
				// FromJniHandle takes over the local reference of the returned list, so it is not
				// deleted here.
				return global::Android.Runtime.JavaList<global::Android.Graphics.RectF>.FromJniHandle (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				// Copies the Java array back into valueIndex so any writes made on the Java side
				// reach the caller, then frees the local reference. This runs even if the Java
				// call throws, and is skipped when valueIndex is null.
				if (valueIndex != null) {
					JNIEnv.CopyArray (native_valueIndex, valueIndex);
					JNIEnv.DeleteLocalRef (native_valueIndex);
				}
				// Keeps the managed wrappers reachable until the Java call has returned. Without
				// this, a collection during the call could finalize them and release handles Java
				// is still using.
				GC.KeepAlive (tensor);
				GC.KeepAlive (valueIndex);
				GC.KeepAlive (type);
				GC.KeepAlive (coordinateType);
			}
		}

		// Metadata.xml XPath class reference: path="/api/package[@name='org.tensorflow.lite.support.image']/class[@name='BoundingBoxUtil.CoordinateType']"
		[global::Android.Runtime.Register ("org/tensorflow/lite/support/image/BoundingBoxUtil$CoordinateType", DoNotGenerateAcw=true)]
		public sealed class CoordinateType : global::Java.Lang.Enum {

			/// <summary>
			/// Each read fetches the Java static field PIXEL and wraps it, taking over the local
			/// reference. No managed copy is cached in this class.
			/// </summary>
			[Register ("PIXEL")]
			public static global::Org.Tensorflow.Lite.Support.Image.BoundingBoxUtil.CoordinateType Pixel {
				get {
					return global::Java.Lang.Object.GetObject<global::Org.Tensorflow.Lite.Support.Image.BoundingBoxUtil.CoordinateType> (_members.StaticFields.GetObjectValue ("PIXEL.Lorg/tensorflow/lite/support/image/BoundingBoxUtil$CoordinateType;").Handle, JniHandleOwnership.TransferLocalRef);
				}
			}

			/// <summary>
			/// Same field-fetch pattern as Pixel, for the Java constant RATIO.
			/// </summary>
			[Register ("RATIO")]
			public static global::Org.Tensorflow.Lite.Support.Image.BoundingBoxUtil.CoordinateType Ratio {
				get {
					return global::Java.Lang.Object.GetObject<global::Org.Tensorflow.Lite.Support.Image.BoundingBoxUtil.CoordinateType> (_members.StaticFields.GetObjectValue ("RATIO.Lorg/tensorflow/lite/support/image/BoundingBoxUtil$CoordinateType;").Handle, JniHandleOwnership.TransferLocalRef);
				}
			}
			/// <summary>
			/// Member cache for the nested Java class BoundingBoxUtil$CoordinateType. The $ in the
			/// name is the JNI form for a nested class and must stay as written.
			/// </summary>
			static readonly JniPeerMembers _members = new XAPeerMembers ("org/tensorflow/lite/support/image/BoundingBoxUtil$CoordinateType", typeof (CoordinateType));

			/// <summary>
			/// JNI class handle for BoundingBoxUtil$CoordinateType, hiding the inherited member the
			/// same way the outer class does.
			/// </summary>
			internal static new IntPtr class_ref {
				get {
					return _members.JniPeerType.PeerReference.Handle;
				}
			}

			[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
			[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
			public override global::Java.Interop.JniPeerMembers JniPeerMembers {
				get { return _members; }
			}

			[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
			[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
			protected override IntPtr ThresholdClass {
				get { return _members.JniPeerType.PeerReference.Handle; }
			}

			[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
			[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
			protected override global::System.Type ThresholdType {
				get { return _members.ManagedPeerType; }
			}

			/// <summary>
			/// Runtime wrapping constructor, used when Java hands back a CoordinateType object.
			/// </summary>
			internal CoordinateType (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
			{
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='org.tensorflow.lite.support.image']/class[@name='BoundingBoxUtil.CoordinateType']/method[@name='valueOf' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
			[Register ("valueOf", "(Ljava/lang/String;)Lorg/tensorflow/lite/support/image/BoundingBoxUtil$CoordinateType;", "")]
			public static unsafe global::Org.Tensorflow.Lite.Support.Image.BoundingBoxUtil.CoordinateType ValueOf (string name)
			{
				// Converts name to a Java string and calls Java valueOf, which needs the exact
				// constant name such as "PIXEL". Java's Enum.valueOf throws for an unknown name.
				// The local string reference is freed in finally even if that happens.
				IntPtr native_name = JNIEnv.NewString (name);
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue (native_name);
					var __rm = _members.StaticMethods.InvokeObjectMethod ("valueOf.(Ljava/lang/String;)Lorg/tensorflow/lite/support/image/BoundingBoxUtil$CoordinateType;", __args);
					return global::Java.Lang.Object.GetObject<global::Org.Tensorflow.Lite.Support.Image.BoundingBoxUtil.CoordinateType> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
					JNIEnv.DeleteLocalRef (native_name);
				}
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='org.tensorflow.lite.support.image']/class[@name='BoundingBoxUtil.CoordinateType']/method[@name='values' and count(parameter)=0]"
			[Register ("values", "()[Lorg/tensorflow/lite/support/image/BoundingBoxUtil$CoordinateType;", "")]
			public static unsafe global::Org.Tensorflow.Lite.Support.Image.BoundingBoxUtil.CoordinateType[] Values ()
			{
				// Calls Java values() with no arguments and converts the returned Java array into
				// a managed array of wrappers, taking over the array's local reference.
				return (global::Org.Tensorflow.Lite.Support.Image.BoundingBoxUtil.CoordinateType[]) JNIEnv.GetArray (_members.StaticMethods.InvokeObjectMethod ("values.()[Lorg/tensorflow/lite/support/image/BoundingBoxUtil$CoordinateType;", null).Handle, JniHandleOwnership.TransferLocalRef, typeof (global::Org.Tensorflow.Lite.Support.Image.BoundingBoxUtil.CoordinateType));
			}

		}

		// Metadata.xml XPath class reference: path="/api/package[@name='org.tensorflow.lite.support.image']/class[@name='BoundingBoxUtil.Type']"
		[global::Android.Runtime.Register ("org/tensorflow/lite/support/image/BoundingBoxUtil$Type", DoNotGenerateAcw=true)]
		public sealed class Type : global::Java.Lang.Enum {

			/// <summary>
			/// Each read fetches the Java static field BOUNDARIES and wraps it; the value is not
			/// cached here.
			/// </summary>
			[Register ("BOUNDARIES")]
			public static global::Org.Tensorflow.Lite.Support.Image.BoundingBoxUtil.Type Boundaries {
				get {
					return global::Java.Lang.Object.GetObject<global::Org.Tensorflow.Lite.Support.Image.BoundingBoxUtil.Type> (_members.StaticFields.GetObjectValue ("BOUNDARIES.Lorg/tensorflow/lite/support/image/BoundingBoxUtil$Type;").Handle, JniHandleOwnership.TransferLocalRef);
				}
			}

			/// <summary>
			/// Same field-fetch pattern, for the Java constant CENTER.
			/// </summary>
			[Register ("CENTER")]
			public static global::Org.Tensorflow.Lite.Support.Image.BoundingBoxUtil.Type Center {
				get {
					return global::Java.Lang.Object.GetObject<global::Org.Tensorflow.Lite.Support.Image.BoundingBoxUtil.Type> (_members.StaticFields.GetObjectValue ("CENTER.Lorg/tensorflow/lite/support/image/BoundingBoxUtil$Type;").Handle, JniHandleOwnership.TransferLocalRef);
				}
			}

			/// <summary>
			/// Same field-fetch pattern, for UPPER_LEFT. The managed name UpperLeft differs from
			/// the Java field name, which is the one that must match.
			/// </summary>
			[Register ("UPPER_LEFT")]
			public static global::Org.Tensorflow.Lite.Support.Image.BoundingBoxUtil.Type UpperLeft {
				get {
					return global::Java.Lang.Object.GetObject<global::Org.Tensorflow.Lite.Support.Image.BoundingBoxUtil.Type> (_members.StaticFields.GetObjectValue ("UPPER_LEFT.Lorg/tensorflow/lite/support/image/BoundingBoxUtil$Type;").Handle, JniHandleOwnership.TransferLocalRef);
				}
			}
			/// <summary>
			/// Member cache for BoundingBoxUtil$Type, the class whose constants Convert receives as
			/// its type argument.
			/// </summary>
			static readonly JniPeerMembers _members = new XAPeerMembers ("org/tensorflow/lite/support/image/BoundingBoxUtil$Type", typeof (Type));

			internal static new IntPtr class_ref {
				get {
					return _members.JniPeerType.PeerReference.Handle;
				}
			}

			[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
			[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
			public override global::Java.Interop.JniPeerMembers JniPeerMembers {
				get { return _members; }
			}

			[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
			[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
			protected override IntPtr ThresholdClass {
				get { return _members.JniPeerType.PeerReference.Handle; }
			}

			[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
			[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
			protected override global::System.Type ThresholdType {
				get { return _members.ManagedPeerType; }
			}

			/// <summary>
			/// Runtime wrapping constructor for Type objects returned from Java.
			/// </summary>
			internal Type (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
			{
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='org.tensorflow.lite.support.image']/class[@name='BoundingBoxUtil.Type']/method[@name='valueOf' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
			[Register ("valueOf", "(Ljava/lang/String;)Lorg/tensorflow/lite/support/image/BoundingBoxUtil$Type;", "")]
			public static unsafe global::Org.Tensorflow.Lite.Support.Image.BoundingBoxUtil.Type ValueOf (string name)
			{
				// Same lookup as CoordinateType.ValueOf: the name must match a Java constant
				// exactly, for example "UPPER_LEFT", not "UpperLeft".
				IntPtr native_name = JNIEnv.NewString (name);
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue (native_name);
					var __rm = _members.StaticMethods.InvokeObjectMethod ("valueOf.(Ljava/lang/String;)Lorg/tensorflow/lite/support/image/BoundingBoxUtil$Type;", __args);
					return global::Java.Lang.Object.GetObject<global::Org.Tensorflow.Lite.Support.Image.BoundingBoxUtil.Type> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
					JNIEnv.DeleteLocalRef (native_name);
				}
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='org.tensorflow.lite.support.image']/class[@name='BoundingBoxUtil.Type']/method[@name='values' and count(parameter)=0]"
			[Register ("values", "()[Lorg/tensorflow/lite/support/image/BoundingBoxUtil$Type;", "")]
			public static unsafe global::Org.Tensorflow.Lite.Support.Image.BoundingBoxUtil.Type[] Values ()
			{
				// Enumerates the Java constants through values() and returns them as managed
				// wrappers.
				return (global::Org.Tensorflow.Lite.Support.Image.BoundingBoxUtil.Type[]) JNIEnv.GetArray (_members.StaticMethods.InvokeObjectMethod ("values.()[Lorg/tensorflow/lite/support/image/BoundingBoxUtil$Type;", null).Handle, JniHandleOwnership.TransferLocalRef, typeof (global::Org.Tensorflow.Lite.Support.Image.BoundingBoxUtil.Type));
			}

		}
	}
}
