/*
 * Reads the station battery block of a relay text reply into eight string fields and renders them
 * as a CSV fragment that begins with a comma. SEL411LParseMETBATCommand must run first; until then
 * IsUsed returns false and Battery_ToString yields only empty fields.
 */
using System;
using System.Collections.Generic;


namespace WaveAnalytics
{
    class Battery_Monitoring : SELParsers
    {
        /// <summary>
        /// The eight fields hold the values parsed from the VDC1 and VDC2 rows as text. Each stays
        /// empty until a matching row is read, and a later matching row overwrites it.
        /// </summary>
        private string vdc1 = "";
        private string vdc2 = "";

        private string vdcpo1 = "";
        private string vdcpo2 = "";

        private string vdcne1 = "";
        private string vdcne2 = "";

        private string vac1 = "";
        private string vac2 = "";

        /// <summary>
        /// Scans lines in order. A line containing STATION BATTERY, in any case, opens the block,
        /// and an empty line closes it; only VDC1 and VDC2 rows inside the block are read. Fields 1
        /// to 4 are indexed, so each such row must split into at least five fields.
        /// </summary>
        public void SEL411LParseMETBATCommand(List<string> fullCommand)
        {
            bool parseData = false;

            for (int x = 0; x < fullCommand.Count; x++)
            {
                if (fullCommand[x].ToUpper().Contains("STATION BATTERY"))
                {
                    parseData = true;
                }

                if (parseData)
                {
                    if (fullCommand[x].Contains("VDC1"))
                    {
                        List<string> split = SELDoubleSpaceParser(fullCommand[x]);
                        vdc1 = split[1].Trim();
                        vdcpo1 = split[2].Trim();
                        vdcne1 = split[3].Trim();
                        vac1 = split[4].Trim();
                    }
                    if (fullCommand[x].Contains("VDC2"))
                    {

                        List<string> split = SELDoubleSpaceParser(fullCommand[x]);
                        vdc2 = split[1].Trim();
                        vdcpo2 = split[2].Trim();
                        vdcne2 = split[3].Trim();
                        vac2 = split[4].Trim();
                    }
                    if (fullCommand[x].Length == 0)
                    {
                        parseData = false;
                    }
                }
                 
            }
        }

        /// <summary>
        /// Only vdc1 is checked, so a reply with a VDC2 row but no VDC1 row reports false.
        /// </summary>
        public bool IsUsed()
        {
            if (vdc1.Length > 0)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// The leading comma lets the result be appended to an existing CSV row; with nothing
        /// parsed it returns eight commas.
        /// </summary>
        public string Battery_ToString()
        {
            return "," + vdc1 + "," + vdcpo1 + "," + vdcne1 + "," + vac1 + "," + vdc2 + "," + vdcpo2 + "," + vdcne2 + "," + vac2;
        }
    }
}
