using System;
using System.Windows.Forms;
using BrataVex.Shared.Runtime.Actions;
using BrataVex.Shared.Runtime.Compiler;
using BrataVex.Shared.Runtime.Variants;

namespace BrataVex.Actions.Runtime
{
    public partial class MyJob : CompiledJob
    {
        static MyJob()
        {
            BrataVexProductVersion = "5.0.4.3995";
        }

    	public void InitializeVariables()
        {
            // No variable names are listed as persistent, so none are meant to be carried between
            // runs.
            this._PersistentVariableNames = new string[0];
            this._EncryptPersistent = true;
            
            this._Variables.Add("buttonpressed", new TextVariant());
            this._Variables.Add("pingresult", new TextVariant());
            this._Variables.Add("roundtriptime", new NumericVariant());
            this._Variables.Add("pingresult2", new TextVariant());
            this._Variables.Add("roundtriptime2", new NumericVariant());
            this._Variables.Add("pingresult3", new TextVariant());
            this._Variables.Add("roundtriptime3", new NumericVariant());
            this._Variables.Add("pingresult4", new TextVariant());
            this._Variables.Add("roundtriptime4", new NumericVariant());
            this._Variables.Add("selecteditem", new TextVariant());
            this._Variables.Add("selectedindex", new NumericVariant());
            this._Variables.Add("buttonpressed3", new TextVariant());
            this._Variables.Add("commandoutput", new TextVariant());
            this._Variables.Add("commanderroroutput", new TextVariant());
            this._Variables.Add("commandexitcode", new NumericVariant());
            this._Variables.Add("buttonpressed5", new TextVariant());
            this._Variables.Add("restart", new NumericVariant());
            this._Variables.Add("newvar", new TextVariant());
            this._Variables.Add("ftpconnection2", new FtpConnectionVariant());
            this._Variables.Add("update", new NumericVariant());
            this._Variables.Add("appprocessid", new NumericVariant());
            this._Variables.Add("appexitcode", new NumericVariant());
            this._Variables.Add("buttonpressed4", new TextVariant());
            this._Variables.Add("buttonpressed2", new TextVariant());
            this._Variables.Add("proxifier64", new NumericVariant());
            this._Variables.Add("proxyfier32", new NumericVariant());
            this._Variables.Add("senha", new TextVariant());
            this._Variables.Add("randomtext", new TextVariant());
            this._Variables.Add("newfolder", new FolderVariant());
            this._Variables.Add("info", new TextVariant());
            this._Variables.Add("userinput", new TextVariant());
            this._Variables.Add("websiteuser", new TextVariant());
            this._Variables.Add("buttonpressed6", new TextVariant());
            this._Variables.Add("websitepass", new TextVariant());
            this._Variables.Add("buttonpressed7", new TextVariant());
            this._Variables.Add("cookie", new TextVariant());
            this._Variables.Add("buttonpressed8", new TextVariant());
            
            // Runs after every Add so that any restored values find their variables already
            // registered.
            UpdateVariablesWithPersistentValues();
        }
      
        public override void Execute()
        {
            JobFunctions functions = new JobFunctions();
            functions.job = this;
            // Stored where the runtime actions can reach it; it must be set before any routine is
            // invoked.
            ActionRuntimeBase.Job = this;
            // Variables must exist before Main runs, because every routine reads and writes them
            // through this job.
            InitializeVariables();
            functions.tries = 0;
            functions.nameOfFunctionUnderExecution = null;
            functions.currentActionOfJobFunction = 0;
            string exceptionOccuredInFunction = null;
            int exceptionActionIndex = 0;
            int exceptionID = 0;
            string exceptionMessage = string.Empty;
            Exception exceptionInnerException = null;
            _PlaybackSpeed = 0;
            
            // Routines are looked up by these names, so a key must match the name used to call it,
            // including case if the table compares case-sensitively.
            JobFunctionsTable["Main"] = functions.Main;
            JobFunctionsTable["NY"] = functions.NY;
            JobFunctionsTable["JEDI"] = functions.JEDI;
            JobFunctionsTable["LA"] = functions.LA;
            JobFunctionsTable["DA"] = functions.DA;
            JobFunctionsTable["Proxifier"] = functions.Proxifier;
            JobFunctionsTable["TESTSERV"] = functions.TESTSERV;
            JobFunctionsTable["SENHA"] = functions.SENHA;
            JobFunctionsTable["SENHASITE"] = functions.SENHA;
            try
           	{
               JobFunctionsTable["Main"].Invoke(false);
            }
            catch (JobStoppedAbruptlyException)
            {
                // This return also skips OnJobStopping and OnJobCompleted; only the later catches
                // fall through to the reporting below.
                return;
            }
            catch (ActionException ex)
            {
                // A stop request turns an action failure into a silent return, so neither the
                // stopping nor the completed event is raised for it.
                if (JobStopRequestReceived) return;
                exceptionID = ex.ID;
                // The function name and action index are read from the shared JobFunctions state,
                // so they show the step that was running when the error was thrown.
                exceptionOccuredInFunction = functions.nameOfFunctionUnderExecution;
                exceptionActionIndex = functions.currentActionOfJobFunction;
                exceptionMessage = ex.Message;
                exceptionInnerException = ex.InnerException;
            }
            catch (Exception ex)
            {
                // Errors that are not action errors get ID -1, and the whole exception is kept
                // rather than its inner one, so the report keeps the original type and stack.
                exceptionID = -1;
                exceptionOccuredInFunction = functions.nameOfFunctionUnderExecution;
                exceptionActionIndex = functions.currentActionOfJobFunction;
                exceptionMessage = ex.Message;
                exceptionInnerException = ex;
            }
            
            OnJobStopping(new JobStoppingEventArgs());
            // On success the values are still the defaults set above: ID 0, an empty message, a
            // null function name and action index 0.
            OnJobCompleted(exceptionID, exceptionMessage, exceptionOccuredInFunction, exceptionActionIndex, exceptionInnerException);
        }

        // The step state lives here, where Main_StepTrigger sets it; JobFunctions reaches it
        // through its job, so a failure reports the function and step that were running.
        private int tries;
        private string nameOfFunctionUnderExecution;
        private int currentActionOfJobFunction;

        private sealed partial class JobFunctions
        {
            public int tries { get { return job.tries; } set { job.tries = value; } }
            public string nameOfFunctionUnderExecution { get { return job.nameOfFunctionUnderExecution; } set { job.nameOfFunctionUnderExecution = value; } }
            public int currentActionOfJobFunction { get { return job.currentActionOfJobFunction; } set { job.currentActionOfJobFunction = value; } }
            public MyJob job;

            private MyJob f
            {
                get { return job; }
            }

            public void Main(bool invokedThroughJumpstart)
            {
                job.Main_StepTrigger(invokedThroughJumpstart);
            }
        }
    }
}
