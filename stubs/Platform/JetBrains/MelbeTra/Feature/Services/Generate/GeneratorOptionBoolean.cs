// Stand-in for the vendor platform's GeneratorOptionBoolean: an option that is on or off.
using System.Collections.Generic;

namespace JetBrains.MelbeTra.Feature.Services.Generate
{
  /// <summary>
  /// Holds an on/off option whose text Value goes through bool.Parse, so text other than True or
  /// False throws.
  /// </summary>
  public class GeneratorOptionBoolean : IGeneratorOption
  {
    public GeneratorOptionBoolean(string title, bool value)
    {
      Title = title;
      BooleanValue = value;
    }

    public GeneratorOptionKind Kind => GeneratorOptionKind.Boolean;
    public string Title { get; }
    public bool BooleanValue { get; set; }

    public string Value
    {
      get => BooleanValue.ToString();
      set => BooleanValue = bool.Parse(value);
    }

    public IEnumerable<string> GetPossibleValues() => new[] {bool.TrueString, bool.FalseString};
  }
}
