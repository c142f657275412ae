/*
 * Lists the MSBuild properties that project-property loading is asked to collect: runtime
 * identifier, run and start settings, program-file generation and app host use. A new array is
 * built on each read of the getter.
 */
using System.Collections.Generic;
using JetBrains.Application;
using JetBrains.ProjectModel.Properties;

namespace JetBrains.Rider.Backend.Features.ProjectModel.RunnableProjectsHost.RunnableProjectProviders
{
  [ShellComponent]
  public sealed class RunnablePropertiesRequest : IProjectPropertiesRequest
  {
    public IEnumerable<string> RequestedProperties
    {
      get
      {
        return new[]
        {
          "RuntimeIdentifier",
          
          "GenerateProgramFile",

          "RunCommand",
          "RunArguments",
          "RunWorkingDirectory",

          "StartAction",
          "StartExternalURL",
          "StartProgram",
          "StartArguments",
          "StartWorkingDirectory",
          "StartPageUrl",
          "UseAppHost"
        };
      }
    }
  }
}
