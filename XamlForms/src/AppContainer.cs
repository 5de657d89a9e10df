using System;
using Autofac;
using NoteDeFraisPortable.Mobile.Utils;
using NoteDeFraisPortable.Mobile.ViewModels;
using NoteDeFraisPortable.Model;

namespace XamlForms
{
    /// <summary>
    /// The app's service locator, over Autofac. Init registers the view model, which
    /// ViewModel.Current then resolves; a type that is not registered resolves to null.
    /// </summary>
    public class AppContainer : IAppContainer
    {
        private IContainer container;

        public void Init(IViewModel viewModel)
        {
            var builder = new ContainerBuilder();
            builder.RegisterInstance(new ViewModelAccessor(viewModel)).As<IViewModelAccessor>();
            container = builder.Build();
        }

        public object Resolve(Type type)
        {
            return container != null && container.TryResolve(type, out var instance) ? instance : null;
        }

        public T Resolve<T>()
        {
            return Resolve(typeof(T)) is T instance ? instance : default;
        }

        private class ViewModelAccessor : IViewModelAccessor
        {
            public ViewModelAccessor(IViewModel viewModel)
            {
                ViewModel = viewModel;
            }

            public IViewModel ViewModel { get; }
        }
    }
}
