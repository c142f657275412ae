// Stand-in for the vendor platform's ICSharpContextActionDataProvider: the caret's data for the
// context actions of a C# file.
using JetBrains.MelbeTra.Feature.Services.ContextActions;

namespace JetBrains.MelbeTra.Feature.Services.CSharp.ContextActions
{
  public interface ICSharpContextActionDataProvider : IContextActionDataProvider
  {
  }
}
