/*
 * Chooses a run by argument count: six arguments start log analytics, four start commissioning
 * validation, and any other count prints usage and exits with 1.
 */
using System;
using System.IO;

namespace WaveAnalytics
{
    //Start of the program: runs the log analytics or the commissioning validation, by the number of arguments
    class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length == 6 || args.Length == 4)
            {
                // The fourth argument is the activity file in both forms, so a missing one is
                // created before either run starts.
                if (!File.Exists(args[3]))
                {
                    MaintainLog.CreateLog(args[3]);
                }

                if (args.Length == 6)
                {
                    new LogAnalytics(args[0], args[1], args[2], args[3], args[4], args[5]).RunAnalytics();
                }
                else
                {
                    new CommissioningValidation(args[0], args[1], args[2], args[3]).RunValidation();
                }
                // Exit code 0 means one of the two runs was started and returned.
                return 0;
            }

            Console.WriteLine("Usage: WaveAnalytics LOGDIR EVENTDIR OUTDIR ACTIVITYFILE INTERVAL THRESHOLD");
            Console.WriteLine("       WaveAnalytics CONFIGDIR OSCDIR OUTDIR ACTIVITYFILE");
            return 1;
        }
    }
}
