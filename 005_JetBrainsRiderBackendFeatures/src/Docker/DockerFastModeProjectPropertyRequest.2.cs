/*
 * Asks the project properties system for three fast-mode container properties, exposing their
 * names as constants for later lookups.
 */
using System.Collections.Generic;
using JetBrains.Application;
using JetBrains.ProjectModel.Properties;

namespace JetBrains.Rider.Backend.Features.Docker;

[ShellComponent]
public class DockerFastModeProjectPropertyRequest: IProjectPropertiesRequest
{
  /// <summary>
  /// The stored property name lacks the Docker prefix the other two carry.
  /// </summary>
  public const string Mode = "ContainerDevelopmentMode";
  public const string MountDirectory = "DockerFastModeProjectMountDirectory";
  public const string Stage = "DockerfileFastModeStage";
  
  /// <summary>
  /// A new array is returned on every access.
  /// </summary>
  public IEnumerable<string> RequestedProperties => new[] { Mode, MountDirectory, Stage };
}
