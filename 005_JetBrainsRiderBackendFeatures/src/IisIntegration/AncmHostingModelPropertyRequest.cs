/*
 * Registers a shell component that asks for one project property, AspNetCoreHostingModel, and
 * builds a new one-element array each time RequestedProperties is read.
 */
using System.Collections.Generic;
using JetBrains.Application;
using JetBrains.ProjectModel.Properties;

namespace JetBrains.Rider.Backend.Features.IisIntegration
{
  [ShellComponent]
  public class AncmHostingModelPropertyRequest : IProjectPropertiesRequest
  {
    public const string AspNetCoreHostingModel = "AspNetCoreHostingModel";
    public IEnumerable<string> RequestedProperties { get { return new[]{AspNetCoreHostingModel};}}
  }
}
