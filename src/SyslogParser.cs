/*
 * Reads a syslog text file and turns each message into a CSV row tagged with the substation, date
 * and time given to the constructor. ParseLog first glues wrapped lines back onto the message line
 * that starts with '<'. For every message it then takes the device from the last comma field,
 * facility and severity from the number between '<' and '>', and splits the remaining words into a
 * timestamp and message text. Each result is stored in the alarms list, which GetAlarmCount and
 * GetSyslogMessage read by index, so ParseLog must run before either returns anything useful.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace WaveAnalytics
{
    class SyslogParser
    {
        /// <summary>
        /// Immutable record of one parsed message: the constructor fixes all five values and the
        /// getters only read them back.
        /// </summary>
        private class SyslogAlarm
        {
            private string device = "";
            private string dateTime = "";
            private string message = "";
            private string severity = "";
            private string facility = "";

            public SyslogAlarm(string device, string dateTime, string message,
                                string severity, string facility)
            {
                this.device = device;
                this.dateTime = dateTime;
                this.message = message;
                this.severity = severity;
                this.facility = facility;
            }

            public string GetDevice()
            {
                return device;
            }

            public string GetDateTime()
            {
                return dateTime;
            }

            public string GetMessage()
            {
                return message;
            }

            public string GetSeverity()
            {
                return severity;
            }

            public string GetFacility()
            {
                return facility;
            }
        }

        /// <summary>
        /// configSubstation, cpuDate and cpuTime are not read from the log; they are copied
        /// unchanged onto the front of every row GetSyslogMessage builds.
        /// </summary>
        private string configSubstation = "";
        private string cpuDate = "";
        private string cpuTime = "";
        private string filename = "";
        /// <summary>
        /// Filled only by ParseLog and never cleared, so calling ParseLog twice appends a second
        /// copy of every message.
        /// </summary>
        private List<SyslogAlarm> alarms = new List<SyslogAlarm>();

        public SyslogParser(string configSubstation, string cpuDate, string cpuTime, string filename)
        {
            this.configSubstation = configSubstation;
            this.cpuDate = cpuDate;
            this.cpuTime = cpuTime;
            this.filename = filename;
        }

        public int GetAlarmCount()
        {
            return alarms.Count;
        }

        /// <summary>
        /// Builds the row in the order cpuDate, cpuTime, substation, device, timestamp, severity,
        /// facility, message. index must be from 0 to GetAlarmCount() - 1, or the list indexer
        /// throws ArgumentOutOfRangeException. ParseLog split each line on commas and rejoined the
        /// pieces without them, so the device and message parts hold no commas of their own.
        /// </summary>
        public string GetSyslogMessage(int index)
        {
            string tempMessage = cpuDate + "," + cpuTime + "," + configSubstation;
            tempMessage = tempMessage + "," + alarms[index].GetDevice() + "," +
                            alarms[index].GetDateTime() + "," +
                            alarms[index].GetSeverity() + "," + alarms[index].GetFacility() + "," +
                            alarms[index].GetMessage();
            return tempMessage;
        }

        public void ParseLog()
        {
            // One entry per logical message after wrapped lines are merged; empty lines are
            // dropped in both branches.
            List<string> tempList = new List<string>();
            // Go through and combine messages that have been split into two lines.
            foreach (string line in File.ReadAllLines(filename))
            {
                // If line starts with the '<' char then it is a new message
                if (line.Length > 0 && line[0].Equals('<'))
                {
                    tempList.Add(line);
                }
                // add to previous line to complete message.
                else if (line.Length > 0)
                {
                    // A non-empty line that does not start with '<' is appended, with no
                    // separator, to the newest message. The file must therefore begin with a '<'
                    // line; otherwise tempList is empty here and index -1 throws
                    // ArgumentOutOfRangeException.
                    tempList[tempList.Count - 1] = tempList[tempList.Count - 1] + line;
                }
            }
            foreach (string line in tempList)
            {
                string[] splitLine = line.Split(',');          // split by commas.
                // If a message has no comma, the split has one element, so the whole line becomes
                // the device and tempSyslogData stays empty, which makes the '>' substring below
                // throw.
                string device = splitLine[splitLine.Length - 1];// Last item is always the device name
                // Every field except the last is joined back with no separator, so "<134>Mar 28
                // 10:26:51 a,b,DEV" yields device "DEV" and "<134>Mar 28 10:26:51 ab". The
                // priority substring then needs a '>' in the text; without one, IndexOf returns -1
                // and Substring throws.
                string tempSyslogData = "";
                // Setting first part of message to temp variable        
                for (int i = 0; i < splitLine.Length - 1; i++)
                {
                    if (tempSyslogData.Length == 0)
                    {
                        tempSyslogData = splitLine[i];
                    }
                    else
                    {
                        tempSyslogData = tempSyslogData + splitLine[i];
                    }
                }
                // grabbing value between '<' and '>' for facility and severity calculations
                string alarmType = tempSyslogData.Substring(1, tempSyslogData.IndexOf('>') - 1);
                // removing facility and severity from message
                tempSyslogData = tempSyslogData.Substring(tempSyslogData.IndexOf('>') + 1);

                // Parsing out date time and storing it in its own variable.
                string dateTime = "";
                string message = "";
                // The three flags act as a small state machine over the words. Words go into
                // dateTime until one with two or more colons (the time) is reached, which sets
                // foundColon and foundMillis. The next non-empty word only moves the state to
                // foundTimeZone and is kept nowhere. Every later word goes into message. "Mar 28
                // 10:26:51 host link down" gives dateTime "Mar 28 10:26:51", drops "host" and
                // leaves message "link down". If no word has two colons, all words land in
                // dateTime and message stays empty.
                bool foundColon = false;
                bool foundMillis = false;
                bool foundTimeZone = false;
                // Splitting on single spaces yields empty strings where spaces repeat; the length
                // test below skips them.
                string[] seperatedLine = tempSyslogData.Split(' ');
                // iterating through each word in line
                for (int i = 0; i < seperatedLine.Length; i++)
                {
                    // Checking wordd is not all white space to filter out extra spaces.
                    if (seperatedLine[i].Replace(" ",string.Empty).Length > 0)
                    {
                        // if foundTimeZone is true save the word.
                        if (foundTimeZone == true)
                        {
                            if (message.Length == 0)
                            {
                                message = seperatedLine[i];
                            }
                            else
                            {
                                message = message + " " + seperatedLine[i];
                            }
                        }
                        if (foundMillis)
                        {
                            foundMillis = false;
                            foundColon = false;
                            foundTimeZone = true;
                        }
                        // looking for colons and dash's and grabbing the text before and after the colon and dash.
                        // 1990-05-24T07:25:54:072350+05:05
                        if (!foundColon && !foundMillis && !foundTimeZone)
                        {
                            // Only a word with at least two colons ends the timestamp. "10:26:51"
                            // and the single token "1990-05-24T07:25:54:072350+05:05" qualify,
                            // while "10:26" does not.
                            if (seperatedLine[i].Count(x => x == ':') >= 2)
                            {
                                foundColon = true;
                                foundMillis = true;
                            }
                            if (dateTime.Length == 0)
                            {
                                dateTime = seperatedLine[i];
                            }
                            else
                            {
                                dateTime = dateTime + " " + seperatedLine[i];
                            }
                        }
                    }
                }
                // parsing date time string to get date time in proper format
                // if contains a 'T' then its in a specific format
                if (dateTime.Contains('T'))
                {
                    // DateTime.Parse throws FormatException if the text is not a valid date. The
                    // result is rewritten with ToString(), so its layout follows the current
                    // culture.
                    DateTime parsedDate = DateTime.Parse(dateTime, null,
                                    System.Globalization.DateTimeStyles.RoundtripKind);
                    dateTime = parsedDate.ToString();
                }
                // handle this format: March 28 10:26:51
                else if (dateTime.ToUpper().Contains("JAN") || dateTime.ToUpper().Contains("FEB") ||
                    dateTime.ToUpper().Contains("MAR") || dateTime.ToUpper().Contains("APR") ||
                    dateTime.ToUpper().Contains("MAY") || dateTime.ToUpper().Contains("JUN") ||
                    dateTime.ToUpper().Contains("JUL") || dateTime.ToUpper().Contains("AUG") ||
                    dateTime.ToUpper().Contains("SEP") || dateTime.ToUpper().Contains("OCT") ||
                    dateTime.ToUpper().Contains("NOV") || dateTime.ToUpper().Contains("DEC"))
                {
                    // dateTime was built with single spaces, so this split gives clean tokens.
                    // Three tokens have no year and the current year is used: "Mar 28 10:26:51"
                    // becomes "3/28/<current year> 10:26:51". Four tokens take the third as the
                    // year. Any other count leaves temp empty, so the stored timestamp becomes an
                    // empty string.
                    string[] splitDateTime = dateTime.Split(' ');
                    string temp = "";
                    if (splitDateTime.Length == 3)
                    {
                        int year = DateTime.Now.Year;
                        int month;
                        month = GetMonthIndex(splitDateTime[0]);
                        string monthString = month.ToString();
                        temp = monthString + "/" + splitDateTime[1] + "/" + year.ToString() + " " + splitDateTime[2];
                    }
                    else if (splitDateTime.Length == 4)
                    {
                        int month;
                        month = GetMonthIndex(splitDateTime[0]);
                        string monthString = month.ToString();
                        temp = monthString + "/" + splitDateTime[1] + "/" + splitDateTime[2] + " " + splitDateTime[3];
                    }
                    dateTime = temp;
                }

                // Shifting facility value 3 bits to the right receives facility int
                int facility = int.Parse(alarmType)>>3;      
                // retrieving facility string                

                string facilityType = FacilitySwitch(facility);
                // Mod by 8 to get remainder - isolating the last three bits for severity
                int severity = (int.Parse(alarmType)) & 7;            
                // retrieving severity string           
                string severityType = SeveritySwitch(severity);

                // Defining SyslogAlarm object
                SyslogAlarm syslogAlarm = new SyslogAlarm(device, dateTime, message, severityType, facilityType);
                // pushing SyslogAlarm to List.
                alarms.Add(syslogAlarm);
            }
        }

        // Returns the String representation of the facility value.
        private string FacilitySwitch(int facility)
        {
            // ParseLog passes the priority shifted right three bits, after int.Parse, which throws
            // FormatException if the text between '<' and '>' is not a whole number. "<134>" gives
            // 134 >> 3 = 16, which maps to "local0". Values above 23 match no branch and return
            // the empty string.
            string temp = "";
            if (facility == 0)
            {
                temp = "kernel messages";
            }
            else if (facility == 1)
            {
                temp = "user-level messages";
            }
            else if (facility == 2)
            {
                temp = "mail system";
            }
            else if (facility == 3)
            {
                temp = "system daemons";
            }
            else if (facility == 4)
            {
                temp = "security/authorization messages";
            }
            else if (facility == 5)
            {
                temp = "messages generated internally by syslogd";
            }
            else if (facility == 6)
            {
                temp = "line printer subsystem";
            }
            else if (facility == 7)
            {
                temp = "network news subsystem";
            }
            else if (facility == 8)
            {
                temp = "UUCP subsystem";
            }
            else if (facility == 9)
            {
                temp = "clock daemon";
            }
            else if (facility == 10)
            {
                temp = "security/authorization messages";
            }
            else if (facility == 11)
            {
                temp = "FTP daemon";
            }
            else if (facility == 12)
            {
                temp = "NTP subsystem";
            }
            else if (facility == 13)
            {
                temp = "log audit";
            }
            else if (facility == 14)
            {
                temp = "log alert";
            }
            else if (facility == 15)
            {
                temp = "clock daemon";
            }
            else if (facility == 16)
            {
                temp = "local0";
            }
            else if (facility == 17)
            {
                temp = "local1";
            }
            else if (facility == 18)
            {
                temp = "local2";
            }
            else if (facility == 19)
            {
                temp = "local3";
            }
            else if (facility == 20)
            {
                temp = "local4";
            }
            else if (facility == 21)
            {
                temp = "local5";
            }
            else if (facility == 22)
            {
                temp = "local6";
            }
            else if (facility == 23)
            {
                temp = "local7";
            }
            return temp;
        }

        // Returns the String representation of the severity value.
        private string SeveritySwitch(int severity)
        {
            // ParseLog passes the priority masked with 7, so the value is always 0 to 7 and one
            // branch always matches; "<134>" gives 134 & 7 = 6, "Informational".
            string temp = "";
            if (severity == 0)
            {
                temp = "Emergency";
            }
            else if (severity == 1)
            {
                temp = "Alert";
            }
            else if (severity == 2)
            {
                temp = "Critical";
            }
            else if (severity == 3)
            {
                temp = "Error";
            }
            else if (severity == 4)
            {
                temp = "Warning";
            }
            else if (severity == 5)
            {
                temp = "Notice";
            }
            else if (severity == 6)
            {
                temp = "Informational";
            }
            else if (severity == 7)
            {
                temp = "Debug";
            }
            return temp;
        }

        private int GetMonthIndex(string month)
        {
            int monthIndex = 0;
            // Only the first three letters are compared, case-insensitively, so "March", "mar" and
            // "MAR" all give 3. Anything else leaves the result 0, which ParseLog writes as month
            // "0".
            month = (month.Length > 3 ? month.Substring(0, 3) : month).ToUpper();

            switch (month)
            {
                case "JAN":
                    monthIndex = 1;
                    break;
                case "FEB":
                    monthIndex = 2;
                    break;
                case "MAR":
                    monthIndex = 3;
                    break;
                case "APR":
                    monthIndex = 4;
                    break;
                case "MAY":
                    monthIndex = 5;
                    break;
                case "JUN":
                    monthIndex = 6;
                    break;
                case "JUL":
                    monthIndex = 7;
                    break;
                case "AUG":
                    monthIndex = 8;
                    break;
                case "SEP":
                    monthIndex = 9;
                    break;
                case "OCT":
                    monthIndex = 10;
                    break;
                case "NOV":
                    monthIndex = 11;
                    break;
                case "DEC":
                    monthIndex = 12;
                    break;
            }

            return monthIndex;
        }
    }
}
