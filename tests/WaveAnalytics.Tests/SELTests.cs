using System.Linq;
using Xunit;

namespace WaveAnalytics.Tests
{
    public class SELTests
    {
        private const string SEL351 = "240115,134500,-5h,STATION1,FDR1(SEL-351),CommissioningLog.txt";
        private const string SEL411L = "240115,134500,-5h,STATION2,FDR2(SEL-411L),PeriodicSELLog.txt";
        private const string SEL487B = "240115,134600,-5h,STATION3,BUS1(SEL-487B),PeriodicSELLog.txt";

        [Fact]
        public void SELCapturesBecomeTheSELReportFiles()
        {
            using (Workspace w = new Workspace())
            {
                w.CopyData(w.Logs, "SEL351-CommissioningLog.txt", SEL351);
                w.CopyData(w.Logs, "SEL411L-PeriodicSELLog.txt", SEL411L);
                w.CopyData(w.Logs, "SEL487B-PeriodicSELLog.txt", SEL487B);
                w.Write(w.Logs, "240115,134500,-5h,STATION2,FDR3(SEL-411L),CommissioningLog.txt", "=>DAT\n01/15/24\n=>TIM\n13:45:20\n" +
                    "=>STA A\nFailures\nNo Failures\n\nWarnings\nNo Warnings\n\nRelay Disabled\n=>\n");
                w.Write(w.Logs, "240115,134500,-5h,STATION1,PAC1(SEL-2411),CommissioningLog.txt", "=>SHO\nGlobal\n\nTID := STATION P\nDID := PAC 1\nUTC_OFF :=    -5.00     DATE_F := MDY\n=>\n");

                w.RunAnalytics();

                string basics = "01/15/24,13:45:00,01/15/24,13:45:10,STATION1,FDR1(SEL-351),";
                Assert.Contains(basics + "STATION A,FEEDER 1,IP_ADDRESS,10.0.0.11,String", w.Output("DATA-DIODE-SEL-COMMISH-SETTINGS.CSV"));
                Assert.Contains(basics + "STATION A,FEEDER 1,PART_NUMBER,0351S61H3351321,String", w.Output("DATA-DIODE-SEL-CCTN-COMMISH-SETTINGS.CSV"));
                Assert.DoesNotContain(w.Output("DATA-DIODE-SEL-CCTN-COMMISH-SETTINGS.CSV"), l => l.Contains("IP_ADDRESS"));
                Assert.Contains(basics + "STATION A,FEEDER 1,2,Port_Link,Down,String", w.Output("DATA-DIODE-SEL-PHYSICAL-PORTS-FILE.CSV"));
                Assert.Contains(basics + "CTR,120,,Relay Configuratio", w.Output("DATA-DIODE-SEL-SETTINGS-FILE.CSV"));
                Assert.Contains(basics + "TR,M2PT + Z2GT + 51GT,,Relay Configuratio", w.Output("DATA-DIODE-SEL-SETTINGS-FILE.CSV"));
                Assert.Contains(basics + "Z1ANG,83.97,,Relay Configuratio", w.Output("DATA-DIODE-SEL-SETTINGS-FILE.CSV"));
                Assert.Contains(w.Output("DATA-DIODE-SEL-SETTINGS-FILE.CSV"), l => l.EndsWith("PAC1(SEL-2411),UTC_OFF,-5.00,,Global"));
                Assert.Contains(w.Output("DATA-DIODE-SEL-COMMISH-SETTINGS.CSV"), l => l.EndsWith("PAC1(SEL-2411),STATION P,PAC 1,UTC_TIME_SETTING,-5.00,String"));
                Assert.Contains(basics + "51G1T,1,INTEGER,1", w.Output("DATA-DIODE-SEL-TARGETS-FILE.CSV"));
                Assert.Contains(basics + "IA,10.2,01/11/24 02:00:00.000,250.5,01/10/24 08:00:00.000", w.Output("DATA-DIODE-FEEDER-PHASE-MAX-MIN.CSV"));
                Assert.Equal(new[] { basics + "STATION A,FEEDER 1,DRIVER_SOFTWARE_VERSION,Z103,String" }, w.Output("DATA-DIODE-SEL-COMMISH-SETTINGS.CSV").Where(l => l.Contains("DRIVER_SOFTWARE_VERSION") && l.Contains("FDR1")));

                string basics411 = "01/15/24,13:45:00,01/15/24,13:45:20,STATION2,FDR2(SEL-411L),";
                Assert.Contains(basics411 + "1,AVG_ELECT_OP_TIME_(ms)_TRIPC,22.5,Millisecond", w.Output("DATA-DIODE-SEL-BREAKER-STATS-FILE.CSV"));
                Assert.Contains(basics411 + "PMV01,21.500", w.Output("DATA-DIODE-TEMP-READINGS.CSV"));
                Assert.Contains("01/15/24,13:45:00,01/15/24,13:45:20,STATION2,FDR3(SEL-411L),,,RELAY_STATUS,DISABLED,String", w.Output("DATA-DIODE-SEL-COMMISH-SETTINGS.CSV"));
                Assert.Contains(basics411 + "IA (A),10.2,01/11/24 02:00:00.000,250.5,01/10/24 08:00:00.000", w.Output("DATA-DIODE-FEEDER-PHASE-MAX-MIN.CSV"));
                Assert.Contains(basics411 + "MW 3P,-,-,5.5,01/10/24 09:00:00.000", w.Output("DATA-DIODE-FEEDER-PHASE-MAX-MIN.CSV"));
                Assert.StartsWith(basics411 + "EIA-422,OK,G.703,FAILED,Enabled,GPS,12,34,,OK,FAILED", w.Output("DATA-DIODE-COM87L-FILE.CSV")[1]);
                Assert.StartsWith(basics411 + "01/14/24,10:48:32.125,AG,,12.34,12.34,60.01,TRIP ZONE1 AG,Open", w.Output("DATA-DIODE-FAULT-SUMMARY-FILE.CSV")[1]);
                Assert.Equal(basics411 + "125.10,62.50,-62.60,0.10,124.90,62.40,-62.50,0.20", w.Output("DATA-DIODE-BATTERY-VOLTAGE-REPORT.CSV")[1]);

                string basics487 = "01/15/24,13:46:00,01/15/24,13:46:00,STATION3,BUS1(SEL-487B),";
                Assert.Contains(basics487 + "I02,400.2,180.00,A,Primary", w.Output("DATA-DIODE-SEL-BUS-DIFFERENTIAL-METERING-FILE.CSV"));
                Assert.Contains(basics487 + "Z1,0.02,1.50", w.Output("DATA-DIODE-SEL-BUS-DIFFERENTIAL-METDIF-FILE.CSV"));

                Assert.Equal(3, w.Output("DATA-DIODE-SEL-METERING-FILE.CSV").Length);
                Assert.Equal(6, w.Output("DATA-DIODE-FILE-COUNTS.CSV").Length);
            }
        }

        [Fact]
        public void METLinesLandInTheirColumns()
        {
            using (Workspace w = new Workspace())
            {
                w.CopyData(w.Logs, "SEL351-CommissioningLog.txt", SEL351);
                w.CopyData(w.Logs, "SEL411L-PeriodicSELLog.txt", SEL411L);
                w.RunAnalytics();

                string file = "DATA-DIODE-SEL-METERING-FILE.CSV";
                int row351 = w.Output(file).ToList().FindIndex(l => l.Contains("SEL-351"));
                Assert.Equal("101.2", w.Cell(file, row351, "ibMag"));
                Assert.Equal("120.00", w.Cell(file, row351, "icPH"));
                Assert.Equal("1.2", w.Cell(file, row351, "inMag"));
                Assert.Equal("7210.000", w.Cell(file, row351, "vbMag"));
                Assert.Equal("2.16", w.Cell(file, row351, "mw3P"));
                Assert.Equal("0.30", w.Cell(file, row351, "mvar3P"));
                Assert.Equal("0.99", w.Cell(file, row351, "PF_A"));
                Assert.Equal("60.00", w.Cell(file, row351, "Freq"));

                int row411 = 3 - row351;
                Assert.Equal("-110.00", w.Cell(file, row411, "ibPH"));
                Assert.Equal("7120.000", w.Cell(file, row411, "vcMag"));
                Assert.Equal("200.0", w.Cell(file, row411, "i1Mag"));
                Assert.Equal("1.43", w.Cell(file, row411, "mvaC"));
                Assert.Equal("0.98", w.Cell(file, row411, "PF_3P"));
                Assert.Equal("59.98", w.Cell(file, row411, "Freq"));
            }
        }

        [Fact]
        public void SEL487ECaptureBecomesTheTransformerFiles()
        {
            using (Workspace w = new Workspace())
            {
                w.CopyData(w.Logs, "SEL487E-PeriodicSELLog.txt", "240115,134500,-5h,STATION1,XFMR1(SEL-487E),PeriodicSELLog.txt");

                w.RunAnalytics();

                string file = "DATA-DIODE-SEL-TRANSFORMER-METERING-FILE.CSV";
                Assert.StartsWith("01/15/24,13:45:00,01/15/24,13:45:30,STATION1,XFMR1(SEL-487E),S,,200.1,0.00,", w.Output(file)[1]);
                Assert.Equal(new[] { "20.11", "20.22", "20.33", "60.66" }, new[] { "mwA", "mwB", "mwC", "mw3P" }.Select(c => w.Cell(file, 1, c)));
                Assert.Equal(new[] { "5.11", "5.22", "5.33", "15.66" }, new[] { "mvarA", "mvarB", "mvarC", "mvar3P" }.Select(c => w.Cell(file, 1, c)));
                Assert.Equal(new[] { "1.30", "0.03", "T", "66.000", "60.02", "60.01" }, new[] { "IRTC", "IOPCF2", "SECONDARY_WINDING", "vaMag_Secondary", "FREQ_Secondary", "FREQ" }.Select(c => w.Cell(file, 1, c)));
                Assert.Equal("01/15/24,13:45:00,01/15/24,13:45:30,STATION1,XFMR1(SEL-487E),115000.00,30.00,115100.00,-90.00,115200.00,150.00,0.075,Satisfied,0.075,Satisfied,0.15,Satisfied,,,,,,,0,N/A,0,N/A,0,N/A", w.Output("DATA-DIODE-SEL-TRANSFORMER-PHASE-TO-PHASE.CSV")[1]);
            }

            // a secondary report whose voltage lines hold the three phases only
            using (Workspace w = new Workspace())
            {
                w.Write(w.Logs, "240115,134500,-5h,STATION1,XFMR2(SEL-487E),PeriodicSELLog.txt", "=>DAT\n01/15/24\n=>TIM\n13:45:30\n" +
                    "=>MET SEC\nSecondary Winding: T\n\nPhase Voltages\n            VA        VB        VC\n" +
                    "MAG (kV)    0.066     0.067     0.068\nANG (DEG)   0.00   -120.00    120.00\n\nFREQ (Hz)  60.03\n=>\n");

                w.RunAnalytics();

                string file = "DATA-DIODE-SEL-TRANSFORMER-METERING-FILE.CSV";
                Assert.Equal(new[] { "T", "", "60.03" }, new[] { "SECONDARY_WINDING", "vaMag_Secondary", "FREQ_Secondary" }.Select(c => w.Cell(file, 1, c)));
            }
        }

        [Fact]
        public void TheDeviceNameChoosesTheRelayParser()
        {
            using (Workspace w = new Workspace())
            {
                string met = System.IO.File.ReadAllText(System.IO.Path.Combine(System.AppContext.BaseDirectory, "Data", "SEL351-CommissioningLog.txt"));
                met = "=>DAT" + met.Split("=>DAT")[1].Split("=>ETH")[0] + "=>MET" + met.Split("=>MET\n")[1].Split("=>MET M")[0] + "=>\n";
                w.Write(w.Logs, "240115,134500,-5h,S1,F1(SEL-351A),PeriodicSELLog.txt", met);
                w.Write(w.Logs, "240115,134500,-5h,S1,F2(SEL-751),PeriodicSELLog.txt", met);
                w.Write(w.Logs, "240115,134500,-5h,S1,F3(SEL-311L),PeriodicSELLog.txt", met);
                w.Write(w.Logs, "240115,134500,-5h,S1,F4(GE-D60),PeriodicSELLog.txt", met);

                w.RunAnalytics();

                string[] metering = w.Output("DATA-DIODE-SEL-METERING-FILE.CSV");
                Assert.Equal(2, metering.Length);
                Assert.Contains("S1,F1(SEL-351A),,100.1,0.00,", metering[1]);
                string[] counts = w.Output("DATA-DIODE-FILE-COUNTS.CSV");
                Assert.Equal(5, counts.Length);
            }
        }

        [Fact]
        public void EachCommandReplyGoesToItsOwnPage()
        {
            using (Workspace w = new Workspace())
            {
                w.Write(w.Logs, SEL411L, "=>DAT\n01/15/24\n=>TIM\n13:45:20\n" +
                    "=>MET M\n                MAX         DATE     TIME         MIN      DATE     TIME\nIA       250.5   01/10/24 08:00:00.000     10.2  01/11/24 02:00:00.000\n" +
                    "=>MET BAT\nStation Battery\nVDC1            125.10    62.50     -62.60    0.10\n\n" +
                    "=>MET PMV\nPMV01 =  21.500   PMV17 =  0.000\n=>\n");

                w.RunAnalytics();

                Assert.False(w.Exists("DATA-DIODE-SEL-METERING-FILE.CSV"));
                Assert.False(w.Exists("DATA-DIODE-SEL-SETTINGS-FILE.CSV"));
                Assert.EndsWith("IA,10.2,01/11/24 02:00:00.000,250.5,01/10/24 08:00:00.000", w.Output("DATA-DIODE-FEEDER-PHASE-MAX-MIN.CSV")[1]);
                Assert.EndsWith(",125.10,62.50,-62.60,0.10,,,,", w.Output("DATA-DIODE-BATTERY-VOLTAGE-REPORT.CSV")[1]);
                Assert.EndsWith(",PMV01,21.500", w.Output("DATA-DIODE-TEMP-READINGS.CSV")[1]);
            }
        }
    }
}
