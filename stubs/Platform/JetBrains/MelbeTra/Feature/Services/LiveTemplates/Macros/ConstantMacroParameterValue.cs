// Stand-in for the vendor platform's ConstantMacroParameterValue: an argument of a macro given as text.

namespace JetBrains.MelbeTra.Feature.Services.LiveTemplates.Macros
{
  public class ConstantMacroParameterValue : IMacroParameterValue
  {
    private readonly string myValue;

    public ConstantMacroParameterValue(string value) { myValue = value; }

    public string GetValue() => myValue;
  }
}
