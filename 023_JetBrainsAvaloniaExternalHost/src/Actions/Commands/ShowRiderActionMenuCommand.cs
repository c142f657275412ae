/*
 * Builds a menu from a group of action types and sends it through the control's RiderControlRoot.
 * The group type's only public constructor lists the actions as its parameters. Execute
 * instantiates each action and keeps it if Update allows it against an optional data context. It
 * then maps each kept action to a separator or to an item with a title and light and dark SVG
 * icons, attaches the group to a ContextMenu action, and sends it either anchored under the
 * control or with no point.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Threading;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Input;
using Avalonia.Styling;
using Avalonia.VisualTree;
using JetBrains.AvaloniaExternal.Host.RemoteSurface;
using JetBrains.Application.DataContext;
using JetBrains.Application.I18n;
using JetBrains.Application.UI.Actions;
using JetBrains.Application.UI.ActionsRevised.Menu;
using JetBrains.Rider.Model;
using JetBrains.UI.Avalonia.Actions;
using JetBrains.UI.Avalonia.Icons;
using JetBrains.Util;


namespace JetBrains.AvaloniaExternal.Host.Actions.Commands;

public class ShowRiderActionMenuCommand : System.Windows.Input.ICommand
{
  /// <summary>
  /// Put before each item's action type name to form its id, so a RefreshAction item gets the id
  /// "__CtxMenu__RefreshAction".
  /// </summary>
  public const string CustomMenuItemPrefix = "__CtxMenu__";

  private readonly Type myAction;
  private readonly Type? myDataContext;
  private readonly bool myIsContext;
  public Control? Control { get; }

  public ShowRiderActionMenuCommand(AvaloniaObject? control, Type action, Type? dataContext,
    bool isContext)
  {
    myIsContext = isContext;
    myAction = action;
    myDataContext = dataContext;
    Control = control as Control;
  }

  #region ICommand

  public bool CanExecute(object? parameter)
  {
    return true;
  }

  public void Execute(object? parameter)
  {
    if (Control?.GetVisualRoot() is not RiderControlRoot riderControlRoot)
      return;

    var action =
      RiderActionBuilder.CreateForAction("ContextMenu");

    // The data context type is constructed with the control's DataContext as its only argument,
    // and a result that is not an IDataContext becomes null.
    var dataContext = myDataContext == null
      ? null
      : Activator.CreateInstance(myDataContext, Control.DataContext) as IDataContext;

    // Single throws unless the type has exactly one public instance constructor. Action types that
    // are not IExecutableAction are always kept; for the rest, Update decides and may fill in the
    // fresh presentation, whose Text later becomes the title.
    var actions = myAction.GetConstructors(BindingFlags.Public | BindingFlags.Instance).Single().GetParameters()
      .Select(x => new
      {
        TitleAttribute = x.GetCustomAttribute<CustomTitleAttribute>(),
        ActionWithPresentation = new ActionWithPresentation(x.ParameterType, new ActionPresentation())
      })
      .Where(x =>
        (Activator.CreateInstance(x.ActionWithPresentation.Action) as IExecutableAction)?.Update(dataContext,
          x.ActionWithPresentation.Presentation, null) ?? true).ToArray();
    // An empty menu is never sent.
    if (!actions.Any())
      return;

    var def = new GroupRiderActionDef(myAction.Name, actions.Select(BaseActionDef (x) =>
    {
      // A separator takes its caption from the parameter's CustomTitle attribute, if it has one.
      if (x.ActionWithPresentation.Action == typeof(JetBrains.Application.UI.ActionSystem.ActionsRevised.Menu.Separator))
        return new SeparatorActionDef(
          GetActionTitleFromResource(x.TitleAttribute?.ResourceType,
            x.TitleAttribute?.TextResourceName));

      return new SingleRiderActionDef(
        GetActionTitle(x.ActionWithPresentation), CustomMenuItemPrefix + x.ActionWithPresentation.Action.Name, null,
        GetActionIcon(riderControlRoot, x.ActionWithPresentation));
    }).ToArray());

    action.WithContextMenuValue("ContextMenu", def);

    (AvaloniaLocator.Current.GetService<IFocusManager>() as FocusManager)?.Focus(Control);

    Point? point = null;
    // For a non-context menu the anchor is the control's bottom-right corner moved 14 units down
    // and translated into root coordinates, so bounds of 80x24 give (80, 38) before translation.
    if (!myIsContext)
      if (Control.GetVisualRoot() is Visual visual)
        point = Control.TranslatePoint(new Point(Control.Bounds.Width, Control.Bounds.Height) + new Vector(0, 14), visual);

    riderControlRoot.InvokeRemoteAction(action.Build(point));
  }

  public event EventHandler? CanExecuteChanged;

  #endregion

  private record struct ActionWithPresentation(Type Action, ActionPresentation Presentation);

  private static string GetActionTitle(ActionWithPresentation actionWithPresentation)
  {
    var (type, presentation) = actionWithPresentation;
    // Text set by Update takes precedence over the resource named by the type's ActionAttribute.
    if (!string.IsNullOrEmpty(presentation.Text))
      return presentation.Text;

    var m = type.GetCustomAttribute<ActionAttribute>();

    return GetActionTitleFromResource(m.ResourceType, m.TextResourceName);
  }

  /// <summary>
  /// The upper 32 bits come from the hash of a random Guid and the lower bits from Interlocked
  /// increments, so icon ids are distinct within the process.
  /// </summary>
  private static long mySvgIdentity = (Guid.NewGuid().GetHashCode() & 0xFFFFFFFF) << 32;

  /// <summary>
  /// Reads the resource type's public static ResourceManager property by reflection; a null type
  /// gives null.
  /// </summary>
  internal static string? GetActionTitleFromResource(Type? resType, string? resName)
  {
    return ((JetResourceManager?)resType?.GetProperty("ResourceManager", BindingFlags.Public | BindingFlags.Static).GetValue(null))
      ?.GetString(resName, null);
  }

  private static IconModel? GetActionIcon(RiderControlRoot riderControlRoot, ActionWithPresentation actionWithPresentation)
  {
    var (type, presentation) = actionWithPresentation;
    // The icon is looked up by the type name without a trailing "Action", so RefreshAction looks
    // up Refresh.
    var iconName = StringUtil.TrimFromEnd(type.Name, "Action");
    var icon = riderControlRoot.GetRawSvgData(iconName, ThemeVariant.Light);
    var iconDark = riderControlRoot.GetRawSvgData(iconName, ThemeVariant.Dark);

    // Both theme variants are required; if either one is missing, the item gets no icon.
    if (icon is null || iconDark is null)
      return null;

    var id = Interlocked.Increment(ref mySvgIdentity);
    var sourceId =
      new ImageIconModelId(id, type.Name + ".svg", null, null);
    const int themeAwareness = 2;

    var source = new ImageIconSources(id, type.Name + ".svg", [
      new IconSource(type.Name + ".svg", icon),
      new IconSource(type.Name + "_dark.svg", iconDark)
    ]);

    return new ImageIconModel(sourceId, 16, 16, themeAwareness, source);
  }
}
