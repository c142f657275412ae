/*
 * Resolves a type name in an XML namespace to a CLR type and caches each result. It tries the WPF
 * schema context first, then a fallback that parses the namespace with XamlNamespace.TryParse and
 * searches the loaded assemblies.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Markup;
using System.Xaml.Schema;
using System.Xml.Linq;
using JetBrains.Annotations;
using LanraRio.Wpf.XamlReloader.Parsing;

#nullable enable
namespace LanraRio.Wpf.XamlReloader.Utils;

internal static class XamlTypeResolver
{
    private static readonly ConcurrentDictionary<(string, string), Type> ourCache = new ();


    [CanBeNull]
    public static Type? TryResolve (string typeName, XNamespace ns)
    {
        var key = (ns.NamespaceName, typeName);
        if (ourCache.TryGetValue (key, out var value))
            return value;

        var declaringType = XamlReader.GetWpfSchemaContext().GetXamlType (new XamlTypeName (ns.NamespaceName, typeName))?.UnderlyingType
                            ?? TryFromClrNamespace (ns.NamespaceName, typeName);

        // Only successful lookups are cached, so an unresolved name is looked up again on every
        // call.
        if (declaringType != null)
            ourCache.TryAdd (key, declaringType);

        return declaringType;
    }


    [CanBeNull]
    private static Type? TryFromClrNamespace (string nsName, string typeName)
    {
        var nsNameString = XamlNamespace.TryParse (nsName)?.Namespace;
        if (nsNameString == null)
            return null;

        // With a parsed namespace of My.Controls, "Gauge" becomes "My.Controls.Gauge", and the
        // first loaded assembly that defines it wins.
        var fullName = nsNameString + "." + typeName;
        return AppDomain.CurrentDomain.GetAssemblies ()
            .Select (assembly => assembly.GetType (fullName))
            .FirstOrDefault (type => type != null);
    }
}
