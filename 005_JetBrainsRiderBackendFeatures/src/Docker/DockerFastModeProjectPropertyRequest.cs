/*
 * Names the three container fast-mode properties that this project-properties request asks for.
 * They are public constants so that code reading the values shares the keys.
 */
namespace JetBrains.Rider.Backend.Features.Docker
{
  using System.Collections.Generic;
  using JetBrains.Application;
  using JetBrains.Application.Parts;
  using JetBrains.ProjectModel.Properties;

  [ShellComponent(Instantiation.DemandAnyThreadUnsafe)]
  public class DockerFastModeProjectPropertyRequest : IProjectPropertiesRequest
  {
    public const string Mode = "ContainerDevelopmentMode";
    public const string MountDirectory = "DockerFastModeProjectMountDirectory";
    public const string Stage = "DockerfileFastModeStage";
    /// <summary>
    /// The array is built anew on each read. A new property must be declared as a constant and also
    /// added here to be requested.
    /// </summary>
    public IEnumerable<string> RequestedProperties => new[] { Mode, MountDirectory, Stage };
  }
}
