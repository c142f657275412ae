/*
 * Picks the first properties provider, in injected order, that accepts the frame.
 */
using System;
using System.Collections.Generic;
using Mono.Debugging.Autofac;

namespace Mono.Debugging.Backend.CallStacks
{
  [DebuggerSessionComponent]
  internal class StackFramePropertiesProviders<TFrame>
    : IStackFramePropertiesProviders<TFrame>
  {

    public StackFramePropertiesProviders(
      IEnumerable<IStackFramePropertiesProvider<TFrame>> providers)
    {
      myProviders = providers;
    }

    public IStackFramePropertiesProvider<TFrame> GetPropertiesProvider(IStackFrame<TFrame> frame)
    {
      foreach (var provider in myProviders)
      {
        if (provider.IsApplicable(frame))
          return provider;
      }
      
      // Unlike extensions and values, a frame must have a properties provider; otherwise any
      // Properties read fails with this exception.
      throw new InvalidOperationException($"There is no properties provider for frame {frame}");
    }

    private readonly IEnumerable<IStackFramePropertiesProvider<TFrame>> myProviders;
  }
}
