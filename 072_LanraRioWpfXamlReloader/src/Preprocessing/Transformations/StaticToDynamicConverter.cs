using System;
using System.Linq;
using System.Xml.Linq;
using LanraRio.Wpf.XamlReloader.Parsing;
using LanraRio.Wpf.XamlReloader.Utils.Wpf;

namespace LanraRio.Wpf.XamlReloader.Preprocessing.Transformations;

internal class StaticToDynamicConverter : IXamlTransformation
{
  public void Transform(XDocument document)
  {
    if (document.Root == null)
    {
      throw new InvalidOperationException("XAML document has no root element");
    }

    foreach (var element in document.Root.DescendantsAndSelf())
    {
      // this triggers update on already loaded instances
      if (IsInBindingContext(element))
      {
        continue;
      }

      // {StaticResource} -> {DynamicResource} for inline values
      // {x:Static res:...} can't be converted -- they're able to reference non-dependency properties

      if (element.Name == WpfTypes.StaticResource)
      {
        // StaticResource defined in BasedOn: we can't DynamicResource it because setters are sealed
        if (element.Parent?.Name.LocalName.EndsWith(".BasedOn") == true)
        {
          continue;
        }

        element.Name = WpfTypes.DynamicResource; // {StaticResource} -> {DynamicResource}
      }

      foreach (var attr in element.Attributes())
      {
        // BasedOn can't be dynamic resource, it must be static
        if (attr.Name.LocalName == "BasedOn")
        {
          continue;
        }

        // Only the markup text is rewritten, keeping the resource key and anything after it. For
        // example, "{StaticResource Brush}" becomes "{DynamicResource Brush}".
        if (XamlPropertyValue.Parse(attr, element) is ResourceReferenceAttr resRef)
        {
          var markup = resRef.RawMarkup;
          if (markup.StartsWith("{StaticResource"))
          {
            attr.Value = "{DynamicResource" + markup.Substring("{StaticResource".Length);
          }
        }
      }
    }
  }

  private static bool IsInBindingContext(XElement element)
  {
    return element.AncestorsAndSelf().Any(e => WpfTypes.BindingElements.Contains(e.Name));
  }
}
