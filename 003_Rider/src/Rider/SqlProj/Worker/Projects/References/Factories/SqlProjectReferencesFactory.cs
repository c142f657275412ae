/*
 * Builds reference objects for a SQL project: one reference to itself, plus one per RD reference,
 * chosen by the reference's runtime type from four classes. Every reference built here receives
 * the same injected validation rules. Project-to-project and project-to-non-SQL-project references
 * also get ProjectsStorage. Artifact and assembly references work without it.
 */
using System.Collections.Generic;
using JetBrains.Lifetimes;
using Rider.SqlProj.Worker.Models;
using Rider.SqlProj.Worker.Projects.References.Validation.Rules;

namespace Rider.SqlProj.Worker.Projects.References.Factories
{
  internal class SqlProjectReferencesFactory
  {
    private readonly ProjectsStorage myProjectsStorage;
    private readonly IEnumerable<ReferenceValidationRule> myValidationRules;

    public SqlProjectReferencesFactory(ProjectsStorage projectsStorage,
      IEnumerable<ReferenceValidationRule> validationRules)
    {
      myProjectsStorage = projectsStorage;
      myValidationRules = validationRules;
    }

    public SqlProjectToSelfReference CreateSelfReference(Lifetime referenceLifetime, SqlProject from,
      RdSqlProject rdFrom, SqlProjectState sqlProjectState)
    {
      return new SqlProjectToSelfReference(referenceLifetime, from, rdFrom, sqlProjectState, myValidationRules);
    }

    /// <summary>
    /// Returns null for an RD reference subtype not matched below, so callers must handle a missing
    /// reference.
    /// </summary>
    public ISqlProjectReference? CreateReference(Lifetime lifetime, SqlProject from,
      RdDatabaseProjectReference rdReference, SqlProjectState sqlProjectState)
    {
      return rdReference switch
      {
        RdDatabaseProjectToDatabaseProjectReference rdDatabaseProjectReference => new SqlProjectToSqlProjectReference(
          lifetime, from, myProjectsStorage, sqlProjectState, rdDatabaseProjectReference, myValidationRules),
        RdDatabaseProjectToArtifactReference rdDatabaseProjectReference => new SqlProjectToArtifactReference(
          lifetime, from, sqlProjectState, rdDatabaseProjectReference, myValidationRules),
        RdDatabaseProjectToOtherProjectReference rdDatabaseProjectReference => new
          SqlProjectToNonSqlProjectReference(lifetime, from, myProjectsStorage, sqlProjectState,
            rdDatabaseProjectReference, myValidationRules),
        RdDatabaseProjectToAssemblyReference rdDatabaseProjectReference => new SqlProjectToAssemblyReference(
          lifetime, from, sqlProjectState, rdDatabaseProjectReference, myValidationRules),
        _ => null
      };
    }
  }
}
