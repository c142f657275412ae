// Stand-in for the vendor platform's handler of the writes to the file system (here the deletes
// that the project model's transactions make).
namespace JetBrains.Util
{
  public interface IFileSystemWriteHandler
  {
    void Delete(VirtualFileSystemPath path);
  }
}
