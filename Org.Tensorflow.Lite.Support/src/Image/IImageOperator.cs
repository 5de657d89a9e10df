/*
 * Binds the Java ImageOperator interface, which extends IOperator with a TensorImage-typed apply
 * and three more methods that each take two ints. Every member maps to the Java method named in
 * its Register attribute.
 */
using Android.Runtime;

namespace Org.Tensorflow.Lite.Support.Image
{
    [Register("org/tensorflow/lite/support/image/ImageOperator", "", "Org.Tensorflow.Lite.Support.Image.IImageOperatorInvoker")]
    public interface IImageOperator : Common.IOperator
    {
        [Register ("apply", "(Lorg/tensorflow/lite/support/image/TensorImage;)Lorg/tensorflow/lite/support/image/TensorImage;", "GetApply_Lorg_tensorflow_lite_support_image_TensorImage_Handler:Org.Tensorflow.Lite.Support.Image.IImageOperatorInvoker, tensorflow_lite_support")]
        TensorImage Apply(TensorImage p0);

        [Register ("getOutputImageHeight", "(II)I", "GetGetOutputImageHeight_IIHandler:Org.Tensorflow.Lite.Support.Image.IImageOperatorInvoker, tensorflow_lite_support")]
        int GetOutputImageHeight(int p0, int p1);

        [Register ("getOutputImageWidth", "(II)I", "GetGetOutputImageWidth_IIHandler:Org.Tensorflow.Lite.Support.Image.IImageOperatorInvoker, tensorflow_lite_support")]
        int GetOutputImageWidth(int p0, int p1);

        /// <summary>
        /// Takes a PointF and two ints and returns the PointF produced by the Java implementation.
        /// </summary>
        [Register ("inverseTransform", "(Landroid/graphics/PointF;II)Landroid/graphics/PointF;", "GetInverseTransform_Landroid_graphics_PointF_IIHandler:Org.Tensorflow.Lite.Support.Image.IImageOperatorInvoker, tensorflow_lite_support")]
        Android.Graphics.PointF InverseTransform(Android.Graphics.PointF p0, int p1, int p2);
    }
}
