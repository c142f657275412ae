// Stand-in for the vendor platform's IHyperlinkProvider: makes the hyperlink under the caret of a data context, for a click with the keys given.
using JetBrains.Application.DataContext;
using JetBrains.Interop.WinApi;

namespace JetBrains.MelbeTra.Feature.Services.Hyperlink
{
  public interface IHyperlinkProvider
  {
    KeyStateMasks ActivationKeys { get; }
    IHyperlink CreateHyperlink(IDataContext context);
  }
}
