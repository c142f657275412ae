// Stand-in for the vendor platform's MarkupExtensionBase: a markup extension whose value is made for
// the object and the property that it is set on.
using System;
using System.Collections.Generic;
using Avalonia;
using Avalonia.Markup.Xaml;

namespace JetBrains.UI.Avalonia.MarkupExtensions
{
  public abstract class MarkupExtensionBase : MarkupExtension
  {
    public override object ProvideValue(IServiceProvider serviceProvider)
    {
      var target = (IProvideValueTarget)serviceProvider.GetService(typeof(IProvideValueTarget));
      return GetValue(target?.TargetObject as AvaloniaObject, (target?.TargetProperty as AvaloniaProperty)?.PropertyType, null);
    }

    protected abstract object GetValue(AvaloniaObject targetObject, Type targetPropertyType, IDictionary<object, object> affectingValues);
  }
}
