/*
 * Checks the SER outputs built from DIG event files. Each element's ON and OFF points are grouped
 * into intervals, and an element whose changes in one interval reach the chatter limit goes only
 * to the summary file. Every other change also goes to the SER file. WA_Memory.txt records what
 * was read, so later runs skip old points. RunAnalytics receives the interval in minutes and the
 * chatter limit. A last test checks that HDR settings are split into general, channel and event
 * CSV files.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xunit;

namespace WaveAnalytics.Tests
{
    public class EventFileTests
    {
        /// <summary>
        /// FileName is the DIG name with commas turned to underscores and the extension dropped, as
        /// written in the FILENAME column.
        /// </summary>
        private const string DIG = "240115,134500,-5h,STATION1,FDR1(SEL-351),ACME.DIG";
        private const string FileName = "240115_134500_-5h_STATION1_FDR1(SEL-351)_ACME";

        /// <summary>
        /// Builds a DIG file with a header and one row per time and point pair, all sharing one
        /// collect time and date.
        /// </summary>
        private static string DIGFile(params string[] timesAndPoints)
        {
            List<string> lines = new List<string> { "COLLECT_TIME,DATE,TIME,POINT" };
            for (int i = 0; i < timesAndPoints.Length; i += 2)
            {
                lines.Add("01/15/2024 13:45:00,01/15/2024," + timesAndPoints[i] + "," + timesAndPoints[i + 1]);
            }
            return string.Join("\n", lines) + "\n";
        }

        [Fact]
        public void ChatteringElementsAreLeftOutOfTheSERFileAndASecondRunAddsNothing()
        {
            using (Workspace w = new Workspace())
            {
                w.Write(w.Events, DIG, DIGFile("13:00:00.100", "IN101_ON", "13:00:01.100", "IN101_OFF", "13:00:02.100", "IN101_ON",
                    "13:00:03.100", "IN101_OFF", "13:00:04.100", "IN101_ON", "13:00:10.500", "IN102_ON", "13:00:11.000", "LOP_A_OFF"));

                // IN101 changes 5 times in one 15-minute interval, reaching the limit of 5, so it
                // is summarised but left out of the SER file. LOP_A keeps its inner underscore, so
                // only the trailing state is split off.
                w.RunAnalytics("15", "5");

                Assert.Equal(new[] {
                    "STATION,DEVICE,ELEMENT,FIRST_TIME,LAST_TIME,STATE_CHANGE_COUNT,FILENAME,INTERVAL_COUNT",
                    "STATION1,FDR1(SEL-351),IN101,01/15/2024 13:00:00.100,01/15/2024 13:00:04.100,5," + FileName + ",1",
                    "STATION1,FDR1(SEL-351),IN102,01/15/2024 13:00:10.500,01/15/2024 13:00:10.500,1," + FileName + ",1",
                    "STATION1,FDR1(SEL-351),LOP_A,01/15/2024 13:00:11.000,01/15/2024 13:00:11.000,1," + FileName + ",1" },
                    w.Output("DATA-DIODE-SER-SUMMARY-FILE.CSV"));
                Assert.Equal(new[] {
                    "STATION,DEVICE,COLLECTION_TIME,TRIGGER_DATE,TRIGGER_TIME,ELEMENT,STATE,FILENAME",
                    "STATION1,FDR1(SEL-351),01/15/2024 13:45:00,01/15/2024,13:00:10.500,IN102,ON," + FileName,
                    "STATION1,FDR1(SEL-351),01/15/2024 13:45:00,01/15/2024,13:00:11.000,LOP_A,OFF," + FileName },
                    w.Output("DATA-DIODE-SER-FILE.CSV"));
                string[] memory = w.Output("WA_Memory.txt");

                // Deleting the SER file shows whether the second run writes anything. With the
                // same DIG and the memory file, nothing is new, neither output is created, and the
                // memory file stays unchanged.
                File.Delete(Path.Combine(w.Out, "DATA-DIODE-SER-FILE.CSV"));
                w.RunAnalytics("15", "5");

                Assert.False(w.Exists("DATA-DIODE-SER-SUMMARY-FILE.CSV"));
                Assert.False(w.Exists("DATA-DIODE-SER-FILE.CSV"));
                Assert.Equal(memory, w.Output("WA_Memory.txt"));
            }
        }

        [Fact]
        public void StateChangesAreCountedPerIntervalAndOnlyNewerPointsAreReadAgain()
        {
            using (Workspace w = new Workspace())
            {
                w.Write(w.Events, DIG, DIGFile("13:00:00.000", "IN101_ON", "13:00:01.000", "IN101_OFF", "13:00:02.000", "IN101_ON",
                    "13:20:00.000", "IN101_OFF", "13:20:01.000", "IN101_ON", "13:20:02.000", "IN101_OFF"));

                // The 13:00 and 13:20 groups are 20 minutes apart, over the 15-minute interval, so
                // they become intervals 1 and 2 with three changes each. Three is under the limit
                // of 4, so all six go to the SER file: seven lines with the header.
                w.RunAnalytics("15", "4");

                string[] summary = w.Output("DATA-DIODE-SER-SUMMARY-FILE.CSV");
                Assert.EndsWith(",IN101,01/15/2024 13:00:00.000,01/15/2024 13:00:02.000,3," + FileName + ",1", summary[1]);
                Assert.EndsWith(",IN101,01/15/2024 13:20:00.000,01/15/2024 13:20:02.000,3," + FileName + ",2", summary[2]);
                Assert.Equal(7, w.Output("DATA-DIODE-SER-FILE.CSV").Length);

                // The rewritten DIG repeats the last point already read, 13:20:02 OFF, so only
                // IN102 at 13:30:00 is new.
                w.Write(w.Events, DIG, DIGFile("13:20:02.000", "IN101_OFF", "13:30:00.000", "IN102_ON"));
                w.RunAnalytics("15", "3");

                Assert.Equal(new[] { "STATION,DEVICE,COLLECTION_TIME,TRIGGER_DATE,TRIGGER_TIME,ELEMENT,STATE,FILENAME",
                    "STATION1,FDR1(SEL-351),01/15/2024 13:45:00,01/15/2024,13:30:00.000,IN102,ON," + FileName }, w.Output("DATA-DIODE-SER-FILE.CSV"));

                // Three IN103 changes reach the limit of 3, so the SER file holds only its header
                // and the summary restarts at interval 1.
                w.Write(w.Events, DIG, DIGFile("14:00:00.000", "IN103_ON", "14:00:01.000", "IN103_OFF", "14:00:02.000", "IN103_ON"));
                w.RunAnalytics("15", "3");

                Assert.Single(w.Output("DATA-DIODE-SER-FILE.CSV"));
                Assert.EndsWith(",IN103,01/15/2024 14:00:00.000,01/15/2024 14:00:02.000,3," + FileName + ",1", w.Output("DATA-DIODE-SER-SUMMARY-FILE.CSV")[1]);
            }

            // a 5 minute interval starts again after 5 minutes, not after 15
            using (Workspace w = new Workspace())
            {
                // 13:00 and 13:06 are 6 minutes apart, over the 5-minute interval, so the 13:06
                // changes open interval 2 with three changes.
                w.Write(w.Events, DIG, DIGFile("13:00:00.000", "IN101_ON", "13:00:01.000", "IN101_OFF", "13:06:00.000", "IN101_ON",
                    "13:06:01.000", "IN101_OFF", "13:06:02.000", "IN101_ON"));

                w.RunAnalytics("5", "3");

                string[] summary = w.Output("DATA-DIODE-SER-SUMMARY-FILE.CSV");
                Assert.Equal(3, summary.Length);
                Assert.EndsWith(",IN101,01/15/2024 13:06:00.000,01/15/2024 13:06:02.000,3," + FileName + ",2", summary[2]);
            }
        }

        [Fact]
        public void ABBHDRSettingsBecomeTheGeneralChannelAndEventFiles()
        {
            using (Workspace w = new Workspace())
            {
                // Each attribute other than the keys becomes one row: setting name, value and unit
                // per function setting, and name and unit per channel. For the event, channelno
                // and datetime become columns, and name and value become rows.
                string hdr = "<?xml version=\"1.0\"?>\n<header><settings>\n" +
                    "<function name=\"ZMQPDIS:1\"><setting name=\"Operation\" value=\"On\" unit=\"\" /><setting name=\"X1\" value=\"1.5\" unit=\"ohm\" /></function>\n" +
                    "<analoguechannels><channel channelno=\"1\" name=\"IL1\" unit=\"A\" /></analoguechannels>\n" +
                    "<events><event channelno=\"3\" datetime=\"2024-01-15 13:00:00.100\" name=\"TRIP\" value=\"1\" /></events>\n" +
                    "</settings></header>\n";
                w.Write(w.Events, "240115,134500,-5h,STATION8,RED670-1,ACME.HDR", hdr);
                // The same HDR under a second device adds no rows, since the expected lists below
                // are exact.
                w.Write(w.Events, "240115,134500,-5h,STATION8,REF615-1,ACME.HDR", hdr);

                w.RunAnalytics();

                string basics = "01/15/24,13:45:00,STATION8,RED670-1,";
                // An empty unit is written as '-'.
                Assert.Equal(new[] { "CPU_DATE,CPU_TIME,SUBSTATION_NAME,DEVICE_NAME,FUNCTION_NAME,SETTING_NAME,SETTING_VALUE,SETTING_UNIT",
                    basics + "ZMQPDIS:1,Operation,On,-", basics + "ZMQPDIS:1,X1,1.5,ohm" }, w.Output("DATA-DIODE-ABB-GENERAL-SETTINGS.CSV"));
                Assert.Equal(new[] { "CPU_DATE,CPU_TIME,SUBSTATION_NAME,DEVICE_NAME,FUNCTION_NAME,CHANNEL_NUMBER,SETTING_NAME,SETTING_VALUE",
                    basics + "analoguechannels,1,name,IL1", basics + "analoguechannels,1,unit,A" }, w.Output("DATA-DIODE-ABB-CHANNEL-SETTINGS.CSV"));
                Assert.Equal(new[] { "CPU_DATE,CPU_TIME,SUBSTATION_NAME,DEVICE_NAME,DATETIME,CHANNEL_NUMBER,SETTING_NAME,SETTING_VALUE",
                    basics + "2024-01-15 13:00:00.100,3,name,TRIP", basics + "2024-01-15 13:00:00.100,3,value,1" }, w.Output("DATA-DIODE-ABB-EVENT-SETTINGS.CSV"));
            }
        }
    }
}
