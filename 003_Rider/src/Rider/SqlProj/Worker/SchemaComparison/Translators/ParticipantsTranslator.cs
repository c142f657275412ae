/*
 * Turns a schema-compare participant into the matching Rd protocol object, choosing the shape by
 * the participant's runtime type: project, database or dacpac. The switch takes the first case
 * whose type pattern matches. A null participant gives null, and any other type throws
 * ArgumentOutOfRangeException naming that type.
 */
using System;
using JetBrains.Rider.Model;
using Microsoft.Data.Tools.Schema.Utilities.Sql.SchemaCompare;
using Rider.SqlProj.Worker.SchemaComparison.Compare;

namespace Rider.SqlProj.Worker.SchemaComparison.Translators
{
  internal static class ParticipantsTranslator
  {
    public static RdSchemaCompareParticipant ToRd(this ISchemaCompareParticipant participant)
    {
      switch (participant)
      {
        case RiderSchemaCompareParticipantForProject projectParticipant:
          return ToRdSchemaCompareParticipantForProject(projectParticipant);
        case SchemaCompareParticipantForDatabase databaseParticipant:
          return ToRdSchemaCompareParticipantForDatabase(databaseParticipant);
        case SchemaCompareParticipantForDacpac dacpacParticipant:
          return ToRdSchemaCompareParticipantForDacpac(dacpacParticipant);
        // Type patterns never match null, so a null participant reaches this case instead of the
        // default.
        case null:
          return null;
        default:
          throw new ArgumentOutOfRangeException($"Unknown participant: {participant.GetType()}");
      }
    }

    private static RdSchemaCompareParticipantForProject ToRdSchemaCompareParticipantForProject(RiderSchemaCompareParticipantForProject projectParticipant)
    {
      return new RdSchemaCompareParticipantForProject(projectParticipant.ProjectGuid, projectParticipant.Name);
    }

    private static RdSchemaCompareParticipantForDatabase ToRdSchemaCompareParticipantForDatabase(SchemaCompareParticipantForDatabase databaseParticipant)
    {
      // The connection string is fetched with its password and passed through
      // ConnectionStringParser.Parse. The result goes into the Rd object together with the
      // database name.
      var connectionString = ConnectionStringParser.Parse(databaseParticipant.ConnectionFactory.GetConnectionStringWithPassword());
      return new RdSchemaCompareParticipantForDatabase(connectionString, databaseParticipant.DatabaseName);
    }

    private static RdSchemaCompareParticipantForDacpac ToRdSchemaCompareParticipantForDacpac(SchemaCompareParticipantForDacpac dacpacParticipant)
    {
      return new RdSchemaCompareParticipantForDacpac(dacpacParticipant.FullName, dacpacParticipant.Name);
    }
  }
}
