// Stand-in for the vendor platform's MarkupErrorsState: whether a XAML document has markup errors.
namespace JetBrains.MelbeTra.Daemon.Xaml.DocumentErrors
{
  public sealed record MarkupErrorsState(bool HasErrors);
}
