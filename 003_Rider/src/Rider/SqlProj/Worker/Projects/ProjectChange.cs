/*
 * Describes one batch of edits to a SQL project: the names of changed properties plus the files
 * added, updated and removed. A null argument becomes an empty collection, so readers can iterate
 * without null checks.
 */
using System;
using System.Collections.Generic;
using System.Collections.Immutable;

namespace Rider.Sqlproj.Worker.Projects;

public readonly struct ProjectChange
{
  public ProjectChange(
      IReadOnlySet<string> properties,
      IReadOnlyCollection<SqlProjectFileSnapshot>? addedFiles,
      IReadOnlyCollection<SqlProjectFileSnapshot>? updatedFiles,
      IReadOnlyCollection<string>? removedFiles)
  {
    // Only this constructor replaces nulls. A default(ProjectChange) still has null properties.
    Properties = properties ?? ImmutableHashSet<string>.Empty;
    AddedFiles = addedFiles ?? Array.Empty<SqlProjectFileSnapshot>();
    UpdatedFiles = updatedFiles ?? Array.Empty<SqlProjectFileSnapshot>();
    RemovedFiles = removedFiles ?? Array.Empty<string>();
  }

  public IReadOnlySet<string> Properties { get; }
  public IReadOnlyCollection<SqlProjectFileSnapshot> AddedFiles { get; }
  public IReadOnlyCollection<SqlProjectFileSnapshot> UpdatedFiles { get; }
  public IReadOnlyCollection<string> RemovedFiles { get; }
}
