/*
 * Adds and removes event handlers by name, or removes all root handlers.
 */
namespace LanraRio.Wpf.XamlReloader.Execution.Accessors.Handlers;

internal interface IHandlerAccessor
{
  void RemoveHandler(string handlerName);

  void RemoveAllRootHandlers();

  void AddHandler(string handlerName);
}
