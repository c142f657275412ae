namespace DPA.Monitoring.AI
{
  /// <summary>A task about an issue for the AI assistant: the prompt it gets, the text the user sees, and where the issue is.</summary>
  public interface ITaskForLLM
  {
    string GetInternalTask(bool fix);
    string GetDisplayTask(bool fix);
    string Location { get; }
  }
}
