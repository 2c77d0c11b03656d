using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using BrataVex.Shared.Runtime;
using BrataVex.Shared.Runtime.Variants;
using NUnit.Framework;

namespace Tests
{
    /// <summary>One test a job of the program, then the branches that the jobs rest on.</summary>
    [NonParallelizable]
    public class JobTests
    {
        [TearDown]
        public void CloseTools()
        {
            Machine.CloseTools();
            Driver.WaitFor(() => Application.OpenForms.Count == 0);
        }

        [Test]
        public void ProgramRunsTheJobAndExitsWithItsExitCodeOnceTheNotifierIsClosed()
        {
            int exitCode = Driver.RunProgram(notifier =>
            {
                Driver.Press(Driver.Window("INFORMACOES"), "Cancel");
                Driver.WaitFor(() => Driver.Text(notifier).Contains("Completed"));
                Driver.Press(notifier, "Close");
            });
            Assert.That(exitCode, Is.EqualTo(0));
        }

        [Test]
        public void PasswordGateFallsBackToASavedRandomPasswordAsksAgainWhenWrongAndEndsOnCancel()
        {
            File.Delete(@"C:\gg\pwd\senha.txt");
            Process putty = Process.Start(new ProcessStartInfo(@"C:\gg\putty.exe") { UseShellExecute = false });
            using (JobRun run = new JobRun())
            {
                Assert.That(File.ReadAllText(@"C:\gg\pwd\senha.txt"), Does.Match("^[A-Za-z0-9]{6,8}$"));
                Assert.That(Driver.Text(run.Prompt), Does.StartWith(File.ReadAllText(@"C:\gg\info.txt")).And.Contain("Favor informar a senha:"));
                Driver.Type(run.Prompt, "wrong");
                Driver.Press(run.Prompt, "OK");
                Form incorrect = Driver.Window("ERROR");
                Assert.That(Driver.Text(incorrect), Is.EqualTo("SENHA INCORRETA!"));
                Driver.Press(incorrect, "OK");
                Driver.Press(Driver.Window("INFORMACOES"), "Cancel");
                Assert.That(run.End().RunStatus, Is.EqualTo(RunStatus.Succeeded));
                Assert.That(BrataVex.Actions.Runtime.CompiledJob.ExitCode, Is.EqualTo(0));
                Assert.That(putty.WaitForExit(5000), "Cancel did not close putty.");
            }
        }

        [Test]
        public void ServerListShowsTheFourRoundTripTimesAndCancelEndsTheJob()
        {
            using (JobRun run = new JobRun())
            {
                run.PassGate();
                Form list = Driver.Window("Servidores");
                Assert.That(Driver.Items(list), Is.EqualTo(new[] { "NY", "LA", "DA", "JEDI" }).Using<string, string>((item, server) => Regex.IsMatch(item, "^" + server + @" \(Ping: \d+\)$")));
                Driver.Press(list, "Cancel");
                Assert.That(run.End().RunStatus, Is.EqualTo(RunStatus.Succeeded));
                Assert.That(run.Entered("Main", 13) && !run.Entered("Main", 16));
            }
        }

        [Test]
        public void TunnelStartsPuttyWithTheServersSessionAndShowsSuccess()
        {
            File.Delete("C:/gg/putty.exe.args");
            Process ftp = Machine.StartFtp("PASSWORD_PLACEHOLDER");
            try
            {
                using (JobRun run = new JobRun())
                {
                    JobRun.Call("LA", "Sucesso!");
                    Assert.That(File.ReadAllText("C:/gg/putty.exe.args"), Is.EqualTo("-load LA -l l2 -pw PASSWORD_PLACEHOLDER"));
                    Assert.That(Process.GetProcessesByName("putty"), Is.Not.Empty);
                    Assert.That(run.Entered("LA", 12) && !run.Entered("NY", 1));
                }
            }
            finally
            {
                ftp.Kill();
                ftp.WaitForExit();
            }
        }

        [TestCase("another-password", "ID INVALIDO", "1", TestName = "ServerStatusShowsMaintenanceWhenTheFtpLoginFails")]
        [TestCase(null, "ERRO", "2", TestName = "ServerStatusShowsOffLineWhenTheFtpServerCannotBeReached")]
        public void ServerStatus(string ftpPassword, string dialog, string update)
        {
            File.Delete("C:/gg/putty.exe.args");
            Process ftp = ftpPassword == null ? null : Machine.StartFtp(ftpPassword);
            try
            {
                using (JobRun run = new JobRun())
                {
                    JobRun.Call("NY", dialog);
                    Assert.That(run.Variable("update"), Is.EqualTo(update));
                    Assert.That(run.Variable("restart"), Is.EqualTo("1"));
                    Assert.That(run.Entered("TESTSERV", 1) && !run.Entered("NY", 18) && !File.Exists("C:/gg/putty.exe.args"));
                }
            }
            finally
            {
                ftp?.Kill();
                ftp?.WaitForExit();
            }
        }

        [Test]
        public void ProxyClientStartsTheChosenProxifierAndCancelEndsTheJob()
        {
            using (JobRun run = new JobRun())
            {
                var call = JobRun.Call("Proxifier");
                Driver.Choose(Driver.Window("ATENÇÃO"), "64");
                Driver.Press(Driver.Window("Trabalhos Terminados!"), "OK");
                Assert.That(call.Join(20000));
                Assert.That(Process.GetProcessesByName("Proxifier"), Is.Not.Empty);
                Assert.That(File.Exists("C:/Program Files (x86)/Proxifier/Proxifier.exe.args"));

                call = JobRun.Call("Proxifier");
                Driver.Press(Driver.Window("ATENÇÃO"), "Cancel");
                Assert.That(call.Join(20000));
                Assert.That(run.Result.RunStatus, Is.EqualTo(RunStatus.Succeeded));
                Assert.That(Process.GetProcessesByName("Proxifier"), Is.Empty);
            }
        }

        [Test]
        public void NotifierStopReportsTheJobCanceledByTheUser()
        {
            int exitCode = Driver.RunProgram(notifier =>
            {
                Driver.Window("INFORMACOES");
                Driver.Press(notifier, "Stop");
                Driver.WaitFor(() => Driver.Text(notifier).Contains("Canceled by the user at SENHA, step 17"));
                Assert.That(Driver.Find("INFORMACOES"), Is.Null);
                Driver.Press(notifier, "Close");
            });
            Assert.That(exitCode, Is.EqualTo(0));
        }

        [Test]
        public void RethrownActionErrorEndsTheJobFailedWithAReport()
        {
            File.Delete(@"C:\gg\info.txt");
            try
            {
                int exitCode = Driver.RunProgram(notifier =>
                {
                    Driver.Press(Driver.Window("failed to complete"), "OK");
                    Driver.WaitFor(() => Driver.Text(notifier).Contains("Failed at SENHA, step 14: The file 'C:\\gg\\info.txt' was not found."));
                    Driver.Press(notifier, "Close");
                });
                Assert.That(exitCode, Is.EqualTo(1));
            }
            finally
            {
                Machine.Restore();
            }
        }

        [Test]
        public void MainRunsTheFunctionOfTheChosenServer()
        {
            using (JobRun run = new JobRun())
            {
                run.PassGate();
                Driver.Choose(Driver.Window("Servidores"), "DA");
                Driver.Press(Driver.Window("ERRO"), "OK");
                Driver.Press(Driver.Window("ATENÇÃO"), "Cancel");
                run.End();
                string[] functions = run.Steps.Select(step => step.Split(' ')[0]).Distinct().ToArray();
                Assert.That(functions, Does.Contain("DA").And.No.AnyOf("NY", "JEDI", "LA"));
            }
        }

        [Test]
        public void MissingPuttySetsRestartAndOpensNoConnection()
        {
            File.Delete(@"C:\gg\putty.exe");
            try
            {
                using (JobRun run = new JobRun())
                {
                    JobRun.Call("NY", "ARQUIVO FALTANDO");
                    Assert.That(run.Variable("restart"), Is.EqualTo("1"));
                    Assert.That(run.Entered("NY", 8) && !run.Entered("NY", 12));
                    Assert.That(((FtpConnectionVariant)run.Job.JobVariables["ftpconnection2"]).Client, Is.Null);
                }
            }
            finally
            {
                Machine.Restore();
            }
        }

        [Test]
        public void FirstPingIsRetriedOnceWhenNoReplyComes()
        {
            if (System.Net.NetworkInformation.NetworkInterface.GetAllNetworkInterfaces().Length != 1)
                Assert.Ignore("Needs the network namespace of its own that the README's test command gives it.");
            using (JobRun run = new JobRun())
            {
                File.WriteAllText("/proc/sys/net/ipv4/icmp_echo_ignore_all", "1");
                try
                {
                    run.PassGate();
                    Form list = Driver.Window("Servidores");
                    Assert.That(Driver.Items(list)[0], Is.EqualTo("NY (Ping: 0)"));
                    Assert.That(run.Steps.Count(step => step == "Main 6"), Is.EqualTo(2));
                    Assert.That(run.Steps.Count(step => step == "Main 7"), Is.EqualTo(1));
                    Driver.Press(list, "Cancel");
                }
                finally
                {
                    File.WriteAllText("/proc/sys/net/ipv4/icmp_echo_ignore_all", "0");
                }
            }
        }

        [Test]
        public void FailureInsideMainReportsMainAndItsStep()
        {
            using (JobRun run = new JobRun())
            {
                run.Job.JobVariables.Remove("roundtriptime4");
                run.PassGate();
                RunResult result = run.End();
                Assert.That(result.RunStatus, Is.EqualTo(RunStatus.Failed));
                Assert.That(result.FailedAction, Is.EqualTo("Main, step 9"));
            }
        }
    }
}
