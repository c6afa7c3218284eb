/*
 * Turns the captured text responses of relay commands into named commissioning records and writes
 * them out as CSV rows. Each parse method takes the lines of one command response, scans them for
 * marker text, keeps the extracted values in fields, and appends DeviceSettings records to two
 * lists. The two lists differ only in that the ETH parsers add IP, MAC, netmode and gateway
 * records to commishSettings alone; port table rows go to portSettings. The DATE, TIME and SHO
 * parsers fill the relay date, time and names that begin every output row, so they must run before
 * any Output method. The Output methods write only records that are new or whose value differs
 * from settingsMem.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace WaveAnalytics
{
    /// <summary>
    /// Inherits SELParsers, whose SELSingleSpaceParser, SELDoubleSpaceParser, SELDelimiterParser
    /// and SELKeyParser helpers do all token extraction here. One instance holds the results for
    /// one device capture. Records build up across parser calls and nothing here clears them, so
    /// calling a parser twice adds its records twice.
    /// </summary>
    class GeneralCommish_Info : SELParsers
    {
        //General values that need to be included in every output file
        String cpuDate = "";
        /// <summary>
        /// cpuDate and cpuTime come from the constructor and form the first two columns of every
        /// output row; no parser changes them.
        /// </summary>
        String cpuTime = "";
        /// <summary>
        /// Besides filling two output columns, the concatenation of the given substation and device
        /// names begins every record key, e.g. "Sub1" and "Relay7" with PART_NUMBER give
        /// "Sub1Relay7PART_NUMBER".
        /// </summary>
        String givenSubstationName = "";
        String givenDeviceName = "";
        /// <summary>
        /// The relay date, time and name fields hold what the relay itself reported. They stay
        /// empty strings until a DATE, TIME or SHO parser sets them, and the Output methods read
        /// them at call time, so an empty column means those parsers had not run or found nothing.
        /// </summary>
        String relayDate = "";
        String relayTime = "";
        String relaySubstationName = "";
        String relayDeviceName = "";
        /// <summary>
        /// Stored here and also recorded by the constructor as DEVICE_TYPE, which is therefore the
        /// first entry in both setting lists.
        /// </summary>
        String deviceType = "";

        //Setting locations
        List<DeviceSettings> commishSettings = new List<DeviceSettings>();
        /// <summary>
        /// Holds the same records as commishSettings except the IP address, MAC addresses, netmode
        /// and default gateway that the ETH parsers add only to commishSettings;
        /// OutputCommishSettings_NoIP writes this list.
        /// </summary>
        List<DeviceSettings> commishSettings_NoIP = new List<DeviceSettings>();

        //Port Setting locations
        List<PortSettings> portSettings = new List<PortSettings>();

        //Commissioning strings
        string relayFID = "";
        /// <summary>
        /// Set to the first three characters of the FID value by both ID parsers.
        /// </summary>
        string relayManufactorer = "";
        string macAddress = "";
        string ipAddress = "";
        /// <summary>
        /// Read by both TIMEQ parsers to decide whether to record IRIG_TIME_QUALITY. Because it is
        /// a field it persists across calls, so a value set earlier, for example by
        /// SEL2411ParseSHOCommand, also counts.
        /// </summary>
        string timeSource = "";
        /// <summary>
        /// Written by SEL351ParseTIMEQCommand, SEL400ParseDATECommand and SEL2411ParseSHOCommand,
        /// each of which also adds a UTC_TIME_SETTING record when it writes it.
        /// </summary>
        string utcTimeSource = "";
        string serialNumber = "";
        string partNumber = "";
        string relayDetails = "";
        string gpsClass = "";
        string gpsAccuarcy = "";
        string analogInputs_currentW = "";
        string analogInputs_currentX = "";
        string analogInputs_voltageY = "";
        string analogInputs_voltageZ = "";
        string irigTimeQuality = "";
        string relayUTCDate = "";
        string relayUTCTime = "";
        string cid = "";
        string config = "";
        string configVersion = "";
        string specialNumber = "";
        string netmode = "";
        string defaultGateway = "";
        string selLogicErrors = "";
        /// <summary>
        /// Filled from the second line containing MAC in an ETH response; a third or later MAC line
        /// is counted but adds nothing.
        /// </summary>
        string macAddress2 = "";
        string iedName = "";
        string driverSoftwareNumber = "";
        /// <summary>
        /// Built as month/day/year from a D segment of the FID, e.g. D20190315 becomes 03/15/2019.
        /// </summary>
        string firmwareVersionDateCode = "";

        //The constructor takes information about the file
        public GeneralCommish_Info(string substationName, string deviceName, string date, string time, string deviceType)
        {
            this.givenSubstationName = substationName;
            this.givenDeviceName = deviceName;
            this.cpuDate = date;
            this.cpuTime = time;
            this.deviceType = deviceType;
            
            // Record keys are the given substation and device names followed by the setting name.
            // Every record below uses the same pattern, and port keys also add the port number at
            // the end.
            String thisFilesKey = givenSubstationName + givenDeviceName + "DEVICE_TYPE";
            // DEVICE_TYPE goes into both lists here, so each list holds one record before any
            // parser runs; at output time it still goes through the settingsMem comparison like
            // any other record.
            commishSettings.Add(new DeviceSettings("DEVICE_TYPE", deviceType, "String", thisFilesKey));
            commishSettings_NoIP.Add(new DeviceSettings("DEVICE_TYPE", deviceType, "String", thisFilesKey));
        }

        //Returns the date and time of the relay
        public string GetDate()
        {
            // Empty until one of the DATE parsers finds a date line; the value is the stored text,
            // not a parsed date.
            return relayDate;
        }

        public string GetTime()
        {
            // Empty until one of the TIME parsers finds a time line; like GetDate it returns the
            // raw stored text.
            return relayTime;
        }
        //This function parses the information from a HIS48 command
        public void SELParseHIS48Command(List<string> fullCommand)
        {
            //Create a string for each of the times
            string relayTimeOne = "";
            // relayTimeOne takes the first data row and relayTimeTwo each later row, so after the
            // loop relayTimeTwo holds the last row. Each is the second and third space-separated
            // tokens joined by one space.
            string relayTimeTwo = "";

            //Create an int for each of their incrementors
            int relayTimeOneIncrementor = 0;
            // Each incrementor takes the leading token of its row when that token parses as an
            // integer; otherwise it keeps its previous value, which starts at 0.
            int relayTimeTwoIncrementor = 0;

            //Keeps track if we are on relevant lines
            bool relevantLines = false;

            //Go through each line
            foreach (string nextLine in fullCommand)
            {
                //If we are on a relevant line, parse the data
                if (relevantLines)
                {
                    // Empty lines inside the data section are skipped before splitting. A
                    // non-empty row needs at least three tokens, or reading parsedLine[2] throws
                    // ArgumentOutOfRangeException.
                    if (nextLine.Length > 0)
                    {
                        List<string> parsedLine = SELSingleSpaceParser(nextLine);
                        
                        // The joined value always contains at least the separating space, so
                        // relayTimeOne is written only on the first data row and every later row
                        // goes to the else branch.
                        if (relayTimeOne.Length == 0)
                        {
                            relayTimeOne = parsedLine[1] + " " + parsedLine[2];
                            int value;
                            // TryParse leaves the incrementor unchanged when the leading token is
                            // not an integer, e.g. a row starting with text instead of a number.
                            if (Int32.TryParse(parsedLine[0], out value))
                            {
                                relayTimeOneIncrementor = value;
                            }
                        }
                        else
                        {
                            relayTimeTwo = parsedLine[1] + " " + parsedLine[2];
                            int value;
                            if (Int32.TryParse(parsedLine[0], out value))
                            {
                                relayTimeTwoIncrementor = value;
                            }
                        }
                    }
                }

                //Detect if we are on relevant lines
                if (nextLine.Contains('#'))
                {
                    // The '#' test runs after the parse block, so the line holding '#' is never
                    // parsed itself. Only lines after the first '#' line count as data, and once
                    // the flag is set it stays on to the end of the response.
                    relevantLines = true;
                }
            }

            //Parse the two times into a UNIX number
            long totalSeconds = TimeConversions.GetUNIXTime(relayTimeOne);
            long remainingMilliseconds = TimeConversions.GetUNIXTime(relayTimeTwo);

            long calculatedMilliseconds = 0;

            if (totalSeconds > remainingMilliseconds)
            {
                calculatedMilliseconds = totalSeconds - remainingMilliseconds;
            }
            else
            {
                calculatedMilliseconds = remainingMilliseconds - totalSeconds;
            }

            TimeSpan t = TimeSpan.FromSeconds(calculatedMilliseconds);
            string relayDownTime = string.Format("{0:D2}:{1:D2}:{2:D2}:{3:D2}",
                            t.Days,
                            t.Hours,
                            t.Minutes,
                            t.Seconds);

            return;
        }

        //This function parses the information from an ID command
        public void SEL300and400ParseIDCommand(List<string> fullCommand)
        {
            // Each line is tested against every marker independently, so one line can produce
            // several records. Each match appends a new record even if the same setting was
            // recorded before.
            foreach (string nextLine in fullCommand)
            {
                // Matches the FID line but not the BFID line, which also contains FID=; BFID lines
                // are handled further down.
                if (nextLine.Contains("FID=") && !nextLine.Contains("BFID=") && nextLine.Contains("="))
                {
                    // When the line contains ID followed by a double quote, the text before that
                    // point is cut off first, so it never reaches SELDelimiterParser.
                    if (nextLine.Contains("ID\"")) 
                    {
                        int locationOfString = nextLine.IndexOf("ID\"");
                        string nextLineReplacement = nextLine.Substring(locationOfString + 1, nextLine.Length - (locationOfString + 1));
                        relayFID = SELDelimiterParser(nextLineReplacement, '=');
                        // Keeps the text before the first double quote. The value must contain a
                        // quote; otherwise IndexOf returns -1 and Substring throws
                        // ArgumentOutOfRangeException.
                        relayFID = relayFID.Substring(0, relayFID.IndexOf("\""));
                        // Requires at least three characters in the FID; e.g.
                        // ABC-R100-V0-Z001001-D20190315 gives ABC.
                        relayManufactorer = relayFID.Substring(0, 3);

                        String thisFilesKey = givenSubstationName + givenDeviceName + "RELAY_FID";
                        commishSettings.Add(new DeviceSettings("RELAY_FID", relayFID, "String", thisFilesKey));
                        commishSettings_NoIP.Add(new DeviceSettings("RELAY_FID", relayFID, "String", thisFilesKey));

                        thisFilesKey = givenSubstationName + givenDeviceName + "MANUFACTURER";
                        commishSettings.Add(new DeviceSettings("MANUFACTURER", relayManufactorer, "String", thisFilesKey));
                        commishSettings_NoIP.Add(new DeviceSettings("MANUFACTURER", relayManufactorer, "String", thisFilesKey));
                    }
                    else 
                    {
                        // Same extraction without cutting off a prefix, for FID lines that have no
                        // ID-quote sequence.
                        relayFID = SELDelimiterParser(nextLine, '=');
                        relayFID = relayFID.Substring(0, relayFID.IndexOf("\""));
                        relayManufactorer = relayFID.Substring(0, 3);

                        String thisFilesKey = givenSubstationName + givenDeviceName + "RELAY_FID";
                        commishSettings.Add(new DeviceSettings("RELAY_FID", relayFID, "String", thisFilesKey));
                        commishSettings_NoIP.Add(new DeviceSettings("RELAY_FID", relayFID, "String", thisFilesKey));

                        thisFilesKey = givenSubstationName + givenDeviceName + "MANUFACTURER";
                        commishSettings.Add(new DeviceSettings("MANUFACTURER", relayManufactorer, "String", thisFilesKey));
                        commishSettings_NoIP.Add(new DeviceSettings("MANUFACTURER", relayManufactorer, "String", thisFilesKey));
                    }

                    // Splits the FID on '-' and classifies each segment by its first letter. With
                    // ABC-R100-V0-Z001001-D20190315 the segments give FIRMWARE_NUMBER R100,
                    // FIRMWARE_VERSION V0, DRIVER_SOFTWARE_VERSION Z001 and FIRMWARE_RELEASE_DATE
                    // 03/15/2019, while ABC matches nothing.
                    if (relayFID.Contains('-'))
                    {
                        string[] splitRelayFID = relayFID.Split('-');
                        foreach (string relayString in splitRelayFID)
                        {
                            // Every segment must be non-empty because index 0 is read; two
                            // adjacent dashes would give an empty segment and
                            // IndexOutOfRangeException.
                            if (relayString[0] == 'Z')
                            {
                                // Only the first four characters are kept, so a Z segment needs at
                                // least four characters or Substring throws.
                                driverSoftwareNumber = relayString.Substring(0, 4);

                                String thisFilesKey = givenSubstationName + givenDeviceName + "DRIVER_SOFTWARE_VERSION";
                                commishSettings.Add(new DeviceSettings("DRIVER_SOFTWARE_VERSION", driverSoftwareNumber, "String", thisFilesKey));
                                commishSettings_NoIP.Add(new DeviceSettings("DRIVER_SOFTWARE_VERSION", driverSoftwareNumber, "String", thisFilesKey));
                            }

                            if (relayString[0] == 'V')
                            {
                                String thisFilesKey = givenSubstationName + givenDeviceName + "FIRMWARE_VERSION";
                                commishSettings.Add(new DeviceSettings("FIRMWARE_VERSION", relayString, "String", thisFilesKey));
                                commishSettings_NoIP.Add(new DeviceSettings("FIRMWARE_VERSION", relayString, "String", thisFilesKey));
                            }

                            if (relayString[0] == 'R')
                            {
                                String thisFilesKey = givenSubstationName + givenDeviceName + "FIRMWARE_NUMBER";
                                commishSettings.Add(new DeviceSettings("FIRMWARE_NUMBER", relayString, "String", thisFilesKey));
                                commishSettings_NoIP.Add(new DeviceSettings("FIRMWARE_NUMBER", relayString, "String", thisFilesKey));
                            }

                            if (relayString[0] == 'D')
                            {
                                // A D segment shorter than nine characters is ignored. Otherwise
                                // characters 1 to 4 are the year, 5 and 6 the month and 7 and 8
                                // the day, and anything after index 8 is dropped.
                                if (relayString.Length >= 9)
                                {
                                    string date = relayString.Substring(1, 4);
                                    string month = relayString.Substring(5, 2);
                                    string day = relayString.Substring(7, 2);

                                    firmwareVersionDateCode = month + "/" + day + "/" + date;

                                    String thisFilesKey = givenSubstationName + givenDeviceName + "FIRMWARE_RELEASE_DATE";
                                    commishSettings.Add(new DeviceSettings("FIRMWARE_RELEASE_DATE", firmwareVersionDateCode, "String", thisFilesKey));
                                    commishSettings_NoIP.Add(new DeviceSettings("FIRMWARE_RELEASE_DATE", firmwareVersionDateCode, "String", thisFilesKey));
                                }
                            }
                        }
                    }
                }
                
                // Checked on every line, including one that already matched the FID block above;
                // the value is cut at the first double quote like the other ID values.
                if (nextLine.Contains("BFID="))
                {
                    relayDetails = SELDelimiterParser(nextLine, '=');
                    relayDetails = relayDetails.Substring(0, relayDetails.IndexOf("\""));

                    String thisFilesKey = givenSubstationName + givenDeviceName + "RELAY_DETAILS";
                    commishSettings.Add(new DeviceSettings("RELAY_DETAILS", relayDetails, "String", thisFilesKey));
                    commishSettings_NoIP.Add(new DeviceSettings("RELAY_DETAILS", relayDetails, "String", thisFilesKey));
                }

                // PARTNO=, CID=, CONFIG= and the later keys each need the key followed directly by
                // '=' on the line, and each value must contain a double quote for the cut to work.
                if (nextLine.Contains("PARTNO="))
                {
                    partNumber = SELDelimiterParser(nextLine, '=');
                    partNumber = partNumber.Substring(0, partNumber.IndexOf("\""));

                    String thisFilesKey = givenSubstationName + givenDeviceName + "PART_NUMBER";
                    commishSettings.Add(new DeviceSettings("PART_NUMBER", partNumber, "String", thisFilesKey));
                    commishSettings_NoIP.Add(new DeviceSettings("PART_NUMBER", partNumber, "String", thisFilesKey));
                }

                if (nextLine.Contains("CID="))
                {
                    cid = SELDelimiterParser(nextLine, '=');
                    cid = cid.Substring(0, cid.IndexOf("\""));

                    String thisFilesKey = givenSubstationName + givenDeviceName + "CID";
                    commishSettings.Add(new DeviceSettings("CID", cid, "String", thisFilesKey));
                    commishSettings_NoIP.Add(new DeviceSettings("CID", cid, "String", thisFilesKey));
                }

                // Contains is case-sensitive, so a configVersion= line does not match CONFIG= and
                // is only handled by the next block.
                if (nextLine.Contains("CONFIG="))
                {
                    config = SELDelimiterParser(nextLine, '=');
                    config = config.Substring(0, config.IndexOf("\""));

                    String thisFilesKey = givenSubstationName + givenDeviceName + "CONFIG";
                    commishSettings.Add(new DeviceSettings("CONFIG", config, "String", thisFilesKey));
                    commishSettings_NoIP.Add(new DeviceSettings("CONFIG", config, "String", thisFilesKey));
                }

                // configVersion is matched case-sensitively, while IEDNAME below is tested on an
                // upper-cased copy so any capitalisation matches.
                if (nextLine.Contains("configVersion="))
                {
                    configVersion = SELDelimiterParser(nextLine, '=');
                    configVersion = configVersion.Substring(0, configVersion.IndexOf("\""));

                    String thisFilesKey = givenSubstationName + givenDeviceName + "CONFIG_VERSION";
                    commishSettings.Add(new DeviceSettings("CONFIG_VERSION", configVersion, "String", thisFilesKey));
                    commishSettings_NoIP.Add(new DeviceSettings("CONFIG_VERSION", configVersion, "String", thisFilesKey));
                }

                if (nextLine.ToUpper().Contains("IEDNAME="))
                {
                    iedName = SELDelimiterParser(nextLine, '=');
                    iedName = iedName.Substring(0, iedName.IndexOf("\""));

                    String thisFilesKey = givenSubstationName + givenDeviceName + "IED_NAME";
                    commishSettings.Add(new DeviceSettings("IED_NAME", iedName, "String", thisFilesKey));
                    commishSettings_NoIP.Add(new DeviceSettings("IED_NAME", iedName, "String", thisFilesKey));
                }

                if (nextLine.Contains("SPECIAL="))
                {
                    specialNumber = SELDelimiterParser(nextLine, '=');
                    specialNumber = specialNumber.Substring(0, specialNumber.IndexOf("\""));

                    String thisFilesKey = givenSubstationName + givenDeviceName + "SPECIAL_NUMBER";
                    commishSettings.Add(new DeviceSettings("SPECIAL_NUMBER", specialNumber, "String", thisFilesKey));
                    commishSettings_NoIP.Add(new DeviceSettings("SPECIAL_NUMBER", specialNumber, "String", thisFilesKey));
                }   
            }

        }

        public void SEL311LParseVERCommand(List<string> fullCommand)
        {
            // relayFeatures marks the lines from a RELAY FEATURES: header, in any case, up to the
            // next empty line. The header line itself is also tested for 61850 because the flag is
            // set before that test.
            bool relayFeatures = false;
            foreach (string nextLine in fullCommand)
            {
                if (nextLine.ToUpper().Contains("RELAY FEATURES:"))
                {
                    relayFeatures = true;
                }

                // The empty-line reset runs before the 61850 test, so the blank line that ends the
                // section is never examined.
                if (relayFeatures && nextLine.Length == 0)
                {
                    relayFeatures = false;
                }

                // Each section line containing 61850 adds another SUPPORTS_61850_(BOOL) record
                // with value true. No false record is ever written when the text is absent.
                if (relayFeatures && nextLine.Contains("61850"))
                {
                    String thisFilesKey = givenSubstationName + givenDeviceName + "SUPPORTS_61850_(BOOL)";
                    commishSettings.Add(new DeviceSettings("SUPPORTS_61850_(BOOL)", "true", "Bool", thisFilesKey));
                    commishSettings_NoIP.Add(new DeviceSettings("SUPPORTS_61850_(BOOL)", "true", "Bool", thisFilesKey));
                }

                if (nextLine.Contains("Partnumber") || nextLine.Contains("PartNumber"))
                {
                    partNumber = SELKeyParser(nextLine, "Partnumber", "PartNumber", "", 2, false, false);

                    String thisFilesKey = givenSubstationName + givenDeviceName + "PART_NUMBER";
                    commishSettings.Add(new DeviceSettings("PART_NUMBER", partNumber, "String", thisFilesKey));
                    commishSettings_NoIP.Add(new DeviceSettings("PART_NUMBER", partNumber, "String", thisFilesKey));
                }

                // Only the exact spelling Mainboard triggers this branch, although MainBoard is
                // also passed to SELKeyParser.
                if (nextLine.Contains("Mainboard"))
                {
                    serialNumber = SELKeyParser(nextLine, "Mainboard", "MainBoard", "", 2, false, false);

                    String thisFilesKey = givenSubstationName + givenDeviceName + "SERIAL_NUMBER";
                    commishSettings.Add(new DeviceSettings("SERIAL_NUMBER", serialNumber, "String", thisFilesKey));
                    commishSettings_NoIP.Add(new DeviceSettings("SERIAL_NUMBER", serialNumber, "String", thisFilesKey));
                }

                // Analog input records carry the unit Float, but the value stored is the text
                // SELKeyParser returns.
                if (nextLine.Contains("Current (CT):"))
                {
                    analogInputs_currentW = SELKeyParser(nextLine, "(CT):", "", "", 1, false, false);

                    String thisFilesKey = givenSubstationName + givenDeviceName + "ANALOG_INPUTS_CURRENT_W";
                    commishSettings.Add(new DeviceSettings("ANALOG_INPUTS_CURRENT_W", analogInputs_currentW, "Float", thisFilesKey));
                    commishSettings_NoIP.Add(new DeviceSettings("ANALOG_INPUTS_CURRENT_W", analogInputs_currentW, "Float", thisFilesKey));
                }

                if (nextLine.Contains("Voltage (PT):"))
                {
                    analogInputs_voltageY = SELKeyParser(nextLine, "(PT):", "", "", 1, false, false);

                    String thisFilesKey = givenSubstationName + givenDeviceName + "ANALOG_INPUTS_VOLTAGE_Y";
                    commishSettings.Add(new DeviceSettings("ANALOG_INPUTS_VOLTAGE_Y", analogInputs_voltageY, "Float", thisFilesKey));
                    commishSettings_NoIP.Add(new DeviceSettings("ANALOG_INPUTS_VOLTAGE_Y", analogInputs_voltageY, "Float", thisFilesKey));
                }

                // A line containing SELBOOT-, in any case, is stored whole and untrimmed as
                // RELAY_DETAILS.
                if (nextLine.ToUpper().Contains("SELBOOT-"))
                {
                    relayDetails = nextLine;
                    
                    String thisFilesKey = givenSubstationName + givenDeviceName + "RELAY_DETAILS";
                    commishSettings.Add(new DeviceSettings("RELAY_DETAILS", relayDetails, "String", thisFilesKey));
                    commishSettings_NoIP.Add(new DeviceSettings("RELAY_DETAILS", relayDetails, "String", thisFilesKey));
                }
            }
        }

        public void SEL300ParseDATECommand(List<string> fullCommand)
        {
            foreach (string nextLine in fullCommand)
            {
                // A line with exactly two slashes is taken as the date. Each such line overwrites
                // the previous one, so the last wins, and lines with one or three slashes are
                // ignored.
                if (nextLine.Count(x => x == '/') == 2)
                {
                    relayDate = nextLine;
                }
            }
        }

        public void SEL300ParseTIMECommand(List<string> fullCommand)
        {
            foreach (string nextLine in fullCommand)
            {
                // Same rule with colons: a line with exactly two ':' is the time and the last such
                // line wins.
                if (nextLine.Count(x => x == ':') == 2)
                {
                    relayTime = nextLine;
                }
            }
        }

        public void SEL300ParseSHOCommand(List<string> fullCommand)
        {
            foreach (string nextLine in fullCommand)
            {
                if (nextLine.Contains("RID") || nextLine.Contains("TID"))
                {
                    // When RID and TID share a line, each value is extracted with the other key
                    // passed as SELKeyParser's third argument. The single-key branches below pass
                    // the same arguments, so a value is read the same way whether or not the other
                    // key is present.
                    if (nextLine.Contains("RID") && nextLine.Contains("TID"))
                    {
                        relayDeviceName = SELKeyParser(nextLine, "RID", "", "TID", 1, true, false);
                        relaySubstationName = SELKeyParser(nextLine, "TID", "", "RID", 1, true, false);
                    }

                    if (nextLine.Contains("RID") && !nextLine.Contains("TID"))
                    {
                        relayDeviceName = SELKeyParser(nextLine, "RID", "", "TID", 1, true, false);
                    }

                    if (!nextLine.Contains("RID") && nextLine.Contains("TID"))
                    {
                        relaySubstationName = SELKeyParser(nextLine, "TID", "", "RID", 1, true, false);
                    }
                }
            }
        }


        public void SEL351ParseTIMEQCommand(List<string> fullCommand)
        {
            foreach (string nextLine in fullCommand)
            {
                // The Offset value is what SELDelimiterParser returns for ':' on that line, and it
                // is recorded as UTC_TIME_SETTING.
                if (nextLine.Contains("Offset"))
                {
                    utcTimeSource = SELDelimiterParser(nextLine, ':');

                    String thisFilesKey = givenSubstationName + givenDeviceName + "UTC_TIME_SETTING";
                    commishSettings.Add(new DeviceSettings("UTC_TIME_SETTING", utcTimeSource, "String", thisFilesKey));
                    commishSettings_NoIP.Add(new DeviceSettings("UTC_TIME_SETTING", utcTimeSource, "String", thisFilesKey));
                }

                if (nextLine.Contains("Time Source") || nextLine.Contains("TimeSource"))
                {
                    timeSource = SELKeyParser(nextLine, "Source", "TimeSource", "", 2, false, false);

                    String thisFilesKey = givenSubstationName + givenDeviceName + "TIME_SOURCE";
                    commishSettings.Add(new DeviceSettings("TIME_SOURCE", timeSource, "String", thisFilesKey));
                    commishSettings_NoIP.Add(new DeviceSettings("TIME_SOURCE", timeSource, "String", thisFilesKey));
                }

                // The quality line is recorded only when the time source already read, in this
                // call or an earlier one, is HIRIG, IRIG or OTHER in any case. Because lines are
                // read in order, a quality line that appears above the source line is skipped when
                // no source was known yet.
                if (timeSource.ToUpper() == "HIRIG" || timeSource.ToUpper() == "IRIG" || timeSource.ToUpper() == "OTHER")
                {
                    if (nextLine.ToUpper().Contains("TIME QUALITY"))
                    {
                        irigTimeQuality = SELKeyParser(nextLine, "Quality:", "QUALITY:", "", 2, true, false);

                        String thisFilesKey = givenSubstationName + givenDeviceName + "IRIG_TIME_QUALITY";
                        commishSettings.Add(new DeviceSettings("IRIG_TIME_QUALITY", irigTimeQuality, "String", thisFilesKey));
                        commishSettings_NoIP.Add(new DeviceSettings("IRIG_TIME_QUALITY", irigTimeQuality, "String", thisFilesKey));
                    }
                }
            }
        }

        public void SEL351ParseVERCommand(List<string> fullCommand)
        {
            bool relayFeatures = false;
            foreach (string nextLine in fullCommand)
            {
                if (nextLine.Contains("Part Number") || nextLine.Contains("Partnumber"))
                {
                    // Part and serial numbers here are the part after ':' returned by
                    // SELDelimiterParser, and each matching line adds its own record.
                    partNumber = SELDelimiterParser(nextLine, ':');

                    String thisFilesKey = givenSubstationName + givenDeviceName + "PART_NUMBER";
                    commishSettings.Add(new DeviceSettings("PART_NUMBER", partNumber, "String", thisFilesKey));
                    commishSettings_NoIP.Add(new DeviceSettings("PART_NUMBER", partNumber, "String", thisFilesKey));
                }

                if (nextLine.Contains("Serial Number"))
                {
                    serialNumber = SELDelimiterParser(nextLine, ':');

                    String thisFilesKey = givenSubstationName + givenDeviceName + "SERIAL_NUMBER";
                    commishSettings.Add(new DeviceSettings("SERIAL_NUMBER", serialNumber, "String", thisFilesKey));
                    commishSettings_NoIP.Add(new DeviceSettings("SERIAL_NUMBER", serialNumber, "String", thisFilesKey));
                }

                // Any line containing BFID is recorded. Unlike the ID parsers, the value is not
                // cut at a double quote.
                if (nextLine.Contains("BFID"))
                {
                    relayDetails = SELDelimiterParser(nextLine, '=');

                    String thisFilesKey = givenSubstationName + givenDeviceName + "RELAY_DETAILS";
                    commishSettings.Add(new DeviceSettings("RELAY_DETAILS", relayDetails, "String", thisFilesKey));
                    commishSettings_NoIP.Add(new DeviceSettings("RELAY_DETAILS", relayDetails, "String", thisFilesKey));
                }

                if (nextLine.Contains("Current (CT):"))
                {
                    analogInputs_currentW = SELKeyParser(nextLine, "(CT):", "", "", 1, false, false);

                    String thisFilesKey = givenSubstationName + givenDeviceName + "ANALOG_INPUTS_CURRENT_W";
                    commishSettings.Add(new DeviceSettings("ANALOG_INPUTS_CURRENT_W", analogInputs_currentW, "Float", thisFilesKey));
                    commishSettings_NoIP.Add(new DeviceSettings("ANALOG_INPUTS_CURRENT_W", analogInputs_currentW, "Float", thisFilesKey));
                }

                if (nextLine.Contains("Voltage (PT):"))
                {
                    analogInputs_voltageY = SELKeyParser(nextLine, "(PT):", "", "", 1, false, false);

                    String thisFilesKey = givenSubstationName + givenDeviceName + "ANALOG_INPUTS_VOLTAGE_Y";
                    commishSettings.Add(new DeviceSettings("ANALOG_INPUTS_VOLTAGE_Y", analogInputs_voltageY, "Float", thisFilesKey));
                    commishSettings_NoIP.Add(new DeviceSettings("ANALOG_INPUTS_VOLTAGE_Y", analogInputs_voltageY, "Float", thisFilesKey));
                }

                // Same RELAY FEATURES section logic as SEL311LParseVERCommand, except that here
                // the section tests run after the field checks in each iteration.
                if (nextLine.ToUpper().Contains("RELAY FEATURES:"))
                {
                    relayFeatures = true;
                }

                if (relayFeatures && nextLine.Length == 0)
                {
                    relayFeatures = false;
                }

                if (relayFeatures && nextLine.Contains("61850"))
                {
                    String thisFilesKey = givenSubstationName + givenDeviceName + "SUPPORTS_61850_(BOOL)";
                    commishSettings.Add(new DeviceSettings("SUPPORTS_61850_(BOOL)", "true", "Bool", thisFilesKey));
                    commishSettings_NoIP.Add(new DeviceSettings("SUPPORTS_61850_(BOOL)", "true", "Bool", thisFilesKey));
                }
            }
        }

        public void SEL400ParseVERCommand(List<string> fullCommand)
        {
            bool relayFeatures = false;
            bool bayCards = false;
            foreach (string nextLine in fullCommand)
            {
                if (nextLine.Contains("Part Number") || nextLine.Contains("Partnumber"))
                {
                    partNumber = SELDelimiterParser(nextLine, ':');

                    String thisFilesKey = givenSubstationName + givenDeviceName + "PART_NUMBER";
                    commishSettings.Add(new DeviceSettings("PART_NUMBER", partNumber, "String", thisFilesKey));
                    commishSettings_NoIP.Add(new DeviceSettings("PART_NUMBER", partNumber, "String", thisFilesKey));
                }

                if (nextLine.Contains("Serial Number"))
                {
                    serialNumber = SELDelimiterParser(nextLine, ':');

                    String thisFilesKey = givenSubstationName + givenDeviceName + "SERIAL_NUMBER";
                    commishSettings.Add(new DeviceSettings("SERIAL_NUMBER", serialNumber, "String", thisFilesKey));
                    commishSettings_NoIP.Add(new DeviceSettings("SERIAL_NUMBER", serialNumber, "String", thisFilesKey));
                }

                if (nextLine.Contains("BFID"))
                {
                    relayDetails = SELDelimiterParser(nextLine, '=');

                    String thisFilesKey = givenSubstationName + givenDeviceName + "RELAY_DETAILS";
                    commishSettings.Add(new DeviceSettings("RELAY_DETAILS", relayDetails, "String", thisFilesKey));
                    commishSettings_NoIP.Add(new DeviceSettings("RELAY_DETAILS", relayDetails, "String", thisFilesKey));
                }

                // A Currents: line with W: fills CURRENT_W and one with X: fills CURRENT_X; a line
                // with both adds both records, and a line with neither is treated as W.
                if (nextLine.Contains("Currents:"))
                {
                    if (nextLine.Contains("W:"))
                    {
                        analogInputs_currentW = SELKeyParser(nextLine, "Currents:", "", "", 1, false, false);

                        String thisFilesKey = givenSubstationName + givenDeviceName + "ANALOG_INPUTS_CURRENT_W";
                        commishSettings.Add(new DeviceSettings("ANALOG_INPUTS_CURRENT_W", analogInputs_currentW, "Float", thisFilesKey));
                        commishSettings_NoIP.Add(new DeviceSettings("ANALOG_INPUTS_CURRENT_W", analogInputs_currentW, "Float", thisFilesKey));
                    }

                    if (nextLine.Contains("X:"))
                    {
                        analogInputs_currentX = SELKeyParser(nextLine, "Currents:", "", "", 1, false, false);

                        String thisFilesKey = givenSubstationName + givenDeviceName + "ANALOG_INPUTS_CURRENT_X";
                        commishSettings.Add(new DeviceSettings("ANALOG_INPUTS_CURRENT_X", analogInputs_currentX, "Float", thisFilesKey));
                        commishSettings_NoIP.Add(new DeviceSettings("ANALOG_INPUTS_CURRENT_X", analogInputs_currentX, "Float", thisFilesKey));
                    }

                    if (!nextLine.Contains("W:") && !nextLine.Contains("X:"))
                    {
                        analogInputs_currentW = SELKeyParser(nextLine, "Currents:", "", "", 1, false, false);

                        String thisFilesKey = givenSubstationName + givenDeviceName + "ANALOG_INPUTS_CURRENT_W";
                        commishSettings.Add(new DeviceSettings("ANALOG_INPUTS_CURRENT_W", analogInputs_currentW, "Float", thisFilesKey));
                        commishSettings_NoIP.Add(new DeviceSettings("ANALOG_INPUTS_CURRENT_W", analogInputs_currentW, "Float", thisFilesKey));
                    }
                }

                // Voltage lines follow the same pattern with Y and Z: Y: fills VOLTAGE_Y, Z: fills
                // VOLTAGE_Z, and a line with neither falls back to Y.
                if (nextLine.Contains("Voltage:") || nextLine.Contains("Voltages:"))
                {
                    if (nextLine.Contains("Y:"))
                    {
                        analogInputs_voltageY = SELKeyParser(nextLine, "Voltage:", "", "", 1, false, false);

                        String thisFilesKey = givenSubstationName + givenDeviceName + "ANALOG_INPUTS_VOLTAGE_Y";
                        commishSettings.Add(new DeviceSettings("ANALOG_INPUTS_VOLTAGE_Y", analogInputs_voltageY, "Float", thisFilesKey));
                        commishSettings_NoIP.Add(new DeviceSettings("ANALOG_INPUTS_VOLTAGE_Y", analogInputs_voltageY, "Float", thisFilesKey));
                    }

                    if (nextLine.Contains("Z:"))
                    {
                        analogInputs_voltageZ = SELKeyParser(nextLine, "Voltage:", "", "", 1, false, false);

                        String thisFilesKey = givenSubstationName + givenDeviceName + "ANALOG_INPUTS_VOLTAGE_Z";
                        commishSettings.Add(new DeviceSettings("ANALOG_INPUTS_VOLTAGE_Z", analogInputs_voltageZ, "Float", thisFilesKey));
                        commishSettings_NoIP.Add(new DeviceSettings("ANALOG_INPUTS_VOLTAGE_Z", analogInputs_voltageZ, "Float", thisFilesKey));
                    }

                    if (!nextLine.Contains("Y:") && !nextLine.Contains("Z:"))
                    {
                        // Only this fallback passes both the Voltage: and Voltages: spellings to
                        // SELKeyParser.
                        analogInputs_voltageY = SELKeyParser(nextLine, "Voltage:", "Voltages:", "", 2, false, false);

                        String thisFilesKey = givenSubstationName + givenDeviceName + "ANALOG_INPUTS_VOLTAGE_Y";
                        commishSettings.Add(new DeviceSettings("ANALOG_INPUTS_VOLTAGE_Y", analogInputs_voltageY, "Float", thisFilesKey));
                        commishSettings_NoIP.Add(new DeviceSettings("ANALOG_INPUTS_VOLTAGE_Y", analogInputs_voltageY, "Float", thisFilesKey));
                    }
                }

                if (nextLine.ToUpper().Contains("RELAY FEATURES:"))
                {
                    relayFeatures = true;
                }

                if (relayFeatures && nextLine.Length == 0)
                {
                    relayFeatures = false;
                }

                if (relayFeatures && nextLine.Contains("61850"))
                {
                    String thisFilesKey = givenSubstationName + givenDeviceName + "SUPPORTS_61850_(BOOL)";
                    commishSettings.Add(new DeviceSettings("SUPPORTS_61850_(BOOL)", "true", "Bool", thisFilesKey));
                    commishSettings_NoIP.Add(new DeviceSettings("SUPPORTS_61850_(BOOL)", "true", "Bool", thisFilesKey));
                }

                // The bay card section starts at a BAY CARDS line and ends at an empty line or one
                // containing EXTENDED RELAY. The ending line is still checked for a bay label in
                // the same pass because those checks come after the reset.
                if (nextLine.ToUpper().Contains("BAY CARDS"))
                {
                    bayCards = true;
                }

                if (bayCards)
                {
                    if (nextLine.Length == 0 || nextLine.ToUpper().Contains("EXTENDED RELAY"))
                    {
                        bayCards = false;
                    }

                    if (nextLine.ToUpper().Contains("BAY 1"))
                    {
                        String thisFilesKey = givenSubstationName + givenDeviceName + "BAY_CARD_1";
                        // SELDelimiterParser is called once for each list, so both records get
                        // their value from separate calls on the same line.
                        commishSettings.Add(new DeviceSettings("BAY_CARD_1", SELDelimiterParser(nextLine, ':'), "String", thisFilesKey));
                        commishSettings_NoIP.Add(new DeviceSettings("BAY_CARD_1", SELDelimiterParser(nextLine, ':'), "String", thisFilesKey));
                    }

                    if (nextLine.ToUpper().Contains("BAY 2"))
                    {
                        String thisFilesKey = givenSubstationName + givenDeviceName + "BAY_CARD_2";
                        commishSettings.Add(new DeviceSettings("BAY_CARD_2", SELDelimiterParser(nextLine, ':'), "String", thisFilesKey));
                        commishSettings_NoIP.Add(new DeviceSettings("BAY_CARD_2", SELDelimiterParser(nextLine, ':'), "String", thisFilesKey));
                    }

                    if (nextLine.ToUpper().Contains("BAY 3"))
                    {
                        String thisFilesKey = givenSubstationName + givenDeviceName + "BAY_CARD_3";
                        commishSettings.Add(new DeviceSettings("BAY_CARD_3", SELDelimiterParser(nextLine, ':'), "String", thisFilesKey));
                        commishSettings_NoIP.Add(new DeviceSettings("BAY_CARD_3", SELDelimiterParser(nextLine, ':'), "String", thisFilesKey));
                    }

                    if (nextLine.ToUpper().Contains("BAY 4"))
                    {
                        String thisFilesKey = givenSubstationName + givenDeviceName + "BAY_CARD_4";
                        commishSettings.Add(new DeviceSettings("BAY_CARD_4", SELDelimiterParser(nextLine, ':'), "String", thisFilesKey));
                        commishSettings_NoIP.Add(new DeviceSettings("BAY_CARD_4", SELDelimiterParser(nextLine, ':'), "String", thisFilesKey));
                    }
                }
            }
        }

        public void SEL400and351ParseETHCommand(List<string> fullCommand)
        {
            // macLocation counts MAC lines so the first becomes MAC_ADDRESS and the second
            // MAC_ADDRESS_2. portLocation numbers port table rows from 1. ports marks whether the
            // loop is inside the port table.
            int macLocation = 0;
            int portLocation = 0;
            bool ports = false;
            foreach (string nextLine in fullCommand)
            {
                // IP_ADDRESS goes only into commishSettings, which keeps it out of the NoIP
                // output; the MAC, NETMODE and DEFAULT_GATEWAY records below follow the same rule.
                if (nextLine.Contains("IP ADDRESS") || nextLine.Contains("IPADDRESS"))
                {
                    ipAddress = SELKeyParser(nextLine, "ADDRESS", "IPADDRESS", "", 2, false, false);

                    String thisFilesKey = givenSubstationName + givenDeviceName + "IP_ADDRESS";
                    commishSettings.Add(new DeviceSettings("IP_ADDRESS", ipAddress, "String", thisFilesKey));
                }

                if (nextLine.Contains("MAC"))
                {
                    if (macLocation == 0)
                    {
                        macAddress = SELKeyParser(nextLine, "MAC", "1:", "", 2, false, false);

                        String thisFilesKey = givenSubstationName + givenDeviceName + "MAC_ADDRESS";
                        commishSettings.Add(new DeviceSettings("MAC_ADDRESS", macAddress, "String", thisFilesKey));
                    }

                    if (macLocation == 1)
                    {
                        macAddress2 = SELKeyParser(nextLine, "MAC", "2:", "", 2, false, false);

                        String thisFilesKey = givenSubstationName + givenDeviceName + "MAC_ADDRESS_2";
                        commishSettings.Add(new DeviceSettings("MAC_ADDRESS_2", macAddress2, "String", thisFilesKey));
                    }

                    // Incremented for every MAC line, so the counter keeps rising past 1 and later
                    // MAC lines add nothing.
                    macLocation++;
                }

                if (nextLine.ToUpper().Contains("NETMODE"))
                {
                    netmode = SELKeyParser(nextLine, "NETMODE", "", "", 1, false, false);

                    String thisFilesKey = givenSubstationName + givenDeviceName + "NETMODE";
                    commishSettings.Add(new DeviceSettings("NETMODE", netmode, "String", thisFilesKey));
                }

                // Matched on an upper-cased copy, so Gateway and gateway lines also count.
                if (nextLine.ToUpper().Contains("GATEWAY"))
                {
                    defaultGateway = SELKeyParser(nextLine, "GATEWAY", "DEFAULTGATEWAY", "", 2, false, false);

                    String thisFilesKey = givenSubstationName + givenDeviceName + "DEFAULT_GATEWAY";
                    commishSettings.Add(new DeviceSettings("DEFAULT_GATEWAY", defaultGateway, "String", thisFilesKey));
                }

                // Port rows are the lines after the header up to the next empty line. The header
                // test sits at the end of the loop body, so the header line itself is never parsed
                // as a port.
                if (ports)
                {
                    if (nextLine.Length == 0)
                    {
                        ports = false;
                    }
                    else
                    {
                        // The number advances for every non-empty table line, including rows with
                        // fewer than five fields that are skipped. Port numbers therefore follow
                        // row positions: if the second row is short, port 2 is never recorded and
                        // the third row becomes port 3.
                        portLocation++;

                        List<string> parsedLine = SELDoubleSpaceParser(nextLine);

                        // A usable row supplies name, link, speed, duplex and media in its first
                        // five double-space-separated fields, and extra fields are ignored. Each
                        // field becomes a PortSettings record whose key ends with the setting name
                        // and port number, e.g. Sub1Relay7Port_Speed3.
                        if (parsedLine.Count >= 5)
                        {
                            String thisFilesKey = givenSubstationName + givenDeviceName + "Port_Name" + portLocation.ToString();
                            portSettings.Add(new PortSettings("Port_Name", portLocation, parsedLine[0], "String", thisFilesKey));

                            thisFilesKey = givenSubstationName + givenDeviceName + "Port_Link" + portLocation.ToString();
                            portSettings.Add(new PortSettings("Port_Link", portLocation, parsedLine[1], "String", thisFilesKey));
                            
                            thisFilesKey = givenSubstationName + givenDeviceName + "Port_Speed" + portLocation.ToString();
                            portSettings.Add(new PortSettings("Port_Speed", portLocation, parsedLine[2], "String", thisFilesKey));
                            
                            thisFilesKey = givenSubstationName + givenDeviceName + "Port_Duplex" + portLocation.ToString();
                            portSettings.Add(new PortSettings("Port_Duplex", portLocation, parsedLine[3], "String", thisFilesKey));

                            thisFilesKey = givenSubstationName + givenDeviceName + "Port_Media" + portLocation.ToString();
                            portSettings.Add(new PortSettings("Port_Media", portLocation, parsedLine[4], "String", thisFilesKey));
                        }
                    }
                }

                // Only a line containing all four column titles LINK, SPEED, DUPLEX and MEDIA, in
                // capitals, opens the table.
                if (nextLine.Contains("LINK") && nextLine.Contains("SPEED") && nextLine.Contains("DUPLEX") && nextLine.Contains("MEDIA"))
                {
                    ports = true;
                }
            }
        }

        public void SEL400ParseDATECommand(List<string> fullCommand)
        {
            foreach (string nextLine in fullCommand)
            {
                // The two-slash test runs first, so any line with exactly two slashes is stored
                // whole and never reaches the Local, Offset or UTC checks.
                if (nextLine.Count(x => x == '/') == 2)
                {
                    relayDate = nextLine;
                }
                else
                {
                    if (nextLine.Contains("Local") || nextLine.Contains("local"))
                    {
                        // A Local line replaces relayDate with the SELKeyParser result, and later
                        // lines can still overwrite it.
                        relayDate = SELKeyParser(nextLine, "Local", "local", "", 2, false, false);
                    }

                    if (nextLine.Contains("Offset") || nextLine.Contains("offset"))
                    {
                        utcTimeSource = SELKeyParser(nextLine, "Offset", "offset", "NoSearch", 2, true, false);

                        String thisFilesKey = givenSubstationName + givenDeviceName + "UTC_TIME_SETTING";
                        commishSettings.Add(new DeviceSettings("UTC_TIME_SETTING", utcTimeSource, "String", thisFilesKey));
                        commishSettings_NoIP.Add(new DeviceSettings("UTC_TIME_SETTING", utcTimeSource, "String", thisFilesKey));
                    }

                    // Any line containing UTC in any case is parsed with the key UTC: and recorded
                    // as RELAY_UTC_DATE; a line holding both Offset and UTC adds both records.
                    if (nextLine.ToUpper().Contains("UTC"))
                    {
                        relayUTCDate = SELKeyParser(nextLine, "UTC:", "", "", 1, false, false);

                        String thisFilesKey = givenSubstationName + givenDeviceName + "RELAY_UTC_DATE";
                        commishSettings.Add(new DeviceSettings("RELAY_UTC_DATE", relayUTCDate, "String", thisFilesKey));
                        commishSettings_NoIP.Add(new DeviceSettings("RELAY_UTC_DATE", relayUTCDate, "String", thisFilesKey));
                    }
                }
            }
        }

        public void SEL400ParseTIMECommand(List<string> fullCommand)
        {
            foreach (string nextLine in fullCommand)
            {
                // The two-colon test runs first, so a line with exactly two colons is stored whole
                // as relayTime and skips the Local and UTC checks.
                if (nextLine.Count(x => x == ':') == 2)
                {
                    relayTime = nextLine;
                }
                else
                {
                    if (nextLine.Contains("Local") || nextLine.Contains("local"))
                    {
                        relayTime = SELKeyParser(nextLine, "Local", "local", "", 2, false, false);
                    }

                    // A UTC line that does not have exactly two colons is parsed with the key UTC:
                    // and recorded as RELAY_UTC_TIME.
                    if (nextLine.ToUpper().Contains("UTC"))
                    {
                        relayUTCTime = SELKeyParser(nextLine, "UTC:", "", "", 1, false, false);

                        String thisFilesKey = givenSubstationName + givenDeviceName + "RELAY_UTC_TIME";
                        commishSettings.Add(new DeviceSettings("RELAY_UTC_TIME", relayUTCTime, "String", thisFilesKey));
                        commishSettings_NoIP.Add(new DeviceSettings("RELAY_UTC_TIME", relayUTCTime, "String", thisFilesKey));
                    }
                }
            }
        }

        public void SEL400ParseTIMEQCommand(List<string> fullCommand)
        {
            foreach (string nextLine in fullCommand)
            {
                // Unlike SEL351ParseTIMEQCommand, this parser records no UTC_TIME_SETTING; for
                // this relay family that record comes from SEL400ParseDATECommand.
                if (nextLine.Contains("Time Source") || nextLine.Contains("TimeSource"))
                {
                    timeSource = SELKeyParser(nextLine, "Source", "TimeSource", "", 2, false, false);

                    String thisFilesKey = givenSubstationName + givenDeviceName + "TIME_SOURCE";
                    commishSettings.Add(new DeviceSettings("TIME_SOURCE", timeSource, "String", thisFilesKey));
                    commishSettings_NoIP.Add(new DeviceSettings("TIME_SOURCE", timeSource, "String", thisFilesKey));
                }

                if (timeSource.ToUpper()  == "HIRIG" || timeSource.ToUpper() == "IRIG" || timeSource.ToUpper() == "OTHER")
                {
                    if (nextLine.ToUpper().Contains("TIME QUALITY"))
                    {
                        irigTimeQuality = SELKeyParser(nextLine, "Quality:", "QUALITY:", "", 2, false, false);

                        String thisFilesKey = givenSubstationName + givenDeviceName + "IRIG_TIME_QUALITY";
                        commishSettings.Add(new DeviceSettings("IRIG_TIME_QUALITY", irigTimeQuality, "String", thisFilesKey));
                        commishSettings_NoIP.Add(new DeviceSettings("IRIG_TIME_QUALITY", irigTimeQuality, "String", thisFilesKey));
                    }
                }
            }
        }

        public void SEL400ParseCOMPTPCommand(List<string> fullCommand)
        {
            foreach (string nextLine in fullCommand)
            {
                // Any line containing Class, including ClockClass, is recorded as GPS_CLASS from
                // the part after ':', so several matching lines add several records; Accuracy
                // lines work the same way.
                if (nextLine.Contains("Class") || nextLine.Contains("ClockClass"))
                {
                    gpsClass = SELDelimiterParser(nextLine, ':');

                    String thisFilesKey = givenSubstationName + givenDeviceName + "GPS_CLASS";
                    commishSettings.Add(new DeviceSettings("GPS_CLASS", gpsClass, "String", thisFilesKey));
                    commishSettings_NoIP.Add(new DeviceSettings("GPS_CLASS", gpsClass, "String", thisFilesKey));
                }

                if (nextLine.Contains("Accuracy") || nextLine.Contains("ClockAccuracy"))
                {
                    gpsAccuarcy = SELDelimiterParser(nextLine, ':');

                    String thisFilesKey = givenSubstationName + givenDeviceName + "GPS_ACCURACY";
                    commishSettings.Add(new DeviceSettings("GPS_ACCURACY", gpsAccuarcy, "String", thisFilesKey));
                    commishSettings_NoIP.Add(new DeviceSettings("GPS_ACCURACY", gpsAccuarcy, "String", thisFilesKey));
                }
            }
        }

        public void SEL400ParseSTAACommand(List<string> fullCommand)
        {
            //Set up counters to keep track of where we encounter important information
            int failureLocation = -11;
            // -11 means not found. The row checks compare x with the location plus 1 or 2, which
            // gives -10 or -9 and can never equal a loop index, so nothing is recorded for a
            // section whose header never appears.
            int seLogicLocation = -11;
            int warningLocation = -11;
            int powerSupplyVoltageLocation = -11;
            bool relayEnabled = false;

            //Go through every line
            for (int x = 0; x < fullCommand.Count; x++)
            {
                //Determine the different locations
                if (failureLocation == -11)
                {
                    // The Failures and Warnings headers are locked to their first occurrence,
                    // while the SELOGIC and Power Supply Voltages positions are overwritten at
                    // each occurrence.
                    if (fullCommand[x].Contains("Failures") || fullCommand[x].Contains("failures"))
                    {
                        failureLocation = x;
                    }
                }

                if (warningLocation == -11)
                {
                    if (fullCommand[x].Contains("Warnings") || fullCommand[x].Contains("warnings"))
                    {
                        warningLocation = x;
                    }
                }

                // seLogicLocation is set to the index after any line containing SELOGIC in any
                // case, so that following line is the one read.
                if (fullCommand[x].ToUpper().Contains("SELOGIC"))
                {
                    seLogicLocation = x + 1;
                }

                if (fullCommand[x].Contains("Power Supply Voltages"))
                {
                    powerSupplyVoltageLocation = x;
                }

                // The whole line must equal RELAY ENABLED after upper-casing, so leading or
                // trailing spaces make the test fail.
                if (fullCommand[x].ToUpper() == "RELAY ENABLED")
                {
                    relayEnabled = true;
                }

                // The status is the line right after the header. The detection steps run first in
                // each iteration, so on the header line itself x equals the location, not location
                // + 1.
                if (x == failureLocation + 1)
                {
                    String relaysFailureStatus = fullCommand[x].Trim();
                    String thisFilesKey = givenSubstationName + givenDeviceName + "RELAY_FAILURE_STATUS";
                    commishSettings.Add(new DeviceSettings("RELAY_FAILURE_STATUS", relaysFailureStatus, "String", thisFilesKey));
                    commishSettings_NoIP.Add(new DeviceSettings("RELAY_FAILURE_STATUS", relaysFailureStatus, "String", thisFilesKey));
                }

                if (x == warningLocation + 1)
                {
                    String relayWarningStatus = fullCommand[x].Trim();
                    String thisFilesKey = givenSubstationName + givenDeviceName + "RELAY_WARNING_STATUS";
                    commishSettings.Add(new DeviceSettings("RELAY_WARNING_STATUS", relayWarningStatus, "String", thisFilesKey));
                    commishSettings_NoIP.Add(new DeviceSettings("RELAY_WARNING_STATUS", relayWarningStatus, "String", thisFilesKey));
                }

                // Voltages are read two lines below the header and need at least five
                // double-space-separated fields, mapped in order to 3VPS, 5VPS, 5NVPS, 15VPS and
                // 15NVPS as Float records. A row with fewer fields records nothing.
                if (x == powerSupplyVoltageLocation + 2)
                {
                    List<string> parsedLine = SELDoubleSpaceParser(fullCommand[x]);

                    if (parsedLine.Count >= 5)
                    {
                        String thisFilesKey = givenSubstationName + givenDeviceName + "POWER_SUPPLY_VOLTAGE_3VPS";
                        commishSettings.Add(new DeviceSettings("POWER_SUPPLY_VOLTAGE_3VPS", parsedLine[0], "Float", thisFilesKey));
                        commishSettings_NoIP.Add(new DeviceSettings("POWER_SUPPLY_VOLTAGE_3VPS", parsedLine[0], "Float", thisFilesKey));

                        thisFilesKey = givenSubstationName + givenDeviceName + "POWER_SUPPLY_VOLTAGE_5VPS";
                        commishSettings.Add(new DeviceSettings("POWER_SUPPLY_VOLTAGE_5VPS", parsedLine[1], "Float", thisFilesKey));
                        commishSettings_NoIP.Add(new DeviceSettings("POWER_SUPPLY_VOLTAGE_5VPS", parsedLine[1], "Float", thisFilesKey));

                        thisFilesKey = givenSubstationName + givenDeviceName + "POWER_SUPPLY_VOLTAGE_5NVPS";
                        commishSettings.Add(new DeviceSettings("POWER_SUPPLY_VOLTAGE_5NVPS", parsedLine[2], "Float", thisFilesKey));
                        commishSettings_NoIP.Add(new DeviceSettings("POWER_SUPPLY_VOLTAGE_5NVPS", parsedLine[2], "Float", thisFilesKey));

                        thisFilesKey = givenSubstationName + givenDeviceName + "POWER_SUPPLY_VOLTAGE_15VPS";
                        commishSettings.Add(new DeviceSettings("POWER_SUPPLY_VOLTAGE_15VPS", parsedLine[3], "Float", thisFilesKey));
                        commishSettings_NoIP.Add(new DeviceSettings("POWER_SUPPLY_VOLTAGE_15VPS", parsedLine[3], "Float", thisFilesKey));

                        thisFilesKey = givenSubstationName + givenDeviceName + "POWER_SUPPLY_VOLTAGE_15NVPS";
                        commishSettings.Add(new DeviceSettings("POWER_SUPPLY_VOLTAGE_15NVPS", parsedLine[4], "Float", thisFilesKey));
                        commishSettings_NoIP.Add(new DeviceSettings("POWER_SUPPLY_VOLTAGE_15NVPS", parsedLine[4], "Float", thisFilesKey));
                    }
                }

                // Each SELOGIC occurrence records its following line, trimmed, so several
                // occurrences add several SEL_Logic_Errors records and selLogicErrors keeps the
                // last.
                if (x == seLogicLocation)
                {
                    selLogicErrors = fullCommand[x].Trim();
                    String thisFilesKey = givenSubstationName + givenDeviceName + "SEL_Logic_Errors";
                    commishSettings.Add(new DeviceSettings("SEL_Logic_Errors", selLogicErrors, "String", thisFilesKey));
                    commishSettings_NoIP.Add(new DeviceSettings("SEL_Logic_Errors", selLogicErrors, "String", thisFilesKey));
                }
            }

            // Exactly one RELAY_STATUS record is added per call: ENABLED if any line matched,
            // otherwise DISABLED, which includes an empty response.
            if (relayEnabled)
            {
                String thisFilesKey = givenSubstationName + givenDeviceName + "RELAY_STATUS";
                commishSettings.Add(new DeviceSettings("RELAY_STATUS", "ENABLED", "String", thisFilesKey));
                commishSettings_NoIP.Add(new DeviceSettings("RELAY_STATUS", "ENABLED", "String", thisFilesKey));
            }
            else
            {
                String thisFilesKey = givenSubstationName + givenDeviceName + "RELAY_STATUS";
                commishSettings.Add(new DeviceSettings("RELAY_STATUS", "DISABLED", "String", thisFilesKey));
                commishSettings_NoIP.Add(new DeviceSettings("RELAY_STATUS", "DISABLED", "String", thisFilesKey));
            }
        }

        public void SEL400ParseSHOCommand(List<string> fullCommand)
        {
            foreach (string nextLine in fullCommand)
            {
                // Any line containing RID and '=' sets the device name, so the last such line
                // wins.
                if (nextLine.Contains("RID") && nextLine.Contains("="))
                {
                    relayDeviceName = SELDelimiterParser(nextLine, '=');
                    // A value starting with a double quote loses its first and last characters,
                    // e.g. "BUS1" in quotes becomes BUS1. Reading index 0 requires the parsed
                    // value to be non-empty.
                    if (relayDeviceName[0] == '"')
                    {
                        relayDeviceName = relayDeviceName.Substring(1, relayDeviceName.Length - 2);
                    }
                }
                // SID lines set the substation name with the same quote stripping; a line
                // containing both RID and SID sets both fields from the same parsed text.
                if (nextLine.Contains("SID") && nextLine.Contains("="))
                {
                    relaySubstationName = SELDelimiterParser(nextLine, '=');
                    if (relaySubstationName[0] == '"')
                    {
                        relaySubstationName = relaySubstationName.Substring(1, relaySubstationName.Length - 2);
                    }
                }
            }
            return;
        }

        public void SEL400ParseTIMEDSTCommand(List<string> fullCommand)
        {
            foreach (string nextLine in fullCommand)
            {
                // Only lines with this exact phrase are examined. Each one adds one
                // Daylight_Savings_Status record: Active when the line contains Active, Not Active
                // otherwise.
                if (nextLine.Contains("Daylight Savings Time Presently"))
                {
                    if (nextLine.Contains("Active"))
                    {
                        String thisFilesKey = givenSubstationName + givenDeviceName + "Daylight_Savings_Status";
                        commishSettings.Add(new DeviceSettings("Daylight_Savings_Status", "Active", "String", thisFilesKey));
                        commishSettings_NoIP.Add(new DeviceSettings("Daylight_Savings_Status", "Active", "String", thisFilesKey));
                    }
                    else
                    {
                        String thisFilesKey = givenSubstationName + givenDeviceName + "Daylight_Savings_Status";
                        commishSettings.Add(new DeviceSettings("Daylight_Savings_Status", "Not Active", "String", thisFilesKey));
                        commishSettings_NoIP.Add(new DeviceSettings("Daylight_Savings_Status", "Not Active", "String", thisFilesKey));
                    }
                }
            }
        }

        public void SEL2411ParseIDCommand(List<string> fullCommand)
        {
            //Tracks whether the relay FID has been set
            int fidSet = 0;
            foreach (string nextLine in fullCommand)
            {
                // fidSet becomes 1 only after a FID line containing '=' is processed, so later FID
                // lines are skipped. A FID line without '=' leaves it at 0 and the search goes on.
                if (nextLine.Contains("FID") && fidSet == 0)
                {
                    if (nextLine.Contains("="))
                    {
                        relayFID = SELDelimiterParser(nextLine, '=');
                        relayFID = relayFID.Substring(0, relayFID.IndexOf("\""));
                        relayManufactorer = relayFID.Substring(0, 3);

                        String thisFilesKey = givenSubstationName + givenDeviceName + "RELAY_FID";
                        commishSettings.Add(new DeviceSettings("RELAY_FID", relayFID, "String", thisFilesKey));
                        commishSettings_NoIP.Add(new DeviceSettings("RELAY_FID", relayFID, "String", thisFilesKey));

                        thisFilesKey = givenSubstationName + givenDeviceName + "MANUFACTURER";
                        commishSettings.Add(new DeviceSettings("MANUFACTURER", relayManufactorer, "String", thisFilesKey));
                        commishSettings_NoIP.Add(new DeviceSettings("MANUFACTURER", relayManufactorer, "String", thisFilesKey));

                        fidSet = 1;

                        // Classifies the FID segments the same way as SEL300and400ParseIDCommand,
                        // with the same non-empty-segment and length requirements, but only for
                        // the first FID accepted.
                        if(relayFID.Contains('-'))
                        {
                            string[] splitRelayFID = relayFID.Split('-');
                            foreach (string relayString in splitRelayFID)
                            {
                                if (relayString[0] == 'Z')
                                {
                                    driverSoftwareNumber = relayString.Substring(0, 4);

                                    thisFilesKey = givenSubstationName + givenDeviceName + "DRIVER_SOFTWARE_VERSION";
                                    commishSettings.Add(new DeviceSettings("DRIVER_SOFTWARE_VERSION", driverSoftwareNumber, "String", thisFilesKey));
                                    commishSettings_NoIP.Add(new DeviceSettings("DRIVER_SOFTWARE_VERSION", driverSoftwareNumber, "String", thisFilesKey));
                                }

                                if (relayString[0] == 'V')
                                {
                                    thisFilesKey = givenSubstationName + givenDeviceName + "FIRMWARE_VERSION";
                                    commishSettings.Add(new DeviceSettings("FIRMWARE_VERSION", relayString, "String", thisFilesKey));
                                    commishSettings_NoIP.Add(new DeviceSettings("FIRMWARE_VERSION", relayString, "String", thisFilesKey));
                                }

                                if (relayString[0] == 'R')
                                {
                                    thisFilesKey = givenSubstationName + givenDeviceName + "FIRMWARE_NUMBER";
                                    commishSettings.Add(new DeviceSettings("FIRMWARE_NUMBER", relayString, "String", thisFilesKey));
                                    commishSettings_NoIP.Add(new DeviceSettings("FIRMWARE_NUMBER", relayString, "String", thisFilesKey));
                                }

                                if (relayString[0] == 'D')
                                {
                                    if (relayString.Length >= 9)
                                    {
                                        string date = relayString.Substring(1, 4);
                                        string month = relayString.Substring(5, 2);
                                        string day = relayString.Substring(7, 2);

                                        firmwareVersionDateCode = month + "/" + day + "/" + date;

                                        thisFilesKey = givenSubstationName + givenDeviceName + "FIRMWARE_RELEASE_DATE";
                                        commishSettings.Add(new DeviceSettings("FIRMWARE_RELEASE_DATE", firmwareVersionDateCode, "String", thisFilesKey));
                                        commishSettings_NoIP.Add(new DeviceSettings("FIRMWARE_RELEASE_DATE", firmwareVersionDateCode, "String", thisFilesKey));
                                    }
                                }
                            }
                        }
                    }
                }
                // Unlike the other ID parser, these tests need only the key and an '=' somewhere
                // on the line, not the key directly followed by '='. Each value is cut at its
                // first double quote, so one must be present.
                if (nextLine.Contains("BFID") && nextLine.Contains("="))
                {
                    relayDetails = SELDelimiterParser(nextLine, '=');
                    relayDetails = relayDetails.Substring(0, relayDetails.IndexOf('"'));

                    String thisFilesKey = givenSubstationName + givenDeviceName + "RELAY_DETAILS";
                    commishSettings.Add(new DeviceSettings("RELAY_DETAILS", relayDetails, "String", thisFilesKey));
                    commishSettings_NoIP.Add(new DeviceSettings("RELAY_DETAILS", relayDetails, "String", thisFilesKey));
                }
                if (nextLine.Contains("PARTNO") && nextLine.Contains("="))
                {
                    partNumber = SELDelimiterParser(nextLine, '=');
                    partNumber = partNumber.Substring(0, partNumber.IndexOf('"'));

                    String thisFilesKey = givenSubstationName + givenDeviceName + "PART_NUMBER";
                    commishSettings.Add(new DeviceSettings("PART_NUMBER", partNumber, "String", thisFilesKey));
                    commishSettings_NoIP.Add(new DeviceSettings("PART_NUMBER", partNumber, "String", thisFilesKey));
                }

                if (nextLine.Contains("CID") && nextLine.Contains("="))
                {
                    cid = SELDelimiterParser(nextLine, '=');
                    cid = cid.Substring(0, cid.IndexOf('"'));

                    String thisFilesKey = givenSubstationName + givenDeviceName + "CID";
                    commishSettings.Add(new DeviceSettings("CID", cid, "String", thisFilesKey));
                    commishSettings_NoIP.Add(new DeviceSettings("CID", cid, "String", thisFilesKey));
                }

                // CONFIG is case-sensitive, so configVersion lines are not caught here and are
                // handled by the next block.
                if (nextLine.Contains("CONFIG") && nextLine.Contains("="))
                {
                    config = SELDelimiterParser(nextLine, '=');
                    config = config.Substring(0, config.IndexOf('"'));

                    String thisFilesKey = givenSubstationName + givenDeviceName + "CONFIG";
                    commishSettings.Add(new DeviceSettings("CONFIG", config, "String", thisFilesKey));
                    commishSettings_NoIP.Add(new DeviceSettings("CONFIG", config, "String", thisFilesKey));
                }

                if (nextLine.Contains("configVersion") && nextLine.Contains("="))
                {
                    configVersion = SELDelimiterParser(nextLine, '=');
                    configVersion = configVersion.Substring(0, configVersion.IndexOf('"'));

                    String thisFilesKey = givenSubstationName + givenDeviceName + "CONFIG_VERSION";
                    commishSettings.Add(new DeviceSettings("CONFIG_VERSION", configVersion, "String", thisFilesKey));
                    commishSettings_NoIP.Add(new DeviceSettings("CONFIG_VERSION", configVersion, "String", thisFilesKey));
                }

                if (nextLine.ToUpper().Contains("IEDNAME") && nextLine.Contains("="))
                {
                    iedName = SELDelimiterParser(nextLine, '=');
                    iedName = iedName.Substring(0, iedName.IndexOf('"'));

                    String thisFilesKey = givenSubstationName + givenDeviceName + "IED_NAME";
                    commishSettings.Add(new DeviceSettings("IED_NAME", iedName, "String", thisFilesKey));
                    commishSettings_NoIP.Add(new DeviceSettings("IED_NAME", iedName, "String", thisFilesKey));
                }
            }
        }

        public void SEL2411ParseETHCommand(List<string> fullCommand)
        {
            int macLocation = 0;
            int portLocation = 0;
            bool ports = false;
            foreach (string nextLine in fullCommand)
            {
                if (nextLine.Contains("IP ADDRESS") || nextLine.Contains("IPADDRESS"))
                {
                    ipAddress = SELKeyParser(nextLine, "ADDRESS", "IPADDRESS", "", 2, false, false);

                    String thisFilesKey = givenSubstationName + givenDeviceName + "IP_ADDRESS";
                    commishSettings.Add(new DeviceSettings("IP_ADDRESS", ipAddress, "String", thisFilesKey));
                }

                // Unlike the other ETH parser, GATEWAY is matched case-sensitively here, and like
                // IP_ADDRESS it goes only into commishSettings.
                if (nextLine.Contains("GATEWAY"))
                {
                    defaultGateway = SELKeyParser(nextLine, "GATEWAY", "DEFAULTGATEWAY", "", 2, false, false);

                    String thisFilesKey = givenSubstationName + givenDeviceName + "DEFAULT_GATEWAY";
                    commishSettings.Add(new DeviceSettings("DEFAULT_GATEWAY", defaultGateway, "String", thisFilesKey));
                }

                if (nextLine.Contains("MAC"))
                {
                    if (macLocation == 0)
                    {
                        // The line is upper-cased before SELKeyParser, and the first and second
                        // MAC lines use the same keys ADDRESS and MAC:.
                        macAddress = SELKeyParser(nextLine.ToUpper(), "ADDRESS", "MAC:", "", 2, false, false);

                        String thisFilesKey = givenSubstationName + givenDeviceName + "MAC_ADDRESS";
                        commishSettings.Add(new DeviceSettings("MAC_ADDRESS", macAddress, "String", thisFilesKey));
                    }

                    if (macLocation == 1)
                    {
                        macAddress2 = SELKeyParser(nextLine.ToUpper(), "ADDRESS", "MAC:", "", 2, false, false);

                        String thisFilesKey = givenSubstationName + givenDeviceName + "MAC_ADDRESS_2";
                        commishSettings.Add(new DeviceSettings("MAC_ADDRESS_2", macAddress2, "String", thisFilesKey));
                    }

                    macLocation++;
                }

                // TIME_SOURCE is the only value from this command that also goes into the NoIP
                // list. Double quotes are removed and the result is trimmed, so a quoted IRIG with
                // spaces around it becomes IRIG.
                if (nextLine.Contains("Time Source"))
                {
                    timeSource = SELDelimiterParser(nextLine, ':');
                    timeSource = timeSource.Replace("\"", string.Empty);
                    timeSource = timeSource.Trim();

                    String thisFilesKey = givenSubstationName + givenDeviceName + "TIME_SOURCE";
                    commishSettings.Add(new DeviceSettings("TIME_SOURCE", timeSource, "String", thisFilesKey));
                    commishSettings_NoIP.Add(new DeviceSettings("TIME_SOURCE", timeSource, "String", thisFilesKey));
                }

                // Same port-table handling as SEL400and351ParseETHCommand: rows run from the line
                // after the column-title header to the next empty line, numbered by position.
                if (ports)
                {
                    if (nextLine.Length == 0)
                    {
                        ports = false;
                    }
                    else
                    {
                        portLocation++;

                        List<string> parsedLine = SELDoubleSpaceParser(nextLine);

                        if (parsedLine.Count >= 5)
                        {
                            String thisFilesKey = givenSubstationName + givenDeviceName + "Port_Name" + portLocation.ToString();
                            portSettings.Add(new PortSettings("Port_Name", portLocation, parsedLine[0], "String", thisFilesKey));

                            thisFilesKey = givenSubstationName + givenDeviceName + "Port_Link" + portLocation.ToString();
                            portSettings.Add(new PortSettings("Port_Link", portLocation, parsedLine[1], "String", thisFilesKey));

                            thisFilesKey = givenSubstationName + givenDeviceName + "Port_Speed" + portLocation.ToString();
                            portSettings.Add(new PortSettings("Port_Speed", portLocation, parsedLine[2], "String", thisFilesKey));

                            thisFilesKey = givenSubstationName + givenDeviceName + "Port_Duplex" + portLocation.ToString();
                            portSettings.Add(new PortSettings("Port_Duplex", portLocation, parsedLine[3], "String", thisFilesKey));

                            thisFilesKey = givenSubstationName + givenDeviceName + "Port_Media" + portLocation.ToString();
                            portSettings.Add(new PortSettings("Port_Media", portLocation, parsedLine[4], "String", thisFilesKey));
                        }
                    }
                }

                if (nextLine.Contains("LINK") && nextLine.Contains("SPEED") && nextLine.Contains("DUPLEX") && nextLine.Contains("MEDIA"))
                {
                    ports = true;
                }
            }
        }

        public void SEL2411ParseSHOCommand(List<string> fullCommand)
        {
            foreach (string nextLine in fullCommand)
            {
                // The branches form an else-if chain checked in the order TID, DID, TIME_SRC,
                // UTC_OFF, so a line with several keys is handled only by the first one it
                // contains. For TID and DID, '=' is preferred as the separator and ':' is used
                // only when there is no '='.
                if (nextLine.Contains("TID"))
                {
                    if(nextLine.Contains('='))
                    {
                        relaySubstationName = SELDelimiterParser(nextLine, '=');
                    }
                    else if(nextLine.Contains(':'))
                    {
                        relaySubstationName = SELDelimiterParser(nextLine, ':');
                    }
                }
                else if (nextLine.Contains("DID"))
                {
                    if (nextLine.Contains('='))
                    {
                        relayDeviceName = SELDelimiterParser(nextLine, '=');
                    }
                    else if (nextLine.Contains(':'))
                    {
                        relayDeviceName = SELDelimiterParser(nextLine, ':');
                    }
                }
                else if (nextLine.Contains("TIME_SRC"))
                {
                    String temptime = "";
                    // The time source is everything after the first :=, trimmed.
                    temptime = nextLine.Substring(nextLine.IndexOf(":=") + 2);
                    temptime = temptime.Trim();
                    timeSource = temptime;

                    String thisFilesKey = givenSubstationName + givenDeviceName + "TIME_SOURCE";
                    commishSettings.Add(new DeviceSettings("TIME_SOURCE", timeSource, "String", thisFilesKey));
                    commishSettings_NoIP.Add(new DeviceSettings("TIME_SOURCE", timeSource, "String", thisFilesKey));
                }
                else if (nextLine.Contains("UTC_OFF"))
                {
                    String tempUTC = "";
                    String modLine = nextLine;
                    // Removes the spaces around each '=' so that double spaces separate only
                    // different settings on the line. For UTC_OFF :=  -5.00 the forward loop
                    // deletes the two spaces after '=' and the backward loop the one before ':',
                    // leaving UTC_OFF:=-5.00.
                    for (int x = 0; x < modLine.Length; x++)
                    {
                        if (modLine[x] == '=')
                        {
                            // The forward scan starts on the '=' itself, passes over '=' and ':'
                            // and deletes spaces, decrementing m so the character shifted into
                            // that slot is checked too. It stops at the first other character.
                            for (int m = x; m < modLine.Length; m++)
                            {
                                if (modLine[m] != ' ' && modLine[m] != '=' && modLine[m] != ':')
                                {
                                    break;
                                }
                                else if (modLine[m] == ' ')
                                {
                                    modLine = modLine.Remove(m--, 1);
                                }
                            }
                            // The backward scan walks left from the '=', again passing over '='
                            // and ':' and deleting spaces. Each deletion shifts the '=' left, so
                            // the outer index x then sits past it and the outer loop moves on;
                            // index 0 is never examined because the loop stops at n > 0.
                            for (int n = x; n > 0; n--)
                            {
                                if (modLine[n] != ' ' && modLine[n] != '=' && modLine[n] != ':')
                                {
                                    break;
                                }
                                else if (modLine[n] == ' ')
                                {
                                    modLine = modLine.Remove(n, 1);
                                }
                            }
                        }
                    }
                    // Double spaces become commas and the line is split on them, so UTC_OFF:=-5.00
                    // DST:=Y gives UTC_OFF:=-5.00 and DST:=Y. Only the segment containing UTC_OFF
                    // is recorded, as the text after :=, here -5.00.
                    foreach (String subsplit in modLine.Replace("  ", ",").Split(','))
                    {
                        if (subsplit.Contains("UTC_OFF"))
                        {
                            tempUTC = subsplit.Substring(subsplit.IndexOf(":=") + 2);
                            tempUTC = tempUTC.Trim();
                            utcTimeSource = tempUTC;

                            String thisFilesKey = givenSubstationName + givenDeviceName + "UTC_TIME_SETTING";
                            commishSettings.Add(new DeviceSettings("UTC_TIME_SETTING", utcTimeSource, "String", thisFilesKey));
                            commishSettings_NoIP.Add(new DeviceSettings("UTC_TIME_SETTING", utcTimeSource, "String", thisFilesKey));
                        }
                    }
                }
            }
        }

        public void SEL2411ParseSER48Command(List<string> fullCommand)
        {
            foreach (string nextLine in fullCommand)
            {
                // The serial number is the fourth space-separated token of any line mentioning
                // Serial or SERIAL, so such a line needs at least four tokens. Each match adds a
                // SERIAL_NUMBER record.
                if (nextLine.Contains("Serial") || nextLine.Contains("SERIAL"))
                {
                    List<string> parsedLine = SELSingleSpaceParser(nextLine);
                    serialNumber = parsedLine[3];

                    String thisFilesKey = givenSubstationName + givenDeviceName + "SERIAL_NUMBER";
                    commishSettings.Add(new DeviceSettings("SERIAL_NUMBER", serialNumber, "String", thisFilesKey));
                    commishSettings_NoIP.Add(new DeviceSettings("SERIAL_NUMBER", serialNumber, "String", thisFilesKey));
                }    
            }
        }

        public void SEL2411ParseTIMECommand(List<string> fullCommand)
        {
            foreach (string nextLine in fullCommand)
            {
                // Every line with '=' or ':' overwrites relayTime, so the last such line wins; on
                // a line carrying both, '=' decides the split.
                if (nextLine.Contains("="))
                {
                    relayTime = SELDelimiterParser(nextLine, '=');
                }
                else if (nextLine.Contains(":"))
                {
                    relayTime = SELDelimiterParser(nextLine, ':');
                }
            }
        }

        public void SEL2411ParseDATECommand(List<string> fullCommand)
        {
            foreach (string nextLine in fullCommand)
            {
                // Same rule for the date: the last line with '=' or ':' wins, and '=' is preferred
                // when both appear.
                if (nextLine.Contains("="))
                {
                    relayDate = SELDelimiterParser(nextLine, '=');
                }
                else if (nextLine.Contains(":"))
                {
                    relayDate = SELDelimiterParser(nextLine, ':');
                }
            }
        }

        /// <summary>
        /// Writes one CSV row for each commishSettings record whose key is missing from settingsMem
        /// or whose stored value differs from the record's trimmed value. settingsMem is only read
        /// here, never updated. When no row qualifies nothing is written, so with createFile an
        /// existing file is left unchanged.
        /// </summary>
        public void OutputCommishSettings(string filename, Boolean createFile, Dictionary<string, string> settingsMem)
        {
            // The eight-column prefix shared by every row, built from the fields at call time;
            // with name, value and unit it gives eleven columns, matching the eleven header
            // titles.
            string csvBasicInformation = cpuDate + "," + cpuTime + "," + relayDate + "," + relayTime + "," + givenSubstationName + "," + givenDeviceName + "," + relaySubstationName + "," + relayDeviceName;
           
            string csvHeader = "CPU_DATE";
            csvHeader += ",CPU_TIME";
            csvHeader += ",RELAY_DATE";
            csvHeader += ",RELAY_TIME";
            csvHeader += ",WAVEWIN_SUBSTATION_NAME";
            csvHeader += ",WAVEWIN_DEVICE_NAME";
            csvHeader += ",RELAY_SUBSTATION_NAME";
            csvHeader += ",RELAY_DEVICE_NAME";
            csvHeader += ",SETTING_NAME";
            csvHeader += ",SETTING_VALUE";
            csvHeader += ",SETTING_UNIT";

            List<string> settingsList = new List<string>();
            
            for (int x = 0; x < commishSettings.Count; x++)
            {
                // Only the current value is trimmed before the comparison. Records that share a
                // key, such as PART_NUMBER recorded by two parsers, are each compared and can each
                // produce a row.
                if (settingsMem.ContainsKey(commishSettings[x].GetPrimaryKey()))
                {
                    string value;

                    settingsMem.TryGetValue(commishSettings[x].GetPrimaryKey(), out value);

                    if (value != commishSettings[x].GetValue().Trim())
                    {
                        String nextLine = csvBasicInformation + "," + commishSettings[x].GetName() + "," + commishSettings[x].GetValue() + "," + commishSettings[x].GetUnit();
                        settingsList.Add(nextLine);
                    }
                }
                else
                {
                    String nextLine = csvBasicInformation + "," + commishSettings[x].GetName() + "," + commishSettings[x].GetValue() + "," + commishSettings[x].GetUnit();
                    settingsList.Add(nextLine);
                }
            }

            // With createFile, File.WriteAllText replaces any existing content so the header
            // appears once at the top, and the rows follow. Without it, rows are appended with no
            // header, and File.AppendAllLines creates the file if it does not exist.
            if (createFile)
            {
                if (settingsList.Count > 0)
                {
                    File.WriteAllText(filename, csvHeader + "\r\n");
                    File.AppendAllLines(filename, settingsList);
                }
            }
            else
            {
                if (settingsList.Count > 0)
                {
                    File.AppendAllLines(filename, settingsList);
                }
            }
        }

        /// <summary>
        /// Applies the same change filter and file handling as OutputCommishSettings to
        /// portSettings. Rows carry port number, name, value and unit, giving twelve columns to
        /// match the twelve header titles.
        /// </summary>
        public void OutputPortSettings(string filename, Boolean createFile, Dictionary<string, string> settingsMem)
        {
            string csvBasicInformation = cpuDate + "," + cpuTime + "," + relayDate + "," + relayTime + "," + givenSubstationName + "," + givenDeviceName + "," + relaySubstationName + "," + relayDeviceName;

            string csvHeader = "CPU_DATE";
            csvHeader += ",CPU_TIME";
            csvHeader += ",RELAY_DATE";
            csvHeader += ",RELAY_TIME";
            csvHeader += ",WAVEWIN_SUBSTATION_NAME";
            csvHeader += ",WAVEWIN_DEVICE_NAME";
            csvHeader += ",RELAY_SUBSTATION_NAME";
            csvHeader += ",RELAY_DEVICE_NAME";
            csvHeader += ",PORT_NUMBER";
            csvHeader += ",PORT_NAME";
            csvHeader += ",PORT_VALUE";
            csvHeader += ",PORT_UNIT";

            List<string> settingsList = new List<string>();

            for (int x = 0; x < portSettings.Count; x++)
            {
                if (settingsMem.ContainsKey(portSettings[x].GetPrimaryKey()))
                {
                    string value;

                    settingsMem.TryGetValue(portSettings[x].GetPrimaryKey(), out value);

                    // Port records are compared by their trimmed port value against the stored
                    // value under the same key.
                    if (value != portSettings[x].GetPortValue().Trim())
                    {
                        String nextLine = csvBasicInformation + "," + portSettings[x].GetPortNumber().ToString() + "," + portSettings[x].GetPortName() + "," + portSettings[x].GetPortValue() + "," + portSettings[x].GetUnit();
                        settingsList.Add(nextLine);
                    }
                }
                else
                {
                    String nextLine = csvBasicInformation + "," + portSettings[x].GetPortNumber().ToString() + "," + portSettings[x].GetPortName() + "," + portSettings[x].GetPortValue() + "," + portSettings[x].GetUnit();
                    settingsList.Add(nextLine);
                }
            }

            if (createFile)
            {
                if (settingsList.Count > 0)
                {
                    File.WriteAllText(filename, csvHeader + "\r\n");
                    File.AppendAllLines(filename, settingsList);
                }
            }
            else
            {
                if (settingsList.Count > 0)
                {
                    File.AppendAllLines(filename, settingsList);
                }
            }
        }

        /// <summary>
        /// Identical to OutputCommishSettings but reads commishSettings_NoIP, so its rows leave out
        /// the IP, MAC, netmode and gateway records; it writes to whatever file the caller names.
        /// </summary>
        public void OutputCommishSettings_NoIP(string filename, Boolean createFile, Dictionary<string, string> settingsMem)
        {
            string csvBasicInformation = cpuDate + "," + cpuTime + "," + relayDate + "," + relayTime + "," + givenSubstationName + "," + givenDeviceName + "," + relaySubstationName + "," + relayDeviceName;

            string csvHeader = "CPU_DATE";
            csvHeader += ",CPU_TIME";
            csvHeader += ",RELAY_DATE";
            csvHeader += ",RELAY_TIME";
            csvHeader += ",WAVEWIN_SUBSTATION_NAME";
            csvHeader += ",WAVEWIN_DEVICE_NAME";
            csvHeader += ",RELAY_SUBSTATION_NAME";
            csvHeader += ",RELAY_DEVICE_NAME";
            csvHeader += ",SETTING_NAME";
            csvHeader += ",SETTING_VALUE";
            csvHeader += ",SETTING_UNIT";

            List<string> settingsList = new List<string>();
            for (int x = 0; x < commishSettings_NoIP.Count; x++)
            {
                if (settingsMem.ContainsKey(commishSettings_NoIP[x].GetPrimaryKey()))
                {
                    string value;

                    settingsMem.TryGetValue(commishSettings_NoIP[x].GetPrimaryKey(), out value);

                    if (value != commishSettings_NoIP[x].GetValue().Trim())
                    {
                        String nextLine = csvBasicInformation + "," + commishSettings_NoIP[x].GetName() + "," + commishSettings_NoIP[x].GetValue() + "," + commishSettings_NoIP[x].GetUnit();
                        settingsList.Add(nextLine);
                    }
                }
                else
                {
                    String nextLine = csvBasicInformation + "," + commishSettings_NoIP[x].GetName() + "," + commishSettings_NoIP[x].GetValue() + "," + commishSettings_NoIP[x].GetUnit();
                    settingsList.Add(nextLine);
                }
            }

            if (createFile)
            {
                if (settingsList.Count > 0)
                {
                    File.WriteAllText(filename, csvHeader + "\r\n");
                    File.AppendAllLines(filename, settingsList);
                }
            }
            else
            {
                if (settingsList.Count > 0)
                {
                    File.AppendAllLines(filename, settingsList);
                }
            }
        }
    }
}
