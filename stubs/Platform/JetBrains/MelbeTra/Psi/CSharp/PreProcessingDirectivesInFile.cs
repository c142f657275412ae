// Stand-in for the vendor platform's PreProcessingDirectivesInFile: the names a C# file's conditional directives test.
using System.Collections.Generic;

namespace JetBrains.MelbeTra.Psi.CSharp
{
  public class PreProcessingDirectivesInFile
  {
    public PreProcessingDirectivesInFile(IEnumerable<string> possibleDefinedNames)
    {
      PossibleDefinedNames = possibleDefinedNames;
    }

    public IEnumerable<string> PossibleDefinedNames { get; }
  }
}
