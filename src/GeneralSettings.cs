/*
 * Turns the captured text output of several commands into a flat list of name/value settings, each
 * with a category and a unit. Each parse method walks its lines and decides which lines are
 * category headers, which hold one or more "name:=value" pairs and which continue the previous
 * value. The pairs go through AddGeneralSetting, which keeps only the first node for each setting
 * name. The PMV01 reader is the exception and adds its node directly. The lastNode field connects
 * the two steps: AddGeneralSetting points it at the node it just created, or at null, and later
 * continuation lines are appended to that node.
 */
using System;
using System.Collections.Generic;
using System.Linq;


namespace WaveAnalytics
{
    /// <summary>
    /// State is shared by every parse call on one instance: nodes and uniqueNodes keep growing, so
    /// a setting name stored by an earlier call is ignored in later calls, and lastNode carries
    /// over from one call to the next.
    /// </summary>
    class GeneralSettings : SELParsers
    {
        /// <summary>
        /// Settings in the order they were first stored; the index passed to the getters below
        /// refers to this list.
        /// </summary>
        List<Node> nodes = new List<Node>();
        /// <summary>
        /// Receives one message for each line whose parsing threw; the loops that catch exceptions
        /// log the message and go on with the next line.
        /// </summary>
        List<String> errorLog = new List<string>();
        /// <summary>
        /// Setting names already stored; AddGeneralSetting treats a false result from HashSet.Add
        /// as a repeat, whatever the category.
        /// </summary>
        HashSet<string> uniqueNodes = new HashSet<string>();
        /// <summary>
        /// Node that continuation lines extend; it is null after a pair was rejected, so the ?.
        /// calls drop any text that follows such a pair.
        /// </summary>
        Node lastNode = null;

        #region nested class
        /// <summary>
        /// One setting: name (wordbit), value, category and unit, all kept as strings.
        /// </summary>
        private class Node
        {
            private string wordbit = "";
            private string wordbitValue = "";
            private string category = "";    
            private string unit = "";       

            public Node(string wordbit, string wordbitValue, string category, string unit)
            {
                this.wordbit = wordbit;
                this.wordbitValue = wordbitValue;
                this.category = category;
                this.unit = unit;
            }

            /// <summary>
            /// Joins continuation text with one space, e.g. value "A" extended with "B" becomes "A
            /// B".
            /// </summary>
            public void ExtendValue(string more)
            {
                this.wordbitValue = this.wordbitValue + " " + more;
            }

            public string GetWordbit()
            {
                return this.wordbit;
            }

            /// <summary>
            /// Removes commas from the stored value itself, not only from the returned text, so
            /// later reads and ToString see the stripped value.
            /// </summary>
            public string GetWordbitValue()
            {
                this.wordbitValue = this.wordbitValue.Replace(",", String.Empty);
                return this.wordbitValue;
            }

            /// <summary>
            /// Declared without override, so it hides object.ToString and runs only through a
            /// Node-typed reference, as in GetToString. Commas are removed from every field in
            /// place, so the joined result always has exactly four comma-separated fields, in the
            /// order name, value, unit, category.
            /// </summary>
            public string ToString()
            {
               

                this.wordbit = this.wordbit.Replace(",", String.Empty);
                this.wordbitValue = this.wordbitValue.Replace(",", String.Empty);
                this.category = this.category.Replace(",", String.Empty);
                this.unit = this.unit.Replace(",", String.Empty);

                return wordbit + "," + wordbitValue + "," + unit + "," + category;
            }   
        }
        #endregion

        /// <summary>
        /// Valid indexes for the three getters below run from 0 to GetSize()-1; anything else makes
        /// the list throw ArgumentOutOfRangeException.
        /// </summary>
        public int GetSize()
        {
            return this.nodes.Count;
        }

        public string GetWordbit(int index)
        {
            return this.nodes[index].GetWordbit();
        }

        public string GetWordbitValue(int index)
        {
            return this.nodes[index].GetWordbitValue();
        }

        /// <summary>
        /// Returns the row form of one node; because Node.ToString rewrites its fields, this call
        /// also strips commas from that node's stored name, category and unit.
        /// </summary>
        public string GetToString(int index)
        {
            return this.nodes[index].ToString();
        }

        /// <summary>
        /// Reads command output where pairs are written as "NAME = value" or "NAME=value". The
        /// first line, and any line containing the text RID or TID, is skipped. Each '=' is
        /// rewritten to ":=" before the text reaches AddGeneralSetting. After a line with '=',
        /// every non-blank line without '=' is appended to the last node until a blank line clears
        /// otherLine.
        /// </summary>
        public void SEL300ParseSHOCommand(List<string> fullCommand)
        {
            String category = "";
            int cnt = 0;
            // True while inside a block of settings; it keeps plain lines from being read as
            // category headers and makes them continuation text instead.
            bool otherLine = false;
            foreach (String eachLine in fullCommand)
            {
                try
                {
                    if (cnt > 0 && !eachLine.Contains("RID") && !eachLine.Contains("TID"))
                    {
                        // A blank line ends the block, so the next plain line can become the
                        // category.
                        if (eachLine.Length == 0)
                        {
                            otherLine = false;
                        }

                        // Category header: a non-blank line with no '=', outside a block, that is
                        // not the paging prompt.
                        if (!eachLine.Contains('=') && eachLine.Length > 0 && !eachLine.Contains("Press RETURN to continue") && !otherLine)
                        {
                            category = eachLine.Trim();
                            // If the trimmed header ends with ':', its last two characters are cut
                            // off. A line of only spaces trims to empty, the index throws, and the
                            // catch below logs it.
                            if (category[category.Length - 1] == ':')
                            {
                                category = category.Substring(0, category.Length - 2);
                            }
                        }

                        if (eachLine.Contains('='))
                        {
                            int numequals = eachLine.Count(x => x == '=');
                            // A single '=' gets a ':' inserted before it, e.g. "CTR = 120" becomes
                            // "CTR := 120", which AddGeneralSetting splits and trims into CTR and
                            // 120.
                            if (numequals == 1)
                            {
                                String modifiedLine = "";
                                bool colonAdded = false;

                                for (int x = 0; x < eachLine.Length; x++)
                                {
                                    if (eachLine[x] == '=' && !colonAdded)
                                    {
                                        modifiedLine += ":";
                                        colonAdded = true;
                                    }
                                    modifiedLine += eachLine[x];
                                }
                                AddGeneralSetting(modifiedLine, category, "");
                            }

                            // Several '=': each one gets a ':' before it, then the spaces around
                            // each ":=" are squeezed out so every pair becomes one token.
                            if (numequals > 1)
                            {
                                String temp1 = "";
                                for (int x = 0; x < eachLine.Length; x++)
                                {
                                    if (eachLine[x] == '=') { temp1 += ":"; }
                                    temp1 += eachLine[x];
                                }

                                // Take care of cases like "TAPLO = 20 TAPHI:=20"
                                for (int x = 0; x < temp1.Length; x++)
                                {
                                    // The forward loop deletes spaces after the '=', checking the
                                    // same index again after each removal; the backward loop
                                    // deletes spaces before the ':'. For example, "TAPLO := 20
                                    // TAPHI:=20" becomes "TAPLO:=20 TAPHI:=20".
                                    if (temp1[x] == '=')
                                    {
                                        for (int y = x; y < temp1.Length; y++)
                                        {
                                            if (temp1[y] != ' ' && temp1[y] != '=' && temp1[y] != ':')
                                            {
                                                break;
                                            }
                                            if (temp1[y] == ' ')
                                            {
                                                temp1 = temp1.Remove(y--, 1);
                                            }
                                        }

                                        for (int y = x; y > 0; y--)
                                        {
                                            if (temp1[y] != ' ' && temp1[y] != '=' && temp1[y] != ':')
                                            {
                                                break;
                                            }
                                            if (temp1[y] == ' ')
                                            {
                                                temp1 = temp1.Remove(y, 1);
                                            }
                                        }

                                    }
                                }

                                // Columns are separated by runs of two spaces; a single space
                                // stays inside a column, so one column can still hold several
                                // pairs.
                                String[] splitLine = (temp1.Replace("  ", ",")).Split(',');
                                foreach (String column in splitLine)
                                {
                                    String colNoSpace = column.Replace(" ", "");
                                    // Columns with at most one non-space character are skipped.
                                    if (colNoSpace.Length > 1)
                                    {
                                        numequals = CountOccurences(colNoSpace, ":=");

                                        // A column that holds several pairs is split on single
                                        // spaces and rebuilt. A token without ":=" is joined to
                                        // the current text only while that text has no ":=".
                                        // Traced for "TAPLO:=20 TAPHI:=20": the tokens "TAPLO:=20"
                                        // and "TAPHI:=20" are each stored as a separate setting.
                                        if (numequals > 1)
                                        {
                                            String[] moreSplits = column.Split(' ');
                                            List<String> mergedSplits = new List<String>();
                                            String current = "";
                                            int cntr = 0;
                                            for (int y = 0; y < moreSplits.Length; y++)
                                            {
                                                if (moreSplits[y].Replace(" ", "").Length > 0 || y == moreSplits.Length - 1)
                                                {
                                                    if (cntr == 0)
                                                    {
                                                        current = moreSplits[y];
                                                    }
                                                    else
                                                    {
                                                        if (!current.Contains(":=")) { current = current + " " + moreSplits[y]; }
                                                        if (current.Contains(":=") || y == moreSplits.Length - 1)
                                                        {
                                                            mergedSplits.Add(current);
                                                            current = moreSplits[y];

                                                            if (current.Contains(":=") && y == moreSplits.Length - 1)
                                                            {
                                                                mergedSplits.Add(current);
                                                                current = "";
                                                            }
                                                        }
                                                    }
                                                    cntr++;
                                                }
                                            }

                                            foreach (String col in mergedSplits)
                                            {
                                                AddGeneralSetting(col, category, "");
                                            }
                                            // Goes on to the next column; the merged pairs have
                                            // already replaced this one.
                                            continue;
                                        }
                                        else
                                        {
                                            AddGeneralSetting(column, category, "");
                                        }
                                    }
                                }


                            }
                            // Any line with '=' opens a block, so the plain lines after it count
                            // as continuation text.
                            otherLine = true;

                        }

                        if (!eachLine.Contains('='))
                        {
                            if (otherLine)
                            {
                                String modifiedLine = eachLine.Trim();
                                // Appended to whichever node AddGeneralSetting created last; if
                                // the last pair was a duplicate or had an empty side, lastNode is
                                // null and the text is dropped.
                                lastNode?.ExtendValue(modifiedLine);
                                otherLine = true;
                            }
                        }
                    }
                    // cnt is used only to skip the first line, which is never parsed.
                    cnt++;

                }
                catch (Exception ex)
                {
                    // A line that throws is logged and parsing goes on with the next line; cnt is
                    // not advanced for the failed line.
                    String error = "Exception encountered while attempting to parse SHO command: " + ex.Message;
                    errorLog.Add(error);
                }

            }
        }




        /// <summary>
        /// Reads command output whose pairs already use ":=". Headers are lines with no ":=", ':'
        /// or '(' that are not inside a continuation. A value line ending in a backslash makes the
        /// following lines without ":=" extend the last node. Each of those lines must also end in
        /// a backslash to keep the chain going.
        /// </summary>
        public void SEL400ParseSHOCommand(List<string> fullCommand)
        {
            String category = "";
            int cnt = 0;
            bool twoSubStr = false;
            foreach (String eachLine in fullCommand)
            {
                try
                {
                    if (cnt > 0)
                    {


                        // Without the twoSubStr test, a wrapped value line would be taken as a new
                        // category.
                        if (eachLine.Length > 0 && !eachLine.Contains(":=") && !eachLine.Contains("Press RETURN to continue") && !eachLine.Contains("(") && !eachLine.Contains(":") && !twoSubStr)
                        {
                            category = eachLine.Trim();
                        }

                        if (eachLine.Length > 0 && eachLine.Contains(":="))
                        {

                            int numeq = CountOccurences(eachLine, ":=");

                            // A single pair needs no rewriting; AddGeneralSetting splits it at
                            // ":=" and trims both sides.
                            if (numeq == 1)
                            {
                                AddGeneralSetting(eachLine, category, "");
                            }

                            else if (numeq > 1)
                            {
                                // Spaces around '=' are squeezed out the same way as in
                                // SEL300ParseSHOCommand.
                                String temp1 = eachLine;

                                // Take care of cases like "TAPLO = 20 TAPHI:=20"
                                for (int x = 0; x < temp1.Length; x++)
                                {
                                    if (temp1[x] == '=')
                                    {
                                        for (int y = x; y < temp1.Length; y++)
                                        {
                                            if (temp1[y] != ' ' && temp1[y] != '=' && temp1[y] != ':')
                                            {
                                                break;
                                            }
                                            if (temp1[y] == ' ')
                                            {
                                                temp1 = temp1.Remove(y--, 1);
                                            }
                                        }

                                        for (int y = x; y > 0; y--)
                                        {
                                            if (temp1[y] != ' ' && temp1[y] != '=' && temp1[y] != ':')
                                            {
                                                break;
                                            }
                                            if (temp1[y] == ' ')
                                            {
                                                temp1 = temp1.Remove(y, 1);
                                            }
                                        }

                                    }
                                }

                                // Commas become '|' so that they survive the comma-based split
                                // below and the comma stripping done by Node.
                                temp1 = temp1.Replace(",", "|");
                                // Only double spaces separate pairs here, with no further
                                // single-space split, so "A:=1 B:=2" reaches AddGeneralSetting as
                                // one column and is stored as name A with value "1 B:=2".
                                String[] splitLine = (temp1.Replace("  ", ",")).Split(',');



                                foreach (String spltLine in splitLine)
                                {
                                    if (spltLine.Replace(" ", "").Length > 1)
                                    {
                                        // Double quotes are removed from each piece before it is
                                        // stored.
                                        String modLine = spltLine.Replace("\"", "");
                                        AddGeneralSetting(modLine, category, "");
                                    }
                                }
                            }

                            // The backslash test looks at the raw last character, so a trailing
                            // space after the backslash ends the continuation.
                            if (eachLine[eachLine.Length - 1] == '\\')
                            {
                                twoSubStr = true;
                            }
                            else
                            {
                                twoSubStr = false;
                            }
                        }

                        if (eachLine.Length > 0)
                        {
                            // Continuation line: trimmed and appended with a space. Only lines
                            // without ":=" qualify, so a wrapped line that holds a pair is read as
                            // new settings instead.
                            if (twoSubStr && !eachLine.Contains(":="))
                            {
                                String modifiedLine = eachLine.Trim();
                                lastNode?.ExtendValue(modifiedLine);
                                if (eachLine[eachLine.Length - 1] == '\\')
                                {

                                    twoSubStr = true;
                                }
                                else
                                {
                                    twoSubStr = false;
                                }
                            }
                        }
                    }

                    cnt++;
                }
                catch (Exception ex)
                {
                    String error = "Exception encountered while attempting to parse SHO command: " + ex.Message;
                    errorLog.Add(error);
                }

            }
        }




        /// <summary>
        /// Stores SHO L output under the category "Protection Logic", and no line is skipped as a
        /// header. The setting text is whatever follows the first ':' on a line, so "1: A1:=B"
        /// yields A1 = B. A line whose first ':' is the one in ":=" leaves "=..." and is not
        /// stored. Lines that mention PMV01 are not stored here.
        /// </summary>
        public void SEL400ParseSHOLCommand(List<string> fullCommand)
        {
            bool twoSubStr = false;

            foreach (String eachLine in fullCommand)
            {
                try
                {


                    if (eachLine.Length > 0)
                    {
                        String theCategory = "";
                        if (eachLine.Contains(":"))
                        {
                            theCategory = eachLine.Substring(eachLine.IndexOf(":") + 1);

                            if (CountOccurences(theCategory, ":=") == 1 && !theCategory.Contains("PMV01"))
                            {
                                AddGeneralSetting(theCategory, "Protection Logic", "");
                                // The trailing backslash decides whether the following lines
                                // without ":=" continue this value.
                                if (eachLine[eachLine.Length - 1] == '\\')
                                {
                                    twoSubStr = true;
                                }
                                else
                                {
                                    twoSubStr = false;
                                }
                            }
                        }

                        // Continuation text is taken from after the first ':' when the line has
                        // one, and otherwise from the whole trimmed line. '#' characters are
                        // removed before the text is appended.
                        if (twoSubStr && !eachLine.Contains(":="))
                        {

                            String modifiedLine;

                            if (theCategory.Length > 0)
                            {
                                modifiedLine = theCategory.Trim();
                            }
                            else
                            {
                                modifiedLine = eachLine.Trim();
                            }


                            modifiedLine = modifiedLine.Replace("#", "");
                            lastNode?.ExtendValue(modifiedLine);

                            if (eachLine[eachLine.Length - 1] == '\\')
                            {

                                twoSubStr = true;
                            }
                            else
                            {
                                twoSubStr = false;
                            }
                        }
                    }




                }
                catch (Exception ex)
                {
                    String error = "Exception encountered while attempting to parse SHO L command: " + ex.Message;
                    errorLog.Add(error);
                }

            }
        }


        /// <summary>
        /// Works the same way as SEL400ParseSHOLCommand, but the pairs go under "Automation Logic"
        /// and PMV01 lines are not excluded.
        /// </summary>
        public void SEL400ParseSHOACommand(List<string> fullCommand)
        {
            bool twoSubStr = false;
            foreach (String eachLine in fullCommand)
            {
                try
                {
                    if (eachLine.Length > 0)
                    {
                        String theCategory = "";

                        if (eachLine.Contains(":"))
                        {
                            theCategory = eachLine.Substring(eachLine.IndexOf(":") + 1);

                            if (CountOccurences(theCategory, ":=") == 1)
                            {
                                AddGeneralSetting(theCategory, "Automation Logic", "");

                                // Same backslash rule: a trailing '\' lets the next lines without
                                // ":=" extend this node.
                                if (eachLine[eachLine.Length - 1] == '\\')
                                {
                                    twoSubStr = true;
                                }
                                else
                                {
                                    twoSubStr = false;
                                }
                            }
                        }

                        if (twoSubStr && !eachLine.Contains(":="))
                        {
                            String modifiedLine;

                            if (theCategory.Length > 0)
                            {
                                modifiedLine = theCategory.Trim();
                            }
                            else
                            {
                                modifiedLine = eachLine.Trim();
                            }

                            // '#' characters are removed from continuation text before it is
                            // appended to the last node.
                            modifiedLine = modifiedLine.Replace("#", "");
                            lastNode?.ExtendValue(modifiedLine);

                            if (eachLine[eachLine.Length - 1] == '\\')
                            {

                                twoSubStr = true;
                            }
                            else
                            {
                                twoSubStr = false;
                            }
                        }
                    }



                }
                catch (Exception ex)
                {
                    String error = "Exception encountered while attempting to parse SHO A command: " + ex.Message;
                    errorLog.Add(error);
                }

            }
        }

        /// <summary>
        /// Adds one PMV01 node, with unit CELSIUS, for each line containing PMV01 in any letter
        /// case, taking the value from the inherited SELKeyParser. The node goes straight into
        /// nodes and bypasses AddGeneralSetting. Its name is not recorded in uniqueNodes, lastNode
        /// is left unchanged, and repeated PMV01 lines each add a node.
        /// </summary>
        public void SEL400ParseMETPMVCommand(List<string> fullCommand)
        {

            foreach (String eachLine in fullCommand)
            {
                if (eachLine.ToUpper().Contains("PMV01"))
                {
                    String value = SELKeyParser(eachLine, "=", "", "", 1, false, true);
                    nodes.Add(new Node("PMV01", value, "MET_PMV", "CELSIUS"));
                }
            }
        }

        /// <summary>
        /// Parses only the line right after each line containing "Relay Word Elements". That line
        /// is a comma-separated list of "NAME=value" items: each '=' becomes ":=" and each item is
        /// stored under "TEC", so "A=1,B=0" gives A = 1 and B = 0. There is no try/catch here, so
        /// an empty item or one without '=' makes AddGeneralSetting throw to the caller.
        /// </summary>
        public void SEL400ParseTECCommand(List<string> fullCommand)
        {
            int startLine = -1;

            for (int x = 0; x < fullCommand.Count; x++)
            {
                if (fullCommand[x].Contains("Relay Word Elements"))
                {
                    // startLine begins at -1 so that no line matches before a header has been
                    // seen; the header line itself is never parsed because startLine points one
                    // past it.
                    startLine = x + 1;
                }

                if (x == startLine)
                {
                    String modifiedLine = "";
                    for (int y = 0; y < fullCommand[x].Length; y++)
                    {
                        if (fullCommand[x][y] == '=')
                        {
                            modifiedLine += ":";
                        }
                        modifiedLine += fullCommand[x][y];
                    }

                    String[] splits = modifiedLine.Split(',');

                    foreach (String spl in splits)
                    {
                        AddGeneralSetting(spl, "TEC", "");
                    }
                }
            }


        }

        /// <summary>
        /// Reads comma-separated rows from index 5 on, two at a time: an odd index holds names and
        /// the even index after it holds values. Name y is paired with value y, both lose their
        /// quotes, and a name equal to TEMP in any case gets unit CELSIUS. The loop stops one short
        /// of the value count, so the last field of a value row is never stored. With names
        /// "TEMP","V" and values "25","7",x the result is TEMP:=25 and V:=7. A name row shorter
        /// than that makes the indexing throw, and nothing here catches it.
        /// </summary>
        public void SEL400ParseCSTCommand(List<string> fullCommand)
        {
            List<String> allMachNames = new List<string>();

            for (int x = 5; x < fullCommand.Count; x++)
            {
                if (x % 2 != 0)
                {
                    allMachNames.AddRange(fullCommand[x].Split(','));
                    continue;
                }
                else
                {
                    String[] vals = fullCommand[x].Split(',');
                    for (int y = 0; y < vals.Length - 1; y++)
                    {
                        // Names are trimmed in place; the list is cleared after each value row so
                        // that the next pair of rows starts empty.
                        allMachNames[y] = allMachNames[y].Trim(new Char[] { '"' });
                        vals[y] = vals[y].Trim(new Char[] { '"' });
                        String createSetting = allMachNames[y] + ":=" + vals[y];
                        if (allMachNames[y].ToUpper() == "TEMP")
                        {
                            AddGeneralSetting(createSetting, "CST", "CELSIUS");
                        }
                        else
                        {
                            AddGeneralSetting(createSetting, "CST", "");
                        }
                    }
                    allMachNames.Clear();
                }

            }



        }



        /// <summary>
        /// Reads command output whose pairs use ":=". Headers are lines with no '=', ',', '(' or
        /// "Use NA" that are outside a block. After any line with ":=", every following non-blank
        /// line without ":=" is appended to the last node until a blank line clears otherLine. No
        /// backslash is needed to continue a value here.
        /// </summary>
        public void SEL2411ParseSHOCommand(List<string> fullCommand)
        {
            String category = "";
            int cnt = 0;
            bool otherLine = false;
            foreach (String eachLine in fullCommand)
            {
                try
                {
                    if (cnt > 0)
                    {

                        if (eachLine.Length == 0)
                        {
                            otherLine = false;
                        }

                        // The otherLine test keeps continuation text from being taken as a
                        // category until a blank line has ended the block.
                        if (eachLine.Length > 0 && !eachLine.Contains(":=") && !eachLine.Contains("=") && !eachLine.Contains(",") && !eachLine.Contains("(") && !eachLine.Contains("Use NA") && !otherLine)
                        {
                            category = eachLine.Trim();
                        }

                        if (eachLine.Length > 0 && eachLine.Contains(":="))
                        {

                            int numeq = CountOccurences(eachLine, ":=");

                            if (numeq == 1)
                            {
                                AddGeneralSetting(eachLine, category, "");
                                otherLine = true;
                            }

                            if (numeq > 1)
                            {
                                String temp1 = eachLine;

                                // Take care of cases like "TAPLO = 20 TAPHI:=20"
                                for (int x = 0; x < temp1.Length; x++)
                                {
                                    if (temp1[x] == '=')
                                    {
                                        for (int y = x; y < temp1.Length; y++)
                                        {
                                            if (temp1[y] != ' ' && temp1[y] != '=' && temp1[y] != ':')
                                            {
                                                break;
                                            }
                                            if (temp1[y] == ' ')
                                            {
                                                temp1 = temp1.Remove(y--, 1);
                                            }
                                        }

                                        for (int y = x; y > 0; y--)
                                        {
                                            if (temp1[y] != ' ' && temp1[y] != '=' && temp1[y] != ':')
                                            {
                                                break;
                                            }
                                            if (temp1[y] == ' ')
                                            {
                                                temp1 = temp1.Remove(y, 1);
                                            }
                                        }

                                    }
                                }

                                // As in SEL400ParseSHOCommand, commas turn into '|' and double
                                // spaces separate the pairs; quotes are then removed from each
                                // piece.
                                temp1 = temp1.Replace(",", "|");
                                String[] splitLine = (temp1.Replace("  ", ",")).Split(',');

                                foreach (String spltLine in splitLine)
                                {
                                    if (spltLine.Replace(" ", "").Length > 1)
                                    {
                                        String modLine = spltLine.Replace("\"", "");
                                        AddGeneralSetting(modLine, category, "");
                                    }
                                }
                                otherLine = true;
                            }

                        }
                        // Any non-blank line without ":=" inside a block is continuation text for
                        // the last stored node.
                        if (eachLine.Length > 0 && !eachLine.Contains(":="))
                        {
                            if (otherLine)
                            {
                                String modifiedLine = eachLine.Trim();
                                lastNode?.ExtendValue(modifiedLine);
                                otherLine = true;
                            }
                        }
                    }

                    cnt++;
                }
                catch (Exception ex)
                {
                    String error = "Exception encountered while attempting to parse SHO command: " + ex.Message;
                    errorLog.Add(error);
                }

            }
        }


        #region Helper Methods

        //helper function
        private int CountOccurences(String line, String searchKey)
        {
            // Counts the positions where a two-character window equals searchKey; a key of any
            // other length never matches, and a line shorter than two characters gives 0. For
            // example, "A:=1 B:=2" with ":=" gives 2.
            int count = 0;

            for (int y = 0; y < line.Length - 1; y++)
            {
                var tempStr = new string(new char[] { line[y], line[y + 1] });

                if (tempStr == searchKey)
                {
                    count++;
                }
            }

            return count;
        }

        // helper function
        private void AddGeneralSetting(String column, String header, String unit)
        {
            // Precondition: column contains ":=". Otherwise IndexOf returns -1 and Substring(0,
            // -1) throws ArgumentOutOfRangeException. The text is split at the first ":=" and both
            // sides are trimmed, so " CTR := 120 " gives CTR and 120.
            String oneColumn = "";
            String oneValue = "";
            oneColumn = column.Substring(0, column.IndexOf(":="));
            oneValue = column.Substring(column.IndexOf(":=") + 2);
            oneColumn = oneColumn.Trim();
            oneValue = oneValue.Trim();
            // lastNode is cleared before any check, so a rejected or duplicate pair leaves no node
            // for the following continuation lines.
            lastNode = null;
            // Pairs with an empty name or an empty value are dropped.
            if (oneColumn.Length > 0 && oneValue.Length > 0)
            {
                var generalSetting = oneColumn;
                // The first occurrence wins: a later pair with the same name is discarded, even
                // under another category.
                if (this.uniqueNodes.Add(generalSetting))
                {
                    lastNode = new Node(oneColumn, oneValue, header, unit);
                    this.nodes.Add(lastNode);

                }
            }
        }

        #endregion

    }
}
