// Stand-in for the vendor platform's GlobalFormatSettingsHelper: the formatting settings that apply
// to a file. The settings of files (layers, .editorconfig) are the code model's, which is not here:
// every file has the platform's defaults.
using JetBrains.MelbeTra.Psi.Format;

namespace JetBrains.MelbeTra.Psi.Impl.CodeStyle
{
  public static class GlobalFormatSettingsHelper
  {
    public static FormatSettingsKeyBase GetFormatterSettings(IPsiSourceFile sourceFile) => new FormatSettingsKeyBase();
  }
}
