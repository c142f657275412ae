// Stand-in for the vendor platform's VBLanguageLevelTypeConverter: the presentation of a Visual Basic
// language level of the settings ("VB 16.9"; Default as it is).
namespace JetBrains.MelbeTra.Psi.VB.Impl
{
  public static class VBLanguageLevelTypeConverter
  {
    public static string XToString(MelbeTraSettingsVBLanguageLevel level) =>
      level == MelbeTraSettingsVBLanguageLevel.Default ? level.ToString() : "VB " + level.ToString().Substring(2).Replace('_', '.');
  }
}
