// Stand-in for the vendor platform's IUiContextModel: the stamps of the values of the UI's data
// context on the other side, for the keys asked.
using System.Collections.Generic;
using JetBrains.Rider.Model.UiContext;

namespace JetBrains.RdBackend.Common.Features.Services
{
  public interface IUiContextModel
  {
    List<ContextPair> BuildStamps(ICollection<ContextKey> keys);
  }
}
