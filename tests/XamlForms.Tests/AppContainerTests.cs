/*
 * Checks that AppContainer resolves nothing until Init is called, and afterwards returns the given
 * view model through IViewModelAccessor.
 */
using NoteDeFraisPortable.Mobile.ViewModels;
using NoteDeFraisPortable.Model;
using Xunit;

namespace XamlForms.Tests
{
    [Collection("Forms")]
    public class AppContainerTests
    {
        [Fact]
        public void Nothing_is_resolved_before_Init()
        {
            var container = new AppContainer();

            // Both the generic and the Type-taking overloads return null for an unregistered type
            // instead of throwing.
            Assert.Null(container.Resolve<IViewModelAccessor>());
            Assert.Null(container.Resolve(typeof(IViewModelAccessor)));
        }

        [Fact]
        public void Init_registers_the_view_model_that_ViewModel_Current_resolves()
        {
            var container = new AppContainer();
            var viewModel = Recorder<IViewModel>.Create(out _);

            container.Init(viewModel);

            Assert.Same(viewModel, container.Resolve<IViewModelAccessor>().ViewModel);
            // A type that Init never registered still resolves to null.
            Assert.Null(container.Resolve<AppContainerTests>());
        }
    }
}
