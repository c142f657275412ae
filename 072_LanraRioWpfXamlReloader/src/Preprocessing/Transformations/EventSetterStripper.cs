/*
 * Finds every child element anywhere in the tree that XamlEvent.TryParseFromSetter recognizes as
 * an event setter and removes it from its parent, so the document no longer contains those
 * setters.
 */
using System.Linq;
using System.Xml.Linq;
using LanraRio.Wpf.XamlReloader.Parsing;

namespace LanraRio.Wpf.XamlReloader.Preprocessing.Transformations;

internal class EventSetterStripper : IXamlTransformation
{
  public void Transform(XDocument document)
  {
    if (document.Root == null)
    {
      // With no root element there is nothing to strip, so this returns instead of throwing.
      return;
    }

    foreach (var element in document.Root.DescendantsAndSelf())
    {
      foreach (var setter in element.Elements().ToArray()) // ToArray because we modify document tree inside
      {
        var ev = XamlEvent.TryParseFromSetter(setter);
        if (ev != null)
        {
          setter.Remove();
        }
      }
    }
  }
}
