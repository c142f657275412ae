// Stand-in for the vendor platform's TemplatesLocalizationManager: the text of a template's string
// in the product's language. The product here ships no translations, so a string is its own text.
using JetBrains.Application;

namespace JetBrains.MelbeTra.Feature.Services.LiveTemplates.Templates
{
  [ShellComponent]
  public class TemplatesLocalizationManager
  {
    public string GetLocalizedString(string text) => text;
  }
}
