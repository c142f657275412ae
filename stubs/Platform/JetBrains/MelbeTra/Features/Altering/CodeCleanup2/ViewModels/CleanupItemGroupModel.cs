// Stand-in for the vendor platform's CleanupItemGroupModel: a group of a code cleanup profile's steps, on, off or mixed.
using System.Collections.Generic;
using JetBrains.DataFlow;
using JetBrains.MelbeTra.Feature.Services.CodeCleanup;

namespace JetBrains.MelbeTra.Features.Altering.CodeCleanup2.ViewModels
{
  public class CleanupItemGroupModel : CleanupItemModel
  {
    public CleanupItemGroupModel(string name, CodeCleanupLanguageCategory language, string group, IReadOnlyList<CleanupItemModel> items) : base(name, language)
    {
      Group = group;
      Items = items;
    }

    public string Group { get; }
    public IReadOnlyList<CleanupItemModel> Items { get; }
    public IProperty<bool?> IsEnabled { get; } = new Property<bool?>("IsEnabled");
  }
}
