/*
 * Reads a comma-separated station configuration file and writes a commissioned-stations report.
 * ParseFile skips the header row and any row whose title column contains "SCHEDULER", and turns
 * every other row into a Node stamped with one shared run time. CreateOuputFile then writes a
 * header line plus one line per Node, so it has rows to write only after ParseFile has run.
 */
using System.Collections.Generic;
using System.IO;

namespace WaveAnalytics
{
    class Wavewin_Config_Parser
    {
        private class Node
        {
            private string station = "";
            private string status = "";
            private string entryNumber = "";
            private string portNumber = "";
            private string address = "";
            private string title = "";
            private string groupNumber = "";
            private string dateTime = "";

            public Node(string dateTime)
            {
                this.dateTime = dateTime;
            }

            public void SetStation(string name)
            {
                station = name;
            }

            public void SetTitle(string text)
            {
                title = text;
            }

            public void SetEntryNumber(string number)
            {
                entryNumber = number;
            }

            public void SetPortNumber(string number)
            {
                portNumber = number;
            }

            public void SetGroupNumber(string number)
            {
                groupNumber = number;
            }

            public void SetAddress(string text)
            {
                address = text;
            }

            /// <summary>
            /// Reduces the driver column to a flag: exactly "0" after trimming gives "N", and
            /// anything else, including an empty value, gives "Y".
            /// </summary>
            public void SetDriver(string driver)
            {
                driver = driver.Trim();
                if (driver.Equals("0"))
                {
                    status = "N";
                }
                else
                {
                    status = "Y";
                }
            }

            /// <summary>
            /// Field order matches the header written by CreateOuputFile, with entryNumber under
            /// STATION_NUMBER and groupNumber under GROUP_ID.
            /// </summary>
            public string Node_ToString()
            {
                return dateTime + "," + station + "," + status + "," + title + "," + entryNumber +
                        "," + portNumber + "," + address + "," + groupNumber;
            }

        }

        private string filename;
        /// <summary>
        /// Appended to by ParseFile and never cleared, so parsing twice repeats every row in the
        /// report.
        /// </summary>
        private List<Node> stationList = new List<Node>();

        public Wavewin_Config_Parser(string filename)
        {
            this.filename = filename;
        }

        public void ParseFile()
        {
            // Taken once, so every row from this run carries the same time stamp, formatted by the
            // current culture.
            string currentDate = System.DateTime.Now.ToString();
            string[] linesFromFile = File.ReadAllLines(filename);
            for (int i = 0; i < linesFromFile.Length; i++)
            {
                string[] commaSplit = linesFromFile[i].Split(',');
                // Row 0 is the header, and the && stops before its column 4 is read. Every other
                // row needs at least eight comma fields, because columns 0 to 7 are read, so a
                // blank or short line throws IndexOutOfRangeException. The "SCHEDULER" test is
                // case-sensitive, and column 2 is not used.
                if (i != 0 && !commaSplit[4].Contains("SCHEDULER"))
                {
                    Node node = new Node(currentDate);
                    // Trimming off white space
                    node.SetEntryNumber(commaSplit[0].Trim());
                    node.SetPortNumber(commaSplit[1].Trim());
                    node.SetAddress(commaSplit[3].Trim());
                    node.SetTitle(commaSplit[4].Trim());
                    node.SetStation(commaSplit[6].Trim());
                    node.SetDriver(commaSplit[5].Trim());
                    node.SetGroupNumber(commaSplit[7].Trim());
                    stationList.Add(node);
                }
            }
        }

        public void CreateOuputFile(string outputDir)
        {
            string[] nodesArr = new string[stationList.Count];
            // The report name is fixed, so each run replaces the previous report in outputDir.
            string outputFile = outputDir + "/DATA-DIODE-STATIONS-COMMISSIONED-REPORT.CSV";
            for (int i = 0; i < stationList.Count; i++)
            {
                nodesArr[i] = stationList[i].Node_ToString();
            }
            // WriteAllText creates or truncates the file before the rows are appended below the
            // header.
            File.WriteAllText(outputFile, "DATETIME,STATION,STATUS,TITLE,STATION_NUMBER,PORT_NUMBER,ADDRESS,GROUP_ID\n");
            File.AppendAllLines(outputFile, nodesArr);
        }
    }
}
