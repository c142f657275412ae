// Stand-in for the vendor platform's InvalidPathException: a path that does not parse.
namespace JetBrains.Util
{
  public class InvalidPathException : System.Exception
  {
    public InvalidPathException(string message) : base(message)
    {
    }
  }
}
