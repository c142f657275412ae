// Stand-in for the vendor platform's IChatContextProvider: the context of a data context (solution,
// editor) that the AI assistant's chat is given.
using JetBrains.Application.DataContext;

namespace JetBrains.MelbeTra.Feature.Services.AI.Context
{
  public interface IChatContextProvider
  {
    ChatContextData GetContext(IDataContext dataContext);
  }
}
