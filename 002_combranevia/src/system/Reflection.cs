/*
 * Reads and writes fields or properties, and calls methods, by member name. Each lookup tries a
 * field first and falls back to a property of the same name. Getters return default(T) and setters
 * return false when neither exists. Overloads that take an object use its runtime type, or the
 * Type itself when the object is a Type; generic overloads use the compile-time type parameter
 * instead.
 */
using System;
using System.Reflection;

namespace com.branevia.system
{
    public class Reflection
    {
        /// <summary>
        /// Covers public and non-public, static and instance members. FlattenHierarchy adds the
        /// public and protected statics of base classes, while private members declared in a base
        /// class stay unseen.
        /// </summary>
        private static BindingFlags flag = BindingFlags.Public | BindingFlags.Static 
                                         | BindingFlags.Instance | BindingFlags.NonPublic
                                         | BindingFlags.FlattenHierarchy;

        public static T GetValue<T>(object p_target, string p_name)
        {
            // A Type target is also passed on as the target object, so it reaches static members
            // only.
            Type t = (p_target is Type ? ((Type) p_target) : p_target.GetType());
            FieldInfo f = t.GetField(p_name, flag);

            // The (T) cast unboxes, so the type must match exactly: reading an int field as float
            // throws InvalidCastException.
            if(f != null)
                return (T) f.GetValue(p_target);
            else
            {
                PropertyInfo p = t.GetProperty(p_name, flag);
                if(p != null)
                    return (T) p.GetValue(p_target, null);
            }
            
            return default(T);
        }

        /// <summary>
        /// Looks up members on U and not on the runtime type, so a subclass passed as its base type
        /// shows only the base's members.
        /// </summary>
        public static T GetValue<T,U>(U p_target, string p_name)
        {
            Type t = typeof(U);
            FieldInfo f = t.GetField(p_name, flag);

            if(f != null)
                return (T) f.GetValue(p_target);
            else
            {
                PropertyInfo p = t.GetProperty(p_name, flag);
                if(p != null)
                    return (T) p.GetValue(p_target, null);
            }
            
            return default(T);
        }

        /// <summary>
        /// Reaches static members of U only; the Type passed as the target is ignored for statics.
        /// </summary>
        public static T GetValue<T,U>(string p_name)
        {
            Type t = typeof(U);
            FieldInfo f = t.GetField(p_name, flag);

            if(f != null)
                return (T) f.GetValue(t);
            else
            {
                PropertyInfo p = t.GetProperty(p_name, flag);
                if(p != null)
                    return (T) p.GetValue(t, null);
            }
            
            return default(T);
        }

        public static bool SetValue(object p_target, string p_name, object p_value)
        {
            Type t = (p_target is Type ? ((Type) p_target) : p_target.GetType());
            FieldInfo f = t.GetField(p_name, flag);
            
            if(f != null)
            {
                f.SetValue(p_target, p_value);
                return true;
            }
            else
            {
                PropertyInfo p = t.GetProperty(p_name, flag);
                if(p != null)
                {
                    p.SetValue(p_target, p_value, null);
                    return true;
                }
            }

            return false;
        }

        public static bool SetValue<T>(object p_target, string p_name, T p_value)
        {
            Type t = (p_target is Type ? ((Type) p_target) : p_target.GetType());
            FieldInfo f = t.GetField(p_name, flag);
     
            if(f != null)
            {
                f.SetValue(p_target, p_value);
                return true;
            }
            else
            {
                PropertyInfo p = t.GetProperty(p_name, flag);
                if(p != null)
                {
                    p.SetValue(p_target, p_value, null);
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// When T is a struct, the target is boxed into a copy, so the caller's variable is not
        /// changed.
        /// </summary>
        public static bool SetValue<T, U>(T p_target, string p_name, U p_value)
        {
            Type t = typeof(T);
            FieldInfo f = t.GetField(p_name, flag);
     
            if(f != null)
            {
                f.SetValue(p_target, p_value);
                return true;
            }
            else
            {
                PropertyInfo p = t.GetProperty(p_name, flag);
                if(p != null)
                {
                    p.SetValue(p_target, p_value, null);
                    return true;
                }
            }

            return false;
        }

        public static bool SetValue<T, U>(string p_name, U p_value)
        {
            Type t = typeof(T);
            FieldInfo f = t.GetField(p_name, flag);
     
            if(f != null)
            {
                f.SetValue(t, p_value);
                return true;
            }
            else
            {
                PropertyInfo p = t.GetProperty(p_name, flag);
                if(p != null)
                {
                    p.SetValue(t, p_value, null);
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// GetMethod by name alone throws AmbiguousMatchException when the name is overloaded, so
        /// the name must match exactly one method. The call's result comes back boxed, or null for
        /// a void method.
        /// </summary>
        public static object Invoke(object p_target, string p_name, params object[] p_args)
        {
            Type t = (p_target is Type ? ((Type) p_target) : p_target.GetType());
            MethodInfo m = t.GetMethod(p_name, flag);

            return m.Invoke(p_target, p_args);
        }

        public static object Invoke<T>(T p_target, string p_name, params object[] p_args)
        {
            Type t = typeof(T);
            MethodInfo m = t.GetMethod(p_name, flag);

            return m.Invoke(p_target, p_args);
        }
    }
}
