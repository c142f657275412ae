/*
 * Answers frontend questions about methods in one project through the backend PSI helper protocol
 * model. The constructor binds four protocol calls to private handlers, and each handler's lookup
 * runs through IPsiFiles under the request's lifetime. Three handlers share FindMethod, which
 * walks the project's PSI modules, optionally only those for one target framework, and returns the
 * first class method with the requested short name that passes a filter. GetPublicStaticMethods
 * instead scans every type in every source file and collects the qualified names of methods
 * accepted by RunMarkerUtil.IsSuitableStaticMethod.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using JetBrains.Application;
using JetBrains.Application.Diagnostics;
using JetBrains.Diagnostics;
using JetBrains.ProjectModel;
using JetBrains.Rd.Tasks;
using JetBrains.MelbeTra.Feature.Services.Protocol;
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Psi.Caches;
using JetBrains.MelbeTra.Psi.Files;
using JetBrains.MelbeTra.Psi.Modules;
using JetBrains.Rider.Backend.Features.RunMarkers;
using JetBrains.Rider.Model;
using JetBrains.RdBackend.Common.Features.ProjectModel;
using JetBrains.RdBackend.Common.Features.ProjectModel.View;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.Services
{
  [SolutionComponent]
  public class PsiHelperHost
  {
    private readonly ILogger myLogger;
    private readonly ProjectModelViewHost myProjectModelViewHost;
    private readonly ISymbolCache mySymbolCache;

    public PsiHelperHost(
      ISolution solution,
      IPsiFiles psiFiles,
      ILogger logger,
      ProjectModelViewHost projectModelViewHost,
      ISymbolCache symbolCache)
    {
      myLogger = logger;
      myProjectModelViewHost = projectModelViewHost;
      mySymbolCache = symbolCache;

      // Each handler receives the call's lifetime and request and hands its lookup to
      // CommitWithRetryBackgroundRead, whose task becomes the reply to the frontend.
      var model = solution.GetProtocolSolution().GetBackendPsiHelperModel();
      model.FindPublicMethod.SetAsync((lifetime, request) =>
        psiFiles.CommitWithRetryBackgroundRead(lifetime, () =>
          FindPublicMethod(request.ClassName, request.MethodName, request.ProjectId)));

      model.IsMethodExists.SetAsync((lifetime, request) =>
        psiFiles.CommitWithRetryBackgroundRead(lifetime, () =>
          IsPublicMethodExists(request.ClassName, request.MethodName, request.ProjectId)));

      model.IsRunnableMethodExists.SetAsync((lifetime, request) =>
        psiFiles.CommitWithRetryBackgroundRead(lifetime, () =>
          IsRunnableMethodExists(request.ClassName, request.MethodName, request.TargetFramework, request.ProjectId)));

      // For this call the request is the project id alone.
      model.GetPublicStaticMethods.SetAsync((lifetime, projectId) =>
        psiFiles.CommitWithRetryBackgroundRead(lifetime, () => GetPublicStaticMethods(projectId)));
    }


    [CanBeNull]
    private RdMethodInfo FindPublicMethod(string className, string methodName, int projectId)
    {
      myLogger.Verbose(
        $"receiving request to get public method '{className}.{methodName}' for the project with id {projectId}.");

      var foundMethod = FindMethod(projectId, className, methodName, null,
        m => m.GetAccessRights() == AccessRights.PUBLIC);

      // The method's first source file is used; if no method matched, or its first source file
      // maps to no project file, the reply is null.
      var projectFile = foundMethod?.GetSourceFiles().FirstOrDefault()?.ToProjectFile();
      if (projectFile is null)
        return null;

      // The reply carries the project-model view id of the source file, not of the method itself.
      return new RdMethodInfo(Assertion.NotNull(myProjectModelViewHost.GetItemById<IProject>(projectId), "myProjectModelViewHost.GetItemById<IProject>(projectId)")
          .GetSolution()
          .GetComponent<ProjectModelViewHost>()
          .GetIdByProjectModelElement(projectFile));
    }

    private bool IsPublicMethodExists(string className, string methodName, int projectId)
    {
      myLogger.Verbose(
        $"receiving request to get public method exists '{className}.{methodName}' for the project with id {projectId}.");

      var foundMethod = FindMethod(projectId, className, methodName, null,
        m => m.GetAccessRights() == AccessRights.PUBLIC);

      return foundMethod != null;
    }

    private bool IsRunnableMethodExists(string className, string methodName, string targetFrameworkPresentableName,
      int projectId)
    {
      myLogger.Verbose(
        $"receiving request to get runnable method exists '{className}.{methodName}' with Target Framework name '{targetFrameworkPresentableName}' for the project with id {projectId}.");

      // Passing a target framework name limits the search to modules whose presentable framework
      // string equals it exactly.
      var foundMethod = FindMethod(projectId, className, methodName, targetFrameworkPresentableName,
        RunMarkerUtil.IsSuitableStaticMethod);

      return foundMethod != null;
    }

    /// <summary>
    /// Returns the first match in module, class and method order, so among overloads only the first
    /// one passing the filter comes back; a null filter accepts any method with the name.
    /// </summary>
    [CanBeNull]
    private IMethod FindMethod(int projectId, string className, string methodName,
      [CanBeNull] string targetFrameworkPresentableName, [CanBeNull] System.Func<IMethod, bool> methodFilter = null)
    {
      var project = myProjectModelViewHost.GetItemById<IProject>(projectId);
      myLogger.AssertNotNull(project, "project");

      myLogger.Verbose($"Searching methods with name '{className}.{methodName}' in the project {project}...");
      foreach (var psiModule in project.GetPsiModules())
      {
        // A null framework name means every module of the project is searched.
        if (targetFrameworkPresentableName != null &&
            psiModule.TargetFrameworkId.PresentableString != targetFrameworkPresentableName)
          continue;
        
        // Symbol lookups inside this block run under this module's compilation context.
        using (CompilationContextCookie.OverrideOrCreate(psiModule.GetContextFromModule()))
        {
          // Only IClass results are kept, so structs, interfaces and other types with that
          // qualified name are never matched.
          foreach (var clazz in mySymbolCache
            .GetSymbolScope(psiModule, false, true)
            .GetElementsByQualifiedName(className)
            .OfType<IClass>())
          {
            // Checked once per class, so a cancelled request stops between classes.
            Interruption.Current.CheckAndThrow();

            foreach (var method in clazz.Methods)
            {
              // Matching is by short name only; parameter lists are not compared.
              if (method.ShortName != methodName)
                continue;

              if (methodFilter != null && !methodFilter(method))
                continue;

              return method;
            }
          }
        }
      }

      return null;
    }

    private List<string> GetPublicStaticMethods(int projectId)
    {
      // A set, so a method seen in several modules, such as one project built for two target
      // frameworks, is reported once; the returned list's order is therefore not defined.
      var foundMethodNames = new HashSet<string>();

      myLogger.Verbose($"receiving request to get public static methods for the project with id {projectId}.");

      var project = myProjectModelViewHost.GetItemById<IProject>(projectId);
      myLogger.AssertNotNull(project, "project");

      myLogger.Verbose($"Collecting items for the project {project}...");
      foreach (var psiModule in project.GetPsiModules())
      {
        using (CompilationContextCookie.OverrideOrCreate(psiModule.GetContextFromModule()))
        {
          foreach (var sourceFile in psiModule.SourceFiles)
          {
            // OfType drops the namespaces the cache also returns for the file.
            foreach (var typeElement in mySymbolCache.GetTypesAndNamespacesInFile(sourceFile).OfType<ITypeElement>())
            {
              Interruption.Current.CheckAndThrow();

              foreach (var method in typeElement.Methods)
              {
                if (RunMarkerUtil.IsSuitableStaticMethod(method))
                  foundMethodNames.Add(method.GetFullQualifiedName());
              }
            }
          }
        }
      }

      myLogger.Verbose($"Sending {foundMethodNames.Count} items to frontend");
      return foundMethodNames.ToList();
    }
  }
}
