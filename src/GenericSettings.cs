/*
 * Holds one named setting value with its change date, primary key and instance as plain strings
 * read through getters; the setting name is the only field the constructor does not set, and it
 * stays empty until SetSettingName is called.
 */
using System;

namespace WaveAnalytics
{
    class GenericSettings
    {
        private String name = "";
        private String value = "";
        private String changeDate = "";
        private String primaryKey = "";
        private String instance = "";
        private String settingName = "";

        public GenericSettings(String name, String value, String changeDate, String primaryKey, String instance)
        {
            this.name = name;
            this.value = value;
            this.changeDate = changeDate;
            this.primaryKey = primaryKey;
            this.instance = instance;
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

        public String GetPrimaryKey()
        {
            return primaryKey;
        }

        public String GetInstance()
        {
            return instance;
        }

        public String GetSettingName()
        {
            return settingName;
        }

        /// <summary>
        /// The only setter; every other field is fixed when the object is constructed.
        /// </summary>
        public void SetSettingName(String settingName)
        {
            this.settingName = settingName;
        }
    }
}
