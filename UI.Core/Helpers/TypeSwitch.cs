/*
 * Emulates a switch on an object's runtime type: callers build an ordered list of cases with Case
 * and Default, and Do runs the first case that is a default or whose target type matches exactly.
 * Action cases are meant for the void Do, and function cases for the one that returns a value.
 */
using System;

namespace UI.Core.Helpers
{
    static class TypeSwitch
    {
        public class CaseInfo
        {
            public bool IsDefault { get; set; }
            public Type Target { get; set; }
            public Action<object> Action { get; set; }
            public Func<object, object> Function { get; set; }
        }

        public static void Do(object source, params CaseInfo[] cases)
        {
            // GetType throws on a null source, and matching compares exact types, so a subclass
            // instance does not hit a case for its base class.
            Type type = source.GetType();
            foreach (var entry in cases)
            {
                // Cases are tried in order and the first hit wins, so a Default placed before
                // other cases hides them.
                if (entry.IsDefault || type == entry.Target)
                {
                    entry.Action(source);
                    break;
                }
            }
        }

        public static K Do<T, K>(T source, params CaseInfo[] cases)
        {
            Type type = source.GetType();
            foreach (var entry in cases)
            {
                if (entry.IsDefault || type == entry.Target)
                {
                    // The case boxes its result to object, and it is cast back to K here.
                    return (K)entry.Function(source);
                }
            }
            // No case matched and there is no default: this yields null for reference types and
            // zero for value types.
            return default(K);
        }

        public static CaseInfo Case<T>(Action action)
        {
            return new CaseInfo() { Action = x => action(), Target = typeof(T) };
        }

        public static CaseInfo Case<T>(Action<T> action)
        {
            // This cast runs only after Do has found an exact match on typeof(T).
            return new CaseInfo() { Action = x => action((T)x), Target = typeof(T) };
        }

        public static CaseInfo Default(Action action)
        {
            return new CaseInfo() { Action = x => action(), IsDefault = true };
        }

        public static CaseInfo Case<T, K>(Func<K> func)
        {
            return new CaseInfo() { Function = x => func(), Target = typeof(T) };
        }

        public static CaseInfo Case<T, K>(Func<T, K> func)
        {
            return new CaseInfo() { Function = x => func((T)x), Target = typeof(T) };
        }

        public static CaseInfo Default<K>(Func<K> func)
        {
            return new CaseInfo() { Function = x => func(), IsDefault = true };
        }
    }
}
