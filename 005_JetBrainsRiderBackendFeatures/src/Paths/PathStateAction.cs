/*
 * Two actions for a path state: substitute it or ignore it.
 */
namespace JetBrains.Rider.Backend.Features.Paths;

public enum PathStateAction {
  Substitute,
  Ignore
}
