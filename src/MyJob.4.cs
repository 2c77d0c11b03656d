//#reference "System.Windows.Forms"
//#reference "System.Drawing"

using System.Collections.Generic;

using Microsoft.Win32;

using BrataVex.Shared.Runtime;
using BrataVex.Shared.Runtime.Actions;
using BrataVex.Shared.Runtime.Compiler;
using BrataVex.Shared.Runtime.Variants;

namespace BrataVex.Actions.Runtime
{
    public partial class MyJob : CompiledJob
    {
        private sealed partial class JobFunctions
        {
            /// <summary>
            /// Runs an interactive loop. It asks the user to pick 64 or 32 bits and launches the
            /// matching Proxifier executable. If a Proxifier process is then running, it confirms
            /// success and returns. Otherwise it shows an error dialog and asks again. A Cancel
            /// answer kills three processes and ends the job. The loop only ends by return, by an
            /// exception, or by the stop flag, which always surfaces as
            /// JobStoppedAbruptlyException.
            /// </summary>
            public void Proxifier(bool invokedThroughJumpstart)
            {
                // tries is reset to 0 at the start of every step, so each step begins with a fresh
                // count.
                tries = 0;
                //start jobfunction Label
                nameOfFunctionUnderExecution = "Proxifier";
                // Step 1 is the Label step and sits outside the do loop. Going around the loop
                // again re-enters at step 2, so the label is announced only once per call.
                currentActionOfJobFunction = 1;
                // Reports the function name and step number to f before the step runs, so a
                // listener can follow progress by step number.
                f.OnEnteringStep(nameOfFunctionUnderExecution, currentActionOfJobFunction, "Label", false);
                // Stop checks come before and after every step, so a stop request is honoured
                // within one step. The request becomes a JobStoppedAbruptlyException rather than a
                // normal return.
                if (CompiledJob.JobStopRequestReceived)
                    throw new JobStoppedAbruptlyException();

                // The loop body is the labelled block. Its closing Go To step (20) needs no jump
                // statement, because reaching the end of the body loops back to the notification
                // and the question.
                do
                {

                    // Checked again on each pass, since a pass can end with a three-second dialog
                    // during which a stop may have been requested.
                    if (CompiledJob.JobStopRequestReceived)
                        throw new JobStoppedAbruptlyException();
                    tries = 0;
                    //start jobaction DisplayNotification
                    f.OnEnteringStep(nameOfFunctionUnderExecution = "Proxifier", currentActionOfJobFunction = 2, "Display Notification", false);
                    if (JobStopRequestReceived)
                        throw new JobStoppedAbruptlyException();
                    // The TextVariant is cast to Variant and then to string, so the notification
                    // receives the plain text of the variant.
                    f.OnDisplayNotification((string)(Variant)new TextVariant(@"QUAL TIPO DE SISTEMA VOCÊ USA?"));
                    if (JobStopRequestReceived)
                        throw new JobStoppedAbruptlyException();
                    //end jobaction DisplayNotification
                    tries = 0;
                    //start jobaction DisplaySelectDialog
                    f.OnEnteringStep(nameOfFunctionUnderExecution = "Proxifier", currentActionOfJobFunction = 3, "Display Select from List Dialog", false);
                    if (JobStopRequestReceived)
                        throw new JobStoppedAbruptlyException();


                    // Each action follows the same pattern: copy the job variables into locals,
                    // pass them by ref, and write them back. The write-back lines run only if the
                    // call returns normally. If an ActionException is swallowed by the catch, the
                    // dictionary keeps its earlier values.
                    try
                    {

                        // The title and the prompt text are handed to the select dialog below as
                        // its first two arguments.
                        Variant quest = new TextVariant(@"ATENÇÃO");

                        Variant question4 = new TextVariant(@"Seu sistema operacional é:");

                        // The options are one string separated by CRLF. This gives two entries,
                        // "64 bits" and "32 bits", in that order. The If tests at steps 10 and 12
                        // rely on those leading digits.
                        Variant objectslist = new TextVariant("64 bits\r\n32 bits");

                        // selecteditem, selectedindex and buttonpressed2 are read from
                        // f._Variables so the dialog can fill them by ref. Later steps read the
                        // updated values back from the dictionary, not from these locals.
                        Variant seli = Variant.CreateVariant((object)f._Variables["selecteditem"]);

                        Variant seli2 = Variant.CreateVariant((object)f._Variables["selectedindex"]);

                        Variant bpress = Variant.CreateVariant((object)f._Variables["buttonpressed2"]);
                        // The dialog's answer comes back only through the three ref locals. The
                        // trailing boolean flags are passed as given.
                        BrataVex.Actions.Runtime.DisplayActions.DisplaySelectDialog(quest, question4, objectslist, ref seli, ref seli2, ref bpress, true, false, false, false, true);
                        // Writing the locals back is what makes the choice visible to the Cancel
                        // test at step 4 and the 64/32 tests at step 10.
                        f._Variables["selecteditem"] = seli;
                        f._Variables["selectedindex"] = seli2;
                        f._Variables["buttonpressed2"] = bpress;

                    }
                    catch (ActionException actionExceptionVariable)
                    {
                        // A stop request takes priority over the action error, so a dialog failure
                        // during shutdown is reported as a stop.
                        if (JobStopRequestReceived)
                            throw new JobStoppedAbruptlyException();
                        // Only IDs 1110501 and 1110502 are rethrown. Any other ActionException
                        // from the dialog is swallowed, and the loop carries on with whatever
                        // selecteditem and buttonpressed2 held before.
                        if (actionExceptionVariable.ID == 1110501)
                            throw;
                        if (actionExceptionVariable.ID == 1110502)
                            throw;
                    }
                    if (JobStopRequestReceived)
                        throw new JobStoppedAbruptlyException();
                    //end jobaction DisplaySelectDialog
                    tries = 0;
                    //start jobaction If
                    f.OnEnteringStep(nameOfFunctionUnderExecution = "Proxifier", currentActionOfJobFunction = 4, "If", false);
                    if (JobStopRequestReceived)
                        throw new JobStoppedAbruptlyException();
                    // Takes this branch when buttonpressed2 equals the text Cancel. The branch
                    // kills three processes in turn and then ends the job with error number 0.
                    if (BrataVex.Actions.Runtime.Conditionals.If(f._Variables["buttonpressed2"], new TextVariant(@"Cancel"), ComparisonIdentifier.Equal_To, false))
                    {
                        if (JobStopRequestReceived)
                            throw new JobStoppedAbruptlyException();
                        tries = 0;
                        //start jobaction DOSCommand
                        f.OnEnteringStep(nameOfFunctionUnderExecution = "Proxifier", currentActionOfJobFunction = 5, "Run DOS Command", false);
                        if (JobStopRequestReceived)
                            throw new JobStoppedAbruptlyException();
                        try
                        {
                            // The output, error output and exit code of each command share the
                            // same three job variables. Each taskkill step overwrites the values
                            // left by the previous one.
                            Variant commandOutput = Variant.CreateVariant((object)f._Variables["commandoutput"]);
                            Variant commandErrorOutput = Variant.CreateVariant((object)f._Variables["commanderroroutput"]);
                            Variant commandExitCode = Variant.CreateVariant((object)f._Variables["commandexitcode"]);
                            // Taskkill with /F force-ends every process whose image name is
                            // putty.exe. The working directory is passed as an empty TextVariant.
                            BrataVex.Actions.Runtime.SystemActions.RunDOSCommand(commandLineToExecute: new TextVariant(@"Taskkill /IM putty.exe /F"), commandWorkingDirectory: new TextVariant(@""), commandOutput: ref commandOutput, commandErrorOutput: ref commandErrorOutput, commandExitCode: ref commandExitCode);
                            // Written back only after RunDOSCommand returns. A swallowed failure
                            // leaves commandoutput as it was from the previous step.
                            f._Variables["commandoutput"] = commandOutput;
                            f._Variables["commanderroroutput"] = commandErrorOutput;
                            f._Variables["commandexitcode"] = commandExitCode;
                        }
                        catch (ActionException actionExceptionVariable)
                        {
                            if (JobStopRequestReceived)
                                throw new JobStoppedAbruptlyException();
                            // Only ID 1100901 is rethrown. Any other ActionException from the
                            // command is swallowed, so the next taskkill still runs.
                            if (actionExceptionVariable.ID == 1100901)
                                throw;
                        }
                        if (JobStopRequestReceived)
                            throw new JobStoppedAbruptlyException();
                        //end jobaction DOSCommand
                        tries = 0;
                        //start jobaction DOSCommand
                        f.OnEnteringStep(nameOfFunctionUnderExecution = "Proxifier", currentActionOfJobFunction = 6, "Run DOS Command", false);
                        if (JobStopRequestReceived)
                            throw new JobStoppedAbruptlyException();
                        try
                        {
                            Variant commandOutput = Variant.CreateVariant((object)f._Variables["commandoutput"]);
                            Variant commandErrorOutput = Variant.CreateVariant((object)f._Variables["commanderroroutput"]);
                            Variant commandExitCode = Variant.CreateVariant((object)f._Variables["commandexitcode"]);
                            // The same pattern as step 5, applied to plink.exe.
                            BrataVex.Actions.Runtime.SystemActions.RunDOSCommand(commandLineToExecute: new TextVariant(@"Taskkill /IM plink.exe /F"), commandWorkingDirectory: new TextVariant(@""), commandOutput: ref commandOutput, commandErrorOutput: ref commandErrorOutput, commandExitCode: ref commandExitCode);
                            f._Variables["commandoutput"] = commandOutput;
                            f._Variables["commanderroroutput"] = commandErrorOutput;
                            f._Variables["commandexitcode"] = commandExitCode;
                        }
                        catch (ActionException actionExceptionVariable)
                        {
                            if (JobStopRequestReceived)
                                throw new JobStoppedAbruptlyException();
                            if (actionExceptionVariable.ID == 1100901)
                                throw;
                        }
                        if (JobStopRequestReceived)
                            throw new JobStoppedAbruptlyException();
                        //end jobaction DOSCommand
                        tries = 0;
                        //start jobaction DOSCommand
                        f.OnEnteringStep(nameOfFunctionUnderExecution = "Proxifier", currentActionOfJobFunction = 7, "Run DOS Command", false);
                        if (JobStopRequestReceived)
                            throw new JobStoppedAbruptlyException();
                        try
                        {
                            Variant commandOutput = Variant.CreateVariant((object)f._Variables["commandoutput"]);
                            Variant commandErrorOutput = Variant.CreateVariant((object)f._Variables["commanderroroutput"]);
                            Variant commandExitCode = Variant.CreateVariant((object)f._Variables["commandexitcode"]);
                            // The third kill targets proxifier.exe, so no Proxifier process from
                            // before is left running once the job ends.
                            BrataVex.Actions.Runtime.SystemActions.RunDOSCommand(commandLineToExecute: new TextVariant(@"Taskkill /IM proxifier.exe /F"), commandWorkingDirectory: new TextVariant(@""), commandOutput: ref commandOutput, commandErrorOutput: ref commandErrorOutput, commandExitCode: ref commandExitCode);
                            f._Variables["commandoutput"] = commandOutput;
                            f._Variables["commanderroroutput"] = commandErrorOutput;
                            f._Variables["commandexitcode"] = commandExitCode;
                        }
                        catch (ActionException actionExceptionVariable)
                        {
                            if (JobStopRequestReceived)
                                throw new JobStoppedAbruptlyException();
                            if (actionExceptionVariable.ID == 1100901)
                                throw;
                        }
                        if (JobStopRequestReceived)
                            throw new JobStoppedAbruptlyException();
                        //end jobaction DOSCommand
                        tries = 0;
                        //start jobaction EndJob
                        f.OnEnteringStep(nameOfFunctionUnderExecution = "Proxifier", currentActionOfJobFunction = 8, "End Job", false);
                        if (JobStopRequestReceived)
                            throw new JobStoppedAbruptlyException();

                        // decimal.Parse of the text "0" gives 0 in any culture. EndJob therefore
                        // receives a numeric error number of 0.
                        Variant errorNumber = new NumericVariant(decimal.Parse(@"0"));

                        // The description is passed as null, so EndJob gets no text to go with
                        // error number 0.
                        Variant description = null;

                        // The final false argument is passed through to EndJob as given.
                        BrataVex.Actions.Runtime.Conditionals.EndJob(errorNumber, description, false);

                        if (JobStopRequestReceived)
                            throw new JobStoppedAbruptlyException();
                        //end jobaction EndJob
                        tries = 0;
                        //start jobaction EndIf
                        f.OnEnteringStep(nameOfFunctionUnderExecution = "Proxifier", currentActionOfJobFunction = 9, "End If", false);
                        if (JobStopRequestReceived)
                            throw new JobStoppedAbruptlyException();
                        //end jobaction EndIf

                    }
                    // Reached after the Cancel test fails, and also after the Cancel branch if
                    // EndJob returns to this code.
                    if (JobStopRequestReceived)
                        throw new JobStoppedAbruptlyException();
                    tries = 0;
                    //start jobaction If
                    f.OnEnteringStep(nameOfFunctionUnderExecution = "Proxifier", currentActionOfJobFunction = 10, "If", false);
                    if (JobStopRequestReceived)
                        throw new JobStoppedAbruptlyException();
                    // Starts_With compares selecteditem with 64. With the options defined above,
                    // "64 bits" passes this test. "32 bits" fails it and falls to the 32 test
                    // below.
                    if (BrataVex.Actions.Runtime.Conditionals.If(f._Variables["selecteditem"], new NumericVariant(64), ComparisonIdentifier.Starts_With, false))
                    {
                        if (JobStopRequestReceived)
                            throw new JobStoppedAbruptlyException();
                        tries = 0;
                        //start jobaction LaunchApplication
                        f.OnEnteringStep(nameOfFunctionUnderExecution = "Proxifier", currentActionOfJobFunction = 11, "Run Application", false);
                        if (JobStopRequestReceived)
                            throw new JobStoppedAbruptlyException();
                        try
                        {
                            // The launch output is kept in the job variable proxifier64. exitCode
                            // and exceptionInfo are locals that start as null, and whatever
                            // RunApplication puts in them is dropped when the block ends.
                            Variant applicationOutput = Variant.CreateVariant((object)f._Variables["proxifier64"]);
                            Variant exitCode = null;
                            Variant exceptionInfo = null;
                            // Launches Proxifier.exe from the Program Files (x86) folder with two
                            // empty arguments. The window state is Normal, and the remaining 0,
                            // false and 10 are passed through as given.
                            BrataVex.Actions.Runtime.SystemActions.RunApplication(new TextVariant(@"C:\Program Files (x86)\Proxifier\Proxifier.exe"), new TextVariant(@""), new TextVariant(@""), ref applicationOutput, ref exitCode, ref exceptionInfo, ApplicationWindowState.Normal, 0, false, 10);
                            // Stores the output only when RunApplication returns. A swallowed
                            // launch error leaves proxifier64 unchanged.
                            f._Variables["proxifier64"] = applicationOutput;
                        }
                        catch (ActionException actionExceptionVariable)
                        {
                            if (JobStopRequestReceived)
                                throw new JobStoppedAbruptlyException();
                            // IDs 1100101 through 1100104 are rethrown. Any other launch error is
                            // swallowed, and the step 15 process check then decides whether the
                            // run counts as a success.
                            if (actionExceptionVariable.ID == 1100101)
                                throw;
                            if (actionExceptionVariable.ID == 1100102)
                                throw;
                            if (actionExceptionVariable.ID == 1100103)
                                throw;
                            if (actionExceptionVariable.ID == 1100104)
                                throw;
                        }
                        if (JobStopRequestReceived)
                            throw new JobStoppedAbruptlyException();
                        //end jobaction LaunchApplication
                        tries = 0;
                        //start jobaction ElseIf
                        f.OnEnteringStep(nameOfFunctionUnderExecution = "Proxifier", currentActionOfJobFunction = 12, "Else If", false);
                        // Step 12 is only reported here. The matching else-if test runs only when
                        // the 64 test above fails.
                        if (JobStopRequestReceived)
                            throw new JobStoppedAbruptlyException();
                        //end jobaction ElseIf	
                    }
                    else if (BrataVex.Actions.Runtime.Conditionals.If(f._Variables["selecteditem"], new NumericVariant(32), ComparisonIdentifier.Starts_With, false))
                    {
                        if (JobStopRequestReceived)
                            throw new JobStoppedAbruptlyException();
                        tries = 0;
                        //start jobaction LaunchApplication
                        f.OnEnteringStep(nameOfFunctionUnderExecution = "Proxifier", currentActionOfJobFunction = 13, "Run Application", false);
                        if (JobStopRequestReceived)
                            throw new JobStoppedAbruptlyException();
                        try
                        {
                            // The 32-bit path stores its launch output in the job variable
                            // proxyfier32, spelled as it stands and separate from proxifier64.
                            Variant applicationOutput = Variant.CreateVariant((object)f._Variables["proxyfier32"]);
                            Variant exitCode = null;
                            Variant exceptionInfo = null;
                            // Launches Proxifier.exe from the Program Files folder, with the same
                            // arguments as the 64-bit branch.
                            BrataVex.Actions.Runtime.SystemActions.RunApplication(new TextVariant(@"C:\Program Files\Proxifier\Proxifier.exe"), new TextVariant(@""), new TextVariant(@""), ref applicationOutput, ref exitCode, ref exceptionInfo, ApplicationWindowState.Normal, 0, false, 10);
                            f._Variables["proxyfier32"] = applicationOutput;
                        }
                        catch (ActionException actionExceptionVariable)
                        {
                            if (JobStopRequestReceived)
                                throw new JobStoppedAbruptlyException();
                            // This branch rethrows only IDs 1100102 and 1100103. Any other
                            // ActionException, including 1100101 and 1100104, is swallowed here.
                            if (actionExceptionVariable.ID == 1100102)
                                throw;
                            if (actionExceptionVariable.ID == 1100103)
                                throw;
                        }
                        if (JobStopRequestReceived)
                            throw new JobStoppedAbruptlyException();
                        //end jobaction LaunchApplication
                        tries = 0;
                        //start jobaction EndIf
                        f.OnEnteringStep(nameOfFunctionUnderExecution = "Proxifier", currentActionOfJobFunction = 14, "End If", false);
                        if (JobStopRequestReceived)
                            throw new JobStoppedAbruptlyException();
                        //end jobaction EndIf
                    }
                    if (JobStopRequestReceived)
                        throw new JobStoppedAbruptlyException();
                    tries = 0;
                    //start jobaction If
                    f.OnEnteringStep(nameOfFunctionUnderExecution = "Proxifier", currentActionOfJobFunction = 15, "If Process", false);
                    if (JobStopRequestReceived)
                        throw new JobStoppedAbruptlyException();
                    // Both branches fall through to this check, and so does a selection that
                    // starts with neither 64 nor 32. The check decides between success and a retry
                    // by testing whether a process named Proxifier is running.
                    if (BrataVex.Actions.Runtime.Conditionals.IsProcessRunning(processName: new TextVariant(@"Proxifier")))
                    {
                        if (JobStopRequestReceived)
                            throw new JobStoppedAbruptlyException();
                        tries = 0;
                        //start jobaction DisplayNotification
                        f.OnEnteringStep(nameOfFunctionUnderExecution = "Proxifier", currentActionOfJobFunction = 16, "Display Notification", false);
                        if (JobStopRequestReceived)
                            throw new JobStoppedAbruptlyException();
                        // The success notification comes before the dialog, so it appears even if
                        // the dialog later fails with a swallowed error.
                        f.OnDisplayNotification((string)(Variant)new TextVariant(@"TUDO FOI CONCLUÍDO COM SUCESSO."));
                        if (JobStopRequestReceived)
                            throw new JobStoppedAbruptlyException();
                        //end jobaction DisplayNotification
                        tries = 0;
                        //start jobaction DisplayMessage
                        f.OnEnteringStep(nameOfFunctionUnderExecution = "Proxifier", currentActionOfJobFunction = 17, "Display Message", false);
                        if (JobStopRequestReceived)
                            throw new JobStoppedAbruptlyException();
                        try
                        {
                            // buttonpressed is shared between this success dialog and the error
                            // dialog at step 19. Each dialog overwrites the other's value.
                            Variant buttonPressed = Variant.CreateVariant((object)f._Variables["buttonpressed"]);
                            // setTimeout is true with 3 seconds, so the dialog closes by itself.
                            // topMost keeps it above other windows.
                            BrataVex.Actions.Runtime.DisplayActions.ShowDialog(dialogContent: new TextVariant("Tudo foi concluído com sucesso, ja pode iniciar seu jogo. \r\n(fecha em 2seg)"), optionalTitle: new TextVariant(@"Trabalhos Terminados!"), buttonPressed: ref buttonPressed, iconType: DialogIconType.Information, top: 0, left: 0, setTimeout: true, timeoutInSeconds: 3, topMost: true);
                            f._Variables["buttonpressed"] = buttonPressed;
                        }
                        catch (ActionException actionExceptionVariable)
                        {
                            if (JobStopRequestReceived)
                                throw new JobStoppedAbruptlyException();
                            // Only dialog IDs 1110101 and 1110102 are rethrown. Any other
                            // ActionException is swallowed, and the function still returns as a
                            // success.
                            if (actionExceptionVariable.ID == 1110101)
                                throw;
                            if (actionExceptionVariable.ID == 1110102)
                                throw;
                        }
                        if (JobStopRequestReceived)
                            throw new JobStoppedAbruptlyException();
                        //end jobaction DisplayMessage
                        tries = 0;
                        //start jobaction Else
                        f.OnEnteringStep(nameOfFunctionUnderExecution = "Proxifier", currentActionOfJobFunction = 18, "Else", false);
                        if (JobStopRequestReceived)
                            throw new JobStoppedAbruptlyException();
                        //end jobaction Else
                        if (JobStopRequestReceived)
                            throw new JobStoppedAbruptlyException();
                        // This return is the only normal exit from the loop. It happens only once
                        // the Proxifier process check has succeeded.
                        return;
                    }
                    // Reached only when no Proxifier process was found, whether the launch failed,
                    // the selection matched neither branch, or the process had already exited.
                    if (JobStopRequestReceived)
                        throw new JobStoppedAbruptlyException();
                    tries = 0;
                    //start jobaction DisplayMessage
                    f.OnEnteringStep(nameOfFunctionUnderExecution = "Proxifier", currentActionOfJobFunction = 19, "Display Message", false);
                    if (JobStopRequestReceived)
                        throw new JobStoppedAbruptlyException();
                    try
                    {
                        Variant buttonPressed = Variant.CreateVariant((object)f._Variables["buttonpressed"]);
                        // The error dialog uses the same 3-second timeout and topMost settings as
                        // the success dialog. The loop therefore asks again after at most a short
                        // pause, without waiting for the user.
                        BrataVex.Actions.Runtime.DisplayActions.ShowDialog(dialogContent: new TextVariant("Favor selecionar o sistema corretamente.\r\n(fecha em 3 seg)"), optionalTitle: new TextVariant(@"ERROR"), buttonPressed: ref buttonPressed, iconType: DialogIconType.Information, top: 0, left: 0, setTimeout: true, timeoutInSeconds: 3, topMost: true);
                        f._Variables["buttonpressed"] = buttonPressed;
                    }
                    catch (ActionException actionExceptionVariable)
                    {
                        if (JobStopRequestReceived)
                            throw new JobStoppedAbruptlyException();
                        // Only IDs 1110101 and 1110102 are rethrown here. Any other
                        // ActionException is swallowed, and the loop still goes back to the
                        // question.
                        if (actionExceptionVariable.ID == 1110101)
                            throw;
                        if (actionExceptionVariable.ID == 1110102)
                            throw;
                    }
                    if (JobStopRequestReceived)
                        throw new JobStoppedAbruptlyException();
                    //end jobaction DisplayMessage
                    tries = 0;
                    //start jobaction GoTo
                    f.OnEnteringStep(nameOfFunctionUnderExecution = "Proxifier", currentActionOfJobFunction = 20, "Go To", false);
                    // Step 20 only reports the jump. The actual return to the question comes from
                    // the do-while condition, which holds as long as no stop has been requested.
                    if (JobStopRequestReceived)
                        throw new JobStoppedAbruptlyException();
                    //end jobaction GoTo
                } while (!CompiledJob.JobStopRequestReceived);
                // Runs only when the loop condition sees a stop request at the end of a pass. This
                // keeps a stop as an exception rather than a normal return, which would look like
                // success to the caller.
                throw new JobStoppedAbruptlyException();
                //end jobfunction
            }

            /// <summary>
            /// Uses the job variable update to pick an outcome. A value of 1 shows a maintenance
            /// message, sets restart to 1 and returns. A value of 2 shows an offline message, sets
            /// restart to 1 and returns. Other values close the connection held in ftpconnection2
            /// and reach the final Exit Function step.
            /// </summary>
            public void TESTSERV(bool invokedThroughJumpstart)
            {
                // The steps are numbered 1 to 15 for OnEnteringStep. The numbers run straight
                // through both If blocks, so they follow the flow of the function.
                tries = 0;
                //start jobaction If
                f.OnEnteringStep(nameOfFunctionUnderExecution = @"TESTSERV", currentActionOfJobFunction = 1, @"If", false);
                if (JobStopRequestReceived)
                    throw new JobStoppedAbruptlyException();
                // update is compared with the number 1 by Equal_To. Only an exact match runs the
                // maintenance branch and ends the function early.
                if (BrataVex.Actions.Runtime.Conditionals.If(f._Variables["update"], new NumericVariant(1), ComparisonIdentifier.Equal_To, false))
                {
                    if (JobStopRequestReceived)
                        throw new JobStoppedAbruptlyException();
                    tries = 0;
                    //start jobaction DisplayMessage
                    f.OnEnteringStep(nameOfFunctionUnderExecution = @"TESTSERV", currentActionOfJobFunction = 2, @"Display Message", false);
                    if (JobStopRequestReceived)
                        throw new JobStoppedAbruptlyException();
                    try
                    {
                        // Both message dialogs in this function share buttonpressed4. Whichever
                        // one ran last leaves its result there.
                        Variant buttonPressed = Variant.CreateVariant((object)f._Variables["buttonpressed4"]);
                        // setTimeout is true with 4 seconds and topMost is false. The message
                        // closes by itself and can sit behind other windows.
                        BrataVex.Actions.Runtime.DisplayActions.ShowDialog(dialogContent: new TextVariant(@"SERVIDOR EM MANUTENÇÃO, FAVOR TENTAR DENOVO EM 24HRS."), optionalTitle: new TextVariant(@"ID INVALIDO"), buttonPressed: ref buttonPressed, iconType: DialogIconType.Information, top: 0, left: 0, setTimeout: true, timeoutInSeconds: 4, topMost: false);
                        f._Variables["buttonpressed4"] = buttonPressed;
                    }
                    catch (ActionException actionExceptionVariable)
                    {
                        if (JobStopRequestReceived)
                            throw new JobStoppedAbruptlyException();
                        // Only dialog IDs 1110101 and 1110102 are rethrown. Any other
                        // ActionException is swallowed, and restart is still set below.
                        if (actionExceptionVariable.ID == 1110101)
                            throw;
                        if (actionExceptionVariable.ID == 1110102)
                            throw;
                    }
                    if (JobStopRequestReceived)
                        throw new JobStoppedAbruptlyException();
                    //end jobaction DisplayMessage
                    tries = 0;
                    //start jobaction SetVariable
                    f.OnEnteringStep(nameOfFunctionUnderExecution = @"TESTSERV", currentActionOfJobFunction = 3, @"Set Variable", false);
                    if (JobStopRequestReceived)
                        throw new JobStoppedAbruptlyException();

                    // restart is set to 1 by SetVariable. The value is copied into a local and
                    // written back, like the action variables in Proxifier.
                    Variant variableValue = new NumericVariant(1);
                    Variant restart = Variant.CreateVariant((object)f._Variables["restart"]);
                    // SetVariable writes variableValue into restart by ref. Without the write-back
                    // on the next line, the dictionary would keep the old value.
                    Variables.SetVariable(variableValue, ref restart);
                    // The caller sees restart = 1 only after this write-back, and it happens
                    // before the early return.
                    f._Variables["restart"] = restart;

                    if (JobStopRequestReceived)
                        throw new JobStoppedAbruptlyException();
                    //end jobaction SetVariable
                    tries = 0;
                    //start jobaction ExitRun
                    f.OnEnteringStep(nameOfFunctionUnderExecution = @"TESTSERV", currentActionOfJobFunction = 4, @"Exit Function", false);
                    if (JobStopRequestReceived)
                        throw new JobStoppedAbruptlyException();
                    // Returns without closing ftpconnection2, so the close below runs only when
                    // update is not 1.
                    return;
                    //end jobaction ExitRun
                }
                // Reached for every update value other than 1, including 2. The close at step 6
                // therefore runs before the test for 2 below.
                if (JobStopRequestReceived)
                    throw new JobStoppedAbruptlyException();
                tries = 0;
                //start jobaction CloseFtpConnection
                f.OnEnteringStep(nameOfFunctionUnderExecution = @"TESTSERV", currentActionOfJobFunction = 6, @"Close FTP Connection", false);
                if (JobStopRequestReceived)
                    throw new JobStoppedAbruptlyException();
                try
                {
                    // Closes the connection object stored in the job variable ftpconnection2.
                    // Nothing is written back afterwards, so the variable keeps referring to that
                    // connection object.
                    BrataVex.Actions.Runtime.FtpActions.CloseFtpConnection(ftpconnection: f._Variables["ftpconnection2"]);
                }
                catch (ActionException actionExceptionVariable)
                {
                    if (JobStopRequestReceived)
                        throw new JobStoppedAbruptlyException();
                    // Only ID 1030201 is rethrown. Any other close error is swallowed, and the
                    // function goes on to the test for 2.
                    if (actionExceptionVariable.ID == 1030201)
                        throw;
                }
                if (JobStopRequestReceived)
                    throw new JobStoppedAbruptlyException();
                //end jobaction CloseFtpConnection
                tries = 0;
                //start jobaction EndIf
                f.OnEnteringStep(nameOfFunctionUnderExecution = @"TESTSERV", currentActionOfJobFunction = 7, @"End If", false);
                if (JobStopRequestReceived)
                    throw new JobStoppedAbruptlyException();
                //end jobaction EndIf
                if (JobStopRequestReceived)
                    throw new JobStoppedAbruptlyException();
                tries = 0;
                //start jobaction If
                f.OnEnteringStep(nameOfFunctionUnderExecution = @"TESTSERV", currentActionOfJobFunction = 8, @"If", false);
                if (JobStopRequestReceived)
                    throw new JobStoppedAbruptlyException();
                // Takes the offline branch when update equals 2. By this point the close at step 6
                // has already run for this value.
                if (BrataVex.Actions.Runtime.Conditionals.If(f._Variables["update"], new NumericVariant(2), ComparisonIdentifier.Equal_To, false))
                {
                    if (JobStopRequestReceived)
                        throw new JobStoppedAbruptlyException();
                    tries = 0;
                    //start jobaction DisplayMessage
                    f.OnEnteringStep(nameOfFunctionUnderExecution = @"TESTSERV", currentActionOfJobFunction = 9, @"Display Message", false);
                    if (JobStopRequestReceived)
                        throw new JobStoppedAbruptlyException();
                    try
                    {
                        Variant buttonPressed = Variant.CreateVariant((object)f._Variables["buttonpressed4"]);
                        // setTimeout is false here, unlike the maintenance dialog. The value 4 is
                        // still passed as timeoutInSeconds.
                        BrataVex.Actions.Runtime.DisplayActions.ShowDialog(dialogContent: new TextVariant("SERVIDOR OFF-LINE!\r\nEscolha outro, por enquanto.\r\nObrigado."), optionalTitle: new TextVariant(@"ERRO"), buttonPressed: ref buttonPressed, iconType: DialogIconType.Information, top: 0, left: 0, setTimeout: false, timeoutInSeconds: 4, topMost: false);
                        f._Variables["buttonpressed4"] = buttonPressed;
                    }
                    catch (ActionException actionExceptionVariable)
                    {
                        if (JobStopRequestReceived)
                            throw new JobStoppedAbruptlyException();
                        // Only IDs 1110101 and 1110102 are rethrown. Any other ActionException is
                        // swallowed, and restart is still set to 1.
                        if (actionExceptionVariable.ID == 1110101)
                            throw;
                        if (actionExceptionVariable.ID == 1110102)
                            throw;
                    }
                    if (JobStopRequestReceived)
                        throw new JobStoppedAbruptlyException();
                    //end jobaction DisplayMessage
                    tries = 0;
                    //start jobaction SetVariable
                    f.OnEnteringStep(nameOfFunctionUnderExecution = @"TESTSERV", currentActionOfJobFunction = 10, @"Set Variable", false);
                    if (JobStopRequestReceived)
                        throw new JobStoppedAbruptlyException();

                    // restart is set to 1 here too, the same as on the update 1 path, so the
                    // caller cannot tell the two cases apart from restart alone.
                    Variant variableValue = new NumericVariant(1);
                    Variant restart = Variant.CreateVariant((object)f._Variables["restart"]);
                    Variables.SetVariable(variableValue, ref restart);
                    f._Variables["restart"] = restart;

                    if (JobStopRequestReceived)
                        throw new JobStoppedAbruptlyException();
                    //end jobaction SetVariable
                    tries = 0;
                    //start jobaction ExitRun
                    f.OnEnteringStep(nameOfFunctionUnderExecution = @"TESTSERV", currentActionOfJobFunction = 11, @"Exit Function", false);
                    if (JobStopRequestReceived)
                        throw new JobStoppedAbruptlyException();
                    // Returns for update 2, so steps 13 to 15 run only when update is neither 1
                    // nor 2.
                    return;
                    //end jobaction ExitRun
                }
                if (JobStopRequestReceived)
                    throw new JobStoppedAbruptlyException();
                tries = 0;
                //start jobaction CloseFtpConnection
                f.OnEnteringStep(nameOfFunctionUnderExecution = @"TESTSERV", currentActionOfJobFunction = 13, @"Close FTP Connection", false);
                if (JobStopRequestReceived)
                    throw new JobStoppedAbruptlyException();
                try
                {
                    // Reached only when update is neither 1 nor 2. It targets the same
                    // ftpconnection2 variable as step 6.
                    BrataVex.Actions.Runtime.FtpActions.CloseFtpConnection(ftpconnection: f._Variables["ftpconnection2"]);
                }
                catch (ActionException actionExceptionVariable)
                {
                    if (JobStopRequestReceived)
                        throw new JobStoppedAbruptlyException();
                    // Only ID 1030201 is rethrown. Other close errors are swallowed, so the
                    // function still reaches Exit Function.
                    if (actionExceptionVariable.ID == 1030201)
                        throw;
                }
                if (JobStopRequestReceived)
                    throw new JobStoppedAbruptlyException();
                //end jobaction CloseFtpConnection
                tries = 0;
                //start jobaction EndIf
                f.OnEnteringStep(nameOfFunctionUnderExecution = @"TESTSERV", currentActionOfJobFunction = 14, @"End If", false);
                if (JobStopRequestReceived)
                    throw new JobStoppedAbruptlyException();
                //end jobaction EndIf
                if (JobStopRequestReceived)
                    throw new JobStoppedAbruptlyException();
                // The Exit Function step only reports its step number and checks for a stop. The
                // method then ends by running past its last statement.
                tries = 0;
                //start jobaction ExitRun
                f.OnEnteringStep(nameOfFunctionUnderExecution = @"TESTSERV", currentActionOfJobFunction = 15, @"Exit Function", false);
                // A stop request that arrives during the final step still surfaces as an exception
                // instead of a normal return.
                if (JobStopRequestReceived)
                    throw new JobStoppedAbruptlyException();
                //end jobaction ExitRun
                //end jobfunction
            }
        }
    }
}
