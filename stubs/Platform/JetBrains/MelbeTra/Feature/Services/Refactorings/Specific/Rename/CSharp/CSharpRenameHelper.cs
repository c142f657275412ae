// Stand-in for the vendor platform's CSharpRenameHelper: the C# language's rules for new names (those
// of its base: a C# identifier).
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Psi.CSharp;

namespace JetBrains.MelbeTra.Feature.Services.Refactorings.Specific.Rename.CSharp
{
  [Language(typeof(CSharpLanguage))]
  public class CSharpRenameHelper : RenameHelperBase
  {
  }
}
