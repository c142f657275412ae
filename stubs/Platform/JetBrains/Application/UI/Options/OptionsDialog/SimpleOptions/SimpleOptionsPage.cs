// Stand-in for the vendor platform's SimpleOptionsPage: an options page of options, one below the
// other, each at its indent.
using System.Collections.Generic;

namespace JetBrains.Application.UI.Options.OptionsDialog.SimpleOptions
{
  public class SimpleOptionsPage : IOptionsPage
  {
    public IList<IOptionEntity> OptionEntities { get; } = new List<IOptionEntity>();
    public IDictionary<IOptionEntity, int> OptionIndents { get; } = new Dictionary<IOptionEntity, int>();

    public virtual bool OnOk() => true;
  }
}
