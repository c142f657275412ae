using JetBrains.ProjectModel;
using JetBrains.ProjectModel.Properties;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.AzureFunctions.FunctionApp;

internal static class FunctionAppProjectEx
{
  /// <summary>
  /// A project of Azure Functions: one that names the Functions runtime it targets (AzureFunctionsVersion).
  /// </summary>
  public static bool IsAzureFunctionProject(this IProject project) =>
    !StringUtil.IsNullOrEmpty(project.GetUniqueRequestedProjectProperty("AzureFunctionsVersion"));
}
