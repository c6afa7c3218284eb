/*
 * Holds the configured station, device name, IP address and protocol for one clock, plus the
 * device name reported separately, which stays empty until SetDeviceName is called.
 */
namespace WaveAnalytics
{
    class ValidateClocks
    {
        private string configStationName = "";
        private string configDeviceName = "";
        private string configIPaddress = "";
        /// <summary>
        /// Set only through SetDeviceName; the constructor's configured name stays in
        /// configDeviceName.
        /// </summary>
        private string deviceDeviceName = "";
        private string protocolType = "";

        public ValidateClocks(string configStationName, string configDeviceName, 
                               string configIPaddress, string protocolType)
        {
            this.configStationName = configStationName;
            this.configDeviceName = configDeviceName;
            this.configIPaddress = configIPaddress;
            this.protocolType = protocolType;
        }

        public void SetDeviceName(string deviceName)
        {
            deviceDeviceName = deviceName;
        }

        public string GetStationName()
        {
            return configStationName;
        }

        public string GetConfigDeviceName()
        {
            return configDeviceName;
        }

        public string GetDeviceDeviceName()
        {
            return deviceDeviceName;
        }

        public string GetConfigIP()
        {
            return configIPaddress;
        }

        public string GetProtocolType()
        {
            return protocolType;
        }


    }
}
