using System.Linq;

namespace WaveAnalytics
{
    //Class that stores events from individual devices
    class DeviceCounts
    {
        private int count = 0;
        private string date = "", time = "";
        private string substation = "", device = "";
        private string primaryKey = "";

        //Constructor that has all the components required for device counts
        public DeviceCounts(string substation, string device, string date, string time, int count)
        {
            this.substation = substation;
            this.device = device;
            this.date = date;
            this.time = time;
            this.count = count;

            // Built once here by joining substation and device with no separator, so substation
            // "North" and device "R1" give "NorthR1". Later calls to SetStation or SetDevice do
            // not change it.
            primaryKey = substation + device;
        }

        // Set the substation of the device 
        public void SetStation(string station)
        {
            this.substation = station;
        }

        //Set the name of the device
        public void SetDevice(string device)
        {
            this.device = device;
        }

        // Increment the number of events from that device
        public void IncrementCount()
        {
            this.count++;
        }

        //Get the substation of the device
        public string GetStation()
        {
            return this.substation;
        }

        //Get the name of the device
        public string GetDevice()
        {
            return this.device;
        }

        //Get the primary key. Primary key currently is the substation name and the device name
        public string GetKey()
        {
            return this.primaryKey;
        }

        //Get the number of events from the device
        public int GetCount()
        {
            return count;
        }

        public string DC_ToString()
        {
            // Fields are written in the order date, time, substation, device, count, joined by
            // commas with no quoting.
            return date + "," + time + "," + substation + "," + device + "," + count.ToString();
        }


    }
}
