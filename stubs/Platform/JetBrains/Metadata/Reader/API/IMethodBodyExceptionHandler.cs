// Stand-in for the vendor platform's metadata reader: an exception-handling clause of a method body.
namespace JetBrains.Metadata.Reader.API
{
  public interface IMethodBodyExceptionHandler
  {
    int TryOffset { get; }
    int TryLength { get; }
    int HandlerOffset { get; }
    int HandlerLength { get; }
  }
}
