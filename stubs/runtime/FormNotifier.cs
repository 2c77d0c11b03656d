// Stand-in for the job runtime: the notifier window that follows a running job.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace BrataVex.Shared.Runtime
{
    /// <summary>
    /// Shows the step and the last message of a running job, with a Stop button; once the job
    /// has completed it shows the result until the user closes it. Steps, messages and the result
    /// may be handed in from any thread: they are kept and shown by the window's own timer.
    /// The host runs the window on a thread of its own. Its callbacks (Invoke, NotifierClosed)
    /// run on the host's thread, the one that created the window: under Mono, Application.Exit
    /// ends the message loops only when it is called there, where .NET ends them from any thread.
    /// </summary>
    public class FormNotifier : Form
    {
        public class NotifierClosedEventArgs : EventArgs { }

        private readonly Guid _InstanceId;
        private readonly Control _Host = new Control();
        private readonly Label _StepLabel = new Label { Dock = DockStyle.Top, Height = 20 };
        private readonly Label _MessageLabel = new Label { Dock = DockStyle.Fill };
        private readonly Button _StopButton = new Button { Text = "Stop", Dock = DockStyle.Bottom };
        private readonly System.Windows.Forms.Timer _RefreshTimer = new System.Windows.Forms.Timer { Interval = 100 };
        private readonly object _Pending = new object();
        private string _Step = string.Empty, _Message = string.Empty;
        private bool _Completed;

        public event Action<Guid> StopInstance;
        public event EventHandler<NotifierClosedEventArgs> NotifierClosed;

        public FormNotifier(Guid instanceId, string title)
        {
            _InstanceId = instanceId;
            _Host.CreateControl();
            Text = title;
            Size = new Size(320, 130);
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            StartPosition = FormStartPosition.Manual;
            TopMost = true;
            Controls.Add(_MessageLabel);
            Controls.Add(_StepLabel);
            Controls.Add(_StopButton);
            _StopButton.Click += delegate
            {
                if (_Completed)
                    Close();
                else
                    StopInstance?.Invoke(_InstanceId);
            };
            _RefreshTimer.Tick += delegate
            {
                lock (_Pending)
                {
                    _StepLabel.Text = _Step;
                    _MessageLabel.Text = _Message;
                    _StopButton.Text = _Completed ? "Close" : "Stop";
                }
            };
            Load += delegate { _RefreshTimer.Start(); };
            // Closed while the job runs, the window only hides: the job runs on hidden, and the
            // window stays there for the host to hand it the result.
            FormClosing += delegate (object sender, FormClosingEventArgs e)
            {
                if (_Completed || e.CloseReason != CloseReason.UserClosing)
                    return;
                e.Cancel = true;
                Hide();
                RaiseNotifierClosed();
            };
            FormClosed += delegate
            {
                if (Visible)
                    RaiseNotifierClosed();
            };
        }

        public new bool InvokeRequired
        {
            get { return _Host.InvokeRequired; }
        }

        /// <summary>Runs the call on the host's thread.</summary>
        public new object Invoke(Delegate method, params object[] args)
        {
            return _Host.Invoke(method, args);
        }

        private void RaiseNotifierClosed()
        {
            _Host.BeginInvoke((MethodInvoker)delegate { NotifierClosed?.Invoke(this, new NotifierClosedEventArgs()); });
        }

        /// <summary>
        /// Disposed from another thread (as Application.Exit does under Mono), the window is
        /// disposed on its own thread, after the close that was sent before.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && IsHandleCreated && base.InvokeRequired)
                BeginInvoke((MethodInvoker)delegate { Dispose(true); });
            else
                base.Dispose(disposing);
        }

        public void PlaceInBottomRightCorner()
        {
            if (IsHandleCreated && base.InvokeRequired)
            {
                BeginInvoke((MethodInvoker)PlaceInBottomRightCorner);
                return;
            }
            Rectangle workingArea = Screen.PrimaryScreen.WorkingArea;
            Location = new Point(workingArea.Right - Width, workingArea.Bottom - Height);
        }

        public void LazyNotifyJobEnteringStep(string functionName, int stepNumber, string actionName, bool isWaitAction)
        {
            lock (_Pending)
                _Step = functionName + ", step " + stepNumber + ": " + actionName;
        }

        public void NotifyJobMessage(string message)
        {
            lock (_Pending)
                _Message = message;
        }

        public void NotifyJobCompleted(RunResult runResult)
        {
            lock (_Pending)
            {
                _Completed = true;
                if (runResult.RunStatus == RunStatus.Failed)
                    _Message = "Failed at " + runResult.FailedAction + ": " + runResult.ErrorMessage;
                else if (runResult.RunStatus == RunStatus.CanceledByUser)
                    _Message = "Canceled by the user at " + runResult.FailedAction;
                else
                    _Message = "Completed";
            }
        }
    }
}
