/*
 * Markup extension that yields a ShowRiderActionMenuCommand and passes three values to it
 * unchanged: the type whose constructor parameters list the menu's actions, an optional data
 * context type, and whether the menu opens as a context menu with no anchor point instead of below
 * the control.
 */
using System;
using System.Collections.Generic;
using Avalonia;
using Avalonia.Data;
using JetBrains.Annotations;
using JetBrains.AvaloniaExternal.Host.Actions.Commands;
using JetBrains.UI.Avalonia.MarkupExtensions;

namespace JetBrains.AvaloniaExternal.Host.Actions.ActionExtensions;

public class ShowRiderActionMenuExtension : MarkupExtensionBase
{
  private readonly Type myAction;
  private readonly Type myDataContext;
  private readonly bool myIsContext;

  public ShowRiderActionMenuExtension(Type action, Type dataContext, bool isContext)
  {
    myAction = action;
    myDataContext = dataContext;
    myIsContext = isContext;
  }

  [UsedImplicitly]
  public override object ProvideValue(IServiceProvider serviceProvider)
  {
    return base.ProvideValue(serviceProvider);
  }

  /// <summary>
  /// Each call creates a fresh command for the given target object.
  /// </summary>
  protected override object GetValue(AvaloniaObject targetObject,
    Type? targetPropertyType, IDictionary<object, object?>? affectingValues)
  {
    return new ShowRiderActionMenuCommand(targetObject, myAction, myDataContext, myIsContext);
  }
}
