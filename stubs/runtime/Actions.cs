// Stand-in for the job runtime: the actions that the compiled job calls, each doing its work on
// this machine. Setting JOB_RUNTIME_HOST replaces the host of every Ping, FTP and web action.
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.NetworkInformation;
using System.Threading;
using FluentFTP;
using FluentFTP.Exceptions;
using BrataVex.Shared.Runtime;
using BrataVex.Shared.Runtime.Actions;
using BrataVex.Shared.Runtime.Variants;

namespace BrataVex.Shared.Runtime
{
    public static class ComparisonIdentifier
    {
        public const int Equal_To = 0, Not_Equal_To = 1, Starts_With = 8, Is_Empty = 12;
    }

    public static class DialogIconType
    {
        public const int Information = 1, Error = 3;
    }

    public static class ApplicationWindowState
    {
        public const int Normal = 1;
    }
}

namespace BrataVex.Actions.Runtime
{
    /// <summary>
    /// The IDs of action errors: module (103 FTP, 104 files, 105 folders, 108 web, 110 system,
    /// 111 display), then action, then error. A ping with no reply is 1.
    /// </summary>
    public static class ActionErrors
    {
        public const int PingNoReply = 1;
        public const int FtpConnectFailed = 1030101, FtpLoginFailed = 1030102, FtpCloseFailed = 1030201, FtpNotOpen = 1030202;
        public const int WriteFileFailed = 1040601, WriteFileDenied = 1040602;
        public const int ReadFileNotFound = 1040701, ReadFileDenied = 1040702, ReadFileFailed = 1040703;
        public const int CreateFolderFailed = 1050101, FolderExists = 1050102, CreateFolderDenied = 1050103;
        public const int DownloadFailed = 1080101;
        public const int ProgramNotFound = 1100101, WorkingFolderNotFound = 1100102, ProgramNotStarted = 1100103;
        public const int CommandNotRun = 1100901;
        public const int PingFailed = 1101001;
        public const int MessageNotShown = 1110101, InputNotShown = 1110201, ListNotShown = 1110501, ListEmpty = 1110502;

        /// <summary>The host that a Ping, FTP or web action reaches: JOB_RUNTIME_HOST when set, else the given one.</summary>
        internal static string Host(string host)
        {
            string replacement = Environment.GetEnvironmentVariable("JOB_RUNTIME_HOST");
            return string.IsNullOrEmpty(replacement) ? host : replacement;
        }

        /// <summary>Whether an exception is an action's own failure rather than the job thread being aborted.</summary>
        internal static bool Fails(Exception exception)
        {
            return !(exception is ThreadAbortException);
        }
    }

    public static class SystemActions
    {
        public static void Ping(Variant ipAddress, ref Variant resultObject, ref Variant roundTripTime, int timeout)
        {
            string host = ActionErrors.Host((string)ipAddress);
            PingReply reply;
            try
            {
                using (Ping ping = new Ping())
                    reply = ping.Send(host, timeout);
            }
            catch (Exception exception) when (ActionErrors.Fails(exception))
            {
                throw new ActionException(ActionErrors.PingFailed, "Ping to " + host + " failed: " + exception.Message, exception);
            }
            if (reply.Status != IPStatus.Success)
                throw new ActionException(ActionErrors.PingNoReply, "No reply from " + host + ": " + reply.Status);
            resultObject = new TextVariant(reply.Status.ToString());
            roundTripTime = new NumericVariant(reply.RoundtripTime);
        }

        /// <summary>Runs a command line in the system's shell; a nonzero exit code is no error.</summary>
        public static void RunDOSCommand(Variant commandLineToExecute, Variant commandWorkingDirectory, ref Variant commandOutput, ref Variant commandErrorOutput, ref Variant commandExitCode)
        {
            string command = (string)commandLineToExecute;
            bool windows = Environment.OSVersion.Platform == PlatformID.Win32NT;
            ProcessStartInfo startInfo = new ProcessStartInfo(windows ? "cmd.exe" : "/bin/sh", windows ? "/c " + command : "-c \"" + command.Replace("\"", "\\\"") + "\"")
            {
                WorkingDirectory = (string)commandWorkingDirectory,
                UseShellExecute = false,
                CreateNoWindow = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true
            };
            try
            {
                using (Process process = Process.Start(startInfo))
                {
                    var errorOutput = process.StandardError.ReadToEndAsync();
                    commandOutput = new TextVariant(process.StandardOutput.ReadToEnd());
                    process.WaitForExit();
                    commandErrorOutput = new TextVariant(errorOutput.Result);
                    commandExitCode = new NumericVariant(process.ExitCode);
                }
            }
            catch (Exception exception) when (ActionErrors.Fails(exception))
            {
                throw new ActionException(ActionErrors.CommandNotRun, "The command '" + command + "' could not be run: " + exception.Message, exception);
            }
        }

        /// <summary>
        /// Starts a program and hands back its process id; when waitForExit is set, it waits up to
        /// timeoutInSeconds and hands back the exit code if the program ended by then. The window
        /// state (only Normal is asked for) and unknownOption (no caller shows its meaning) are
        /// not used.
        /// </summary>
        public static void RunApplication(Variant applicationPath, Variant arguments, Variant workingFolder, ref Variant processId, ref Variant windowHandle, ref Variant exitCode, int windowState, int unknownOption, bool waitForExit, int timeoutInSeconds)
        {
            string path = (string)applicationPath, folder = (string)workingFolder;
            if (folder.Length > 0 && !Directory.Exists(folder))
                throw new ActionException(ActionErrors.WorkingFolderNotFound, "The working folder '" + folder + "' does not exist.");
            Process process;
            try
            {
                process = Process.Start(new ProcessStartInfo(path, (string)arguments) { WorkingDirectory = folder, UseShellExecute = false });
            }
            catch (Win32Exception exception) when (exception.NativeErrorCode == 2)
            {
                throw new ActionException(ActionErrors.ProgramNotFound, "The program '" + path + "' was not found.", exception);
            }
            catch (Exception exception) when (ActionErrors.Fails(exception))
            {
                throw new ActionException(ActionErrors.ProgramNotStarted, "The program '" + path + "' could not be started: " + exception.Message, exception);
            }
            processId = new NumericVariant(process.Id);
            windowHandle = new NumericVariant(process.MainWindowHandle.ToInt64());
            if (waitForExit && process.WaitForExit(timeoutInSeconds * 1000))
                exitCode = new NumericVariant(process.ExitCode);
        }
    }

    public static class Conditionals
    {
        /// <summary>Compares a value with another; numbers compare as numbers, text as text. unknownFlag: no caller shows its meaning.</summary>
        public static bool If(Variant value, Variant otherValue, int comparison, bool unknownFlag)
        {
            string text = (string)value ?? string.Empty, otherText = (string)otherValue ?? string.Empty;
            decimal number, otherNumber;
            bool equal = (value is NumericVariant || otherValue is NumericVariant) && decimal.TryParse(text, NumberStyles.Number, CultureInfo.InvariantCulture, out number) && decimal.TryParse(otherText, NumberStyles.Number, CultureInfo.InvariantCulture, out otherNumber)
                ? number == otherNumber
                : string.Equals(text, otherText, StringComparison.Ordinal);
            switch (comparison)
            {
                case ComparisonIdentifier.Equal_To:
                    return equal;
                case ComparisonIdentifier.Not_Equal_To:
                    return !equal;
                case ComparisonIdentifier.Starts_With:
                    return text.StartsWith(otherText, StringComparison.Ordinal);
                case ComparisonIdentifier.Is_Empty:
                    return text.Length == 0;
            }
            throw new ArgumentOutOfRangeException("comparison", comparison, "Unknown comparison.");
        }

        /// <summary>
        /// Ends the job with the exit code: requests the stop, which the step's next check turns
        /// into the job's end, and reports the completion, which the job then no longer does.
        /// unknownFlag: no caller shows its meaning.
        /// </summary>
        public static void EndJob(Variant exitCode, Variant description, bool unknownFlag)
        {
            CompiledJob.ExitCode = (int)decimal.Parse((string)exitCode, CultureInfo.InvariantCulture);
            ActionRuntimeBase.Job.OnJobStopping(new CompiledJob.JobStoppingEventArgs());
            ActionRuntimeBase.Job.OnJobCompleted(0, (string)description ?? string.Empty, null, 0, null);
        }

        public static bool IsProcessRunning(Variant processName)
        {
            Process[] processes = Process.GetProcessesByName((string)processName);
            foreach (Process process in processes)
                process.Dispose();
            return processes.Length > 0;
        }
    }

    public static class Variables
    {
        public static void SetVariable(Variant variableValue, ref Variant variable)
        {
            variable = Variant.CreateVariant(variableValue);
        }
    }

    public static class FtpActions
    {
        /// <summary>
        /// Connects and logs in. The encrypted password is not decoded: the plain one is used.
        /// unknownFlag1 and unknownFlag2: no caller shows their meaning.
        /// </summary>
        public static void OpenFtpConnection(Variant host, Variant user, Variant password, ref Variant ftpConnection, string encryptedPassword, int port, bool unknownFlag1, bool unknownFlag2)
        {
            FtpClient client = new FtpClient(ActionErrors.Host((string)host), (string)user, (string)password, port);
            try
            {
                client.Connect();
            }
            catch (Exception exception) when (ActionErrors.Fails(exception))
            {
                client.Dispose();
                if (exception is FtpAuthenticationException)
                    throw new ActionException(ActionErrors.FtpLoginFailed, "FTP login as '" + (string)user + "' failed: " + exception.Message, exception);
                throw new ActionException(ActionErrors.FtpConnectFailed, "FTP connection to " + client.Host + " failed: " + exception.Message, exception);
            }
            ftpConnection = new FtpConnectionVariant(client);
        }

        public static void CloseFtpConnection(Variant ftpconnection)
        {
            FtpClient client = ftpconnection is FtpConnectionVariant ? ((FtpConnectionVariant)ftpconnection).Client : null;
            if (client == null || !client.IsConnected)
                throw new ActionException(ActionErrors.FtpNotOpen, "The FTP connection is not open.");
            try
            {
                client.Disconnect();
            }
            catch (Exception exception) when (ActionErrors.Fails(exception))
            {
                throw new ActionException(ActionErrors.FtpCloseFailed, "The FTP connection could not be closed: " + exception.Message, exception);
            }
            finally
            {
                client.Dispose();
            }
        }
    }

    public static class WebActions
    {
        /// <summary>
        /// Sends the request (http:// is added where the URL has no scheme) and hands back the
        /// body. The parameters named unknown are those whose meaning no caller shows.
        /// </summary>
        public static void DownloadFromWeb(Variant url, Variant userAgent, Variant unknown1, Variant unknown2, Variant unknown3, Variant unknown4, ref Variant pageContent, ref Variant unknownResult, bool unknown5, bool unknown6, bool unknown7, int timeoutInSeconds, string method, bool unknown8, bool unknown9, bool unknown10, bool unknown11, string unknown12, string unknown13, Variant[] unknown14, Variant[] unknown15, bool[] unknown16)
        {
            string address = (string)url;
            try
            {
                UriBuilder uri = new UriBuilder(address.Contains("://") ? address : "http://" + address);
                uri.Host = ActionErrors.Host(uri.Host);
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(uri.Uri);
                request.UserAgent = (string)userAgent;
                request.Timeout = timeoutInSeconds * 1000;
                request.Method = method;
                using (WebResponse response = request.GetResponse())
                using (StreamReader reader = new StreamReader(response.GetResponseStream()))
                    pageContent = new TextVariant(reader.ReadToEnd());
            }
            catch (Exception exception) when (ActionErrors.Fails(exception))
            {
                throw new ActionException(ActionErrors.DownloadFailed, "Download from '" + address + "' failed: " + exception.Message, exception);
            }
        }
    }

    public static class TextActions
    {
        private static readonly Random _Random = new Random();

        public static void CreateRandomText(ref Variant randomText, bool upperCase, bool lowerCase, bool digits, bool symbols, int minimumLength, int maximumLength)
        {
            string characters = (upperCase ? "ABCDEFGHIJKLMNOPQRSTUVWXYZ" : "") + (lowerCase ? "abcdefghijklmnopqrstuvwxyz" : "") + (digits ? "0123456789" : "") + (symbols ? "!@#$%&*-_+=?" : "");
            char[] text;
            lock (_Random)
            {
                text = new char[_Random.Next(minimumLength, maximumLength + 1)];
                for (int i = 0; i < text.Length; i++)
                    text[i] = characters[_Random.Next(characters.Length)];
            }
            randomText = new TextVariant(new string(text));
        }
    }

    public static class FileFolderActions
    {
        public static void CreateFolder(Variant parentFolder, Variant folderName, ref Variant newFolder)
        {
            string path = Path.Combine((string)parentFolder, (string)folderName);
            if (Directory.Exists(path))
                throw new ActionException(ActionErrors.FolderExists, "The folder '" + path + "' already exists.");
            try
            {
                Directory.CreateDirectory(path);
            }
            catch (UnauthorizedAccessException exception)
            {
                throw new ActionException(ActionErrors.CreateFolderDenied, "Access to '" + path + "' was denied.", exception);
            }
            catch (Exception exception) when (ActionErrors.Fails(exception))
            {
                throw new ActionException(ActionErrors.CreateFolderFailed, "The folder '" + path + "' could not be created: " + exception.Message, exception);
            }
            newFolder = new FolderVariant(path);
        }

        /// <summary>Writes the text over the file. unknown1 to unknown3: no caller shows their meaning.</summary>
        public static void WriteTextToFile(Variant file, Variant text, bool unknown1, bool unknown2, int unknown3)
        {
            string path = (string)file;
            try
            {
                File.WriteAllText(path, (string)text);
            }
            catch (UnauthorizedAccessException exception)
            {
                throw new ActionException(ActionErrors.WriteFileDenied, "Access to '" + path + "' was denied.", exception);
            }
            catch (Exception exception) when (ActionErrors.Fails(exception))
            {
                throw new ActionException(ActionErrors.WriteFileFailed, "The file '" + path + "' could not be written: " + exception.Message, exception);
            }
        }

        /// <summary>unknown1 and unknown2: no caller shows their meaning.</summary>
        public static void ReadTextFromFile(Variant file, ref Variant text, bool unknown1, int unknown2)
        {
            string path = (string)file;
            try
            {
                text = new TextVariant(File.ReadAllText(path));
            }
            catch (Exception exception) when (exception is FileNotFoundException || exception is DirectoryNotFoundException)
            {
                throw new ActionException(ActionErrors.ReadFileNotFound, "The file '" + path + "' was not found.", exception);
            }
            catch (UnauthorizedAccessException exception)
            {
                throw new ActionException(ActionErrors.ReadFileDenied, "Access to '" + path + "' was denied.", exception);
            }
            catch (Exception exception) when (ActionErrors.Fails(exception))
            {
                throw new ActionException(ActionErrors.ReadFileFailed, "The file '" + path + "' could not be read: " + exception.Message, exception);
            }
        }
    }
}
