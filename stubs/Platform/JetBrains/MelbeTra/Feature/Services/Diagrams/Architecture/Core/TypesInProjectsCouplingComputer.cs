// Stand-in for the vendor platform's coupling computer: weighs each project that a project references
// (the whole chain if asked) by the count of the project's files that name the referenced project's
// namespace (the code model's index of type usages is not here), and hands the result on.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using JetBrains.Application.Threading;
using JetBrains.ProjectModel;

namespace JetBrains.MelbeTra.Feature.Services.Diagrams.Architecture.Core
{
  public class TypesInProjectsCouplingComputer
  {
    private readonly IProject myProject;
    private readonly Action<ProjectReferencesCoupling> myFinished;
    private bool myIncludeTransitive;
    private Action<bool> myDone = _ => { };

    public TypesInProjectsCouplingComputer(IProject project, IShellLocks locks, Action<ProjectReferencesCoupling> finished)
    {
      myProject = project;
      myFinished = finished;
    }

    public void CalcCoupling(bool includeTransitive, Action<bool> done, Action<bool> interrupted)
    {
      myIncludeTransitive = includeTransitive;
      myDone = done;
    }

    public void Send()
    {
      var referenced = new List<IProject>();
      var pending = new Queue<IProject>(new[] { myProject });
      while (pending.Count > 0)
        foreach (var next in pending.Dequeue().GetProjectReferences(null).Select(r => r.ResolveResult()).Where(p => p != null && p != myProject && !referenced.Contains(p)))
        {
          referenced.Add(next);
          if (myIncludeTransitive) pending.Enqueue(next);
        }
      var texts = myProject.GetAllProjectFiles().Select(file => file.Location.FullPath).Where(File.Exists).Select(File.ReadAllText).ToList();
      myFinished(new ProjectReferencesCoupling(myProject,
        referenced.ToDictionary(p => p, p => texts.Count(text => text.Contains(p.GetDefaultNamespace(), StringComparison.Ordinal)))));
      myDone(true);
    }
  }
}
