// Stand-in for the vendor platform's IOccurrence: a found place (a usage, a declaration) that the IDE
// shows in a list and navigates to.
namespace JetBrains.MelbeTra.Feature.Services.Occurrences
{
  public interface IOccurrence
  {
    string DumpToString();
  }
}
