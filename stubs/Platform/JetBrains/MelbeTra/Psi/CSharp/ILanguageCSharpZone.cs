// Stand-in for the vendor platform's ILanguageCSharpZone: the zone of the C# language's support.
namespace JetBrains.MelbeTra.Psi.CSharp
{
  public interface ILanguageCSharpZone : IPsiLanguageZone
  {
  }
}
