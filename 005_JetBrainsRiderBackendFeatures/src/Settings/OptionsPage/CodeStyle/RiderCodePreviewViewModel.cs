using JetBrains.Application.UI.UIAutomation;

namespace JetBrains.Rider.Backend.Features.Settings.OptionsPage.CodeStyle
{
  /// <summary>
  /// The code of a code style entry's preview, as the front end shows it.
  /// </summary>
  public class RiderCodePreviewViewModel : IAutomation
  {
    public RiderCodePreviewViewModel(string text)
    {
      Text = text;
    }

    public string Text { get; }
  }
}
