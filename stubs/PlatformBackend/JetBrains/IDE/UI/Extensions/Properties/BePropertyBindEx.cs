// Stand-in for the vendor platform's helper that shows a data-flow property of rich text in the IDE's controls.
using JetBrains.DataFlow;
using JetBrains.Lifetimes;
using JetBrains.Rider.Model.UIAutomation;

namespace JetBrains.IDE.UI.Extensions.Properties
{
  public static class BePropertyBindEx
  {
    /// <summary>A rich text that follows the property while the lifetime lasts.</summary>
    public static BeRichText GetBeRichText(this IProperty<JetBrains.UI.RichText.RichText> text, Lifetime lifetime) =>
      BeCreationExtensions.GetBeRichText(text.Select(lifetime, "BeRichText", value => value.ToModelRichText()), lifetime, false);
  }
}
