using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;
using BrataVex.Actions.Runtime;
using BrataVex.Shared.Runtime;
using BrataVex.Shared.Runtime.Compiler;
using NUnit.Framework;

namespace Tests
{
    /// <summary>Lays out the job's drive C: as the working folder, with the host stand-ins on PATH and every host at 127.0.0.1.</summary>
    [SetUpFixture]
    public class Machine
    {
        public static string Hosts;

        [OneTimeSetUp]
        public void LayOut()
        {
            string root = TestContext.CurrentContext.TestDirectory;
            while (!Directory.Exists(Path.Combine(root, "stubs")))
                root = Path.GetDirectoryName(root);
            Hosts = Path.Combine(root, "stubs", "hosts");
            Environment.CurrentDirectory = Directory.CreateDirectory(Path.Combine(TestContext.CurrentContext.TestDirectory, "drive")).FullName;
            Environment.SetEnvironmentVariable("PATH", Hosts + ":" + Environment.GetEnvironmentVariable("PATH"));
            Environment.SetEnvironmentVariable("JOB_RUNTIME_HOST", "127.0.0.1");
            Restore();
        }

        /// <summary>Lays the drive out again, with the files that a test took away.</summary>
        public static void Restore()
        {
            Run(Path.Combine(Hosts, "layout"), ".");
        }

        [OneTimeTearDown]
        public static void CloseTools()
        {
            foreach (string image in new[] { "putty.exe", "proxifier.exe" })
                Run("Taskkill", "/IM " + image + " /F");
        }

        private static void Run(string program, string arguments)
        {
            using (Process process = Process.Start(new ProcessStartInfo(program, arguments) { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true }))
            {
                process.StandardError.ReadToEndAsync();
                process.StandardOutput.ReadToEnd();
                process.WaitForExit();
            }
        }

        /// <summary>The FTP status stand-in on 127.0.0.1:21 with the given password.</summary>
        public static Process StartFtp(string password)
        {
            Process server = Process.Start(new ProcessStartInfo(Path.Combine(Hosts, "ftp-status-server"), password + " .") { UseShellExecute = false, RedirectStandardError = true });
            server.ErrorDataReceived += delegate { };
            server.BeginErrorReadLine();
            Driver.WaitFor(() => { try { using (new TcpClient("127.0.0.1", 21)) return true; } catch (SocketException) { return false; } });
            return server;
        }
    }

    /// <summary>Answers the program's windows as a user would.</summary>
    public static class Driver
    {
        public static void WaitFor(Func<bool> condition, int seconds = 40)
        {
            for (DateTime until = DateTime.Now.AddSeconds(seconds); !condition(); Thread.Sleep(100))
                if (DateTime.Now > until)
                    Assert.Fail("Waited " + seconds + " s in vain.");
        }

        public static Form Window(string title)
        {
            Form window = null;
            WaitFor(() => (window = Find(title)) != null);
            return window;
        }

        public static Form Find(string title)
        {
            lock (Application.OpenForms)
                return Application.OpenForms.Cast<Form>().FirstOrDefault(form => form.Text.EndsWith(title) && form.Visible && form.IsHandleCreated && !form.IsDisposed && !(form is FormContainerOfExeJob));
        }

        private static T On<T>(Form window, Func<IEnumerable<Control>, T> action)
        {
            return (T)window.Invoke(new Func<T>(() => action(All(window))));
        }

        private static IEnumerable<Control> All(Control parent)
        {
            return parent.Controls.Cast<Control>().SelectMany(child => new[] { child }.Concat(All(child)));
        }

        public static void Press(Form window, string button)
        {
            On(window, controls => { controls.OfType<Button>().First(b => b.Text == button).PerformClick(); return 0; });
        }

        public static string Text(Form window)
        {
            return On(window, controls => string.Join("\n", controls.OfType<Label>().Select(label => label.Text)));
        }

        public static void Type(Form window, string text)
        {
            On(window, controls => controls.OfType<TextBox>().Single().Text = text);
        }

        public static string[] Items(Form window)
        {
            return On(window, controls => controls.OfType<ListBox>().Single().Items.Cast<string>().ToArray());
        }

        public static void Choose(Form window, string start)
        {
            On(window, controls => controls.OfType<ListBox>().Single().SelectedItem = Items(window).First(item => item.StartsWith(start)));
            Press(window, "OK");
        }

        /// <summary>Starts the program at its entry point and hands back its exit code once it has exited.</summary>
        public static int RunProgram(Action<Form> withNotifier)
        {
            Environment.ExitCode = 99;
            Thread program = new Thread(() => AppDomain.CurrentDomain.ExecuteAssembly(typeof(FormContainerOfExeJob).Assembly.Location, new string[0]));
            program.SetApartmentState(ApartmentState.STA);
            program.Start();
            withNotifier(Window("Redutor"));
            Assert.That(program.Join(30000), "The program did not exit.");
            int exitCode = Environment.ExitCode;
            Environment.ExitCode = 0;
            return exitCode;
        }
    }

    /// <summary>MyJob.Execute on a job thread, followed up to its password prompt.</summary>
    public sealed class JobRun : IDisposable
    {
        public readonly MyJob Job = new MyJob();
        public readonly List<string> Steps = new List<string>();
        public RunResult Result;
        private readonly ManualResetEvent _Completed = new ManualResetEvent(false);
        private readonly Thread _Thread;

        public JobRun()
        {
            Job.EnteringStep += (function, step, action, isWait) => { lock (Steps) Steps.Add(function + " " + step); };
            Job.JobCompleted += result => { Result = result; _Completed.Set(); };
            _Thread = new Thread(Job.Execute);
            _Thread.SetApartmentState(ApartmentState.STA);
            _Thread.Start();
            Prompt = Driver.Window("INFORMACOES");
        }

        public Form Prompt { get; private set; }

        public bool Entered(string function, int step)
        {
            lock (Steps)
                return Steps.Contains(function + " " + step);
        }

        public string Variable(string name)
        {
            return (string)Job.JobVariables[name];
        }

        /// <summary>Types what the job saved in its password file, as a user of this machine would.</summary>
        public void PassGate()
        {
            Driver.Type(Prompt, File.ReadAllText(@"C:\gg\pwd\senha.txt"));
            Driver.Press(Prompt, "OK");
        }

        /// <summary>Runs a job function from the table that Execute filled, on a thread of its own.</summary>
        public static Thread Call(string function)
        {
            Thread call = new Thread(() =>
            {
                try { CompiledJob.JobFunctionsTable[function](false); }
                catch (JobStoppedAbruptlyException) { }
            });
            call.Start();
            return call;
        }

        /// <summary>Calls the function as above, presses OK on the dialog that it shows and waits for it to return.</summary>
        public static void Call(string function, string dialog)
        {
            Thread call = Call(function);
            Driver.Press(Driver.Window(dialog), "OK");
            Assert.That(call.Join(20000), function + " did not return.");
        }

        public RunResult End()
        {
            Form prompt = Driver.Find("INFORMACOES");
            if (prompt != null)
                Driver.Press(prompt, "Cancel");
            Assert.That(_Completed.WaitOne(60000) && _Thread.Join(60000), "The job did not end.");
            return Result;
        }

        public void Dispose()
        {
            End();
        }
    }
}
