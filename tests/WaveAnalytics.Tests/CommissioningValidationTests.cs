/*
 * Checks the per-station commissioning reports, run once through Program.Main with config folder,
 * event folder, output folder and activity log, and once through RunValidation directly. Each test
 * writes device lists and event files, then reads the .DIG reports. The relay report gives each
 * relay's address, port, password, enabled state and the number of event files found for its
 * station and device. The switch and GPS clock reports match configured devices to their logs, and
 * a port statistics file is written per switch type. Expected rows are checked with Contains,
 * except where exact line counts or contents are asserted.
 */
using System.IO;
using Xunit;

namespace WaveAnalytics.Tests
{
    // CommissioningValidation keeps its devices in static lists for the whole process, so each test uses its own station
    public class CommissioningValidationTests
    {
        [Fact]
        public void FourArgumentsWriteTheValidationReports()
        {
            using (Workspace w = new Workspace())
            {
                string config = w.Logs, osc = w.Events;
                // The connection field splits on '~' into type, password and IP=address:port.
                // RELAY2's driver of 0 shows up as Disabled in the report.
                w.Write(config, "Wavewin_Config.txt", "Entry#,Port#(1),Port#(2),Group,Title,Driver,Station,Enabled,Connection\n" +
                    "1,1,0,1,RELAY1,5,STATIONA,1,TCP~pw1~IP=10.0.0.11:20000\n3,1,0,1,RELAYZ,5,STATIONZ,1,TCP~pwz~IP=10.0.0.70:20000\n" +
                    "2,1,0,1,RELAY2,0,STATIONA,1,TCP~pw2~IP=10.0.0.12:20000\n");
                w.Write(config, "CFC_MMS.ini", "1,10.0.0.21,102,x,STATIONA,RELAY3\n\n");
                // Device names decide whether a row goes to the switch or the GPS clock report,
                // and the station field picks the output file; blank lines must be skipped.
                w.Write(config, "SNMP_Devices.ini", "10.0.0.31,1,SNMP,STATIONA,RSG2100-1\n10.0.0.33,2,SNMP,STATIONA,SEL-2488-1\n\n" +
                    "10.0.0.71,3,SNMP,STATIONZ,RSG2100-9\n10.0.0.73,4,SNMP,STATIONZ,SEL-2488-9\n10.0.0.74,5,SNMP,STATIONA,SEL-2488-7\n10.0.0.75,6,SNMP,STATIONA,RSG2100-7\n");
                w.Write(config, "Syslog_IPaddresses.ini", "10.0.0.32,RS910-1\n\n");
                w.Write(config, "SysLogSettings.txt", "Station Name=STATIONA\n");
                // The fourth and fifth comma fields of an event file name give station and device.
                // RID and SID inside the file fill the report's second device and station columns.
                w.Write(osc, "230101,120000000,-5t,STATIONA,RELAY1,ACME.CEV", "\"RID=RELAY1\",\"SID=STATIONA\"\n");
                w.Write(osc, "230101,120000000,-5t,STATIONA,RELAY3,ACME.CFG", "STATIONA,RELAY3,1999\n1,1A,0D\n");
                // The device named after the last comma and the address inside the message fill
                // the syslog switch row.
                w.Write(osc, "230101,120000000,-5t,STATIONA,SysLogServer,ACME.LOG", "<14>Jan 1 12:00:00 10.0.0.32 link up,RS910-1\n");
                // Port status codes 1, 2 and 7 come out as Up, Down and LowerLayerDown; only port
                // 1 has the extra lines that fill its other columns.
                w.Write(osc, "230101,120000000,-5t,STATIONA,RSG2100-1,SNMP_Manager.LOG",
                    "1.3.6.1.4.1.15004.4.3.1.1.0, 10.0.0.31\n1.3.6.1.2.1.2.2.1.1.1, 1\n1.3.6.1.2.1.2.2.1.1.2, 2\n1.3.6.1.2.1.2.2.1.1.3, 3\n1.3.6.1.2.1.2.2.1.2.1, Port 1\n" +
                    "1.3.6.1.2.1.2.2.1.3.1, 6\n1.3.6.1.2.1.2.2.1.7.1, 1\n1.3.6.1.2.1.2.2.1.8.1, 1\n1.3.6.1.2.1.2.2.1.8.2, 2\n1.3.6.1.2.1.2.2.1.8.3, 7\n" +
                    "1.3.111.3.37.238.9999.1.5.1.3.1, 1\n1.3.111.3.37.238.9999.1.5.1.4.1, 9\n1.3.111.3.37.238.9999.1.5.1.12.1, 1\n1.3.111.3.37.238.9999.1.7.1.4.1, 2\n");
                w.Write(osc, "230101,120000000,-5t,STATIONA,SEL-2488-1,SNMP_Manager.LOG", "1.3.6.1.4.1.31823.1.2488.2.1.1.1.0, GPSCLOCK1\n");
                // A stale statistics file must be replaced, not appended to, as the exact
                // Assert.Equal below checks.
                File.WriteAllText(Path.Combine(w.Out, "STATIONA,RSG2100,DATA-DIODE-COMMISSIONING-ETHERNET-SWITCH-PORT-STATISTICS.DIG"), "old rows\n");

                Assert.Equal(0, Program.Main(new[] { config, osc, w.Out, w.Activity }));

                string[] relays = w.Output("STATIONA,DATA-DIODE-COMMISSIONING-RELAY-VALIDATION-REPORT.DIG");
                Assert.Contains("STATIONA,STATIONA,RELAY1,RELAY1,Wavewin,10.0.0.11,20000,pw1,Enabled,1,\"" + Path.Combine(osc, "230101,120000000,-5t,STATIONA,RELAY1,ACME.CEV") + "\"", relays);
                // Disabled relays show no event-file match and a count of 0.
                Assert.Contains("STATIONA,,RELAY2,,Wavewin,10.0.0.12,20000,pw2,Disabled,0,", relays);
                Assert.Contains("STATIONA,STATIONA,RELAY3,RELAY3,CFC,10.0.0.21,102,,Enabled,1,\"" + Path.Combine(osc, "230101,120000000,-5t,STATIONA,RELAY3,ACME.CFG") + "\"", relays);
                string[] switches = w.Output("STATIONA,DATA-DIODE-COMMISSIONING-ETHERNET-SWITCH-VALIDATION-REPORT.DIG");
                Assert.Contains("Syslog,STATIONA,RS910-1,10.0.0.32,10.0.0.32", switches);
                Assert.Contains("SNMP,STATIONA,RSG2100-1,10.0.0.31,10.0.0.31", switches);
                // A configured switch with no log is still listed, with an empty observed column.
                Assert.Contains("SNMP,STATIONA,RSG2100-7,10.0.0.75,", switches);
                Assert.Contains("SNMP,10.0.0.33,STATIONA,SEL-2488-1,GPSCLOCK1", w.Output("STATIONA,DATA-DIODE-COMMISSIONING-GPS-CLOCK-VALIDATION-REPORT.DIG"));
                Assert.Contains("SNMP,10.0.0.74,STATIONA,SEL-2488-7,", w.Output("STATIONA,DATA-DIODE-COMMISSIONING-GPS-CLOCK-VALIDATION-REPORT.DIG"));
                // RELAYZ is enabled but has no event files, so its count is 0; it goes to the
                // STATIONZ report.
                Assert.Contains("STATIONZ,,RELAYZ,,Wavewin,10.0.0.70,20000,pwz,Enabled,0,", w.Output("STATIONZ,DATA-DIODE-COMMISSIONING-RELAY-VALIDATION-REPORT.DIG"));
                Assert.Equal(new[] {
                    "->Config_Station_Name, Config_Device_Name, Port_Number, Port_ID, Port_MediaType, Port_State, Port_Status, Port PTP State, Port PTP Status, Port PTP Protocol Engine Status",
                    "STATIONA,RSG2100-1,1,Port 1,Ethernet,Enabled,Up,Enabled,Functional,Slave",
                    "STATIONA,RSG2100-1,2,,,,Down,,,",
                    "STATIONA,RSG2100-1,3,,,,LowerLayerDown,,," }, w.Output("STATIONA,RSG2100,DATA-DIODE-COMMISSIONING-ETHERNET-SWITCH-PORT-STATISTICS.DIG"));
                // A switch known only from the syslog address list still gets a statistics file.
                Assert.True(w.Exists("STATIONA,RS910,DATA-DIODE-COMMISSIONING-ETHERNET-SWITCH-PORT-STATISTICS.DIG"));
            }
        }

        [Fact]
        public void ConfigFilesGoToTheirReadersAndEventFilesNameTheDevice()
        {
            using (Workspace w = new Workspace())
            {
                string config = w.Logs, osc = w.Events;
                // The short header line is skipped, and a title starting with '*' is reported
                // Disabled.
                w.Write(config, "Wavewin_Config.txt", "Entry#,Port#(1)\n1,1,0,1,RELAY5,5,STATIONB,1,TCP~pw5~IP=10.0.0.15:20000\n2,1,0,1,*RELAY6,5,STATIONB,1,TCP~pw6~IP=10.0.0.16:20000\n");
                // Lines starting with ';' still yield RELAY7, reported Disabled with an empty
                // password column, while the other two ';' lines add nothing.
                w.Write(config, "CFC_MMS.ini", "; CFC devices\n;Num,IP,Port,x,Station,Device\n;1,10.0.0.17,102,x,STATIONB,RELAY7\n");
                // The headers file is not read as a device list: the exact count of four lines
                // rules out HEADERRELAY.
                w.Write(config, "CFC_MMS_Headers.ini", "1,10.0.0.99,102,x,STATIONB,HEADERRELAY\n");
                w.Write(config, "Syslog_IPaddresses.ini", "10.0.0.35,RS910-B\n");
                // RELAY5's CEV and EVE files both count, giving 2, while the STATIONC file with
                // the same device does not.
                w.Write(osc, "230101,120000000,-5t,STATIONB,RELAY5,A.CEV", "RID=FEEDER 5\nSID=SUB B\n");
                w.Write(osc, "230102,120000000,-5t,STATIONB,RELAY5,B.EVE", "RID=FEEDER 5\nSID=SUB B\n");
                w.Write(osc, "230101,120000000,-5t,STATIONC,RELAY5,C.CEV", "RID=OTHER\nSID=OTHER\n");
                // A device with no config entry adds no relay row.
                w.Write(osc, "230101,120000000,-5t,STATIONB,RELAY9,D.CFG", "STATIONB,RELAY9,1999\n");

                new CommissioningValidation(config, osc, w.Out, w.Activity).RunValidation();

                string[] relays = w.Output("STATIONB,DATA-DIODE-COMMISSIONING-RELAY-VALIDATION-REPORT.DIG");
                Assert.Equal(4, relays.Length);
                Assert.StartsWith("STATIONB,SUB B,RELAY5,FEEDER 5,Wavewin,10.0.0.15,20000,pw5,Enabled,2,", relays[1]);
                Assert.Equal("STATIONB,,*RELAY6,,Wavewin,10.0.0.16,20000,pw6,Disabled,0,", relays[2]);
                Assert.Equal("STATIONB,,RELAY7,,CFC,10.0.0.17,102,,Disabled,0,", relays[3]);
                // The syslog address list alone does not produce a STATIONB switch report.
                Assert.False(w.Exists("STATIONB,DATA-DIODE-COMMISSIONING-ETHERNET-SWITCH-VALIDATION-REPORT.DIG"));
                // Header words must never become a station file name.
                Assert.False(w.Exists("Station,DATA-DIODE-COMMISSIONING-RELAY-VALIDATION-REPORT.DIG"));
            }
        }
    }
}
