/*
 * Extends the schema-compare data model deserializer so that a participant stored under a
 * ProjectBasedModelProvider element is read by the injected project participant serializer. The
 * element name is matched case-insensitively, and every other provider element falls back to the
 * base deserializer.
 */
using System;
using System.Xml;
using Microsoft.Data.Tools.Schema.Utilities.Sql.SchemaCompare;
using Microsoft.Data.Tools.Schema.Utilities.Sql.SchemaCompare.DataModel;
using Rider.SqlProj.Worker.SchemaComparison.Compare;

namespace Rider.SqlProj.Worker.SchemaComparison
{
  internal class RiderSchemaCompareDataModelSerializer : DataModelSerializer
  {
    private readonly SchemaCompareProjectParticipantSerializer mySchemaCompareProjectParticipantSerializer;

    public RiderSchemaCompareDataModelSerializer(SchemaCompareProjectParticipantSerializer schemaCompareProjectParticipantSerializer)
    {
      mySchemaCompareProjectParticipantSerializer = schemaCompareProjectParticipantSerializer;
    }

    /// <summary>
    /// Only the first child of parent is inspected. An element with no children yields a null
    /// participant and never reaches the base class.
    /// </summary>
    protected override ISchemaCompareParticipant DeserializeModelProvider(XmlNode parent)
    {
      if (parent.ChildNodes.Count == 0)
        return null;
      var childNode = parent.ChildNodes[0];
      if (!IsProjectModelProvider(childNode))
        return base.DeserializeModelProvider(parent);
      return mySchemaCompareProjectParticipantSerializer.Deserialize(childNode);
    }

    private static bool IsProjectModelProvider(XmlNode node)
    {
      return node.Name.Equals("ProjectBasedModelProvider", StringComparison.OrdinalIgnoreCase);
    }
  }
}
