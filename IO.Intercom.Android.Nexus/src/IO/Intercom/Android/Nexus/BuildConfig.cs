/*
 * Exposes the Java library's build constants as C# constants and binds the Java BuildConfig class
 * so it can be wrapped or instantiated from .NET through JNI. The constants are C# const fields,
 * so their values are copied into any assembly that reads them at compile time and change there
 * only when that assembly is recompiled.
 */
using System;
using Android.Runtime;

namespace IO.Intercom.Android.Nexus {

	// Metadata.xml XPath class reference: path="/api/package[@name='io.intercom.android.nexus']/class[@name='BuildConfig']"
	[global::Android.Runtime.Register ("io/intercom/android/nexus/BuildConfig", DoNotGenerateAcw=true)]
	public sealed class BuildConfig : global::Java.Lang.Object {
		[System.Obsolete ("deprecated")]
		[Register ("APPLICATION_ID")]
		public const string ApplicationId = "io.intercom.android.nexus";
		[Register ("BUILD_TYPE")]
		public const string BuildType = "release";
		[Register ("DEBUG")]
		public const bool Debug = false;
		[Register ("FLAVOR")]
		public const string Flavor = "";
		[Register ("LIBRARY_PACKAGE_NAME")]
		public const string LibraryPackageName = "io.intercom.android.nexus";
		[Register ("VERSION_CODE")]
		public const int VersionCode = -1;
		[Register ("VERSION_NAME")]
		public const string VersionName = "6.1.0";

		/// <summary>
		/// Looks up the Java class and its members by this JNI name; the handle and type properties
		/// below all read from it.
		/// </summary>
		static readonly global::Java.Interop.JniPeerMembers _members = new XAPeerMembers ("io/intercom/android/nexus/BuildConfig", typeof (BuildConfig));

		internal static IntPtr class_ref {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Wraps an existing Java reference; transfer says whether this peer takes ownership of it.
		/// </summary>
		internal BuildConfig (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		[Register (".ctor", "()V", "")]
		public unsafe BuildConfig () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			if (((global::Java.Lang.Object) this).Handle != IntPtr.Zero)
				return;

			// Creation is split so that the new Java object's handle can be attached with
			// SetHandle before FinishCreateInstance completes construction against this peer.
			var __r = _members.InstanceMethods.StartCreateInstance ("()V", ((object) this).GetType (), null);
			SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
			_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
		}
	}
}
