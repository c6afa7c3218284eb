/*
 * Holds one named setting with its value, description, change date and primary key as read-only
 * strings. The constructor takes description before changeDate, the reverse of the field order, so
 * callers must pass the arguments in the constructor's order.
 */
using System;

namespace WaveAnalytics
{
    class LEDSettings
    {
        private String name = "";
        private String value = "";
        private String changeDate = "";
        private String description = "";
        private String primaryKey = "";

        public LEDSettings(String name, String value, String description, String changeDate, String primaryKey)
        {
            this.name = name;
            this.value = value;
            this.description = description;
            this.changeDate = changeDate;
            this.primaryKey = primaryKey;
        }

        public String GetName()
        {
            return name;
        }

        public String GetValue()
        {
            return value;
        }

        public String GetChangeDT()
        {
            return changeDate;
        }

        public String GetDescription()
        {
            return description;
        }

        public String GetPrimaryKey()
        {
            return primaryKey;
        }
    }
}
