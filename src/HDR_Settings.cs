/*
 * Reads one XML settings file and writes its contents as CSV rows in three groups: general
 * settings, analogue and binary channel settings, and events. ParseHDRFile fills the three lists
 * by walking every element and sorting each leaf by its parent element's name; until it runs, the
 * Output methods write nothing. Each record's primary key joins substation, device and identifying
 * fields. The Output methods compare that key against a caller-supplied map of earlier values and
 * write only new or changed rows, each prefixed with CPU date, CPU time, substation and device.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.IO;

namespace WaveAnalytics
{
    class HDR_Settings
    {
        #region nested class
        /// <summary>
        /// One row of the general-settings output: function, setting name, value, unit and primary
        /// key.
        /// </summary>
        private class XMLSettings
        {
            private String functionName = "";
            private String settingName = "";
            private String settingValue = "";
            private String primaryKey = "";
            private String unit = "";

            public XMLSettings(String functionName, String settingName, String settingValue, String primaryKey, String unit)
            {
                this.functionName = functionName;
                this.settingName = settingName;
                this.settingValue = settingValue;
                this.primaryKey = primaryKey;
                this.unit = unit;
            }

            public String GetFunctionName()
            {
                return functionName;
            }

            public String GetSettingName()
            {
                return settingName;
            }

            public String GetSettingValue()
            {
                return settingValue;
            }

            public String GetUnit()
            {
                return unit;
            }

            public String GetPrimaryKey()
            {
                return primaryKey;
            }
        }

        /// <summary>
        /// One event attribute tied to a date-time and a channel number.
        /// </summary>
        private class Events
        {
            private int channelNumber;
            private String dateTime = "";
            private String settingName = "";
            private String settingValue = "";
            private String primaryKey = "";

            public Events(String dateTime, int channelNumber, String settingName, String settingValue, String primaryKey)
            {
                this.dateTime = dateTime;
                this.channelNumber = channelNumber;
                this.settingName = settingName;
                this.settingValue = settingValue;
                this.primaryKey = primaryKey;
            }

            public String GetDateTime()
            {
                return dateTime;
            }

            public int GetChannelNumber()
            {
                return channelNumber;
            }

            public String GetSettingName()
            {
                return settingName;
            }

            public String GetSettingValue()
            {
                return settingValue;
            }

            public String GetPrimaryKey()
            {
                return primaryKey;
            }
        }

        /// <summary>
        /// One attribute of an analogue or binary channel; functionName holds the parent element's
        /// name.
        /// </summary>
        private class ChannelSettings
        {
            private int channelNumber;
            private String settingName = "";
            private String settingValue = "";
            private String primaryKey = "";
            private String functionName = "";

            public ChannelSettings(int channelNumber, String settingName, String settingValue, String primaryKey, String functionName)
            {
                this.channelNumber = channelNumber;
                this.settingName = settingName;
                this.settingValue = settingValue;
                this.primaryKey = primaryKey;
                this.functionName = functionName;
            }

            public String GetFunctionName()
            {
                return functionName;
            }

            public int GetChannelNumber()
            {
                return channelNumber;
            }

            public String GetSettingName()
            {
                return settingName;
            }

            public String GetSettingValue()
            {
                return settingValue;
            }

            public String GetPrimaryKey()
            {
                return primaryKey;
            }
        }

        #endregion

        /// <summary>
        /// These four values start every output row and are part of every primary key.
        /// </summary>
        private String configSubstation = "";
        private String configDevice = "";
        private String cpuDate = "";
        private String cpuTime = "";
        private String filename = "";

        private List<XMLSettings> generalSettings = new List<XMLSettings>();
        private List<ChannelSettings> channelSettings = new List<ChannelSettings>();
        private List<Events> eventSettings = new List<Events>();

        /// <summary>
        /// filename is the XML file that ParseHDRFile reads; the Output methods take their own
        /// target file names.
        /// </summary>
        public HDR_Settings(String cpuDate, String cpuTime, String configSubstation, String configDevice, String filename)
        {
            this.cpuDate = cpuDate;
            this.cpuTime = cpuTime;
            this.configSubstation = configSubstation;
            this.configDevice = configDevice;
            this.filename = filename;
        }

        public int GetGeneralSettingsCount()
        {
            return generalSettings.Count;
        }

        public int GetChannelSettingsCount()
        {
            return channelSettings.Count;
        }

        public int GetEventSettingsCount()
        {
            return eventSettings.Count;
        }

        /// <summary>
        /// A setting is written unless settingsMem holds its primary key with exactly the trimmed
        /// current value. A stored "5" and a current " 5 " match, so that row is left out, while a
        /// key missing from settingsMem is always written. Fields are joined with commas and not
        /// quoted.
        /// </summary>
        public void OutputGeneralSettings(String filename, Boolean createFile, Dictionary<String, String> settingsMem)
        {
            String commonLine = cpuDate + "," + cpuTime + "," + configSubstation + "," + configDevice;
            String header = "CPU_DATE";
            header += ",CPU_TIME";
            header += ",SUBSTATION_NAME";
            header += ",DEVICE_NAME";
            header += ",FUNCTION_NAME";
            header += ",SETTING_NAME";
            header += ",SETTING_VALUE";
            header += ",SETTING_UNIT";

            List<String> lines = new List<string>();

            for (int x = 0; x < generalSettings.Count; x++)
            {
                if (settingsMem.ContainsKey(generalSettings[x].GetPrimaryKey()))
                {
                    String tempVal;
                    settingsMem.TryGetValue(generalSettings[x].GetPrimaryKey(), out tempVal);

                    if (tempVal != generalSettings[x].GetSettingValue().Trim())
                    {
                        String settingsLine = commonLine + "," + generalSettings[x].GetFunctionName() + "," + generalSettings[x].GetSettingName() + "," + generalSettings[x].GetSettingValue()
                            + "," + generalSettings[x].GetUnit();

                        lines.Add(settingsLine);
                    }
                }
                else
                {
                    String settingsLine = commonLine + "," + generalSettings[x].GetFunctionName() + "," + generalSettings[x].GetSettingName() + "," + generalSettings[x].GetSettingValue()
                            + "," + generalSettings[x].GetUnit();
                    lines.Add(settingsLine);
                }
            }

            // With createFile the file is overwritten with the header and then the rows; otherwise
            // the rows are appended without a header. When no row qualifies, the file is left
            // untouched in both cases, so no header-only file is ever created.
            if (createFile)
            {
                if (lines.Count > 0)
                {
                    System.IO.File.WriteAllText(filename, header + "\r\n");
                    System.IO.File.AppendAllLines(filename, lines);
                }
            }
            else
            {
                if (lines.Count > 0)
                {
                    System.IO.File.AppendAllLines(filename, lines);
                }
            }



        }

        /// <summary>
        /// Uses the same filtering against settingsMem as OutputGeneralSettings; each row adds the
        /// channel number and has no unit column.
        /// </summary>
        public void OutputChannelSettings(String filename, Boolean createFile, Dictionary<String, String> settingsMem)
        {
            String commonLine = cpuDate + "," + cpuTime + "," + configSubstation + "," + configDevice;
            String header = "CPU_DATE";
            header += ",CPU_TIME";
            header += ",SUBSTATION_NAME";
            header += ",DEVICE_NAME";
            header += ",FUNCTION_NAME";
            header += ",CHANNEL_NUMBER";
            header += ",SETTING_NAME";
            header += ",SETTING_VALUE";

            List<String> lines = new List<string>();

            for (int x = 0; x < channelSettings.Count; x++)
            {
                if (settingsMem.ContainsKey(channelSettings[x].GetPrimaryKey()))
                {
                    String tempVal;
                    settingsMem.TryGetValue(channelSettings[x].GetPrimaryKey(), out tempVal);
                    if (tempVal != channelSettings[x].GetSettingValue().Trim())
                    {
                        String settingsLine = commonLine + "," + channelSettings[x].GetFunctionName() + "," + channelSettings[x].GetChannelNumber().ToString()
                        + "," + channelSettings[x].GetSettingName() + "," + channelSettings[x].GetSettingValue();
                        lines.Add(settingsLine);
                    }
                }
                else
                {
                    String settingsLine = commonLine + "," + channelSettings[x].GetFunctionName() + "," + channelSettings[x].GetChannelNumber().ToString()
                    + "," + channelSettings[x].GetSettingName() + "," + channelSettings[x].GetSettingValue();
                    lines.Add(settingsLine);
                }
            }

            // The header is written only together with at least one row, and only when createFile
            // is true; later calls append.
            if (createFile)
            {
                if (lines.Count > 0)
                {
                    System.IO.File.WriteAllText(filename, header + "\r\n");
                    System.IO.File.AppendAllLines(filename, lines);
                }
            }
            else
            {
                if (lines.Count > 0)
                {
                    System.IO.File.AppendAllLines(filename, lines);
                }
            }

        }

        /// <summary>
        /// Uses the same filtering and file handling as the other Output methods; each row carries
        /// the event date-time and channel number.
        /// </summary>
        public void OutputEvents(String filename, Boolean createFile, Dictionary<String, String> settingsMem)
        {
            String commonLine = cpuDate + "," + cpuTime + "," + configSubstation + "," + configDevice;
            String header = "CPU_DATE";
            header += ",CPU_TIME";
            header += ",SUBSTATION_NAME";
            header += ",DEVICE_NAME";
            header += ",DATETIME";
            header += ",CHANNEL_NUMBER";
            header += ",SETTING_NAME";
            header += ",SETTING_VALUE";

            List<String> lines = new List<string>();

            for (int x = 0; x < eventSettings.Count; x++)
            {
                if (settingsMem.ContainsKey(eventSettings[x].GetPrimaryKey()))
                {
                    String tempVal;
                    settingsMem.TryGetValue(eventSettings[x].GetPrimaryKey(), out tempVal);
                    if (tempVal != eventSettings[x].GetSettingValue().Trim())
                    {
                        String settingsLine = commonLine + "," + eventSettings[x].GetDateTime() + "," +
                        eventSettings[x].GetChannelNumber().ToString() + "," + eventSettings[x].GetSettingName() + "," + eventSettings[x].GetSettingValue();
                        lines.Add(settingsLine);
                    }
                }
                else
                {
                    String settingsLine = commonLine + "," + eventSettings[x].GetDateTime() + "," +
                        eventSettings[x].GetChannelNumber().ToString() + "," + eventSettings[x].GetSettingName() + "," + eventSettings[x].GetSettingValue();
                    lines.Add(settingsLine);
                }

            }

            if (createFile)
            {
                if (lines.Count > 0)
                {
                    System.IO.File.WriteAllText(filename, header + "\r\n");
                    System.IO.File.AppendAllLines(filename, lines);
                }
            }
            else
            {
                if (lines.Count > 0)
                {
                    System.IO.File.AppendAllLines(filename, lines);
                }
            }



        }



        public void ParseHDRFile()
        {
            XmlDocument xmlDoc = new XmlDocument();
            // With XmlResolver set to null, external resources such as DTDs are not fetched during
            // Load.
            xmlDoc.XmlResolver = null;
            xmlDoc.Load(filename);

            XmlNode allSettingsRoot = xmlDoc.DocumentElement.FirstChild;

            // Visits each child of the root element in turn; the loop body runs before the null
            // test, so the root must have at least one child node.
            do
            {
                TraverseChildNodes(allSettingsRoot);
                allSettingsRoot = allSettingsRoot.NextSibling;
            }
            while (allSettingsRoot != null);

        }

        /// <summary>
        /// Recurses depth-first down to nodes without children. Only those leaves that have
        /// attributes produce records, and the parent element's name decides which list they go to.
        /// </summary>
        private void TraverseChildNodes(XmlNode currNode)
        {
            //used to store channel number for the channel node
            int channelNo = -1;

            if (!currNode.HasChildNodes)
            {
                if (currNode.Attributes.Count > 0)
                {
                    bool canAdd = false;
                    String functionName = "";
                    String settingName = "";
                    String settingValue = "";
                    String unit = "";
                    String dateTime = "";

                    // Attributes are read in document order, so channelno, and for events also
                    // datetime, must come before the attributes they qualify. Attributes seen
                    // while channelNo is still -1 are skipped.
                    for (int x = 0; x < currNode.Attributes.Count; x++)
                    {
                        String attributeName = currNode.Attributes[x].Name;
                        // Commas become spaces so that names and values cannot add columns to the
                        // comma-joined output rows.
                        attributeName = attributeName.Replace(",", " ");

                        String val = currNode.Attributes[x].Value;
                        val = val.Replace(",", " ");

                        if (currNode.ParentNode.Name == "analoguechannels" || currNode.ParentNode.Name == "binarychannels")
                        {

                            if (attributeName == "channelno")
                            {
                                int channelNumber = 0;
                                // A channelno that is not an integer leaves channelNo at -1, so
                                // the element's remaining attributes are ignored.
                                if (int.TryParse(val, out channelNumber))
                                {
                                    channelNo = channelNumber;
                                }
                            }
                            else if (channelNo != -1)
                            {
                                // The key is substation, device, parent name, channel number and
                                // attribute name, joined with no separator.
                                String primaryKey = configSubstation + configDevice + currNode.ParentNode.Name + channelNo.ToString() + attributeName;
                                channelSettings.Add(new ChannelSettings(channelNo, attributeName, val, primaryKey, currNode.ParentNode.Name));
                            }
                        }
                        else if (currNode.ParentNode.Name == "events")
                        {
                            if (attributeName == "channelno")
                            {
                                int channelNumber = 0;
                                if (int.TryParse(val, out channelNumber))
                                {
                                    channelNo = channelNumber;
                                }
                            }
                            else if (attributeName == "datetime")
                            {
                                val = val.Replace(",", " ");
                                dateTime = val;
                            }
                            else if (channelNo != -1 && dateTime.Length > 0)
                            {
                                // The event key uses the date-time in place of the parent name, so
                                // the same attribute on the same channel at another time is a
                                // separate record.
                                String primaryKey = configSubstation + configDevice + dateTime + channelNo.ToString() + attributeName;

                                eventSettings.Add(new Events(dateTime, channelNo, attributeName, val, primaryKey));
                            }

                        }
                        else if (currNode.ParentNode.Name == "function")
                        {
                            canAdd = true;
                            // Under a function element, the value of the parent's first attribute
                            // is the function name; the name, value and unit attributes of this
                            // leaf fill one row.
                            functionName = currNode.ParentNode.Attributes[0].Value;

                            if (attributeName == "unit")
                            {
                                unit = val;
                            }
                            else if (attributeName == "name")
                            {
                                settingName = val;
                            }
                            else if (attributeName == "value")
                            {
                                settingValue = val;
                            }


                        }
                        else
                        {
                            // For any other parent element, its element name is the function name
                            // and the unit is "-".
                            canAdd = true;
                            functionName = currNode.ParentNode.Name;

                            if (attributeName == "name")
                            {
                                settingName = val;
                            }
                            else if (attributeName == "value")
                            {
                                settingValue = val;
                            }

                            unit = "-";
                        }

                    }

                    // At most one general row is added per leaf, after all of its attributes have
                    // been read. Function "LANGUAGE:1" is left out, and an empty unit becomes "-".
                    // The setting name or value stays empty if the element lacks that attribute.
                    if (canAdd && functionName != "LANGUAGE:1")
                    {
                        functionName = functionName.Replace(",", " ");

                        if (unit.Length == 0)
                        {
                            unit = "-";
                        }

                        // The general key joins substation, device, function name and setting name
                        // with no separator; the Output methods look it up in settingsMem.
                        String primaryKey = configSubstation + configDevice + functionName + settingName;

                        generalSettings.Add(new XMLSettings(functionName, settingName, settingValue, primaryKey, unit));

                    }



                }
            }
            else
            {
                for (int x = 0; x < currNode.ChildNodes.Count; x++)
                {
                    // Inner elements contribute nothing themselves; only their descendants are
                    // examined.
                    TraverseChildNodes(currNode.ChildNodes[x]);
                }
            }
        }
    }
}
