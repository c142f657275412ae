// Stand-in for the vendor platform's IEnvironmentInteraction: the environment variables and special folders of an interaction context.
namespace JetBrains.Util
{
  public interface IEnvironmentInteraction
  {
    /// <summary>The variable's value in the context, null where it is not set.</summary>
    string GetEnvironmentVariable(string variable);
    /// <summary>The special folder of the context's user (this machine's).</summary>
    VirtualFileSystemPath GetFolderPath(System.Environment.SpecialFolder folder) => VirtualFileSystemPath.Parse(System.Environment.GetFolderPath(folder), InteractionContext.SolutionContext);
  }
}
