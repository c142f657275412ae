// Stand-in for the vendor platform's IntellisenseAvailabilityService: the code completion works everywhere (a host).
using JetBrains.Application;

namespace JetBrains.MelbeTra.Feature.Services.CodeCompletion
{
  [ShellComponent]
  public class IntellisenseAvailabilityService : IIntellisenseAvailabilityService
  {
  }
}
