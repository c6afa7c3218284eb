/*
 * Pulls communication settings and channel statistics out of the text lines of a COM 87L command
 * reply and flattens them into one comma-separated row. SEL411LParseCOM87LCommand first sorts the
 * lines into three lists by section header: MEDIUM/PROTOCOL, CHANNEL ADDRESSING and STATISTICS. It
 * then cuts each line at fixed character columns into a label and one or two values, and stores
 * the values in the string fields by exact label match. SetSync can overwrite the two
 * synchronization fields afterwards. COM87L_ToString joins every field in a fixed order, so it is
 * meant to be called after parsing.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace WaveAnalytics
{
    class Comm87L_Info
    {
        //2 Var
        //Static
        private string serialChannelConfig_1 = "";
        /// <summary>
        /// Serial channel fields take the second and third fixed-width columns of the matching rows
        /// in the MEDIUM/PROTOCOL section.
        /// </summary>
        private string serialChannelStatus_1 = "";
        private string serialChannelConfig_2 = "";
        private string serialChannelStatus_2 = "";

        /// <summary>
        /// Address fields take everything after the 23-character label column of rows in the
        /// CHANNEL ADDRESSING section.
        /// </summary>
        private string localAddress = "";
        private string remoteAddress1 = "";
        private string remoteAddress2 = "";

        //Common
        private string sync_Config = "";
        /// <summary>
        /// Set from the Synchronization row during parsing, and overwritten by SetSync if it is
        /// called afterwards.
        /// </summary>
        private string sync_Status = "";
        //1 Var
        //Status
        private string channelStatus_1 = "";
        //Config
        private string channelRole_1 = "";
        private string channelUsage_1 = "";
        //Served
        private string recieveStatus_1 = "";
        /// <summary>
        /// Channel 1 statistics always come from the first value column, whichever statistics
        /// layout is found.
        /// </summary>
        private string syncConfig_1 = "";
        private string syncStatus_1 = "";
        private string syncAccuracy_1 = "";
        private string timeStatus_1 = "";
        private string lostPacketCount_1 = "";
        private string highLatency_1 = "";
        private string highAsync_1 = "";
        private string roundTripDelay_1 = "";
        private string transmitDelay_1 = "";
        private string recieveDelay_1 = "";
        private string asyncTime_1 = "";
        private string lostPacketCount40s_1 = "";
        private string lostPacketCount24hr_1 = "";

        //2 Var
        //Status
        private string channelStatus_2 = "";
        //Config
        private string channelRole_2 = "";
        private string channelUsage_2 = "";
        //Served
        private string recieveStatus_2 = "";
        /// <summary>
        /// Channel 2 statistics come from the second value column when the header names channel 2,
        /// and become "N/A" when it names only channel 1. Fields are never reset, so a label
        /// missing from a later reply keeps its earlier value.
        /// </summary>
        private string syncConfig_2 = "";
        private string syncStatus_2 = "";
        private string syncAccuracy_2 = "";
        private string timeStatus_2 = "";
        private string lostPacketCount_2 = "";
        private string highLatency_2 = "";
        private string highAsync_2 = "";
        private string roundTripDelay_2 = "";
        private string transmitDelay_2 = "";
        private string recieveDelay_2 = "";
        private string asyncTime_2 = "";
        private string lostPacketCount40s_2 = "";
        private string lostPacketCount24hr_2 = "";

        /// <summary>
        /// Makes one pass to collect the non-empty lines of each section, then runs one loop per
        /// section to parse them. Every value has its commas removed before it is stored.
        /// </summary>
        public void SEL411LParseCOM87LCommand(List<string> fullCommand)
        {
            // A start index of -1 can never equal the loop index, so a section whose header is
            // absent leaves its list empty and its fields unchanged.
            int statsStart = -1;
            int commStart = -1;
            int addrStart = -1;
            bool statsFound = false;
            bool commFound = false;
            bool addrFound = false;
            // Holds the most recent STATISTICS header line, so the last such header decides the
            // column layout for every collected statistics row.
            string type = "";
            List<string> commConfigLine = new List<string>();
            List<string> valueLine = new List<string>();
            List<string> addrLine = new List<string>();
            // Header checks run before the start-index checks, so a section's flag turns on for
            // the line after its header and the header line itself is not collected.
            for (int i = 0; i < fullCommand.Count; i++)
            {
                if (fullCommand[i].Contains("MEDIUM/PROTOCOL"))
                {
                    commStart = i + 1;
                }
                if (fullCommand[i].Contains("STATISTICS"))
                {
                    statsStart = i + 1;
                    type = fullCommand[i];
                    // A STATISTICS header ends the address section, so the header and the rows
                    // below it do not reach the address parser.
                    addrFound = false;
                }
                if (fullCommand[i].Contains("CHANNEL ADDRESSING"))
                {
                    addrStart = i + 1;
                    // A CHANNEL ADDRESSING header ends the protocol section.
                    commFound = false;
                }
                if (fullCommand[i].Contains("MAXIMUM VALUES"))
                {
                    // Collection stops at the MAXIMUM VALUES table, so its rows, which reuse the
                    // same labels, cannot overwrite the statistics values.
                    statsFound = false;
                }
                if (i == commStart)
                {
                    commFound = true;
                }
                if (i == addrStart)
                {
                    addrFound = true;
                }
                if (i == statsStart)
                {
                    statsFound = true;
                }
                // Empty lines are skipped, so blank separators never reach the Substring calls
                // below, which would throw on them.
                if (commFound && fullCommand[i].Length > 0)
                {
                    commConfigLine.Add(fullCommand[i]);
                }
                if (addrFound && fullCommand[i].Length > 0)
                {
                    addrLine.Add(fullCommand[i]);
                }
                if (statsFound && fullCommand[i].Length > 0)
                {
                    valueLine.Add(fullCommand[i]);
                }
            }

            foreach (string commLine in commConfigLine)
            {
                //Doing this because for some reason there are random "," not in the file. We do not want them when we copy the command
                string temp_names = commLine.Substring(0, 23);
                // Protocol rows are three fixed columns: label 0-22, first value 23-55, second
                // value from 56 to the end. A line shorter than 56 characters makes Substring
                // throw ArgumentOutOfRangeException. For example, a 60-character line gives a
                // 4-character second value taken from columns 56-59.
                string temp_val1 = commLine.Substring(23, 33);
                string temp_val2 = commLine.Substring(56, commLine.Length - 56);

                string nameTemp = temp_names.Trim();
                temp_val1 = temp_val1.Trim();
                temp_val2 = temp_val2.Trim();

                // Commas are stripped because COM87L_ToString joins the fields with commas, and a
                // comma left inside a value would shift every later column.
                string name = nameTemp.Replace(",", "");
                temp_val1 = temp_val1.Replace(",", "");
                temp_val2 = temp_val2.Replace(",", "");                        

                // Labels must match exactly after trimming. Rows with any other label are read but
                // ignored.
                if (name == "Serial Channel 1")
                {
                    serialChannelConfig_1 = temp_val1;
                    serialChannelStatus_1 = temp_val2;
                }
                if (name == "Serial Channel 2")
                {
                    serialChannelConfig_2 = temp_val1;
                    serialChannelStatus_2 = temp_val2;
                }
                // Here the first value column is stored as the status and the second as the
                // config, the reverse of the serial channel rows.
                if (name == "Synchronization")
                {
                    sync_Status = temp_val1;
                    sync_Config = temp_val2;
                }
            }

            foreach (string addrLines in addrLine)
            {
                // Address rows have only two columns: the 23-character label and the rest of the
                // line. A row must be at least 23 characters long.
                string temp_names = addrLines.Substring(0, 23);
                string temp_val1 = addrLines.Substring(23, addrLines.Length - 23);

                string nameAddrTemp = temp_names.Trim();
                temp_val1 = temp_val1.Trim();

                string nameAddr = nameAddrTemp.Replace(",", "");
                temp_val1 = temp_val1.Replace(",", "");

                if (nameAddr == "Local Address")
                {
                    localAddress = temp_val1;
                }
                if (nameAddr == "Remote Address 1")
                {
                    remoteAddress1 = temp_val1;
                }
                if (nameAddr == "Remote Address 2")
                {
                    remoteAddress2 = temp_val1;
                }
            }

            foreach (string valLine in valueLine)
            {
                // Upper-casing makes the channel test case-insensitive. Because CHANNEL 2 is
                // tested first, a header that names both channels takes the two-column path.
                type = type.ToUpper();
                if (type.Contains("CHANNEL 2"))
                {
                    // The two-channel layout is label 0-22, channel 1 value 23-41 (19 characters),
                    // and channel 2 value from 42 to the end. For example, a 50-character row
                    // yields an 8-character channel 2 value. A row shorter than 42 characters
                    // throws.
                    string temp_names = valLine.Substring(0, 23);
                    string temp_val1 = valLine.Substring(23, 19);
                    string temp_val2 = valLine.Substring(42, valLine.Length - 42);

                    string nameTemp = temp_names.Trim();
                    temp_val1 = temp_val1.Trim();
                    temp_val2 = temp_val2.Trim();

                    string name = nameTemp.Replace(",", "");
                    temp_val1 = temp_val1.Replace(",", "");
                    temp_val2 = temp_val2.Replace(",", "");
                    // Each label test is independent, and the labels are distinct, so a row sets
                    // at most one pair of fields.
                    if (name == "Channel Status")
                    {
                        channelStatus_1 = temp_val1;
                        channelStatus_2 = temp_val2;
                    }
                    if (name == "Channel Role")
                    {
                        channelRole_1 = temp_val1;
                        channelRole_2 = temp_val2;
                    }
                    if (name == "2SD Role / 24hr Usage")
                    {
                        channelUsage_1 = temp_val1;
                        channelUsage_2 = temp_val2;
                    }
                    if (name == "Receive Status")
                    {
                        recieveStatus_1 = temp_val1;
                        recieveStatus_2 = temp_val2;
                    }
                    if (name == "Synch Config")
                    {
                        syncConfig_1 = temp_val1;
                        syncConfig_2 = temp_val2;
                    }
                    if (name == "Synch Status")
                    {
                        syncStatus_1 = temp_val1;
                        syncStatus_2 = temp_val2;
                    }
                    if (name == "Synch Accuracy")
                    {
                        syncAccuracy_1 = temp_val1;
                        syncAccuracy_2 = temp_val2;
                    }
                    if (name == "Time Status")
                    {
                        timeStatus_1 = temp_val1;
                        timeStatus_2 = temp_val2;
                    }
                    if (name == "High Lost Packet Count")
                    {
                        lostPacketCount_1 = temp_val1;
                        lostPacketCount_2 = temp_val2;
                    }
                    if (name == "High Latency")
                    {
                        highLatency_1 = temp_val1;
                        highLatency_2 = temp_val2;
                    }
                    if (name == "High Asymmetry")
                    {
                        highAsync_1 = temp_val1;
                        highAsync_2 = temp_val2;
                    }
                    if (name == "Round-Trip Delay (ms)")
                    {
                        roundTripDelay_1 = temp_val1;
                        roundTripDelay_2 = temp_val2;
                    }
                    if (name == "Transmit Delay (ms)")
                    {
                        transmitDelay_1 = temp_val1;
                        transmitDelay_2 = temp_val2;
                    }
                    if (name == "Receive Delay (ms)")
                    {
                        recieveDelay_1 = temp_val1;
                        recieveDelay_2 = temp_val2;
                    }
                    if (name == "Asymmetry (ms)")
                    {
                        asyncTime_1 = temp_val1;
                        asyncTime_2 = temp_val2;
                    }
                    if (name == "Lost Packet Count 40s")
                    {
                        lostPacketCount40s_1 = temp_val1;
                        lostPacketCount40s_2 = temp_val2;
                    }
                    if (name == "Lost Packet Count 24hr")
                    {
                        lostPacketCount24hr_1 = temp_val1;
                        lostPacketCount24hr_2 = temp_val2;
                    }
                }
                else if (type.Contains("CHANNEL 1"))
                {
                    // With only channel 1 reported, everything after the label is that channel's
                    // value, and each matched label writes "N/A" into the channel 2 counterpart.
                    string temp_names = valLine.Substring(0, 23);
                    string temp_val1 = valLine.Substring(23, valLine.Length - 23);

                    string nameTemp = temp_names.Trim();
                    temp_val1 = temp_val1.Trim();

                    string name = nameTemp.Replace(",", "");
                    temp_val1 = temp_val1.Replace(",", "");
                    if (name == "Channel Status")
                    {
                        channelStatus_1 = temp_val1;
                        channelStatus_2 = "N/A";
                    }
                    if (name == "Channel Role")
                    {
                        channelRole_1 = temp_val1;
                        channelRole_2 = "N/A";
                    }
                    if (name == "2SD Role / 24hr Usage")
                    {
                        channelUsage_1 = temp_val1;
                        channelUsage_2 = "N/A";
                    }
                    if (name == "Receive Status")
                    {
                        recieveStatus_1 = temp_val1;
                        recieveStatus_2 = "N/A";
                    }
                    if (name == "Synch Config")
                    {
                        syncConfig_1 = temp_val1;
                        syncConfig_2 = "N/A";
                    }
                    if (name == "Synch Status")
                    {
                        syncStatus_1 = temp_val1;
                        syncStatus_2 = "N/A";
                    }
                    if (name == "Synch Accuracy")
                    {
                        syncAccuracy_1 = temp_val1;
                        syncAccuracy_2 = "N/A";
                    }
                    if (name == "Time Status")
                    {
                        timeStatus_1 = temp_val1;
                        timeStatus_2 = "N/A";
                    }
                    if (name == "High Lost Packet Count")
                    {
                        lostPacketCount_1 = temp_val1;
                        lostPacketCount_2 = "N/A";
                    }
                    if (name == "High Latency")
                    {
                        highLatency_1 = temp_val1;
                        highLatency_2 = "N/A";
                    }
                    if (name == "High Asymmetry")
                    {
                        highAsync_1 = temp_val1;
                        highAsync_2 = "N/A";
                    }
                    if (name == "Round-Trip Delay (ms)")
                    {
                        roundTripDelay_1 = temp_val1;
                        roundTripDelay_2 = "N/A";
                    }
                    if (name == "Transmit Delay (ms)")
                    {
                        transmitDelay_1 = temp_val1;
                        transmitDelay_2 = "N/A";
                    }
                    if (name == "Receive Delay (ms)")
                    {
                        recieveDelay_1 = temp_val1;
                        recieveDelay_2 = "N/A";
                    }
                    if (name == "Asymmetry (ms)")
                    {
                        asyncTime_1 = temp_val1;
                        asyncTime_2 = "N/A";
                    }
                    if (name == "Lost Packet Count 40s")
                    {
                        lostPacketCount40s_1 = temp_val1;
                        lostPacketCount40s_2 = "N/A";
                    }
                    if (name == "Lost Packet Count 24hr")
                    {
                        lostPacketCount24hr_1 = temp_val1;
                        lostPacketCount24hr_2 = "N/A";
                    }
                }
            }

        }

        /// <summary>
        /// Replaces whatever the Synchronization row set. Whichever of SetSync and the parse runs
        /// last decides the output.
        /// </summary>
        public void SetSync(string config, string status)
        {
            sync_Config = config;
            sync_Status = status;
        }

        /// <summary>
        /// The result always starts with a comma, so it can be appended directly to an existing CSV
        /// row. It has 43 values in a fixed order: 4 serial channel values, the sync config and
        /// status, 3 addresses, then 17 channel 1/channel 2 pairs. Any field that was never parsed
        /// contributes an empty value, so an unparsed instance yields 43 commas and nothing else.
        /// </summary>
        public string COM87L_ToString()
        {
            return "," + serialChannelConfig_1 + "," + serialChannelStatus_1 + ","
                + serialChannelConfig_2 + "," + serialChannelStatus_2 + ","
                + sync_Config + "," + sync_Status + "," + localAddress + ","
                + remoteAddress1 + "," + remoteAddress2 + ","
                + channelStatus_1 + "," + channelStatus_2 + ","
                + channelRole_1 + "," + channelRole_2 + ","
                + channelUsage_1 + "," + channelUsage_2 + ","
                + recieveStatus_1 + "," + recieveStatus_2 + ","
                + syncConfig_1 + "," + syncConfig_2 + ","
                + syncStatus_1 + "," + syncStatus_2 + ","
                + syncAccuracy_1 + "," + syncAccuracy_2 + ","
                + timeStatus_1 + "," + timeStatus_2 + ","
                + lostPacketCount_1 + "," + lostPacketCount_2 + ","
                + highLatency_1 + "," + highLatency_2 + ","
                + highAsync_1 + "," + highAsync_2 + ","
                + roundTripDelay_1 + "," + roundTripDelay_2 + ","
                + transmitDelay_1 + "," + transmitDelay_2 + ","
                + recieveDelay_1 + "," + recieveDelay_2 + ","
                + asyncTime_1 + "," + asyncTime_2 + ","
                + lostPacketCount40s_1 + "," + lostPacketCount40s_2 + ","
                + lostPacketCount24hr_1 + "," + lostPacketCount24hr_2;
        }
    }
}
