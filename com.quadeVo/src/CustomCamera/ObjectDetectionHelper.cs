using System.Collections.Generic;
using Android.Graphics;
using Org.Tensorflow.Lite.Support.Image;
using Org.Tensorflow.Lite.Support.Tensorbuffer;
using Xamarin.TensorFlow.Lite;

namespace com.quadeVo.CustomCamera
{
    /// <summary>
    /// One object found by the detector: its box as fractions of the image size (left, top, right,
    /// bottom), its class label and its score.
    /// </summary>
    public class ObjectPrediction
    {
        public RectF Location { get; set; }

        public string Label { get; set; }

        public float Score { get; set; }
    }

    /// <summary>
    /// Runs the object detection model on an image. The model has one image input and four outputs:
    /// the boxes [1, N, 4] as (top, left, bottom, right) fractions, the class indexes [1, N], the
    /// scores [1, N] and the number of detections [1].
    /// </summary>
    public class ObjectDetectionHelper
    {
        private readonly Interpreter tflite;
        private readonly List<string> labels;

        public ObjectDetectionHelper(Interpreter tflite, List<string> labels)
        {
            this.tflite = tflite;
            this.labels = labels;
        }

        public List<ObjectPrediction> Predict(TensorImage image)
        {
            int maxDetections = tflite.GetOutputTensor(0).Shape()[1];
            TensorBuffer locations = TensorBuffer.CreateFixedSize(new[] { 1, maxDetections, 4 }, DataType.Float32);
            TensorBuffer classes = TensorBuffer.CreateFixedSize(new[] { 1, maxDetections }, DataType.Float32);
            TensorBuffer scores = TensorBuffer.CreateFixedSize(new[] { 1, maxDetections }, DataType.Float32);
            TensorBuffer count = TensorBuffer.CreateFixedSize(new[] { 1 }, DataType.Float32);

            var outputs = new Dictionary<Java.Lang.Integer, Java.Lang.Object>
            {
                { new Java.Lang.Integer(0), locations.Buffer },
                { new Java.Lang.Integer(1), classes.Buffer },
                { new Java.Lang.Integer(2), scores.Buffer },
                { new Java.Lang.Integer(3), count.Buffer },
            };
            tflite.RunForMultipleInputsOutputs(new Java.Lang.Object[] { image.Buffer }, outputs);

            float[] boxes = locations.GetFloatArray();
            float[] classIndexes = classes.GetFloatArray();
            float[] classScores = scores.GetFloatArray();
            int detected = System.Math.Min((int)count.GetFloatArray()[0], maxDetections);

            var predictions = new List<ObjectPrediction>();
            for (int i = 0; i < detected; i++)
            {
                int labelIndex = (int)classIndexes[i];
                predictions.Add(new ObjectPrediction
                {
                    Location = new RectF(boxes[4 * i + 1], boxes[4 * i], boxes[4 * i + 3], boxes[4 * i + 2]),
                    Label = labelIndex >= 0 && labelIndex < labels.Count ? labels[labelIndex] : null,
                    Score = classScores[i],
                });
            }
            return predictions;
        }
    }
}
