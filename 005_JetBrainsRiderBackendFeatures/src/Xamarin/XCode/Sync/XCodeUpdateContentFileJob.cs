/*
 * Copies one file from an Xcode-side path to a .NET project path, first creating any missing
 * directories. It then checks whether the project already has items at the destination. If it
 * does, it asks the client file system model to refresh that path. If not, it gets or creates the
 * project folder and adds the file through the transaction cookie, with optional item metadata.
 * Outcomes and exceptions are written to the context output rather than thrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using JetBrains.Application.I18n;
using JetBrains.Collections;
using JetBrains.Collections.Viewable;
using JetBrains.Diagnostics;
using JetBrains.DocumentManagers.Transactions;
using JetBrains.DocumentManagers.impl;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.MelbeTra.Feature.Services.Protocol;
using JetBrains.Rider.Backend.Features.Solutions.Controllers;
using JetBrains.Rider.Backend.Resources;
using JetBrains.Rider.Model;
using JetBrains.Util;
using JetBrains.Util.Dotnet.TargetFrameworkIds;
using JetBrains.Util.Util;

namespace JetBrains.Rider.Backend.Features.Xamarin.XCode.Sync
{
  public class XCodeUpdateContentFileJob : XCodeSyncJob
  {
    [NotNull] private readonly VirtualFileSystemPath myXCodeFilePath;
    [NotNull] private readonly VirtualFileSystemPath myDotnetFilePath;

    public XCodeUpdateContentFileJob([NotNull] VirtualFileSystemPath xCodeFilePath, [NotNull] VirtualFileSystemPath dotnetFilePath)
    {
      myXCodeFilePath = xCodeFilePath;
      myDotnetFilePath = dotnetFilePath;
    }

    public override int Priority => 1;

    public override void Run(XCodeSyncContext context, IProjectModelTransactionCookie cookie)
    {
      try
      {
        CreateDirectoryIfNotExists(myDotnetFilePath.Directory);
        // The directory is created first so the copy has a target folder; the true argument lets
        // an earlier copy at the destination be overwritten.
        myXCodeFilePath.CopyFile(myDotnetFilePath, true);
        var existingProjectItems = context.Project.FindProjectItemsByLocation(myDotnetFilePath).ToList();
        // A file already tracked by the project only needs its on-disk change picked up, so it is
        // not added a second time.
        if (existingProjectItems.Any())
        {
          var refreshRequest = new RdFsRefreshRequest(new List<string> {myDotnetFilePath.FileAccessPath}, true);
          context.Solution.GetProtocolSolution().GetFileSystemModel().RefreshPaths
            .Start(context.Solution.GetSolutionLifetimes().UntilSolutionCloseLifetime, refreshRequest);
          context.Output.Info(myDotnetFilePath, Strings.FileWasUpdated_Text);
        }
        else
        {
          // When the folder cannot be obtained, an error is reported and the job returns before
          // adding the file.
          var folder = ProjectFileUtil.GetOrCreateProjectFolder(context.Project, myDotnetFilePath.Parent, cookie, null);
          if (folder is null)
          {
            context.Output.Error(Strings.UnableToCreateFolder__Text.Format(myDotnetFilePath.Parent.ToString().NON_LOCALIZABLE()));
            return;
          }
          var additionalMetadata = GetAdditionalMetadata();
          // Parameters are passed only when there is at least one metadata entry; otherwise the
          // file is added with null creation parameters.
          var creationParameters = additionalMetadata is {} && additionalMetadata.Any() ? new FileCreationParameters(additionalMetadata) : null;
          cookie.AddFile(folder, myDotnetFilePath, creationParameters);
          context.Output.Info(myDotnetFilePath, Strings.FileWasAddedToTheProject_Text);
        }
      }
      catch (Exception e)
      {
        // Any failure in copying, refreshing or adding ends up here and is reported against the
        // destination path, so Run itself does not throw.
        context.Output.Error(myDotnetFilePath, e.Message.NON_LOCALIZABLE());
      }
    }

    private void CreateDirectoryIfNotExists(VirtualFileSystemPath directory)
    {
      // Walks up to the first existing ancestor and creates directories as the recursion unwinds,
      // so parents exist before children; for a/b/c with only a present, b is created, then c.
      void CreateDirectoryIfNotExistsReq(VirtualFileSystemPath directoryToCreate)
      {
        if (!directoryToCreate.Parent.ExistsDirectory)
          // recursive call
          CreateDirectoryIfNotExistsReq(directoryToCreate.Parent);
        directoryToCreate.CreateDirectory();
      }

      if (!directory.ExistsDirectory)
      {
        CreateDirectoryIfNotExistsReq(directory);
      }
    }

    [CanBeNull]
    private Dictionary<string, string> GetAdditionalMetadata()
    {
      // A .json file that IsAssetCatalogResource accepts gets Visible=False metadata; every other
      // file gets null and is added without extra metadata.
      if (Utils.IsAssetCatalogResource(myDotnetFilePath) && myDotnetFilePath.ExtensionNoDot.Equals("json"))
      {
        return new Dictionary<string, string>
        {
          {"Visible", "False"}
        };
      }

      return null;
    }
  }
}
