// Stand-in for the vendor platform's ILazy: a component that the container creates only when it
// is first asked for.
using System.Threading.Tasks;
using JetBrains.Lifetimes;
using JetBrains.Util.Threading.Tasks;

namespace JetBrains.Application.Components
{
  public interface ILazy<T> : JetBrains.Util.ISimpleLazy<T>
  {
    Task<T> GetValueAsync(Lifetime lifetime, TaskPriority priority = default);
  }
}
