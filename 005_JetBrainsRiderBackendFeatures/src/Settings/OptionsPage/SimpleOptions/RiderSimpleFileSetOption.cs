/*
 * Option entity that carries a file-set store, a title and the solution for an options page. Its
 * only behaviour is to supply search keywords.
 */
using System.Collections.Generic;
using JetBrains.Annotations;
using JetBrains.Application.Settings;
using JetBrains.Application.UI.Options;
using JetBrains.Application.UI.Options.OptionsDialog;
using JetBrains.Application.UI.Options.OptionsDialog.SimpleOptions;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.MelbeTra.Feature.Services.UI;
using JetBrains.MelbeTra.Resources.Shell;
using JetBrains.Util;
using JetBrains.Util.Interop;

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
      this.Title = title;
      Solution = solution;
    }

    public override IEnumerable<OptionsPageKeyword> GetKeywords()
    {
      // The title is the only keyword, so the options search matches this option by its title
      // alone.
      yield return new OptionsPageKeyword(Title);
    }
  }
}
