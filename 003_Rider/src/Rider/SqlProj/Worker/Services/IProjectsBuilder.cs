/*
 * Asynchronously builds one SqlProject within a lifetime and reports the outcome as an
 * RdBuildStatus.
 */
using JetBrains.Lifetimes;
using JetBrains.Rider.Sqlproj.Worker.Backend.Generated;
using Rider.Sqlproj.Worker.Projects;

namespace Rider.Sqlproj.Worker.Services;

public interface IProjectsBuilder
{
  /// <summary>
  /// Builds the project.
  /// </summary>
  Task<RdBuildStatus> BuildProject(Lifetime lifetime, SqlProject project);
}
