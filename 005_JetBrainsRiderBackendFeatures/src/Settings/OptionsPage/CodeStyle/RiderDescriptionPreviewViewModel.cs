using JetBrains.Application.UI.UIAutomation;

namespace JetBrains.Rider.Backend.Features.Settings.OptionsPage.CodeStyle
{
  /// <summary>
  /// The description that a code style entry shows in place of a code preview.
  /// </summary>
  public class RiderDescriptionPreviewViewModel : IAutomation
  {
    public RiderDescriptionPreviewViewModel(string text)
    {
      Text = text;
    }

    public string Text { get; }
  }
}
