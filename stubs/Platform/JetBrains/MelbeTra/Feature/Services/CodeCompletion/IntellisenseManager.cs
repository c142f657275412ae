// Stand-in for the vendor platform's IntellisenseManager: the settings and providers of the code completion (a host).
using JetBrains.Application;

namespace JetBrains.MelbeTra.Feature.Services.CodeCompletion
{
  [ShellComponent]
  public class IntellisenseManager
  {
  }
}
