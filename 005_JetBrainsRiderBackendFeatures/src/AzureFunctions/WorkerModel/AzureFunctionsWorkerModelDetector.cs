using System;
using System.Linq;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.ProjectsHost.Dependencies;

namespace JetBrains.Rider.Backend.Features.AzureFunctions.WorkerModel;

/// <summary>
/// Tells how the functions of a project run from the packages it references: the isolated worker's
/// package makes them run in a worker process of their own, the in-process SDK in the host's process.
/// </summary>
internal static class AzureFunctionsWorkerModelDetector
{
  private const string IsolatedWorkerPackage = "Microsoft.Azure.Functions.Worker";
  private const string InProcessSdkPackage = "Microsoft.NET.Sdk.Functions";

  public static AzureFunctionsWorkerModel GuessAzureFunctionsProjectWorkerModel(IProject project)
  {
    var dependencies = project.GetComponent<ProjectDependenciesManager>().GetDescriptor(project)?.RootDependencies;
    if (dependencies == null)
      return AzureFunctionsWorkerModel.Unknown;
    if (dependencies.Any(dependency => dependency.Name.Equals(IsolatedWorkerPackage, StringComparison.OrdinalIgnoreCase)))
      return AzureFunctionsWorkerModel.Isolated;
    if (dependencies.Any(dependency => dependency.Name.Equals(InProcessSdkPackage, StringComparison.OrdinalIgnoreCase)))
      return AzureFunctionsWorkerModel.Default;
    return AzureFunctionsWorkerModel.Unknown;
  }
}
