/*
 * Exposes one task for callers to await.
 */
namespace JetBrains.dotCover.Ide.Core.UnitTesting.Model.Interface
{
  public interface IUnitTestingInitTasksAwaiter
  {
    System.Threading.Tasks.Task Task { get; }
  }
}
