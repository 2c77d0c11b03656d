/*
 * Runs a password gate for the job. It shows a notice, downloads a reference password into "senha"
 * and an info text into "info", and loads each from a local file under C:\gg when its If test
 * holds. It then prompts the user with the info text. If the dialog's button result passes the
 * "OK" comparison, three taskkill commands run for plink, putty and proxifier and End Job is
 * called; otherwise the typed input is checked against "senha", and when that check holds an error
 * dialog is shown and the sequence repeats from the first notification, else the function returns.
 * All data passes through the job's shared f._Variables dictionary, and every step is reported
 * through OnEnteringStep and bracketed by stop-request checks.
 */
namespace BrataVex.Actions.Runtime
{

// Job Name: MyJob
public partial class MyJob : CompiledJob
{
	private sealed partial class JobFunctions
	{
		/// <summary>
		/// Executes the steps of the SENHA function in order. Each step reports itself with
		/// OnEnteringStep and its step number before acting. A JobStoppedAbruptlyException is
		/// thrown whenever JobStopRequestReceived is seen before or after a step, so a stop request
		/// ends the function at the next step boundary rather than in the middle of an action.
		/// </summary>
		public void SENHA(bool invokedThroughJumpstart)
		{
			// tries is reset to zero at the start of each step; nothing in this function
			// increments it.
			tries = 0;
			#pragma warning disable CS0168
			// job and f refer to the same job object, and job is reassigned from f before every
			// step. Step reports go through job, while actions read and write f._Variables.
			MyJob job = f;
			#pragma warning restore CS0168
			#pragma warning disable CS0168
			// Scratch variants hold the arguments for each action call. They are assigned just
			// before use, and the first group is assigned again later for the proxifier taskkill
			// step.
			BrataVex.Shared.Runtime.Variants.Variant variant, variant2, variant3, variant4, variant5, variant6, variant7, variant8;
			BrataVex.Shared.Runtime.Variants.Variant[] variantArray, variantArray2;
			bool[] boolArray;
			BrataVex.Shared.Runtime.Variants.Variant variant9, variant10, variant11, variant12, variant13, variant14, variant15, variant16, variant17, variant18, variant19, variant20, variant21, variant22, variant23, variant24;
			BrataVex.Shared.Runtime.Variants.Variant[] variantArray3, variantArray4;
			bool[] boolArray2;
			BrataVex.Shared.Runtime.Variants.Variant variant25, variant26, variant27, variant28, variant29, variant30, variant31, variant32, variant33, variant34, variant35, variant36, variant37, variant38, variant39, variant40, variant41, variant42, variant43, variant44, variant45;
			string mainFunctionName;
			#pragma warning restore CS0168
			// The function name is stored both in the shared nameOfFunctionUnderExecution field
			// and in the local used for step reports, and both are set again before each step.
			nameOfFunctionUnderExecution = mainFunctionName = "SENHA";
			// Step 2 is the label that the Go To step returns to. It is reported once here,
			// outside the loop; later passes re-enter at the top of the loop body, starting with
			// step 3.
			job.OnEnteringStep(mainFunctionName, currentActionOfJobFunction = 2, "Label", false);
			if (JobStopRequestReceived)
				throw new BrataVex.Shared.Runtime.Compiler.JobStoppedAbruptlyException();
			// The do-while loop carries out the Go To: continue at step 29 jumps back here to step
			// 3, and break at step 32 exits. The loop condition also ends the loop if a stop
			// request is pending at that point, after which the check below the loop throws.
			do
			{
				if (JobStopRequestReceived)
					throw new BrataVex.Shared.Runtime.Compiler.JobStoppedAbruptlyException();
				tries = 0;
				job = f;
				nameOfFunctionUnderExecution = mainFunctionName = "SENHA";
				job.OnEnteringStep(mainFunctionName, currentActionOfJobFunction = 3, "Display Notification", false);
				if (JobStopRequestReceived)
					throw new BrataVex.Shared.Runtime.Compiler.JobStoppedAbruptlyException();
				// The notification text is built as a TextVariant and cast to string before it is
				// handed to the job's OnDisplayNotification handler.
				f.OnDisplayNotification((string)new BrataVex.Shared.Runtime.Variants.TextVariant("Baixando Informações..."));
				if (JobStopRequestReceived)
					throw new BrataVex.Shared.Runtime.Compiler.JobStoppedAbruptlyException();
				tries = 0;
				job = f;
				nameOfFunctionUnderExecution = mainFunctionName = "SENHA";
				job.OnEnteringStep(mainFunctionName, currentActionOfJobFunction = 4, "Download from Web", false);
				if (JobStopRequestReceived)
					throw new BrataVex.Shared.Runtime.Compiler.JobStoppedAbruptlyException();
				try
				{
					// Download arguments are the URL, a user-agent string, four null values, an
					// output variant seeded with the current "senha" value, a second null ref
					// output, a list of literal flags and three empty arrays.
					variant = new BrataVex.Shared.Runtime.Variants.TextVariant("downloads.example/redutor");
					variant2 = new BrataVex.Shared.Runtime.Variants.TextVariant("Mozilla/5.0 (Windows; U; Windows NT 5.1; en-US; rv:1.8.1.21) Gecko/20100312 Firefox/3.6");
					variant3 = null;
					variant4 = null;
					variant5 = null;
					variant6 = null;
					variant7 = BrataVex.Shared.Runtime.Variants.Variant.CreateVariant((object)f._Variables["senha"]);
					variant8 = null;
					variantArray = new BrataVex.Shared.Runtime.Variants.Variant[] {};
					variantArray2 = new BrataVex.Shared.Runtime.Variants.Variant[] {};
					boolArray = new bool[] {};
					// On success the result comes back through the variant7 ref parameter and is
					// then written to "senha". If the action throws, that write-back is skipped
					// and "senha" keeps its earlier value.
					BrataVex.Actions.Runtime.WebActions.DownloadFromWeb(variant, variant2, variant3, variant4, variant5, variant6, ref variant7, ref variant8, false, true, true, 30, "GET", false, true, false, true, "", "", variantArray, variantArray2, boolArray);
					f._Variables["senha"] = variant7;
				}
				catch (BrataVex.Shared.Runtime.Actions.ActionException ex)
				{
					if (JobStopRequestReceived)
						throw new BrataVex.Shared.Runtime.Compiler.JobStoppedAbruptlyException();
					// No ActionException ID is rethrown here. Any failure of this download is
					// absorbed, and control falls through to the If at step 5, which decides
					// whether the local fallback runs.
					int aexid = ex.ID;
					int aexid2 = ex.ID;
				}
				if (JobStopRequestReceived)
					throw new BrataVex.Shared.Runtime.Compiler.JobStoppedAbruptlyException();
				tries = 0;
				job = f;
				nameOfFunctionUnderExecution = mainFunctionName = "SENHA";
				job.OnEnteringStep(mainFunctionName, currentActionOfJobFunction = 5, "If", false);
				if (JobStopRequestReceived)
					throw new BrataVex.Shared.Runtime.Compiler.JobStoppedAbruptlyException();
				// Tests "senha" against a null second operand with comparison code 12. When the
				// test holds, steps 6 to 9 create a random text, store it in a file and read it
				// back into "senha".
				if (BrataVex.Actions.Runtime.Conditionals.If(f._Variables["senha"], (BrataVex.Shared.Runtime.Variants.Variant)null, 12, false))
				{
					if (JobStopRequestReceived)
						throw new BrataVex.Shared.Runtime.Compiler.JobStoppedAbruptlyException();
					tries = 0;
					job = f;
					nameOfFunctionUnderExecution = mainFunctionName = "SENHA";
					job.OnEnteringStep(mainFunctionName, currentActionOfJobFunction = 6, "Create Random Text", false);
					if (JobStopRequestReceived)
						throw new BrataVex.Shared.Runtime.Compiler.JobStoppedAbruptlyException();
					variant9 = BrataVex.Shared.Runtime.Variants.Variant.CreateVariant((object)f._Variables["randomtext"]);
					BrataVex.Actions.Runtime.TextActions.CreateRandomText(ref variant9, true, true, true, false, 6, 8);
					// The new value is copied into "randomtext" only after the call returns, and
					// step 8 reads it from there.
					f._Variables["randomtext"] = variant9;
					if (JobStopRequestReceived)
						throw new BrataVex.Shared.Runtime.Compiler.JobStoppedAbruptlyException();
					tries = 0;
					job = f;
					nameOfFunctionUnderExecution = mainFunctionName = "SENHA";
					job.OnEnteringStep(mainFunctionName, currentActionOfJobFunction = 7, "Create Folder", false);
					if (JobStopRequestReceived)
						throw new BrataVex.Shared.Runtime.Compiler.JobStoppedAbruptlyException();
					try
					{
						// Creates the folder pwd under C:\gg, the parent of the
						// C:\gg\pwd\senha.txt file written in step 8; the ref output is stored in
						// "newfolder".
						variant10 = new BrataVex.Shared.Runtime.Variants.TextVariant("C:\\gg");
						variant11 = new BrataVex.Shared.Runtime.Variants.TextVariant("pwd");
						variant12 = BrataVex.Shared.Runtime.Variants.Variant.CreateVariant((object)f._Variables["newfolder"]);
						BrataVex.Actions.Runtime.FileFolderActions.CreateFolder(variant10, variant11, ref variant12);
						f._Variables["newfolder"] = variant12;
					}
					catch (BrataVex.Shared.Runtime.Actions.ActionException ex2)
					{
						if (JobStopRequestReceived)
							throw new BrataVex.Shared.Runtime.Compiler.JobStoppedAbruptlyException();
						// Only IDs 1050101 and 1050103 are rethrown and end the function. Any
						// other ActionException from Create Folder is ignored, and the steps go on
						// to the file write.
						if (ex2.ID == 1050101)
							throw;
						int aexid3 = ex2.ID;
						if (ex2.ID == 1050103)
							throw;
					}
					if (JobStopRequestReceived)
						throw new BrataVex.Shared.Runtime.Compiler.JobStoppedAbruptlyException();
					tries = 0;
					job = f;
					nameOfFunctionUnderExecution = mainFunctionName = "SENHA";
					job.OnEnteringStep(mainFunctionName, currentActionOfJobFunction = 8, "Write Text to File", false);
					if (JobStopRequestReceived)
						throw new BrataVex.Shared.Runtime.Compiler.JobStoppedAbruptlyException();
					try
					{
						// Writes the contents of "randomtext" to senha.txt. This is the same path
						// that step 9 reads.
						variant13 = new BrataVex.Shared.Runtime.Variants.TextVariant("C:\\gg\\pwd\\senha.txt");
						variant14 = f._Variables["randomtext"];
						BrataVex.Actions.Runtime.FileFolderActions.WriteTextToFile(variant13, variant14, false, false, 2);
					}
					catch (BrataVex.Shared.Runtime.Actions.ActionException ex3)
					{
						if (JobStopRequestReceived)
							throw new BrataVex.Shared.Runtime.Compiler.JobStoppedAbruptlyException();
						// IDs 1040601 and 1040602 end the function. Other write failures are
						// ignored, and the read in step 9 then decides what "senha" holds.
						if (ex3.ID == 1040601)
							throw;
						if (ex3.ID == 1040602)
							throw;
					}
					if (JobStopRequestReceived)
						throw new BrataVex.Shared.Runtime.Compiler.JobStoppedAbruptlyException();
					tries = 0;
					job = f;
					nameOfFunctionUnderExecution = mainFunctionName = "SENHA";
					job.OnEnteringStep(mainFunctionName, currentActionOfJobFunction = 9, "Read Text from File", false);
					if (JobStopRequestReceived)
						throw new BrataVex.Shared.Runtime.Compiler.JobStoppedAbruptlyException();
					try
					{
						// Reads the same file back into "senha", so the stored password is the
						// text that the file now holds rather than the in-memory "randomtext". If
						// the read throws an unlisted ID, "senha" keeps its earlier value.
						variant15 = new BrataVex.Shared.Runtime.Variants.TextVariant("C:\\gg\\pwd\\senha.txt");
						variant16 = BrataVex.Shared.Runtime.Variants.Variant.CreateVariant((object)f._Variables["senha"]);
						BrataVex.Actions.Runtime.FileFolderActions.ReadTextFromFile(variant15, ref variant16, false, 4);
						f._Variables["senha"] = variant16;
					}
					catch (BrataVex.Shared.Runtime.Actions.ActionException ex4)
					{
						if (JobStopRequestReceived)
							throw new BrataVex.Shared.Runtime.Compiler.JobStoppedAbruptlyException();
						// Three read error IDs, 1040701 to 1040703, are rethrown. The same three
						// are checked in the info-file read at step 14.
						if (ex4.ID == 1040701)
							throw;
						if (ex4.ID == 1040702)
							throw;
						if (ex4.ID == 1040703)
							throw;
					}
					if (JobStopRequestReceived)
						throw new BrataVex.Shared.Runtime.Compiler.JobStoppedAbruptlyException();
					tries = 0;
					job = f;
					nameOfFunctionUnderExecution = mainFunctionName = "SENHA";
					job.OnEnteringStep(mainFunctionName, currentActionOfJobFunction = 10, "End If", false);
					if (JobStopRequestReceived)
						throw new BrataVex.Shared.Runtime.Compiler.JobStoppedAbruptlyException();
				}
				if (JobStopRequestReceived)
					throw new BrataVex.Shared.Runtime.Compiler.JobStoppedAbruptlyException();
				tries = 0;
				job = f;
				nameOfFunctionUnderExecution = mainFunctionName = "SENHA";
				job.OnEnteringStep(mainFunctionName, currentActionOfJobFunction = 11, "Download from Web", false);
				if (JobStopRequestReceived)
					throw new BrataVex.Shared.Runtime.Compiler.JobStoppedAbruptlyException();
				try
				{
					// Second download, with the same argument pattern as step 4, for the info
					// text. The output is seeded with the current "info" value.
					variant17 = new BrataVex.Shared.Runtime.Variants.TextVariant("downloads.example/info");
					variant18 = new BrataVex.Shared.Runtime.Variants.TextVariant("Mozilla/5.0 (Windows; U; Windows NT 5.1; en-US; rv:1.8.1.21) Gecko/20100312 Firefox/3.6");
					variant19 = null;
					variant20 = null;
					variant21 = null;
					variant22 = null;
					variant23 = BrataVex.Shared.Runtime.Variants.Variant.CreateVariant((object)f._Variables["info"]);
					variant24 = null;
					variantArray3 = new BrataVex.Shared.Runtime.Variants.Variant[] {};
					variantArray4 = new BrataVex.Shared.Runtime.Variants.Variant[] {};
					boolArray2 = new bool[] {};
					BrataVex.Actions.Runtime.WebActions.DownloadFromWeb(variant17, variant18, variant19, variant20, variant21, variant22, ref variant23, ref variant24, false, true, true, 30, "GET", false, true, false, true, "", "", variantArray3, variantArray4, boolArray2);
					// Written back only when the download returns. After an absorbed failure
					// "info" is unchanged.
					f._Variables["info"] = variant23;
				}
				catch (BrataVex.Shared.Runtime.Actions.ActionException ex5)
				{
					if (JobStopRequestReceived)
						throw new BrataVex.Shared.Runtime.Compiler.JobStoppedAbruptlyException();
					// As with the password download, every ActionException here is absorbed, and
					// the If at step 12 decides whether to load the local file instead.
					int aexid4 = ex5.ID;
					int aexid5 = ex5.ID;
				}
				if (JobStopRequestReceived)
					throw new BrataVex.Shared.Runtime.Compiler.JobStoppedAbruptlyException();
				tries = 0;
				job = f;
				nameOfFunctionUnderExecution = mainFunctionName = "SENHA";
				job.OnEnteringStep(mainFunctionName, currentActionOfJobFunction = 12, "If", false);
				if (JobStopRequestReceived)
					throw new BrataVex.Shared.Runtime.Compiler.JobStoppedAbruptlyException();
				// Uses the same comparison code 12 against a null operand as step 5, applied to
				// "info". When it holds, an error notification is shown and "info" is reloaded
				// from C:\gg\info.txt.
				if (BrataVex.Actions.Runtime.Conditionals.If(f._Variables["info"], (BrataVex.Shared.Runtime.Variants.Variant)null, 12, false))
				{
					if (JobStopRequestReceived)
						throw new BrataVex.Shared.Runtime.Compiler.JobStoppedAbruptlyException();
					tries = 0;
					job = f;
					nameOfFunctionUnderExecution = mainFunctionName = "SENHA";
					job.OnEnteringStep(mainFunctionName, currentActionOfJobFunction = 13, "Display Notification", false);
					if (JobStopRequestReceived)
						throw new BrataVex.Shared.Runtime.Compiler.JobStoppedAbruptlyException();
					f.OnDisplayNotification((string)new BrataVex.Shared.Runtime.Variants.TextVariant("ERRO: Texto com Informação DESATUALIZADA."));
					if (JobStopRequestReceived)
						throw new BrataVex.Shared.Runtime.Compiler.JobStoppedAbruptlyException();
					tries = 0;
					job = f;
					nameOfFunctionUnderExecution = mainFunctionName = "SENHA";
					job.OnEnteringStep(mainFunctionName, currentActionOfJobFunction = 14, "Read Text from File", false);
					if (JobStopRequestReceived)
						throw new BrataVex.Shared.Runtime.Compiler.JobStoppedAbruptlyException();
					try
					{
						variant25 = new BrataVex.Shared.Runtime.Variants.TextVariant("C:\\gg\\info.txt");
						variant26 = BrataVex.Shared.Runtime.Variants.Variant.CreateVariant((object)f._Variables["info"]);
						BrataVex.Actions.Runtime.FileFolderActions.ReadTextFromFile(variant25, ref variant26, false, 4);
						// Nothing in this function creates or writes info.txt, so this step reads
						// whatever file already exists at that path.
						f._Variables["info"] = variant26;
					}
					catch (BrataVex.Shared.Runtime.Actions.ActionException ex6)
					{
						if (JobStopRequestReceived)
							throw new BrataVex.Shared.Runtime.Compiler.JobStoppedAbruptlyException();
						if (ex6.ID == 1040701)
							throw;
						if (ex6.ID == 1040702)
							throw;
						if (ex6.ID == 1040703)
							throw;
					}
					if (JobStopRequestReceived)
						throw new BrataVex.Shared.Runtime.Compiler.JobStoppedAbruptlyException();
					tries = 0;
					job = f;
					nameOfFunctionUnderExecution = mainFunctionName = "SENHA";
					job.OnEnteringStep(mainFunctionName, currentActionOfJobFunction = 15, "End If", false);
					if (JobStopRequestReceived)
						throw new BrataVex.Shared.Runtime.Compiler.JobStoppedAbruptlyException();
				}
				if (JobStopRequestReceived)
					throw new BrataVex.Shared.Runtime.Compiler.JobStoppedAbruptlyException();
				tries = 0;
				job = f;
				nameOfFunctionUnderExecution = mainFunctionName = "SENHA";
				job.OnEnteringStep(mainFunctionName, currentActionOfJobFunction = 16, "Display Notification", false);
				if (JobStopRequestReceived)
					throw new BrataVex.Shared.Runtime.Compiler.JobStoppedAbruptlyException();
				// Runs on each pass of the loop. After a wrong password the user sees this notice
				// again before the dialog.
				f.OnDisplayNotification((string)new BrataVex.Shared.Runtime.Variants.TextVariant("Favor informar a SENHA."));
				if (JobStopRequestReceived)
					throw new BrataVex.Shared.Runtime.Compiler.JobStoppedAbruptlyException();
				tries = 0;
				job = f;
				nameOfFunctionUnderExecution = mainFunctionName = "SENHA";
				job.OnEnteringStep(mainFunctionName, currentActionOfJobFunction = 17, "Display Input Dialog", false);
				if (JobStopRequestReceived)
					throw new BrataVex.Shared.Runtime.Compiler.JobStoppedAbruptlyException();
				try
				{
					// The dialog message is the info text followed by two line breaks and the
					// password request, joined with Variant addition.
					variant27 = (BrataVex.Shared.Runtime.Variants.Variant)new BrataVex.Shared.Runtime.Variants.TextVariant("") + f._Variables["info"] + (BrataVex.Shared.Runtime.Variants.Variant)new BrataVex.Shared.Runtime.Variants.TextVariant("\r\n\r\nFavor informar a senha:");
					variant28 = new BrataVex.Shared.Runtime.Variants.TextVariant("INFORMACOES");
					variant29 = new BrataVex.Shared.Runtime.Variants.TextVariant("");
					variant30 = BrataVex.Shared.Runtime.Variants.Variant.CreateVariant((object)f._Variables["userinput"]);
					variant31 = BrataVex.Shared.Runtime.Variants.Variant.CreateVariant((object)f._Variables["buttonpressed4"]);
					// The typed text comes back in "userinput" and the pressed button in
					// "buttonpressed4". Both are written back only if the call returns, so after
					// an absorbed exception they keep their values from earlier steps or the
					// previous pass.
					BrataVex.Actions.Runtime.DisplayActions.ShowInputDialog(variant27, variant28, variant29, ref variant30, ref variant31, true, false, true);
					f._Variables["userinput"] = variant30;
					f._Variables["buttonpressed4"] = variant31;
				}
				catch (BrataVex.Shared.Runtime.Actions.ActionException ex7)
				{
					if (JobStopRequestReceived)
						throw new BrataVex.Shared.Runtime.Compiler.JobStoppedAbruptlyException();
					// Only 1110201 and 1110202 end the function. Any other dialog error is
					// ignored, and the following If steps then use the unchanged "userinput" and
					// "buttonpressed4".
					if (ex7.ID == 1110201)
						throw;
					if (ex7.ID == 1110202)
						throw;
				}
				if (JobStopRequestReceived)
					throw new BrataVex.Shared.Runtime.Compiler.JobStoppedAbruptlyException();
				tries = 0;
				job = f;
				nameOfFunctionUnderExecution = mainFunctionName = "SENHA";
				job.OnEnteringStep(mainFunctionName, currentActionOfJobFunction = 18, "If", false);
				if (JobStopRequestReceived)
					throw new BrataVex.Shared.Runtime.Compiler.JobStoppedAbruptlyException();
				// Compares the pressed button with "OK" using comparison code 1. When this test
				// holds, the three taskkill steps and End Job run before the password check; the
				// same code 1 is used for the password test at step 26.
				if (BrataVex.Actions.Runtime.Conditionals.If(f._Variables["buttonpressed4"], (BrataVex.Shared.Runtime.Variants.Variant)new BrataVex.Shared.Runtime.Variants.TextVariant("OK"), 1, false))
				{
					if (JobStopRequestReceived)
						throw new BrataVex.Shared.Runtime.Compiler.JobStoppedAbruptlyException();
					tries = 0;
					job = f;
					nameOfFunctionUnderExecution = mainFunctionName = "SENHA";
					job.OnEnteringStep(mainFunctionName, currentActionOfJobFunction = 19, "Display Notification", false);
					if (JobStopRequestReceived)
						throw new BrataVex.Shared.Runtime.Compiler.JobStoppedAbruptlyException();
					f.OnDisplayNotification((string)new BrataVex.Shared.Runtime.Variants.TextVariant("FECHANDO TODAS AS INSTANCIAS"));
					if (JobStopRequestReceived)
						throw new BrataVex.Shared.Runtime.Compiler.JobStoppedAbruptlyException();
					tries = 0;
					job = f;
					nameOfFunctionUnderExecution = mainFunctionName = "SENHA";
					job.OnEnteringStep(mainFunctionName, currentActionOfJobFunction = 20, "Run DOS Command", false);
					if (JobStopRequestReceived)
						throw new BrataVex.Shared.Runtime.Compiler.JobStoppedAbruptlyException();
					try
					{
						// Each taskkill runs with an empty second argument and overwrites the
						// three shared command variables. After step 22 they hold only the
						// proxifier result.
						variant32 = new BrataVex.Shared.Runtime.Variants.TextVariant("Taskkill /IM plink.exe /F");
						variant33 = new BrataVex.Shared.Runtime.Variants.TextVariant("");
						variant34 = BrataVex.Shared.Runtime.Variants.Variant.CreateVariant((object)f._Variables["commandoutput"]);
						variant35 = BrataVex.Shared.Runtime.Variants.Variant.CreateVariant((object)f._Variables["commanderroroutput"]);
						variant36 = BrataVex.Shared.Runtime.Variants.Variant.CreateVariant((object)f._Variables["commandexitcode"]);
						BrataVex.Actions.Runtime.SystemActions.RunDOSCommand(variant32, variant33, ref variant34, ref variant35, ref variant36);
						f._Variables["commandoutput"] = variant34;
						f._Variables["commanderroroutput"] = variant35;
						f._Variables["commandexitcode"] = variant36;
					}
					catch (BrataVex.Shared.Runtime.Actions.ActionException ex8)
					{
						if (JobStopRequestReceived)
							throw new BrataVex.Shared.Runtime.Compiler.JobStoppedAbruptlyException();
						// ID 1100901 ends the function. Other failures from this command step are
						// ignored, and the next taskkill still runs.
						if (ex8.ID == 1100901)
							throw;
					}
					if (JobStopRequestReceived)
						throw new BrataVex.Shared.Runtime.Compiler.JobStoppedAbruptlyException();
					tries = 0;
					job = f;
					nameOfFunctionUnderExecution = mainFunctionName = "SENHA";
					job.OnEnteringStep(mainFunctionName, currentActionOfJobFunction = 21, "Run DOS Command", false);
					if (JobStopRequestReceived)
						throw new BrataVex.Shared.Runtime.Compiler.JobStoppedAbruptlyException();
					try
					{
						variant37 = new BrataVex.Shared.Runtime.Variants.TextVariant("Taskkill /IM putty.exe /F");
						variant38 = new BrataVex.Shared.Runtime.Variants.TextVariant("");
						variant39 = BrataVex.Shared.Runtime.Variants.Variant.CreateVariant((object)f._Variables["commandoutput"]);
						variant40 = BrataVex.Shared.Runtime.Variants.Variant.CreateVariant((object)f._Variables["commanderroroutput"]);
						variant41 = BrataVex.Shared.Runtime.Variants.Variant.CreateVariant((object)f._Variables["commandexitcode"]);
						BrataVex.Actions.Runtime.SystemActions.RunDOSCommand(variant37, variant38, ref variant39, ref variant40, ref variant41);
						f._Variables["commandoutput"] = variant39;
						f._Variables["commanderroroutput"] = variant40;
						f._Variables["commandexitcode"] = variant41;
					}
					catch (BrataVex.Shared.Runtime.Actions.ActionException ex9)
					{
						if (JobStopRequestReceived)
							throw new BrataVex.Shared.Runtime.Compiler.JobStoppedAbruptlyException();
						if (ex9.ID == 1100901)
							throw;
					}
					if (JobStopRequestReceived)
						throw new BrataVex.Shared.Runtime.Compiler.JobStoppedAbruptlyException();
					tries = 0;
					job = f;
					nameOfFunctionUnderExecution = mainFunctionName = "SENHA";
					job.OnEnteringStep(mainFunctionName, currentActionOfJobFunction = 22, "Run DOS Command", false);
					if (JobStopRequestReceived)
						throw new BrataVex.Shared.Runtime.Compiler.JobStoppedAbruptlyException();
					try
					{
						// Reuses the variant to variant5 locals from the first download step;
						// their earlier values are not read again.
						variant = new BrataVex.Shared.Runtime.Variants.TextVariant("Taskkill /IM proxifier.exe /F");
						variant2 = new BrataVex.Shared.Runtime.Variants.TextVariant("");
						variant3 = BrataVex.Shared.Runtime.Variants.Variant.CreateVariant((object)f._Variables["commandoutput"]);
						variant4 = BrataVex.Shared.Runtime.Variants.Variant.CreateVariant((object)f._Variables["commanderroroutput"]);
						variant5 = BrataVex.Shared.Runtime.Variants.Variant.CreateVariant((object)f._Variables["commandexitcode"]);
						BrataVex.Actions.Runtime.SystemActions.RunDOSCommand(variant, variant2, ref variant3, ref variant4, ref variant5);
						f._Variables["commandoutput"] = variant3;
						f._Variables["commanderroroutput"] = variant4;
						f._Variables["commandexitcode"] = variant5;
					}
					catch (BrataVex.Shared.Runtime.Actions.ActionException ex10)
					{
						if (JobStopRequestReceived)
							throw new BrataVex.Shared.Runtime.Compiler.JobStoppedAbruptlyException();
						if (ex10.ID == 1100901)
							throw;
					}
					if (JobStopRequestReceived)
						throw new BrataVex.Shared.Runtime.Compiler.JobStoppedAbruptlyException();
					tries = 0;
					job = f;
					nameOfFunctionUnderExecution = mainFunctionName = "SENHA";
					job.OnEnteringStep(mainFunctionName, currentActionOfJobFunction = 23, "Display Notification", false);
					if (JobStopRequestReceived)
						throw new BrataVex.Shared.Runtime.Compiler.JobStoppedAbruptlyException();
					f.OnDisplayNotification((string)new BrataVex.Shared.Runtime.Variants.TextVariant("TODAS AS INSTANCIAS FECHADAS COM SUCESSO."));
					if (JobStopRequestReceived)
						throw new BrataVex.Shared.Runtime.Compiler.JobStoppedAbruptlyException();
					tries = 0;
					job = f;
					nameOfFunctionUnderExecution = mainFunctionName = "SENHA";
					job.OnEnteringStep(mainFunctionName, currentActionOfJobFunction = 24, "End Job", false);
					if (JobStopRequestReceived)
						throw new BrataVex.Shared.Runtime.Compiler.JobStoppedAbruptlyException();
					// End Job is called with the number 0 and a null second argument.
					variant42 = new BrataVex.Shared.Runtime.Variants.NumericVariant(new decimal(0));
					// If EndJob returns rather than throwing, execution continues to the End If
					// marker at step 25 and then to the password comparison at step 26.
					BrataVex.Actions.Runtime.Conditionals.EndJob(variant42, (BrataVex.Shared.Runtime.Variants.Variant)null, false);
					if (JobStopRequestReceived)
						throw new BrataVex.Shared.Runtime.Compiler.JobStoppedAbruptlyException();
					tries = 0;
					job = f;
					nameOfFunctionUnderExecution = mainFunctionName = "SENHA";
					job.OnEnteringStep(mainFunctionName, currentActionOfJobFunction = 25, "End If", false);
					if (JobStopRequestReceived)
						throw new BrataVex.Shared.Runtime.Compiler.JobStoppedAbruptlyException();
				}
				if (JobStopRequestReceived)
					throw new BrataVex.Shared.Runtime.Compiler.JobStoppedAbruptlyException();
				tries = 0;
				job = f;
				nameOfFunctionUnderExecution = mainFunctionName = "SENHA";
				job.OnEnteringStep(mainFunctionName, currentActionOfJobFunction = 26, "If", false);
				if (JobStopRequestReceived)
					throw new BrataVex.Shared.Runtime.Compiler.JobStoppedAbruptlyException();
				// Compares "userinput" with "senha" using code 1. When it holds, an error dialog
				// is shown and the loop restarts; when it does not, the function exits at step 32.
				if (BrataVex.Actions.Runtime.Conditionals.If(f._Variables["userinput"], f._Variables["senha"], 1, false))
				{
					if (JobStopRequestReceived)
						throw new BrataVex.Shared.Runtime.Compiler.JobStoppedAbruptlyException();
					tries = 0;
					job = f;
					nameOfFunctionUnderExecution = mainFunctionName = "SENHA";
					job.OnEnteringStep(mainFunctionName, currentActionOfJobFunction = 27, "Display Notification", false);
					if (JobStopRequestReceived)
						throw new BrataVex.Shared.Runtime.Compiler.JobStoppedAbruptlyException();
					f.OnDisplayNotification((string)new BrataVex.Shared.Runtime.Variants.TextVariant("TENTE OUTRA VEZ, OU CLIQUE EM FECHAR PARA SAIR"));
					if (JobStopRequestReceived)
						throw new BrataVex.Shared.Runtime.Compiler.JobStoppedAbruptlyException();
					tries = 0;
					job = f;
					nameOfFunctionUnderExecution = mainFunctionName = "SENHA";
					job.OnEnteringStep(mainFunctionName, currentActionOfJobFunction = 28, "Display Message", false);
					if (JobStopRequestReceived)
						throw new BrataVex.Shared.Runtime.Compiler.JobStoppedAbruptlyException();
					try
					{
						variant43 = new BrataVex.Shared.Runtime.Variants.TextVariant("SENHA INCORRETA!");
						variant44 = new BrataVex.Shared.Runtime.Variants.TextVariant("ERROR");
						variant45 = BrataVex.Shared.Runtime.Variants.Variant.CreateVariant((object)f._Variables["buttonpressed2"]);
						// The dialog's button result is stored in "buttonpressed2". Nothing in
						// this function reads it, and the loop continues the same way whichever
						// button was used.
						BrataVex.Actions.Runtime.DisplayActions.ShowDialog(variant43, variant44, ref variant45, 3, 0, 0, false, 3, true);
						f._Variables["buttonpressed2"] = variant45;
					}
					catch (BrataVex.Shared.Runtime.Actions.ActionException ex11)
					{
						if (JobStopRequestReceived)
							throw new BrataVex.Shared.Runtime.Compiler.JobStoppedAbruptlyException();
						if (ex11.ID == 1110101)
							throw;
						if (ex11.ID == 1110102)
							throw;
					}
					if (JobStopRequestReceived)
						throw new BrataVex.Shared.Runtime.Compiler.JobStoppedAbruptlyException();
					tries = 0;
					job = f;
					nameOfFunctionUnderExecution = mainFunctionName = "SENHA";
					job.OnEnteringStep(mainFunctionName, currentActionOfJobFunction = 29, "Go To", false);
					// Because this is a do-while, continue first evaluates the loop condition. A
					// stop request pending at this point therefore ends the loop and is thrown
					// after it, instead of restarting at step 3.
					continue;   // go to step 2
				}
				if (JobStopRequestReceived)
					throw new BrataVex.Shared.Runtime.Compiler.JobStoppedAbruptlyException();
				tries = 0;
				job = f;
				nameOfFunctionUnderExecution = mainFunctionName = "SENHA";
				// The exit step is reached on every pass where the password comparison at step 26
				// does not hold, including passes where the OK branch ran and EndJob returned.
				job.OnEnteringStep(mainFunctionName, currentActionOfJobFunction = 32, "Exit Function", false);
				if (JobStopRequestReceived)
					throw new BrataVex.Shared.Runtime.Compiler.JobStoppedAbruptlyException();
				// break leaves the loop without re-checking its condition. The stop check after
				// the loop still runs before the method returns.
				break; // exit function
			} while (JobStopRequestReceived == false);

		// Catches a stop request that was pending when the loop condition was evaluated or when
		// break ran. The caller then sees a JobStoppedAbruptlyException rather than a normal
		// return.
		if (JobStopRequestReceived) throw new BrataVex.Shared.Runtime.Compiler.JobStoppedAbruptlyException();
		}
	}
}

}
