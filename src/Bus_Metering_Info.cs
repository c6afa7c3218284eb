/*
 * Reads a bus metering reply into terminal rows of magnitude and angle, tagged with unit A or V
 * and with Primary or Secondary, and returns them as comma-joined strings. SEL487BParseMETCommand
 * walks the lines with three flags. A currents header starts current rows, a voltages header
 * switches to voltage rows, and an empty line ends the voltage section. Nodes are appended on
 * every call and read back in parse order by GetNodes_ToString.
 */
using System;
using System.Collections.Generic;


namespace WaveAnalytics
{
    class Bus_Metering_Info : SELParsers
    {
        List<Node> nodes = new List<Node>();
        /// <summary>
        /// One reading: terminal, magnitude and angle as trimmed text, plus the unit and the
        /// Primary or Secondary tag chosen by the parser.
        /// </summary>
        private class Node
        {
            string terminal = "";
            string phaseMagnitude = "";
            string phaseAngle = "";
            string unit = "";
            string status = "";

            public Node(string terminal, string phaseMagnitude, string phaseAngle, string unit, string status)
            {
                this.terminal = terminal;
                this.phaseMagnitude = phaseMagnitude;
                this.phaseAngle = phaseAngle;
                this.unit = unit;
                this.status = status;
            }

            public string Node_ToString()
            {
                return terminal + "," + phaseMagnitude + "," + phaseAngle + "," + unit + "," + status;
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

        public void SEL487BParseMETCommand(List<string> fullCommand)
        {
            // Set by any header containing PRIMARY and never cleared within a call, so once set,
            // every later row in the same call is tagged Primary.
            bool primary = false;

            // Set by either currents header, primary or secondary, so despite its name it does not
            // only mark secondary values.
            bool secondaryCurrents = false;
            bool secondaryVoltages = false;

            for (int x = 0; x < fullCommand.Count; x++)
            {
                List<string> line = SELDoubleSpaceParser(fullCommand[x]);

                // Headers are upper-cased before matching, so their case does not matter, unlike
                // the case-sensitive column-header checks below.
                if (fullCommand[x].ToUpper().Contains("PRIMARY CURRENTS") || fullCommand[x].ToUpper().Contains("SECONDARY CURRENTS"))
                {
                    if(fullCommand[x].ToUpper().Contains("PRIMARY"))
                    {
                        primary = true;
                    }
                    secondaryCurrents = true;
                }

                if (fullCommand[x].ToUpper().Contains("PRIMARY VOLTAGES") || fullCommand[x].ToUpper().Contains("SECONDARY VOLTAGES"))
                {
                    if (fullCommand[x].ToUpper().Contains("PRIMARY"))
                    {
                        primary = true;
                    }

                    // The current section is left only here; no empty line ends it. Lines between
                    // the current table and the voltages header are read as current rows whenever
                    // they split into at least three fields.
                    secondaryCurrents = false;
                    secondaryVoltages = true;
                }

                // Column header lines are skipped by their MAG(A) or ANG(DEG) text.
                if (secondaryCurrents && !secondaryVoltages && !fullCommand[x].Contains("MAG(A)") && !fullCommand[x].Contains("ANG(DEG)"))
                {
                    if (primary)
                    {
                        // Primary rows hold two readings side by side, in fields 0 to 2 and 3 to
                        // 5.
                        if(line.Count >= 3)
                        {
                            Node node = new Node(line[0].Trim(), line[1].Trim(), line[2].Trim(), "A", "Primary");
                            nodes.Add(node);
                        }
                        
                        if(line.Count >= 6)
                        {
                            Node node2 = new Node(line[3].Trim(), line[4].Trim(), line[5].Trim(), "A", "Primary");
                            nodes.Add(node2);
                        }

                    }
                    else
                    {
                        if (line.Count >= 3)
                        {
                            Node node = new Node(line[0].Trim(), line[1].Trim(), line[2].Trim(), "A", "Secondary");
                            nodes.Add(node);
                        }

                        // Secondary rows put the second reading in fields 4 to 6, passing over
                        // field 3. A line with four to six fields therefore gives only one
                        // reading.
                        if (line.Count >= 7)
                        {
                            Node node2 = new Node(line[4].Trim(), line[5].Trim(), line[6].Trim(), "A", "Secondary");
                            nodes.Add(node2);
                        }
                    }
                }

                if (!secondaryCurrents)
                {
                    if (secondaryVoltages)
                    {
                        // Voltage column headers are filtered with the same MAG(A) and ANG(DEG)
                        // texts used for currents.
                        if (!fullCommand[x].Contains("MAG(A)") && !fullCommand[x].Contains("ANG(DEG)"))
                        {
                            if (primary)
                            {
                                if (line.Count >= 3)
                                {
                                    Node node = new Node(line[0].Trim(), line[1].Trim(), line[2].Trim(), "V", "Primary");
                                    nodes.Add(node);
                                }

                                if (line.Count >= 6)
                                {
                                    Node node2 = new Node(line[3].Trim(), line[4].Trim(), line[5].Trim(), "V", "Primary");
                                    nodes.Add(node2);
                                }

                            }
                            else
                            {
                                if (line.Count >= 3)
                                {
                                    Node node = new Node(line[0].Trim(), line[1].Trim(), line[2].Trim(), "V", "Secondary");
                                    nodes.Add(node);
                                }

                                if (line.Count >= 7)
                                {
                                    Node node2 = new Node(line[4].Trim(), line[5].Trim(), line[6].Trim(), "V", "Secondary");
                                    nodes.Add(node2);
                                }
                            }
                        }

                        // Only the voltage section ends at an empty line; a later voltages header
                        // starts it again.
                        if (fullCommand[x].Length == 0)
                        {
                            secondaryVoltages = false;
                        }
                    }
                }
            }
        }
    }
}
