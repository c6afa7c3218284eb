/*
 * Decodes raw big-endian register blocks read from one device into per-command fields, then
 * formats them as comma-separated text rows. Each SetCommandNVars method takes a byte array and a
 * version slot, and the measurement commands also take a source number. They write into parallel
 * arrays, and when parsing throws they add the exception message to errorLog instead of
 * rethrowing. Commands 2 and 7 also add votes to three version counters when their phase angles
 * look plausible; DetermineVersion picks the clear winner, and GetSource_ToString uses it to
 * choose which slot to print. Command 9 should be parsed before command 4, because the frequency
 * decoding branches on productVersion[0].
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace WaveAnalytics
{
    //A collection of objects of this class makes up periodic data for a particular GE device. 
    //A list of these objects is also complied to represent all periodic data for all periodic GE devices.
    class PeriodicGEData
    {
        //Variables used to track which version of each command is being used.
        private int version83, version81, version73;

        //General data for all commands.
        public string cpuDate = "";                     //Revealed in log "dd-mm-yyyy hh:mm:ss"
        /// <summary>
        /// cpuDate and cpuTime are written by the constructor in this class, and
        /// GeneralInfo_ToString prints each of them twice.
        /// </summary>
        public string cpuTime = "";                     //Revealed in log "dd-mm-yyyy hh:mm:ss"
        public string givenSubstationName = "";         //Given by user at runtime
        public string givenDeviceName = "";             //Given by user at runtime

        //Variables originating from command 1. [0] = Version 83, [1] = Version 73, [2] = Version 81
        private String[] primaryChannelStatus = new String[3];
        /// <summary>
        /// Both status arrays have three slots indexed by the versionNumber given to
        /// SetCommand1Vars; each slot holds "Fail", "OK", "N/A" or, until first written, null.
        /// </summary>
        private String[] secondaryChannelStatus = new String[3];

        //Variables originating from the command 2.
        private float[] va_RMS = new float[8];
        /// <summary>
        /// Every eight-slot measurement array is indexed by the slot that the setters compute from
        /// versionNumber and source (see SetCommand2Vars); a slot never written keeps its default
        /// of 0.
        /// </summary>
        private float[] vb_RMS = new float[8];
        private float[] vc_RMS = new float[8];
        private float[] va_Mag = new float[8];
        private float[] vb_Mag = new float[8];
        private float[] vc_Mag = new float[8];
        /// <summary>
        /// Phase slots hold the raw signed 16-bit value scaled by 0.1; the version vote and
        /// GetSource_ToString accept a set of three when all lie strictly inside -360..360 and the
        /// b and c phases are nonzero.
        /// </summary>
        private float[] va_PH = new float[8];
        private float[] vb_PH = new float[8];
        private float[] vc_PH = new float[8];

        //Variables originating from command 3.
        private float[] threePhase_realPower = new float[8];
        /// <summary>
        /// Power slots hold the floats exactly as read; GetSource_ToString divides the printed slot
        /// by 1,000,000 in place each time it builds a row.
        /// </summary>
        private float[] a_realPower = new float[8];
        private float[] b_realPower = new float[8];
        private float[] c_realPower = new float[8];
        private float[] threePhase_reactivePower = new float[8];
        private float[] a_reactivePower = new float[8];
        private float[] b_reactivePower = new float[8];
        private float[] c_reactivePower = new float[8];
        private float[] threePhase_apparentPower = new float[8];
        private float[] a_apparentPower = new float[8];
        private float[] b_apparentPower = new float[8];
        private float[] c_apparentPower = new float[8];
        /// <summary>
        /// Power factors are signed 16-bit raw values scaled by 0.001 when stored.
        /// </summary>
        private float[] threePhase_powerFactor = new float[8];
        private float[] a_powerFactor = new float[8];
        private float[] b_powerFactor = new float[8];
        private float[] c_powerFactor = new float[8];

        //Variables originating from command 4
        private float[] frequency = new float[8];

        //Variables originating from command 5
        private String[] rtcSyncSource = new String[3];
        /// <summary>
        /// Holds the hyphen-separated hex text produced by BitConverter.ToString, not a number.
        /// </summary>
        private String[] ptpGrandMasterID = new String[3];
        /// <summary>
        /// Three slots indexed by versionNumber, like every array from command 5 onward.
        /// </summary>
        private UInt32[] clockAccuracy = new UInt32[3];
        private String[] rtcPortStatus_state1 = new String[3];
        private String[] rtcPortStatus_state2 = new String[3];
        private String[] rtcPortStatus_state3 = new String[3];
        /// <summary>
        /// Signed 32-bit, so a block of four 0xFF bytes reads as -1 rather than a large positive
        /// number.
        /// </summary>
        private Int32[] rtcOffset = new Int32[3];
        private Int32[] timeSourceDelta = new Int32[3];

        //Variables originating from command 6
        private UInt32[] breaker1State = new UInt32[3];
        /// <summary>
        /// Only slot 0 of the three breaker arrays is ever written, by SetCommand6Vars with
        /// versionNumber 0.
        /// </summary>
        private UInt32[] breaker2State = new UInt32[3];
        private UInt32[] breaker3State = new UInt32[3];

        //Variables originating from command 7
        private float[] ia_RMS = new float[8];
        private float[] ib_RMS = new float[8];
        private float[] ic_RMS = new float[8];
        private float[] in_RMS = new float[8];
        private float[] ia_Mag = new float[8];
        private float[] ib_Mag = new float[8];
        private float[] ic_Mag = new float[8];
        private float[] in_Mag = new float[8];
        private float[] ia_PH = new float[8];
        private float[] ib_PH = new float[8];
        private float[] ic_PH = new float[8];
        private float[] in_PH = new float[8];

        //Variables originating from command 9
        private ushort[] productType = new ushort[3];
        /// <summary>
        /// productVersion[0] decides the frequency branch in SetCommand4Vars and is the last field
        /// of GeneralInfo_ToString; it stays 0 until SetCommand9Vars runs with versionNumber 0.
        /// </summary>
        private float[] productVersion = new float[3];
        private ushort[] bootConfiguration = new ushort[3];

        //Errorlog used to hold any exceptions thrown during parsing.
        private List<string> errorLog = new List<string>();
        /// <summary>
        /// Stores the four header values as given; all arrays, the version counters and the error
        /// log start empty or at their defaults.
        /// </summary>
        public PeriodicGEData(string date, string time, string station, string device)
        {
            this.cpuDate = date;
            this.cpuTime = time;
            this.givenSubstationName = station;
            this.givenDeviceName = device;
        }

        /// <summary>
        /// Reads two 16-bit big-endian words, bytes 0-1 for primary and 2-3 for secondary, so at
        /// least 4 bytes are needed. Unlike most setters there is no all-zero check, so a zeroed
        /// block records "Fail" for both.
        /// </summary>
        public void SetCommand1Vars(byte[] registers, int versionNumber)
        {
            try
            {
                /*  First byte is primary and second is backup */
                int primaryStatus = BitConverter.ToUInt16(new byte[] { registers[1], registers[0] }, 0);
                int secondaryStatus = BitConverter.ToUInt16(new byte[] { registers[3], registers[2] }, 0);
                // Any value other than 0 or 1, for example 2 or 0xFFFF, maps to "N/A".
                if (primaryStatus == 0)
                    this.primaryChannelStatus[versionNumber] = "Fail";
                else if (primaryStatus == 1)
                    this.primaryChannelStatus[versionNumber] = "OK";
                else
                    this.primaryChannelStatus[versionNumber] = "N/A";
                if (secondaryStatus == 0)
                    this.secondaryChannelStatus[versionNumber] = "Fail";
                else if (secondaryStatus == 1)
                    this.secondaryChannelStatus[versionNumber] = "OK";
                else
                    this.secondaryChannelStatus[versionNumber] = "N/A";
            }
            catch (Exception e)
            {
                // A short array throws before either field is written, and a versionNumber outside
                // 0..2 throws at the first write, so both status slots keep their earlier values
                // and the message waits for GetErrorLog.
                string error = "Exception detected during Command 1 version " + versionNumber + " parsing: " + e.Message;
                errorLog.Add(error);
            }
        }

        /// <summary>
        /// Expects at least 30 bytes: four 4-byte floats (va, vb, vc RMS and va magnitude), then
        /// the va phase, then a magnitude/phase pair for vb and one for vc, each pair being a
        /// 4-byte float and a 2-byte phase.
        /// </summary>
        public void SetCommand2Vars(byte[] registers, int versionNumber, int source)
        {
            try
            {
                // For versionNumber 0 or 1 and source 1..4 the slot is (source - 1) * 2 +
                // versionNumber; for example version 1, source 3 gives slot 5. Any other
                // combination, including versionNumber 2, leaves the slot at 0.
                int source3vI = 0;
                if (versionNumber == 0 && source == 1) { source3vI = 0; }
                else if (versionNumber == 1 && source == 1) { source3vI = 1; }
                else if (versionNumber == 0 && source == 2) { source3vI = 2; }
                else if (versionNumber == 1 && source == 2) { source3vI = 3; }
                else if (versionNumber == 0 && source == 3) { source3vI = 4; }
                else if (versionNumber == 1 && source == 3) { source3vI = 5; }
                else if (versionNumber == 0 && source == 4) { source3vI = 6; }
                else if (versionNumber == 1 && source == 4) { source3vI = 7; }

                // An all-zero or empty block skips both the decoding and the version vote, so
                // earlier values and counters stay as they were.
                if (!IsAllZero(registers))
                {
                    // Each float takes four register bytes in reverse order, turning big-endian
                    // data into the machine order that BitConverter.ToSingle expects.
                    this.va_RMS[source3vI] = BitConverter.ToSingle(new byte[] { registers[3], registers[2], registers[1], registers[0] }, 0);
                    this.vb_RMS[source3vI] = BitConverter.ToSingle(new byte[] { registers[7], registers[6], registers[5], registers[4] }, 0);
                    this.vc_RMS[source3vI] = BitConverter.ToSingle(new byte[] { registers[11], registers[10], registers[9], registers[8] }, 0);
                    this.va_Mag[source3vI] = BitConverter.ToSingle(new byte[] { registers[15], registers[14], registers[13], registers[12] }, 0);
                    // Raw 0xFB50 is -1200 as a signed 16-bit value and is stored as -120.0; raw
                    // 1200 is stored as 120.0.
                    Int16 va_PH_int = BitConverter.ToInt16(new byte[] { registers[17], registers[16] }, 0);
                    this.va_PH[source3vI] = va_PH_int * 0.1f;
                    this.vb_Mag[source3vI] = BitConverter.ToSingle(new byte[] { registers[21], registers[20], registers[19], registers[18] }, 0);
                    Int16 vb_PH_int = BitConverter.ToInt16(new byte[] { registers[23], registers[22] }, 0);
                    this.vb_PH[source3vI] = vb_PH_int * 0.1f;
                    this.vc_Mag[source3vI] = BitConverter.ToSingle(new byte[] { registers[27], registers[26], registers[25], registers[24] }, 0);
                    Int16 vc_PH_int = BitConverter.ToInt16(new byte[] { registers[29], registers[28] }, 0);
                    this.vc_PH[source3vI] = vc_PH_int * 0.1f;

                    // The vote reads fixed slots, not the slot just written: for version 0, slot 0
                    // (source 1) and then slot 2 (source 2). A call adds at most one vote even
                    // when both slots pass, and the a phase may be exactly 0 while b and c may
                    // not.
                    if (versionNumber == 0)
                    {
                        if ((va_PH[0] > -360 && va_PH[0] < 360 && vb_PH[0] > -360 && vb_PH[0] != 0.00f && vb_PH[0] < 360 && vc_PH[0] > -360 && vc_PH[0] != 0.00f && vc_PH[0] < 360))
                            this.version83 += 1;
                        else if (va_PH[2] > -360 && va_PH[2] < 360 && vb_PH[2] > -360 && vb_PH[2] != 0.00f && vb_PH[2] < 360 && vc_PH[2] > -360 && vc_PH[2] != 0.00f && vc_PH[2] < 360)
                            version83 += 1;
                    }
                    // Version 1 votes look at slot 1 (source 1) and then slot 3 (source 2), the
                    // odd slots that the mapping gives to versionNumber 1.
                    if (versionNumber == 1)
                    {
                        if ((va_PH[1] > -360 && va_PH[1] < 360 && vb_PH[1] > -360 && vb_PH[1] != 0.00f && vb_PH[1] < 360 && vc_PH[1] > -360 && vc_PH[1] != 0.00f && vc_PH[1] < 360))
                            this.version73 += 1;
                        else if (va_PH[3] > -360 && va_PH[3] < 360 && vb_PH[3] > -360 && vb_PH[3] != 0.00f && vb_PH[3] < 360 && vc_PH[3] > -360 && vc_PH[3] != 0.00f && vc_PH[3] < 360)
                            version73 += 1;
                    }
                    // Version 2 votes add to version81 using slots 2 and then 5; with
                    // versionNumber 2 the mapping above writes the readings into slot 0.
                    if (versionNumber == 2)
                    {
                        if ((va_PH[2] > -360 && va_PH[2] < 360 && vb_PH[2] > -360 && vb_PH[2] != 0.00f && vb_PH[2] < 360 && vc_PH[2] > -360 && vc_PH[2] != 0.00f && vc_PH[2] < 360))
                            this.version81 += 1;
                        else if (va_PH[5] > -360 && va_PH[5] < 360 && vb_PH[5] > -360 && vb_PH[5] != 0.00f && vb_PH[5] < 360 && vc_PH[5] > -360 && vc_PH[5] != 0.00f && vc_PH[5] < 360)
                            version81 += 1;
                    }

                }
            }
            catch (Exception e)
            {
                // Out-of-range indexes from a short array land here; fields written before the
                // failing read keep their new values.
                string error = "Exception detected during Command 2 version " + versionNumber + " parsing: " + e.Message;
                errorLog.Add(error);
            }
        }

        /// <summary>
        /// Expects at least 56 bytes: twelve 4-byte floats for real, reactive and apparent power
        /// (three-phase, then a, b, c for each), then four signed 16-bit power factors. This
        /// command adds no version votes.
        /// </summary>
        public void SetCommand3Vars(byte[] registers, int versionNumber, int source)
        {
            try
            {
                int source3vI = 0;
                if (versionNumber == 0 && source == 1) { source3vI = 0; }
                else if (versionNumber == 1 && source == 1) { source3vI = 1; }
                else if (versionNumber == 0 && source == 2) { source3vI = 2; }
                else if (versionNumber == 1 && source == 2) { source3vI = 3; }
                else if (versionNumber == 0 && source == 3) { source3vI = 4; }
                else if (versionNumber == 1 && source == 3) { source3vI = 5; }
                else if (versionNumber == 0 && source == 4) { source3vI = 6; }
                else if (versionNumber == 1 && source == 4) { source3vI = 7; }

                if (!IsAllZero(registers))
                {
                    this.threePhase_realPower[source3vI] = BitConverter.ToSingle(new byte[] { registers[3], registers[2], registers[1], registers[0] }, 0);
                    this.a_realPower[source3vI] = BitConverter.ToSingle(new byte[] { registers[7], registers[6], registers[5], registers[4] }, 0);
                    this.b_realPower[source3vI] = BitConverter.ToSingle(new byte[] { registers[11], registers[10], registers[9], registers[8] }, 0);
                    this.c_realPower[source3vI] = BitConverter.ToSingle(new byte[] { registers[15], registers[14], registers[13], registers[12] }, 0);
                    this.threePhase_reactivePower[source3vI] = BitConverter.ToSingle(new byte[] { registers[19], registers[18], registers[17], registers[16] }, 0);
                    this.a_reactivePower[source3vI] = BitConverter.ToSingle(new byte[] { registers[23], registers[22], registers[21], registers[20] }, 0);
                    this.b_reactivePower[source3vI] = BitConverter.ToSingle(new byte[] { registers[27], registers[26], registers[25], registers[24] }, 0);
                    this.c_reactivePower[source3vI] = BitConverter.ToSingle(new byte[] { registers[31], registers[30], registers[29], registers[28] }, 0);
                    this.threePhase_apparentPower[source3vI] = BitConverter.ToSingle(new byte[] { registers[35], registers[34], registers[33], registers[32] }, 0);
                    this.a_apparentPower[source3vI] = BitConverter.ToSingle(new byte[] { registers[39], registers[38], registers[37], registers[36] }, 0);
                    this.b_apparentPower[source3vI] = BitConverter.ToSingle(new byte[] { registers[43], registers[42], registers[41], registers[40] }, 0);
                    this.c_apparentPower[source3vI] = BitConverter.ToSingle(new byte[] { registers[47], registers[46], registers[45], registers[44] }, 0);
                    // The local int16 is reused for each power factor; raw 985 is stored as 0.985
                    // and raw -500 as -0.5.
                    Int16 int16 = BitConverter.ToInt16(new byte[] { registers[49], registers[48] }, 0);
                    this.threePhase_powerFactor[source3vI] = int16 * 0.001f;
                    int16 = BitConverter.ToInt16(new byte[] { registers[51], registers[50] }, 0);
                    this.a_powerFactor[source3vI] = int16 * 0.001f;
                    int16 = BitConverter.ToInt16(new byte[] { registers[53], registers[52] }, 0);
                    this.b_powerFactor[source3vI] = int16 * 0.001f;
                    int16 = BitConverter.ToInt16(new byte[] { registers[55], registers[54] }, 0);
                    this.c_powerFactor[source3vI] = int16 * 0.001f;
                }
            }
            catch (Exception e)
            {
                string error = "Exception detected during Command 3 version " + versionNumber + " parsing: " + e.Message;
                errorLog.Add(error);
            }
        }

        /// <summary>
        /// Frequency has no all-zero check, so a zeroed block stores 0. Its layout depends on
        /// productVersion[0], set by SetCommand9Vars, so that call must run first.
        /// </summary>
        public void SetCommand4Vars(byte[] registers, int versionNumber, int source)
        {
            try
            {
                int source3vI = 0;
                if (versionNumber == 0 && source == 1) { source3vI = 0; }
                else if (versionNumber == 1 && source == 1) { source3vI = 1; }
                else if (versionNumber == 0 && source == 2) { source3vI = 2; }
                else if (versionNumber == 1 && source == 2) { source3vI = 3; }
                else if (versionNumber == 0 && source == 3) { source3vI = 4; }
                else if (versionNumber == 1 && source == 3) { source3vI = 5; }
                else if (versionNumber == 0 && source == 4) { source3vI = 6; }
                else if (versionNumber == 1 && source == 4) { source3vI = 7; }

                // Compares the scaled version, so raw 600 from command 9 (6.0) takes the first
                // branch and raw 500 (5.0) takes the second.
                if (productVersion[0] > 5)
                {
                    // In this path exactly 4 bytes are read as one unsigned 32-bit integer and
                    // stored without scaling; any other length changes nothing.
                    if (registers.Length == 4)
                    {
                        this.frequency[source3vI] = BitConverter.ToUInt32(new byte[] { registers[3], registers[2], registers[1], registers[0] }, 0);
                    }
                }
                else
                {
                    // In the older layout a 4-byte source 1 block carries two 16-bit frequencies,
                    // each scaled by 0.01. The second goes to slot source3vI + 2, the source 2
                    // slot of the same version; raw 6000 becomes 60.0.
                    if (source == 1 && registers.Length == 4)
                    {
                        this.frequency[source3vI] = BitConverter.ToUInt16(new byte[] { registers[1], registers[0] }, 0);
                        this.frequency[source3vI] = (float)(this.frequency[source3vI] * 0.01);
                        this.frequency[source3vI + 2] = BitConverter.ToUInt16(new byte[] { registers[3], registers[2] }, 0);
                        this.frequency[source3vI + 2] = (float)(this.frequency[source3vI + 2] * 0.01);

                    }
                    // A 2-byte source 1 block fills only the source 1 slot. Blocks for sources 2
                    // to 4 in the older layout are not stored.
                    if (source == 1 && registers.Length == 2)
                    {
                        this.frequency[source3vI] = BitConverter.ToUInt16(new byte[] { registers[1], registers[0] }, 0);
                        this.frequency[source3vI] = (float)(this.frequency[source3vI] * 0.01);
                    }
                }

            }
            catch (Exception e)
            {
                // The message uses the same wording as the other commands, so each log entry
                // identifies its command number and version slot.
                string error = "Exception detected during Command 4 version " + versionNumber + " parsing: " + e.Message;
                errorLog.Add(error);
            }

        }

        /// <summary>
        /// Expects at least 28 bytes: sync source code (0-1), grand master ID (2-9), clock accuracy
        /// (10-13), three port states (14-19), RTC offset (20-23) and time source delta (24-27).
        /// </summary>
        public void SetCommand5Vars(byte[] registers, int versionNumber)
        {
            try
            {
                if (!IsAllZero(registers))
                {
                    int work = BitConverter.ToUInt16(new byte[] { registers[1], registers[0] }, 0);
                    // Codes 0 to 8 have names; any other code leaves the previous text, which is
                    // null if never set.
                    if (work == 0)
                        this.rtcSyncSource[versionNumber] = "None";
                    else if (work == 1)
                        this.rtcSyncSource[versionNumber] = "Port 1 PTP Clock";
                    else if (work == 2)
                        this.rtcSyncSource[versionNumber] = "Port 2 PTP Clock";
                    else if (work == 3)
                        this.rtcSyncSource[versionNumber] = "Port 3 PTP Clock";
                    else if (work == 4)
                        this.rtcSyncSource[versionNumber] = "IRIG-B";
                    else if (work == 5)
                        this.rtcSyncSource[versionNumber] = "Other";
                    else if (work == 6)
                        this.rtcSyncSource[versionNumber] = "Process Bus Module Clock";
                    else if (work == 7)
                        this.rtcSyncSource[versionNumber] = "SNTP1";
                    else if (work == 8)
                        this.rtcSyncSource[versionNumber] = "SNTP2";
                    // The eight ID bytes are taken in reverse, so the string begins with the hex
                    // of byte 9 and ends with byte 2, for example "09-08-07-06-05-04-03-02" style.
                    this.ptpGrandMasterID[versionNumber] = BitConverter.ToString(new byte[] { registers[9], registers[8],
                    registers[7], registers[6], registers[5], registers[4], registers[3], registers[2]}, 0);
                    // Unsigned 32-bit big-endian value from bytes 10 to 13, reversed for
                    // BitConverter like the floats.
                    this.clockAccuracy[versionNumber] = BitConverter.ToUInt32(new byte[] { registers[13], registers[12],
                    registers[11], registers[10]}, 0);
                    // Each port state uses codes 0 to 4; an unknown code leaves that port's
                    // previous text unchanged.
                    int port1state = BitConverter.ToUInt16(new byte[] { registers[15], registers[14] }, 0);
                    if (port1state == 0)
                        this.rtcPortStatus_state1[versionNumber] = "Disabled";
                    else if (port1state == 1)
                        this.rtcPortStatus_state1[versionNumber] = "No Signal";
                    else if (port1state == 2)
                        this.rtcPortStatus_state1[versionNumber] = "Calibrating";
                    else if (port1state == 3)
                        this.rtcPortStatus_state1[versionNumber] = "Synchronized";
                    else if (port1state == 4)
                        this.rtcPortStatus_state1[versionNumber] = "Synchronized (No PDelay)";
                    int port2state = BitConverter.ToUInt16(new byte[] { registers[17], registers[16] }, 0);
                    if (port2state == 0)
                        this.rtcPortStatus_state2[versionNumber] = "Disabled";
                    else if (port2state == 1)
                        this.rtcPortStatus_state2[versionNumber] = "No Signal";
                    else if (port2state == 2)
                        this.rtcPortStatus_state2[versionNumber] = "Calibrating";
                    else if (port2state == 3)
                        this.rtcPortStatus_state2[versionNumber] = "Synchronized";
                    else if (port2state == 4)
                        this.rtcPortStatus_state2[versionNumber] = "Synchronized (No PDelay)";
                    int port3state = BitConverter.ToUInt16(new byte[] { registers[19], registers[18] }, 0);
                    if (port3state == 0)
                        this.rtcPortStatus_state3[versionNumber] = "Disabled";
                    else if (port3state == 1)
                        this.rtcPortStatus_state3[versionNumber] = "No Signal";
                    else if (port3state == 2)
                        this.rtcPortStatus_state3[versionNumber] = "Calibrating";
                    else if (port3state == 3)
                        this.rtcPortStatus_state3[versionNumber] = "Synchronized";
                    else if (port3state == 4)
                        this.rtcPortStatus_state3[versionNumber] = "Synchronized (No PDelay)";

                    // Both timing values are signed big-endian 32-bit integers, so negative
                    // offsets come through with their sign.
                    this.rtcOffset[versionNumber] = BitConverter.ToInt32(new byte[] { registers[23], registers[22],
                    registers[21], registers[20] }, 0);
                    this.timeSourceDelta[versionNumber] = BitConverter.ToInt32(new byte[] { registers[27], registers[26],
                    registers[25], registers[24] }, 0);
                }
            }
            catch (Exception e)
            {
                string error = "Exception detected during Command 5 version " + versionNumber + " parsing: " + e.Message;
                errorLog.Add(error);
            }
        }

        /// <summary>
        /// Only versionNumber 0 fills fields here, reading three unsigned 32-bit big-endian words
        /// from bytes 0 to 11, so at least 12 bytes are needed.
        /// </summary>
        public void SetCommand6Vars(byte[] registers, int versionNumber)
        {
            try
            {
                if (!IsAllZero(registers))
                {
                    if (versionNumber == 0)
                    {
                        if (registers[0] != 0)
                        {
                            Getbits(registers[2], 0); //overall breaker State
                        }
                        // The breaker values always land in slot 0, whatever versionNumber was
                        // passed.
                        this.breaker1State[0] = BitConverter.ToUInt32(new byte[] { registers[3], registers[2], registers[1], registers[0] }, 0);
                        this.breaker2State[0] = BitConverter.ToUInt32(new byte[] { registers[7], registers[6], registers[5], registers[4] }, 0);
                        this.breaker3State[0] = BitConverter.ToUInt32(new byte[] { registers[11], registers[10], registers[9], registers[8] }, 0);
                    }
                    if (versionNumber == 1 && registers[3] != 0)
                    {
                        for (int i = 0; i < 7; ++i)
                        {
                            Getbits(registers[3], i);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                string error = "Exception detected during Command 6 version " + versionNumber + " parsing: " + e.Message;
                errorLog.Add(error);
            }
        }

        /// <summary>
        /// Expects at least 34 bytes: four RMS floats for a, b, c and n, then a magnitude/phase
        /// pair for each of a, b and c (a 4-byte float and a 2-byte phase).
        /// </summary>
        public void SetCommand7Vars(byte[] registers, int versionNumber, int source)
        {
            try
            {
                int source3vI = 0;
                if (versionNumber == 0 && source == 1) { source3vI = 0; }
                else if (versionNumber == 1 && source == 1) { source3vI = 1; }
                else if (versionNumber == 0 && source == 2) { source3vI = 2; }
                else if (versionNumber == 1 && source == 2) { source3vI = 3; }
                else if (versionNumber == 0 && source == 3) { source3vI = 4; }
                else if (versionNumber == 1 && source == 3) { source3vI = 5; }
                else if (versionNumber == 0 && source == 4) { source3vI = 6; }
                else if (versionNumber == 1 && source == 4) { source3vI = 7; }


                if (!IsAllZero(registers))
                {
                    // The slot mapping above is the same as in SetCommand2Vars, so voltage and
                    // current readings for one source and version share a slot index.
                    this.ia_RMS[source3vI] = BitConverter.ToSingle(new byte[] { registers[3], registers[2], registers[1], registers[0] }, 0);
                    this.ib_RMS[source3vI] = BitConverter.ToSingle(new byte[] { registers[7], registers[6], registers[5], registers[4] }, 0);
                    this.ic_RMS[source3vI] = BitConverter.ToSingle(new byte[] { registers[11], registers[10], registers[9], registers[8] }, 0);
                    this.in_RMS[source3vI] = BitConverter.ToSingle(new byte[] { registers[15], registers[14], registers[13], registers[12] }, 0);
                    this.ia_Mag[source3vI] = BitConverter.ToSingle(new byte[] { registers[19], registers[18], registers[17], registers[16] }, 0);
                    // Current phases use the same scaling as voltage phases: a signed 16-bit raw
                    // value times 0.1.
                    Int16 ia_PH_int = BitConverter.ToInt16(new byte[] { registers[21], registers[20] }, 0);
                    this.ia_PH[source3vI] = ia_PH_int * 0.1f;
                    this.ib_Mag[source3vI] = BitConverter.ToSingle(new byte[] { registers[25], registers[24], registers[23], registers[22] }, 0);
                    Int16 ib_PH_int = BitConverter.ToInt16(new byte[] { registers[27], registers[26] }, 0);
                    this.ib_PH[source3vI] = ib_PH_int * 0.1f;
                    this.ic_Mag[source3vI] = BitConverter.ToSingle(new byte[] { registers[31], registers[30], registers[29], registers[28] }, 0);
                    Int16 ic_PH_int = BitConverter.ToInt16(new byte[] { registers[33], registers[32] }, 0);
                    this.ic_PH[source3vI] = ic_PH_int * 0.1f;

                    // The vote mirrors the one in SetCommand2Vars on current phases and adds to
                    // the same counters, so one source 1 reading can add a vote from each command.
                    if (versionNumber == 0)
                    {
                        if ((ia_PH[0] > -360 && ia_PH[0] < 360 && ib_PH[0] > -360 && ib_PH[0] != 0.00f && ib_PH[0] < 360 && ic_PH[0] > -360 && ic_PH[0] != 0.00f && ic_PH[0] < 360))
                            this.version83 += 1;
                        else if (ia_PH[2] > -360 && ia_PH[2] < 360 && ib_PH[2] > -360 && ib_PH[2] != 0.00f && ib_PH[2] < 360 && ic_PH[2] > -360 && ic_PH[2] != 0.00f && ic_PH[2] < 360)
                            version83 += 1;
                    }
                    if (versionNumber == 1)
                    {
                        if ((ia_PH[1] > -360 && ia_PH[1] < 360 && ib_PH[1] > -360 && ib_PH[1] != 0.00f && ib_PH[1] < 360 && ic_PH[1] > -360 && ic_PH[1] != 0.00f && ic_PH[1] < 360))
                            this.version73 += 1;
                        else if (ia_PH[3] > -360 && ia_PH[3] < 360 && ib_PH[3] > -360 && ib_PH[3] != 0.00f && ib_PH[3] < 360 && ic_PH[3] > -360 && ic_PH[3] != 0.00f && ic_PH[3] < 360)
                            version73 += 1;
                    }
                    if (versionNumber == 2)
                    {
                        if ((ia_PH[2] > -360 && ia_PH[2] < 360 && ib_PH[2] > -360 && ib_PH[2] != 0.00f && ib_PH[2] < 360 && ic_PH[2] > -360 && ic_PH[2] != 0.00f && ic_PH[2] < 360))
                            this.version81 += 1;
                        else if (ia_PH[5] > -360 && ia_PH[5] < 360 && ib_PH[5] > -360 && ib_PH[5] != 0.00f && ib_PH[5] < 360 && ic_PH[5] > -360 && ic_PH[5] != 0.00f && ic_PH[5] < 360)
                            version81 += 1;
                    }
                }
            }
            catch (Exception e)
            {
                string error = "Exception detected during Command 7 version " + versionNumber + " parsing: " + e.Message;
                errorLog.Add(error);
            }
        }

        /// <summary>
        /// Expects at least 8 bytes: product type (0-1), raw version (4-5) and boot configuration
        /// (6-7); bytes 2 and 3 are not read.
        /// </summary>
        public void SetCommand9Vars(byte[] registers, int versionNumber)
        {
            try
            {
                if (!IsAllZero(registers))
                {
                    this.productType[versionNumber] = BitConverter.ToUInt16(new byte[] { registers[1], registers[0] }, 0);
                    ushort rawVersion = BitConverter.ToUInt16(new byte[] { registers[5], registers[4] }, 0);
                    // The version is scaled by 0.01, so raw 725 is stored as 7.25.
                    this.productVersion[versionNumber] = rawVersion * 0.01f;
                    this.bootConfiguration[versionNumber] = BitConverter.ToUInt16(new byte[] { registers[7], registers[6] }, 0);
                }
            }
            catch (Exception e)
            {
                string error = "Exception detected during Command 9 version " + versionNumber + " parsing: " + e.Message;
                errorLog.Add(error);
            }
        }

        /// <summary>
        /// Returns 0, 1 or 2 only when one counter is strictly greater than both others; any tie
        /// for the top, including all counters at 0, gives -1. Counts 5, 3, 3 give 0, while 4, 4, 1
        /// give -1.
        /// </summary>
        public int DetermineVersion()
        {
            if (this.version83 > this.version73 && this.version83 > this.version81)
                return 0;
            else if (this.version73 > this.version83 && this.version73 > this.version81)
                return 1;
            else if (this.version81 > this.version83 && this.version81 > this.version73)
                return 2;
            else
                return -1;
        }

        /// <summary>
        /// Returns a copy of the messages as an array, or null rather than an empty array when
        /// nothing failed, so callers must check for null.
        /// </summary>
        public string[] GetErrorLog()
        {
            if (this.errorLog.Count > 0)
                return this.errorLog.ToArray();
            else
                return null;
        }

        /// <summary>
        /// Builds one comma-separated row of 34 values for the given source using the slot chosen
        /// by DetermineVersion, or returns null when the slot's phases fail the plausibility test.
        /// </summary>
        public string GetSource_ToString(int source)
        {
            String toReturn = "";
            int source3vI = 0;
            // A result of -1 or 2 matches none of the cases below, so the slot stays 0, the
            // version 0 source 1 slot.
            int versionNumber = DetermineVersion();
            if (versionNumber == 0 && source == 1) { source3vI = 0; }
            else if (versionNumber == 1 && source == 1) { source3vI = 1; }
            else if (versionNumber == 0 && source == 2) { source3vI = 2; }
            else if (versionNumber == 1 && source == 2) { source3vI = 3; }
            else if (versionNumber == 0 && source == 3) { source3vI = 4; }
            else if (versionNumber == 1 && source == 3) { source3vI = 5; }
            else if (versionNumber == 0 && source == 4) { source3vI = 6; }
            else if (versionNumber == 1 && source == 4) { source3vI = 7; }
            // The row is printed when either the current phases or the voltage phases of the slot
            // pass the same range-and-nonzero test used by the version vote.
            if ((
                    (this.ia_PH[source3vI] > -360
                    && this.ia_PH[source3vI] < 360
                    && this.ib_PH[source3vI] > -360
                    && this.ib_PH[source3vI] != 0.00f
                    && this.ib_PH[source3vI] < 360
                    && this.ic_PH[source3vI] > -360
                    && this.ic_PH[source3vI] != 0.00f
                    && this.ic_PH[source3vI] < 360)
                    || (
                    this.va_PH[source3vI] > -360
                    && this.va_PH[source3vI] < 360
                    && this.vb_PH[source3vI] > -360
                    && this.vb_PH[source3vI] != 0.00f
                    && this.vb_PH[source3vI] < 360
                    && this.vc_PH[source3vI] > -360
                    && this.vc_PH[source3vI] != 0.00f
                    && this.vc_PH[source3vI] < 360))
                )
            {
                // Column order: RMS, magnitude and phase for ia, ib, ic and in (12 values), then
                // the same for va, vb and vc (9 values), then power, then frequency.
                toReturn += this.ia_RMS[source3vI].ToString();
                toReturn += "," + this.ia_Mag[source3vI].ToString();
                toReturn += "," + this.ia_PH[source3vI].ToString();
                toReturn += "," + this.ib_RMS[source3vI].ToString();
                toReturn += "," + this.ib_Mag[source3vI].ToString();
                toReturn += "," + this.ib_PH[source3vI].ToString();
                toReturn += "," + this.ic_RMS[source3vI].ToString();
                toReturn += "," + this.ic_Mag[source3vI].ToString();
                toReturn += "," + this.ic_PH[source3vI].ToString();
                toReturn += "," + this.in_RMS[source3vI].ToString();
                toReturn += "," + this.in_Mag[source3vI].ToString();
                toReturn += "," + this.in_PH[source3vI].ToString();
                toReturn += "," + this.va_RMS[source3vI].ToString();
                toReturn += "," + this.va_Mag[source3vI].ToString();
                toReturn += "," + this.va_PH[source3vI].ToString();
                toReturn += "," + this.vb_RMS[source3vI].ToString();
                toReturn += "," + this.vb_Mag[source3vI].ToString();
                toReturn += "," + this.vb_PH[source3vI].ToString();
                toReturn += "," + this.vc_RMS[source3vI].ToString();
                toReturn += "," + this.vc_Mag[source3vI].ToString();
                toReturn += "," + this.vc_PH[source3vI].ToString();
                // The division overwrites the stored power values, so calling this method twice
                // for the same source divides them twice; 2,500,000 becomes 2.5 after one call.
                this.a_realPower[source3vI] = this.a_realPower[source3vI] / 1000000;
                this.b_realPower[source3vI] = this.b_realPower[source3vI] / 1000000;
                this.c_realPower[source3vI] = this.c_realPower[source3vI] / 1000000;
                this.threePhase_realPower[source3vI] = this.threePhase_realPower[source3vI] / 1000000;
                toReturn += "," + this.a_realPower[source3vI].ToString();
                toReturn += "," + this.b_realPower[source3vI].ToString();
                toReturn += "," + this.c_realPower[source3vI].ToString();
                toReturn += "," + this.threePhase_realPower[source3vI].ToString();
                this.a_reactivePower[source3vI] = this.a_reactivePower[source3vI] / 1000000;
                this.b_reactivePower[source3vI] = this.b_reactivePower[source3vI] / 1000000;
                this.c_reactivePower[source3vI] = this.c_reactivePower[source3vI] / 1000000;
                this.threePhase_reactivePower[source3vI] = this.threePhase_reactivePower[source3vI] / 1000000;
                toReturn += "," + this.a_reactivePower[source3vI].ToString();
                toReturn += "," + this.b_reactivePower[source3vI].ToString();
                toReturn += "," + this.c_reactivePower[source3vI].ToString();
                toReturn += "," + this.threePhase_reactivePower[source3vI].ToString();
                this.a_apparentPower[source3vI] = this.a_apparentPower[source3vI] / 1000000;
                this.b_apparentPower[source3vI] = this.b_apparentPower[source3vI] / 1000000;
                this.c_apparentPower[source3vI] = this.c_apparentPower[source3vI] / 1000000;
                this.threePhase_apparentPower[source3vI] = this.threePhase_apparentPower[source3vI] / 1000000;
                toReturn += "," + this.a_apparentPower[source3vI].ToString();
                toReturn += "," + this.b_apparentPower[source3vI].ToString();
                toReturn += "," + this.c_apparentPower[source3vI].ToString();
                toReturn += "," + this.threePhase_apparentPower[source3vI].ToString();
                // Frequency is printed as stored, without the 1,000,000 divisor, as the 34th and
                // last value.
                toReturn += "," + this.frequency[source3vI].ToString();
            }
            else
            {
                // Null, not an empty string, marks a source with no plausible phase data, so
                // callers must check for it before writing a row.
                return null;
            }
            return toReturn;
        }

        public string GeneralInfo_ToString()
        {
            // Seven fields: date, time, date and time again, substation, device and
            // productVersion[0], which is 0 if command 9 for slot 0 never succeeded.
            return this.cpuDate + ","
                + this.cpuTime + ","
                + this.cpuDate + ","
                + this.cpuTime + ","
                + this.givenSubstationName + ","
                + this.givenDeviceName + ","
                + this.productVersion[0].ToString();
        }

        //Returns true when every byte in the array is zero.
        private bool IsAllZero(byte[] registers)
        {
            // The loop checks every byte without stopping early; an empty array returns true, so
            // setters skip it rather than throwing on a missing index.
            bool result = true;
            for (int i = 0; i < registers.Length; i++)
            {
                if (registers[i] != 0)
                    result = false;
            }
            return result;
        }

        //Returns 1 if the given bit of the byte is set, otherwise 0.
        private int Getbits(byte dig, int bitnumb)
        {
            // Masks one bit of the byte: for dig 0x05, bit 0 and bit 2 give 1 and bit 1 gives 0. A
            // bitnumb outside 0 to 7 matches no case and returns 0.
            int numb1 = 0;
            switch (bitnumb)
                {
                 case 0:
                     if ((dig & (1 << 0)) != 0)
                        numb1 = 1;
                     break;
                 case 1:
                     if ((dig & (1 << 1)) != 0)
                        numb1 = 1;
                     break;
                 case 2:
                     if ((dig & (1 << 2)) != 0)
                        numb1 = 1;
                     break;
                 case 3:
                     if ((dig & (1 << 3)) != 0)
                        numb1 = 1;
                     break;
                 case 4:
                     if ((dig & (1 << 4)) != 0)
                        numb1 = 1;
                     break;
                 case 5:
                     if ((dig & (1 << 5)) != 0)
                        numb1 = 1;
                     break;
                 case 6:
                     if ((dig & (1 << 6)) != 0)
                        numb1 = 1;
                     break;
                 case 7:
                     if ((dig & (1 << 7)) != 0)
                        numb1 = 1;
                     break;
                }
            return numb1;
           }
    }
}
