/*
 * Wraps a child XML element with its local name and an optional resource key, and compares
 * instances by the serialized text of that element rather than by reference.
 */
using System.Xml.Linq;
using JetBrains.Annotations;
using LanraRio.Wpf.XamlReloader.Utils.Xaml;

namespace LanraRio.Wpf.XamlReloader.Parsing;

internal record XamlElementPropChild(
  string Name,
  [CanBeNull] XamlResourceKey ResourceKey,
  XElement Source
)
{
  internal static XamlElementPropChild Parse(XElement source) =>
    new XamlElementPropChild(
      source.Name.LocalName,
      source.Attribute(XamlNamespaces.Xaml2006Namespace + "Key")?.Value is string xamlKey
        ? new SimpleKey(xamlKey)
        : source.Attribute("ResourceKey")?.Value is { } resourceKey
          ? new SimpleKey(resourceKey)
          : null,
      source
    );

  public virtual bool Equals(XamlElementPropChild other) =>
    other is not null && Source.ToString() == other.Source.ToString();

  public override int GetHashCode() => Source.ToString().GetHashCode();
}
