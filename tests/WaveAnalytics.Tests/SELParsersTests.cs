using System.Collections.Generic;
using Xunit;

namespace WaveAnalytics.Tests
{
    public class SELParsersTests
    {
        private class Page : SELParsers
        {
            public string DelimiterParser(string line, char delimiter) { return SELDelimiterParser(line, delimiter); }
            public string KeyParser(string line, string key1, string key2, string stopKey, int numberOfKeys, bool multiWord, bool firstOccurrence = false) { return SELKeyParser(line, key1, key2, stopKey, numberOfKeys, multiWord, firstOccurrence); }
            public List<string> DoubleSpace(string line) { return SELDoubleSpaceParser(line); }
            public List<string> SingleSpace(string line) { return SELSingleSpaceParser(line); }
        }

        private readonly Page page = new Page();

        [Fact]
        public void DelimiterParserTakesTheTextAfterTheFirstDelimiter()
        {
            Assert.Equal("0351S61H3351321", page.DelimiterParser("Part Number: 0351S61H3351321", ':'));
            Assert.Equal("10:48:32", page.DelimiterParser("Time: 10:48:32", ':'));
            Assert.Equal("", page.DelimiterParser("no delimiter here", ':'));
        }

        [Fact]
        public void KeyParserTakesOneWordAfterTheKey()
        {
            string line = "Relay 1  Date: 03/15/2017  Time: 10:48:32.125";
            Assert.Equal("03/15/2017", page.KeyParser(line, "Date:", "", "", 1, false, false));
            Assert.Equal("10:48:32.125", page.KeyParser(line, "Time:", "", "", 1, false, false));
            Assert.Equal("", page.KeyParser(line, "Event:", "", "", 1, false));
        }

        [Fact]
        public void KeyParserTakesSeveralWordsUpToTheStopKey()
        {
            string line = "RID =FEEDER 1     TID =STATION A";
            Assert.Equal("FEEDER 1", page.KeyParser(line, "RID", "", "TID", 1, true, false));
            Assert.Equal("STATION A", page.KeyParser(line, "TID", "", "RID", 1, true, false));
            Assert.Equal("UTC +5 hours", page.KeyParser("Offset: UTC +5 hours", "Offset", "offset", "NoSearch", 2, true, false));
        }

        [Fact]
        public void KeyParserUsesTheSecondKeyOnlyWhenAskedAndTheFirstIsMissing()
        {
            Assert.Equal("0351X", page.KeyParser("PartNumber=0351X", "Partnumber", "PartNumber", "", 2, false, false));
            Assert.Equal("", page.KeyParser("PartNumber=0351X", "Partnumber", "PartNumber", "", 1, false, false));
            Assert.Equal("", page.KeyParser("partnumber=0351X", "Partnumber", "PartNumber", "", 2, false, false));
        }

        [Fact]
        public void KeyParserTakesTheFirstOrTheLastPlaceOfTheKey()
        {
            string line = "PMV01 =  21.500   PMV17 =  0.000";
            Assert.Equal("21.500", page.KeyParser(line, "=", "", "", 1, false, true));
            Assert.Equal("0.000", page.KeyParser(line, "=", "", "", 1, false, false));
        }

        [Fact]
        public void SpaceParsersSplitTheLine()
        {
            Assert.Equal(new List<string> { "I MAG (A)", "100.1", "101.2" }, page.DoubleSpace("I MAG (A)       100.1      101.2"));
            Assert.Equal(new List<string> { "I", "MAG", "(A)", "100.1" }, page.SingleSpace("  I MAG (A)   100.1 "));
        }
    }
}
