/*
 * Scans XamlNodeList streams without building objects, either to cut out one member's object value
 * or to read one positional parameter. A node list can also be turned into an object with
 * XamlObjectWriter.
 */
using System.Collections.Generic;
using System.Xaml;
using JetBrains.Annotations;

namespace LanraRio.Wpf.XamlReloader.Utils.Xaml;

internal static class XamlNodeListExtensions
{
    [CanBeNull]
    public static XamlNodeList ExtractMemberObject (this XamlNodeList nodes, string memberName)
    {
        var reader = nodes.GetReader();
        var outputNodes = new XamlNodeList (reader.SchemaContext);
        var output = outputNodes.Writer;

        // Namespace declarations seen before the member are collected so the extracted subtree can
        // be written out with its prefixes still defined.
        var namespacesInScope = new List<NamespaceDeclaration>();

        while (reader.Read())
        {
            if (reader.NodeType == XamlNodeType.NamespaceDeclaration)
            {
                namespacesInScope.Add (reader.Namespace!);
                continue;
            }

            // read: <GridViewRowPresenter.Columns>
            if (reader.NodeType != XamlNodeType.StartMember || reader.Member?.Name != memberName)
                continue;

            // skip until we see: <GridViewColumnCollection>
            while (reader.Read())
            {
                // Only the member's first object is captured, and CaptureObjectSubtree copies it
                // through its matching EndObject.
                if (reader.NodeType == XamlNodeType.StartObject)
                {
                    foreach (var ns in namespacesInScope)
                        output.WriteNamespace (ns);

                    // read: <GridViewColumnCollection>
                    // read: </GridViewColumnCollection>
                    var subtree = reader.CaptureObjectSubtree().GetReader();
                    while (subtree.Read())
                        output.WriteNode (subtree);

                    output.Close();
                    return outputNodes;
                }

                // A member that ends without any object, such as one holding text, is passed over,
                // and scanning continues for a later member with the same name.
                if (reader.NodeType == XamlNodeType.EndMember)
                    break;
            }
        }

        output.Close();
        return null;
    }

    [CanBeNull]
    public static string? ReadSinglePositionalParameter (this XamlNodeList nodes)
    {
        var reader = nodes.GetReader();
        var insideParams = false;

        while (reader.Read())
        {
            // For {StaticResource Key}, the first Value node inside the positional parameters is
            // "Key", and scanning stops at the end of that member.
            if (reader.NodeType == XamlNodeType.StartMember && reader.Member == XamlLanguage.PositionalParameters)
                insideParams = true;
            else if (insideParams && reader.NodeType == XamlNodeType.Value)
                return reader.Value?.ToString();
            else if (insideParams && reader.NodeType == XamlNodeType.EndMember)
                break;
        }

        return null;
    }

    [CanBeNull]
    public static T? MaterializeRootObject<T> (this XamlNodeList nodes, bool skipProvideValueOnRoot)
        where T: class
    {
        var reader = nodes.GetReader();
        // SkipProvideValueOnRoot keeps a markup extension at the root as the extension object
        // instead of the value it would provide; the result is null when the root is not a T.
        var writer = new XamlObjectWriter (reader.SchemaContext, new XamlObjectWriterSettings
        {
            SkipProvideValueOnRoot = skipProvideValueOnRoot
        });

        while (reader.Read())
            writer.WriteNode (reader);

        return writer.Result as T;
    }
}
