// Stand-in for the vendor platform's SolutionMultiThreadInitComponentAttribute: a component of an
// open solution that may be created off the main thread (the stand-in container creates it as any
// other solution component).
namespace JetBrains.ProjectModel
{
  public sealed class SolutionMultiThreadInitComponentAttribute : SolutionComponentAttribute
  {
  }
}
