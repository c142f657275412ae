// Stand-in for the vendor platform's TextDataValidationEx: the icon of a validation state, and a text
// box that asks for a text other than the one it started with.
using JetBrains.Application.UI.Icons.CommonThemedIcons;
using JetBrains.Lifetimes;
using JetBrains.Rider.Model;
using JetBrains.Rider.Model.UIAutomation;

namespace JetBrains.IDE.UI.Extensions.Validation
{
  public static class TextDataValidationEx
  {
    /// <summary>The icon of the state: none for a valid text.</summary>
    public static IconModel GetIcon(ValidationStates state, IconHostBase iconHost) => state switch
    {
      ValidationStates.warning => iconHost.Transform(CommonThemedIcons.Warning.Id),
      ValidationStates.error => iconHost.Transform(CommonThemedIcons.Error.Id),
      _ => null
    };

    /// <summary>The text box shows the state (with the message, if any) while its text is still the one given.</summary>
    public static BeTextBox WithDifferentText(this BeTextBox textBox, string text, Lifetime lifetime, IconModel icon,
      ValidationStates state, string message, bool validateOnStart)
    {
      textBox.Text.Advise(lifetime, current =>
      {
        if (current == text) textBox.ValidationResult.Value = new ValidationResult(state, message ?? "");
      });
      return textBox;
    }
  }
}
