// Stand-in for the vendor platform's helpers that show a data-flow property in the IDE's controls:
// a label of its text, and a property of a control that follows it.
using System;
using JetBrains.Collections.Viewable;
using JetBrains.DataFlow;
using JetBrains.Lifetimes;
using JetBrains.Rider.Model.UIAutomation;

namespace JetBrains.IDE.UI.Extensions.Properties
{
  public static class BePropertyBindEx
  {
    /// <summary>A text whose words follow the property while the lifetime lasts.</summary>
    public static BeText GetBeLabel(this IProperty<string> text, Lifetime lifetime)
    {
      var label = new BeText();
      text.Change.Advise(lifetime, args =>
      {
        if (args.HasNew) label.Text.Value = args.New ?? "";
      });
      return label;
    }

    /// <summary>A rich text that follows the property while the lifetime lasts.</summary>
    public static BeRichText GetBeRichText(this IProperty<JetBrains.UI.RichText.RichText> text, Lifetime lifetime) =>
      BeCreationExtensions.GetBeRichText(text.Select(lifetime, "BeRichText", value => value.ToModelRichText()), lifetime, false);

    /// <summary>The control's property takes the property's value now and each change, while the lifetime lasts.</summary>
    public static void Bind<T>(this IProperty<T> property, Lifetime lifetime, IViewableProperty<T> target)
    {
      property.Change.Advise(lifetime, args =>
      {
        if (args.HasNew) target.Value = args.New;
      });
    }
  }
}
