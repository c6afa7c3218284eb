/*
 * Checks the health, syslog alarm and stations-commissioned reports. In health logs, a connection
 * that opens and then closes passes with its duration in seconds, while a failure or any other
 * closing text fails. Syslog logs give one alarm row per message. Facility and severity come from
 * the priority number, and a trailing comma field names the device.
 */
using System;
using System.IO;
using Xunit;

namespace WaveAnalytics.Tests
{
    public class HealthSyslogWavewinTests
    {
        [Fact]
        public void CFCHealthLogGivesDurationAndPassFailPerDevice()
        {
            using (Workspace w = new Workspace())
            {
                // RELAY1 opens at 12:59:50 PM and closes at 1:00:20 PM, giving 30 seconds.
                // RELAY3's pair crosses midnight and also gives 30. Passing rows carry the close
                // time, and RELAY4, which fails with no open, gets 0.
                w.Write(w.Logs, "240115,130000,-5t,STATION1,HealthLog,ACME.csv", "h,Station,Device,Time,Status\n" +
                    "1,STATION1,RELAY1,1/15/24 12:59:50 PM,Connection Opened\n2,STATION1,RELAY1,1/15/24 1:00:20 PM,Connection Closed\n" +
                    "3,STATION1,RELAY2,1/15/24 1:01:00 AM,Connection Opened\n4,STATION1,RELAY2,1/15/24 1:01:10 AM,Connection Failed\n" +
                    "5,STATION1,RELAY3,1/14/24 11:59:50 PM,Connection Opened\n6,STATION1,RELAY3,1/15/24 12:00:20 AM,Connection Closed\n" +
                    "7,STATION1,RELAY4,1/15/24 2:00:00 PM,Connection Failed\n");

                w.RunAnalytics();

                Assert.Equal(new[] {
                    "STATION_NAME,DEVICE_NAME,CONNECTION_DATE,CONNECTION_TIME,CONNECTION_DURATION_(SECONDS),CONNECTION_STATUS,CONNECTION_PASS_FAIL",
                    "STATION1,RELAY1,01/15/24,13:00:20,30,Connection Completed Successfully,1",
                    "STATION1,RELAY2,01/15/24,1:01:10,10,Connection Failed,0",
                    "STATION1,RELAY3,01/15/24,00:00:20,30,Connection Completed Successfully,1",
                    "STATION1,RELAY4,01/15/24,14:00:00,0,Connection Failed,0" }, w.Output("DATA-DIODE-HEALTH-FILE.CSV"));
            }

            // a log of one line
            using (Workspace w = new Workspace())
            {
                // A lone Failed line with no open gives a duration of 0.
                w.Write(w.Logs, "240115,130000,-5t,STATION1,HealthLog,ACME.csv", "h,Station,Device,Time,Status\n1,STATION1,RELAY1,1/15/24 1:00:00 PM,Connection Failed\n");

                w.RunAnalytics();

                Assert.Equal("STATION1,RELAY1,01/15/24,13:00:00,0,Connection Failed,0", w.Output("DATA-DIODE-HEALTH-FILE.CSV")[1]);
            }
        }

        [Fact]
        public void WavewinHealthLogPassesOnPollCycleEndAndFailsOnOtherText()
        {
            using (Workspace w = new Workspace())
            {
                // START then END passes, and the row keeps the start time. Any other text after
                // START fails, and that text becomes the status.
                w.Write(w.Logs, "240115,140000,-5h,STATION2,HealthLog,ACME.csv", "h,Name1,Name2,Time,Event\n" +
                    "1,STATION2,RELAY3,1/15/24 14:00:00,POLL CYCLE START\n2,STATION2,RELAY3,1/15/24 14:00:45,POLL CYCLE END\n" +
                    "3,STATION2,RELAY4,1/15/24 14:01:00,POLL CYCLE START\n4,STATION2,RELAY4,1/15/24 14:01:05,NO RESPONSE\n" +
                    "5,STATION2,RELAY3,1/15/24 14:15:00,POLL CYCLE START\n6,STATION2,RELAY3,1/15/24 14:15:20,POLL CYCLE END\n");

                w.RunAnalytics();

                string[] rows = w.Output("DATA-DIODE-HEALTH-FILE.CSV");
                Assert.Equal("STATION2,RELAY3,01/15/24,14:00:00,45,Connection Completed Successfully,1", rows[1]);
                Assert.Equal("STATION2,RELAY4,01/15/24,14:01:00,5,NO RESPONSE,0", rows[2]);
                Assert.Equal("STATION2,RELAY3,01/15/24,14:15:00,20,Connection Completed Successfully,1", rows[3]);
                // The second RELAY3 cycle is its own row, and START lines add no rows of their
                // own.
                Assert.Equal(4, rows.Length);
            }
        }

        [Fact]
        public void SyslogMessagesBecomeAlarmRows()
        {
            using (Workspace w = new Workspace())
            {
                // The blank line is skipped, and the line starting with a space continues the
                // previous message. The month may be short or full, and the host word is dropped
                // from the message.
                w.Write(w.Logs, "150124,134500,-5h,STATION1,SysLogServer,ACME.log",
                    "<34>Oct 11 22:14:15 mymachine su: 'su root' failed,SWITCH1\n\n<165>October 12 08:00:01 host2 link down on port 3\n continued text,SWITCH2\n");

                w.RunAnalytics();

                // Syslog stamps carry no year, so the current year is expected.
                int year = DateTime.Now.Year;
                // The priority is facility times 8 plus severity: 34 = 4*8+2 gives Critical, and
                // 165 = 20*8+5 gives local4 with Notice.
                Assert.Equal(new[] {
                    "CPU_DATE,CPU_TIME,SUBSTATION_NAME,DEVICE_NAME,ALARM_DATETIME,ALARM_SEVERITY,ALARM_FACILITY,ALARM_MESSAGE",
                    "01/15/24,13:45:00,STATION1,SWITCH1,10/11/" + year + " 22:14:15,Critical,security/authorization messages,su: 'su root' failed",
                    "01/15/24,13:45:00,STATION1,SWITCH2,10/12/" + year + " 08:00:01,Notice,local4,link down on port 3 continued text" },
                    w.Output("DATA-DIODE-SYSLOG-ALARM-REPORT.CSV"));
            }
        }

        [Fact]
        public void SyslogPriorityGivesFacilityAndSeverity()
        {
            using (Workspace w = new Workspace())
            {
                string file = Path.Combine(w.Logs, "syslog.log");
                // 0 gives facility 0 and severity 0, 191 = 23*8+7 gives local7 with Debug, and 86
                // = 10*8+6 gives facility 10 with Informational.
                File.WriteAllText(file, "<0>Jan 1 00:00:00 h a,D1\n<191>Jan 1 00:00:00 h b,D2\n<86>Jan 1 00:00:00 h c,D3\n");
                SyslogParser parser = new SyslogParser("S", "d", "t", file);

                parser.ParseLog();

                Assert.EndsWith(",Emergency,kernel messages,a", parser.GetSyslogMessage(0));
                Assert.EndsWith(",Debug,local7,b", parser.GetSyslogMessage(1));
                Assert.EndsWith(",Informational,security/authorization messages,c", parser.GetSyslogMessage(2));
            }
        }

        [Fact]
        public void WavewinConfigurationListsTheStationsButTheScheduler()
        {
            using (Workspace w = new Workspace())
            {
                // The SCHEDULER row is left out, so two data rows remain; driver 12 shows as Y and
                // driver 0 as N.
                w.Write(w.Logs, "WAVEWIN_Config.txt", "Entry,Port,x,Address,Title,Driver,Station,Group\n" +
                    "1,3,x,192.168.1.10,FDR1 RELAY,12,STATION1,1\n2,4,x,192.168.1.11,FDR2 RELAY,0,STATION2,2\n3,5,x,192.168.1.12,SCHEDULER,0,STATION2,2\n");

                w.RunAnalytics();

                string[] rows = w.Output("DATA-DIODE-STATIONS-COMMISSIONED-REPORT.CSV");
                Assert.Equal(3, rows.Length);
                Assert.EndsWith(",STATION1,Y,FDR1 RELAY,1,3,192.168.1.10,1", rows[1]);
                Assert.EndsWith(",STATION2,N,FDR2 RELAY,2,4,192.168.1.11,2", rows[2]);
            }
        }
    }
}
