/*
 * Gathers the parsed replies of one relay's command session into per-category holder objects, then
 * writes them out as CSV rows. Each Parse method takes an integer model code and the raw reply
 * lines, picks a parser variant by that code, and creates the holder on first use behind an isUsed
 * flag, so later commands merge into the same object. The output methods prefix every row with the
 * collection date and time, the relay's own date and time, and the substation and device names.
 * Those that take a dictionary skip rows whose value equals the remembered one. Output reads
 * generalCommishInfo, so a Parse call that creates it must come first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;

namespace WaveAnalytics {
    class CommissioningInfo {

        //Node Usage
        public bool isUsed_COM, isUsed_MET, isUsed_BRK, isUsed_FSR, isUsed_TMP, isUsed_BMT, isUsed_BMD, isUsed_FMM, isUsed_TAR, isUsed_SET, isPeriodic, isUsed_BVM, isUsed_PRT;

        //Defaults
        String cpuDate = "", cpuTime = "", givenSubstationName = "", givenDeviceName = "", primaryKey = "", deviceType = "";

        /// <summary>
        /// Guards generalCommishInfo: false means the field is still null, and the next GCM-style
        /// Parse call must construct it before parsing into it.
        /// </summary>
        bool isUsed_GCM;

        //Class Vars
        GeneralCommish_Info generalCommishInfo;
        /// <summary>
        /// Filled by the SHO, SHOL, SHOA, CST, METPMV and TEC parsers, guarded by isUsed_SET;
        /// OutputGeneralSettings and OutputTemps both read from it.
        /// </summary>
        GeneralSettings generalSELSettings;
        /// <summary>
        /// Shared by the feeder paths (flag isUsed_MET) and the transformer paths (flag
        /// isUsed_TMP); which flag is set decides which ToString method prints it.
        /// </summary>
        Metering_Info metering;
        Comm87L_Info communications;
        FaultSummary_Info faultSummary;
        Bus_Metering_Info busMetering;
        Bus_Metering_Diff_Info busMeteringDiff;
        /// <summary>
        /// Built by ParseTARCommands and read by OutputTargets, which does not test isUsed_TAR, so
        /// targets must have been parsed before output.
        /// </summary>
        Targets selTargets;
        Feeder_Metering_Maximums phaseMaxMins;
        /// <summary>
        /// Kept only once Battery_Monitoring.IsUsed reports true; until then each METBAT reply
        /// builds a fresh instance.
        /// </summary>
        Battery_Monitoring dcBatteryVoltage;
        /// <summary>
        /// Grows by one entry per BRE reply whose parse succeeds; nothing removes entries, so each
        /// call adds to the list.
        /// </summary>
        List<Breaker_Info> breakers = new List<Breaker_Info>();
        /// <summary>
        /// Read by GetErrorLog, which returns null while the list is empty.
        /// </summary>
        List<String> errorLog = new List<String>();


        /// <summary>
        /// Stores the identity and collection timestamp, then derives the model string from the
        /// device name. The key is only held for GetPrimaryKey. The date and time become the first
        /// two columns of every output row.
        /// </summary>
        public CommissioningInfo(String substationName, String deviceName, String date, String time, String key) {

            givenSubstationName = substationName;
            givenDeviceName = deviceName;
            cpuDate = date;
            cpuTime = time;
            primaryKey = key;

            // Each tag includes the closing parenthesis, so "351)" does not match a name holding
            // "351A)", and the first match returns. A name with none of the tags leaves deviceType
            // as an empty string.
            if (deviceName.Contains("311L)")) {
                deviceType = "311L";
                return;
            }
            if (deviceName.Contains("351)")) {
                deviceType = "351";
                return;
            }
            if (deviceName.Contains("351A)")) {
                deviceType = "351A";
                return;
            }
            if (deviceName.Contains("411L)")) {
                deviceType = "411L";
                return;
            }
            if (deviceName.Contains("421)")) {
                deviceType = "421";
                return;
            }
            if (deviceName.Contains("451)")) {
                deviceType = "451";
                return;
            }
            if (deviceName.Contains("487B)")) {
                deviceType = "487B";
                return;
            }
            if (deviceName.Contains("487E)")) {
                deviceType = "487E";
                return;
            }
            if (deviceName.Contains("401)")) {
                deviceType = "401";
                return;
            }
            if (deviceName.Contains("2411)")) {
                deviceType = "2411";
                return;
            }
            if (deviceName.Contains("2440)")) {
                deviceType = "2440";
                return;
            }
            if (deviceName.Contains("751)")) {
                deviceType = "751";
                return;
            }

        }

        /// <summary>
        /// Routes the ID reply to the 300/400 parser for codes 1 through 8 and to the 2411 parser
        /// for code 9; any other code does nothing. The blocks are separate ifs, but their code
        /// sets do not overlap, so at most one runs.
        /// </summary>
        public void ParseIDCommand(int deviceType, List<String> commandReply) {
            //SEL-300 Parsing Conditional
            if (deviceType == 1) {

                // First use constructs the holder with the name, collection time and the model
                // string from the constructor; later calls reuse it so values from earlier
                // commands are kept.
                if (this.isUsed_GCM) {

                    generalCommishInfo.SEL300and400ParseIDCommand(commandReply);

                } else {
                    // this.deviceType is the string field set in the constructor, not the integer
                    // parameter of the same name.
                    generalCommishInfo = new GeneralCommish_Info(givenSubstationName, givenDeviceName, cpuDate, cpuTime, this.deviceType);
                    generalCommishInfo.SEL300and400ParseIDCommand(commandReply);
                    this.isUsed_GCM = true;
                }

            }
            //SEL-300 Parsing Conditional

            if (deviceType == 2) { //SEL-351

                if (this.isUsed_GCM) {
                    generalCommishInfo.SEL300and400ParseIDCommand(commandReply);
                } else {
                    generalCommishInfo = new GeneralCommish_Info(givenSubstationName, givenDeviceName, cpuDate, cpuTime, this.deviceType);
                    generalCommishInfo.SEL300and400ParseIDCommand(commandReply);
                    this.isUsed_GCM = true;
                }

            }

            if (deviceType == 3 || deviceType == 4 || deviceType == 5 || deviceType == 6 || deviceType == 7 || deviceType == 8) { //SEL-411L

                if (this.isUsed_GCM) {
                    generalCommishInfo.SEL300and400ParseIDCommand(commandReply);
                } else {
                    generalCommishInfo = new GeneralCommish_Info(givenSubstationName, givenDeviceName, cpuDate, cpuTime, this.deviceType);
                    generalCommishInfo.SEL300and400ParseIDCommand(commandReply);
                    this.isUsed_GCM = true;
                }

            }

            if (deviceType == 9) { //SEL-2411

                if (this.isUsed_GCM) {
                    generalCommishInfo.SEL2411ParseIDCommand(commandReply);
                } else {
                    generalCommishInfo = new GeneralCommish_Info(givenSubstationName, givenDeviceName, cpuDate, cpuTime, this.deviceType);
                    generalCommishInfo.SEL2411ParseIDCommand(commandReply);
                    this.isUsed_GCM = true;
                }

            }
        }
        
        /// <summary>
        /// Picks the VER parser by model: code 1 uses the 311L variant, code 2 the 351 variant,
        /// codes 3 through 8 the 400 variant. Code 9 and any other code are ignored.
        /// </summary>
        public void ParseVERCommand(int deviceType, List<String> commandReply) {
            //SEL-300 Parsing Conditional
            if (deviceType == 1) {

                if (this.isUsed_GCM) {

                    generalCommishInfo.SEL311LParseVERCommand(commandReply);

                } else {
                    generalCommishInfo = new GeneralCommish_Info(givenSubstationName, givenDeviceName, cpuDate, cpuTime, this.deviceType);
                    generalCommishInfo.SEL311LParseVERCommand(commandReply);
                    this.isUsed_GCM = true;
                }

            }
            //SEL-300 Parsing Conditional

            if (deviceType == 2) { //SEL-351

                if (this.isUsed_GCM) {
                    generalCommishInfo.SEL351ParseVERCommand(commandReply);
                } else {
                    generalCommishInfo = new GeneralCommish_Info(givenSubstationName, givenDeviceName, cpuDate, cpuTime, this.deviceType);
                    generalCommishInfo.SEL351ParseVERCommand(commandReply);
                    this.isUsed_GCM = true;
                }

            }

            if (deviceType == 3 || deviceType == 4 || deviceType == 5 || deviceType == 6 || deviceType == 7 || deviceType == 8) { //SEL-411L

                if (this.isUsed_GCM) {
                    generalCommishInfo.SEL400ParseVERCommand(commandReply);
                } else {
                    generalCommishInfo = new GeneralCommish_Info(givenSubstationName, givenDeviceName, cpuDate, cpuTime, this.deviceType);
                    generalCommishInfo.SEL400ParseVERCommand(commandReply);
                    this.isUsed_GCM = true;
                }

            }
        }

        /// <summary>
        /// Only codes 3 through 8 have a STA A parser; other codes leave the state unchanged and do
        /// not create generalCommishInfo.
        /// </summary>
        public void ParseSTAACommand(int deviceType, List<String> commandReply) {

            if (deviceType == 3 || deviceType == 4 || deviceType == 5 || deviceType == 6 || deviceType == 7 || deviceType == 8) { //SEL-411L

                if (this.isUsed_GCM) {
                    generalCommishInfo.SEL400ParseSTAACommand(commandReply);
                } else {
                    generalCommishInfo = new GeneralCommish_Info(givenSubstationName, givenDeviceName, cpuDate, cpuTime, this.deviceType);
                    generalCommishInfo.SEL400ParseSTAACommand(commandReply);
                    this.isUsed_GCM = true;
                }

            }

        }

        /// <summary>
        /// Besides parsing, this sets isUsed_PRT for codes 2 through 9, marking that port data is
        /// present. Codes 1 and anything outside 1 through 9 skip both the parse and the flag.
        /// </summary>
        public void ParseETHCommand(int deviceType, List<String> commandReply) {

            if (deviceType == 2) { //SEL-351

                if (this.isUsed_GCM) {
                    generalCommishInfo.SEL400and351ParseETHCommand(commandReply);
                    // isUsed_PRT is set whether or not the reply held any port entries; it records
                    // only that this command was routed.
                    this.isUsed_PRT = true;
                } else {
                    generalCommishInfo = new GeneralCommish_Info(givenSubstationName, givenDeviceName, cpuDate, cpuTime, this.deviceType);
                    generalCommishInfo.SEL400and351ParseETHCommand(commandReply);
                    this.isUsed_GCM = true;
                    this.isUsed_PRT = true;
                }

            }

            if (deviceType == 3 || deviceType == 4 || deviceType == 5 || deviceType == 6 || deviceType == 7 || deviceType == 8) { //SEL-411L

                if (this.isUsed_GCM) {
                    generalCommishInfo.SEL400and351ParseETHCommand(commandReply);
                    this.isUsed_PRT = true;
                } else {
                    generalCommishInfo = new GeneralCommish_Info(givenSubstationName, givenDeviceName, cpuDate, cpuTime, this.deviceType);
                    generalCommishInfo.SEL400and351ParseETHCommand(commandReply);
                    this.isUsed_GCM = true;
                    this.isUsed_PRT = true;
                }

            }

            if (deviceType == 9) { //SEL-2411

                if (this.isUsed_GCM) {
                    generalCommishInfo.SEL2411ParseETHCommand(commandReply);
                    this.isUsed_PRT = true;
                } else {
                    generalCommishInfo = new GeneralCommish_Info(givenSubstationName, givenDeviceName, cpuDate, cpuTime, this.deviceType);
                    generalCommishInfo.SEL2411ParseETHCommand(commandReply);
                    this.isUsed_GCM = true;
                    this.isUsed_PRT = true;
                }

            }
        }

        /// <summary>
        /// Codes 1 and 2 share the 300 TIME parser, codes 3 through 8 use the 400 parser, and code
        /// 9 the 2411 parser.
        /// </summary>
        public void ParseTIMECommand(int deviceType, List<String> commandReply) {
            //SEL-300 Parsing Conditional
            if (deviceType == 1) {

                if (this.isUsed_GCM) {

                    generalCommishInfo.SEL300ParseTIMECommand(commandReply);

                } else {
                    generalCommishInfo = new GeneralCommish_Info(givenSubstationName, givenDeviceName, cpuDate, cpuTime, this.deviceType);
                    generalCommishInfo.SEL300ParseTIMECommand(commandReply);
                    this.isUsed_GCM = true;
                }

            }
            //SEL-300 Parsing Conditional

            if (deviceType == 2) { //SEL-351

                if (this.isUsed_GCM) {
                    generalCommishInfo.SEL300ParseTIMECommand(commandReply);
                } else {
                    generalCommishInfo = new GeneralCommish_Info(givenSubstationName, givenDeviceName, cpuDate, cpuTime, this.deviceType);
                    generalCommishInfo.SEL300ParseTIMECommand(commandReply);
                    this.isUsed_GCM = true;
                }

            }

            if (deviceType == 3 || deviceType == 4 || deviceType == 5 || deviceType == 6 || deviceType == 7 || deviceType == 8) { //SEL-411L

                if (this.isUsed_GCM) {
                    generalCommishInfo.SEL400ParseTIMECommand(commandReply);
                } else {
                    generalCommishInfo = new GeneralCommish_Info(givenSubstationName, givenDeviceName, cpuDate, cpuTime, this.deviceType);
                    generalCommishInfo.SEL400ParseTIMECommand(commandReply);
                    this.isUsed_GCM = true;
                }

            }

            if (deviceType == 9) { //SEL-2411

                if (this.isUsed_GCM) {
                    generalCommishInfo.SEL2411ParseTIMECommand(commandReply);
                } else {
                    generalCommishInfo = new GeneralCommish_Info(givenSubstationName, givenDeviceName, cpuDate, cpuTime, this.deviceType);
                    generalCommishInfo.SEL2411ParseTIMECommand(commandReply);
                    this.isUsed_GCM = true;
                }

            }
        }

        /// <summary>
        /// Follows the same routing as ParseTIMECommand: 300 parser for codes 1 and 2, 400 for 3
        /// through 8, 2411 for 9.
        /// </summary>
        public void ParseDATECommand(int deviceType, List<String> commandReply) {
            //SEL-300 Parsing Conditional
            if (deviceType == 1) {

                if (this.isUsed_GCM) {

                    generalCommishInfo.SEL300ParseDATECommand(commandReply);

                } else {
                    generalCommishInfo = new GeneralCommish_Info(givenSubstationName, givenDeviceName, cpuDate, cpuTime, this.deviceType);
                    generalCommishInfo.SEL300ParseDATECommand(commandReply);
                    this.isUsed_GCM = true;
                }

            }
            //SEL-300 Parsing Conditional

            if (deviceType == 2) { //SEL-351

                if (this.isUsed_GCM) {
                    generalCommishInfo.SEL300ParseDATECommand(commandReply);
                } else {
                    generalCommishInfo = new GeneralCommish_Info(givenSubstationName, givenDeviceName, cpuDate, cpuTime, this.deviceType);
                    generalCommishInfo.SEL300ParseDATECommand(commandReply);
                    this.isUsed_GCM = true;
                }

            }

            if (deviceType == 3 || deviceType == 4 || deviceType == 5 || deviceType == 6 || deviceType == 7 || deviceType == 8) { //SEL-411L

                if (this.isUsed_GCM) {
                    generalCommishInfo.SEL400ParseDATECommand(commandReply);
                } else {
                    generalCommishInfo = new GeneralCommish_Info(givenSubstationName, givenDeviceName, cpuDate, cpuTime, this.deviceType);
                    generalCommishInfo.SEL400ParseDATECommand(commandReply);
                    this.isUsed_GCM = true;
                }

            }

            if (deviceType == 9) { //SEL-2411

                if (this.isUsed_GCM) {
                    generalCommishInfo.SEL2411ParseDATECommand(commandReply);
                } else {
                    generalCommishInfo = new GeneralCommish_Info(givenSubstationName, givenDeviceName, cpuDate, cpuTime, this.deviceType);
                    generalCommishInfo.SEL2411ParseDATECommand(commandReply);
                    this.isUsed_GCM = true;
                }

            }
        }

        /// <summary>
        /// Handles only code 2 and codes 3 through 8; code 1 and code 9 replies to TIME Q are
        /// dropped.
        /// </summary>
        public void ParseTIMEQCommand(int deviceType, List<String> commandReply) {

            if (deviceType == 2) { //SEL-351

                if (this.isUsed_GCM) {

                    generalCommishInfo.SEL351ParseTIMEQCommand(commandReply);

                } else {
                    generalCommishInfo = new GeneralCommish_Info(givenSubstationName, givenDeviceName, cpuDate, cpuTime, this.deviceType);
                    generalCommishInfo.SEL351ParseTIMEQCommand(commandReply);
                    this.isUsed_GCM = true;
                }

            }

            if (deviceType == 3 || deviceType == 4 || deviceType == 5 || deviceType == 6 || deviceType == 7 || deviceType == 8) { //SEL-411L

                if (this.isUsed_GCM) {
                    generalCommishInfo.SEL400ParseTIMEQCommand(commandReply);
                } else {
                    generalCommishInfo = new GeneralCommish_Info(givenSubstationName, givenDeviceName, cpuDate, cpuTime, this.deviceType);
                    generalCommishInfo.SEL400ParseTIMEQCommand(commandReply);
                    this.isUsed_GCM = true;
                }

            }

        }

        /// <summary>
        /// Only codes 3 through 8 are parsed; the reply is ignored for every other code.
        /// </summary>
        public void ParseCOMPTPCommand(int deviceType, List<String> commandReply) {

            if (deviceType == 3 || deviceType == 4 || deviceType == 5 || deviceType == 6 || deviceType == 7 || deviceType == 8) { //SEL-411L

                if (this.isUsed_GCM) {
                    generalCommishInfo.SEL400ParseCOMPTPCommand(commandReply);
                } else {
                    generalCommishInfo = new GeneralCommish_Info(givenSubstationName, givenDeviceName, cpuDate, cpuTime, this.deviceType);
                    generalCommishInfo.SEL400ParseCOMPTPCommand(commandReply);
                    this.isUsed_GCM = true;
                }

            }

        }

        /// <summary>
        /// Only code 9 has an SER 48 parser; other codes are no-ops.
        /// </summary>
        public void ParseSER48Command(int deviceType, List<String> commandReply) {
            if (deviceType == 9) { //SEL-2411

                if (this.isUsed_GCM) {
                    generalCommishInfo.SEL2411ParseSER48Command(commandReply);
                } else {
                    generalCommishInfo = new GeneralCommish_Info(givenSubstationName, givenDeviceName, cpuDate, cpuTime, this.deviceType);
                    generalCommishInfo.SEL2411ParseSER48Command(commandReply);
                    this.isUsed_GCM = true;
                }

            }

        }

        /// <summary>
        /// One SHO reply feeds two holders: the settings holder first, then generalCommishInfo.
        /// Each is created on first use independently, so either can exist without the other.
        /// </summary>
        public void ParseSHOCommands(int deviceType, List<String> commandReply) {

            // Codes 1 and 2 share the 300 parsers here, while other commands give code 2 its own
            // 351 variants.
            if (deviceType == 1 || deviceType == 2) { //SEL-300 / Beta


                //Parse Settings Commands
                if (this.isUsed_SET) {

                    generalSELSettings.SEL300ParseSHOCommand(commandReply);

                } else {
                    generalSELSettings = new GeneralSettings();
                    generalSELSettings.SEL300ParseSHOCommand(commandReply);
                    this.isUsed_SET = true;
                }

                //Parse General Commish Commands
                if (this.isUsed_GCM) {

                    generalCommishInfo.SEL300ParseSHOCommand(commandReply);

                } else {
                    generalCommishInfo = new GeneralCommish_Info(givenSubstationName, givenDeviceName, cpuDate, cpuTime, this.deviceType);
                    generalCommishInfo.SEL300ParseSHOCommand(commandReply);
                    this.isUsed_GCM = true;
                }

            }

            // Same two-step split as above, using the 400 variants of both parsers.
            if (deviceType == 3 || deviceType == 4 || deviceType == 5 || deviceType == 6 || deviceType == 7 || deviceType == 8) { //SEL-400


                //Parse Settings Commands
                if (this.isUsed_SET) {

                    generalSELSettings.SEL400ParseSHOCommand(commandReply);

                } else {
                    generalSELSettings = new GeneralSettings();
                    generalSELSettings.SEL400ParseSHOCommand(commandReply);
                    this.isUsed_SET = true;
                }

                //Parse General Commish Commands
                if (this.isUsed_GCM) {

                    generalCommishInfo.SEL400ParseSHOCommand(commandReply);

                } else {
                    generalCommishInfo = new GeneralCommish_Info(givenSubstationName, givenDeviceName, cpuDate, cpuTime, this.deviceType);
                    generalCommishInfo.SEL400ParseSHOCommand(commandReply);
                    this.isUsed_GCM = true;
                }

            }

            // Same two-step split, using the 2411 variants.
            if (deviceType == 9) { //SEL-2411


                //Parse Settings Commands
                if (this.isUsed_SET) {

                    generalSELSettings.SEL2411ParseSHOCommand(commandReply);

                } else {
                    generalSELSettings = new GeneralSettings();
                    generalSELSettings.SEL2411ParseSHOCommand(commandReply);
                    this.isUsed_SET = true;
                }

                //Parse General Commish Commands
                if (this.isUsed_GCM) {

                    generalCommishInfo.SEL2411ParseSHOCommand(commandReply);

                } else {
                    generalCommishInfo = new GeneralCommish_Info(givenSubstationName, givenDeviceName, cpuDate, cpuTime, this.deviceType);
                    generalCommishInfo.SEL2411ParseSHOCommand(commandReply);
                    this.isUsed_GCM = true;
                }

            }

        }

        /// <summary>
        /// Unlike ParseSHOCommands, this fills only the settings holder. Codes 1, 2 and 9 reuse
        /// their plain SHO parsers; codes 3 through 8 get the dedicated SHOL parser.
        /// </summary>
        public void ParseSHOLCommand(int deviceType, List<String> commandReply) {

            if (deviceType == 1 || deviceType == 2) { //SEL-300 / Beta


                //Parse Settings Commands
                if (this.isUsed_SET) {

                    generalSELSettings.SEL300ParseSHOCommand(commandReply);

                } else {
                    generalSELSettings = new GeneralSettings();
                    generalSELSettings.SEL300ParseSHOCommand(commandReply);
                    this.isUsed_SET = true;
                }

            }

            if (deviceType == 3 || deviceType == 4 || deviceType == 5 || deviceType == 6 || deviceType == 7 || deviceType == 8) { //SEL-400


                //Parse Settings Commands
                if (this.isUsed_SET) {

                    generalSELSettings.SEL400ParseSHOLCommand(commandReply);

                } else {
                    generalSELSettings = new GeneralSettings();
                    generalSELSettings.SEL400ParseSHOLCommand(commandReply);
                    this.isUsed_SET = true;
                }

            }

            if (deviceType == 9) { //SEL-2411


                //Parse Settings Commands
                if (this.isUsed_SET) {

                    generalSELSettings.SEL2411ParseSHOCommand(commandReply);

                } else {
                    generalSELSettings = new GeneralSettings();
                    generalSELSettings.SEL2411ParseSHOCommand(commandReply);
                    this.isUsed_SET = true;
                }

            }
        }

        /// <summary>
        /// Fills only the settings holder. Codes 1 and 2 reuse the 300 SHO parser; code 9 is not
        /// handled and its reply is dropped.
        /// </summary>
        public void ParseSHOACommand(int deviceType, List<String> commandReply) { //Looks like a 400 specific thing, but might have equivalence in other series

            if (deviceType == 1 || deviceType == 2) { //SEL-300 / Beta


                //Parse Settings Commands
                if (this.isUsed_SET) {

                    generalSELSettings.SEL300ParseSHOCommand(commandReply);

                } else {
                    generalSELSettings = new GeneralSettings();
                    generalSELSettings.SEL300ParseSHOCommand(commandReply);
                    this.isUsed_SET = true;
                }
            }

            if (deviceType == 3 || deviceType == 4 || deviceType == 5 || deviceType == 6 || deviceType == 7 || deviceType == 8) { //SEL-400


                //Parse Settings Commands
                if (this.isUsed_SET) {

                    generalSELSettings.SEL400ParseSHOACommand(commandReply);

                } else {
                    generalSELSettings = new GeneralSettings();
                    generalSELSettings.SEL400ParseSHOACommand(commandReply);
                    this.isUsed_SET = true;
                }

            }
        }

        /// <summary>
        /// Only code 3 is parsed. A new Comm87L_Info replaces any earlier one on every call, so
        /// only the latest reply is kept rather than merged.
        /// </summary>
        public void ParseCOM87LCommand(int deviceType, List<String> commandReply) {


            if (deviceType == 3) { //SEL-411L


                //Parse Communications Commands
                this.isUsed_COM = true;
                communications = new Comm87L_Info();
                communications.SEL411LParseCOM87LCommand(commandReply);

            }

        }

        /// <summary>
        /// The metering holder depends on the code. Code 6 goes to busMetering. Codes 2, 3, 5 and 7
        /// go to the shared metering field. Codes 1, 4, 8 and 9 are ignored.
        /// </summary>
        public void ParseMETCommand(int deviceType, List<String> commandReply) {
            if (deviceType == 2) {

                if (this.isUsed_MET) {
                    this.metering.SEL351ParseMETCommand(commandReply);
                } else {
                    this.metering = new Metering_Info();
                    this.metering.SEL351ParseMETCommand(commandReply);
                    this.isUsed_MET = true;
                }
            }

            // Codes 3 and 5 both use the 411L parser and share isUsed_MET with code 2.
            if (deviceType == 3 || deviceType == 5) { //SEL-411L

                if (this.isUsed_MET) {
                    this.metering.SEL411LParseMETCommand(commandReply);
                } else {
                    this.metering = new Metering_Info();
                    this.metering.SEL411LParseMETCommand(commandReply);
                    this.isUsed_MET = true;
                }

            }

            if (deviceType == 6) { //SEL-487B


                // Bus metering has its own holder and flag, so a 487B reply never touches the
                // metering field.
                if (this.isUsed_BMT) {
                    this.busMetering.SEL487BParseMETCommand(commandReply);
                } else {
                    this.busMetering = new Bus_Metering_Info();
                    this.busMetering.SEL487BParseMETCommand(commandReply);
                    this.isUsed_BMT = true;
                }

            }

            if (deviceType == 7) { //SEL-487E

                // Code 7 is guarded by isUsed_TMP rather than isUsed_MET, so its data is emitted
                // by the Transformer_* ToString methods, not the Feeder_* ones.
                if (this.isUsed_TMP) {
                    this.metering.SEL487EParseMETCommand(commandReply);
                } else {
                    this.metering = new Metering_Info();
                    this.metering.SEL487EParseMETCommand(commandReply);
                    this.isUsed_TMP = true;
                }

            }

        }

        /// <summary>
        /// Parses the CST reply into the settings holder for codes 3 through 8; it shares the
        /// isUsed_SET guard, so values add to those from SHO replies.
        /// </summary>
        public void ParseCSTCommand(int deviceType, List<String> commandReply) {

            if (deviceType == 3 || deviceType == 4 || deviceType == 5 || deviceType == 6 || deviceType == 7 || deviceType == 8) { //SEL-411L


                if (this.isUsed_SET) {
                    this.generalSELSettings.SEL400ParseCSTCommand(commandReply);
                } else {
                    this.generalSELSettings = new GeneralSettings();
                    this.generalSELSettings.SEL400ParseCSTCommand(commandReply);
                    this.isUsed_SET = true;
                }

            }

        }

        /// <summary>
        /// Adds METPMV values to the settings holder for codes 3 through 8. OutputGeneralSettings
        /// skips the PMV01 wordbit, and OutputTemps reports it.
        /// </summary>
        public void ParseMETPMVCommand(int deviceType, List<String> commandReply) {

            if (deviceType == 3 || deviceType == 4 || deviceType == 5 || deviceType == 6 || deviceType == 7 || deviceType == 8) { //SEL-411L


                if (this.isUsed_SET) {
                    this.generalSELSettings.SEL400ParseMETPMVCommand(commandReply);
                } else {
                    this.generalSELSettings = new GeneralSettings();
                    this.generalSELSettings.SEL400ParseMETPMVCommand(commandReply);
                    this.isUsed_SET = true;
                }

            }

        }

        /// <summary>
        /// Adds TEC values to the settings holder for codes 3 through 8; other codes are ignored.
        /// </summary>
        public void ParseTECCommand(int deviceType, List<String> commandReply) {

            if (deviceType == 3 || deviceType == 4 || deviceType == 5 || deviceType == 6 || deviceType == 7 || deviceType == 8) { //SEL-411L


                if (this.isUsed_SET) {
                    this.generalSELSettings.SEL400ParseTECCommand(commandReply);
                } else {
                    this.generalSELSettings = new GeneralSettings();
                    this.generalSELSettings.SEL400ParseTECCommand(commandReply);
                    this.isUsed_SET = true;
                }

            }

        }

        /// <summary>
        /// Builds a fresh breaker holder per reply for codes 3 through 8. It keeps the holder only
        /// when its parser returns true, so failed or empty replies leave the list and isUsed_BRK
        /// untouched.
        /// </summary>
        public void ParseBRECommands(int deviceType, List<String> commandReply) {


            Breaker_Info breaker;

            if (deviceType == 3 || deviceType == 4 || deviceType == 5 || deviceType == 6 || deviceType == 7 || deviceType == 8) { //SEL-411L
                breaker = new Breaker_Info(givenSubstationName, givenDeviceName);
                if (breaker.SEL400ParseBRECommands(commandReply)) {
                    breakers.Add(breaker);
                    isUsed_BRK = true;
                }

            }
        }
        
        /// <summary>
        /// Feeds the TIME DST reply into generalCommishInfo for codes 3 through 8, creating it on
        /// first use like the other time commands.
        /// </summary>
        public void ParseTIMEDSTCommand(int deviceType, List<String> commandReply) {

            if (deviceType == 3 || deviceType == 4 || deviceType == 5 || deviceType == 6 || deviceType == 7 || deviceType == 8) { //SEL-411L

                if (this.isUsed_GCM) {
                    generalCommishInfo.SEL400ParseTIMEDSTCommand(commandReply);
                } else {
                    generalCommishInfo = new GeneralCommish_Info(givenSubstationName, givenDeviceName, cpuDate, cpuTime, this.deviceType);
                    generalCommishInfo.SEL400ParseTIMEDSTCommand(commandReply);
                    this.isUsed_GCM = true;
                }

            }
        }

        /// <summary>
        /// Code 3 goes to the 411L RMS parser under isUsed_MET. Code 7 reuses the plain 487E MET
        /// parser under isUsed_TMP. Other codes are ignored.
        /// </summary>
        public void ParseMETRMSCommand(int deviceType, List<String> commandReply) {

            if (deviceType == 3) { //SEL-411L

                if (this.isUsed_MET) {
                    this.metering.SEL411LParseMETRMSCommand(commandReply);
                } else {
                    this.metering = new Metering_Info();
                    this.metering.SEL411LParseMETRMSCommand(commandReply);
                    this.isUsed_MET = true;
                }
            }

            if (deviceType == 7) { //SEL-487E

                if (this.isUsed_TMP) {
                    this.metering.SEL487EParseMETCommand(commandReply);
                } else {
                    this.metering = new Metering_Info();
                    this.metering.SEL487EParseMETCommand(commandReply);
                    this.isUsed_TMP = true;
                }
            }
        }

        /// <summary>
        /// Differential metering: codes 3 and 7 merge into the shared metering holder under their
        /// usual flags, and code 6 goes to a separate bus differential holder.
        /// </summary>
        public void ParseMETDIFCommand(int deviceType, List<String> commandReply) {

            if (deviceType == 3) { //SEL-411L

                if (this.isUsed_MET) {
                    this.metering.SEL411LParseMETDIFCommand(commandReply);
                } else {
                    this.metering = new Metering_Info();
                    this.metering.SEL411LParseMETDIFCommand(commandReply);
                    this.isUsed_MET = true;
                }
            }

            if (deviceType == 6) { //SEL-487B

                // The 487B differential holder is rebuilt on every call, so a second METDIF reply
                // replaces rather than extends the first.
                this.busMeteringDiff = new Bus_Metering_Diff_Info();
                this.busMeteringDiff.SEL487BParseMETDIFCommand(commandReply);
                this.isUsed_BMD = true;
            }

            if (deviceType == 7) { //SEL-487E

                if (this.isUsed_TMP) {
                    this.metering.SEL487EParseMETDIFCommand(commandReply);
                } else {
                    this.metering = new Metering_Info();
                    this.metering.SEL487EParseMETDIFCommand(commandReply);
                    this.isUsed_TMP = true;
                }
            }
        }

        /// <summary>
        /// Secondary metering for codes 6 and 7 reuses the same parsers as ParseMETCommand, so both
        /// replies merge into the same holders.
        /// </summary>
        public void ParseMETSECCommand(int deviceType, List<String> commandReply) {

            if (deviceType == 6) { //SEL-487B

                if (this.isUsed_BMT) {
                    this.busMetering.SEL487BParseMETCommand(commandReply);
                } else {
                    this.busMetering = new Bus_Metering_Info();
                    this.busMetering.SEL487BParseMETCommand(commandReply);
                    this.isUsed_BMT = true;
                }
            }

            if (deviceType == 7) { //SEL-487E

                if (this.isUsed_TMP) {
                    this.metering.SEL487EParseMETCommand(commandReply);
                } else {
                    this.metering = new Metering_Info();
                    this.metering.SEL487EParseMETCommand(commandReply);
                    this.isUsed_TMP = true;
                }
            }
        }

        /// <summary>
        /// Max/min metering is parsed only for codes 2 and 3; the same parser handles both models.
        /// </summary>
        public void ParseMETMCommand(int deviceType, List<String> commandReply) {
            if (deviceType == 2 || deviceType == 3) { //SEL-400 / SEL-351

                if (this.isUsed_FMM) {
                    this.phaseMaxMins.Parse400and351METMCommand(commandReply);
                } else {
                    this.phaseMaxMins = new Feeder_Metering_Maximums();
                    this.phaseMaxMins.Parse400and351METMCommand(commandReply);
                    this.isUsed_FMM = true;
                }
            }

        }

        /// <summary>
        /// Parses for codes 3 through 8 with the 411L battery parser.
        /// </summary>
        public void ParseMETBATCommand(int deviceType, List<String> commandReply) {

            if (deviceType == 3 || deviceType == 4 || deviceType == 5 || deviceType == 6 || deviceType == 7 || deviceType == 8) { //SEL-400

                if (this.isUsed_BVM) {
                    this.dcBatteryVoltage.SEL411LParseMETBATCommand(commandReply);
                } else {
                    this.dcBatteryVoltage = new Battery_Monitoring();
                    this.dcBatteryVoltage.SEL411LParseMETBATCommand(commandReply);

                    // The flag is set only if the parsed data reports itself as used. Otherwise
                    // the object stays assigned but unflagged, BatteryMonitoring_ToString returns
                    // null, and the next call starts over with a new instance.
                    if (dcBatteryVoltage.IsUsed())
                        this.isUsed_BVM = true;
                }
            }
        }

        /// <summary>
        /// Codes 2 through 8 all use the 400 target parser; codes 1 and 9 are ignored.
        /// </summary>
        public void ParseTARCommands(int deviceType, List<String> commandReply) { //These are likely robust to be included in other series upwards of the 300 series, but not affirmed.

            if (deviceType == 2) { //SEL-400 / SEL-351

                if (this.isUsed_TAR) {
                    selTargets.SEL400ParseTARCommands(commandReply);
                } else {
                    this.selTargets = new Targets();
                    selTargets.SEL400ParseTARCommands(commandReply);
                    this.isUsed_TAR = true;
                }

            }

            if (deviceType == 3 || deviceType == 4 || deviceType == 5 || deviceType == 6 || deviceType == 7 || deviceType == 8) { //SEL-400


                if (this.isUsed_TAR) {
                    selTargets.SEL400ParseTARCommands(commandReply);
                } else {
                    this.selTargets = new Targets();
                    selTargets.SEL400ParseTARCommands(commandReply);
                    this.isUsed_TAR = true;
                }
            }
        }

        /// <summary>
        /// Parses only for codes 3 and 5. A fresh summary replaces the previous one on each call.
        /// </summary>
        public void ParseSUMCommand(int deviceType, List<String> commandReply) {
            if (deviceType == 3 || deviceType == 5) { //SEL-411L

                this.isUsed_FSR = true;
                this.faultSummary = new FaultSummary_Info();
                this.faultSummary.SEL411LParseSUMCommand(commandReply);

                // The flag is cleared when the summary shows no trigger, so FaultSummary_ToString
                // returns null for an untriggered summary even though the object exists.
                if (!this.faultSummary.IsTrig())
                    this.isUsed_FSR = false;


            }
        }

        /// <summary>
        /// Delegates to generalCommishInfo, swapping the order of the filename and createFile
        /// arguments; generalCommishInfo must already exist.
        /// </summary>
        public void OutputCommishSettings(Boolean createFile, String filename, Dictionary<String, String> settingsMem) {

            generalCommishInfo.OutputCommishSettings(filename, createFile, settingsMem);

        }

        /// <summary>
        /// Same delegation as OutputCommishSettings, using the variant that leaves out the IP
        /// settings.
        /// </summary>
        public void OutputCommishNoIPSettings(Boolean createFile, String filename, Dictionary<String, String> settingsMem) {

            generalCommishInfo.OutputCommishSettings_NoIP(filename, createFile, settingsMem);

        }

        /// <summary>
        /// Delegates port-setting output to generalCommishInfo with the same argument swap.
        /// </summary>
        public void OutputSELPortSettings(Boolean createFile, String filename, Dictionary<String, String> settingsMem) {

            generalCommishInfo.OutputPortSettings(filename, createFile, settingsMem);

        }

        /// <summary>
        /// Writes one CSV row per changed setting. It needs both generalSELSettings and
        /// generalCommishInfo to exist, so at least one settings-type and one GCM-type Parse call
        /// must precede it.
        /// </summary>
        public void OutputGeneralSettings(Boolean createFile, String filename, Dictionary<String, String> settingsMem) {

            // The header ends in UNIT and CATEGORY, so the text from GetToString is expected to
            // supply the wordbit, value, unit and category columns.
            String csvHeader = "CPU_DATE";

            csvHeader += ",CPU_TIME";
            csvHeader += ",RELAY_DATE";
            csvHeader += ",RELAY_TIME";
            csvHeader += ",SUBSTATION_NAME";
            csvHeader += ",FIELD_DEVICE_DESIGNATION";
            csvHeader += ",WORBIT";
            csvHeader += ",WORDBIT_VALUE";
            csvHeader += ",UNIT";
            csvHeader += ",CATEGORY";

            // Reorders a year-first relay date so all rows use one order.
            String relayDate = generalCommishInfo.GetDate();

            // Only a date whose first slash comes after position 3 is reordered: "YYYY/MM/DD"
            // gives IndexOf 4 and becomes "MM/DD/YYYY", while "MM/DD/YYYY" (IndexOf 2) passes
            // unchanged. A date with no slash gives -1 and is left as is.
            if (relayDate.IndexOf('/') > 3) {
                String[] tokens = relayDate.Split('/');
                relayDate = tokens[1] + '/' + tokens[2] + '/' + tokens[0];
            }

            List<String> ouputNodes = new List<String>();

            int lenTemp = generalSELSettings.GetSize();

            for (int i = 0; i < lenTemp; i++) {

                // These temperature and PMV wordbits are skipped here and written by OutputTemps
                // instead. The comparison is case-insensitive, so "temp" is skipped too.
                if (generalSELSettings.GetWordbit(i).ToUpper() == "TEMP" || 
                    generalSELSettings.GetWordbit(i).ToUpper() == "TEMP_STA" || 
                    generalSELSettings.GetWordbit(i).ToUpper() == "PMV01" || 
                    generalSELSettings.GetWordbit(i).ToUpper() == "TEMP_STATUS") //Breaking temp values out into own category, run 2/14/2018
                    continue;

                // The memory key joins substation, device and wordbit with no separator. Changing
                // this format orphans every remembered value, and every setting is then reported
                // again.
                String key = givenSubstationName + givenDeviceName + generalSELSettings.GetWordbit(i);

                if (settingsMem.ContainsKey(key)) {
                    String value;
                    settingsMem.TryGetValue(key, out value);

                    // An exact string comparison; any textual change, including spacing or
                    // formatting, counts as a change and produces a row.
                    if (value != generalSELSettings.GetWordbitValue(i)) {
                        ouputNodes.Add(this.cpuDate + "," + this.cpuTime + "," + relayDate + "," + generalCommishInfo.GetTime() + "," + givenSubstationName + "," + givenDeviceName + "," + generalSELSettings.GetToString(i));
                    }
                } else {
                    // A wordbit with no remembered value is always written, so the first run for a
                    // device reports every setting.
                    ouputNodes.Add(this.cpuDate + "," + this.cpuTime + "," + relayDate + "," + generalCommishInfo.GetTime() + "," + givenSubstationName + "," + givenDeviceName + "," + generalSELSettings.GetToString(i));
                }
            }

            // When createFile is true the log is created and the header written before the rows,
            // and only if there is at least one row. A run with no changes therefore creates no
            // file and writes no header.
            if (createFile) {
                if (ouputNodes.Count > 0) {
                    MaintainLog.CreateLog(filename);
                    MaintainLog.AddToLog(csvHeader, filename);
                    File.AppendAllLines(filename, ouputNodes);
                }
            } else {
                if (ouputNodes.Count > 0)
                    File.AppendAllLines(filename, ouputNodes);
            }
        }

        /// <summary>
        /// Writes the temperature and PMV wordbits that OutputGeneralSettings skips. The same key
        /// format and date reordering are used, but numeric values must move by at least 5% to be
        /// reported.
        /// </summary>
        public void OutputTemps(Boolean createFile, String filename, Dictionary<String, String> tempsMem) {

            String csvHeader = "CPU_DATE";

            csvHeader += ",CPU_TIME";
            csvHeader += ",RELAY_DATE";
            csvHeader += ",RELAY_TIME";
            csvHeader += ",SUBSTATION_NAME";
            csvHeader += ",FIELD_DEVICE_DESIGNATION";
            csvHeader += ",WORBIT";
            csvHeader += ",TEMP_VALUE";

            String relayDate = generalCommishInfo.GetDate();

            if (relayDate.IndexOf('/') > 3) {
                String[] tokens = relayDate.Split('/');
                relayDate = tokens[1] + '/' + tokens[2] + '/' + tokens[0];
            }

            List<String> ouputNodes = new List<String>();

            int lenTemp = generalSELSettings.GetSize();

            for (int i = 0; i < lenTemp; i++) {

                // Matches case-insensitively here, but the TEMP_STA test below is case-sensitive,
                // so a lower-case "temp_sta" falls through to the numeric branch.
                if (generalSELSettings.GetWordbit(i).ToUpper() == "TEMP" ||
                    generalSELSettings.GetWordbit(i).ToUpper() == "TEMP_STA" ||
                    generalSELSettings.GetWordbit(i).ToUpper() == "PMV01" ||
                    generalSELSettings.GetWordbit(i).ToUpper() == "TEMP_STATUS") { //Breaking temp values out into own category, run 2/14/2018


                    String key = givenSubstationName + givenDeviceName + generalSELSettings.GetWordbit(i);

                    if (tempsMem.ContainsKey(key)) {
                        String value;
                        tempsMem.TryGetValue(key, out value);

                        // The status wordbit is text, so it is compared as a string; any
                        // difference is reported.
                        if (generalSELSettings.GetWordbit(i) == "TEMP_STA") {
                            if (value != generalSELSettings.GetWordbitValue(i)) {

                                ouputNodes.Add(this.cpuDate + "," + this.cpuTime + "," + relayDate + "," + generalCommishInfo.GetTime() + "," + givenSubstationName + "," + givenDeviceName + "," + generalSELSettings.GetWordbit(i) + "," + generalSELSettings.GetWordbitValue(i));
                            }
                        } else {
                            // For numeric values, a row is written only when both the remembered
                            // and the new value parse as doubles; if either fails to parse, the
                            // wordbit produces no row.
                            double dVal, dNewVal;

                            if (Double.TryParse(value, out dVal) && Double.TryParse(generalSELSettings.GetWordbitValue(i), out dNewVal)) {

                                // A new reading of 0 is reported only when the remembered value
                                // was not 0. This avoids a zero-width band, since the tolerance is
                                // taken from the remembered value.
                                if (dNewVal == 0) {
                                    if (dVal != dNewVal) {
                                        ouputNodes.Add(this.cpuDate + "," + this.cpuTime + "," + relayDate + "," + generalCommishInfo.GetTime() + "," + givenSubstationName + "," + givenDeviceName + "," + generalSELSettings.GetWordbit(i) + "," + generalSELSettings.GetWordbitValue(i));
                                    }
                                } else {
                                    // The band is 5% of the remembered value, taken as an absolute
                                    // value so negative readings work. For a remembered 40 the
                                    // band is 2: a new 42 or 38 is reported, a new 41.9 or 38.1 is
                                    // not.
                                    Double diff = Math.Abs(0.05 * dVal);
                                    if ((dNewVal >= (dVal + diff)) || (dNewVal <= (dVal - diff)))
                                        ouputNodes.Add(this.cpuDate + "," + this.cpuTime + "," + relayDate + "," + generalCommishInfo.GetTime() + "," + givenSubstationName + "," + givenDeviceName + "," + generalSELSettings.GetWordbit(i) + "," + generalSELSettings.GetWordbitValue(i));
                                }


                            }


                        }
                    } else {
                        // A temperature not yet remembered is written without any numeric check.
                        ouputNodes.Add(this.cpuDate + "," + this.cpuTime + "," + relayDate + "," + generalCommishInfo.GetTime() + "," + givenSubstationName + "," + givenDeviceName + "," + generalSELSettings.GetWordbit(i) + "," + generalSELSettings.GetWordbitValue(i));
                    }
                }
            }

            // Same file handling as OutputGeneralSettings: the header is written only with a new
            // file, and a file is touched only when at least one row exists.
            if (createFile) {
                if (ouputNodes.Count > 0) {
                    MaintainLog.CreateLog(filename);
                    MaintainLog.AddToLog(csvHeader, filename);
                    File.AppendAllLines(filename, ouputNodes);
                }
            } else {
                if (ouputNodes.Count > 0)
                    File.AppendAllLines(filename, ouputNodes);
            }


        }

        /// <summary>
        /// Writes one row per target whose value differs from memory. It reads selTargets without
        /// checking isUsed_TAR, so ParseTARCommands must have run for this device.
        /// </summary>
        public void OutputTargets(Boolean createFile, String filename, Dictionary<String, String> targetsMem) {

            String csvHeader = "CPU_DATE";

            csvHeader += ",CPU_TIME";
            csvHeader += ",RELAY_DATE";
            csvHeader += ",RELAY_TIME";
            csvHeader += ",SUBSTATION_NAME";
            csvHeader += ",FIELD_DEVICE_DESIGNATION";
            csvHeader += ",TARGET";
            csvHeader += ",TARGET_VALUE";
            csvHeader += ",UNIT";
            csvHeader += ",CATEGORY";

            String relayDate = generalCommishInfo.GetDate();

            if (relayDate.IndexOf('/') > 3) {
                String[] tokens = relayDate.Split('/');
                relayDate = tokens[1] + '/' + tokens[2] + '/' + tokens[0];
            }

            List<String> ouputNodes = new List<String>();

            int lenTargets = this.selTargets.GetSize();

            for (int i = 0; i < lenTargets; i++) {

                // Same concatenated key format as the settings output, here keyed by target name.
                String key = givenSubstationName + givenDeviceName + this.selTargets.GetTarget(i);

                if (targetsMem.ContainsKey(key)) {
                    String value;
                    targetsMem.TryGetValue(key, out value);

                    // Exact string comparison; a target whose remembered value differs in any
                    // character is written again.
                    if (value != this.selTargets.GetTargetValue(i)) {
                        ouputNodes.Add(this.cpuDate + "," + this.cpuTime + "," + relayDate + "," + generalCommishInfo.GetTime() + "," + givenSubstationName + "," + givenDeviceName + "," + this.selTargets.GetToString(i));
                    }
                } else {
                    ouputNodes.Add(this.cpuDate + "," + this.cpuTime + "," + relayDate + "," + generalCommishInfo.GetTime() + "," + givenSubstationName + "," + givenDeviceName + "," + this.selTargets.GetToString(i));
                }
            }

            if (createFile) {
                if (ouputNodes.Count > 0) {
                    MaintainLog.CreateLog(filename);
                    MaintainLog.AddToLog(csvHeader, filename);
                    File.AppendAllLines(filename, ouputNodes);
                }
            } else {
                if (ouputNodes.Count > 0)
                    File.AppendAllLines(filename, ouputNodes);
            }
        }

        /// <summary>
        /// Returns one CSV row, or null when no 87L reply was parsed. The device name and the
        /// holder's text are joined with no comma between them.
        /// </summary>
        public String COM87L_ToString() {
            String parsedOut = null;
            if (isUsed_COM) {

                parsedOut = this.cpuDate + "," + this.cpuTime + "," + generalCommishInfo.GetDate() + "," + generalCommishInfo.GetTime() + "," + givenSubstationName + "," + givenDeviceName + this.communications.COM87L_ToString();

            }

            return parsedOut;
        }

        /// <summary>
        /// Returns null unless feeder metering was parsed under isUsed_MET; transformer-only data
        /// under isUsed_TMP does not count.
        /// </summary>
        public String Feeder_Metering_ToString() {
            String parsedOut = null;
            if (isUsed_MET) {
                parsedOut = this.cpuDate + "," + this.cpuTime + "," + generalCommishInfo.GetDate() + "," + generalCommishInfo.GetTime() + "," + givenSubstationName + "," + givenDeviceName + this.metering.FeederMetering_ToString();
            }


            return parsedOut;
        }

        /// <summary>
        /// Calls CalculateFields_Primary on every call before formatting, so the phase-to-phase
        /// values reflect the currently stored metering.
        /// </summary>
        public String Feeder_PhaseToPhase_ToString() {
            String parsedOut = null;
            if (isUsed_MET) {
                this.metering.CalculateFields_Primary();

                parsedOut = this.cpuDate + "," + this.cpuTime + "," + generalCommishInfo.GetDate() + "," + generalCommishInfo.GetTime() + "," + givenSubstationName + "," + givenDeviceName + this.metering.FeederPhaseToPhase_ToString();

            }

            return parsedOut;
        }

        /// <summary>
        /// Returns null unless a 487E path set isUsed_TMP; the row uses the same metering holder as
        /// the feeder methods.
        /// </summary>
        public String Transformer_Metering_ToString() {
            String parsedOut = null;
            if (isUsed_TMP) {
                parsedOut = this.cpuDate + "," + this.cpuTime + "," + generalCommishInfo.GetDate() + "," + generalCommishInfo.GetTime() + "," + givenSubstationName + "," + givenDeviceName + this.metering.TransformerMetering_ToString();

            }

            return parsedOut;
        }

        /// <summary>
        /// Computes both primary and secondary derived fields before formatting, unlike the feeder
        /// variant, which computes only the primary.
        /// </summary>
        public String Transformer_PhaseToPhase_ToString() {
            String parsedOut = null;
            if (isUsed_TMP) {
                this.metering.CalculateFields_Primary();
                this.metering.CalculateFields_Secondary();

                parsedOut = this.cpuDate + "," + this.cpuTime + "," + generalCommishInfo.GetDate() + "," + generalCommishInfo.GetTime() + "," + givenSubstationName + "," + givenDeviceName + this.metering.TransformerPhaseToPhase_ToString();

            }

            return parsedOut;
        }

        /// <summary>
        /// Writes one row per breaker statistic across every stored breaker, skipping values that
        /// match memory.
        /// </summary>
        public void OutputBreakerStats(bool createFile, String filename, Dictionary<String, String> settingsMem) {
            // The relay date is used as returned, without the year-first reordering the settings
            // outputs apply.
            String parsedOut = this.cpuDate + "," + this.cpuTime + "," + generalCommishInfo.GetDate() + "," + generalCommishInfo.GetTime() + "," + givenSubstationName + "," + givenDeviceName;

            String headOut = "CPU_DATE";
            headOut += ",CPU_TIME";
            headOut += ",RELAY_DATE";
            headOut += ",RELAY_TIME";
            headOut += ",SUBSTATION_NAME";
            headOut += ",DEVICE_NAME";
            headOut += ",BREAKER_NUMBER";
            headOut += ",BREAKER_STAT";
            headOut += ",BREAKER_VALUE";
            headOut += ",BREAKER_UNIT";

            List<String> outputNodes = new List<String>();

            foreach (var breaker in breakers) {
                List<PortSettings> temp = breaker.GetBreakerStats();

                for (int i = 0; i < temp.Count; i++) {

                    // Unlike the other outputs, the memory key comes from the statistic itself via
                    // GetPrimaryKey rather than being built from the substation and device names.
                    if (settingsMem.ContainsKey(temp.ElementAt(i).GetPrimaryKey())) {
                        String value;
                        settingsMem.TryGetValue(temp.ElementAt(i).GetPrimaryKey(), out value);

                        // A changed value and a never-seen key both produce the same row layout:
                        // number, name, value, unit.
                        if (value != temp.ElementAt(i).GetPortValue()) {
                            String output = parsedOut + ',' + temp.ElementAt(i).GetPortNumber() + ',' + temp.ElementAt(i).GetPortName() + ',' + temp.ElementAt(i).GetPortValue() + ',' + temp.ElementAt(i).GetUnit();
                            outputNodes.Add(output);
                        }
                    } else {
                        String output = parsedOut + ',' + temp.ElementAt(i).GetPortNumber() + ',' + temp.ElementAt(i).GetPortName() + ',' + temp.ElementAt(i).GetPortValue() + ',' + temp.ElementAt(i).GetUnit();
                        outputNodes.Add(output);
                    }
                }
            }

            if (createFile) {
                if (outputNodes.Count > 0) {
                    // This path writes the header with File.WriteAllText, which replaces any
                    // existing file content, rather than going through MaintainLog as the other
                    // outputs do.
                    File.WriteAllText(filename, headOut + "\r\n");
                    File.AppendAllLines(filename, outputNodes);
                }
            } else {
                if (outputNodes.Count > 0)
                    File.AppendAllLines(filename, outputNodes);
            }
        }

        /// <summary>
        /// Returns null when no summary was parsed or when the last parsed summary was not
        /// triggered.
        /// </summary>
        public String FaultSummary_ToString() {
            String parsedOut = null;
            if (isUsed_FSR) {
                parsedOut = this.cpuDate + "," + this.cpuTime + "," + generalCommishInfo.GetDate() + "," + generalCommishInfo.GetTime() + "," + givenSubstationName + "," + givenDeviceName + this.faultSummary.FaultSummary_ToString();

            }

            return parsedOut;
        }

        /// <summary>
        /// Writes every bus metering node straight to the supplied writer, with no memory
        /// comparison. Nothing is written unless isUsed_BMT is set.
        /// </summary>
        public void BusMetering_ToString(TextWriter tW_BMT) {
            if (isUsed_BMT) {
                foreach (var s in this.busMetering.GetNodes_ToString()) {
                    string temp = this.cpuDate + "," + this.cpuTime + "," + generalCommishInfo.GetDate() + "," + generalCommishInfo.GetTime() + "," + givenSubstationName + "," + givenDeviceName + "," + s;
                    tW_BMT.WriteLine(temp);
                }
            }
        }

        /// <summary>
        /// Same as BusMetering_ToString but for the differential holder. Since ParseMETDIFCommand
        /// rebuilds that holder each time, only the last reply's nodes appear.
        /// </summary>
        public void BusMeteringDif_ToString(TextWriter tW_BMD) {
            if (isUsed_BMD) {
                foreach (var s in this.busMeteringDiff.GetNodes_ToString()) {
                    string temp = this.cpuDate + "," + this.cpuTime + "," + generalCommishInfo.GetDate() + "," + generalCommishInfo.GetTime() + "," + givenSubstationName + "," + givenDeviceName + "," + s;
                    tW_BMD.WriteLine(temp);
                }
            }
        }

        /// <summary>
        /// Returns null when no battery reply was flagged as used.
        /// </summary>
        public String BatteryMonitoring_ToString() {
            String parsedOut = null;
            if (isUsed_BVM) {
                parsedOut = this.cpuDate + "," + this.cpuTime + "," + generalCommishInfo.GetDate() + "," + generalCommishInfo.GetTime() + "," + givenSubstationName + "," + givenDeviceName + this.dcBatteryVoltage.Battery_ToString();
            }

            return parsedOut;
        }

        /// <summary>
        /// Writes changed phase maximum and minimum rows; nothing happens, not even file creation,
        /// unless METM was parsed.
        /// </summary>
        public void FeederMaxMetering_ToString(String filename, bool newFile, Dictionary<String, String> minMaxMem) {

            List<String> output = new List<String>();

            String csvHeader = "CPU_DATE";
            csvHeader += ",CPU_TIME";
            csvHeader += ",RELAY_DATE";
            csvHeader += ",RELAY_TIME";
            csvHeader += ",SUBSTATION_NAME";
            csvHeader += ",DEVICE_NAME";
            csvHeader += ",PHASE";
            csvHeader += ",MIN";
            csvHeader += ",MIN_DateTime";
            csvHeader += ",MAX";
            csvHeader += ",MAX_DateTime";

            if (isUsed_FMM) {

                int len = this.phaseMaxMins.GetSize();

                for (int i = 0; i < len; i++) {

                    // Keyed by substation, device and phase concatenated, matching the key format
                    // of the other outputs.
                    string key = givenSubstationName + givenDeviceName + phaseMaxMins.GetPhase(i);

                    if (minMaxMem.ContainsKey(key)) {
                        String value;
                        minMaxMem.TryGetValue(key, out value);

                        // The remembered value is matched against "max,min", with the maximum
                        // first. The caller's dictionary must store that same order, or every row
                        // looks changed.
                        String testValue = phaseMaxMins.GetMaxValue(i) + "," + phaseMaxMins.GetMinValue(i);

                        if (value != testValue) {
                            string outputNode = this.cpuDate + "," + this.cpuTime + "," + generalCommishInfo.GetDate() + "," + generalCommishInfo.GetTime() + "," + givenSubstationName + "," + givenDeviceName + "," + phaseMaxMins.GetNode_ToString(i);
                            output.Add(outputNode);
                        }
                    } else {
                        string outputNode = this.cpuDate + "," + this.cpuTime + "," + generalCommishInfo.GetDate() + "," + generalCommishInfo.GetTime() + "," + givenSubstationName + "," + givenDeviceName + "," + phaseMaxMins.GetNode_ToString(i);
                        output.Add(outputNode);
                    }
                }

                // Same file handling as the other outputs: the header is written only with a new
                // file, and only when rows exist.
                if (newFile) {
                    if (output.Count > 0) {
                        MaintainLog.CreateLog(filename);
                        MaintainLog.AddToLog(csvHeader, filename);
                        File.AppendAllLines(filename, output);
                    }
                } else {
                    if (output.Count > 0)
                        File.AppendAllLines(filename, output);
                }
            }
        }

        /// <summary>
        /// Returns null, not an empty array, when nothing has been logged, so callers must check
        /// for null.
        /// </summary>
        public String[] GetErrorLog() {
            if (errorLog.Count > 0)
                return errorLog.ToArray();
            else
                return null;
        }

        /// <summary>
        /// True when at least one BRE reply parsed successfully.
        /// </summary>
        public Boolean IsBreakers() {
            if (breakers.Count > 0) {
                return true;
            } else
                return false;
        }
        /// <summary>
        /// Returns the collection date passed to the constructor, not the relay's own date held in
        /// generalCommishInfo.
        /// </summary>
        public String GetDate() {
            return cpuDate;
        }
        public String GetTime() {
            return cpuTime;
        }
        /// <summary>
        /// Returns the key given to the constructor unchanged; nothing in this class uses it
        /// otherwise.
        /// </summary>
        public String GetPrimaryKey() {
            return primaryKey;
        }
    }
}
