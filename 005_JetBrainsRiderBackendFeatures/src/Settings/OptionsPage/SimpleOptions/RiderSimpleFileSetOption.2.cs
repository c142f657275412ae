/*
 * An option entity for a set of files. It holds a title, a solution and an IFileSetStore in public
 * fields for the code that shows and edits it.
 */
using System.Collections.Generic;
using JetBrains.Application.UI.Options.OptionsDialog.SimpleOptions;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;

namespace JetBrains.Rider.Backend.Features.Settings.OptionsPage.SimpleOptions
{
  public class RiderSimpleFileSetOption : OptionEntityPrimitive
  {
    public readonly IFileSetStore Store;
    public readonly string Title;
    public readonly ISolution Solution;

    public RiderSimpleFileSetOption(Lifetime lifetime, ISolution solution, string title, IFileSetStore store) : base(lifetime)
    {
      Store = store;
      Title = title;
      Solution = solution;
    }

    /// <summary>
    /// Yields exactly one keyword, the title, so an options search matches this option only by its
    /// title text.
    /// </summary>
    public override IEnumerable<JetBrains.Application.UI.Options.OptionsPageKeyword> GetKeywords()
    {
      yield return new JetBrains.Application.UI.Options.OptionsPageKeyword(Title);
    }
  }
}
