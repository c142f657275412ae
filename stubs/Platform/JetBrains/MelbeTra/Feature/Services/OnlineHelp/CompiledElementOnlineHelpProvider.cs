// Stand-in for the vendor platform's CompiledElementOnlineHelpProvider: a provider of the address of a
// compiled element's documentation on the web; the lower the priority, the earlier it is asked.
using System;
using JetBrains.MelbeTra.Psi;

namespace JetBrains.MelbeTra.Feature.Services.OnlineHelp
{
  public abstract class CompiledElementOnlineHelpProvider : IOnlineHelpProvider
  {
    public abstract string Name { get; }
    public abstract int Priority { get; }

    /// <summary>The address of the element's documentation, or null where the provider has none.</summary>
    public abstract Uri GetUrl(ICompiledElement element);
  }
}
