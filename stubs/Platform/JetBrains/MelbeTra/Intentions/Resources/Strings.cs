// Stand-in for the vendor platform's resource strings of the intentions: each key with its own name
// as value.
namespace JetBrains.MelbeTra.Intentions.Resources
{
  public static class Strings
  {
    public static string ReformatAndCleanup_Text => nameof(ReformatAndCleanup_Text);
    public static string ConfigureCodeStyle_Text => nameof(ConfigureCodeStyle_Text);
    public static string DetectCodeStyleSettings_Text => nameof(DetectCodeStyleSettings_Text);
  }
}
