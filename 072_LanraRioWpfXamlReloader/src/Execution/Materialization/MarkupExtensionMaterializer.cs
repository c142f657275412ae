/*
 * Turns raw markup extension text into the value it stands for, resolving prefixes through the
 * given namespace declarations. The text is turned into nodes through the markup host, and the
 * type of the first object decides the route. x:Static and x:Type are resolved here against the
 * declarations, while any other extension is built and asked for its value through the supplied
 * context. A null result throws an exception that names the markup.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Markup;
using System.Xaml;
using JetBrains.Annotations;
using LanraRio.Wpf.XamlReloader.Execution.Helpers;
using LanraRio.Wpf.XamlReloader.Execution.Materialization.Helpers;
using LanraRio.Wpf.XamlReloader.Parsing;
using LanraRio.Wpf.XamlReloader.Utils;
using LanraRio.Wpf.XamlReloader.Utils.Wpf;
using LanraRio.Wpf.XamlReloader.Utils.Xaml;

namespace LanraRio.Wpf.XamlReloader.Execution.Materialization;

internal static class MarkupExtensionMaterializer {
  public static object MaterializeObject(
    string                      rawMarkup,
    XmlnsDeclaration[]          xmlns,
    ProvideValueContext serviceProvider
  ) {
    var objectNodes = MarkupHostBuilder.BuildObjectNodes(rawMarkup, xmlns);
    var materialized = MaterializeObjectNodes(objectNodes, xmlns, serviceProvider);
    return materialized ?? throw new InvalidOperationException("Failed to materialize markup: " + rawMarkup);
  }

  [CanBeNull]
  private static object? MaterializeObjectNodes(
    XamlNodeList                objectNodes,
    XmlnsDeclaration[]          xmlns,
    ProvideValueContext serviceProvider
  ) {
    var reader = objectNodes.GetReader();
    // An empty node list gives null, which MaterializeObject turns into an exception.
    if (!reader.MoveToFirstObject())
      return null;

    var type = reader.Type!.UnderlyingType!;

    if (type == typeof(StaticExtension)) {
      var staticExtension = objectNodes.MaterializeRootObject<StaticExtension>(true);
      if (staticExtension is null)
        return null;

      // x:Static needs an Owner.Member path. For {x:Static local:Colors.Accent}, local:Colors is
      // resolved as a type and its static member Accent is read. Without a dot, or with an
      // unresolved owner, the result is null.
      if (XamlTokenParser.TrySplitMemberPath(staticExtension.Member) is not { } dotted)
        return null;

      return TryResolveType(dotted.Owner, xmlns) is { } resolvedType ? resolvedType.GetStaticMemberValue(dotted.Name) : null;
    }

    // Special-case: {x:Type Local:ExampleControl}
    // Produced by the Type markup extension parser.
    if (type == typeof(TypeExtension)) {
      // The type name is read as the single positional argument instead of building the
      // TypeExtension, so it is resolved against the supplied declarations.
      var typeToken = objectNodes.ReadSinglePositionalParameter();
      if (typeToken is null)
        return null;

      return TryResolveType(typeToken, xmlns); // resolved xaml Type 
    }

    // ProvideValue is skipped while building the root, so it is called only once here, with the
    // target context.
    var markupExtension = objectNodes.MaterializeRootObject<MarkupExtension>(true);

    // Use our custom ServiceProvider to pass correct target context
    return markupExtension?.ProvideValue(serviceProvider);
  }

  [CanBeNull]
  private static Type? TryResolveType(string typeToken, XmlnsDeclaration[] xmlns) {
    // Prefixed
    if (XamlTokenParser.TrySplitPrefixedName(typeToken) is { } prefixed) {
      // An undeclared prefix gives null rather than a guessed namespace.
      var namespaceName = xmlns.FirstOrDefault(d => d.Prefix == prefixed.Prefix).NamespaceUri;
      if (namespaceName is null)
        return null;

      var ns = namespaceName;
      return XamlTypeResolver.TryResolve(prefixed.Name, ns);
    }

    // Unprefixed: prefer default xmlns if present, else fall back to WPF default.
    var defaultNamespaceName = xmlns.FirstOrDefault(d => d.Prefix == null).NamespaceUri ?? WpfNamespaces.WinFx2006.NamespaceName;
    var defaultNs = defaultNamespaceName;
    return XamlTypeResolver.TryResolve(typeToken, defaultNs);
  }
}
