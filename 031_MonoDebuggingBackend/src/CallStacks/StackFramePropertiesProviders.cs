/*
 * Picks the first injected properties provider whose `IsApplicable` accepts the frame, in the
 * enumeration order of the injected sequence. It throws `InvalidOperationException` when none
 * applies.
 */
using System;
using System.Collections.Generic;

using Mono.Debugging.Autofac;

namespace Mono.Debugging.Backend.CallStacks
{
  [DebuggerSessionComponent]
  internal class StackFramePropertiesProviders<TFrame> : IStackFramePropertiesProviders<TFrame>
  {
    private readonly IEnumerable<IStackFramePropertiesProvider<TFrame>> myProviders;

    public StackFramePropertiesProviders(IEnumerable<IStackFramePropertiesProvider<TFrame>> providers)
    {
      // The sequence is stored as given and enumerated again on each lookup.
      myProviders = providers;
    }

    public IStackFramePropertiesProvider<TFrame> GetPropertiesProvider(IStackFrame<TFrame> frame)
    {
      foreach (var provider in myProviders)
        if (provider.IsApplicable(frame))
          return provider;
      throw new InvalidOperationException($"There is no properties provider for frame {frame}");
    }
  }
}
