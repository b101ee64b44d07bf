using System;
using System.Reactive.Disposables;

namespace CyvoFen.Framework.Core.Extensions
{
    public static class DisposableExtensions
    {
        /// <summary>
        /// Hands the disposable to the composite, which disposes it with the rest; returns it.
        /// </summary>
        public static T DisposeWith<T>(this T disposable, CompositeDisposable compositeDisposable) where T : IDisposable
        {
            if (disposable != null)
                compositeDisposable.Add(disposable);
            return disposable;
        }
    }
}
