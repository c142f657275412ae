// Stand-in for the vendor platform's IProjectTypeGuesser: a shell component that tells of what
// kind a project is for the project view (null for none); the one of the lowest order that answers
// decides.
using JetBrains.ProjectModel;
using JetBrains.Rider.Model;

namespace JetBrains.RdBackend.Common.Features.ProjectModel.View
{
  public interface IProjectTypeGuesser
  {
    int Order { get; }
    RdProjectType? GuessProjectType(IProject project);
  }
}
