/*
 * Holds a connection-based model provider read from a schema compare file, keeping only its
 * ConnectionString element text, which is null when that element is absent.
 */
using System.Xml;
namespace Rider.Sqlproj.Worker.SchemaCompare.Scmp;

internal class DatabaseParticipant : ISchemaCompareParticipantFromScmp
{
    public DatabaseParticipant(string? connectionString)
    {
        ConnectionString = connectionString;
    }
    
    public static DatabaseParticipant Deserialize(XmlNode modelProviderNode)
    {
        var connString =  modelProviderNode.SelectSingleNode("ConnectionString")?.InnerText;
        return new DatabaseParticipant(connString);
    }

    public string? ConnectionString { get; }
}
