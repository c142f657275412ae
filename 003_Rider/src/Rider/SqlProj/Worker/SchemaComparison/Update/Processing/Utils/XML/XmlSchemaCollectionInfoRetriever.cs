/*
 * Reads the name, schema and definition text out of a parsed CREATE XML SCHEMA COLLECTION
 * statement.
 */
using JetBrains.Annotations;
using Microsoft.Data.Tools.Schema.ScriptDom.Sql;
using Microsoft.SqlServer.TransactSql.ScriptDom;
using Rider.SqlProj.Worker.SchemaComparison.Update.Processing.Models.Changes;

namespace Rider.SqlProj.Worker.SchemaComparison.Update.Processing.Utils.XML
{
  internal class XmlSchemaCollectionInfoRetriever
  {
    [CanBeNull] 
    public XmlSchemaCollectionInformation? RetrieveInfoFromScript(TSqlFragment tSqlFragment)
    {
      // A null fragment yields default, meaning no information at all rather than an object with
      // empty fields.
      if (tSqlFragment is null)
        return default;

      // The helpers below use null-conditional access, so a missing statement or name part
      // produces null fields instead of an exception.
      var statement = ScriptDomUtils.LocateStatement<CreateXmlSchemaCollectionStatement>(tSqlFragment);

      return new XmlSchemaCollectionInformation(GetName(statement), GetSchema(statement), GetDefinition(statement));
    }

    [CanBeNull]
    private static string GetName(CreateXmlSchemaCollectionStatement statement) => statement?.Name?.BaseIdentifier?.Value;

    [CanBeNull]
    private static string GetSchema(CreateXmlSchemaCollectionStatement statement) => statement?.Name?.SchemaIdentifier?.Value;

    [CanBeNull]
    private static string GetDefinition(CreateXmlSchemaCollectionStatement statement) => (statement?.Expression as Literal)?.Value;
  }
}
