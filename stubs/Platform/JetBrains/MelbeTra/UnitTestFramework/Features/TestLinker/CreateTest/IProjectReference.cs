// Stand-in for the vendor platform's IProjectReference: the project that a new test class goes to.
using JetBrains.ProjectModel;

namespace JetBrains.MelbeTra.UnitTestFramework.Features.TestLinker.CreateTest
{
  public interface IProjectReference
  {
    IProject Project { get; }
  }
}
