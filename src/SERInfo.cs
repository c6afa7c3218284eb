namespace WaveAnalytics
{
    //Class that stores the state changes of one SER element in one interval
    class SERInfo
    {
        public string primaryKey = "";
        public string station = "";
        public string device = "";
        public string element = "";
        public string firstTime = "";
        public string lastTime = "";
        public string filename = "";
        public int intervalCount = 0;
        public int stateChangeCount = 0;
    }
}
