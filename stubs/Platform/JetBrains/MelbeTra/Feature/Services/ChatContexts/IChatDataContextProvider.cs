// Stand-in for the vendor platform's IChatDataContextProvider: the data context that the AI
// assistant's chat answers from.
using JetBrains.Application.DataContext;
using JetBrains.Lifetimes;

namespace JetBrains.MelbeTra.Feature.Services.ChatContexts
{
  public interface IChatDataContextProvider
  {
    IDataContext GetDataContext(Lifetime lifetime);
  }
}
