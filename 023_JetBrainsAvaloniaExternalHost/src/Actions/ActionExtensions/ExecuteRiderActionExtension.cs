/*
 * Markup extension that turns an action name given in XAML into an ExecuteRiderActionCommand.
 * ProvideValue only defers to the base class, and GetValue builds a new command for the given
 * target object on each call.
 */
using System;
using System.Collections.Generic;
using Avalonia;
using Avalonia.Data;
using JetBrains.Annotations;
using JetBrains.AvaloniaExternal.Host.Actions.Commands;
using JetBrains.UI.Avalonia.MarkupExtensions;

namespace JetBrains.AvaloniaExternal.Host.Actions.ActionExtensions;

public class ExecuteRiderActionExtension : MarkupExtensionBase
{
  private readonly string myAction;

  public ExecuteRiderActionExtension(string action)
  {
    myAction = action;
  }

  [UsedImplicitly]
  public override object ProvideValue(IServiceProvider serviceProvider)
  {
    return base.ProvideValue(serviceProvider);
  }

  protected override object GetValue(AvaloniaObject targetObject,
    Type? targetPropertyType, IDictionary<object, object>? affectingValues)
  {
    return new ExecuteRiderActionCommand(targetObject, myAction);
  }
}
