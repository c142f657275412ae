// Stand-in for the vendor platform's active configuration component: a solution starts with the
// configuration an IDE gives a new solution, Debug for Any CPU; the IDE may choose another.
using JetBrains.Collections.Viewable;

namespace JetBrains.ProjectModel.SolutionStructure.SolutionConfigurations
{
  [SolutionComponent]
  public class ActiveConfigurationManager : IActiveConfigurationManager
  {
    public IViewableProperty<ISolutionConfigurationAndPlatform> ActiveConfigurationAndPlatform { get; } =
      new ViewableProperty<ISolutionConfigurationAndPlatform>(new SolutionConfigurationAndPlatform("Debug", "Any CPU"));
  }
}
