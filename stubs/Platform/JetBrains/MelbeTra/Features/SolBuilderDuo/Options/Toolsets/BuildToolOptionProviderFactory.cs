// Stand-in for the vendor platform's BuildToolOptionProviderFactory: the choice of the build tool,
// which the toolset options ask to read again when another toolset is chosen.
using JetBrains.DataFlow;

namespace JetBrains.MelbeTra.Features.SolBuilderDuo.Options.Toolsets
{
  [JetBrains.Application.ShellComponent]
  public class BuildToolOptionProviderFactory
  {
    public ISimpleSignal Reload { get; } = new SimpleSignal("BuildToolOptionProviderFactory.Reload");
  }
}
