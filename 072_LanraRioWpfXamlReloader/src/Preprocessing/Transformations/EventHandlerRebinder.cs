using System;
using System.Linq;
using System.Xml.Linq;
using LanraRio.Wpf.XamlReloader.Parsing;
using LanraRio.Wpf.XamlReloader.Utils.Events;

namespace LanraRio.Wpf.XamlReloader.Preprocessing.Transformations;

internal class EventHandlerRebinder : IXamlTransformation
{
  private readonly object handlerOwner;

  public EventHandlerRebinder(object handlerOwner)
  {
    this.handlerOwner = handlerOwner;
  }

  /// <summary>
  /// Handlers in the reloaded markup are bound late to handlerOwner, because the reloaded markup
  /// has no compiled code behind it.
  /// </summary>
  public void Transform(XDocument document)
  {
    if (document.Root == null)
    {
      throw new InvalidOperationException("XAML document has no root element");
    }

    var writer = LateBoundEventHandlerWriter.For(document.Root, handlerOwner);

    foreach (var element in document.Root.DescendantsAndSelf())
    {
      // Attributes are copied first because rebinding may change the element's attributes while
      // they are being listed.
      foreach (var attr in element.Attributes().ToArray())
      {
        var ev = XamlEvent.TryParse(element, attr);
        if (ev != null)
        {
          writer.Rebind(element, attr, ev);
        }
      }

      // EventSetter is actually processed by WPF XAML loader, so there's something in the original XAML
      // need to also process <EventSetter>
      foreach (var setter in element.Elements().ToArray()) // ToArray because we modify document tree inside
      {
        var ev = XamlEvent.TryParseFromSetter(setter);
        if (ev != null)
        {
          writer.RebindSetter(setter, ev);
        }
      }
    }
  }
}
