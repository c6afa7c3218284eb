/*
 * Turns a folder of device log files and a folder of event files into CSV reports in an output
 * folder. RunAnalytics is the entry point. It may preload lookup dictionaries through SQLQueries,
 * restores per-device last-read times from WA_Memory.txt, deletes the CSVs that parsers append to,
 * then hands every log file and then every event file to a router that picks a parser from the
 * comma-separated fields of the file name. Parsers either append rows at once or fill the instance
 * collections. The finally block of RunAnalytics writes those collections out as whole reports,
 * dropping chattering SER rows and saving the memory file.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;

namespace WaveAnalytics
{
    /// <summary>
    /// Holds all state for one analytics pass. Nothing here clears the lists, sets or deviceMemory,
    /// so everything an instance collects keeps building up across what RunAnalytics processes and
    /// is reported together at its end.
    /// </summary>
    class LogAnalytics
    {
        /// <summary>
        /// Folder scanned by RunAnalytics for log files. Only its top-level files are read, since
        /// Directory.GetFiles is called without a search option.
        /// </summary>
        private String logDirectory = "";
        /// <summary>
        /// Folder scanned for event files. Only names with a DIG or HDR extension (any case) and a
        /// COMNAME-style name are parsed; everything else there is skipped without a log entry.
        /// </summary>
        private String eventDirectory = "";
        /// <summary>
        /// Destination of every CSV report and of WA_Memory.txt. Paths are built by appending '/'
        /// and a fixed file name.
        /// </summary>
        private String outputDirectory = "";
        /// <summary>
        /// File that receives progress messages, caught exceptions and the error logs returned by
        /// the per-device parsers, through MaintainLog.AddToLog or File.AppendAllLines.
        /// </summary>
        private String activityFile = "";

        /// <summary>
        /// Length of an SER grouping window in minutes. DIGParser multiplies it by 60 and compares
        /// it with differences of GetUNIXTime values; the millisecond handling there treats those
        /// values as seconds.
        /// </summary>
        private int myInterval;
        /// <summary>
        /// Minimum number of state changes of one element, within one window of one file, that
        /// marks the element as chattering. At or above it, that element's rows for the window are
        /// left out of DATA-DIODE-SER-FILE.CSV, though they still appear in the summary file.
        /// </summary>
        private int myThreshold;

        /// <summary>
        /// One entry per newly accepted SER row, stored as nine comma-joined fields: station,
        /// device, the row's first column, date, time, element, state, the underscored file name
        /// and the window number. RunAnalytics writes the first eight and rebuilds the chattering
        /// key from fields 0, 1, 5, 7 and 8.
        /// </summary>
        private List<String> allSERPoints = new List<string>();
        /// <summary>
        /// One CommissioningInfo per parsed commissioning or periodic relay log. A daily log for an
        /// existing device+substation key replaces the entry only when its CPU time is later.
        /// Periodic logs are always appended, so one key can occur several times.
        /// </summary>
        private List<CommissioningInfo> selDevices = new List<CommissioningInfo>();
        /// <summary>
        /// Finished CSV rows for DATA-DIODE-HEALTH-FILE.CSV, added by both health-log parsers in
        /// the order the files are read.
        /// </summary>
        private List<string> deviceHealth = new List<string>();
        /// <summary>
        /// One PeriodicGEData per binary PeriodicGELog file, kept until the metering report is
        /// written in RunAnalytics, where each contributes up to four source rows.
        /// </summary>
        private List<PeriodicGEData> geDevices = new List<PeriodicGEData>();
        /// <summary>
        /// One DeviceCounts per station+device key, counting the files read for it. Only the device
        /// log kinds that pass through AddToFileCounts are counted; health and syslog files are
        /// not.
        /// </summary>
        private List<DeviceCounts> deviceFileCounts = new List<DeviceCounts>();
        /// <summary>
        /// One parsed object per 61850_Nodes log. Its per-file settings are appended while parsing;
        /// its measurement tables are written only after all files are read.
        /// </summary>
        private List<PeriodicABBData> abbDevices = new List<PeriodicABBData>();
        /// <summary>
        /// One parsed object per MiCOM_Nodes log, handled in the same two stages as abbDevices.
        /// </summary>
        private List<PeriodicMiCOMData> micomDevices = new List<PeriodicMiCOMData>();
        /// <summary>
        /// One SyslogParser per SysLogServer file. Each contributes GetAlarmCount() lines to the
        /// syslog alarm report.
        /// </summary>
        private List<SyslogParser> syslogMessages = new List<SyslogParser>();

        /// <summary>
        /// Keys of SER rows already accepted in this run, built as station+device+date+time+element
        /// with no separators. A second row with the same key is dropped even when its state or
        /// file differs, so rows repeated in overlapping files are reported once.
        /// </summary>
        private HashSet<string> primaryKeys = new HashSet<string>();
        /// <summary>
        /// Keys of element windows whose state-change count reached myThreshold. They have the
        /// SERInfo.primaryKey form, so the final SER report can rebuild them from its records and
        /// drop those rows.
        /// </summary>
        private HashSet<string> chatteringElements = new HashSet<string>();
        /// <summary>
        /// Latest accepted SER time per station+device, in Unix seconds with milliseconds as a
        /// fraction. It is loaded from WA_Memory.txt at the start of RunAnalytics and advanced by
        /// DIGParser. It is written back, each value plus 0.001, only when the run accepted at
        /// least one SER row.
        /// </summary>
        private Dictionary<string, double> deviceMemory = new Dictionary<string, double>();

        /// <summary>
        /// Lookup dictionaries that start empty and are replaced by SQLQueries results when
        /// WA_SQL_Settings.INI exists. Each is handed to the output method that writes the matching
        /// CSV, so without the INI those methods receive empty dictionaries.
        /// </summary>
        private Dictionary<String, String> selCommishSettings = new Dictionary<string, string>();
        private Dictionary<string, string> selBreakerStats = new Dictionary<string, string>();
        private Dictionary<string, string> selPortSettings = new Dictionary<string, string>();
        private Dictionary<string, string> selSettings = new Dictionary<string, string>();
        private Dictionary<string, string> selTargets = new Dictionary<string, string>();
        private Dictionary<string, string> selMinMax = new Dictionary<string, string>();
        private Dictionary<string, string> selTemps = new Dictionary<string, string>();
        private Dictionary<string, string> abbCommishSettings = new Dictionary<string, string>();
        private Dictionary<string, string> abbLEDStatus = new Dictionary<string, string>();
        private Dictionary<string, string> abbChannelStatus = new Dictionary<string, string>();
        private Dictionary<string, string> abbBreakerStatus = new Dictionary<string, string>();
        /// <summary>
        /// This one and abbFaultLocation are not passed to any per-file writer. RunAnalytics hands
        /// them to DetermineFaultSummaryTable and DetermineFaultLocationTable for each parsed
        /// 61850_Nodes log.
        /// </summary>
        private Dictionary<string, string> abbFaultSummary = new Dictionary<string, string>();
        private Dictionary<string, string> abbFaultLocation = new Dictionary<string, string>();
        private Dictionary<string, string> snmpGeneralSettings = new Dictionary<string, string>();
        private Dictionary<string, string> snmpPortSettings = new Dictionary<string, string>();
        private Dictionary<string, string> abbSettings = new Dictionary<string, string>();
        private Dictionary<string, string> abbChannelSettings = new Dictionary<string, string>();
        private Dictionary<string, string> abbEvents = new Dictionary<string, string>();
        private Dictionary<string, string> micomCommishSettings = new Dictionary<string, string>();
        private Dictionary<string, string> micomLEDStatus = new Dictionary<string, string>();
        private Dictionary<string, string> micomAlarmStatus = new Dictionary<string, string>();
        private Dictionary<string, string> micomBreakerStatus = new Dictionary<string, string>();

        /// <summary>
        /// Stores the run settings. interval and threshold must be integer strings, because
        /// Int32.Parse throws on anything else. A bad value therefore fails construction before any
        /// file is touched.
        /// </summary>
        public LogAnalytics(String logDir, String eventDirectory, String outDir, String actFile, String interval, String threshold)
        {
            logDirectory = logDir;
            this.eventDirectory = eventDirectory;
            outputDirectory = outDir;
            activityFile = actFile;
            myInterval = Int32.Parse(interval);
            myThreshold = Int32.Parse(threshold);
        }

        /// <summary>
        /// Treats a file name without its extension as COMNAME when it holds at least five commas,
        /// that is six or more fields, which is as far as the callers index (fields 0 to 5). For
        /// example 'a,b,c,d,e,f' passes and 'a,b,c,d,e' does not. Extra commas are allowed and the
        /// extra fields are ignored.
        /// </summary>
        private bool IsCOMNAME(String filename)
        {
            bool altered = false;
            if(filename.Count(x => x == ',') >= 5)
            {
                altered = true;
            }

            return altered;
        }

        /// <summary>
        /// Reads one SER export and keeps only rows newer than the device's remembered time. It
        /// numbers them into windows of myInterval minutes and records each new row in
        /// allSERPoints. It also counts state changes per element and window for this file, appends
        /// those counts to DATA-DIODE-SER-SUMMARY-FILE.CSV, and marks counts of at least
        /// myThreshold in chatteringElements. An exception while reading rows ends the file: rows
        /// already recorded stay, but no summary is written for it.
        /// </summary>
        private void DIGParser(String filename, String filenameNoExtension, String filenameNoDir)
        {
            try
            {
                // Per-file aggregates keyed by station+device+element+underscored name+window,
                // looked up with a linear FindIndex for every new row.
                List<SERInfo> serData = new List<SERInfo>();
                // True for a row older than the device's remembered time. Such a row is skipped
                // entirely, including the window bookkeeping.
                bool timeSame = false;
                // False until an accepted row has set firstDT, the start of the current window. It
                // is set back to false after a window ends exactly on the interval.
                bool startTime = false;
                // Window number attached to each row. It restarts at 1 for every file, so window
                // numbers are per file, not per device.
                int intervalCount = 1;
                String firstDT = "";
                // Seconds between the window start and the current row, taken from whole-second
                // GetUNIXTime values, so the millisecond part plays no role in windowing.
                decimal diference = 0;

                String[] comnameSplit = filenameNoExtension.Split(',');
                // Joins the first six name fields with underscores, so the name can sit inside a
                // comma-separated record. For example 'a,b,c,ST,DV,f' gives 'a_b_c_ST_DV_f'.
                // Fields past the sixth are dropped.
                String newFileName = comnameSplit[0] + "_" + comnameSplit[1] + "_" + comnameSplit[2] + "_" + comnameSplit[3] + "_" + comnameSplit[4] + "_" + comnameSplit[5];
                // Key for deviceMemory: station (field 3) directly followed by device (field 4),
                // the same form that is saved in WA_Memory.txt.
                String stationDevice = comnameSplit[3] + comnameSplit[4];
                
                foreach(String line in File.ReadAllLines(filename))
                {
                    // Skips the header, recognised by the COLLECT_TIME column name. Any line
                    // containing that text is treated as a header.
                    if (!line.Contains("COLLECT_TIME"))
                    {
                        // Expected columns: [0] the value reported under COLLECTION_TIME, [1] a
                        // date with '/' separators and the year third, [2] a time with a
                        // fractional part after the last '.', and [3] element and state joined by
                        // an underscore.
                        String[] lineSplit = line.Split(',');
                        // Splits column 3 at its last underscore, so 'A_B_X' gives element 'A_B'
                        // and state 'X'. Without an underscore, LastIndexOf returns -1, Substring
                        // throws, and the catch below ends this file.
                        String element = lineSplit[3].Substring(0, lineSplit[3].LastIndexOf('_'));
                        String state = lineSplit[3].Substring(lineSplit[3].LastIndexOf('_') + 1, (lineSplit[3].Length - (lineSplit[3].LastIndexOf('_') + 1)));
                        // State is upper-cased before output. The element keeps its case, and
                        // every key built from it is case-sensitive.
                        state = state.ToUpper();

                        int year;
                        // Rows whose year field is not an integer are skipped, as are rows whose
                        // year is later than the local clock's year.
                        if(Int32.TryParse(lineSplit[1].Split('/')[2], out year))
                        {
                            // Only the year is compared with the local clock, so a row later in
                            // the current year passes this check.
                            int currentYear = DateTime.Now.Year;
                            if (year <= currentYear)
                            {
                                String tempDT = lineSplit[1] + " " + lineSplit[2];
                                // Takes the digits after the last '.' of date+time as thousandths:
                                // '250' becomes 0.25 s. That fraction is added to the whole-second
                                // Unix time, so rows within one second still order against
                                // deviceMemory.
                                double milliseconds = Double.Parse(tempDT.Substring(tempDT.LastIndexOf('.') + 1, tempDT.Length - (tempDT.LastIndexOf('.') + 1)));
                                milliseconds /= 1000;
                                double unixTime = TimeConversions.GetUNIXTime(tempDT);
                                unixTime = unixTime + milliseconds;
                                // Rows at or after the stored time advance it; earlier rows set
                                // timeSame and are dropped. Because the memory moves forward as
                                // rows are read, a row earlier than one already seen for this
                                // device in this run is also dropped. Example: with 1000.251
                                // stored, a row at 1000.250 is skipped, and a row at 1000.300 is
                                // kept and becomes the stored time.
                                if (deviceMemory.ContainsKey(stationDevice))
                                {
                                    var lastTime = deviceMemory[stationDevice];
                                    if(unixTime >= lastTime)
                                    {
                                        timeSame = false;
                                        // The stored time follows each accepted row, milliseconds
                                        // included.
                                        deviceMemory[stationDevice] = unixTime;
                                    }
                                    else
                                    {
                                        timeSame = true;
                                    }
                                }
                                else
                                {
                                    // The first row ever seen for this device, in the memory file
                                    // or in this run, is always accepted and seeds its memory.
                                    deviceMemory.Add(stationDevice, unixTime);
                                    timeSame = false;
                                }
                                if (!timeSame)
                                {
                                    // The first accepted row of the file opens a window; each
                                    // later accepted row is measured from that window's start.
                                    if (!startTime)
                                    {
                                        // The window start is kept as text and converted again for
                                        // each later row.
                                        firstDT = lineSplit[1] + " " + lineSplit[2];
                                        startTime = true;
                                    }
                                    else
                                    {
                                        string secondDT = lineSplit[1] + " " + lineSplit[2];
                                        long unixtimeFirst = TimeConversions.GetUNIXTime(firstDT);
                                        diference = TimeConversions.GetUNIXTime(secondDT) - unixtimeFirst;
                                        // Once a row is at least myInterval minutes past the
                                        // window start, the window number goes up by one, even if
                                        // several intervals have passed. With an interval of 5:
                                        // rows from +0 to +299 s stay in window 1. A row at
                                        // exactly +300 s goes to window 2, and the next accepted
                                        // row opens the new window. A row at +420 s goes to window
                                        // 2 and itself becomes the new start.
                                        if (diference >= myInterval * 60)
                                        {
                                            intervalCount++;

                                            if (diference == myInterval * 60)
                                            {
                                                startTime = false;
                                            }

                                            if (diference > myInterval * 60)
                                            {
                                                firstDT = lineSplit[1] + " " + lineSplit[2];
                                            }
                                        }
                                    }

                                    // Only the first row for a given station, device, date, time
                                    // and element in the whole run is kept. primaryKeys.Add
                                    // returns false for later ones, which then neither reach the
                                    // report nor count as state changes.
                                    String newKey = comnameSplit[3] + comnameSplit[4] + lineSplit[1] + lineSplit[2] + element;
                                    if (primaryKeys.Add(newKey))
                                    {
                                        // Nine fields in the order described on allSERPoints.
                                        // RunAnalytics reads them back by position, so changing
                                        // the order here needs the same change there.
                                        String newName = comnameSplit[3] + "," + comnameSplit[4] + "," + lineSplit[0] + "," + lineSplit[1] + "," + lineSplit[2] + "," + element + "," + state + "," + newFileName + "," + intervalCount.ToString();
                                        allSERPoints.Add(newName);

                                        // Aggregate key for this element and window in this file.
                                        // RunAnalytics rebuilds it from record fields 0, 1, 5, 7
                                        // and 8 to find chattering rows, so both must stay in
                                        // step.
                                        string secondarykeyCheck = comnameSplit[3] + comnameSplit[4] + element + newFileName + intervalCount.ToString();
                                        // Searches only this file's aggregates, so the same
                                        // element in another file starts its own count.
                                        int elementIndex = serData.FindIndex(x => x.primaryKey == secondarykeyCheck);
                                        if (elementIndex == -1)
                                        {
                                            // First row of this element in this window: its first
                                            // and last times both start at this row, and the
                                            // change count goes up once from its initial value.
                                            SERInfo newInfo = new SERInfo();
                                            newInfo.primaryKey = comnameSplit[3] + comnameSplit[4] + element + newFileName + intervalCount.ToString();
                                            newInfo.station = comnameSplit[3];
                                            newInfo.device = comnameSplit[4];
                                            newInfo.element = element;
                                            newInfo.firstTime = lineSplit[1] + " " + lineSplit[2];
                                            newInfo.lastTime = lineSplit[1] + " " + lineSplit[2];
                                            newInfo.filename = newFileName;
                                            newInfo.intervalCount = intervalCount;
                                            newInfo.stateChangeCount++;
                                            serData.Add(newInfo);
                                        }
                                        else
                                        {
                                            // Later rows of the same element and window raise the
                                            // count and move lastTime. Accepted rows never go back
                                            // in time (see deviceMemory), so lastTime ends as the
                                            // latest accepted timestamp.
                                            serData[elementIndex].stateChangeCount++;
                                            serData[elementIndex].lastTime = lineSplit[1] + " " + lineSplit[2];
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                
                // Nothing is written for a file with no new rows. RunAnalytics deletes the summary
                // at start, so the first file with rows creates it with a header, and later files
                // append without one.
                if (serData.Count > 0)
                {
                    String tempFile = outputDirectory + "/DATA-DIODE-SER-SUMMARY-FILE.CSV";
                    if (File.Exists(tempFile))
                    {
                        foreach(SERInfo info in serData)
                        {
                            // The threshold is checked per file and window. Changes of the same
                            // element that are split across files or windows are not added
                            // together.
                            if(info.stateChangeCount >= myThreshold)
                            {
                                chatteringElements.Add(info.primaryKey);
                            }
                            // Appended lines carry an explicit CRLF because AppendAllText adds no
                            // line ending of its own.
                            String newLine = info.station + "," + info.device + "," + info.element + "," + info.firstTime + "," + info.lastTime + "," + info.stateChangeCount.ToString() + "," + info.filename + "," +  info.intervalCount.ToString() + "\r\n";
                            File.AppendAllText(tempFile, newLine);
                        }
                    }
                    else
                    {
                        // Header order matches the row built for each SERInfo here and in the
                        // append branch above.
                        String tempLine = "STATION,DEVICE,ELEMENT,FIRST_TIME,LAST_TIME,STATE_CHANGE_COUNT,FILENAME,INTERVAL_COUNT";
                        using (TextWriter serFile = new StreamWriter(tempFile))
                        {
                            serFile.WriteLine(tempLine);

                            foreach (SERInfo info in serData)
                            {
                                if (info.stateChangeCount >= myThreshold)
                                {
                                    chatteringElements.Add(info.primaryKey);
                                }
                                String newLine = info.station + "," + info.device + "," + info.element + "," + info.firstTime + "," + info.lastTime + "," + info.stateChangeCount.ToString() + "," + info.filename + "," + info.intervalCount.ToString();
                                serFile.WriteLine(newLine);
                            }
                        }
                    }
                }
            }
            catch(Exception e)
            {
                // Logged with the name without its extension. The exception does not reach
                // RunAnalytics, so the remaining files are still processed.
                MaintainLog.AddToLog(e.Message + " while parsing DIG file : " + filenameNoExtension + "\r\n", activityFile);
            }
        }

        /// <summary>
        /// Builds health rows from a log in which each POLL CYCLE START line, keyed by its third
        /// column, opens a poll. Every later non-start line with the same key yields a row. The row
        /// takes its date and time from the start line (date converted by
        /// ConvertCOMNAMEDateHealthLog), its duration from start to this line in seconds, and its
        /// result as 1 for POLL CYCLE END and 0 otherwise. Lines with no earlier start for their
        /// key produce nothing.
        /// </summary>
        private void WavewinHealthLogParser(String healthFile)
        {
            String lastPollTime = "";
            String deviceName = "";
            String substationName = "";
            String cpuDate = "";
            String cpuTime = "";
            String status = "";
            long connDur = 0;
            int connResult = 0;
            // Latest start per key: Item1 is the third column and Item2 its 'date time' text.
            List<Tuple<String, String>> timeStartKey = new List<Tuple<string, string>>();

            // Every data line must have at least five comma fields. Fewer make the indexing below
            // throw, which ends this file in the per-file catch of RunAnalytics.
            String[] lines = File.ReadAllLines(healthFile);
            // Starts at 1, so the first line is skipped as a header.
            for (int i = 1; i < lines.Length; i++)
            {
                String[] lineSplit = lines[i].Split(',');
                lineSplit[0] = lineSplit[0].Trim();
                lineSplit[1] = lineSplit[1].Trim();
                lineSplit[2] = lineSplit[2].Trim();
                lineSplit[3] = lineSplit[3].Trim();
                lineSplit[4] = lineSplit[4].Trim();

                //need to parse some lines in wavewin which seem to lack substation name ('name')
                if (lineSplit[4] == "POLL CYCLE START")
                {
                    // A repeated start for the same key replaces the earlier one, so a poll that
                    // never reached another line disappears without a row.
                    timeStartKey.RemoveAll(x => x.Item1 == lineSplit[2]);
                    timeStartKey.Add(Tuple.Create(lineSplit[2], lineSplit[3]));
                }
                if (lineSplit[4] != "POLL CYCLE START")
                {
                    // RemoveAll keeps keys unique, so at most one entry matches, and a start line
                    // itself never produces a row.
                    for (int j = 0; j < timeStartKey.Count; j++)
                    {
                        if (lineSplit[2] == timeStartKey[j].Item1)
                        {
                            // The device comes from column 1, and the key column is used as the
                            // substation name.
                            substationName = lineSplit[2];
                            deviceName = lineSplit[1];
                            // The start timestamp is split at the space: [0] is the date, which
                            // gets converted, and [1] is the time, used unchanged.
                            String[] endDateTime = timeStartKey[j].Item2.Split(' ');
                            endDateTime[0] = TimeConversions.ConvertCOMNAMEDateHealthLog(endDateTime[0]);
                            cpuDate = endDateTime[0];
                            cpuTime = endDateTime[1];

                            // Start time rebuilt as 'date time' text with the converted date, as
                            // GetUNIXTime expects.
                            lastPollTime = endDateTime[0] + " " + endDateTime[1];
                            endDateTime = lineSplit[3].Split(' ');
                            endDateTime[0] = TimeConversions.ConvertCOMNAMEDateHealthLog(endDateTime[0]);
                            String actualPollTime = endDateTime[0] + " " + endDateTime[1];

                            // Duration in seconds. For example, a start at 10:00:00 and this line
                            // at 10:00:42 on the same date give 42.
                            long pollTimeUnix = TimeConversions.GetUNIXTime(lastPollTime);
                            connDur = TimeConversions.GetUNIXTime(actualPollTime) - pollTimeUnix;

                            // Every non-start line for an open poll makes a row. A poll with
                            // intermediate messages therefore yields one result-0 row per message
                            // before its END row.
                            if (lineSplit[4] == "POLL CYCLE END")
                            {
                                connResult = 1;
                                status = "Connection Completed Successfully";
                            }
                            else
                            {
                                connResult = 0;
                                status = lineSplit[4];
                            }
                            String newLine = deviceName + "," + substationName + "," + cpuDate + "," + cpuTime + "," + connDur.ToString() + "," + status + "," + connResult.ToString();
                            // Rows are added in the order their lines appear, interleaving keys as
                            // the file does.
                            deviceHealth.Add(newLine);
                        }
                    }
                }
            }
        }

        private void CFCHealthLogParser(String healthFile)
        {
            String lastPollTime = "";
            String deviceName = "";
            String substationName = "";
            String connectionStatus = "";
            String connNext = "";
            long connDur = 0;
            int connResult = 0;

            String[] lines = File.ReadAllLines(healthFile);
            for (int i = 0; i < lines.Length; i++)
            {
                String[] lineSplit = lines[i].Split(',');
                lineSplit[0] = lineSplit[0].Trim();
                lineSplit[1] = lineSplit[1].Trim();
                lineSplit[2] = lineSplit[2].Trim();
                lineSplit[3] = lineSplit[3].Trim();
                lineSplit[4] = lineSplit[4].Trim();

                if (i == 1)
                {
                    // Here column 2 is the device and column 1 the substation, the reverse of the
                    // column use in WavewinHealthLogParser.
                    deviceName = lineSplit[2];
                    lastPollTime = lineSplit[3];
                    substationName = lineSplit[1];
                    connectionStatus = lineSplit[4];
                }
                if (i != 0)
                {
                    // Same device: remember this line's time and status as the group's latest.
                    if (lineSplit[2] == deviceName)
                    {
                        connNext = lineSplit[3];
                        connectionStatus = lineSplit[4];
                    }
                    // Close the current group when this line belongs to another device, or when it
                    // is the last line.
                    if (deviceName != lineSplit[2] || i == (lines.Length - 1))
                    {
                        String[] endDateTime = lastPollTime.Split(' ');
                        endDateTime[0] = TimeConversions.ConvertCOMNAMEDateHealthLog(endDateTime[0]);
                        // ConvertToMilitaryTime receives the whole split array, so every
                        // space-separated part after the date is available to it, and its result
                        // replaces the time part.
                        endDateTime[1] = TimeConversions.ConvertToMilitaryTime(endDateTime);

                        // A group opened by a device change never runs its first line through the
                        // same-device branch. A one-line group of that kind therefore has an empty
                        // connNext and gets duration 0 with its first line's time.
                        if (connNext.Length > 0)
                        {
                            lastPollTime = endDateTime[0] + " " + endDateTime[1];
                            endDateTime = connNext.Split(' ');
                            endDateTime[0] = TimeConversions.ConvertCOMNAMEDateHealthLog(endDateTime[0]);
                            endDateTime[1] = TimeConversions.ConvertToMilitaryTime(endDateTime);
                            connNext = endDateTime[0] + " " + endDateTime[1];
                            long pollTimeUnix = TimeConversions.GetUNIXTime(lastPollTime);
                            connDur = TimeConversions.GetUNIXTime(connNext) - pollTimeUnix;
                        }
                        else
                        {
                            connDur = 0;
                        }

                        // Only 'connection closed' and 'connection failed' (any case) set the
                        // result. Any other status keeps the result of the previous group, which
                        // starts at 0. A closed connection's status text is replaced with the same
                        // success wording the other parser uses.
                        if (connectionStatus.ToLower() == "connection closed")
                        {
                            connResult = 1;
                            connectionStatus = "Connection Completed Successfully";
                        }
                        if (connectionStatus.ToLower() == "connection failed")
                        {
                            connResult = 0;
                        }

                        // Date and time come from endDateTime. It holds the last line's converted
                        // stamp when connNext was set, and the first line's otherwise.
                        String newLine = substationName + "," + deviceName + "," + endDateTime[0] + "," + endDateTime[1] + "," + connDur.ToString() + "," + connectionStatus + "," + connResult.ToString();

                        deviceHealth.Add(newLine);

                        // Start the next group from the line that closed the previous one.
                        if (deviceName != lineSplit[2])
                        {
                            if (i == (lines.Length - 1))
                            {
                                i--;    // the last line is another device's: read it once more as that device's line
                            }
                            // The new group's connNext is cleared. Its seeding line is not run
                            // through the same-device branch unless it is the last line.
                            deviceName = lineSplit[2];
                            lastPollTime = lineSplit[3];
                            substationName = lineSplit[1];
                            connectionStatus = lineSplit[4];
                            connNext = "";
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Parses a text capture of device command responses into a CommissioningInfo, writes the
        /// per-file CSVs it qualifies for, then merges it into selDevices. The device type comes
        /// from a token in deviceName. The log is cut into blocks that each start at a command
        /// marker line, and each finished block goes with the device type to the matching
        /// CommissioningInfo parser. isDaily is true for CommissioningLog files; only they write
        /// the commissioning-settings CSVs and take part in the newer-replaces-older merge.
        /// </summary>
        private void ParseCommissioningLogs(String filename, String deviceName, String substationName, String cpuDate, String cpuTime, Boolean isDaily)
        {
            int deviceType = 0;

            List<String> commands = new List<string>();
            
            // The first matching token wins. Each token includes the closing parenthesis, so it
            // matches only where it is directly followed by ')'. For example, a name containing
            // '351A)' gets type 2.
            if (deviceName.Contains("311L)"))
                deviceType = 1;
            else if (deviceName.Contains("351)") || deviceName.Contains("351A)"))
                deviceType = 2;
            else if (deviceName.Contains("411L)"))
                deviceType = 3;
            else if (deviceName.Contains("421)"))
                deviceType = 4;
            else if (deviceName.Contains("451)"))
                deviceType = 5;
            else if (deviceName.Contains("487B)"))
                deviceType = 6;
            else if (deviceName.Contains("487E)"))
                deviceType = 7;
            else if (deviceName.Contains("401)"))
                deviceType = 8;
            else if (deviceName.Contains("2411)") || deviceName.Contains("2440)"))
                deviceType = 9;
            else if (deviceName.Contains("751)"))
                deviceType = 10;

            // Only types 1 to 9 are processed. A name with no known token (type 0), or one
            // matching only the last token (type 10), leaves this method without output or a
            // selDevices entry.
            if (deviceType == 1 || deviceType == 2 || deviceType == 3 || deviceType == 4 || deviceType == 5 ||
                deviceType == 6 || deviceType == 7 || deviceType == 8 || deviceType == 9)
            {
                // The CPU date and time come from the first two file-name fields, converted with
                // mode 1 of ConvertCOMNAMEDate. They date the device entry and decide which daily
                // entry is newer.
                string commishCPUDate = TimeConversions.ConvertCOMNAMEDate(cpuDate, 1);
                String commishCPUTime = TimeConversions.ConvertCOMNAMETime(cpuTime);
                
                // Device name then substation, with no separator. The FindIndex at the end of this
                // method matches on the same key.
                String primaryKey = deviceName + substationName;
                CommissioningInfo tempComm = new CommissioningInfo(substationName, deviceName, commishCPUDate, commishCPUTime, primaryKey);

                if (!isDaily)
                {
                    // isPeriodic exempts the entry from the newer-replaces-older check at the end
                    // of this method.
                    tempComm.isPeriodic = true;
                }

                // A block starts at a line containing '=>' or equal to one of the bare command
                // words. When the next block starts, the previous one, with its marker line first
                // and then its response lines, is dispatched and the list is cleared. Lines before
                // the first marker are collected but dropped, since lastCMD is still empty. A
                // block is dispatched only when another marker follows it.
                String[] lines = File.ReadAllLines(filename);
                String lastCMD = "";
                foreach (String line in lines)
                {
                    // Bare words must equal the whole untrimmed line, while '=>' may appear
                    // anywhere in it.
                    if (line.Contains("=>") || line == "SHO" || line == "ID" || line == "MET RMS" || line == "BRE" || line == "MET" || line == "STA A")
                    {
                        if (commands.Count > 0)
                        {
                            if (lastCMD.Length > 0)
                            {
                                try
                                {
                                    // Bare command words get their '=>' form, and the short forms
                                    // '=>DAT', '=>TIM', '=>TIM Q' and '=>TIM DST' become full
                                    // ones, so the tests below see one spelling. Only exact
                                    // matches are rewritten.
                                    if (lastCMD == "MET RMS") { lastCMD = "=>MET RMS"; }
                                    if (lastCMD == "ID") { lastCMD = "=>ID"; }
                                    if (lastCMD == "SHO") { lastCMD = "=>SHO"; }
                                    if (lastCMD == "BRE") { lastCMD = "=>BRE"; }
                                    if (lastCMD == "MET") { lastCMD = "=>MET"; }
                                    if (lastCMD == "STA A") { lastCMD = "=>STA A"; }
                                    if (lastCMD == "=>DAT") { lastCMD = "=>DATE"; }
                                    if (lastCMD == "=>TIM") { lastCMD = "=>TIME"; }
                                    if (lastCMD == "=>TIM Q") { lastCMD = "=>TIME Q"; }
                                    if (lastCMD == "=>TIM DST") { lastCMD = "=>TIME DST"; }

                                    // Dispatch is an ordered chain of Contains tests in which the
                                    // first match wins. More specific commands are either tested
                                    // earlier or excluded from a broader test by !Contains
                                    // clauses. For example, '=>MET DIF A' passes over the plain
                                    // MET and MET DIF branches and reaches its own empty branch.
                                    // Empty branches take a command and do nothing with it, as
                                    // does a command that matches no test. A new command must go
                                    // where no earlier, broader test can catch it.
                                    if (lastCMD.Contains("=>ID"))
                                        tempComm.ParseIDCommand(deviceType, commands);
                                    else if (lastCMD.Contains("=>VER"))
                                        tempComm.ParseVERCommand(deviceType, commands);
                                    else if (lastCMD.Contains("=>ETH"))
                                        tempComm.ParseETHCommand(deviceType, commands);
                                    else if (lastCMD.Contains("=>MAC"))
                                    { }
                                    else if (lastCMD.Contains("=>STA") && !lastCMD.Contains("STA A"))
                                    { }
                                    else if (lastCMD.Contains("=>STA A"))
                                        tempComm.ParseSTAACommand(deviceType, commands);
                                    else if (lastCMD.Contains("=>MET") && !lastCMD.Contains("MET DIF") && !lastCMD.Contains("=>MET B") && !lastCMD.Contains("=>MET BAT") && !lastCMD.Contains("=>MET D") && !lastCMD.Contains("=>MET M") && !lastCMD.Contains("=>MET DIF A") && !lastCMD.Contains("=>MET RMS") && !lastCMD.Contains("=>MET SEC") && !lastCMD.Contains("=>MET X") && !lastCMD.Contains("=>MET PMV"))
                                        tempComm.ParseMETCommand(deviceType, commands);
                                    else if (lastCMD.Contains("=>MET DIF") && !lastCMD.Contains("MET DIF A"))
                                        tempComm.ParseMETDIFCommand(deviceType, commands);
                                    else if (lastCMD.Contains("=>MET B") && !lastCMD.Contains("=>MET BAT"))
                                    { }
                                    else if (lastCMD.Contains("=>MET BAT"))
                                        tempComm.ParseMETBATCommand(deviceType, commands);
                                    else if (lastCMD.Contains("=>MET D") && !lastCMD.Contains("MET DIF") && !lastCMD.Contains("MET DIF A"))
                                    { }
                                    else if (lastCMD.Contains("=>MET M"))
                                        tempComm.ParseMETMCommand(deviceType, commands);
                                    else if (lastCMD.Contains("=>MET DIF A"))
                                    { }
                                    else if (lastCMD.Contains("=>MET RMS"))
                                        tempComm.ParseMETRMSCommand(deviceType, commands);
                                    else if (lastCMD.Contains("=>MET SEC"))
                                        tempComm.ParseMETSECCommand(deviceType, commands);
                                    else if (lastCMD.Contains("=>MET X"))
                                    { }
                                    else if (lastCMD.Contains("=>MET PMV"))
                                        tempComm.ParseMETPMVCommand(deviceType, commands);
                                    else if (lastCMD.Contains("=>COM 87L"))
                                        tempComm.ParseCOM87LCommand(deviceType, commands);
                                    else if (lastCMD.Contains("=>COM PTP"))
                                        tempComm.ParseCOMPTPCommand(deviceType, commands);
                                    else if (lastCMD.Contains("=>COM 1 L") || lastCMD.Contains("=>COM 2 L") || lastCMD.Contains("=>COM L"))
                                    { }
                                    else if (lastCMD.Contains("=>TIME") && !lastCMD.Contains("TIME Q") && !lastCMD.Contains("=>TIME DST"))
                                        tempComm.ParseTIMECommand(deviceType, commands);
                                    else if (lastCMD.Contains("=>DATE"))
                                        tempComm.ParseDATECommand(deviceType, commands);
                                    else if (lastCMD.Contains("=>TIME Q"))
                                        tempComm.ParseTIMEQCommand(deviceType, commands);
                                    else if (lastCMD.Contains("=>TIME DST"))
                                        tempComm.ParseTIMEDSTCommand(deviceType, commands);
                                    else if (lastCMD.Contains("=>SER 48"))
                                        tempComm.ParseSER48Command(deviceType, commands);
                                    else if (lastCMD.Contains("=>SHO") && !lastCMD.Contains("SHO G") && !lastCMD.Contains("SHO L") && !lastCMD.Contains("SHO T") && !lastCMD.Contains("SHO D") &&
                                        !lastCMD.Contains("SHO C") && !lastCMD.Contains("SHO A") && !lastCMD.Contains("SHO R") && !lastCMD.Contains("SHO 1"))
                                        tempComm.ParseSHOCommands(deviceType, commands);
                                    else if (lastCMD.Contains("=>SHO G"))
                                        tempComm.ParseSHOCommands(deviceType, commands);
                                    else if (lastCMD.Contains("=>SHO L"))
                                        tempComm.ParseSHOLCommand(deviceType, commands);
                                    else if (lastCMD.Contains("=>SHO D"))
                                        tempComm.ParseSHOCommands(deviceType, commands);
                                    else if (lastCMD.Contains("=>SHO C"))
                                        tempComm.ParseSHOCommands(deviceType, commands);
                                    else if (lastCMD.Contains("=>SHO A"))
                                        tempComm.ParseSHOACommand(deviceType, commands);
                                    else if (lastCMD.Contains("=>SHO R"))
                                        tempComm.ParseSHOCommands(deviceType, commands);
                                    else if (lastCMD.Contains("=>SHO 1"))
                                        tempComm.ParseSHOCommands(deviceType, commands);
                                    else if (lastCMD.Contains("=>BRE "))
                                        tempComm.ParseBRECommands(deviceType, commands);
                                    else if (lastCMD.Contains("=>TAR "))
                                        tempComm.ParseTARCommands(deviceType, commands);
                                    else if (lastCMD.Contains("=>CST"))
                                        tempComm.ParseCSTCommand(deviceType, commands);
                                    else if (lastCMD.Contains("=>CAS") || lastCMD.Contains("=>CBR"))
                                    { }
                                    else if (lastCMD.Contains("=>SUM"))
                                        tempComm.ParseSUMCommand(deviceType, commands);
                                    else if (lastCMD.Contains("=>TEC"))
                                        tempComm.ParseTECCommand(deviceType, commands);
                                }
                                catch(Exception e)
                                {
                                    // A failure in one parser is logged with the normalised
                                    // command and only that block is lost. Parsing continues with
                                    // the next block, and the device entry is still kept.
                                    MaintainLog.AddToLog("Exception encountered while attempting to parse " + lastCMD + " command: " + e.Message, activityFile);
                                }
                            }
                        }
                        // Reached for every marker line, whether or not a block was dispatched, so
                        // each block begins with its own marker line.
                        commands.Clear();
                        lastCMD = line;
                    }
                    // Every line, markers included, joins the current block.
                    commands.Add(line);
                }

                // Problems collected by the CommissioningInfo parsers are copied to the activity
                // file; null means there is nothing to copy.
                String[] errorLog = tempComm.GetErrorLog();
                if(errorLog != null)
                {
                    File.AppendAllLines(activityFile, errorLog);
                }

                // The two commissioning-settings CSVs are written only for daily logs. Here and in
                // the blocks below, the boolean passed is true only when the file does not exist
                // yet. RunAnalytics deletes these files first, so the first qualifying device in a
                // run gets true and later ones false.
                if (isDaily)
                {
                    // Both daily outputs receive the same selCommishSettings dictionary.
                    String settingFile = outputDirectory + "/DATA-DIODE-SEL-COMMISH-SETTINGS.CSV";
                    if (File.Exists(settingFile))
                    {
                        tempComm.OutputCommishSettings(false, settingFile, selCommishSettings);
                    }
                    else
                    {
                        tempComm.OutputCommishSettings(true, settingFile, selCommishSettings);
                    }

                    String settingCCtSettings = outputDirectory + "/DATA-DIODE-SEL-CCTN-COMMISH-SETTINGS.CSV";
                    if (File.Exists(settingCCtSettings))
                    {
                        tempComm.OutputCommishNoIPSettings(false, settingCCtSettings, selCommishSettings);
                    }
                    else
                    {
                        tempComm.OutputCommishNoIPSettings(true, settingCCtSettings, selCommishSettings);
                    }
                }

                // Each isUsed flag is set by the command parsers for data found in this log, and
                // only flagged sections are appended to their CSVs.
                if (tempComm.isUsed_BRK)
                {
                    String statsFile = outputDirectory + "/DATA-DIODE-SEL-BREAKER-STATS-FILE.CSV";
                    if (File.Exists(statsFile))
                    {
                        tempComm.OutputBreakerStats(false, statsFile, selBreakerStats);
                    }
                    else
                    {
                        tempComm.OutputBreakerStats(true, statsFile, selBreakerStats);
                    }
                }

                if (tempComm.isUsed_PRT)
                {
                    String physicalPortsFile = outputDirectory + "/DATA-DIODE-SEL-PHYSICAL-PORTS-FILE.CSV";
                    if (File.Exists(physicalPortsFile))
                    {
                        tempComm.OutputSELPortSettings(false, physicalPortsFile, selPortSettings);
                    }
                    else
                    {
                        tempComm.OutputSELPortSettings(true, physicalPortsFile, selPortSettings);
                    }
                }

                // isUsed_SET also gates the temperature CSV below, so both files are written for
                // the same devices.
                if (tempComm.isUsed_SET)
                {
                    String settingsFile = outputDirectory + "/DATA-DIODE-SEL-SETTINGS-FILE.CSV";
                    if (File.Exists(settingsFile))
                    {
                        tempComm.OutputGeneralSettings(false, settingsFile, selSettings);
                    }
                    else
                    {
                        tempComm.OutputGeneralSettings(true, settingsFile, selSettings);
                    }
                }
                
                if (tempComm.isUsed_SET)
                {
                    String selTempReading = outputDirectory + "/DATA-DIODE-TEMP-READINGS.CSV";
                    if (File.Exists(selTempReading))
                    {
                        tempComm.OutputTemps(false, selTempReading, selTemps);
                    }
                    else
                    {
                        tempComm.OutputTemps(true, selTempReading, selTemps);
                    }
                }

                if (tempComm.isUsed_TAR)
                {
                    String selTargetsFile = outputDirectory + "/DATA-DIODE-SEL-TARGETS-FILE.CSV";
                    if (File.Exists(selTargetsFile))
                    {
                        tempComm.OutputTargets(false, selTargetsFile, selTargets);
                    }
                    else
                    {
                        tempComm.OutputTargets(true, selTargetsFile, selTargets);
                    }
                }

                if (tempComm.isUsed_FMM)
                {
                    String feederMinMaxFile = outputDirectory + "/DATA-DIODE-FEEDER-PHASE-MAX-MIN.CSV";
                    if (File.Exists(feederMinMaxFile))
                    {
                        // This output method takes the file name before the boolean, unlike the
                        // other output calls here.
                        tempComm.FeederMaxMetering_ToString(feederMinMaxFile, false, selMinMax);
                    }
                    else
                    {
                        tempComm.FeederMaxMetering_ToString(feederMinMaxFile, true, selMinMax);
                    }
                }
                
                // FindIndex returns the first entry with this key, which may be a periodic one. A
                // daily log replaces it only when its CPU time is strictly later: an existing
                // entry at T is replaced by a new one at T+60 s, while a new one at T or earlier
                // is dropped. The CSV rows above were appended either way.
                int devIndex = selDevices.FindIndex(x => x.GetPrimaryKey() == primaryKey);
                if(devIndex != -1)
                {
                    if (!tempComm.isPeriodic)
                    {
                        String originalDate = selDevices[devIndex].GetDate();
                        String originalTime = selDevices[devIndex].GetTime();
                        long origUnixtime = TimeConversions.GetUNIXTime(originalDate + " " + originalTime);

                        long newUnixtime = TimeConversions.GetUNIXTime(commishCPUDate + " " + commishCPUTime);
                        if(newUnixtime > origUnixtime)
                        {
                            // The replaced entry leaves selDevices and so is missing from all
                            // end-of-run reports.
                            selDevices[devIndex] = tempComm;
                        }
                    }
                    else
                    {
                        // Periodic logs are appended even when the key exists, so every periodic
                        // capture appears in the end-of-run reports.
                        selDevices.Add(tempComm);
                    }
                }
                else
                {
                    selDevices.Add(tempComm);
                }
            }
        }

        /// <summary>
        /// Decodes a binary periodic log made of records. Each record has a nine-byte header that
        /// starts with a two-byte command code (high byte first) and ends with the payload length,
        /// followed by that many payload bytes. Each payload goes to the PeriodicGEData setter
        /// chosen by its code, together with the current source index and, for setters shared by
        /// several codes, a variant number from 1 to 4. Parsing stops at an unknown code or at the
        /// third record with code 1.
        /// </summary>
        private void PeriodicGEParser(String filename, String deviceName, String substationName, String cpuDate, String cpuTime)
        {
            //need to convert date, time
            String periodicDate = TimeConversions.ConvertCOMNAMEDate(cpuDate, 1);
            // The CPU date and time come from the first two file-name fields, converted with mode
            // 1 as for commissioning logs.
            String periodicTime = TimeConversions.ConvertCOMNAMETime(cpuTime);

            PeriodicGEData tempGEData = new PeriodicGEData(periodicDate, periodicTime, substationName, deviceName);

            // The whole file is held in memory. A record whose header runs past the end makes the
            // indexing throw, which ends this file in the per-file catch of RunAnalytics before
            // the object is added to geDevices.
            byte[] allbytes = File.ReadAllBytes(filename);
            Boolean firstPass = false;
            int startIndex = 0;
            int currentSource = 0;
            // Visits every index but acts only where a record starts. startIndex jumps from record
            // to record, starting at 0.
            for (int i = 0; i < allbytes.Length; i++)
            {
                if (i == startIndex)
                {
                    // The two bytes are swapped before BitConverter, which yields a big-endian
                    // reading on a little-endian host: bytes 00 05 give code 5.
                    UInt16 command = BitConverter.ToUInt16(new byte[2] { allbytes[i + 1], allbytes[i] }, 0);
                    int lastByte = allbytes[i + 6];
                    int terminalSource = allbytes[i + 7];
                    int commandDataLength = allbytes[i + 8];

                    // Skip and Take return fewer bytes instead of throwing when the payload is cut
                    // short by the end of the file.
                    byte[] content = allbytes.Skip(i + 9).Take(commandDataLength).ToArray();

                    // Code 1 marks a new source. The first keeps source 0, the next moves to 1,
                    // and a further one stops parsing, so the setters never see a source above 1.
                    if (command == 1)
                    {
                        if (firstPass)
                        {
                            currentSource++;
                        }
                        if (currentSource > 1)
                        {
                            break;
                        }
                        tempGEData.SetCommand1Vars(content, currentSource);
                        firstPass = true;
                    }
                    else if (command == 2)
                    {
                        // Codes 2, 10, 11 and 12 share SetCommand2Vars with variants 1 to 4. Codes
                        // 3/13/14/15, 4/19/20/21 and 7/16/17/18 are grouped the same way for their
                        // setters.
                        tempGEData.SetCommand2Vars(content, currentSource, 1);
                    }
                    else if (command == 3)
                    {
                        tempGEData.SetCommand3Vars(content, currentSource, 1);
                    }
                    else if (command == 4)
                    {
                        tempGEData.SetCommand4Vars(content, currentSource, 1);
                    }
                    else if (command == 5)
                    {
                        tempGEData.SetCommand5Vars(content, currentSource);
                    }
                    else if (command == 6)
                    {
                        tempGEData.SetCommand6Vars(content, currentSource);
                    }
                    else if (command == 7)
                    {
                        tempGEData.SetCommand7Vars(content, currentSource, 1);
                    }
                    else if (command == 9)
                    {
                        tempGEData.SetCommand9Vars(content, currentSource);
                    }
                    else if (command == 10)
                    {
                        tempGEData.SetCommand2Vars(content, currentSource, 2);
                    }
                    else if (command == 11)
                    {
                        tempGEData.SetCommand2Vars(content, currentSource, 3);
                    }
                    else if (command == 12)
                    {
                        tempGEData.SetCommand2Vars(content, currentSource, 4);
                    }
                    else if (command == 13)
                    {
                        tempGEData.SetCommand3Vars(content, currentSource, 2);
                    }
                    else if (command == 14)
                    {
                        tempGEData.SetCommand3Vars(content, currentSource, 3);
                    }
                    else if (command == 15)
                    {
                        tempGEData.SetCommand3Vars(content, currentSource, 4);
                    }
                    else if (command == 16)
                    {
                        tempGEData.SetCommand7Vars(content, currentSource, 2);
                    }
                    else if (command == 17)
                    {
                        tempGEData.SetCommand7Vars(content, currentSource, 3);
                    }
                    else if (command == 18)
                    {
                        tempGEData.SetCommand7Vars(content, currentSource, 4);
                    }
                    else if (command == 19)
                    {
                        tempGEData.SetCommand4Vars(content, currentSource, 2);
                    }
                    else if (command == 20)
                    {
                        tempGEData.SetCommand4Vars(content, currentSource, 3);
                    }
                    else if (command == 21)
                    {
                        tempGEData.SetCommand4Vars(content, currentSource, 4);
                    }
                    else
                    {
                        // Any other code, including 0 and 8, is treated as the end of usable data,
                        // and what has been decoded so far is kept.
                        break;
                    }

                    // The next record starts after the nine header bytes and the payload. A record
                    // at 0 with length 4 has its payload at bytes 9 to 12, and the next record
                    // starts at 13.
                    startIndex = i + 8 + commandDataLength + 1;
                }
            }

            // Decoding problems collected by the setters go to the activity file before the object
            // is kept.
            String[] errorLog = tempGEData.GetErrorLog();
            if (errorLog != null)
            {
                File.AppendAllLines(activityFile, errorLog);
            }

            geDevices.Add(tempGEData);
        }

        /// <summary>
        /// Parses a 61850_Nodes log through PeriodicABBData. It appends the log's settings, LED,
        /// channel-status and breaker/switch sections to their CSVs when they have entries. The
        /// object is also kept in abbDevices for the measurement tables written at the end of
        /// RunAnalytics.
        /// </summary>
        private void PeriodicABBLog(String filename, String deviceName, String substationName, String cpuDate, String cpuTime)
        {
            //need to convert date, time
            String commishCPUDate = TimeConversions.ConvertCOMNAMEDate(cpuDate, 1);
            // The CPU date and time are converted from the first two file-name fields with mode 1,
            // as in the other device parsers.
            String commishCPUTime = TimeConversions.ConvertCOMNAMETime(cpuTime);

            PeriodicABBData tempABBData = new PeriodicABBData(commishCPUDate, commishCPUTime, substationName, deviceName, filename, activityFile);
            tempABBData.ParseABBLog();
            // The object is added before the outputs run, so an exception in an output call still
            // leaves it in place for the end-of-run tables.
            abbDevices.Add(tempABBData);

            // Each section is written only when it has entries. The boolean is true only when its
            // CSV does not exist yet, which RunAnalytics arranges for the run's first writer by
            // deleting these files.
            if (tempABBData.GetSettingsCount() > 0)
            {
                String settingFile = outputDirectory + "/DATA-DIODE-ABB-COMMISSIONING-SETTINGS.CSV";
                if (File.Exists(settingFile))
                {
                    tempABBData.OutputSettings(settingFile, false, abbCommishSettings);
                }
                else
                {
                    tempABBData.OutputSettings(settingFile, true, abbCommishSettings);
                }
            }
            if (tempABBData.GetLEDCount() > 0)
            {
                String ledFile = outputDirectory + "/DATA-DIODE-ABB-LED-STATUS.CSV";
                if (File.Exists(ledFile))
                {
                    tempABBData.OutputLEDStatus(ledFile, false, abbLEDStatus);
                }
                else
                {
                    tempABBData.OutputLEDStatus(ledFile, true, abbLEDStatus);
                }
            }
            if (tempABBData.GetChannelStatusCount() > 0)
            {
                String channelFile = outputDirectory + "/DATA-DIODE-ABB-CHANNEL-STATUS.CSV";
                if (File.Exists(channelFile))
                {
                    tempABBData.OutputChannelStatus(channelFile, false, abbChannelStatus);
                }
                else
                {
                    tempABBData.OutputChannelStatus(channelFile, true, abbChannelStatus);
                }
            }
            if (tempABBData.GetBreakerStatusCount() > 0)
            {
                String breakerFile = outputDirectory + "/DATA-DIODE-ABB-BREAKER-AND-SWITCH-STATUS.CSV";
                if (File.Exists(breakerFile))
                {
                    tempABBData.OutputBreakerSwitchStatus(breakerFile, false, abbBreakerStatus);
                }
                else
                {
                    tempABBData.OutputBreakerSwitchStatus(breakerFile, true, abbBreakerStatus);
                }
            }
        }

        /// <summary>
        /// Follows the flow of PeriodicABBLog for MiCOM_Nodes logs. It parses the log, keeps it in
        /// micomDevices for the measurement tables, and appends the commissioning, LED, alarm and
        /// circuit-breaker sections that the Determine checks report as present.
        /// </summary>
        private void PeriodicMiCOMLog(String filename, String deviceName, String substationName, String cpuDate, String cpuTime)
        {
            //need to convert date, time
            String commishCPUDate = TimeConversions.ConvertCOMNAMEDate(cpuDate, 1);
            String commishCPUTime = TimeConversions.ConvertCOMNAMETime(cpuTime);

            PeriodicMiCOMData tempMiCOMData = new PeriodicMiCOMData(commishCPUDate, commishCPUTime, substationName, deviceName, filename, activityFile);
            tempMiCOMData.ParseLog();
            // Kept before the section outputs, so a failing output does not remove it from the
            // end-of-run tables.
            micomDevices.Add(tempMiCOMData);

            // Unlike the count checks in PeriodicABBLog, presence here is decided by the Determine
            // methods of the parsed object.
            if (tempMiCOMData.DetermineCommissioningTable())
            {
                String settingFile = outputDirectory + "/DATA-DIODE-MICOM-COMMISSIONING-SETTINGS.CSV";
                if (File.Exists(settingFile))
                {
                    tempMiCOMData.GetCommissioningSettings(settingFile, false, micomCommishSettings);
                }
                else
                {
                    tempMiCOMData.GetCommissioningSettings(settingFile, true, micomCommishSettings);
                }
            }
            if (tempMiCOMData.DetermineLEDTable())
            {
                String ledFile = outputDirectory + "/DATA-DIODE-MICOM-LED-STATUS.CSV";
                if (File.Exists(ledFile))
                {
                    tempMiCOMData.GetLEDSettings(ledFile, false, micomLEDStatus);
                }
                else
                {
                    tempMiCOMData.GetLEDSettings(ledFile, true, micomLEDStatus);
                }
            }
            if (tempMiCOMData.DetermineAlarmTable())
            {
                String alarmFile = outputDirectory + "/DATA-DIODE-MICOM-ALARM-STATUS.CSV";
                if (File.Exists(alarmFile))
                {
                    tempMiCOMData.GetAlarmSettings(alarmFile, false, micomAlarmStatus);
                }
                else
                {
                    tempMiCOMData.GetAlarmSettings(alarmFile, true, micomAlarmStatus);
                }
            }
            if (tempMiCOMData.DetermineCircuitBreakerTable())
            {
                String breakerFile = outputDirectory + "/DATA-DIODE-MICOM-BREAKER-STATUS.CSV";
                if (File.Exists(breakerFile))
                {
                    tempMiCOMData.GetCircuitBreakerSettings(breakerFile, false, micomBreakerStatus);
                }
                else
                {
                    tempMiCOMData.GetCircuitBreakerSettings(breakerFile, true, micomBreakerStatus);
                }
            }


        }

        /// <summary>
        /// Parses an HDR event file through HDR_Settings and appends its general, channel and event
        /// settings to their CSVs when they have entries. The parameters take substation before
        /// device, unlike the sibling parsers, and EvaluateEventFile passes fields 3 and 4 in that
        /// order.
        /// </summary>
        private void ParseABBHDRSettings(String filename, String substationName, String deviceName, String cpuDate, String cpuTime)
        {
            //need to convert date, time
            String commishCPUDate = TimeConversions.ConvertCOMNAMEDate(cpuDate, 1);
            String commishCPUTime = TimeConversions.ConvertCOMNAMETime(cpuTime);
            
            HDR_Settings tempHDR = new HDR_Settings(commishCPUDate, commishCPUTime, substationName, deviceName, filename);
            tempHDR.ParseHDRFile();

            // All three outputs follow the same rule: skipped when empty, and told whether their
            // file is new.
            if (tempHDR.GetGeneralSettingsCount() > 0)
            {
                String settingFile = outputDirectory + "/DATA-DIODE-ABB-GENERAL-SETTINGS.CSV";
                if (File.Exists(settingFile))
                {
                    tempHDR.OutputGeneralSettings(settingFile, false, abbSettings);
                }
                else
                {
                    tempHDR.OutputGeneralSettings(settingFile, true, abbSettings);
                }
            }
            if (tempHDR.GetChannelSettingsCount() > 0)
            {
                String channelFile = outputDirectory + "/DATA-DIODE-ABB-CHANNEL-SETTINGS.CSV";
                if (File.Exists(channelFile))
                {
                    tempHDR.OutputChannelSettings(channelFile, false, abbChannelSettings);
                }
                else
                {
                    tempHDR.OutputChannelSettings(channelFile, true, abbChannelSettings);
                }
            }
            if (tempHDR.GetEventSettingsCount() > 0)
            {
                String eventFile = outputDirectory + "/DATA-DIODE-ABB-EVENT-SETTINGS.CSV";
                if (File.Exists(eventFile))
                {
                    tempHDR.OutputEvents(eventFile, false, abbEvents);
                }
                else
                {
                    tempHDR.OutputEvents(eventFile, true, abbEvents);
                }
            }
        }

        /// <summary>
        /// Parses an SNMP_Manager log and appends its general and port settings to the two SNMP
        /// CSVs when present. The object is not kept afterwards, so nothing from it reaches the
        /// end-of-run reports.
        /// </summary>
        private void ParseSNMPLog(String filename, String deviceName, String substationName, String cpuDate, String cpuTime)
        {
            //need to convert date, time
            String commishCPUDate = TimeConversions.ConvertCOMNAMEDate(cpuDate, 1);
            String commishCPUTime = TimeConversions.ConvertCOMNAMETime(cpuTime);

            Periodic_SNMPData tempSNMPData = new Periodic_SNMPData(commishCPUDate, commishCPUTime, substationName, deviceName, filename, activityFile);
            tempSNMPData.ParseSNMPLog();

            if (tempSNMPData.GetGenericSettingsCount() > 0)
            {
                String settingFile = outputDirectory + "/DATA-DIODE-SNMP-GENERAL-SETTINGS.CSV";
                if (File.Exists(settingFile))
                {
                    tempSNMPData.OutputGeneralSettings(settingFile, false, snmpGeneralSettings);
                }
                else
                {
                    tempSNMPData.OutputGeneralSettings(settingFile, true, snmpGeneralSettings);
                }
            }
            if (tempSNMPData.GetPortSettingsCount() > 0)
            {
                String channelFile = outputDirectory + "/DATA-DIODE-SNMP-PORT-SETTINGS.CSV";
                if (File.Exists(channelFile))
                {
                    tempSNMPData.OutputPortSettings(channelFile, false, snmpPortSettings);
                }
                else
                {
                    tempSNMPData.OutputPortSettings(channelFile, true, snmpPortSettings);
                }
            }
        }

        /// <summary>
        /// Parses a SysLogServer file for a substation; the file name supplies no device for it.
        /// The date is converted with mode 2 of ConvertCOMNAMEDate, whereas every other parser here
        /// passes mode 1. The parsed object is kept, and its alarms are written in RunAnalytics.
        /// </summary>
        private void ParseSyslogLog(String filename, String substationName, String cpuDate, String cpuTime)
        {
            //need to convert date, time
            String commishCPUDate = TimeConversions.ConvertCOMNAMEDate(cpuDate, 2);
            String commishCPUTime = TimeConversions.ConvertCOMNAMETime(cpuTime);

            SyslogParser tempSyslog = new SyslogParser(substationName, commishCPUDate, commishCPUTime, filename);
            tempSyslog.ParseLog();

            syslogMessages.Add(tempSyslog);
        }

        /// <summary>
        /// Counts files per station+device key. The first file seen for a key fixes the date and
        /// time stored with it; later files only raise the count. The stored time is therefore that
        /// of the first such file in Directory.GetFiles order, which is not guaranteed to be
        /// sorted.
        /// </summary>
        private void AddToFileCounts(String stationName, String deviceName, String date, String time)
        {
            //need to convert date, time
            String convDate = TimeConversions.ConvertCOMNAMEDate(date, 1);
            String convTime = TimeConversions.ConvertCOMNAMETime(time);
            
            // Station then device, the reverse order of the selDevices key.
            String currentKey = stationName + deviceName;
            // Linear search over all counted devices for each file.
            int numExists = deviceFileCounts.FindIndex(x => x.GetKey() == currentKey);
            if (numExists == -1)
            {
                deviceFileCounts.Add(new DeviceCounts(stationName, deviceName, convDate, convTime, 1));
            }
            else
            {
                deviceFileCounts[numExists].IncrementCount();
            }
        }

        /// <summary>
        /// Routes one file from the log directory by its name. A COMNAME name is tested first on
        /// field 4 (HealthLog, SysLogServer) and then on field 5 for the device log kinds. Each
        /// device kind is counted, logged, and passed to its parser with station from field 3,
        /// device from field 4, and CPU date and time from fields 0 and 1. COMNAME names that match
        /// no kind are skipped without a log entry.
        /// </summary>
        private void EvaluateLogFile(String file)
        {
            String fullFileName = Path.GetFileName(file);
            // Cuts at the last '.'. A name without one gives -1, so Substring throws, and
            // RunAnalytics logs the file as failed.
            String fileNameNoExtension = fullFileName.Substring(0, fullFileName.LastIndexOf('.'));
            if (IsCOMNAME(fileNameNoExtension))
            {
                // Field use: 0 and 1 hold CPU date and time, 2 selects the health-log variant, 3
                // the station, 4 the device (or the log kind for health and syslog files), and 5
                // the log kind for device files.
                String[] comnameSplit = fileNameNoExtension.Split(',');

                // Field 4 is tested before field 5, so a health or syslog file is never taken for
                // a device log, whatever its field 5 holds.
                if (comnameSplit[4] == "HealthLog")
                {
                    MaintainLog.AddToLog("Evaluating " + fullFileName, activityFile);
                    // a 't' in the third field means CFC11 New
                    if (comnameSplit[2].Contains('t'))
                    {
                        // Contains('t') is case-sensitive, so a field 2 with only an upper-case
                        // 'T' goes to WavewinHealthLogParser.
                        CFCHealthLogParser(file);
                    }
                    else // using CFC11 Pre
                    {
                        WavewinHealthLogParser(file);
                    }
                }

                else if (comnameSplit[4] == "SysLogServer")
                {
                    MaintainLog.AddToLog("Evaluating " + fullFileName, activityFile);
                    // Syslog files pass only substation, date and time.
                    ParseSyslogLog(file, comnameSplit[3], comnameSplit[0], comnameSplit[1]);
                }

                else if (comnameSplit[5] == "CommissioningLog")
                {
                    // Counted before parsing, so a file whose parser then throws is still counted.
                    AddToFileCounts(comnameSplit[3], comnameSplit[4], comnameSplit[0], comnameSplit[1]);

                    MaintainLog.AddToLog("Evaluating " + fullFileName, activityFile);
                    // true marks a daily log: it writes the commissioning settings and may replace
                    // an older entry for the same device.
                    ParseCommissioningLogs(file, comnameSplit[4], comnameSplit[3], comnameSplit[0], comnameSplit[1], true);
                }
                else if (comnameSplit[5] == "PeriodicSELLog")
                {
                    AddToFileCounts(comnameSplit[3], comnameSplit[4], comnameSplit[0], comnameSplit[1]);

                    MaintainLog.AddToLog("Evaluating " + fullFileName, activityFile);
                    // false marks a periodic log: it is appended to selDevices as an extra entry.
                    ParseCommissioningLogs(file, comnameSplit[4], comnameSplit[3], comnameSplit[0], comnameSplit[1], false);
                }
                else if (comnameSplit[5] == "PeriodicGELog")
                {
                    AddToFileCounts(comnameSplit[3], comnameSplit[4], comnameSplit[0], comnameSplit[1]);

                    MaintainLog.AddToLog("Evaluating " + fullFileName, activityFile);
                    PeriodicGEParser(file, comnameSplit[4], comnameSplit[3], comnameSplit[0], comnameSplit[1]);
                }
                else if (comnameSplit[5] == "61850_Nodes")
                {
                    AddToFileCounts(comnameSplit[3], comnameSplit[4], comnameSplit[0], comnameSplit[1]);

                    MaintainLog.AddToLog("Evaluating " + fullFileName, activityFile);
                    PeriodicABBLog(file, comnameSplit[4], comnameSplit[3], comnameSplit[0], comnameSplit[1]);
                }
                else if (comnameSplit[5] == "MiCOM_Nodes")
                {
                    AddToFileCounts(comnameSplit[3], comnameSplit[4], comnameSplit[0], comnameSplit[1]);

                    MaintainLog.AddToLog("Evaluating " + fullFileName, activityFile);
                    PeriodicMiCOMLog(file, comnameSplit[4], comnameSplit[3], comnameSplit[0], comnameSplit[1]);
                }
                else if (comnameSplit[5] == "SNMP_Manager")
                {
                    AddToFileCounts(comnameSplit[3], comnameSplit[4], comnameSplit[0], comnameSplit[1]);

                    MaintainLog.AddToLog("Evaluating " + fullFileName, activityFile);
                    ParseSNMPLog(file, comnameSplit[4], comnameSplit[3], comnameSplit[0], comnameSplit[1]);
                }
                
            }
            else
            {
                // The test runs on the whole path upper-cased, so a directory name containing
                // WAVEWIN also qualifies. Wavewin_Config_Parser writes its own output into
                // outputDirectory. The message below is logged for every non-COMNAME file, this
                // one included.
                if (file.ToUpper().Contains("WAVEWIN"))
                {
                    Wavewin_Config_Parser wp = new Wavewin_Config_Parser(file);
                    wp.ParseFile();
                    wp.CreateOuputFile(outputDirectory);
                }
                MaintainLog.AddToLog("This file is not in the COMNAME format and will not be evaluated. Filename: " + fullFileName, activityFile);
            }
        }

        /// <summary>
        /// Routes one file from the event directory. DIG files go to DIGParser, and HDR files go to
        /// ParseABBHDRSettings when the device field holds one of four tokens. Anything else,
        /// including non-COMNAME names, is skipped without logging.
        /// </summary>
        private void EvaluateEventFile(String file)
        {
            String fullFileName = Path.GetFileName(file);
            String fileNameNoExtension = fullFileName.Substring(0, fullFileName.LastIndexOf('.'));
            if (IsCOMNAME(fileNameNoExtension))
            {
                String[] comnameSplit = fileNameNoExtension.Split(',');
                // The extension is taken from the full path after its last '.' and upper-cased, so
                // '.dig' and '.DIG' both match.
                String fileExtension = file.Substring(file.LastIndexOf('.') + 1, (file.Length - (file.LastIndexOf('.') + 1)));
                fileExtension = fileExtension.ToUpper();

                if (fileExtension == "DIG")
                {
                    // DIGParser catches its own exceptions, so a bad DIG file is logged there
                    // rather than by RunAnalytics.
                    DIGParser(file, fileNameNoExtension, fullFileName);
                }
                else if (fileExtension == "HDR")
                {
                    // Device field 4 must contain REC, RED, RET or REB anywhere in it; other HDR
                    // files are skipped.
                    if (comnameSplit[4].Contains("REC") || comnameSplit[4].Contains("RED") || comnameSplit[4].Contains("RET") || comnameSplit[4].Contains("REB"))
                    {
                        ParseABBHDRSettings(file, comnameSplit[3], comnameSplit[4], comnameSplit[0], comnameSplit[1]);
                    }
                }
            }
        }

        /// <summary>
        /// Used before any parser runs, so that writers which append only when a file exists start
        /// this run with no file.
        /// </summary>
        private void DeleteLeftOverFiles(String filename)
        {
            if (File.Exists(filename))
            {
                File.Delete(filename);
            }
        }

        /// <summary>
        /// Runs one whole pass: optional SQL preload, memory load, removal of the append-style
        /// CSVs, evaluation of every log file and then every event file, and writing of the report
        /// files. The writing sits in a finally block, so it happens from whatever was collected
        /// even after a directory error. Most report sections have their own catch, so one failing
        /// report does not stop the ones after it.
        /// </summary>
        public void RunAnalytics()
        {
            // The INI is looked for in the process's current working directory.
            if (File.Exists(Directory.GetCurrentDirectory() + "/WA_SQL_Settings.INI"))
            {
                try
                {
                    // The queries run in order. If one throws, dictionaries already assigned keep
                    // their results and the rest stay empty, and the run continues.
                    SQLQueries q = new SQLQueries();
                    q.GetConnectionString();

                    selCommishSettings = q.GetSELCommishSettings();
                    selPortSettings = q.GetSELPortSettings();
                    selBreakerStats = q.GetSELBreakerStats();
                    selSettings = q.GetSELSettingsQuery();
                    selTargets = q.GetSELTargetsQuery();
                    selMinMax = q.GetSELMinMaxQuery();
                    selTemps = q.GetSELTempsQuery();

                    abbCommishSettings = q.GetABBCommishSettings();
                    abbLEDStatus = q.GetABBLEDStatus();
                    abbChannelStatus = q.GetABBChannelStatus();
                    abbBreakerStatus = q.GetABBBreakerStatus();
                    abbFaultSummary = q.GetABBFaultSummaryDateTime();
                    abbFaultLocation = q.GetABBFaultLocationDateTime();
                    abbSettings = q.GetABBGeneralSettings();
                    abbChannelSettings = q.GetABBChannelSettings();
                    abbEvents = q.GetABBEventSettings();

                    snmpGeneralSettings = q.GetSNMPGeneralSettings();
                    snmpPortSettings = q.GetSNMPPortSettings();

                    micomLEDStatus = q.GetMICOMLEDSettings();
                    micomAlarmStatus = q.GetMICOMAlarmSettings();
                    micomCommishSettings = q.GetMICOMCommishSettings();
                    micomBreakerStatus = q.GetMICOMBreakerSettings();
                }
                catch (Exception e)
                {
                    MaintainLog.AddToLog("Exception detected while reading from SQL: " + e.Message + "\r\n", activityFile);
                }
            }


            //need to see if a memory file exists, this dictionary keeps the last time read per device when parsing .dig files
            String memoryFile = outputDirectory + "/WA_Memory.txt";
            // Each line is 'key,value'. A duplicate key makes Add throw, and a value Double.Parse
            // cannot read makes Parse throw. Both happen outside any try, so RunAnalytics ends
            // before any file is read.
            if (File.Exists(memoryFile))
            {
                foreach (String str in File.ReadAllLines(memoryFile))
                {
                    var lastMemory = str.Split(',');
                    deviceMemory.Add(lastMemory[0], Double.Parse(lastMemory[1]));
                }
            }

            // These CSVs are appended to by the per-file parsers, which start a file only when it
            // is absent. Deleting them here keeps rows from an earlier run out of this one.
            // Reports written whole at the end are deleted where they are written.
            DeleteLeftOverFiles(outputDirectory + "/DATA-DIODE-SER-SUMMARY-FILE.CSV");
            DeleteLeftOverFiles(outputDirectory + "/DATA-DIODE-SEL-COMMISH-SETTINGS.CSV");
            DeleteLeftOverFiles(outputDirectory + "/DATA-DIODE-SEL-CCTN-COMMISH-SETTINGS.CSV");
            DeleteLeftOverFiles(outputDirectory + "/DATA-DIODE-SEL-PHYSICAL-PORTS-FILE.CSV");
            DeleteLeftOverFiles(outputDirectory + "/DATA-DIODE-SEL-BREAKER-STATS-FILE.CSV");
            DeleteLeftOverFiles(outputDirectory + "/DATA-DIODE-SEL-SETTINGS-FILE.CSV");
            DeleteLeftOverFiles(outputDirectory + "/DATA-DIODE-SEL-TARGETS-FILE.CSV");
            DeleteLeftOverFiles(outputDirectory + "/DATA-DIODE-FEEDER-PHASE-MAX-MIN.CSV");
            DeleteLeftOverFiles(outputDirectory + "/DATA-DIODE-TEMP-READINGS.CSV");
            DeleteLeftOverFiles(outputDirectory + "/DATA-DIODE-ABB-COMMISSIONING-SETTINGS.CSV");
            DeleteLeftOverFiles(outputDirectory + "/DATA-DIODE-ABB-LED-STATUS.CSV");
            DeleteLeftOverFiles(outputDirectory + "/DATA-DIODE-ABB-CHANNEL-STATUS.CSV");
            DeleteLeftOverFiles(outputDirectory + "/DATA-DIODE-ABB-BREAKER-AND-SWITCH-STATUS.CSV");
            DeleteLeftOverFiles(outputDirectory + "/DATA-DIODE-ABB-GENERAL-SETTINGS.CSV");
            DeleteLeftOverFiles(outputDirectory + "/DATA-DIODE-ABB-CHANNEL-SETTINGS.CSV");
            DeleteLeftOverFiles(outputDirectory + "/DATA-DIODE-ABB-EVENT-SETTINGS.CSV");
            DeleteLeftOverFiles(outputDirectory + "/DATA-DIODE-SNMP-GENERAL-SETTINGS.CSV");
            DeleteLeftOverFiles(outputDirectory + "/DATA-DIODE-SNMP-PORT-SETTINGS.CSV");
            DeleteLeftOverFiles(outputDirectory + "/DATA-DIODE-MICOM-COMMISSIONING-SETTINGS.CSV");
            DeleteLeftOverFiles(outputDirectory + "/DATA-DIODE-MICOM-LED-STATUS.CSV");
            DeleteLeftOverFiles(outputDirectory + "/DATA-DIODE-MICOM-ALARM-STATUS.CSV");
            DeleteLeftOverFiles(outputDirectory + "/DATA-DIODE-MICOM-BREAKER-STATUS.CSV");

            // The outer try catches failures of Directory.GetFiles itself, such as a directory
            // that does not exist. If the log directory fails, the event directory is not read
            // either.
            try
            {
                foreach (String file in Directory.GetFiles(logDirectory))
                {
                    try
                    {
                        EvaluateLogFile(file);
                    }
                    catch(Exception e)
                    {
                        // Logged with the full path, and processing continues with the next file.
                        MaintainLog.AddToLog(e.Message + " while parsing: " + file + "\r\n", activityFile);
                    }
                }

                // Event files run after all log files. DIG files share deviceMemory and
                // primaryKeys across every file of the run, in GetFiles order.
                foreach (String file in Directory.GetFiles(eventDirectory))
                {
                    try
                    {
                        EvaluateEventFile(file);
                    }
                    catch(Exception e)
                    {
                        MaintainLog.AddToLog(e.Message + " while parsing: " + file + "\r\n", activityFile);
                    }
                }
            }
            catch(Exception e)
            {
                // Reached only when listing a directory fails. The finally block still writes
                // reports from what was gathered.
                MaintainLog.AddToLog("Exception detected program will stop running: " + e.Message + "\r\n", activityFile);
            }
            finally
            {
                // The health report is rebuilt from scratch each run from the rows both health
                // parsers collected.
                if (deviceHealth.Count > 0)
                {
                    try
                    {
                        String headingHealth = "STATION_NAME";
                        headingHealth += ",DEVICE_NAME";
                        headingHealth += ",CONNECTION_DATE";
                        headingHealth += ",CONNECTION_TIME";
                        headingHealth += ",CONNECTION_DURATION_(SECONDS)";
                        headingHealth += ",CONNECTION_STATUS";
                        headingHealth += ",CONNECTION_PASS_FAIL";

                        String filenameHealth = outputDirectory + "/DATA-DIODE-HEALTH-FILE.CSV";
                        if (File.Exists(filenameHealth))
                        {
                            File.Delete(filenameHealth);
                        }
                        // CreateLog is called before the StreamWriter, which itself creates or
                        // truncates the file.
                        MaintainLog.CreateLog(filenameHealth);

                        using (TextWriter productFile = new StreamWriter(filenameHealth))
                        {
                            productFile.WriteLine(headingHealth);
                            foreach (String line in deviceHealth)
                            {
                                productFile.WriteLine(line);
                            }
                        }

                    }
                    catch (Exception e)
                    {
                        MaintainLog.AddToLog("Exception detected while creating health analytics file, program will stop running: " + e.Message + "\r\n", activityFile);
                    }
                }

                // Relay reports: a first pass sets each flag if any device needs it, and a report
                // file is created only when its flag is set, so its writer stays null otherwise.
                if (selDevices.Count > 0)
                {
                    try
                    {
                        // The flags are combined over every entry in selDevices, periodic
                        // duplicates included.
                        Boolean isUsed_COM87L = false;
                        Boolean isUsed_METER = false;
                        Boolean isUsed_FAULTSUM = false;
                        Boolean isUsed_TRANS = false;
                        Boolean isUsed_BMT = false;
                        Boolean isUsed_BMD = false;
                        Boolean isUsed_BVM = false;
                        foreach (CommissioningInfo tempInfo in selDevices)
                        {
                            if (tempInfo.isUsed_COM)
                            {
                                isUsed_COM87L = true;
                            }
                            if (tempInfo.isUsed_MET)
                            {
                                isUsed_METER = true;
                            }
                            if (tempInfo.isUsed_FSR)
                            {
                                isUsed_FAULTSUM = true;
                            }
                            if (tempInfo.isUsed_TMP)
                            {
                                isUsed_TRANS = true;
                            }
                            if (tempInfo.isUsed_BMT)
                            {
                                isUsed_BMT = true;
                            }
                            if (tempInfo.isUsed_BMD)
                            {
                                isUsed_BMD = true;
                            }
                            if (tempInfo.isUsed_BVM)
                            {
                                isUsed_BVM = true;
                            }
                        }

                        // COM87L report columns. Each row comes from COM87L_ToString, so its field
                        // order must match this heading.
                        String heading_COM87L = "CPU_DATE";
                        heading_COM87L += ",CPU_TIME";
                        heading_COM87L += ",RELAY_DATE";
                        heading_COM87L += ",RELAY_TIME";
                        heading_COM87L += ",SUBSTATION_NAME";
                        heading_COM87L += ",FIELD_DEVICE_DESIGNATION";
                        heading_COM87L += ",Protocol_Channel1_Config";
                        heading_COM87L += ",Protocol_Channel1_Status";
                        heading_COM87L += ",Protocol_Channel2_Config";
                        heading_COM87L += ",Protocol_Channel2_Status";
                        heading_COM87L += ",Protocol_Synch_Config";
                        heading_COM87L += ",Protocol_Synch_Status";
                        heading_COM87L += ",Local_Addressing";
                        heading_COM87L += ",Remote_Addressing_1";
                        heading_COM87L += ",Remote_Addressing_2";
                        heading_COM87L += ",Stats_Channel1_Status";
                        heading_COM87L += ",Stats_Channel2_Status";
                        heading_COM87L += ",Stats_Channel1_Role";
                        heading_COM87L += ",Stats_Channel2_Role";
                        heading_COM87L += ",Stats_Channel1_Usage";
                        heading_COM87L += ",Stats_Channel2_Usage";
                        heading_COM87L += ",Stats_Channel1_Recieve_Status";
                        heading_COM87L += ",Stats_Channel2_Recieve_Status";
                        heading_COM87L += ",Stats_Channel1_Synch_Config";
                        heading_COM87L += ",Stats_Channel2_Synch_Config";
                        heading_COM87L += ",Stats_Channel1_Synch_Status";
                        heading_COM87L += ",Stats_Channel2_Synch_Status";
                        heading_COM87L += ",Stats_Channel1_Synch_Accuracy";
                        heading_COM87L += ",Stats_Channel2_Synch_Accuracy";
                        heading_COM87L += ",Stats_Channel1_Time_Status";
                        heading_COM87L += ",Stats_Channel2_Time_Status";
                        heading_COM87L += ",Stats_Channel1_High_Lost_Packet_Count";
                        heading_COM87L += ",Stats_Channel2_High_Lost_Packet_Count";
                        heading_COM87L += ",Stats_Channel1_High_Latency";
                        heading_COM87L += ",Stats_Channel2_High_Latency";
                        heading_COM87L += ",Stats_Channel1_High_Asymmetry";
                        heading_COM87L += ",Stats_Channel2_High_Asymmetry";
                        heading_COM87L += ",Stats_Channel1_Round_Trip_Delay_(ms)";
                        heading_COM87L += ",Stats_Channel2_Round_Trip_Delay_(ms)";
                        heading_COM87L += ",Stats_Channel1_Transmit_Delay_(ms)";
                        heading_COM87L += ",Stats_Channel2_Transmit_Delay_(ms)";
                        heading_COM87L += ",Stats_Channel1_Recieve_Delay_(ms)";
                        heading_COM87L += ",Stats_Channel2_Recieve_Delay_(ms)";
                        heading_COM87L += ",Stats_Channel1_Asymmetry_(ms)";
                        heading_COM87L += ",Stats_Channel2_Asymmetry_(ms)";
                        heading_COM87L += ",Stats_Channel1_Lost_Packet_Count_40s";
                        heading_COM87L += ",Stats_Channel2_Lost_Packet_Count_40s";
                        heading_COM87L += ",Stats_Channel1_Lost_Packet_Count_24hr";
                        heading_COM87L += ",Stats_Channel2_Lost_Packet_Count_24hr";
                        String filenameCom87L = outputDirectory + "/DATA-DIODE-COM87L-FILE.CSV";
                        TextWriter productFile_COM87L = null;
                        // Writers exist only under their flag. The writing loop below relies on
                        // each ToString method returning null unless that device set the matching
                        // flag. A non-null line with a null writer throws, and the catch then
                        // skips the rest of this block.
                        if (isUsed_COM87L)
                        {
                            if (File.Exists(filenameCom87L))
                            {
                                File.Delete(filenameCom87L);
                            }
                            productFile_COM87L = new StreamWriter(filenameCom87L);
                            productFile_COM87L.WriteLine(heading_COM87L);
                        }

                        // Metering report columns for Feeder_Metering_ToString rows. isUsed_METER
                        // opens this file and the phase-to-phase file together.
                        String heading_Lines = "CPU_DATE";
                        heading_Lines += ",CPU_TIME";
                        heading_Lines += ",RELAY_DATE";
                        heading_Lines += ",RELAY_TIME";
                        heading_Lines += ",SUBSTATION_NAME";
                        heading_Lines += ",FIELD_DEVICE_DESIGNATION";
                        heading_Lines += ",iaRMS";
                        heading_Lines += ",iaMag";
                        heading_Lines += ",iaPH";
                        heading_Lines += ",ibRMS";
                        heading_Lines += ",ibMag";
                        heading_Lines += ",ibPH";
                        heading_Lines += ",icRMS";
                        heading_Lines += ",icMag";
                        heading_Lines += ",icPH";
                        heading_Lines += ",inMag";
                        heading_Lines += ",inPH";
                        heading_Lines += ",vaRMS";
                        heading_Lines += ",vaMag";
                        heading_Lines += ",vaPH";
                        heading_Lines += ",vbRMS";
                        heading_Lines += ",vbMag";
                        heading_Lines += ",vbPH";
                        heading_Lines += ",vcRMS";
                        heading_Lines += ",vcMag";
                        heading_Lines += ",vcPH";
                        heading_Lines += ",mwA";
                        heading_Lines += ",mwB";
                        heading_Lines += ",mwC";
                        heading_Lines += ",mw3P";
                        heading_Lines += ",mvarA";
                        heading_Lines += ",mvarB";
                        heading_Lines += ",mvarC";
                        heading_Lines += ",mvar3P";
                        heading_Lines += ",mvaA";
                        heading_Lines += ",mvaB";
                        heading_Lines += ",mvaC";
                        heading_Lines += ",mva3P";
                        heading_Lines += ",PF_A";
                        heading_Lines += ",PF_B";
                        heading_Lines += ",PF_C";
                        heading_Lines += ",PF_3P";
                        heading_Lines += ",LocalTerminal_iaMag";
                        heading_Lines += ",LocalTerminal_iaPH";
                        heading_Lines += ",LocalTerminal_ibMag";
                        heading_Lines += ",LocalTerminal_ibPH";
                        heading_Lines += ",LocalTerminal_icMag";
                        heading_Lines += ",LocalTerminal_icPH";
                        heading_Lines += ",LocalTerminal_i1Mag";
                        heading_Lines += ",LocalTerminal_i1PH";
                        heading_Lines += ",LocalTerminal_threei2Mag";
                        heading_Lines += ",LocalTerminal_threei2PH";
                        heading_Lines += ",LocalTerminal_threei0Mag";
                        heading_Lines += ",LocalTerminal_threei0PH";
                        heading_Lines += ",RemoteTerminal_iaMag";
                        heading_Lines += ",RemoteTerminal_iaPH";
                        heading_Lines += ",RemoteTerminal_ibMag";
                        heading_Lines += ",RemoteTerminal_ibPH";
                        heading_Lines += ",RemoteTerminal_icMag";
                        heading_Lines += ",RemoteTerminal_icPH";
                        heading_Lines += ",RemoteTerminal_i1Mag";
                        heading_Lines += ",RemoteTerminal_i1PH";
                        heading_Lines += ",RemoteTerminal_threei2Mag";
                        heading_Lines += ",RemoteTerminal_threei2PH";
                        heading_Lines += ",RemoteTerminal_threei0Mag";
                        heading_Lines += ",RemoteTerminal_threei0PH";
                        heading_Lines += ",Differential_iaMag";
                        heading_Lines += ",Differential_iaPH";
                        heading_Lines += ",Differential_ibMag";
                        heading_Lines += ",Differential_ibPH";
                        heading_Lines += ",Differential_icMag";
                        heading_Lines += ",Differential_icPH";
                        heading_Lines += ",Differential_threei2Mag";
                        heading_Lines += ",Differential_threei2PH";
                        heading_Lines += ",Differential_threei0Mag";
                        heading_Lines += ",Differential_threei0PH";
                        heading_Lines += ",i1Mag";
                        heading_Lines += ",i1PH";
                        heading_Lines += ",3I2Mag";
                        heading_Lines += ",3I2PH";
                        heading_Lines += ",v1Mag";
                        heading_Lines += ",v1PH";
                        heading_Lines += ",3V2Mag";
                        heading_Lines += ",3V2PH";
                        heading_Lines += ",3V0Mag";
                        heading_Lines += ",3V0PH";
                        heading_Lines += ",Freq";
                        String filenameLineSummary = outputDirectory + "/DATA-DIODE-SEL-METERING-FILE.CSV";
                        TextWriter productFile_LINES = null;
                        if (isUsed_METER)
                        {
                            if (File.Exists(filenameLineSummary))
                            {
                                File.Delete(filenameLineSummary);
                            }
                            productFile_LINES = new StreamWriter(filenameLineSummary);
                            productFile_LINES.WriteLine(heading_Lines);
                        }

                        // Bus-differential report columns. BusMetering_ToString writes its own
                        // rows and receives this writer even when it is null.
                        String headingBusDif = "CPU_DATE";
                        headingBusDif += ",CPU_TIME";
                        headingBusDif += ",RELAY_DATE";
                        headingBusDif += ",RELAY_TIME";
                        headingBusDif += ",SUBSTATION_NAME";
                        headingBusDif += ",DEVICE_NAME";
                        headingBusDif += ",TERMINAL";
                        headingBusDif += ",PHASE_MAGNITUDE";
                        headingBusDif += ",PHASE_ANGLE";
                        headingBusDif += ",UNIT";
                        headingBusDif += ",STATUS";
                        String filenameBusDif = outputDirectory + "/DATA-DIODE-SEL-BUS-DIFFERENTIAL-METERING-FILE.CSV";
                        TextWriter productFile_BMT = null;
                        if (isUsed_BMT)
                        {
                            if (File.Exists(filenameBusDif))
                            {
                                File.Delete(filenameBusDif);
                            }

                            productFile_BMT = new StreamWriter(filenameBusDif);

                            productFile_BMT.WriteLine(headingBusDif);
                        }

                        // Bus-differential METDIF report columns, written by
                        // BusMeteringDif_ToString, which likewise receives a writer that may be
                        // null.
                        String headingBusDifMet = "CPU_DATE";
                        headingBusDifMet += ",CPU_TIME";
                        headingBusDifMet += ",RELAY_DATE";
                        headingBusDifMet += ",RELAY_TIME";
                        headingBusDifMet += ",SUBSTATION_NAME";
                        headingBusDifMet += ",DEVICE_NAME";
                        headingBusDifMet += ",ZONE";
                        headingBusDifMet += ",OPERATE_CURRENTS";
                        headingBusDifMet += ",RESTRAINT CURRENTS";
                        String filenameBusDifMet = outputDirectory + "/DATA-DIODE-SEL-BUS-DIFFERENTIAL-METDIF-FILE.CSV";
                        TextWriter productFile_BMD = null;
                        if (isUsed_BMD)
                        {
                            if (File.Exists(filenameBusDifMet))
                            {
                                File.Delete(filenameBusDifMet);
                            }

                            productFile_BMD = new StreamWriter(filenameBusDifMet);

                            productFile_BMD.WriteLine(headingBusDifMet);
                        }

                        // Phase-to-phase voltage report, opened under isUsed_METER rather than a
                        // flag of its own.
                        String heading_PhaseToPhase = "CPU_DATE";
                        heading_PhaseToPhase += ",CPU_TIME";
                        heading_PhaseToPhase += ",RELAY_DATE";
                        heading_PhaseToPhase += ",RELAY_TIME";
                        heading_PhaseToPhase += ",SUBSTATION_NAME";
                        heading_PhaseToPhase += ",DEVICE_NAME";
                        heading_PhaseToPhase += ",VAB_Magnitude";
                        heading_PhaseToPhase += ",VAB_Phase_Angle";
                        heading_PhaseToPhase += ",VBC_Magnitude";
                        heading_PhaseToPhase += ",VBC_Phase_Angle";
                        heading_PhaseToPhase += ",VCA_Magnitude";
                        heading_PhaseToPhase += ",VCA_Phase_Angle";
                        heading_PhaseToPhase += ",VA_VB_Percentage";
                        heading_PhaseToPhase += ",VA_VB_Status";
                        heading_PhaseToPhase += ",VB_VC_Percentage";
                        heading_PhaseToPhase += ",VB_VC_Status";
                        heading_PhaseToPhase += ",VC_VA_Percentage";
                        heading_PhaseToPhase += ",VC_VA_Status";
                        String filenamePhaseToPhase = outputDirectory + "/DATA-DIODE-SEL-FEEDER-PHASE-TO-PHASE-FILE.CSV";
                        TextWriter productFile_PhaseToPhase = null;
                        if (isUsed_METER)
                        {
                            if (File.Exists(filenamePhaseToPhase))
                            {
                                File.Delete(filenamePhaseToPhase);
                            }
                            productFile_PhaseToPhase = new StreamWriter(filenamePhaseToPhase);
                            productFile_PhaseToPhase.WriteLine(heading_PhaseToPhase);
                        }


                        // Transformer metering columns, a primary winding block then a secondary
                        // one, filled by Transformer_Metering_ToString.
                        String heading_Transformer = "CPU_DATE";
                        heading_Transformer += ",CPU_TIME";
                        heading_Transformer += ",RELAY_DATE";
                        heading_Transformer += ",RELAY_TIME";
                        heading_Transformer += ",SUBSTATION_NAME";
                        heading_Transformer += ",DEVICE_NAME";
                        heading_Transformer += ",PRIMARY_WINDING";
                        heading_Transformer += ",iaRMS";
                        heading_Transformer += ",iaMag";
                        heading_Transformer += ",iaPH";
                        heading_Transformer += ",ibRMS";
                        heading_Transformer += ",ibMag";
                        heading_Transformer += ",ibPH";
                        heading_Transformer += ",icRMS";
                        heading_Transformer += ",icMag";
                        heading_Transformer += ",icPH";
                        heading_Transformer += ",inMag";
                        heading_Transformer += ",inPH";
                        heading_Transformer += ",vaRMS";
                        heading_Transformer += ",vaMag";
                        heading_Transformer += ",vaPH";
                        heading_Transformer += ",vbRMS";
                        heading_Transformer += ",vbMag";
                        heading_Transformer += ",vbPH";
                        heading_Transformer += ",vcRMS";
                        heading_Transformer += ",vcMag";
                        heading_Transformer += ",vcPH";
                        heading_Transformer += ",mwA";
                        heading_Transformer += ",mwB";
                        heading_Transformer += ",mwC";
                        heading_Transformer += ",mw3P";
                        heading_Transformer += ",mvarA";
                        heading_Transformer += ",mvarB";
                        heading_Transformer += ",mvarC";
                        heading_Transformer += ",mvar3P";
                        heading_Transformer += ",mvaA";
                        heading_Transformer += ",mvaB";
                        heading_Transformer += ",mvaC";
                        heading_Transformer += ",mva3P";
                        heading_Transformer += ",PF_A";
                        heading_Transformer += ",PF_B";
                        heading_Transformer += ",PF_C";
                        heading_Transformer += ",PF_3P";
                        heading_Transformer += ",IOPA";
                        heading_Transformer += ",IOPB";
                        heading_Transformer += ",IOPC";
                        heading_Transformer += ",IRTA";
                        heading_Transformer += ",IRTB";
                        heading_Transformer += ",IRTC";
                        heading_Transformer += ",IOPAF2";
                        heading_Transformer += ",IOPBF2";
                        heading_Transformer += ",IOPCF2";
                        heading_Transformer += ",IOPAF4";
                        heading_Transformer += ",IOPBF4";
                        heading_Transformer += ",IOPCF4";
                        heading_Transformer += ",IOPAF5";
                        heading_Transformer += ",IOPBF5";
                        heading_Transformer += ",IOPCF5";
                        heading_Transformer += ",i1Mag";
                        heading_Transformer += ",i1PH";
                        heading_Transformer += ",3I2Mag";
                        heading_Transformer += ",3I2PH";
                        heading_Transformer += ",v1Mag";
                        heading_Transformer += ",v1PH";
                        heading_Transformer += ",3V2Mag";
                        heading_Transformer += ",3V2PH";
                        heading_Transformer += ",3V0Mag";
                        heading_Transformer += ",3V0PH";
                        heading_Transformer += ",SECONDARY_WINDING";
                        heading_Transformer += ",iaMag_Secondary";
                        heading_Transformer += ",iaPH_Secondary";
                        heading_Transformer += ",ibMag_Secondary";
                        heading_Transformer += ",ibPH_Secondary";
                        heading_Transformer += ",icMag_Secondary";
                        heading_Transformer += ",icPH_Secondary";
                        heading_Transformer += ",inMag_Secondary";
                        heading_Transformer += ",inPH_Secondary";
                        heading_Transformer += ",vaMag_Secondary";
                        heading_Transformer += ",vaPH_Secondary";
                        heading_Transformer += ",vbMag_Secondary";
                        heading_Transformer += ",vbPH_Secondary";
                        heading_Transformer += ",vcMag_Secondary";
                        heading_Transformer += ",vcPH_Secondary";
                        heading_Transformer += ",i1Mag_Secondary";
                        heading_Transformer += ",i1PH_Secondary";
                        heading_Transformer += ",3I2Mag_Secondary";
                        heading_Transformer += ",3I2PH_Secondary";
                        heading_Transformer += ",v1Mag_Secondary";
                        heading_Transformer += ",v1PH_Secondary";
                        heading_Transformer += ",3V2Mag_Secondary";
                        heading_Transformer += ",3V2PH_Secondary";
                        heading_Transformer += ",3V0Mag_Secondary";
                        heading_Transformer += ",3V0PH_Secondary";
                        heading_Transformer += ",FREQ_Secondary";
                        heading_Transformer += ",FREQ";
                        String filenameTransformer = outputDirectory + "/DATA-DIODE-SEL-TRANSFORMER-METERING-FILE.CSV";
                        TextWriter productFile_Transformer = null;
                        if (isUsed_TRANS)
                        {
                            if (File.Exists(filenameTransformer))
                            {
                                File.Delete(filenameTransformer);
                            }
                            productFile_Transformer = new StreamWriter(filenameTransformer);
                            productFile_Transformer.WriteLine(heading_Transformer);
                        }

                        // Transformer phase-to-phase report, opened together with the transformer
                        // metering report under isUsed_TRANS.
                        String heading_TransformerP2P = "CPU_DATE";
                        heading_TransformerP2P += ",CPU_TIME";
                        heading_TransformerP2P += ",RELAY_DATE";
                        heading_TransformerP2P += ",RELAY_TIME";
                        heading_TransformerP2P += ",SUBSTATION_NAME";
                        heading_TransformerP2P += ",DEVICE_NAME";
                        heading_TransformerP2P += ",VAB_Magnitude";
                        heading_TransformerP2P += ",VAB_Phase_Angle";
                        heading_TransformerP2P += ",VBC_Magnitude";
                        heading_TransformerP2P += ",VBC_Phase_Angle";
                        heading_TransformerP2P += ",VCA_Magnitude";
                        heading_TransformerP2P += ",VCA_Phase_Angle";
                        heading_TransformerP2P += ",VA_VB_Percentage";
                        heading_TransformerP2P += ",VA_VB_Status";
                        heading_TransformerP2P += ",VB_VC_Percentage";
                        heading_TransformerP2P += ",VB_VC_Status";
                        heading_TransformerP2P += ",VC_VA_Percentage";
                        heading_TransformerP2P += ",VC_VA_Status";
                        heading_TransformerP2P += ",VAB_Magnitude_Secondary";
                        heading_TransformerP2P += ",VAB_Phase_Angle_Secondary";
                        heading_TransformerP2P += ",VBC_Magnitude_Secondary";
                        heading_TransformerP2P += ",VBC_Phase_Angle_Secondary";
                        heading_TransformerP2P += ",VCA_Magnitude_Secondary";
                        heading_TransformerP2P += ",VCA_Phase_Angle_Secondary";
                        heading_TransformerP2P += ",VA_VB_Percentage_Secondary";
                        heading_TransformerP2P += ",VA_VB_Status_Secondary";
                        heading_TransformerP2P += ",VB_VC_Percentage_Secondary";
                        heading_TransformerP2P += ",VB_VC_Status_Secondary";
                        heading_TransformerP2P += ",VC_VA_Percentage_Secondary";
                        heading_TransformerP2P += ",VC_VA_Status_Secondary";
                        String filenameTransformerP2P = outputDirectory + "/DATA-DIODE-SEL-TRANSFORMER-PHASE-TO-PHASE.CSV";
                        TextWriter productFile_TransformerP2P = null;
                        if (isUsed_TRANS)
                        {
                            if (File.Exists(filenameTransformerP2P))
                            {
                                File.Delete(filenameTransformerP2P);
                            }
                            productFile_TransformerP2P = new StreamWriter(filenameTransformerP2P);
                            productFile_TransformerP2P.WriteLine(heading_TransformerP2P);
                        }

                        // Fault summary columns for FaultSummary_ToString rows: prefault values,
                        // then fault values, then the differential blocks.
                        String heading_Fault = "CPU_DATE";
                        heading_Fault += ",CPU_TIME";
                        heading_Fault += ",RELAY_DATE";
                        heading_Fault += ",RELAY_TIME";
                        heading_Fault += ",SUBSTATION_NAME";
                        heading_Fault += ",DEVICE_NAME";
                        heading_Fault += ",FAULT_DATE";
                        heading_Fault += ",FAULT_TIME";
                        heading_Fault += ",EVENT_TYPE";
                        heading_Fault += ",FLM";
                        heading_Fault += ",TW_LOCATION";
                        heading_Fault += ",ZBASED_LOCATION";
                        heading_Fault += ",FREQUENCY";
                        heading_Fault += ",TARGETS";
                        heading_Fault += ",BREAKER1_STATUS";
                        heading_Fault += ",BREAKER2_STATUS";
                        heading_Fault += ",PREFAULT_IA_MAG";
                        heading_Fault += ",PREFAULT_IA_PH";
                        heading_Fault += ",PREFAULT_IB_MAG";
                        heading_Fault += ",PREFAULT_IB_PH";
                        heading_Fault += ",PREFAULT_IC_MAG";
                        heading_Fault += ",PREFAULT_IC_PH";
                        heading_Fault += ",PREFAULT_IN_MAG";
                        heading_Fault += ",PREFAULT_IN_PH";
                        heading_Fault += ",PREFAULT_312_MAG";
                        heading_Fault += ",PREFAULT_312_PH";
                        heading_Fault += ",PREFAULT_VA_MAG";
                        heading_Fault += ",PREFAULT_VA_PH";
                        heading_Fault += ",PREFAULT_VB_MAG";
                        heading_Fault += ",PREFAULT_VB_PH";
                        heading_Fault += ",PREFAULT_VC_MAG";
                        heading_Fault += ",PREFAULT_VC_PH";
                        heading_Fault += ",PREFAULT_V1_MAG";
                        heading_Fault += ",PREFAULT_V1_PH";
                        heading_Fault += ",FAULT_IA_MAG";
                        heading_Fault += ",FAULT_IA_PH";
                        heading_Fault += ",FAULT_IB_MAG";
                        heading_Fault += ",FAULT_IB_PH";
                        heading_Fault += ",FAULT_IC_MAG";
                        heading_Fault += ",FAULT_IC_PH";
                        heading_Fault += ",FAULT_IN_MAG";
                        heading_Fault += ",FAULT_IN_PH";
                        heading_Fault += ",FAULT_312_MAG";
                        heading_Fault += ",FAULT_312_PH";
                        heading_Fault += ",FAULT_VA_MAG";
                        heading_Fault += ",FAULT_VA_PH";
                        heading_Fault += ",FAULT_VB_MAG";
                        heading_Fault += ",FAULT_VB_PH";
                        heading_Fault += ",FAULT_VC_MAG";
                        heading_Fault += ",FAULT_VC_PH";
                        heading_Fault += ",FAULT_V1_MAG";
                        heading_Fault += ",FAULT_V1_PH";
                        heading_Fault += ",DIFF_PREFAULT_IA_MAG";
                        heading_Fault += ",DIFF_PREFAULT_IA_PH";
                        heading_Fault += ",DIFF_PREFAULT_IB_MAG";
                        heading_Fault += ",DIFF_PREFAULT_IB_PH";
                        heading_Fault += ",DIFF_PREFAULT_IC_MAG";
                        heading_Fault += ",DIFF_PREFAULT_IC_PH";
                        heading_Fault += ",DIFF_PREFAULT_IQ_MAG";
                        heading_Fault += ",DIFF_PREFAULT_IQ_PH";
                        heading_Fault += ",DIFF_PREFAULT_IN_MAG";
                        heading_Fault += ",DIFF_PREFAULT_IN_PH";
                        heading_Fault += ",DIFF_FAULT_IA_MAG";
                        heading_Fault += ",DIFF_FAULT_IA_PH";
                        heading_Fault += ",DIFF_FAULT_IB_MAG";
                        heading_Fault += ",DIFF_FAULT_IB_PH";
                        heading_Fault += ",DIFF_FAULT_IC_MAG";
                        heading_Fault += ",DIFF_FAULT_IC_PH";
                        heading_Fault += ",DIFF_FAULT_IQ_MAG";
                        heading_Fault += ",DIFF_FAULT_IQ_PH";
                        heading_Fault += ",DIFF_FAULT_IN_MAG";
                        heading_Fault += ",DIFF_FAULT_IN_PH";
                        String filenameFault = outputDirectory + "/DATA-DIODE-FAULT-SUMMARY-FILE.CSV";
                        TextWriter productFile_Fault = null;
                        if (isUsed_FAULTSUM)
                        {
                            if (File.Exists(filenameFault))
                            {
                                File.Delete(filenameFault);
                            }
                            productFile_Fault = new StreamWriter(filenameFault);
                            productFile_Fault.WriteLine(heading_Fault);
                        }

                        // File-count report. Unlike the others it is always created here, but only
                        // inside this block, so a run with no selDevices entries writes no counts
                        // file even if other device files were counted.
                        String counterHeading = "Date";
                        counterHeading += ",Time";
                        counterHeading += ",Station_Name";
                        counterHeading += ",Device_Name";
                        counterHeading += ",Files_Read";
                        String filenameCounter = outputDirectory + "/DATA-DIODE-FILE-COUNTS.CSV";
                        TextWriter productFile_Counters = null;
                        if (File.Exists(filenameCounter))
                        {
                            File.Delete(filenameCounter);
                        }
                        productFile_Counters = new StreamWriter(filenameCounter);
                        productFile_Counters.WriteLine(counterHeading);

                        // Battery voltage report, opened under isUsed_BVM.
                        String batteryMonitorHeading = "CPU_DATE";
                        batteryMonitorHeading += ",CPU_TIME";
                        batteryMonitorHeading += ",RELAY_DATE";
                        batteryMonitorHeading += ",RELAY_TIME";
                        batteryMonitorHeading += ",SUBSTATION_NAME";
                        batteryMonitorHeading += ",DEVICE_NAME";
                        batteryMonitorHeading += ",VDC1";
                        batteryMonitorHeading += ",VDCPO1";
                        batteryMonitorHeading += ",VDCNE1";
                        batteryMonitorHeading += ",VAC1";
                        batteryMonitorHeading += ",VDC2";
                        batteryMonitorHeading += ",VDCPO2";
                        batteryMonitorHeading += ",VDCNE2";
                        batteryMonitorHeading += ",VAC2";
                        String batteryMonitorFilename = outputDirectory + "/DATA-DIODE-BATTERY-VOLTAGE-REPORT.CSV";
                        TextWriter productFile_BMON = null;
                        if (isUsed_BVM)
                        {
                            if (File.Exists(batteryMonitorFilename))
                            {
                                File.Delete(batteryMonitorFilename);
                            }
                            productFile_BMON = new StreamWriter(batteryMonitorFilename);
                            productFile_BMON.WriteLine(batteryMonitorHeading);
                        }

                        // Covers every counted device, not only those in selDevices, and is
                        // written and closed before the per-device loop.
                        foreach (DeviceCounts n in deviceFileCounts)
                        {
                            productFile_Counters.WriteLine(n.DC_ToString());
                        }
                        productFile_Counters.Close();
                        productFile_Counters.Dispose();

                        // One pass writes every report for each device. Rows in each file follow
                        // selDevices order, with daily entries in the place of those they replaced
                        // and periodic ones in arrival order.
                        foreach (CommissioningInfo info in selDevices)
                        {
                            String temp_COM87L = info.COM87L_ToString();
                            if (temp_COM87L != null)
                            {
                                productFile_COM87L.WriteLine(temp_COM87L);
                            }

                            String temp_LINES = info.Feeder_Metering_ToString();
                            if (temp_LINES != null)
                            {
                                productFile_LINES.WriteLine(temp_LINES);
                            }

                            String temp_PhaseToPhase = info.Feeder_PhaseToPhase_ToString();
                            if (temp_PhaseToPhase != null)
                            {
                                productFile_PhaseToPhase.WriteLine(temp_PhaseToPhase);
                            }

                            String temp_Transformer = info.Transformer_Metering_ToString();
                            if (temp_Transformer != null)
                            {
                                productFile_Transformer.WriteLine(temp_Transformer);
                            }

                            String temp_TransformerP2P = info.Transformer_PhaseToPhase_ToString();
                            if (temp_TransformerP2P != null)
                            {
                                productFile_TransformerP2P.WriteLine(temp_TransformerP2P);
                            }

                            String temp_Fault = info.FaultSummary_ToString();
                            if (temp_Fault != null)
                            {
                                productFile_Fault.WriteLine(temp_Fault);
                            }

                            String temp_BatteryMonitoring = info.BatteryMonitoring_ToString();
                            if (temp_BatteryMonitoring != null)
                            {
                                productFile_BMON.WriteLine(temp_BatteryMonitoring);
                            }

                            info.BusMetering_ToString(productFile_BMT);

                            info.BusMeteringDif_ToString(productFile_BMD);
                        }

                        // Each writer is closed under the same flag that opened it.
                        if (isUsed_COM87L)
                        {
                            productFile_COM87L.Close();
                            productFile_COM87L.Dispose();
                        }

                        if (isUsed_METER)
                        {
                            productFile_LINES.Close();
                            productFile_LINES.Dispose();
                            productFile_PhaseToPhase.Close();
                            productFile_PhaseToPhase.Dispose();
                        }

                        if (isUsed_FAULTSUM)
                        {
                            productFile_Fault.Close();
                            productFile_Fault.Dispose();
                        }

                        if (isUsed_BMT)
                        {
                            productFile_BMT.Close();
                            productFile_BMT.Dispose();
                        }

                        if (isUsed_BMD)
                        {
                            productFile_BMD.Close();
                            productFile_BMD.Dispose();
                        }

                        if (isUsed_TRANS)
                        {
                            productFile_Transformer.Close();
                            productFile_Transformer.Dispose();
                            productFile_TransformerP2P.Close();
                            productFile_TransformerP2P.Dispose();
                        }
                        if (isUsed_BVM)
                        {
                            productFile_BMON.Close();
                            productFile_BMON.Dispose();
                        }
                    }
                    catch (Exception e)
                    {
                        MaintainLog.AddToLog("Exception detected while creating report files, program will stop running: " + e.Message + "\r\n", activityFile);
                    }
                }

                // The SER report and the memory file are written only when at least one new SER
                // row was accepted in this run; otherwise WA_Memory.txt keeps its old contents.
                if (allSERPoints.Count > 0)
                {
                    try
                    {

                        //main memory file to keep track where the last pass of .dig files was read up to
                        if (deviceMemory.Count > 0)
                        {
                            // Every stored time is written plus 0.001 s, so the next run accepts
                            // only rows at least a millisecond later than the last one read. For
                            // example, 1000.25 is saved as 1000.251, and a repeated row at 1000.25
                            // is rejected. Entries loaded from the file and not advanced this run
                            // are raised by 0.001 as well.
                            if (File.Exists(memoryFile))
                            {
                                File.Delete(memoryFile);
                            }
                            using (TextWriter mfile = new StreamWriter(memoryFile))
                            {
                                foreach (KeyValuePair<string, double> kvp in deviceMemory)
                                {
                                    double tempUN = kvp.Value;
                                    tempUN += 0.001;
                                    String tempMemoryLine = kvp.Key + "," + tempUN.ToString();
                                    mfile.WriteLine(tempMemoryLine);
                                }
                            }
                        }

                        // SER report columns: the first eight record fields. The window number is
                        // used only for the chattering lookup.
                        String heading = "STATION";
                        heading += ",DEVICE";
                        heading += ",COLLECTION_TIME";
                        heading += ",TRIGGER_DATE";
                        heading += ",TRIGGER_TIME";
                        heading += ",ELEMENT";
                        heading += ",STATE";
                        heading += ",FILENAME";
                        String productFilename = outputDirectory + "/DATA-DIODE-SER-FILE.CSV";
                        if (File.Exists(productFilename))
                        {
                            File.Delete(productFilename);
                        }
                        // Same create-then-overwrite sequence as the health report.
                        MaintainLog.CreateLog(productFilename);

                        using (TextWriter productFile = new StreamWriter(productFilename))
                        {
                            productFile.WriteLine(heading);
                            foreach (String line in allSERPoints)
                            {
                                // Record fields are recovered by position, and fields 0, 1, 5, 7
                                // and 8 rebuild the SERInfo.primaryKey of the row's element
                                // window. With a threshold of 10, an element with 12 changes in
                                // window 2 of one file loses all 12 rows of that window. Its
                                // window 1 rows stay if they number fewer than 10.
                                String[] splitLine = line.Split(',');
                                String newLine = splitLine[0] + "," + splitLine[1] + "," + splitLine[2] + "," + splitLine[3] + "," + splitLine[4] + "," + splitLine[5] + "," + splitLine[6] + "," + splitLine[7];
                                String newKey = splitLine[0] + splitLine[1] + splitLine[5] + splitLine[7] + splitLine[8];
                                // Rows of chattering windows are skipped, and all others are
                                // written in the order they were accepted.
                                if (!chatteringElements.Contains(newKey))
                                {
                                    productFile.WriteLine(newLine);
                                }
                            }
                        }

                    }
                    catch (Exception e)
                    {
                        MaintainLog.AddToLog("Exception detected while creating SEL report files, program will stop running: " + e.Message + "\r\n", activityFile);
                    }
                }

                // Metering report for geDevices, one line per present source of each device.
                if (geDevices.Count > 0)
                {
                    try
                    {
                        String headingGE = "CPU_DATE";
                        headingGE += ",CPU_TIME";
                        headingGE += ",RELAY_DATE";
                        headingGE += ",RELAY_TIME";
                        headingGE += ",SUBSTATION_NAME";
                        headingGE += ",FIELD_DEVICE_DESIGNATION";
                        headingGE += ",FIRMWARE_VERSION";
                        headingGE += ",SOURCE_NUMBER";
                        headingGE += ",iaRMS";
                        headingGE += ",iaMag";
                        headingGE += ",iaPH";
                        headingGE += ",ibRMS";
                        headingGE += ",ibMag";
                        headingGE += ",ibPH";
                        headingGE += ",icRMS";
                        headingGE += ",icMag";
                        headingGE += ",icPH";
                        headingGE += ",inRMS";
                        headingGE += ",inMag";
                        headingGE += ",inPH";
                        headingGE += ",vaRMS";
                        headingGE += ",vaMag";
                        headingGE += ",vaPH";
                        headingGE += ",vbRMS";
                        headingGE += ",vbMag";
                        headingGE += ",vbPH";
                        headingGE += ",vcRMS";
                        headingGE += ",vcMag";
                        headingGE += ",vcPH";
                        headingGE += ",mwA";
                        headingGE += ",mwB";
                        headingGE += ",mwC";
                        headingGE += ",mw3P";
                        headingGE += ",mvarA";
                        headingGE += ",mvarB";
                        headingGE += ",mvarC";
                        headingGE += ",mvar3P";
                        headingGE += ",mvaA";
                        headingGE += ",mvaB";
                        headingGE += ",mvaC";
                        headingGE += ",mva3P";
                        headingGE += ",Freq";
                        String productFilenameGE = outputDirectory + "/DATA-DIODE-GE-METERING-FILE.CSV";
                        if (File.Exists(productFilenameGE))
                        {
                            File.Delete(productFilenameGE);
                        }
                        MaintainLog.CreateLog(productFilenameGE);

                        using (TextWriter productFile = new StreamWriter(productFilenameGE))
                        {
                            productFile.WriteLine(headingGE);
                            foreach (PeriodicGEData info in geDevices)
                            {
                                // The general part (dates, names and firmware) is shared by every
                                // source row of this device.
                                String geneLine = info.GeneralInfo_ToString();
                                // Source numbers 1 to 4 are tried, and a null from
                                // GetSource_ToString skips that source. The number fills the
                                // SOURCE_NUMBER column.
                                for (int i = 1; i <= 4; i++)
                                {
                                    String geSource = info.GetSource_ToString(i);
                                    if (geSource != null)
                                    {
                                        String newLine = geneLine + "," + i.ToString() + "," + geSource;
                                        productFile.WriteLine(newLine);
                                    }
                                }
                            }
                        }

                    }
                    catch (Exception e)
                    {
                        MaintainLog.AddToLog("Exception detected while creating GE metering file, program will stop running: " + e.Message + "\r\n", activityFile);
                    }
                }

                // Tables for abbDevices use the same two-pass scheme as the relay reports. The
                // second pass calls each Determine method again, so those methods must give the
                // same answer both times for a writer to exist when a table is written.
                if (abbDevices.Count > 0)
                {
                    try
                    {
                        Boolean isUsed_PHASEMETER = false;
                        Boolean isUsed_POWERSYS = false;
                        Boolean isUsed_FAULTSUM = false;
                        Boolean isUsed_FAULTLOCATION = false;
                        Boolean isUsed_TRANS = false;
                        Boolean isUsed_MEDIUM = false;
                        Boolean isUsed_ENERGY = false;
                        Boolean isUsed_CURHARMONICS = false;
                        Boolean isUsed_VOLHARMONICS = false;
                        foreach (PeriodicABBData info in abbDevices)
                        {
                            if (info.DeterminePhaseMeteringTable())
                            {
                                isUsed_PHASEMETER = true;
                            }
                            if (info.DeterminePowerSystemTable())
                            {
                                isUsed_POWERSYS = true;
                            }
                            // The fault checks take the SQL-loaded dictionaries, which are empty
                            // when no INI was found.
                            if (info.DetermineFaultSummaryTable(abbFaultSummary))
                            {
                                isUsed_FAULTSUM = true;
                            }
                            if (info.DetermineFaultLocationTable(abbFaultLocation))
                            {
                                isUsed_FAULTLOCATION = true;
                            }
                            if (info.DetermineTransformerTable())
                            {
                                isUsed_TRANS = true;
                            }
                            if (info.DetermineMediumSupervisionTable())
                            {
                                isUsed_MEDIUM = true;
                            }
                            if (info.DetermineEnergyTable())
                            {
                                isUsed_ENERGY = true;
                            }
                            if (info.DetermineCurrentHarmonicsTable())
                            {
                                isUsed_CURHARMONICS = true;
                            }
                            if (info.DetermineVoltageHarmonicsTable())
                            {
                                isUsed_VOLHARMONICS = true;
                            }
                        }

                        // Metering table columns, written per device by PhaseMeteringTable.
                        String headingABBMeter = "CPU_DATE";
                        headingABBMeter += ",CPU_TIME";
                        headingABBMeter += ",RELAY_DATE";
                        headingABBMeter += ",RELAY_TIME";
                        headingABBMeter += ",SUBSTATION_NAME";
                        headingABBMeter += ",DEVICE_NAME";
                        headingABBMeter += ",INSTANCE_NUMBER";
                        headingABBMeter += ",IA_MAG";
                        headingABBMeter += ",IB_MAG";
                        headingABBMeter += ",IC_MAG";
                        headingABBMeter += ",VA_MAG";
                        headingABBMeter += ",VB_MAG";
                        headingABBMeter += ",VC_MAG";
                        headingABBMeter += ",VAB_MAG";
                        headingABBMeter += ",VBC_MAG";
                        headingABBMeter += ",VCA_MAG";
                        headingABBMeter += ",I1_MAG";
                        headingABBMeter += ",I2_MAG";
                        headingABBMeter += ",3I0_MAG";
                        headingABBMeter += ",V1_MAG";
                        headingABBMeter += ",V2_MAG";
                        headingABBMeter += ",3V0_MAG";
                        String filenameABBMeter = outputDirectory + "/DATA-DIODE-ABB-METERING-FILE.CSV";
                        TextWriter productFileABBMeter = null;
                        if (isUsed_PHASEMETER)
                        {
                            if (File.Exists(filenameABBMeter))
                            {
                                File.Delete(filenameABBMeter);
                            }
                            productFileABBMeter = new StreamWriter(filenameABBMeter);
                            productFileABBMeter.WriteLine(headingABBMeter);
                        }

                        // Power system measurement columns for PowerSystemTable.
                        String headingABBPowerSystem = "CPU_DATE";
                        headingABBPowerSystem += ",CPU_TIME";
                        headingABBPowerSystem += ",RELAY_DATE";
                        headingABBPowerSystem += ",RELAY_TIME";
                        headingABBPowerSystem += ",SUBSTATION_NAME";
                        headingABBPowerSystem += ",DEVICE_NAME";
                        headingABBPowerSystem += ",3P_RMS_I";
                        headingABBPowerSystem += ",3P_RMS_V";
                        headingABBPowerSystem += ",3P_PF";
                        headingABBPowerSystem += ",3P_RealPower";
                        headingABBPowerSystem += ",3P_ReactivePower";
                        headingABBPowerSystem += ",3P_ApparentPower";
                        headingABBPowerSystem += ",Frequency";
                        String filenameABBPowerSystem = outputDirectory + "/DATA-DIODE-ABB-POWER-SYSTEM-MEASUREMENTS-FILE.CSV";
                        TextWriter productFileABBPowerSystem = null;
                        if (isUsed_POWERSYS)
                        {
                            if (File.Exists(filenameABBPowerSystem))
                            {
                                File.Delete(filenameABBPowerSystem);
                            }
                            productFileABBPowerSystem = new StreamWriter(filenameABBPowerSystem);
                            productFileABBPowerSystem.WriteLine(headingABBPowerSystem);
                        }

                        // Fault summary columns for FaultSummaryTable, opened when any device
                        // passes DetermineFaultSummaryTable.
                        String heading_FaultSummary = "CPU_DATE";
                        heading_FaultSummary += ",CPU_TIME";
                        heading_FaultSummary += ",RELAY_DATE";
                        heading_FaultSummary += ",RELAY_TIME";
                        heading_FaultSummary += ",SUBSTATION_NAME";
                        heading_FaultSummary += ",DEVICE_NAME";
                        heading_FaultSummary += ",Fault_Summary_DateTime";
                        heading_FaultSummary += ",IA_MAG";
                        heading_FaultSummary += ",IA_PH";
                        heading_FaultSummary += ",IB_MAG";
                        heading_FaultSummary += ",IB_PH";
                        heading_FaultSummary += ",IC_MAG";
                        heading_FaultSummary += ",IC_PH";
                        heading_FaultSummary += ",IN_MAG";
                        heading_FaultSummary += ",IN_PH";
                        heading_FaultSummary += ",VA_MAG";
                        heading_FaultSummary += ",VA_PH";
                        heading_FaultSummary += ",VB_MAG";
                        heading_FaultSummary += ",VB_PH";
                        heading_FaultSummary += ",VC_MAG";
                        heading_FaultSummary += ",VC_PH";
                        heading_FaultSummary += ",VN_MAG";
                        heading_FaultSummary += ",VN_PH";
                        String filename_FaultSummary = outputDirectory + "/DATA-DIODE-ABB-FAULT-SUMMARY-FILE.CSV";
                        TextWriter productFile_FaultSummary = null;
                        if (isUsed_FAULTSUM)
                        {
                            if (File.Exists(filename_FaultSummary))
                            {
                                File.Delete(filename_FaultSummary);
                            }
                            productFile_FaultSummary = new StreamWriter(filename_FaultSummary);
                            productFile_FaultSummary.WriteLine(heading_FaultSummary);
                        }

                        // Last fault location columns for FaultLocationTable.
                        String heading_FaultLocation = "CPU_DATE";
                        heading_FaultLocation += ",CPU_TIME";
                        heading_FaultLocation += ",RELAY_DATE";
                        heading_FaultLocation += ",RELAY_TIME";
                        heading_FaultLocation += ",SUBSTATION_NAME";
                        heading_FaultLocation += ",DEVICE_NAME";
                        heading_FaultLocation += ",LAST_FAULT_LOCATION";
                        heading_FaultLocation += ",LAST_FAULT_LOCATION_TIME";
                        heading_FaultLocation += ",FAULT_DISTANCE";
                        heading_FaultLocation += ",FAULT_IMPEDANCE_MAG";
                        heading_FaultLocation += ",FAULT_IMPEDANCE_PH";
                        heading_FaultLocation += ",SINGLE_MULTI_TLINE_FAULT_DISTANCE";
                        heading_FaultLocation += ",SINGLE_MULTI_TLINE_FAULT_MAG";
                        heading_FaultLocation += ",SINGLE_MULTI_TLINE_FAULT_PH";
                        heading_FaultLocation += ",THRU_FAULTS_DETECTED";
                        String filename_FaultLocation = outputDirectory + "/DATA-DIODE-ABB-LAST-FAULT-LOCATION-FILE.CSV";
                        TextWriter productFile_FaultLocation = null;
                        if (isUsed_FAULTLOCATION)
                        {
                            if (File.Exists(filename_FaultLocation))
                            {
                                File.Delete(filename_FaultLocation);
                            }
                            productFile_FaultLocation = new StreamWriter(filename_FaultLocation);
                            productFile_FaultLocation.WriteLine(heading_FaultLocation);
                        }

                        // Transformer monitoring columns for TransformerMonitoringTable.
                        String heading_Transform = "CPU_DATE";
                        heading_Transform += ",CPU_TIME";
                        heading_Transform += ",RELAY_DATE";
                        heading_Transform += ",RELAY_TIME";
                        heading_Transform += ",SUBSTATION_NAME";
                        heading_Transform += ",DEVICE_NAME";
                        heading_Transform += ",INSTANCE_NUMBER";
                        heading_Transform += ",ACTUAL_VOLTAGE_SETPOINT";
                        heading_Transform += ",USER_VOLTAGE_SETPOINT";
                        heading_Transform += ",ACTIVE_POWER";
                        heading_Transform += ",REACTIVE_POWER";
                        heading_Transform += ",BUSBAR_VOLTAGE";
                        heading_Transform += ",AVERAGE_BUSBAR_VOLTAGE";
                        heading_Transform += ",LOAD_DEPENDENT_REDUCATION_VOLTAGE";
                        heading_Transform += ",CALCULATED_COMPENSATED_VOLTAGE";
                        heading_Transform += ",LOAD_CURRENT_MAGNITUDE";
                        heading_Transform += ",RELATIVE_TAP_POSITION";
                        heading_Transform += ",TRANSFORMER_REACTANCE";
                        heading_Transform += ",WINDING_HOTSPOT_TEMP";
                        heading_Transform += ",CALCULATED_TOP_OIL_TEMP";
                        heading_Transform += ",ACTUAL_AGING_RATE";
                        heading_Transform += ",REMAINING_AGE";
                        heading_Transform += ",PERCENT_LOSS_OF_LIFE";
                        String filenameTransform = outputDirectory + "/DATA-DIODE-ABB-TRANSFORMER-MONITORING-FILE.CSV";
                        TextWriter productFile_Transform = null;
                        if (isUsed_TRANS)
                        {
                            if (File.Exists(filenameTransform))
                            {
                                File.Delete(filenameTransform);
                            }
                            productFile_Transform = new StreamWriter(filenameTransform);
                            productFile_Transform.WriteLine(heading_Transform);
                        }

                        // Gas and liquid supervision columns for MediumSupervisionTable.
                        String heading_MediumSupervision = "CPU_DATE";
                        heading_MediumSupervision += ",CPU_TIME";
                        heading_MediumSupervision += ",RELAY_DATE";
                        heading_MediumSupervision += ",RELAY_TIME";
                        heading_MediumSupervision += ",SUBSTATION_NAME";
                        heading_MediumSupervision += ",DEVICE_NAME";
                        heading_MediumSupervision += ",GAS_PRESSURE_LEVEL";
                        heading_MediumSupervision += ",GAS_TEMP";
                        heading_MediumSupervision += ",LIQUID_PRESSURE_LEVEL";
                        heading_MediumSupervision += ",LIQUID_TEMP";
                        String filenameMediumSupervision = outputDirectory + "/DATA-DIODE-ABB-MEDIUM-SUPERVISION-FILE.CSV";
                        TextWriter productFile_MediumSupervision = null;
                        if (isUsed_MEDIUM)
                        {
                            if (File.Exists(filenameMediumSupervision))
                            {
                                File.Delete(filenameMediumSupervision);
                            }
                            productFile_MediumSupervision = new StreamWriter(filenameMediumSupervision);
                            productFile_MediumSupervision.WriteLine(heading_MediumSupervision);
                        }

                        // Energy supply and demand columns for EnergyTable.
                        String heading_Energy = "CPU_DATE";
                        heading_Energy += ",CPU_TIME";
                        heading_Energy += ",RELAY_DATE";
                        heading_Energy += ",RELAY_TIME";
                        heading_Energy += ",SUBSTATION_NAME";
                        heading_Energy += ",DEVICE_NAME";
                        heading_Energy += ",INSTANCE_NUMBER";
                        heading_Energy += ",REACTIVE_ENERGY_DEMAND";
                        heading_Energy += ",REAL_ENERGY_DEMAND";
                        heading_Energy += ",REACTIVE_ENERGY_SUPPLY";
                        heading_Energy += ",REAL_ENERGY_SUPPLY";
                        String filenameEnergy = outputDirectory + "/DATA-DIODE-ABB-ENERGY-SUPPLY-DEMAND-FILE.CSV";
                        TextWriter productFile_Energy = null;
                        if (isUsed_ENERGY)
                        {
                            if (File.Exists(filenameEnergy))
                            {
                                File.Delete(filenameEnergy);
                            }
                            productFile_Energy = new StreamWriter(filenameEnergy);
                            productFile_Energy.WriteLine(heading_Energy);
                        }

                        // Current harmonics columns for CurrentHarmonicsTable.
                        String heading_CurrentHarmonics = "CPU_DATE";
                        heading_CurrentHarmonics += ",CPU_TIME";
                        heading_CurrentHarmonics += ",RELAY_DATE";
                        heading_CurrentHarmonics += ",RELAY_TIME";
                        heading_CurrentHarmonics += ",SUBSTATION_NAME";
                        heading_CurrentHarmonics += ",DEVICE_NAME";
                        heading_CurrentHarmonics += ",CREST_FACTOR_IA";
                        heading_CurrentHarmonics += ",CREST_FACTOR_IB";
                        heading_CurrentHarmonics += ",CREST_FACTOR_IC";
                        heading_CurrentHarmonics += ",CREST_FACTOR_IN";
                        heading_CurrentHarmonics += ",HARMONIC_RMS_IA";
                        heading_CurrentHarmonics += ",HARMONIC_RMS_IB";
                        heading_CurrentHarmonics += ",HARMONIC_RMS_IC";
                        heading_CurrentHarmonics += ",HARMONIC_RMS_IN";
                        heading_CurrentHarmonics += ",TOTAL_DEMAND_DISTORTION_IA";
                        heading_CurrentHarmonics += ",TOTAL_DEMAND_DISTORTION_IB";
                        heading_CurrentHarmonics += ",TOTAL_DEMAND_DISTORTION_IC";
                        heading_CurrentHarmonics += ",TOTAL_DEMAND_DISTORTION_IN";
                        heading_CurrentHarmonics += ",TOTAL_HARMONIC_DISTORTION_IA";
                        heading_CurrentHarmonics += ",TOTAL_HARMONIC_DISTORTION_IB";
                        heading_CurrentHarmonics += ",TOTAL_HARMONIC_DISTORTION_IC";
                        heading_CurrentHarmonics += ",TOTAL_HARMONIC_DISTORTION_IN";
                        String filenameCurrentHarmonics = outputDirectory + "/DATA-DIODE-ABB-CURRENT-HARMONICS-FILE.CSV";
                        TextWriter productFile_CurrentHarmonics = null;
                        if (isUsed_CURHARMONICS)
                        {
                            if (File.Exists(filenameCurrentHarmonics))
                            {
                                File.Delete(filenameCurrentHarmonics);
                            }
                            productFile_CurrentHarmonics = new StreamWriter(filenameCurrentHarmonics);
                            productFile_CurrentHarmonics.WriteLine(heading_CurrentHarmonics);
                        }

                        // Voltage harmonics columns for VoltageHarmonicsTable.
                        String heading_VoltageHarmonics = "CPU_DATE";
                        heading_VoltageHarmonics += ",CPU_TIME";
                        heading_VoltageHarmonics += ",RELAY_DATE";
                        heading_VoltageHarmonics += ",RELAY_TIME";
                        heading_VoltageHarmonics += ",SUBSTATION_NAME";
                        heading_VoltageHarmonics += ",DEVICE_NAME";
                        heading_VoltageHarmonics += ",CREST_FACTOR_VA";
                        heading_VoltageHarmonics += ",CREST_FACTOR_VB";
                        heading_VoltageHarmonics += ",CREST_FACTOR_VC";
                        heading_VoltageHarmonics += ",CREST_FACTOR_VN";
                        heading_VoltageHarmonics += ",CREST_FACTOR_VAB";
                        heading_VoltageHarmonics += ",CREST_FACTOR_VBC";
                        heading_VoltageHarmonics += ",CREST_FACTOR_VCA";
                        heading_VoltageHarmonics += ",HARMONIC_RMS_VA";
                        heading_VoltageHarmonics += ",HARMONIC_RMS_VB";
                        heading_VoltageHarmonics += ",HARMONIC_RMS_VC";
                        heading_VoltageHarmonics += ",HARMONIC_RMS_VN";
                        heading_VoltageHarmonics += ",HARMONIC_RMS_VAB";
                        heading_VoltageHarmonics += ",HARMONIC_RMS_VBC";
                        heading_VoltageHarmonics += ",HARMONIC_RMS_VCA";
                        heading_VoltageHarmonics += ",TOTAL_HARMONIC_DISTORTION_VA";
                        heading_VoltageHarmonics += ",TOTAL_HARMONIC_DISTORTION_VB";
                        heading_VoltageHarmonics += ",TOTAL_HARMONIC_DISTORTION_VC";
                        heading_VoltageHarmonics += ",TOTAL_HARMONIC_DISTORTION_VN";
                        heading_VoltageHarmonics += ",TOTAL_HARMONIC_DISTORTION_VAB";
                        heading_VoltageHarmonics += ",TOTAL_HARMONIC_DISTORTION_VBC";
                        heading_VoltageHarmonics += ",TOTAL_HARMONIC_DISTORTION_VCA";
                        String filenameVoltageHarmonics = outputDirectory + "/DATA-DIODE-ABB-VOLTAGE-HARMONICS-FILE.CSV";
                        TextWriter productFile_VoltageHarmonics = null;
                        if (isUsed_VOLHARMONICS)
                        {
                            if (File.Exists(filenameVoltageHarmonics))
                            {
                                File.Delete(filenameVoltageHarmonics);
                            }
                            productFile_VoltageHarmonics = new StreamWriter(filenameVoltageHarmonics);
                            productFile_VoltageHarmonics.WriteLine(heading_VoltageHarmonics);
                        }


                        // Each table method receives the open writer and writes its own rows.
                        foreach (PeriodicABBData info in abbDevices)
                        {
                            if (isUsed_PHASEMETER)
                            {
                                if (info.DeterminePhaseMeteringTable())
                                {
                                    info.PhaseMeteringTable(productFileABBMeter);
                                }
                            }
                            if (isUsed_POWERSYS)
                            {
                                if (info.DeterminePowerSystemTable())
                                {
                                    info.PowerSystemTable(productFileABBPowerSystem);
                                }
                            }
                            if (isUsed_FAULTSUM)
                            {
                                if (info.DetermineFaultSummaryTable(abbFaultSummary))
                                {
                                    info.FaultSummaryTable(productFile_FaultSummary);
                                }
                            }
                            if (isUsed_FAULTLOCATION)
                            {
                                if (info.DetermineFaultLocationTable(abbFaultLocation))
                                {
                                    info.FaultLocationTable(productFile_FaultLocation);
                                }
                            }
                            if (isUsed_TRANS)
                            {
                                if (info.DetermineTransformerTable())
                                {
                                    info.TransformerMonitoringTable(productFile_Transform);
                                }
                            }
                            if (isUsed_MEDIUM)
                            {
                                if (info.DetermineMediumSupervisionTable())
                                {
                                    info.MediumSupervisionTable(productFile_MediumSupervision);
                                }
                            }
                            if (isUsed_ENERGY)
                            {
                                if (info.DetermineEnergyTable())
                                {
                                    info.EnergyTable(productFile_Energy);
                                }
                            }
                            if (isUsed_CURHARMONICS)
                            {
                                if (info.DetermineCurrentHarmonicsTable())
                                {
                                    info.CurrentHarmonicsTable(productFile_CurrentHarmonics);
                                }
                            }
                            if (isUsed_VOLHARMONICS)
                            {
                                if (info.DetermineVoltageHarmonicsTable())
                                {
                                    info.VoltageHarmonicsTable(productFile_VoltageHarmonics);
                                }
                            }

                        }

                        // Writers are closed under the flags that opened them.
                        if (isUsed_PHASEMETER)
                        {
                            productFileABBMeter.Close();
                            productFileABBMeter.Dispose();
                        }
                        if (isUsed_POWERSYS)
                        {
                            productFileABBPowerSystem.Close();
                            productFileABBPowerSystem.Dispose();
                        }
                        if (isUsed_FAULTSUM)
                        {
                            productFile_FaultSummary.Close();
                            productFile_FaultSummary.Dispose();
                        }
                        if (isUsed_FAULTLOCATION)
                        {
                            productFile_FaultLocation.Close();
                            productFile_FaultLocation.Dispose();
                        }
                        if (isUsed_TRANS)
                        {
                            productFile_Transform.Close();
                            productFile_Transform.Dispose();
                        }
                        if (isUsed_MEDIUM)
                        {
                            productFile_MediumSupervision.Close();
                            productFile_MediumSupervision.Dispose();
                        }
                        if (isUsed_ENERGY)
                        {
                            productFile_Energy.Close();
                            productFile_Energy.Dispose();
                        }
                        if (isUsed_CURHARMONICS)
                        {
                            productFile_CurrentHarmonics.Close();
                            productFile_CurrentHarmonics.Dispose();
                        }
                        if (isUsed_VOLHARMONICS)
                        {
                            productFile_VoltageHarmonics.Close();
                            productFile_VoltageHarmonics.Dispose();
                        }
                    }
                    catch(Exception e)
                    {
                        MaintainLog.AddToLog("Exception detected while creating ABB report files, program will stop running: " + e.Message + "\r\n", activityFile);
                    }
                    

                }

                // Syslog alarm report. This block has no catch of its own, so an exception here
                // leaves the finally block and RunAnalytics, and the tables after it are not
                // written.
                if (syslogMessages.Count > 0)
                {
                    String headingSyslog = "CPU_DATE";
                    headingSyslog += ",CPU_TIME";
                    headingSyslog += ",SUBSTATION_NAME";
                    headingSyslog += ",DEVICE_NAME";
                    headingSyslog += ",ALARM_DATETIME";
                    headingSyslog += ",ALARM_SEVERITY";
                    headingSyslog += ",ALARM_FACILITY";
                    headingSyslog += ",ALARM_MESSAGE";
                    String filenameSyslog = outputDirectory + "/DATA-DIODE-SYSLOG-ALARM-REPORT.CSV";
                    if (File.Exists(filenameSyslog))
                    {
                        File.Delete(filenameSyslog);
                    }
                    using (TextWriter productFileSyslog = new StreamWriter(filenameSyslog))
                    {
                        productFileSyslog.WriteLine(headingSyslog);
                        // Every alarm of every parsed syslog file is written in file order, each
                        // line fully formatted by GetSyslogMessage.
                        foreach (SyslogParser parsedLog in syslogMessages)
                        {
                            for (int i = 0; i < parsedLog.GetAlarmCount(); i++)
                            {
                                String tempMessage = parsedLog.GetSyslogMessage(i);
                                productFileSyslog.WriteLine(tempMessage);
                            }
                        }
                    }
                }

                // Tables for micomDevices: flags set over all devices, a writer per used table,
                // then one line per device for each table it has. Like the syslog block, it has no
                // catch of its own.
                if (micomDevices.Count > 0)
                {
                    Boolean isUsed_PHASEMEAS = false;
                    Boolean isUsed_PHASEDIF = false;
                    Boolean isUsed_SEQUENCE = false;
                    Boolean isUsed_POWER = false;

                    for (int i = 0; i < micomDevices.Count; i++)
                    {
                        if (micomDevices[i].DeterminePhaseMeasurementsTable())
                        {
                            isUsed_PHASEMEAS = true;
                        }
                        if (micomDevices[i].DeterminePhaseDifferentialTable())
                        {
                            isUsed_PHASEDIF = true;
                        }
                        if (micomDevices[i].DetermineSequenceComponentsTable())
                        {
                            isUsed_SEQUENCE = true;
                        }
                        if (micomDevices[i].DeterminePowerTable())
                        {
                            isUsed_POWER = true;
                        }
                    }


                    // Phase measurement columns matching the lines from GetPhaseMeasurements.
                    String headingPhaseMEasurements = "CPU_DATE";
                    headingPhaseMEasurements += ",CPU_TIME";
                    headingPhaseMEasurements += ",SUBSTATION_NAME";
                    headingPhaseMEasurements += ",DEVICE_NAME";
                    headingPhaseMEasurements += ",IA_MAG";
                    headingPhaseMEasurements += ",IA_PH";
                    headingPhaseMEasurements += ",IB_MAG";
                    headingPhaseMEasurements += ",IB_PH";
                    headingPhaseMEasurements += ",IC_MAG";
                    headingPhaseMEasurements += ",IC_PH";
                    headingPhaseMEasurements += ",IN_MAG";
                    headingPhaseMEasurements += ",IN_PH";
                    headingPhaseMEasurements += ",VA_MAG";
                    headingPhaseMEasurements += ",VA_PH";
                    headingPhaseMEasurements += ",VB_MAG";
                    headingPhaseMEasurements += ",VB_PH";
                    headingPhaseMEasurements += ",VC_MAG";
                    headingPhaseMEasurements += ",VC_PH";
                    headingPhaseMEasurements += ",VAB_MAG";
                    headingPhaseMEasurements += ",VAB_PH";
                    headingPhaseMEasurements += ",VBC_MAG";
                    headingPhaseMEasurements += ",VBC_PH";
                    headingPhaseMEasurements += ",VCA_MAG";
                    headingPhaseMEasurements += ",VCA_PH";
                    headingPhaseMEasurements += ",IA_RMS";
                    headingPhaseMEasurements += ",IB_RMS";
                    headingPhaseMEasurements += ",IC_RMS";
                    headingPhaseMEasurements += ",FREQUENCY";
                    String filenamePhaseMEasurements = outputDirectory + "/DATA-DIODE-MICOM-PHASE-MEASUREMENTS-FILE.CSV";
                    TextWriter productFilePhaseMeasurements = null;
                    if (isUsed_PHASEMEAS)
                    {
                        if (File.Exists(filenamePhaseMEasurements))
                        {
                            File.Delete(filenamePhaseMEasurements);
                        }
                        productFilePhaseMeasurements = new StreamWriter(filenamePhaseMEasurements);
                        productFilePhaseMeasurements.WriteLine(headingPhaseMEasurements);
                    }

                    // Phase differential columns: local currents, two remote channels and bias
                    // magnitudes, matching GetPhaseDifferential.
                    String headingPhaseDifferential = "CPU_DATE";
                    headingPhaseDifferential += ",CPU_TIME";
                    headingPhaseDifferential += ",SUBSTATION_NAME";
                    headingPhaseDifferential += ",DEVICE_NAME";
                    headingPhaseDifferential += ",LOCAL_IA_MAG";
                    headingPhaseDifferential += ",LOCAL_IA_PH";
                    headingPhaseDifferential += ",LOCAL_IB_MAG";
                    headingPhaseDifferential += ",LOCAL_IB_PH";
                    headingPhaseDifferential += ",LOCAL_IC_MAG";
                    headingPhaseDifferential += ",LOCAL_IC_PH";
                    headingPhaseDifferential += ",REMOTE_CH1_IA_MAG";
                    headingPhaseDifferential += ",REMOTE_CH1_IA_PH";
                    headingPhaseDifferential += ",REMOTE_CH1_IB_MAG";
                    headingPhaseDifferential += ",REMOTE_CH1_IB_PH";
                    headingPhaseDifferential += ",REMOTE_CH1_IC_MAG";
                    headingPhaseDifferential += ",REMOTE_CH1_IC_PH";
                    headingPhaseDifferential += ",REMOTE_CH2_IA_MAG";
                    headingPhaseDifferential += ",REMOTE_CH2_IA_PH";
                    headingPhaseDifferential += ",REMOTE_CH2_IB_MAG";
                    headingPhaseDifferential += ",REMOTE_CH2_IB_PH";
                    headingPhaseDifferential += ",REMOTE_CH2_IC_MAG";
                    headingPhaseDifferential += ",REMOTE_CH2_IC_PH";
                    headingPhaseDifferential += ",BIAS_IA_MAG";
                    headingPhaseDifferential += ",BIAS_IB_MAG";
                    headingPhaseDifferential += ",BIAS_IC_MAG";
                    String filenamePHaseDifferential = outputDirectory + "/DATA-DIODE-MICOM-PHASE-DIFFERENTIAL-FILE.CSV";
                    TextWriter productFilePhaseDifferential = null;
                    if (isUsed_PHASEDIF)
                    {
                        if (File.Exists(filenamePHaseDifferential))
                        {
                            File.Delete(filenamePHaseDifferential);
                        }
                        productFilePhaseDifferential = new StreamWriter(filenamePHaseDifferential);
                        productFilePhaseDifferential.WriteLine(headingPhaseDifferential);
                    }

                    // Sequence component columns matching GetSequenceComponents.
                    String headingSequenceComponents = "CPU_DATE";
                    headingSequenceComponents += ",CPU_TIME";
                    headingSequenceComponents += ",SUBSTATION_NAME";
                    headingSequenceComponents += ",DEVICE_NAME";
                    headingSequenceComponents += ",I1_MAG";
                    headingSequenceComponents += ",I1_PH";
                    headingSequenceComponents += ",I2_MAG";
                    headingSequenceComponents += ",I2_PH";
                    headingSequenceComponents += ",I0_MAG";
                    headingSequenceComponents += ",I0_PH";
                    headingSequenceComponents += ",V1_MAG";
                    headingSequenceComponents += ",V1_PH";
                    headingSequenceComponents += ",V2_MAG";
                    headingSequenceComponents += ",V2_PH";
                    headingSequenceComponents += ",V0_MAG";
                    headingSequenceComponents += ",V0_PH";
                    String filenameSequenceComponents = outputDirectory + "/DATA-DIODE-MICOM-SEQUENCE-COMPONENTS-FILE.CSV";
                    TextWriter productFileSequenceComponents = null;
                    if (isUsed_SEQUENCE)
                    {
                        if (File.Exists(filenameSequenceComponents))
                        {
                            File.Delete(filenameSequenceComponents);
                        }
                        productFileSequenceComponents = new StreamWriter(filenameSequenceComponents);
                        productFileSequenceComponents.WriteLine(headingSequenceComponents);
                    }

                    // Power value columns matching GetPowerValues.
                    String headingPowerValues = "CPU_DATE";
                    headingPowerValues += ",CPU_TIME";
                    headingPowerValues += ",SUBSTATION_NAME";
                    headingPowerValues += ",DEVICE_NAME";
                    headingPowerValues += ",VA_A";
                    headingPowerValues += ",VA_B";
                    headingPowerValues += ",VA_C";
                    headingPowerValues += ",VA_3P";
                    headingPowerValues += ",VARS_A";
                    headingPowerValues += ",VARS_B";
                    headingPowerValues += ",VARS_C";
                    headingPowerValues += ",VARS_3P";
                    headingPowerValues += ",WATTS_A";
                    headingPowerValues += ",WATTS_B";
                    headingPowerValues += ",WATTS_C";
                    headingPowerValues += ",WATTS_3P";
                    headingPowerValues += ",PF_A";
                    headingPowerValues += ",PF_B";
                    headingPowerValues += ",PF_C";
                    headingPowerValues += ",PF_3P";
                    String filenamePowerValues = outputDirectory + "/DATA-DIODE-MICOM-POWER-VALUES-FILE.CSV";
                    TextWriter productFilePowerValues = null;
                    if (isUsed_POWER)
                    {
                        if (File.Exists(filenamePowerValues))
                        {
                            File.Delete(filenamePowerValues);
                        }
                        productFilePowerValues = new StreamWriter(filenamePowerValues);
                        productFilePowerValues.WriteLine(headingPowerValues);
                    }

                    // The second pass calls the Determine methods again and relies on them
                    // repeating the first pass's answers, so that a writer exists for each write.
                    for (int i = 0; i < micomDevices.Count; i++)
                    {
                        if (micomDevices[i].DeterminePhaseMeasurementsTable())
                        {
                            String temp_PhaseMeasurements = micomDevices[i].GetPhaseMeasurements();
                            productFilePhaseMeasurements.WriteLine(temp_PhaseMeasurements);
                        }
                        if (micomDevices[i].DeterminePhaseDifferentialTable())
                        {
                            String temp_PhaseDif = micomDevices[i].GetPhaseDifferential();
                            productFilePhaseDifferential.WriteLine(temp_PhaseDif);
                        }
                        if (micomDevices[i].DetermineSequenceComponentsTable())
                        {
                            String temp_Sequence = micomDevices[i].GetSequenceComponents();
                            productFileSequenceComponents.WriteLine(temp_Sequence);
                        }
                        if (micomDevices[i].DeterminePowerTable())
                        {
                            String temp_Power = micomDevices[i].GetPowerValues();
                            productFilePowerValues.WriteLine(temp_Power);
                        }

                    }

                    // Closed under the flags that opened them.
                    if (isUsed_PHASEMEAS)
                    {
                        productFilePhaseMeasurements.Close();
                        productFilePhaseMeasurements.Dispose();
                    }
                    if (isUsed_PHASEDIF)
                    {
                        productFilePhaseDifferential.Close();
                        productFilePhaseDifferential.Dispose();
                    }
                    if (isUsed_SEQUENCE)
                    {
                        productFileSequenceComponents.Close();
                        productFileSequenceComponents.Dispose();
                    }
                    if (isUsed_POWER)
                    {
                        productFilePowerValues.Close();
                        productFilePowerValues.Dispose();
                    }
                }

            }
        }
    }
}
