/*
 * Project kinds, console or ASP.NET Core, that Dockerfile generation tells apart.
 */
namespace JetBrains.Rider.Backend.Features.Docker.Generation;

public enum DockerProjectType {
  Console,
  AspNet
}
