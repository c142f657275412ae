/*
 * Builds the text of a docker-compose service entry for a project. Both public methods return an
 * empty string when the project type is null. Otherwise they write the "services:" header, or only
 * a line break when an existing file already has one. Then they derive a service name from the
 * sanitized project name and append a service block whose dockerfile path is relative to the
 * context path, with Unix separators. For an existing file, names already defined there are
 * avoided with a numeric suffix.
 */
using System.Collections.Generic;
using System.Text;
using JetBrains.ProjectModel;
using JetBrains.Util;
using JetBrains.Util.Logging;

namespace JetBrains.Rider.Backend.Features.Docker.Generation;

/// <summary>
/// Generate part of content for docker-compose.yml file
/// </summary>
public static class DockerComposeContentGenerator
{
  /// <summary>
  /// No existing names are passed to GetServiceName, so the sanitized project name is used as is,
  /// or "service" if it is empty.
  /// </summary>
  public static string GenerateContentForNewFile(IProject project, DockerProjectType? projectType,
    VirtualFileSystemPath dockerfilePath, VirtualFileSystemPath dockerContextPath)
  {
    if (projectType == null)
    {
      return string.Empty;
    }

    var content = new StringBuilder();
    content.AppendLine("services:");
    var serviceName = GetServiceName(project);
    // For example, a Dockerfile at /repo/src/App/Dockerfile with context /repo gives
    // "src/App/Dockerfile".
    var dockerfileContentRelativePath =
      dockerfilePath.MakeRelativeTo(dockerContextPath).NormalizeSeparators(FileSystemPathEx.SeparatorStyle.Unix);

    content.AppendServiceContent(serviceName, dockerfileContentRelativePath);
    return content.ToString();
  }

  /// <summary>
  /// Generate service block for docker-compose.yml file
  /// </summary>
  /// <param name="project">target project</param>
  /// <param name="projectType">type of project</param>
  /// <param name="dockerfilePath">path of Dockerfile</param>
  /// <param name="dockerContextPath">path of context</param>
  /// <param name="services">Whether the services section exists and the list of already defined services</param>
  public static string GenerateContentForExistingFile(IProject project, DockerProjectType? projectType,
    VirtualFileSystemPath dockerfilePath, VirtualFileSystemPath dockerContextPath,
    (bool hasServicesMarker, IList<string> existingServiceNames) services)
  {
    if (projectType == null)
    {
      return string.Empty;
    }

    var content = new StringBuilder();
    // When the file already has a services key, only a line break is emitted before the block, so
    // no second "services:" header is written.
    if (services.hasServicesMarker)
    {
      content.AppendLine();
    }
    else
    {
      content.AppendLine("services:");
    }

    var serviceName = GetServiceName(project, services.existingServiceNames);
    var dockerfileContentRelativePath =
      dockerfilePath.MakeRelativeTo(dockerContextPath).NormalizeSeparators(FileSystemPathEx.SeparatorStyle.Unix);

    content.AppendServiceContent(serviceName, dockerfileContentRelativePath);
    return content.ToString();
  }

  /// <summary>
  /// Without a clash, the default name is returned. Otherwise, suffixes "-1", "-2" and so on are
  /// tried. For example, existing ["web", "web-1"] with default "web" gives "web-2".
  /// </summary>
  private static string GetServiceName(IProject project, IList<string> existingServiceNames = null)
  {
    var validName = DockerNameUtil.RemoveInvalidSymbols(project.Name);
    var defaultServiceName = string.IsNullOrEmpty(validName) ? "service" : validName;

    if (existingServiceNames == null || !existingServiceNames.Any() ||
        !existingServiceNames.Contains(defaultServiceName))
    {
      return defaultServiceName;
    }

    // There are Count+1 candidate names but only Count existing names, so at least one candidate
    // is free within this bound.
    for (var i = 1; i <= existingServiceNames.Count + 1; i++)
    {
      var defaultServiceNameWithIndex = $"{defaultServiceName}-{i}";
      if (!existingServiceNames.Contains(defaultServiceNameWithIndex))
      {
        return defaultServiceNameWithIndex;
      }
    }

    Logger.LogError($"Unable to find a name for the service. Return default name {defaultServiceName}");

    return defaultServiceName;
  }

  /// <summary>
  /// Indents by two spaces per YAML level. It uses the service name as the image name too, and
  /// writes the build context as ".".
  /// </summary>
  private static void AppendServiceContent(this StringBuilder builder, string serviceName,
    string dockerfilePath)
  {
    builder.AppendLine($"  {serviceName}:");
    builder.AppendLine($"    image: {serviceName}");
    builder.AppendLine("    build:");
    builder.AppendLine("      context: .");
    builder.AppendLine($"      dockerfile: {dockerfilePath}");
  }
}
