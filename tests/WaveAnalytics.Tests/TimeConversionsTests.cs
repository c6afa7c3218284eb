/*
 * Fixes the expected outputs of the TimeConversions string helpers: compact times, six-digit dates
 * in two orders, padded health-log dates, and 12-hour times turned into 24-hour times.
 */
using Xunit;

namespace WaveAnalytics.Tests
{
    public class TimeConversionsTests
    {
        [Fact]
        public void COMNAMETimeGetsColonsAndOneDotBeforeTheFraction()
        {
            Assert.Equal("18:27:04.00000000", TimeConversions.ConvertCOMNAMETime("182704.00000000"));
            // With nine digits and no dot, the first six become hh:mm:ss and the remaining three
            // become the fraction after one inserted dot.
            Assert.Equal("12:00:00.000", TimeConversions.ConvertCOMNAMETime("120000000"));
            Assert.Equal("13:45:00", TimeConversions.ConvertCOMNAMETime("134500"));
            // Five digits are read as a one-digit hour, so 74318 gives 7:43:18 without a leading
            // zero.
            Assert.Equal("7:43:18", TimeConversions.ConvertCOMNAMETime("74318"));
            Assert.Equal("7:43:18.0000000", TimeConversions.ConvertCOMNAMETime("74318.0000000"));
        }

        [Fact]
        public void COMNAMEDateReadsYearFirstOrDayFirst()
        {
            Assert.Equal("01/15/24", TimeConversions.ConvertCOMNAMEDate("240115", 1));
            Assert.Equal("01/15/24", TimeConversions.ConvertCOMNAMEDate("150124", 2));
            // Format 1 reads yymmdd and format 2 reads ddmmyy, and a five-digit input yields an
            // empty string.
            Assert.Equal("", TimeConversions.ConvertCOMNAMEDate("24011", 1));
        }

        [Fact]
        public void HealthLogDateIsPaddedAndLosesTheCentury()
        {
            Assert.Equal("06/01/16", TimeConversions.ConvertCOMNAMEDateHealthLog("6/1/16 0:00"));
            Assert.Equal("12/25/16", TimeConversions.ConvertCOMNAMEDateHealthLog("12/25/2016 13:00"));
            Assert.Equal("06/01/18", TimeConversions.ConvertCOMNAMEDateHealthLog("180601"));
        }

        [Fact]
        public void MilitaryTimeAddsTwelveHoursAfterNoonOnly()
        {
            Assert.Equal("13:00:30", TimeConversions.ConvertToMilitaryTime(new[] { "1/15/24", "1:00:30", "PM" }));
            Assert.Equal("12:10:00", TimeConversions.ConvertToMilitaryTime(new[] { "1/15/24", "12:10:00", "PM" }));
            Assert.Equal("1:00:30", TimeConversions.ConvertToMilitaryTime(new[] { "1/15/24", "1:00:30", "AM" }));
            // Twelve AM maps to hour 00 while 12 PM stays 12, and other AM hours pass through
            // unpadded.
            Assert.Equal("00:10:00", TimeConversions.ConvertToMilitaryTime(new[] { "1/15/24", "12:10:00", "AM" }));
        }
    }
}
