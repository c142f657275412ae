/*
 * Builds a CLR assembly reference from its protocol object, passing the path, SQL assembly name
 * and permission set to the CLR reference base, which supplies all behavior.
 */
using System.Collections.Generic;
using JetBrains.Lifetimes;
using Rider.SqlProj.Worker.Models;
using Rider.SqlProj.Worker.Projects.References.Validation.Rules;

namespace Rider.SqlProj.Worker.Projects.References;

/// <summary>
/// A reference to a CLR assembly file.
/// </summary>
internal sealed class SqlProjectToAssemblyReference : SqlProjectToClrReference
{
  public SqlProjectToAssemblyReference(Lifetime lifetime, SqlProject from, SqlProjectState sqlProjectState,
    RdDatabaseProjectToAssemblyReference rdReference, IEnumerable<ReferenceValidationRule> validationRules)
    : base(rdReference.Path, from, rdReference.SqlAssemblyName.Value, rdReference.SqlPermissionSet.Value)
  {
  }
}
