// Stand-in for the vendor platform's ExternalSourcesForceSourceCookie: while it is not disposed, the
// thread's navigation to compiled elements prefers the sources given (the decompiler and the symbol
// servers that would take it are not here).
using System;

namespace JetBrains.MelbeTra.Feature.Services.ExternalSources.Core.Impl
{
  public sealed class ExternalSourcesForceSourceCookie : IDisposable
  {
    [ThreadStatic] private static PreferredNavigationType? ourCurrent;
    private readonly PreferredNavigationType? myPrevious;

    private ExternalSourcesForceSourceCookie(PreferredNavigationType type)
    {
      myPrevious = ourCurrent;
      ourCurrent = type;
    }

    public static ExternalSourcesForceSourceCookie Create(PreferredNavigationType type) => new ExternalSourcesForceSourceCookie(type);

    public void Dispose() => ourCurrent = myPrevious;
  }
}
