/*
 * Process-wide static flag, which stays false until some code sets it.
 */
namespace JetBrains.Rider.Backend.Features.ProjectModel;

public static class RiderUnstableEnvironment {
  public static bool IsUnstableEnvironment;
}
