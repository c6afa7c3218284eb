namespace WaveAnalytics
{
    //Class that stores the device settings
    class DeviceSettings
    {
        private string name="";
        private string value="";
        private string unit="";
        private string primaryKey = "";

        //Constructor that takes in all the necessary components of device settings
        public DeviceSettings(string name, string value, string unit, string primaryKey)
        {
            this.name = name;
            // The value stays text and is never parsed here; its unit is kept separately.
            this.value = value;
            this.unit = unit;
            // The key is stored as passed in rather than built from the other fields, unlike
            // DeviceCounts, which joins substation and device.
            this.primaryKey = primaryKey;
        }

        //Retrive the name of the device setting
        public string GetName()
        {
            return name;
        }

        //Retrieve the setting value of the device setting
        public string GetValue()
        {
            return value;
        }

        //Retrieve the unit of the device setting value
        public string GetUnit()
        {
            return unit;
        }

        //Retrieve the primary key of the device setting
        public string GetPrimaryKey()
        {
            return primaryKey;
        }
    }
}
