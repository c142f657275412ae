/*
 * Asks the project model to supply the StartupCommand property, the same name the deploy tab binds
 * its startup command box to.
 */
using System.Collections.Generic;
using JetBrains.Application;
using JetBrains.ProjectModel.Properties;
using JetBrains.MelbeTra.Feature.Services.Protocol;

namespace JetBrains.Rider.Backend.Features.ProjectModel.EcmaScriptProjects
{
  [ShellComponent]
  public class StartupCommandPropertyRequest : IProjectPropertiesRequest
  {
    public const string StartupCommand = "StartupCommand";

    public IEnumerable<string> RequestedProperties => new[] {StartupCommand};
  }
}
