/*
 * Reads one SNMP log of OID addresses and values, turns each recognised address into a named
 * setting, and writes as CSV rows the settings whose values are new or changed against a
 * caller-supplied record of earlier values. ParseSNMPLog reads the fifth comma-separated field of
 * the log's file name and, from it, chooses ParseSiemensLog or ParseSEL2488Log. Each parser reads
 * the file line by line and appends to the shared generalSettings and portSettings lists, using
 * private helpers to turn coded values into text. The output methods and count getters only read
 * those lists, so ParseSNMPLog must run first. Nothing ever clears the lists, so parsing twice
 * doubles every entry.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace WaveAnalytics
{
    /// <summary>
    /// Holds the identity of one device reading (CPU date and time, substation and device name),
    /// the path of the log to parse, the path of the activity log, and the two lists the parsers
    /// fill. One instance serves one log file: the path is fixed at construction, and every key and
    /// output row is stamped with the names given then.
    /// </summary>
    class Periodic_SNMPData
    {
        /// <summary>
        /// Path of the log to be parsed, fixed by the constructor and read by ParseSNMPLog and both
        /// parsers. The output methods take their own filename parameter. Inside those methods the
        /// parameter hides this field and names the CSV file to write.
        /// </summary>
        private string filename = "";
        /// <summary>
        /// cpuDate and cpuTime are copied verbatim into the first two columns of every output row;
        /// their format is never checked.
        /// </summary>
        private string cpuDate = "";
        private string cpuTime = "";
        /// <summary>
        /// relayDate and relayTime start empty and are set only when ParseSiemensLog meets the
        /// relay date/time address; the constructor does not take them.
        /// </summary>
        private string relayDate = "";
        private string relayTime = "";
        /// <summary>
        /// configSubstationName and configDeviceName are joined with no separator in front of every
        /// setting key, and fill the third and fourth columns of each output row.
        /// </summary>
        private string configSubstationName = "";
        private string configDeviceName = "";
        /// <summary>
        /// Path handed to MaintainLog.AddToLog when a line of the log throws during parsing.
        /// </summary>
        private string activityFile = "";

        //General Settings variables
        private List<DeviceSettings> generalSettings = new List<DeviceSettings>();

        //Port Settings variables		
        private List<PortSettings> portSettings = new List<PortSettings>();

        /// <summary>
        /// Only stores the arguments and opens or checks no file. A bad path surfaces later, when
        /// ParseSNMPLog or an output method touches the file system.
        /// </summary>
        public Periodic_SNMPData(string cpuDate, string cpuTime, string configSubstationName, string configDeviceName, string filename, string activityFile)
        {
            this.cpuDate = cpuDate;
            this.cpuTime = cpuTime;
            this.configSubstationName = configSubstationName;
            this.configDeviceName = configDeviceName;
            this.filename = filename;
            this.activityFile = activityFile;

        }

        /// <summary>
        /// Number of device-wide entries collected so far, duplicates included. It is zero until a
        /// parser has run.
        /// </summary>
        public int GetGenericSettingsCount()
        {
            return generalSettings.Count;
        }

        /// <summary>
        /// Number of per-port entries collected so far, duplicates included. It is zero before
        /// parsing, or for a log with no recognised port addresses.
        /// </summary>
        public int GetPortSettingsCount()
        {
            return portSettings.Count;
        }

        /// <summary>
        /// Writes every device-wide setting whose value is new or changed compared with
        /// settingsMem, which maps a setting key to its last known value. settingsMem is only read,
        /// never updated, so the caller must record the new values itself. The filename parameter
        /// is the CSV target, not the parsed log. settingsMem must be non-null whenever
        /// generalSettings has entries; with an empty list the loop never touches it.
        /// </summary>
        public void OutputGeneralSettings(string filename, bool createFile, Dictionary<string, string> settingsMem)
        {
            // Shared prefix of every row: CPU date, CPU time, substation and device name. For
            // example a,b,S1,D1. Each setting then adds its name, value and unit.
            string lineElements = cpuDate + "," + cpuTime + "," + configSubstationName + "," + configDeviceName;
            // The header row is written only when a new file is started. Its seven columns match
            // the four prefix fields plus name, value and unit.
            string headers = "CPU_DATE";
            headers += ",CPU_TIME";
            headers += ",SUBSTATION_NAME";
            headers += ",DEVICE_NAME";
            headers += ",SETTING_NAME";
            headers += ",SETTING_VALUE";
            headers += ",SETTING_UNIT";

                // Rows are gathered first so that the file is touched only when at least one
                // setting needs writing.
                List<String> linesOut = new List<String>();
                for (int z = 0; z < generalSettings.Count; z++)
                {
                    // A key seen before is written only if its value changed; a key absent from
                    // settingsMem is always written. Example: memory holds key K with value 5. A
                    // current value of ' 5 ' trims to 5, so nothing is written. A current value of
                    // 6 writes a row.
                    if (settingsMem.ContainsKey(generalSettings[z].GetPrimaryKey()))
                    {
                        string existingValue;
                        settingsMem.TryGetValue(generalSettings[z].GetPrimaryKey(), out existingValue);
                        // Only the current value is trimmed, so it matches only when the value
                        // held in settingsMem is already trimmed. The string comparison is ordinal
                        // and case-sensitive, so 'up' and 'Up' count as a change.
                        if (existingValue != generalSettings[z].GetValue().Trim())
                        {
                            // The written value is trimmed as well, so the CSV carries the same
                            // text the comparison used.
                            string lineToOutput = lineElements + "," + generalSettings[z].GetName() + "," + generalSettings[z].GetValue().Trim() + "," + generalSettings[z].GetUnit();
                            linesOut.Add(lineToOutput);
                        }
                    }
                    else
                    {
                        // A key with no earlier value counts as a change and is written in the
                        // same layout.
                        string lineToOutput = lineElements + "," + generalSettings[z].GetName() + "," + generalSettings[z].GetValue().Trim() + "," + generalSettings[z].GetUnit();
                        linesOut.Add(lineToOutput);
                    }

                }
                // createFile true starts a fresh file with the header. createFile false appends
                // rows only and relies on an earlier call having written the header.
                if (createFile)
                {
                    // With no rows nothing happens: an existing file is not overwritten and a
                    // missing file is not created.
                    if (linesOut.Count > 0)
                    {
                        // WriteAllText replaces any existing content, so earlier rows in that file
                        // are lost. The rows are then appended after the header.
                        File.WriteAllText(filename, headers + "\r\n");
                        File.AppendAllLines(filename, linesOut);
                    }
                }
                else
                {
                    if (linesOut.Count > 0)
                    {
                        // AppendAllLines creates the file if it is missing; a file created this
                        // way has no header row.
                        File.AppendAllLines(filename, linesOut);
                    }
                }
        }

        /// <summary>
        /// Port counterpart of OutputGeneralSettings. It uses the same change rule against
        /// settingsMem, the same createFile handling and the same parameter named filename. Its
        /// rows carry the port number between the device name and the setting name.
        /// </summary>
        public void OutputPortSettings(string filename, bool createFile, Dictionary<string, string> settingsMem)
        {
            string lineElements = cpuDate + "," + cpuTime + "," + configSubstationName + "," + configDeviceName;
            string headers = "CPU_DATE";
            headers += ",CPU_TIME";
            headers += ",SUBSTATION_NAME";
            headers += ",DEVICE_NAME";
            // This column is extra compared with the general output. The headers and the row
            // fields below must stay in the same order.
            headers += ",PORT_NUMBER";
            headers += ",SETTING_NAME";
            headers += ",SETTING_VALUE";
            headers += ",SETTING_UNIT";

                List<String> linesOut = new List<String>();
                for (int z = 0; z < portSettings.Count; z++)
                {

                    // Same change test as for general settings. It is keyed by each port entry's
                    // primary key and compares against the entry's trimmed port value.
                    if (settingsMem.ContainsKey(portSettings[z].GetPrimaryKey()))
                    {
                        string existingValue;
                        settingsMem.TryGetValue(portSettings[z].GetPrimaryKey(), out existingValue);
                        if (existingValue != portSettings[z].GetPortValue().Trim())
                        {
                            // Row order is prefix, port number, setting name, trimmed value, unit.
                            // For port 3 with name Port_State, value Up and unit String, the row
                            // ends 3,Port_State,Up,String.
                            string lineToOutput = lineElements + "," + portSettings[z].GetPortNumber().ToString() + "," + portSettings[z].GetPortName() + "," + portSettings[z].GetPortValue().Trim() + "," + portSettings[z].GetUnit();
                            linesOut.Add(lineToOutput);
                        }
                    }
                    else
                    {
                        string lineToOutput = lineElements + "," + portSettings[z].GetPortNumber().ToString() + "," + portSettings[z].GetPortName() + "," + portSettings[z].GetPortValue().Trim() + "," + portSettings[z].GetUnit();
                        linesOut.Add(lineToOutput);
                    }

                }
                // Same rule as the general output: the header is written and the file overwritten
                // only when creating and only if there is at least one row; otherwise the rows are
                // simply appended.
                if (createFile)
                {
                    if (linesOut.Count > 0)
                    {
                        File.WriteAllText(filename, headers + "\r\n");
                        File.AppendAllLines(filename, linesOut);

                    }
                }
                else
                {
                    if (linesOut.Count > 0) { 
                         File.AppendAllLines(filename, linesOut);
                    }
                }
        }

        /// <summary>
        /// Chooses a parser from the log's file name and runs it, filling the two lists. The file
        /// name must contain a dot and, once the last dot and everything after it are cut, at least
        /// five comma-separated fields. Otherwise Substring or the array index throws here, outside
        /// any catch. A fifth field matching neither group leaves both lists untouched.
        /// </summary>
        public void ParseSNMPLog()
        {
            // Directory and extension are dropped. With a name such as a,b,c,d,X2488.log only
            // a,b,c,d,X2488 is kept, so the fifth field is X2488 and the second branch runs.
            string filenameOnly = Path.GetFileName(filename);
            filenameOnly = filenameOnly.Substring(0, filenameOnly.LastIndexOf('.'));
            string[] confInfo = filenameOnly.Split(',');

            // Matching uses Contains, so the field only has to include one of these digit runs,
            // not equal it. This group is tested first, so a field containing one of these and
            // also 2488 goes to ParseSiemensLog. Only this test trims the field, which changes
            // nothing for Contains with these patterns.
            if (confInfo[4].Trim().Contains("2228") || confInfo[4].Trim().Contains("2100") || confInfo[4].Trim().Contains("910") || confInfo[4].Trim().Contains("1600") || confInfo[4].Trim().Contains("8388")|| confInfo[4].Trim().Contains("1510")|| confInfo[4].Trim().Contains("909"))
            {
                ParseSiemensLog();
            }
            else if (confInfo[4].Contains("2488"))
            {
                // Reached only when no pattern of the first group matched and the untrimmed field
                // contains 2488.
                ParseSEL2488Log();
            }

           
        }

        /// <summary>
        /// Parses log lines whose first comma-separated field holds an OID address, optionally
        /// after text ending in a space, and whose second field holds the value. Each recognised
        /// address becomes a named setting. Table addresses ending in a port index go to
        /// portSettings; the rest go to generalSettings. Unrecognised addresses and unmapped codes
        /// are skipped silently.
        /// </summary>
        private void ParseSEL2488Log()
        {
            // The whole file is read at once. A missing or locked file throws here, and nothing in
            // this class catches it.
            string[] allLinesInFile = File.ReadAllLines(filename);

            foreach (string line in allLinesInFile)
            {
                // Only the first two fields are used, so a value that itself contains a comma
                // keeps just the part before it. Lines without any comma fail the length check and
                // are skipped.
                string[] csv = line.Split(',');
                if (csv.Length >= 2)
                {
                    // Removes everything up to and including the first space. With no space,
                    // IndexOf returns -1 and the +1 keeps the whole field. Example: 'x
                    // 1.3.6.1.2.1.2.2.1.8.2' becomes '1.3.6.1.2.1.2.2.1.8.2'.
                    csv[0] = csv[0].Substring(csv[0].IndexOf(' ')+1);
                    // The value is not trimmed, so a coded value with spaces around it, such as '
                    // 1', matches none of the exact comparisons below and adds nothing.
                    string oidAddress = csv[0];
                    string oidValue = csv[1];

                    // Each line has its own try, so a failing line is logged and the loop moves on
                    // to the next line. Entries appended before the failure stay in the lists.
                    try
                    {
                        // Exact addresses are compared with ==, and table addresses further down
                        // use Contains on a prefix. Because this is one else-if chain, the first
                        // matching branch wins, so branch order matters whenever a prefix could
                        // also appear inside another address.
                        if (oidAddress == "1.3.6.1.4.1.31823.1.2488.2.2.1.1.0") //Antenna_Status
                        {
                            // Keys are plain concatenations: substation S1 and device D1 give
                            // S1D1Antenna_Status. Codes 1 to 3 map to text, and any other code
                            // adds nothing.
                            string newKey = configSubstationName + configDeviceName + "Antenna_Status";
                            if (oidValue == "1")
                            {
                                generalSettings.Add(new DeviceSettings("Antenna_Status", "OK", "String", newKey));
                            }
                            else if (oidValue == "2")
                            {
                                generalSettings.Add(new DeviceSettings("Antenna_Status", "SHORT", "String", newKey));
                            }
                            else if (oidValue == "3")
                            {
                                generalSettings.Add(new DeviceSettings("Antenna_Status", "OPEN", "String", newKey));
                            }

                        }
                        else if (oidAddress == "1.3.6.1.4.1.31823.1.2488.2.2.1.2.0") //Holdover_Clock
                        {                          
                            // SEL2488_OkFail turns codes 1 and 2 into OK and FAIL. Its second
                            // argument is both the setting name and the key suffix.
                            SEL2488_OkFail(oidValue, "Holdover_Clock");
                        }
                        else if (oidAddress == "1.3.6.1.4.1.31823.1.2488.2.2.1.3.0") //RAM_TEST
                        {
                            SEL2488_OkFail(oidValue, "RAM");
                        }
                        else if (oidAddress == "1.3.6.1.4.1.31823.1.2488.2.2.1.4.0") //FLASH_TEST
                        {
                            SEL2488_OkFail(oidValue, "Flash");
                        }
                        else if (oidAddress == "1.3.6.1.4.1.31823.1.2488.2.2.1.6.0") //RTC
                        {
                            SEL2488_OkFail(oidValue, "Real-Time-Clock");
                        }
                        else if (oidAddress == "1.3.6.1.4.1.31823.1.2488.2.2.1.7.0") //RTC_BAT
                        {
                            // Only two battery codes are mapped; any other value adds no battery
                            // entry.
                            string newKey = configSubstationName + configDeviceName + "Real_Time_Clock_Battery";
                            if (oidValue == "1")
                            {
                                generalSettings.Add(new DeviceSettings("Real_Time_Clock_Battery", "OK", "String", newKey));
                            }
                            else if (oidValue == "2")
                            {
                                generalSettings.Add(new DeviceSettings("Real_Time_Clock_Battery", "LOW", "String", newKey));
                            }

                        }
                        else if (oidAddress == "1.3.6.1.4.1.31823.1.2488.2.2.1.8.0") //LCD_STATUS
                        {
                            SEL2488_OkFail(oidValue, "LCD_Status");

                        }
                        else if (oidAddress == "1.3.6.1.4.1.31823.1.2488.2.2.1.9.0") //Clock_Internal_Temperature
                        {
                            // TryParse only filters here: the original text, not the parsed
                            // number, is stored, so '41.5' is kept exactly as read. Parsing
                            // follows the current culture, so which decimal separator is accepted
                            // depends on it.
                            Double result;
                            if (Double.TryParse(oidValue, out result))
                            {
                                string newKey = configSubstationName + configDeviceName + "Clock_Internal_Temperature";
                                generalSettings.Add(new DeviceSettings("Clock_Internal_Temperature", oidValue, "Celsius", newKey));

                            }
                        }
                        else if (oidAddress.Contains("1.3.6.1.4.1.31823.1.2488.2.2.1.10.1.3."))//	GNSS_Receiver_A, GNSS_Receiver_B
                        {
                            // The row index is the text after the last dot, so an address ending
                            // ...10.1.3.2 gives column 2.
                            string column = oidAddress.Substring(oidAddress.LastIndexOf('.') + 1);

                            // These are two separate ifs rather than else-if. Only indexes 1 and 2
                            // are handled; any other index adds nothing.
                            if (column == "1") //GNSS_Receiver_A
                            {
                                SEL2488_OkFail(oidValue, "GNSS_Receiver_A_Status");
                            }
                            if (column == "2") //GNSS_Receiver_B
                            {
                                SEL2488_OkFail(oidValue, "GNSS_Receiver_B_Status");
                            }

                        }
                        else if (oidAddress.Contains("1.3.6.1.4.1.31823.1.2488.2.2.1.11.1.2."))//Power_Supply
                        {
                            string column = oidAddress.Substring(oidAddress.LastIndexOf('.') + 1);

                            // Empty values are skipped, and the identifier text is stored as read.
                            // The same applies to model and serial number below.
                            if (column == "1" && oidValue.Length > 0) //Power_Supply_A_ID
                            {
                                string newKey = configSubstationName + configDeviceName + "Power_Supply_A_ID";
                                generalSettings.Add(new DeviceSettings("Power_Supply_A_ID", oidValue, "String", newKey));
                            }
                            if (column == "2" && oidValue.Length > 0) //Power_Supply_B_ID
                            {
                                string newKey = configSubstationName + configDeviceName + "Power_Supply_B_ID";
                                generalSettings.Add(new DeviceSettings("Power_Supply_B_ID", oidValue, "String", newKey));
                            }


                        }
                        else if (oidAddress.Contains("1.3.6.1.4.1.31823.1.2488.2.2.1.11.1.3."))//Power_Supply (Availability)
                        {
                            string column = oidAddress.Substring(oidAddress.LastIndexOf('.') + 1);

                            // Availability codes 1 and 2 map to Present and Not_Present; other
                            // codes add nothing for that supply.
                            if (column == "1") //Power_Supply_A_Availability
                            {
                                string newKey = configSubstationName + configDeviceName + "Power_Supply_A_Availability";
                                if (oidValue == "1")
                                {
                                    generalSettings.Add(new DeviceSettings("Power_Supply_A_Availability", "Present", "String", newKey));
                                }
                                else if (oidValue == "2")
                                {
                                    generalSettings.Add(new DeviceSettings("Power_Supply_A_Availability", "Not_Present", "String", newKey));
                                }
                            }
                            if (column == "2") //Power_Supply_B_Availability
                            {
                                string newKey = configSubstationName + configDeviceName + "Power_Supply_B_Availability";
                                if (oidValue == "1")
                                {
                                    generalSettings.Add(new DeviceSettings("Power_Supply_B_Availability", "Present", "String", newKey));
                                }
                                else if (oidValue == "2")
                                {
                                    generalSettings.Add(new DeviceSettings("Power_Supply_B_Availability", "Not_Present", "String", newKey));
                                }
                            }
                        }
                        else if (oidAddress.Contains("1.3.6.1.4.1.31823.1.2488.2.2.1.11.1.4."))//Power_Supply (Model)
                        {
                            string column = oidAddress.Substring(oidAddress.LastIndexOf('.') + 1);

                            if (column == "1") //Power_Supply_A_Model
                            {
                                // The key is built before the emptiness check, so an empty model
                                // simply adds nothing.
                                string newKey = configSubstationName + configDeviceName + "Power_Supply_A_Model";
                                if (oidValue.Length > 0)
                                {
                                    generalSettings.Add(new DeviceSettings("Power_Supply_A_Model", oidValue, "String", newKey));
                                }

                            }
                            if (column == "2") //Power_Supply_B_Model
                            {
                                string newKey = configSubstationName + configDeviceName + "Power_Supply_B_Model";
                                if (oidValue.Length > 0)
                                {
                                    generalSettings.Add(new DeviceSettings("Power_Supply_B_Model", oidValue, "String", newKey));
                                }

                            }
                        }
                        else if (oidAddress.Contains("1.3.6.1.4.1.31823.1.2488.2.2.1.11.1.5."))//Power_Supply (Serial number)
                        {
                            string column = oidAddress.Substring(oidAddress.LastIndexOf('.') + 1);

                            if (column == "1") //Power_Supply_A_Serial_Number
                            {
                                string newKey = configSubstationName + configDeviceName + "Power_Supply_A_Serial_Number";
                                if (oidValue.Length > 0)
                                {
                                    generalSettings.Add(new DeviceSettings("Power_Supply_A_Serial_Number", oidValue, "String", newKey));
                                }
                            }
                            if (column == "2") //Power_Supply_B_Serial_Number
                            {
                                string newKey = configSubstationName + configDeviceName + "Power_Supply_B_Serial_Number";
                                if (oidValue.Length > 0)
                                {
                                    generalSettings.Add(new DeviceSettings("Power_Supply_B_Serial_Number", oidValue, "String", newKey));
                                }
                            }
                        }
                        else if (oidAddress.Contains("1.3.6.1.4.1.31823.1.2488.2.2.1.11.1.6."))//Power_Supply (voltage_input)
                        {
                            string column = oidAddress.Substring(oidAddress.LastIndexOf('.') + 1);

                            // Voltages pass the same numeric filter as the other measurements and
                            // are stored as their original text with unit Float.
                            if (column == "1") //Power_Supply_A_Voltage
                            {
                                string newKey = configSubstationName + configDeviceName + "Power_Supply_A_Voltage";
                                Double result;
                                if (Double.TryParse(oidValue, out result))
                                {
                                    generalSettings.Add(new DeviceSettings("Power_Supply_A_Voltage", oidValue, "Float", newKey));

                                }
                            }
                            if (column == "2") //Power_Supply_B_Voltage
                            {
                                string newKey = configSubstationName + configDeviceName + "Power_Supply_B_Voltage";
                                Double result;
                                if (Double.TryParse(oidValue, out result))
                                {
                                    generalSettings.Add(new DeviceSettings("Power_Supply_B_Voltage", oidValue, "Float", newKey));

                                }
                            }
                        }
                        else if (oidAddress == "1.3.6.1.4.1.31823.1.2488.2.1.1.1.0") //Device_Name
                        {
                            // Identity strings such as this one are stored whenever they are
                            // non-empty; their format is not checked.
                            if (oidValue.Length > 0)
                            {
                                string newKey = configSubstationName + configDeviceName + "Device_Name";
                                generalSettings.Add(new DeviceSettings("Device_Name", oidValue, "String", newKey));
                            }


                        }

                        else if (oidAddress == "1.3.6.1.4.1.31823.1.2488.2.1.1.4.0") //Firmware_Version
                        {
                            if (oidValue.Length > 0)
                            {
                                string newKey = configSubstationName + configDeviceName + "Firmware_Version";
                                generalSettings.Add(new DeviceSettings("Firmware_Version", oidValue, "String", newKey));
                            }
                        
                    }
                        else if (oidAddress == "1.3.6.1.4.1.31823.1.2488.2.1.1.5.0") //Part_Number
                        {
                            if (oidValue.Length > 0)
                            {
                                string newKey = configSubstationName + configDeviceName + "Part_Number";
                                generalSettings.Add(new DeviceSettings("Part_Number", oidValue, "String", newKey));
                            }

                        }
                        else if (oidAddress == "1.3.6.1.4.1.31823.1.2488.2.1.1.6.0") //Serial_Number
                        {
                            if (oidValue.Length > 0)
                            {
                                string newKey = configSubstationName + configDeviceName + "Serial_Number";
                                generalSettings.Add(new DeviceSettings("Serial_Number", oidValue, "String", newKey));
                            }
                        }
                        else if (oidAddress.Contains("1.3.6.1.2.1.2.2.1.8."))//Port State
                        {
                            // The index is parsed as an integer because it becomes the
                            // PortSettings port number; a non-numeric last segment adds nothing.
                            // Example: an address ending .8.4 with value 2 adds port 4,
                            // Port_State, Down, with key S1D1Port_State4.
                            string column = oidAddress.Substring(oidAddress.LastIndexOf('.') + 1);

                            int result;
                            if (int.TryParse(column, out result))
                            {
                                // The raw index text is appended to the key, so each port keeps
                                // its own entry in settingsMem.
                                string newKey = configSubstationName + configDeviceName + "Port_State" + column;

                                if (oidValue == "1")
                                {
                                    portSettings.Add(new PortSettings("Port_State", result, "Up", "String", newKey));
                                }
                                else if (oidValue == "2")
                                {
                                    portSettings.Add(new PortSettings("Port_State", result, "Down", "String", newKey));
                                }
                            }
                        }
                        else if (oidAddress.Contains("1.3.6.1.4.1.31823.1.2488.2.6.1.1.1.2."))//Port PTP State
                        {
                            // Codes 1 to 9 each map to a state name; 0, or anything above 9, adds
                            // no entry.
                            string column = oidAddress.Substring(oidAddress.LastIndexOf('.') + 1);

                            int result;
                            if (int.TryParse(column, out result))
                            {
                                string newKey =configSubstationName + configDeviceName + "Port_PTP_State" + column;
                                if (oidValue == "1")
                                {
                                    portSettings.Add(new PortSettings("Port_PTP_State", result, "Initializing", "String", newKey));
                                }
                                else if (oidValue == "2")
                                {
                                    portSettings.Add(new PortSettings("Port_PTP_State", result, "Faulty", "String", newKey));
                                }
                                else if (oidValue == "3")
                                {
                                    portSettings.Add(new PortSettings("Port_PTP_State", result, "Disabled", "String", newKey));
                                }
                                else if (oidValue == "4")
                                {
                                    portSettings.Add(new PortSettings("Port_PTP_State", result, "Listening", "String", newKey));
                                }
                                else if (oidValue == "5")
                                {
                                    portSettings.Add(new PortSettings("Port_PTP_State", result, "PreMaster", "String", newKey));
                                }
                                else if (oidValue == "6")
                                {
                                    portSettings.Add(new PortSettings("Port_PTP_State", result, "Master", "String", newKey));
                                }
                                else if (oidValue == "7")
                                {
                                    portSettings.Add(new PortSettings("Port_PTP_State", result, "Passive", "String", newKey));
                                }
                                else if (oidValue == "8")
                                {
                                    portSettings.Add(new PortSettings("Port_PTP_State", result, "Uncalibrated", "String", newKey));
                                }
                                else if (oidValue == "9")
                                {
                                    portSettings.Add(new PortSettings("Port_PTP_State", result, "Slave", "String", newKey));
                                }
                            }
                        }
                         
                        else if (oidAddress == "1.3.6.1.4.1.31823.1.2488.2.7.1.1.0") //CPU Load
                        {
                            // The numeric system counters from here on share one pattern: a
                            // numeric filter, the raw text stored, and unit Float.
                            Double result;
                            if (Double.TryParse(oidValue, out result))
                            {
                                string newKey = configSubstationName + configDeviceName + "CPU_Load";
                                generalSettings.Add(new DeviceSettings("CPU_Load", oidValue, "Float", newKey));

                            }
                        }
                        else if (oidAddress == "1.3.6.1.4.1.31823.1.2488.2.7.1.2.0") //RAM usage
                        {
                            Double result;
                            if (Double.TryParse(oidValue, out result))
                            {
                                string newKey = configSubstationName + configDeviceName + "RAM_Usage";
                                generalSettings.Add(new DeviceSettings("RAM_Usage", oidValue, "Float", newKey));

                            }
                        }
                        else if (oidAddress == "1.3.6.1.4.1.31823.1.2488.2.7.1.3.0") //flash usage
                        {
                            Double result;
                            if (Double.TryParse(oidValue, out result))
                            {
                                string newKey = configSubstationName + configDeviceName + "Flash_Usage";
                                generalSettings.Add(new DeviceSettings("Flash_Usage", oidValue, "Float", newKey));

                            }
                        }
                        else if (oidAddress == "1.3.6.1.4.1.31823.1.2488.2.7.1.5.0") //System power cycles
                        {
                            Double result;
                            if (Double.TryParse(oidValue, out result))
                            {
                                string newKey = configSubstationName + configDeviceName + "System_Power_Cycles";
                                generalSettings.Add(new DeviceSettings("System_Power_Cycles", oidValue, "Float", newKey));

                            }
                        }
                        else if (oidAddress == "1.3.6.1.4.1.31823.1.2488.2.7.1.6.0") //System Up Time
                        {
                            Double result;
                            if (Double.TryParse(oidValue, out result))
                            {
                                string newKey = configSubstationName + configDeviceName + "System_Up_Time";
                                generalSettings.Add(new DeviceSettings("System_Up_Time", oidValue, "Float", newKey));

                            }
                        }
                        else if (oidAddress == "1.3.6.1.4.1.31823.1.2488.2.7.1.7.0") //Total Run Time
                        {
                            Double result;
                            if (Double.TryParse(oidValue, out result))
                            {
                                string newKey = configSubstationName + configDeviceName + "Total_Run_Time";
                                generalSettings.Add(new DeviceSettings("Total_Run_Time", oidValue, "Float", newKey));

                            }
                        }
                        else if (oidAddress == "1.3.6.1.4.1.31823.1.2488.2.4.1.1.0") //Time source
                        {
                            // Stored as text whenever non-empty, without interpreting the value;
                            // UTC_Offset below is handled the same way.
                            if (oidValue.Length > 0)
                            {
                                string newKey = configSubstationName + configDeviceName + "Time_Source";
                                generalSettings.Add(new DeviceSettings("Time_Source", oidValue, "String", newKey));
                            }
                        }
                        else if (oidAddress == "1.3.6.1.4.1.31823.1.2488.2.4.1.2.0") //UTC Offset
                        {
                            if (oidValue.Length > 0)
                            {
                                string newKey = configSubstationName + configDeviceName + "UTC_Offset";
                                generalSettings.Add(new DeviceSettings("UTC_Offset", oidValue, "String", newKey));
                            }

                        }
                        else if (oidAddress == "1.3.6.1.4.1.31823.1.2488.2.4.1.3.0") //Daylifght saving time
                        {
                            // Three codes map to Off, Inactive and Active, and the key suffix is
                            // just DST.
                            string newKey = configSubstationName + configDeviceName + "DST";

                            if (oidValue == "1")
                            {
                                generalSettings.Add(new DeviceSettings("DST", "Off", "String", newKey));
                            }
                            else if (oidValue == "2")
                            {
                                generalSettings.Add(new DeviceSettings("DST", "Inactive", "String", newKey));
                            }
                            else if (oidValue == "3")
                            {
                                generalSettings.Add(new DeviceSettings("DST", "Active", "String", newKey));
                            }


                        }
                        else if (oidAddress == "1.3.6.1.4.1.31823.1.2488.2.4.1.5.1.3.3")//Time Source Quality
                        {
                            // This is an exact, full address including a trailing index, so other
                            // rows of the same table are not matched.
                            if (oidValue.Length > 0)
                            {
                                string newKey = configSubstationName + configDeviceName + "Time_Source_Quality";
                                generalSettings.Add(new DeviceSettings("Time_Source_Quality", oidValue, "String", newKey));
                            }
                        }
                        else if (oidAddress.Contains("1.3.6.1.4.1.31823.1.2488.2.8.1.1.1.1."))//Media Type
                        {
                            // Media codes 1 to 3 are mapped. The key is built from the raw index
                            // text, while the port number stored is the parsed integer.
                            string column = oidAddress.Substring(oidAddress.LastIndexOf('.') + 1);

                            int result;
                            if (int.TryParse(column, out result))
                            {
                                string newKey = configSubstationName + configDeviceName + "Port_Media_Type" +column;

                                if (oidValue == "1")
                                {
                                    portSettings.Add(new PortSettings("Port_Media_Type", result, "baseT", "String", newKey));
                                }
                                else if (oidValue == "2")
                                {
                                    portSettings.Add(new PortSettings("Port_Media_Type", result, "baseFx", "String", newKey));
                                }
                                else if (oidValue == "3")
                                {
                                    portSettings.Add(new PortSettings("Port_Media_Type", result, "baseLx10", "String", newKey));
                                }
                            }


                        }
                        else if (oidAddress.Contains("1.3.6.1.4.1.31823.1.2488.2.8.1.1.1.2."))//Port Duplex Status
                        {
                            // Duplex codes 1 and 2 map to Full and Half; other codes add nothing
                            // for that port.
                            string column = oidAddress.Substring(oidAddress.LastIndexOf('.') + 1);

                            int result;
                            if (int.TryParse(column, out result))
                            {
                                string newKey = configSubstationName + configDeviceName + "Port_Duplex_Status" + column;


                                if (oidValue == "1")
                                {
                                    portSettings.Add(new PortSettings("Port_Duplex_Status", result, "Full", "String", newKey));
                                }
                                else if (oidValue == "2")
                                {
                                    portSettings.Add(new PortSettings("Port_Duplex_Status", result, "Half", "String", newKey));
                                }
                            }


                        }
                        else if (oidAddress.Contains("1.3.6.1.4.1.31823.1.2488.2.8.1.1.1.3."))//Port IP Status
                        {
                            string column = oidAddress.Substring(oidAddress.LastIndexOf('.') + 1);

                            int result;
                            if (int.TryParse(column, out result))
                            {
                                string newKey = configSubstationName + configDeviceName + "Port_IP_Status" + column;


                                // Code 0 is mapped too, as Unused. Code 16 is the only code above
                                // 4 that is handled.
                                if (oidValue == "0")
                                {
                                    portSettings.Add(new PortSettings("Port_IP_Status", result, "Unused", "String", newKey));
                                }
                                else if (oidValue == "1")
                                {
                                    portSettings.Add(new PortSettings("Port_IP_Status", result, "IPv4", "String", newKey));
                                }
                                else if (oidValue == "2")
                                {
                                    portSettings.Add(new PortSettings("Port_IP_Status", result, "IPv6", "String", newKey));
                                }
                                else if (oidValue == "3")
                                {
                                    portSettings.Add(new PortSettings("Port_IP_Status", result, "IPv4z", "String", newKey));
                                }
                                else if (oidValue == "4")
                                {
                                    portSettings.Add(new PortSettings("Port_IP_Status", result, "IPv6z", "String", newKey));
                                }
                                else if (oidValue == "16")
                                {
                                    portSettings.Add(new PortSettings("Port_IP_Status", result, "DNS", "String", newKey));
                                }
                            }


                        }
                        else if (oidAddress.Contains("1.3.6.1.4.1.31823.1.2488.2.8.1.1.1.4."))//Port IP Address
                        {

                            // Port IP addresses are kept only when the value contains a colon; a
                            // value without one is ignored.
                            string column = oidAddress.Substring(oidAddress.LastIndexOf('.') + 1);

                            int result;
                            if (int.TryParse(column, out result))
                            {
                                if (oidValue.Length > 0)
                                {
                                    if (oidValue.Contains(":"))
                                    {
                                        string ipAddress = "";

                                        string[] element = oidValue.Split(':');

                                        for (int z = 2; z < element.Length; z++)
                                        {
                                            if (ipAddress.Length == 0)
                                            {
                                                ipAddress = element[z];
                                            }
                                            else
                                            {
                                                ipAddress += ":" + element[z];
                                            }
                                        }

                                        string newKey = configSubstationName + configDeviceName + "Port_IP_Address" + column;

                                        portSettings.Add(new PortSettings("Port_IP_Address", result, ipAddress, "String", newKey));
                                    }
                                }
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        // The failing address and the exception message go to the activity file
                        // through MaintainLog.AddToLog. The foreach then continues with the next
                        // line.
                        MaintainLog.AddToLog("Exception detected while reading " + oidAddress + " program will stop running: " + e.Message + "\r\n", activityFile);
                    }

                }

            }

        }


        /// <summary>
        /// Shared two-state translation: 1 becomes OK and 2 becomes FAIL. Anything else, including
        /// an empty or padded value, adds nothing. The key is substation + device + fieldName, so
        /// the name the caller passes is also the key suffix.
        /// </summary>
        private void SEL2488_OkFail(string oidValue, string fieldName)
        {
            string newKey = configSubstationName + configDeviceName + fieldName;
            if (oidValue == "1")
            {
                generalSettings.Add(new DeviceSettings(fieldName, "OK", "String", newKey));
            }
            else if (oidValue == "2")
            {
                generalSettings.Add(new DeviceSettings(fieldName, "FAIL", "String", newKey));
            }
        }

        /// <summary>
        /// Second parser. It uses the same line format, splitting and per-line error handling as
        /// ParseSEL2488Log, but its own address set. Besides device and port settings it also sets
        /// relayDate and relayTime. For the interface-table prefix ending .2.2.1.8. it stores
        /// PortStatus where the other parser stores Port_State, so the keys for that address differ
        /// between the two parsers.
        /// </summary>
        private void ParseSiemensLog()
        {
            string[] allLinesInFile = File.ReadAllLines(filename);

            foreach (string line in allLinesInFile)
            {
                string[] csv = line.Split(',');
                if (csv.Length >= 2)
                {
                    // Same prefix stripping as the other parser: text up to the first space is
                    // dropped, and the whole field is kept if there is none.
                    csv[0] = csv[0].Substring(csv[0].IndexOf(' ')+1);
                    string oidAddress = csv[0];
                    string oidValue = csv[1];

                    try
                    {

                        // Device-wide identities are passed on only when they contain a colon,
                        // because SiemensClockIdentity drops the first two colon-separated parts.
                        if (oidAddress == "1.3.111.3.37.238.9999.1.1.2.0") //Local clock identity
                        {
                            if (oidValue.Length > 0 && oidValue.Contains(":"))
                            {
                                // isPort false sends the result to generalSettings; on that path
                                // the port number 0 is ignored.
                                SiemensClockIdentity(oidValue, "Local_ClockIdentity", false, 0);
                            }
                        }
                        else if (oidAddress == "1.3.111.3.37.238.9999.1.1.3.0") //Number of ptp ports
                        {
                            // The count must parse as an integer but is stored as the original
                            // text with unit INT.
                            Int32 result;
                            if (Int32.TryParse(oidValue, out result))
                            {
                                string newKey = configSubstationName + configDeviceName + "Number_of_PTP_Ports";
                                generalSettings.Add(new DeviceSettings("Number_of_PTP_Ports", oidValue, "INT", newKey));
                            }
                        }

                        else if (oidAddress == "1.3.111.3.37.238.9999.1.1.4.0") //Local clock class
                        {
                            // The value is parsed here and again inside SiemensClockClass; only
                            // the second parse decides the text stored.
                            Int32 result;
                            if (Int32.TryParse(oidValue, out result))
                            {
                                SiemensClockClass(oidValue, "Local_ClockClass");
                            }
                        }

                        else if (oidAddress == "1.3.111.3.37.238.9999.1.1.5.0") //Local clock accuracy
                        {
                            Int32 result;
                            // The parsed integer, not the text, is passed on, because
                            // SiemensClockAccuracy works from its hexadecimal form.
                            if (oidValue.Length > 0 && Int32.TryParse(oidValue, out result))
                            {
                                SiemensClockAccuracy(result, "Local_ClockAccuracy");
                            }
                        }

                        else if (oidAddress == "1.3.111.3.37.238.9999.1.1.6.0") //Local clock variance
                        {
                            Int32 result;
                            if (Int32.TryParse(oidValue, out result))
                            {
                                string newKey = configSubstationName + configDeviceName + "LocalClock_PTP_Variance";
                                generalSettings.Add(new DeviceSettings("LocalClock_PTP_Variance", oidValue, "INT", newKey));
                            }
                        }

                        else if (oidAddress == "1.3.111.3.37.238.9999.1.3.4.0") //Grandmaster clock variance
                        {
                            Int32 result;
                            if (Int32.TryParse(oidValue, out result))
                            {
                                string newKey = configSubstationName + configDeviceName + "GrandmasterClock_PTP_Variance";
                                generalSettings.Add(new DeviceSettings("GrandmasterClock_PTP_Variance", oidValue, "INT", newKey));
                            }
                        }

                        else if (oidAddress == "1.3.111.3.37.238.9999.1.3.6.0") //Grand master clock identity
                        {
                            if (oidValue.Length > 0 && oidValue.Contains(":"))
                            {
                                SiemensClockIdentity(oidValue, "Grandmaster_ClockIdentity", false, 0);
                            }
                        }

                        else if (oidAddress == "1.3.111.3.37.238.9999.1.3.7.0") //Grandmaster clock class
                        {
                            // Only emptiness is checked here, unlike the local clock class. A
                            // non-numeric value is still dropped by the parse inside
                            // SiemensClockClass, so both paths behave the same.
                            if (oidValue.Length > 0)
                            {
                                SiemensClockClass(oidValue, "Grandmaster_ClockClass");
                            }
                        }

                        else if (oidAddress == "1.3.111.3.37.238.9999.1.3.8.0") //Grandmaster clock accuracy
                        {
                            Int32 result;
                            if (oidValue.Length > 0 && Int32.TryParse(oidValue, out result))
                            {
                                SiemensClockAccuracy(result, "Grandmaster_ClockAccuracy");
                            }
                        }

                        else if (oidAddress == "1.3.111.3.37.238.9999.1.4.1.0") //Current UTC offset
                        {
                            // The check is integer-only: a value such as '37' is stored with unit
                            // Seconds, while a decimal value is rejected.
                            Int32 result;
                            if (oidValue.Length > 0 && Int32.TryParse(oidValue, out result))
                            {
                                string newKey = configSubstationName + configDeviceName + "TAI_UTC_Offset";
                                generalSettings.Add(new DeviceSettings("TAI_UTC_Offset", oidValue, "Seconds", newKey));
                            }
                        }

                        else if (oidAddress == "1.3.111.3.37.238.9999.1.4.3.0") //Leap second indicator (-1)
                        {
                            // Codes 1 and 2 map to True and False. The setting name includes the
                            // sign, so the minus and plus indicators get separate keys.
                            if (oidValue.Length > 0)
                            {
                                string newKey = configSubstationName + configDeviceName + "Leap_Second_Indicator_(-1)";
                                if (oidValue == "1")
                                {
                                    generalSettings.Add(new DeviceSettings("Leap_Second_Indicator_(-1)", "True", "String", newKey));
                                }
                                else if (oidValue == "2")
                                {
                                    generalSettings.Add(new DeviceSettings("Leap_Second_Indicator_(-1)", "False", "String", newKey));
                                }

                            }
                        }

                        else if (oidAddress == "1.3.111.3.37.238.9999.1.4.4.0") //Leap second indicator (+1)
                        {
                            if (oidValue.Length > 0)
                            {
                                string newKey = configSubstationName + configDeviceName + "Leap_Second_Indicator_(+1)";
                                if (oidValue == "1")
                                {
                                    generalSettings.Add(new DeviceSettings("Leap_Second_Indicator_(+1)", "True", "String", newKey));
                                }
                                else if (oidValue == "2")
                                {
                                    generalSettings.Add(new DeviceSettings("Leap_Second_Indicator_(+1)", "False", "String", newKey));
                                }

                            }
                        }

                        else if (oidAddress.Contains("1.3.111.3.37.238.9999.1.5.1.2."))
                        {
                            // Per-port clock identities take their port number from the index
                            // after the last dot. Unlike the device-wide identities, no colon is
                            // required, so a value without one yields an empty identity that is
                            // still stored.
                            string column = oidAddress.Substring(oidAddress.LastIndexOf('.') + 1);

                            int result;
                            if (int.TryParse(column, out result))
                            {
                                if (oidValue.Length > 0)
                                {
                                    // isPort true makes the helper append the port number to the
                                    // key and add a PortSettings entry.
                                    SiemensClockIdentity(oidValue, "PTP_ClockIdentity", true, result);
                                }
                            }
                        }

                        else if (oidAddress.Contains("1.3.111.3.37.238.9999.1.5.1.4."))
                        {
                            string column = oidAddress.Substring(oidAddress.LastIndexOf('.') + 1);

                            int result;
                            if (int.TryParse(column, out result))
                            {
                                if (oidValue.Length > 0)
                                {
                                    // The key uses result.ToString(), so an index written with
                                    // leading zeros such as '03' ends up keyed as 3.
                                    string newKey = configSubstationName + configDeviceName + "PTP_ProtocolEngineState" + result.ToString();
                                    if (oidValue == "1")
                                    {
                                        portSettings.Add(new PortSettings("PTP_ProtocolEngineState", result, "Initializing", "String", newKey));
                                    }
                                    else if (oidValue == "2")
                                    {
                                        portSettings.Add(new PortSettings("PTP_ProtocolEngineState", result, "Faulty", "String", newKey));
                                    }
                                    else if (oidValue == "3")
                                    {
                                        portSettings.Add(new PortSettings("PTP_ProtocolEngineState", result, "Disabled", "String", newKey));
                                    }
                                    else if (oidValue == "4")
                                    {
                                        portSettings.Add(new PortSettings("PTP_ProtocolEngineState", result, "Listening", "String", newKey));
                                    }
                                    else if (oidValue == "5")
                                    {
                                        portSettings.Add(new PortSettings("PTP_ProtocolEngineState", result, "Premaster", "String", newKey));
                                    }
                                    else if (oidValue == "6")
                                    {
                                        portSettings.Add(new PortSettings("PTP_ProtocolEngineState", result, "Master", "String", newKey));
                                    }
                                    else if (oidValue == "7")
                                    {
                                        portSettings.Add(new PortSettings("PTP_ProtocolEngineState", result, "Passive", "String", newKey));
                                    }
                                    else if (oidValue == "8")
                                    {
                                        portSettings.Add(new PortSettings("PTP_ProtocolEngineState", result, "Uncalibrated", "String", newKey));
                                    }
                                    else if (oidValue == "9")
                                    {
                                        portSettings.Add(new PortSettings("PTP_ProtocolEngineState", result, "Slave", "String", newKey));
                                    }
                                    else
                                    {
                                        // Unlike most mappings here, any unmapped non-empty code
                                        // is still recorded, as Invalid Entry. Every non-empty row
                                        // with a numeric index therefore adds exactly one entry.
                                        portSettings.Add(new PortSettings("PTP_ProtocolEngineState", result, "Invalid Entry", "String", newKey));
                                    }
                                }

                            }
                        }

                        else if (oidAddress.Contains("1.3.111.3.37.238.9999.1.5.1.11."))
                        {
                            string column = oidAddress.Substring(oidAddress.LastIndexOf('.') + 1);

                            int result;
                            if (int.TryParse(column, out result))
                            {
                                if (oidValue.Length > 0)
                                {
                                    // The version must parse as an integer but is stored as the
                                    // original text with unit INT.
                                    Int32 version;
                                    if (Int32.TryParse(oidValue, out version))
                                    {
                                        string newKey = configSubstationName + configDeviceName + "PTP_Version" + result.ToString();
                                        portSettings.Add(new PortSettings("PTP_Version", result, oidValue, "INT", newKey));
                                    }
                                }

                            }
                        }

                        else if (oidAddress.Contains("1.3.111.3.37.238.9999.1.5.1.12."))
                        {
                            string column = oidAddress.Substring(oidAddress.LastIndexOf('.') + 1);

                            int result;
                            if (int.TryParse(column, out result))
                            {
                                if (oidValue.Length > 0)
                                {
                                    // Codes 1 and 2 map to Enabled and Disabled; other codes add
                                    // nothing for that port.
                                    string newKey = configSubstationName + configDeviceName + "PTP_State" + result.ToString();
                                    if (oidValue == "1")
                                    {
                                        portSettings.Add(new PortSettings("PTP_State", result, "Enabled", "String", newKey));
                                    }
                                    else if (oidValue == "2")
                                    {
                                        portSettings.Add(new PortSettings("PTP_State", result, "Disabled", "String", newKey));
                                    }
                                }
                            }
                        }

                        else if (oidAddress.Contains("1.3.111.3.37.238.9999.1.5.1.14."))//PTP Profile
                        {
                            string column = oidAddress.Substring(oidAddress.LastIndexOf('.') + 1);

                            int result;
                            if (int.TryParse(column, out result))
                            {
                                if (oidValue.Length > 0)
                                {

                                    string newKey = configSubstationName + configDeviceName + "PTP_Profile" + result.ToString();
                                    // Profile codes start at 0. Codes 0 to 4 are mapped, and
                                    // anything else adds nothing.
                                    if (oidValue == "0")
                                    {
                                        portSettings.Add(new PortSettings("PTP_Profile", result, "IEEE1588Default", "String", newKey));
                                    }
                                    else if (oidValue == "1")
                                    {
                                        portSettings.Add(new PortSettings("PTP_Profile", result, "Power", "String", newKey));
                                    }
                                    else if (oidValue == "2")
                                    {
                                        portSettings.Add(new PortSettings("PTP_Profile", result, "IEEE8021as", "String", newKey));
                                    }
                                    else if (oidValue == "3")
                                    {
                                        portSettings.Add(new PortSettings("PTP_Profile", result, "LXI", "String", newKey));
                                    }
                                    else if (oidValue == "4")
                                    {
                                        portSettings.Add(new PortSettings("PTP_Profile", result, "Telecom", "String", newKey));
                                    }
                                }
                            }
                        }

                        else if (oidAddress.Contains("1.3.111.3.37.238.9999.1.7.1.4."))//PTP_Status
                        {
                            string column = oidAddress.Substring(oidAddress.LastIndexOf('.') + 1);

                            int result;
                            if (int.TryParse(column, out result))
                            {
                               
                                if (oidValue.Length > 0)
                                {
                                    // Mind the order of this mapping: 1 is Faulty and 2 is
                                    // Functional.
                                    string newKey = configSubstationName + configDeviceName + "PTP_Status" + result.ToString();
                                    if (oidValue == "1")
                                    {
                                        portSettings.Add(new PortSettings("PTP_Status", result, "Faulty", "String", newKey));
                                    }
                                    else if (oidValue == "2")
                                    {
                                        portSettings.Add(new PortSettings("PTP_Status", result, "Functional", "String", newKey));
                                    }
                                }
                            }
                        }

                        else if (oidAddress.Contains("1.3.6.1.2.1.2.2.1.2."))//Network
                        {
                            string column = oidAddress.Substring(oidAddress.LastIndexOf('.') + 1);

                            int result;
                            if (int.TryParse(column, out result))
                            {                             
                                    // The key is built before the emptiness check, so an empty
                                    // value simply adds nothing. Non-empty descriptions are stored
                                    // verbatim.
                                    string newKey = configSubstationName + configDeviceName  + "PortID" + result.ToString();
                                if (oidValue.Length > 0)
                                {
                                    portSettings.Add(new PortSettings("PortID", result, oidValue, "String", newKey));
                                }
                            }

                        }

                        else if (oidAddress.Contains("1.3.6.1.2.1.2.2.1.3."))//Network
                        {
                            string column = oidAddress.Substring(oidAddress.LastIndexOf('.') + 1);

                            int result;
                            if (int.TryParse(column, out result))
                            {
                                if (oidValue.Length > 0)
                                {
                                    // Only the listed type codes are mapped; any other code adds
                                    // no entry for that port.
                                    string newKey = configSubstationName + configDeviceName + "PortMediaType" + result.ToString();


                                    if (oidValue == "1")
                                    {
                                        portSettings.Add(new PortSettings("PortMediaType", result, "Other", "String", newKey));
                                    }
                                    else if (oidValue == "6")
                                    {
                                        portSettings.Add(new PortSettings("PortMediaType", result, "Ethernet", "String", newKey));
                                    }


                                    else if (oidValue == "8")
                                    {
                                        portSettings.Add(new PortSettings("PortMediaType", result, "TokenBus", "String", newKey));
                                    }

                                    else if (oidValue == "9")
                                    {
                                        portSettings.Add(new PortSettings("PortMediaType", result, "TokenRing", "String", newKey));
                                    }


                                    else if (oidValue == "24")
                                    {
                                        portSettings.Add(new PortSettings("PortMediaType", result, "Software Loopback Plug", "String", newKey));
                                    }
                                    else if (oidValue == "33")
                                    {
                                        portSettings.Add(new PortSettings("PortMediaType", result, "RS232", "String", newKey));
                                    }
                                    else if (oidValue == "48")
                                    {
                                        portSettings.Add(new PortSettings("PortMediaType", result, "Modem", "String", newKey));
                                    }
                                    else if (oidValue == "55")
                                    {
                                        portSettings.Add(new PortSettings("PortMediaType", result, "100BaseVG", "String", newKey));
                                    }
                                    else if (oidValue == "136")
                                    {
                                        portSettings.Add(new PortSettings("PortMediaType", result, "Layer 3 Virtual LAN using IP", "String", newKey));
                                    }
                                }
                            }
                        }

                        else if (oidAddress.Contains("1.3.6.1.2.1.2.2.1.7."))//Port Setting State
                        {
                            string column = oidAddress.Substring(oidAddress.LastIndexOf('.') + 1);

                            int result;
                            if (int.TryParse(column, out result))
                            {
                                if (oidValue.Length > 0)
                                {
                                    // Three codes are mapped: 1 Enabled, 2 Disabled, 3 Testing.
                                    string newKey = configSubstationName + configDeviceName + "PortState" + result.ToString();

                                    if (oidValue == "1")
                                    {
                                        portSettings.Add(new PortSettings("PortState", result, "Enabled", "String", newKey));
                                    }
                                    else if (oidValue == "2")
                                    {
                                        portSettings.Add(new PortSettings("PortState", result, "Disabled", "String", newKey));
                                    }
                                    else if (oidValue == "3")
                                    {
                                        portSettings.Add(new PortSettings("PortState", result, "Testing", "String", newKey));
                                    }
                                }
                            }
                        }
                        else if (oidAddress.Contains("1.3.6.1.2.1.2.2.1.8."))//Port Status
                        {
                            // Codes 1 to 7 are mapped here. ParseSEL2488Log reads the same prefix
                            // as Port_State with only codes 1 and 2.
                            string column = oidAddress.Substring(oidAddress.LastIndexOf('.') + 1);

                            int result;
                            if (int.TryParse(column, out result))
                            {
                                if (oidValue.Length > 0)
                                {
                                    string newKey = configSubstationName + configDeviceName + "PortStatus" + result.ToString();

                                    if (oidValue == "1")
                                    {
                                        portSettings.Add(new PortSettings("PortStatus", result, "Up", "String", newKey));
                                    }
                                    else if (oidValue == "2")
                                    {
                                        portSettings.Add(new PortSettings("PortStatus", result, "Down", "String", newKey));
                                    }
                                    else if (oidValue == "3")
                                    {
                                        portSettings.Add(new PortSettings("PortStatus", result, "Testing", "String", newKey));
                                    }
                                    else if (oidValue == "4")
                                    {
                                        portSettings.Add(new PortSettings("PortStatus", result, "Unknown", "String", newKey));
                                    }
                                    else if (oidValue == "5")
                                    {
                                        portSettings.Add(new PortSettings("PortStatus", result, "Dormant", "String", newKey));
                                    }
                                    else if (oidValue == "6")
                                    {
                                        portSettings.Add(new PortSettings("PortStatus", result, "NotPresent", "String", newKey));
                                    }
                                    else if (oidValue == "7")
                                    {
                                        portSettings.Add(new PortSettings("PortStatus", result, "LowerLayerDown", "String", newKey));
                                    }
                                }
                            }
                        }

                        else if (oidAddress == "1.3.6.1.4.1.15004.4.3.1.1.0") //IP Address
                        {
                            // The network and identity strings from here on are stored verbatim
                            // whenever non-empty; their format is not checked.
                            if (oidValue.Length > 0)
                            {
                                string newKey = configSubstationName + configDeviceName + "IPAddress";
                                generalSettings.Add(new DeviceSettings("IPAddress", oidValue, "String", newKey));
                            }
                        }
                        else if (oidAddress == "1.3.6.1.4.1.15004.4.3.1.2.0") //Subnet Mask
                        {
                            if (oidValue.Length > 0)
                            {
                                string newKey = configSubstationName + configDeviceName + "SubnetMask";
                                generalSettings.Add(new DeviceSettings("SubnetMask", oidValue, "String", newKey));
                            }
                        }
                        else if (oidAddress == "1.3.6.1.4.1.15004.4.3.1.3.0") //Default Gateway
                        {
                            if (oidValue.Length > 0)
                            {
                                string newKey = configSubstationName + configDeviceName + "DefaultGateway";
                                generalSettings.Add(new DeviceSettings("DefaultGateway", oidValue, "String", newKey));
                            }

                        }

                        else if (oidAddress == "1.3.6.1.4.1.15004.4.2.3.8.0") //Configuration file revision
                        {
                            if (oidValue.Length > 0)
                            {
                                string newKey = configSubstationName + configDeviceName + "ConfigurationFileRevision";
                                generalSettings.Add(new DeviceSettings("ConfigurationFileRevision", oidValue, "String", newKey));
                            }
                        }

                        else if (oidAddress == "1.3.6.1.4.1.15004.4.2.3.3.0") //Firmware Version
                        {
                            // Expects a version string followed by a date in parentheses; a value
                            // without '(' is skipped entirely.
                            if (oidValue.Length > 0 && oidValue.Contains('('))
                            {
                                // The version is everything before '(' with no trimming, so a
                                // space before the parenthesis stays in the stored value.
                                string firmwareVersion = oidValue.Substring(0, oidValue.IndexOf('('));
                                string newKey = configSubstationName + configDeviceName + "FirmwareVersion";
                                generalSettings.Add(new DeviceSettings("FirmwareVersion", firmwareVersion, "String", newKey));

                                // Takes the text after '(' and then cuts its last character, which
                                // expects the value to end with ')'. Example: 'v2 (aa-bb-cc)'
                                // gives 'aa-bb-cc'.
                                string firmwareDate = oidValue.Substring(oidValue.IndexOf('(') + 1);
                                firmwareDate = firmwareDate.Substring(0, firmwareDate.Length - 1);

                                // Only the first space-separated token is used when it contains
                                // dashes; anything after the first space is ignored.
                                string[] forFormatDate = firmwareDate.Split(' ');

                                if (forFormatDate[0].Contains('-'))
                                {
                                    // The first three dash parts are joined with slashes in their
                                    // original order, so aa-bb-cc becomes aa/bb/cc. Fewer than
                                    // three parts throw IndexOutOfRangeException, which the
                                    // per-line catch logs. The FirmwareVersion entry already added
                                    // stays.
                                    string[] dateInfo = forFormatDate[0].Split('-');
                                    string hFormatDate = dateInfo[0] + "/" + dateInfo[1] + "/" + dateInfo[2];

                                    newKey = configSubstationName + configDeviceName + "FirmwareVersion_ReleaseDate";
                                    generalSettings.Add(new DeviceSettings("FirmwareVersion_ReleaseDate", hFormatDate, "String", newKey));
                                }
                                else
                                {
                                    // Without dashes, the first three space-separated tokens are
                                    // joined instead, so 'aa bb cc' becomes aa/bb/cc. Fewer tokens
                                    // throw and are logged the same way.
                                    string hFormatDate = forFormatDate[0] + "/" + forFormatDate[1] + "/" + forFormatDate[2];
                                    newKey = configSubstationName + configDeviceName + "FirmwareVersion_ReleaseDate";
                                    generalSettings.Add(new DeviceSettings("FirmwareVersion_ReleaseDate", hFormatDate, "String", newKey));
                                }

                            }
                        }

                        else if (oidAddress == "1.3.6.1.4.1.15004.4.2.3.1.0") //Serial Number
                        {
                            if (oidValue.Length > 0)
                            {
                                string newKey = configSubstationName + configDeviceName + "SerialNumber";
                                generalSettings.Add(new DeviceSettings("SerialNumber", oidValue, "String", newKey));
                            }
                        }

                        else if (oidAddress == "1.3.6.1.4.1.15004.4.2.3.5.0") //Total RAM size (bytes)
                        {
                            // A float parse filters the value, but it is stored as its original
                            // text with unit String.
                            float result;
                            if (oidValue.Length > 0 && float.TryParse(oidValue, out result))
                            {
                                string newKey = configSubstationName + configDeviceName + "TotalRAM_Bytes";
                                generalSettings.Add(new DeviceSettings("TotalRAM_Bytes", oidValue, "String", newKey));
                            }
                        }

                        else if (oidAddress == "1.3.6.1.4.1.15004.4.2.2.4.0") //Power Supply 1 Status
                        {
                            // Codes 1 to 4 map to status names. The second power supply below uses
                            // the same mapping under its own key.
                            if (oidValue.Length > 0)
                            {
                                string newKey = configSubstationName + configDeviceName + "PowerSupply1_Status";
                                if (oidValue == "1")
                                {
                                    generalSettings.Add(new DeviceSettings("PowerSupply1_Status", "NotPresent", "String", newKey));
                                }
                                else if (oidValue == "2")
                                {
                                    generalSettings.Add(new DeviceSettings("PowerSupply1_Status", "Functional", "String", newKey));
                                }
                                else if (oidValue == "3")
                                {
                                    generalSettings.Add(new DeviceSettings("PowerSupply1_Status", "NotFunctional", "String", newKey));
                                }
                                else if (oidValue == "4")
                                {
                                    generalSettings.Add(new DeviceSettings("PowerSupply1_Status", "NotConnected", "String", newKey));
                                }
                            }

                        }
                        else if (oidAddress == "1.3.6.1.4.1.15004.4.2.2.5.0") //Power Supply 2 Status
                        {
                            if (oidValue.Length > 0)
                            {
                                string newKey = configSubstationName + configDeviceName + "PowerSupply2_Status";
                                if (oidValue == "1")
                                {
                                    generalSettings.Add(new DeviceSettings("PowerSupply2_Status", "NotPresent", "String", newKey));
                                }
                                else if (oidValue == "2")
                                {
                                    generalSettings.Add(new DeviceSettings("PowerSupply2_Status", "Functional", "String", newKey));
                                }
                                else if (oidValue == "3")
                                {
                                    generalSettings.Add(new DeviceSettings("PowerSupply2_Status", "NotFunctional", "String", newKey));
                                }
                                else if (oidValue == "4")
                                {
                                    generalSettings.Add(new DeviceSettings("PowerSupply2_Status", "NotConnected", "String", newKey));
                                }
                            }
                        }

                        else if (oidAddress == "1.3.6.1.4.1.15004.4.2.2.3.0") //Internal Temperature
                        {
                            // Float filter, raw text stored, unit Celsius.
                            float result;
                            if (oidValue.Length > 0 && float.TryParse(oidValue, out result))
                            {
                                string newKey = configSubstationName + configDeviceName + "InternalTemperature";
                                generalSettings.Add(new DeviceSettings("InternalTemperature", oidValue, "Celsius", newKey));
                            }
                        }
                        else if (oidAddress == "1.3.6.1.4.1.15004.4.11.1.2.0") //Relay Date/Time
                        {
                            // Splits the value on ':' and reads parts 3 to 8 as year, month, day,
                            // hour, minute and second; parts 0 to 2 and any part after 8 are
                            // ignored.
                            if (oidValue.Length > 0)
                            {
                                string[] dateTimeElements = oidValue.Split(':');

                                string year = "", month = "", day = "", hour = "", min = "", sec = "";
                                // Missing parts leave their variable empty, so a short value still
                                // produces entries. For example, with parts only up to index 5,
                                // the stored time is '::'.
                                for (int z = 3; z < dateTimeElements.Length; z++)
                                {
                                    if (z == 3)
                                    {
                                        // Only the first two characters of part 3 are kept as the
                                        // year. A shorter part throws, the catch logs it, and no
                                        // date or time entry is added.
                                        year = dateTimeElements[z].Substring(0, 2);
                                    }
                                    if (z == 4)
                                    {
                                        month = dateTimeElements[z];
                                    }
                                    if (z == 5)
                                    {
                                        day = dateTimeElements[z];
                                    }
                                    if (z == 6)
                                    {
                                        hour = dateTimeElements[z];
                                    }
                                    if (z == 7)
                                    {
                                        min = dateTimeElements[z];
                                    }
                                    if (z == 8)
                                    {
                                        sec = dateTimeElements[z];
                                    }
                                }

                                // Stored as month/day/year with a two-digit year. Example: parts
                                // p:q:r:24x:05:06:07:08:09 give year 24, month 05 and day 06, so
                                // the date is 05/06/24. The relayDate field is overwritten each
                                // time this address appears.
                                relayDate = month + "/" + day + "/" + year;

                                string newKey = configSubstationName + configDeviceName + "RelayDate";
                                generalSettings.Add(new DeviceSettings("RelayDate", relayDate, "Date", newKey));

                                // Kept in hour:minute:second order with whatever text the parts
                                // held, unpadded and unchecked. The example above gives 07:08:09.
                                relayTime = hour + ":" + min + ":" + sec;

                                newKey = configSubstationName + configDeviceName + "RelayTime";
                                generalSettings.Add(new DeviceSettings("RelayTime", relayTime, "Time", newKey));

                            }
                        }
                    }
                    catch (Exception e)
                    {
                        // Handled as in the other parser: the address and the exception message go
                        // to the activity file, and parsing continues with the next line.
                        MaintainLog.AddToLog("Exception detected while reading " + oidAddress + " program will stop running: " + e.Message + "\r\n", activityFile);
                    }


                }

            }
        }


        /// <summary>
        /// Turns a coded accuracy into a value with unit Nanosecond by matching the code's
        /// uppercase hexadecimal text. Every call adds exactly one entry, because a code with no
        /// match is stored as Reserved_Value.
        /// </summary>
        private void SiemensClockAccuracy(Int32 value, string fieldName)
        {
            string newKey = configSubstationName + configDeviceName + fieldName;
            // ToString("X") gives uppercase hex with no padding or prefix. For example, 33 becomes
            // "21", which maps to 100 below, and 23 becomes "17", which maps to 0.001.
            string hexValue = value.ToString("X");
            // From 0x17 to 0x2F the values alternate between 1 and 2.5 times a power of ten and
            // rise tenfold every two codes, ending at 1000000000. 0x30 then jumps straight to
            // 10000000000.
            if (hexValue == "17")
            {
                generalSettings.Add(new DeviceSettings(fieldName, "0.001", "Nanosecond", newKey));
            }
            else if (hexValue == "18")
            {
                generalSettings.Add(new DeviceSettings(fieldName, "0.0025", "Nanosecond", newKey));
            }
            else if (hexValue == "19")
            {
                generalSettings.Add(new DeviceSettings(fieldName, "0.01", "Nanosecond", newKey));
            }
            else if (hexValue == "1A")
            {
                generalSettings.Add(new DeviceSettings(fieldName, "0.025", "Nanosecond", newKey));
            }
            else if (hexValue == "1B")
            {
                generalSettings.Add(new DeviceSettings(fieldName, "0.1", "Nanosecond", newKey));
            }
            else if (hexValue == "1C")
            {
                generalSettings.Add(new DeviceSettings(fieldName, "0.25", "Nanosecond", newKey));
            }
            else if (hexValue == "1D")
            {
                generalSettings.Add(new DeviceSettings(fieldName, "1", "Nanosecond", newKey));
            }
            else if (hexValue == "1E")
            {
                generalSettings.Add(new DeviceSettings(fieldName, "2.5", "Nanosecond", newKey));
            }
            else if (hexValue == "1F")
            {
                generalSettings.Add(new DeviceSettings(fieldName, "10", "Nanosecond", newKey));
            }
            else if (hexValue == "20")
            {
                generalSettings.Add(new DeviceSettings(fieldName, "25", "Nanosecond", newKey));
            }
            else if (hexValue == "21")
            {
                generalSettings.Add(new DeviceSettings(fieldName, "100", "Nanosecond", newKey));
            }
            else if (hexValue == "22")
            {
                generalSettings.Add(new DeviceSettings(fieldName, "250", "Nanosecond", newKey));
            }
            else if (hexValue == "23")
            {
                generalSettings.Add(new DeviceSettings(fieldName, "1000", "Nanosecond", newKey));
            }
            else if (hexValue == "24")
            {
                generalSettings.Add(new DeviceSettings(fieldName, "2500", "Nanosecond", newKey));
            }
            else if (hexValue == "25")
            {
                generalSettings.Add(new DeviceSettings(fieldName, "10000", "Nanosecond", newKey));
            }
            else if (hexValue == "26")
            {
                generalSettings.Add(new DeviceSettings(fieldName, "25000", "Nanosecond", newKey));
            }
            else if (hexValue == "27")
            {
                generalSettings.Add(new DeviceSettings(fieldName, "100000", "Nanosecond", newKey));
            }
            else if (hexValue == "28")
            {
                generalSettings.Add(new DeviceSettings(fieldName, "250000", "Nanosecond", newKey));
            }
            else if (hexValue == "29")
            {
                generalSettings.Add(new DeviceSettings(fieldName, "1000000", "Nanosecond", newKey));
            }
            else if (hexValue == "2A")
            {
                generalSettings.Add(new DeviceSettings(fieldName, "2500000", "Nanosecond", newKey));
            }
            else if (hexValue == "2B")
            {
                generalSettings.Add(new DeviceSettings(fieldName, "10000000", "Nanosecond", newKey));
            }
            else if (hexValue == "2C")
            {
                generalSettings.Add(new DeviceSettings(fieldName, "25000000", "Nanosecond", newKey));
            }
            else if (hexValue == "2D")
            {
                generalSettings.Add(new DeviceSettings(fieldName, "100000000", "Nanosecond", newKey));
            }
            else if (hexValue == "2E")
            {
                generalSettings.Add(new DeviceSettings(fieldName, "250000000", "Nanosecond", newKey));
            }
            else if (hexValue == "2F")
            {
                generalSettings.Add(new DeviceSettings(fieldName, "1000000000", "Nanosecond", newKey));
            }
            else if (hexValue == "30")
            {
                generalSettings.Add(new DeviceSettings(fieldName, "10000000000", "Nanosecond", newKey));
            }
            else if (hexValue == "31")
            {
                // The top code has no single number, so it is stored as text with unit String.
                generalSettings.Add(new DeviceSettings(fieldName, ">10000000000", "String", newKey));
            }
            else
            {
                // Any other code lands here, including negative numbers, whose hex form has eight
                // digits.
                generalSettings.Add(new DeviceSettings(fieldName, "Reserved_Value", "String", newKey));
            }
        }

        //Clock identity return
        private void SiemensClockIdentity(string oidValue, string fieldName, bool isPort, int portNumber)
        {
            // Drops the first two colon-separated parts of the value and rejoins the rest with
            // colons. It then stores the result as a device-wide setting, or, when isPort is true,
            // as a per-port setting whose key ends with the port number. Example: 'p:q:00:1b:19'
            // gives '00:1b:19'. With fewer than three parts the identity is empty but still
            // stored.
            string identityValue = "";
            string[] elementInfo = oidValue.Split(':');

            for (int z = 2; z < elementInfo.Length; z++)
            {
                if (identityValue.Length == 0)
                {
                    identityValue = elementInfo[z];
                }
                else
                {
                    identityValue = identityValue + ":" + elementInfo[z];
                }
            }

            // portNumber is used only on the port path below.
            if (isPort == false)
            {
                string newKey = configSubstationName + configDeviceName  + fieldName;
                generalSettings.Add(new DeviceSettings(fieldName, identityValue, "String", newKey));
            }
            else
            {
                // The port number is appended to the key: fieldName PTP_ClockIdentity with port 2
                // gives S1D1PTP_ClockIdentity2.
                string newKey = configSubstationName + configDeviceName + fieldName + portNumber.ToString();
                portSettings.Add(new PortSettings(fieldName, portNumber, identityValue, "String", newKey));
            }

        }

        /// <summary>
        /// Maps a numeric class to a description in generalSettings. Each value from 0 to 255 falls
        /// in exactly one branch and gets one entry, and all reserved ranges share the text
        /// Reserved. Non-numeric text adds nothing. So does any negative value or any value above
        /// 255, since no branch covers them.
        /// </summary>
        private void SiemensClockClass(string oidValue, string fieldName)
        {
            string newKey = configSubstationName + configDeviceName + fieldName;

            int result;
            // The parse here filters the grandmaster path, which checks only for an empty value
            // before calling. Example: '6' gives PTP, '7' gives PTP in holdover mode, and '100'
            // gives Reserved.
            if (int.TryParse(oidValue, out result))
            {
                if (result == 0)
                {
                    generalSettings.Add(new DeviceSettings(fieldName, "Reserved", "String", newKey));
                }
                else if (result >= 1 && result <= 5)
                {
                    generalSettings.Add(new DeviceSettings(fieldName, "Reserved", "String", newKey));
                }
                else if (result == 6)
                {
                    generalSettings.Add(new DeviceSettings(fieldName, "PTP", "String", newKey));
                }
                else if (result == 7)
                {
                    generalSettings.Add(new DeviceSettings(fieldName, "PTP in holdover mode", "String", newKey));
                }
                else if (result >= 8 && result <= 12)
                {
                    generalSettings.Add(new DeviceSettings(fieldName, "Reserved", "String", newKey));
                }
                else if (result == 13)
                {
                    generalSettings.Add(new DeviceSettings(fieldName, "ARB", "String", newKey));
                }
                else if (result == 14)
                {
                    generalSettings.Add(new DeviceSettings(fieldName, "ARB in holdover mode", "String", newKey));
                }
                else if (result >= 15 && result <= 51)
                {
                    generalSettings.Add(new DeviceSettings(fieldName, "Reserved", "String", newKey));
                }
                else if (result == 52)
                {
                    generalSettings.Add(new DeviceSettings(fieldName, "PTP holdover mode not within designated specs", "String", newKey));
                }
                else if (result >= 53 && result <= 57)
                {
                    generalSettings.Add(new DeviceSettings(fieldName, "Reserved", "String", newKey));
                }
                else if (result == 58)
                {
                    generalSettings.Add(new DeviceSettings(fieldName, "ARB holdover mode not within designated specs", "String", newKey));
                }
                else if (result >= 59 && result <= 186)
                {
                    generalSettings.Add(new DeviceSettings(fieldName, "Reserved", "String", newKey));
                }
                else if (result == 187)
                {
                    generalSettings.Add(new DeviceSettings(fieldName, "Slave PTP holdover mode not within designated specs", "String", newKey));
                }
                else if (result >= 188 && result <= 192)
                {
                    generalSettings.Add(new DeviceSettings(fieldName, "Reserved", "String", newKey));
                }
                else if (result == 193)
                {
                    generalSettings.Add(new DeviceSettings(fieldName, "Slave ARB holdover mode not within designated specs", "String", newKey));
                }
                else if (result >= 194 && result <= 247)
                {
                    generalSettings.Add(new DeviceSettings(fieldName, "Reserved", "String", newKey));
                }
                else if (result == 248)
                {
                    generalSettings.Add(new DeviceSettings(fieldName, "PTP default class", "String", newKey));
                }
                else if (result >= 249 && result <= 254)
                {
                    generalSettings.Add(new DeviceSettings(fieldName, "Reserved", "String", newKey));
                }
                else if (result == 255)
                {
                    generalSettings.Add(new DeviceSettings(fieldName, "Slave only PTP", "String", newKey));
                }

            }
        }


    }
}
