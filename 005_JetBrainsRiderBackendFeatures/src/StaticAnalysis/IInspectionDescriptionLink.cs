/*
 * Resolves an inspection id to a link URL and label.
 */
namespace JetBrains.Rider.Backend.Features.StaticAnalysis {
  public interface IInspectionDescriptionLink
  {
    bool TryGetLink(string inspectionId, out string url, out string label);
  }
}
