using JetBrains.ProjectModel;

namespace JetBrains.Rider.Backend.Features.Settings.OptionsPage.CodeStyle
{
  /// <summary>
  /// The code style settings of the open solution, as the formatting dialog's provider takes them.
  /// </summary>
  [SolutionComponent]
  public class CodeStyleSettingsModel
  {
  }
}
