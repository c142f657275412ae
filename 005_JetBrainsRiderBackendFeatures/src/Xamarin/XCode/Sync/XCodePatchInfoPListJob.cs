using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using JetBrains.DocumentManagers.Transactions;
using JetBrains.ProjectModel;
using JetBrains.Rider.Backend.Features.Xamarin.XCode.Utils;
using JetBrains.Rider.Backend.Resources;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.Xamarin.XCode.Sync
{
  /// <summary>
  /// Xcode writes build settings into an Info.plist as variables ($(NAME) or ${NAME}) that only its
  /// own build replaces: the project's copy gets the values that the Xcode project sets.
  /// </summary>
  public class XCodePatchInfoPListJob : XCodeSyncJob
  {
    private static readonly Regex ourVariable = new Regex(@"\$[({](?<name>[A-Za-z_][A-Za-z0-9_]*)[)}]");
    private readonly VirtualFileSystemPath myInfoPListFile;
    private readonly VirtualFileSystemPath myPBXProjectFile;

    public XCodePatchInfoPListJob(VirtualFileSystemPath infoPListFile, VirtualFileSystemPath pbxProjectFile)
    {
      myInfoPListFile = infoPListFile;
      myPBXProjectFile = pbxProjectFile;
    }

    // After the content file job has copied the file.
    public override int Priority => 3;

    public override void Run(XCodeSyncContext context, IProjectModelTransactionCookie cookie)
    {
      if (!myInfoPListFile.ExistsFile || !myPBXProjectFile.ExistsFile) return;
      var text = File.ReadAllText(myInfoPListFile.FullPath);
      var names = ourVariable.Matches(text).Select(match => match.Groups["name"].Value).Distinct().ToList();
      if (names.Count == 0) return;
      var settings = PBXPropertiesParser.Parse(myPBXProjectFile, names);
      var patched = ourVariable.Replace(text, match => settings.TryGetValue(match.Groups["name"].Value, out var value) ? value : match.Value);
      if (patched == text) return;
      File.WriteAllText(myInfoPListFile.FullPath, patched);
      context.Output.Info(myInfoPListFile, Strings.FileWasUpdated_Text);
    }
  }
}
