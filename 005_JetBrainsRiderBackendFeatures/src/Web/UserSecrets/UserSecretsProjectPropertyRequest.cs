/*
 * Registers UserSecretsId as a project property to read, so that UserSecretsExtension can retrieve
 * its value.
 */
using System.Collections.Generic;
using JetBrains.Application;
using JetBrains.ProjectModel.Properties;

namespace JetBrains.Rider.Backend.Features.Web.UserSecrets;

[ShellComponent]
public class UserSecretsProjectPropertyRequest : IProjectPropertiesRequest
{
  public const string UserSecretsId = "UserSecretsId";

  public IEnumerable<string> RequestedProperties => new[] {UserSecretsId};
}
