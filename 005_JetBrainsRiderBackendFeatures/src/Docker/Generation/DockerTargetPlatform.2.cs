/*
 * Two target platforms for generated files; Linux comes first and so is the default value.
 */
namespace JetBrains.Rider.Backend.Features.Docker.Generation;

public enum DockerTargetPlatform {
  Linux,
  Windows
}
