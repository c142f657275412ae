// Stand-in for the vendor platform's ExceptionOrigin: where an exception that is logged came from.
namespace JetBrains.Util
{
  public enum ExceptionOrigin
  {
    /// <summary>An algorithm of the program itself.</summary>
    Algorithmic,
    /// <summary>Reading or writing files the program does not own.</summary>
    ExternalFileIO,
  }
}
