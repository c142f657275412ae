// Stand-in for the vendor platform's ExceptionOrigin: where a logged exception came from (how it
// came to be logged, and which side of the program it belongs to).
namespace JetBrains.Diagnostics
{
  public enum ExceptionOrigin
  {
    Default,
    Logged,
    ExceptionObserved,
    /// <summary>An algorithm of the program itself.</summary>
    Algorithmic,
    /// <summary>Reading or writing files the program does not own.</summary>
    ExternalFileIO,
    Foreign,
    Framework,
    OuterWorld,
    Protocol,
    RD,
    /// <summary>The protocol framework itself.</summary>
    RD_Protocol
  }
}
