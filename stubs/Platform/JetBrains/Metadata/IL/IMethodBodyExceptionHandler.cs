// Stand-in for the vendor platform's IL reader: an exception-handling clause of a method body.
namespace JetBrains.Metadata.IL
{
  public interface IMethodBodyExceptionHandler
  {
    int TryOffset { get; }
    int TryLength { get; }
    int HandlerOffset { get; }
    int HandlerLength { get; }
  }
}
