// Stand-in for the vendor platform's helpers of the UI context model: the stamps of the values of
// the keys asked, as the other side answers.
using System.Collections.Generic;
using System.Linq;
using JetBrains.Rider.Model.UiContext;

namespace JetBrains.RdBackend.Common.Features.Services
{
  public static class UiContextModelEx
  {
    public static List<ContextPair> BuildStamps(this UiContextModel model, ICollection<ContextKey> keys) => model.Stamps.Sync(keys.ToList());
  }
}
