using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace CreateCompany.Tests
{
    /// <summary>
    /// Reaches the forms' private members, switches the stand-in installation of the accounting
    /// system, and answers the dialogs and message boxes a job opens.
    /// </summary>
    static class TestSupport
    {
        private const BindingFlags AnyMember = BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static;

        public static readonly string RepoRoot = FindRepoRoot();

        public static T Get<T>(object target, string name)
        {
            return (T)target.GetType().GetField(name, AnyMember).GetValue(target);
        }

        public static void Set(object target, string name, object value)
        {
            target.GetType().GetField(name, AnyMember).SetValue(target, value);
        }

        public static object Call(object target, string name, params object[] args)
        {
            var type = target as Type ?? target.GetType();
            return type.GetMethod(name, AnyMember).Invoke(target is Type ? null : target, args);
        }

        /// <summary>
        /// Writes the installation with stubs/Sage300: "vault" (2017 or newer), "old" (org table in
        /// a fresh copy of the shared data folder) or "none" (no installation).
        /// </summary>
        public static void Install(string kind)
        {
            using (var script = Process.Start(new ProcessStartInfo("bash", "stubs/Sage300/install.sh " + kind)
                                              { WorkingDirectory = RepoRoot, UseShellExecute = false, RedirectStandardOutput = true }))
            {
                script.StandardOutput.ReadToEnd();
                script.WaitForExit();
                Assert.Equal(0, script.ExitCode);
            }
        }

        /// <summary>
        /// Runs the action while a WinForms timer answers each form it opens: a message box has its
        /// text recorded and is closed (No where it asks Yes or No); any other new modal form is handed to
        /// the handler, again on each tick until it closes. Returns the message boxes' texts.
        /// </summary>
        public static List<string> WithDialogs(Action action, Action<Form> handler = null)
        {
            var messages = new List<string>();
            var before = Application.OpenForms.Cast<Form>().ToList();
            var busy = false;
            using (var timer = new Timer { Interval = 50 })
            {
                timer.Tick += (sender, e) =>
                {
                    foreach (var form in Application.OpenForms.Cast<Form>().ToList())
                    {
                        if (before.Contains(form) || !form.Modal || !form.Visible || form.IsDisposed)
                            continue;
                        var text = form.GetType().GetField("msgbox_text", AnyMember);
                        if (text != null)
                        {
                            messages.Add((string)text.GetValue(form));
                            var buttons = (MessageBoxButtons)form.GetType().GetField("msgbox_buttons", AnyMember).GetValue(form);
                            form.DialogResult = buttons == MessageBoxButtons.YesNo ? DialogResult.No : DialogResult.OK;
                        }
                        else if (!busy && handler != null)
                        {
                            // Posted, so that a message box the handler opens gets this timer's ticks.
                            busy = true;
                            form.BeginInvoke(new Action(() =>
                            {
                                handler(form);
                                busy = false;
                            }));
                        }
                    }
                };
                timer.Start();
                action();
            }
            return messages;
        }

        private static string FindRepoRoot()
        {
            var folder = Path.GetDirectoryName(typeof(TestSupport).Assembly.Location);
            while (!File.Exists(Path.Combine(folder, "CreateCompany.sln")))
                folder = Path.GetDirectoryName(folder);
            return folder;
        }
    }
}
