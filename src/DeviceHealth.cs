using System;
using System.Linq;

namespace WaveAnalytics
{
    //Class that stores the events related to device health metrics from a device

    class DeviceHealth
    {
        public int numberOfSuccessfulConnections = 0;
        public int numberOfFailedConnections = 0;
        /// <summary>
        /// This 1900 value gives the first real timestamp something older to beat, and it must stay
        /// in a form TimeConversions.GetUNIXTime can parse.
        /// </summary>
        public string newestSuccessDateTime = "01/01/1900 01:00:00"; //init to hack
        public string newestFailedDateTime = "01/01/1900 01:00:00"; //init to hack
        public string lastSuccessfulConnectionDate = "";
        public string lastSuccessfulConnectionTime = "";
        public string lastFailedConnectionDate = "";
        public string lastFailedConnectionTime = "";
        public string lastErrorMessage = "";

        //Increases the number of sucessful connections every time we find one
        public void IncreaseSuccessfulConns()
        {
            this.numberOfSuccessfulConnections++;
        }

        //Increases the number of failed connections every time we find one
        public void IncreaseFailedConnections()
        {
            this.numberOfFailedConnections++;
        }

        //Sets the last failed connection time and date
        public void SetEmptyFailedTime(string date, string time)
        {
            // This leaves newestFailedDateTime alone, so a later SetLatestFailedTime still
            // compares against the old newest value and may overwrite these.
            this.lastFailedConnectionDate = date;
            this.lastFailedConnectionTime = time;
        }

        //Sets the last succeesful connection time and date
        public void SetEmptySuccessTime(string date, string time)
        {
            // This leaves newestSuccessDateTime alone, so SetLatestSuccessTime can still replace
            // these with a newer timestamp.
            this.lastSuccessfulConnectionDate = date;
            this.lastSuccessfulConnectionTime = time;
        }

        //Sets the last available error message
        public void SetLastErrorMessage(string error)
        {
            this.lastErrorMessage = error;
        }

        //Checks to see if this successful connection is the most current. Update the connection date and time.
        public void SetLatestSuccessTime(long filetime, string sfiletime)
        {
            long checkVal = TimeConversions.GetUNIXTime(this.newestSuccessDateTime);

            // The test is strictly greater, so an equal timestamp keeps the first one recorded.
            // filetime must be in the same units GetUNIXTime returns.
            if (filetime > checkVal)
            {
                this.newestSuccessDateTime = sfiletime;
                // sfiletime must hold the date and the time separated by one space; with no space
                // arr[1] is out of range, and extra spaces shift the parts.
                string[] arr = this.newestSuccessDateTime.Split(' ');
                this.lastSuccessfulConnectionDate = arr[0];
                this.lastSuccessfulConnectionTime = arr[1];
            }
        }

        //Checks to see if this failed connection is the most current. Update the connectino date and time.
        public void SetLatestFailedTime(long filetime, string sfiletime)
        {
            long checkVal = TimeConversions.GetUNIXTime(this.newestFailedDateTime);

            if (filetime > checkVal)
            {
                this.newestFailedDateTime = sfiletime;
                string[] arr = this.newestFailedDateTime.Split(' ');
                this.lastFailedConnectionDate = arr[0];
                this.lastFailedConnectionTime = arr[1];
            }
        }

        //Initialize the class
        public DeviceHealth(string deviceName, string stationName, string companyName)
        {
            this.deviceName = deviceName;
            this.stationName = stationName;
            this.companyName = companyName;
        }

        /// <summary>
        /// Field initializers run before the constructor body, so the constructor's values are kept
        /// even though these are declared later.
        /// </summary>
        public string deviceName = "";
        public string companyName = "";
        public string stationName = "";
    }
}
