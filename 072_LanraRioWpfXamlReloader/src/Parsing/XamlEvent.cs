/*
 * Recognizes event hookups in XAML: a plain attribute naming an event of its element, a dotted
 * Owner.Event attribute for an attached event, or an EventSetter inside a parent with a
 * TargetType. Each path asks the WPF XAML schema context whether the member is an event. A result
 * keeps the handler name, owning type and source attribute, and equality compares the attribute's
 * serialized text.
 */
using System.Xaml.Schema;
using System.Xml.Linq;
using JetBrains.Annotations;
using LanraRio.Wpf.XamlReloader.Utils;
using LanraRio.Wpf.XamlReloader.Utils.Wpf;
using LanraRio.Wpf.XamlReloader.Utils.Xaml;

namespace LanraRio.Wpf.XamlReloader.Parsing;

public record XamlEvent(
  string Name,
  string HandlerName,
  XamlTypeRef OwnerType,
  XAttribute Source)
{
  private static System.Xaml.XamlSchemaContext SchemaContext => System.Windows.Markup.XamlReader.GetWpfSchemaContext();

  [CanBeNull]
  internal static XamlEvent TryParse(XElement element, XAttribute attr)
  {
    // Namespace declarations and x:-namespace attributes are never treated as events.
    if (attr.IsNamespaceDeclaration
      || attr.Name.Namespace == XamlNamespaces.Xaml2006Namespace)
      return null;

    if (attr.Name.TrySplitDottedName() is { } dotted)
    {
      // An unprefixed attribute has no namespace of its own in XML, so the owner is looked up in
      // the element's namespace.
      var ns = attr.Name.Namespace != XNamespace.None
        ? attr.Name.Namespace
        : element.Name.Namespace;

      if (!IsAttachedEvent(ns, dotted))
        return null;

      var declaringType = new XamlTypeRef(dotted.Owner, XamlNamespace.From(ns));

      return new XamlEvent(dotted.Name, attr.Value, declaringType, attr);
    }
    else
    {
      var xamlType = SchemaContext.GetXamlType(new XamlTypeName(element.Name.Namespace.NamespaceName, element.Name.LocalName));

      // An unknown type or member fails this check, so such attributes yield null.
      if (xamlType?.GetMember(attr.Name.LocalName)?.IsEvent != true)
        return null;

      var declaringType = XamlTypeRef.Parse(element.Name);

      return new XamlEvent(attr.Name.LocalName, attr.Value, declaringType, attr);
    }
  }

  private static bool IsAttachedEvent(XNamespace ns, DottedName dotted)
  {
    // The schema context is tried first; otherwise the owner type is resolved and must expose a
    // public static RoutedEvent field named after the event plus "Event", so Owner.Foo needs a
    // field FooEvent, possibly inherited through FlattenHierarchy.
    if (SchemaContext.GetXamlType(new XamlTypeName(ns.NamespaceName, dotted.Owner))?.GetAttachableMember(dotted.Name)?.IsEvent == true)
      return true;

    if (XamlTypeResolver.TryResolve(dotted.Owner, ns) is not { } type)
      return false;

    var field = type.GetField(dotted.Name + "Event", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.FlattenHierarchy);
    return field != null && typeof(System.Windows.RoutedEvent).IsAssignableFrom(field.FieldType);
  }

  [CanBeNull]
  internal static XamlEvent TryParseFromSetter(XElement child)
  {
    if (child.Name != WpfTypes.EventSetter
      || child.Attribute("Event") is not { } eventAttr
      || child.Attribute("Handler")?.Value is not { } handlerName)
      return null;

    // The owner type comes from the parent's TargetType, so a setter whose parent lacks one is
    // ignored.
    if (child.Parent?.Attribute("TargetType")?.Value is not { } targetType)
      return null;

    var ns = child.Parent.Name.Namespace;

    // A {x:Type ...} value names the type after the extension name; a prefixed name resolves its
    // namespace from the prefix in scope on the style.
    targetType = targetType.Trim();
    if (targetType.StartsWith("{") && targetType.EndsWith("}"))
    {
      // Splitting on whitespace into at most two parts turns "{x:Type local:Foo}" into "x:Type"
      // and "local:Foo"; a value without a second part is rejected.
      var parts = targetType.Substring(1, targetType.Length - 2).Trim().Split((char[])null, 2, System.StringSplitOptions.RemoveEmptyEntries);
      if (parts.Length != 2)
        return null;
      targetType = parts[1].Trim();
    }

    var colon = targetType.IndexOf(':');
    if (colon > 0)
    {
      if (child.Parent.GetNamespaceOfPrefix(targetType.Substring(0, colon)) is not { } prefixNs)
        return null;
      ns = prefixNs;
      targetType = targetType.Substring(colon + 1);
    }

    // Targets that the schema context cannot map to a CLR type are rejected.
    if (SchemaContext.GetXamlType(new XamlTypeName(ns.NamespaceName, targetType))?.UnderlyingType == null)
      return null;

    var declaringType = new XamlTypeRef(targetType, XamlNamespace.From(ns));

    return new XamlEvent(eventAttr.Value, handlerName, declaringType, eventAttr);
  }

  public virtual bool Equals(XamlEvent other) =>
    other is not null && Source.ToString() == other.Source.ToString();

  public override int GetHashCode() => Source.ToString().GetHashCode();
}
