// Stand-in for the vendor platform's controls of the resource files' editor's view: a grid with its
// margin (the IDE's), a split of two controls whose proportion the IDE does not keep, a search box and
// a toggle button that follow their properties, and a separator.
using System;
using JetBrains.DataFlow;
using JetBrains.Lifetimes;
using JetBrains.Rider.Model.UIAutomation;

namespace JetBrains.IDE.UI.Extensions
{
  public static partial class BeControls
  {
    public static BeGrid GetEmptyGrid(GridOrientation orientation, BeMarginType margin) => new BeGrid(orientation);

    public static BeSplitter GetSplitControl(this BeControl first, BeControl second, float proportion, bool isVertical,
      SplitterLayoutPersistenceMode persistenceMode) => GetSplitControl(first, second, proportion, isVertical);

    /// <summary>A search box whose text follows the property both ways while the lifetime lasts.</summary>
    public static BeTextBox GetSearchBox(Lifetime lifetime, IProperty<string> filter, Place place)
    {
      var textBox = new BeTextBox();
      textBox.Text.Value = filter.Value;
      filter.Change.Advise_HasNew(lifetime, args => textBox.Text.Value = args.New);
      textBox.Text.Advise(lifetime, value => filter.Value = value);
      return textBox;
    }

    public static BeSpacer GetSeparator(GridOrientation orientation) => new BeSpacer();

    public static BeIcon GetIcon(JetBrains.UI.Icons.IconId iconId, IIconHost iconHost) => GetBeIcon(iconId, iconHost);

    public static BeToggleButton GetToggleButton(BeControl icon, Lifetime lifetime, string text, string tooltip, string id)
    {
      var button = new BeToggleButton(text);
      button.Icon.Value = icon;
      button.Tooltip.Value = tooltip;
      return button;
    }
  }
}
