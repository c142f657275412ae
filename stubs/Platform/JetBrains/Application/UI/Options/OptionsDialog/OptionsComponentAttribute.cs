// Stand-in for the vendor platform's OptionsComponentAttribute: marks the components of the options
// dialog (the ones its pages ask for), composed on demand.
using JetBrains.Application.Components;

namespace JetBrains.Application.UI.Options.OptionsDialog
{
  public sealed class OptionsComponentAttribute : ComponentAttribute
  {
    public OptionsComponentAttribute() : base(JetBrains.Application.Parts.Instantiation.DemandAnyThreadSafe) { }
  }
}
