/*
 * Produces docker-compose text that declares one build service per project, with the Dockerfile
 * path relative to the solution directory. CreateDockerComposeFile starts a new file with a
 * services header. UpdateDockerComposeFileForService builds a fragment to add to an existing file
 * and picks a service name that avoids the names it is given.
 */
using System.Collections.Generic;
using System.Text;
using JetBrains.Annotations;
using JetBrains.ProjectModel;
using JetBrains.Util;
using JetBrains.Util.Logging;

namespace JetBrains.Rider.Backend.Features.Docker.Generation
{
  public static class DockerComposeFileGenerator
  {
    [NotNull]
    public static string CreateDockerComposeFile(
      [NotNull] ISolution solution,
      [NotNull] IProject project,
      [NotNull] VirtualFileSystemPath projectDockerfilePath)
    {
      var builder = new StringBuilder();
      builder.AppendLine("services:");

      var serviceName = GetServiceName(project);
      var dockerfilePath = projectDockerfilePath.MakeRelativeTo(solution.SolutionDirectory).NormalizeSeparators(FileSystemPathEx.SeparatorStyle.Unix);
      builder.AppendServiceContent(serviceName, dockerfilePath);

      return builder.ToString();
    }

    [NotNull]
    public static string UpdateDockerComposeFileForService(
      [NotNull] ISolution solution,
      [NotNull] IProject project,
      [NotNull] VirtualFileSystemPath projectDockerfilePath,
      (bool, IList<string>) services)
    {
      var builder = new StringBuilder();

      // When Item1 is true only a separating blank line is written; otherwise the fragment starts
      // its own services header.
      if (services.Item1)
        builder.AppendLine();
      else
        builder.AppendLine("services:");

      var serviceName = GetServiceName(project, services.Item2);
      var dockerfilePath = projectDockerfilePath.MakeRelativeTo(solution.SolutionDirectory).NormalizeSeparators(FileSystemPathEx.SeparatorStyle.Unix);
      builder.AppendServiceContent(serviceName, dockerfilePath);

      return builder.ToString();
    }

    [NotNull]
    private static string GetServiceName(
      [NotNull] IProject project,
      [CanBeNull] IList<string> existingServiceNames = null)
    {
      // The project name is cleaned for Docker, and "service" is used if nothing remains.
      var serviceName = DockerNameUtil.RemoveInvalidSymbols(project.Name);
      serviceName = string.IsNullOrEmpty(serviceName) ? "service" : serviceName;

      if (existingServiceNames == null || !existingServiceNames.Any() || !existingServiceNames.Contains(serviceName))
        return serviceName;

      // With Count existing names at most Count suffixed candidates can collide, so trying Count +
      // 1 suffixes always finds a free one, e.g. existing ["app", "app-1"] tries app-1 then
      // returns app-2.
      for (var i = 1; i <= existingServiceNames.Count + 1; i++)
      {
        var serviceNameWithSuffix = string.Format("{0}-{1}", serviceName, i);
        if (!existingServiceNames.Contains(serviceNameWithSuffix))
          return serviceNameWithSuffix;
      }

      Logger.LogError("Unable to find a name for the service. Return default name " + serviceName);
      return serviceName;
    }

    private static void AppendServiceContent(
      this StringBuilder builder,
      string serviceName,
      string dockerfilePath)
    {
      // The image is named after the service, and the build context "." is the compose file's
      // folder, against which the solution-relative Dockerfile path is resolved.
      builder.AppendLine($"  {serviceName}:");
      builder.AppendLine($"    image: {serviceName}");
      builder.AppendLine("    build:");
      builder.AppendLine("      context: .");
      builder.AppendLine($"      dockerfile: {dockerfilePath}");
    }
  }
}
