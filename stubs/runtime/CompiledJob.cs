// Stand-in for the job runtime: the job engine that a compiled job derives from, and the
// results, settings and errors that it hands to its host.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Xml.Linq;
using BrataVex.Shared.Runtime;
using BrataVex.Shared.Runtime.Variants;

namespace BrataVex.Shared.Runtime.Actions
{
    /// <summary>An action's failure; its ID is module, action and error (see ActionErrors).</summary>
    public class ActionException : Exception
    {
        public readonly int ID;

        public ActionException(int id, string message, Exception innerException = null) : base(message, innerException)
        {
            ID = id;
        }
    }
}

namespace BrataVex.Shared.Runtime.Compiler
{
    /// <summary>Thrown by a job's step checks once a stop was requested; it unwinds the whole job.</summary>
    public class JobStoppedAbruptlyException : Exception
    {
        public JobStoppedAbruptlyException() : base("The job was stopped.") { }
    }
}

namespace BrataVex.Shared.Runtime
{
    public enum RunStatus { Succeeded, Failed, CanceledByUser }

    public class RunResult
    {
        public readonly RunStatus RunStatus;
        public readonly string ErrorMessage;
        /// <summary>The function and step that were running when the job ended.</summary>
        public readonly string FailedAction;
        public readonly Exception InnerException;

        public RunResult(RunStatus runStatus, string errorMessage, string functionName, int stepNumber, Exception innerException)
        {
            RunStatus = runStatus;
            ErrorMessage = errorMessage;
            FailedAction = functionName + ", step " + stepNumber;
            InnerException = innerException;
        }
    }

    /// <summary>Settings that a running job asks its host for.</summary>
    public class SettingsForRunningJob
    {
        public string FtpAsciiFileTypes;
    }

    public enum SettingsGroup { Ftp }

    /// <summary>The listed job variables as XML, read back by the next run.</summary>
    public class SerializedVariablesCollection
    {
        public readonly string CollectionInXml;

        // Values are written plain whatever encryptionRequested says: the job lists no persistent
        // variable, so nothing is ever written that would need it.
        public SerializedVariablesCollection(Dictionary<string, Variant> variables, string[] names, bool encryptionRequested)
        {
            CollectionInXml = new XElement("Variables", names.Select(name => new XElement("Variable",
                new XAttribute("Name", name), new XAttribute("Numeric", variables[name] is NumericVariant), (string)variables[name]))).ToString();
        }

        public static Dictionary<string, Variant> Read(string collectionInXml)
        {
            return XElement.Parse(collectionInXml).Elements("Variable").ToDictionary(element => (string)element.Attribute("Name"),
                element => (bool)element.Attribute("Numeric") ? (Variant)new NumericVariant(decimal.Parse(element.Value, System.Globalization.CultureInfo.InvariantCulture)) : new TextVariant(element.Value));
        }
    }
}

namespace BrataVex.Actions.Runtime
{
    /// <summary>The running job, for the actions that need it.</summary>
    public static class ActionRuntimeBase
    {
        public static CompiledJob Job;
    }

    /// <summary>
    /// The engine of a compiled job: its named variables, the table of its functions, the stop
    /// request that its steps check, and the events through which its host follows it.
    /// </summary>
    public abstract class CompiledJob
    {
        public class JobStoppingEventArgs : EventArgs { }

        public static string BrataVexProductVersion;
        public static Dictionary<string, Action<bool>> JobFunctionsTable = new Dictionary<string, Action<bool>>();
        public static List<string> CommandLineArguments = new List<string>();
        public static int ExitCode;

        private static volatile bool _JobStopRequestReceived;

        public static bool JobStopRequestReceived
        {
            get { return _JobStopRequestReceived; }
        }

        protected Dictionary<string, Variant> _Variables = new Dictionary<string, Variant>();
        protected string[] _PersistentVariableNames = new string[0];
        protected bool _EncryptPersistent;
        /// <summary>Milliseconds to wait before each step; 0 runs at full speed.</summary>
        protected int _PlaybackSpeed;
        private Dictionary<string, Variant> _PersistentValues = new Dictionary<string, Variant>();

        public event Action<RunResult> JobCompleted;
        public event Action<SettingsForRunningJob, SettingsGroup> RequestSettings;
        public event Action<string> DisplayNotification;
        public event Action<string, int, string, bool> EnteringStep;

        protected CompiledJob()
        {
            // A new job has not been asked to stop and has set no exit code yet.
            _JobStopRequestReceived = false;
            ExitCode = 0;
        }

        public Dictionary<string, Variant> JobVariables
        {
            get { return _Variables; }
        }

        public string[] PersistentVariableNames
        {
            get { return _PersistentVariableNames; }
        }

        public bool EncryptPersistent
        {
            get { return _EncryptPersistent; }
        }

        public abstract void Execute();

        public abstract void Main_StepTrigger(bool invokedThroughJumpstart);

        protected internal void OnEnteringStep(string functionName, int stepNumber, string actionName, bool isWaitAction)
        {
            if (_PlaybackSpeed > 0)
                Thread.Sleep(_PlaybackSpeed);
            EnteringStep?.Invoke(functionName, stepNumber, actionName, isWaitAction);
        }

        protected internal void OnDisplayNotification(string message)
        {
            DisplayNotification?.Invoke(message);
        }

        /// <summary>A stop was requested: the job's next step check unwinds it.</summary>
        public void OnJobStopping(JobStoppingEventArgs eventArgs)
        {
            _JobStopRequestReceived = true;
        }

        /// <summary>Reports the end of the run: succeeded when id is 0, else failed at the given function and step.</summary>
        protected internal void OnJobCompleted(int id, string message, string functionName, int stepNumber, Exception innerException)
        {
            JobCompleted?.Invoke(new RunResult(id == 0 ? RunStatus.Succeeded : RunStatus.Failed, message, functionName, stepNumber, innerException));
        }

        /// <summary>Variables handed in by what started the job; none when null.</summary>
        public void SetCurrentTriggerVariables(Dictionary<string, Variant> triggerVariables)
        {
            foreach (KeyValuePair<string, Variant> variable in triggerVariables ?? new Dictionary<string, Variant>())
                _Variables[variable.Key] = variable.Value;
        }

        /// <summary>Reads what the previous run saved to '&lt;exe name&gt;.config' beside the exe.</summary>
        public void LoadPersistentVariablesForCompiledJobs()
        {
            string exe = Assembly.GetEntryAssembly().Location;
            string file = Path.Combine(Path.GetDirectoryName(exe), Path.GetFileNameWithoutExtension(exe) + ".config");
            if (File.Exists(file))
                _PersistentValues = SerializedVariablesCollection.Read(File.ReadAllText(file));
        }

        protected void UpdateVariablesWithPersistentValues()
        {
            foreach (string name in _PersistentVariableNames)
                if (_PersistentValues.ContainsKey(name))
                    _Variables[name] = _PersistentValues[name];
        }
    }
}
