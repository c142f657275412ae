// Stand-in for the vendor platform's ToolsetOptionValue: a toolset that the toolset options offer,
// as the options show it.
using JetBrains.UI.RichText;

namespace JetBrains.MelbeTra.Features.SolBuilderDuo.Options.Toolsets
{
  public class ToolsetOptionValue
  {
    public ToolsetOptionValue(RichText presentation) => Presentation = presentation;

    public RichText Presentation { get; }
  }
}
