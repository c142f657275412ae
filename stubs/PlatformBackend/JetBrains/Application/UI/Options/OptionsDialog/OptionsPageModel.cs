// Stand-in for the vendor platform's model of an options page: its id.
namespace JetBrains.Application.UI.Options.OptionsDialog
{
  public class OptionsPageModel
  {
    public OptionsPageModel(string id) => Id = id;

    public string Id { get; }
  }
}
