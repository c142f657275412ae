using System;
using System.ComponentModel;
using LanraRio.Wpf.XamlReloader.Matching;
using LanraRio.Wpf.XamlReloader.Parsing;
using LanraRio.Wpf.XamlReloader.Parsing.Helpers;

namespace LanraRio.Wpf.XamlReloader.Execution.Actions.Elements;

internal record CreateInstanceAction(
    ElementKey Key,
    XamlTypeRef TypeRef
) : IReloadAction
{
    public void Execute(ExecutionContext context)
    {
        // The type needs a public parameterless constructor; Activator throws otherwise.
        var instance = (WpfObject)Activator.CreateInstance(TypeRef.Resolve());

        // track the creation of the instance
        XamlOriginTracker.Register(instance);
    
        // Invoke ISupportInitialize if applicable so things like BitmapImage work correctly
        if (instance is ISupportInitialize sup)
            sup.BeginInit();

        // Stored under its key so later steps can find the new instance.
        context.Live[Key] = instance;
    }
}
