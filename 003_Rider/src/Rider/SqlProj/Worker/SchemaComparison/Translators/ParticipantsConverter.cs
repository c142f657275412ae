/*
 * Maps a schema-compare participant request to a compare participant by its concrete request type.
 * Projects are built through the injected factory from the project GUID and name, dacpacs from a
 * file path, and databases from a connection string rebuilt with its credentials kept. A null
 * request yields null, and any other request type throws.
 */
using System;
using JetBrains.Rider.Model;
using Microsoft.Data.Tools.Schema.Utilities.Sql.SchemaCompare;
using Rider.SqlProj.Worker.SchemaComparison.Compare;

namespace Rider.SqlProj.Worker.SchemaComparison.Translators
{
  internal class ParticipantsConverter
  {
    private readonly RiderSchemaCompareParticipantForProject.Factory myParticipantForProjectFactory;

    public ParticipantsConverter(RiderSchemaCompareParticipantForProject.Factory participantForProjectFactory)
    {
      myParticipantForProjectFactory = participantForProjectFactory;
    }

    public ISchemaCompareParticipant ToSchemaCompareParticipant(RdSetSchemaCompareParticipantRequest request)
    {
      switch (request)
      {
        case RdSetSchemaCompareParticipantForProjectRequest forProject:
          return myParticipantForProjectFactory(forProject.ProjectGuid, forProject.Name);
        case RdSetSchemaCompareParticipantForDacpacRequest forDacpac:
          return new SchemaCompareParticipantForDacpac(forDacpac.Path);
        case RdSetSchemaCompareParticipantForDatabaseRequest forDatabase:
          return new SchemaCompareParticipantForDatabase(ConstructConnectionString(forDatabase));
        case null:
          return null;
      }

      // Reached only by a non-null request of a type not matched above.
      throw new ArgumentOutOfRangeException($"Unknown participant: {request.GetType()}");
    }

    private static string ConstructConnectionString(RdSetSchemaCompareParticipantForDatabaseRequest request)
    {
      // The credentials are kept in the string, unlike ConnectionStringParser.Parse, which strips
      // them.
      return ConnectionStringParser.ParsePreserveAuthInfo(request.ConnectionString);
    }
  }
}
