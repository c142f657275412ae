// Stand-in for the vendor platform's IRuntimeDescriptorWithProject: a runtime of the tests of a project.
using JetBrains.ProjectModel;

namespace JetBrains.MelbeTra.UnitTestFramework.Execution.Launch
{
  public interface IRuntimeDescriptorWithProject : IRuntimeDescriptor
  {
    IProject Project { get; }
  }
}
