// Stand-in for the vendor platform's FormattingSettingsPresentationComponentAttribute: marks the
// components that present formatting settings (the code style pages' schemas), composed on demand.
using JetBrains.Application.Components;

namespace JetBrains.MelbeTra.Feature.Services.OptionPages.CodeStyle
{
  public sealed class FormattingSettingsPresentationComponentAttribute : ComponentAttribute
  {
    public FormattingSettingsPresentationComponentAttribute() : base(JetBrains.Application.Parts.Instantiation.DemandAnyThreadSafe) { }
  }
}
