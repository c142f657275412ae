// Stand-in for the vendor platform's ProjectModelElementPresenterAttribute: a shell component that
// presents project-model elements, asked in the order of its priority.
using JetBrains.Application;
using JetBrains.Application.Parts;

namespace JetBrains.ProjectModel
{
  public sealed class ProjectModelElementPresenterAttribute : ShellComponentAttribute
  {
    public ProjectModelElementPresenterAttribute(double priority, Instantiation instantiation = Instantiation.LegacyDefault) : base(instantiation)
    {
      Priority = priority;
    }

    public double Priority { get; }
  }
}
