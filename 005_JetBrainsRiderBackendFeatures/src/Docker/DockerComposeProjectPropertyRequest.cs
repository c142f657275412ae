/*
 * Names the four Docker Compose properties that this project-properties request asks for. They are
 * public constants so that code reading the returned values can use the same keys.
 */
namespace JetBrains.Rider.Backend.Features.Docker
{
  using System.Collections.Generic;
  using JetBrains.Application;
  using JetBrains.Application.Parts;
  using JetBrains.ProjectModel.Properties;

  [ShellComponent(Instantiation.DemandAnyThreadUnsafe)]
  public class DockerComposeProjectPropertyRequest : IProjectPropertiesRequest
  {
    public const string DockerComposeBaseFilePath = "DockerComposeBaseFilePath";
    public const string AdditionalComposeFilePaths = "AdditionalComposeFilePaths";
    public const string DockerComposeProjectName = "DockerComposeProjectName";
    public const string DockerDevelopmentMode = "DockerDevelopmentMode";

    /// <summary>
    /// A new array is built on each access. A constant added above is not requested until it is
    /// also listed here.
    /// </summary>
    public IEnumerable<string> RequestedProperties => new[]
    {
      DockerComposeBaseFilePath,
      AdditionalComposeFilePaths,
      DockerComposeProjectName,
      DockerDevelopmentMode
    };
  }
}
