/*
 * Converts XAML attributes, element text and property elements into XamlProperty records that pair
 * a name and a value variant with an optional namespace, a kind (Resources, Style or Regular) and
 * the XML node they came from. The attribute path rejects namespace declarations, x: directives, a
 * plain Name and event attributes before parsing. The property element path also gathers event
 * setters from keyed Styles under a Resources element. Equality on the property and value records
 * compares only the serialized Source text, so the parsed fields take no part in it.
 */
#nullable enable

using System.Collections.Generic;
using System.Linq;

using JetBrains.Annotations;
using LanraRio.Wpf.XamlReloader.Matching;
using LanraRio.Wpf.XamlReloader.Utils.Wpf;
using LanraRio.Wpf.XamlReloader.Utils.Xaml;

using System.Xml.Linq;

namespace LanraRio.Wpf.XamlReloader.Parsing;

/* A single XAML property or attribute. */
public record XamlProperty(string Name, XamlPropertyValue Value,
    [CanBeNull] XamlNamespace? AttachedNamespace,
    XamlPropertyKind Kind,
    bool IsDottedName,
    XObject Source) {
    /* Parses an attribute into <c>XamlProperty</c> or null if not a property. */
    [CanBeNull]
    internal static XamlProperty? TryParseAttribute(XElement element, XAttribute attr) {
        // Skip namespace declarations (xmlns, xmlns:p).
        if (attr.IsNamespaceDeclaration)
            return null;

        // x: directives and Name are not treated as properties.
        if (attr.Name.Namespace == XamlNamespaces.Xaml2006Namespace)
            return null;

        // Only an unprefixed Name is excluded; a prefixed one goes on to be parsed.
        if (attr.Name.Namespace == XNamespace.None && attr.Name.LocalName == "Name")
            return null;

        // Event attributes are parsed as XamlEvent, not XamlProperty.
        if (XamlEvent.TryParse(element, attr) != null)
            return null;

        var split = attr.Name.TrySplitDottedName();
        string name = split?.ToString() ?? attr.Name.LocalName;
        string onlyName = split?.Name ?? attr.Name.LocalName;
        // The namespace is kept only for dotted, prefixed names such as a prefixed attached
        // property; plain attributes and unprefixed dotted names get no AttachedNamespace.
        XNamespace? xmlNamespace = split != null && attr.Name.Namespace != XNamespace.None ? attr.Name.Namespace : null;

        // The kind is chosen from the member part, so Style and Button.Style both give Style.
        var kind = onlyName switch {
            "Resources" => XamlPropertyKind.Resources, "Style" => XamlPropertyKind.Style, _ => XamlPropertyKind.Regular
        };
        var parsedValue = XamlPropertyValue.Parse(attr, element);
        return new XamlProperty(name, parsedValue,
            xmlNamespace != null ? XamlNamespace.From(xmlNamespace) : null,
            kind, split != null, attr);
    }

    /* Parses text content inside an element into a synthetic <c>_TextContent</c> property. */
    [CanBeNull]
    internal static XamlProperty? TryParseTextContent(XElement element) {
        var textNodes = Enumerable.OfType<XText>(element.Nodes()).ToArray();

        // Whitespace-only text nodes (from XML formatting) are not content.
        if (textNodes.All(t => string.IsNullOrWhiteSpace(t.Value)))
            return null;

        // When text is mixed with child elements, we use a separate value type.
        var valueType = element.HasElements
            ? (XamlPropertyValue)new MixedContentAttr(element.Value, element.Nodes().ToArray())
            : new TextContentAttr(element.Value, element.Nodes().ToArray());
        // Source is the element itself, and element.Value joins all descendant text, so in the
        // mixed case it also includes text inside child elements.
        return new XamlProperty("_TextContent", valueType, null, XamlPropertyKind.Regular, false, element);
    }

    /* Parses a property element (e.g., <c>Button.Resources</c>) into <c>XamlProperty</c> or null. */
    [CanBeNull]
    internal static XamlProperty? TryParsePropertyElement(XElement child) {
        // Property elements are identified by a dotted name.
        if (child.Name.TrySplitDottedName() is not { } split)
            return null;

        if (child.TryGetPromotableChild() != null)
            return null;

        // Unlike the attribute path, this keeps any non-empty namespace, including one from a
        // default xmlns, so it does not depend on a prefix.
        XNamespace? xmlNamespace = child.Name.Namespace != XNamespace.None ? child.Name.Namespace : null;
        var kind = split.Name switch {
            "Resources" => XamlPropertyKind.Resources, "Style" => XamlPropertyKind.Style, _ => XamlPropertyKind.Regular
        };

        // Collect event setters from Style elements within resources.
        var eventSetters = new List<XamlEventSetter>();
        if (kind == XamlPropertyKind.Resources)
        {
            // Descendants reaches Styles at any depth, not just direct resource entries.
            foreach (XElement styleElement in child.Descendants().Where(e => e.Name == WpfTypes.Style))
            {
                XamlResourceKey? resourceKey = XamlResourceKey.ParseStyleResourceKey(styleElement);
                // A Style without a resource key contributes no event setters.
                if (resourceKey == null)
                    continue;

                // Only direct children of the Style are offered as setters.
                foreach (XElement sequence in styleElement.Elements())
                {
                    XamlEventSetter? setter = XamlEventSetter.TryParse(sequence, resourceKey);
                    if (setter != null)
                        eventSetters.Add(setter);
                }
            }
        }

        var parsedChildren = child.Elements()
            .Select(XamlElementPropChild.Parse)
            .ToArray();
        // The owner type's namespace comes from the property element's own name.
        var parsedValue = new ElementProp(new XamlTypeRef(split.Owner, XamlNamespace.From(child.Name.Namespace)),
            split.Name, parsedChildren, eventSetters.ToArray(), child);
        return new XamlProperty(split.ToString(), parsedValue,
            xmlNamespace != null ? XamlNamespace.From(xmlNamespace) : null,
            kind, true, child);
    }

    public virtual bool Equals(XamlProperty? other) {
        // Two properties are equal when their source nodes serialize to the same text, even if
        // they sit on different elements; GetHashCode below hashes the same text to stay
        // consistent.
        return other is not null && Source.ToString() == other.Source.ToString();
    }

    public override int GetHashCode() {
        return Source.ToString()?.GetHashCode() ?? 0;
    }
}

/// <summary>
/// Each value record uses the same rule: equality and hashing follow the serialized Source alone.
/// </summary>
internal record NullAttr(XAttribute Source) : XamlPropertyValue {
    public virtual bool Equals(NullAttr? other) {
        return other is not null && Source.ToString() == other.Source.ToString();
    }

    public override int GetHashCode() {
        return Source.ToString().GetHashCode();
    }
}

internal record LiteralAttr(string Text, XObject Source) : XamlPropertyValue {
    public virtual bool Equals(LiteralAttr? other) {
        return other is not null && Source.ToString() == other.Source.ToString();
    }

    public override int GetHashCode() {
        return Source.ToString()?.GetHashCode() ?? 0;
    }
}

internal record BindingAttr(string RawMarkup, bool HasStaticResource, XAttribute Source) : XamlPropertyValue {
    public virtual bool Equals(BindingAttr? other) {
        return other is not null && Source.ToString() == other.Source.ToString();
    }

    public override int GetHashCode() {
        return Source.ToString().GetHashCode();
    }
}
