// Stand-in for the protocol model's RdProblemsViewAction: an action the IDE's problems view offers
// on a diagnostic. It stands here, not in the model project, because the vendor platform's
// diagnostics (in this project) carry it.
namespace JetBrains.Rider.Model
{
  public sealed class RdProblemsViewAction
  {
    public RdProblemsViewAction(string id, string text, string description)
    {
      Id = id;
      Text = text;
      Description = description;
    }

    public string Id { get; }
    public string Text { get; }
    public string Description { get; }
  }
}
