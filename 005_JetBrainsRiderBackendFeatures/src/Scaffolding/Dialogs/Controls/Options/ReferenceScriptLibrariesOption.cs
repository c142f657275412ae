/*
 * Defines the reference script libraries checkbox option. The class name serves as both the option
 * id and the property-name prefix, so the properties are named
 * ReferenceScriptLibrariesOption.IsSelected and ReferenceScriptLibrariesOption.IsEnabled.
 */
using JetBrains.Lifetimes;
using JetBrains.Rider.Backend.Resources;

namespace JetBrains.Rider.Backend.Features.Scaffolding.Dialogs.Controls.Options
{
  public class ReferenceScriptLibrariesOption : ScaffoldingGeneratorOption
  {
    public ReferenceScriptLibrariesOption(
      Lifetime lifetime,
      bool isSelected = false,
      bool isEnabled = true) : 
      base(
        lifetime, 
        nameof(ReferenceScriptLibrariesOption),
        Strings._ReferenceScriptLibraries_Text,
        new ScaffoldingGeneratorOptionModel(nameof(ReferenceScriptLibrariesOption), isSelected, isEnabled))
    {
    }
  }
}
