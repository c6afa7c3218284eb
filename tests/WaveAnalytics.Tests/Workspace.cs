/*
 * Builds a throwaway directory tree under the system temp path for each test and lets tests place
 * input files in it. It runs Program.Main in its six-argument form against that tree and reads
 * back what lands in the output folder. Construction creates the three folders, the activity file
 * is left for the program to create, and Dispose deletes the whole tree.
 */
using System;
using System.IO;

namespace WaveAnalytics.Tests
{
    // A temporary LOGDIR, EVENTDIR and OUTDIR with an activity file, run through the program's start
    class Workspace : IDisposable
    {
        /// <summary>
        /// A Guid in N format keeps every instance's root distinct, so tests running side by side
        /// never share files.
        /// </summary>
        public readonly string Root = Path.Combine(Path.GetTempPath(), "wa-" + Guid.NewGuid().ToString("N"));
        public string Logs { get { return Path.Combine(Root, "logs"); } }
        public string Events { get { return Path.Combine(Root, "events"); } }
        public string Out { get { return Path.Combine(Root, "out"); } }
        public string Activity { get { return Path.Combine(Root, "activity.txt"); } }

        public Workspace()
        {
            Directory.CreateDirectory(Logs);
            Directory.CreateDirectory(Events);
            Directory.CreateDirectory(Out);
        }

        public void Write(string folder, string name, string content)
        {
            File.WriteAllText(Path.Combine(folder, name), content);
        }

        public void CopyData(string folder, string dataName, string name)
        {
            // Source files come from a Data folder beside the test assembly, so they must be
            // copied to the build output.
            File.Copy(Path.Combine(AppContext.BaseDirectory, "Data", dataName), Path.Combine(folder, name));
        }

        public int RunAnalytics(string interval = "15", string threshold = "5")
        {
            return Program.Main(new[] { Logs, Events, Out, Activity, interval, threshold });
        }

        public string[] Output(string name)
        {
            return File.ReadAllLines(Path.Combine(Out, name));
        }

        // The value of a named column in data row 'row' (1 is the first row after the header)
        public string Cell(string name, int row, string column)
        {
            string[] lines = Output(name);
            int index = Array.IndexOf(lines[0].Split(','), column);
            return lines[row].Split(',')[index];
        }

        public bool Exists(string name)
        {
            return File.Exists(Path.Combine(Out, name));
        }

        public void Dispose()
        {
            Directory.Delete(Root, true);
        }
    }
}
