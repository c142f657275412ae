// Stand-in for the vendor platform's manager of asynchronous composition.
namespace JetBrains.Application.Components
{
  [ShellComponent]
  public class AsyncComposeManager : IAsyncComposeManager
  {
  }
}
