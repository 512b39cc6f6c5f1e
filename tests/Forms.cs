using System;
using System.Reflection;
using System.Windows.Forms;

using Xunit;

// Under Mono, libgdiplus crashes when two threads draw forms at once.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace W32416.Tests
{
    /// <summary>
    /// Reaches the forms' private fields and handlers, and closes the modal dialogs they open.
    /// </summary>
    static class Forms
    {
        const BindingFlags Any = BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static;

        public static T Field<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, Any).GetValue(owner);
        }

        public static void Handler(object owner, string name)
        {
            owner.GetType().GetMethod(name, Any).Invoke(owner, new object[] { null, EventArgs.Empty });
        }

        /// <summary>
        /// Runs open, which shows a modal dialog, and closes the first shown form that fits;
        /// returns it, or fails when none came up.
        /// </summary>
        public static Form CloseDialog(Action open, Func<Form, bool> fits)
        {
            Form shown = null;
            Timer timer = new Timer();
            timer.Interval = 100;
            timer.Tick += delegate
            {
                foreach (Form form in Application.OpenForms)
                {
                    if (form.Visible && fits(form))
                    {
                        timer.Stop();
                        shown = form;
                        form.Close();
                        return;
                    }
                }
            };
            timer.Start();
            try { open(); }
            finally { timer.Dispose(); }
            Assert.NotNull(shown);
            return shown;
        }
    }
}
