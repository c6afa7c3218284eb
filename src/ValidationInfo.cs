/*
 * Plain bag of public fields describing one configured device and its settings, all starting empty
 * or zero, with no behavior of its own.
 */
namespace WaveAnalytics
{
    class ValidationInfo
    {
        public int fileCount = 0;
        public string configStationName = "";
        public string configDeviceName = "";
        public string IPaddress = "";
        public string portNumber = "";
        public string password = "";
        public string oscStationName = "";
        public string oscDeviceName = "";
        public string configType = "";
        public string enabled = "";
        public string filename = "";
    }
}
