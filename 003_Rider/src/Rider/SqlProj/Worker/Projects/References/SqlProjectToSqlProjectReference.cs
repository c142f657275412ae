/*
 * Represents a reference from one SQL project to another, whose model file is the other project's
 * build output. The referenced project is looked up by path in the shared project storage each
 * time it is needed. Its SqlTargetPath is then resolved against that project's folder. The
 * reference settings come once from the protocol object, and the constructor adds the reference to
 * the model.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Lifetimes;
using Rider.SqlProj.Shared;
using Rider.SqlProj.Worker.Models;
using Rider.SqlProj.Worker.Projects.References.Validation;
using Rider.SqlProj.Worker.Projects.References.Validation.Rules;

namespace Rider.SqlProj.Worker.Projects.References;

/// <summary>
/// A reference to another SQL project: the model that project builds (its SqlTargetPath) joins
/// the project's model.
/// </summary>
internal sealed class SqlProjectToSqlProjectReference : SqlProjectReferenceWithModel
{
  private readonly ProjectsStorage myProjectsStorage;

  public SqlProjectToSqlProjectReference(Lifetime lifetime, SqlProject from, ProjectsStorage projectsStorage,
    SqlProjectState sqlProjectState, RdDatabaseProjectToDatabaseProjectReference rdReference,
    IEnumerable<ReferenceValidationRule> validationRules)
    : base(rdReference.Path, from, rdReference.ServerSqlCmdVariable.Value, rdReference.DatabaseSqlCmdVariable.Value,
      rdReference.DatabaseVariableLiteralValue.Value, rdReference.SuppressMissingDependenciesErrors.Value)
  {
    // ReferencedProject and ModelFile read this field, and it is assigned before AddToModel is
    // called.
    myProjectsStorage = projectsStorage;
    AddToModel(lifetime, sqlProjectState, validationRules);
  }

  /// <summary>The referenced project, once the IDE has loaded it.</summary>
  public SqlProject? ReferencedProject => myProjectsStorage.Projects.Values.OfType<SqlProject>()
    .FirstOrDefault(project => string.Equals(project.Path, Path, StringComparison.OrdinalIgnoreCase));

  protected override string? ModelFile
  {
    get
    {
      var targetPath = ReferencedProject?.GetProperty(SqlProjProperties.Project.SqlTargetPath);
      // Null when the referenced project is not loaded or has no SqlTargetPath.
      if (string.IsNullOrEmpty(targetPath)) return null;
      // The target path is taken relative to the referenced project file's folder; for example,
      // "C:\db\Lib\Lib.sqlproj" with "bin\Debug\Lib.dacpac" gives
      // "C:\db\Lib\bin\Debug\Lib.dacpac". A rooted target path comes back unchanged from
      // Path.Combine.
      return System.IO.Path.Combine(System.IO.Path.GetDirectoryName(Path)!, targetPath);
    }
  }

  protected override ValidationResult? Validate(ReferenceValidationRule rule) => rule.Validate(this);
}
