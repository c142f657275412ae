// Stand-in for the vendor platform's Clipboard: the text that the user copied (the machine's clipboard
// is the IDE's; here the text last set).
using JetBrains.Application;

namespace JetBrains.MelbeTra.Feature.Services.Clipboard
{
  [ShellComponent]
  public class Clipboard
  {
    private string myText;

    public string GetText() => myText;

    public void SetText(string text) => myText = text;
  }
}
