namespace WaveAnalytics
{
    //Class that stores a setting of one numbered port (or breaker)
    class PortSettings
    {
        /// <summary>
        /// Every field is overwritten by the constructor, so these initial values are never
        /// observed.
        /// </summary>
        private string portName = "";
        private int portNumber = 0;
        private string portValue = "";
        private string unit = "";
        private string primaryKey = "";

        //Constructor that takes in all the necessary components of port settings
        public PortSettings(string portName, int portNumber, string portValue, string unit, string primaryKey)
        {
            // Values are stored exactly as passed: nothing is trimmed, checked or defaulted, so a
            // null argument reaches the getter as null.
            this.portName = portName;
            this.portNumber = portNumber;
            this.portValue = portValue;
            this.unit = unit;
            this.primaryKey = primaryKey;
        }

        //Retrieve the name of the port setting
        public string GetPortName()
        {
            return portName;
        }

        //Retrieve the number of the port
        public int GetPortNumber()
        {
            return portNumber;
        }

        //Retrieve the value of the port setting
        public string GetPortValue()
        {
            return portValue;
        }

        //Retrieve the unit of the port setting value
        public string GetUnit()
        {
            return unit;
        }

        //Retrieve the primary key of the port setting
        public string GetPrimaryKey()
        {
            return primaryKey;
        }
    }
}
