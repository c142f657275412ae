/*
 * Converts a FileVersionInfo into the protocol's RdFileVersionInfo by reading each of its 27
 * properties into a local and passing them all to one constructor.
 */
using System.Diagnostics;
using JetBrains.Ijent.Sidecar.Models;

namespace JetBrains.Ijent.Sidecar.Server;

internal static class Mapper
{
  /// <summary>
  /// A plain copy with no defaults or checks: whatever each property holds, including empty
  /// strings, is passed on as read.
  /// </summary>
  public static RdFileVersionInfo ToRd(this FileVersionInfo info)
  {
    string? comments = info.Comments;
    string companyName = info.CompanyName;
    int fileBuildPart = info.FileBuildPart;
    string fileDescription = info.FileDescription;
    int fileMajorPart = info.FileMajorPart;
    int fileMinorPart = info.FileMinorPart;
    string fileName = info.FileName;
    int filePrivatePart = info.FilePrivatePart;
    string fileVersion = info.FileVersion;
    string internalName = info.InternalName;
    bool isDebug = info.IsDebug;
    bool isPatched = info.IsPatched;
    bool isPrivateBuild = info.IsPrivateBuild;
    bool isPreRelease = info.IsPreRelease;
    bool isSpecialBuild = info.IsSpecialBuild;
    string language = info.Language;
    string legalCopyright = info.LegalCopyright;
    string legalTrademarks = info.LegalTrademarks;
    string originalFilename = info.OriginalFilename;
    string privateBuild = info.PrivateBuild;
    int productBuildPart = info.ProductBuildPart;
    int productMajorPart = info.ProductMajorPart;
    int productMinorPart = info.ProductMinorPart;
    string productName = info.ProductName;
    int productPrivatePart = info.ProductPrivatePart;
    string productVersion = info.ProductVersion;
    string specialBuild = info.SpecialBuild;
    // Arguments are positional, so their order alone decides which RdFileVersionInfo field
    // receives each value; neighbours of the same type, such as fileMajorPart and fileMinorPart,
    // would still compile if swapped, so keep this list aligned with the constructor's parameters
    // when either changes.
    return new RdFileVersionInfo(
      comments,
      companyName,
      fileBuildPart,
      fileDescription,
      fileMajorPart,
      fileMinorPart,
      fileName,
      filePrivatePart,
      fileVersion,
      internalName,
      isDebug,
      isPatched,
      isPrivateBuild,
      isPreRelease,
      isSpecialBuild,
      language,
      legalCopyright,
      legalTrademarks,
      originalFilename,
      privateBuild,
      productBuildPart,
      productMajorPart,
      productMinorPart,
      productName,
      productPrivatePart,
      productVersion,
      specialBuild
    );
  }
}
