/*
 * Answers three protocol calls about SuppressMessage attributes, all registered in the
 * constructor: listing members that carry the attribute, reading parsed check and message IDs from
 * one method, and adding a new attribute to a method. Methods arrive as namespace-and-type, name
 * and ETW signature strings and are resolved through MethodDeclarationsCache. The two queries run
 * as background reads after documents are committed. The suppression edits source on the main
 * thread and ends in a write action. Each lookup first opens a compilation context cookie with the
 * universal module reference context.
 */
using System.Linq;
using System.Threading.Tasks;
using DPA.Core.Model;
using DPA.Core.Processing.Impl;
using DPA.Monitoring.Services;
using JetBrains.Annotations;
using JetBrains.Application.Threading;
using JetBrains.Core;
using JetBrains.Diagnostics;
using JetBrains.DPA.Ide.Rider.Utils;
using JetBrains.DPA.Protocol.Core;
using JetBrains.Lifetimes;
using JetBrains.Metadata.Reader.API;
using JetBrains.ProjectModel;
using JetBrains.MelbeTra.Intentions.CSharp.DisableWarning;
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Psi.Caches;
using JetBrains.MelbeTra.Psi.CSharp;
using JetBrains.MelbeTra.Psi.CSharp.Tree;
using JetBrains.MelbeTra.Psi.Files;
using JetBrains.MelbeTra.Psi.Modules;
using JetBrains.MelbeTra.Psi.Tree;
using JetBrains.MelbeTra.Resources.Shell;
using JetBrains.Util;
using CodebaseFilterService = DPA.Core.Processing.Impl.CodebaseFilterService;
using DPA.Core.Util;
using JetBrains.Rd.Tasks;

namespace JetBrains.DPA.Ide.Rider.Monitoring
{
  [UsedImplicitly]
  public class FrontendMonitoringSuppressService
  {
    /// <summary>
    /// Full name of the SuppressMessage attribute type; its short name drives the member search,
    /// and the full name selects attribute instances on a method.
    /// </summary>
    public static readonly IClrTypeName SuppressMessageAttribute =
      DisableBySuppressMessageHelper.SuppressMessageAttributeFqn;
    private readonly ISolution mySolution;
    private readonly MethodDeclarationsCache myMethodDeclarationsCache;
    private readonly Lifetime myLifetime;
    private readonly IModuleReferenceResolveContext myModuleReferenceResolveContext;

    public FrontendMonitoringSuppressService(DpaProtocolSolution protocolSolution, ISolution solution,
      MethodDeclarationsCache methodDeclarationsCache, Lifetime lifetime)
    {
      mySolution = solution;
      myMethodDeclarationsCache = methodDeclarationsCache;
      myLifetime = lifetime;

      myModuleReferenceResolveContext = UniversalModuleReferenceContext.Instance;

      protocolSolution.GetMethodsWithDpaAttribute.SetAsync((_, __) =>
        GetMethodsWithDpaAttribute(_, __));
      protocolSolution.GetMethodDpaAttributes.SetAsync(GetMethodDpaAttributes);
      protocolSolution.SuppressIssue.SetVoidAsync((lt, args) => SuppressIssue(lt, args.Method, args.CheckId, args.MessageId)
      );
    }

    /// <summary>
    /// Returns "Type.Member" strings for each type member found by the attribute's short name; only
    /// the short name is passed to the lookup.
    /// </summary>
    private Task<string[]> GetMethodsWithDpaAttribute(Lifetime lifetime, Unit unit)
    {
      return mySolution.GetPsiServices().Files.StartBackgroundReadOnCommit(lifetime, () =>
        mySolution.GetFullTypeMembersByAttributeName(SuppressMessageAttribute.ShortName)
          .Select(fullTypeMemberName => fullTypeMemberName.TypeName + "." + fullTypeMemberName.MemberName)
          .ToArray());
    }

    private Task<CodebaseFilterService.SuppressAttributeData[]> GetMethodDpaAttributes(Lifetime lifetime, MethodNamePartsStrings method)
    {
      return mySolution.GetPsiServices().Files.StartBackgroundReadOnCommit(lifetime, () =>
      {
        using var _ = CompilationContextCookie.GetOrCreate(myModuleReferenceResolveContext);

        // A method the cache cannot resolve gives the caller an empty array, the same result as an
        // element that cannot own attributes.
        if (!myMethodDeclarationsCache.TryGetDeclaredElement(
          new MethodNameParts(method.NamespaceAndType, method.Name, method.EtwSignature), out var declaredElement))
          return EmptyArray<CodebaseFilterService.SuppressAttributeData>.Instance;

        if (!(declaredElement is IAttributesOwner attributesOwner)) return EmptyArray<CodebaseFilterService.SuppressAttributeData>.Instance;

        // AttributesSource.Self limits this to attributes written on this element; instances that
        // fail to parse into a check ID and message ID are dropped without error.
        return attributesOwner.GetAttributeInstances(SuppressMessageAttribute, AttributesSource.Self)
          .Select(attribute =>
          {
            var success = CodebaseFilterService.SuppressionUtils.TryParseAttribute(attribute, out var checkId, out var messageId);
            return (success, checkId, messageId);
          })
          .Where(t => t.Item1)
          .Select(t => new CodebaseFilterService.SuppressAttributeData(t.checkId, t.messageId))
          .ToArray();
      });
    }

    private Task SuppressIssue(Lifetime lifetime, MethodNamePartsStrings method, string checkId, string messageId)
    {
      return ShellLifetimes.StartReadAndMainThreadActionAsync(lifetime, scope =>
      {
        using var _ = CompilationContextCookie.GetOrCreate(myModuleReferenceResolveContext);

        if (!myMethodDeclarationsCache.TryGetDeclaredElement(
          new MethodNameParts(method.NamespaceAndType, method.Name, method.EtwSignature), out var declaredElement))
          return scope.Nothing();

        // Only the first C# class member declaration is edited, so for a member declared in
        // several places the attribute goes on the first one returned.
        var declaration = declaredElement.GetDeclarations().OfType<IClassMemberDeclaration>().FirstOrDefault();
        if (declaration == null) return scope.Nothing();

        // NotNull throws if the declaration has no project.
        var project = declaration.GetProject().NotNull("declaration.GetProject()");
        // Switches resolution to the declaration's own module and project, so the attribute type
        // is looked up with that project's references.
        using var overrideCookie =
          CompilationContextCookie.OverrideOrCreate(declaration.GetPsiModule()
            .GetResolveContextEx(project));

        var suppressAttributeType = declaration.FindSuppressMessageAttribute();
        // If the attribute type is not found, the task finishes without editing the code.
        if (suppressAttributeType == null) return scope.Nothing();

        var factory = CSharpElementFactory.GetInstance(declaration);
        // The category argument is always the DPA category from SuppressionUtils; the check ID and
        // message ID come straight from the protocol call.
        var suppressAttribute = factory.CreateSuppressAttribute(suppressAttributeType, checkId,
          CodebaseFilterService.SuppressionUtils.DpaCategory, messageId);

        return scope.WriteAction(() =>
        {
          using var _ = CompilationContextCookie.GetOrCreate(myModuleReferenceResolveContext);
          var solution = mySolution.GetPsiServices();
          // Documents are committed before the transaction so the PSI tree being edited matches
          // the current text.
          solution.Files.CommitAllDocuments();
          // The attribute is appended inside a named PSI transaction, after the commit above.
          solution.Transactions.Execute("SuppressIssue", () =>
          {
            factory.AppendAttribute(declaration, suppressAttribute);
          });
        });
      });
    }
  }
}
