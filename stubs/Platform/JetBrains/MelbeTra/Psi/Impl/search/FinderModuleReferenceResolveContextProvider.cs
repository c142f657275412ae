// Stand-in for the vendor platform's FinderModuleReferenceResolveContextProvider: while its cookie lasts,
// searches resolve in the modules' own contexts; the stand-in's finder resolves nothing, so the cookie
// only marks the scope.
using System;
using JetBrains.DataFlow;

namespace JetBrains.MelbeTra.Psi.Impl.search
{
  public static class FinderModuleReferenceResolveContextProvider
  {
    public static IDisposable Create() => Disposable.CreateAction(() => { });
  }
}
