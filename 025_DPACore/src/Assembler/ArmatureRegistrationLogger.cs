/*
 * Records, for each concrete runtime type that Armature builds, the set of unit types it was
 * requested as. GetSequenceMatcher binds the private build action to the given build stage inside
 * an IfFirstUnit pattern over TypeMatcher. That action's PostProcess adds an entry after each
 * build that produced a value. Both ForInstantiatedTypesUnderLock overloads hand the shared
 * dictionary to a callback while holding the lock PostProcess takes, so the dictionary is guarded
 * only while the callback runs.
 */
using Armature.Core;
using Armature.Core.Sdk;

namespace DPA.Core.Assembler;

public class ArmatureRegistrationLogger
{
  private readonly CreatedClassLogger myLogger = new CreatedClassLogger();

  public void ForInstantiatedTypesUnderLock(Action<Dictionary<Type, HashSet<Type>>> action)
  {
    myLogger.ForInstantiatedTypesUnderLock(action);
  }

  public T ForInstantiatedTypesUnderLock<T>(Func<Dictionary<Type, HashSet<Type>>, T> func)
  {
    return myLogger.ForInstantiatedTypesUnderLock(func);
  }

  public IBuildChainPattern GetSequenceMatcher(object buildStage)
  {
    return new IfFirstUnit(TypeMatcher.Instance)
      .UseBuildAction(myLogger, buildStage);
  }

  private class CreatedClassLogger : IBuildAction
  {
    private readonly Dictionary<Type, HashSet<Type>> myUsedTypes = new Dictionary<Type, HashSet<Type>>();

    public void Process(IBuildSession buildSession)
    {
    }

    public void ForInstantiatedTypesUnderLock(Action<Dictionary<Type, HashSet<Type>>> action)
    {
      lock (myUsedTypes)
        action(myUsedTypes);
    }

    public T ForInstantiatedTypesUnderLock<T>(Func<Dictionary<Type, HashSet<Type>>, T> func)
    {
      lock (myUsedTypes)
        return func(myUsedTypes);
    }

    public void PostProcess(IBuildSession buildSession)
    {
      var buildResult = buildSession.BuildResult;
      // Builds that produced no value are not recorded.
      if (!buildResult.HasValue)
        return;
      var instanceType = buildResult.Value.GetType();
      var definedType = buildSession.BuildChain.TargetUnit.GetUnitTypeSafe();

      lock (myUsedTypes)
      {
        // A new instance type gets a fresh set; for a repeat, the defined type is added to the
        // existing set, where duplicates collapse.
        if (!myUsedTypes.TryGetValue(instanceType, out var set))
        {
          myUsedTypes.Add(instanceType, new HashSet<Type> { definedType });
        }
        else
          set.Add(definedType);
      }
    }
  }

  private record TypeMatcher : IUnitPattern
  {
    private TypeMatcher()
    {
    }

    public static readonly IUnitPattern Instance = new TypeMatcher();

    public bool Matches(UnitId unitInfo)
    {
      // Accepts units whose Kind is a Type, unless their Tag is a SpecialTag.
      return unitInfo.Kind is Type && !(unitInfo.Tag is SpecialTag);
    }
  }
}
