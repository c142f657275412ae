/*
 * Registers, once solution loading reaches its Done stage, an async handler for change-signature
 * requests on the solution's model. Each request runs under a read lock: it resolves the file,
 * collects same-named declarations, narrows them by parameter types and declaring type, and then
 * reports ambiguity, previews or executes. The chosen member is lifted to its single root member,
 * and the ClrChangeSignatureModel is edited by ApplyDesiredParameters. Before any change,
 * references across the hierarchy are counted and listed. The handler and the queued lock action
 * share only a TaskCompletionSource, which every path completes or cancels.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Application.BuildScript.Application.Zones;
using JetBrains.Application.Components;
using JetBrains.Application.Progress;
using JetBrains.Application.Threading;
using JetBrains.Collections.Viewable;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.Tasks;
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Psi.CSharp;
using JetBrains.MelbeTra.Psi.Files;
using JetBrains.MelbeTra.Psi.Modules;
using JetBrains.MelbeTra.Psi.Search;
using JetBrains.MelbeTra.Psi.Transactions;
using JetBrains.MelbeTra.Psi.Tree;
using JetBrains.MelbeTra.Psi.Util;
using JetBrains.MelbeTra.Refactorings.ChangeSignature;
using JetBrains.MelbeTra.Resources.Shell;
using JetBrains.Rd.Tasks;
using JetBrains.Rider.Model;
using JetBrains.Rider.Model.UIAutomation;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.Mcp;

[SolutionComponent(Instantiation.ContainerAsyncAnyThreadSafe)]
[ZoneMarker(typeof(ILanguageCSharpZone))]
public class McpChangeSignatureHost : IStartupActivity
{
  /// <summary>
  /// The handler is installed inside a solution load task, so requests are served only after the
  /// scheduler reaches SolutionLoadTaskKinds.Done.
  /// </summary>
  public McpChangeSignatureHost(ISolution solution, SolutionModel solutionModel, IPsiFiles psiFiles)
  {
    solution.GetComponent<ISolutionLoadTasksScheduler>().EnqueueTask(new SolutionLoadTask(GetType(), SolutionLoadTaskKinds.Done, () =>
    {
      solutionModel.GetCurrentSolution().GetAIMcpModel().ChangeSignature.SetAsync(async (lifetime, parameters) =>
      {
        // The queued lock action reports back only through this source. Every exit path sets it,
        // and the await at the end returns whichever result came first.
        var tcs = lifetime.CreateTaskCompletionSource<RdChangeSignatureResult>();
        // If the request lifetime ends before the queued action completes, cancellation unblocks
        // the await; later TrySetResult calls then do nothing.
        lifetime.OnTermination(() => tcs.TrySetCanceled());

        solution.Locks.ExecuteOrQueue(lifetime, "Mcp.ChangeSignature", () =>
        {
          try
          {
            using (ReadLockCookie.Create())
            {
              // Committing while holding the read lock makes the PSI trees match unsaved editor
              // text before names, types and references are read.
              psiFiles.CommitAllDocuments();
              using (CompilationContextCookie.GetExplicitUniversalContextIfNotSet())
              {
                var file = McpHostUtil.ResolveSourceFile(solution, parameters.FilePath, out var error);
                if (file == null)
                {
                  tcs.TrySetResult(Fail(error));
                  return;
                }

                var psiFile = PsiFilesExtensions.GetPrimaryPsiFile(file);
                if (psiFile == null)
                {
                  tcs.TrySetResult(Fail($"Cannot parse file: {parameters.FilePath}"));
                  return;
                }

                // when overloads share a name the LLM disambiguates by the current signature it saw
                var candidates = FindParametersOwners(psiFile, parameters.MethodName);
                // SignatureMatches needs the same parameter count and each presentable C# type
                // name equal ordinally, e.g. ["int", "string"] matches Foo(int a, string b) only.
                if (parameters.CurrentSignature != null)
                  candidates = candidates.Where(o => SignatureMatches(o, parameters.CurrentSignature)).ToList();
                if (parameters.DeclaringType != null)
                  candidates = candidates.Where(o => DeclaringTypeMatches(o, parameters.DeclaringType)).ToList();

                if (candidates.Count == 0)
                {
                  tcs.TrySetResult(Fail($"Method '{parameters.MethodName}' not found in file: {parameters.FilePath}"));
                  return;
                }

                // Ambiguity returns the presented candidates with the success flag set and no
                // signature or error. The candidate list itself tells the caller to disambiguate.
                if (candidates.Count > 1)
                {
                  tcs.TrySetResult(new RdChangeSignatureResult(candidates.Select(Present).ToList(), null, 0, 0,
                    [], [], true, null));
                  return;
                }

                var target = candidates[0];

                List<string> derivedNames = null;
                // With exactly one root super member, the refactoring runs on that root so every
                // override changes together. derivedNames keeps the selected member's own
                // parameter names by position: root Foo(int a), override Foo(int x) gives ["x"],
                // so a request naming "x" still matches root index 0. Several roots leave the
                // target unchanged.
                if (target is IOverridableMember overridable)
                {
                  var hierarchy = overridable.GetRootSuperMembers(false);
                  if (hierarchy.Count == 1 && hierarchy[0].Member is IParametersOwner root && !Equals(root, target))
                  {
                    derivedNames = target.Parameters.Select(p => p.ShortName).ToList();
                    target = root;
                  }
                }

                if (!ChangeSignatureRefactoring.IsAvailable(target))
                {
                  tcs.TrySetResult(Fail("Change Signature is not available for this method"));
                  return;
                }

                var model = ClrChangeSignatureModel.CreateModel(target, null);
                if (model is not {IsValid: true})
                {
                  tcs.TrySetResult(Fail("Cannot build Change Signature model"));
                  return;
                }

                // Computed before ApplyDesiredParameters edits the model, since removed parameters
                // disappear from it afterwards. Indices below zero belong to parameters with no
                // original position and are dropped.
                var removedParameterIndices = model.ChangeSignatureParameters
                  .Where(p => parameters.Parameters.All(d => !NameMatches(p, d.Name, derivedNames))).Select(p => p.OriginalParameterIndex).Where(index => index >= 0).ToList();

                var parametersError = ApplyDesiredParameters(model, parameters.Parameters, derivedNames);
                if (parametersError != null)
                {
                  tcs.TrySetResult(Fail(parametersError));
                  return;
                }

                var newSignature = BuildNewSignature(model);
                var allParametersOwners = model.AllParametersOwners;
                // Counts the other members in the hierarchy, not call sites: a root plus two
                // overrides gives 3 owners, so 2. An empty list clamps to 0.
                var impactedCallers = Math.Max(0, allParametersOwners.Count - 1);

                // Ordinal set so each presented path appears once even when many references share
                // a file; declaration files are added too.
                var occurrenceFiles = new HashSet<string>(StringComparer.Ordinal);
                var occurrenceCount = 0;
                foreach (var instance in allParametersOwners)
                {
                  var element = instance.Element;
                  if (!element.IsValid()) continue;
                  var references = solution.GetPsiServices().ParallelFinder.FindAllReferences(element);
                  // occurrenceCount sums references for every owner, while files are deduplicated.
                  occurrenceCount += references.Length;
                  foreach (var reference in references)
                  {
                    var source = reference.GetTreeNode().GetSourceFile();
                    if (source != null) occurrenceFiles.Add(McpHostUtil.PresentPath(solution, source.GetLocation()));
                  }

                  McpHostUtil.AddDeclarationFiles(solution, element, occurrenceFiles);
                }

                var warnings = CollectRemovedParameterWarnings(solution, allParametersOwners, removedParameterIndices);

                // Sorted ordinally so the file list is stable between preview and execution.
                var fileStrings = occurrenceFiles.OrderBy(f => f, StringComparer.Ordinal).ToList();

                // Preview returns the same figures as execution but leaves the code untouched.
                if (parameters.Preview)
                {
                  tcs.TrySetResult(new RdChangeSignatureResult([], newSignature, occurrenceCount, impactedCallers, fileStrings, warnings, true, null));
                  return;
                }

                var refactoring = new ChangeSignatureRefactoring(model);
                // The lambda always returns true, so a false result means the transaction did not
                // commit.
                var success = solution.GetPsiServices().ExecuteConditionally(() =>
                {
                  refactoring.Execute(NullProgressIndicator.Create());
                  return true;
                }, "MCP Change Signature");
                tcs.TrySetResult(success ? new RdChangeSignatureResult([], newSignature, occurrenceCount, impactedCallers, fileStrings, warnings, true, null) : Fail("Refactoring transaction was rolled back"));
              }
            }
          }
          catch (Exception e)
          {
            // Any exception, including from search or the refactoring, becomes a failure result,
            // so the awaiting handler never waits on an unset source.
            tcs.TrySetResult(Fail(e.Message));
          }
        }, file: "Features\\Mcp\\McpChangeSignatureHost.cs");

        return await tcs.Task;
      });
    }));
  }

  /// <summary>
  /// Returns an error message or null. Example: existing (a, b, c), desired (c, a, d:int). Phase
  /// one removes b, leaving (a, c). Target 0 wants c, found at 1 and moved up to give (c, a).
  /// Target 1 finds a in place. Target 2 finds no d and adds it with type int, giving (c, a, d).
  /// </summary>
  private static string ApplyDesiredParameters(ClrChangeSignatureModel model, IList<RdChangeSignatureParameter> desired, List<string> derivedNames)
  {
    // reverse so deletions do not shift pending indices
    var existing = model.ChangeSignatureParameters;
    for (var i = existing.Length - 1; i >= 0; i--)
    {
      var current = existing[i];
      if (desired.All(d => !NameMatches(current, d.Name, derivedNames)))
        model.RemoveAt(i);
    }

    for (var targetIndex = 0; targetIndex < desired.Count; targetIndex++)
    {
      var want = desired[targetIndex];
      var parameters = model.ChangeSignatureParameters;

      var currentIndex = -1;
      // The search starts at targetIndex so parameters already placed earlier are not matched
      // again.
      for (var i = targetIndex; i < parameters.Length; i++)
      {
        if (NameMatches(parameters[i], want.Name, derivedNames))
        {
          currentIndex = i;
          break;
        }
      }

      if (currentIndex < 0)
      {
        // A missing name means a new parameter, and it cannot be added without a type.
        if (string.IsNullOrEmpty(want.Type))
          return $"New parameter '{want.Name}' requires a type";

        var (typeError, state) = model.ValidateTypeName(want.Type, true);
        if (state == ValidationStates.Error)
          return typeError;

        var newIndex = model.Add(targetIndex);
        var added = model.ChangeSignatureParameters[newIndex];
        added.ParameterName = want.Name;
        added.TypeName = want.Type;
        // Without a default, call sites get the type's default value; otherwise the given text is
        // inserted verbatim as the argument.
        added.NewArgumentValue = want.DefaultValue == null ? new JetBrains.MelbeTra.Refactorings.ChangeSignature.ParameterValues.DefaultValueOfType(added.ParameterType) : 
 new JetBrains.MelbeTra.Refactorings.ChangeSignature.ParameterValues.TextParameterValue(want.DefaultValue);
      }
      else
      {
        // Repeated MoveUp shifts the parameter one slot at a time from currentIndex down to
        // targetIndex.
        for (var i = currentIndex; i > targetIndex; i--)
          model.MoveUp(i);

        // A null type keeps the current one; only a different type is validated and applied.
        if (want.Type != null)
        {
          var current = model.ChangeSignatureParameters[targetIndex];
          if (want.Type != current.TypeName)
          {
            var (typeError, state) = model.ValidateTypeName(want.Type, true);
            if (state == ValidationStates.Error) return typeError;
            current.TypeName = want.Type;
          }
        }
      }
    }

    return null;
  }

  /// <summary>
  /// A name matches the parameter's original name, its current name, or the selected member's name
  /// at the same original index. The range check skips added parameters (index -1) and positions
  /// beyond derivedNames.
  /// </summary>
  private static bool NameMatches(ClrChangeSignatureParameter parameter, string name, List<string> derivedNames) =>
    parameter.OriginalParameterName == name || parameter.ParameterName == name || (derivedNames != null && parameter.OriginalParameterIndex is var index && index >= 0 && index < derivedNames.Count &&
      derivedNames[index] == name);

  /// <summary>
  /// Produces text such as "void Foo(ref int a, string b)", with the modifier, type and name taken
  /// from the edited model.
  /// </summary>
  private static string BuildNewSignature(ClrChangeSignatureModel model)
  {
    var parameters = model.ChangeSignatureParameters.Select(p =>
    {
      var modifier = p.GetParameterModifierString();
      return (string.IsNullOrEmpty(modifier) ? "" : modifier + " ") + p.TypeName + " " + p.ParameterName;
    });
    return model.ReturnTypeName + " " + model.Name + "(" + string.Join(", ", parameters) + ")";
  }

  /// <summary>
  /// For each removed original index and each owner with that many parameters, searches the
  /// parameter's local domain. Remaining uses are body references that the refactoring leaves
  /// behind, and the warning names the file of the first one.
  /// </summary>
  private static List<string> CollectRemovedParameterWarnings(ISolution solution, IReadOnlyList<DeclaredElementInstanceSlim<IParametersOwner>> hierarchy, List<int> removedParameterIndices)
  {
    var warnings = new List<string>();
    foreach (var index in removedParameterIndices)
    {
      foreach (var instance in hierarchy)
      {
        var owner = instance.Element;
        if (!owner.IsValid() || index >= owner.Parameters.Count) continue;
        var parameter = owner.Parameters[index];
        var references = solution.GetPsiServices().ParallelFinder.FindReferences(parameter, MiscUtil.GetParameterLocalSearchDomain(parameter), NullProgressIndicator.Create());
        if (references.Length == 0) continue;
        var file = references[0].GetTreeNode().GetSourceFile()?.GetLocation();
        var present = file is {IsEmpty: false} ? McpHostUtil.PresentPath(solution, file) : null;
        warnings.Add($"removed parameter '{parameter.ShortName}' is still referenced {references.Length} time(s) " + $"in the body of {McpHostUtil.Present(owner)}{(present != null ? $" ({present})" : "")}; those references are NOT rewritten and will not compile after the change");
      }
    }
    return warnings;
  }

  /// <summary>
  /// Accepts either the short type name or the full CLR name, both ordinal; members without a
  /// containing type never match.
  /// </summary>
  private static bool DeclaringTypeMatches(IParametersOwner owner, string declaringType)
  {
    var type = owner.GetContainingType();
    if (type == null)
      return false;
    return string.Equals(type.ShortName, declaringType, StringComparison.Ordinal) || string.Equals(type.GetClrName().FullName, declaringType, StringComparison.Ordinal);
  }

  /// <summary>
  /// Walks every node in the file and keeps declarations with exactly this name whose element has
  /// parameters. Contains drops repeat declarations of the same element.
  /// </summary>
  private static List<IParametersOwner> FindParametersOwners(IFile file, string methodName)
  {
    var result = new List<IParametersOwner>();
    file.ProcessDescendants(new RecursiveElementProcessor(node =>
    {
      if (node is not IDeclaration declaration || declaration.DeclaredName != methodName) return;
      if (declaration.DeclaredElement is not IParametersOwner owner || result.Contains(owner)) return;
      result.Add(owner);
    }));
    return result;
  }

  private static bool SignatureMatches(IParametersOwner owner, IList<string> currentSignature)
  {
    if (owner.Parameters.Count != currentSignature.Count) return false;
    for (var i = 0; i < currentSignature.Count; i++)
    {
      if (!string.Equals(owner.Parameters[i].Type.GetPresentableName(CSharpLanguage.Instance), currentSignature[i], StringComparison.Ordinal))
        return false;
    }
    return true;
  }

  /// <summary>
  /// Formats a candidate as, for example, "Foo(int, string) declared in N.C", with no suffix when
  /// there is no containing type.
  /// </summary>
  private static string Present(IParametersOwner owner)
  {
    var signature = string.Join(", ", owner.Parameters.Select(p => p.Type.GetPresentableName(CSharpLanguage.Instance)));
    var type = owner.GetContainingType();
    var suffix = type != null ? $" declared in {type.GetClrName().FullName}" : "";
    return $"{owner.ShortName}({signature}){suffix}";
  }

  /// <summary>
  /// Failure carries only the message, with the success flag false, empty lists and zero counts.
  /// </summary>
  private static RdChangeSignatureResult Fail(string message) => new([], null, 0, 0, [], [], false, message);
}
