/*
 * Defines the names of the Docker-related project properties and asks for all six through
 * RequestedProperties as a shell component. Because of nameof, each constant's value is its own
 * identifier, so callers can read the values back by these names.
 */
using System.Collections.Generic;
using JetBrains.Application;
using JetBrains.ProjectModel.Properties;

namespace JetBrains.Rider.Backend.Features.Docker
{
  [ShellComponent]
  public class DockerProjectPropertyRequest : IProjectPropertiesRequest
  {
    public const string DockerfileFile = nameof(DockerfileFile);
    public const string DockerfileContext = nameof(DockerfileContext);
    public const string ContainerDevelopmentMode = nameof(ContainerDevelopmentMode);
    public const string DockerfileBuildArguments = nameof(DockerfileBuildArguments);
    public const string DockerfileRunArguments = nameof(DockerfileRunArguments);
    public const string DockerfileTag = nameof(DockerfileTag);

    /// <summary>
    /// A new array is built on each access, so callers cannot change the set that later callers
    /// see.
    /// </summary>
    public IEnumerable<string> RequestedProperties => new[]
    {
      DockerfileFile, DockerfileContext, ContainerDevelopmentMode, DockerfileBuildArguments,
      DockerfileRunArguments, DockerfileTag
    };
  }
}
