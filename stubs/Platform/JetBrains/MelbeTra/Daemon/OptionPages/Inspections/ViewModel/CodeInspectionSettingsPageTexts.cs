// Stand-in for the vendor platform's texts of the code inspection's settings page.
namespace JetBrains.MelbeTra.Daemon.OptionPages.Inspections.ViewModel
{
  public class CodeInspectionSettingsPageTexts
  {
    /// <summary>The text of the option that reads the inspections' settings from a file.</summary>
    public virtual string ReadSettingsFromFileLevelText() => "Read settings from .editorconfig";
  }
}
