using System;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace RenreTor.Tests
{
    /// <summary>
    /// Starts the editor as GUILauncher does (a new OBLENOR at a licence level, shown) and reaches
    /// the form's private members the way its menus and buttons do.
    /// </summary>
    public static class EditorHost
    {
        /// <summary>
        /// Private and static members too, as the form's handlers are private.
        /// </summary>
        const BindingFlags All = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;

        /// <summary>The editor shown at the given licence level, with its Load handler run.</summary>
        public static OBLENOR Start(int level = 3)
        {
            OBLENOR form = new OBLENOR();
            // Level is set before Show, which raises Load.
            form.Level = level;
            form.Show();
            // Lets the messages that Show posts run before the test goes on.
            Application.DoEvents();
            return form;
        }

        /// <summary>Calls a method of the object by name, private or not.</summary>
        public static object Call(object target, string name, params object[] args)
        {
            // The first method with this name and number of arguments wins; overloads with the
            // same count are not told apart.
            foreach (MethodInfo m in target.GetType().GetMethods(All))
                if (m.Name == name && m.GetParameters().Length == args.Length)
                    return m.Invoke(target, args);
            throw new MissingMethodException(target.GetType().Name, name);
        }

        /// <summary>A field or property of the object by name, private or not.</summary>
        public static T Get<T>(object target, string name)
        {
            // Base types are searched too, since a base type's private members are not found
            // through the derived type.
            for (Type t = target.GetType(); t != null; t = t.BaseType)
            {
                // Each type is searched for its own members first, so a derived member hides a
                // base one of the same name.
                FieldInfo f = t.GetField(name, All | BindingFlags.DeclaredOnly);
                if (f != null) return (T)f.GetValue(target);
                PropertyInfo p = t.GetProperty(name, All | BindingFlags.DeclaredOnly);
                if (p != null) return (T)p.GetValue(target, null);
            }
            throw new MissingMemberException(target.GetType().Name, name);
        }
    }
}
