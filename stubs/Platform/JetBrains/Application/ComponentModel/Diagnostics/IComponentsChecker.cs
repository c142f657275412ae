// Stand-in for the vendor platform's IComponentsChecker: a check of the shell's components, run once
// they are all created.
namespace JetBrains.Application.ComponentModel.Diagnostics
{
  public interface IComponentsChecker
  {
  }
}
