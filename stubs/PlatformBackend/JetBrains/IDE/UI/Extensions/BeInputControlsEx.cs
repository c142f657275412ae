// Stand-in for the vendor platform's helpers of the IDE's input controls: their description, their
// rules of validation, spinners, dialogs of OK and Cancel, grids of sized cells and colours.
using System;
using JetBrains.Collections.Viewable;
using JetBrains.DataFlow;
using JetBrains.Lifetimes;
using JetBrains.Rider.Model;
using JetBrains.Rider.Model.UIAutomation;
using JetBrains.Util;

namespace JetBrains.IDE.UI.Extensions
{
  public static class BeInputControlsEx
  {
    /// <summary>The control with its description before it.</summary>
    public static BeControl WithDescription(this BeControl control, string description) =>
      BeControls.GetGrid(GridOrientation.Horizontal).AddElement(description.GetBeLabel()).AddElement(control);

    /// <summary>A spinner of the number that it and the property follow each other while the lifetime lasts.</summary>
    public static BeSpinner GetBeSpinner(this IProperty<int> property, Lifetime lifetime, int min, int max, int step)
    {
      var spinner = new BeSpinner("", min, max);
      property.Change.Advise(lifetime, args =>
      {
        if (args.HasNew && (!spinner.Value.Maybe.HasValue || spinner.Value.Value != args.New)) spinner.Value.Value = args.New;
      });
      spinner.Value.Advise(lifetime, value =>
      {
        if (property.Value != value) property.Value = value;
      });
      return spinner;
    }

    /// <summary>The password box shows the message in an error while the rule fails for its text, checked at each change and when asked.</summary>
    public static BePasswordTextBox WithValidationRule(this BePasswordTextBox box, Lifetime lifetime, Func<string, bool> rule,
      string message, ValidationStyle style, IconModel icon, Func<BePasswordTextBox, IViewableProperty<string>> value)
    {
      WithRule(lifetime, (value ?? (b => b.Text))(box), box.ValidationResult, box.Revalidate, rule, message);
      return box;
    }

    /// <summary>The label shows the message in an error while the rule fails for its text, checked at each change and when asked.</summary>
    public static BeValidationLabel WithValidationRule(this BeValidationLabel label, Lifetime lifetime, Func<string, bool> rule,
      string message, ValidationStyle style, IconModel icon, Func<BeValidationLabel, IViewableProperty<string>> value)
    {
      WithRule(lifetime, (value ?? (l => l.Text))(label), label.ValidationResult, label.Revalidate, rule, message);
      return label;
    }

    private static void WithRule(Lifetime lifetime, IViewableProperty<string> text, IViewableProperty<ValidationResult> result,
      ISignal<ValidationTrigger> revalidate, Func<string, bool> rule, string message)
    {
      void Validate() => result.Value = rule(text.Maybe.HasValue ? text.Value : null) ? null : new ValidationResult(ValidationStates.error, message ?? "");
      text.Advise(lifetime, _ => Validate());
      revalidate.Advise(lifetime, _ => Validate());
    }

    /// <summary>
    /// A dialog of the control with OK (which runs its action and closes the dialog) and Cancel (which runs
    /// its own and closes it).
    /// </summary>
    public static BeDialog GetBeOkCancelDialog(this BeControl content, Lifetime lifetime, string id, Action onOk, Action onCancel,
      DialogModality modality, string caption, BeControlSizeFixed size, bool resizable, DialogLayoutPersistenceMode persistenceMode,
      BeDialogControlBox controlBox)
    {
      var dialog = content.InDialog(caption, id, modality, size, persistenceMode, controlBox);
      dialog.WithCustomButton(BeControls.GetButton("OK".GetBeLabel(), lifetime), lifetime, onOk, BeCommonBehavior.VALIDATE_ABORT, DialogResult.OK);
      dialog.WithCustomButton(BeControls.GetButton("Cancel".GetBeLabel(), lifetime), lifetime, onCancel, BeCommonBehavior.VALIDATE_ABORT, DialogResult.Cancel);
      return dialog;
    }

    /// <summary>The controls added to the grid, each sized as given.</summary>
    public static BeGrid AddElements(this BeGrid grid, params (BeControl Control, BeSizingType Sizing)[] elements)
    {
      foreach (var (control, sizing) in elements) grid.AddElement(control, sizing);
      return grid;
    }

    /// <summary>The control with the margins, which the IDE draws.</summary>
    public static T WithMargin<T>(this T control, BeMargins margins, Lifetime lifetime) where T : BeControl => control;

    /// <summary>The control drawn on the colours of the light and dark themes (the IDE draws them).</summary>
    public static T WithColor<T>(this T control, DualColor color, Lifetime lifetime) where T : BeControl => control;

    /// <summary>An icon of the IDE's icon packs, as the icon host gives it to the IDE.</summary>
    public static BeIcon GetBeIcon(this JetBrains.UI.Icons.IconId iconId, IconHostBase iconHost) => new BeIcon(iconHost.Transform(iconId));

    /// <summary>A text control whose text follows the property while the lifetime lasts.</summary>
    public static BeTextControl GetTextControl(this IProperty<string> text, Lifetime lifetime, bool isReadOnly)
    {
      var control = new BeTextControl(false);
      text.Change.Advise(lifetime, args =>
      {
        if (args.HasNew) control.Text.Value = args.New ?? "";
      });
      return control;
    }
  }
}
