/*
 * Adds a helper that registers a disposable with a CompositeDisposable so it is disposed along
 * with the group. A null disposable is ignored and no exception is raised.
 */
using System;
using System.Reactive.Disposables;
using System.ServiceModel;
using Renrotec.Common.Session;
using Renrotec.WebServices.Performance;
using Renrotec.WebServices.ValidationHandlers;
using Renrotec.WebServices.WCF;

namespace Renrotec.WebServices
{
    internal static class DisposableExtensions
    {
        public static void DisposeWith(this IDisposable disposable, CompositeDisposable compositeDisposable)
        {
            if(disposable != null)    
                compositeDisposable.Add(disposable);
        }
    }
}
