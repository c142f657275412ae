/*
 * Reader helpers that advance to the first object node and copy one complete object, nested
 * objects included, into its own node list.
 */
using System.Xaml;

namespace LanraRio.Wpf.XamlReloader.Utils.Xaml;

internal static class XamlReaderExtensions
{
    public static bool MoveToFirstObject (this XamlReader reader)
    {
        while (reader.Read())
        {
            if (reader.NodeType == XamlNodeType.StartObject)
                return true;
        }

        return false;
    }

    public static XamlNodeList CaptureObjectSubtree (this XamlReader reader)
    {
        var nodes = new XamlNodeList (reader.SchemaContext);
        var writer = nodes.Writer;

        // The reader must be on a StartObject. Depth counts open objects: for StartObject A,
        // StartObject B, EndObject B, EndObject A, copying stops after A's end, when depth is back
        // at 0.
        var depth = 0;

        do
        {
            if (reader.NodeType == XamlNodeType.StartObject)
                depth++;

            writer.WriteNode (reader);

            if (reader.NodeType == XamlNodeType.EndObject)
            {
                depth--;
                if (depth == 0)
                    break;
            }

        } while (reader.Read());

        writer.Close();
        return nodes;
    }
}
