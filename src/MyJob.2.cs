/*
 * Runs a scripted job step by step: it calls a first registered job function, shows a notice and a
 * dialog, then pings four hosts and stores each round-trip time in the shared _Variables table.
 * Those times are formatted into a pick list, and the user's choice picks a branch. Each branch
 * force-kills two named executables and then calls the matching registered function through
 * CompiledJob.JobFunctionsTable. Every step first reports itself through OnEnteringStep and checks
 * the static CompiledJob.JobStopRequestReceived flag before and after its action, so a stop
 * request surfaces as JobStoppedAbruptlyException at the next step boundary. After the branches, a
 * final registered function runs and the job is ended with exit code 0.
 */
using System.Linq;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Threading;
using System.Windows.Forms;
using BrataVex.Shared.Runtime;
using BrataVex.Shared.Runtime.Actions;
using BrataVex.Shared.Runtime.Compiler;
using BrataVex.Shared.Runtime.Variants;

namespace BrataVex.Actions.Runtime
{
    public partial class MyJob:CompiledJob
    {
        /// <summary>
        /// Executes the whole Main sequence in one synchronous pass. The step numbers passed to
        /// OnEnteringStep increase down the method, so the runtime can follow progress. Most action
        /// failures arrive as ActionException and are absorbed, so the job moves on to the next
        /// step; only a stop request or one of the specific error IDs rethrown below leaves the
        /// method early.
        /// </summary>
        public override void Main_StepTrigger(bool invokedThroughJumpstart)
        {
            // Each step starts by resetting the shared retry counter to 0, so a retry budget used
            // by an earlier step never carries into the next one.
            tries = 0;
            // thisJob is just this under another name; each step declares a fresh alias (thisJob2,
            // thisJob3 and so on) because C# forbids declaring the same local name twice in one
            // method scope.
            MyJob thisJob = this;
            nameOfFunctionUnderExecution = "Main";
            // The embedded assignment stores the step number in currentActionOfJobFunction and
            // passes the same value to OnEnteringStep, so the field and the reported step always
            // agree; here that value is 1, with the label "Run Function".
            thisJob.OnEnteringStep(nameOfFunctionUnderExecution, currentActionOfJobFunction = 1, "Run Function", false);
            // The stop flag is checked before the action runs, so a stop requested while
            // OnEnteringStep was running prevents the action from starting at all.
            if (CompiledJob.JobStopRequestReceived)
            {
                throw new JobStoppedAbruptlyException();
            }

            // Calls the function registered under this key synchronously, passing false as its
            // only argument; Main waits here until that call returns or throws, and any exception
            // it raises is not caught here.
            CompiledJob.JobFunctionsTable["SENHASITE"].Invoke(false);
            // The check after the call catches a stop that was requested while the called function
            // was running, before any further step is reported.
            if (CompiledJob.JobStopRequestReceived)
            {
                throw new JobStoppedAbruptlyException();
            }

            tries = 0;
            MyJob thisJob2 = this;
            nameOfFunctionUnderExecution = "Main";
            // Step 3 is a label step: it only records its entry and performs no action, which is
            // why two stop checks follow each other with nothing in between.
            thisJob2.OnEnteringStep(nameOfFunctionUnderExecution, currentActionOfJobFunction = 3, "Label", false);
            if (CompiledJob.JobStopRequestReceived)
            {
                throw new JobStoppedAbruptlyException();
            }
            if (CompiledJob.JobStopRequestReceived)
            {
                throw new JobStoppedAbruptlyException();
            }

            tries = 0;
            MyJob thisJob3 = this;
            nameOfFunctionUnderExecution = "Main";
            thisJob3.OnEnteringStep(nameOfFunctionUnderExecution, currentActionOfJobFunction = 4, "Display Notification", false);
            if (CompiledJob.JobStopRequestReceived)
            {
                throw new JobStoppedAbruptlyException();
            }

            // The text is built as a TextVariant and cast to string because OnDisplayNotification
            // takes a plain string; the cast picks up the variant's conversion operator.
            base.OnDisplayNotification((string)new TextVariant("Verificando Ping"));
            if (CompiledJob.JobStopRequestReceived)
            {
                throw new JobStoppedAbruptlyException();
            }

            tries = 0;
            MyJob thisJob4 = this;
            nameOfFunctionUnderExecution = "Main";
            thisJob4.OnEnteringStep(nameOfFunctionUnderExecution, currentActionOfJobFunction = 5, "Display Message", false);
            if (CompiledJob.JobStopRequestReceived)
            {
                throw new JobStoppedAbruptlyException();
            }

            try
            {
                // Both string literals convert implicitly to TextVariant, which is the parameter
                // type DisplayActions.ShowDialog expects.
                TextVariant message = "Estamos verificamos o PING até nossos servidores.";
                TextVariant title = "fennovio - Redutor de Lag v 0.5 alpha";
                // The value currently stored under "buttonpressed" goes through
                // Variant.CreateVariant into a local, which is passed by ref so the dialog can
                // replace it.
                Variant buttonPressed = Variant.CreateVariant(_Variables["buttonpressed"]);
                DisplayActions.ShowDialog(message, title, ref buttonPressed, 1, 0, 0, true, 3, true);
                // This write-back runs only if ShowDialog returns normally; if it throws,
                // "buttonpressed" keeps its earlier value.
                _Variables["buttonpressed"] = buttonPressed;
            }
            catch (ActionException e)
            {
                // Any ActionException from the dialog is absorbed after the stop check, so a
                // dialog failure never ends the job by itself.
                if (CompiledJob.JobStopRequestReceived)
                {
                    throw new JobStoppedAbruptlyException();
                }
            }
            if (CompiledJob.JobStopRequestReceived)
            {
                throw new JobStoppedAbruptlyException();
            }

            // tries is reset once, outside the loop; resetting it inside would give the Ping step
            // an endless retry budget.
            tries = 0;
            // The loop exists only to support retrying the Ping step; every path out of the body
            // either runs continue for a retry or reaches the break at the end.
            while (true)
            {
                MyJob thisJob5 = this;
                nameOfFunctionUnderExecution = "Main";
                // Because entry is reported inside the loop, each retry reports step 6 again
                // before the next attempt.
                thisJob5.OnEnteringStep(nameOfFunctionUnderExecution, currentActionOfJobFunction = 6, "Ping", false);
                if (CompiledJob.JobStopRequestReceived)
                {
                    throw new JobStoppedAbruptlyException();
                }

                try
                {
                    TextVariant ipAddress = "203.0.113.1";
                    // Round-trip time and result object are read from "roundtriptime" and
                    // "pingresult" and passed by ref; this first host feeds the NY line of the
                    // later pick list.
                    Variant resultObject = Variant.CreateVariant(_Variables["pingresult"]);
                    Variant roundTripTime = Variant.CreateVariant(_Variables["roundtriptime"]);
                    // The last argument, 2000, is passed straight through to SystemActions.Ping;
                    // how it is applied is decided inside that method.
                    SystemActions.Ping(ipAddress, ref resultObject, ref roundTripTime, 2000);
                    // The results are stored only when Ping returns normally; after a failed
                    // attempt the keys keep whatever they held before.
                    _Variables["pingresult"] = resultObject;
                    _Variables["roundtriptime"] = roundTripTime;
                }
                catch (ActionException e)
                {
                    if (CompiledJob.JobStopRequestReceived)
                    {
                        throw new JobStoppedAbruptlyException();
                    }

                    // Only error ID 1 is retried, and only while tries is below 1. Example: the
                    // first attempt fails with ID 1 while tries is 0, so tries becomes 1, the
                    // thread sleeps and the loop runs again; if the second attempt also fails with
                    // ID 1, tries < 1 is false, the switch exits and the loop breaks. Any other ID
                    // skips the retry at once.
                    switch (e.ID)
                    {
                        case 1:
                            if (tries < 1)
                            {
                                tries++;
                                // Thread.Sleep blocks the job thread for 2000 milliseconds before
                                // the retry; the stop flag is not checked during that wait, only
                                // when the loop reports step 6 again.
                                System.Threading.Thread.Sleep(2000);
                                // continue goes back to the top of the while loop, skipping the
                                // final break.
                                continue;
                            }
                            break;
                    }

                }
                // Reached after a successful ping, after a non-retryable error, or once the single
                // retry is used up; this ends the loop in every one of those cases.
                break;
            }
            if (CompiledJob.JobStopRequestReceived)
            {
                throw new JobStoppedAbruptlyException();
            }

            tries = 0;
            MyJob thisJob6 = this;
            nameOfFunctionUnderExecution = "Main";
            // Steps 7, 8 and 9 ping the other three hosts once each, with no retry loop; a failure
            // is absorbed and leaves that host's stored round-trip time unchanged.
            thisJob6.OnEnteringStep(nameOfFunctionUnderExecution, currentActionOfJobFunction = 7, "Ping", false);
            if (CompiledJob.JobStopRequestReceived)
            {
                throw new JobStoppedAbruptlyException();
            }

            try
            {
                TextVariant ipAddress = "203.0.113.2";
                // Each host writes to its own numbered key pair ("pingresult2"/"roundtriptime2"
                // here), so the four results never overwrite each other.
                Variant resultObject = Variant.CreateVariant(_Variables["pingresult2"]);
                Variant roundTripTime = Variant.CreateVariant(_Variables["roundtriptime2"]);
                SystemActions.Ping(ipAddress, ref resultObject, ref roundTripTime, 2000);
                _Variables["pingresult2"] = resultObject;
                _Variables["roundtriptime2"] = roundTripTime;
            }
            catch (ActionException e)
            {
                if (CompiledJob.JobStopRequestReceived)
                {
                    throw new JobStoppedAbruptlyException();
                }

            }
            if (CompiledJob.JobStopRequestReceived)
            {
                throw new JobStoppedAbruptlyException();
            }

            tries = 0;
            MyJob thisJob7 = this;
            nameOfFunctionUnderExecution = "Main";
            thisJob7.OnEnteringStep(nameOfFunctionUnderExecution, currentActionOfJobFunction = 8, "Ping", false);
            if (CompiledJob.JobStopRequestReceived)
            {
                throw new JobStoppedAbruptlyException();
            }

            try
            {
                TextVariant ipAddress = "203.0.113.3";
                // The third host's time goes to "roundtriptime3", which the pick list shows on its
                // JEDI line, not its third line.
                Variant resultObject = Variant.CreateVariant(_Variables["pingresult3"]);
                Variant roundTripTime = Variant.CreateVariant(_Variables["roundtriptime3"]);
                SystemActions.Ping(ipAddress, ref resultObject, ref roundTripTime, 2000);
                _Variables["pingresult3"] = resultObject;
                _Variables["roundtriptime3"] = roundTripTime;
            }
            catch (ActionException e)
            {
                if (CompiledJob.JobStopRequestReceived)
                {
                    throw new JobStoppedAbruptlyException();
                }

            }
            if (CompiledJob.JobStopRequestReceived)
            {
                throw new JobStoppedAbruptlyException();
            }

            tries = 0;
            MyJob thisJob8 = this;
            nameOfFunctionUnderExecution = "Main";
            thisJob8.OnEnteringStep(nameOfFunctionUnderExecution, currentActionOfJobFunction = 9, "Ping", false);
            if (CompiledJob.JobStopRequestReceived)
            {
                throw new JobStoppedAbruptlyException();
            }

            try
            {
                TextVariant ipAddress = "203.0.113.4";
                // The fourth host's time goes to "roundtriptime4", which the pick list shows on
                // its third line, DA.
                Variant resultObject = Variant.CreateVariant(_Variables["pingresult4"]);
                Variant roundTripTime = Variant.CreateVariant(_Variables["roundtriptime4"]);
                SystemActions.Ping(ipAddress, ref resultObject, ref roundTripTime, 2000);
                _Variables["pingresult4"] = resultObject;
                _Variables["roundtriptime4"] = roundTripTime;
            }
            catch (ActionException e)
            {
                if (CompiledJob.JobStopRequestReceived)
                {
                    throw new JobStoppedAbruptlyException();
                }

            }
            if (CompiledJob.JobStopRequestReceived)
            {
                throw new JobStoppedAbruptlyException();
            }

            tries = 0;
            MyJob thisJob9 = this;
            nameOfFunctionUnderExecution = "Main";
            thisJob9.OnEnteringStep(nameOfFunctionUnderExecution, currentActionOfJobFunction = 10, "Display Notification", false);
            if (CompiledJob.JobStopRequestReceived)
            {
                throw new JobStoppedAbruptlyException();
            }

            // This notice runs unconditionally, even when some or all of the pings above failed
            // and their variables still hold older values.
            base.OnDisplayNotification((string)new TextVariant("ESCOLHA O SERVER COM MENOR PING"));
            if (CompiledJob.JobStopRequestReceived)
            {
                throw new JobStoppedAbruptlyException();
            }

            tries = 0;
            MyJob thisJob10 = this;
            nameOfFunctionUnderExecution = "Main";
            thisJob10.OnEnteringStep(nameOfFunctionUnderExecution, currentActionOfJobFunction = 11, "Display Select from List Dialog", false);
            if (CompiledJob.JobStopRequestReceived)
            {
                throw new JobStoppedAbruptlyException();
            }

            try
            {
                // listName and message are the two text arguments passed first to
                // DisplaySelectDialog.
                TextVariant listName = "Servidores";
                TextVariant message = "Conectar em qual servidor?";
                // Builds one string with four lines separated by \r\n, in the order NY, LA, DA,
                // JEDI, taking the times from keys 1, 2, 4 and 3. Example: with stored times 40,
                // 55, 70 and 90 under roundtriptime, roundtriptime2, roundtriptime3 and
                // roundtriptime4, the text reads "NY (Ping: 40)", "LA (Ping: 55)", "DA (Ping:
                // 90)", "JEDI (Ping: 70)". The leading empty TextVariant makes the first + a
                // TextVariant concatenation, so the stored values join through the variant
                // operators.
                Variant listItems = (TextVariant)"" + (TextVariant)"NY (Ping: " + _Variables["roundtriptime"] + (TextVariant)")\r\nLA (Ping: " + _Variables["roundtriptime2"] + (TextVariant)")\r\nDA (Ping: " + _Variables["roundtriptime4"] + (TextVariant)")\r\nJEDI (Ping: " + _Variables["roundtriptime3"] + (TextVariant)")";
                Variant selectedItem = Variant.CreateVariant(_Variables["selecteditem"]);
                Variant selectedIndex = Variant.CreateVariant(_Variables["selectedindex"]);
                // The select dialog keeps its button result under "buttonpressed3", apart from the
                // "buttonpressed" key used by the earlier message dialog.
                Variant buttonPressed = Variant.CreateVariant(_Variables["buttonpressed3"]);
                // The chosen item, its index and the pressed button come back through the three
                // ref arguments; the boolean flags are passed through as given.
                DisplayActions.DisplaySelectDialog(listName, message, listItems, ref selectedItem, ref selectedIndex, ref buttonPressed, true, false, false, false, true);
                // All three results are written back together, and only when the dialog returns
                // normally.
                _Variables["selecteditem"] = selectedItem;
                _Variables["selectedindex"] = selectedIndex;
                _Variables["buttonpressed3"] = buttonPressed;
            }
            catch (ActionException e)
            {
                if (CompiledJob.JobStopRequestReceived)
                {
                    throw new JobStoppedAbruptlyException();
                }

                // Two specific error IDs are rethrown unchanged with throw;, which keeps the
                // original stack trace and ends Main with that ActionException. Any other ID is
                // absorbed, leaving "selecteditem" and "buttonpressed3" at their earlier values
                // for the checks below.
                switch (e.ID)
                {
                    case 1110501:
                        throw;
                }
                switch (e.ID)
                {
                    case 1110502:
                        throw;
                }
            }
            if (CompiledJob.JobStopRequestReceived)
            {
                throw new JobStoppedAbruptlyException();
            }

            tries = 0;
            MyJob thisJob11 = this;
            nameOfFunctionUnderExecution = "Main";
            thisJob11.OnEnteringStep(nameOfFunctionUnderExecution, currentActionOfJobFunction = 12, "If", false);
            if (CompiledJob.JobStopRequestReceived)
            {
                throw new JobStoppedAbruptlyException();
            }

            // The first check after the dialog compares the pressed button with "OK" using
            // comparison mode 1. When it matches, the job is asked to end before any server branch
            // is looked at.
            if (Conditionals.If(_Variables["buttonpressed3"], (TextVariant)"OK", 1, false))
            {
                if (CompiledJob.JobStopRequestReceived)
                {
                    throw new JobStoppedAbruptlyException();
                }

                tries = 0;
                MyJob thisJob12 = this;
                nameOfFunctionUnderExecution = "Main";
                thisJob12.OnEnteringStep(nameOfFunctionUnderExecution, currentActionOfJobFunction = 13, "End Job", false);
                if (CompiledJob.JobStopRequestReceived)
                {
                    throw new JobStoppedAbruptlyException();
                }

                NumericVariant exitCode = 0m;
                // EndJob receives exit code 0 and a null second argument; the End If step below is
                // reported only if control comes back from this call.
                Conditionals.EndJob(exitCode, null, false);
                if (CompiledJob.JobStopRequestReceived)
                {
                    throw new JobStoppedAbruptlyException();
                }

                tries = 0;
                MyJob thisJob13 = this;
                nameOfFunctionUnderExecution = "Main";
                thisJob13.OnEnteringStep(nameOfFunctionUnderExecution, currentActionOfJobFunction = 14, "End If", false);
                if (CompiledJob.JobStopRequestReceived)
                {
                    throw new JobStoppedAbruptlyException();
                }

            }
            if (CompiledJob.JobStopRequestReceived)
            {
                throw new JobStoppedAbruptlyException();
            }

            tries = 0;
            MyJob thisJob14 = this;
            nameOfFunctionUnderExecution = "Main";
            thisJob14.OnEnteringStep(nameOfFunctionUnderExecution, currentActionOfJobFunction = 15, "If", false);
            if (CompiledJob.JobStopRequestReceived)
            {
                throw new JobStoppedAbruptlyException();
            }

            // The server branches are four separate if statements, checked in the order NY, JEDI,
            // DA, LA. Each compares "selecteditem" with a fixed name using comparison mode 8, and
            // a later branch is checked whether or not an earlier one ran.
            if (Conditionals.If(_Variables["selecteditem"], (TextVariant)"NY", 8, false))
            {
                if (CompiledJob.JobStopRequestReceived)
                {
                    throw new JobStoppedAbruptlyException();
                }

                tries = 0;
                MyJob thisJob15 = this;
                nameOfFunctionUnderExecution = "Main";
                thisJob15.OnEnteringStep(nameOfFunctionUnderExecution, currentActionOfJobFunction = 16, "Display Notification", false);
                if (CompiledJob.JobStopRequestReceived)
                {
                    throw new JobStoppedAbruptlyException();
                }

                // Every branch starts the same way: a notice, then two forced kills, so no earlier
                // instance of either executable is still running when the tunnel function starts.
                base.OnDisplayNotification((string)new TextVariant("Fechando Instancias Antes de Prosseguir."));
                if (CompiledJob.JobStopRequestReceived)
                {
                    throw new JobStoppedAbruptlyException();
                }

                tries = 0;
                MyJob thisJob16 = this;
                nameOfFunctionUnderExecution = "Main";
                thisJob16.OnEnteringStep(nameOfFunctionUnderExecution, currentActionOfJobFunction = 17, "Run DOS Command", false);
                if (CompiledJob.JobStopRequestReceived)
                {
                    throw new JobStoppedAbruptlyException();
                }

                try
                {
                    // The whole command line, including the /IM image-name filter and the /F force
                    // flag of Windows taskkill, is in command, so args stays empty.
                    TextVariant command = "Taskkill /IM plink.exe /F";
                    TextVariant args = "";
                    // Both kill steps share the keys "commandoutput", "commanderroroutput" and
                    // "commandexitcode", so after this branch those keys hold the results of the
                    // second kill only.
                    Variant output = Variant.CreateVariant(_Variables["commandoutput"]);
                    Variant errorOutput = Variant.CreateVariant(_Variables["commanderroroutput"]);
                    Variant exitCode = Variant.CreateVariant(_Variables["commandexitcode"]);
                    // Output, error output and exit code are returned through the three ref
                    // arguments and stored back below.
                    SystemActions.RunDOSCommand(command, args, ref output, ref errorOutput, ref exitCode);
                    _Variables["commandoutput"] = output;
                    _Variables["commanderroroutput"] = errorOutput;
                    _Variables["commandexitcode"] = exitCode;
                }
                catch (ActionException e)
                {
                    if (CompiledJob.JobStopRequestReceived)
                    {
                        throw new JobStoppedAbruptlyException();
                    }

                    // Only error ID 1100901 is rethrown and ends Main. Other ActionException IDs
                    // from the command are absorbed, so the branch goes on to the second kill.
                    switch (e.ID)
                    {
                        case 1100901:
                            throw;
                    }

                }
                if (CompiledJob.JobStopRequestReceived)
                {
                    throw new JobStoppedAbruptlyException();
                }

                tries = 0;
                MyJob thisJob17 = this;
                nameOfFunctionUnderExecution = "Main";
                thisJob17.OnEnteringStep(nameOfFunctionUnderExecution, currentActionOfJobFunction = 18, "Run DOS Command", false);
                if (CompiledJob.JobStopRequestReceived)
                {
                    throw new JobStoppedAbruptlyException();
                }

                try
                {
                    // The second kill targets the other executable with the same command form and
                    // the same error handling.
                    TextVariant command = "Taskkill /IM proxifier.exe /F";
                    TextVariant args = "";
                    Variant output = Variant.CreateVariant(_Variables["commandoutput"]);
                    Variant errorOutput = Variant.CreateVariant(_Variables["commanderroroutput"]);
                    Variant exitCode = Variant.CreateVariant(_Variables["commandexitcode"]);
                    SystemActions.RunDOSCommand(command, args, ref output, ref errorOutput, ref exitCode);
                    _Variables["commandoutput"] = output;
                    _Variables["commanderroroutput"] = errorOutput;
                    _Variables["commandexitcode"] = exitCode;
                }
                catch (ActionException e)
                {
                    if (CompiledJob.JobStopRequestReceived)
                    {
                        throw new JobStoppedAbruptlyException();
                    }

                    switch (e.ID)
                    {
                        case 1100901:
                            throw;
                    }

                }
                if (CompiledJob.JobStopRequestReceived)
                {
                    throw new JobStoppedAbruptlyException();
                }

                tries = 0;
                MyJob thisJob18 = this;
                nameOfFunctionUnderExecution = "Main";
                thisJob18.OnEnteringStep(nameOfFunctionUnderExecution, currentActionOfJobFunction = 19, "Display Notification", false);
                if (CompiledJob.JobStopRequestReceived)
                {
                    throw new JobStoppedAbruptlyException();
                }

                // Shown after both kill steps have finished or had their errors absorbed, just
                // before the tunnel function is called.
                base.OnDisplayNotification((string)new TextVariant("Abrindo tunnel com NY."));
                if (CompiledJob.JobStopRequestReceived)
                {
                    throw new JobStoppedAbruptlyException();
                }

                tries = 0;
                MyJob thisJob19 = this;
                nameOfFunctionUnderExecution = "Main";
                thisJob19.OnEnteringStep(nameOfFunctionUnderExecution, currentActionOfJobFunction = 20, "Run Function", false);
                if (CompiledJob.JobStopRequestReceived)
                {
                    throw new JobStoppedAbruptlyException();
                }

                // Runs the function registered under "NY" synchronously. Any exception from it is
                // not caught here and ends Main.
                CompiledJob.JobFunctionsTable["NY"].Invoke(false);
                if (CompiledJob.JobStopRequestReceived)
                {
                    throw new JobStoppedAbruptlyException();
                }

                tries = 0;
                MyJob thisJob20 = this;
                nameOfFunctionUnderExecution = "Main";
                thisJob20.OnEnteringStep(nameOfFunctionUnderExecution, currentActionOfJobFunction = 21, "Display Notification", false);
                if (CompiledJob.JobStopRequestReceived)
                {
                    throw new JobStoppedAbruptlyException();
                }

                // The success notice depends only on the function returning normally; it does not
                // check any value the function may have stored.
                base.OnDisplayNotification((string)new TextVariant("Tunnel com NY: OK"));
                if (CompiledJob.JobStopRequestReceived)
                {
                    throw new JobStoppedAbruptlyException();
                }

                tries = 0;
                MyJob thisJob21 = this;
                nameOfFunctionUnderExecution = "Main";
                // Reporting the End If step closes the NY branch; the JEDI check that follows is
                // still evaluated.
                thisJob21.OnEnteringStep(nameOfFunctionUnderExecution, currentActionOfJobFunction = 22, "End If", false);
                if (CompiledJob.JobStopRequestReceived)
                {
                    throw new JobStoppedAbruptlyException();
                }

            }
            if (CompiledJob.JobStopRequestReceived)
            {
                throw new JobStoppedAbruptlyException();
            }

            tries = 0;
            MyJob thisJob22 = this;
            nameOfFunctionUnderExecution = "Main";
            thisJob22.OnEnteringStep(nameOfFunctionUnderExecution, currentActionOfJobFunction = 23, "If", false);
            if (CompiledJob.JobStopRequestReceived)
            {
                throw new JobStoppedAbruptlyException();
            }

            // The JEDI branch repeats the NY pattern in full: a notice, two forced kills with the
            // same rethrown ID, a tunnel notice, a call to the function registered under "JEDI",
            // and a success notice.
            if (Conditionals.If(_Variables["selecteditem"], (TextVariant)"JEDI", 8, false))
            {
                if (CompiledJob.JobStopRequestReceived)
                {
                    throw new JobStoppedAbruptlyException();
                }

                tries = 0;
                MyJob thisJob23 = this;
                nameOfFunctionUnderExecution = "Main";
                thisJob23.OnEnteringStep(nameOfFunctionUnderExecution, currentActionOfJobFunction = 24, "Display Notification", false);
                if (CompiledJob.JobStopRequestReceived)
                {
                    throw new JobStoppedAbruptlyException();
                }

                base.OnDisplayNotification((string)new TextVariant("Fechando Instancias Antes de Prosseguir."));
                if (CompiledJob.JobStopRequestReceived)
                {
                    throw new JobStoppedAbruptlyException();
                }

                tries = 0;
                MyJob thisJob24 = this;
                nameOfFunctionUnderExecution = "Main";
                thisJob24.OnEnteringStep(nameOfFunctionUnderExecution, currentActionOfJobFunction = 25, "Run DOS Command", false);
                if (CompiledJob.JobStopRequestReceived)
                {
                    throw new JobStoppedAbruptlyException();
                }

                try
                {
                    // This kill writes to the same shared command-result keys as the NY branch, so
                    // a later branch overwrites what an earlier one stored.
                    TextVariant command = "Taskkill /IM plink.exe /F";
                    TextVariant args = "";
                    Variant output = Variant.CreateVariant(_Variables["commandoutput"]);
                    Variant errorOutput = Variant.CreateVariant(_Variables["commanderroroutput"]);
                    Variant exitCode = Variant.CreateVariant(_Variables["commandexitcode"]);
                    SystemActions.RunDOSCommand(command, args, ref output, ref errorOutput, ref exitCode);
                    _Variables["commandoutput"] = output;
                    _Variables["commanderroroutput"] = errorOutput;
                    _Variables["commandexitcode"] = exitCode;
                }
                catch (ActionException e)
                {
                    if (CompiledJob.JobStopRequestReceived)
                    {
                        throw new JobStoppedAbruptlyException();
                    }

                    // As in every kill step, only ID 1100901 escapes; all other failures are
                    // absorbed.
                    switch (e.ID)
                    {
                        case 1100901:
                            throw;
                    }

                }
                if (CompiledJob.JobStopRequestReceived)
                {
                    throw new JobStoppedAbruptlyException();
                }

                tries = 0;
                MyJob thisJob25 = this;
                nameOfFunctionUnderExecution = "Main";
                thisJob25.OnEnteringStep(nameOfFunctionUnderExecution, currentActionOfJobFunction = 26, "Run DOS Command", false);
                if (CompiledJob.JobStopRequestReceived)
                {
                    throw new JobStoppedAbruptlyException();
                }

                try
                {
                    TextVariant command = "Taskkill /IM proxifier.exe /F";
                    TextVariant args = "";
                    Variant output = Variant.CreateVariant(_Variables["commandoutput"]);
                    Variant errorOutput = Variant.CreateVariant(_Variables["commanderroroutput"]);
                    Variant exitCode = Variant.CreateVariant(_Variables["commandexitcode"]);
                    SystemActions.RunDOSCommand(command, args, ref output, ref errorOutput, ref exitCode);
                    _Variables["commandoutput"] = output;
                    _Variables["commanderroroutput"] = errorOutput;
                    _Variables["commandexitcode"] = exitCode;
                }
                catch (ActionException e)
                {
                    if (CompiledJob.JobStopRequestReceived)
                    {
                        throw new JobStoppedAbruptlyException();
                    }

                    switch (e.ID)
                    {
                        case 1100901:
                            throw;
                    }

                }
                if (CompiledJob.JobStopRequestReceived)
                {
                    throw new JobStoppedAbruptlyException();
                }

                tries = 0;
                MyJob thisJob26 = this;
                nameOfFunctionUnderExecution = "Main";
                thisJob26.OnEnteringStep(nameOfFunctionUnderExecution, currentActionOfJobFunction = 27, "Display Notification", false);
                if (CompiledJob.JobStopRequestReceived)
                {
                    throw new JobStoppedAbruptlyException();
                }

                base.OnDisplayNotification((string)new TextVariant("Abrindo tunnel JEDI, isso mesmo... JEDI!"));
                if (CompiledJob.JobStopRequestReceived)
                {
                    throw new JobStoppedAbruptlyException();
                }

                tries = 0;
                MyJob thisJob27 = this;
                nameOfFunctionUnderExecution = "Main";
                thisJob27.OnEnteringStep(nameOfFunctionUnderExecution, currentActionOfJobFunction = 28, "Run Function", false);
                if (CompiledJob.JobStopRequestReceived)
                {
                    throw new JobStoppedAbruptlyException();
                }

                // Calls the function registered under "JEDI", with the same synchronous, uncaught
                // behaviour as the NY call.
                CompiledJob.JobFunctionsTable["JEDI"].Invoke(false);
                if (CompiledJob.JobStopRequestReceived)
                {
                    throw new JobStoppedAbruptlyException();
                }

                tries = 0;
                MyJob thisJob28 = this;
                nameOfFunctionUnderExecution = "Main";
                thisJob28.OnEnteringStep(nameOfFunctionUnderExecution, currentActionOfJobFunction = 29, "Display Notification", false);
                if (CompiledJob.JobStopRequestReceived)
                {
                    throw new JobStoppedAbruptlyException();
                }

                // This success notice is reached only after the JEDI function returns without
                // throwing.
                base.OnDisplayNotification((string)new TextVariant("Tunnel JEDI: OK"));
                if (CompiledJob.JobStopRequestReceived)
                {
                    throw new JobStoppedAbruptlyException();
                }

                tries = 0;
                MyJob thisJob29 = this;
                nameOfFunctionUnderExecution = "Main";
                thisJob29.OnEnteringStep(nameOfFunctionUnderExecution, currentActionOfJobFunction = 30, "End If", false);
                if (CompiledJob.JobStopRequestReceived)
                {
                    throw new JobStoppedAbruptlyException();
                }

            }
            if (CompiledJob.JobStopRequestReceived)
            {
                throw new JobStoppedAbruptlyException();
            }

            tries = 0;
            MyJob thisJob30 = this;
            nameOfFunctionUnderExecution = "Main";
            thisJob30.OnEnteringStep(nameOfFunctionUnderExecution, currentActionOfJobFunction = 31, "If", false);
            if (CompiledJob.JobStopRequestReceived)
            {
                throw new JobStoppedAbruptlyException();
            }

            // The DA branch is matched against "DA", the third line of the pick list, whose time
            // came from "roundtriptime4".
            if (Conditionals.If(_Variables["selecteditem"], (TextVariant)"DA", 8, false))
            {
                if (CompiledJob.JobStopRequestReceived)
                {
                    throw new JobStoppedAbruptlyException();
                }

                tries = 0;
                MyJob thisJob31 = this;
                nameOfFunctionUnderExecution = "Main";
                thisJob31.OnEnteringStep(nameOfFunctionUnderExecution, currentActionOfJobFunction = 32, "Display Notification", false);
                if (CompiledJob.JobStopRequestReceived)
                {
                    throw new JobStoppedAbruptlyException();
                }

                base.OnDisplayNotification((string)new TextVariant("Fechando Instancias Antes de Prosseguir."));
                if (CompiledJob.JobStopRequestReceived)
                {
                    throw new JobStoppedAbruptlyException();
                }

                tries = 0;
                MyJob thisJob32 = this;
                nameOfFunctionUnderExecution = "Main";
                thisJob32.OnEnteringStep(nameOfFunctionUnderExecution, currentActionOfJobFunction = 33, "Run DOS Command", false);
                if (CompiledJob.JobStopRequestReceived)
                {
                    throw new JobStoppedAbruptlyException();
                }

                try
                {
                    // First of the two forced kills in the DA branch, with the same command text
                    // and error handling as in the other branches.
                    TextVariant command = "Taskkill /IM plink.exe /F";
                    TextVariant args = "";
                    Variant output = Variant.CreateVariant(_Variables["commandoutput"]);
                    Variant errorOutput = Variant.CreateVariant(_Variables["commanderroroutput"]);
                    Variant exitCode = Variant.CreateVariant(_Variables["commandexitcode"]);
                    SystemActions.RunDOSCommand(command, args, ref output, ref errorOutput, ref exitCode);
                    _Variables["commandoutput"] = output;
                    _Variables["commanderroroutput"] = errorOutput;
                    _Variables["commandexitcode"] = exitCode;
                }
                catch (ActionException e)
                {
                    if (CompiledJob.JobStopRequestReceived)
                    {
                        throw new JobStoppedAbruptlyException();
                    }

                    switch (e.ID)
                    {
                        case 1100901:
                            throw;
                    }

                }
                if (CompiledJob.JobStopRequestReceived)
                {
                    throw new JobStoppedAbruptlyException();
                }

                tries = 0;
                MyJob thisJob33 = this;
                nameOfFunctionUnderExecution = "Main";
                thisJob33.OnEnteringStep(nameOfFunctionUnderExecution, currentActionOfJobFunction = 34, "Run DOS Command", false);
                if (CompiledJob.JobStopRequestReceived)
                {
                    throw new JobStoppedAbruptlyException();
                }

                try
                {
                    // Second forced kill in the DA branch; its output, error output and exit code
                    // replace the first kill's values in the shared keys.
                    TextVariant command = "Taskkill /IM proxifier.exe /F";
                    TextVariant args = "";
                    Variant output = Variant.CreateVariant(_Variables["commandoutput"]);
                    Variant errorOutput = Variant.CreateVariant(_Variables["commanderroroutput"]);
                    Variant exitCode = Variant.CreateVariant(_Variables["commandexitcode"]);
                    SystemActions.RunDOSCommand(command, args, ref output, ref errorOutput, ref exitCode);
                    _Variables["commandoutput"] = output;
                    _Variables["commanderroroutput"] = errorOutput;
                    _Variables["commandexitcode"] = exitCode;
                }
                catch (ActionException e)
                {
                    if (CompiledJob.JobStopRequestReceived)
                    {
                        throw new JobStoppedAbruptlyException();
                    }

                    switch (e.ID)
                    {
                        case 1100901:
                            throw;
                    }

                }
                if (CompiledJob.JobStopRequestReceived)
                {
                    throw new JobStoppedAbruptlyException();
                }

                tries = 0;
                MyJob thisJob34 = this;
                nameOfFunctionUnderExecution = "Main";
                thisJob34.OnEnteringStep(nameOfFunctionUnderExecution, currentActionOfJobFunction = 35, "Display Notification", false);
                if (CompiledJob.JobStopRequestReceived)
                {
                    throw new JobStoppedAbruptlyException();
                }

                // The notice text names the server in full, but the function key called below is
                // "DA", the same text the branch matched.
                base.OnDisplayNotification((string)new TextVariant("Abrindo tunnel com DALLAS."));
                if (CompiledJob.JobStopRequestReceived)
                {
                    throw new JobStoppedAbruptlyException();
                }

                tries = 0;
                MyJob thisJob35 = this;
                nameOfFunctionUnderExecution = "Main";
                thisJob35.OnEnteringStep(nameOfFunctionUnderExecution, currentActionOfJobFunction = 36, "Run Function", false);
                if (CompiledJob.JobStopRequestReceived)
                {
                    throw new JobStoppedAbruptlyException();
                }

                // Runs the function registered under "DA"; an exception from it ends Main.
                CompiledJob.JobFunctionsTable["DA"].Invoke(false);
                if (CompiledJob.JobStopRequestReceived)
                {
                    throw new JobStoppedAbruptlyException();
                }

                tries = 0;
                MyJob thisJob36 = this;
                nameOfFunctionUnderExecution = "Main";
                thisJob36.OnEnteringStep(nameOfFunctionUnderExecution, currentActionOfJobFunction = 37, "Display Notification", false);
                if (CompiledJob.JobStopRequestReceived)
                {
                    throw new JobStoppedAbruptlyException();
                }

                base.OnDisplayNotification((string)new TextVariant("Tunnel com DALLAS: OK"));
                if (CompiledJob.JobStopRequestReceived)
                {
                    throw new JobStoppedAbruptlyException();
                }

                tries = 0;
                MyJob thisJob37 = this;
                nameOfFunctionUnderExecution = "Main";
                thisJob37.OnEnteringStep(nameOfFunctionUnderExecution, currentActionOfJobFunction = 38, "End If", false);
                if (CompiledJob.JobStopRequestReceived)
                {
                    throw new JobStoppedAbruptlyException();
                }

            }
            if (CompiledJob.JobStopRequestReceived)
            {
                throw new JobStoppedAbruptlyException();
            }

            tries = 0;
            MyJob thisJob38 = this;
            nameOfFunctionUnderExecution = "Main";
            thisJob38.OnEnteringStep(nameOfFunctionUnderExecution, currentActionOfJobFunction = 39, "If", false);
            if (CompiledJob.JobStopRequestReceived)
            {
                throw new JobStoppedAbruptlyException();
            }

            // The LA branch is checked last of the four; it matches the second line of the pick
            // list, whose time came from "roundtriptime2".
            if (Conditionals.If(_Variables["selecteditem"], (TextVariant)"LA", 8, false))
            {
                if (CompiledJob.JobStopRequestReceived)
                {
                    throw new JobStoppedAbruptlyException();
                }

                tries = 0;
                MyJob thisJob39 = this;
                nameOfFunctionUnderExecution = "Main";
                thisJob39.OnEnteringStep(nameOfFunctionUnderExecution, currentActionOfJobFunction = 40, "Display Notification", false);
                if (CompiledJob.JobStopRequestReceived)
                {
                    throw new JobStoppedAbruptlyException();
                }

                base.OnDisplayNotification((string)new TextVariant("Fechando Instancias Antes de Prosseguir."));
                if (CompiledJob.JobStopRequestReceived)
                {
                    throw new JobStoppedAbruptlyException();
                }

                tries = 0;
                MyJob thisJob40 = this;
                nameOfFunctionUnderExecution = "Main";
                thisJob40.OnEnteringStep(nameOfFunctionUnderExecution, currentActionOfJobFunction = 41, "Run DOS Command", false);
                if (CompiledJob.JobStopRequestReceived)
                {
                    throw new JobStoppedAbruptlyException();
                }

                try
                {
                    // Forced kill of the first executable before the LA tunnel, as in the other
                    // three branches.
                    TextVariant command = "Taskkill /IM plink.exe /F";
                    TextVariant args = "";
                    Variant output = Variant.CreateVariant(_Variables["commandoutput"]);
                    Variant errorOutput = Variant.CreateVariant(_Variables["commanderroroutput"]);
                    Variant exitCode = Variant.CreateVariant(_Variables["commandexitcode"]);
                    SystemActions.RunDOSCommand(command, args, ref output, ref errorOutput, ref exitCode);
                    _Variables["commandoutput"] = output;
                    _Variables["commanderroroutput"] = errorOutput;
                    _Variables["commandexitcode"] = exitCode;
                }
                catch (ActionException e)
                {
                    if (CompiledJob.JobStopRequestReceived)
                    {
                        throw new JobStoppedAbruptlyException();
                    }

                    // Only error ID 1100901 is rethrown here, matching every other kill step.
                    switch (e.ID)
                    {
                        case 1100901:
                            throw;
                    }

                }
                if (CompiledJob.JobStopRequestReceived)
                {
                    throw new JobStoppedAbruptlyException();
                }

                tries = 0;
                MyJob thisJob41 = this;
                nameOfFunctionUnderExecution = "Main";
                thisJob41.OnEnteringStep(nameOfFunctionUnderExecution, currentActionOfJobFunction = 42, "Run DOS Command", false);
                if (CompiledJob.JobStopRequestReceived)
                {
                    throw new JobStoppedAbruptlyException();
                }

                try
                {
                    // Forced kill of the second executable before the LA tunnel.
                    TextVariant command = "Taskkill /IM proxifier.exe /F";
                    TextVariant args = "";
                    Variant output = Variant.CreateVariant(_Variables["commandoutput"]);
                    Variant errorOutput = Variant.CreateVariant(_Variables["commanderroroutput"]);
                    Variant exitCode = Variant.CreateVariant(_Variables["commandexitcode"]);
                    SystemActions.RunDOSCommand(command, args, ref output, ref errorOutput, ref exitCode);
                    _Variables["commandoutput"] = output;
                    _Variables["commanderroroutput"] = errorOutput;
                    _Variables["commandexitcode"] = exitCode;
                }
                catch (ActionException e)
                {
                    if (CompiledJob.JobStopRequestReceived)
                    {
                        throw new JobStoppedAbruptlyException();
                    }

                    switch (e.ID)
                    {
                        case 1100901:
                            throw;
                    }

                }
                if (CompiledJob.JobStopRequestReceived)
                {
                    throw new JobStoppedAbruptlyException();
                }

                tries = 0;
                MyJob thisJob42 = this;
                nameOfFunctionUnderExecution = "Main";
                thisJob42.OnEnteringStep(nameOfFunctionUnderExecution, currentActionOfJobFunction = 43, "Display Notification", false);
                if (CompiledJob.JobStopRequestReceived)
                {
                    throw new JobStoppedAbruptlyException();
                }

                base.OnDisplayNotification((string)new TextVariant("Abrindo tunnel com LA."));
                if (CompiledJob.JobStopRequestReceived)
                {
                    throw new JobStoppedAbruptlyException();
                }

                tries = 0;
                MyJob thisJob43 = this;
                nameOfFunctionUnderExecution = "Main";
                thisJob43.OnEnteringStep(nameOfFunctionUnderExecution, currentActionOfJobFunction = 44, "Run Function", false);
                if (CompiledJob.JobStopRequestReceived)
                {
                    throw new JobStoppedAbruptlyException();
                }

                // Runs the function registered under "LA" and waits for it to return.
                CompiledJob.JobFunctionsTable["LA"].Invoke(false);
                if (CompiledJob.JobStopRequestReceived)
                {
                    throw new JobStoppedAbruptlyException();
                }

                tries = 0;
                MyJob thisJob44 = this;
                nameOfFunctionUnderExecution = "Main";
                thisJob44.OnEnteringStep(nameOfFunctionUnderExecution, currentActionOfJobFunction = 45, "Display Notification", false);
                if (CompiledJob.JobStopRequestReceived)
                {
                    throw new JobStoppedAbruptlyException();
                }

                // This notice is the last action of the LA branch, shown only after the LA
                // function returns normally.
                base.OnDisplayNotification((string)new TextVariant("Tunnel com LA: OK"));
                if (CompiledJob.JobStopRequestReceived)
                {
                    throw new JobStoppedAbruptlyException();
                }

                tries = 0;
                MyJob thisJob45 = this;
                nameOfFunctionUnderExecution = "Main";
                thisJob45.OnEnteringStep(nameOfFunctionUnderExecution, currentActionOfJobFunction = 46, "End If", false);
                if (CompiledJob.JobStopRequestReceived)
                {
                    throw new JobStoppedAbruptlyException();
                }

            }
            if (CompiledJob.JobStopRequestReceived)
            {
                throw new JobStoppedAbruptlyException();
            }

            tries = 0;
            MyJob thisJob46 = this;
            nameOfFunctionUnderExecution = "Main";
            // This step runs after all four branch checks, whichever of them matched, including
            // when none did.
            thisJob46.OnEnteringStep(nameOfFunctionUnderExecution, currentActionOfJobFunction = 48, "Run Function", false);
            if (CompiledJob.JobStopRequestReceived)
            {
                throw new JobStoppedAbruptlyException();
            }

            // Calls the last registered function synchronously; as with the other function calls,
            // an exception from it is not caught here.
            CompiledJob.JobFunctionsTable["Proxifier"].Invoke(false);
            if (CompiledJob.JobStopRequestReceived)
            {
                throw new JobStoppedAbruptlyException();
            }

            tries = 0;
            MyJob thisJob47 = this;
            nameOfFunctionUnderExecution = "Main";
            thisJob47.OnEnteringStep(nameOfFunctionUnderExecution, currentActionOfJobFunction = 49, "End Job", false);
            if (CompiledJob.JobStopRequestReceived)
            {
                throw new JobStoppedAbruptlyException();
            }

            // The suffix 2 is needed because exitCode is already declared in nested blocks above,
            // and C# does not allow an outer local to reuse a name declared in an enclosed scope.
            NumericVariant exitCode2 = 0m;
            // Ends the job with exit code 0 through the same Conditionals.EndJob call as the early
            // exit after the dialog.
            Conditionals.EndJob(exitCode2, null, false);
            // A final stop check, so a stop requested while EndJob was running still ends Main
            // with JobStoppedAbruptlyException.
            if (CompiledJob.JobStopRequestReceived)
            {
                throw new JobStoppedAbruptlyException();
            }

        }
    }
}
