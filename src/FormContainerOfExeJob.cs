/*
 * Runs a compiled job behind a hidden, disabled host window and shows its progress in a notifier
 * window. The load handler wires the job's events and loads persistent variables. It then starts
 * the notifier on its own message-loop thread, waits for that window's handle, and runs the job on
 * a separate STA thread. Job callbacks are marshalled onto the notifier thread through Invoke, and
 * they record the current function and step. On completion the form sets the exit code, reports
 * any failure, saves persistent variables and exits the application, either at once or when the
 * notifier closes.
 */
using System;
using System.IO;
using System.Diagnostics;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Security.Cryptography;
using System.Reflection;
using System.Threading;
using BrataVex.Shared.Runtime.Variants;
using BrataVex.Shared.Runtime;
using CompiledJob = BrataVex.Actions.Runtime.CompiledJob;

namespace BrataVex.Actions.Runtime
{
	public class FormContainerOfExeJob : Form
	{
		/// <summary>
		/// Lock for _IsNotifierOpen, which the host, notifier and job threads all read.
		/// </summary>
		private object _SyncObject = new object();
        /// <summary>
        /// Starts true, so the notifier being closed while the job still runs does not end the
        /// application.
        /// </summary>
        private bool _JobIsRunning = true;
		private MyJob myJob;
        private string[] _CommandLineArguments;
        private Thread _JobThread;
        private FormNotifier _FormNotifier;
        private bool _IsNotifierOpen;
        /// <summary>
        /// Last position reported by Job_EnteringStep, used for the cancellation result; "Main"
        /// step 1 covers a stop before any step is entered.
        /// </summary>
        private string _CurrentFunction;
        private int _CurrentStepNumber;

        public FormContainerOfExeJob(string[] args)
        {
            // Kept disabled and, through ShowWithoutActivation, never activated, so the host
            // window takes no focus or input.
            this.Enabled = false;

            //Get command line properties
            _CommandLineArguments = args;
            Load += new EventHandler(FormContainerOfExeJob_Load);
            _CurrentFunction = "Main";
            _CurrentStepNumber = 1;

            // Icon and title come from the executable; any failure is swallowed so the form still
            // opens with defaults.
            try
            {
                this.Icon = System.Drawing.Icon.ExtractAssociatedIcon(Assembly.GetExecutingAssembly().Location);
            }
            catch
            { }

            try
            {
                this.Text = Path.GetFileNameWithoutExtension(Assembly.GetEntryAssembly().Location);
            }
            catch
            { }

            this.ShowInTaskbar = true;
        }

        protected override bool ShowWithoutActivation
        {
            get
            {
                return true;
            }
        }

		/// <summary>
		/// May be called on the job thread or from Notifier_StopInstance; Invoke re-enters it so
		/// the body always runs on the notifier's thread.
		/// </summary>
		private void Job_JobCompleted(RunResult runResult)
		{
            if (_FormNotifier.InvokeRequired)
                _FormNotifier.Invoke(new Job_JobCompletedDelegate(Job_JobCompleted), runResult);
            else
            {
                // A failed run whose job exit code is 0 is forced to 1: a failure with code 0
                // exits 1, and a failure with code 5 keeps 5.
                Environment.ExitCode = CompiledJob.ExitCode;

                if (runResult.RunStatus == RunStatus.Failed)
                {
                    System.Windows.Forms.MessageBox.Show("Error in action " + runResult.FailedAction + ": " + runResult.ErrorMessage, "'" + System.IO.Path.GetFileName(Assembly.GetEntryAssembly().Location) + "' failed to complete", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);

                    if (CompiledJob.ExitCode == 0)
                        Environment.ExitCode = 1;
                }

                // Persistent variables go to the executable's folder under its name plus
                // ".config", so Tool.exe writes Tool.config, using the job's EncryptPersistent
                // setting; nothing is written when there are no persistent names.
                if (myJob.PersistentVariableNames.Length > 0)
                {
                    SerializedVariablesCollection svc = new SerializedVariablesCollection(myJob.JobVariables, myJob.PersistentVariableNames, myJob.EncryptPersistent);
                    File.WriteAllText(Path.Combine(Path.GetDirectoryName(Assembly.GetEntryAssembly().Location), Path.GetFileNameWithoutExtension(Assembly.GetEntryAssembly().Location) + ".config"), svc.CollectionInXml);
                }

                // Cleared only here, on the thread that handles NotifierClosed, so a notifier
                // closed before this point leaves the exit to the lines below.
                _JobIsRunning = false;

                // While the notifier is open, the result is shown there and the exit waits until
                // it closes; otherwise the application exits now.
                if (IsNotifierOpen)
                {
                    _FormNotifier.NotifierClosed += delegate(object sender2, FormNotifier.NotifierClosedEventArgs notifierClosedEventArgs2)
                    {
                        Application.Exit();
                    };

                    _FormNotifier.NotifyJobCompleted(runResult);
                }
                else
                    Application.Exit();
            }
		}

		private delegate void Job_JobCompletedDelegate(RunResult runResult);

		private void Job_DisplayNotification(string message)
		{
			// Messages are dropped once the notifier has been closed.
			if (!IsNotifierOpen)
				return;
			
			if (_FormNotifier.InvokeRequired)
				_FormNotifier.Invoke(new Job_DisplayNotificationDelegate(Job_DisplayNotification), message);
			else
			{
				_FormNotifier.NotifyJobMessage(message);
				_FormNotifier.PlaceInBottomRightCorner();
			}
		}

		private delegate void Job_DisplayNotificationDelegate(string message);

		/// <summary>
		/// Acts only while the job thread is running, waiting or suspended. It first detaches the
		/// completion and step handlers, so the stopped job cannot report again. It then raises
		/// JobStopping, aborts the thread and completes as CanceledByUser at the last recorded
		/// function and step.
		/// </summary>
		private void Notifier_StopInstance(Guid instanceId)
		{
            if (_JobThread != null)
            {
                if (_JobThread.ThreadState == System.Threading.ThreadState.Running || _JobThread.ThreadState == System.Threading.ThreadState.WaitSleepJoin || _JobThread.ThreadState == System.Threading.ThreadState.Suspended || _JobThread.ThreadState == System.Threading.ThreadState.SuspendRequested)
                {
                    myJob.JobCompleted -= Job_JobCompleted;
                    myJob.EnteringStep -= Job_EnteringStep;
                    myJob.OnJobStopping(new CompiledJob.JobStoppingEventArgs());
                    _JobThread.Abort();
                    Job_JobCompleted(new RunResult(RunStatus.CanceledByUser, string.Empty, _CurrentFunction, _CurrentStepNumber, null));
                }
            }
		}

		/// <summary>
		/// Exits only if the job has already finished; otherwise Job_JobCompleted exits directly
		/// because the notifier is no longer open.
		/// </summary>
		private void Notifier_Closed(object sender, FormNotifier.NotifierClosedEventArgs notifierClosedEventArgs)
		{
			IsNotifierOpen = false;
            if (!_JobIsRunning)
                Application.Exit();
		}

        /// <summary>
        /// Every read and write of the flag takes the lock, because the flag is shared across
        /// threads.
        /// </summary>
        private bool IsNotifierOpen
        {
            get
            {
                bool lockTaken = false;
                bool fReturn;
                try
                {
                    Monitor.Enter(_SyncObject, ref lockTaken);
                    fReturn = _IsNotifierOpen;
                }
                finally
                {
                    if (lockTaken)
                        Monitor.Exit(_SyncObject);
                }

                return fReturn;
            }
            set
            {
                bool lockTaken = false;
                try
                {
                    Monitor.Enter(_SyncObject, ref lockTaken);
                    _IsNotifierOpen = value;
                }
                finally
                {
                    if (lockTaken)
                        Monitor.Exit(_SyncObject);
                }
            }
        }


        private delegate void Job_EnteringStepDelegate(string functionName, int stepNumber, string actionName, bool isWaitAction);


		/// <summary>
		/// Position is updated only while the notifier is open, so after it closes a cancellation
		/// reports the last step seen before closing.
		/// </summary>
		private void Job_EnteringStep(string functionName, int stepNumber, string actionName, bool isWaitAction)
		{
			if (!IsNotifierOpen)
				return;

			if (_FormNotifier.InvokeRequired)
                _FormNotifier.Invoke(new Job_EnteringStepDelegate(Job_EnteringStep), functionName, stepNumber, actionName, isWaitAction);
			else
			{
                _CurrentFunction = functionName;
                _CurrentStepNumber = stepNumber;
				_FormNotifier.LazyNotifyJobEnteringStep(functionName, stepNumber, actionName, isWaitAction);
			}
		}

		private void Job_RequestSettings(SettingsForRunningJob eventArgs, SettingsGroup settingsGroup)
		{
                // The same extension list is assigned on every request, whatever settingsGroup
                // holds.
                eventArgs.FtpAsciiFileTypes = "HTML,CSV,ASC,UU,INE,PS,XSL,INI,LOG,JAVA,H,UUE,SH,CS,C,XML,TXT,SHTML,KSH,CPP,HTM,JS,CSS,PHP,VB,VBS";
		}

        private void FormContainerOfExeJob_Load(object sender, EventArgs e)
        {
            //Move that dummy form far away :)
            this.Location = new System.Drawing.Point(-3000, -3000);

            // Handlers are attached and persistent variables loaded before the job thread starts,
            // so no completion or notification is missed.
            myJob = new MyJob();
            CompiledJob.CommandLineArguments = new List<string>(_CommandLineArguments);
            myJob.JobCompleted += Job_JobCompleted;
            myJob.RequestSettings += Job_RequestSettings;
            myJob.DisplayNotification += Job_DisplayNotification;
            myJob.SetCurrentTriggerVariables(null);
            myJob.LoadPersistentVariablesForCompiledJobs();

            _FormNotifier = new FormNotifier(new Guid("2e78295c-cae4-4a1e-9538-f76dc1a0d25c"), "Redutor");
            _FormNotifier.PlaceInBottomRightCorner();
            _FormNotifier.StopInstance += Notifier_StopInstance;
            _FormNotifier.NotifierClosed += Notifier_Closed;
            myJob.EnteringStep += Job_EnteringStep;

            // The notifier gets its own message loop, so it keeps responding independently of the
            // host window's thread.
            Thread formNotifierThread = new Thread(delegate()
            {
                Application.Run(_FormNotifier);
            });
            // The job's steps and messages are marshalled through the notifier's InvokeRequired,
            // which holds only once the notifier thread has created the window handle.
            ManualResetEvent notifierHandleCreated = new ManualResetEvent(false);
            _FormNotifier.HandleCreated += delegate { notifierHandleCreated.Set(); };
            formNotifierThread.Start();
            // Blocks the load handler until the notifier handle exists, so the job starts only
            // after Invoke can reach the notifier thread.
            notifierHandleCreated.WaitOne();

            // Set before the job starts, so the first step and message notifications are not
            // dropped.
            IsNotifierOpen = true;

            _JobThread = new Thread(myJob.Execute);
            // The job runs in a single-threaded apartment.
            _JobThread.SetApartmentState(ApartmentState.STA);
            _JobThread.Start();
        }
	}
}
