using BrataVex.Shared.Runtime.Actions;
using BrataVex.Shared.Runtime.Compiler;

namespace BrataVex.Actions.Runtime
{
    public partial class MyJob : CompiledJob
    {
        private sealed partial class JobFunctions
        {
            public void NY(bool invokedThroughJumpstart)
            {
                NY(invokedThroughJumpstart, "NY");
            }

            public void JEDI(bool invokedThroughJumpstart)
            {
                NY(invokedThroughJumpstart, "JEDI");
            }

            public void LA(bool invokedThroughJumpstart)
            {
                NY(invokedThroughJumpstart, "LA");
            }

            public void DA(bool invokedThroughJumpstart)
            {
                NY(invokedThroughJumpstart, "DA");
            }

            /// <summary>
            /// Runs the tunnel function of a server (NY, JEDI, LA or DA) step by step, under that
            /// server's name. Before each step it resets tries, records the function name and step
            /// number, calls OnEnteringStep, and checks for a stop request. Keep this order when
            /// adding steps so progress and stop handling stay consistent. The method can return
            /// early in two places: when putty.exe is missing, and when "restart" equals 1 after
            /// TESTSERV.
            /// </summary>
            public void NY(bool invokedThroughJumpstart, string server)
            {
                this.tries = 0;
                MyJob labelJob = this.f;
                BrataVex.Shared.Runtime.Variants.Variant killPuttyCommand, killPuttyFolder, puttyCommandOutput, puttyCommandErrorOutput, puttyCommandExitCode, killProxifierCommand, killProxifierFolder, proxifierCommandOutput, proxifierCommandErrorOutput, proxifierCommandExitCode, missingFileMessage, missingFileTitle, missingFileButton, restartValue, restartVariable, puttyArgumentsValue, newVarVariable, ftpHost, ftpUser, ftpPassword, ftpConnection, connectFailedValue, connectFailedVariable, loginFailedValue, loginFailedVariable, puttyPath, puttyArguments, puttyWorkingFolder, appProcessId, appWindowHandle, appExitCode, successMessage, successTitle, successButton;
                string functionName;
                this.nameOfFunctionUnderExecution = functionName = server;
                string labelFunction = functionName;
                int step;
                this.currentActionOfJobFunction = step = 1;
                labelJob.OnEnteringStep(labelFunction, step, "Label", false);
                // A stop request is checked both before and after each step is logged, so a stop
                // raised during OnEnteringStep is honoured before the step's action runs.
                if (CompiledJob.JobStopRequestReceived)
                {
                    throw new JobStoppedAbruptlyException();
                }

                if (CompiledJob.JobStopRequestReceived)
                {
                    throw new JobStoppedAbruptlyException();
                }

                this.tries = 0;
                this.f.OnEnteringStep(this.nameOfFunctionUnderExecution = server, this.currentActionOfJobFunction = 2, "Run DOS Command", false);
                if (CompiledJob.JobStopRequestReceived)
                {
                    throw new JobStoppedAbruptlyException();
                }

                try
                {
                    killPuttyCommand = new BrataVex.Shared.Runtime.Variants.TextVariant("Taskkill /IM putty.exe /F");
                    killPuttyFolder = new BrataVex.Shared.Runtime.Variants.TextVariant("");
                    puttyCommandOutput = BrataVex.Shared.Runtime.Variants.Variant.CreateVariant(this.f._Variables["commandoutput"]);
                    puttyCommandErrorOutput = BrataVex.Shared.Runtime.Variants.Variant.CreateVariant(this.f._Variables["commanderroroutput"]);
                    puttyCommandExitCode = BrataVex.Shared.Runtime.Variants.Variant.CreateVariant(this.f._Variables["commandexitcode"]);
                    // The command output, error output and exit code are copied back into the
                    // shared commandoutput, commanderroroutput and commandexitcode variables. The
                    // proxifier kill overwrites them next, so after step 3 they hold only the
                    // second command's results.
                    SystemActions.RunDOSCommand(killPuttyCommand, killPuttyFolder, ref puttyCommandOutput, ref puttyCommandErrorOutput, ref puttyCommandExitCode);
                    this.f._Variables["commandoutput"] = puttyCommandOutput;
                    this.f._Variables["commanderroroutput"] = puttyCommandErrorOutput;
                    this.f._Variables["commandexitcode"] = puttyCommandExitCode;
                }
                catch (ActionException killPuttyError)
                {
                    if (CompiledJob.JobStopRequestReceived)
                    {
                        throw new JobStoppedAbruptlyException();
                    }

                    // Only ActionException ID 1100901 ends the function. Any other failure of
                    // taskkill, such as no running putty.exe, is swallowed and the job goes on
                    // with the next step.
                    if (killPuttyError.ID == 1100901)
                    {
                        throw;
                    }
                }

                if (CompiledJob.JobStopRequestReceived)
                {
                    throw new JobStoppedAbruptlyException();
                }

                this.tries = 0;
                this.f.OnEnteringStep(this.nameOfFunctionUnderExecution = server, this.currentActionOfJobFunction = 3, "Run DOS Command", false);
                if (CompiledJob.JobStopRequestReceived)
                {
                    throw new JobStoppedAbruptlyException();
                }

                try
                {
                    killProxifierCommand = new BrataVex.Shared.Runtime.Variants.TextVariant("Taskkill /IM proxifier.exe /F");
                    killProxifierFolder = new BrataVex.Shared.Runtime.Variants.TextVariant("");
                    proxifierCommandOutput = BrataVex.Shared.Runtime.Variants.Variant.CreateVariant(this.f._Variables["commandoutput"]);
                    proxifierCommandErrorOutput = BrataVex.Shared.Runtime.Variants.Variant.CreateVariant(this.f._Variables["commanderroroutput"]);
                    proxifierCommandExitCode = BrataVex.Shared.Runtime.Variants.Variant.CreateVariant(this.f._Variables["commandexitcode"]);
                    SystemActions.RunDOSCommand(killProxifierCommand, killProxifierFolder, ref proxifierCommandOutput, ref proxifierCommandErrorOutput, ref proxifierCommandExitCode);
                    this.f._Variables["commandoutput"] = proxifierCommandOutput;
                    this.f._Variables["commanderroroutput"] = proxifierCommandErrorOutput;
                    this.f._Variables["commandexitcode"] = proxifierCommandExitCode;
                }
                catch (ActionException killProxifierError)
                {
                    if (CompiledJob.JobStopRequestReceived)
                    {
                        throw new JobStoppedAbruptlyException();
                    }

                    // Same rule as the putty kill: only ID 1100901 is rethrown, so a missing
                    // proxifier.exe process does not stop the job.
                    if (killProxifierError.ID == 1100901)
                    {
                        throw;
                    }
                }

                if (CompiledJob.JobStopRequestReceived)
                {
                    throw new JobStoppedAbruptlyException();
                }

                this.tries = 0;
                this.f.OnEnteringStep(this.nameOfFunctionUnderExecution = server, this.currentActionOfJobFunction = 4, "If File Exists", false);
                if (CompiledJob.JobStopRequestReceived)
                {
                    throw new JobStoppedAbruptlyException();
                }

                // This check uses the lowercase path C:\gg\putty.exe, while the dialog text shows
                // C:\GG\. On Windows, path lookup ignores case, so both name the same folder.
                if (System.IO.File.Exists((string)(BrataVex.Shared.Runtime.Variants.Variant)new BrataVex.Shared.Runtime.Variants.TextVariant("C:\\gg\\putty.exe")))
                {
                    if (CompiledJob.JobStopRequestReceived)
                    {
                        throw new JobStoppedAbruptlyException();
                    }

                    this.tries = 0;
                    // The branch where the file exists only logs step 5, labelled "Else", and then
                    // falls through to step 10. Step 9 is never entered on either branch.
                    this.f.OnEnteringStep(this.nameOfFunctionUnderExecution = server, this.currentActionOfJobFunction = 5, "Else", false);
                    if (CompiledJob.JobStopRequestReceived)
                    {
                        throw new JobStoppedAbruptlyException();
                    }
                }
                else
                {
                    if (CompiledJob.JobStopRequestReceived)
                    {
                        throw new JobStoppedAbruptlyException();
                    }

                    this.tries = 0;
                    this.f.OnEnteringStep(this.nameOfFunctionUnderExecution = server, this.currentActionOfJobFunction = 6, "Display Message", false);
                    if (CompiledJob.JobStopRequestReceived)
                    {
                        throw new JobStoppedAbruptlyException();
                    }

                    try
                    {
                        missingFileMessage = new BrataVex.Shared.Runtime.Variants.TextVariant("Favor extrair o putty.exe dentro da pasta C:\\GG\\ para que seja possível continuar.\r\nPressione OK para continuar.");
                        missingFileTitle = new BrataVex.Shared.Runtime.Variants.TextVariant("ARQUIVO FALTANDO");
                        missingFileButton = BrataVex.Shared.Runtime.Variants.Variant.CreateVariant(this.f._Variables["buttonpressed5"]);
                        DisplayActions.ShowDialog(missingFileMessage, missingFileTitle, ref missingFileButton, 0, 0, 0, false, 3, false);
                        this.f._Variables["buttonpressed5"] = missingFileButton;
                    }
                    catch (ActionException missingFileError)
                    {
                        if (CompiledJob.JobStopRequestReceived)
                        {
                            throw new JobStoppedAbruptlyException();
                        }

                        // The message dialog rethrows only IDs 1110101 and 1110102. Any other
                        // dialog error is ignored, and the function still sets restart and exits.
                        if (missingFileError.ID == 1110101)
                        {
                            throw;
                        }

                        if (missingFileError.ID == 1110102)
                        {
                            throw;
                        }
                    }

                    if (CompiledJob.JobStopRequestReceived)
                    {
                        throw new JobStoppedAbruptlyException();
                    }

                    this.tries = 0;
                    this.f.OnEnteringStep(this.nameOfFunctionUnderExecution = server, this.currentActionOfJobFunction = 7, "Set Variable", false);
                    if (CompiledJob.JobStopRequestReceived)
                    {
                        throw new JobStoppedAbruptlyException();
                    }

                    // Setting restart to 1 here is what the step 14 check compares against. Here
                    // the function returns right away at step 8, so that check is never reached on
                    // this path.
                    restartValue = new BrataVex.Shared.Runtime.Variants.NumericVariant(new decimal(1));
                    restartVariable = BrataVex.Shared.Runtime.Variants.Variant.CreateVariant(this.f._Variables["restart"]);
                    Variables.SetVariable(restartValue, ref restartVariable);
                    this.f._Variables["restart"] = restartVariable;
                    if (CompiledJob.JobStopRequestReceived)
                    {
                        throw new JobStoppedAbruptlyException();
                    }

                    this.tries = 0;
                    this.f.OnEnteringStep(this.nameOfFunctionUnderExecution = server, this.currentActionOfJobFunction = 8, "Exit Function", false);
                    if (CompiledJob.JobStopRequestReceived)
                    {
                        throw new JobStoppedAbruptlyException();
                    }

                    // Leaves the function after the missing-file dialog, so no FTP connection,
                    // TESTSERV call or putty launch happens.
                    return;
                }

                if (CompiledJob.JobStopRequestReceived)
                {
                    throw new JobStoppedAbruptlyException();
                }

                this.tries = 0;
                this.f.OnEnteringStep(this.nameOfFunctionUnderExecution = server, this.currentActionOfJobFunction = 10, "Set Variable", false);
                if (CompiledJob.JobStopRequestReceived)
                {
                    throw new JobStoppedAbruptlyException();
                }

                // The launch arguments are stored in the job variable "newvar" instead of a local,
                // because step 18 reads them back from _Variables["newvar"]. Renaming the variable
                // in one place breaks the launch.
                puttyArgumentsValue = new BrataVex.Shared.Runtime.Variants.TextVariant("-load " + server + " -l l2 -pw PASSWORD_PLACEHOLDER");
                newVarVariable = BrataVex.Shared.Runtime.Variants.Variant.CreateVariant(this.f._Variables["newvar"]);
                Variables.SetVariable(puttyArgumentsValue, ref newVarVariable);
                this.f._Variables["newvar"] = newVarVariable;
                if (CompiledJob.JobStopRequestReceived)
                {
                    throw new JobStoppedAbruptlyException();
                }

                this.tries = 0;
                this.f.OnEnteringStep(this.nameOfFunctionUnderExecution = server, this.currentActionOfJobFunction = 11, "Display Notification", false);
                if (CompiledJob.JobStopRequestReceived)
                {
                    throw new JobStoppedAbruptlyException();
                }

                this.f.OnDisplayNotification((string)(BrataVex.Shared.Runtime.Variants.Variant)new BrataVex.Shared.Runtime.Variants.TextVariant("ACESSANDO SERVER.... E VERIFICANDO UPDATES..."));
                if (CompiledJob.JobStopRequestReceived)
                {
                    throw new JobStoppedAbruptlyException();
                }

                this.tries = 0;
                MyJob ftpJob = this.f;
                string ftpFunction = this.nameOfFunctionUnderExecution = server;
                this.currentActionOfJobFunction = step = 12;
                ftpJob.OnEnteringStep(ftpFunction, step, "Open FTP Connection", false);
                if (CompiledJob.JobStopRequestReceived)
                {
                    throw new JobStoppedAbruptlyException();
                }

                try
                {
                    ftpHost = new BrataVex.Shared.Runtime.Variants.TextVariant("203.0.113.10");
                    ftpUser = new BrataVex.Shared.Runtime.Variants.TextVariant("l2");
                    ftpPassword = new BrataVex.Shared.Runtime.Variants.TextVariant("PASSWORD_PLACEHOLDER");
                    ftpConnection = BrataVex.Shared.Runtime.Variants.Variant.CreateVariant(this.f._Variables["ftpconnection2"]);
                    // This opens the connection on port 21. The result handle is stored in
                    // "ftpconnection2", and nothing later in this function reads it.
                    FtpActions.OpenFtpConnection(ftpHost, ftpUser, ftpPassword, ref ftpConnection, "ENCRYPTED_PASSWORD_PLACEHOLDER", 21, false, false);
                    this.f._Variables["ftpconnection2"] = ftpConnection;
                }
                catch (ActionException ftpError)
                {
                    if (CompiledJob.JobStopRequestReceived)
                    {
                        throw new JobStoppedAbruptlyException();
                    }

                    // A failure with ID 1030101 sets "update" to 2, and ID 1030102 sets "update"
                    // to 1. Every other ActionException ID is ignored and leaves "update"
                    // unchanged. In all cases the catch does not rethrow, so the function always
                    // goes on to TESTSERV.
                    if (ftpError.ID == 1030101)
                    {
                        try
                        {
                            connectFailedValue = new BrataVex.Shared.Runtime.Variants.NumericVariant(new decimal(2));
                            connectFailedVariable = BrataVex.Shared.Runtime.Variants.Variant.CreateVariant(this.f._Variables["update"]);
                            Variables.SetVariable(connectFailedValue, ref connectFailedVariable);
                            this.f._Variables["update"] = connectFailedVariable;
                        }
                        catch (System.Exception)
                        {
                            throw;
                        }
                    }

                    if (ftpError.ID == 1030102)
                    {
                        try
                        {
                            loginFailedValue = new BrataVex.Shared.Runtime.Variants.NumericVariant(new decimal(1));
                            loginFailedVariable = BrataVex.Shared.Runtime.Variants.Variant.CreateVariant(this.f._Variables["update"]);
                            Variables.SetVariable(loginFailedValue, ref loginFailedVariable);
                            this.f._Variables["update"] = loginFailedVariable;
                        }
                        catch (System.Exception)
                        {
                            throw;
                        }
                    }
                }

                if (CompiledJob.JobStopRequestReceived)
                {
                    throw new JobStoppedAbruptlyException();
                }

                this.tries = 0;
                MyJob runFunctionJob = this.f;
                this.nameOfFunctionUnderExecution = functionName = server;
                string runFunctionName = functionName;
                this.currentActionOfJobFunction = step = 13;
                runFunctionJob.OnEnteringStep(runFunctionName, step, "Run Function", false);
                if (CompiledJob.JobStopRequestReceived)
                {
                    throw new JobStoppedAbruptlyException();
                }

                // This calls the TESTSERV job function synchronously through the shared table. A
                // missing "TESTSERV" key makes the dictionary lookup throw. Its effect on
                // "restart" is the only way step 14 can take the early exit on this path.
                CompiledJob.JobFunctionsTable["TESTSERV"].Invoke(false);
                if (CompiledJob.JobStopRequestReceived)
                {
                    throw new JobStoppedAbruptlyException();
                }

                this.tries = 0;
                MyJob ifJob = this.f;
                this.nameOfFunctionUnderExecution = functionName = server;
                string ifFunction = functionName;
                this.currentActionOfJobFunction = step = 14;
                ifJob.OnEnteringStep(ifFunction, step, "If", false);
                if (CompiledJob.JobStopRequestReceived)
                {
                    throw new JobStoppedAbruptlyException();
                }

                // Exits before creating the tunnel when "restart" equals 1. In this function,
                // restart is set to 1 only on the missing-file path, which has already returned,
                // so any 1 seen here comes from TESTSERV or an earlier value of the shared
                // variable.
                if (Conditionals.If(this.f._Variables["restart"], (BrataVex.Shared.Runtime.Variants.Variant)new BrataVex.Shared.Runtime.Variants.NumericVariant(new decimal(1)), 0, false))
                {
                    if (CompiledJob.JobStopRequestReceived)
                    {
                        throw new JobStoppedAbruptlyException();
                    }

                    this.tries = 0;
                    MyJob restartExitJob = this.f;
                    this.nameOfFunctionUnderExecution = functionName = server;
                    string restartExitFunction = functionName;
                    this.currentActionOfJobFunction = step = 15;
                    restartExitJob.OnEnteringStep(restartExitFunction, step, "Exit Function", false);
                    if (CompiledJob.JobStopRequestReceived)
                    {
                        throw new JobStoppedAbruptlyException();
                    }

                    return;
                }

                if (CompiledJob.JobStopRequestReceived)
                {
                    throw new JobStoppedAbruptlyException();
                }

                this.tries = 0;
                MyJob notificationJob = this.f;
                this.nameOfFunctionUnderExecution = functionName = server;
                string notificationFunction = functionName;
                this.currentActionOfJobFunction = step = 17;
                notificationJob.OnEnteringStep(notificationFunction, step, "Display Notification", false);
                if (CompiledJob.JobStopRequestReceived)
                {
                    throw new JobStoppedAbruptlyException();
                }

                this.f.OnDisplayNotification((string)(BrataVex.Shared.Runtime.Variants.Variant)new BrataVex.Shared.Runtime.Variants.TextVariant("CRIANDO TUNNEL..."));
                if (CompiledJob.JobStopRequestReceived)
                {
                    throw new JobStoppedAbruptlyException();
                }

                this.tries = 0;
                MyJob runApplicationJob = this.f;
                this.nameOfFunctionUnderExecution = functionName = server;
                string runApplicationFunction = functionName;
                this.currentActionOfJobFunction = step = 18;
                runApplicationJob.OnEnteringStep(runApplicationFunction, step, "Run Application", false);
                if (CompiledJob.JobStopRequestReceived)
                {
                    throw new JobStoppedAbruptlyException();
                }

                try
                {
                    puttyPath = new BrataVex.Shared.Runtime.Variants.TextVariant("C:\\gg\\putty.exe");
                    // The arguments are taken by reference from the "newvar" job variable rather
                    // than wrapped in CreateVariant. They therefore reflect whatever step 10 or
                    // TESTSERV last stored there.
                    puttyArguments = this.f._Variables["newvar"];
                    puttyWorkingFolder = new BrataVex.Shared.Runtime.Variants.TextVariant("");
                    appProcessId = BrataVex.Shared.Runtime.Variants.Variant.CreateVariant(this.f._Variables["appprocessid"]);
                    // No window handle is requested. Only the process id and exit code are written
                    // back to the job variables afterwards.
                    appWindowHandle = null;
                    appExitCode = BrataVex.Shared.Runtime.Variants.Variant.CreateVariant(this.f._Variables["appexitcode"]);
                    SystemActions.RunApplication(puttyPath, puttyArguments, puttyWorkingFolder, ref appProcessId, ref appWindowHandle, ref appExitCode, 1, 2, true, 3);
                    this.f._Variables["appprocessid"] = appProcessId;
                    this.f._Variables["appexitcode"] = appExitCode;
                }
                catch (ActionException runApplicationError)
                {
                    if (CompiledJob.JobStopRequestReceived)
                    {
                        throw new JobStoppedAbruptlyException();
                    }

                    // Launch errors with IDs 1100101 through 1100104 are rethrown and end the job.
                    // Any other ActionException is ignored, and the success dialog is still shown.
                    if (runApplicationError.ID == 1100101)
                    {
                        throw;
                    }

                    if (runApplicationError.ID == 1100102)
                    {
                        throw;
                    }

                    if (runApplicationError.ID == 1100103)
                    {
                        throw;
                    }

                    if (runApplicationError.ID == 1100104)
                    {
                        throw;
                    }
                }

                if (CompiledJob.JobStopRequestReceived)
                {
                    throw new JobStoppedAbruptlyException();
                }

                this.tries = 0;
                MyJob successJob = this.f;
                this.nameOfFunctionUnderExecution = functionName = server;
                string successFunction = functionName;
                this.currentActionOfJobFunction = step = 19;
                successJob.OnEnteringStep(successFunction, step, "Display Message", false);
                if (CompiledJob.JobStopRequestReceived)
                {
                    throw new JobStoppedAbruptlyException();
                }

                try
                {
                    // The text promises the dialog closes in 3 seconds. The ShowDialog arguments
                    // that follow control that timeout, so change both together.
                    successMessage = new BrataVex.Shared.Runtime.Variants.TextVariant("TUNNEL CRIADO COM SUCESSO!\r\n(fecha em 3 segs)");
                    successTitle = new BrataVex.Shared.Runtime.Variants.TextVariant("Sucesso!");
                    successButton = BrataVex.Shared.Runtime.Variants.Variant.CreateVariant(this.f._Variables["buttonpressed4"]);
                    DisplayActions.ShowDialog(successMessage, successTitle, ref successButton, 1, 0, 0, true, 4, true);
                    this.f._Variables["buttonpressed4"] = successButton;
                }
                catch (ActionException successError)
                {
                    if (CompiledJob.JobStopRequestReceived)
                    {
                        throw new JobStoppedAbruptlyException();
                    }

                    // As with the missing-file dialog, only IDs 1110101 and 1110102 are rethrown,
                    // and other dialog errors are ignored.
                    if (successError.ID == 1110101)
                    {
                        throw;
                    }

                    if (successError.ID == 1110102)
                    {
                        throw;
                    }
                }

                if (CompiledJob.JobStopRequestReceived)
                {
                    throw new JobStoppedAbruptlyException();
                }

                this.tries = 0;
                MyJob endIfJob = this.f;
                this.nameOfFunctionUnderExecution = functionName = server;
                string endIfFunction = functionName;
                this.currentActionOfJobFunction = step = 20;
                // Steps 20 and 21 only record progress for the "End If" and "Exit Function"
                // markers. After the final stop check, the method returns normally.
                endIfJob.OnEnteringStep(endIfFunction, step, "End If", false);
                if (CompiledJob.JobStopRequestReceived)
                {
                    throw new JobStoppedAbruptlyException();
                }

                if (CompiledJob.JobStopRequestReceived)
                {
                    throw new JobStoppedAbruptlyException();
                }

                this.tries = 0;
                MyJob exitJob = this.f;
                this.nameOfFunctionUnderExecution = functionName = server;
                string exitFunction = functionName;
                this.currentActionOfJobFunction = step = 21;
                exitJob.OnEnteringStep(exitFunction, step, "Exit Function", false);
                if (CompiledJob.JobStopRequestReceived)
                {
                    throw new JobStoppedAbruptlyException();
                }
            }
        }
    }
}
