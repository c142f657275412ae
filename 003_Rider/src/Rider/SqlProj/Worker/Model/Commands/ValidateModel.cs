/*
 * Recomputes the project's problems from the model and brings a shared viewable set in line with
 * them. Model errors and validation results are merged into one set, deduplicated with
 * SqlProjectProblemComparer. The existing set is then edited in place rather than replaced, so its
 * observers keep the same instance.
 */
#nullable enable

using System.Collections.Generic;
using System.Linq;
using JetBrains.Collections.Viewable;
using JetBrains.Lifetimes;
using Microsoft.SqlServer.Dac.Model;
using Rider.Sqlproj.Worker.Model.Problems;

namespace Rider.Sqlproj.Worker.Model.Commands
{
    public class ValidateModel : ISqlModelCommand
    {
        private readonly ViewableSet<SqlProjectProblem> _existingProblems;

        public ValidateModel(Lifetime lifetime, ViewableSet<SqlProjectProblem> existingProblems)
        {
            _existingProblems = existingProblems;
            Lifetime = lifetime;
        }

        public Lifetime Lifetime { get; }

        public void Execute(ref TSqlModel? model)
        {
            SyncProblems(Lifetime, RetrieveProblemsFromModel(model), _existingProblems);
        }

        private static HashSet<SqlProjectProblem> RetrieveProblemsFromModel(TSqlModel? model)
        {
            if (model is null)
            {
                // A null model yields no problems, so every existing problem is removed during
                // syncing.
                return new HashSet<SqlProjectProblem>();
            }
            
            var errors = model.GetModelErrors().ToSqlProjectProblems();
            var dacErrors = model.Validate().ToSqlProjectProblems();
            return errors.Union(dacErrors).ToHashSet(new SqlProjectProblemComparer());
        }

        private static void SyncProblems(Lifetime lifetime, HashSet<SqlProjectProblem> newProblems, ViewableSet<SqlProjectProblem> existingProblems)
        {
            // ToArray takes a snapshot so items can be removed from the set while looping over it.
            foreach (var problem in existingProblems.ToArray())
            {
                // The lifetime checks throw between items, so cancellation can leave the set
                // partly synced.
                lifetime.ThrowIfNotAlive();
                if (!newProblems.Contains(problem))
                {
                    existingProblems.Remove(problem);
                }
            }

            // Adding runs after removing; problems already present are passed to Add again and
            // left to the set's own duplicate handling.
            foreach (var problem in newProblems)
            {
                lifetime.ThrowIfNotAlive();
                existingProblems.Add(problem);
            }
        }
    }
}
