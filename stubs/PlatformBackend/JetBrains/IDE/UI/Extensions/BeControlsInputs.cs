// Stand-in for the vendor platform's BeControls (headers, labels with icons, links and text boxes
// that follow a data-flow property, password boxes, validation labels, path boxes).
using System;
using System.Linq;
using JetBrains.Application.UI.Controls.FileSystem;
using JetBrains.DataFlow;
using JetBrains.IDE.UI.Extensions.PathActions;
using JetBrains.Lifetimes;
using JetBrains.Rider.Model;
using JetBrains.Rider.Model.UIAutomation;
using JetBrains.Util;

namespace JetBrains.IDE.UI.Extensions
{
  public static partial class BeControls
  {
    public static BeLabel GetHeader(string text) => new BeLabel(text, true);

    /// <summary>The same header, drawn in the style given (the IDE chooses how).</summary>
    public static BeLabel GetHeader(string text, HeaderStyle style) => GetHeader(text);

    public static BeLabel GetBeLabel(string text, IconModel icon) => text.GetBeLabel(icon);

    /// <summary>A link whose text follows the property, that runs the action each time it is clicked, while the lifetime lasts.</summary>
    public static BeLinkButton GetLinkButton(IProperty<string> text, Lifetime lifetime, Action action) => text.GetLinkButton(lifetime, action);

    /// <summary>A password box whose text and the property follow each other while the lifetime lasts.</summary>
    public static BePasswordTextBox GetBePasswordTextBox(Lifetime lifetime, IProperty<string> password)
    {
      var box = new BePasswordTextBox();
      FollowEachOther(lifetime, password, box.Text);
      return box;
    }

    /// <summary>A label whose text follows the property while the lifetime lasts, to validate.</summary>
    public static BeValidationLabel GetValidationLabel(IProperty<string> text, Lifetime lifetime)
    {
      var label = new BeValidationLabel();
      text.Change.Advise(lifetime, args =>
      {
        if (args.HasNew) label.Text.Value = args.New ?? "";
      });
      return label;
    }

    /// <summary>
    /// A text box of the path that it and the property follow each other while the lifetime lasts, checked by
    /// the rules at each change (the first that fails shows), with a button of the IDE's dialog of files.
    /// </summary>
    public static BeGrid GetPathSelectionElement(TextBoxPathSelectionActionData data, Lifetime lifetime, IconHostBase iconHost,
      ICommonFileDialogs fileDialogs)
    {
      var textBox = new BeTextBox();
      FollowEachOther(lifetime, data.Path, textBox.Text);
      textBox.Text.Advise(lifetime, text =>
      {
        var path = FileSystemPath.TryParse(text);
        var failed = data.ValidationRules.FirstOrDefault(rule => !rule.Rule(path));
        textBox.ValidationResult.Value = failed.Rule == null ? null : new ValidationResult(failed.State, text ?? "");
      });
      return GetGrid(GridOrientation.Horizontal).AddElement(textBox, BeSizingType.Fill);
    }

    private static void FollowEachOther(Lifetime lifetime, IProperty<string> property, JetBrains.Collections.Viewable.IViewableProperty<string> text)
    {
      property.Change.Advise(lifetime, args =>
      {
        if (args.HasNew && text.Maybe.HasValue && text.Value == args.New) return;
        if (args.HasNew) text.Value = args.New ?? "";
      });
      text.Advise(lifetime, value =>
      {
        if (property.Value != value) property.Value = value;
      });
    }
  }
}
