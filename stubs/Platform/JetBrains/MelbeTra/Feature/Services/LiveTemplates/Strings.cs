// Stand-in for the vendor platform's resource strings of the live and file templates: each key with
// its own name as value.

namespace JetBrains.MelbeTra.Feature.Services.LiveTemplates
{
  public static class Strings
  {
    public static string NoName_Text => nameof(NoName_Text);
  }
}
