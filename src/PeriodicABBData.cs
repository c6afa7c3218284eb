/*
 * Reads a comma-separated relay log in which each line holds a signal name, an instance number and
 * a value, and turns it into CSV rows for several reporting tables. ParseABBLog must run first: it
 * zeroes the four-slot instance arrays, walks every line of the file given to the constructor,
 * stores numeric readings in scalar fields or in array slots, and collects settings, LED, channel
 * and breaker or switch entries in four lists. The Determine*Table methods then report whether a
 * table has any data, or for the two fault tables whether the data differs from a caller-held
 * record. The matching table method writes one row, or one row per nonzero instance, to a caller's
 * TextWriter. The Output* methods write only the list entries whose value is new or changed
 * against a caller dictionary, straight to a named file.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;



namespace WaveAnalytics
{
    /// <summary>
    /// Holds every value parsed from one log file for one substation and device. Every row it
    /// writes starts with the same six columns: CPU date, CPU time, relay date, relay time,
    /// substation name and device name. These come from fields set by the constructor and by the
    /// System_DateTime_1 line of the log, so they are fixed for all rows of one parse.
    /// </summary>
    class PeriodicABBData
    {

        #region Private members

        /// <summary>
        /// Path of the log that ParseABBLog reads with File.ReadAllLines; it is set only by the
        /// constructor and is separate from the filename parameters that the Output* methods
        /// receive.
        /// </summary>
        private string filename = "";
        /// <summary>
        /// CPU date and time come from the caller and lead every output row; they are stored and
        /// written as given and never parsed or checked here.
        /// </summary>
        private string cpuDate = "";
        private string cpuTime = "";
        /// <summary>
        /// Relay date and time stay empty until ParseABBLog meets a System_DateTime_1 line, so rows
        /// written before parsing, or from a log without that line, carry two empty columns in
        /// positions three and four.
        /// </summary>
        private string relayDate = "";
        private string relayTime = "";
        /// <summary>
        /// Substation and device names are concatenated with no separator into every primary key
        /// and every dictionary key this class builds, for example SubA plus Relay7 plus Serial
        /// Number gives SubARelay7Serial Number, so callers must build their dictionary keys the
        /// same way for lookups to hit.
        /// </summary>
        private string configSubstationName = "";
        private string configDeviceName = "";

        /// <summary>
        /// Log file passed to MaintainLog.AddToLog when handling one line of the relay log throws
        /// during ParseABBLog.
        /// </summary>
        private String activityFile = "";

        // Phase metering data members
        private double[] iaMag = new double[4];
        /// <summary>
        /// Like iaMag above, each phase metering array has four slots, with slot 0 to 3 holding the
        /// value read for instance 1 to 4. A slot left at 0 is treated as having no data by
        /// DeterminePhaseMeteringTable and PhaseMeteringTable, so a genuine reading of exactly 0.0
        /// cannot be told apart from a missing one.
        /// </summary>
        private double[] ibMag = new double[4];
        private double[] icMag = new double[4];
        private double[] vaMag = new double[4];
        private double[] vbMag = new double[4];
        private double[] vcMag = new double[4];
        private double[] vabMag = new double[4];
        private double[] vbcMag = new double[4];
        private double[] vcaMag = new double[4];
        private double[] i1Mag = new double[4];
        private double[] i2Mag = new double[4];
        private double[] threeI0Mag = new double[4];
        private double[] v1Mag = new double[4];
        private double[] v2Mag = new double[4];
        private double[] threeV0Mag = new double[4];

        // Power system data members
        private double threePhaseCurrentRMS = 0;
        /// <summary>
        /// Power system values are single readings with no instance; a value of 0 means not read or
        /// read as zero, and DeterminePowerSystemTable returns true if any one of the seven is
        /// nonzero.
        /// </summary>
        private double threePhaseVoltageRMS = 0;
        private double threePhasePowerFactor = 0;
        private double threePhaseRealPower = 0;
        private double threePhaseReactivePower = 0;
        private double threePhaseApparentPower = 0;
        private double frequency = 0;

        // Fault data members
        private string fs_DateTime = "";
        /// <summary>
        /// Fault summary magnitude and phase pairs for neutral and phases A to C of current and
        /// voltage. fs_DateTime, declared just above, holds the raw text of the Fault Summary Last
        /// Change line and is the change marker that DetermineFaultSummaryTable compares with the
        /// caller's record.
        /// </summary>
        private double fs_inPH = 0;
        private double fs_inMag = 0;
        private double fs_iaPH = 0;
        private double fs_iaMag = 0;
        private double fs_ibPH = 0;
        private double fs_ibMag = 0;
        private double fs_icPH = 0;
        private double fs_icMag = 0;
        private double fs_vnPH = 0;
        private double fs_vnMag = 0;
        private double fs_vaPH = 0;
        private double fs_vaMag = 0;
        private double fs_vbPH = 0;
        private double fs_vbMag = 0;
        private double fs_vcPH = 0;
        private double fs_vcMag = 0;

        // Fault location data members
        private string lastFaultLocation = "";
        /// <summary>
        /// lastFaultLocation and lastFaultLocationTime keep the raw text of their log lines; the
        /// time string is what DetermineFaultLocationTable compares against the caller's record,
        /// while the numeric values below stay 0 unless their line parses.
        /// </summary>
        private string lastFaultLocationTime = "";
        private double faultDistance = 0;
        private double faultImpedanceMag = 0;
        private double faultImpedancePH = 0;
        private double singleMultiTLine_FaultLocationDistance = 0;
        private double singleMultiTLine_FaultLocationMag = 0;
        private double singleMultiTLine_FaultLocationPH = 0;
        private int thruFaultsDetected = 0;

        // Transformer monitoring data members
        private double[] loadDependentReductionVoltage = new double[4];
        /// <summary>
        /// Transformer monitoring arrays use the same four-slot instance layout as the phase
        /// metering arrays. userVoltageSetpoint is read as logged and multiplied by 1000 when
        /// TransformerMonitoringTable writes it, and the scaled value is written back into this
        /// array.
        /// </summary>
        private double[] actualVoltageSetpoint = new double[4];
        private double[] userVoltageSetpoint = new double[4];
        private double[] busbarVoltage = new double[4];
        private double[] activePower = new double[4];
        private double[] reactivePower = new double[4];
        private double[] averageBusbarVoltage = new double[4];
        private double[] loadCurrentMagnitude = new double[4];
        private double[] calculatedCompensatedVoltage = new double[4];
        private double[] relativeTapPosition = new double[4];
        private double[] transformerReactance = new double[4];
        private double[] transformerActualAgeingRate = new double[4];
        private double[] windingHotspotTemp = new double[4];
        private double[] calculatedTopOilTemp = new double[4];
        private double[] percentLossOfLife = new double[4];
        private double[] remainingTransformerAge = new double[4];

        // Medium Supervision data members
        private double gasPressureLevel = 0;
        /// <summary>
        /// Medium supervision readings for gas and liquid pressure and temperature, each stored
        /// only when its line parses as a double and otherwise left at its earlier value.
        /// </summary>
        private double gasTemperature = 0;
        private double liquidPressureLevel = 0;
        private double liquidTemperature = 0;

        // Energy Monitoring data members
        private int[] reactiveEnergyDemandCount = new int[4];
        /// <summary>
        /// Energy monitoring pairs an int count array with a double magnitude array per quantity,
        /// slot by instance. EnergyTable writes only their product, so a count left at 0 yields a
        /// total of 0 even when the magnitude was read, and the raw count and magnitude are never
        /// written separately.
        /// </summary>
        private double[] reactiveEnergyDemandMag = new double[4];
        private int[] realEnergyDemandCount = new int[4];
        private double[] realEnergyDemandMag = new double[4];
        private int[] reactiveEnergySupplyCount = new int[4];
        private double[] reactiveEnergySupplyMag = new double[4];
        private int[] realEnergySupplyCount = new int[4];
        private double[] realEnergySupplyMag = new double[4];

        // Current Harmonic Analysis data members
        private double crestFactor_IN = 0;
        /// <summary>
        /// Current harmonic values for neutral and phases A to C: crest factor, harmonic RMS, total
        /// demand distortion and total harmonic distortion, sixteen scalars in all, each kept as
        /// the last successfully parsed reading.
        /// </summary>
        private double crestFactor_IA = 0;
        private double crestFactor_IB = 0;
        private double crestFactor_IC = 0;
        private double harmonicRMS_IN = 0;
        private double harmonicRMS_IA = 0;
        private double harmonicRMS_IB = 0;
        private double harmonicRMS_IC = 0;
        private double totalDemandDistortion_IN = 0;
        private double totalDemandDistortion_IA = 0;
        private double totalDemandDistortion_IB = 0;
        private double totalDemandDistortion_IC = 0;
        private double totalHarmonicDistortion_IN = 0;
        private double totalHarmonicDistortion_IA = 0;
        private double totalHarmonicDistortion_IB = 0;
        private double totalHarmonicDistortion_IC = 0;

        // Voltage Harmonic Analysis data members
        private double crestFactor_VN = 0;
        /// <summary>
        /// Voltage harmonic values cover neutral, the three phases and the three phase-to-phase
        /// pairs, with crest factor, harmonic RMS and total harmonic distortion for each,
        /// twenty-one scalars, but no demand distortion unlike the current set.
        /// </summary>
        private double crestFactor_VA = 0;
        private double crestFactor_VB = 0;
        private double crestFactor_VC = 0;
        private double crestFactor_VAB = 0;
        private double crestFactor_VBC = 0;
        private double crestFactor_VCA = 0;
        private double harmonicRMS_VN = 0;
        private double harmonicRMS_VA = 0;
        private double harmonicRMS_VB = 0;
        private double harmonicRMS_VC = 0;
        private double harmonicRMS_VAB = 0;
        private double harmonicRMS_VBC = 0;
        private double harmonicRMS_VCA = 0;
        private double totalHarmonicDistortion_VN = 0;
        private double totalHarmonicDistortion_VA = 0;
        private double totalHarmonicDistortion_VB = 0;
        private double totalHarmonicDistortion_VC = 0;
        private double totalHarmonicDistortion_VAB = 0;
        private double totalHarmonicDistortion_VBC = 0;
        private double totalHarmonicDistortion_VCA = 0;


        // Maintain separte lists to output settings and LED information
        private readonly List<DeviceSettings> relaySettings = new List<DeviceSettings>();
        /// <summary>
        /// Each LEDSettings entry is added when an LED's Last Change line is read and carries the
        /// LED number, status, description and change time held in ParseABBLog's locals at that
        /// moment.
        /// </summary>
        private readonly List<LEDSettings> ledStatus = new List<LEDSettings>();

        // Maintain separate lists to output Virtual Channel Status and Breaker operation information
        private readonly List<GenericSettings> channelStatus = new List<GenericSettings>();
        /// <summary>
        /// channelStatus collects channel usage, link status and frame error rate entries;
        /// breakerStatus collects both circuit breaker and circuit switch entries, so
        /// OutputBreakerSwitchStatus writes the two kinds into one file and GetBreakerStatusCount
        /// counts both.
        /// </summary>
        private readonly List<GenericSettings> breakerStatus = new List<GenericSettings>();

        #endregion 


        #region Constructor
        /// <summary>
        /// Stores the caller's identity and time values only; no file is read here, so every
        /// numeric field is 0, relay date and time are empty and every list is empty until
        /// ParseABBLog runs.
        /// </summary>
        public PeriodicABBData(string cpuDate, string cpuTime, string configSubstationName, string configDeviceName, string filename, string activityFile) {
            this.cpuDate = cpuDate;
            this.cpuTime = cpuTime;
            this.configSubstationName = configSubstationName;
            this.configDeviceName = configDeviceName;
            this.filename = filename;
            this.activityFile = activityFile;
        }
        #endregion


        #region Public methods
        /// <summary>
        /// Walks instances 1 to 4 and stops at the first slot where any of the fifteen phase
        /// metering arrays is nonzero. A reading that equals 0.0 in every array counts as absent,
        /// so a log that reports all zeros yields false, and PhaseMeteringTable would write no rows
        /// for it either.
        /// </summary>
        public bool DeterminePhaseMeteringTable() {
            // Determine whether log file contains phase metering data
            bool retValue = false;

            for (int index = 0; index < 4; index++) {
                if ((iaMag[index] != 0) || (ibMag[index] != 0) || (icMag[index] != 0) || (vaMag[index] != 0) || (vbMag[index] != 0) || (vcMag[index] != 0) ||
                    (vabMag[index] != 0) || (vbcMag[index] != 0) || (vcaMag[index] != 0) || (i1Mag[index] != 0) || (i2Mag[index] != 0) || (threeI0Mag[index] != 0) ||
                    (v1Mag[index] != 0) || (v2Mag[index] != 0) || (threeV0Mag[index] != 0))
                {
                    // One nonzero slot is enough, so the loop breaks at once instead of checking
                    // the remaining instances.
                    retValue = true;
                    break;
                }
            }

            return retValue;
        }
        /// <summary>
        /// Reports true as soon as any of the seven power system values is nonzero; exact 0.0
        /// readings cannot be distinguished from lines that were never present in the log.
        /// </summary>
        public bool DeterminePowerSystemTable() {
            // Determine whether log file contains power system data
            bool retValue = false;
            if ((threePhaseCurrentRMS != 0) || (threePhaseVoltageRMS != 0) || (threePhasePowerFactor != 0) || (threePhaseRealPower != 0) ||
                (threePhaseReactivePower != 0) || (threePhaseApparentPower != 0) || (frequency != 0)) {
                retValue = true;
            }

            return retValue;
        }
        /// <summary>
        /// Fault summary data is worth writing only when something was read and it differs from
        /// what the caller last saw. The dictionary maps substation plus device name to a fault
        /// summary change time. A missing key counts as new data; a present key gives true only
        /// when its stored time differs from fs_DateTime. Example: stored T1 with parsed T1 gives
        /// false, parsed T2 gives true. The dictionary is only read here, never updated.
        /// </summary>
        public bool DetermineFaultSummaryTable(Dictionary<string, string> abbFaultSummary) {
            // Determine whether log file contains fault summary data
            bool retValue = false;
            // A nonempty change time alone is enough to pass this gate, even when every magnitude
            // and phase is 0.
            if ((fs_DateTime.Length > 0) || (fs_inPH != 0) || (fs_inMag != 0) || (fs_iaPH != 0) || (fs_iaMag != 0) || (fs_ibPH != 0) || (fs_ibMag != 0) ||
                (fs_icPH != 0) || (fs_icMag != 0) || (fs_vnPH != 0) || (fs_vnMag != 0) || (fs_vaPH != 0) || (fs_vaMag != 0) || (fs_vbPH != 0) || (fs_vbMag != 0) ||
                (fs_vcPH != 0) || (fs_vcMag != 0)) 
            {
                // The key joins the two names with no separator, so it must match the format the
                // caller used when filling the dictionary.
                string key = configSubstationName + configDeviceName;
                if (abbFaultSummary.ContainsKey(key)) {
                    string value;
                    // ContainsKey has already confirmed the key, so TryGetValue always sets value
                    // here; string inequality in C# is ordinal, so a difference in case or spacing
                    // alone is enough to make the row count as new.
                    abbFaultSummary.TryGetValue(key, out value);
                    if (value != fs_DateTime) {
                        retValue = true;
                    }
                } else {
                    retValue = true;
                }
            }

            return retValue;
        }
        /// <summary>
        /// Same test as DetermineFaultSummaryTable, but over the fault location fields and using
        /// lastFaultLocationTime as the change marker. If the time line was absent from the log,
        /// the marker is an empty string, so any nonempty stored time for this device makes the
        /// result true, and a missing key makes it true whenever any field was read.
        /// </summary>
        public bool DetermineFaultLocationTable(Dictionary<string, string> abbFaultLocation) {
            // Determine whether log file contains fault location data
            bool retValue = false;
            if ((lastFaultLocation.Length > 0) ||  (lastFaultLocationTime.Length > 0) || (faultDistance != 0) || (faultImpedanceMag != 0) || (faultImpedancePH != 0) ||
                (singleMultiTLine_FaultLocationDistance != 0) || (singleMultiTLine_FaultLocationMag != 0) || (singleMultiTLine_FaultLocationPH != 0) || (thruFaultsDetected != 0))
            {
                string key = configSubstationName + configDeviceName;
                // The dictionary is keyed per device only, not per fault, so it can hold just one
                // last-seen time for each substation and device pair.
                if (abbFaultLocation.ContainsKey(key)) {
                    string value;
                    abbFaultLocation.TryGetValue(key, out value);
                    if (value != lastFaultLocationTime) {
                        retValue = true;
                    }
                } else {
                    retValue = true;
                }
            }

            return retValue;
        }
        /// <summary>
        /// Same per-instance scan as DeterminePhaseMeteringTable over the sixteen transformer
        /// arrays. It looks at userVoltageSetpoint before or after any kilovolt to volt scaling
        /// alike, since scaling by 1000 never changes whether a value is zero.
        /// </summary>
        public bool DetermineTransformerTable() {
            // Determine if the log file contains data for the transformer monitoring table
            bool retValue = false;
            for (int index = 0; index < 4; index++) {
                if ((loadDependentReductionVoltage[index] != 0) || (actualVoltageSetpoint[index] != 0) || (userVoltageSetpoint[index] != 0) || (busbarVoltage[index] != 0) ||
                     (activePower[index] != 0) || (reactivePower[index] != 0) || (averageBusbarVoltage[index] != 0) || (loadCurrentMagnitude[index] != 0)
                     || (calculatedCompensatedVoltage[index] != 0) || (relativeTapPosition[index] != 0) || (transformerReactance[index] != 0) || (transformerActualAgeingRate[index] != 0)
                     || (windingHotspotTemp[index] != 0) || (calculatedTopOilTemp[index] != 0) || (percentLossOfLife[index] != 0) || (remainingTransformerAge[index] != 0)) 
                {
                    retValue = true;
                    break;
                }
            }

            return retValue;
        }
        /// <summary>
        /// True if any of the four medium supervision readings is nonzero; the order of the tests
        /// does not matter since the result is a plain OR.
        /// </summary>
        public bool DetermineMediumSupervisionTable() {
            // Determine if the log file contains data for the Medium Supervision table
            bool retValue = false;
            if ((gasTemperature != 0) || (gasPressureLevel != 0) || (liquidTemperature != 0) || (liquidPressureLevel != 0))
            {
                retValue = true;
            }

            return retValue;
        }
        /// <summary>
        /// Scans instances 1 to 4 for any nonzero count or magnitude. A slot where only a magnitude
        /// is set still counts as data, and EnergyTable will then write totals of 0 for the
        /// quantities whose count is 0.
        /// </summary>
        public bool DetermineEnergyTable() {
            // Determine if the log file contains data for the Energy Monitoring Table
            bool retValue = false;
            for (int index = 0; index < 4; index++) {
                if ((reactiveEnergyDemandCount[index] != 0) || (reactiveEnergyDemandMag[index] != 0) || (realEnergyDemandCount[index] != 0) || (realEnergyDemandMag[index] != 0) ||
                    (reactiveEnergySupplyCount[index] != 0) || (reactiveEnergySupplyMag[index] != 0) || (realEnergySupplyCount[index] != 0) || (realEnergySupplyMag[index] != 0))
                {
                    retValue = true;
                    break;
                }
            }

            return retValue;
        }
        /// <summary>
        /// True if any of the sixteen current harmonic fields is nonzero.
        /// </summary>
        public bool DetermineCurrentHarmonicsTable() {
            //Determine if the log file contains data for the Current Harmonic Analysis table
            bool retValue = false;
            if ((crestFactor_IN != 0) || (crestFactor_IA != 0) || (crestFactor_IB != 0) || (crestFactor_IC != 0) ||  (harmonicRMS_IN != 0) || 
                (harmonicRMS_IA != 0) || (harmonicRMS_IB != 0) || (harmonicRMS_IC != 0) || (totalDemandDistortion_IN != 0) || (totalDemandDistortion_IA != 0) || 
                (totalDemandDistortion_IB != 0) || (totalDemandDistortion_IC != 0) || (totalHarmonicDistortion_IN != 0) || (totalHarmonicDistortion_IA != 0) 
                || (totalHarmonicDistortion_IB != 0) || (totalHarmonicDistortion_IC != 0)) 
            {
                retValue = true;
            }

            return retValue;
        }
        /// <summary>
        /// True if any of the twenty-one voltage harmonic fields is nonzero.
        /// </summary>
        public bool DetermineVoltageHarmonicsTable() {
            //Determine if the log file contains data for the Voltage Harmonic Analysis table
            bool retValue = false;
            if ((crestFactor_VN != 0) || (crestFactor_VA != 0) || (crestFactor_VB != 0) || (crestFactor_VC != 0) || (crestFactor_VAB != 0) ||
                (crestFactor_VBC != 0) || (crestFactor_VCA != 0) || (harmonicRMS_VN != 0) || (harmonicRMS_VA != 0) || (harmonicRMS_VB != 0) || (harmonicRMS_VC != 0) ||
                (harmonicRMS_VAB != 0) || (harmonicRMS_VBC != 0) || (harmonicRMS_VCA != 0) ||  (totalHarmonicDistortion_VN != 0) || (totalHarmonicDistortion_VA != 0) || 
                (totalHarmonicDistortion_VB != 0) || (totalHarmonicDistortion_VC != 0) || (totalHarmonicDistortion_VAB != 0) || (totalHarmonicDistortion_VBC != 0) ||
                (totalHarmonicDistortion_VCA != 0)) 
            {
                retValue = true;
            }

            return retValue;
        }
        /// <summary>
        /// Writes one CSV row per instance that has at least one nonzero value, using the same test
        /// as DeterminePhaseMeteringTable, so all-zero instance slots are skipped rather than
        /// written as blank rows. Each row is the six identity columns, the instance number 1 to 4,
        /// then the fifteen magnitudes in declaration order. Numbers are formatted with
        /// double.ToString under the current culture.
        /// </summary>
        public void PhaseMeteringTable(TextWriter tW) {
            // output phase metering data to a given text file
            string output = cpuDate + "," + cpuTime + "," + relayDate + "," + relayTime + "," + configSubstationName + "," + configDeviceName;

            for (int index = 0; index < 4; index++)
            {
                if ( (iaMag[index] != 0) || (ibMag[index] != 0)  || (icMag[index] != 0) || (vaMag[index] != 0)  || (vbMag[index] != 0)  || (vcMag[index] != 0) ||
                     (vabMag[index] != 0) || (vbcMag[index] != 0) || (vcaMag[index] != 0) || (i1Mag[index] != 0) || (i2Mag[index] != 0) || (threeI0Mag[index] != 0) ||
                     (v1Mag[index] != 0)  || (v2Mag[index] != 0)  || (threeV0Mag[index] != 0) )
                {
                    // index + 1 turns the array slot back into the instance number read from the
                    // log, for example slot 2 becomes instance 3, so the written number matches
                    // the instance column of the source line.
                    string tempOutput = output + "," + (index + 1).ToString() + "," + iaMag[index].ToString() + "," + ibMag[index].ToString() + "," + icMag[index].ToString() + "," +
                    vaMag[index].ToString() + "," + vbMag[index].ToString() + "," + vcMag[index].ToString() + "," + vabMag[index].ToString() + "," + vbcMag[index].ToString() + "," +
                    vcaMag[index].ToString() + "," + i1Mag[index].ToString() + "," + i2Mag[index].ToString() + "," + threeI0Mag[index].ToString() + "," + v1Mag[index].ToString() + "," +
                    v2Mag[index].ToString() + "," + threeV0Mag[index].ToString();
                    tW.WriteLine(tempOutput);
                }
            }
        }
        /// <summary>
        /// Count of parsed settings; OutputSettings itself writes nothing for an empty list, so
        /// this count only lets a caller know in advance whether any settings were collected.
        /// </summary>
        public int GetSettingsCount() {
            return relaySettings.Count;
        }
        /// <summary>
        /// Writes only settings that are new or changed relative to settingsMem, which maps each
        /// setting's primary key to the value last recorded. A key not in the dictionary is always
        /// written; a key present is written only if the stored value differs from the parsed one,
        /// for example stored Rev A and parsed Rev B. The dictionary is only read. All rows are
        /// assembled first, so an unchanged device leaves the file untouched.
        /// </summary>
        public void OutputSettings(string filename, bool createFile, Dictionary<string, string> settingsMem) {
            string baseOutput = cpuDate + "," + cpuTime + "," + relayDate + "," + relayTime + "," + configSubstationName + "," + configDeviceName;
            // Header columns match the six identity columns plus the name, value and unit written
            // for each setting, nine columns in all.
            string header = "CPU_DATE";
            header = header + ",CPU_TIME";
            header = header + ",RELAY_DATE";
            header = header + ",RELAY_TIME";
            header = header + ",SUBSTATION_NAME";
            header = header + ",DEVICE_NAME";
            header = header + ",SETTING_NAME";
            header = header + ",SETTING_VALUE";
            header = header + ",SETTING_UNIT";
            List<string> outputLines = new List<string>();

            // Entries are visited in the order ParseABBLog added them, which is the order their
            // lines appear in the log, so the file rows follow the log order.
            for (int index = 0; index < relaySettings.Count; index++) {

                // determine if the setting needs to be outputted
                if (settingsMem.ContainsKey(relaySettings[index].GetPrimaryKey())) {
                    string settingValue;
                    settingsMem.TryGetValue(relaySettings[index].GetPrimaryKey(), out settingValue);
                    // Comparison is ordinal inequality on the raw text, so 1.0 and 1.00 count as
                    // different values and produce a row.
                    if (settingValue != relaySettings[index].GetValue()) {
                        string tempOutput = baseOutput + "," + relaySettings[index].GetName() + "," + relaySettings[index].GetValue() + "," + relaySettings[index].GetUnit();
                        outputLines.Add(tempOutput);
                    }
                }
                else {
                    // Settings never seen before are written unconditionally, so with an empty
                    // dictionary every collected setting is written.
                    string tempOutput = baseOutput + "," + relaySettings[index].GetName() + "," + relaySettings[index].GetValue() + "," + relaySettings[index].GetUnit();
                    outputLines.Add(tempOutput);
                }
            }

            // make sure there are new line entries to create/append to the file
            // If the file doesn't exist create output file and write header before settings
            if (createFile)
            {
                // With createFile true, File.WriteAllText replaces any existing file content with
                // the header line and the rows are then appended after it; with no rows the file
                // is neither created nor overwritten.
                if (outputLines.Count > 0)
                {
                    File.WriteAllText(filename, header + "\r\n");
                    File.AppendAllLines(filename, outputLines);
                }
            }
            // If the file exists don't output the header
            else
            {
                if (outputLines.Count > 0)
                {
                    // The append path writes no header; File.AppendAllLines creates the file if it
                    // does not exist, and each row is followed by the platform newline rather than
                    // the explicit CR LF used after the header.
                    File.AppendAllLines(filename, outputLines);
                }
            }
        }
        /// <summary>
        /// Number of LED entries collected by ParseABBLog.
        /// </summary>
        public int GetLEDCount() {
            return ledStatus.Count;
        }
        /// <summary>
        /// Same new-or-changed filter and create or append logic as OutputSettings, applied to LED
        /// entries. Only the LED status value is compared with ledMem, so a changed description or
        /// change time with the same status writes no row. Rows carry LED number, description,
        /// status and change time in the header's order.
        /// </summary>
        public void OutputLEDStatus(string filename, bool createFile, Dictionary<string, string> ledMem) {
            string baseOutput = cpuDate + "," + cpuTime + "," + relayDate + "," + relayTime + "," + configSubstationName + "," + configDeviceName;
            string header = "CPU_DATE";
            header = header + ",CPU_TIME";
            header = header + ",RELAY_DATE";
            header = header + ",RELAY_TIME";
            header = header + ",SUBSTATION_NAME";
            header = header + ",DEVICE_NAME";
            header = header + ",LED_NUMBER";
            header = header + ",LED_DESCRIPTION";
            header = header + ",LED_STATUS";
            header = header + ",CHANGE_DATETIME";
            List<string> outputLines = new List<string>();

            // Each LED entry is looked up by its primary key of substation, device and LED number,
            // for example SubARelay7LED3.
            for (int index = 0; index < ledStatus.Count; index++) {
                // determine if the setting needs to be outputted
                if (ledMem.ContainsKey(ledStatus[index].GetPrimaryKey())) {
                    string settingValue;
                    ledMem.TryGetValue(ledStatus[index].GetPrimaryKey(), out settingValue);
                    if (settingValue != ledStatus[index].GetValue()) {
                        string tempOutput = baseOutput + "," + ledStatus[index].GetName() + "," + ledStatus[index].GetDescription() + "," +
                        ledStatus[index].GetValue() + "," + ledStatus[index].GetChangeDT();
                        outputLines.Add(tempOutput);
                    }
                }
                else {
                    string tempOutput = baseOutput + "," + ledStatus[index].GetName() + "," + ledStatus[index].GetDescription() + "," +
                    ledStatus[index].GetValue() + "," + ledStatus[index].GetChangeDT();
                    outputLines.Add(tempOutput);
                }
            }

            // If the file doesn't exist create output file and write header before settings
            if (createFile)
            {
                // The header is written only together with at least one row, so a created file
                // never holds a header alone.
                if (outputLines.Count > 0)
                {
                    File.WriteAllText(filename, header + "\r\n");
                    File.AppendAllLines(filename, outputLines);
                }
            }
            // If the file exists don't output the header
            else
            {
                if (outputLines.Count > 0)
                {
                    File.AppendAllLines(filename, outputLines);
                }
            }
        }
        /// <summary>
        /// Number of channel status entries collected by ParseABBLog.
        /// </summary>
        public int GetChannelStatusCount() {
            return channelStatus.Count;
        }
        /// <summary>
        /// Same filter and file handling as OutputSettings for channel entries. The compared value
        /// is the channel reading, whether usage, link status or error rate, and each row also
        /// carries the setting name saying which of these it is, then the channel name, its
        /// instance and the change time.
        /// </summary>
        public void OutputChannelStatus(string filename, bool createFile, Dictionary<string, string> channelMem) {
            string baseOutput = cpuDate + "," + cpuTime + "," + relayDate + "," + relayTime + "," + configSubstationName + "," + configDeviceName;
            string header = "CPU_DATE";
            header = header + ",CPU_TIME";
            header = header + ",RELAY_DATE";
            header = header + ",RELAY_TIME";
            header = header + ",SUBSTATION_NAME";
            header = header + ",DEVICE_NAME";
            header = header + ",SETTING_NAME";
            header = header + ",CHANNEL_NAME";
            header = header + ",CHANNEL_INSTANCE";
            header = header + ",CHANNEL_VALUE";
            header = header + ",CHANGE_DATETIME";
            List<string> outputLines = new List<string>();

            // Keys here include the setting name and instance, so the usage and the link status of
            // one channel are tracked as separate dictionary entries.
            for (int index = 0; index < channelStatus.Count; index++) {
                // determine if the setting needs to be outputted
                if (channelMem.ContainsKey(channelStatus[index].GetPrimaryKey())) {
                    string channelValue;
                    channelMem.TryGetValue(channelStatus[index].GetPrimaryKey(), out channelValue);
                    if (channelValue != channelStatus[index].GetValue()) {
                        // Column order here, setting name then channel name, instance, value and
                        // change time, matches the header built above.
                        string tempOutput = baseOutput + "," + channelStatus[index].GetSettingName() + "," + channelStatus[index].GetName() + "," + 
                        channelStatus[index].GetInstance() + "," + channelStatus[index].GetValue() + "," + channelStatus[index].GetChangeDT();
                        outputLines.Add(tempOutput);
                    }
                }
                else {
                    string tempOutput = baseOutput + "," + channelStatus[index].GetSettingName() + "," + channelStatus[index].GetName() + "," +
                    channelStatus[index].GetInstance() + "," + channelStatus[index].GetValue() + "," + channelStatus[index].GetChangeDT();
                    outputLines.Add(tempOutput);
                }
            }

            // make sure there are new line entries to create/append to the file
            // If the file doesn't exist create output file and write header before settings
            if (createFile)
            {
                if (outputLines.Count > 0)
                {
                    File.WriteAllText(filename, header + "\r\n");
                    File.AppendAllLines(filename, outputLines);
                }
            }
            // If the file exists don't output the header
            else
            {
                if (outputLines.Count > 0)
                {
                    File.AppendAllLines(filename, outputLines);
                }
            }
        }
        /// <summary>
        /// Number of breaker and switch entries collected by ParseABBLog, both kinds together.
        /// </summary>
        public int GetBreakerStatusCount() {
            return breakerStatus.Count;
        }
        /// <summary>
        /// Same filter and file handling as OutputSettings for breaker and switch entries. The
        /// SETTING_NAME column holds the signal name stored as the entry's name, such as Circuit
        /// Breaker Health Status, and SETTING_VALUE holds the stored value, which for capability,
        /// type and health signals is the text mapped from the numeric code during parsing.
        /// </summary>
        public void OutputBreakerSwitchStatus(string filename, bool createFile, Dictionary<string, string> breakerMem) {
            string baseOutput = cpuDate + "," + cpuTime + "," + relayDate + "," + relayTime + "," + configSubstationName + "," + configDeviceName;
            string header = "CPU_DATE";
            header = header + ",CPU_TIME";
            header = header + ",RELAY_DATE";
            header = header + ",RELAY_TIME";
            header = header + ",SUBSTATION_NAME";
            header = header + ",DEVICE_NAME";
            header = header + ",SETTING_NAME";
            header = header + ",SETTING_VALUE";
            header = header + ",SETTING_INSTANCE";
            header = header + ",CHANGE_DATETIME";
            List<string> outputLines = new List<string>();

            for (int index = 0; index < breakerStatus.Count; index++) {
                // determine if the setting needs to be outputted
                if (breakerMem.ContainsKey(breakerStatus[index].GetPrimaryKey())) {
                    string breakerValue;
                    breakerMem.TryGetValue(breakerStatus[index].GetPrimaryKey(), out breakerValue);
                    if (breakerValue != breakerStatus[index].GetValue()) {
                        // Column order name, value, instance, change time follows the header,
                        // where the instance column is labelled SETTING_INSTANCE.
                        string tempOutput = baseOutput + "," + breakerStatus[index].GetName() + "," + breakerStatus[index].GetValue() + "," +
                        breakerStatus[index].GetInstance() + "," + breakerStatus[index].GetChangeDT();
                        outputLines.Add(tempOutput);
                    }
                }
                else {
                    string tempOutput = baseOutput + "," + breakerStatus[index].GetName() + "," + breakerStatus[index].GetValue() + "," +
                    breakerStatus[index].GetInstance() + "," + breakerStatus[index].GetChangeDT();
                    outputLines.Add(tempOutput);
                }
            }

            // make sure there are new line entries to create/append to the file
            // If the file doesn't exist create output file and write header before settings
            if (createFile)
            {
                if (outputLines.Count > 0)
                {
                    File.WriteAllText(filename, header + "\r\n");
                    File.AppendAllLines(filename, outputLines);
                }
            }
            // If the file exists don't output the header
            else
            {
                if (outputLines.Count > 0)
                {
                    File.AppendAllLines(filename, outputLines);
                }
            }
        }
        /// <summary>
        /// Writes exactly one row with no check of its own; DeterminePowerSystemTable holds the
        /// test for whether any value is present. Columns after the identity block are current RMS,
        /// voltage RMS, power factor, real, reactive and apparent power, then frequency.
        /// </summary>
        public void PowerSystemTable(TextWriter tW) {
            // output Power System data to a given text file
            string baseOutput = cpuDate + "," + cpuTime + "," + relayDate + "," + relayTime + "," + configSubstationName + "," + configDeviceName;
            string tempOutput = baseOutput + "," + threePhaseCurrentRMS.ToString() + "," + threePhaseVoltageRMS.ToString() + "," + threePhasePowerFactor.ToString() + "," +
                threePhaseRealPower.ToString() + "," + threePhaseReactivePower.ToString() + "," + threePhaseApparentPower.ToString() + "," + frequency.ToString();
            tW.WriteLine(tempOutput);
        }
        /// <summary>
        /// Writes one row with no check of its own. After the fault time, each quantity appears as
        /// magnitude then phase, in the order IA, IB, IC, IN, VA, VB, VC, VN, which differs from
        /// the order of the field declarations and of the checks in DetermineFaultSummaryTable.
        /// </summary>
        public void FaultSummaryTable(TextWriter tW) {
            // output fault summary data to a given text file
            string baseOutput = cpuDate + "," + cpuTime + "," + relayDate + "," + relayTime + "," + configSubstationName + "," + configDeviceName;
            string tempOutput = baseOutput + "," + fs_DateTime + "," + fs_iaMag.ToString() + "," + fs_iaPH.ToString() + "," + fs_ibMag.ToString() + "," + fs_ibPH.ToString() +
                "," + fs_icMag.ToString() + "," + fs_icPH.ToString() + "," + fs_inMag.ToString() + "," + fs_inPH.ToString() + "," + fs_vaMag.ToString() + "," + fs_vaPH.ToString() +
                "," + fs_vbMag.ToString() + "," + fs_vbPH.ToString() + "," + fs_vcMag.ToString() + "," + fs_vcPH.ToString() + "," + fs_vnMag.ToString() + "," + fs_vnPH.ToString();
            tW.WriteLine(tempOutput);
        }
        /// <summary>
        /// Writes one row with no check: the raw fault calculation text and time, then distance,
        /// impedance magnitude and phase, then the single multi and T line distance, magnitude and
        /// phase, and finally the thru fault count as an integer.
        /// </summary>
        public void FaultLocationTable(TextWriter tW) {
            // output fault location data to a given text file
            string baseOutput = cpuDate + "," + cpuTime + "," + relayDate + "," + relayTime + "," + configSubstationName + "," + configDeviceName;
            string tempOutput = baseOutput + "," + lastFaultLocation + "," + lastFaultLocationTime + "," + faultDistance.ToString() + "," + faultImpedanceMag.ToString() +
                "," + faultImpedancePH.ToString() + "," + singleMultiTLine_FaultLocationDistance.ToString() + "," + singleMultiTLine_FaultLocationMag.ToString() + "," +
                singleMultiTLine_FaultLocationPH.ToString() + "," + thruFaultsDetected.ToString();
            tW.WriteLine(tempOutput);
        }
        /// <summary>
        /// Writes one row per instance with any nonzero transformer value, skipping all-zero
        /// instances the same way as PhaseMeteringTable. After the instance number the column order
        /// is its own, starting with actual and user setpoints, and does not follow the declaration
        /// order.
        /// </summary>
        public void TransformerMonitoringTable(TextWriter tW) {
            // output Transformer Monitoring data to a given text file
            string baseOutput = cpuDate + "," + cpuTime + "," + relayDate + "," + relayTime + "," + configSubstationName + "," + configDeviceName;

            for (int index = 0; index < 4; index++)
            {
                if ((loadDependentReductionVoltage[index] != 0) || (actualVoltageSetpoint[index] != 0) || (userVoltageSetpoint[index] != 0) || (busbarVoltage[index] != 0) ||
                     (activePower[index] != 0) || (reactivePower[index] != 0) || (averageBusbarVoltage[index] != 0) || (loadCurrentMagnitude[index] != 0) ||
                     (calculatedCompensatedVoltage[index] != 0) || (relativeTapPosition[index] != 0) || (transformerReactance[index] != 0) || (transformerActualAgeingRate[index] != 0) || 
                     (windingHotspotTemp[index] != 0) || (calculatedTopOilTemp[index] != 0) || (percentLossOfLife[index] != 0) || (remainingTransformerAge[index] != 0)) 
                {
                    // convert user voltage setpoint from kV to volts to match output of other recorders
                    userVoltageSetpoint[index] = userVoltageSetpoint[index] * 1000;
                    // userVoltageSetpoint was multiplied by 1000 in place just above, so the field
                    // itself now holds volts; for example 11.5 read from the log is stored and
                    // written as 11500.
                    string tempOutput = baseOutput + "," + (index + 1).ToString() + "," + actualVoltageSetpoint[index].ToString() + "," + userVoltageSetpoint[index].ToString() + "," +
                    activePower[index].ToString() + "," + reactivePower[index].ToString() + "," + busbarVoltage[index].ToString() + "," + averageBusbarVoltage[index].ToString() + "," +
                    loadDependentReductionVoltage[index].ToString() + "," + calculatedCompensatedVoltage[index].ToString() + "," +
                    loadCurrentMagnitude[index].ToString() + "," + relativeTapPosition[index].ToString() + "," + transformerReactance[index].ToString() + "," +
                    windingHotspotTemp[index].ToString() + "," + calculatedTopOilTemp[index].ToString() + "," + transformerActualAgeingRate[index].ToString() + "," +
                    remainingTransformerAge[index].ToString() + "," + percentLossOfLife[index].ToString();

                    tW.WriteLine(tempOutput);
                }
            }
        }
        /// <summary>
        /// Writes one row of gas pressure, gas temperature, liquid pressure and liquid temperature,
        /// with no check of its own.
        /// </summary>
        public void MediumSupervisionTable(TextWriter tW) {
            // output Mediums Supervision data to a given text file
            string baseOutput = cpuDate + "," + cpuTime + "," + relayDate + "," + relayTime + "," + configSubstationName + "," + configDeviceName;
            string tempOutput = baseOutput + "," + gasPressureLevel.ToString() + "," + gasTemperature.ToString() + "," + liquidPressureLevel.ToString() + "," + liquidTemperature.ToString();
            tW.WriteLine(tempOutput);
        }
        /// <summary>
        /// Writes one row per instance that has any nonzero count or magnitude, turning each count
        /// and magnitude pair into a single total, so four totals follow the instance number.
        /// </summary>
        public void EnergyTable(TextWriter tW) {
            // output Energy Monitoring data to a given text file
            string baseOutput = cpuDate + "," + cpuTime + "," + relayDate + "," + relayTime + "," + configSubstationName + "," + configDeviceName;

            for (int index = 0; index < 4; index++)
            {
                if ((reactiveEnergyDemandCount[index] != 0) || (reactiveEnergyDemandMag[index] != 0) || (realEnergyDemandCount[index] != 0) || (realEnergyDemandMag[index] != 0) || 
                    (reactiveEnergySupplyCount[index] != 0) || (reactiveEnergySupplyMag[index] != 0) || (realEnergySupplyCount[index] != 0) || (realEnergySupplyMag[index] != 0))
                {
                    // The int count is promoted to double before multiplying; for example a count
                    // of 4 and a magnitude of 2.5 gives 10. A count of 0 gives 0 whatever the
                    // magnitude.
                    double totalReactiveEnergyDemand = reactiveEnergyDemandCount[index] * reactiveEnergyDemandMag[index];
                    double totalRealEnergyDemand = realEnergyDemandCount[index] * realEnergyDemandMag[index];
                    double totalReactiveEnergySupply = reactiveEnergySupplyCount[index] * reactiveEnergySupplyMag[index];
                    double totalRealEnergySupply = realEnergySupplyCount[index] * realEnergySupplyMag[index];

                    string tempOutput = baseOutput + "," + (index + 1).ToString() + "," + totalReactiveEnergyDemand.ToString() + "," + totalRealEnergyDemand.ToString() + 
                        "," + totalReactiveEnergySupply.ToString() + "," + totalRealEnergySupply.ToString();
                    tW.WriteLine(tempOutput);
                }
            }
        }
        /// <summary>
        /// One row, no check; the columns run phase A, B, C, then neutral, for crest factor,
        /// harmonic RMS, demand distortion and harmonic distortion in that order, sixteen values in
        /// all.
        /// </summary>
        public void CurrentHarmonicsTable(TextWriter tW) {
            // output Current Harmonic Analysis data to a given text file
            string baseOutput = cpuDate + "," + cpuTime + "," + relayDate + "," + relayTime + "," + configSubstationName + "," + configDeviceName;
            string tempOutput = baseOutput + "," + crestFactor_IA.ToString() + "," + crestFactor_IB.ToString() + "," + crestFactor_IC.ToString() + "," + crestFactor_IN.ToString() + "," +
                harmonicRMS_IA.ToString() + "," + harmonicRMS_IB.ToString() + "," + harmonicRMS_IC.ToString() + "," + harmonicRMS_IN.ToString() + "," + totalDemandDistortion_IA.ToString() +
                "," + totalDemandDistortion_IB.ToString() + "," + totalDemandDistortion_IC.ToString() + "," + totalDemandDistortion_IN.ToString() + "," +
                totalHarmonicDistortion_IA.ToString() + "," + totalHarmonicDistortion_IB.ToString() + "," + totalHarmonicDistortion_IC.ToString() + "," + totalHarmonicDistortion_IN.ToString();
            tW.WriteLine(tempOutput);
        }
        /// <summary>
        /// One row, no check; the columns run phase A, B, C, neutral, then AB, BC, CA, for crest
        /// factor, harmonic RMS and harmonic distortion in that order, twenty-one values in all.
        /// </summary>
        public void VoltageHarmonicsTable(TextWriter tW) {
            // output Voltage Harmonic Analysis data to a given text file
            string baseOutput = cpuDate + "," + cpuTime + "," + relayDate + "," + relayTime + "," + configSubstationName + "," + configDeviceName;
            string tempOutput = baseOutput + "," + crestFactor_VA.ToString() + "," + crestFactor_VB.ToString() + "," + crestFactor_VC.ToString() + "," + crestFactor_VN.ToString() + "," +
                crestFactor_VAB.ToString() + "," + crestFactor_VBC.ToString() + "," + crestFactor_VCA.ToString() + "," + harmonicRMS_VA.ToString() + "," + harmonicRMS_VB.ToString() + "," +
                harmonicRMS_VC.ToString() + "," + harmonicRMS_VN.ToString() + "," + harmonicRMS_VAB.ToString() + "," + harmonicRMS_VBC.ToString() + "," +
                harmonicRMS_VCA.ToString() + "," + totalHarmonicDistortion_VA.ToString() + "," + totalHarmonicDistortion_VB.ToString() + "," + totalHarmonicDistortion_VC.ToString() + "," + 
                totalHarmonicDistortion_VN.ToString() + "," + totalHarmonicDistortion_VAB.ToString() + "," + totalHarmonicDistortion_VBC.ToString() + "," + totalHarmonicDistortion_VCA.ToString();
            tW.WriteLine(tempOutput);
        }
        /// <summary>
        /// Reads the whole log into memory and dispatches each line by its first column. Each
        /// branch stores a number in a scalar field, places it in an instance slot, or adds an
        /// entry to one of the four lists; some signals are only buffered in locals until a later
        /// Last Change line completes them. Only the instance arrays are re-zeroed at the start;
        /// scalar fields, strings and lists keep whatever they already held. Exceptions from one
        /// line are logged and parsing continues.
        /// </summary>
        public void ParseABBLog() {
            // initialize values in arrays
            InitializeDoubleArray(ref iaMag);
            InitializeDoubleArray(ref ibMag);
            InitializeDoubleArray(ref icMag);
            InitializeDoubleArray(ref vaMag);
            InitializeDoubleArray(ref vbMag);
            InitializeDoubleArray(ref vcMag);
            InitializeDoubleArray(ref vabMag);
            InitializeDoubleArray(ref vbcMag);
            InitializeDoubleArray(ref vcaMag);
            InitializeDoubleArray(ref i1Mag);
            InitializeDoubleArray(ref i2Mag);
            InitializeDoubleArray(ref threeI0Mag);
            InitializeDoubleArray(ref v1Mag);
            InitializeDoubleArray(ref v2Mag);
            InitializeDoubleArray(ref threeV0Mag);

            InitializeDoubleArray(ref loadDependentReductionVoltage);
            InitializeDoubleArray(ref actualVoltageSetpoint);
            InitializeDoubleArray(ref userVoltageSetpoint);
            InitializeDoubleArray(ref busbarVoltage);
            InitializeDoubleArray(ref activePower);
            InitializeDoubleArray(ref reactivePower);
            InitializeDoubleArray(ref averageBusbarVoltage);
            InitializeDoubleArray(ref loadCurrentMagnitude);
            InitializeDoubleArray(ref calculatedCompensatedVoltage);
            InitializeDoubleArray(ref relativeTapPosition);
            InitializeDoubleArray(ref transformerReactance);
            InitializeDoubleArray(ref transformerActualAgeingRate);
            InitializeDoubleArray(ref windingHotspotTemp);
            InitializeDoubleArray(ref calculatedTopOilTemp);
            InitializeDoubleArray(ref percentLossOfLife);
            InitializeDoubleArray(ref remainingTransformerAge);

            // The count arrays are int and need InitializeIntArray, while the magnitude arrays
            // beside them are double.
            InitializeIntArray(ref reactiveEnergyDemandCount);
            InitializeDoubleArray(ref reactiveEnergyDemandMag);
            InitializeIntArray(ref realEnergyDemandCount);
            InitializeDoubleArray(ref realEnergyDemandMag);
            InitializeIntArray(ref reactiveEnergySupplyCount);
            InitializeDoubleArray(ref reactiveEnergySupplyMag);
            InitializeIntArray(ref realEnergySupplyCount);
            InitializeDoubleArray(ref realEnergySupplyMag);

            // used to hold data from one line to another while looping through lines
            string primaryKey;
            // The LED locals are filled by each LED's Status and Description lines and consumed by
            // its Last Change line; they are not cleared afterwards, and the next LED's Status
            // line overwrites them.
            string ledNumber = "";
            string ledValue = "";
            string ledDescription = "";
            string ledChangeDT;
            // channelName, channelNum and tempChannelResult pair a channel's name line and value
            // line with its Last Change line, which is accepted only when all three are nonempty
            // and its instance equals channelNum.
            string channelName = "";
            string channelNum = "";
            string tempChannelResult = "";
            // The breaker and switch locals form two independent sets of the same shape, so a
            // breaker sequence and a switch sequence may interleave without disturbing each other;
            // the name local holds the signal name that becomes the entry's name and part of its
            // key.
            string breakerOpCount = "";
            string breakerOpLast = "";
            string breakerInstance = "";
            string switchOpCount = "";
            string switchOpLast = "";
            string switchInstance = "";

            // ReadAllLines loads the whole file at once; a missing or unreadable file throws here,
            // outside the per-line try, so that exception reaches the caller instead of the
            // activity log.
            string[] lines = File.ReadAllLines(filename);
            foreach (string s in lines)
            {
                // Expected layout per line is name, instance, value. Split always returns at least
                // one element, so cols[0] exists even for a blank line, which then matches no
                // branch; missing instance or value columns become empty strings. A value that
                // itself contains commas keeps only its first part, for example A,B is read as A.
                string[] cols = s.Split(',');
                string signalName = cols[0];
                string signalInstance = cols.Length > 1 ? cols[1] : "";
                string signalValue = cols.Length > 2 ? cols[2] : "";

                // Each line is handled inside its own try, so a throw from one line, such as a
                // malformed System_DateTime_1 value, skips only that line. The else-if chain
                // compares names exactly and case-sensitively; since the names are distinct, at
                // most one branch runs and the branch order has no effect on the result.
                try {
                    // parse out values for phase metering fields
                    #region Phase Metering Calcs
                    if (signalName == "IA_Mag") {
                        // ReadNodesintoDoubleArray files the value under its instance; instance
                        // text other than 1 to 4 and values that fail to parse are dropped and the
                        // slot keeps its earlier value.
                        ReadNodesintoDoubleArray(signalInstance, signalValue, ref iaMag);
                    }
                    else if (signalName == "IB_Mag") {
                        ReadNodesintoDoubleArray(signalInstance, signalValue, ref ibMag);
                    }
                    else if (signalName == "IC_Mag") {
                        ReadNodesintoDoubleArray(signalInstance, signalValue, ref icMag);
                    }
                    else if (signalName == "VA_Mag") {
                        ReadNodesintoDoubleArray(signalInstance, signalValue, ref vaMag);
                    }
                    else if (signalName == "VB_Mag") {
                        ReadNodesintoDoubleArray(signalInstance, signalValue, ref vbMag);
                    }
                    else if (signalName == "VC_Mag") {
                        ReadNodesintoDoubleArray(signalInstance, signalValue, ref vcMag);
                    }
                    else if (signalName == "VAB_Mag") {
                        ReadNodesintoDoubleArray(signalInstance, signalValue, ref vabMag);
                    }
                    else if (signalName == "VBC_Mag") {
                        ReadNodesintoDoubleArray(signalInstance, signalValue, ref vbcMag);
                    }
                    else if (signalName == "VCA_Mag") {
                        ReadNodesintoDoubleArray(signalInstance, signalValue, ref vcaMag);
                    }
                    else if (signalName == "I1_Mag") {
                        ReadNodesintoDoubleArray(signalInstance, signalValue, ref i1Mag);
                    }
                    else if (signalName == "I2_Mag") {
                        ReadNodesintoDoubleArray(signalInstance, signalValue, ref i2Mag);
                    }
                    else if (signalName == "3I0_Mag") {
                        ReadNodesintoDoubleArray(signalInstance, signalValue, ref threeI0Mag);
                    }
                    else if (signalName == "V1_Mag") {
                        ReadNodesintoDoubleArray(signalInstance, signalValue, ref v1Mag);
                    }
                    else if (signalName == "V2_Mag") {
                        ReadNodesintoDoubleArray(signalInstance, signalValue, ref v2Mag);
                    }
                    else if (signalName == "3V0_Mag") {
                        ReadNodesintoDoubleArray(signalInstance, signalValue, ref threeV0Mag);
                    }
                    #endregion

                    #region Settings Used for Configurable Fields
                    // parse out values will be used for Relay Settings
                    else if (signalName == "ZAB_Mag") {
                        // Impedance signals become settings only when they parse as a nonzero
                        // double, so a 0 or a text value adds nothing. The original text
                        // signalValue, not the parsed number, is stored, so OutputSettings later
                        // compares the exact logged text.
                        double result;
                        bool resultVal = double.TryParse(signalValue, out result);
                        if (resultVal && result != 0) {
                            primaryKey = configSubstationName + configDeviceName + signalName;
                            // The unit column is the fixed text FLOAT and the key ends with the
                            // signal name, for example SubARelay7ZAB_Mag.
                            relaySettings.Add(new DeviceSettings(signalName, signalValue, "FLOAT", primaryKey));
                        }
                    }
                    else if (signalName == "ZAB_PH") {
                        double result;
                        bool resultVal = double.TryParse(signalValue, out result);
                        if (resultVal && result != 0) {
                            primaryKey = configSubstationName + configDeviceName + signalName;
                            relaySettings.Add(new DeviceSettings(signalName, signalValue, "FLOAT", primaryKey));
                        }
                    }
                    else if (signalName == "ZBC_Mag") {
                        double result;
                        bool resultVal = double.TryParse(signalValue, out result);
                        if (resultVal && result != 0) {
                            primaryKey = configSubstationName + configDeviceName + signalName;
                            relaySettings.Add(new DeviceSettings(signalName, signalValue, "FLOAT", primaryKey));
                        }
                    }
                    else if (signalName == "ZBC_PH") {
                        double result;
                        bool resultVal = double.TryParse(signalValue, out result);
                        if (resultVal && result != 0) {
                            primaryKey = configSubstationName + configDeviceName + signalName;
                            relaySettings.Add(new DeviceSettings(signalName, signalValue, "FLOAT", primaryKey));
                        }
                    }
                    else if (signalName == "ZCA_Mag") {
                        double result;
                        bool resultVal = double.TryParse(signalValue, out result);
                        if (resultVal && result != 0) {
                            primaryKey = configSubstationName + configDeviceName + signalName;
                            relaySettings.Add(new DeviceSettings(signalName, signalValue, "FLOAT", primaryKey));
                        }
                    }
                    else if (signalName == "ZCA_PH") {
                        double result;
                        bool resultVal = double.TryParse(signalValue, out result);
                        if (resultVal && result != 0) {
                            primaryKey = configSubstationName + configDeviceName + signalName;
                            relaySettings.Add(new DeviceSettings(signalName, signalValue, "FLOAT", primaryKey));
                        }
                    }
                    else if (signalName == "ZA_Mag") {
                        double result;
                        bool resultVal = double.TryParse(signalValue, out result);
                        if (resultVal && result != 0) {
                            primaryKey = configSubstationName + configDeviceName + signalName;
                            relaySettings.Add(new DeviceSettings(signalName, signalValue, "FLOAT", primaryKey));
                        }
                    }
                    else if (signalName == "ZA_PH") {
                        double result;
                        bool resultVal = double.TryParse(signalValue, out result);
                        if (resultVal && result != 0) {
                            primaryKey = configSubstationName + configDeviceName + signalName;
                            relaySettings.Add(new DeviceSettings(signalName, signalValue, "FLOAT", primaryKey));
                        }
                    }
                    else if (signalName == "ZB_Mag") {
                        double result;
                        bool resultVal = double.TryParse(signalValue, out result);
                        if (resultVal && result != 0) {
                            primaryKey = configSubstationName + configDeviceName + signalName;
                            relaySettings.Add(new DeviceSettings(signalName, signalValue, "FLOAT", primaryKey));
                        }
                    }
                    else if (signalName == "ZB_PH") {
                        double result;
                        bool resultVal = double.TryParse(signalValue, out result);
                        if (resultVal && result != 0) {
                            primaryKey = configSubstationName + configDeviceName + signalName;
                            relaySettings.Add(new DeviceSettings(signalName, signalValue, "FLOAT", primaryKey));
                        }
                    }
                    else if (signalName == "ZC_Mag") {
                        double result;
                        bool resultVal = double.TryParse(signalValue, out result);
                        if (resultVal && result != 0) {
                            primaryKey = configSubstationName + configDeviceName + signalName;
                            relaySettings.Add(new DeviceSettings(signalName, signalValue, "FLOAT", primaryKey));
                        }
                    }
                    else if (signalName == "ZC_PH") {
                        double result;
                        bool resultVal = double.TryParse(signalValue, out result);
                        if (resultVal && result != 0) {
                            primaryKey = configSubstationName + configDeviceName + signalName;
                            relaySettings.Add(new DeviceSettings(signalName, signalValue, "FLOAT", primaryKey));
                        }
                    }

                    // parse out values for 'standard' Relay Settings
                    else if (signalName == "Hardware Revision") {
                        // Standard identity settings are stored as text with unit String. Each
                        // matching line adds a new entry, so a name appearing twice in the log
                        // gives two entries sharing one primary key.
                        primaryKey = configSubstationName + configDeviceName + signalName;
                        relaySettings.Add(new DeviceSettings("Hardware Revision", signalValue, "String", primaryKey));
                    }
                    else if (signalName == "Device Type") {
                        primaryKey = configSubstationName + configDeviceName + signalName;
                        relaySettings.Add(new DeviceSettings("Device Type", signalValue, "String", primaryKey));
                    }
                    else if (signalName == "Device Name") {
                        primaryKey = configSubstationName + configDeviceName + signalName;
                        relaySettings.Add(new DeviceSettings("Device Name", signalValue, "String", primaryKey));
                    }
                    else if (signalName == "Serial Number") {
                        primaryKey = configSubstationName + configDeviceName + signalName;
                        relaySettings.Add(new DeviceSettings("Serial Number", signalValue, "String", primaryKey));
                    }
                    else if (signalName == "Software Revision") {
                        primaryKey = configSubstationName + configDeviceName + signalName;
                        relaySettings.Add(new DeviceSettings("Software Revision", signalValue, "String", primaryKey));
                    }
                    else if (signalName == "Health Status Value") {
                        // Several signals are stored under a shorter name that also forms the key;
                        // Health Status Value becomes Health Status here, and the Relay ones below
                        // lose their prefix, for example Relay Location becomes Location.
                        primaryKey = configSubstationName + configDeviceName + "Health Status";
                        relaySettings.Add(new DeviceSettings("Health Status", signalValue, "String", primaryKey));
                    }
                    else if (signalName == "Relay Location") {
                        primaryKey = configSubstationName + configDeviceName + "Location";
                        relaySettings.Add(new DeviceSettings("Location", signalValue, "String", primaryKey));
                    }
                    else if (signalName == "Relay Owner") {
                        primaryKey = configSubstationName + configDeviceName + "Owner";
                        relaySettings.Add(new DeviceSettings("Owner", signalValue, "String", primaryKey));
                    }
                    else if (signalName == "Relay Latitude") {
                        primaryKey = configSubstationName + configDeviceName + "Latitude";
                        relaySettings.Add(new DeviceSettings("Latitude", signalValue, "String", primaryKey));
                    }
                    else if (signalName == "Relay Longitude") {
                        primaryKey = configSubstationName + configDeviceName + "Longitude";
                        relaySettings.Add(new DeviceSettings("Longitude", signalValue, "String", primaryKey));
                    }
                    else if (signalName == "Relay Unique Identifier") {
                        primaryKey = configSubstationName + configDeviceName + "Unique ID";
                        relaySettings.Add(new DeviceSettings("Unique ID", signalValue, "String", primaryKey));
                    }
                    else if (signalName == "Daylight Savings Support") {
                        primaryKey = configSubstationName + configDeviceName + signalName;
                        relaySettings.Add(new DeviceSettings("Daylight Savings Support", signalValue, "String", primaryKey));
                    }
                    else if (signalName == "Daylight Savings Usage") {
                        primaryKey = configSubstationName + configDeviceName + signalName;
                        relaySettings.Add(new DeviceSettings("Daylight Savings Usage", signalValue, "String", primaryKey));
                    }
                    else if (signalName == "UTC Offset (Minutes)") {
                        // The stored name and key drop the (Minutes) suffix, but the value is kept
                        // as logged, without conversion.
                        primaryKey = configSubstationName + configDeviceName + "UTC Offset";
                        relaySettings.Add(new DeviceSettings("UTC Offset", signalValue, "String", primaryKey));
                    }
                    else if (signalName == "System_DateTime_1") {
                        // Expects a date, a time and an optional AM or PM marker separated by
                        // single spaces, with the time as hours:minutes:seconds. datetime[1] and
                        // time[2] are indexed without length checks, so a value missing the time
                        // part throws and the catch logs it, leaving relayDate and relayTime as
                        // they were.
                        string[] datetime = signalValue.Split(' ');
                        string[] time = datetime[1].Split(':');
                        // PM hours below 12 gain 12, so 1:05:09 PM becomes 13:05:09, while
                        // 12:15:00 PM stays 12. int.Parse throws on a non-numeric hour, which the
                        // catch logs.
                        if ((datetime.Length >= 3) && (datetime[2] == "PM")) {
                            int hourVar = int.Parse(time[0]);
                            if (hourVar < 12) {
                                hourVar = hourVar + 12;
                            }
                            time[0] = hourVar.ToString();
                        }
                        else if ((datetime.Length >= 3) && (datetime[2] == "AM") && (time[0] == "12")) {
                            time[0] = "0";
                        }
                        // relayDate and relayTime are the only fields here that come from the log
                        // and feed every output row's identity columns.
                        this.relayDate = datetime[0];
                        // Only the first three time parts are used, and the date part is kept
                        // exactly as logged.
                        this.relayTime = time[0] + ":" + time[1] + ":" + time[2];
                    }
                    else if (signalName == "Time Source") {
                        primaryKey = configSubstationName + configDeviceName + signalName;
                        relaySettings.Add(new DeviceSettings("Time Source", signalValue, "String", primaryKey));
                    }
                    #endregion

                    #region Breaker Switch and Channel Status
                    // Fill out Channel Status List information
                    else if (signalName == "Channel Name") {
                        // A Channel Name line starts a channel sequence: its value becomes the
                        // channel's name and its instance is what the later Last Change line must
                        // match.
                        channelName = signalValue;
                        channelNum = signalInstance;
                    }
                    else if (signalName == "Channel Usage") {
                        // The reading is held until its Last Change line arrives, which supplies
                        // the change time for the entry.
                        tempChannelResult = signalValue;
                    }
                    else if (signalName == "Channel Usage Last Change") {
                        // All three buffered values must be nonempty and the instance must match,
                        // otherwise the Last Change line is ignored and the buffers keep their
                        // contents. After adding the usage entry all three are cleared, so a later
                        // usage entry needs its own Channel Name line first.
                        if ((channelName.Length > 0) && (channelNum.Length > 0) && (tempChannelResult.Length > 0) && (channelNum == signalInstance)) {
                            // Key is substation, device, setting name and instance, for example
                            // SubARelay7Channel Usage2.
                            primaryKey = configSubstationName + configDeviceName + "Channel Usage" + signalInstance;
                            GenericSettings channelSettings = new GenericSettings(channelName, tempChannelResult, signalValue, primaryKey, channelNum);
                            channelSettings.SetSettingName("Channel Usage");
                            channelStatus.Add(channelSettings);
                            channelName = "";
                            channelNum = "";
                            tempChannelResult = "";
                        }
                    }
                    else if (signalName == "Redundant Channel Name") {
                        // A Redundant Channel Name line refills the same buffers, so the link
                        // status and frame error rate entries that follow take their channel name
                        // and instance from it.
                        channelName = signalValue;
                        channelNum = signalInstance;
                    }
                    else if (signalName == "Channel A link status") {
                        tempChannelResult = signalValue;
                    }
                    else if (signalName == "Channel A link status Last Change") {
                        // Unlike the usage branch, the buffers are not cleared after adding, so
                        // the channel name and instance carry over to the next link status or
                        // error rate entry of the same channel, whose own value line replaces
                        // tempChannelResult.
                        if ((channelName.Length > 0) && (channelNum.Length > 0) && (tempChannelResult.Length > 0) && (channelNum == signalInstance)) {
                            primaryKey = configSubstationName + configDeviceName + "Channel A link status" + signalInstance;
                            GenericSettings channelSettings = new GenericSettings(channelName, tempChannelResult, signalValue, primaryKey, channelNum);
                            channelSettings.SetSettingName("Channel A link status");
                            channelStatus.Add(channelSettings);
                        }
                    }
                    else if (signalName == "Channel B link status") {
                        tempChannelResult = signalValue;
                    }
                    else if (signalName == "Channel B link status Last Change") {
                        if ((channelName.Length > 0) && (channelNum.Length > 0) && (tempChannelResult.Length > 0) && (channelNum == signalInstance)) {
                            primaryKey = configSubstationName + configDeviceName + "Channel B link status" + signalInstance;
                            GenericSettings channelSettings = new GenericSettings(channelName, tempChannelResult, signalValue, primaryKey, channelNum);
                            channelSettings.SetSettingName("Channel B link status");
                            channelStatus.Add(channelSettings);
                        }
                    }
                    else if (signalName == "Channel A Frame Error Rate") {
                        tempChannelResult = signalValue;
                    }
                    else if (signalName == "Channel A Frame Error Rate Last Change") {
                        if ((channelName.Length > 0) && (channelNum.Length > 0) && (tempChannelResult.Length > 0) && (channelNum == signalInstance)) {
                            primaryKey = configSubstationName + configDeviceName + "Channel A Frame Error Rate" + signalInstance;
                            GenericSettings channelSettings = new GenericSettings(channelName, tempChannelResult, signalValue, primaryKey, channelNum);
                            channelSettings.SetSettingName("Channel A Frame Error Rate");
                            channelStatus.Add(channelSettings);
                        }
                    }
                    else if (signalName == "Channel B Frame Error Rate") {
                        tempChannelResult = signalValue;
                    }
                    else if (signalName == "Channel B Frame Error Rate Last Change") {
                        if ((channelName.Length > 0) && (channelNum.Length > 0) && (tempChannelResult.Length > 0) && (channelNum == signalInstance)) {
                            primaryKey = configSubstationName + configDeviceName + "Channel B Frame Error Rate" + signalInstance;
                            GenericSettings channelSettings = new GenericSettings(channelName, tempChannelResult, signalValue, primaryKey, channelNum);
                            channelSettings.SetSettingName("Channel B Frame Error Rate");
                            channelStatus.Add(channelSettings);
                        }
                    }
                    #endregion

                    #region LED Status
                    // Fill out LED Status List information
                    else if (signalName == "LED 1 Status") {
                        // ledNumber is fixed by the branch and not taken from the instance column,
                        // so LED 1 Status always yields LED1 whatever instance the line carries.
                        ledNumber = "LED1";
                        ledValue = signalValue;
                    }
                    else if (signalName == "LED 1 Description") {
                        ledDescription = signalValue;
                    }
                    else if (signalName == "LED 1 Last Change") {
                        // The Last Change line completes the LED: it builds the key from
                        // substation, device and ledNumber and adds an entry holding the values
                        // from the most recent Status and Description lines.
                        ledChangeDT = signalValue;
                        primaryKey = configSubstationName + configDeviceName + ledNumber;
                        ledStatus.Add(new LEDSettings(ledNumber, ledValue, ledDescription, ledChangeDT, primaryKey));
                    }
                    else if (signalName == "LED 2 Status") {
                        ledNumber = "LED2";
                        ledValue = signalValue;
                    }
                    else if (signalName == "LED 2 Description") {
                        ledDescription = signalValue;
                    }
                    else if (signalName == "LED 2 Last Change") {
                        ledChangeDT = signalValue;
                        primaryKey = configSubstationName + configDeviceName + ledNumber;
                        ledStatus.Add(new LEDSettings(ledNumber, ledValue, ledDescription, ledChangeDT, primaryKey));
                    }
                    else if (signalName == "LED 3 Status") {
                        ledNumber = "LED3";
                        ledValue = signalValue;
                    }
                    else if (signalName == "LED 3 Description") {
                        ledDescription = signalValue;
                    }
                    else if (signalName == "LED 3 Last Change") {
                        ledChangeDT = signalValue;
                        primaryKey = configSubstationName + configDeviceName + ledNumber;
                        ledStatus.Add(new LEDSettings(ledNumber, ledValue, ledDescription, ledChangeDT, primaryKey));
                    }
                    else if (signalName == "LED 4 Status") {
                        ledNumber = "LED4";
                        ledValue = signalValue;
                    }
                    else if (signalName == "LED 4 Description") {
                        ledDescription = signalValue;
                    }
                    else if (signalName == "LED 4 Last Change") {
                        ledChangeDT = signalValue;
                        primaryKey = configSubstationName + configDeviceName + ledNumber;
                        ledStatus.Add(new LEDSettings(ledNumber, ledValue, ledDescription, ledChangeDT, primaryKey));
                    }
                    else if (signalName == "LED 5 Status") {
                        ledNumber = "LED5";
                        ledValue = signalValue;
                    }
                    else if (signalName == "LED 5 Description") {
                        ledDescription = signalValue;
                    }
                    else if (signalName == "LED 5 Last Change") {
                        ledChangeDT = signalValue;
                        primaryKey = configSubstationName + configDeviceName + ledNumber;
                        ledStatus.Add(new LEDSettings(ledNumber, ledValue, ledDescription, ledChangeDT, primaryKey));
                    }
                    else if (signalName == "LED 6 Status") {
                        ledNumber = "LED6";
                        ledValue = signalValue;
                    }
                    else if (signalName == "LED 6 Description") {
                        ledDescription = signalValue;
                    }
                    else if (signalName == "LED 6 Last Change") {
                        ledChangeDT = signalValue;
                        primaryKey = configSubstationName + configDeviceName + ledNumber;
                        ledStatus.Add(new LEDSettings(ledNumber, ledValue, ledDescription, ledChangeDT, primaryKey));
                    }
                    else if (signalName == "LED 7 Status") {
                        ledNumber = "LED7";
                        ledValue = signalValue;
                    }
                    else if (signalName == "LED 7 Description") {
                        ledDescription = signalValue;
                    }
                    else if (signalName == "LED 7 Last Change") {
                        ledChangeDT = signalValue;
                        primaryKey = configSubstationName + configDeviceName + ledNumber;
                        ledStatus.Add(new LEDSettings(ledNumber, ledValue, ledDescription, ledChangeDT, primaryKey));
                    }
                    else if (signalName == "LED 8 Status") {
                        ledNumber = "LED8";
                        ledValue = signalValue;
                    }
                    else if (signalName == "LED 8 Description") {
                        ledDescription = signalValue;
                    }
                    else if (signalName == "LED 8 Last Change") {
                        ledChangeDT = signalValue;
                        primaryKey = configSubstationName + configDeviceName + ledNumber;
                        ledStatus.Add(new LEDSettings(ledNumber, ledValue, ledDescription, ledChangeDT, primaryKey));
                    }
                    else if (signalName == "LED 9 Status") {
                        ledNumber = "LED9";
                        ledValue = signalValue;
                    }
                    else if (signalName == "LED 9 Description") {
                        ledDescription = signalValue;
                    }
                    else if (signalName == "LED 9 Last Change") {
                        ledChangeDT = signalValue;
                        primaryKey = configSubstationName + configDeviceName + ledNumber;
                        ledStatus.Add(new LEDSettings(ledNumber, ledValue, ledDescription, ledChangeDT, primaryKey));
                    }
                    else if (signalName == "LED 10 Status") {
                        ledNumber = "LED10";
                        ledValue = signalValue;
                    }
                    else if (signalName == "LED 10 Description") {
                        ledDescription = signalValue;
                    }
                    else if (signalName == "LED 10 Last Change") {
                        ledChangeDT = signalValue;
                        primaryKey = configSubstationName + configDeviceName + ledNumber;
                        ledStatus.Add(new LEDSettings(ledNumber, ledValue, ledDescription, ledChangeDT, primaryKey));
                    }
                    else if (signalName == "LED 11 Description") {
                        // LED 11 tests its Description branch before its Status branch, which
                        // changes nothing because each line matches only one name.
                        ledDescription = signalValue;
                    }
                    else if (signalName == "LED 11 Status") {
                        ledNumber = "LED11";
                        ledValue = signalValue;
                    }
                    else if (signalName == "LED 11 Last Change") {
                        ledChangeDT = signalValue;
                        primaryKey = configSubstationName + configDeviceName + ledNumber;
                        ledStatus.Add(new LEDSettings(ledNumber, ledValue, ledDescription, ledChangeDT, primaryKey));
                    }
                    else if (signalName == "LED 12 Status") {
                        ledNumber = "LED12";
                        ledValue = signalValue;
                    }
                    else if (signalName == "LED 12 Description") {
                        ledDescription = signalValue;
                    }
                    else if (signalName == "LED 12 Last Change") {
                        ledChangeDT = signalValue;
                        primaryKey = configSubstationName + configDeviceName + ledNumber;
                        ledStatus.Add(new LEDSettings(ledNumber, ledValue, ledDescription, ledChangeDT, primaryKey));
                    }
                    else if (signalName == "LED 13 Status") {
                        ledNumber = "LED13";
                        ledValue = signalValue;
                    }
                    else if (signalName == "LED 13 Description") {
                        ledDescription = signalValue;
                    }
                    else if (signalName == "LED 13 Last Change") {
                        ledChangeDT = signalValue;
                        primaryKey = configSubstationName + configDeviceName + ledNumber;
                        ledStatus.Add(new LEDSettings(ledNumber, ledValue, ledDescription, ledChangeDT, primaryKey));
                    }
                    else if (signalName == "LED 14 Status") {
                        ledNumber = "LED14";
                        ledValue = signalValue;
                    }
                    else if (signalName == "LED 14 Description") {
                        ledDescription = signalValue;
                    }
                    else if (signalName == "LED 14 Last Change") {
                        ledChangeDT = signalValue;
                        primaryKey = configSubstationName + configDeviceName + ledNumber;
                        ledStatus.Add(new LEDSettings(ledNumber, ledValue, ledDescription, ledChangeDT, primaryKey));
                    }
                    else if (signalName == "LED 15 Status") {
                        ledNumber = "LED15";
                        ledValue = signalValue;
                    }
                    else if (signalName == "LED 15 Description") {
                        ledDescription = signalValue;
                    }
                    else if (signalName == "LED 15 Last Change") {
                        ledChangeDT = signalValue;
                        primaryKey = configSubstationName + configDeviceName + ledNumber;
                        ledStatus.Add(new LEDSettings(ledNumber, ledValue, ledDescription, ledChangeDT, primaryKey));
                    }
                    else if (signalName == "LED 16 Status") {
                        ledNumber = "LED16";
                        ledValue = signalValue;
                    }
                    else if (signalName == "LED 16 Description") {
                        ledDescription = signalValue;
                    }
                    else if (signalName == "LED 16 Last Change") {
                        ledChangeDT = signalValue;
                        primaryKey = configSubstationName + configDeviceName + ledNumber;
                        ledStatus.Add(new LEDSettings(ledNumber, ledValue, ledDescription, ledChangeDT, primaryKey));
                    }
                    #endregion

                    #region Power System Measurements
                    // fill out Power System data fields
                    else if (signalName == "3P_RMS_I") {
                        // Power system values are taken only when they parse; a failed parse
                        // leaves the field at its earlier value, which is 0 for a fresh object.
                        double result;
                        bool resultVal = double.TryParse(signalValue, out result);
                        if (resultVal) {
                            threePhaseCurrentRMS = result;
                        }
                    }
                    else if (signalName == "Freq") {
                        double result;
                        bool resultVal = double.TryParse(signalValue, out result);
                        if (resultVal) {
                            frequency = result;
                        }
                    }
                    else if (signalName == "3P_Power_Factor") {
                        double result;
                        bool resultVal = double.TryParse(signalValue, out result);
                        if (resultVal) {
                            threePhasePowerFactor = result;
                        }
                    }
                    else if (signalName == "3P_Real_Power") {
                        double result;
                        bool resultVal = double.TryParse(signalValue, out result);
                        if (resultVal) {
                            threePhaseRealPower = result;
                        }
                    }
                    else if (signalName == "3P_RMS_V") {
                        double result;
                        bool resultVal = double.TryParse(signalValue, out result);
                        if (resultVal) {
                            threePhaseVoltageRMS = result;
                        }
                    }
                    else if (signalName == "3P_Apparent_Power") {
                        double result;
                        bool resultVal = double.TryParse(signalValue, out result);
                        if (resultVal) {
                            threePhaseApparentPower = result;
                        }
                    }
                    else if (signalName == "3P_Reactive_Power") {
                        double result;
                        bool resultVal = double.TryParse(signalValue, out result);
                        if (resultVal) {
                            threePhaseReactivePower = result;
                        }
                    }
                    #endregion

                    #region Circuit Breaker Metering and Diagnostics
                    else if (signalName == "Circuit Breaker Operation Count") {
                        // Values are read sequentially from folder.file so store the signalValue in a temp variable.
                        // Then when last signal is read (Time of Last CB operation) add both values to the breakerStatus list and reset temp variables
                        breakerOpCount = signalName;
                        // breakerOpCount receives the signal name just above and breakerOpLast the
                        // value, here the operation count text; the two become the entry's name
                        // and value.
                        breakerOpLast = signalValue;
                        breakerInstance = signalInstance;
                    }
                    else if (signalName == "Time of Last Circuit Breaker Operation") {
                        // add both values to the breakerStatus list and reset temp variables
                        if ((breakerOpCount.Length > 0) && (breakerOpLast.Length > 0) && (breakerInstance.Length > 0) && (breakerInstance == signalInstance)) {
                            // Key example: SubA, Relay7, Circuit Breaker Operation Count and
                            // instance 1 join to SubARelay7Circuit Breaker Operation Count1.
                            primaryKey = configSubstationName + configDeviceName + breakerOpCount + signalInstance;
                            breakerStatus.Add(new GenericSettings(breakerOpCount, breakerOpLast, signalValue, primaryKey, signalInstance));
                            breakerOpCount = "";
                            breakerOpLast = "";
                            breakerInstance = "";
                        }
                    }
                    else if (signalName == "Circuit Breaker Operating Capability") {
                        // Operating capability codes 1 to 5 map to the listed operation sequences;
                        // any other text, including an empty value, maps to More, so this branch
                        // always leaves breakerOpLast nonempty.
                        breakerOpCount = signalName;
                        if (signalValue == "1") {
                            breakerOpLast = "None";
                        }
                        else if (signalValue == "2") {
                            breakerOpLast = "Open";
                        }
                        else if (signalValue == "3") {
                            breakerOpLast = "Close-Open";
                        }
                        else if (signalValue == "4") {
                            breakerOpLast = "Open-Close-Open";
                        }
                        else if (signalValue == "5") {
                            breakerOpLast = "Close-Open-Close-Open";
                        }
                        else {
                            breakerOpLast = "More";
                        }
                        breakerInstance = signalInstance;
                    }
                    else if (signalName == "Circuit Breaker Operating Capability Last Change") {
                        // add both values to the breakerStatus list and reset temp variables
                        if ((breakerOpCount.Length > 0) && (breakerOpLast.Length > 0) && (breakerInstance.Length > 0) && (breakerInstance == signalInstance)) {
                            primaryKey = configSubstationName + configDeviceName + breakerOpCount + signalInstance;
                            breakerStatus.Add(new GenericSettings(breakerOpCount, breakerOpLast, signalValue, primaryKey, signalInstance));
                            breakerOpCount = "";
                            breakerOpLast = "";
                            breakerInstance = "";
                        }
                    }
                    else if (signalName == "Circuit Breaker Health Status") {
                        // Health codes 1 to 3 become the text descriptions written to the output
                        // in place of the number.
                        breakerOpCount = signalName;
                        if (signalValue == "1") {
                            breakerOpLast = "No warnings or faliures";
                        }
                        else if (signalValue == "2") {
                            breakerOpLast = "Warning";
                        }
                        else if (signalValue == "3") {
                            breakerOpLast = "Alarm";
                        }
                        breakerInstance = signalInstance;
                    }
                    else if (signalName == "Circuit Breaker Health Status Last Change") {
                        // add both values to the breakerStatus list and reset temp variables
                        if ((breakerOpCount.Length > 0) && (breakerOpLast.Length > 0) && (breakerInstance.Length > 0) && (breakerInstance == signalInstance)) {
                            primaryKey = configSubstationName + configDeviceName + breakerOpCount + signalInstance;
                            breakerStatus.Add(new GenericSettings(breakerOpCount, breakerOpLast, signalValue, primaryKey, signalInstance));
                            breakerOpCount = "";
                            breakerOpLast = "";
                            breakerInstance = "";
                        }
                    }
                    else if (signalName == "Remaining Life of CB in number of operations") {
                        // Remaining life, accumulated currents power and spring charging time are
                        // buffered as raw text and paired with their Last Change line in the same
                        // way as the operation count.
                        breakerOpCount = signalName;
                        breakerOpLast = signalValue;
                        breakerInstance = signalInstance;
                    }
                    else if (signalName == "Remaining Life of CB in number of operations Last Change") {
                        // add both values to the breakerStatus list and reset temp variables
                        if ((breakerOpCount.Length > 0) && (breakerOpLast.Length > 0) && (breakerInstance.Length > 0) && (breakerInstance == signalInstance)) {
                            primaryKey = configSubstationName + configDeviceName + breakerOpCount + signalInstance;
                            breakerStatus.Add(new GenericSettings(breakerOpCount, breakerOpLast, signalValue, primaryKey, signalInstance));
                            breakerOpCount = "";
                            breakerOpLast = "";
                            breakerInstance = "";
                        }
                    }
                    else if (signalName == "CB Accumulated currents power") {
                        breakerOpCount = signalName;
                        breakerOpLast = signalValue;
                        breakerInstance = signalInstance;
                    }
                    else if (signalName == "CB Accumulated currents power Last Change") {
                        // add both values to the breakerStatus list and reset temp variables
                        if ((breakerOpCount.Length > 0) && (breakerOpLast.Length > 0) &&  (breakerInstance.Length > 0) && (breakerInstance == signalInstance)) {
                            primaryKey = configSubstationName + configDeviceName + breakerOpCount + signalInstance;
                            breakerStatus.Add(new GenericSettings(breakerOpCount, breakerOpLast, signalValue, primaryKey, signalInstance));
                            breakerOpCount = "";
                            breakerOpLast = "";
                            breakerInstance = "";
                        }
                    }
                    else if (signalName == "Charging Time of the CB Spring (seconds)") {
                        breakerOpCount = signalName;
                        breakerOpLast = signalValue;
                        breakerInstance = signalInstance;
                    }
                    else if (signalName == "Charging Time of the CB Spring (seconds) Last Change") {
                        // add both values to the breakerStatus list and reset temp variables
                        if ((breakerOpCount.Length > 0) &&  (breakerOpLast.Length > 0) && (breakerInstance.Length > 0) && (breakerInstance == signalInstance)) {
                            primaryKey = configSubstationName + configDeviceName + breakerOpCount + signalInstance;
                            breakerStatus.Add(new GenericSettings(breakerOpCount, breakerOpLast, signalValue, primaryKey, signalInstance));
                            breakerOpCount = "";
                            breakerOpLast = "";
                            breakerInstance = "";
                        }
                    }
                    #endregion

                    #region Circuit Switch Metering and Diagnostics
                    else if (signalName == "Circuit Switch Operation Count") {
                        // Values are read sequentially from folder.file so store the signalValue in a temp variable.
                        // Then when last signal is read (Time of Last CB operation) add both values to the breakerStatus list and reset temp variables
                        switchOpCount = signalName;
                        // Switch signals use their own buffers but add their entries to
                        // breakerStatus as well, keyed the same way with the switch signal name.
                        switchOpLast = signalValue;
                        switchInstance = signalInstance;
                    }
                    else if (signalName == "Time of Last Circuit Switch operation") {
                        // add both values to the breakerStatus list and reset temp variables
                        if ((switchOpCount.Length > 0) && (switchOpLast.Length > 0) && (switchInstance.Length > 0) && (switchInstance == signalInstance)) {
                            primaryKey = configSubstationName + configDeviceName + switchOpCount + signalInstance;
                            breakerStatus.Add(new GenericSettings(switchOpCount, switchOpLast, signalValue, primaryKey, signalInstance));
                            switchOpCount = "";
                            switchOpLast = "";
                            switchInstance = "";
                        }
                    }
                    else if (signalName == "Type of Circuit Switch") {
                        switchOpCount = signalName;
                        // Code 0 sets an empty value, and since the Last Change check requires a
                        // nonempty value, a switch type of 0 produces no entry; codes 1 to 4 map
                        // to the listed switch types.
                        if (signalValue == "0") {
                            switchOpLast = "";
                        }
                        if (signalValue == "1") {
                            switchOpLast = "LoadBreak";
                        }
                        else if (signalValue == "2") {
                            switchOpLast = "Disconnector";
                        }
                        else if (signalValue == "3") {
                            switchOpLast = "EarthSw";
                        }
                        else if (signalValue == "4") {
                            switchOpLast = "HighSpeedEarthSw";
                        }
                        switchInstance = signalInstance;
                    }
                    else if (signalName == "Type of Circuit Switch Last Change") {
                        // add both values to the breakerStatus list and reset temp variables
                        if ((switchOpCount.Length > 0) && (switchOpLast.Length > 0) && (switchInstance.Length > 0) && (switchInstance == signalInstance)) {
                            primaryKey = configSubstationName + configDeviceName + switchOpCount + signalInstance;
                            breakerStatus.Add(new GenericSettings(switchOpCount, switchOpLast, signalValue, primaryKey, signalInstance));
                            switchOpCount = "";
                            switchOpLast = "";
                            switchInstance = "";
                        }
                    }
                    else if (signalName == "Circuit Switch Operating Capability") {
                        switchOpCount = signalName;
                        // As with the switch type, code 0 leaves the value empty so no entry
                        // follows; codes 1 to 4 map to the listed operations.
                        if (signalValue == "0") {
                            switchOpLast = "";
                        }
                        if (signalValue == "1") {
                            switchOpLast = "None";
                        }
                        else if (signalValue == "2") {
                            switchOpLast = "Open";
                        }
                        else if (signalValue == "3") {
                            switchOpLast = "Close";
                        }
                        else if (signalValue == "4") {
                            switchOpLast = "Open-Close";
                        }
                        switchInstance = signalInstance;
                    }
                    else if (signalName == "Circuit Switch Operating Capability Last Change") {
                        // add both values to the breakerStatus list and reset temp variables
                        if ((switchOpCount.Length > 0) && (switchOpLast.Length > 0) && (switchInstance.Length > 0) && (switchInstance == signalInstance)) {
                            primaryKey = configSubstationName + configDeviceName + switchOpCount + signalInstance;
                            breakerStatus.Add(new GenericSettings(switchOpCount, switchOpLast, signalValue, primaryKey, signalInstance));
                            switchOpCount = "";
                            switchOpLast = "";
                            switchInstance = "";
                        }
                    }
                    else if (signalName == "Circuit Switch Health Status") {
                        switchOpCount = signalName;
                        // Code 0 again suppresses the entry; codes 1 to 3 map to the same health
                        // texts used for breakers.
                        if (signalValue == "0") {
                            switchOpLast = "";
                        }
                        if (signalValue == "1") {
                            switchOpLast = "No warnings or faliures";
                        }
                        else if (signalValue == "2") {
                            switchOpLast = "Warning";
                        }
                        else if (signalValue == "3") {
                            switchOpLast = "Alarm";
                        }
                        switchInstance = signalInstance;
                    }
                    else if (signalName == "Circuit Switch Health Status Last Change") {
                        // add both values to the breakerStatus list and reset temp variables
                        if ((switchOpCount.Length > 0) && (switchOpLast.Length > 0) && (switchInstance.Length > 0) && (switchInstance == signalInstance)) {
                            primaryKey = configSubstationName + configDeviceName + switchOpCount + signalInstance;
                            breakerStatus.Add(new GenericSettings(switchOpCount, switchOpLast, signalValue, primaryKey, signalInstance));
                            switchOpCount = "";
                            switchOpLast = "";
                            switchInstance = "";
                        }
                    }
                    #endregion

                    #region Transformer Monitoring
                    // fill out Transformer Monitoring data fields
                    else if (signalName == "Load dependent automatic reduction voltage") {
                        // Transformer signals go into four-slot arrays by instance, the same way
                        // as phase metering.
                        ReadNodesintoDoubleArray(signalInstance, signalValue, ref loadDependentReductionVoltage);
                    }
                    else if (signalName == "Actual voltage setpoint") {
                        ReadNodesintoDoubleArray(signalInstance, signalValue, ref actualVoltageSetpoint);
                    }
                    else if (signalName == "Voltage setpoint set by user") {
                        ReadNodesintoDoubleArray(signalInstance, signalValue, ref userVoltageSetpoint);
                    }
                    else if (signalName == "Busbar voltage horizontal communication") {
                        ReadNodesintoDoubleArray(signalInstance, signalValue, ref busbarVoltage);
                    }
                    else if (signalName == "Calculated active power") {
                        ReadNodesintoDoubleArray(signalInstance, signalValue, ref activePower);
                    }
                    else if (signalName == "Calculated reactive power") {
                        ReadNodesintoDoubleArray(signalInstance, signalValue, ref reactivePower);
                    }
                    else if (signalName == "The average of the measured busbar voltage") {
                        ReadNodesintoDoubleArray(signalInstance, signalValue, ref averageBusbarVoltage);
                    }
                    else if (signalName == "Magnitude of measured load current") {
                        ReadNodesintoDoubleArray(signalInstance, signalValue, ref loadCurrentMagnitude);
                    }
                    else if (signalName == "Calculated compensated voltage") {
                        ReadNodesintoDoubleArray(signalInstance, signalValue, ref calculatedCompensatedVoltage);
                    }
                    else if (signalName == "Relative tap position horizontal communication") {
                        ReadNodesintoDoubleArray(signalInstance, signalValue, ref relativeTapPosition);
                    }
                    else if (signalName == "Transformer reactance secondary side horizontal communication") {
                        ReadNodesintoDoubleArray(signalInstance, signalValue, ref transformerReactance);
                    }
                    else if (signalName == "GOOSE Subscription Status") {
                        // GOOSE subscription status and revision number become relay settings
                        // rather than transformer readings, with units BOOLEAN and INT, keyed by
                        // their signal name.
                        primaryKey = configSubstationName + configDeviceName + "GOOSE Subscription Status";
                        relaySettings.Add(new DeviceSettings("GOOSE Subscription Status", signalValue, "BOOLEAN", primaryKey));
                    }
                    else if (signalName == "GOOSE Revision Number") {
                        primaryKey = configSubstationName + configDeviceName + "GOOSE Revision Number";
                        relaySettings.Add(new DeviceSettings("GOOSE Revision Number", signalValue, "INT", primaryKey));
                    }
                    #endregion

                    #region Energy Monitoring
                    // fill out Energy Monitoring data fields
                    else if (signalName == "Reactive energy demand (count)") {
                        // Counts are parsed as int, so a count logged with a decimal point or
                        // outside the int range fails TryParse and leaves the slot as it was.
                        ReadNodesintoIntArray(signalInstance, signalValue, ref reactiveEnergyDemandCount);
                    }
                    else if (signalName == "Reactive energy demand (mag)") {
                        ReadNodesintoDoubleArray(signalInstance, signalValue, ref reactiveEnergyDemandMag);
                    }
                    else if (signalName == "Real energy demand (count)") {
                        ReadNodesintoIntArray(signalInstance, signalValue, ref realEnergyDemandCount);
                    }
                    else if (signalName == "Real energy demand (mag)") {
                        ReadNodesintoDoubleArray(signalInstance, signalValue, ref realEnergyDemandMag);
                    }
                    else if (signalName == "Reactive energy supply (count)") {
                        ReadNodesintoIntArray(signalInstance, signalValue, ref reactiveEnergySupplyCount);
                    }
                    else if (signalName == "Reactive energy supply (mag)") {
                        ReadNodesintoDoubleArray(signalInstance, signalValue, ref reactiveEnergySupplyMag);
                    }
                    else if (signalName == "Real energy supply (count)") {
                        ReadNodesintoIntArray(signalInstance, signalValue, ref realEnergySupplyCount);
                    }
                    else if (signalName == "Real energy supply (mag)") {
                        ReadNodesintoDoubleArray(signalInstance, signalValue, ref realEnergySupplyMag);
                    }
                    #endregion

                
                    #region Fault Summary
                    // fill out Fault Summary data fields
                    else if (signalName == "Fault Summary IN_PH") {
                        // Fault summary values keep the last parse that succeeded; the Last Change
                        // line further down stores its raw text, which DetermineFaultSummaryTable
                        // uses as the change marker.
                        double result;
                        bool resultVal = double.TryParse(signalValue, out result);
                        if (resultVal) {
                            fs_inPH = result;
                        }
                    }
                    else if (signalName == "Fault Summary IN_Mag") {
                        double result;
                        bool resultVal = double.TryParse(signalValue, out result);
                        if (resultVal) {
                            fs_inMag = result;
                        }
                    }
                    else if (signalName == "Fault Summary IA_PH") {
                        double result;
                        bool resultVal = double.TryParse(signalValue, out result);
                        if (resultVal) {
                            fs_iaPH = result;
                        }
                    }
                    else if (signalName == "Fault Summary IA_Mag") {
                        double result;
                        bool resultVal = double.TryParse(signalValue, out result);
                        if (resultVal) {
                            fs_iaMag = result;
                        }
                    }
                    else if (signalName == "Fault Summary IB_PH") {
                        double result;
                        bool resultVal = double.TryParse(signalValue, out result);
                        if (resultVal) {
                            fs_ibPH = result;
                        }
                    }
                    else if (signalName == "Fault Summary IB_Mag") {
                        double result;
                        bool resultVal = double.TryParse(signalValue, out result);
                        if (resultVal) {
                            fs_ibMag = result;
                        }
                    }
                    else if (signalName == "Fault Summary IC_PH") {
                        double result;
                        bool resultVal = double.TryParse(signalValue, out result);
                        if (resultVal) {
                            fs_icPH = result;
                        }
                    }
                    else if (signalName == "Fault Summary IC_Mag") {
                        double result;
                        bool resultVal = double.TryParse(signalValue, out result);
                        if (resultVal) {
                            fs_icMag = result;
                        }
                    }
                    else if (signalName == "Fault Summary VN_PH") {
                        double result;
                        bool resultVal = double.TryParse(signalValue, out result);
                        if (resultVal) {
                            fs_vnPH = result;
                        }
                    }
                    else if (signalName == "Fault Summary VN_Mag") {
                        double result;
                        bool resultVal = double.TryParse(signalValue, out result);
                        if (resultVal) {
                            fs_vnMag = result;
                        }
                    }
                    else if (signalName == "Fault Summary VA_PH") {
                        double result;
                        bool resultVal = double.TryParse(signalValue, out result);
                        if (resultVal) {
                            fs_vaPH = result;
                        }
                    }
                    else if (signalName == "Fault Summary VA_Mag") {
                        double result;
                        bool resultVal = double.TryParse(signalValue, out result);
                        if (resultVal) {
                            fs_vaMag = result;
                        }
                    }
                    else if (signalName == "Fault Summary VB_PH") {
                        double result;
                        bool resultVal = double.TryParse(signalValue, out result);
                        if (resultVal) {
                            fs_vbPH = result;
                        }
                    }
                    else if (signalName == "Fault Summary VB_Mag") {
                        double result;
                        bool resultVal = double.TryParse(signalValue, out result);
                        if (resultVal) {
                            fs_vbMag = result;
                        }
                    }
                    else if (signalName == "Fault Summary VC_PH") {
                        double result;
                        bool resultVal = double.TryParse(signalValue, out result);
                        if (resultVal) {
                            fs_vcPH = result;
                        }
                    }
                    else if (signalName == "Fault Summary VC_Mag") {
                        double result;
                        bool resultVal = double.TryParse(signalValue, out result);
                        if (resultVal) {
                            fs_vcMag = result;
                        }
                    }
                    else if (signalName == "Fault Summary Last Change") {
                        // Stored as text without parsing, so the exact string must match the
                        // caller's record for the row to be treated as already seen.
                        fs_DateTime = signalValue;
                    }
                    #endregion

                    #region Fault Location
                    // fill out Fault Location data fields
                    else if (signalName == "Fault calculation made") {
                        // Both fault location text fields are stored without parsing; Time of
                        // Calculation is the change marker for DetermineFaultLocationTable.
                        lastFaultLocation = signalValue;
                    }
                    else if (signalName == "Time of Calculation") {
                        lastFaultLocationTime = signalValue;
                    }
                    else if (signalName == "Fault distance [km]") {
                        double result;
                        bool resultVal = double.TryParse(signalValue, out result);
                        if (resultVal) {
                            faultDistance = result;
                        }
                    }
                    else if (signalName == "Fault impedance PH") {
                        double result;
                        bool resultVal = double.TryParse(signalValue, out result);
                        if (resultVal) {
                            faultImpedancePH = result;
                        }
                    }
                    else if (signalName == "Fault impedance Mag") {
                        double result;
                        bool resultVal = double.TryParse(signalValue, out result);
                        if (resultVal) {
                            faultImpedanceMag = result;
                        }
                    }
                    else if (signalName == "Single multi and T line Fault distance [km]") {
                        double result;
                        bool resultVal = double.TryParse(signalValue, out result);
                        if (resultVal) {
                            singleMultiTLine_FaultLocationDistance = result;
                        }
                    }
                    else if (signalName == "Single multi and T line Fault impedance PH") {
                        double result;
                        bool resultVal = double.TryParse(signalValue, out result);
                        if (resultVal) {
                            singleMultiTLine_FaultLocationPH = result;
                        }
                    }
                    else if (signalName == "Single multi and T line Fault impedance Mag") {
                        double result;
                        bool resultVal = double.TryParse(signalValue, out result);
                        if (resultVal) {
                            singleMultiTLine_FaultLocationMag = result;
                        }
                    }
                    else if (signalName == "Number of thru faults detected") {
                        // The thru fault count is parsed as an int, so a non-integer value leaves
                        // it unchanged.
                        int result;
                        bool resultVal = int.TryParse(signalValue, out result);
                        if (resultVal) {
                            thruFaultsDetected = result;
                        }
                    }
                    #endregion

                    #region Transformer Monitoring
                    // fill out Transformator Monitoring data fields
                    else if (signalName == "Transformer Actual ageing rate") {
                        // These transformer signals fill the same arrays that
                        // TransformerMonitoringTable writes, by instance 1 to 4.
                        ReadNodesintoDoubleArray(signalInstance, signalValue, ref transformerActualAgeingRate);
                    }
                    else if (signalName == "Calculated winding hotspot temperature (C)") {
                        ReadNodesintoDoubleArray(signalInstance, signalValue, ref windingHotspotTemp);
                    }
                    else if (signalName == "Percentage loss of life") {
                        ReadNodesintoDoubleArray(signalInstance, signalValue, ref percentLossOfLife);
                    }
                    else if (signalName == "Remaining transformer age") {
                        ReadNodesintoDoubleArray(signalInstance, signalValue, ref remainingTransformerAge);
                    }
                    else if (signalName == "Calculated transformer top oil temperature (C)") {
                        ReadNodesintoDoubleArray(signalInstance, signalValue, ref calculatedTopOilTemp);
                    }
                    #endregion

                    #region Medium Supervision
                    // fill out Medium Supervision data fields
                    else if (signalName == "Pressure of the insulating medium gas") {
                        // Medium supervision readings are taken only on a successful double parse.
                        double result;
                        bool resultVal = double.TryParse(signalValue, out result);
                        if (resultVal) {
                            gasPressureLevel = result;
                        }
                    }
                    else if (signalName == "Temperature of the insulating medium gas (C)") {
                        double result;
                        bool resultVal = double.TryParse(signalValue, out result);
                        if (resultVal) {
                            gasTemperature = result;
                        }
                    }
                    else if (signalName == "Pressure of the insulating medium liquid") {
                        double result;
                        bool resultVal = double.TryParse(signalValue, out result);
                        if (resultVal) {
                            liquidPressureLevel = result;
                        }
                    }
                    else if (signalName == "Temperature of the insulating medium liquid (C)") {
                        double result;
                        bool resultVal = double.TryParse(signalValue, out result);
                        if (resultVal) {
                            liquidTemperature = result;
                        }
                    }
                    #endregion

                    #region Current Harmonic Analysis
                    // fill out Current Harmonic Analysis data fields
                    else if (signalName == "Current Crest factor of neutral") {
                        // Current harmonic readings are scalars and the instance column is not
                        // used; a later line with the same name overwrites an earlier one.
                        double result;
                        bool resultVal = double.TryParse(signalValue, out result);
                        if (resultVal) {
                            crestFactor_IN = result;
                        }
                    }
                    else if (signalName == "Current Crest factor of phase A") {
                        double result;
                        bool resultVal = double.TryParse(signalValue, out result);
                        if (resultVal) {
                            crestFactor_IA = result;
                        }
                    }
                    else if (signalName == "Current Crest factor of phase B") {
                        double result;
                        bool resultVal = double.TryParse(signalValue, out result);
                        if (resultVal) {
                            crestFactor_IB = result;
                        }
                    }
                    else if (signalName == "Current Crest factor of phase C") {
                        double result;
                        bool resultVal = double.TryParse(signalValue, out result);
                        if (resultVal) {
                            crestFactor_IC = result;
                        }
                    }
                    else if (signalName == "Current Harmonic RMS value of neutral") {
                        double result;
                        bool resultVal = double.TryParse(signalValue, out result);
                        if (resultVal) {
                            harmonicRMS_IN = result;
                        }
                    }
                    else if (signalName == "Current Harmonic RMS value of phase A") {
                        double result;
                        bool resultVal = double.TryParse(signalValue, out result);
                        if (resultVal) {
                            harmonicRMS_IA = result;
                        }
                    }
                    else if (signalName == "Current Harmonic RMS value of phase B") {
                        double result;
                        bool resultVal = double.TryParse(signalValue, out result);
                        if (resultVal) {
                            harmonicRMS_IB = result;
                        }
                    }
                    else if (signalName == "Current Harmonic RMS value of phase C") {
                        double result;
                        bool resultVal = double.TryParse(signalValue, out result);
                        if (resultVal) {
                            harmonicRMS_IC = result;
                        }
                    }
                    else if (signalName == "Current Total demand distortion value of neutral") {
                        double result;
                        bool resultVal = double.TryParse(signalValue, out result);
                        if (resultVal) {
                            totalDemandDistortion_IN = result;
                        }
                    }
                    else if (signalName == "Current Total demand distortion value of phase A") {
                        double result;
                        bool resultVal = double.TryParse(signalValue, out result);
                        if (resultVal) {
                            totalDemandDistortion_IA = result;
                        }
                    }
                    else if (signalName == "Current Total demand distortion value of phase B") {
                        double result;
                        bool resultVal = double.TryParse(signalValue, out result);
                        if (resultVal) {
                            totalDemandDistortion_IB = result;
                        }
                    }
                    else if (signalName == "Current Total demand distortion value of phase C") {
                        double result;
                        bool resultVal = double.TryParse(signalValue, out result);
                        if (resultVal) {
                            totalDemandDistortion_IC = result;
                        }
                    }
                    else if (signalName == "Current Total harmonic distortion of neutral") {
                        double result;
                        bool resultVal = double.TryParse(signalValue, out result);
                        if (resultVal) {
                            totalHarmonicDistortion_IN = result;
                        }
                    }
                    else if (signalName == "Current Total harmonic distortion of phase A") {
                        double result;
                        bool resultVal = double.TryParse(signalValue, out result);
                        if (resultVal) {
                            totalHarmonicDistortion_IA = result;
                        }
                    }
                    else if (signalName == "Current Total harmonic distortion of phase B") {
                        double result;
                        bool resultVal = double.TryParse(signalValue, out result);
                        if (resultVal) {
                            totalHarmonicDistortion_IB = result;
                        }
                    }
                    else if (signalName == "Current Total harmonic distortion of phase C") {
                        double result;
                        bool resultVal = double.TryParse(signalValue, out result);
                        if (resultVal) {
                            totalHarmonicDistortion_IC = result;
                        }
                    }
                    #endregion

                    #region Voltage Harmonic Analysis
                    // fill out Voltage Harmonic Analysis data fields
                    else if (signalName == "Voltage Crest factor of neutral") {
                        // Voltage harmonic readings work the same way; the phase-to-phase names
                        // map to the AB, BC and CA fields.
                        double result;
                        bool resultVal = double.TryParse(signalValue, out result);
                        if (resultVal) {
                            crestFactor_VN = result;
                        }
                    }
                    else if (signalName == "Voltage Crest factor of phase A") {
                        double result;
                        bool resultVal = double.TryParse(signalValue, out result);
                        if (resultVal) {
                            crestFactor_VA = result;
                        }
                    }
                    else if (signalName == "Voltage Crest factor of phase B") {
                        double result;
                        bool resultVal = double.TryParse(signalValue, out result);
                        if (resultVal) {
                            crestFactor_VB = result;
                        }
                    }
                    else if (signalName == "Voltage Crest factor of phase C") {
                        double result;
                        bool resultVal = double.TryParse(signalValue, out result);
                        if (resultVal) {
                            crestFactor_VC = result;
                        }
                    }
                    else if (signalName == "Voltage Crest factor of phase to phase AB") {
                        double result;
                        bool resultVal = double.TryParse(signalValue, out result);
                        if (resultVal) {
                            crestFactor_VAB = result;
                        }
                    }
                    else if (signalName == "Voltage Crest factor of phase to phase BC") {
                        double result;
                        bool resultVal = double.TryParse(signalValue, out result);
                        if (resultVal) {
                            crestFactor_VBC = result;
                        }
                    }
                    else if (signalName == "Voltage Crest factor of phase to phase CA") {
                        double result;
                        bool resultVal = double.TryParse(signalValue, out result);
                        if (resultVal) {
                            crestFactor_VCA = result;
                        }
                    }
                    else if (signalName == "Voltage Harmonic RMS value of neutral") {
                        double result;
                        bool resultVal = double.TryParse(signalValue, out result);
                        if (resultVal) {
                            harmonicRMS_VN = result;
                        }
                    }
                    else if (signalName == "Voltage Harmonic RMS value of phase A") {
                        double result;
                        bool resultVal = double.TryParse(signalValue, out result);
                        if (resultVal) {
                            harmonicRMS_VA = result;
                        }
                    }
                    else if (signalName == "Voltage Harmonic RMS value of phase B") {
                        double result;
                        bool resultVal = double.TryParse(signalValue, out result);
                        if (resultVal) {
                            harmonicRMS_VB = result;
                        }
                    }
                    else if (signalName == "Voltage Harmonic RMS value of phase C") {
                        double result;
                        bool resultVal = double.TryParse(signalValue, out result);
                        if (resultVal) {
                            harmonicRMS_VC = result;
                        }
                    }
                    else if (signalName == "Voltage Harmonic RMS value of phase to phase AB") {
                        double result;
                        bool resultVal = double.TryParse(signalValue, out result);
                        if (resultVal) {
                            harmonicRMS_VAB = result;
                        }
                    }
                    else if (signalName == "Voltage Harmonic RMS value of phase to phase BC") {
                        double result;
                        bool resultVal = double.TryParse(signalValue, out result);
                        if (resultVal) {
                            harmonicRMS_VBC = result;
                        }
                    }
                    else if (signalName == "Voltage Harmonic RMS value of phase to phase CA") {
                        double result;
                        bool resultVal = double.TryParse(signalValue, out result);
                        if (resultVal) {
                            harmonicRMS_VCA = result;
                        }
                    }
                    else if (signalName == "Voltage Total harmonic distortion of neutral") {
                        double result;
                        bool resultVal = double.TryParse(signalValue, out result);
                        if (resultVal) {
                            totalHarmonicDistortion_VN = result;
                        }
                    }
                    else if (signalName == "Voltage Total harmonic distortion of phase A") {
                        double result;
                        bool resultVal = double.TryParse(signalValue, out result);
                        if (resultVal) {
                            totalHarmonicDistortion_VA = result;
                        }
                    }
                    else if (signalName == "Voltage Total harmonic distortion of phase B") {
                        double result;
                        bool resultVal = double.TryParse(signalValue, out result);
                        if (resultVal) {
                            totalHarmonicDistortion_VB = result;
                        }
                    }
                    else if (signalName == "Voltage Total harmonic distortion of phase C") {
                        double result;
                        bool resultVal = double.TryParse(signalValue, out result);
                        if (resultVal) {
                            totalHarmonicDistortion_VC = result;
                        }
                    }
                    else if (signalName == "Voltage Total harmonic distortion of phase to phase AB") {
                        double result;
                        bool resultVal = double.TryParse(signalValue, out result);
                        if (resultVal) {
                            totalHarmonicDistortion_VAB = result;
                        }
                    }
                    else if (signalName == "Voltage Total harmonic distortion of phase to phase BC") {
                        double result;
                        bool resultVal = double.TryParse(signalValue, out result);
                        if (resultVal) {
                            totalHarmonicDistortion_VBC = result;
                        }
                    }
                    else if (signalName == "Voltage Total harmonic distortion of phase to phase CA") {
                        double result;
                        bool resultVal = double.TryParse(signalValue, out result);
                        if (resultVal) {
                            totalHarmonicDistortion_VCA = result;
                        }
                    }
                    #endregion
                }
                catch (Exception e) {
                    // The failing line's value and the exception message go to the activity log,
                    // and the foreach then continues with the next line.
                    MaintainLog.AddToLog("Exception detected while reading " + signalValue + " program will stop running: " + e.Message + "\r\n", activityFile);                    
                }
            }
        }
        #endregion


        #region Private Methods
        // Initialize values in array to 0
        private void InitializeDoubleArray(ref double[] array) {
            // Sets every element to 0 in place, keeping the array's length, which is 4 for every
            // field passed here.
            for (int index = 0; index < array.Length; index++) {
                array[index] = 0;
            }
        }

        // based on the instance number, place the nodeValue into the double array in the appropriate slot (0-3)
        private void ReadNodesintoDoubleArray(string nodeInstance, string nodeValue, ref double[] array) {
            // Instance text must be exactly 1, 2, 3 or 4 and maps to slots 0 to 3, for example
            // instance 3 writes array[2]. Any other instance, such as an empty string or 5, is
            // ignored, and a value that fails double.TryParse leaves the slot unchanged.
            if (nodeInstance == "1") {
                double result;
                bool resultVal = double.TryParse(nodeValue, out result);
                if (resultVal) {
                    array[0] = result;
                }
            }
            else if (nodeInstance == "2") {
                double result;
                bool resultVal = double.TryParse(nodeValue, out result);
                if (resultVal) {
                    array[1] = result;
                }
            }
            else if (nodeInstance == "3") {
                double result;
                bool resultVal = double.TryParse(nodeValue, out result);
                if (resultVal) {
                    array[2] = result;
                }
            }
            else if (nodeInstance == "4") {
                double result;
                bool resultVal = double.TryParse(nodeValue, out result);
                if (resultVal) {
                    array[3] = result;
                }
            }
        }

        // Initialize values in array to 0
        private void InitializeIntArray(ref int[] array) {
            // Same as InitializeDoubleArray, for int arrays.
            for (int index = 0; index < array.Length; index++) {
                array[index] = 0;
            }
        }

        // based on the instance number, place the nodeValue into the int array in the appropriate slot (0-3)
        private void ReadNodesintoIntArray(string nodeInstance, string nodeValue, ref int[] array) {
            // Same instance mapping as ReadNodesintoDoubleArray but parsed with int.TryParse, so 7
            // is stored and 7.5 is dropped.
            if (nodeInstance == "1") {
                int result;
                bool resultVal = int.TryParse(nodeValue, out result);
                if (resultVal) {
                    array[0] = result;
                }
            }
            else if (nodeInstance == "2") {
                int result;
                bool resultVal = int.TryParse(nodeValue, out result);
                if (resultVal) {
                    array[1] = result;
                }
            }
            else if (nodeInstance == "3") {
                int result;
                bool resultVal = int.TryParse(nodeValue, out result);
                if (resultVal) {
                    array[2] = result;
                }
            }
            else if (nodeInstance == "4") {
                int result;
                bool resultVal = int.TryParse(nodeValue, out result);
                if (resultVal) {
                    array[3] = result;
                }
            }
        }

        // Initialize values in array to empty strings
        private void InitializeStringArray(ref string[] array) {
            // Sets every element to an empty string in place.
            for (int index = 0; index < array.Length; index++) {
                array[index] = "";
            }
        }

        // based on the instance number, place the nodeValue into the string array in the appropriate slot (0-3)
        private void ReadNodesintoStringArray(string nodeInstance, string nodeValue, ref string[] array) {
            // Stores the raw text by instance 1 to 4 without parsing; other instance values are
            // ignored. Unlike the numeric versions, an empty value still overwrites the slot.
            if (nodeInstance == "1") {
                array[0] = nodeValue;
            }
            else if (nodeInstance == "2") {
                array[1] = nodeValue;
            }
            else if (nodeInstance == "3") {
                array[2] = nodeValue;
            }
            else if (nodeInstance == "4") {
                array[3] = nodeValue;
            }
        }
        #endregion

    }
}
