/*
 * Resolves instances by Type or by generic T and offers Init taking a view model.
 */
using System;
using NoteDeFraisPortable.Model;

namespace NoteDeFraisPortable.Mobile.Utils
{
    public interface IAppContainer
    {
        object Resolve(Type type);

        T Resolve<T>();

        void Init(IViewModel viewModel);
    }
}
