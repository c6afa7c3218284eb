/*
 * Appends lines to a text log and resets that log to an empty file. AddToLog writes nothing unless
 * the file already exists, so CreateLog has to run first.
 */
using System.IO;

namespace WaveAnalytics
{
    class MaintainLog
    {
        public static void AddToLog(string message, string activityLog)
        {
            if (File.Exists(activityLog))
            {
                // Passing true appends to the end of the file rather than overwriting it.
                using (StreamWriter s = new StreamWriter(activityLog, true))
                {
                    s.WriteLine(message);
                }
            }
        }

        public static void CreateLog(string activityLog)
        {
            if (File.Exists(activityLog))
            {
                File.Delete(activityLog);
                // File.Create returns an open stream, so Close releases it before AddToLog opens
                // the file.
                File.Create(activityLog).Close();
            }
            else
            {
                File.Create(activityLog).Close();
            }
        }
    }
}
