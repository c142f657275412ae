using System.Runtime.CompilerServices;
using System.Xml.Linq;
using JetBrains.Annotations;
using LanraRio.Wpf.XamlReloader.Utils.Xaml;

namespace LanraRio.Wpf.XamlReloader.Parsing;

/// <summary>
/// Represents the key for a XAML resource, which can be either a simple key or a complex key
/// that includes type or static member references. This is used to uniquely identify resources
/// in XAML documents, allowing for their resolution.
/// </summary>
internal abstract record XamlResourceKey
{
    /// <summary>
    /// Parses a raw XAML resource key string into the appropriate strongly typed instance.
    /// </summary>
    /// <param name="content">The raw key text, with or without braces.</param>
    /// <param name="ownerElement">The element currently being parsed, used for prefix resolution.</param>
    /// <returns>
    /// A strongly typed resource key when the content contains real XAML syntax, otherwise
    /// <c>null</c> when the content is just whitespace. Invalid markup-extension-like inputs
    /// fall back to a simple literal key.
    /// </returns>
    [CanBeNull]
    internal static XamlResourceKey? Parse(string? content, XElement ownerElement)
    {
        // Blank or whitespace-only content yields no key at all, unlike malformed braces, which
        // still become a literal key.
        if (string.IsNullOrWhiteSpace(content))
          return null;

        var trimmed = content.Trim();
        // Text not starting with '{', or starting with "{}" (the XAML escape for a literal brace),
        // is taken as a plain string key.
        if (trimmed.Length < 2 || trimmed[0] != '{' || trimmed[1] == '}')
          return new SimpleKey(trimmed);

        // The extension name ends at the first space or closing brace; searching from index 1
        // skips the opening brace.
        var separator = trimmed.IndexOfAny([' ', '}'], 1);
        if (separator < 0)
          return new SimpleKey(trimmed);

        // For "{x:Type Panel}" the separator is at 7, so this takes "x:Type".
        var extensionNameToken = trimmed.Substring(1, separator - 1);
        if (extensionNameToken.TrySplitPrefixedName() is not { } prefixedName)
          return new SimpleKey(trimmed);

        // Only the XAML 2006 namespace counts, so a prefix other than "x" that maps to it still
        // works, and an unbound prefix gives null and falls back to a simple key.
        var namespaceMatches = ownerElement.GetNamespaceOfPrefix(prefixedName.Prefix)?.NamespaceName ==
                               XamlNamespaces.Xaml2006Namespace;
        if (!namespaceMatches)
          return new SimpleKey(trimmed);

        // Resolve prefix → parse name and dotted member path properly
        var memberPath = trimmed[separator] == '}' ? "" : trimmed[(separator + 1)..^1].Trim();
        // Other x: extensions are kept as their literal text rather than being resolved.
        return prefixedName.Name switch
        {
          "Type"   => ParseTypeReference(memberPath, ownerElement),
          "Static" => ParseStaticMemberReference(memberPath, ownerElement),

          _ => new SimpleKey(trimmed)
        };
    }

    /// <summary>
    /// Parses a XAML type reference from markup (e.g., "x:Type Panel" or "primitives:Text.Label") into a structured type key.
    /// </summary>
    /// <param name="typeToken">The markup text inside the <c>{x:Type ...}</c> extension, without the braces.</param>
    /// <param name="element">The currently parsed XAML element, used to resolve the prefix.</param>
    /// <returns>A parsed type key, or <c>null</c> if the markup is invalid, blank, or the prefix cannot be resolved.</returns>
    [CanBeNull]
    private static TypeKey? ParseTypeReference(string typeToken, XElement element)
    {
        if (string.IsNullOrWhiteSpace(typeToken))
          return null; // invalid: {x:Type} with no type name

        // A token without a prefix keeps the whole text as the type name with a null prefix.
        var (typePrefix, typeName) = typeToken.TrySplitPrefixedName() switch { var v when v is { } pn => (pn.Prefix, pn.Name), null => (null, typeToken) };

        // Unprefixed type name, e.g. {x:Type Panel} → namespace of the owner element
        if (typePrefix == null)
          return new TypeKey(typeName, element.Name.Namespace);

        // Prefixed type name, e.g. {x:Type primitives:Text} → resolve namespace from prefix
        var typeNamespace = element.GetNamespaceOfPrefix(typePrefix);
        // An unbound prefix yields null instead of guessing a namespace.
        return typeNamespace != null ? new TypeKey(typeName, typeNamespace) : null;
      
    }

    /// <summary>
    /// Parses a XAML static member reference from markup (e.g., "x:Static SystemColors.WindowBrush" or "primitives:Colors.Red") into a structured key.
    /// </summary>
    /// <param name="memberPath">The markup path inside the <c>{x:Static ...}</c> extension, without the braces.</param>
    /// <param name="element">The currently parsed XAML element, used to resolve the prefix.</param>
    /// <returns>A parsed static member key, or <c>null</c> if the markup is invalid or the prefix cannot be resolved.</returns>
    [CanBeNull]
    private static StaticMemberKey? ParseStaticMemberReference(string memberPath, XElement element)
    {
        // The path must split into owner and member, e.g. "SystemColors.WindowBrush" gives
        // "SystemColors" and "WindowBrush".
        if (memberPath.TrySplitMemberPath() is not var (ownerPath, memberName))
          return null; // invalid: not owner.member

        // An unprefixed owner type uses the owner element's own namespace, matching how unprefixed
        // type names are resolved above.
        if (ownerPath.TrySplitPrefixedName() is not { } typeToken)
          return new StaticMemberKey(ownerPath, element.Name.Namespace, memberName); // unprefixed (e.g., SystemColors)

        var ns = element.GetNamespaceOfPrefix(typeToken.Prefix);
        return ns != null ? new StaticMemberKey(typeToken.Name, ns, memberName) : null;
      
    }

    /// <summary>
    /// Parses a XAML <c>Style</c> element to extract its resource key, which is determined by the <c>x:Key</c> attribute if present,
    /// or the <c>TargetType</c> attribute as a fallback.
    /// </summary>
    /// <param name="style">The XML element representing a XAML style or template.</param>
    /// <returns>The parsed resource key for the element, or <c>null</c> if neither <c>x:Key</c> nor <c>TargetType</c> is defined.</returns>
    [CanBeNull]
    internal static XamlResourceKey? ParseStyleResourceKey(XElement style)
    {
        // x:Key takes precedence over TargetType, and its value is kept as a literal even if it
        // holds markup-extension text.
        var xmlKeyAttr = style.Attribute(XamlNamespaces.Xaml2006Namespace + "Key");
        if (xmlKeyAttr != null)
          return new SimpleKey(xmlKeyAttr.Value);
      
        var targetTypeAttr = style.Attribute("TargetType");
        // The TargetType value is read as a bare type token, and a braced "{x:Type ...}" value is
        // parsed as markup.
        if (targetTypeAttr != null)
          return targetTypeAttr.Value.TrimStart().StartsWith('{')
            ? Parse(targetTypeAttr.Value, style)
            : ParseTypeReference(targetTypeAttr.Value, style);

        return null;
    }
}
