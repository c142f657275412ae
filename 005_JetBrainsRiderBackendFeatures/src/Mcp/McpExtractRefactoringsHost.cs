/*
 * Registers three asynchronous handlers on the AI MCP model: two extract chosen members of a type
 * into a new interface or base class, and one extracts a statement range into a method. Each
 * handler returns a task completion source's task at once and queues the real work on the solution
 * locks, where it commits documents under a read lock, checks the request and builds a data
 * context for a batch workflow. The workflow subclasses apply the requested name and selection
 * when the workflow asks for its first page, then record success and the created declaration in
 * SuccessfulFinish. The handler reads those records after execution to build the reply. Preview
 * requests run the same workflow inside a rollback, and checks that fail or exceptions thrown in
 * the queued action become results with success false and a message.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using JetBrains.Application;
using JetBrains.Application.BuildScript.Application.Zones;
using JetBrains.Application.Components;
using JetBrains.Application.DataContext;
using JetBrains.Application.Parts;
using JetBrains.Application.Progress;
using JetBrains.Application.Threading;
using JetBrains.DocumentModel;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.DataContext;
using JetBrains.ProjectModel.Tasks;
using JetBrains.Rd.Tasks;
using JetBrains.Rider.Model;
using JetBrains.MelbeTra.Feature.Services;
using JetBrains.MelbeTra.Feature.Services.Refactorings;
using JetBrains.MelbeTra.Feature.Services.Refactorings.DataModels.RefactoringsDefaultModels;
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Psi.CSharp;
using JetBrains.MelbeTra.Psi.CSharp.Parsing;
using JetBrains.MelbeTra.Psi.CSharp.Tree;
using JetBrains.MelbeTra.Psi.CSharp.Util;
using JetBrains.MelbeTra.Psi.DataContext;
using JetBrains.MelbeTra.Psi.Files;
using JetBrains.MelbeTra.Psi.Tree;
using JetBrains.MelbeTra.Refactorings.CSharp.ExtractMethod2;
using JetBrains.MelbeTra.Refactorings.CSharp.ExtractMethod2.Common;
using JetBrains.MelbeTra.Refactorings.CSharp.ExtractMethod2.FromStatements;
using JetBrains.MelbeTra.Refactorings.ExtractMethod2;
using JetBrains.MelbeTra.Refactorings.MoveMembers.Analysis;
using JetBrains.MelbeTra.Refactorings.MoveMembers.Common;
using JetBrains.MelbeTra.Refactorings.MoveMembers.ImplExtractInterface;
using JetBrains.MelbeTra.Refactorings.MoveMembers.ImplExtractSuperclass;
using JetBrains.Util;
using JetBrains.Util.dataStructures.TypedIntrinsics;

namespace JetBrains.Rider.Backend.Features.Mcp
{
    // Extract Interface, Extract Base Class and Extract Method exposed through the AI MCP model.
    // The refactorings run as batch workflows without dialogs; the member selection is applied
    // from the request and conflicts are collected by a custom workflow host.
    using JetBrains.MelbeTra.Resources.Shell;
    [SolutionComponent(Instantiation.ContainerAsyncPrimaryThread)]
    [ZoneMarker(typeof(ILanguageCSharpZone))]
    public class McpExtractRefactoringsHost : IStartupActivity
    {
        /// <summary>
        /// Upper bound, in characters, on the new type's declaration text returned to the client;
        /// CaptureTarget cuts longer text to this length and appends a truncation marker line.
        /// </summary>
        private const int NewTypeTextLimit = 4000;

        public McpExtractRefactoringsHost(ISolution solution, SolutionModel solutionModel, IPsiFiles psiFiles)
        {
            // Handlers are not set in the constructor itself but inside a solution load task of
            // kind PreventFurtherLoad, so they are installed when the scheduler runs that task.
            solution.GetComponent<ISolutionLoadTasksScheduler>().EnqueueTask(new SolutionLoadTask(GetType(),
                SolutionLoadTaskKinds.PreventFurtherLoad, () =>
                {
                    // All three endpoints are set on the same model object taken from the current
                    // solution.
                    var model = solutionModel.GetCurrentSolution().GetAIMcpModel();
                    // The final argument selects the workflow: true builds the interface workflow
                    // here, false the base class workflow in the next handler.
                    model.ExtractInterface.SetAsync(async (lifetime, parameters) =>
                        await HandleExtract(solution, psiFiles, lifetime, parameters, true));
                    model.ExtractBaseClass.SetAsync(async (lifetime, parameters) =>
                        await HandleExtract(solution, psiFiles, lifetime, parameters, false));
                    model.ExtractMethod.SetAsync(async (lifetime, parameters) =>
                        await HandleExtractMethod(solution, psiFiles, lifetime, parameters));
                }));
        }
        // Extract Method over a line range that must cover a complete sequence of statements inside
        // one member. Runs under a read lock; preview runs are rolled back after execution.
        private static Task<RdExtractMethodResult> HandleExtractMethod(ISolution solution, IPsiFiles psiFiles,
            Lifetime lifetime, RdExtractMethodParams parameters)
        {
            // The completion source is bound to the request lifetime and is cancelled if that
            // lifetime ends first; every later TrySet call is then ignored, so exactly one outcome
            // reaches the caller.
            var tcs = lifetime.CreateTaskCompletionSource<RdExtractMethodResult>();
            lifetime.OnTermination(() => tcs.TrySetCanceled());
            // The action may run later than this call; the caller already holds the task returned
            // at the end of the method and waits for one of the TrySetResult calls inside.
            solution.Locks.ExecuteOrQueue(lifetime, "Mcp.ExtractMethod", () =>
            {
                try
                {
                    // The read lock covers lookup, analysis and execution; documents are committed
                    // first so the PSI trees match the text whose offsets are computed below.
                    using (ReadLockCookie.Create())
                    {
                        psiFiles.CommitAllDocuments();
                        // The name is checked before the file is resolved, so an invalid name is
                        // reported even when the path is also wrong.
                        if (!IsValidNewName(parameters.MethodName))
                        {
                            tcs.TrySetResult(FailMethod(
                                $"'{parameters.MethodName}' is not a valid C# identifier"));
                            return;
                        }
                        // A null source file comes with an explanatory text in resolveError, which
                        // becomes the failure message unchanged.
                        var sourceFile = McpHostUtil.ResolveSourceFile(solution, parameters.FilePath,
                            out var resolveError);
                        if (sourceFile == null)
                        {
                            tcs.TrySetResult(FailMethod(resolveError));
                            return;
                        }
                        var filePath = McpHostUtil.PresentPath(solution, sourceFile.GetLocation());
                        var document = sourceFile.Document;
                        var lineCount = (int) document.GetLineCount();
                        // Lines are 1-based and inclusive: in a 50-line file, 10..12 passes, while
                        // 0..3, 48..51 and 12..10 are all rejected here.
                        if (parameters.StartLine < 1 || parameters.EndLine > lineCount ||
                            parameters.StartLine > parameters.EndLine)
                        {
                            tcs.TrySetResult(FailMethod(
                                $"Invalid line range {parameters.StartLine}..{parameters.EndLine} (file has {lineCount} lines)"));
                            return;
                        }
                        // The request lines become 0-based document lines, so StartLine 10 maps to
                        // index 9; the range runs from the first character of the start line to
                        // the end of the end line without its line break, covering whole lines.
                        var startOffset = document.GetLineStartOffset((Int32<DocLine>) (parameters.StartLine - 1));
                        var endOffset = document.GetLineEndOffsetNoLineBreak((Int32<DocLine>) (parameters.EndLine - 1));
                        var documentRange = new DocumentRange(document, new TextRange(startOffset, endOffset));
                        // A null result means the text range does not map onto a complete sequence
                        // of statements inside one member, which is the reason stated in the
                        // failure.
                        var statementsRange = StatementUtil.GetStatementsRange(solution, documentRange);
                        if (statementsRange == null)
                        {
                            tcs.TrySetResult(FailMethod(
                                "The line range does not cover a complete sequence of statements inside one member"));
                            return;
                        }
                        // Without a dialog the workflow cannot ask which occurrence to use, so the
                        // first-or-default behaviour makes that choice.
                        var workflow = new BatchExtractMethodWorkflow(solution, parameters.MethodName)
                        {
                            SelectOccurrenceBehaviour = FirstOrDefaultBehaviour.Instance
                        };
                        // Availability is checked before any data context exists; a range this
                        // workflow rejects ends here without changing anything.
                        if (!workflow.IsAvailable(statementsRange))
                        {
                            tcs.TrySetResult(FailMethod($"Extract Method is not available for this statement range"));
                            return;
                        }
                        // The inner scope is nested in the request lifetime; ending it at the
                        // close of the block also ends the data context created on it.
                        using (var scope = Lifetime.Define(lifetime))
                        {
                            // The only data rule supplies the solution under the solution data
                            // constant.
                            var rule = DataRules.AddRule("ExtractMethod", ProjectModelDataConstants.SOLUTION, solution);
                            var dataContext = Shell.Instance.GetComponent<DataContexts>().CreateWithDataRules(scope.Lifetime, rule);
                            // A preview runs the refactoring and then rolls it back, but the
                            // signature and local-function flag recorded during the run are still
                            // returned.
                            if (parameters.Preview)
                            {
                                McpHostUtil.RunWithRollback(solution, psiFiles, "Mcp.ExtractMethod.Preview",
                                    () => WorkflowExecuter.ExecuteBatch(dataContext, workflow));
                            }
                            else
                            {
                                WorkflowExecuter.ExecuteBatch(dataContext, workflow);
                            }
                            // Success needs both the flag set in SuccessfulFinish and a non-null
                            // Result; otherwise one generic failure message covers analysis and
                            // execution errors, and the affected file list holds only the source
                            // file.
                            tcs.TrySetResult(workflow.Succeeded && workflow.Result != null
                                ? new RdExtractMethodResult(workflow.Signature, workflow.IsLocalFunction,
                                    new List<string> {filePath}, true, null)
                                : FailMethod("Extract Method failed (control-flow analysis or execution error; see backend logs)"));
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Any exception in the queued work becomes a failed result carrying its
                    // message, so the returned task does not fault.
                    tcs.TrySetResult(FailMethod(ex.Message));
                }
            });
            return tcs.Task;
        }

        /// <summary>
        /// A name must be non-empty, a valid identifier and not a C# keyword: "Parse" passes,
        /// "class" and "" are rejected.
        /// </summary>
        private static bool IsValidNewName(string name)
        {
            return !string.IsNullOrEmpty(name) && ValidityChecker.IsValidIdentifier(name) &&
                   !CSharpLexer.IsKeyword(name);
        }

        /// <summary>
        /// Failed members result: empty conflict, extracted and affected lists, no new-type path or
        /// text, success false and the message, in the same argument order as the successful
        /// results in HandleExtract.
        /// </summary>
        private static RdExtractMembersResult Fail(string message)
        {
            return new RdExtractMembersResult(new List<RdRefactoringConflict>(), new List<string>(), null, null,
                new List<string>(), false, message);
        }

        /// <summary>
        /// Failed method result: no signature, not a local function, no affected files, success
        /// false and the message.
        /// </summary>
        private static RdExtractMethodResult FailMethod(string message)
        {
            return new RdExtractMethodResult(null, false, new List<string>(), false, message);
        }

        // TargetType is the type the members were extracted to: the new interface (extract interface)
        // or the new base class (extract superclass). Its declaration file and declaration text
        // are captured after the refactoring finished successfully.
        private static (string filePath, string text) CaptureTarget(ExtractParentDataModel dataModel)
        {
            // Only the first declaration of the target type is captured; a missing target type or
            // one without declarations yields (null, null), and the reply then carries no new-type
            // path or text.
            var declaration = dataModel.TargetType?.GetDeclarations().FirstOrDefault();
            if (declaration == null)
                return (null, null);
            var filePath = declaration.GetSourceFile()?.GetLocation().FullPath;
            var text = declaration.GetText();
            // For example a 5000-character declaration is cut to its first 4000 characters,
            // followed by a newline and a truncation comment.
            if (text.Length > NewTypeTextLimit)
                text = text.Substring(0, NewTypeTextLimit) + "\n// … truncated";
            return (filePath, text);
        }

        // Configures ExtractParentDataModel: the new type name and the selection (only members whose
        // names are in memberNames are included). Base type entries are skipped. Requested names that
        // match no member are reported as unmatched and abort the refactoring.
        private static IRefactoringPage ApplyModel(ExtractParentDataModel dataModel, ITypeElement expectedOwner,
            string newName, ISet<string> memberNames, List<string> unmatched, List<string> errors, List<string> extracted)
        {
            // The workflow resolves its own type element from the data context; when that differs
            // from the type found by name, the nested-type message is recorded and an abort page
            // is returned instead of configuring the model.
            if (!Equals(dataModel.TypeElement, expectedOwner))
            {
                errors.Add($"'{expectedOwner.ShortName}' is a nested type; extracting from nested types is not supported");
                return new McpHostUtil.AbortPage();
            }
            dataModel.ClassName = newName;
            // Ordinal comparison makes matching case-sensitive, so a request for "run" does not
            // select a member named "Run".
            var matched = new HashSet<string>(StringComparer.Ordinal);
            foreach (var memberInfo in dataModel.Members)
            {
                // Base type entries and entries whose element is not a type member keep whatever
                // Included state they already had.
                if (memberInfo is IBaseTypeInfoBase)
                    continue;
                if (!(memberInfo.DeclaredElement is ITypeMember member))
                    continue;
                // Matching is by short name, so every overload of a requested name is included,
                // and each included member adds its own entry to the extracted list: asking for
                // "Save" with two Save overloads adds two entries.
                memberInfo.Included = memberNames.Contains(member.ShortName);
                if (memberInfo.Included)
                {
                    matched.Add(member.ShortName);
                    extracted.Add(McpHostUtil.Present(member));
                }
                (memberInfo as MovedMemberInfo)?.UpdateType();
            }
            // Requested names that matched nothing are added to unmatched: requesting Save and
            // Count when only Save exists leaves Count and aborts; a null return lets the workflow
            // continue without a page.
            unmatched.AddRange(memberNames.Except(matched));
            return unmatched.Count > 0 ? new McpHostUtil.AbortPage() : null;
        }

        // Callable signature of a method/local function as written (access rights are shown for
        // method declarations only).
        private static string BuildSignature(IDeclaration declaration)
        {
            // Returns null when there is no declaration or its element has no parameters, which
            // leaves the workflow's Signature null.
            if (!(declaration?.DeclaredElement is IParametersOwner owner))
                return null;
            // Each parameter becomes modifiers, type and name, e.g. "out int count", "ref readonly
            // Point p" or "params string[] args"; the array flag is appended after any ref-kind
            // keyword.
            var parameters = string.Join(", ", owner.Parameters.Select(p =>
            {
                string modifiers;
                switch (p.Kind)
                {
                    case ParameterKind.IN: modifiers = "in "; break;
                    case ParameterKind.REFERENCE: modifiers = "ref "; break;
                    case ParameterKind.OUTPUT: modifiers = "out "; break;
                    case ParameterKind.REFERENCE_READONLY: modifiers = "ref readonly "; break;
                    default: modifiers = ""; break;
                }
                if (p.IsParameterArray)
                    modifiers += "params ";
                return modifiers + p.Type.GetPresentableName(CSharpLanguage.Instance) + " " + p.ShortName;
            }));
            var head = "";
            // Access is shown only for method declarations, so a created method reads like
            // "private static int Sum(int a, int b)" while a local function reads "int Sum(int a,
            // int b)", or "static int Sum(int a, int b)" when static.
            if (declaration is IMethodDeclaration && owner is IAccessRightsOwner accessOwner)
            {
                var access = PresentAccessRights(accessOwner.GetAccessRights());
                if (access.Length > 0)
                    head = access + " ";
            }
            // The static keyword is added for any static owner, whether or not an access prefix
            // was written.
            if (owner is IModifiersOwner { IsStatic: true })
                head += "static ";
            var returnType = owner.ReturnType.GetPresentableName(CSharpLanguage.Instance);
            return head + returnType + " " + owner.ShortName + "(" + parameters + ")";
        }

        /// <summary>
        /// Maps access rights to C# keywords; PROTECTED_AND_INTERNAL becomes "private protected",
        /// and any value not listed gives an empty string, which BuildSignature treats as no
        /// prefix.
        /// </summary>
        private static string PresentAccessRights(AccessRights rights)
        {
            switch (rights)
            {
                case AccessRights.PUBLIC: return "public";
                case AccessRights.INTERNAL: return "internal";
                case AccessRights.PROTECTED: return "protected";
                case AccessRights.PROTECTED_OR_INTERNAL: return "protected internal";
                case AccessRights.PROTECTED_AND_INTERNAL: return "private protected";
                case AccessRights.PRIVATE: return "private";
                default: return "";
            }
        }

        // Outcome of a batch Extract Interface / Extract Base Class run.
        private interface IBatchExtractOutcome
        {
            /// <summary>
            /// Lets HandleExtract read the outcome of either extract workflow through one cast
            /// after execution.
            /// </summary>
            bool Succeeded { get; }
            string TargetFilePath { get; }
            string NewTypeText { get; }
        }

        /// <summary>
        /// Extract Interface workflow without dialogs: the request's owner type, name and selection
        /// are applied through ApplyModel, and the lists are the handler's own instances, filled
        /// here and read by the handler after the run.
        /// </summary>
        private sealed class BatchExtractInterfaceWorkflow : ExtractInterfaceWorkflow, IBatchExtractOutcome
        {
            private readonly ITypeElement expectedOwner;
            private readonly string newName;
            private readonly ISet<string> memberNames;
            private readonly List<string> unmatched;
            private readonly List<string> errors;
            private readonly List<string> extracted;

            public BatchExtractInterfaceWorkflow(ISolution solution, ITypeElement expectedOwner, string newName,
                ISet<string> memberNames, List<string> unmatched, List<string> errors, List<string> extracted)
                : base(solution, "ExtractInterface")
            {
                this.expectedOwner = expectedOwner;
                this.newName = newName;
                this.memberNames = memberNames;
                this.unmatched = unmatched;
                this.errors = errors;
                this.extracted = extracted;
            }

            public bool Succeeded { get; private set; }
            public string TargetFilePath { get; private set; }
            public string NewTypeText { get; private set; }

            /// <summary>
            /// Each read of this property runs ApplyModel against the current data model; an abort
            /// page stops the workflow and null lets it proceed.
            /// </summary>
            public override IRefactoringPage FirstPendingRefactoringPage =>
                McpExtractRefactoringsHost.ApplyModel(DataModel, expectedOwner, newName, memberNames, unmatched, errors, extracted);

            /// <summary>
            /// The base finish runs first; only then are the flag set and the created interface
            /// declaration captured.
            /// </summary>
            public override void SuccessfulFinish(IProgressIndicator pi)
            {
                base.SuccessfulFinish(pi);
                Succeeded = true;
                (TargetFilePath, NewTypeText) = CaptureTarget(DataModel);
            }
        }

        /// <summary>
        /// Same batch arrangement as the interface workflow, built on the superclass workflow so
        /// the selected members go to a new base class.
        /// </summary>
        private sealed class BatchExtractSuperclassWorkflow : ExtractSuperclassWorkflow, IBatchExtractOutcome
        {
            private readonly ITypeElement expectedOwner;
            private readonly string newName;
            private readonly ISet<string> memberNames;
            private readonly List<string> unmatched;
            private readonly List<string> errors;
            private readonly List<string> extracted;

            public BatchExtractSuperclassWorkflow(ISolution solution, ITypeElement expectedOwner, string newName,
                ISet<string> memberNames, List<string> unmatched, List<string> errors, List<string> extracted)
                : base(solution, "ExtractSuperclass")
            {
                this.expectedOwner = expectedOwner;
                this.newName = newName;
                this.memberNames = memberNames;
                this.unmatched = unmatched;
                this.errors = errors;
                this.extracted = extracted;
            }

            public bool Succeeded { get; private set; }
            public string TargetFilePath { get; private set; }
            public string NewTypeText { get; private set; }

            public override IRefactoringPage FirstPendingRefactoringPage =>
                McpExtractRefactoringsHost.ApplyModel(DataModel, expectedOwner, newName, memberNames, unmatched, errors, extracted);

            /// <summary>
            /// As in the interface workflow, the new base class declaration is captured only after
            /// the base finish succeeds.
            /// </summary>
            public override void SuccessfulFinish(IProgressIndicator pi)
            {
                base.SuccessfulFinish(pi);
                Succeeded = true;
                (TargetFilePath, NewTypeText) = CaptureTarget(DataModel);
            }
        }

        // The Extract Method workflow: sets the requested method name on the model before execution
        // and records the signature of the created method.
        private sealed class BatchExtractMethodWorkflow : CSharpExtractMethodFromStatementsWorkflow
        {
            /// <summary>
            /// Held until PreExecute, where it is written into the model.
            /// </summary>
            private readonly string newMethodName;
            /// <summary>
            /// Set only in SuccessfulFinish, so it stays false when execution stops before
            /// finishing.
            /// </summary>
            public bool Succeeded;

            public BatchExtractMethodWorkflow(ISolution solution, string newMethodName)
                : base(solution, "ExtractMethod")
            {
                this.newMethodName = newMethodName;
            }

            public string Signature { get; private set; }
            public bool IsLocalFunction { get; private set; }

            /// <summary>
            /// The data context argument is ignored; availability depends only on the workflow's
            /// own validity and a non-null target site.
            /// </summary>
            public override bool IsAvailable(IDataContext context)
            {
                return IsValid() && TargetSiteContext != null;
            }

            /// <summary>
            /// The name goes onto the model immediately before the base PreExecute, so the base
            /// step works with the requested name; the cast requires Model to be an
            /// ExtractMethodModel.
            /// </summary>
            public override bool PreExecute(IProgressIndicator pi)
            {
                ((ExtractMethodModel) Model).MethodName = newMethodName;
                return base.PreExecute(pi);
            }

            public override void SuccessfulFinish(IProgressIndicator pi)
            {
                base.SuccessfulFinish(pi);
                Succeeded = true;
                // When no result declaration can be resolved, IsLocalFunction stays false and
                // BuildSignature returns null.
                var declaration = Result?.ResultDeclarationPointer?.GetDeclaration();
                IsLocalFunction = declaration is ILocalFunctionDeclaration;
                Signature = BuildSignature(declaration);
            }
        }

        /// <summary>
        /// Handles Extract Interface when isInterface is true and Extract Base Class otherwise,
        /// following the same queue, lock, commit and rollback steps as HandleExtractMethod.
        /// </summary>
        private static Task<RdExtractMembersResult> HandleExtract(ISolution solution, IPsiFiles psiFiles,
            Lifetime lifetime, RdExtractMembersParams parameters, bool isInterface)
        {
            var tcs = lifetime.CreateTaskCompletionSource<RdExtractMembersResult>();
            lifetime.OnTermination(() => tcs.TrySetCanceled());
            solution.Locks.ExecuteOrQueue(lifetime, "Mcp.ExtractMembers", () =>
            {
                try
                {
                    using (ReadLockCookie.Create())
                    {
                        psiFiles.CommitAllDocuments();
                        if (!IsValidNewName(parameters.NewName))
                        {
                            tcs.TrySetResult(Fail($"'{parameters.NewName}' is not a valid C# identifier"));
                            return;
                        }
                        // An empty selection is rejected before the file is resolved.
                        if (parameters.Members.Count == 0)
                        {
                            tcs.TrySetResult(Fail("Members list is empty"));
                            return;
                        }
                        var sourceFile = McpHostUtil.ResolveSourceFile(solution, parameters.FilePath, out var resolveError);
                        if (sourceFile == null)
                        {
                            tcs.TrySetResult(Fail(resolveError));
                            return;
                        }
                        // Without a primary PSI file the type cannot be searched, so the request
                        // ends with a parse failure.
                        var psiFile = sourceFile.GetPrimaryPsiFile();
                        if (psiFile == null)
                        {
                            tcs.TrySetResult(Fail($"Cannot parse file: {parameters.FilePath}"));
                            return;
                        }
                        var filePath = McpHostUtil.PresentPath(solution, sourceFile.GetLocation());
                        // The type is looked up by name inside the resolved file only; its
                        // declared element becomes both the workflow's expected owner and the data
                        // context's selection.
                        var typeElement = McpHostUtil.FindTypeDeclaration(psiFile, parameters.TypeName)?.DeclaredElement;
                        if (typeElement == null)
                        {
                            tcs.TrySetResult(Fail($"Type '{parameters.TypeName}' not found in file: {parameters.FilePath}"));
                            return;
                        }
                        using (var scope = Lifetime.Define(lifetime))
                        {
                            // The same element is supplied under both declared-element constants,
                            // alongside the solution, so the workflow sees that type as the
                            // selected element.
                            var declared = typeElement.ToDeclaredElementsDataConstant();
                            var rule = DataRules
                                .AddRule("ExtractMembers", ProjectModelDataConstants.SOLUTION, solution)
                                .AddRule("ExtractMembers", PsiDataConstants.DECLARED_ELEMENTS, declared)
                                .AddRule("ExtractMembers", PsiDataConstants.DECLARED_ELEMENTS_FROM_ALL_CONTEXTS, declared);
                            var dataContext = Shell.Instance.GetComponent<DataContexts>()
                                .CreateWithDataRules(scope.Lifetime, rule);
                            // Duplicate names collapse in the set, so ["Save", "Save"] counts as
                            // one request and, if unmatched, is reported once.
                            var memberNames = parameters.Members.ToHashSet(StringComparer.Ordinal);
                            var unmatched = new List<string>();
                            var errors = new List<string>();
                            var extracted = new List<string>();
                            // Both workflows receive the same set and list instances, which
                            // ApplyModel fills during execution.
                            MoveWorkflow workflow = isInterface
                                ? (MoveWorkflow) new BatchExtractInterfaceWorkflow(solution, typeElement, parameters.NewName,
                                    memberNames, unmatched, errors, extracted)
                                : new BatchExtractSuperclassWorkflow(solution, typeElement, parameters.NewName,
                                    memberNames, unmatched, errors, extracted);
                            if (!workflow.IsAvailable(dataContext))
                            {
                                var kindText = isInterface ? "Extract Interface" : "Extract Base Class";
                                tcs.TrySetResult(Fail($"{kindText} is not available for '{parameters.TypeName}'"));
                                return;
                            }
                            // Conflicts found during execution are gathered by this host instead
                            // of being shown, and are read back after the run.
                            var conflictHost = new McpHostUtil.ConflictCollectingHost(solution);
                            if (parameters.Preview)
                            {
                                McpHostUtil.RunWithRollback(solution, psiFiles, "Mcp.ExtractMembers.Preview",
                                    () => WorkflowExecuter.ExecuteWithCustomHost(dataContext, workflow, conflictHost));
                            }
                            else
                            {
                                WorkflowExecuter.ExecuteWithCustomHost(dataContext, workflow, conflictHost);
                            }
                            // Checks run in a fixed order: recorded errors, of which only the
                            // first is reported, then unmatched names, then conflicts, then the
                            // success flag.
                            if (errors.Count > 0)
                            {
                                tcs.TrySetResult(Fail(errors[0]));
                                return;
                            }
                            if (unmatched.Count > 0)
                            {
                                // The extra hint is added only for interface extraction.
                                var hint = isInterface
                                    ? " Note: fields and static members cannot be extracted to an interface."
                                    : "";
                                tcs.TrySetResult(Fail($"Refused: these members cannot be extracted or do not exist: {string.Join(", ", unmatched)}.{hint}"));
                                return;
                            }
                            // Conflicts produce a result with success true, the conflict list and
                            // extracted members but no new-type path or text.
                            if (conflictHost.Conflicts.Count > 0)
                            {
                                tcs.TrySetResult(new RdExtractMembersResult(conflictHost.Conflicts, extracted,
                                    null, null, new List<string> {filePath}, true, null));
                                return;
                            }
                            var extractOutcome = (IBatchExtractOutcome) workflow;
                            if (!extractOutcome.Succeeded)
                            {
                                tcs.TrySetResult(Fail("Refactoring did not complete (see backend logs)"));
                                return;
                            }
                            // The captured full path is converted to the presented form; the new
                            // file is listed as affected only when it differs from the source
                            // file.
                            var newTypePath = extractOutcome.TargetFilePath != null
                                ? McpHostUtil.PresentPath(solution, extractOutcome.TargetFilePath)
                                : null;
                            var affected = new List<string> {filePath};
                            if (newTypePath != null && newTypePath != filePath)
                                affected.Add(newTypePath);
                            tcs.TrySetResult(new RdExtractMembersResult(new List<RdRefactoringConflict>(), extracted,
                                newTypePath, extractOutcome.NewTypeText, affected, true, null));
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Any exception inside the queued work, including one thrown while the
                    // workflow runs, becomes a failed result with its message.
                    tcs.TrySetResult(Fail(ex.Message));
                }
            });
            return tcs.Task;
        }
    }
}
