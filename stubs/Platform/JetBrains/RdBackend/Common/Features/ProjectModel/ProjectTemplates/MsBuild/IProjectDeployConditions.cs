// Stand-in for the vendor platform's IProjectDeployConditions: the items of a project kind that a
// project created from a template deploys (whose build action the template keeps).
using System.Collections.Generic;

namespace JetBrains.RdBackend.Common.Features.ProjectModel.ProjectTemplates.MsBuild
{
  public interface IProjectDeployConditions
  {
    ICollection<string> ItemNames { get; }
  }
}
