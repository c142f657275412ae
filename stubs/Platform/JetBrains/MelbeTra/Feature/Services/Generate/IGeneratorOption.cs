// Stand-in for the vendor platform's IGeneratorOption: an option of a generate action, its value as text.
using System.Collections.Generic;

namespace JetBrains.MelbeTra.Feature.Services.Generate
{
  public interface IGeneratorOption
  {
    GeneratorOptionKind Kind { get; }
    string Title { get; }
    string Value { get; set; }
    IEnumerable<string> GetPossibleValues();
  }
}
