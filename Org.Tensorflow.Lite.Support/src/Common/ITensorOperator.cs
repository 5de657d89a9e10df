/*
 * Binds the Java TensorOperator interface, which narrows the erased generic apply of IOperator to
 * a TensorBuffer-in, TensorBuffer-out overload registered under the same Java method name.
 */
namespace Org.Tensorflow.Lite.Support.Common
{
    [Android.Runtime.Register ("org/tensorflow/lite/support/common/TensorOperator", "", "Org.Tensorflow.Lite.Support.Common.ITensorOperatorInvoker")]
    public interface ITensorOperator : IOperator
    {
        [Android.Runtime.Register ("apply", "(Lorg/tensorflow/lite/support/tensorbuffer/TensorBuffer;)Lorg/tensorflow/lite/support/tensorbuffer/TensorBuffer;", "GetApply_Lorg_tensorflow_lite_support_tensorbuffer_TensorBuffer_Handler:Org.Tensorflow.Lite.Support.Common.ITensorOperatorInvoker, tensorflow_lite_support")]
        Tensorbuffer.TensorBuffer Apply (Tensorbuffer.TensorBuffer p0);
    }
}
