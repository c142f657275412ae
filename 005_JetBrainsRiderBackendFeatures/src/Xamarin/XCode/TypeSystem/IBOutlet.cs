/*
 * Holds immutable descriptions of outlets: their Objective-C and CLI names and Objective-C type,
 * whether each is a collection or comes from designer code, its access rights, and optionally the
 * tool and version that generated it.
 */
using JetBrains.Annotations;
using JetBrains.MelbeTra.Psi;

namespace JetBrains.Rider.Backend.Features.Xamarin.XCode.TypeSystem
{
  public sealed class IBOutlet
  {
    public IBOutlet([NotNull] string objCName, [NotNull] string cliName, [NotNull] NSObjectType type,
      bool isDesigner, bool isCollection, AccessRights accessRights, IBOutletGeneratingTool generatingTool)
    {
      ObjCName = objCName;
      CliName = cliName;
      Type = type;
      IsDesigner = isDesigner;
      IsCollection = isCollection;
      AccessRights = accessRights;
      GeneratingTool = generatingTool;
    }

    [NotNull]
    public string ObjCName { get; }

    [NotNull]
    public string CliName { get; }

    [NotNull]
    public NSObjectType Type { get; }

    public bool IsDesigner { get; }

    public bool IsCollection { get; }

    public AccessRights AccessRights { get; }

    /// <summary>
    /// Null when no generating tool is recorded; the constructor stores whatever it is given.
    /// </summary>
    [CanBeNull]
    public IBOutletGeneratingTool GeneratingTool { get; }
  }

  public sealed class IBOutletGeneratingTool
  {
    public IBOutletGeneratingTool([NotNull] string tool, [NotNull] string version)
    {
      Tool = tool;
      Version = version;
    }

    [NotNull]
    public string Tool { get; }

    [NotNull]
    public string Version { get; }
  }
}
