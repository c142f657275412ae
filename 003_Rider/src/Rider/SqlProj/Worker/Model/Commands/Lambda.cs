/*
 * A model command that runs a plain action when executed and leaves the model untouched; its
 * lifetime is only stored and exposed, not checked here.
 */
#nullable enable

using System;
using JetBrains.Lifetimes;
using Microsoft.SqlServer.Dac.Model;

namespace Rider.Sqlproj.Worker.Model.Commands
{
    public class Lambda : ISqlModelCommand
    {
        private readonly Action _action;

        public Lambda(Lifetime lifetime, Action action)
        {
            _action = action;
            Lifetime = lifetime;
        }

        public Lifetime Lifetime { get; }

        public void Execute(ref TSqlModel? model)
        {
            _action.Invoke();
        }
    }
}
