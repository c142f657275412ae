/*
 * Names three MSBuild properties, given by its constants, for project loading to read;
 * RequestedProperties builds a new array of them on each access.
 */
using System.Collections.Generic;
using JetBrains.Application;
using JetBrains.ProjectModel.Properties;

namespace JetBrains.Rider.Backend.Features.Xamarin.Android
{
  [ShellComponent]
  public class ResgenProjectPropertiesRequest : IProjectPropertiesRequest
  {
    public const string ManagedResourceFilePathPropertyName = "_AndroidManagedResourceDesignerFile";
    public const string ResourceFilePathPropertyName = "AndroidResgenFile";
    public const string UseManagedDesignTimeGeneratorPropertyName = "AndroidUseManagedDesignTimeResourceGenerator";

    public IEnumerable<string> RequestedProperties =>
      new[] {ManagedResourceFilePathPropertyName, ResourceFilePathPropertyName, UseManagedDesignTimeGeneratorPropertyName};
  }
}
