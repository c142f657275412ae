/*
 * One reload step, run against a shared ExecutionContext.
 */
namespace LanraRio.Wpf.XamlReloader.Execution.Actions;

public interface IReloadAction
{
  void Execute(ExecutionContext context);
}
