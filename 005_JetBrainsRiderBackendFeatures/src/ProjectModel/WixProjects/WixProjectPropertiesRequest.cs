/*
 * Asks project loading to evaluate the WixInstallPath and WixToolPath properties. Their values can
 * then be read per project with GetUniqueRequestedProjectProperty, as
 * WixProjectModelViewPresenterExtension does when it looks for the schema folder.
 */
using System.Collections.Generic;
using JetBrains.Application;
using JetBrains.ProjectModel.Properties;

namespace JetBrains.Rider.Backend.Features.ProjectModel.WixProjects
{
  [ShellComponent]
  public class WixProjectPropertiesRequest : IProjectPropertiesRequest
  {
    public const string WixInstallPathPropertyName = "WixInstallPath";
    public const string WixToolPathPropertyName = "WixToolPath";

    /// <summary>
    /// A new two-element array is built on every read.
    /// </summary>
    public IEnumerable<string> RequestedProperties => new[] { WixInstallPathPropertyName, WixToolPathPropertyName };
  }
}
