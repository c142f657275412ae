// Stand-in for the vendor platform's RiderProjectModelDataConstants: what the IDE's project view puts in
// an action's data context.
using System.Collections.Generic;
using JetBrains.Application.DataContext;
using JetBrains.ProjectModel.ProjectsHost;

namespace JetBrains.RdBackend.Common.Features.DataContext
{
  public static class RiderProjectModelDataConstants
  {
    /// <summary>The marks of the projects (and solution folders) selected in the project view.</summary>
    public static readonly DataConstant<ICollection<IProjectMark>> PROJECT_MARKS = new DataConstant<ICollection<IProjectMark>>("PROJECT_MARKS");
  }
}
