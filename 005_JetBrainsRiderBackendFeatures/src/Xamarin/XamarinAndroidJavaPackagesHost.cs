/*
 * Keeps the protocol model informed about the Java libraries used by each Xamarin.Android project.
 * Three subscriptions feed it, each running under a read lock. NuGet storage invalidation rescans
 * every Xamarin.Android project in the solution, a project update rescans that one project, and a
 * project removal drops its entry. A project's packages come from files with the Android Java or
 * Aar library build action, plus jar files extracted from the resource zip embedded in assembly
 * references whose names start with "Xamarin.". The shared per-project map yields the lists
 * reported as added and removed, and only non-empty change sets are sent.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using ICSharpCode.SharpZipLib.Zip;
using JetBrains.DataFlow;
using JetBrains.Lifetimes;
using JetBrains.Metadata.Reader.API;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.NuGet.Packaging;
using JetBrains.ProjectModel.ProjectsHost;
using JetBrains.MelbeTra.Feature.Services.Protocol;
using JetBrains.MelbeTra.Resources.Shell;
using JetBrains.Rider.Backend.Features.ProjectModel.Xamarin;
using JetBrains.Rider.Backend.Features.ProjectModel.Xamarin.BuildActions;
using JetBrains.Rider.Model;
using JetBrains.Util;
using JetBrains.Util.Dotnet.TargetFrameworkIds;
using JetBrains.Util.Extension;
using AndroidProjectFrameworkIdModel = JetBrains.Rider.Model.AndroidDotNetProjectFrameworkId;

namespace JetBrains.Rider.Backend.Features.Xamarin;

[SolutionComponent]
public class XamarinAndroidJavaPackagesHost
{
    private readonly ILogger myLogger;
    /// <summary>
    /// Per-project record shared by all three triggers; the results of its Update and Remove calls
    /// decide what gets reported.
    /// </summary>
    private readonly XamarinSolutionJavaPackages myJavaPackagesMap = new XamarinSolutionJavaPackages(); 

    private const string XamarinAndroidReferencePrefix = "Xamarin.";
    private const string XamarinResourceName = "__AndroidLibraryProjects__.zip";
    
    /// <summary>
    /// Nullable, and every send goes through ?., so without a model the map is still updated but
    /// nothing is sent.
    /// </summary>
    private readonly XamarinAndroidJavaPackagesModel? myXamarinAndroidReferencesModel;

    
    public XamarinAndroidJavaPackagesHost(ProjectUpdatedListener projectUpdatedListener, ISolution solution, NuGetNupkgStorage storage, Lifetime lifetime, ILogger logger)
    {
        myLogger = logger;
        myXamarinAndroidReferencesModel = solution.GetProtocolSolution().GetXamarinAndroidJavaPackagesModel();

        // Each subscription ends with the lifetime, and each handler holds a read lock while it
        // walks the project model.
        storage.Invalidated.Advise(lifetime, _ =>
        {
            using (ReadLockCookie.Create())
                ProcessAndroidArchivesInSolution(solution);
        });
        projectUpdatedListener.Updated.Advise(lifetime, project =>
        {
            // Updates of projects that are not Xamarin.Android are dropped here, but removals are
            // not filtered.
            if(!project.IsXamarinAndroid())
                return;
            using (ReadLockCookie.Create())
                ProcessAndroidArchivesInProject(project);
        });
        projectUpdatedListener.Removed.Advise(lifetime, mark =>
        {
            using (ReadLockCookie.Create())
                ProcessProjectRemoved(mark);
        });
    }

    private void ProcessAndroidArchivesInProject(IProject project)
    {
        myLogger.Trace($"Start collecting Xamarin.Android java packages for project {project.Name}");
        var sw = Stopwatch.StartNew();
        // Null means no added or removed packages, so no message is sent and the finishing trace
        // is skipped.
        var changes = GetChangesForProject(project);
        if (changes == null)
            return;
        
        // The single project change is wrapped in a one-element list, the same shape the
        // solution-wide scan sends.
        myXamarinAndroidReferencesModel?.XamarinAndroidJavaPackagesUpdated(new (){changes});
        
        sw.Stop();
        myLogger.Trace($"Finished collecting Xamarin.Android java packages for project {project.Name} in {sw.ElapsedMilliseconds} ms");
    }
    
    private void ProcessProjectRemoved(IProjectMark mark)
    {
        var sw = Stopwatch.StartNew();
        
        // The entry is taken out of the map first, so its old packages are reported as removed and
        // nothing as added.
        myJavaPackagesMap.Remove(mark, out var oldPackages);
        
        var changes = ToChangesOrNull(mark, EmptyList<JavaPackageInfo>.Instance, oldPackages);
        if (changes == null)
            return;
        
        // This trace only appears when the removed project actually had packages to report.
        myLogger.Trace($"Start remove packages because of removing  Xamarin.Android project {mark.Name}");
        myXamarinAndroidReferencesModel?.XamarinAndroidJavaPackagesUpdated(new (){changes});
        
        sw.Stop();
        myLogger.Trace($"Finish removing packages because of removing  Xamarin.Android project {mark.Name}");
    }

    void ProcessAndroidArchivesInSolution(ISolution solution)
    {
        myLogger.Trace("Start collecting Xamarin.Android packages");
        var sw = Stopwatch.StartNew();
      
        var changes = new List<XamarinAndroidProjectJavaPackagesChanges>();
                                                                                            
        foreach (var project in solution.GetAllProjects())
        {
            if (!project.IsXamarinAndroid()) 
                continue;
            
            var change = GetChangesForProject(project);
            if(change != null)
                changes.Add(change);
        }
        
        sw.Stop();

        // All changed projects go out in one batched message, and nothing is sent when none
        // changed; the stopwatch is stopped before sending, so the logged time excludes the
        // notification.
        if (changes.Any())
            myXamarinAndroidReferencesModel?.XamarinAndroidJavaPackagesUpdated(changes);
        
        myLogger.Trace($"Finish collecting Xamarin.Android packages in {sw.ElapsedMilliseconds} ms");
    }

    private XamarinAndroidProjectJavaPackagesChanges? GetChangesForProject(IProject project)
    {
        var allPackages = GetAllJavaPackagesFromProject(project);
        var projectMark = project.GetProjectMark();
        // The map is updated before the change set is built, so the stored state moves forward
        // even when no model is present.
        myJavaPackagesMap.Update(projectMark, allPackages, out var newPackages, out var oldPackages);

        return ToChangesOrNull(projectMark, newPackages, oldPackages);
    }

    private static XamarinAndroidProjectJavaPackagesChanges? ToChangesOrNull(IProjectMark mark, IReadOnlyList<JavaPackageInfo>? addedPackages, IReadOnlyList<JavaPackageInfo>? removedPackages)
    {
        // Both lists are asserted non-null; when both are empty the caller gets null and skips
        // sending. For example, 2 added and 1 removed gives a list sized 3, with the added entries
        // before the removed one.
        if (addedPackages!.Count == 0 && removedPackages!.Count == 0)
            return null;
        
        var result = new List<XamarinJavaPackageChange>(addedPackages.Count + removedPackages!.Count);
        foreach (var added in addedPackages)
            result.Add(new XamarinJavaPackageChange(added.FrameworkId, added.Id, added.ArchiveFilePath, ChangeType.Added));
        foreach (var removed in removedPackages)
            result.Add(new XamarinJavaPackageChange(removed.FrameworkId, removed.Id, removed.ArchiveFilePath, ChangeType.Removed));

        // The project is identified to the model by its mark's name and full location path.
        return new XamarinAndroidProjectJavaPackagesChanges(mark.Name, mark.Location.FullPath, result);
    }

    private List<JavaPackageInfo> GetAllJavaPackagesFromProject(IProject project)
    {
        List<JavaPackageInfo> packages = new();
        
        foreach (var projectFile in project.GetAllProjectFiles())
        {
            // Only the first build action that matches the Java or Aar library action is used;
            // First of the pair is the target framework and Second is the action, and files
            // without either action are skipped.
            var buildAction = projectFile.Properties.GetBuildActions().FirstOrNull(a => a.Second.Equals(XamarinBuildAction.AndroidJavaLibrary) || a.Second.Equals(XamarinBuildAction.AndroidAarLibrary)); 
            if (buildAction == null)
                continue;
            
            var path = projectFile.Location.FullPath;
            var fwId = buildAction.Value.First;
            var nameWithoutExtension = GetNameWithoutExtension(projectFile);

            // The package id is the file name without .aar or .jar, and the framework is reduced
            // to its name plus major and minor version.
            var packageInfo = new JavaPackageInfo(new(fwId.Name, fwId.Version.Major, fwId.Version.Minor), nameWithoutExtension, path);
            packages.Add(packageInfo);
        }
        // Packages found in references are appended after the file-based ones without removing
        // duplicates.
        packages.AddRange(SearchJavaPackagesInsideTheReferences(project));
        return packages;
    }

    private static string GetNameWithoutExtension(IProjectFile projectFile)
    {
        // "lib.aar" becomes "lib"; for "lib.jar" the .aar pass leaves the length unchanged, so
        // .jar is stripped instead; "lib.zip" stays unchanged.
        var possibleResult = projectFile.Name.RemoveEnd(".aar");
        if (possibleResult.Length == projectFile.Name.Length)
            possibleResult = projectFile.Name.RemoveEnd(".jar");
        return possibleResult;
    }

    private IEnumerable<JavaPackageInfo> SearchJavaPackagesInsideTheReferences(IProject project)
    {
        List<JavaPackageInfo> packages = new();
        // References are read per Xamarin.Android framework, so an assembly referenced under two
        // frameworks yields two entries with different framework ids.
        foreach (var targetFrameworkId in project.TargetFrameworkIds)
        {
            if(!targetFrameworkId.IsXamarinAndroid)
                continue;
            var currentTargetFrameworkId = new AndroidProjectFrameworkIdModel(targetFrameworkId.Name, targetFrameworkId.Version.Major, targetFrameworkId.Version.Minor);
            foreach (var assemblyReference in project.GetAssemblyReferences(targetFrameworkId))
            {
                // Only assemblies whose names begin with "Xamarin." are opened and searched for
                // the resource.
                if (!assemblyReference.Name.StartsWith(XamarinAndroidReferencePrefix)) continue;

                var javaFilePath = TryUnpackJarResources(assemblyReference, currentTargetFrameworkId);
                if (javaFilePath != null)
                    packages.Add(javaFilePath);
            }
        }

        return packages;
    }
    
    private JavaPackageInfo? TryUnpackJarResources(IProjectToAssemblyReference reference, AndroidProjectFrameworkIdModel targetFrameworkId)
    {
        // Placeholders give the error log something to show if loading fails before the real
        // values are known.
        string assemblyName = "(unknown)";
        FileSystemPath? outPath = null;
        try
        {
            using var loader = new MetadataLoader();
            //load assembly module
            var module = loader.LoadAssemblyModule(reference.ReferenceTarget.HintLocation.ToAssemblyLocation());
            // If there is no manifest resource with this name, or no reader can be made for it,
            // the method returns null without logging.
            var resource = module.GetManifestResources().FirstOrDefault(r => r.Name == XamarinResourceName);

            using var reader = resource?.GetDisposition()?.CreateResourceReader();
            if (reader == null)
                return null;
            // Combines the assembly name with the framework's major and minor version, so "Foo" at
            // version 9.0 becomes "Foo_9_0" and each version gets its own folder under the temp
            // root.
            assemblyName = $"{module.AssemblyName.Name}_{targetFrameworkId.Major}_{targetFrameworkId.Minor}";
            outPath = XamarinFilePathTools.GetTempRoot() / "XamarinAndroidPackages" / assemblyName;

            // Extraction is cached: if a jar already exists anywhere under the folder, the zip is
            // not unpacked again; otherwise the folder is created, the zip is extracted with
            // overwrite, and the folder is searched again.
            var existingJarFile = XamarinFilePathTools.SearchForJarFileRecursively(outPath);
            if (existingJarFile == null)
            {
                if(!outPath.ExistsDirectory)
                    outPath.CreateDirectory();

                var fastZip = new FastZip();
                fastZip.ExtractZip(reader, outPath.FullPath, FastZip.Overwrite.Always, null, null, null, false, true, true);
                existingJarFile = XamarinFilePathTools.SearchForJarFileRecursively(outPath);
            }

            if (existingJarFile != null)
                return new JavaPackageInfo(targetFrameworkId, module.AssemblyName.Name, existingJarFile.FullPath);
            
            // Extraction ran but produced no jar; this is logged at verbose level only and the
            // method returns null.
            myLogger.Verbose($"Jar file not found in {assemblyName}/{XamarinResourceName}");
        }
        catch (Exception e)
        {
            // Any failure while loading or extracting is logged and yields null, so one bad
            // reference does not stop the scan of the others.
            myLogger.Error(e, $"Cannot unzip {assemblyName}/{XamarinResourceName} to {outPath?.FullPath} ");
        }
        return null;
    }
}
