// Stand-in for the vendor platform's argument value: text put as it is at each call.
namespace JetBrains.MelbeTra.Refactorings.ChangeSignature.ParameterValues
{
  public class TextParameterValue : ParameterValue
  {
    public TextParameterValue(string text) { Text = text; }

    public string Text { get; }
  }
}
