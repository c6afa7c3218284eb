/*
 * Turns a breaker monitor report into a list of PortSettings, one per reported value. Each reply
 * line is split inline into a label field and value fields, and header lines supply the breaker
 * number and the relay date and time. Each recognised label row then adds one entry per column
 * present, named by prefixing substation, device and breaker number. Entries accumulate in
 * breakerSettings across calls and are read back with GetBreakerStats. The return value only tells
 * whether a Date: line was seen.
 */
using System;
using System.Collections.Generic;


namespace WaveAnalytics
{
    class Breaker_Info : SELParsers
    {
        /// <summary>
        /// Kept between lines and between calls. It starts at 0 and changes only on a line naming
        /// BRE 1, 2 or 3, so that line must come before the data rows for the entries to carry the
        /// right number.
        /// </summary>
        int breakerNumber;
        /// <summary>
        /// Prefixes for every entry name, set once in the constructor.
        /// </summary>
        string substationName = "";
        string deviceName = "";

        /// <summary>
        /// Hold whatever SELKeyParser returns for the Date: and Time: keys of the last line
        /// containing Date:.
        /// </summary>
        string relayDate = "";
        string relayTime = "";

        /// <summary>
        /// Grows with every parse call and is never cleared here, so parsing two reports into one
        /// instance keeps both sets of entries.
        /// </summary>
        List<PortSettings> breakerSettings = new List<PortSettings>();

        /// <summary>
        /// Only stores the name prefixes; breakerNumber stays 0 until a BRE line is parsed.
        /// </summary>
        public Breaker_Info(string substationName, string deviceName)
        {
            this.substationName = substationName;
            this.deviceName = deviceName;
        }

        /// <summary>
        /// Returns the list itself, not a copy, so later parses append to the list the caller
        /// already holds.
        /// </summary>
        public List<PortSettings> GetBreakerStats()
        {
            return breakerSettings;
        }

        #region Parse BRE1 / BRE2 / BRE3 Commands

        /// <summary>
        /// Handles one reply line by line: split the line, update the breaker number and the date
        /// and time, then match label rows. Returns true only if some line contains Date:; entries
        /// can be added even when it returns false.
        /// </summary>
        public bool SEL400ParseBRECommands(List<string> fullCommand)
        {

            bool result = false;

            // Reused for every entry; it only ever holds the key built for the most recent entry.
            String name = "";

            // List.Contains compares whole elements, so the reply is skipped only when one of its
            // lines equals one of these messages exactly. A line with extra text around a message
            // does not stop parsing.
            if (!fullCommand.Contains("Invalid Parameter") && !fullCommand.Contains("Breaker Monitor Disabled") && !fullCommand.Contains("Insufficient Parameters") && !fullCommand.Contains("Invalid Command"))
            {

                foreach (String s in fullCommand)
                {
                    // Receives the fields of this line. The first field runs up to the first
                    // double space and may hold single spaces, so a label such as Avg Elect Op
                    // Time (ms) stays one field. Every later field ends at any single space.
                    List<String> splitcommand2 = new List<string>();

                    string temp = "";
                    // Counts consecutive spaces since the last non-space character, and is also
                    // reset whenever a field is cut.
                    int spaceCount = 0;

                    for (int x = 0; x < s.Length; x++)
                    {

                        if (s[x] == ' ')
                            spaceCount++;

                        // Only the first space of a run is kept in temp and a second consecutive
                        // space is dropped, so a field ends with at most one trailing space.
                        if (spaceCount < 2)
                        {
                            temp += s[x];

                            if (s[x] != ' ')
                            {
                                spaceCount = 0;
                            }
                        }

                        // The label is cut only when two spaces in a row are seen or the line
                        // ends.
                        if (splitcommand2.Count == 0)
                        {
                            // The end-of-line test closes the last field even without a trailing
                            // space, so a line holding only a label yields one field. An empty
                            // line never enters the loop and yields none.
                            if (spaceCount == 2 || x == s.Length - 1)
                            {
                                spaceCount = 0;

                                // Runs of spaces produce cuts whose temp is blank; those are
                                // skipped so they never become fields.
                                if (temp.Replace(" ", "").Length > 0)
                                {
                                    splitcommand2.Add(temp);
                                }
                                temp = "";
                            }
                        }
                        else
                        {
                            // After the label, any space cuts and stays in the field. For "Avg
                            // Elect Op Time (ms)   25.1  24.9" the fields are "Avg Elect Op Time
                            // (ms) ", "25.1 " and "24.9". Values are not trimmed, so all but the
                            // last keep one trailing space.
                            if (spaceCount >= 1 || x == s.Length - 1)
                            {
                                spaceCount = 0;

                                if (temp.Replace(" ", "").Length > 0)
                                {
                                    splitcommand2.Add(temp);
                                }
                                temp = "";
                            }
                        }
                    }

                    // If a line names more than one breaker, the later check wins. The number set
                    // here applies to this line's entries and to every later line until changed.
                    if (s.Contains("BRE 1"))
                    {
                        breakerNumber = 1;
                    }
                    if (s.Contains("BRE 2"))
                    {
                        breakerNumber = 2;
                    }
                    if (s.Contains("BRE 3"))
                    {
                        breakerNumber = 3;
                    }

                    // relayDate and relayTime come from this same line. result turns true here,
                    // and nothing sets it back to false.
                    if (s.Contains("Date:"))
                    {
                        relayDate = SELKeyParser(s, "Date:", "", "", 1, false, false);
                        relayTime = SELKeyParser(s, "Time:", "", "", 1, false, false);

                        result = true;
                    }

                    // Columns after the label map in fixed order to trip A, B, C and close A, B,
                    // C. Each entry is added only if its column exists, so a row with three values
                    // yields only the three trip entries.
                    if (s.Contains("Avg Elect Op Time (ms)"))
                    {
                        if (splitcommand2.Count >= 2)
                        {
                            // With substation SUB, device RLY and breaker 2 the name is
                            // SUBRLY2AVG_ELECT_OP_TIME_(ms)_TRIPA. The first PortSettings argument
                            // is the same tag without the prefix.
                            name = substationName + deviceName + breakerNumber.ToString() + "AVG_ELECT_OP_TIME_(ms)_TRIPA";
                            breakerSettings.Add(new PortSettings("AVG_ELECT_OP_TIME_(ms)_TRIPA", breakerNumber, splitcommand2[1], "Millisecond", name));
                        }
                        if (splitcommand2.Count >= 3)
                        {
                            name = substationName + deviceName + breakerNumber.ToString() + "AVG_ELECT_OP_TIME_(ms)_TRIPB";
                            breakerSettings.Add(new PortSettings("AVG_ELECT_OP_TIME_(ms)_TRIPB", breakerNumber, splitcommand2[2], "Millisecond", name));
                        }
                        if (splitcommand2.Count >= 4)
                        {
                            name = substationName + deviceName + breakerNumber.ToString() + "AVG_ELECT_OP_TIME_(ms)_TRIPC";
                            breakerSettings.Add(new PortSettings("AVG_ELECT_OP_TIME_(ms)_TRIPC", breakerNumber, splitcommand2[3], "Millisecond", name));
                        }
                        if (splitcommand2.Count >= 5)
                        {
                            name = substationName + deviceName + breakerNumber.ToString() + "AVG_ELECT_OP_TIME_(ms)_CLSA";
                            breakerSettings.Add(new PortSettings("AVG_ELECT_OP_TIME_(ms)_CLSA", breakerNumber, splitcommand2[4], "Millisecond", name));
                        }
                        if (splitcommand2.Count >= 6)
                        {
                            name = substationName + deviceName + breakerNumber.ToString() + "AVG_ELECT_OP_TIME_(ms)_CLSB";
                            breakerSettings.Add(new PortSettings("AVG_ELECT_OP_TIME_(ms)_CLSB", breakerNumber, splitcommand2[5], "Millisecond", name));
                        }
                        if (splitcommand2.Count >= 7)
                        {
                            name = substationName + deviceName + breakerNumber.ToString() + "AVG_ELECT_OP_TIME_(ms)_CLSC";
                            breakerSettings.Add(new PortSettings("AVG_ELECT_OP_TIME_(ms)_CLSC", breakerNumber, splitcommand2[6], "Millisecond", name));
                        }
                    }

                    // Same six-column trip and close layout as the average row, here for the last
                    // electrical operation.
                    if (s.Contains("Last Elect Op Time (ms)"))
                    {
                        if (splitcommand2.Count >= 2)
                        {
                            name = substationName + deviceName + breakerNumber.ToString() + "LAST_ELECT_OP_TIME_(ms)_TRIPA";
                            breakerSettings.Add(new PortSettings("LAST_ELECT_OP_TIME_(ms)_TRIPA", breakerNumber, splitcommand2[1], "Millisecond", name));
                        }
                        if (splitcommand2.Count >= 3)
                        {
                            name = substationName + deviceName + breakerNumber.ToString() + "LAST_ELECT_OP_TIME_(ms)_TRIPB";
                            breakerSettings.Add(new PortSettings("LAST_ELECT_OP_TIME_(ms)_TRIPB", breakerNumber, splitcommand2[2], "Millisecond", name));
                        }
                        if (splitcommand2.Count >= 4)
                        {
                            name = substationName + deviceName + breakerNumber.ToString() + "LAST_ELECT_OP_TIME_(ms)_TRIPC";
                            breakerSettings.Add(new PortSettings("LAST_ELECT_OP_TIME_(ms)_TRIPC", breakerNumber, splitcommand2[3], "Millisecond", name));
                        }
                        if (splitcommand2.Count >= 5)
                        {
                            name = substationName + deviceName + breakerNumber.ToString() + "LAST_ELECT_OP_TIME_(ms)_CLSA";
                            breakerSettings.Add(new PortSettings("LAST_ELECT_OP_TIME_(ms)_CLSA", breakerNumber, splitcommand2[4], "Millisecond", name));
                        }
                        if (splitcommand2.Count >= 6)
                        {
                            name = substationName + deviceName + breakerNumber.ToString() + "LAST_ELECT_OP_TIME_(ms)_CLSB";
                            breakerSettings.Add(new PortSettings("LAST_ELECT_OP_TIME_(ms)_CLSB", breakerNumber, splitcommand2[5], "Millisecond", name));
                        }
                        if (splitcommand2.Count >= 7)
                        {
                            name = substationName + deviceName + breakerNumber.ToString() + "LAST_ELECT_OP_TIME_(ms)_CLSC";
                            breakerSettings.Add(new PortSettings("LAST_ELECT_OP_TIME_(ms)_CLSC", breakerNumber, splitcommand2[6], "Millisecond", name));
                        }
                    }

                    // Mechanical averages use the same six columns and the Millisecond unit.
                    if (s.Contains("Avg Mech Op Time (ms)"))
                    {
                        if (splitcommand2.Count >= 2)
                        {
                            name = substationName + deviceName + breakerNumber.ToString() + "AVG_MECH_OP_TIME_(ms)_TRIPA";
                            breakerSettings.Add(new PortSettings("AVG_MECH_OP_TIME_(ms)_TRIPA", breakerNumber, splitcommand2[1], "Millisecond", name));
                        }
                        if (splitcommand2.Count >= 3)
                        {
                            name = substationName + deviceName + breakerNumber.ToString() + "AVG_MECH_OP_TIME_(ms)_TRIPB";
                            breakerSettings.Add(new PortSettings("AVG_MECH_OP_TIME_(ms)_TRIPB", breakerNumber, splitcommand2[2], "Millisecond", name));
                        }
                        if (splitcommand2.Count >= 4)
                        {
                            name = substationName + deviceName + breakerNumber.ToString() + "AVG_MECH_OP_TIME_(ms)_TRIPC";
                            breakerSettings.Add(new PortSettings("AVG_MECH_OP_TIME_(ms)_TRIPC", breakerNumber, splitcommand2[3], "Millisecond", name));
                        }
                        if (splitcommand2.Count >= 5)
                        {
                            name = substationName + deviceName + breakerNumber.ToString() + "AVG_MECH_OP_TIME_(ms)_CLSA";
                            breakerSettings.Add(new PortSettings("AVG_MECH_OP_TIME_(ms)_CLSA", breakerNumber, splitcommand2[4], "Millisecond", name));
                        }
                        if (splitcommand2.Count >= 6)
                        {
                            name = substationName + deviceName + breakerNumber.ToString() + "AVG_MECH_OP_TIME_(ms)_CLSB";
                            breakerSettings.Add(new PortSettings("AVG_MECH_OP_TIME_(ms)_CLSB", breakerNumber, splitcommand2[5], "Millisecond", name));
                        }
                        if (splitcommand2.Count >= 7)
                        {
                            name = substationName + deviceName + breakerNumber.ToString() + "AVG_MECH_OP_TIME_(ms)_CLSC";
                            breakerSettings.Add(new PortSettings("AVG_MECH_OP_TIME_(ms)_CLSC", breakerNumber, splitcommand2[6], "Millisecond", name));
                        }
                    }

                    // Same six-column layout, for the last mechanical operation.
                    if (s.Contains("Last Mech Op Time (ms)"))
                    {
                        if (splitcommand2.Count >= 2)
                        {
                            name = substationName + deviceName + breakerNumber.ToString() + "LAST_MECH_OP_TIME_(ms)_TRIPA";
                            breakerSettings.Add(new PortSettings("LAST_MECH_OP_TIME_(ms)_TRIPA", breakerNumber, splitcommand2[1], "Millisecond", name));
                        }
                        if (splitcommand2.Count >= 3)
                        {
                            name = substationName + deviceName + breakerNumber.ToString() + "LAST_MECH_OP_TIME_(ms)_TRIPB";
                            breakerSettings.Add(new PortSettings("LAST_MECH_OP_TIME_(ms)_TRIPB", breakerNumber, splitcommand2[2], "Millisecond", name));
                        }
                        if (splitcommand2.Count >= 4)
                        {
                            name = substationName + deviceName + breakerNumber.ToString() + "LAST_MECH_OP_TIME_(ms)_TRIPC";
                            breakerSettings.Add(new PortSettings("LAST_MECH_OP_TIME_(ms)_TRIPC", breakerNumber, splitcommand2[3], "Millisecond", name));
                        }
                        if (splitcommand2.Count >= 5)
                        {
                            name = substationName + deviceName + breakerNumber.ToString() + "LAST_MECH_OP_TIME_(ms)_CLSA";
                            breakerSettings.Add(new PortSettings("LAST_MECH_OP_TIME_(ms)_CLSA", breakerNumber, splitcommand2[4], "Millisecond", name));
                        }
                        if (splitcommand2.Count >= 6)
                        {
                            name = substationName + deviceName + breakerNumber.ToString() + "LAST_MECH_OP_TIME_(ms)_CLSB";
                            breakerSettings.Add(new PortSettings("LAST_MECH_OP_TIME_(ms)_CLSB", breakerNumber, splitcommand2[5], "Millisecond", name));
                        }
                        if (splitcommand2.Count >= 7)
                        {
                            name = substationName + deviceName + breakerNumber.ToString() + "LAST_MECH_OP_TIME_(ms)_CLSC";
                            breakerSettings.Add(new PortSettings("LAST_MECH_OP_TIME_(ms)_CLSC", breakerNumber, splitcommand2[6], "Millisecond", name));
                        }
                    }

                    // Same six columns, but the values are tagged with the unit Days.
                    if (s.Contains("Inactivity Time (days)"))
                    {
                        if (splitcommand2.Count >= 2)
                        {
                            name = substationName + deviceName + breakerNumber.ToString() + "INACTIVITY_TIME_(days)_TRIPA";
                            breakerSettings.Add(new PortSettings("INACTIVITY_TIME_(days)_TRIPA", breakerNumber, splitcommand2[1], "Days", name));
                        }
                        if (splitcommand2.Count >= 3)
                        {
                            name = substationName + deviceName + breakerNumber.ToString() + "INACTIVITY_TIME_(days)_TRIPB";
                            breakerSettings.Add(new PortSettings("INACTIVITY_TIME_(days)_TRIPB", breakerNumber, splitcommand2[2], "Days", name));
                        }
                        if (splitcommand2.Count >= 4)
                        {
                            name = substationName + deviceName + breakerNumber.ToString() + "INACTIVITY_TIME_(days)_TRIPC";
                            breakerSettings.Add(new PortSettings("INACTIVITY_TIME_(days)_TRIPC", breakerNumber, splitcommand2[3], "Days", name));
                        }
                        if (splitcommand2.Count >= 5)
                        {
                            name = substationName + deviceName + breakerNumber.ToString() + "INACTIVITY_TIME_(days)_CLSA";
                            breakerSettings.Add(new PortSettings("INACTIVITY_TIME_(days)_CLSA", breakerNumber, splitcommand2[4], "Days", name));
                        }
                        if (splitcommand2.Count >= 6)
                        {
                            name = substationName + deviceName + breakerNumber.ToString() + "INACTIVITY_TIME_(days)_CLSB";
                            breakerSettings.Add(new PortSettings("INACTIVITY_TIME_(days)_CLSB", breakerNumber, splitcommand2[5], "Days", name));
                        }
                        if (splitcommand2.Count >= 7)
                        {
                            name = substationName + deviceName + breakerNumber.ToString() + "INACTIVITY_TIME_(days)_CLSC";
                            breakerSettings.Add(new PortSettings("INACTIVITY_TIME_(days)_CLSC", breakerNumber, splitcommand2[6], "Days", name));
                        }
                    }

                    // Per-pole rows read only columns 1 to 3, for poles A, B and C; any further
                    // columns are ignored.
                    if (s.Contains("Accum Pri Current (kA)"))
                    {
                        if (splitcommand2.Count >= 2)
                        {
                            name = substationName + deviceName + breakerNumber.ToString() + "ACCUM_PRI_CURRENT_(kA)_POLEA";
                            breakerSettings.Add(new PortSettings("ACCUM_PRI_CURRENT_(kA)_POLEA", breakerNumber, splitcommand2[1], "Kiloamps", name));
                        }
                        if (splitcommand2.Count >= 3)
                        {
                            name = substationName + deviceName + breakerNumber.ToString() + "ACCUM_PRI_CURRENT_(kA)_POLEB";
                            breakerSettings.Add(new PortSettings("ACCUM_PRI_CURRENT_(kA)_POLEB", breakerNumber, splitcommand2[2], "Kiloamps", name));
                        }
                        if (splitcommand2.Count >= 4)
                        {
                            name = substationName + deviceName + breakerNumber.ToString() + "ACCUM_PRI_CURRENT_(kA)_POLEC";
                            breakerSettings.Add(new PortSettings("ACCUM_PRI_CURRENT_(kA)_POLEC", breakerNumber, splitcommand2[3], "Kiloamps", name));
                        }
                    }

                    // Same three pole columns with unit Percentage; unlike the rows above, the tag
                    // leaves out the bracketed unit.
                    if (s.Contains("Accum Contact Wear (%)"))
                    {
                        if (splitcommand2.Count >= 2)
                        {
                            name = substationName + deviceName + breakerNumber.ToString() + "ACCUM_CONTACT_WEAR_POLEA";
                            breakerSettings.Add(new PortSettings("ACCUM_CONTACT_WEAR_POLEA", breakerNumber, splitcommand2[1], "Percentage", name));
                        }
                        if (splitcommand2.Count >= 3)
                        {
                            name = substationName + deviceName + breakerNumber.ToString() + "ACCUM_CONTACT_WEAR_POLEB";
                            breakerSettings.Add(new PortSettings("ACCUM_CONTACT_WEAR_POLEB", breakerNumber, splitcommand2[2], "Percentage", name));
                        }
                        if (splitcommand2.Count >= 4)
                        {
                            name = substationName + deviceName + breakerNumber.ToString() + "ACCUM_CONTACT_WEAR_POLEC";
                            breakerSettings.Add(new PortSettings("ACCUM_CONTACT_WEAR_POLEC", breakerNumber, splitcommand2[3], "Percentage", name));
                        }
                    }

                    // Same three pole columns and Percentage unit as the contact wear row.
                    if (s.Contains("Max Interrupted Current (%)"))
                    {
                        if (splitcommand2.Count >= 2)
                        {
                            name = substationName + deviceName + breakerNumber.ToString() + "MAX_INTERRUPTED_CURRENT_POLEA";
                            breakerSettings.Add(new PortSettings("MAX_INTERRUPTED_CURRENT_POLEA", breakerNumber, splitcommand2[1], "Percentage", name));
                        }
                        if (splitcommand2.Count >= 3)
                        {
                            name = substationName + deviceName + breakerNumber.ToString() + "MAX_INTERRUPTED_CURRENT_POLEB";
                            breakerSettings.Add(new PortSettings("MAX_INTERRUPTED_CURRENT_POLEB", breakerNumber, splitcommand2[2], "Percentage", name));
                        }
                        if (splitcommand2.Count >= 4)
                        {
                            name = substationName + deviceName + breakerNumber.ToString() + "MAX_INTERRUPTED_CURRENT_POLEC";
                            breakerSettings.Add(new PortSettings("MAX_INTERRUPTED_CURRENT_POLEC", breakerNumber, splitcommand2[3], "Percentage", name));
                        }
                    }

                    // Matched as a case-sensitive substring, like every label here, so the text
                    // must appear exactly as written, with no space before (%).
                    if (s.Contains("Last Interrupted Current(%)"))
                    {
                        if (splitcommand2.Count >= 2)
                        {
                            name = substationName + deviceName + breakerNumber.ToString() + "LAST_INTERRUPTED_CURREN_POLEA";
                            breakerSettings.Add(new PortSettings("LAST_INTERRUPTED_CURREN_POLEA", breakerNumber, splitcommand2[1], "Percentage", name));
                        }
                        if (splitcommand2.Count >= 3)
                        {
                            name = substationName + deviceName + breakerNumber.ToString() + "LAST_INTERRUPTED_CURREN_POLEB";
                            breakerSettings.Add(new PortSettings("LAST_INTERRUPTED_CURREN_POLEB", breakerNumber, splitcommand2[2], "Percentage", name));
                        }
                        if (splitcommand2.Count >= 4)
                        {
                            name = substationName + deviceName + breakerNumber.ToString() + "LAST_INTERRUPTED_CURREN_POLEC";
                            breakerSettings.Add(new PortSettings("LAST_INTERRUPTED_CURREN_POLEC", breakerNumber, splitcommand2[3], "Percentage", name));
                        }
                    }

                    // Operation counts per pole are tagged Integer, but the value is still stored
                    // as the text read from the line.
                    if (s.Contains("Number of Operations"))
                    {
                        if (splitcommand2.Count >= 2)
                        {
                            name = substationName + deviceName + breakerNumber.ToString() + "NUMBER_OF_OPERATIONS_POLEA";
                            breakerSettings.Add(new PortSettings("NUMBER_OF_OPERATIONS_POLEA", breakerNumber, splitcommand2[1], "Integer", name));
                        }
                        if (splitcommand2.Count >= 3)
                        {
                            name = substationName + deviceName + breakerNumber.ToString() + "NUMBER_OF_OPERATIONS_POLEB";
                            breakerSettings.Add(new PortSettings("NUMBER_OF_OPERATIONS_POLEB", breakerNumber, splitcommand2[2], "Integer", name));
                        }
                        if (splitcommand2.Count >= 4)
                        {
                            name = substationName + deviceName + breakerNumber.ToString() + "NUMBER_OF_OPERATIONS_POLEC";
                            breakerSettings.Add(new PortSettings("NUMBER_OF_OPERATIONS_POLEC", breakerNumber, splitcommand2[3], "Integer", name));
                        }
                    }

                    // There is no field-count check here, so the row must split into at least
                    // three fields. Columns 1 and 2 are joined into one DateTime-tagged value.
                    // Every field but the last keeps its trailing space, so when column 2 ends the
                    // line the joined value has one space between the two parts.
                    if (s.Contains("LAST BREAKER MONITOR RESET"))
                    {
                        name = substationName + deviceName + breakerNumber.ToString() + "LAST_BREAKER_RESET";
                        breakerSettings.Add(new PortSettings("LAST_BREAKER_RESET", breakerNumber, splitcommand2[1] + splitcommand2[2], "DateTime", name));
                    }
                }

            }
            // True means a Date: line was read, not that any entry was added.
            return result;
        }

        #endregion
    }
}
