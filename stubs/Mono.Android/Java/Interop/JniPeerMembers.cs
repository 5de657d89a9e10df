// Stand-in for Java.Interop (part of Mono.Android, not on this host): the member table of a bound Java
// class, through which bound code creates Java objects, calls their methods and reads their fields.
// Each call goes to the stand-in VM (JniVM); what no stand-in Java class provides answers the default.
using System;
using Android.Runtime;

namespace Java.Interop {

	public partial class JniPeerMembers {

		public JniPeerMembers (string jniPeerTypeName, Type managedPeerType)
		{
			JniPeerTypeName = jniPeerTypeName;
			ManagedPeerType = managedPeerType;
			JniPeerType = new JniType (jniPeerTypeName);
			InstanceMethods = new JniInstanceMethods (this);
			StaticMethods = new JniStaticMethods (this);
			InstanceFields = new JniInstanceFields ();
			StaticFields = new JniStaticFields (this);
		}

		internal string JniPeerTypeName { get; }

		public Type ManagedPeerType { get; }

		public JniType JniPeerType { get; }

		public JniInstanceMethods InstanceMethods { get; }

		public JniStaticMethods StaticMethods { get; }

		public JniInstanceFields InstanceFields { get; }

		public JniStaticFields StaticFields { get; }

		internal static T Value<T> (object value)
		{
			return value == null ? default (T) : (T) value;
		}

		internal static JniObjectReference Reference (object value)
		{
			return new JniObjectReference (JniVM.NewRef (value), JniObjectReferenceType.Local);
		}
	}

	public sealed partial class JniType {

		internal JniType (string name)
		{
			PeerReference = new JniObjectReference (JniVM.ClassRef (name), JniObjectReferenceType.Global);
		}

		public JniObjectReference PeerReference { get; }
	}

	public sealed unsafe partial class JniInstanceMethods {

		readonly JniPeerMembers members;

		internal JniInstanceMethods (JniPeerMembers members)
		{
			this.members = members;
		}

		public JniObjectReference StartCreateInstance (string constructorSignature, Type declaringType, JniArgumentValue* parameters)
		{
			return new JniObjectReference (JniVM.NewObject (members.JniPeerTypeName, constructorSignature, parameters), JniObjectReferenceType.Local);
		}

		/// <summary>
		/// Empty here, because StartCreateInstance already builds the whole object through
		/// JniVM.NewObject. In Java.Interop this step runs the constructor when Start only
		/// allocated the object.
		/// </summary>
		public void FinishCreateInstance (string constructorSignature, IJavaObject self, JniArgumentValue* parameters)
		{
		}

		public void InvokeVirtualVoidMethod (string encodedMember, IJavaObject self, JniArgumentValue* parameters)
		{
			JniVM.Call (self, encodedMember, parameters);
		}

		public bool InvokeVirtualBooleanMethod (string encodedMember, IJavaObject self, JniArgumentValue* parameters)
		{
			return JniPeerMembers.Value<bool> (JniVM.Call (self, encodedMember, parameters));
		}

		public int InvokeVirtualInt32Method (string encodedMember, IJavaObject self, JniArgumentValue* parameters)
		{
			return JniPeerMembers.Value<int> (JniVM.Call (self, encodedMember, parameters));
		}

		public long InvokeVirtualInt64Method (string encodedMember, IJavaObject self, JniArgumentValue* parameters)
		{
			return JniPeerMembers.Value<long> (JniVM.Call (self, encodedMember, parameters));
		}

		public JniObjectReference InvokeVirtualObjectMethod (string encodedMember, IJavaObject self, JniArgumentValue* parameters)
		{
			return JniPeerMembers.Reference (JniVM.Call (self, encodedMember, parameters));
		}

		public void InvokeAbstractVoidMethod (string encodedMember, IJavaObject self, JniArgumentValue* parameters)
		{
			JniVM.Call (self, encodedMember, parameters);
		}

		public int InvokeAbstractInt32Method (string encodedMember, IJavaObject self, JniArgumentValue* parameters)
		{
			return JniPeerMembers.Value<int> (JniVM.Call (self, encodedMember, parameters));
		}

		public float InvokeAbstractSingleMethod (string encodedMember, IJavaObject self, JniArgumentValue* parameters)
		{
			return JniPeerMembers.Value<float> (JniVM.Call (self, encodedMember, parameters));
		}

		public JniObjectReference InvokeAbstractObjectMethod (string encodedMember, IJavaObject self, JniArgumentValue* parameters)
		{
			return JniPeerMembers.Reference (JniVM.Call (self, encodedMember, parameters));
		}
	}

	public sealed unsafe partial class JniStaticMethods {

		readonly JniPeerMembers members;

		internal JniStaticMethods (JniPeerMembers members)
		{
			this.members = members;
		}

		public int InvokeInt32Method (string encodedMember, JniArgumentValue* parameters)
		{
			return JniPeerMembers.Value<int> (JniVM.CallStatic (members.JniPeerTypeName, encodedMember, parameters));
		}

		public JniObjectReference InvokeObjectMethod (string encodedMember, JniArgumentValue* parameters)
		{
			return JniPeerMembers.Reference (JniVM.CallStatic (members.JniPeerTypeName, encodedMember, parameters));
		}
	}

	public sealed partial class JniInstanceFields {

		internal JniInstanceFields ()
		{
		}

		public JniObjectReference GetObjectValue (string encodedMember, IJavaObject self)
		{
			return JniPeerMembers.Reference (JniVM.GetField (JniVM.Target (self.Handle), encodedMember));
		}

		public void SetValue (string encodedMember, IJavaObject self, JniObjectReference value)
		{
			JniVM.SetField (JniVM.Target (self.Handle), encodedMember, JniVM.Target (value.Handle));
		}
	}

	public sealed partial class JniStaticFields {

		readonly JniPeerMembers members;

		internal JniStaticFields (JniPeerMembers members)
		{
			this.members = members;
		}

		public JniObjectReference GetObjectValue (string encodedMember)
		{
			return JniPeerMembers.Reference (JniVM.GetStaticField (members.JniPeerTypeName, encodedMember));
		}
	}
}
