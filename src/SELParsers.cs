using System;
using System.Collections.Generic;
using System.Linq;

namespace WaveAnalytics
{
    //Base class of the SEL page parsers: pulls values out of the lines of a terminal capture
    class SELParsers
    {
        //Retrieve the text after the first delimiter of the line
        protected string SELDelimiterParser(string line, char delimiter)
        {
            // Only the first delimiter splits, so "A=B=C" with '=' gives "B=C". A line without the
            // delimiter gives an empty string.
            int index = line.IndexOf(delimiter);
            if (index == -1)
            {
                return "";
            }
            return line.Substring(index + 1).Trim();
        }

        //Retrieve the value that follows key1 (or key2 when numberOfKeys is 2): one word, or with multiWord the text up to stopKey
        protected string SELKeyParser(string line, string key1, string key2, string stopKey, int numberOfKeys, bool multiWord, bool firstOccurrence = false)
        {
            string key = key1;
            // key2 is tried only when two keys are allowed and key1 is empty or absent from the
            // line. key2 itself is not checked for presence here.
            if (numberOfKeys == 2 && (key1 == "" || line.IndexOf(key1, StringComparison.Ordinal) == -1))
            {
                key = key2;
            }
            if (key == "")
            {
                return "";
            }

            // The last occurrence wins unless firstOccurrence is set.
            int index = firstOccurrence ? line.IndexOf(key, StringComparison.Ordinal) : line.LastIndexOf(key, StringComparison.Ordinal);
            if (index == -1)
            {
                return "";
            }

            // Spaces, colons and equals signs after the key are skipped, so "TID = R1 X" with key
            // "TID" gives "R1" in one-word mode.
            string rest = line.Substring(index + key.Length).TrimStart(' ', ':', '=');
            if (!multiWord)
            {
                return rest.Split(' ')[0].Trim();
            }

            // An empty stopKey or "NoSearch" keeps the rest of the line.
            if (stopKey != "" && stopKey != "NoSearch")
            {
                int stopIndex = rest.IndexOf(stopKey, StringComparison.Ordinal);
                if (stopIndex != -1)
                {
                    rest = rest.Substring(0, stopIndex);
                }
            }
            return rest.Trim();
        }

        //Retrieve the pieces of the line between runs of two or more spaces
        protected List<string> SELDoubleSpaceParser(string line)
        {
            // Three spaces split into "A" and " B", and Trim removes that leading space.
            return line.Split(new string[] { "  " }, StringSplitOptions.None).Select(x => x.Trim()).Where(x => x != "").ToList();
        }

        //Retrieve the whitespace-separated words of the line
        protected List<string> SELSingleSpaceParser(string line)
        {
            return line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries).ToList();
        }
    }
}
