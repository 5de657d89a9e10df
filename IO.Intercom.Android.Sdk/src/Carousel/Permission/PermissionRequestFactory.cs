/*
 * Wraps a Java factory class in the carousel permission package and exposes no members of its own
 * beyond the peer plumbing.
 */
using System;
using Android.Runtime;

namespace IO.Intercom.Android.Sdk.Carousel.Permission {
	// Metadata.xml XPath class reference: path="/api/package[@name='io.intercom.android.sdk.carousel.permission']/class[@name='PermissionRequestFactory']"
	[global::Android.Runtime.Register ("io/intercom/android/sdk/carousel/permission/PermissionRequestFactory", DoNotGenerateAcw=true)]
	public sealed class PermissionRequestFactory : global::Java.Lang.Object {
		
		internal static new IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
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
		/// The class is sealed and this constructor is internal, so managed code gets an instance
		/// only by wrapping a Java object that already exists.
		/// </summary>
		internal PermissionRequestFactory (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}
		
		/// <summary>
		/// Binds the wrapper to its JNI class name; class_ref and the threshold properties read
		/// from it.
		/// </summary>
		static readonly global::Java.Interop.JniPeerMembers _members = new XAPeerMembers ("io/intercom/android/sdk/carousel/permission/PermissionRequestFactory", typeof (PermissionRequestFactory));
	}
}
