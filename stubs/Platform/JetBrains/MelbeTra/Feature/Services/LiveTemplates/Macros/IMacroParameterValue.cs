// Stand-in for the vendor platform's IMacroParameterValue: an argument of a macro.

namespace JetBrains.MelbeTra.Feature.Services.LiveTemplates.Macros
{
  public interface IMacroParameterValue
  {
    string GetValue();
  }
}
