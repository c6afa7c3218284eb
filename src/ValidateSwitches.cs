/*
 * Holds per-port interface statistics and per-port PTP statistics for one switch, along with its
 * configured station, name and IP address. Callers first register a port with AddPortStats or
 * AddPTPStats, find its position with FindPortNumber or FindPTPPortNumber, and then pass that list
 * position, not the port number, to the Add and Get accessors. Each setter turns a numeric code
 * string into a readable label as it stores it, so the getters return labels. The two lists are
 * independent, so a port's index in one says nothing about its index in the other.
 */
using System.Collections.Generic;

namespace WaveAnalytics
{
    class ValidateSwitches
    {
        // Hanles port stats.
        private class PortStats
        {
            /// <summary>
            /// portNumber identifies the port. The string fields hold text already converted by
            /// their setters and stay empty until those setters run.
            /// </summary>
            private int portNumber = 0;
            private string portID = "";
            private string portMediaType = "";
            private string portState = "";
            private string portStatus = "";

            public void SetPortNumber(int portNumber)
            {
                this.portNumber = portNumber;
            }

            public int GetPortNumber()
            {
                return this.portNumber;
            }

            public void SetPortID(string portID)
            {
                this.portID = portID;
            }

            public string GetPortID()
            {
                return this.portID;
            }

            /// <summary>
            /// Known interface type codes become names; for example, "6" becomes "Ethernet" and
            /// "136" becomes the layer 3 virtual LAN label.
            /// </summary>
            public void SetPortMediaType(string portMediaType)
            {
                string tempMediaType = "";
                if (portMediaType.Equals("1"))
                {
                    tempMediaType = "Other";
                }
                else if (portMediaType.Equals("6"))
                {
                    tempMediaType = "Ethernet";
                }
                else if (portMediaType.Equals("8"))
                {
                    tempMediaType = "TokenBus";
                }
                else if (portMediaType.Equals("9"))
                {
                    tempMediaType = "TokenRing";
                }
                else if (portMediaType.Equals("24"))
                {
                    tempMediaType = "Software Loopback Plug";
                }
                else if (portMediaType.Equals("33"))
                {
                    tempMediaType = "RS232";
                }
                else if (portMediaType.Equals("48"))
                {
                    tempMediaType = "Modem";
                }
                else if (portMediaType.Equals("55"))
                {
                    tempMediaType = "100BaseVG";
                }
                else if (portMediaType.Equals("136"))
                {
                    tempMediaType = "Layer 3 Virtual LAN using IP";
                }
                // An empty tempMediaType means no code matched, so the raw code is stored instead.
                // The state and status setters store an empty string in that case instead.
                if (tempMediaType.Length > 0)
                {
                    this.portMediaType = tempMediaType;
                }
                else
                {
                    this.portMediaType = portMediaType;
                }
            }

            public string GetPortMediaType()
            {
                return this.portMediaType;
            }

            /// <summary>
            /// Codes "1" to "3" map to Enabled, Disabled and Testing; any other code stores an
            /// empty string.
            /// </summary>
            public void SetPortState(string portState)
            {
                string tempPortState = "";
                if (portState.Equals("1"))
                {
                    tempPortState = "Enabled";
                }
                else if (portState.Equals("2"))
                {
                    tempPortState = "Disabled";
                }
                else if (portState.Equals("3"))
                {
                    tempPortState = "Testing";
                }
                this.portState = tempPortState;
            }

            public string GetPortState()
            {
                return this.portState;
            }

            /// <summary>
            /// Codes "1" to "7" map to the seven labels below; any other code, including "0",
            /// stores an empty string.
            /// </summary>
            public void SetPortStatus(string portStatus)
            {
                string tempPortStatus = "";
                if (portStatus.Equals("1"))
                {
                    tempPortStatus = "Up";
                }
                else if (portStatus.Equals("2"))
                {
                    tempPortStatus = "Down";
                }
                else if (portStatus.Equals("3"))
                {
                    tempPortStatus = "Testing";
                }
                else if (portStatus.Equals("4"))
                {
                    tempPortStatus = "Unknown";
                }
                else if (portStatus.Equals("5"))
                {
                    tempPortStatus = "Dormant";
                }
                else if (portStatus.Equals("6"))
                {
                    tempPortStatus = "NotPresent";
                }
                else if (portStatus.Equals("7"))
                {
                    tempPortStatus = "LowerLayerDown";
                }
                this.portStatus = tempPortStatus;
            }

            public string GetPortStatus()
            {
                return this.portStatus;
            }

        }

        /// <summary>
        /// Per-port record kept in ptpStatistics. Unlike PortStats, its setters store "Invalid
        /// Entry" for any code they do not recognize.
        /// </summary>
        private class PTPStats
        {
            private int portNumber = 0;
            private string portState = "";
            private string portStatus = "";
            private string portHealth = "";

            public void SetPortNumber(int portNumber)
            {
                this.portNumber = portNumber;
            }

            public int GetPortNumber()
            {
                return this.portNumber;
            }

            /// <summary>
            /// Matching is exact string comparison, so " 6" or "06" fall through to the default.
            /// </summary>
            public void SetPortState(string portState)
            {
                string tempPortState;
                /*PortState: 1=initializing, 2=faulty, 3=disabled, 4=listening, 
                 *5=premaster, 6=master, 7=passive, 8=uncalibrated, 9=slave
                 */
                switch (portState)
                {
                    case "1":
                        {
                            tempPortState = "Initializing";
                            break;
                        }
                    case "2":
                        {
                            tempPortState = "Faulty";
                            break;
                        }
                    case "3":
                        {
                            tempPortState = "Disabled";
                            break;
                        }
                    case "4":
                        {
                            tempPortState = "Listening";
                            break;
                        }
                    case "5":
                        {
                            tempPortState = "Premaster";
                            break;
                        }
                    case "6":
                        {
                            tempPortState = "Master";
                            break;
                        }
                    case "7":
                        {
                            tempPortState = "Passive";
                            break;
                        }
                    case "8":
                        {
                            tempPortState = "Uncalibrated";
                            break;
                        }
                    case "9":
                        {
                            tempPortState = "Slave";
                            break;
                        }
                    default:
                        {
                            tempPortState = "Invalid Entry";
                            break;
                        }
                }
                this.portState = tempPortState;

            }

            public string GetPortState()
            {
                return this.portState;
            }

            /// <summary>
            /// Only "1" and "2" are recognized.
            /// </summary>
            public void SetPortStatus(string portStatus)
            {
                string tempPortStatus;
                /*PortStatus: 1=Enabled, 2=Disabled
                 */
                switch (portStatus)
                {
                    case "1":
                        {
                            tempPortStatus = "Enabled";
                            break;
                        }
                    case "2":
                        {
                            tempPortStatus = "Disabled";
                            break;
                        }
                    default:
                        {
                            tempPortStatus = "Invalid Entry";
                            break;
                        }
                }
                this.portStatus = tempPortStatus;
            }

            public string GetPortStatus()
            {
                return this.portStatus;
            }

            /// <summary>
            /// Only "1" and "2" are recognized; note that 1 here means faulty, not the healthy
            /// state.
            /// </summary>
            public void SetPortHealth(string portHealth)
            {
                string tempPortHealth;
                /*PortHealth: 1=faulty, 2=functional
                 */
                switch (portHealth)
                {
                    case "1":
                        {
                            tempPortHealth = "Faulty";
                            break;
                        }
                    case "2":
                        {
                            tempPortHealth = "Functional";
                            break;
                        }
                    default:
                        {
                            tempPortHealth = "Invalid Entry";
                            break;
                        }
                }
                this.portHealth = tempPortHealth;
            }

            public string GetPortHealth()
            {
                return this.portHealth;
            }
        }


        /// <summary>
        /// Entries are appended in the order AddPortStats is called and never removed, so an index
        /// stays valid once found.
        /// </summary>
        private List<PortStats> portStatistics = new List<PortStats>();
        /// <summary>
        /// Indexed independently of portStatistics.
        /// </summary>
        private List<PTPStats> ptpStatistics = new List<PTPStats>();
        private string configStationName = "";
        private string configDeviceName = "";
        private string configIPaddress = "";
        /// <summary>
        /// Empty until SetDeviceIP is called; the configured address stays in configIPaddress.
        /// </summary>
        private string deviceIPaddress = "";
        private string protocolType = "";

        public ValidateSwitches(string configStationName, string configDeviceName, 
                                     string configIPaddress, string protocolType)
        {
            this.configStationName = configStationName;
            this.configDeviceName = configDeviceName;
            this.configIPaddress = configIPaddress;
            this.protocolType = protocolType;
        }

        /// <summary>
        /// Linear search that returns the index of the first entry with this port number, or -1 if
        /// there is none. Passing -1 on to an accessor makes the list indexer throw
        /// ArgumentOutOfRangeException.
        /// </summary>
        public int FindPortNumber(int portNumber)
        {
            int index = -1;
            for (int i = 0; i < portStatistics.Count; i++)
            {
                if (portStatistics[i].GetPortNumber() == portNumber)
                {
                    index = i;
                    break;
                }
            }
            return index;
        }

        /// <summary>
        /// Same search over ptpStatistics; its result is meant only for the PTP accessors.
        /// </summary>
        public int FindPTPPortNumber(int portNumber)
        {
            int index = -1;
            for (int i = 0; i < ptpStatistics.Count; i++)
            {
                if (ptpStatistics[i].GetPortNumber() == portNumber)
                {
                    index = i;
                    break;
                }
            }
            return index;
        }

        /// <summary>
        /// index is a list position from FindPortNumber, not a port number.
        /// </summary>
        public void AddPortID(int index, string portID)
        {
            portStatistics[index].SetPortID(portID);
        }

        public string GetPortID(int index)
        {
            return portStatistics[index].GetPortID();
        }

        public void AddPortMedia(int index, string portMediaType)
        {
            portStatistics[index].SetPortMediaType(portMediaType);
        }

        public string GetPortMedia(int index)
        {
            return portStatistics[index].GetPortMediaType();
        }

        public void AddPortState(int index, string portState)
        {
            portStatistics[index].SetPortState(portState);
        }

        /// <summary>
        /// Uses the PTP list, so index must come from FindPTPPortNumber.
        /// </summary>
        public void AddPTPPortState(int index, string portState)
        {
            ptpStatistics[index].SetPortState(portState);
        }

        public string GetPortState(int index)
        {
            return portStatistics[index].GetPortState();
        }

        public string GetPTPState(int index)
        {
            return ptpStatistics[index].GetPortState();
        }

        public void AddPortStatus(int index, string portStatus)
        {
            portStatistics[index].SetPortStatus(portStatus);
        }

        public void AddPTPStatus(int index, string portStatus)
        {
            ptpStatistics[index].SetPortStatus(portStatus);
        }
        public string GetPortStatus(int index)
        {
            return portStatistics[index].GetPortStatus();
        }

        public string GetPTPStatus(int index)
        {
            return ptpStatistics[index].GetPortStatus();
        }

        public void AddPTPHealth(int index, string portHealth)
        {
            ptpStatistics[index].SetPortHealth(portHealth);
        }

        public string GetPTPHealth(int index)
        {
            return ptpStatistics[index].GetPortHealth();
        }

        /// <summary>
        /// No duplicate check: adding the same port number twice creates two entries, and the Find
        /// methods return only the first.
        /// </summary>
        public void AddPortStats(int portNumber)
        {
            PortStats tempPort = new PortStats();
            tempPort.SetPortNumber(portNumber);
            portStatistics.Add(tempPort);
        }

        public int GetPortNumber(int index)
        {
            return portStatistics[index].GetPortNumber();
        }

        /// <summary>
        /// The new entry keeps its empty defaults until the PTP setters run.
        /// </summary>
        public void AddPTPStats(int portNumber)
        {
            PTPStats tempPort = new PTPStats();
            tempPort.SetPortNumber(portNumber);
            ptpStatistics.Add(tempPort);
        }

        /// <summary>
        /// Number of registered ports, which is the exclusive upper bound for indexes into the
        /// interface accessors.
        /// </summary>
        public int GetPortCount()
        {
            return portStatistics.Count;
        }

        public int GetPTPCount()
        {
            return ptpStatistics.Count;
        }

        public void SetDeviceIP(string ipAddress)
        {
            deviceIPaddress = ipAddress;
        }

        public string GetStationName()
        {
            return configStationName;
        }

        public string GetDeviceName()
        {
            return configDeviceName;
        }

        public string GetConfigIP()
        {
            return configIPaddress;
        }

        public string GetDeviceIP()
        {
            return deviceIPaddress;
        }

        public string GetProtocolType()
        {
            return protocolType;
        }

    }
}
