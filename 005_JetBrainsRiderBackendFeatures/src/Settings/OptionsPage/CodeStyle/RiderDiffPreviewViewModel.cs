using JetBrains.Application.UI.UIAutomation;

namespace JetBrains.Rider.Backend.Features.Settings.OptionsPage.CodeStyle
{
  /// <summary>
  /// The code of a code style entry's preview before and after formatting, as the front end shows them side by side.
  /// </summary>
  public class RiderDiffPreviewViewModel : IAutomation
  {
    public RiderDiffPreviewViewModel(string input, string output)
    {
      Input = input;
      Output = output;
    }

    public string Input { get; }
    public string Output { get; }
  }
}
