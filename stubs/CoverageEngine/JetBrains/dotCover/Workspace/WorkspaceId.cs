// Stand-in for the coverage core's id of a workspace (the coverage data that a coverage view
// shows), as the IDE names it.
namespace JetBrains.dotCover.Workspace
{
  public sealed class WorkspaceId
  {
    private readonly string myId;

    public WorkspaceId(string id) { myId = id; }

    public override bool Equals(object obj) => obj is WorkspaceId other && other.myId == myId;
    public override int GetHashCode() => myId.GetHashCode();
    public override string ToString() => myId;
  }
}
