using System;
using System.Collections.Generic;
using System.Linq;

namespace WaveAnalytics
{
    //Class that stores feeder metering
    class Feeder_Metering_Maximums : SELParsers
    {
        //We will store 1 event for all 3 readings because it makes more sense. 
        //The average will store the node at 0, the max current the node at 1 and the max power the node at 2
        private List<Node> nodes = new List<Node>();

        //Displays the node as a string from some queried index
        public string GetNode_ToString(int index)
        {
            // The index is not range checked. Anything outside 0 to GetSize() - 1 throws
            // ArgumentOutOfRangeException from the list.
            return nodes[index].Node_ToString();
        }
        //Gets how many events are available
        public int GetSize()
        {
            return nodes.Count;
        }
        //Gets the maximum value
        public string GetMaxValue(int index)
        {
            return nodes[index].GetMaxValue();
        }
        //Gets the minimum value
        public string GetMinValue(int index)
        {
            return nodes[index].GetMinValue();
        }
        //Gets the phase of the event
        public string GetPhase(int index)
        {
            return nodes[index].GetPhase();
        }

        //Private class that stores an indivdual event
        private class Node
        {
            //Store the phase of the event
            private string phase = "";

            //Storing the maximum value
            private string maxValue = "";
            //Storing the time of the maximum
            private string maxDateTime="";
            //Storing the minimum value
            private string minValue = "";
            //Storing the time of the minimum
            private string minDateTime="";
            
            //Constructor 
            public Node(string phase, string max, string maxDT, string min, string minDT)
            {
                this.phase = phase;
                this.maxValue = max;
                this.maxDateTime = maxDT;
                this.minValue = min;
                this.minDateTime = minDT;

            }
            //Prints the node as a string
            public string Node_ToString()
            {
                // The output order is phase, minimum, minimum time, maximum, maximum time, which
                // is not the order the constructor takes.
                return phase + "," + minValue + "," + minDateTime + "," + maxValue + "," + maxDateTime;
            }
            //Retrieves the phase of the node
            public string GetPhase()
            {
                return phase;
            }
            //Retrieves the maximum value
            public string GetMaxValue()
            {
                return maxValue;
            }
            //Retrieves the minimum value
            public string GetMinValue()
            {
                return minValue;
            }
        }

        //Parses the SEL-400 and SEL-351 Metering Maximums command
        public void Parse400and351METMCommand(List<string> fullCommand)
        {
            bool isRelevantData = false;
            int numEventLine = -1;
            int lineNum = 0;
            foreach (string line in fullCommand)
            {
                // A line naming MAX, DATE, TIME and MIN in any case marks the table header. Data
                // rows start on the line after it, and any later header restarts the table from
                // the line after that header.
                if (line.ToUpper().Contains("MAX") && line.ToUpper().Contains("DATE") && line.ToUpper().Contains("TIME") && line.ToUpper().Contains("MIN")) { isRelevantData = true; numEventLine = lineNum + 1; }
                if (isRelevantData)
                {
                    // This skips the header line itself, since numEventLine points one past it.
                    if (lineNum >= numEventLine)
                    {
                        List<string> splitString = SELSingleSpaceParser(line);
                        // A row of seven or more tokens holds both a maximum and a minimum. When
                        // token 1 is numeric the phase is one token, and the row reads phase, max,
                        // date, time, min, date, time. Otherwise the phase label spans two tokens
                        // and every later field moves right by one.
                        if (splitString.Count >= 7)
                        {
                            double val;
                            // val is thrown away, because TryParse serves only as a numeric test
                            // on the value columns.
                            if (double.TryParse(splitString[1], out val))
                            {
                                if (double.TryParse(splitString[4], out val))
                                {
                                    nodes.Add(new Node(splitString[0], splitString[1], splitString[2] + " " + splitString[3], splitString[4], splitString[5] + " " + splitString[6]));
                                }
                            }
                            else
                            {
                                bool one = double.TryParse(splitString[2], out val); bool two = double.TryParse(splitString[5], out val);
                                if (one && two)
                                {
                                    nodes.Add(new Node(splitString[0] + " " + splitString[1], splitString[2], splitString[3] + " " + splitString[4], splitString[5], splitString[6] + " " + splitString[7]));
                                }
                            }
                        }
                        else if (splitString.Count >= 4)
                        {
                            double val;
                            if (double.TryParse(splitString[1], out val))
                            {
                                nodes.Add(new Node(splitString[0], splitString[1], splitString[2] + " " + splitString[3], "-", "-"));
                            }
                            else if (double.TryParse(splitString[2], out val))
                            {
                                nodes.Add(new Node(splitString[0] + " " + splitString[1], splitString[2], splitString[3] + " " + splitString[4], "-", "-"));
                            }
                        }
                    }

                    // This test runs after the row parse, so the line that closes the block is
                    // still put through the row checks first.
                    if (line.ToUpper().Contains("LAST") && line.ToUpper().Contains("RESET")) { isRelevantData = false; }
                }
                lineNum++;
            }
        }
    }
}
