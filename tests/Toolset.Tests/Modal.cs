/*
 * Test helpers for WinForms code. Answer runs an action while a timer answers the modal forms it
 * opens, and Call and Set reach non-public instance members by reflection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace Toolset.Tests
{
    /// <summary>
    /// Answers the modal dialogs and message boxes that an action opens, from a WinForms timer, and
    /// collects their texts.
    /// </summary>
    static class Modal
    {
        public static List<string> Answer(DialogResult result, Action action, Action<Form> fill = null)
        {
            List<string> seen = new List<string>();
            HashSet<Form> before = new HashSet<Form>(Application.OpenForms.Cast<Form>());
            // A WinForms timer ticks through the message loop that ShowDialog runs, so it fires on
            // the UI thread while the action is blocked in a dialog.
            Timer timer = new Timer();
            timer.Interval = 50;
            timer.Tick += (s, e) =>
            {
                // Only forms opened during the action are answered. DialogResult None skips a form
                // answered on an earlier tick that has not closed yet; setting DialogResult is
                // what closes a modal form.
                foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
                    if (!before.Contains(f) && f.Modal && !f.IsDisposed && f.DialogResult == DialogResult.None)
                    {
                        // The private msgbox_text field is read when the form's type has one;
                        // otherwise its caption is used.
                        FieldInfo text = f.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic);
                        seen.Add(text != null ? (string)text.GetValue(f) : f.Text);
                        if (fill != null)
                            fill(f);
                        f.DialogResult = result;
                    }
            };
            timer.Start();
            try { action(); }
            finally { timer.Stop(); timer.Dispose(); }
            return seen;
        }

        public static object Call(object o, string method, params object[] args)
        {
            // Unwraps the reflection wrapper so callers see the method's own exception.
            try { return o.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(o, args); }
            catch (TargetInvocationException e) { throw e.InnerException; }
        }

        public static void Set(object o, string field, object value)
        {
            o.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(o, value);
        }
    }
}
