/*
 * Declares a shell component that asks the project model for the PlatformTarget and Prefer32bit
 * project properties, yielded lazily in that order.
 */
using System.Collections.Generic;
using JetBrains.Application;
using JetBrains.Application.Parts;
using JetBrains.ProjectModel.Properties;

namespace JetBrains.Rider.Backend.Features.Docker;

[ShellComponent(Instantiation.DemandAnyThreadSafe)]
public class DockerDebugModeProjectPropertyRequest : IProjectPropertiesRequest
{
  public const string Platform = "PlatformTarget";
  public const string Prefer32Bit = "Prefer32bit";

  public IEnumerable<string> RequestedProperties
  {
    get
    {
      yield return Platform;
      yield return Prefer32Bit;
    }
  }
}
