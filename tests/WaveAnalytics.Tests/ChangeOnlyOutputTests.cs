/*
 * Runs the analytics against a SQLite Wavebase reached through the SqlConnection classes, and
 * checks three things. Rows that already match the database are not written to the CSV outputs
 * again. The plain SQL password in WA_SQL_Settings.INI is replaced by its encrypted form. A
 * database without tables is logged and does not stop the output. Each test builds a database from
 * Data/Wavebase.sql plus insert statements, writes the INI into the workspace root, and runs the
 * program with that root as the working directory. The tests change the process working directory
 * and an environment variable, so they depend on parallel runs being disabled for the assembly.
 */
using System;
using System.IO;
using Microsoft.Data.Sqlite;
using Xunit;

namespace WaveAnalytics.Tests
{
    // Change-only output through the SQL Server stand-in: WA_SQL_Settings.INI in the working directory names a SQLite Wavebase
    public class ChangeOnlyOutputTests
    {
        /// <summary>
        /// The test expects the program to encrypt with this passphrase when WA_SQL_PASSPHRASE is
        /// unset, so the stored password must decrypt with it.
        /// </summary>
        private const string Passphrase = "PLACEHOLDER_PASSPHRASE";

        /// <summary>
        /// Appends the insert statements, joined by semicolons, after the schema script, so one
        /// ExecuteNonQuery creates the tables and fills them.
        /// </summary>
        private static void MakeDatabase(string path, params string[] inserts)
        {
            using (SqliteConnection connection = new SqliteConnection("Data Source=" + path))
            {
                connection.Open();
                SqliteCommand command = connection.CreateCommand();
                command.CommandText = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Data", "Wavebase.sql")) + string.Join(";", inserts);
                command.ExecuteNonQuery();
            }
            // Pooled SQLite connections can keep the file open after Dispose; clearing the pools
            // lets the program open the file and the workspace delete it afterwards.
            SqliteConnection.ClearAllPools();
        }

        /// <summary>
        /// ServerName carries the SQLite file path, and the password starts as plain text; the run
        /// rewrites the Password= line that StoredPassword reads back.
        /// </summary>
        private static void WriteSettings(Workspace w, string serverName, string password)
        {
            w.Write(w.Root, "WA_SQL_Settings.INI", "[SQL Settings]\nServerName=" + serverName + "\nUserID=wa\nPassword=" + password + "\nDatabase=Wavebase\n");
        }

        /// <summary>
        /// Returns the text after the first Password= line, or null when the INI has no such line.
        /// </summary>
        private static string StoredPassword(Workspace w)
        {
            foreach (string line in File.ReadAllLines(Path.Combine(w.Root, "WA_SQL_Settings.INI")))
            {
                if (line.StartsWith("Password="))
                {
                    return line.Substring("Password=".Length);
                }
            }
            return null;
        }

        /// <summary>
        /// The settings file and WA_PW.txt are looked up in the working directory, so the run
        /// switches to the workspace root; finally restores the directory even when the run throws.
        /// </summary>
        private static void InWorkingDirectory(Workspace w, Action action)
        {
            string original = Directory.GetCurrentDirectory();
            Directory.SetCurrentDirectory(w.Root);
            try
            {
                action();
            }
            finally
            {
                Directory.SetCurrentDirectory(original);
            }
        }

        [Fact]
        public void UnchangedRowsAreNotWrittenAgain()
        {
            using (Workspace w = new Workspace())
            {
                string database = Path.Combine(w.Root, "wavebase.db");
                // Each later row repeats what the logs below produce, so its output is suppressed.
                // LED1 On and the port 2 row are the exceptions to note: LED1 matches the log,
                // while port 2 is stored Up but the log now reports Down. The older fault rows
                // differ from the log, yet no fault file is expected.
                MakeDatabase(database,
                    "insert into DD_ABB_LED_Status_Report values ('STATION5','REF615-1','LED1','On','01/14/24','13:45:00')",
                    "insert into DD_SNMP_Port_Settings values ('STATION7','RSG2100-1','2','PortStatus','Up','01/14/24','13:45:00')",
                    "insert into DD_ABB_Fault_Summary_Report values ('STATION5','REF615-1','2024-01-10 08:00:00','01/10/24','10:00:00')",
                    "insert into DD_ABB_Fault_Summary_Report values ('STATION5','REF615-1','2024-01-14 09:59:59','01/14/24','13:45:00')",
                    "insert into DD_ABB_Fault_Location_Report values ('STATION5','REF615-1','2024-01-10 08:00:01','01/10/24','10:00:00')",
                    "insert into DD_ABB_Fault_Location_Report values ('STATION5','REF615-1','2024-01-14 10:00:01','01/14/24','13:45:00')",
                    "insert into DD_SEL_Temps_Report values ('STATION2','FDR2(SEL-411L)','PMV01','-5.000','01/14/24','13:45:00')",
                    "insert into DD_ABB_Event_Settings values ('STATION8','RED670-1','2024-01-15 13:00:00.100','3','value','1','01/14/24','13:45:00')",
                    "insert into DD_ABB_Event_Settings values ('STATION8','RED670-1','2024-01-15 13:00:00.100','4','value','0','01/14/24','13:45:00')");
                WriteSettings(w, database, "secret1");
                // PMV01 reads -5.000 here, equal to the stored temperature row, so no temperature
                // file is expected.
                w.Write(w.Logs, "240115,134500,-5h,STATION2,FDR2(SEL-411L),PeriodicSELLog.txt", "=>DAT\n01/15/24\n=>TIM\n13:45:20\n=>MET PMV\nPMV01 =  -5.000   PMV17 =  0.000\n=>\n");
                w.Write(w.Events, "240115,134500,-5h,STATION8,RED670-1,ACME.HDR", "<?xml version=\"1.0\"?>\n<header><settings><events>" +
                    "<event channelno=\"3\" datetime=\"2024-01-15 13:00:00.100\" value=\"1\" /><event channelno=\"4\" datetime=\"2024-01-15 13:00:00.100\" value=\"0\" />" +
                    "</events></settings></header>\n");
                w.Write(w.Logs, "240115,134500,-5h,STATION5,REF615-1,61850_Nodes.csv",
                    "LED 1 Status,1,On\nLED 1 Description,1,Trip\nLED 1 Last Change,1,2024-01-15 13:00:00\n" +
                    "LED 2 Status,1,Off\nLED 2 Description,1,Alarm\nLED 2 Last Change,1,2024-01-15 13:00:00\n" +
                    "Fault Summary IA_Mag,1,2500.5\nFault Summary Last Change,1,2024-01-14 09:59:59\nFault calculation made,1,Yes\nTime of Calculation,1,2024-01-14 10:00:01\n");
                // Two port status lines whose values 1 and 2 come out as Up and Down in the
                // expected port-settings rows.
                w.Write(w.Logs, "240115,134500,-5h,STATION7,RSG2100-1,SNMP_Manager.log", "1.3.6.1.2.1.2.2.1.8.1,1\n1.3.6.1.2.1.2.2.1.8.2,2\n");

                InWorkingDirectory(w, () => w.RunAnalytics());

                Assert.DoesNotContain("Exception", File.ReadAllText(w.Activity));
                // LED1 is absent because it equals its stored row; RELAY_DATE and RELAY_TIME stay
                // empty for this source.
                Assert.Equal(new[] { "CPU_DATE,CPU_TIME,RELAY_DATE,RELAY_TIME,SUBSTATION_NAME,DEVICE_NAME,LED_NUMBER,LED_DESCRIPTION,LED_STATUS,CHANGE_DATETIME",
                    "01/15/24,13:45:00,,,STATION5,REF615-1,LED2,Alarm,Off,2024-01-15 13:00:00" }, w.Output("DATA-DIODE-ABB-LED-STATUS.CSV"));
                // Port 1 has no stored row and port 2 changed from the stored Up, so both are
                // written.
                Assert.Equal(new[] { "CPU_DATE,CPU_TIME,SUBSTATION_NAME,DEVICE_NAME,PORT_NUMBER,SETTING_NAME,SETTING_VALUE,SETTING_UNIT",
                    "01/15/24,13:45:00,STATION7,RSG2100-1,1,PortStatus,Up,String",
                    "01/15/24,13:45:00,STATION7,RSG2100-1,2,PortStatus,Down,String" }, w.Output("DATA-DIODE-SNMP-PORT-SETTINGS.CSV"));
                // When every row equals the database, the output file is not created at all, not
                // even with a header.
                Assert.False(w.Exists("DATA-DIODE-ABB-FAULT-SUMMARY-FILE.CSV"));
                Assert.False(w.Exists("DATA-DIODE-ABB-LAST-FAULT-LOCATION-FILE.CSV"));
                Assert.False(w.Exists("DATA-DIODE-TEMP-READINGS.CSV"));
                Assert.False(w.Exists("DATA-DIODE-ABB-EVENT-SETTINGS.CSV"));
                // The run replaced the plain password with cipher text and wrote the same text to
                // WA_PW.txt.
                string cipher = StoredPassword(w);
                Assert.Equal(File.ReadAllText(Path.Combine(w.Root, "WA_PW.txt")), cipher);
                Assert.Equal("secret1", Security.DecryptStringAES(cipher, Passphrase));
            }
        }

        [Fact]
        public void ThePasswordIsEncryptedOnceAndEncryptedAgainWhenReplaced()
        {
            using (Workspace w = new Workspace())
            {
                string database = Path.Combine(w.Root, "wavebase.db");
                MakeDatabase(database);
                WriteSettings(w, database, "secret1");

                InWorkingDirectory(w, () => w.RunAnalytics());
                string first = StoredPassword(w);
                Assert.NotEqual("secret1", first);
                // Security writes hex, so the cipher holds no '=' that would break the key=value
                // line.
                Assert.DoesNotContain('=', first);

                // A second run must recognise the stored cipher, leave it unchanged and log no
                // exception.
                InWorkingDirectory(w, () => w.RunAnalytics());
                Assert.Equal(first, StoredPassword(w));
                Assert.DoesNotContain("Exception", File.ReadAllText(w.Activity));

                // A new plain password must be encrypted again, with WA_PW.txt updated to match.
                WriteSettings(w, database, "secret2");
                InWorkingDirectory(w, () => w.RunAnalytics());
                string replaced = StoredPassword(w);
                Assert.NotEqual(first, replaced);
                Assert.Equal(File.ReadAllText(Path.Combine(w.Root, "WA_PW.txt")), replaced);
                Assert.Equal("secret2", Security.DecryptStringAES(replaced, Passphrase));

                WriteSettings(w, database, "secret3");
                // With the variable set, both the encrypting run and the following run use it as
                // the key. Finally clears it so later runs fall back to the default passphrase.
                Environment.SetEnvironmentVariable("WA_SQL_PASSPHRASE", "site passphrase");
                try
                {
                    InWorkingDirectory(w, () => w.RunAnalytics());
                    InWorkingDirectory(w, () => w.RunAnalytics());
                }
                finally
                {
                    Environment.SetEnvironmentVariable("WA_SQL_PASSPHRASE", null);
                }
                Assert.DoesNotContain("Exception", File.ReadAllText(w.Activity));
                Assert.Equal("secret3", Security.DecryptStringAES(StoredPassword(w), "site passphrase"));
            }
        }

        [Fact]
        public void ADatabaseWithoutTheTablesIsLoggedAndEveryRowIsWritten()
        {
            using (Workspace w = new Workspace())
            {
                string database = Path.Combine(w.Root, "empty.db");
                // A zero-byte file opens as an empty SQLite database, so every query fails for
                // lack of tables.
                File.WriteAllBytes(database, new byte[0]);
                WriteSettings(w, database, "secret1");
                w.Write(w.Logs, "240115,134500,-5h,STATION7,RSG2100-1,SNMP_Manager.log", "1.3.6.1.2.1.2.2.1.8.1,1\n");

                InWorkingDirectory(w, () => w.RunAnalytics());

                // The failure is logged, and the run treats the database as holding nothing, so
                // the port row is still written.
                Assert.Contains("Exception detected while reading from SQL", File.ReadAllText(w.Activity));
                Assert.Equal("01/15/24,13:45:00,STATION7,RSG2100-1,1,PortStatus,Up,String", w.Output("DATA-DIODE-SNMP-PORT-SETTINGS.CSV")[1]);
            }
        }
    }
}
