/*
 * Loads SQL Server login settings from an INI file in the working directory and builds a
 * connection string from them. It then runs a family of queries, each returning the most recent
 * recorded value for every device setting or status in one table. GetConnectionString must run
 * first: it fills the private connectionString field, and every query method opens its own
 * SqlConnection with that field. Each query method has the same shape: a latest-timestamp-per-key
 * SQL statement, a reader loop that joins the key columns into one string, and a Dictionary from
 * that string to the value text. GetConnectionString also rewrites the INI file and a companion
 * password file so that, after one run, the password is stored on disk in encrypted form.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.IO;
using System.Linq;

namespace WaveAnalytics
{
    /// <summary>
    /// Holds one connection string and runs every query against it. Instances share no state, so
    /// each new instance needs its own GetConnectionString call before any query.
    /// </summary>
    class SQLQueries
    {
        /// <summary>
        /// Written only by GetConnectionString and read by every query method; until that call it
        /// holds its initial value and SqlConnection.Open fails.
        /// </summary>
        private string connectionString = "";

        /// <summary>
        /// Does no setup, so a new instance cannot query until GetConnectionString has run.
        /// </summary>
        public SQLQueries()
        {
            
        }

        /// <summary>
        /// Reads WA_SQL_Settings.INI, works out the plain-text password, and stores the connection
        /// string in the field. It then rewrites the INI and WA_PW.txt so the password is kept
        /// encrypted for the next run. ReadAllLines is called with no existence check, so a missing
        /// INI throws before anything is changed. A key absent from the file leaves its part of the
        /// connection string empty.
        /// </summary>
        public void GetConnectionString()
        {
            // Both files are located from the current working directory, not the executable's
            // folder. They are found only when the process starts in the folder that holds them.
            string basePath = Directory.GetCurrentDirectory();
            string SQLSettingsPath = basePath + "/WA_SQL_Settings.INI";

            //read the ini file
            string[] lines = System.IO.File.ReadAllLines(SQLSettingsPath);
            // Each setting keeps its starting value when its key is absent. A key that appears
            // twice is overwritten, so the last occurrence wins.
            string serverName = "";
            string userID = "";
            string password = "";
            // The form of the password written back to disk at the end. It is either the INI value
            // as read, when that matches WA_PW.txt, or a fresh encryption of it.
            string encryptedPassword = "";
            string pwfilepath = "";
            string database = "";
            // The AES passphrase comes from the WA_SQL_PASSPHRASE environment variable, or from
            // the literal when the variable is unset. The same passphrase must be in effect on
            // every run, or a value encrypted on an earlier run will not decrypt to the password
            // it came from.
            string passphrase = Environment.GetEnvironmentVariable("WA_SQL_PASSPHRASE") ?? "PLACEHOLDER_PASSPHRASE";

            foreach (string line in lines)
            {
                // A line containing '[' anywhere is skipped as a section header, and so is a line
                // with no '='. A setting whose value contains '[' is therefore never read.
                if (!line.Contains('[') && line.Contains('=')){
                    // The split is at the last '='. A line such as Password=ab=c yields the name
                    // Password=ab and the value c, which matches none of the names below and is
                    // ignored.
                    string name = line.Substring(0, line.LastIndexOf('='));
                    string value = line.Substring(line.LastIndexOf('=') + 1);

                    // Names are compared exactly and case-sensitively. Spaces around '=' stay part
                    // of the name or value, so ServerName = X does not match.
                    if (name == "ServerName")
                    {
                        serverName = value;
                    }
                    else if (name == "UserID")
                    {
                        userID = value;
                    }
                    else if (name == "Password")
                    {
                        // WA_PW.txt holds the encrypted password written at the end of the
                        // previous run. It is what tells an already-encrypted INI value apart from
                        // a newly entered plain one.
                        pwfilepath = Directory.GetCurrentDirectory() + "/WA_PW.txt";
                        if (File.Exists(pwfilepath))
                        {
                            encryptedPassword = File.ReadAllText(pwfilepath);
                            // An exact match with the stored copy means the INI still holds the
                            // text this method wrote last time, so it is decrypted to recover the
                            // real password. Any difference, even one extra character in the file,
                            // makes the value count as new plain text.
                            if (encryptedPassword == value)
                            {
                                password = Security.DecryptStringAES(value, passphrase);
                            }
                            else
                            {
                                // The INI value has changed since the last run, so it is taken as
                                // the new plain-text password and encrypted for write-back.
                                password = value;
                                encryptedPassword = Security.EncryptStringAES(value, passphrase);
                            }
                        }
                        else
                        {
                            // With no companion file, on a first run or after it was removed, the
                            // INI value is taken as plain text.
                            password = value;
                            encryptedPassword = Security.EncryptStringAES(value, passphrase);
                        }
                    }
                    else if (name == "Database")
                    {
                        database = value;
                    }
                }
            }

            // Values are inserted without quoting, so none of them may contain ';', which
            // SqlConnection would read as the start of another keyword.
            connectionString = "Server=" + serverName + ";Database=" + database + ";User Id=" + userID + ";Password=" + password + ";";

            // The INI is deleted and rewritten with only the section header and these four keys.
            // Comments, other keys and other sections in the old file are lost, and the Password
            // line now carries the encrypted form.
            File.Delete(SQLSettingsPath);
            List<string> keylist = new List<string>();
            keylist.Add("[SQL Settings]");
            keylist.Add("ServerName=" + serverName);
            keylist.Add("UserID=" + userID);
            keylist.Add("Password=" + encryptedPassword);
            keylist.Add("Database=" + database);
            System.IO.File.WriteAllLines(SQLSettingsPath, keylist);
            // WA_PW.txt receives the same text as the new Password line. That equality is what the
            // next run checks to recognise the INI value as already encrypted.
            File.WriteAllText(Directory.GetCurrentDirectory() + "/WA_PW.txt", encryptedPassword);
            
            return;
        }

        /// <summary>
        /// Returns, for each substation, device and setting name in DD_SEL_Commish_Settings, the
        /// value from the newest row. The SQL turns CPU_DATE and CPU_TIME into one timestamp by
        /// adding a date at midnight to a time on the base date, so day D plus 13:45:00 gives D at
        /// 13:45:00. It groups by the key columns to find the newest timestamp, then left-joins the
        /// table back on those columns and that timestamp to fetch the value.
        /// </summary>
        public Dictionary<string, string> GetSELCommishSettings()
        {
            // This is a quick way to get all the quantites we need for Wave Trends
            string selCommishQuery = "select a.WAVEWIN_SUBSTATION_NAME, a.WAVEWIN_DEVICE_NAME, a.SETTING_NAME, b.SETTING_VALUE from (select WAVEWIN_SUBSTATION_NAME, WAVEWIN_DEVICE_NAME, SETTING_NAME, max(MyDateTime) as 'DateTime' from (select WAVEWIN_SUBSTATION_NAME, WAVEWIN_DEVICE_NAME, SETTING_NAME, CAST([CPU_DATE] as DATETIME) + CAST(cast([CPU_TIME] as time(7)) as DATETIME) as 'MyDateTime' from Wavebase.dbo.DD_SEL_Commish_Settings) aa group by WAVEWIN_SUBSTATION_NAME, WAVEWIN_DEVICE_NAME, SETTING_NAME) a left join (select WAVEWIN_SUBSTATION_NAME, WAVEWIN_DEVICE_NAME, SETTING_NAME, SETTING_VALUE, CAST([CPU_DATE] as DATETIME) + CAST(cast([CPU_TIME] as time(7)) as DATETIME) as 'MyDateTime' from Wavebase.dbo.DD_SEL_Commish_Settings) b on a.WAVEWIN_SUBSTATION_NAME = b.WAVEWIN_SUBSTATION_NAME and a.WAVEWIN_DEVICE_NAME = b.WAVEWIN_DEVICE_NAME and a.SETTING_NAME = b.SETTING_NAME and a.DateTime = b.MyDateTime";


            // Keys are the key columns joined with no separator. For example, substation S1,
            // device R2 and setting TID give S1R2TID, and callers must build lookup keys the same
            // way.
            Dictionary<string, string> result = new Dictionary<string, string>();
            // Each call opens and closes its own connection and caches nothing, so every call
            // reads the table again. If GetConnectionString has not run on this instance, Open
            // throws here.
            using (SqlConnection connection = new SqlConnection(connectionString))
            {
                SqlCommand SQLCommand = new SqlCommand(selCommishQuery, connection);
                connection.Open();
                SqlDataReader reader = SQLCommand.ExecuteReader();
                // The reader is created before the try, so an exception from ExecuteReader skips
                // the finally; the using block still disposes the connection.
                try
                {
                    // Only the final latest-per-key rows reach this loop; the grouping and join
                    // run on the server.
                    while (reader.Read()) // While there is another record present
                    {
                        string key = reader["WAVEWIN_SUBSTATION_NAME"].ToString() + reader["WAVEWIN_DEVICE_NAME"].ToString() + reader["SETTING_NAME"].ToString();
                        // ToString on a NULL column gives an empty string. When a key column is
                        // NULL, the SQL equality in the join fails, so such a key maps to an empty
                        // value instead of being dropped.
                        string val = reader["SETTING_VALUE"].ToString();
                        // Add throws ArgumentException on a repeated key. That happens when two
                        // rows share the same key columns and the same newest timestamp, because
                        // the join then returns both. It also happens when different column values
                        // join into the same string. The exception leaves the method, and the
                        // caller gets no partial dictionary.
                        result.Add(key, val);
                    }
                }
                finally
                {
                    reader.Close(); // by writing it this way the reader will always close and dispose correctly, even in the event of an error
                    // The using block disposes the connection again afterwards; closing an already
                    // closed connection does nothing.
                    connection.Close();
                }
            }

            // A table with no rows gives an empty dictionary, not null.
            return result;
        }

        /// <summary>
        /// Same latest-row pattern over DD_SEL_Port_Settings. Substation, device, port number and
        /// port name form the key, and PORT_VALUE is returned.
        /// </summary>
        public Dictionary<string, string> GetSELPortSettings()
        {
            // This is a quick way to get all the quantites we need for Wave Trends
            string selPortQuery = "select a.WAVEWIN_SUBSTATION_NAME, a.WAVEWIN_DEVICE_NAME, a.PORT_NUMBER, a.PORT_NAME, b.PORT_VALUE from (select WAVEWIN_SUBSTATION_NAME, WAVEWIN_DEVICE_NAME, PORT_NUMBER, PORT_NAME, max(MyDateTime) as 'DateTime' from (select WAVEWIN_SUBSTATION_NAME, WAVEWIN_DEVICE_NAME, PORT_NUMBER, PORT_NAME, CAST([CPU_DATE] as DATETIME) + CAST(cast([CPU_TIME] as time(7)) as DATETIME) as 'MyDateTime' from Wavebase.dbo.DD_SEL_Port_Settings) aa group by WAVEWIN_SUBSTATION_NAME, WAVEWIN_DEVICE_NAME, PORT_NUMBER, PORT_NAME) a left join (select WAVEWIN_SUBSTATION_NAME, WAVEWIN_DEVICE_NAME, PORT_NUMBER, PORT_NAME, PORT_VALUE, CAST([CPU_DATE] as DATETIME) + CAST(cast([CPU_TIME] as time(7)) as DATETIME) as 'MyDateTime' from Wavebase.dbo.DD_SEL_Port_Settings) b on a.WAVEWIN_SUBSTATION_NAME = b.WAVEWIN_SUBSTATION_NAME and a.WAVEWIN_DEVICE_NAME = b.WAVEWIN_DEVICE_NAME and a.PORT_NUMBER = b.PORT_NUMBER and a.PORT_NAME = b.PORT_NAME and a.DateTime = b.MyDateTime";


            Dictionary<string, string> result = new Dictionary<string, string>();
            // A fresh connection is opened per call, and an exception from Open leaves the method
            // before any reader is made.
            using (SqlConnection connection = new SqlConnection(connectionString))
            {
                SqlCommand SQLCommand = new SqlCommand(selPortQuery, connection);
                connection.Open();
                SqlDataReader reader = SQLCommand.ExecuteReader();
                try
                {
                    while (reader.Read()) // While there is another record present
                    {
                        // The key puts PORT_NAME before PORT_NUMBER, the reverse of their order in
                        // the SELECT. Port name PROTO on port 3 gives a key ending in PROTO3, and
                        // a lookup built in SELECT order would miss.
                        string key = reader["WAVEWIN_SUBSTATION_NAME"].ToString() + reader["WAVEWIN_DEVICE_NAME"].ToString() + reader["PORT_NAME"].ToString() + reader["PORT_NUMBER"].ToString();
                        string val = reader["PORT_VALUE"].ToString();
                        // With no separator, name A1 on port 2 and name A on port 12 both end in
                        // A12 for the same device, and the second Add throws.
                        result.Add(key, val);
                    }
                }
                finally
                {
                    reader.Close(); // by writing it this way the reader will always close and dispose correctly, even in the event of an error
                    connection.Close();
                }
            }

            return result;
        }

        /// <summary>
        /// Returns the newest BREAKER_VALUE per substation, device, breaker number and statistic
        /// from DD_SEL_Breaker_Stats. This table's columns are SUBSTATION_NAME and DEVICE_NAME, not
        /// the WAVEWIN_ prefixed names used by the two methods above.
        /// </summary>
        public Dictionary<string, string> GetSELBreakerStats()
        {
            // This is a quick way to get all the quantites we need for Wave Trends
            string selBreakerStatsQuery = "select a.SUBSTATION_NAME, a.DEVICE_NAME, a.BREAKER_NUMBER, a.BREAKER_STAT, b.BREAKER_VALUE from (select SUBSTATION_NAME, DEVICE_NAME, BREAKER_NUMBER, BREAKER_STAT, max(MyDateTime) as 'DateTime' from (select SUBSTATION_NAME, DEVICE_NAME, BREAKER_NUMBER, BREAKER_STAT, CAST([CPU_DATE] as DATETIME) + CAST(cast([CPU_TIME] as time(7)) as DATETIME) as 'MyDateTime' from Wavebase.dbo.DD_SEL_Breaker_Stats) aa group by SUBSTATION_NAME, DEVICE_NAME, BREAKER_NUMBER, BREAKER_STAT) a left join (select SUBSTATION_NAME, DEVICE_NAME, BREAKER_NUMBER, BREAKER_STAT, BREAKER_VALUE, CAST([CPU_DATE] as DATETIME) + CAST(cast([CPU_TIME] as time(7)) as DATETIME) as 'MyDateTime' from Wavebase.dbo.DD_SEL_Breaker_Stats) b on a.SUBSTATION_NAME = b.SUBSTATION_NAME and a.DEVICE_NAME = b.DEVICE_NAME and a.BREAKER_NUMBER = b.BREAKER_NUMBER and a.BREAKER_STAT = b.BREAKER_STAT and a.DateTime = b.MyDateTime";


            Dictionary<string, string> result = new Dictionary<string, string>();
            using (SqlConnection connection = new SqlConnection(connectionString))
            {
                SqlCommand SQLCommand = new SqlCommand(selBreakerStatsQuery, connection);
                connection.Open();
                SqlDataReader reader = SQLCommand.ExecuteReader();
                try
                {
                    while (reader.Read()) // While there is another record present
                    {
                        // Here the key follows the SELECT order, breaker number then statistic;
                        // breaker 2 with statistic OPS gives a key ending in 2OPS.
                        string key = reader["SUBSTATION_NAME"].ToString() + reader["DEVICE_NAME"].ToString() + reader["BREAKER_NUMBER"].ToString() + reader["BREAKER_STAT"].ToString();
                        string val = reader["BREAKER_VALUE"].ToString();
                        // One repeated key makes the whole call throw, and the rows already read
                        // are discarded with the dictionary.
                        result.Add(key, val);
                    }
                }
                finally
                {
                    reader.Close(); // by writing it this way the reader will always close and dispose correctly, even in the event of an error
                    connection.Close();
                }
            }

            return result;
        }

        /// <summary>
        /// Returns the newest WORDBIT_VALUE for each substation, device and word bit in
        /// DD_SEL_Settings_Report.
        /// </summary>
        public Dictionary<string, string> GetSELSettingsQuery()
        {
            // This is a quick way to get all the quantites we need for Wave Trends
            string selSettingsQuery = "select a.SUBSTATION_NAME, a.DEVICE_NAME, a.WORDBIT, b.WORDBIT_VALUE from (select SUBSTATION_NAME, DEVICE_NAME, WORDBIT, max(MyDateTime) as 'DateTime' from (select SUBSTATION_NAME, DEVICE_NAME, WORDBIT, CAST([CPU_DATE] as DATETIME) + CAST(cast([CPU_TIME] as time(7)) as DATETIME) as 'MyDateTime' from Wavebase.dbo.DD_SEL_Settings_Report) aa group by SUBSTATION_NAME, DEVICE_NAME, WORDBIT) a left join (select SUBSTATION_NAME, DEVICE_NAME, WORDBIT, WORDBIT_VALUE, CAST([CPU_DATE] as DATETIME) + CAST(cast([CPU_TIME] as time(7)) as DATETIME) as 'MyDateTime' from Wavebase.dbo.DD_SEL_Settings_Report) b on a.SUBSTATION_NAME = b.SUBSTATION_NAME and a.DEVICE_NAME = b.DEVICE_NAME and a.WORDBIT = b.WORDBIT and a.DateTime = b.MyDateTime";


            Dictionary<string, string> result = new Dictionary<string, string>();
            using (SqlConnection connection = new SqlConnection(connectionString))
            {
                SqlCommand SQLCommand = new SqlCommand(selSettingsQuery, connection);
                connection.Open();
                SqlDataReader reader = SQLCommand.ExecuteReader();
                try
                {
                    while (reader.Read()) // While there is another record present
                    {
                        // Substation S1, device R2 and word bit 50P1 give the key S1R250P1.
                        string key = reader["SUBSTATION_NAME"].ToString() + reader["DEVICE_NAME"].ToString() + reader["WORDBIT"].ToString();
                        string val = reader["WORDBIT_VALUE"].ToString();
                        // A NULL WORDBIT_VALUE and a failed join both become an empty string, so
                        // neither can be told apart from a value stored as empty text.
                        result.Add(key,val);
                    }
                }
                finally
                {
                    reader.Close(); // by writing it this way the reader will always close and dispose correctly, even in the event of an error
                    connection.Close();
                }
            }

            return result;
        }

        /// <summary>
        /// Returns the newest TARGET_VALUE for each substation, device and target in
        /// DD_SEL_Targets_Report, using the same group-then-join SQL.
        /// </summary>
        public Dictionary<string, string> GetSELTargetsQuery()
        {
            // This is a quick way to get all the quantites we need for Wave Trends
            string selTargetsQuery = "select a.SUBSTATION_NAME, a.DEVICE_NAME, a.TARGET, b.TARGET_VALUE from ( select SUBSTATION_NAME, DEVICE_NAME, TARGET, max(MyDateTime) as 'DateTime' from (select SUBSTATION_NAME, DEVICE_NAME, TARGET, CAST([CPU_DATE] as DATETIME) + CAST(cast([CPU_TIME] as time(7)) as DATETIME) as 'MyDateTime' from Wavebase.dbo.DD_SEL_Targets_Report) aa group by SUBSTATION_NAME, DEVICE_NAME, TARGET) a left join (select SUBSTATION_NAME, DEVICE_NAME, TARGET, TARGET_VALUE, CAST([CPU_DATE] as DATETIME) + CAST(cast([CPU_TIME] as time(7)) as DATETIME) as 'MyDateTime' from Wavebase.dbo.DD_SEL_Targets_Report) b on a.SUBSTATION_NAME = b.SUBSTATION_NAME and a.DEVICE_NAME = b.DEVICE_NAME and a.TARGET = b.TARGET and a.DateTime = b.MyDateTime";


            Dictionary<string, string> result = new Dictionary<string, string>();
            using (SqlConnection connection = new SqlConnection(connectionString))
            {
                SqlCommand SQLCommand = new SqlCommand(selTargetsQuery, connection);
                connection.Open();
                // ExecuteReader runs the whole nested statement on the server before the first
                // Read returns a row.
                SqlDataReader reader = SQLCommand.ExecuteReader();
                try
                {
                    while (reader.Read()) // While there is another record present
                    {
                        // Target names are appended directly after the device name, as in the
                        // other three-part keys.
                        string key = reader["SUBSTATION_NAME"].ToString() + reader["DEVICE_NAME"].ToString() + reader["TARGET"].ToString();
                        string val = reader["TARGET_VALUE"].ToString();
                        // Two rows for one target that share the newest timestamp make this Add
                        // throw.
                        result.Add(key, val);
                    }
                }
                finally
                {
                    reader.Close(); // by writing it this way the reader will always close and dispose correctly, even in the event of an error
                    connection.Close();
                }
            }

            return result;
        }

        /// <summary>
        /// Returns the newest MAX and MIN pair for each substation, device and phase in
        /// DD_SEL_Feeder_Phase_Min_Max_Values. Both values come from the same newest row, because
        /// the join matches on one timestamp.
        /// </summary>
        public Dictionary<string, string> GetSELMinMaxQuery()
        {
            // This is a quick way to get all the quantites we need for Wave Trends
            string selMinMaxQuery = "select a.SUBSTATION_NAME, a.DEVICE_NAME, a.PHASE, b.MAX, b.MIN from (select SUBSTATION_NAME, DEVICE_NAME, PHASE, max(MyDateTime) as 'DateTime' from (select SUBSTATION_NAME, DEVICE_NAME, PHASE, CAST([CPU_DATE] as DATETIME) + CAST(cast([CPU_TIME] as time(7)) as DATETIME) as 'MyDateTime' from Wavebase.dbo.DD_SEL_Feeder_Phase_Min_Max_Values) aa group by SUBSTATION_NAME, DEVICE_NAME, PHASE) a left join (select SUBSTATION_NAME, DEVICE_NAME, PHASE, MAX, MIN, CAST([CPU_DATE] as DATETIME) + CAST(cast([CPU_TIME] as time(7)) as DATETIME) as 'MyDateTime' from Wavebase.dbo.DD_SEL_Feeder_Phase_Min_Max_Values) b on a.SUBSTATION_NAME = b.SUBSTATION_NAME and a.DEVICE_NAME = b.DEVICE_NAME and a.PHASE = b.PHASE and a.DateTime = b.MyDateTime";


            Dictionary<string, string> result = new Dictionary<string, string>();
            using (SqlConnection connection = new SqlConnection(connectionString))
            {
                SqlCommand SQLCommand = new SqlCommand(selMinMaxQuery, connection);
                connection.Open();
                SqlDataReader reader = SQLCommand.ExecuteReader();
                try
                {
                    while (reader.Read()) // While there is another record present
                    {
                        // Phase A on device R2 at substation S1 gives the key S1R2A.
                        string key = reader["SUBSTATION_NAME"].ToString() + reader["DEVICE_NAME"].ToString() + reader["PHASE"].ToString();
                        // Packs both values into one string, MAX first, then a comma, then MIN, so
                        // a maximum of 412 and a minimum of 87 give 412,87. Callers split on the
                        // comma, which works only while neither value's text contains one. When
                        // both columns are NULL, the value is a lone comma.
                        string val = reader["MAX"].ToString() + "," + reader["MIN"].ToString();
                        result.Add(key, val);
                    }
                }
                finally
                {
                    reader.Close(); // by writing it this way the reader will always close and dispose correctly, even in the event of an error
                    connection.Close();
                }
            }

            return result;
        }

        /// <summary>
        /// Returns the newest TEMP_VALUE for each substation, device and word bit in
        /// DD_SEL_Temps_Report. The SQL uses other aliases: the grouping side aaa is built from
        /// aaaa, and the join side aa names its timestamp DateTime too, so both sides match on
        /// DateTime.
        /// </summary>
        public Dictionary<string, string> GetSELTempsQuery()
        {
            // This is a quick way to get all the quantites we need for Wave Trends
            string selTempsQuery = "select aaa.SUBSTATION_NAME, aaa.DEVICE_NAME, aaa.WORDBIT, aa.TEMP_VALUE from (select SUBSTATION_NAME, DEVICE_NAME, WORDBIT, MAX(MyDateTime) as 'DateTime' from (select SUBSTATION_NAME, DEVICE_NAME, WORDBIT, CAST([CPU_DATE] as DATETIME) + CAST(cast([CPU_TIME] as time(7)) as DATETIME) as 'MyDateTime' from wavebase.dbo.DD_SEL_Temps_Report) aaaa group by SUBSTATION_NAME, DEVICE_NAME, WORDBIT) aaa left join (select SUBSTATION_NAME, DEVICE_NAME, WORDBIT, TEMP_VALUE, CAST([CPU_DATE] as DATETIME) + CAST(cast([CPU_TIME] as time(7)) as DATETIME) as 'DateTime' from wavebase.dbo.DD_SEL_Temps_Report) aa on aaa.SUBSTATION_NAME = aa.SUBSTATION_NAME and aaa.DEVICE_NAME = aa.DEVICE_NAME and aaa.WORDBIT = aa.WORDBIT and aaa.DateTime = aa.DateTime";


            Dictionary<string, string> result = new Dictionary<string, string>();
            using (SqlConnection connection = new SqlConnection(connectionString))
            {
                SqlCommand SQLCommand = new SqlCommand(selTempsQuery, connection);
                connection.Open();
                // The reader exists only after the statement runs; failures in the SQL surface
                // from this call.
                SqlDataReader reader = SQLCommand.ExecuteReader();
                try
                {
                    while (reader.Read()) // While there is another record present
                    {
                        // Same three-part key shape as GetSELSettingsQuery, but from a different
                        // table, so the same key can appear in both dictionaries with different
                        // values.
                        string key = reader["SUBSTATION_NAME"].ToString() + reader["DEVICE_NAME"].ToString() + reader["WORDBIT"].ToString();
                        string val = reader["TEMP_VALUE"].ToString();
                        // A repeated word bit at the same newest timestamp for one device throws
                        // here.
                        result.Add(key, val);
                    }
                }
                finally
                {
                    reader.Close(); // by writing it this way the reader will always close and dispose correctly, even in the event of an error
                    connection.Close();
                }
            }

            return result;
        }

        /// <summary>
        /// Returns the newest SETTING_VALUE for each substation, device and setting name in
        /// DD_ABB_Commissioning_Settings.
        /// </summary>
        public Dictionary<string, string> GetABBCommishSettings()
        {
            // This is a quick way to get all the quantites we need for Wave Trends
            string abbCommishQuery = "select aaa.SUBSTATION_NAME, aaa.DEVICE_NAME, aaa.SETTING_NAME, aa.SETTING_VALUE from (select SUBSTATION_NAME, DEVICE_NAME, SETTING_NAME, MAX(MyDateTime) as 'DateTime' from (select SUBSTATION_NAME, DEVICE_NAME, SETTING_NAME, CAST([CPU_DATE] as DATETIME) + CAST(cast([CPU_TIME] as time(7)) as DATETIME) as 'MyDateTime' from wavebase.dbo.DD_ABB_Commissioning_Settings) aaaa group by SUBSTATION_NAME, DEVICE_NAME, SETTING_NAME) aaa left join (select SUBSTATION_NAME, DEVICE_NAME, SETTING_NAME, SETTING_VALUE, CAST([CPU_DATE] as DATETIME) + CAST(cast([CPU_TIME] as time(7)) as DATETIME) as 'DateTime' from wavebase.dbo.DD_ABB_Commissioning_Settings) aa on aaa.SUBSTATION_NAME = aa.SUBSTATION_NAME and aaa.DEVICE_NAME = aa.DEVICE_NAME and aaa.SETTING_NAME = aa.SETTING_NAME and aaa.DateTime = aa.DateTime";


            Dictionary<string, string> result = new Dictionary<string, string>();
            using (SqlConnection connection = new SqlConnection(connectionString))
            {
                SqlCommand SQLCommand = new SqlCommand(abbCommishQuery, connection);
                connection.Open();
                // The statement groups and joins on three columns plus the computed timestamp; any
                // column added to the key must be added to both the grouping and the join.
                SqlDataReader reader = SQLCommand.ExecuteReader();
                try
                {
                    while (reader.Read()) // While there is another record present
                    {
                        // The key has the same shape as in GetSELCommishSettings, but the
                        // dictionaries are separate, so equal keys from the two tables never
                        // clash.
                        string key = reader["SUBSTATION_NAME"].ToString() + reader["DEVICE_NAME"].ToString() + reader["SETTING_NAME"].ToString();
                        string val = reader["SETTING_VALUE"].ToString();
                        // Each key is stored once; a second row with the same joined key throws
                        // rather than replacing the first.
                        result.Add(key, val);
                    }
                }
                finally
                {
                    reader.Close(); // by writing it this way the reader will always close and dispose correctly, even in the event of an error
                    connection.Close();
                }
            }

            return result;
        }

        /// <summary>
        /// Returns the newest LED_STATUS for each substation, device and LED number in
        /// DD_ABB_LED_Status_Report.
        /// </summary>
        public Dictionary<string, string> GetABBLEDStatus()
        {
            // This is a quick way to get all the quantites we need for Wave Trends
            string abbLEDQuery = "select aaa.SUBSTATION_NAME, aaa.DEVICE_NAME, aaa.LED_NUMBER, aa.LED_STATUS from (select SUBSTATION_NAME, DEVICE_NAME, LED_NUMBER, MAX(MyDateTime) as 'DateTime' from (select SUBSTATION_NAME, DEVICE_NAME, LED_NUMBER, CAST([CPU_DATE] as DATETIME) + CAST(cast([CPU_TIME] as time(7)) as DATETIME) as 'MyDateTime' from wavebase.dbo.DD_ABB_LED_Status_Report) aaaa group by SUBSTATION_NAME, DEVICE_NAME, LED_NUMBER) aaa left join (select SUBSTATION_NAME, DEVICE_NAME, LED_NUMBER, LED_STATUS, CAST([CPU_DATE] as DATETIME) + CAST(cast([CPU_TIME] as time(7)) as DATETIME) as 'DateTime' from wavebase.dbo.DD_ABB_LED_Status_Report) aa on aaa.SUBSTATION_NAME = aa.SUBSTATION_NAME and aaa.DEVICE_NAME = aa.DEVICE_NAME and aaa.LED_NUMBER = aa.LED_NUMBER and aaa.DateTime = aa.DateTime";


            Dictionary<string, string> result = new Dictionary<string, string>();
            using (SqlConnection connection = new SqlConnection(connectionString))
            {
                SqlCommand SQLCommand = new SqlCommand(abbLEDQuery, connection);
                connection.Open();
                SqlDataReader reader = SQLCommand.ExecuteReader();
                try
                {
                    while (reader.Read()) // While there is another record present
                    {
                        // LED 10 on device R1 at substation S1 gives S1R110, and LED 0 on device
                        // R11 at S1 gives the same string, so the second Add throws.
                        string key = reader["SUBSTATION_NAME"].ToString() + reader["DEVICE_NAME"].ToString() + reader["LED_NUMBER"].ToString();
                        string val = reader["LED_STATUS"].ToString();
                        // LED_STATUS is returned as its text form, with no parsing.
                        result.Add(key, val);
                    }
                }
                finally
                {
                    reader.Close(); // by writing it this way the reader will always close and dispose correctly, even in the event of an error
                    connection.Close();
                }
            }

            return result;
        }

        /// <summary>
        /// Returns the newest CHANNEL_VALUE for each substation, device, setting name and channel
        /// instance in DD_ABB_Channel_Status_Report.
        /// </summary>
        public Dictionary<string, string> GetABBChannelStatus()
        {
            // This is a quick way to get all the quantites we need for Wave Trends
            string abbChannelQuery = "select aaa.SUBSTATION_NAME, aaa.DEVICE_NAME, aaa.SETTING_NAME, aaa.CHANNEL_INSTANCE ,aa.CHANNEL_VALUE from (select SUBSTATION_NAME, DEVICE_NAME, SETTING_NAME, CHANNEL_INSTANCE, MAX(MyDateTime) as 'DateTime' from (select SUBSTATION_NAME, DEVICE_NAME, SETTING_NAME, CHANNEL_INSTANCE, CAST([CPU_DATE] as DATETIME) + CAST(cast([CPU_TIME] as time(7)) as DATETIME) as 'MyDateTime' from wavebase.dbo.DD_ABB_Channel_Status_Report) aaaa group by SUBSTATION_NAME, DEVICE_NAME, SETTING_NAME, CHANNEL_INSTANCE) aaa left join (select SUBSTATION_NAME, DEVICE_NAME, SETTING_NAME, CHANNEL_INSTANCE, CHANNEL_VALUE, CAST([CPU_DATE] as DATETIME) + CAST(cast([CPU_TIME] as time(7)) as DATETIME) as 'DateTime' from wavebase.dbo.DD_ABB_Channel_Status_Report) aa on aaa.SUBSTATION_NAME = aa.SUBSTATION_NAME and aaa.DEVICE_NAME = aa.DEVICE_NAME and aaa.SETTING_NAME = aa.SETTING_NAME and aaa.CHANNEL_INSTANCE = aa.CHANNEL_INSTANCE and aaa.DateTime = aa.DateTime";


            Dictionary<string, string> result = new Dictionary<string, string>();
            using (SqlConnection connection = new SqlConnection(connectionString))
            {
                SqlCommand SQLCommand = new SqlCommand(abbChannelQuery, connection);
                connection.Open();
                SqlDataReader reader = SQLCommand.ExecuteReader();
                try
                {
                    while (reader.Read()) // While there is another record present
                    {
                        // The setting name comes before the channel instance, so setting Trip on
                        // instance 1 gives a key ending in Trip1.
                        string key = reader["SUBSTATION_NAME"].ToString() + reader["DEVICE_NAME"].ToString() + reader["SETTING_NAME"].ToString() + reader["CHANNEL_INSTANCE"].ToString();
                        string val = reader["CHANNEL_VALUE"].ToString();
                        // The instance follows the name directly, so a setting name that ends in a
                        // digit can join to the same string as another name and instance, and Add
                        // then throws.
                        result.Add(key, val);
                    }
                }
                finally
                {
                    reader.Close(); // by writing it this way the reader will always close and dispose correctly, even in the event of an error
                    connection.Close();
                }
            }

            return result;
        }

        /// <summary>
        /// Returns the newest SETTING_VALUE for each substation, device, setting name and setting
        /// instance in DD_ABB_Breaker_and_Switch_Report.
        /// </summary>
        public Dictionary<string, string> GetABBBreakerStatus()
        {
            // This is a quick way to get all the quantites we need for Wave Trends
            string abbBreakerQuery = "select aaa.SUBSTATION_NAME, aaa.DEVICE_NAME, aaa.SETTING_NAME, aaa.SETTING_INSTANCE ,aa.SETTING_VALUE from (select SUBSTATION_NAME, DEVICE_NAME, SETTING_NAME, SETTING_INSTANCE, MAX(MyDateTime) as 'DateTime' from (select SUBSTATION_NAME, DEVICE_NAME, SETTING_NAME, SETTING_INSTANCE, CAST([CPU_DATE] as DATETIME) + CAST(cast([CPU_TIME] as time(7)) as DATETIME) as 'MyDateTime' from wavebase.dbo.DD_ABB_Breaker_and_Switch_Report) aaaa group by SUBSTATION_NAME, DEVICE_NAME, SETTING_NAME, SETTING_INSTANCE) aaa left join (select SUBSTATION_NAME, DEVICE_NAME, SETTING_NAME, SETTING_INSTANCE, SETTING_VALUE, CAST([CPU_DATE] as DATETIME) + CAST(cast([CPU_TIME] as time(7)) as DATETIME) as 'DateTime' from wavebase.dbo.DD_ABB_Breaker_and_Switch_Report) aa on aaa.SUBSTATION_NAME = aa.SUBSTATION_NAME and aaa.DEVICE_NAME = aa.DEVICE_NAME and aaa.SETTING_NAME = aa.SETTING_NAME and aaa.SETTING_INSTANCE = aa.SETTING_INSTANCE and aaa.DateTime = aa.DateTime";


            Dictionary<string, string> result = new Dictionary<string, string>();
            using (SqlConnection connection = new SqlConnection(connectionString))
            {
                SqlCommand SQLCommand = new SqlCommand(abbBreakerQuery, connection);
                connection.Open();
                SqlDataReader reader = SQLCommand.ExecuteReader();
                try
                {
                    while (reader.Read()) // While there is another record present
                    {
                        // The key has the same shape as in GetABBChannelStatus: the name, then the
                        // instance, with nothing between them.
                        string key = reader["SUBSTATION_NAME"].ToString() + reader["DEVICE_NAME"].ToString() + reader["SETTING_NAME"].ToString() + reader["SETTING_INSTANCE"].ToString();
                        string val = reader["SETTING_VALUE"].ToString();
                        // A NULL SETTING_VALUE is stored as an empty string, as in every other
                        // method here.
                        result.Add(key, val);
                    }
                }
                finally
                {
                    reader.Close(); // by writing it this way the reader will always close and dispose correctly, even in the event of an error
                    connection.Close();
                }
            }

            return result;
        }

        /// <summary>
        /// Returns the newest Fault_Summary_DateTime for each substation and device in
        /// DD_ABB_Fault_Summary_Report. The grouping is by device alone, so there is at most one
        /// entry per device.
        /// </summary>
        public Dictionary<string, string> GetABBFaultSummaryDateTime()
        {
            // This is a quick way to get all the quantites we need for Wave Trends
            string abbFaultSummaryQuery = "select a.SUBSTATION_NAME, a.DEVICE_NAME, b.Fault_Summary_DateTime from (select SUBSTATION_NAME, DEVICE_NAME, MAX(MyDateTime) as 'DateTime' from (select SUBSTATION_NAME, DEVICE_NAME, CAST([CPU_DATE] as DATETIME) + CAST(cast([CPU_TIME] as time(7)) as DATETIME) as 'MyDateTime' from wavebase.dbo.DD_ABB_Fault_Summary_Report) aa group by SUBSTATION_NAME, DEVICE_NAME) a left join (select SUBSTATION_NAME, DEVICE_NAME, Fault_Summary_DateTime, CAST([CPU_DATE] as DATETIME) + CAST(cast([CPU_TIME] as time(7)) as DATETIME) as 'MyDateTime' from wavebase.dbo.DD_ABB_Fault_Summary_Report) b on a.SUBSTATION_NAME = b.SUBSTATION_NAME and a.DEVICE_NAME = b.DEVICE_NAME and a.DateTime = b.MyDateTime";


            Dictionary<string, string> result = new Dictionary<string, string>();
            using (SqlConnection connection = new SqlConnection(connectionString))
            {
                SqlCommand SQLCommand = new SqlCommand( abbFaultSummaryQuery, connection);
                connection.Open();
                SqlDataReader reader = SQLCommand.ExecuteReader();
                try
                {
                    while (reader.Read()) // While there is another record present
                    {
                        // The key is only substation then device. If several rows for a device
                        // share its newest timestamp, the join returns each one and the second Add
                        // throws.
                        string key = reader["SUBSTATION_NAME"].ToString() + reader["DEVICE_NAME"].ToString();
                        // The value is the column's text form exactly as the reader returns it;
                        // nothing here parses or reformats it.
                        string val = reader["Fault_Summary_DateTime"].ToString();
                        result.Add(key, val);
                    }
                }
                finally
                {
                    reader.Close(); // by writing it this way the reader will always close and dispose correctly, even in the event of an error
                    connection.Close();
                }
            }

            return result;
        }

        /// <summary>
        /// Returns the newest LAST_FAULT_LOCATION_TIME for each substation and device in
        /// DD_ABB_Fault_Location_Report, using the same two-column grouping as
        /// GetABBFaultSummaryDateTime.
        /// </summary>
        public Dictionary<string, string> GetABBFaultLocationDateTime()
        {
            // This is a quick way to get all the quantites we need for Wave Trends
            string abbFaultLocationQuery = "select a.SUBSTATION_NAME, a.DEVICE_NAME, b.LAST_FAULT_LOCATION_TIME from (select SUBSTATION_NAME, DEVICE_NAME, MAX(MyDateTime) as 'DateTime' from (select SUBSTATION_NAME, DEVICE_NAME, CAST([CPU_DATE] as DATETIME) + CAST(cast([CPU_TIME] as time(7)) as DATETIME) as 'MyDateTime' from wavebase.dbo.DD_ABB_Fault_Location_Report) aa group by SUBSTATION_NAME, DEVICE_NAME) a left join (select SUBSTATION_NAME, DEVICE_NAME, LAST_FAULT_LOCATION_TIME, CAST([CPU_DATE] as DATETIME) + CAST(cast([CPU_TIME] as time(7)) as DATETIME) as 'MyDateTime' from wavebase.dbo.DD_ABB_Fault_Location_Report) b on a.SUBSTATION_NAME = b.SUBSTATION_NAME and a.DEVICE_NAME = b.DEVICE_NAME and a.DateTime = b.MyDateTime";


            Dictionary<string, string> result = new Dictionary<string, string>();
            using (SqlConnection connection = new SqlConnection(connectionString))
            {
                SqlCommand SQLCommand = new SqlCommand(abbFaultLocationQuery, connection);
                connection.Open();
                SqlDataReader reader = SQLCommand.ExecuteReader();
                try
                {
                    while (reader.Read()) // While there is another record present
                    {
                        // The key format matches GetABBFaultSummaryDateTime, so one device's
                        // entries in the two dictionaries can be looked up with the same string.
                        string key = reader["SUBSTATION_NAME"].ToString() + reader["DEVICE_NAME"].ToString();
                        string val = reader["LAST_FAULT_LOCATION_TIME"].ToString();
                        // When the newest row's column is NULL, the entry still exists, with an
                        // empty value.
                        result.Add(key, val);
                    }
                }
                finally
                {
                    reader.Close(); // by writing it this way the reader will always close and dispose correctly, even in the event of an error
                    connection.Close();
                }
            }

            return result;
        }

        /// <summary>
        /// Returns the newest SETTING_VALUE for each substation, device, function name and setting
        /// name in DD_ABB_General_Settings.
        /// </summary>
        public Dictionary<string, string> GetABBGeneralSettings()
        {
            // This is a quick way to get all the quantites we need for Wave Trends
            string abbGeneralQuery = "select aaa.SUBSTATION_NAME, aaa.DEVICE_NAME, aaa.FUNCTION_NAME, aaa.SETTING_NAME ,aa.SETTING_VALUE from (select SUBSTATION_NAME, DEVICE_NAME, FUNCTION_NAME, SETTING_NAME, MAX(MyDateTime) as 'DateTime' from (select SUBSTATION_NAME, DEVICE_NAME, FUNCTION_NAME, SETTING_NAME, CAST([CPU_DATE] as DATETIME) + CAST(cast([CPU_TIME] as time(7)) as DATETIME) as 'MyDateTime' from wavebase.dbo.DD_ABB_General_Settings) aaaa group by SUBSTATION_NAME, DEVICE_NAME, FUNCTION_NAME, SETTING_NAME) aaa left join (select SUBSTATION_NAME, DEVICE_NAME, FUNCTION_NAME, SETTING_NAME, SETTING_VALUE, CAST([CPU_DATE] as DATETIME) + CAST(cast([CPU_TIME] as time(7)) as DATETIME) as 'DateTime' from wavebase.dbo.DD_ABB_General_Settings) aa on aaa.SUBSTATION_NAME = aa.SUBSTATION_NAME and aaa.DEVICE_NAME = aa.DEVICE_NAME and aaa.FUNCTION_NAME = aa.FUNCTION_NAME and aaa.SETTING_NAME = aa.SETTING_NAME and aaa.DateTime = aa.DateTime";


            Dictionary<string, string> result = new Dictionary<string, string>();
            using (SqlConnection connection = new SqlConnection(connectionString))
            {
                SqlCommand SQLCommand = new SqlCommand(abbGeneralQuery, connection);
                connection.Open();
                SqlDataReader reader = SQLCommand.ExecuteReader();
                try
                {
                    while (reader.Read()) // While there is another record present
                    {
                        // Function PTOC with setting Pickup on device R2 at S1 gives
                        // S1R2PTOCPickup.
                        string key = reader["SUBSTATION_NAME"].ToString() + reader["DEVICE_NAME"].ToString() + reader["FUNCTION_NAME"].ToString()+ reader["SETTING_NAME"].ToString();
                        string val = reader["SETTING_VALUE"].ToString();
                        // Setting names can repeat under different functions without clashing,
                        // because the function name is part of the key.
                        result.Add(key, val);
                    }
                }
                finally
                {
                    reader.Close(); // by writing it this way the reader will always close and dispose correctly, even in the event of an error
                    connection.Close();
                }
            }

            return result;
        }

        /// <summary>
        /// Returns the newest SETTING_VALUE for each substation, device, function name, channel
        /// number and setting name in DD_ABB_AD_Channel_Settings. It has the widest grouping key of
        /// the ABB queries, and all five columns must match in the join.
        /// </summary>
        public Dictionary<string, string> GetABBChannelSettings()
        {
            // This is a quick way to get all the quantites we need for Wave Trends
            string abbChannelQuery = "select aaa.SUBSTATION_NAME, aaa.DEVICE_NAME, aaa.FUNCTION_NAME, aaa.CHANNEL_NUMBER, aaa.SETTING_NAME ,aa.SETTING_VALUE from (select SUBSTATION_NAME, DEVICE_NAME, FUNCTION_NAME, CHANNEL_NUMBER, SETTING_NAME, MAX(MyDateTime) as 'DateTime' from (select SUBSTATION_NAME, DEVICE_NAME, FUNCTION_NAME, CHANNEL_NUMBER, SETTING_NAME, CAST([CPU_DATE] as DATETIME) + CAST(cast([CPU_TIME] as time(7)) as DATETIME) as 'MyDateTime' from wavebase.dbo.DD_ABB_AD_Channel_Settings) aaaa group by SUBSTATION_NAME, DEVICE_NAME, FUNCTION_NAME, CHANNEL_NUMBER, SETTING_NAME) aaa left join (select SUBSTATION_NAME, DEVICE_NAME, FUNCTION_NAME, CHANNEL_NUMBER, SETTING_NAME, SETTING_VALUE, CAST([CPU_DATE] as DATETIME) + CAST(cast([CPU_TIME] as time(7)) as DATETIME) as 'DateTime' from wavebase.dbo.DD_ABB_AD_Channel_Settings) aa on aaa.SUBSTATION_NAME = aa.SUBSTATION_NAME and aaa.DEVICE_NAME = aa.DEVICE_NAME and aaa.FUNCTION_NAME = aa.FUNCTION_NAME and aaa.CHANNEL_NUMBER = aa.CHANNEL_NUMBER and aaa.SETTING_NAME = aa.SETTING_NAME and aaa.DateTime = aa.DateTime";


            Dictionary<string, string> result = new Dictionary<string, string>();
            using (SqlConnection connection = new SqlConnection(connectionString))
            {
                SqlCommand SQLCommand = new SqlCommand(abbChannelQuery, connection);
                connection.Open();
                SqlDataReader reader = SQLCommand.ExecuteReader();
                try
                {
                    while (reader.Read()) // While there is another record present
                    {
                        // The parts follow the SELECT order; function AI, channel 3 and setting
                        // Ratio give a key ending in AI3Ratio.
                        string key = reader["SUBSTATION_NAME"].ToString() + reader["DEVICE_NAME"].ToString() + reader["FUNCTION_NAME"].ToString() + reader["CHANNEL_NUMBER"].ToString() + reader["SETTING_NAME"].ToString();
                        string val = reader["SETTING_VALUE"].ToString();
                        // A repeated five-part key at the same newest timestamp throws here.
                        result.Add(key, val);
                    }
                }
                finally
                {
                    reader.Close(); // by writing it this way the reader will always close and dispose correctly, even in the event of an error
                    connection.Close();
                }
            }

            return result;
        }

        /// <summary>
        /// The table's own DATETIME column is part of the key, so each distinct event time keeps
        /// its own entry. The newest record is found from CPU_DATE and CPU_TIME, which the SQL
        /// calls TheDateTime so it does not clash with the DATETIME column.
        /// </summary>
        public Dictionary<string, string> GetABBEventSettings()
        {
            // This is a quick way to get all the quantites we need for Wave Trends
            string abbEventQuery = "select aaa.SUBSTATION_NAME, aaa.DEVICE_NAME, aaa.DATETIME, aaa.CHANNEL_NUMBER, aaa.SETTING_NAME ,aa.SETTING_VALUE from (select SUBSTATION_NAME, DEVICE_NAME, DATETIME, CHANNEL_NUMBER, SETTING_NAME, MAX(MyDateTime) as 'TheDateTime' from (select SUBSTATION_NAME, DEVICE_NAME, DATETIME, CHANNEL_NUMBER, SETTING_NAME, CAST([CPU_DATE] as DATETIME) + CAST(cast([CPU_TIME] as time(7)) as DATETIME) as 'MyDateTime' from wavebase.dbo.DD_ABB_Event_Settings) aaaa group by SUBSTATION_NAME, DEVICE_NAME, DATETIME, CHANNEL_NUMBER, SETTING_NAME) aaa left join (select SUBSTATION_NAME, DEVICE_NAME, DATETIME, CHANNEL_NUMBER, SETTING_NAME, SETTING_VALUE, CAST([CPU_DATE] as DATETIME) + CAST(cast([CPU_TIME] as time(7)) as DATETIME) as 'TheDateTime' from wavebase.dbo.DD_ABB_Event_Settings) aa on aaa.SUBSTATION_NAME = aa.SUBSTATION_NAME and aaa.DEVICE_NAME = aa.DEVICE_NAME and aaa.DATETIME = aa.DATETIME and aaa.CHANNEL_NUMBER = aa.CHANNEL_NUMBER and aaa.SETTING_NAME = aa.SETTING_NAME and aaa.TheDateTime = aa.TheDateTime";


            Dictionary<string, string> result = new Dictionary<string, string>();
            using (SqlConnection connection = new SqlConnection(connectionString))
            {
                SqlCommand SQLCommand = new SqlCommand(abbEventQuery, connection);
                connection.Open();
                SqlDataReader reader = SQLCommand.ExecuteReader();
                try
                {
                    while (reader.Read()) // While there is another record present
                    {
                        // The DATETIME part is whatever text ToString gives for that column, so a
                        // lookup must reproduce that exact text.
                        string key = reader["SUBSTATION_NAME"].ToString() + reader["DEVICE_NAME"].ToString() + reader["DATETIME"].ToString() + reader["CHANNEL_NUMBER"].ToString() + reader["SETTING_NAME"].ToString();
                        string val = reader["SETTING_VALUE"].ToString();
                        // Entries for the same channel and setting at different event times are
                        // separate keys and do not replace each other.
                        result.Add(key, val);
                    }
                }
                finally
                {
                    reader.Close(); // by writing it this way the reader will always close and dispose correctly, even in the event of an error
                    connection.Close();
                }
            }

            return result;
        }

        /// <summary>
        /// Returns the newest SETTING_VALUE for each substation, device and setting name in
        /// DD_SNMP_General_Settings.
        /// </summary>
        public Dictionary<string, string> GetSNMPGeneralSettings()
        {
            // This is a quick way to get all the quantites we need for Wave Trends
            string snmpGeneralQuery = "select aaa.SUBSTATION_NAME, aaa.DEVICE_NAME, aaa.SETTING_NAME ,aa.SETTING_VALUE from (select SUBSTATION_NAME, DEVICE_NAME, SETTING_NAME, MAX(MyDateTime) as 'DateTime' from (select SUBSTATION_NAME, DEVICE_NAME, SETTING_NAME, CAST([CPU_DATE] as DATETIME) + CAST(cast([CPU_TIME] as time(7)) as DATETIME) as 'MyDateTime' from wavebase.dbo.DD_SNMP_General_Settings) aaaa group by SUBSTATION_NAME, DEVICE_NAME, SETTING_NAME) aaa left join (select SUBSTATION_NAME, DEVICE_NAME, SETTING_NAME, SETTING_VALUE, CAST([CPU_DATE] as DATETIME) + CAST(cast([CPU_TIME] as time(7)) as DATETIME) as 'DateTime' from wavebase.dbo.DD_SNMP_General_Settings) aa on aaa.SUBSTATION_NAME = aa.SUBSTATION_NAME and aaa.DEVICE_NAME = aa.DEVICE_NAME and aaa.SETTING_NAME = aa.SETTING_NAME and aaa.DateTime = aa.DateTime";


            Dictionary<string, string> result = new Dictionary<string, string>();
            using (SqlConnection connection = new SqlConnection(connectionString))
            {
                SqlCommand SQLCommand = new SqlCommand(snmpGeneralQuery, connection);
                connection.Open();
                SqlDataReader reader = SQLCommand.ExecuteReader();
                try
                {
                    while (reader.Read()) // While there is another record present
                    {
                        // The key has the same three-part shape as the commissioning queries, held
                        // in its own dictionary.
                        string key = reader["SUBSTATION_NAME"].ToString() + reader["DEVICE_NAME"].ToString() + reader["SETTING_NAME"].ToString();
                        string val = reader["SETTING_VALUE"].ToString();
                        // The text form of SETTING_VALUE is stored, with NULL becoming an empty
                        // string.
                        result.Add(key, val);
                    }
                }
                finally
                {
                    reader.Close(); // by writing it this way the reader will always close and dispose correctly, even in the event of an error
                    connection.Close();
                }
            }

            return result;
        }

        /// <summary>
        /// Returns the newest SETTING_VALUE for each substation, device, port number and setting
        /// name in DD_SNMP_Port_Settings. The SQL groups by port number before setting name, but
        /// that order has no effect on the key.
        /// </summary>
        public Dictionary<string, string> GetSNMPPortSettings()
        {
            // This is a quick way to get all the quantites we need for Wave Trends
            string snmpPortQuery = "select aaa.SUBSTATION_NAME, aaa.DEVICE_NAME, aaa.SETTING_NAME, aaa.PORT_NUMBER, aa.SETTING_VALUE from (select SUBSTATION_NAME, DEVICE_NAME, PORT_NUMBER, SETTING_NAME, MAX(MyDateTime) as 'DateTime' from (select SUBSTATION_NAME, DEVICE_NAME, PORT_NUMBER, SETTING_NAME, CAST([CPU_DATE] as DATETIME) + CAST(cast([CPU_TIME] as time(7)) as DATETIME) as 'MyDateTime' from wavebase.dbo.DD_SNMP_Port_Settings) aaaa group by SUBSTATION_NAME, DEVICE_NAME, PORT_NUMBER, SETTING_NAME ) aaa left join (select SUBSTATION_NAME, DEVICE_NAME, PORT_NUMBER, SETTING_NAME, SETTING_VALUE, CAST([CPU_DATE] as DATETIME) + CAST(cast([CPU_TIME] as time(7)) as DATETIME) as 'DateTime' from wavebase.dbo.DD_SNMP_Port_Settings) aa on aaa.SUBSTATION_NAME = aa.SUBSTATION_NAME and aaa.DEVICE_NAME = aa.DEVICE_NAME and aaa.SETTING_NAME = aa.SETTING_NAME and aaa.PORT_NUMBER = aa.PORT_NUMBER and aaa.DateTime = aa.DateTime";


            Dictionary<string, string> result = new Dictionary<string, string>();
            using (SqlConnection connection = new SqlConnection(connectionString))
            {
                SqlCommand SQLCommand = new SqlCommand(snmpPortQuery, connection);
                connection.Open();
                SqlDataReader reader = SQLCommand.ExecuteReader();
                try
                {
                    while (reader.Read()) // While there is another record present
                    {
                        // The key puts the setting name before the port number; setting Speed on
                        // port 4 gives a key ending in Speed4.
                        string key = reader["SUBSTATION_NAME"].ToString() + reader["DEVICE_NAME"].ToString() + reader["SETTING_NAME"].ToString()+ reader["PORT_NUMBER"].ToString();
                        string val = reader["SETTING_VALUE"].ToString();
                        // A setting name ending in a digit can join to the same string as a
                        // different name and port, which makes this Add throw.
                        result.Add(key, val);
                    }
                }
                finally
                {
                    reader.Close(); // by writing it this way the reader will always close and dispose correctly, even in the event of an error
                    connection.Close();
                }
            }

            return result;
        }

        /// <summary>
        /// Returns the newest LED_VALUE for each substation, device and setting name in
        /// DD_MICOM_LED_Status. The SQL leaves its aliases unquoted and uses a and aa for the
        /// grouping side and aaa for the join side, with the same result shape as the other
        /// queries.
        /// </summary>
        public Dictionary<string, string> GetMICOMLEDSettings()
        {
            // This is a quick way to get all the quantites we need for Wave Trends
            string micomLEDQuery = "select aa.SUBSTATION_NAME, aa.DEVICE_NAME, aa.SETTING_NAME, aaa.LED_VALUE from (select SUBSTATION_NAME, DEVICE_NAME, SETTING_NAME, MAX(MyDateTime) as DateTime from (select SUBSTATION_NAME, DEVICE_NAME, SETTING_NAME, CAST([CPU_DATE] as DATETIME) + CAST(cast([CPU_TIME] as time(7)) as DATETIME) as MyDateTime from Wavebase.dbo.DD_MICOM_LED_Status) a group by SUBSTATION_NAME, DEVICE_NAME, SETTING_NAME) aa left join (select SUBSTATION_NAME, DEVICE_NAME, SETTING_NAME, LED_VALUE, CAST([CPU_DATE] as DATETIME) + CAST(cast([CPU_TIME] as time(7)) as DATETIME) as MyDateTime from Wavebase.dbo.DD_MICOM_LED_Status) aaa on aa.SUBSTATION_NAME = aaa.SUBSTATION_NAME and aa.DEVICE_NAME = aaa.DEVICE_NAME and aa.SETTING_NAME = aaa.SETTING_NAME and aa.DateTime = aaa.MyDateTime";


            Dictionary<string, string> result = new Dictionary<string, string>();
            using (SqlConnection connection = new SqlConnection(connectionString))
            {
                SqlCommand SQLCommand = new SqlCommand(micomLEDQuery, connection);
                connection.Open();
                SqlDataReader reader = SQLCommand.ExecuteReader();
                try
                {
                    while (reader.Read()) // While there is another record present
                    {
                        // Three-part key with no separator, built the same way as in
                        // GetABBCommishSettings.
                        string key = reader["SUBSTATION_NAME"].ToString() + reader["DEVICE_NAME"].ToString() + reader["SETTING_NAME"].ToString() ;
                        string val = reader["LED_VALUE"].ToString();
                        // LED_VALUE is stored as its text form, with NULL becoming an empty
                        // string.
                        result.Add(key, val);
                    }
                }
                finally
                {
                    reader.Close(); // by writing it this way the reader will always close and dispose correctly, even in the event of an error
                    connection.Close();
                }
            }

            return result;
        }

        /// <summary>
        /// Returns the newest ALARM_VALUE for each substation, device and setting name in
        /// DD_MICOM_Alarm_Status.
        /// </summary>
        public Dictionary<string, string> GetMICOMAlarmSettings()
        {
            // This is a quick way to get all the quantites we need for Wave Trends
            string micomAlarmQuery = "select aa.SUBSTATION_NAME, aa.DEVICE_NAME, aa.SETTING_NAME, aaa.ALARM_VALUE from (select SUBSTATION_NAME, DEVICE_NAME, SETTING_NAME, MAX(MyDateTime) as DateTime from (select SUBSTATION_NAME, DEVICE_NAME, SETTING_NAME, CAST([CPU_DATE] as DATETIME) + CAST(cast([CPU_TIME] as time(7)) as DATETIME) as MyDateTime from Wavebase.dbo.DD_MICOM_Alarm_Status) a group by SUBSTATION_NAME, DEVICE_NAME, SETTING_NAME) aa left join(select SUBSTATION_NAME, DEVICE_NAME, SETTING_NAME, ALARM_VALUE, CAST([CPU_DATE] as DATETIME) + CAST(cast([CPU_TIME] as time(7)) as DATETIME) as MyDateTime from Wavebase.dbo.DD_MICOM_Alarm_Status) aaa on aa.SUBSTATION_NAME = aaa.SUBSTATION_NAME and aa.DEVICE_NAME = aaa.DEVICE_NAME and aa.SETTING_NAME = aaa.SETTING_NAME and aa.DateTime = aaa.MyDateTime";


            Dictionary<string, string> result = new Dictionary<string, string>();
            using (SqlConnection connection = new SqlConnection(connectionString))
            {
                SqlCommand SQLCommand = new SqlCommand(micomAlarmQuery, connection);
                connection.Open();
                SqlDataReader reader = SQLCommand.ExecuteReader();
                try
                {
                    while (reader.Read()) // While there is another record present
                    {
                        // The same key shape as GetMICOMLEDSettings, kept in a separate
                        // dictionary, so LED and alarm names can overlap.
                        string key = reader["SUBSTATION_NAME"].ToString() + reader["DEVICE_NAME"].ToString() + reader["SETTING_NAME"].ToString();
                        string val = reader["ALARM_VALUE"].ToString();
                        // Two rows for one alarm that share the newest timestamp make this call
                        // throw.
                        result.Add(key, val);
                    }
                }
                finally
                {
                    reader.Close(); // by writing it this way the reader will always close and dispose correctly, even in the event of an error
                    connection.Close();
                }
            }

            return result;
        }

        /// <summary>
        /// Returns the newest SETTING_VALUE for each substation, device and setting name in
        /// DD_MICOM_Commish_Settings.
        /// </summary>
        public Dictionary<string, string> GetMICOMCommishSettings()
        {
            // This is a quick way to get all the quantites we need for Wave Trends
            string micomCommishQuery = "select aa.SUBSTATION_NAME, aa.DEVICE_NAME, aa.SETTING_NAME, aaa.SETTING_VALUE from(select SUBSTATION_NAME, DEVICE_NAME, SETTING_NAME, MAX(MyDateTime) as DateTime from(select SUBSTATION_NAME, DEVICE_NAME, SETTING_NAME, CAST([CPU_DATE] as DATETIME) + CAST(cast([CPU_TIME] as time(7)) as DATETIME) as MyDateTime from Wavebase.dbo.DD_MICOM_Commish_Settings) a group by SUBSTATION_NAME, DEVICE_NAME, SETTING_NAME) aa left join(select SUBSTATION_NAME, DEVICE_NAME, SETTING_NAME, SETTING_VALUE, CAST([CPU_DATE] as DATETIME) + CAST(cast([CPU_TIME] as time(7)) as DATETIME) as MyDateTime from Wavebase.dbo.DD_MICOM_Commish_Settings) aaa on aa.SUBSTATION_NAME = aaa.SUBSTATION_NAME and aa.DEVICE_NAME = aaa.DEVICE_NAME and aa.SETTING_NAME = aaa.SETTING_NAME and aa.DateTime = aaa.MyDateTime";


            Dictionary<string, string> result = new Dictionary<string, string>();
            using (SqlConnection connection = new SqlConnection(connectionString))
            {
                SqlCommand SQLCommand = new SqlCommand(micomCommishQuery, connection);
                connection.Open();
                SqlDataReader reader = SQLCommand.ExecuteReader();
                try
                {
                    while (reader.Read()) // While there is another record present
                    {
                        // Substation S1, device R2 and setting Freq give S1R2Freq.
                        string key = reader["SUBSTATION_NAME"].ToString() + reader["DEVICE_NAME"].ToString() + reader["SETTING_NAME"].ToString();
                        string val = reader["SETTING_VALUE"].ToString();
                        // A repeated key throws, and the reader and connection are closed before
                        // the exception leaves.
                        result.Add(key, val);
                    }
                }
                finally
                {
                    reader.Close(); // by writing it this way the reader will always close and dispose correctly, even in the event of an error
                    connection.Close();
                }
            }

            return result;
        }

        /// <summary>
        /// Returns the newest BREAKER_VALUE for each substation, device, setting name and breaker
        /// instance in DD_MICOM_Circuit_Breaker_Status.
        /// </summary>
        public Dictionary<string, string> GetMICOMBreakerSettings()
        {
            // This is a quick way to get all the quantites we need for Wave Trends
            string micomBreakerQuery = "select aa.SUBSTATION_NAME , aa.DEVICE_NAME, aa.SETTING_NAME, aa.BREAKER_INSTANCE, aaa.BREAKER_VALUE from(select SUBSTATION_NAME, DEVICE_NAME, SETTING_NAME, BREAKER_INSTANCE, MAX(MyDateTime) as DateTime from(select SUBSTATION_NAME, DEVICE_NAME, SETTING_NAME, BREAKER_INSTANCE, CAST([CPU_DATE] as DATETIME) + CAST(cast([CPU_TIME] as time(7)) as DATETIME) as MyDateTime from Wavebase.dbo.DD_MICOM_Circuit_Breaker_Status) a group by SUBSTATION_NAME, DEVICE_NAME, SETTING_NAME, BREAKER_INSTANCE) aa left join(select SUBSTATION_NAME, DEVICE_NAME, SETTING_NAME, BREAKER_VALUE, BREAKER_INSTANCE, CAST([CPU_DATE] as DATETIME) + CAST(cast([CPU_TIME] as time(7)) as DATETIME) as MyDateTime from Wavebase.dbo.DD_MICOM_Circuit_Breaker_Status) aaa on aa.SUBSTATION_NAME = aaa.SUBSTATION_NAME and aa.DEVICE_NAME = aaa.DEVICE_NAME and aa.SETTING_NAME = aaa.SETTING_NAME and aa.BREAKER_INSTANCE = aaa.BREAKER_INSTANCE and aa.DateTime = aaa.MyDateTime";


            Dictionary<string, string> result = new Dictionary<string, string>();
            using (SqlConnection connection = new SqlConnection(connectionString))
            {
                SqlCommand SQLCommand = new SqlCommand(micomBreakerQuery, connection);
                connection.Open();
                SqlDataReader reader = SQLCommand.ExecuteReader();
                try
                {
                    while (reader.Read()) // While there is another record present
                    {
                        // Unlike the other methods, an underscore separates the setting name from
                        // BREAKER_INSTANCE, so setting CB Status on instance 2 gives a key ending
                        // in CB Status_2. Callers must include that underscore.
                        string key = reader["SUBSTATION_NAME"].ToString() + reader["DEVICE_NAME"].ToString() + reader["SETTING_NAME"].ToString() +"_"+ reader["BREAKER_INSTANCE"].ToString() ;
                        string val = reader["BREAKER_VALUE"].ToString();
                        // The underscore keeps a name ending in a digit from running into the
                        // instance number, though the other parts are still joined directly.
                        result.Add(key, val);
                    }
                }
                finally
                {
                    reader.Close(); // by writing it this way the reader will always close and dispose correctly, even in the event of an error
                    connection.Close();
                }
            }

            return result;
        }

    }
}
