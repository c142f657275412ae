// Stand-in for the vendor platform's CodePreviewPreparatorComponentAttribute: marks the components
// that prepare the code previews of the code style pages, composed on demand.
using JetBrains.Application.Components;

namespace JetBrains.MelbeTra.Feature.Services.OptionPages.CodeStyle
{
  public sealed class CodePreviewPreparatorComponentAttribute : ComponentAttribute
  {
    public CodePreviewPreparatorComponentAttribute() : base(JetBrains.Application.Parts.Instantiation.DemandAnyThreadSafe) { }
  }
}
