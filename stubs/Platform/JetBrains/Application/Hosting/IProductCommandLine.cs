// Stand-in for the vendor platform's IProductCommandLine: the command line the product was started
// with.
namespace JetBrains.Application.Hosting
{
  public interface IProductCommandLine : ICommandLine
  {
  }
}
