// Stand-in for the vendor platform's helpers that lay out a dialog's rows: a notice of a
// rich text, a grid of named columns, a section the user expands and collapses, the
// label of a text property and a choice of the items of a data-flow list.
using System.Collections.Generic;
using JetBrains.DataFlow;
using JetBrains.Lifetimes;
using JetBrains.Rider.Model.UIAutomation;

namespace JetBrains.IDE.UI.Extensions
{
  public static partial class BeControls
  {
    /// <summary>An empty grid of rows, in the named columns: a filling one takes the width left, the others fit their content.</summary>
    public static BeSpanGrid GetSpanGrid((BeSizingType Sizing, string Name)[] columns) =>
      new BeSpanGrid(string.Join(",", System.Linq.Enumerable.Select(columns, column => column.Sizing == BeSizingType.Fill ? "*" : "auto")));

    /// <summary>A notice of the kind with the text (its icon is the IDE's to draw; the model's notice carries none).</summary>
    public static BeNotification GetNotification(JetBrains.UI.RichText.RichText text, BeNotificationType type, bool wrap, BeIcon icon,
      BeNotificationClose close)
    {
      var notification = new BeNotification(type);
      notification.Text.Value = text?.Text ?? "";
      return notification;
    }
  }

  public static class BeDialogRowsEx
  {
    public static BeLabel WithCustomTextSize(this BeLabel label) => label;

    /// <summary>A label of the property's text (the model's label holds the text it is made with).</summary>
    public static BeLabel GetBeLabel(this IProperty<string> text, Lifetime lifetime) => new BeLabel(text.Value ?? "", false);

    /// <summary>
    /// The content under a check box of the title that expands it: the content is shown while the
    /// property is true, and the check box and the property follow each other while the lifetime lasts.
    /// </summary>
    public static BeGrid InCollapsiblePanel(this BeControl content, Lifetime lifetime, string title, IProperty<bool> expanded)
    {
      var panel = new BeGrid(GridOrientation.Vertical);
      panel.Items.Add(expanded.GetBeCheckBox(lifetime, title));
      panel.Items.Add(content);
      expanded.Change.Advise_HasNew(lifetime, args => content.Visible.Value = args.New ? ControlVisibility.Visible : ControlVisibility.Hidden);
      return panel;
    }

    /// <summary>A choice of the list's items, each drawn by the presenter, that follows the list and the property both ways while the lifetime lasts.</summary>
    public static BeComboBox GetBeComboBox<TItem, TPresentation>(this IProperty<TItem> property, Lifetime lifetime, IListEvents<TItem> items,
      PresentComboItem<TItem, TPresentation> presenter) where TPresentation : BeControl =>
      JetBrains.IDE.UI.Extensions.Properties.BePropertyControlsEx.GetBeComboBox(property, lifetime, items, item => item,
        (itemLifetime, item, _) => presenter(itemLifetime, item, new ComboItemProperties()));
  }
}
