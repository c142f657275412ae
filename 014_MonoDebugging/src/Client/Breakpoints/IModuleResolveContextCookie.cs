using System;

namespace Mono.Debugging.Client.Breakpoints
{
  /// <summary>What a runtime holds while break events are bound to the modules it resolves (disposed after).</summary>
  public interface IModuleResolveContextCookie : IDisposable
  {
  }
}
