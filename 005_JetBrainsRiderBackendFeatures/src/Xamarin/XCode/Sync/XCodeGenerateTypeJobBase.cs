using System.Collections.Generic;
using System.IO;
using System.Linq;
using JetBrains.DocumentManagers.impl;
using JetBrains.DocumentManagers.Transactions;
using JetBrains.ProjectModel;
using JetBrains.Rider.Backend.Features.Xamarin.XCode.TypeSystem;
using JetBrains.Rider.Backend.Resources;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.Xamarin.XCode.Sync
{
  /// <summary>
  /// A job that brings types of Xcode into the project: each type's designer part (its outlets and
  /// actions) is written anew, and its stub once, beside the project file, in the project's
  /// language; new files are added to the project.
  /// </summary>
  public abstract class XCodeGenerateTypeJobBase : XCodeSyncJob
  {
    public override int Priority => 2;

    protected static void GenerateTypes(XCodeSyncContext context, IProjectModelTransactionCookie cookie, IReadOnlyCollection<NSObjectUserType> types)
    {
      var extension = context.Generator.ProjectFileType.Extensions.First();
      foreach (var type in types)
      {
        var name = type.Type.CliType.ShortName;
        Generate(context, cookie, context.Project.Location / (name + extension), writer => context.Generator.GenerateStub(type, writer), false);
        Generate(context, cookie, context.Project.Location / (name + ".designer" + extension), writer => context.Generator.GenerateDesigner(type, writer), true);
        context.SetUserType(type);
      }
    }

    private static void Generate(XCodeSyncContext context, IProjectModelTransactionCookie cookie, VirtualFileSystemPath file,
      System.Func<TextWriter, bool> generate, bool overwrite)
    {
      if (file.ExistsFile && !overwrite) return;
      var writer = new StringWriter();
      if (!generate(writer)) return;
      File.WriteAllText(file.FullPath, writer.ToString());
      if (context.Project.FindProjectItemsByLocation(file).IsEmpty())
        cookie.AddFile(context.Project, file);
      context.Output.Info(file, Strings.FileWasUpdated_Text);
    }
  }
}
