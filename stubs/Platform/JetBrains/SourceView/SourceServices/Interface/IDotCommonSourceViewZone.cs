// Stand-in for the vendor platform's IDotCommonSourceViewZone: the zone of the profiling tools'
// source view.
using JetBrains.Application.BuildScript.Application.Zones;

namespace JetBrains.SourceView.SourceServices.Interface
{
  public interface IDotCommonSourceViewZone : IZone
  {
  }
}
