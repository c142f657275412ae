// Stand-in for the vendor platform's IVBContextActionDataProvider: the caret's data for the context
// actions of a VB file.
using JetBrains.MelbeTra.Feature.Services.ContextActions;

namespace JetBrains.MelbeTra.Feature.Services.VB.Bulbs
{
  public interface IVBContextActionDataProvider : IContextActionDataProvider
  {
  }
}
