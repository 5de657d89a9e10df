/*
 * Binds the Java generic Operator interface for .NET. Its single apply method takes and returns
 * Java.Lang.Object because the type parameter T is erased, so callers cast the result themselves.
 */
using System;
using Android.Runtime;
using Java.Interop;
using Java.Lang;

namespace Org.Tensorflow.Lite.Support.Common
{
    [Register("org/tensorflow/lite/support/common/Operator", "", "Org.Tensorflow.Lite.Support.Common.IOperatorInvoker")]
    [Java.Interop.JavaTypeParameters (new string [] {"T"})]
    public interface IOperator : IJavaObject
    {
        [Register ("apply", "(Ljava/lang/Object;)Ljava/lang/Object;", "GetApply_Ljava_lang_Object_Handler:Org.Tensorflow.Lite.Support.Common.IOperatorInvoker, tensorflow_lite_support")]
        Java.Lang.Object Apply(Java.Lang.Object p0);
    }
}
