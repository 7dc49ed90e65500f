using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;

namespace Autodesk.Buzzsaw.BzLocation.Tests
{
    /// <summary>
    /// test.runsettings gives the tests a HOME of their own, so the registry (Mono keeps it under
    /// $HOME/.mono) and user.dat are theirs to clear.
    /// </summary>
    static class TestEnv
    {
        public static void Reset()
        {
            Registry.CurrentUser.DeleteSubKeyTree(@"Software\Autodesk", false);
            string userDatFolder = Path.Combine(Environment.GetEnvironmentVariable("XDG_CONFIG_HOME"), "ProjectPoint");
            if (Directory.Exists(userDatFolder))
                Directory.Delete(userDatFolder, true);
            Environment.SetEnvironmentVariable("BZLOCATION_SITES", null);
        }

        /// <summary>
        /// A site folder for the service stand-in, under a fresh root that BZLOCATION_SITES names.
        /// </summary>
        public static string MakeSite(string host, string site, string user, string password)
        {
            string root = Path.Combine(Path.GetTempPath(), "bzlocation-sites-" + Guid.NewGuid().ToString("N"));
            string folder = Path.Combine(root, host, site);
            Directory.CreateDirectory(Path.Combine(folder, "Project"));
            File.WriteAllText(Path.Combine(folder, ".users"), user + ":" + password + "\n");
            File.WriteAllText(Path.Combine(folder, "Project", ".type"), "buzzsaw.objects.project");
            Environment.SetEnvironmentVariable("BZLOCATION_SITES", root);
            return folder;
        }

        public static T Get<T>(object owner, string field)
        {
            return (T)owner.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(owner);
        }

        public static object Call(object owner, string method, params object[] args)
        {
            return owner.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(owner, args);
        }

        public static void Click(Form form, string button)
        {
            Get<Button>(form, button).PerformClick();
        }

        public static void WaitFor(Func<bool> condition)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (!condition())
            {
                if (watch.ElapsedMilliseconds > 10000)
                    throw new TimeoutException();
                Application.DoEvents();
                Thread.Sleep(20);
            }
        }
    }

    /// <summary>
    /// Plays the user's part in the dialogs a test opens: each step runs, from a timer on the
    /// test's thread, on the next form that shows. Message boxes are answered and their texts kept.
    /// A step that fails, or a dialog left waiting, closes every open form; Done reports it.
    /// </summary>
    class DialogScript : IDisposable
    {
        private readonly Queue<Action<Form>> _steps = new Queue<Action<Form>>();
        private readonly System.Windows.Forms.Timer _timer = new System.Windows.Forms.Timer();
        private readonly Stopwatch _sinceStep = Stopwatch.StartNew();
        private readonly HashSet<Form> _running = new HashSet<Form>();
        private Form _lastForm;
        private Exception _error;

        public readonly List<string> Messages = new List<string>();

        public DialogScript(params Action<Form>[] steps)
        {
            Add(steps);
            _timer.Interval = 50;
            _timer.Tick += _Tick;
            _timer.Start();
        }

        public void Add(params Action<Form>[] steps)
        {
            foreach (Action<Form> step in steps)
                _steps.Enqueue(step);
        }

        /// <summary>
        /// A step that answers a message box, keeping its text.
        /// </summary>
        public Action<Form> Answer(DialogResult answer)
        {
            return form =>
            {
                Messages.Add(TestEnv.Get<string>(form, "msgbox_text"));
                form.DialogResult = answer;
            };
        }

        public void Done()
        {
            if (_error != null)
                throw new Exception("A dialog step failed", _error);
            if (_steps.Count > 0)
                throw new Exception(_steps.Count + " dialog steps did not run");
        }

        private void _Tick(object sender, EventArgs e)
        {
            if (Application.OpenForms.Count == 0)
                return;
            Form form = Application.OpenForms[Application.OpenForms.Count - 1];
            if (_sinceStep.ElapsedMilliseconds > 20000)
            {
                _Fail(new TimeoutException("No step for " + form.GetType().Name));
                return;
            }
            if (_steps.Count == 0 || form == _lastForm || _running.Contains(form) || !form.Visible)
                return;
            // A step may open a nested dialog, whose own step runs from this timer meanwhile, and
            // the form under it gets no other step until its own returns. Mono holds a timer's
            // ticks while its handler runs, so the step runs after this one returns.
            _lastForm = form;
            _sinceStep.Restart();
            Action<Form> step = _steps.Dequeue();
            form.BeginInvoke((MethodInvoker)delegate
            {
                _running.Add(form);
                try
                {
                    step(form);
                }
                catch (Exception ex)
                {
                    _Fail(ex);
                }
                _running.Remove(form);
            });
        }

        private void _Fail(Exception ex)
        {
            if (_error == null)
                _error = ex;
            _steps.Clear();
            for (int i = Application.OpenForms.Count - 1; i >= 0; i--)
                Application.OpenForms[i].DialogResult = DialogResult.Cancel;
        }

        public void Dispose()
        {
            _timer.Dispose();
        }
    }
}
