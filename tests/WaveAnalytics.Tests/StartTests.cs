/*
 * Exercises the program's entry point end to end. One test checks that a wrong argument count
 * returns 1 and prints both usage lines. The other runs the six-argument analytics mode over a
 * temporary workspace, then checks the activity log and the counts CSV.
 */
using System;
using System.IO;
using Xunit;

namespace WaveAnalytics.Tests
{
    public class StartTests
    {
        [Fact]
        public void WrongArgumentCountPrintsBothUsagesAndFails()
        {
            StringWriter console = new StringWriter();
            TextWriter original = Console.Out;
            // Console output is redirected so the usage text can be read back, and the finally
            // block restores it even if Main throws.
            Console.SetOut(console);
            try
            {
                Assert.Equal(1, Program.Main(new[] { "only", "three", "args" }));
            }
            finally
            {
                Console.SetOut(original);
            }
            Assert.Contains("LOGDIR EVENTDIR OUTDIR ACTIVITYFILE INTERVAL THRESHOLD", console.ToString());
            Assert.Contains("CONFIGDIR OSCDIR OUTDIR ACTIVITYFILE", console.ToString());
        }

        [Fact]
        public void SixArgumentsRunTheAnalyticsAndLogEachFile()
        {
            using (Workspace w = new Workspace())
            {
                w.Write(w.Logs, "240115,134500,-5h,STATION1,FDR1(SEL-351),PeriodicSELLog.txt", "=>DAT\n01/15/24\n=>TIM\n13:45:10\n=>\n");

                Assert.Equal(0, w.RunAnalytics());

                Assert.Contains("Evaluating 240115,134500,-5h,STATION1,FDR1(SEL-351),PeriodicSELLog.txt", File.ReadAllText(w.Activity));
                Assert.Equal("01/15/24,13:45:00,STATION1,FDR1(SEL-351),1", w.Output("DATA-DIODE-FILE-COUNTS.CSV")[1]);
            }
        }
    }
}
