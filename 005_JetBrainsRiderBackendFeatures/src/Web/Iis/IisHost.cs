/*
 * Serves two IIS requests that the frontend sends over the protocol model: writing a Web.Config
 * for an ASP.NET Core web project, and granting an application pool identity access to a folder.
 * Config generation resolves the project from its path and asks the runnable output detector for
 * the executable. It then writes an in-process AspNetCoreModuleV2 configuration, with optional
 * environment variables, and never replaces an existing file. Permission handling reads the
 * directory ACL and adds an inheritable allow rule only when the account lacks the rights. It logs
 * failures instead of throwing. Both handlers return Unit whether or not any work was done.
 */
using System;
using System.IO;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Xml.Linq;
using System.Xml.XPath;
using JetBrains.Application.BuildScript.Application.Zones;
using JetBrains.Core;
using JetBrains.Diagnostics;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.ProjectsHost;
using JetBrains.Rd.Tasks;
using JetBrains.Rider.Backend.Features.IisIntegration;
using JetBrains.Rider.Backend.Features.ProjectModel.RunnableProjectsHost.RunnableProjectProviders;
using JetBrains.Rider.Model;
using JetBrains.MelbeTra.Feature.Services.Protocol;
using JetBrains.MelbeTra.Features.Running;
using JetBrains.MelbeTra.Psi;
using JetBrains.Util;
using JetBrains.Util.Dotnet.TargetFrameworkIds;
using JetBrains.Util.IO;

namespace JetBrains.Rider.Backend.Features.Web.Iis
{
  [SolutionComponent]
  [ZoneMarker(typeof(IWebPsiLanguageZone))]
  public class IisHost
  {
    private readonly ISolution mySolution;
    private readonly ProjectRunnableOutputDetector myProjectRunnableOutputDetector;
    private readonly ILogger myLogger;

    public IisHost(
      ISolution solution,
      ProjectRunnableOutputDetector projectRunnableOutputDetector,
      ILogger logger)
    {
      mySolution = solution;
      myProjectRunnableOutputDetector = projectRunnableOutputDetector;
      myLogger = logger;

      // Both handlers are bound here, so they answer requests from the moment the component is
      // constructed.
      var model = solution.GetProtocolSolution().GetIisModel();
      model.CreateAspNetCoreIisApplicationConfig.Set(request => CreateAspNetCoreIisApplicationConfig(request));
      model.AddFolderPermissionsForIisWorker.Set(request => AddProjectFolderPermissionsForIisWorker(request));
    }

    private Unit CreateAspNetCoreIisApplicationConfig(RdCreateAspNetCoreIisApplicationConfigRequest request)
    {
      var webConfigPath = VirtualFileSystemPathExtensions.ParseVirtualPathSafe(request.LocationPath, InteractionContext.Local).Combine("Web.Config");

      // An existing file is left untouched, so a hand-edited config is never replaced; the request
      // still completes normally.
      if (webConfigPath.ExistsFile)
        return Unit.Instance;

      // Each lookup failure below ends the request silently with Unit and writes no file.
      var projectMark = mySolution.GetProjectMark(request.ProjectPath);
      if (projectMark == null)
        return Unit.Instance;

      var project = mySolution.GetProjectByMark(projectMark);
      // Only .NET Core projects that are web applications get a generated config.
      if (project == null || !project.IsDotNetCoreProject() || !project.IsWebApplication())
        return Unit.Instance;

      var targetFrameworkId = project.GetCurrentTargetFrameworkId();
      var projectOutput = myProjectRunnableOutputDetector.CalculateProjectOutput(project, targetFrameworkId, false);
      if (projectOutput == null)
        return Unit.Instance;

      // The exe path is made relative to the project folder. For example, a project at C:\Src\App
      // with output C:\Src\App\bin\Debug\net8.0\App.exe gives bin\Debug\net8.0\App.exe.
      var processPath = VirtualFileSystemPath.Parse(projectOutput.ExePath, InteractionContext.SolutionContext)
        .MakeRelativeTo(project.Location);

      var document = GenerateWebConfig(processPath.ToString());

      // The environmentVariables element is only added when there is at least one variable, so an
      // empty request leaves no empty element.
      if (request.EnvironmentVariables.Any())
        AddEnvironmentVariables(document, request.EnvironmentVariables);

      document.Save(webConfigPath.FullPath);
      return Unit.Instance;
    }

    private XDocument GenerateWebConfig(string processPath)
    {
      // A single handler routes every path and verb to AspNetCoreModuleV2 with in-process hosting,
      // empty arguments and stdout logging off. inheritInChildApplications="false" keeps these
      // settings from applying to nested applications.
      return new XDocument(
        new XDeclaration("1.0", "utf-8", null),
        new XElement("configuration",
          new XElement("location",
            new XAttribute("path", "."),
            new XAttribute("inheritInChildApplications", "false"),
            new XElement("system.webServer",
              new XElement("handlers",
                new XElement("add",
                  new XAttribute("name", "aspNetCore"),
                  new XAttribute("path", "*"),
                  new XAttribute("verb", "*"),
                  new XAttribute("modules", "AspNetCoreModuleV2"),
                  new XAttribute("resourceType", "Unspecified")
                )
              ),
              new XElement("aspNetCore",
                new XAttribute("processPath", processPath),
                new XAttribute("arguments", ""),
                new XAttribute("stdoutLogEnabled", "false"),
                new XAttribute("hostingModel", "InProcess")
              )
            )
          )
        )
      );
    }

    private void AddEnvironmentVariables(XDocument document, IisEnvironmentVariable[] environmentVariables)
    {
      const string path = "/configuration/location/system.webServer/aspNetCore";
      // The XPath follows the exact nesting that GenerateWebConfig builds; if the element is not
      // found, nothing is added.
      var aspNetCore = document.Root?.XPathSelectElement(path);
      if (aspNetCore == null)
        return;

      var element = new XElement("environmentVariables");

      // Each variable becomes one environmentVariable element in input order; duplicate keys are
      // written as they come.
      foreach (var variable in environmentVariables)
        element.Add(new XElement("environmentVariable", new XAttribute("name", variable.Key), new XAttribute("value", variable.Value)));

      aspNetCore.Add(element);
    }

    private Unit AddProjectFolderPermissionsForIisWorker(RdAddFolderPermissionsForIisWorkerRequest request)
    {
      var locationPath = VirtualFileSystemPathExtensions.ParseVirtualPathSafe(request.LocationPath, InteractionContext.Local);
      // A missing directory makes the request a no-op.
      if (!locationPath.ExistsDirectory)
        return Unit.Instance;

      if (request.IsClassic)
        AddPermissionsForClassicSite(locationPath.ToNativeFileSystemPath(), request.AppPoolName);
      else
        AddPermissionsForCoreSite(locationPath.ToNativeFileSystemPath(), request.AppPoolName);
      return Unit.Instance;
    }

    private void AddPermissionsForClassicSite(FileSystemPath projectFolderPath, string appPoolName)
    {
      try
      {
        // we need 2 permissions for classic site
        // first one is needed by classic sites
        // second one is needed if anonymous access is disabled

        // IUSR group grants permissions only for file browsing, but not for IIS Express Worker Process
        // we need to grant extra permissions to IIS Express Worker Process account
        // otherwise it won't be able to start reading and executing files:
        // W3SVC: System.UnauthorizedAccessException: Access to the path '...\web.config' is denied. Windows Error Code 5.

        var usersIdentity = @"BUILTIN\Users";
        // BUILTIN\Users only needs Read here.
        var rights = FileSystemRights.Read;
        // The ACL is read once and reused for the second check; after a SetAccessRule call it also
        // holds the rule just added.
        var security = DirectoryAcl.GetAccessControl(projectFolderPath);
        if (!HasAccountRights(usersIdentity, rights, security))
        {
          SetAccessRule(usersIdentity, rights, projectFolderPath, security);
        }

        // The application pool's virtual account is named by the pool name, e.g. pool "MyApp"
        // gives IIS APPPOOL\MyApp.
        var anonymousIdentity = $@"IIS APPPOOL\{appPoolName}";
        var anonymousRights = FileSystemRights.ReadAndExecute;
        if (!HasAccountRights(anonymousIdentity, anonymousRights, security))
        {
          SetAccessRule(anonymousIdentity, anonymousRights, projectFolderPath, security);
        }
      }
      catch (Exception e)
      {
        // Any failure, such as an unknown account name or denied ACL access, is only logged, and
        // the request still returns normally.
        myLogger.Warn(e, $"Unable to add folder permissions for Application Pool {appPoolName} identity");
      }
    }

    private void AddPermissionsForCoreSite(FileSystemPath projectFolderPath, string appPoolName)
    {
      try
      {
        // Unlike the classic case, only the application pool identity is granted rights.
        var accountName = $@"IIS APPPOOL\{appPoolName}";
        var rights = FileSystemRights.ReadAndExecute;
        var security = DirectoryAcl.GetAccessControl(projectFolderPath);
        if (!HasAccountRights(accountName, rights, security))
        {
          SetAccessRule(accountName, rights, projectFolderPath, security);
        }
      }
      catch (Exception e)
      {
        myLogger.Warn(e, $"Unable to add folder permissions for Application Pool {appPoolName} identity");
      }
    }

    /// <summary>
    /// True only if a single Allow rule for the account, matched case-insensitively, holds every
    /// bit of the requested rights. ReadAndExecute therefore satisfies a Read check, but rights
    /// split over two rules do not count, and Deny rules are never looked at.
    /// </summary>
    private static bool HasAccountRights(string accountName, FileSystemRights rights, DirectorySecurity security)
    {
      // Both explicit and inherited rules are read, with identities translated to account names so
      // they can be compared with strings like IIS APPPOOL\name.
      var rs = security.GetAccessRules(true, true, typeof(NTAccount));
      foreach (AuthorizationRule authorizationRule in rs)
      {
        if (StringUtil.EqIgnoreCase(authorizationRule.IdentityReference.Value, accountName))
        {
          if (authorizationRule is FileSystemAccessRule rule)
          {
            if (rule.FileSystemRights.HasFlag(rights) && rule.AccessControlType == AccessControlType.Allow)
              return true;
          }
        }
      }
      return false;
    }

    private static void SetAccessRule(string accountName, FileSystemRights rights, FileSystemPath directoryPath, DirectorySecurity directorySecurity)
    {
      // The rule is inherited by subfolders and files; PropagationFlags.None means it also applies
      // to the folder itself.
      var rule = new FileSystemAccessRule(
        new NTAccount(accountName),
        rights,
        InheritanceFlags.ContainerInherit | InheritanceFlags.ObjectInherit,
        PropagationFlags.None,
        AccessControlType.Allow);

      // The rule is first added to the in-memory descriptor; it only takes effect on disk once
      // SetAccessControl writes the descriptor back.
      directorySecurity.AddAccessRule(rule);
      DirectoryAcl.SetAccessControl(directoryPath, directorySecurity);
    }
  }
}
