using JetBrains.Application.UI.UIAutomation;

namespace JetBrains.Rider.Backend.Features.Settings.OptionsPage.CodeStyle
{
  /// <summary>
  /// The preview of a code style entry that shows none.
  /// </summary>
  public class RiderNonePreviewViewModel : IAutomation
  {
  }
}
