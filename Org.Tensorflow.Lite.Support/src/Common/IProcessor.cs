/*
 * Binds the Java generic Processor interface, whose single process method takes and returns
 * Java.Lang.Object because T is erased; the Register attribute names the invoker that wraps Java
 * implementations.
 */
using System;
using Android.Runtime;
using Java.Interop;
using Java.Lang;

namespace Org.Tensorflow.Lite.Support.Common
{
    [Register("org/tensorflow/lite/support/common/Processor", "", "Org.Tensorflow.Lite.Support.Common.IProcessorInvoker")]
    [Java.Interop.JavaTypeParameters (new string [] {"T"})]
    public interface IProcessor : IJavaObject
    {
        [Register ("process", "(Ljava/lang/Object;)Ljava/lang/Object;", "GetProcess_Ljava_lang_Object_Handler:Org.Tensorflow.Lite.Support.Common.IProcessorInvoker, tensorflow_lite_support")]
        Java.Lang.Object Process(Java.Lang.Object p0);
    }
}
