/*
 * Returns the first extension provider, in injected order, whose IsApplicable accepts the frame,
 * or null when none does; StackFrameBase then treats the frame as having no extensions.
 */
using System.Collections.Generic;
using System.Linq;
using Mono.Debugging.Autofac;

namespace Mono.Debugging.Backend.CallStacks
{
  [DebuggerSessionComponent]
  internal class StackFrameExtensionsProviders<TFrame>
    : IStackFrameExtensionsProviders<TFrame>
  {
    public StackFrameExtensionsProviders(IEnumerable<IStackFrameExtensionProvider<TFrame>> providers)
    {
      this.providers = providers;
    }

    #region IStackFrameExtensionsProviders<TFrame> members

    public IStackFrameExtensionProvider<TFrame> GetExtensionsProvider(IStackFrame<TFrame> frame)
    {
      return providers.FirstOrDefault(provider => provider.IsApplicable(frame));
    }

    #endregion

    private IEnumerable<IStackFrameExtensionProvider<TFrame>> providers;
  }
}
