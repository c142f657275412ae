// Stand-in for the vendor platform's ProjectModelDataConstants: the project-model data of a data
// context.
using JetBrains.Application.DataContext;

namespace JetBrains.ProjectModel.DataContext
{
  public static class ProjectModelDataConstants
  {
    public static readonly DataConstant<IProject> PROJECT = new DataConstant<IProject>("PROJECT");
    public static readonly DataConstant<ISolution> SOLUTION = new DataConstant<ISolution>("SOLUTION");
    public static readonly DataConstant<IProjectModelElement[]> PROJECT_MODEL_ELEMENTS = new DataConstant<IProjectModelElement[]>("PROJECT_MODEL_ELEMENTS");
    public static readonly DataConstant<IProjectModelElement> PROJECT_MODEL_ELEMENT = new DataConstant<IProjectModelElement>("PROJECT_MODEL_ELEMENT");
  }
}
