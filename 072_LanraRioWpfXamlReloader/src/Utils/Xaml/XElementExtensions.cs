/*
 * LINQ to XML helpers for XAML elements. They read x:Name and x:Class, clone an element together
 * with the namespace declarations it inherits, and parse an element into a XamlNodeList with the
 * WPF schema context. They also find the single visual child of a property element. The inherited
 * declarations are copied because ToXamlNodeList parses only the element's own text, so prefixes
 * declared higher up would otherwise be lost.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Xaml;
using System.Xaml.Schema;
using System.Xml;
using System.Xml.Linq;
using JetBrains.Annotations;

#nullable enable
namespace LanraRio.Wpf.XamlReloader.Utils.Xaml;

internal static class XElementExtensions
{
    private static XamlSchemaContext SchemaContext => System.Windows.Markup.XamlReader.GetWpfSchemaContext();

    [CanBeNull]
    public static string? GetElementName (this XElement element)
    {
        // x:Name is preferred, and the unprefixed Name attribute is the fallback.
        var nameAttribute = element.Attribute (XamlNamespaces.Xaml2006Namespace + "Name")
                            ?? element.Attribute ("Name");
        return nameAttribute?.Value;
    }

    public static bool HasNamedDescendants (this XElement element)
    {
        return element.DescendantsAndSelf().Any (e => e.GetElementName() != null);
    }

    [CanBeNull]
    public static string? GetRootTypeName (this XElement element)
    {
        var fullName = element.Attribute (XamlNamespaces.Xaml2006Namespace + "Class")?.Value;
        if (string.IsNullOrEmpty (fullName))
            return null;

        // Only the part after the last dot is kept: "App.Views.MainWindow" gives "MainWindow", a
        // value without a dot is returned whole, and a missing or empty x:Class gives null.
        var lastDot = fullName.LastIndexOf ('.');
        if (lastDot < 0)
            return fullName;

        return fullName.Substring (lastDot + 1);
    }

    public static XElement CloneWithAncestorNamespaces (this XElement element)
    {
        var clone = new XElement (element);
        clone.CopyAncestorNamespacesFrom (element);
        return clone;
    }

    public static void CopyAncestorNamespacesFrom (this XElement target, XElement source)
    {
        var namespaces = source.CollectAncestorNamespaces();
        foreach (var attribute in namespaces)
        {
            // Declarations already on the target are kept, so the clone's own prefixes take
            // precedence over copied ones.
            if (target.Attribute (attribute.Name) == null)
                target.SetAttributeValue (attribute.Name, attribute.Value);
        }
    }

    private static IEnumerable<XAttribute> CollectAncestorNamespaces (this XElement element)
    {
        var visited = new HashSet<XName>();

        // AncestorsAndSelf runs from the element upward, and the visited set keeps the first
        // declaration for each name. The nearest declaration therefore wins when a prefix is
        // redeclared, and each one is copied rather than moved.
        foreach (var ancestor in element.AncestorsAndSelf())
        {
            foreach (var attr in ancestor.Attributes())
            {
                if (!attr.IsNamespaceDeclaration)
                    continue;

                if (visited.Add (attr.Name))
                    yield return new XAttribute (attr);
            }
        }
    }

    public static XamlNodeList ToXamlNodeList (this XElement element)
    {
        using var textReader = new StringReader (element.ToString (SaveOptions.DisableFormatting));
        using var xmlReader = XmlReader.Create (textReader);
        using var xamlReader = new XamlXmlReader (xmlReader, System.Windows.Markup.XamlReader.GetWpfSchemaContext());

        var nodes = new XamlNodeList (xamlReader.SchemaContext);
        var writer = nodes.Writer;

        try
        {
            while (xamlReader.Read())
                writer.WriteNode (xamlReader);
        }
        finally
        {
            // The writer is closed in finally so it is released even when parsing throws; the list
            // is returned only after it has been closed.
            writer.Close();
        }

        return nodes;
    }

    [CanBeNull]
    public static XElement? TryGetPromotableChild (this XElement propertyElement)
    {
        var propertySplit = propertyElement.Name.TrySplitDottedName();
        if (propertySplit == null)
            return null;

        var ownerType = SchemaContext.GetXamlType (new XamlTypeName (propertyElement.Name.Namespace.NamespaceName, propertySplit.Value.Owner))?
            .UnderlyingType;

        // If the owner type cannot be resolved, the collection check is skipped and the children
        // alone decide.
        if (ownerType != null)
        {
            var isCollection = ownerType.IsCollectionProperty (propertySplit.Value.Name);
            if (isCollection)
                return null;
        }

        // Nested property elements are ignored when counting, and two or more object children also
        // give null.
        var children = propertyElement.Elements().Where (c => !c.Name.IsDottedName()).ToList();
        // eg. <Binding.Source>{0}</Binding.Source>, no element children
        if (children.Count != 1)
            return null;

        var child = children[0];

        var childType = SchemaContext.GetXamlType (new XamlTypeName (child.Name.Namespace.NamespaceName, child.Name.LocalName))?
            .UnderlyingType;

        if (childType == null)
            return null;

        // Only UIElement or ContentElement children are promoted, so a single Binding or brush
        // child is not.
        if (typeof (UIElement).IsAssignableFrom (childType) || typeof (ContentElement).IsAssignableFrom (childType))
            return child;

        return null;
    }
}
