/*
 * Holds a file-based model provider read from a schema compare file: the text of its
 * DatabaseFileName and Name child elements, each null when that element is missing.
 */
using System.Xml;

namespace Rider.Sqlproj.Worker.SchemaCompare.Scmp;

internal class DacpacParticipant : ISchemaCompareParticipantFromScmp
{
    public DacpacParticipant(string? file, string? name)
    {
        File = file;
        Name = name;
    }
    
    public static DacpacParticipant Deserialize(XmlNode modelProviderNode)
    {
        var dacpacPath = modelProviderNode.SelectSingleNode("DatabaseFileName")?.InnerText;
        var modelName  = modelProviderNode.SelectSingleNode("Name")?.InnerText;

        return new DacpacParticipant(dacpacPath, modelName);
    }

    public string? File { get; }
    
    public string? Name { get; }
}
