/*
 * Contract for running a custom action identified by its name.
 */
namespace JetBrains.AvaloniaExternal.Host.Actions;

public interface ICustomActionExecutor
{
  void Execute(string name);
}
