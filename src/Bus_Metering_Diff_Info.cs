/*
 * Collects the zone rows of a bus differential metering reply, each with its operate and restraint
 * current text, and returns them as comma-joined strings. SEL487BParseMETDIFCommand appends to
 * nodes on every call, and GetNodes_ToString reads them back in parse order.
 */
using System;
using System.Collections.Generic;


namespace WaveAnalytics
{
    class Bus_Metering_Diff_Info : SELParsers
    {
        List<Node> nodes = new List<Node>();
        /// <summary>
        /// One table row kept as three trimmed strings; Node_ToString joins them as zone, operate,
        /// restraint.
        /// </summary>
        private class Node
        {
            string zone = "";
            string operateCurrents = "";
            string restraintCurrents = "";

            public Node(string zone, string operateCurrents, string restraintCurrents)
            {
                this.zone = zone;
                this.operateCurrents = operateCurrents;
                this.restraintCurrents = restraintCurrents;
            }

            public string Node_ToString()
            {
                return zone + "," + operateCurrents + "," + restraintCurrents;
            }
        }

        public string[] GetNodes_ToString()
        {
            string[] result = new string[nodes.Count];

            for (int x = 0; x < nodes.Count; x++)
            {
                result[x] = nodes[x].Node_ToString();
            }

            return result;
        }

        /// <summary>
        /// The section opens on the line naming both Operate Currents and Restraint Currents and
        /// closes at the first empty line. That opening line is itself excluded because it contains
        /// Operate, and lines with (Per or ZONE are excluded too. A row is kept only if it splits
        /// into exactly three fields.
        /// </summary>
        public void SEL487BParseMETDIFCommand(List<string> fullCommand)
        {
            bool parseData = false;

            for (int x = 0; x < fullCommand.Count; x++)
            {
                List<string> line = SELDoubleSpaceParser(fullCommand[x]);

                if (fullCommand[x].Contains("Operate Currents") && fullCommand[x].Contains("Restraint Currents"))
                {
                    parseData = true;
                }

                if (parseData)
                {
                    if (!fullCommand[x].Contains("(Per") && !fullCommand[x].Contains("ZONE") && !fullCommand[x].Contains("Operate") && line.Count == 3)
                    {
                        Node node = new Node(line[0].Trim(), line[1].Trim(), line[2].Trim());
                        nodes.Add(node);
                    }

                    if (fullCommand[x].Length == 0)
                    {
                        parseData = false;
                    }
                }

            }
        }
    }
}
