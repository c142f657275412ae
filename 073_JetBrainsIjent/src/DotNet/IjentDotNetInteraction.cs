/*
 * Answers .NET file queries, a file's version resource and its assembly name, by sending the path
 * to the remote side through the interaction context model and waiting for the reply. Each path is
 * converted to its protocol form with ToRd before the call. Replies are turned back into the
 * platform's own types: the version record is wrapped in a read-only adapter, and the assembly
 * name is rebuilt from its full-name string.
 */
using System.Reflection;
using JetBrains.Annotations;
using JetBrains.IDE;
using JetBrains.Platform.RdFramework.Util;
using JetBrains.Rider.Model;
using JetBrains.Util;
using JetBrains.Util.Dotnet;

namespace JetBrains.Ijent.DotNet;

public class IjentDotNetInteraction : IDotNetInteraction
{
  private InteractionContextModel myModel;

  public IjentDotNetInteraction([NotNull] InteractionContextModel model, [NotNull] IInteractionContext context)
  {
    myModel = model;
  }

  /// <summary>
  /// Each call is a fresh synchronous round trip with nothing cached, so asking twice for the same
  /// path queries the remote side twice.
  /// </summary>
  public IFileVersionInfo GetFileVersionInfo(VirtualFileSystemPath path)
  {
    var fileVersionInfo = myModel.GetFileVersionInfo.SyncInterruptible(path.ToRd());
    return new FromIjentFileVersionInfo(fileVersionInfo);
  }

  public AssemblyName GetAssemblyName(VirtualFileSystemPath path)
  {
    // The AssemblyName constructor parses the full name, so the name, version, culture and public
    // key token all come from this one string.
    var name = myModel.GetAssemblyName.SyncInterruptible(path.ToRd());
    return new AssemblyName(name.FullName);
  }

  /// <summary>
  /// Adapts the protocol record to IFileVersionInfo. Every property reads straight from the stored
  /// record, so its values are whatever the remote side reported for that path.
  /// </summary>
  private class FromIjentFileVersionInfo : IFileVersionInfo
  {
    private RdFileVersionInfo myVersionInfo;

    public FromIjentFileVersionInfo(RdFileVersionInfo rdFileVersionInfo)
    {
      myVersionInfo = rdFileVersionInfo;
    }

    public string Comments => myVersionInfo.Comments;
    public string CompanyName => myVersionInfo.CompanyName;
    public int FileBuildPart => myVersionInfo.FileBuildPart;
    public string FileDescription => myVersionInfo.FileDescription;
    public int FileMajorPart => myVersionInfo.FileMajorPart;
    public int FileMinorPart => myVersionInfo.FileMinorPart;
    public string FileName => myVersionInfo.FileName;
    public int FilePrivatePart => myVersionInfo.FilePrivatePart;
    public string FileVersion => myVersionInfo.FileVersion;
    public string InternalName => myVersionInfo.InternalName;
    public bool IsDebug => myVersionInfo.IsDebug;
    public bool IsPatched => myVersionInfo.IsPatched;
    public bool IsPrivateBuild => myVersionInfo.IsPrivateBuild;
    public bool IsPreRelease => myVersionInfo.IsPreRelease;
    public bool IsSpecialBuild => myVersionInfo.IsSpecialBuild;
    public string Language => myVersionInfo.Language;
    public string LegalCopyright => myVersionInfo.LegalCopyright;
    public string LegalTrademarks => myVersionInfo.LegalTrademarks;
    public string OriginalFilename => myVersionInfo.OriginalFilename;
    public string PrivateBuild => myVersionInfo.PrivateBuild;
    public int ProductBuildPart => myVersionInfo.ProductBuildPart;
    public int ProductMajorPart => myVersionInfo.ProductMajorPart;
    public int ProductMinorPart => myVersionInfo.ProductMinorPart;
    public string ProductName => myVersionInfo.ProductName;
    public int ProductPrivatePart => myVersionInfo.ProductPrivatePart;
    public string ProductVersion => myVersionInfo.ProductVersion;
    public string SpecialBuild => myVersionInfo.SpecialBuild;
  }
}
