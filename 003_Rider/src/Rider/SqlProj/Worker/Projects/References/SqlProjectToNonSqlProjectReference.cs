using System;
using System.Collections.Generic;
using JetBrains.Lifetimes;
using Rider.SqlProj.Worker.Models;
using Rider.SqlProj.Worker.Projects.References.Validation.Rules;

namespace Rider.SqlProj.Worker.Projects.References;

/// <summary>
/// A reference to a project that builds a CLR assembly.
/// </summary>
internal sealed class SqlProjectToNonSqlProjectReference : SqlProjectToClrReference
{
  private readonly ProjectsStorage myProjectsStorage;

  public SqlProjectToNonSqlProjectReference(Lifetime lifetime, SqlProject from, ProjectsStorage projectsStorage,
    SqlProjectState sqlProjectState, RdDatabaseProjectToOtherProjectReference rdReference,
    IEnumerable<ReferenceValidationRule> validationRules)
    : base(rdReference.Path, from, rdReference.SqlAssemblyName.Value, rdReference.SqlPermissionSet.Value)
  {
    myProjectsStorage = projectsStorage;
  }

  /// <summary>The referenced project, once the IDE has loaded it.</summary>
  public NonSqlProject? ReferencedProject => myProjectsStorage.Projects.Values
    .FirstOrDefault(project => string.Equals(project.Path, Path, StringComparison.OrdinalIgnoreCase)) as NonSqlProject;
}
