/*
 * Writes an Xcode project file (project.pbxproj) from the framework names, resource paths, source
 * paths and plain file references collected by the Add methods. Write builds every object as one
 * text line in a list, then prints the file's fixed header around that list. Objects refer to each
 * other by ids that NextId hands out in the order the objects are created. Each id is a running
 * counter written as 24 hexadecimal digits. The counter restarts on every Write, so the same
 * inputs always give the same ids. ConfigurationList runs twice, once for the target and once for
 * the project, so each scheme gets two build configurations.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using JetBrains.Annotations;
using JetBrains.Rider.Backend.Features.Xamarin.Mac;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.Xamarin.XCode.Models
{
  /// <summary>
  /// The Xcode project (project.pbxproj) of an exported Apple project: one application target with
  /// the project's resources, the Objective-C stubs of its types and the frameworks it knows, built
  /// in a configuration for each scheme, with the bundle identifier and SDK of the project.
  /// </summary>
  public class XCodeProject
  {
    private readonly AppleProjectInfo myInfo;
    private readonly IReadOnlyList<string> mySchemes;
    private readonly string myScheme;
    private readonly List<string> myFrameworks = new List<string>();
    private readonly List<string> myResources = new List<string>();
    private readonly List<string> mySources = new List<string>();
    private readonly List<string> myFileReferences = new List<string>();
    private int myLastId;

    public XCodeProject([NotNull] AppleProjectInfo info, [NotNull] IReadOnlyList<string> schemes, [NotNull] string scheme)
    {
      myInfo = info;
      mySchemes = schemes.Contains(scheme) ? schemes : schemes.Append(scheme).ToList();
      myScheme = scheme;
    }

    public void AddFramework([NotNull] string framework) => myFrameworks.Add(framework);
    public void AddResource([NotNull] RelativePath bundlePath) => myResources.Add(bundlePath.FullPath);
    public void AddSource([NotNull] string path) => mySources.Add(path);
    public void AddFileReference([NotNull] RelativePath path) => myFileReferences.Add(path.FullPath);

    public void Write([NotNull] TextWriter writer)
    {
      // Each Write numbers its objects from 1 again; without this reset a second call would
      // continue from the first call's last id.
      myLastId = 0;
      var objects = new List<string>();
      var groupChildren = new List<string>();
      // Each path gets a PBXFileReference, listed as a child of the main group, and a PBXBuildFile
      // that points at it; the build file ids are returned for one build phase.
      List<string> BuildFiles(IEnumerable<string> paths, string sourceTree, System.Func<string, string> fullPath)
      {
        var buildFiles = new List<string>();
        foreach (var path in paths)
        {
          var reference = FileReference(objects, fullPath(path), sourceTree);
          groupChildren.Add(reference);
          var buildFile = NextId();
          objects.Add($"{buildFile} = {{isa = PBXBuildFile; fileRef = {reference}; }};");
          buildFiles.Add(buildFile);
        }
        return buildFiles;
      }

      var resources = BuildFiles(myResources, "<group>", p => p);
      var sources = BuildFiles(mySources, "<group>", p => p);
      // A framework name such as UIKit becomes the SDK-relative path
      // System/Library/Frameworks/UIKit.framework, and its reference is named UIKit.framework.
      var frameworks = BuildFiles(myFrameworks, "SDKROOT", f => $"System/Library/Frameworks/{f}.framework");
      // Plain file references appear in the main group but get no build file, so no build phase
      // uses them.
      groupChildren.AddRange(myFileReferences.Select(path => FileReference(objects, path, "<group>")));

      // Worked ids for one resource, one source, one framework, no file references and one scheme:
      // the references and build files take 1 to 6, the main group 7, the three phases 8 to 10,
      // the target's configuration and list 11 and 12, the target 13, the project's configuration
      // and list 14 and 15, and the project 16.
      var mainGroup = NextId();
      objects.Add($"{mainGroup} = {{isa = PBXGroup; children = ({List(groupChildren)}); sourceTree = \"<group>\"; }};");
      var phases = new[] { ("PBXSourcesBuildPhase", sources), ("PBXResourcesBuildPhase", resources), ("PBXFrameworksBuildPhase", frameworks) }
        .Select(phase =>
        {
          var id = NextId();
          objects.Add($"{id} = {{isa = {phase.Item1}; buildActionMask = 2147483647; files = ({List(phase.Item2)}); runOnlyForDeploymentPostprocessing = 0; }};");
          return id;
        }).ToList();
      var targetConfigurations = ConfigurationList(objects);
      var target = NextId();
      objects.Add($"{target} = {{isa = PBXNativeTarget; buildConfigurationList = {targetConfigurations}; buildPhases = ({List(phases)}); " +
                  $"name = {Quote(myInfo.Name)}; productName = {Quote(myInfo.Name)}; productType = \"com.apple.product-type.application\"; }};");
      var projectConfigurations = ConfigurationList(objects);
      var project = NextId();
      objects.Add($"{project} = {{isa = PBXProject; buildConfigurationList = {projectConfigurations}; compatibilityVersion = \"Xcode 3.2\"; " +
                  $"mainGroup = {mainGroup}; projectDirPath = \"\"; projectRoot = \"\"; targets = ({target}); }};");

      writer.WriteLine("// !$*UTF8*$!");
      writer.WriteLine("{");
      writer.WriteLine("\tarchiveVersion = 1;");
      writer.WriteLine("\tclasses = {");
      writer.WriteLine("\t};");
      writer.WriteLine("\tobjectVersion = 46;");
      writer.WriteLine("\tobjects = {");
      foreach (var item in objects)
        writer.WriteLine("\t\t" + item);
      writer.WriteLine("\t};");
      // The root object is the PBXProject, which was created last.
      writer.WriteLine($"\trootObject = {project};");
      writer.WriteLine("}");
    }

    /// <summary>
    /// Adds one XCBuildConfiguration per scheme, all with the same settings, and then the
    /// XCConfigurationList that holds them; the list's id is returned.
    /// </summary>
    private string ConfigurationList(List<string> objects)
    {
      var configurations = new List<string>();
      foreach (var scheme in mySchemes)
      {
        var id = NextId();
        // One setting a line, as Xcode writes them, so that they are read back a line at a time.
        objects.Add($"{id} = {{isa = XCBuildConfiguration; buildSettings = {{\n" +
                    $"\t\t\t\tINFOPLIST_FILE = {Quote(MaciosUtils.InfoPListFileName)};\n" +
                    $"\t\t\t\tPRODUCT_BUNDLE_IDENTIFIER = {Quote(myInfo.GetBundleIdentifier() ?? myInfo.Name)};\n" +
                    $"\t\t\t\tPRODUCT_NAME = {Quote(myInfo.Name)};\n" +
                    $"\t\t\t\tSDKROOT = {Quote(myInfo.SDKRoot)};\n" +
                    $"\t\t\t}}; name = {Quote(scheme)}; }};");
        configurations.Add(id);
      }
      var configurationListId = NextId();
      objects.Add($"{configurationListId} = {{isa = XCConfigurationList; buildConfigurations = ({List(configurations)}); defaultConfigurationIsVisible = 0; defaultConfigurationName = {Quote(myScheme)}; }};");
      return configurationListId;
    }

    private string FileReference(List<string> objects, string path, string sourceTree)
    {
      var id = NextId();
      // The reference's name is the last part of the path, for example Info.plist for
      // Resources/Info.plist.
      objects.Add($"{id} = {{isa = PBXFileReference; name = {Quote(Path.GetFileName(path))}; path = {Quote(path)}; sourceTree = {Quote(sourceTree)}; }};");
      return id;
    }

    /// <summary>
    /// For example, the first id is 000000000000000000000001 and the tenth is
    /// 00000000000000000000000A.
    /// </summary>
    private string NextId() => (++myLastId).ToString("X24");

    /// <summary>
    /// Writes each id followed by ", ", so a, b becomes "a, b, " and an empty list becomes nothing.
    /// </summary>
    private static string List(IEnumerable<string> ids) => string.Concat(ids.Select(id => id + ", "));

    /// <summary>
    /// A null value becomes "" and backslashes and quotes are escaped, so a"b is written as "a\"b".
    /// </summary>
    private static string Quote(string value) => "\"" + (value ?? "").Replace("\\", "\\\\").Replace("\"", "\\\"") + "\"";
  }
}
