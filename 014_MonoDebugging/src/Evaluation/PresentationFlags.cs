/*
 * A comparable triple of presentation kind, statistics kind and refresh policy that tells how an
 * evaluation result or failure is displayed and counted. The static presets are the combinations
 * used by the evaluator exceptions, and equality compares the three values rather than references.
 */
using System;
using Mono.Debugging.Client.Values.Render;

namespace Mono.Debugging.Evaluation
{
    public class PresentationFlags : IEquatable<PresentationFlags>
    {
        public readonly PresentationKind PresentationKind;
        public readonly StatisticsKind StatisticsKind;
        public readonly Refresh Refresh;

        /// <summary>
        /// The presets differ only in their three values. For example, Exception and
        /// ExceptionAllowRefresh differ only in Refresh, and TargetInvokeDisabled and
        /// MethodDisabledToInvoke differ only in StatisticsKind.
        /// </summary>
        public static PresentationFlags Success = new(PresentationKind.Success, StatisticsKind.Success, Refresh.Disallow);
        public static PresentationFlags Exception = new(PresentationKind.FailedObject, StatisticsKind.ExceptionIsThrown, Refresh.Disallow);
        public static PresentationFlags ExceptionAllowRefresh = new(PresentationKind.FailedObject, StatisticsKind.ExceptionIsThrown, Refresh.AllowRefresh);
        public static PresentationFlags Error = new(PresentationKind.FailedObject, StatisticsKind.Error, Refresh.Disallow);
        public static PresentationFlags ErrorAllowRefresh = new(PresentationKind.FailedObject, StatisticsKind.Error, Refresh.AllowRefresh);
        public static PresentationFlags NotSupportedExpression = new(PresentationKind.FailedObject, StatisticsKind.NotSupported, Refresh.Disallow);
        public static PresentationFlags TargetInvokeDisabled = new(PresentationKind.InfoObject, StatisticsKind.TargetInvokeDisabled, Refresh.AllowRefresh);
        public static PresentationFlags MethodDisabledToInvoke = new(PresentationKind.InfoObject, StatisticsKind.MethodDisabledToInvoke, Refresh.AllowRefresh);
        public static PresentationFlags CrossThreadDependencyRejected = new(PresentationKind.FailedObject, StatisticsKind.CrossThreadDependencyRejected, Refresh.AllowForceRefresh);

        public PresentationFlags(PresentationKind presentationKind, StatisticsKind statisticsKind, Refresh refresh)
        {
            PresentationKind = presentationKind;
            StatisticsKind = statisticsKind;
            Refresh = refresh;
        }

        public bool Equals(PresentationFlags other)
        {
            if (ReferenceEquals(other, null))
                return false;

            if (ReferenceEquals(this, other))
                return true;

            // A new instance built with the same three values as a preset, such as Error, is equal
            // to that preset.
            return PresentationKind == other.PresentationKind && StatisticsKind == other.StatisticsKind && Refresh == other.Refresh;
        }

        public override bool Equals(object obj)
        {
            if (obj is null) return false;

            if (ReferenceEquals(this, obj)) return true;

            // Also requires the same runtime type before comparing the three values.
            return obj.GetType() == GetType() && Equals((PresentationFlags) obj);
        }

        public override int GetHashCode()
        {
            // Folds in the three values with the multiplier 397. If they were 1, 2 and 0, the
            // result would be ((397 ^ 2) * 397) ^ 0 = 399 * 397 = 158403.
            return (((int) PresentationKind * 397) ^ (int) StatisticsKind) * 397 ^ (int) Refresh;
        }

        public static bool operator ==(PresentationFlags left, PresentationFlags right)
        {
            // The static object.Equals returns true when both sides are null and false when only
            // one is; otherwise it calls the overridden Equals(object).
            return Equals(left, right);
        }

        public static bool operator !=(PresentationFlags left, PresentationFlags right)
        {
            return !Equals(left, right);
        }

        public override string ToString()
        {
            return $"{nameof(PresentationKind)}: {PresentationKind}, {nameof(StatisticsKind)}: {StatisticsKind}, {nameof(Refresh)}: {Refresh}";
        }
    }
}
