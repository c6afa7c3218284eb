/*
 * Cross-checks relay, switch and GPS clock entries from configuration files against event,
 * COMTRADE, syslog and SNMP files collected from the field, and writes comma-separated .DIG
 * reports per station. RunValidation drives it. ReadConfigFiles first fills the shared static
 * lists of devices, switches and clocks. ReadOscFiles then matches each collected file back to
 * those entries by station and device name and records what the field reported. Only after both
 * passes are the relay, switch and clock reports written, with per-switch port statistics going
 * through WriteToPortStats; any exception is logged to the activity file and ends the run.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace WaveAnalytics
{
    /// <summary>
    /// All state lives in static fields, so a second instance shares and overwrites the paths of
    /// the first. The three lists keep growing across instances and runs, because nothing in this
    /// class ever clears them.
    /// </summary>
    class CommissioningValidation
    {
        /// <summary>
        /// Reports are written here as outputDirectory + '/' + a station-based name. Old port
        /// statistics files in this directory are deleted each time switch reports are produced.
        /// </summary>
        static string outputDirectory = "";
        static string configDirectory = "";
        /// <summary>
        /// The log file that the catch block in RunValidation passes to MaintainLog.AddToLog.
        /// </summary>
        static string activityFile = "";
        static string oscDirectory = "";
        /// <summary>
        /// Switch entries come from both the syslog and the SNMP configs. The protocol type stored
        /// in each entry decides which log reader may update it, so one switch can appear here
        /// twice.
        /// </summary>
        static List<ValidateSwitches> switches = new List<ValidateSwitches>();
        /// <summary>
        /// Clock entries are built the same way as switch entries, from both the syslog and the
        /// SNMP configs and tagged with their protocol type. ReadSyslogLOG and ReadSNMPLog each
        /// update only entries of their own type.
        /// </summary>
        static List<ValidateClocks> clocks = new List<ValidateClocks>();
        /// <summary>
        /// Relay entries from the Wavewin and MMS configs. The CEV/EVE and CFG readers look entries
        /// up here by config device and station name, so this list must be filled before those
        /// files are read.
        /// </summary>
        static List<ValidationInfo> devices = new List<ValidationInfo>();

        /// <summary>
        /// Only stores the four paths into the static fields; no file is touched until
        /// RunValidation runs.
        /// </summary>
        public CommissioningValidation(string configDir, string oscDir, string outputDir, string actFile )
        {
            configDirectory = configDir;
            oscDirectory = oscDir;
            outputDirectory = outputDir;
            activityFile = actFile;
        }

        /// <summary>
        /// Collapses runs of spaces: non-space characters are gathered into tokens, the tokens are
        /// joined with commas, and the result is split on commas. For "a  b c" this gives "a,b,c"
        /// and three fields. A token that itself contains a comma is split again, so "x,y z" also
        /// gives three fields. An empty or all-space line yields a single empty string.
        /// </summary>
        static string[] ParseLineWMultiSpaces(string line)
        {
            string fullString = "";
            string currentString = "";
            int cnt = 0;
            for (int i = 0; i < line.Length; i++)
            {
                if (line[i] != ' ')
                {
                    currentString += line[i];
                }

                // The end-of-line test lets the final token be emitted even with no trailing
                // space. When the last character is not a space, it has already been appended
                // above.
                if (line[i] == ' ' || i == line.Length - 1) // Found a space, or it's the end of line
                {
                    if (currentString.Length > 0)
                    {
                        if (cnt == 0)
                        {
                            fullString = currentString;
                        }
                        else
                        {
                            fullString = fullString + ',' + currentString;
                        }
                        currentString = "";
                        cnt++;
                    }
                }
            }
            string[] fileFields = fullString.Split(',');

            return fileFields;
        }


        /// <summary>
        /// Fills the event-side station and device names for a relay from a CEV/EVE text file. The
        /// file's own name carries the config station in comma field 3 and the device in comma
        /// field 4.
        /// </summary>
        void ReadCEVFile (string oscFile, string filenameNoDir)
        {
            // Once any device is loaded, the filename must have at least five comma-separated
            // fields. Otherwise the lookup below throws, and the whole run stops in the catch
            // block of RunValidation.
            string[] filenameElements = filenameNoDir.Split(',');

            // Only the first device with a matching config name is tested for the station. If that
            // entry belongs to another station, the file is skipped, even when a later entry would
            // match both.
            int Index = devices.FindIndex((ValidationInfo x) => x.configDeviceName == filenameElements[4]);

            if ((Index != -1) && ( devices[Index].configStationName == filenameElements[3]))      // Found a match for Station and Device in Config File read earlier
            {                
                string[] lines = System.IO.File.ReadAllLines(oscFile);

                foreach (string line in lines)
                {
                    // A line naming both the device (RID) and the station (SID or TID) carries
                    // both values. It is handled first and then skipped by the continue, so the
                    // looser checks below never see it.
                    if (line.Contains("RID"))
                    {
                        if (line.Contains("SID") || line.Contains("TID"))
                        {
                            if (line.Contains("="))
                            {
                                // Device text starts after the first '='. For RID="Relay1",
                                // SID="Sub1" this is "Relay1", SID="Sub1", where
                                // LastIndexOf("SID") is 10. Subtracting 3 cuts the closing quote,
                                // comma and space, which leaves "Relay1 and, after quote removal,
                                // Relay1.
                                string myDevice = line.Substring(line.IndexOf("=") + 1);

                                if (line.Contains("SID"))
                                    myDevice = myDevice.Substring(0, myDevice.LastIndexOf ("SID") - 3);
                                if (line.Contains("TID"))
                                    myDevice = myDevice.Substring(0, myDevice.LastIndexOf("TID") - 3);

                                myDevice = myDevice.Trim();
                                myDevice = myDevice.Replace("\"", "");     // Remove the quotes
                                devices[Index].oscDeviceName = myDevice;   // Device Name for STM Event File
                             
                                // The station is everything after the last '=', so in the same
                                // example it is "Sub1", which becomes Sub1 once trimmed and
                                // unquoted.
                                string myStation = line.Substring(line.LastIndexOf("=") + 1);
                                myStation = myStation.Trim();
                                myStation = myStation.Replace("\"", "");     // Remove the quotes
                                devices[Index].oscStationName = myStation;   // Station Name for STM Event File

                                continue;       // If we find this one we don't need to look for the lines below
                            }
                        }
                    }
                    // Any line with RID or DID and an '=' sets the device name from the text after
                    // the last '='. The RID: and RID= forms are already covered by the plain
                    // substring test. Later matching lines overwrite earlier ones, so the last one
                    // in the file wins.
                    if (line.Contains("RID") || line.Contains("DID") || line.Contains("RID:") || line.Contains("DID:") || line.Contains("RID=") || line.Contains("DID="))
                    {
                        if (line.Contains("="))
                        {
                            string myDevice = line.Substring(line.LastIndexOf("=") + 1);
                            myDevice = myDevice.Trim();
                            myDevice = myDevice.Replace("\"", "");     // Remove the quotes
                            devices[Index].oscDeviceName = myDevice;   // Device Name for STM Event File
                        }
                    }

                    // Unlike the RID test, SID and TID must be followed by a space, colon or '=',
                    // so a word such as SIDE alone does not count. A line that passes both this
                    // test and the device test takes the same after-last-'=' text for both device
                    // and station.
                    if (line.Contains("SID ") || line.Contains("TID ") || line.Contains("SID:") || line.Contains("TID:") || line.Contains("SID=") || line.Contains("TID="))
                    {
                        if (line.Contains("="))
                        {
                            string myStation = line.Substring(line.LastIndexOf("=") + 1);
                            myStation = myStation.Trim();
                            myStation = myStation.Replace("\"", "");     // Remove the quotes
                            devices[Index].oscStationName = myStation;   // Station Name for STM Event File
                        }
                    }
                }
                // Counted once per matching file, not once per line. The path of the last matching
                // file is kept, wrapped in quotes, because the report is comma-separated and these
                // filenames contain commas.
                devices[Index].fileCount++;
                devices[Index].filename = "\"" + oscFile + "\"";
            }
        }

        /// <summary>
        /// For a COMTRADE configuration file, the first two comma fields of the first line become
        /// the event-side station and device names. An empty file makes lines[0] throw, and a first
        /// line without a comma makes lineFields[1] throw.
        /// </summary>
        void ReadCOMTRADEFile(string oscFile, string filenameNoDir)        // .CFG file
        {
            string[] filenameElements = filenameNoDir.Split(',');

            int Index = devices.FindIndex((ValidationInfo x) => x.configDeviceName == filenameElements[4]);

            // Uses the same first-match lookup and station check as ReadCEVFile. Both readers
            // write the same fields, so whichever matching file comes later in the directory
            // listing wins.
            if ((Index != -1) && (devices[Index].configStationName == filenameElements[3]))      // Found a match for Station and Device in Config File read earlier
            {
                string[] lines = System.IO.File.ReadAllLines(oscFile);          // CFG file
                String[] lineFields = lines[0].Split(',');

                devices[Index].oscStationName = lineFields[0];
                devices[Index].oscDeviceName = lineFields[1];             

                devices[Index].fileCount++;
                devices[Index].filename = "\"" + oscFile + "\"";
            }
        }

        void ReadOscFiles(string[] oscFiles)
        {
            foreach (string oscFile in oscFiles)        // For each file in the Data Files directory
            {
                // The type is the text after the last '.', upper-cased so .cev and .CEV match. A
                // name with no '.' gives LastIndexOf -1, so the whole path becomes the type and
                // matches nothing.
                string fileType = oscFile.Substring(oscFile.LastIndexOf('.') + 1);
                string noDir = Path.GetFileName(oscFile);

                fileType = fileType.ToUpper();

                if ( fileType == "CEV" || fileType == "EVE")
                {
                    ReadCEVFile(oscFile, noDir);
                }

                if (fileType == "CFG")
                {
                    ReadCOMTRADEFile(oscFile, noDir);       
                }

                // The LOG tests look at the full path, including directories. The checks are
                // separate ifs, so a path containing both SysLogServer and SNMP_Manager is read by
                // both log readers.
                if (fileType == "LOG" && oscFile.Contains("SysLogServer"))
                {
                    ReadSyslogLOG(oscFile);
                }

                if (fileType == "LOG" && oscFile.Contains("SNMP_Manager"))
                {
                    ReadSNMPLog(oscFile);
                }
            }
        }

        /// <summary>
        /// Rebuilds syslog messages that wrapped onto following lines. A line starting with '&lt;'
        /// opens a message, any other line is appended to the previous one, and lines before the
        /// first '&lt;' are dropped.
        /// </summary>
        void ReadSyslogLOG(string logFile)
        {
            List<string> messages = new List<string>();

            string[] lines = System.IO.File.ReadAllLines(logFile);

            foreach (string line in lines)      // Syslog messages wrap around to the next line if too long, need to put back together
            {
                // In syslog format each message begins with its priority in angle brackets, which
                // is what marks a new message here.
                if (line.Length > 0 && line[0] == '<')
                {
                    messages.Add(line);
                }
                else
                {
                    if (messages.Count > 0)
                        messages[messages.Count - 1] = messages[messages.Count - 1] + line;
                }
            }

            foreach (string line in messages)
            {
                string[] messageFields;
					
                // The device name is expected in the last comma field of the message. Its trimmed
                // text decides whether this is a switch or a clock message, with the switch models
                // tested first.
                messageFields = line.Split(',');

                if (messageFields[messageFields.Length - 1].Trim().Contains("2228") || messageFields[messageFields.Length - 1].Trim().Contains("2100") || messageFields[messageFields.Length - 1].Trim().Contains("909R") || messageFields[messageFields.Length - 1].Trim().Contains("1600") || messageFields[messageFields.Length - 1].Trim().Contains("910") || messageFields[messageFields.Length - 1].Trim().Contains("8388") || messageFields[messageFields.Length - 1].Trim().Contains("1510"))   // Switch
                {          
                    // Taking the text after the first '>' skips the syslog priority prefix;
                    // without a '>', IndexOf returns -1 and the whole line is used. The remainder
                    // is split on runs of spaces.
                    string[] lineFields = ParseLineWMultiSpaces(line.Substring(line.IndexOf('>') + 1));

                    int IPindex = -1;                                //  Device's IP could be at various spots in this field, find it
                    for (int x = 0; x < lineFields.Length; x++)
                    {
                        if (lineFields[x].Count(c => c == '.') == 3)     // This field has a "dot" three times, it's the device IP address
                        {
                            IPindex = x;
                            break;
                        }
                    }

                    if (IPindex != -1)       // Found a switch IP address in the date (only the fields we will process would have the desired IP address)
                    {
                        string deviceIP = lineFields[IPindex];                  

                        // Only a Syslog-type switch entry whose config device name equals the
                        // trimmed last field is updated. A message with no such entry is ignored.
                        int deviceIndex = switches.FindIndex((ValidateSwitches x) => x.GetDeviceName() == messageFields[messageFields.Length - 1].Trim() && x.GetProtocolType() == "Syslog");

                        if (deviceIndex != -1)
                        {
                            switches[deviceIndex].SetDeviceIP(deviceIP);
                        }
                    }
                }
                else if (messageFields[messageFields.Length - 1].Trim().Contains("2488"))   // GPS Clock
                {                
                    // This splits on single spaces, so consecutive spaces give empty tokens. Token
                    // 1 is stored as the clock's reported name, and a message with no space makes
                    // lineFields[1] throw.
                    string[] lineFields = line.Split(' ');
                 
                    int deviceIndex = clocks.FindIndex((ValidateClocks x) => x.GetConfigDeviceName() == messageFields[messageFields.Length - 1].Trim() && x.GetProtocolType() == "Syslog");

                    if (deviceIndex != -1)
                    {
                        clocks[deviceIndex].SetDeviceName(lineFields[1]);
                    }
                }
            }
        }

        /// <summary>
        /// Reads an SNMP walk saved as comma-separated OID,value lines. The device name sits in
        /// comma field 4 of the filename, with the extension removed. Switch models take the first
        /// branch and return; the 2488 clock branch runs only otherwise.
        /// </summary>
        void ReadSNMPLog(string logFile)
        {
            // Parse name of log file to find out if this file applies to switch or clock   2488  or  2100 or 1600 or 8388 or 1510

            string fileNoPath = Path.GetFileName(logFile);
            // A filename with no '.' makes LastIndexOf return -1 and Substring throw. A name with
            // fewer than five comma fields throws on filenameFields[4].
            string fileNoExt = fileNoPath.Substring(0, fileNoPath.LastIndexOf('.'));

            string[] filenameFields = fileNoExt.Split(',');

            if (filenameFields[4].Trim().Contains("2228") || filenameFields[4].Trim().Contains("2100") || filenameFields[4].Trim().Contains("910") || filenameFields[4].Trim().Contains("1600") || filenameFields[4].Trim().Contains("8388") || filenameFields[4].Trim().Contains("1510") || filenameFields[4].Trim().Contains("909"))   // Switch
            {
                // Get Switch IP Address from OID 1.3.6.1.4.1.15004.4.3    Switch Management  sysCurAddrFaceplate     sysUpTime
                string[] lines = System.IO.File.ReadAllLines(logFile);

                // Looked up once for the whole file and only among SNMP-type switch entries. If
                // none matches, every update below is skipped, but the file is still scanned.
                int deviceIndex = -1;
                deviceIndex = switches.FindIndex((ValidateSwitches x) => x.GetDeviceName() == filenameFields[4].Trim() && x.GetProtocolType() == "SNMP");

                foreach (string line in lines)
                {
                    string[] lineFields = line.Split(',');

                    // Either OID sets the switch IP, so if both appear the later line wins. The
                    // value is comma field 1, trimmed, and a matching line without a comma makes
                    // lineFields[1] throw.
                    if(lineFields[0].Trim().Contains ("1.3.6.1.4.1.15004.4.3.1.1.0") || lineFields[0].Trim().Contains ("1.3.6.1.4.1.15004.4.3.1.4.0"))
                    {
                        if (deviceIndex != -1)
                        {
                            switches[deviceIndex].SetDeviceIP(lineFields[1].Trim());
                        }
                    }
                }

                // This second pass fills the port and PTP tables in file order. Attribute rows
                // apply only to ports already registered, so the registering rows must come
                // earlier in the file, as a walk in OID order gives.
                foreach (string line in lines)
                {
                    string[] lineFields = line.Split(',');
                    int val;

                    // -------------------------  Port OID number -------------- Index = lineFields[1]
                    if (lineFields[0].Trim().Contains("1.3.6.1.2.1.2.2.1.1.") && deviceIndex != -1)
                    {
                        // This OID is the ifIndex column of the standard interfaces table, and the
                        // port number comes from the row value, not the OID suffix. The trailing
                        // dot in the test keeps columns .10 to .19 from matching; for example,
                        // ...2.2.1.10.5 is not taken.
                        if (int.TryParse(lineFields[1].Trim(), out val))
                        {
                            switches[deviceIndex].AddPortStats(val);      // Add new port if it doesn't exist, otherwise nothing
                        }
                    }

                    // Each attribute row takes the port number from the last OID component; for
                    // example, 1.3.6.1.2.1.2.2.1.2.5 gives 5. FindPortNumber then maps that number
                    // to a list position, and unknown ports are ignored. Values are comma field 1,
                    // trimmed, so a value containing a comma keeps only its first part.
                    int portNumber;      // Parse port number from OID

                    // ------------------------  Port Identifier ----------------
                    if (lineFields[0].Trim().Contains("1.3.6.1.2.1.2.2.1.2.") && deviceIndex != -1 && int.TryParse(lineFields[0].Trim().Substring(lineFields[0].Trim().LastIndexOf('.') + 1), out portNumber))
                    {
                        int portIndex = switches[deviceIndex].FindPortNumber(portNumber);
                        if (portIndex != -1)
                        {
                            switches[deviceIndex].AddPortID(portIndex, lineFields[1].Trim());
                        }
                    }

                    // ------------------------  Port Media Type -----------------

                    if (lineFields[0].Trim().Contains("1.3.6.1.2.1.2.2.1.3.") && deviceIndex != -1 && int.TryParse(lineFields[0].Trim().Substring(lineFields[0].Trim().LastIndexOf('.') + 1), out portNumber))
                    {
                        int portIndex = switches[deviceIndex].FindPortNumber(portNumber);
                        if (portIndex != -1)
                        {
                            switches[deviceIndex].AddPortMedia(portIndex, lineFields[1].Trim());
                        }
                    }

                    // ------------------------  Port Forwarding State -----------------

                    if (lineFields[0].Trim().Contains("1.3.6.1.2.1.2.2.1.7.") && deviceIndex != -1 && int.TryParse(lineFields[0].Trim().Substring(lineFields[0].Trim().LastIndexOf('.') + 1), out portNumber))
                    {
                        int portIndex = switches[deviceIndex].FindPortNumber(portNumber);
                        if (portIndex != -1)
                        {
                            switches[deviceIndex].AddPortState(portIndex, lineFields[1].Trim());
                        }
                    }

                    // ------------------------  Port Operational State -----------------

                    if (lineFields[0].Trim().Contains("1.3.6.1.2.1.2.2.1.8.") && deviceIndex != -1 && int.TryParse(lineFields[0].Trim().Substring(lineFields[0].Trim().LastIndexOf('.') + 1), out portNumber))
                    {
                        int portIndex = switches[deviceIndex].FindPortNumber(portNumber);
                        if (portIndex != -1)
                        {
                            switches[deviceIndex].AddPortStatus(portIndex, lineFields[1].Trim());
                        }
                    }

                    // ------------------------  PTP OID number -------------- Index = lineFields[1]
                    if (lineFields[0].Trim().Contains("1.3.111.3.37.238.9999.1.5.1.3.") && deviceIndex != -1 && int.TryParse(lineFields[0].Trim().Substring(lineFields[0].Trim().LastIndexOf('.') + 1), out portNumber))
                    {
                        // PTP ports are registered from the OID suffix rather than the row value.
                        // The PTP rows that follow find them through FindPTPPortNumber only if
                        // these registration rows came first.
                        switches[deviceIndex].AddPTPStats(portNumber);      // Add new port if it doesn't exist, otherwise nothing
                    }

                    // ------------------------  PTP State ----------------
                    if (lineFields[0].Trim().Contains("1.3.111.3.37.238.9999.1.5.1.4.") && deviceIndex != -1 && int.TryParse(lineFields[0].Trim().Substring(lineFields[0].Trim().LastIndexOf('.') + 1), out portNumber))
                    {
                        int portIndex = switches[deviceIndex].FindPTPPortNumber(portNumber);
                        if (portIndex != -1)
                        {
                            switches[deviceIndex].AddPTPPortState(portIndex, lineFields[1].Trim());
                        }
                    }

                    // ------------------------  PTP Status -----------------

                    if (lineFields[0].Trim().Contains("1.3.111.3.37.238.9999.1.5.1.12.") && deviceIndex != -1 && int.TryParse(lineFields[0].Trim().Substring(lineFields[0].Trim().LastIndexOf('.') + 1), out portNumber))
                    {
                        int portIndex = switches[deviceIndex].FindPTPPortNumber(portNumber);
                        if (portIndex != -1)
                        {
                            switches[deviceIndex].AddPTPStatus(portIndex, lineFields[1].Trim());
                        }
                    }

                    // ------------------------  PTP Health -----------------

                    if (lineFields[0].Trim().Contains("1.3.111.3.37.238.9999.1.7.1.4.") && deviceIndex != -1 && int.TryParse(lineFields[0].Trim().Substring(lineFields[0].Trim().LastIndexOf('.') + 1), out portNumber))
                    {
                        int portIndex = switches[deviceIndex].FindPTPPortNumber(portNumber);
                        if (portIndex != -1)
                        {
                            switches[deviceIndex].AddPTPHealth(portIndex, lineFields[1].Trim());
                        }
                    }


                }
                // Returning here keeps a filename that names both a switch model and 2488 from
                // also being read as a clock.
                return;
            }   // 2228, 2100, 8388 or 1510

            // 2488 GPS Clock
            // Get Clock Device Name from OID 1.3.6.1.4.1.31823.1.2488.2.1.1.1  Device Name
            if (filenameFields[4].Trim().Contains("2488"))   // GPS Clock
            {                                
                string[] lines = System.IO.File.ReadAllLines(logFile);

                foreach (string line in lines)
                {
                    string[] lineFields = line.Split(',');

                    // The clock branch matches this OID exactly, not by substring. It takes the
                    // trimmed value after the first comma as the name the clock reports.
                    if (lineFields[0].Trim() == "1.3.6.1.4.1.31823.1.2488.2.1.1.1.0") 
                    {
                        // The lookup runs for each matching line, only among SNMP-type clock
                        // entries. With several matching lines, the last one sets the name.
                        int deviceIndex = clocks.FindIndex((ValidateClocks x) => x.GetConfigDeviceName() == filenameFields[4].Trim() && x.GetProtocolType() == "SNMP");
                        if (deviceIndex != -1)
                        {
                            clocks[deviceIndex].SetDeviceName(lineFields[1].Trim());
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Syslog devices need two files: the settings file supplies one station name for every
        /// device, and the address file supplies one row per device. Each line containing Station
        /// Name overwrites the station, so the last one wins. The value after the last '=' is kept
        /// untrimmed, and with no such line the station stays empty.
        /// </summary>
        void ReadSyslogConfig(string configFile, string settingsFile)         // IPaddresses.ini   SysLogSettings.txt
        {
            string stationName = "";
            string line;

            System.IO.StreamReader file = new System.IO.StreamReader(settingsFile);

            while((line = file.ReadLine()) != null)
            {
                if (line.Contains("Station Name"))
                {
                    stationName = line.Substring (line.LastIndexOf('=') + 1);
                }
            }

            file.Close();

            // ----------------------------------------
            //  Syslog     StationName (FirstName.txt)      DeviceNumber      Type       DeviceName       IP-Device1      Port-Registered    PortNumber      Status     
  
            file = new System.IO.StreamReader(configFile);

            while((line = file.ReadLine()) != null)
            {
                // Rows with a switch model in field 1 become Syslog switch entries, and rows with
                // 2488 become Syslog clock entries. Field 1 is passed as the device name and field
                // 0 as the third argument. Switch models are tested first, and rows with fewer
                // than two fields are skipped.
                string[] lineFields = line.Split(',');

                if(lineFields.Length > 1 && (lineFields[1].Contains("2228") ||lineFields[1].Contains("2100") || lineFields[1].Contains("8388") || lineFields[1].Contains("909") || lineFields[1].Contains("1600") || lineFields[1].Contains("910") || lineFields[1].Contains("1510")))  // Switch
                {
                    ValidateSwitches s = new ValidateSwitches(stationName, lineFields[1].Trim(), lineFields[0].Trim(), "Syslog");
                    switches.Add(s);
                }
                else if (lineFields.Length > 1 && lineFields[1].Contains("2488"))  // Clock
                {
                    ValidateClocks c = new ValidateClocks (stationName, lineFields[1].Trim(), lineFields[0].Trim(), "Syslog");
                    clocks.Add(c);
                }
            }
            file.Close();
        }

        void ReadSNMPConfig(string configFile)
        {
            System.IO.StreamReader file = new System.IO.StreamReader(configFile);
            string line;

            // ----------------------------------------
            // SNMP   File    DeviceNumber      Type       IP-Device1      DeviceName       Port-Registered    PortNumber      Status        StationName    
            //          0       1                  2          3                 4                 5              6              7             8

            while ((line = file.ReadLine()) != null)
            {
                string[] lineFields = line.Split(',');

                // Each row with at least five fields is classified by the model text in field 4.
                // Field 3 gives the station, field 4 the device name and field 0 the third
                // constructor argument, all trimmed. The protocol type is SNMP, so only
                // ReadSNMPLog updates these entries.
                if(lineFields.Length > 4 && (lineFields[4].Contains("2228") || lineFields[4].Contains("2100") || lineFields[4].Contains("8388") || lineFields[4].Contains("909") || lineFields[4].Contains("1600") || lineFields[4].Contains("910") || lineFields[4].Contains("1510")))      // Switch
                {
                    ValidateSwitches s = new ValidateSwitches(lineFields[3].Trim(), lineFields[4].Trim(), lineFields[0].Trim(), "SNMP");
                    switches.Add(s);
                }
                else if (lineFields.Length > 4 && lineFields[4].Contains("2488")) // Clock
                {
                    ValidateClocks c = new ValidateClocks (lineFields[3].Trim(), lineFields[4].Trim(), lineFields[0].Trim(), "SNMP");
                    clocks.Add(c);
                }
            }
            file.Close();
        }

        /// <summary>
        /// Builds CFC-type relay entries from an MMS ini file, one per qualifying row. Fields 1, 2,
        /// 4 and 5 give the IP, port, station and device.
        /// </summary>
        void ReadCFCConfig(string configFile)
        {
            using System.IO.StreamReader file = new System.IO.StreamReader(configFile);
            string line;

            while ((line = file.ReadLine()) != null)
            {
                // A line starting with ';' counts only when it has at least five commas and the
                // text between the ';' and the first comma is an integer. For example, ;12,... is
                // kept as a disabled device while ;comment is skipped. Any other non-empty line is
                // taken as enabled and must have at least six comma fields, or the field reads
                // below throw.
                if(line.Length > 0 && (line[0] != ';' || (line.Count(c => c == ',') >= 5 && int.TryParse(line.Split(',')[0].Substring(1), out _))))     // ';' before a device's entry disables it
                {
                    string[] lineFields = line.Split(',');
                    ValidationInfo newDevice = new ValidationInfo();

                    newDevice.IPaddress = lineFields[1].Trim();
                    newDevice.portNumber = lineFields[2].Trim();
                    newDevice.configStationName = lineFields[4].Trim();
                    newDevice.configDeviceName = lineFields[5].Trim();
                    newDevice.configType = "CFC";

                    if (line[0] != ';')
                    {
                        newDevice.enabled = "Enabled";
                    }
                    else
                    {
                        newDevice.enabled = "Disabled";
                    }

                    // Field 14 exists only when the row has 15 or more fields. Otherwise the
                    // password keeps whatever ValidationInfo sets by default.
                    if (lineFields.Length > 14)        // Don't show passwords that are empty
                    {
                        newDevice.password = lineFields[14].Trim();
                    }

                    devices.Add(newDevice);

                }
            }
            file.Close();
        }

        /// <summary>
        /// Builds Wavewin relay entries from a comma-separated text file. It skips short lines,
        /// lines without commas, the header row containing Port#(1), and rows whose field 4
        /// contains SCHEDULER.
        /// </summary>
        void ReadWWConfig(string configFile)
        {
            using System.IO.StreamReader file = new System.IO.StreamReader(configFile);
            string line;

            while ((line = file.ReadLine()) != null)
            {
                if (line.Length > 1 && line.Contains(',') && !line.Contains ("Port#(1)"))
                {
                    string[] lineFields = line.Split(',');

                    if (!lineFields[4].Contains("SCHEDULER"))
                    {
                        ValidationInfo newDevice = new ValidationInfo();

                        newDevice.configDeviceName = lineFields[4].Trim();
                        newDevice.configStationName = lineFields[6].Trim();

                        // Field 8 carries the address after IP=. The IP is whatever lies before
                        // the last ':' and the port whatever follows it, so an address without ':'
                        // makes LastIndexOf return -1 and Substring throw.
                        string IPandPort = lineFields[8].Substring(lineFields[8].IndexOf ("IP=") + 3);

                        newDevice.IPaddress = IPandPort.Substring(0, IPandPort.LastIndexOf(':')).Trim();
                        newDevice.portNumber = IPandPort.Substring(IPandPort.LastIndexOf(':') + 1).Trim();

                        // The password is the second '~'-separated piece of field 8, so that field
                        // must contain at least one '~'.
                        string[] passwordSplit = lineFields[8].Split('~');
                        newDevice.password = passwordSplit[1];

                        newDevice.configType = "Wavewin";

                        // A device name starting with '*' or a field 5 of exactly "0" marks the
                        // entry disabled. An empty device name makes the [0] index throw.
                        if (newDevice.configDeviceName[0] != '*' && lineFields[5].Trim() != "0")
                        {
                            newDevice.enabled = "Enabled";
                        }
                        else
                        {
                            newDevice.enabled = "Disabled";
                        }

                        devices.Add(newDevice);
                    }
                }
            }
            file.Close();
        }

        /// <summary>
        /// Routes each config file by its upper-cased extension and by substrings of its full path.
        /// The checks are separate ifs, so one file can feed more than one reader.
        /// </summary>
        void ReadConfigFiles(string[] configFiles)
        {
            // The syslog address and settings files can arrive in either order. Each path is
            // remembered, and ReadSyslogConfig runs when the second file of the pair is seen. Both
            // paths are then cleared so a later pair can be read. If only one of the two exists,
            // no syslog entries are built.
            string syslogSettingsFile = "";
            string syslogConfigFile = "";

            foreach (string configFile in configFiles)
            {
                string fileType = configFile.Substring(configFile.LastIndexOf('.') + 1).ToUpper();

                if (fileType == "TXT" && configFile.Contains("Wavewin"))
                {
                    ReadWWConfig(configFile);
                }

                // Files whose path contains Headers are kept out of the MMS reader.
                if (fileType == "INI" && configFile.Contains("MMS") && !configFile.Contains("Headers"))
                {                    
                    ReadCFCConfig(configFile);
                }

                if (fileType == "INI" && configFile.Contains("SNMP"))
                {
                    ReadSNMPConfig(configFile);
                }

                if (fileType == "INI" && configFile.Contains("IPaddresses"))
                {
                    syslogConfigFile = configFile;       
                    if (syslogConfigFile.Length > 0 && syslogSettingsFile.Length > 0)
                    {
                        ReadSyslogConfig(syslogConfigFile, syslogSettingsFile);
                        syslogConfigFile = "";
                        syslogSettingsFile = "";
                    }
                }

                if (fileType == "TXT" && configFile.Contains("SysLogSettings"))
                {
                    syslogSettingsFile = configFile;     
                    if (syslogConfigFile.Length > 0 && syslogSettingsFile.Length > 0)
                    {
                        ReadSyslogConfig(syslogConfigFile, syslogSettingsFile);
                        syslogConfigFile = "";
                        syslogSettingsFile = "";
                    }
                }
            }
        }

        /// <summary>
        /// Writes the port rows of one switch into a statistics file. A new file gets the header
        /// first, while an existing file is appended to without one. That is why RunValidation
        /// deletes these files before the first call.
        /// </summary>
        void WriteToPortStats(int PTPflag, string currentStation, string currentDevice, ValidateSwitches mySwitch)
        {
            // PTPflag 0 writes port columns only. Flag 1 matches each port to its PTP entry by
            // port number, and flag 2 pairs them by list position. Any other value writes nothing.
            if (PTPflag == 0)       // No PTP
            {
                string outLine1;
                string fileName;

                outLine1 = "->Config_Station_Name, Config_Device_Name, Port_Number, Port_ID, Port_MediaType, Port_State, Port_Status";

                // The name uses the station and the model label passed in, not the switch's own
                // device name, so two switches of the same model at one station share one file.
                fileName = outputDirectory + '/' + currentStation + ',' + currentDevice + ",DATA-DIODE-COMMISSIONING-ETHERNET-SWITCH-PORT-STATISTICS.DIG";

                // Both branches write the same rows; they differ only in whether the header is
                // written first.
                if (!System.IO.File.Exists(fileName))
                {
                    System.IO.File.WriteAllText(fileName, outLine1 + "\r\n");

                    int max = mySwitch.GetPortCount();

                    for (int i = 0; i < max; i++)
                    {
                        int mynum = mySwitch.GetPortNumber(i);
                        string myID = mySwitch.GetPortID(i);
                        string myMedia = mySwitch.GetPortMedia(i);
                        string myState = mySwitch.GetPortState(i);
                        string myStatus = mySwitch.GetPortStatus(i);

                        string out1 = mySwitch.GetStationName() + ',' + mySwitch.GetDeviceName() + ',' + mynum.ToString() + ',' + myID + ',' + myMedia + ',' + myState + ',' + myStatus;

                        System.IO.File.AppendAllText(fileName, out1 + "\r\n");

                    }
                }
                else
                {
                    int max = mySwitch.GetPortCount();

                    for (int i = 0; i < max; i++)
                    {
                        int mynum = mySwitch.GetPortNumber(i);
                        string myID = mySwitch.GetPortID(i);
                        string myMedia = mySwitch.GetPortMedia(i);
                        string myState = mySwitch.GetPortState(i);
                        string myStatus = mySwitch.GetPortStatus(i);

                        string out1 = mySwitch.GetStationName() + ',' + mySwitch.GetDeviceName() + ',' + mynum.ToString() + ',' + myID + ',' + myMedia + ',' + myState + ',' + myStatus;

                        System.IO.File.AppendAllText(fileName, out1 + "\r\n");

                    }
                }
            }

            else if (PTPflag == 1)      // Enhanced PTP
            {
                string outLine1;
                string fileName;

                outLine1 = "->Config_Station_Name, Config_Device_Name, Port_Number, Port_ID, Port_MediaType, Port_State, Port_Status, Port PTP State, Port PTP Status, Port PTP Protocol Engine Status";

                fileName = outputDirectory + '/' + currentStation + ',' + currentDevice + ",DATA-DIODE-COMMISSIONING-ETHERNET-SWITCH-PORT-STATISTICS.DIG";

                if (!System.IO.File.Exists(fileName))
                {
                    System.IO.File.WriteAllText(fileName, outLine1 + "\r\n");

                    int max = mySwitch.GetPortCount();
                    int maxPTP = mySwitch.GetPTPCount();

                    for (int i = 0; i < max; i++)
                    {
                        int portNum = mySwitch.GetPortNumber(i);
                        string myID = mySwitch.GetPortID(i);
                        string myMedia = mySwitch.GetPortMedia(i);
                        string myState = mySwitch.GetPortState(i);
                        string myStatus = mySwitch.GetPortStatus(i);
                        string myPTPState = "";
                        string myPTPStatus = "";
                        string myPTPHealth = "";

                        // Ports without a PTP entry, or a switch with no PTP entries at all, get
                        // three empty PTP columns.
                        if (maxPTP > 0)
                        {
                            int ptpPortIndex = mySwitch.FindPTPPortNumber(portNum);
                            if (ptpPortIndex != -1)
                            {
                                myPTPState = mySwitch.GetPTPState(ptpPortIndex);
                                myPTPStatus = mySwitch.GetPTPStatus(ptpPortIndex);
                                myPTPHealth = mySwitch.GetPTPHealth(ptpPortIndex);
                            }
                        }

                        string out1 = mySwitch.GetStationName() + ',' + mySwitch.GetDeviceName() + ',' + portNum.ToString() + ',' + myID + ',' + myMedia + ',' + myState + ',' + myStatus + ',' + myPTPStatus + ',' + myPTPHealth + ',' + myPTPState;

                        System.IO.File.AppendAllText(fileName, out1 + "\r\n");
                    }
                }
                else
                {
                    int max = mySwitch.GetPortCount();
                    int maxPTP = mySwitch.GetPTPCount();

                    for (int i = 0; i < max; i++)
                    {
                        int portNum = mySwitch.GetPortNumber(i);
                        string myID = mySwitch.GetPortID(i);
                        string myMedia = mySwitch.GetPortMedia(i);
                        string myState = mySwitch.GetPortState(i);
                        string myStatus = mySwitch.GetPortStatus(i);
                        string myPTPState = "";
                        string myPTPStatus = "";
                        string myPTPHealth = "";

                        if (maxPTP > 0)
                        {
                            int ptpPortIndex = mySwitch.FindPTPPortNumber(portNum);
                            if (ptpPortIndex != -1)
                            {
                                myPTPState = mySwitch.GetPTPState(ptpPortIndex);
                                myPTPStatus = mySwitch.GetPTPStatus(ptpPortIndex);
                                myPTPHealth = mySwitch.GetPTPHealth(ptpPortIndex);
                            }
                        }

                        string out1 = mySwitch.GetStationName() + ',' + mySwitch.GetDeviceName() + ',' + portNum.ToString() + ',' + myID + ',' + myMedia + ',' + myState + ',' + myStatus + ',' + myPTPStatus + ',' + myPTPHealth + ',' + myPTPState;
                        System.IO.File.AppendAllText(fileName, out1 + "\r\n");
                    }

                }

            }

            else if (PTPflag == 2)      // RMC8388 and RMC46888 type of switch
            {
                string outLine1;
                string fileName;

                outLine1 = "->Config_Station_Name, Config_Device_Name, Port_Number, Port_ID, Port_MediaType, Port_State, Port_Status, Port PTP State, Port PTP Status, Port PTP Protocol Engine Status";

                fileName = outputDirectory + '/' + currentStation + ',' + currentDevice + ",DATA-DIODE-COMMISSIONING-ETHERNET-SWITCH-PORT-STATISTICS.DIG";

                if (!System.IO.File.Exists(fileName))
                {
                    System.IO.File.WriteAllText(fileName, outLine1 + "\r\n");

                    int max = mySwitch.GetPortCount();
                    int maxPTP = mySwitch.GetPTPCount();

                    for (int i = 0; i < max; i++)
                    {
                        int portNum = mySwitch.GetPortNumber(i);
                        string myID = mySwitch.GetPortID(i);
                        string myMedia = mySwitch.GetPortMedia(i);
                        string myState = mySwitch.GetPortState(i);
                        string myStatus = mySwitch.GetPortStatus(i);
                        string myPTPState = "";
                        string myPTPStatus = "";
                        string myPTPHealth = "";

                        // In this mode PTP values are read by the port's list position i, not by
                        // port number. They line up with the right port only when the PTP list is
                        // in the same order as the port list.
                        if (maxPTP > 0)
                        {
                            myPTPState = mySwitch.GetPTPState(i);
                            myPTPStatus = mySwitch.GetPTPStatus(i);
                            myPTPHealth = mySwitch.GetPTPHealth(i);
                        }

                        string out1 = mySwitch.GetStationName() + ',' + mySwitch.GetDeviceName() + ',' + portNum.ToString() + ',' + myID + ',' + myMedia + ',' + myState + ',' + myStatus + ',' + myPTPStatus + ',' + myPTPHealth + ',' + myPTPState;

                        System.IO.File.AppendAllText(fileName, out1 + "\r\n");
                    }
                }
                else
                {
                    int max = mySwitch.GetPortCount();
                    int maxPTP = mySwitch.GetPTPCount();

                    for (int i = 0; i < max; i++)
                    {
                        int portNum = mySwitch.GetPortNumber(i);
                        string myID = mySwitch.GetPortID(i);
                        string myMedia = mySwitch.GetPortMedia(i);
                        string myState = mySwitch.GetPortState(i);
                        string myStatus = mySwitch.GetPortStatus(i);
                        string myPTPState = "";
                        string myPTPStatus = "";
                        string myPTPHealth = "";

                        if (maxPTP > 0)
                        {
                            myPTPState = mySwitch.GetPTPState(i);
                            myPTPStatus = mySwitch.GetPTPStatus(i);
                            myPTPHealth = mySwitch.GetPTPHealth(i);
                        }

                        string out1 = mySwitch.GetStationName() + ',' + mySwitch.GetDeviceName() + ',' + portNum.ToString() + ',' + myID + ',' + myMedia + ',' + myState + ',' + myStatus + ',' + myPTPStatus + ',' + myPTPHealth + ',' + myPTPState;
                        System.IO.File.AppendAllText(fileName, out1 + "\r\n");
                    }
                }
            }
        }

        /// <summary>
        /// The entry point. It reads every file in the config and collected-file directories, and
        /// writes reports only when both directories are non-empty. Directory.GetFiles throws for a
        /// missing directory, which lands in the catch below, as does any parsing failure. One bad
        /// file therefore ends the whole run with a log entry, possibly after some reports were
        /// already written.
        /// </summary>
        public void RunValidation()                               // Main driver for Commissioning Validation
        {
            try
            {
                string[] configFiles = System.IO.Directory.GetFiles(@configDirectory);
                string[] oscFiles = System.IO.Directory.GetFiles(@oscDirectory);

                string currentStation = "";

                // Read Config Files (RTU, Clock, Switch, Coordinator
                // Build up list of connected devices in the relay system

                if (configFiles.Length > 0)
                {
                    // Config files must be read before the collected files, because every reader
                    // of collected files looks up entries created here.
                    ReadConfigFiles(configFiles);

                    // Read CEV events files
                    //      For each event,
                    //         Search connected devices list for a match on device name and station name
                    //         If we find one, add information on where we found it (file), file date, etc in the connected devices element
                    // Produce list of files matching Station and Device, this info piped to Integration script for deeper analysis

                    if (oscFiles.Length > 0)
                    {
                        ReadOscFiles(oscFiles);
                        string outLine1 = "";

                        // The first report starts with the first device's station and is then
                        // continued in station-grouped order.
                        if (devices.Count > 0)        // Got some devices to report on
                        {
                            currentStation = devices[0].configStationName;

                            // Each station gets its own relay report, named after its config
                            // station name, which goes into the path unchanged.
                            string fileName1 = outputDirectory + '/' + currentStation + ",DATA-DIODE-COMMISSIONING-RELAY-VALIDATION-REPORT.DIG";

                            outLine1 = "->Config_Station_Name, Event_Station_Name, Config_Device_Name, Event_Device_Name, WW_or_CFC, IP_Address, PortNumber, Password, Status, File_Count, Filename";
                            //             StationName1,    Station_Name,      Device_Name,   Device_Name,   Type,  Device IP Addr, Port Number, Password, Status, 5, fileLocation

                            System.IO.TextWriter deviceFile = new System.IO.StreamWriter(fileName1);
                            deviceFile.WriteLine(outLine1);

                            // GroupBy keeps stations in order of first appearance and their
                            // devices together, so the file switch below happens once per station.
                            // Without it, stations listed as A, B, A would reopen A's report, and
                            // the new StreamWriter would overwrite A's earlier rows.
                            foreach (ValidationInfo dev in devices.GroupBy((ValidationInfo x) => x.configStationName).SelectMany(x => x))
                            {
                                // For devices that no collected file matched, fileCount stays 0
                                // and the event-side names keep their defaults.
                                string outLine = dev.configStationName + ',' + dev.oscStationName + ',' + dev.configDeviceName + ',' + dev.oscDeviceName + ',' + dev.configType + ',' + dev.IPaddress + ',' + dev.portNumber + ',' + dev.password + ',' + dev.enabled + ',' + dev.fileCount.ToString() + ',' + dev.filename;

                                if (dev.configStationName == currentStation)
                                {
                                    deviceFile.WriteLine(outLine);
                                }
                                else            //  Another station, close current file and open new one
                                {
                                    deviceFile.Close();
                                    deviceFile.Dispose();

                                    currentStation = dev.configStationName;
                                    // new StreamWriter(path) creates or overwrites the file, so a
                                    // report from an earlier run for the same station is replaced.
                                    deviceFile = new System.IO.StreamWriter(outputDirectory + '/' + currentStation + ",DATA-DIODE-COMMISSIONING-RELAY-VALIDATION-REPORT.DIG");
                                    deviceFile.WriteLine(outLine1);
                                    deviceFile.WriteLine(outLine);
                                }
                            }
                            deviceFile.Close();
                            deviceFile.Dispose();
                        }

                        if (switches.Count > 0)
                        {
                            // WriteToPortStats appends to existing files, so every old port
                            // statistics file in the output directory is deleted first. Otherwise
                            // rows from earlier runs would pile up.
                            foreach (string oldFile in System.IO.Directory.GetFiles(outputDirectory))
                            {
                                if (oldFile.Contains("DATA-DIODE-COMMISSIONING-ETHERNET-SWITCH-PORT-STATISTICS"))
                                {
                                    System.IO.File.Delete(oldFile);
                                }
                            }

                            currentStation = switches[0].GetStationName();
                            // The switch report uses the same first-station start and per-station
                            // grouping as the relay report, so each station's file is opened once.
                            string fileName1 = outputDirectory + '/' + currentStation + ",DATA-DIODE-COMMISSIONING-ETHERNET-SWITCH-VALIDATION-REPORT.DIG";

                            outLine1 = "->Protocol_Type, Config_Station_Name, Config_Device_Name, Config_IP_Address, Device_IP_Address";

                            System.IO.TextWriter switchFile = new System.IO.StreamWriter(fileName1);
                            switchFile.WriteLine(outLine1);

                            foreach (ValidateSwitches sw in switches.GroupBy((ValidateSwitches x) => x.GetStationName()).SelectMany(x => x))
                            {
                                string outLine = sw.GetProtocolType() + ',' + sw.GetStationName() + ',' + sw.GetDeviceName() + ',' + sw.GetConfigIP() + ',' + sw.GetDeviceIP();

                                if (sw.GetStationName() == currentStation)
                                {
                                    switchFile.WriteLine(outLine);
                                }
                                else            //  Another station, close current file and open new one
                                {
                                    switchFile.Close();
                                    switchFile.Dispose();
                                    currentStation = sw.GetStationName();
                                    switchFile = new System.IO.StreamWriter(outputDirectory + '/' + currentStation + ",DATA-DIODE-COMMISSIONING-ETHERNET-SWITCH-VALIDATION-REPORT.DIG");
                                    switchFile.WriteLine(outLine1);
                                    switchFile.WriteLine(outLine);
                                }
                            }
                            switchFile.Close();
                            switchFile.Dispose();

                            // Port statistics are written for each switch entry in list order. The
                            // first model substring that matches picks the file label and the PTP
                            // mode: 2228 and 2100 use mode 1, 8388 uses mode 2, and the rest use
                            // mode 0. A switch matching none of these gets no port file.
                            string currentDevice = "";
                            foreach (ValidateSwitches sw in switches)
                            {
                                currentStation = sw.GetStationName();

                                if (sw.GetDeviceName().Contains ("2228"))
                                {
                                    currentDevice = "RST2228";
                                    WriteToPortStats(1, currentStation, currentDevice, sw);
                                }
                                else if (sw.GetDeviceName().Contains("8388"))
                                {
                                    currentDevice = "RMC8388";
                                    WriteToPortStats(2, currentStation, currentDevice, sw);
                                }
                                else if (sw.GetDeviceName().Contains("1510"))
                                {
                                    currentDevice = "RX1510";
                                    WriteToPortStats(0, currentStation, currentDevice, sw);
                                }
                                else if (sw.GetDeviceName().Contains("910"))
                                {
                                    currentDevice = "RS910";
                                    WriteToPortStats(0, currentStation, currentDevice, sw);
                                }
                                else if (sw.GetDeviceName().Contains("2100"))
                                {
                                    currentDevice = "RSG2100";
                                    WriteToPortStats(1, currentStation, currentDevice, sw);
                                }
                                else if (sw.GetDeviceName().Contains("1600"))
                                {
                                    currentDevice = "RS1600";
                                    WriteToPortStats(0, currentStation, currentDevice, sw);
                                }
                                else if (sw.GetDeviceName().Contains("909"))
                                {
                                    currentDevice = "RSG909R";
                                    WriteToPortStats(0, currentStation, currentDevice, sw);
                                }
                            }
                        }

                        if (clocks.Count > 0)
                        {
                            currentStation = clocks[0].GetStationName();

                            // The clock report follows the same first-station start and
                            // per-station grouping as the other two reports.
                            string fileName1 = outputDirectory + '/' + currentStation + ",DATA-DIODE-COMMISSIONING-GPS-CLOCK-VALIDATION-REPORT.DIG";

                            outLine1 = "->Protocol_Type, Config_IP_Address, Config_Station_Name, Config_Device_Name, Log_Device_Name";

                            System.IO.TextWriter clockFile = new System.IO.StreamWriter(fileName1);
                            clockFile.WriteLine(outLine1);

                            foreach (ValidateClocks ck in clocks.GroupBy((ValidateClocks x) => x.GetStationName()).SelectMany(x => x))
                            {
                                string outLine = ck.GetProtocolType() + ',' + ck.GetConfigIP() + ',' + ck.GetStationName() + ',' + ck.GetConfigDeviceName() + ',' + ck.GetDeviceDeviceName();

                                if (ck.GetStationName() == currentStation)
                                {
                                    clockFile.WriteLine(outLine);
                                }
                                else            //  Another station, close current file and open new one
                                {
                                    clockFile.Close();
                                    clockFile.Dispose();

                                    currentStation = ck.GetStationName();
                                    clockFile = new System.IO.StreamWriter(outputDirectory + '/' + currentStation + ",DATA-DIODE-COMMISSIONING-GPS-CLOCK-VALIDATION-REPORT.DIG");
                                    clockFile.WriteLine(outLine1);
                                    clockFile.WriteLine(outLine);
                                }
                            }
                            clockFile.Close();
                            clockFile.Dispose();
                        }
                    }
                }
            }
            catch (Exception exp)
            {
                // Only the exception message is logged to the activity file. The method then
                // returns without rethrowing, so the caller gets no signal that the run failed.
                MaintainLog.AddToLog("Exception detected while creating commissioning validation file, program will stop running: " + exp.Message + "\r\n", activityFile);
            }
        }
    }
}
