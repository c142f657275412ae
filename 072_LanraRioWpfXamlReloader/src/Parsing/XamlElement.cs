using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using JetBrains.Annotations;
using LanraRio.Wpf.XamlReloader.Matching;
using LanraRio.Wpf.XamlReloader.Utils.Wpf;
using LanraRio.Wpf.XamlReloader.Utils.Xaml;

namespace LanraRio.Wpf.XamlReloader.Parsing;

/// <summary>Structural description of a runtime XAML element. Equality is based on the source markup.</summary>
public record XamlElement(
    ElementKey          Key,           // identity of the element
    ElementKey          ParentKey,     // identity of the parent element
    XamlTypeRef         Type,                      // structural type reference
    [CanBeNull] string  XName,                     // element name, null if absent
    XamlChild[]         Children,                  // ordered child elements
    XamlProperty[]      Properties,                // attribute + property-element properties
    XamlEvent[]         Events,                    // event registrations
    XmlnsDeclaration[]  Xmlns,                     // xmlns:foo="..." and xmlns="..." declared on this element
    bool                IsAtomicFragment,          // has text or mixed content, or is of an atomic fragment type
    XElement            Source                     // link back to the source XElement
) {
  [CanBeNull]
  public XamlProperty TryGetProperty(string name) =>
      Properties.FirstOrDefault(p => p.Name == name);

  internal static XamlElement Parse(XElement element, ElementKey key, ElementKey parentKey,
      XamlSourceIndex index) {
    // Keyed by name, so a later entry replaces an earlier one: text content and then property
    // elements override an attribute of the same name.
    var props = new Dictionary<string, XamlProperty>();
    foreach (var attribute in element.Attributes()) {
      if (XamlProperty.TryParseAttribute(element, attribute) is var prop && prop != null) {
        props[prop.Name] = prop;
      }
    }

    if (XamlProperty.TryParseTextContent(element) is var textProp && textProp != null) {
      props[textProp.Name] = textProp;
    }

    // This is decided before children are read, so an atomic element still gets its property
    // elements but none of its child elements.
    var isAtomic = props.Values.Any(p => p.Value is TextContentAttr or MixedContentAttr)
                   || WpfTypes.AtomicFragmentTypes.Contains(element.Name);

    var events = new List<XamlEvent>();
    foreach (var a in element.Attributes()) {
      if (XamlEvent.TryParse(element, a) is { } ev) events.Add(ev);
    }

    var children = new List<XamlChild>();
    foreach (var child in element.Elements()) {
      var p = XamlProperty.TryParsePropertyElement(child);
      // Property elements go into Properties and are never counted as children.
      if (p != null) { props[p.Name] = p; continue; }

      if (!isAtomic) {
        // Promoted parsing is tried first, and a child is added at most once.
        var promoted = XamlChild.TryParsePromoted(child, index);
        if (promoted != null) { children.Add(promoted); continue; }

        if (XamlChild.TryParseRegular(child, index) is { } c) children.Add(c);
      }
    }

    var type = XamlTypeRef.Parse(element.Name);
    var xmlns = element.Attributes().Where(a => a.IsNamespaceDeclaration).Select(XmlnsDeclaration.Parse).ToArray();

    return new XamlElement(key, parentKey, type, element.GetElementName(), children.ToArray(), props.Values.ToArray(), events.ToArray(), xmlns, isAtomic, element);
  }

  /// <summary>
  /// Equality compares the serialized markup only, so Key, ParentKey and the parsed members are
  /// ignored, and two identical elements at different positions are equal.
  /// </summary>
  public virtual bool Equals(XamlElement other) =>
      other is not null && Source.ToString() == other.Source.ToString();

  public override int GetHashCode() => Source.ToString().GetHashCode();

  /// <summary>
  /// Shortens the record's ToString to the type name and key.
  /// </summary>
  protected virtual bool PrintMembers(StringBuilder builder) {
    builder.Append(Type.Name).Append(" #").Append(Key);
    return true;
  }
}
