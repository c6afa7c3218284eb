/*
 * Reads the text lines of an SEL-411L SUM command reply into one fault record and writes that
 * record back out as a single comma-separated row. SEL411LParseSUMCommand walks the lines once, in
 * order. Key lines such as date, event, location, targets and breakers fill the header fields. The
 * two rows after a PREFAULT: or FAULT: line give magnitudes and then angles. Once a line about 87
 * differential currents has been seen, those rows go to the diff_ fields instead. Every field
 * starts as an empty string and stays empty if its line never appears, so the parse must run
 * before FaultSummary_ToString or IsTrig give useful results.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace WaveAnalytics
{
    //Class that stores information for different fault summaries
    class FaultSummary_Info : SELParsers
    {
        // Variable declarations
        private string faultDate = "", faultTime = "";
        private string eventType = "", flm = "";
        private string twLocation = "", zBasedLocation = "";    //flm == fault location mi
        private string frequency = "", targets = "";
        private string breaker1 = "", breaker2 = "";
        /// <summary>
        /// Prefault and fault quantities come in Mag/PH pairs. The Mag half is taken from the row
        /// right after the PREFAULT: or FAULT: line, and the PH half from the row after that, at
        /// the same column.
        /// </summary>
        private string prefault_iaMag = "", prefault_iaPH = "";
        private string prefault_ibMag = "", prefault_ibPH = "";
        private string prefault_icMag = "", prefault_icPH = "";
        private string prefault_inMag = "", prefault_inPH = "";
        private string prefault_i2Mag = "", prefault_i2PH = "";
        private string prefault_vaMag = "", prefault_vaPH = "";
        private string prefault_vbMag = "", prefault_vbPH = "";
        private string prefault_vcMag = "", prefault_vcPH = "";
        private string prefault_v1Mag = "", prefault_v1PH = "";
        private string fault_iaMag = "", fault_iaPH = "";
        private string fault_ibMag = "", fault_ibPH = "";
        private string fault_icMag = "", fault_icPH = "";
        private string fault_inMag = "", fault_inPH = "";
        private string fault_i2Mag = "", fault_i2PH = "";
        private string fault_vaMag = "", fault_vaPH = "";
        private string fault_vbMag = "", fault_vbPH = "";
        private string fault_vcMag = "", fault_vcPH = "";
        private string fault_v1Mag = "", fault_v1PH = "";
        /// <summary>
        /// The diff_ pairs are filled only from rows that come after the 87 differential currents
        /// line. Each row therefore lands either here or in the fields above, depending on where it
        /// falls in the reply.
        /// </summary>
        private string diff_prefault_iaMag = "", diff_prefault_iaPH = "";
        private string diff_prefault_ibMag = "", diff_prefault_ibPH = "";
        private string diff_prefault_icMag = "", diff_prefault_icPH = "";
        private string diff_prefault_iqMag = "", diff_prefault_iqPH = "";
        private string diff_prefault_inMag = "", diff_prefault_inPH = "";
        private string diff_fault_iaMag = "", diff_fault_iaPH = "";
        private string diff_fault_ibMag = "", diff_fault_ibPH = "";
        private string diff_fault_icMag = "", diff_fault_icPH = "";
        private string diff_fault_iqMag = "", diff_fault_iqPH = "";
        private string diff_fault_inMag = "", diff_fault_inPH = "";

        //Parse the SEL-411L SUM command result
        public void SEL411LParseSUMCommand(List<string> fullCommand)
        {
            // These hold the index of the magnitude row, set to the line after the matching
            // header; the angle row is the one after it.
            int prefLine = -1; int faultLine = -1;
            // Once this is set it stays true for every later line, so all PREFAULT:/FAULT: rows
            // after the 87 header go to the diff_ fields.
            bool is87Diff = false;
            for (int i = 0; i < fullCommand.Count; i++)
            {
                // Splits the line into tokens. The first token ends only at two spaces in a row or
                // at the end of the line, so a label with single spaces stays whole; each later
                // token ends at any single space. For "MAG  12 34" the tokens are "MAG ", "12 "
                // and "34": all but the line's last token keep one trailing space.
                List<string> splittedLine = new List<string>();
                string buildCat = "";
                int numSpace = 0;
                for (int j = 0; j < fullCommand[i].Length; j++)
                {
                    // numSpace counts consecutive spaces. It drops back to 0 when a non-space
                    // character is appended, and a second space in a row is not appended.
                    if (fullCommand[i][j] == ' ') { numSpace++; }
                    if (numSpace < 2)
                    {
                        buildCat += fullCommand[i][j].ToString();
                        if (fullCommand[i][j] != ' ') { numSpace = 0; }
                    }
                    if (splittedLine.Count == 0)
                    {
                        if (numSpace == 2 || j == fullCommand[i].Length - 1)
                        {
                            numSpace = 0;
                            // A token made only of spaces, such as what is left over from leading
                            // indentation, is discarded.
                            if (buildCat.Replace(" ", "").Length > 0) { splittedLine.Add(buildCat); }
                            buildCat = "";
                        }
                    }
                    else
                    {
                        if (numSpace >= 1 || j == fullCommand[i].Length - 1)
                        {
                            numSpace = 0;
                            if (buildCat.Replace(" ", "").Length > 0) { splittedLine.Add(buildCat); }
                            buildCat = "";
                        }
                    }
                }

                // Keys are matched case-insensitively against the upper-cased line. The date and
                // the time are both read from that same line.
                if (fullCommand[i].ToUpper().Contains("DATE:"))
                {
                    faultDate = this.SELKeyParser(fullCommand[i], "Date:", "", "", 1, false);
                    faultTime = this.SELKeyParser(fullCommand[i], "Time:", "", "", 1, false);
                }
                if (fullCommand[i].ToUpper().Contains("EVENT:"))
                {
                    eventType = this.SELKeyParser(fullCommand[i], "Event:", "", "", 1, false);
                }
                // A line with FLM: also assigns eventType from its own Event: key, after any
                // earlier Event: check has already set it.
                if (fullCommand[i].ToUpper().Contains("FLM:"))
                {
                    eventType = this.SELKeyParser(fullCommand[i], "Event:", "", "", 1, false);
                    flm = this.SELKeyParser(fullCommand[i], "FLM:", "", "", 1, false);
                }
                if (fullCommand[i].ToUpper().Contains("LOCATION:"))
                {
                    // Both location values use the Location: key on the same line and differ only
                    // in the extra final argument passed to SELKeyParser. Any result containing
                    // "$$" is stored as "-".
                    twLocation = this.SELKeyParser(fullCommand[i], "Location:", "", "", 1, false, true);
                    if (twLocation.Contains("$$")) { twLocation = "-"; }
                    zBasedLocation = this.SELKeyParser(fullCommand[i], "Location:", "", "", 1, false);
                    if (zBasedLocation.Contains("$$")) { zBasedLocation = "-"; }
                }
                // The frequency is looked for only on lines that also contain SHOT.
                if (fullCommand[i].ToUpper().Contains("SHOT"))
                {
                    frequency = this.SELKeyParser(fullCommand[i], "Freq:", "", "", 1, false);
                }
                if (fullCommand[i].ToUpper().Contains("TARGETS:"))
                {
                    // Takes everything after the line's first colon. A blank remainder leaves
                    // targets at its earlier value, so a later empty Targets line cannot clear it.
                    string targStr = fullCommand[i].Substring(fullCommand[i].IndexOf(":") + 1);
                    targStr = targStr.Trim();
                    if (targStr.Replace(" ", String.Empty).Length > 0) { targets = targStr; }
                }
                // Follows the same rule as targets: the text after the first colon, trimmed, is
                // kept only when it is not blank.
                if (fullCommand[i].ToUpper().Contains("BREAKER 1:"))
                {
                    string brkr1 = fullCommand[i].Substring(fullCommand[i].IndexOf(":") + 1);
                    brkr1 = brkr1.Trim();
                    if (brkr1.Replace(" ", String.Empty).Length > 0) { breaker1 = brkr1; }
                }
                if (fullCommand[i].ToUpper().Contains("BREAKER 2:"))
                {
                    string brkr2 = fullCommand[i].Substring(fullCommand[i].IndexOf(":") + 1);
                    brkr2 = brkr2.Trim();
                    if (brkr2.Replace(" ", String.Empty).Length > 0) { breaker2 = brkr2; }
                }
                if (fullCommand[i].ToUpper().Contains("PREFAULT:"))
                {
                    prefLine = i + 1;
                }
                // The PREFAULT: exclusion is needed because "PREFAULT:" itself contains "FAULT:".
                // Without it, the prefault header would also move faultLine.
                if (!fullCommand[i].ToUpper().Contains("PREFAULT:") && fullCommand[i].ToUpper().Contains("FAULT:"))
                {
                    faultLine = i + 1;
                }
                if (fullCommand[i].ToUpper().Contains("87 DIFFERENTIAL CURRENTS"))
                {
                    is87Diff = true;
                }

                // Column 0 is the row label, and columns 1 to 9 fill the ia, ib, ic, in, i2, va,
                // vb, vc and v1 fields in that order. A row with fewer than 10 tokens is skipped,
                // leaving those fields as they were.
                if (!is87Diff)
                {
                    if (i == prefLine)
                    {
                        if (splittedLine.Count >= 10)
                        {
                            prefault_iaMag = splittedLine[1]; prefault_ibMag = splittedLine[2]; prefault_icMag = splittedLine[3];
                            prefault_inMag = splittedLine[4]; prefault_i2Mag = splittedLine[5]; prefault_vaMag = splittedLine[6];
                            prefault_vbMag = splittedLine[7]; prefault_vcMag = splittedLine[8]; prefault_v1Mag = splittedLine[9];
                        }
                    }
                    // The angle row is taken to be the line directly after the magnitude row, so
                    // the PH fields line up column for column with the Mag fields.
                    if (i == prefLine + 1)
                    {
                        if (splittedLine.Count >= 10)
                        {
                            prefault_iaPH = splittedLine[1]; prefault_ibPH = splittedLine[2]; prefault_icPH = splittedLine[3];
                            prefault_inPH = splittedLine[4]; prefault_i2PH = splittedLine[5]; prefault_vaPH = splittedLine[6];
                            prefault_vbPH = splittedLine[7]; prefault_vcPH = splittedLine[8]; prefault_v1PH = splittedLine[9];
                        }
                    }
                    if (i == faultLine)
                    {
                        if (splittedLine.Count >= 10)
                        {
                            fault_iaMag = splittedLine[1]; fault_ibMag = splittedLine[2]; fault_icMag = splittedLine[3];
                            fault_inMag = splittedLine[4]; fault_i2Mag = splittedLine[5]; fault_vaMag = splittedLine[6];
                            fault_vbMag = splittedLine[7]; fault_vcMag = splittedLine[8]; fault_v1Mag = splittedLine[9];
                        }
                    }
                    if (i == faultLine + 1)
                    {
                        if (splittedLine.Count >= 10)
                        {
                            fault_iaPH = splittedLine[1]; fault_ibPH = splittedLine[2]; fault_icPH = splittedLine[3];
                            fault_inPH = splittedLine[4]; fault_i2PH = splittedLine[5]; fault_vaPH = splittedLine[6];
                            fault_vbPH = splittedLine[7]; fault_vcPH = splittedLine[8]; fault_v1PH = splittedLine[9];
                        }
                    }
                }

                // Differential rows carry five values after the label, filling ia, ib, ic, iq and
                // in in that order, so only 6 tokens are needed.
                if (is87Diff)
                {
                    if (i == prefLine)
                    {
                        if (splittedLine.Count >= 6)
                        {
                            diff_prefault_iaMag = splittedLine[1]; diff_prefault_ibMag = splittedLine[2]; diff_prefault_icMag = splittedLine[3];
                            diff_prefault_iqMag = splittedLine[4]; diff_prefault_inMag = splittedLine[5];
                        }
                    }
                    if (i == prefLine + 1)
                    {
                        if (splittedLine.Count >= 6)
                        {
                            diff_prefault_iaPH = splittedLine[1]; diff_prefault_ibPH = splittedLine[2]; diff_prefault_icPH = splittedLine[3];
                            diff_prefault_iqPH = splittedLine[4]; diff_prefault_inPH = splittedLine[5];
                        }
                    }
                    if (i == faultLine)
                    {
                        if (splittedLine.Count >= 6)
                        {
                            diff_fault_iaMag = splittedLine[1]; diff_fault_ibMag = splittedLine[2]; diff_fault_icMag = splittedLine[3];
                            diff_fault_iqMag = splittedLine[4]; diff_fault_inMag = splittedLine[5];
                        }
                    }
                    if (i == faultLine + 1)
                    {
                        if (splittedLine.Count >= 6)
                        {
                            diff_fault_iaPH = splittedLine[1]; diff_fault_ibPH = splittedLine[2]; diff_fault_icPH = splittedLine[3];
                            diff_fault_iqPH = splittedLine[4]; diff_fault_inPH = splittedLine[5];
                        }
                    }
                }
            }
        }

        //Check the event type. Returns false when the event is a TRIG.
        public bool IsTrig()
        {
            // Returns false only when the event type is TRIG in any letter case. Every other value
            // returns true, including the empty string left when no Event: line was parsed.
            if (this.eventType.ToUpper() == "TRIG")
                return false;
            return true;
        }

        //Print out everything that is stored
        public string FaultSummary_ToString()
        {
            // Produces 66 values, each preceded by a comma, so the row begins with a separator.
            // The values are the 10 header fields, then Mag/PH pairs for 9 prefault, 9 fault, 5
            // diff prefault and 5 diff fault quantities. Unparsed fields appear as empty columns,
            // and values keep any trailing space left from tokenizing.
            return "," + faultDate + "," + faultTime + "," + eventType + "," + flm + "," + twLocation + "," + zBasedLocation + "," + frequency + 
                "," + targets + "," + breaker1 + "," + breaker2 + "," +
                prefault_iaMag + "," + prefault_iaPH + "," + prefault_ibMag + "," + prefault_ibPH + "," + prefault_icMag + "," + prefault_icPH + "," + prefault_inMag + "," + prefault_inPH + "," + prefault_i2Mag + "," + prefault_i2PH + "," +
                prefault_vaMag + "," + prefault_vaPH + "," + prefault_vbMag + "," + prefault_vbPH + "," + prefault_vcMag + "," + prefault_vcPH + "," + prefault_v1Mag + "," + prefault_v1PH + "," +
                fault_iaMag + "," + fault_iaPH + "," + fault_ibMag + "," + fault_ibPH + "," + fault_icMag + "," + fault_icPH + "," + fault_inMag + "," + fault_inPH + "," + fault_i2Mag + "," + fault_i2PH + "," +
                fault_vaMag + "," + fault_vaPH + "," + fault_vbMag + "," + fault_vbPH + "," + fault_vcMag + "," + fault_vcPH + "," + fault_v1Mag + "," + fault_v1PH + "," +
                diff_prefault_iaMag + "," + diff_prefault_iaPH + "," + diff_prefault_ibMag + "," + diff_prefault_ibPH + "," + diff_prefault_icMag + "," + diff_prefault_icPH + "," + diff_prefault_iqMag + "," + diff_prefault_iqPH + "," + diff_prefault_inMag + "," + diff_prefault_inPH + "," +
                diff_fault_iaMag + "," + diff_fault_iaPH + "," + diff_fault_ibMag + "," + diff_fault_ibPH + "," + diff_fault_icMag + "," + diff_fault_icPH + "," + diff_fault_iqMag + "," + diff_fault_iqPH + "," + diff_fault_inMag + "," + diff_fault_inPH;
        }

        // Constructor
        public FaultSummary_Info(){ }
    }
}
