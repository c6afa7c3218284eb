/*
 * Collects target name and value pairs from a multi-line command listing into Node records that
 * share a category. SEL400ParseTARCommands reads alternate non-empty lines as name rows and value
 * rows, pairs them by position, and keeps each name only once across all calls through the
 * uniqueNodes set. The getters then expose the stored nodes by list index.
 */
using System;
using System.Collections.Generic;

namespace WaveAnalytics
{
    class Targets : SELParsers
    {
        /// <summary>
        /// Holds one pair. GetTargetValue and ToString strip commas from the stored fields in
        /// place, so later reads see the stripped text.
        /// </summary>
        private class Node
        {
            private string target = "";
            private string targetValue = "";
            private string category = "";
            private string unit = "";

            public Node(string target, string targetValue, string category, string unit)
            {
                this.target = target;
                this.targetValue = targetValue;
                this.category = category;
                this.unit = unit;
            }

            public string GetTarget()
            {
                return target;
            }

            public string GetTargetValue()
            {
                targetValue = targetValue.Replace(",", string.Empty);
                return targetValue;
            }

            /// <summary>
            /// Row order is target, value, unit, category, which differs from the constructor's
            /// order.
            /// </summary>
            public string ToString()
            {
                target = target.Replace(",", string.Empty);
                targetValue = targetValue.Replace(",", string.Empty);
                category = category.Replace(",", string.Empty);
                unit = unit.Replace(",", string.Empty);
                return target + "," + targetValue + "," + unit + "," + category;
            }
        }

        private List<Node> nodes = new List<Node>();
        /// <summary>
        /// Names already turned into nodes. The set lives as long as the object, so a name seen in
        /// an earlier call is skipped in later ones.
        /// </summary>
        private HashSet<string> uniqueNodes = new HashSet<string>();

        public string GetToString(int index)
        {
            return nodes[index].ToString();
        }

        public int GetSize()
        {
            return nodes.Count;
        }

        public string GetTarget(int index)
        {
            return nodes[index].GetTarget();
        }
        public string GetTargetValue(int index)
        {
            return nodes[index].GetTargetValue();
        }
        public void SEL400ParseTARCommands(List<string> fullCommand)
        {
            int index = 0;
            // Parsing the Full Command
            List<string> target = new List<string>();
            // getting the category - which is everything after the lasy space
            string tempTar = fullCommand[0];
            // The category is the text after the first line's last space. A first line with no
            // space makes LastIndexOf return -1, and Substring throws.
            string category = tempTar.Substring(tempTar.LastIndexOf(' '));
            category = category.Trim();
            // index counts only non-empty lines, so blank lines do not change which lines are
            // names and which are values. Names ["A","*","B"] followed by values ["5","0","7"]
            // give nodes A=5 and B=7.
            for (int i = 1; i < fullCommand.Count; i++)
            {
                // remove empty entries.
                if (fullCommand[i].Length > 0)                                       
                {
                    // last string in list is the device name - no longer need it.
                    List<string> SingleSpace = SELSingleSpaceParser(fullCommand[i]);
                    // even index list is target
                    if (index % 2 == 0)                                             
                    {
                        target.AddRange(SingleSpace);
                    }
                    // odd indexed list is the target values - adding nodes
                    else
                    {
                        // Values are matched to names by position, so a value row longer than the
                        // names gathered since the last clear makes target[x] throw. Because of
                        // the && order, "*" and "0" are never added to uniqueNodes.
                        for (int x = 0; x < SingleSpace.Count; x++)                 
                        {
                            // Skipping over a target node if the node = '*' or '0' 
                            // or if its already in the list
                            if (!target[x].Equals("*")
                               && !target[x].Equals("0")
                               && uniqueNodes.Add(target[x]))                                     
                                nodes.Add(new Node(target[x],SingleSpace[x],category, "INTEGER"));
                        }
                        // Clearing here lets the next name row start its pairing at position 0.
                        target.Clear();
                    }
                    index++;
                }
            }
        }
    }
}
