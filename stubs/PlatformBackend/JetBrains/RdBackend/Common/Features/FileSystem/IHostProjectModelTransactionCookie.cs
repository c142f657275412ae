// Stand-in for the vendor platform's IHostProjectModelTransactionCookie: a project model
// transaction whose writes the IDE makes.
namespace JetBrains.RdBackend.Common.Features.FileSystem
{
  public interface IHostProjectModelTransactionCookie
  {
  }
}
