// Stand-in for the vendor platform's BeControls: makes the IDE's UI controls that the backend
// fills (grids, texts, links, notifications, file choosers).
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Application.UI.Controls.FileSystem;
using JetBrains.Core;
using JetBrains.DataFlow;
using JetBrains.Lifetimes;
using JetBrains.Rider.Model.UIAutomation;
using JetBrains.Util;

namespace JetBrains.IDE.UI.Extensions
{
  public static partial class BeControls
  {
    public static BeGrid GetEmptyGrid() => new BeGrid();

    /// <summary>An empty grid that lays out its items in the direction given.</summary>
    public static BeGrid GetEmptyGrid(GridOrientation orientation) => new BeGrid(orientation);

    /// <summary>The size of a column of the sizing type (the IDE measures it).</summary>
    public static BeSizingType GetUnitSize(BeSizingType sizing) => sizing;

    /// <summary>An empty grid that lays out its items in the direction given.</summary>
    public static BeGrid GetGrid(GridOrientation orientation = GridOrientation.Vertical) => new BeGrid(orientation);

    /// <summary>A grid of the controls in that direction, each taking the size it needs.</summary>
    public static BeGrid GetAutoGrid(GridOrientation orientation, params BeControl[] controls)
    {
      var grid = new BeGrid(orientation);
      foreach (var control in controls) grid.Items.Add(control);
      return grid;
    }

    /// <summary>An icon of the IDE's icon packs, as the icon host gives it to the IDE.</summary>
    public static BeIcon GetBeIcon(JetBrains.UI.Icons.IconId iconId, IIconHost iconHost) => new BeIcon(iconHost.Transform(iconId));

    /// <summary>The icon as a control to put before a text.</summary>
    public static BeIcon GetIcon(JetBrains.UI.Icons.IconId iconId, IconHostBase iconHost) => GetBeIcon(iconId, iconHost);

    public static BeText GetLabel() => new BeText();

    /// <summary>An empty grid of rows, in the columns whose widths the definition names (as "auto, *").</summary>
    public static BeSpanGrid GetSpanGrid(string verticalLayout) => new BeSpanGrid(verticalLayout);

    /// <summary>A grid of the columns, its cells spaced by the margin.</summary>
    public static BeSpanGrid GetSpanGrid(string verticalLayout, BeMarginType margin) => new BeSpanGrid(verticalLayout);

    /// <summary>A grid of the controls, each sized as given.</summary>
    public static BeGrid GetGrid(GridOrientation orientation, params (BeControl Control, BeSizingType Sizing)[] cells)
    {
      var grid = new BeGrid(orientation);
      foreach (var (control, sizing) in cells) grid.AddElement(control, sizing);
      return grid;
    }

    public static BeSpacer GetSpacer() => new BeSpacer();

    /// <summary>A text box with the text (multi-line or not; its language of highlighting is not used here).</summary>
    public static BeTextBox GetTextControl(string text, bool isSingleLine, object language)
    {
      var textBox = new BeTextBox();
      textBox.Text.Value = text;
      return textBox;
    }

    /// <summary>A button of the content (a text or an icon) that runs the action each time it is clicked, while the lifetime lasts.</summary>
    public static BeButton GetButton(BeControl content, Lifetime lifetime, Action action)
    {
      var button = new BeButton();
      button.Content.Value = content;
      button.Click.Advise(lifetime, _ => action());
      return button;
    }

    /// <summary>The same button, drawn in the style given (the IDE chooses how), with an id to find it by.</summary>
    public static BeButton GetButton(BeControl content, Lifetime lifetime, Action action, BeButtonStyle style, string id) =>
      GetButton(content, lifetime, action);

    /// <summary>A link of the text that runs the action each time it is clicked, while the lifetime lasts.</summary>
    public static BeLinkButton GetLinkButton(string text, Lifetime lifetime, Action action)
    {
      var link = new BeLinkButton();
      link.Text.Value = text;
      link.Click.Advise(lifetime, _ => action());
      return link;
    }

    /// <summary>The same link, with an id to find it by.</summary>
    public static BeLinkButton GetLinkButton(string text, Lifetime lifetime, Action action, string anchor) => GetLinkButton(text, lifetime, action);

    /// <summary>A notification of the kind whose text follows the property while the lifetime lasts.</summary>
    public static BeNotification GetNotification(Lifetime lifetime, IProperty<string> text, BeNotificationType type)
    {
      var notification = new BeNotification(type);
      text.FlowIntoRd(lifetime, notification.Text);
      return notification;
    }

    /// <summary>
    /// A chooser of a path that follows the property both ways while the lifetime lasts: the IDE's
    /// dialog of files (which the IDE shows) starts at the initial folder and the chooser offers the
    /// descriptions as paths to pick; an empty path stands for the default one where there is one.
    /// </summary>
    public static BeFileChooser GetFileChooser(Lifetime lifetime, IProperty<FileSystemPath> property, string tooltip,
      FileSystemPath initialFolder, IconHostBase iconHost, ICommonFileDialogs commonFileDialogs,
      FileSystemPath defaultPath = null, IEnumerable<string> descriptions = null)
    {
      var chooser = new BeFileChooser(tooltip ?? "", initialFolder?.FullPath ?? "", descriptions?.ToList() ?? new List<string>());
      property.Change.Advise_HasNew(lifetime, args => chooser.Path.Value = args.New?.FullPath ?? "");
      chooser.Path.Change.Advise(lifetime, path =>
      {
        var chosen = string.IsNullOrEmpty(path) && defaultPath != null ? defaultPath : FileSystemPath.TryParse(path);
        if (!Equals(property.Value, chosen)) property.Value = chosen;
      });
      return chooser;
    }
  }
}
