/*
 * Registers a shell component that asks for one project property, AspNetCoreModuleName, and builds
 * a new one-element array on each read.
 */
using System.Collections.Generic;
using JetBrains.Application;
using JetBrains.ProjectModel.Properties;

namespace JetBrains.Rider.Backend.Features.IisIntegration
{
  [ShellComponent]
  public class AncmNamePropertyRequest : IProjectPropertiesRequest
  {
    public const string AspNetCoreModuleName = "AspNetCoreModuleName";
    public IEnumerable<string> RequestedProperties { get {return new[]{AspNetCoreModuleName};}}
  }
}
