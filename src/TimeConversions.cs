/*
 * Static helpers that reshape date and time strings from device files into Unix seconds, 24-hour
 * clock times and MM/DD/YY dates. They keep no state; each works only on the string or array
 * passed in. ConvertCOMNAMETime and ConvertCOMNAMEDate return an empty string when the input fits
 * none of their layouts.
 */
using System;

namespace WaveAnalytics
{
    class TimeConversions
    {
        public static long GetUNIXTime(string filetime)
        {
            DateTime origTime = new DateTime(1970, 1, 1, 0, 0, 0, 0);       // Unix epoch
            long unixObj = 0;


            // Parsing uses the current culture, and the parsed value is subtracted from the epoch
            // as is, with no time-zone conversion. The cast drops any fractional second, and
            // unparsable text gives 0. "1970-01-01 00:01:30" returns 90.
            if (DateTime.TryParse(filetime, out DateTime temp))
            {
                unixObj = (long)(temp - origTime).TotalSeconds;
            }
            else
            {
                unixObj = 0;
            }

            return unixObj;
        }

        /*
         * This method assumes that dateTime is in the format 
         * datetime[0] = date,  datetime[1] = time,  datetime[2] = AM or PM
         * Returns a string with date in military format (pm times, and 12 am, converted to military)
         */
        public static string ConvertToMilitaryTime(string[] dateTime)
        {
            // The array is changed in place: dateTime[1] is overwritten and also returned. For PM
            // only the first three colon parts are kept, so "02:30:51:6800000000" becomes
            // "14:30:51". A time with fewer than three parts throws IndexOutOfRangeException.
            if (dateTime.Length == 3 && dateTime[2].Equals("PM"))
            {
                string[] timeSplit = dateTime[1].Split(':');
                //02:30:51:6800000000 PM
                // convert to int to convert to military time
                int hour;
                // 12 PM stays 12, and an hour that does not parse is left as written.
                if (int.TryParse(timeSplit[0], out hour) && hour != 12)                          
                {
                    hour += 12;
                    timeSplit[0] = hour.ToString();
                }
                dateTime[1] = timeSplit[0] + ":" + timeSplit[1] + ":" + timeSplit[2];
            }
            else if (dateTime.Length == 3 && dateTime[2].Equals("AM") && dateTime[1].StartsWith("12:"))
            {
                // "12:05:00" AM becomes "00:05:00"; other AM times, and arrays not of length 3,
                // come back unchanged.
                dateTime[1] = "00" + dateTime[1].Substring(2);
            }
            return dateTime[1];
        }

        // Need to convert time in this format 182704.00000000
        // to this 18:27:04.00000000
        // sometimes time is in this format 74318.0000000
        // must allow for this
        public static string ConvertCOMNAMETime(string time)
        {
            string newTime = "";
            // Six or more characters without a dot at index 5 are read as HHMMSS plus an optional
            // fraction. "182704.00000000" gives "18:27:04.00000000", and "182704" gives
            // "18:27:04".
            if (time.Length >= 6 && time.IndexOf('.') != 5)
            {
                string hours = time.Substring(0, 2);
                string minutes = time.Substring(2, 2);
                string seconds = time.Substring(4, 2);
                string millis = "";
                if (time.Length > 6)
                {
                    millis = time.Substring(6, time.Length - 6);
                }
                if (millis.Length == 0)
                {
                    newTime = hours + ":" + minutes + ":" + seconds;
                }
                if (millis.Length > 0)
                {
                    newTime = hours + ":" + minutes + ":" + seconds + "." + millis.TrimStart('.');
                }
            }
            else if (time.Length == 5 || time.IndexOf('.') == 5)
            {
                // A one-digit hour is read here: "74318.0000000" gives "7:43:18.0000000". Input
                // shorter than five characters reaches neither branch and returns the empty
                // string.
                string hours = time.Substring(0, 1);
                string minutes = time.Substring(1, 2);
                string seconds = time.Substring(3, 2);
                newTime = hours + ":" + minutes + ":" + seconds + time.Substring(5);
            }

            return newTime;
        }
        // Need to convert the date from this format 090927
        // format 1 is year/month/day
        // format 2 is day/month/year
        public static string ConvertCOMNAMEDate(string date, int type)
        {
            string newDate = "";
            // Both layouts come out as MM/DD/YY. Type 1 reads YYMMDD, so "090927" gives
            // "09/27/09"; type 2 reads DDMMYY. Input that is not six characters long, or any other
            // type, returns the empty string.
            if (date.Length == 6)
            {
                if(type == 1)
                {
                    string year = date.Substring(0, 2);
                    string month = date.Substring(2, 2);
                    string day = date.Substring(4, 2);
                    newDate = month + "/" + day + "/" + year; 
                }
                if(type == 2)
                {
                    string day = date.Substring(0, 2);
                    string month = date.Substring(2, 2);
                    string year = date.Substring(4, 2);
                    newDate = month + "/" + day + "/" + year; 
                }
            }
            return newDate;
        }

        // date for health log is in diff format less centry
        // 6/1/16 0:00
        // returns 06/01/16
        public static string ConvertCOMNAMEDateHealthLog(string time)
        {
            string newDate = "";
            string[] timeArray = time.Split(' ');
            if (timeArray.Length != 0)
            {
                if (timeArray[0].Contains("/"))
                {
                    // ex. 6/1/16
                    string[] origDate = timeArray[0].Split('/');
                    string yearOnly = "";
                    // A four-digit year keeps only its last two digits, and a one-digit month or
                    // day gets a leading zero, so "6/1/2016 0:00" gives "06/01/16". The date part
                    // must hold at least two slashes.
                    if (origDate[2].Length == 4)
                    {
                        yearOnly = origDate[2].Substring(2, 2);
                    }
                    else
                    {
                        yearOnly = origDate[2];
                    }
                    // if month is less than 10
                    if (origDate[0].Length == 1)
                    {
                        origDate[0] = "0" + origDate[0];
                    }
                    // if day is less than 10
                    if (origDate[1].Length == 1)
                    {
                        origDate[1] = "0" + origDate[1];
                    }

                    newDate = origDate[0] + "/" + origDate[1] + "/" + yearOnly;
                }
                // ex. 180601
                else
                {
                    // Without a slash the first word is read as YYMMDD and must be at least six
                    // characters, so "180601" gives "06/01/18".
                    string year = timeArray[0].Substring(0, 2);
                    string month = timeArray[0].Substring(2, 2);
                    string day = timeArray[0].Substring(4, 2);
                    newDate = month + "/" + day + "/" + year;
                }
            }
            return newDate;
        }
    }
}
