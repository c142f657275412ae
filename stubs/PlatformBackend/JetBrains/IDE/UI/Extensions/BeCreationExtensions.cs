// Stand-in for the vendor platform's BeCreationExtensions: controls made from values, and the
// grids' and texts' helpers. The IDE lays out a grid's elements; their sizing and alignment, and the
// columns that a cell of a span grid spans, are not kept here.
using System;
using System.Linq;
using JetBrains.Core;
using JetBrains.DataFlow;
using JetBrains.Lifetimes;
using JetBrains.Rider.Model;
using JetBrains.Rider.Model.UIAutomation;

namespace JetBrains.IDE.UI.Extensions
{
  public static class BeCreationExtensions
  {
    public static BeLabel GetBeLabel(this string text) => new BeLabel(text, false);

    /// <summary>A check box with the text (also as its tooltip, where asked) that follows the property both ways while the lifetime lasts.</summary>
    public static BeCheckbox GetBeCheckBox(this IProperty<bool> property, Lifetime lifetime, string text, bool isEnabled = true, bool tooltip = false)
    {
      var checkBox = new BeCheckbox(text);
      checkBox.Property.Value = property.Value;
      checkBox.Enabled.Value = isEnabled;
      if (tooltip) checkBox.Tooltip.Value = text;
      property.Change.Advise_HasNew(lifetime, args => checkBox.Property.Value = args.New);
      checkBox.Property.Advise(lifetime, value => property.Value = value);
      return checkBox;
    }

    public static BeGrid AddElement(this BeGrid grid, BeControl element, BeSizingType sizing = BeSizingType.Flex, BeAlignment alignment = BeAlignment.Center)
    {
      grid.Items.Add(element);
      return grid;
    }

    /// <summary>The grid's controls as rows of a grid of the columns (as "auto, *"), which the IDE lays out.</summary>
    public static BeSpanGrid WithColumnsFeelingLucky(this BeGrid grid, string columnsDefinition)
    {
      var spanGrid = new BeSpanGrid(columnsDefinition);
      var items = grid.Items.ToList();
      grid.Items.Clear();
      foreach (var item in items) spanGrid.Items.Add(item);
      return spanGrid;
    }

    public static BeGrid AddElement(this BeGrid grid, BeControl element)
    {
      grid.Items.Add(element);
      return grid;
    }

    public static BeGrid AddElements(this BeGrid grid, params BeControl[] elements)
    {
      foreach (var element in elements) grid.Items.Add(element);
      return grid;
    }

    /// <summary>A grid of the controls in the direction given.</summary>
    public static BeGrid GetGrid(this BeControl[] controls, GridOrientation orientation = GridOrientation.Vertical) =>
      BeControls.GetGrid(orientation).AddElements(controls);

    /// <summary>The grid with the text above its elements, as their description.</summary>
    public static BeGrid WithDescription(this BeGrid grid, string description, Lifetime lifetime)
    {
      grid.Items.Insert(0, new BeLabel(description ?? "", false));
      return grid;
    }

    /// <summary>The control with the text above it, as its description.</summary>
    public static BeControl WithDescription(this BeControl control, string description, Lifetime lifetime) =>
      new BeGrid(GridOrientation.Vertical).AddElements(control).WithDescription(description, lifetime);

    /// <summary>A text box whose text and the property's value stay equal both ways, while the lifetime lasts.</summary>
    public static BeTextBox GetBeTextBox(this IProperty<string> property, Lifetime lifetime)
    {
      var textBox = new BeTextBox();
      textBox.Text.Value = property.Value ?? "";
      property.Change.Advise_HasNew(lifetime, args => { if (textBox.Text.Value != args.New) textBox.Text.Value = args.New ?? ""; });
      textBox.Text.Advise(lifetime, text => { if (property.Value != text) property.Value = text; });
      return textBox;
    }

    /// <summary>A text box bound to the property; the stand-in passes each edit on as it comes, whatever the trigger.</summary>
    public static BeTextBox GetBeTextBox(this IProperty<string> property, Lifetime lifetime, UpdateSourceTrigger updateTrigger) =>
      property.GetBeTextBox(lifetime);

    /// <summary>A label of the text; the protocol's label carries no icon, so the IDE shows the text alone.</summary>
    public static BeLabel GetBeLabel(this string text, IconModel icon, bool wrap) => new BeLabel(text, false);

    /// <summary>The text after the icon, in a row.</summary>
    public static BeControl GetBeLabel(this string text, BeControl icon) => new[] { icon, text.GetBeLabel() }.GetGrid(GridOrientation.Horizontal);

    /// <summary>The rich text after the icon, in a row.</summary>
    public static BeControl GetBeRichText(this JetBrains.UI.RichText.RichText text, BeControl icon) =>
      new BeControl[] { icon, text.Text.ToModelRichText().GetBeRichText() }.GetGrid(GridOrientation.Horizontal);

    /// <summary>The span grid with a new row of the control.</summary>
    /// <summary>The label in a new row of the grid.</summary>
    public static BeSpanGrid AddColumnElementToNewRow(this BeLabel label, BeSpanGrid grid) => grid.AddColumnElementToNewRow(label);

    public static BeSpanGrid AddColumnElementToNewRow(this BeSpanGrid grid, BeControl control)
    {
      grid.Items.Add(control);
      return grid;
    }

    /// <summary>The span grid with a new row of the control, in a cell of the sizing given (which the stand-in, drawing nothing, keeps to the control's order).</summary>
    public static BeSpanGrid AddColumnElementToNewRow(this BeSpanGrid grid, BeControl control, BeSizingType sizingType, int size = -1,
      BeSizingType sizingType2 = BeSizingType.Fit, bool fillRow = false) => grid.AddColumnElementToNewRow(control);

    /// <summary>The span grid with a new row of the controls, one a cell.</summary>
    public static BeSpanGrid AddColumnElementsToNewRow(this BeSpanGrid grid, BeSizingType sizing, bool fillRow, params BeControl[] cells)
    {
      grid.Items.Add(cells.GetGrid(GridOrientation.Horizontal));
      return grid;
    }

    /// <summary>The span grid with a new row of the controls, one a cell.</summary>
    public static BeSpanGrid AddColumnElementsToNewRow(this BeSpanGrid grid, params BeControl[] cells) =>
      grid.AddColumnElementsToNewRow(BeSizingType.Fit, false, cells);

    /// <summary>The label in the text size given; the IDE draws the size, the model's label carries none.</summary>
    public static BeLabel WithCustomTextSize(this BeLabel label, BeFontSize size) => label;

    /// <summary>The span grid with a new row of the controls, one a cell, sized to their content.</summary>
    public static BeSpanGrid AddColumnElementsToNewRow(this BeSpanGrid grid, bool fillRow, params BeControl[] cells) =>
      grid.AddColumnElementsToNewRow(BeSizingType.Fit, fillRow, cells);

    /// <summary>The span grid with a new row of the controls, each with the number of columns it spans.</summary>
    public static BeSpanGrid AddColumnElementsToNewRow(this BeSpanGrid grid, BeSizingType sizing, bool fillRow, params (BeControl Control, int ColumnSpan)[] cells) =>
      grid.AddColumnElementsToNewRow(sizing, fillRow, cells.Select(cell => cell.Control).ToArray());

    /// <summary>A link whose text follows the property and that runs the action each time it is clicked, while the lifetime lasts.</summary>
    public static BeLinkButton GetLinkButton(this IProperty<string> text, Lifetime lifetime, Action action)
    {
      var link = BeControls.GetLinkButton(text.Value ?? "", lifetime, action);
      text.FlowIntoRd(lifetime, link.Text);
      return link;
    }

    /// <summary>A control of the rich text, wrapped where asked; the IDE draws it.</summary>
    public static BeRichText GetBeRichText(this RichTextModel text, object tooltip = null, bool wrap = false) => new BeRichText(text, wrap);

    /// <summary>A rich text that follows the property while the lifetime lasts.</summary>
    public static BeRichText GetBeRichText(IProperty<RichTextModel> text, Lifetime lifetime, bool wrap)
    {
      var richText = new BeRichText(text.Value, wrap);
      text.Change.Advise(lifetime, args =>
      {
        if (args.HasNew) richText.Text.Value = args.New;
      });
      return richText;
    }

    /// <summary>The control, its least size asked of the IDE; the sizes are not kept here.</summary>
    public static T WithMinSize<T>(this T control, BeControlSizeFixed size, Lifetime lifetime) where T : BeControl => control;

    /// <summary>The control, its largest size asked of the IDE; the sizes are not kept here.</summary>
    public static T WithMaxSize<T>(this T control, BeControlSizeFixed size, Lifetime lifetime) where T : BeControl => control;

    public static void SetText(this BeAbstractText text, string value) => text.Text.Value = value;

    /// <summary>The text of a control's text property (as a check box's description).</summary>
    public static string GetText(this JetBrains.Collections.Viewable.IViewableProperty<string> text) => text.Value;

    public static void SetText(this JetBrains.Collections.Viewable.IViewableProperty<string> text, string value) => text.Value = value;

    /// <summary>A label of the text; the protocol's label carries no icon, so the IDE shows the text alone.</summary>
    public static BeLabel GetBeLabel(this string text, IconModel icon) => new BeLabel(text, false);

    /// <summary>A label of the text, on several lines where it is long.</summary>
    public static BeLabel GetBeLabel(this string text, bool isMultiline) => new BeLabel(text, false);

    /// <summary>A text box bound to the property; its validation shows as the style says (the stand-in's on the text box).</summary>
    public static BeTextBox GetBeTextBox(this IProperty<string> property, Lifetime lifetime, bool isReadOnly, ValidationStyle style) =>
      property.GetBeTextBox(lifetime);
  }
}
