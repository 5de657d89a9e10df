using System;
using Android.Runtime;
using Com.Squareup.Otto;
using IO.Intercom.Android.Nexus;
using IO.Intercom.Android.Sdk.Articles;
using Org.Tensorflow.Lite.Support.Tensorbuffer;
using Xamarin.TensorFlow.Lite;
using Xunit;

namespace Bindings.Tests
{
    public class BindingTests
    {
        // 013: a fixed-size float buffer takes a flat array of its shape and gives it back.
        [Fact]
        public void TensorBufferOfAShapeReadsBackWhatWasLoaded()
        {
            var buffer = TensorBuffer.CreateFixedSize(new[] { 2, 3 }, DataType.Float32);
            buffer.LoadArray(new float[] { 1, 2, 3, 4, 5, 6 });

            Assert.IsType<TensorBufferFloat>(buffer);
            Assert.Equal(new[] { 2, 3 }, buffer.GetShape());
            Assert.Equal(new float[] { 1, 2, 3, 4, 5, 6 }, buffer.GetFloatArray());
        }

        // 003: ANY and MAIN are two Java objects, each read back as the same wrapper.
        [Fact]
        public void ThreadEnforcerFieldsWrapTwoJavaObjects()
        {
            Assert.NotNull(ThreadEnforcer.Any);
            Assert.Same(ThreadEnforcer.Any, ThreadEnforcer.Any);
            Assert.NotSame(ThreadEnforcer.Any, ThreadEnforcer.Main);
        }

        // 002: the client's events share one Java listener, added with the first handler and
        // removed with the last; a Java call on it raises the matching event.
        [Fact]
        public void NexusClientEventsShareOneListener()
        {
            var client = new RecordingClient();
            int connects = 0;
            EventHandler onConnect = (s, e) => connects++;
            EventHandler onShutdown = (s, e) => { };

            client.ConnectEvent += onConnect;
            client.Shutdown += onShutdown;
            CallFromJava(client.Added, "onConnect", "()V");
            client.ConnectEvent -= onConnect;
            Assert.Null(client.Removed);
            client.Shutdown -= onShutdown;

            Assert.Equal(1, connects);
            Assert.Equal(1, client.Adds);
            Assert.Same(client.Added, client.Removed);
        }

        // 001: Java calling onUiLoad on the presenter reaches the managed override.
        [Fact]
        public void PresenterCallFromJavaReachesTheOverride()
        {
            var presenter = new CountingPresenter();

            CallFromJava(presenter, "onUiLoad", "()V");

            Assert.Equal(1, presenter.Loads);
        }

        static void CallFromJava(IJavaObject target, string name, string signature)
        {
            var type = JNIEnv.GetObjectClass(target.Handle);
            JNIEnv.CallVoidMethod(target.Handle, JNIEnv.GetMethodID(type, name, signature));
            JNIEnv.DeleteLocalRef(type);
        }

        class RecordingClient : NexusClient
        {
            public INexusListener Added, Removed;
            public int Adds;

            public RecordingClient() : base(IntPtr.Zero, JniHandleOwnership.DoNotTransfer) { }

            public override void AddEventListener(INexusListener listener) { Added = listener; Adds++; }

            public override void RemoveEventListener(INexusListener listener) { Removed = listener; }
        }

        class CountingPresenter : ArticleWebViewPresenter
        {
            public int Loads;

            public CountingPresenter() : base(null, "https://help.example.com", "42", null) { }

            public override void OnUiLoad() { Loads++; }
        }
    }
}
