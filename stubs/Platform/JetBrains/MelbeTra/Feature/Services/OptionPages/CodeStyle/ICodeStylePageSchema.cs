// Stand-in for the vendor platform's ICodeStylePageSchema: the entries of a language's code style
// option page.
using System.Collections.Generic;
using JetBrains.MelbeTra.Feature.Services.OptionPages.CodeStyle.ViewModels;
using JetBrains.MelbeTra.Psi;

namespace JetBrains.MelbeTra.Feature.Services.OptionPages.CodeStyle
{
  public interface ICodeStylePageSchema
  {
    KnownLanguage Language { get; }
    IEnumerable<ICodeStyleEntry> Entries { get; }
  }
}
