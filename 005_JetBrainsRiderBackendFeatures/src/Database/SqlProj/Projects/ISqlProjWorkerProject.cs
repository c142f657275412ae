/*
 * Per-project state for a SQL project. It takes either project model changes or SqlProjInfo
 * updates. It reports file problems as notifications to lifetime-bound handlers and also answers a
 * per-path query.
 */
using System;
using System.Collections.Generic;
using JetBrains.Annotations;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.Rider.Backend.Features.Database.SqlProj.Projects.Problems;
using JetBrains.Rider.Backend.Features.Database.SqlProj.Projects.ProjectModel;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.Database.SqlProj.Projects;

internal interface ISqlProjWorkerProject
{
  void ProcessChanges([NotNull] ProjectModelChange change);
  void ProcessChanges([NotNull] SqlProjInfo sqlProjInfo);
  void ListenToProblemsChanges(Lifetime lifetime, [NotNull] Action<SqlProjFileProblem> handler);

  /// <summary>
  /// Annotated thread-safe, so it may be called from threads other than the one processing changes;
  /// the result is annotated non-null.
  /// </summary>
  [ThreadSafe]
  [NotNull]
  IReadOnlyCollection<SqlProjFileProblem> GetProblems([NotNull] VirtualFileSystemPath path);
}
