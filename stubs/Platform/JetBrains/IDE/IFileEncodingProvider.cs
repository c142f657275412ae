// Stand-in for the vendor platform's IFileEncodingProvider: the encoding in which to read a file.
using System.Text;
using JetBrains.Util;

namespace JetBrains.IDE
{
  public interface IFileEncodingProvider
  {
    Encoding GetEncodingForFile(VirtualFileSystemPath filePath);
  }
}
