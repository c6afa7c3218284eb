/*
 * Turns the text of relay metering command responses into named string fields and writes them back
 * out as comma-prefixed CSV fragments. Most parse methods walk the response lines in order, spot
 * heading text, remember the index of the row at a fixed offset below it, and copy tokens from
 * that row by position into fields of this instance. SEL351ParseMETCommand instead reads rows that
 * carry their own labels. Fields a response never fills stay as they were, so one instance can
 * gather the results of several commands, and later calls overwrite the fields they share.
 * CalculateFields_Primary and CalculateFields_Secondary must run after the voltage magnitudes are
 * parsed and before the phase-to-phase strings are built, or those columns show 0 and an empty
 * status.
 */
using System.Collections.Generic;

namespace WaveAnalytics
{
    /// <summary>
    /// Tokenizing comes from the inherited SELDoubleSpaceParser, SELSingleSpaceParser and
    /// SELDelimiterParser. Every field below is private instance state that the parse and calculate
    /// methods write and the calculate and ToString methods read.
    /// </summary>
    class Metering_Info : SELParsers
    {
        #region Headers
        /// <summary>
        /// Current values are kept as the text tokens read from the response and are never parsed.
        /// RMS values come from SEL411LParseMETRMSCommand or the RMS mode of
        /// SEL487EParseMETCommand, and magnitudes and angles come from the other MET parsers. Each
        /// starts empty, so a value a response never shows leaves an empty CSV column.
        /// </summary>
        string iaRMS = "";
        string iaMag = "";
        string iaPH = "";
        string ibRMS = "";
        string ibMag = "";
        string ibPH = "";
        string icRMS = "";
        string icMag = "";
        string icPH = "";
        string inMag = "";
        string inPH = "";
        /// <summary>
        /// Sequence current pair, written by SEL411LParseMETCommand and SEL487EParseMETCommand;
        /// SEL351ParseMETCommand never touches them.
        /// </summary>
        string i1Mag = "";
        string i1PH = "";
        string threei2Mag = "";
        string threei2PH = "";


        /// <summary>
        /// Secondary current counterparts, written only by SEL487EParseMETCommand when the first
        /// response line contains "SEC", and read only by TransformerMetering_ToString.
        /// </summary>
        string iaMag_Secondary = "";
        string iaPH_Secondary = "";
        string ibMag_Secondary = "";
        string ibPH_Secondary = "";
        string icMag_Secondary = "";
        string icPH_Secondary = "";
        string inMag_Secondary = "";
        string inPH_Secondary = "";
        string i1Mag_Secondary = "";
        string i1PH_Secondary = "";
        string threei2Mag_Secondary = "";
        string threei2PH_Secondary = "";


        /// <summary>
        /// Voltage magnitudes are stored after MultipleVoltage scales them by 1000, so a token of
        /// 13.2 becomes 13200.0. When a phase token does not parse as a decimal, the raw token is
        /// kept instead, so these fields may hold non-numeric text. The RMS mode of
        /// SEL487EParseMETCommand stores RMS voltages unscaled. Angles are always copied untouched.
        /// </summary>
        string vaRMS = "";
        string vaMag = "";
        string vaPH = "";
        string vbRMS = "";
        string vbMag = "";
        string vbPH = "";
        string vcRMS = "";
        string vcMag = "";
        string vcPH = "";

        /// <summary>
        /// Line-to-line values. SEL411LParseMETCommand stores MultipleVoltage's result directly, so
        /// there an unparseable magnitude becomes an empty string, while SEL487EParseMETCommand
        /// keeps the raw token.
        /// </summary>
        string vabMag = "";
        string vabPH = "";
        string vbcMag = "";
        string vbcPH = "";
        string vcaMag = "";
        string vcaPH = "";

        /// <summary>
        /// Sequence voltage magnitudes follow the same split: empty on unparseable input from
        /// SEL411LParseMETCommand, the raw token from SEL487EParseMETCommand.
        /// </summary>
        string v1Mag = "";
        string v1PH = "";
        string threev2Mag = "";
        string threev2PH = "";
        string threev0Mag = "";
        string threev0PH = "";

        /// <summary>
        /// Secondary voltages. vaMag_Secondary, vbMag_Secondary and vcMag_Secondary also feed
        /// CalculateFields_Secondary, which parses them as numbers.
        /// </summary>
        string vaMag_Secondary = "";
        string vaPH_Secondary = "";
        string vbMag_Secondary = "";
        string vbPH_Secondary = "";
        string vcMag_Secondary = "";
        string vcPH_Secondary = "";

        string vabMag_Secondary = "";
        string vabPH_Secondary = "";
        string vbcMag_Secondary = "";
        string vbcPH_Secondary = "";
        string vcaMag_Secondary = "";
        string vcaPH_Secondary = "";

        string v1Mag_Secondary = "";
        string v1PH_Secondary = "";
        string threev2Mag_Secondary = "";
        string threev2PH_Secondary = "";
        string threev0Mag_Secondary = "";
        string threev0PH_Secondary = "";

        /// <summary>
        /// Power values are copied as printed with no scaling, in the order A, B, C, then
        /// three-phase.
        /// </summary>
        string mwA = "";
        string mwB = "";
        string mwC = "";
        string mw3P = "";

        string mvarA = "";
        string mvarB = "";
        string mvarC = "";
        string mvar3P = "";

        string mvaA = "";
        string mvaB = "";
        string mvaC = "";
        string mva3P = "";

        /// <summary>
        /// For power factor, SEL487EParseMETCommand takes every other token of its row, while the
        /// other parsers take consecutive columns.
        /// </summary>
        string powerFactorA = "";
        string powerFactorB = "";
        string powerFactorC = "";
        string powerFactor3P = "";

        /// <summary>
        /// Frequency text as printed. In secondary mode SEL487EParseMETCommand writes
        /// freq_Secondary instead of this field.
        /// </summary>
        string freq = "";

        string freq_Secondary = "";

        /// <summary>
        /// Per-terminal phase and sequence values are written only by SEL411LParseMETDIFCommand and
        /// emitted only by FeederMetering_ToString.
        /// </summary>
        string localTerminal_iaMag = "";
        string localTerminal_iaPH = "";
        string localTerminal_ibMag = "";
        string localTerminal_ibPH = "";
        string localTerminal_icMag = "";
        string localTerminal_icPH = "";
        string localTerminal_i1Mag = "";
        string localTerminal_i1PH = "";
        string localTerminal_threei2Mag = "";
        string localTerminal_threei2PH = "";
        string localTerminal_threei0Mag = "";
        string localTerminal_threei0PH = "";

        string remoteTerminal_iaMag = "";
        string remoteTerminal_iaPH = "";
        string remoteTerminal_ibMag = "";
        string remoteTerminal_ibPH = "";
        string remoteTerminal_icMag = "";
        string remoteTerminal_icPH = "";
        string remoteTerminal_i1Mag = "";
        string remoteTerminal_i1PH = "";
        string remoteTerminal_threei2Mag = "";
        string remoteTerminal_threei2PH = "";
        string remoteTerminal_threei0Mag = "";
        string remoteTerminal_threei0PH = "";

        /// <summary>
        /// The differential group has no positive-sequence pair, because its rows carry one value
        /// fewer than the terminal rows.
        /// </summary>
        string differentialTerminal_iaMag = "";
        string differentialTerminal_iaPH = "";
        string differentialTerminal_ibMag = "";
        string differentialTerminal_ibPH = "";
        string differentialTerminal_icMag = "";
        string differentialTerminal_icPH = "";
        string differentialTerminal_threei2Mag = "";
        string differentialTerminal_threei2PH = "";
        string differentialTerminal_threei0Mag = "";
        string differentialTerminal_threei0PH = "";

        /// <summary>
        /// Per-phase operate, restraint and harmonic operate values from SEL487EParseMETDIFCommand,
        /// emitted only by TransformerMetering_ToString.
        /// </summary>
        string IOPA = "";
        string IOPB = "";
        string IOPC = "";
        string IRTA = "";
        string IRTB = "";
        string IRTC = "";
        string IOPAF2 = "";
        string IOPBF2 = "";
        string IOPCF2 = "";
        string IOPAF4 = "";
        string IOPBF4 = "";
        string IOPCF4 = "";
        string IOPAF5 = "";
        string IOPBF5 = "";
        string IOPCF5 = "";

        /// <summary>
        /// Result of SELDelimiterParser with ':' on the heading line containing FUNDAMENTAL
        /// (winding) or SECONDARY (winding_Secondary) in SEL487EParseMETCommand.
        /// </summary>
        string winding = "";
        string winding_Secondary = "";
        #endregion

        #region Local Variables
        /// <summary>
        /// Pairwise imbalance percentages, rounded to three decimals. They stay 0 until a calculate
        /// method finds all three magnitudes above 150, and an N/A outcome does not reset them.
        /// </summary>
        double VAVB_percent = 0;
        double VCVA_percent = 0;
        double VBVC_percent = 0;

        double VAVB_percent_Secondary = 0;
        double VCVA_percent_Secondary = 0;
        double VBVC_percent_Secondary = 0;

        /// <summary>
        /// Status text: empty before any calculation, then "Satisfied", "Testing Required" or
        /// "N/A".
        /// </summary>
        string VAVB_status = "";
        string VCVA_status = "";
        string VBVC_status = "";

        string VAVB_status_Secondary = "";
        string VCVA_status_Secondary = "";
        string VBVC_status_Secondary = "";
        #endregion

        #region Methods
        /// <summary>
        /// Reads a response in which each data row carries its own label, so no row offsets are
        /// tracked. Every line is tokenized, and if it contains one of the labels, tokens 1 through
        /// 4 (1 through 3 for voltages) are copied. The labelled branches do not check the token
        /// count, so a matching line with too few tokens throws ArgumentOutOfRangeException.
        /// </summary>
        public void SEL351ParseMETCommand(List<string> fullCommand)

        {
            for (int x = 0; x < fullCommand.Count; x++)
            {
                // Tokenized up front for every line, headings and blanks included. Values are read
                // from index 1 on, and index 0 is only looked at for FREQ.
                List<string> instructionlineFile = SELDoubleSpaceParser(fullCommand[x]);

                // Case-sensitive substring match. The checks are independent ifs, so a later line
                // with the same label overwrites these fields.
                if (fullCommand[x].Contains("I MAG (A)"))
                {
                    iaMag = instructionlineFile[1];
                    ibMag = instructionlineFile[2];
                    icMag = instructionlineFile[3];
                    inMag = instructionlineFile[4];
                }

                // Angles come from a separate labelled row, so magnitude and angle fields are
                // filled on different passes of the loop.
                if (fullCommand[x].Contains("I ANG (DEG)"))
                {
                    iaPH = instructionlineFile[1];
                    ibPH = instructionlineFile[2];
                    icPH = instructionlineFile[3];
                    inPH = instructionlineFile[4];
                }

                if (fullCommand[x].Contains("V MAG (KV)"))
                {

                    // Each phase magnitude goes through MultipleVoltage. The scaled text replaces
                    // the token only when it is non-empty, so a token like "--" that does not
                    // parse is stored as read.
                    string val = "";


                    val = MultipleVoltage(instructionlineFile[1]);

                    if (val.Length > 0)
                    {
                        instructionlineFile[1] = val;
                    }

                    vaMag = instructionlineFile[1];

                    val = MultipleVoltage(instructionlineFile[2]);

                    if (val.Length > 0)
                    {
                        instructionlineFile[2] = val;
                    }

                    vbMag = instructionlineFile[2];

                    val = MultipleVoltage(instructionlineFile[3]);

                    if (val.Length > 0)
                    {
                        instructionlineFile[3] = val;
                    }

                    vcMag = instructionlineFile[3];
                }

                // Voltage angles are not scaled. Only tokens 1 to 3 are read, so this row needs
                // four tokens.
                if (fullCommand[x].Contains("V ANG (DEG)"))
                {
                    vaPH = instructionlineFile[1];
                    vbPH = instructionlineFile[2];
                    vcPH = instructionlineFile[3];
                }

                // The trailing space means only "MW" followed by a space matches. "MVAR " does not
                // contain "MW ", so the power and reactive branches never fire on the same line.
                if (fullCommand[x].Contains("MW "))
                {
                    mwA = instructionlineFile[1];
                    mwB = instructionlineFile[2];
                    mwC = instructionlineFile[3];
                    mw3P = instructionlineFile[4];
                }

                if (fullCommand[x].Contains("MVAR "))
                {
                    mvarA = instructionlineFile[1];
                    mvarB = instructionlineFile[2];
                    mvarC = instructionlineFile[3];
                    mvar3P = instructionlineFile[4];
                }

                // Matching needs PF followed by two spaces, so a line with "PF" and a single space
                // is not read.
                if (fullCommand[x].Contains("PF  "))
                {
                    powerFactorA = instructionlineFile[1];
                    powerFactorB = instructionlineFile[2];
                    powerFactorC = instructionlineFile[3];
                    powerFactor3P = instructionlineFile[4];
                }

                // This is the only count guard in the loop, because FREQ is looked up in token 0
                // on every line, including blank ones. Token 1 is still assumed to exist once FREQ
                // is found.
                if (instructionlineFile.Count > 0)
                {
                    if (instructionlineFile[0].Contains("FREQ"))
                    {
                        freq = instructionlineFile[1];
                    }
                }
            }
        }

        /// <summary>
        /// Walks a response split into sections, using heading lines to set the row index to read
        /// and a flag for the active section. A heading containing IA, IB and IC marks the next
        /// line as current magnitudes and the one after as angles, and VA, VB and VC headings work
        /// the same way. Each later heading turns off the previous section's flag, so rows are read
        /// only between their heading and the next one. The power flag is never cleared.
        /// </summary>
        public void SEL411LParseMETCommand(List<string> fullCommand)
        {
            // -1 means the heading has not been seen yet. The flags below, not these values, keep
            // rows from being read before their heading.
            int iaLine = -1;
            int vaLine = -1;
            int seqCurrLine = -1;
            int powLine = -1;

            bool getCurrLines = false;
            bool getVoltLines = false;
            bool getSequenceCurrents = false;
            bool getPowerLines = false;

            for (int x = 0; x < fullCommand.Count; x++)
            {
                // Tokens come from SELDoubleSpaceParser, and values are read from index 1 on in
                // every section.
                List<string> instructionlineFile = SELDoubleSpaceParser(fullCommand[x]);

                // All three substrings must appear on one line. Any later line containing them
                // again moves iaLine to the row after it.
                if (fullCommand[x].Contains("IA") && fullCommand[x].Contains("IB") && fullCommand[x].Contains("IC"))
                {
                    iaLine = x + 1;
                    getCurrLines = true;
                }

                // Ends the current section. Its magnitude and angle rows must already have been
                // passed by now.
                if (fullCommand[x].Contains("Phase Voltages"))
                {
                    getCurrLines = false;
                }

                // Sets the voltage target independently of the current flag, so the voltage
                // heading must also contain all three phase names.
                if (fullCommand[x].Contains("VA") && fullCommand[x].Contains("VB") && fullCommand[x].Contains("VC"))
                {

                    vaLine = x + 1;
                    getVoltLines = true;
                }

                // The sequence values start two lines below this heading rather than one, and the
                // voltage section ends here.
                if (fullCommand[x].Contains("Sequence Currents"))
                {
                    seqCurrLine = x + 2;
                    getVoltLines = false;

                    getSequenceCurrents = true;
                }

                // Unlike the other headings, the MW values sit on this very line, so powLine is x
                // and the checks below read it in the same pass. MVAR, MVA and power factor follow
                // on the next three lines.
                if (fullCommand[x].Contains("(MW)"))
                {
                    powLine = x;
                    getPowerLines = true;

                    getSequenceCurrents = false;
                }

                // The section checks run after the heading checks in each pass, so a flag set
                // above already applies to the current line.
                if (getCurrLines)
                {

                    // Magnitude row: tokens 1 to 3 are IA, IB and IC. There is no count check, so
                    // a shorter row throws.
                    if (x == iaLine)
                    {
                        iaMag = instructionlineFile[1];
                        ibMag = instructionlineFile[2];
                        icMag = instructionlineFile[3];
                    }


                    // The angle row sits directly under the magnitude row.
                    if (x == iaLine + 1)
                    {
                        iaPH = instructionlineFile[1];
                        ibPH = instructionlineFile[2];
                        icPH = instructionlineFile[3];
                    }
                }

                if (getVoltLines)
                {

                    if (x == vaLine)
                    {

                        string val;


                        val = MultipleVoltage(instructionlineFile[1]);
                        if (val.Length > 0)
                        {
                            instructionlineFile[1] = val;
                        }

                        vaMag = instructionlineFile[1];

                        val = MultipleVoltage(instructionlineFile[2]);
                        if (val.Length > 0)
                        {
                            instructionlineFile[2] = val;
                        }

                        vbMag = instructionlineFile[2];

                        val = MultipleVoltage(instructionlineFile[3]);
                        if (val.Length > 0)
                        {
                            instructionlineFile[3] = val;
                        }

                        vcMag = instructionlineFile[3];

                        // Line-to-line columns are optional. With seven or more tokens, tokens 4
                        // to 6 are VAB, VBC and VCA, scaled with no raw-token fallback.
                        if (instructionlineFile.Count >= 7)
                        {

                            vabMag = MultipleVoltage(instructionlineFile[4]);
                            vbcMag = MultipleVoltage(instructionlineFile[5]);
                            vcaMag = MultipleVoltage(instructionlineFile[6]);

                        }
                    }

                    // Angle row for the same columns. The line-to-line angles are taken only when
                    // the row is wide enough.
                    if (x == vaLine + 1)
                    {
                        vaPH = instructionlineFile[1];
                        vbPH = instructionlineFile[2];
                        vcPH = instructionlineFile[3];


                        if (instructionlineFile.Count >= 7)
                        {

                            vabPH = instructionlineFile[4];
                            vbcPH = instructionlineFile[5];
                            vcaPH = instructionlineFile[6];
                        }
                    }
                }

                // Sequence row layout: tokens 1 to 3 are currents and 4 to 6 are voltages. The
                // voltages are scaled with no fallback, and without a count check a row of fewer
                // than seven tokens throws.
                if (getSequenceCurrents)
                {
                    if (x == seqCurrLine)
                    {
                        i1Mag = instructionlineFile[1];
                        threei2Mag = instructionlineFile[2];
                        inMag = instructionlineFile[3];
                        v1Mag = MultipleVoltage(instructionlineFile[4]);
                        threev2Mag = MultipleVoltage(instructionlineFile[5]);
                        threev0Mag = MultipleVoltage(instructionlineFile[6]);
                    }

                    // Sequence angles share the layout of the magnitude row above, unscaled.
                    if (x == seqCurrLine + 1)
                    {
                        i1PH = instructionlineFile[1];
                        threei2PH = instructionlineFile[2];
                        inPH = instructionlineFile[3];
                        v1PH = instructionlineFile[4];
                        threev2PH = instructionlineFile[5];
                        threev0PH = instructionlineFile[6];
                    }
                }

                // getPowerLines is never cleared, so it stays on to the end of the response. FREQ
                // is picked up from any later line whose first token contains it.
                if (getPowerLines)
                {
                    if (x == powLine)
                    {
                        mwA = instructionlineFile[1];
                        mwB = instructionlineFile[2];
                        mwC = instructionlineFile[3];
                        mw3P = instructionlineFile[4];
                    }

                    // Reactive, apparent and power factor rows follow the MW line in that fixed
                    // order, each with A, B, C and three-phase in tokens 1 to 4.
                    if (x == powLine + 1)
                    {
                        mvarA = instructionlineFile[1];
                        mvarB = instructionlineFile[2];
                        mvarC = instructionlineFile[3];
                        mvar3P = instructionlineFile[4];
                    }

                    if (x == powLine + 2)
                    {
                        mvaA = instructionlineFile[1];
                        mvaB = instructionlineFile[2];
                        mvaC = instructionlineFile[3];
                        mva3P = instructionlineFile[4];
                    }

                    if (x == powLine + 3)
                    {
                        powerFactorA = instructionlineFile[1];
                        powerFactorB = instructionlineFile[2];
                        powerFactorC = instructionlineFile[3];
                        powerFactor3P = instructionlineFile[4];
                    }

                    if (instructionlineFile.Count > 0)
                    {
                        if (instructionlineFile[0].Contains("FREQ"))
                        {
                            freq = instructionlineFile[1];
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Reads per-terminal sequence tables. Each heading puts its magnitude row two lines below
        /// and its angle row three lines below. A row is copied only when it has enough tokens, so
        /// short or blank lines at those offsets are skipped instead of throwing.
        /// </summary>
        public void SEL411LParseMETDIFCommand(List<string> fullCommand)
        {
            int LocalTerminalLine = -1;
            int Remote1TerminalLine = -1;
            int DifferentialTerminalLine = -1;

            for (int x = 0; x < fullCommand.Count; x++)
            {
                List<string> instructionlineFile = SELDoubleSpaceParser(fullCommand[x]);

                // Each heading overwrites its target, so if a heading text repeats, the last
                // occurrence decides which rows are read.
                if (fullCommand[x].Contains("Local Terminal"))
                {
                    LocalTerminalLine = x + 2;
                }

                if (fullCommand[x].Contains("Remote Terminal 1"))
                {
                    Remote1TerminalLine = x + 2;
                }

                // Any line containing "Differential" moves this target to two lines below it, and
                // a later match replaces an earlier one.
                if (fullCommand[x].Contains("Differential"))
                {
                    DifferentialTerminalLine = x + 2;
                }

                // Terminal rows hold IA, IB and IC, then the three sequence values in tokens 4 to
                // 6.
                if (x == LocalTerminalLine)
                {
                    if (instructionlineFile.Count >= 7)
                    {
                        localTerminal_iaMag = instructionlineFile[1];
                        localTerminal_ibMag = instructionlineFile[2];
                        localTerminal_icMag = instructionlineFile[3];
                        localTerminal_i1Mag = instructionlineFile[4];
                        localTerminal_threei2Mag = instructionlineFile[5];
                        localTerminal_threei0Mag = instructionlineFile[6];
                    }
                }

                // The angle row directly below uses the same column order.
                if (x == LocalTerminalLine + 1)
                {
                    if (instructionlineFile.Count >= 7)
                    {
                        localTerminal_iaPH = instructionlineFile[1];
                        localTerminal_ibPH = instructionlineFile[2];
                        localTerminal_icPH = instructionlineFile[3];
                        localTerminal_i1PH = instructionlineFile[4];
                        localTerminal_threei2PH = instructionlineFile[5];
                        localTerminal_threei0PH = instructionlineFile[6];
                    }
                }

                // The remote terminal uses the same layout and guard as the local terminal.
                if (x == Remote1TerminalLine)
                {
                    if (instructionlineFile.Count >= 7)
                    {
                        remoteTerminal_iaMag = instructionlineFile[1];
                        remoteTerminal_ibMag = instructionlineFile[2];
                        remoteTerminal_icMag = instructionlineFile[3];
                        remoteTerminal_i1Mag = instructionlineFile[4];
                        remoteTerminal_threei2Mag = instructionlineFile[5];
                        remoteTerminal_threei0Mag = instructionlineFile[6];
                    }
                }

                if (x == Remote1TerminalLine + 1)
                {
                    if (instructionlineFile.Count >= 7)
                    {
                        remoteTerminal_iaPH = instructionlineFile[1];
                        remoteTerminal_ibPH = instructionlineFile[2];
                        remoteTerminal_icPH = instructionlineFile[3];
                        remoteTerminal_i1PH = instructionlineFile[4];
                        remoteTerminal_threei2PH = instructionlineFile[5];
                        remoteTerminal_threei0PH = instructionlineFile[6];
                    }
                }

                // Differential rows have one value fewer: phases in tokens 1 to 3, then 3I2 and
                // 3I0, hence the six-token guard.
                if (x == DifferentialTerminalLine)
                {
                    if (instructionlineFile.Count >= 6)
                    {
                        differentialTerminal_iaMag = instructionlineFile[1];
                        differentialTerminal_ibMag = instructionlineFile[2];
                        differentialTerminal_icMag = instructionlineFile[3];
                        differentialTerminal_threei2Mag = instructionlineFile[4];
                        differentialTerminal_threei0Mag = instructionlineFile[5];
                    }
                }

                if (x == DifferentialTerminalLine + 1)
                {
                    if (instructionlineFile.Count >= 6)
                    {
                        differentialTerminal_iaPH = instructionlineFile[1];
                        differentialTerminal_ibPH = instructionlineFile[2];
                        differentialTerminal_icPH = instructionlineFile[3];
                        differentialTerminal_threei2PH = instructionlineFile[4];
                        differentialTerminal_threei0PH = instructionlineFile[5];
                    }
                }
            }
        }

        /// <summary>
        /// Reads the RMS response. Headings are matched case-insensitively and each sets the row
        /// two lines below. Current rows need four tokens. Voltage rows are read without a count
        /// check and scaled with MultipleVoltage, keeping the raw token if it does not parse.
        /// </summary>
        public void SEL411LParseMETRMSCommand(List<string> fullCommand)
        {
            int iaLine = -1;
            int vaLine = -1;

            for (int x = 0; x < fullCommand.Count; x++)
            {
                List<string> instructionlineFile = SELDoubleSpaceParser(fullCommand[x]);

                // ToUpper makes the match independent of the heading's case.
                if (fullCommand[x].ToUpper().Contains("PHASE CURRENTS"))
                {
                    iaLine = x + 2;
                }

                if (fullCommand[x].ToUpper().Contains("PHASE VOLTAGES"))
                {
                    vaLine = x + 2;
                }

                // Current RMS values are stored as printed, without scaling.
                if (iaLine == x)
                {
                    if (instructionlineFile.Count >= 4)
                    {
                        iaRMS = instructionlineFile[1];
                        ibRMS = instructionlineFile[2];
                        icRMS = instructionlineFile[3];
                    }
                }

                // There is no token count check here, so a voltage row shorter than four tokens
                // throws ArgumentOutOfRangeException.
                if (vaLine == x)
                {
                    string val = MultipleVoltage(instructionlineFile[1]);

                    if (val.Length > 0)
                    {
                        instructionlineFile[1] = val;
                    }

                    vaRMS = instructionlineFile[1];

                    val = MultipleVoltage(instructionlineFile[2]);

                    if (val.Length > 0)
                    {
                        instructionlineFile[2] = val;
                    }

                    vbRMS = instructionlineFile[2];

                    val = MultipleVoltage(instructionlineFile[3]);

                    if (val.Length > 0)
                    {
                        instructionlineFile[3] = val;
                    }

                    vcRMS = instructionlineFile[3];
                }
            }
        }

        /// <summary>
        /// Parses three response variants, chosen by the first line. "SEC" selects secondary mode,
        /// otherwise "RMS" selects RMS mode, otherwise primary. In every mode, headings set the row
        /// to read, usually two lines below. Data cells containing "--" are skipped, so the field
        /// keeps its previous value. Primary and secondary mode share one layout and differ only in
        /// the fields they write.
        /// </summary>
        public void SEL487EParseMETCommand(List<string> fullCommand)
        {
            // -3 keeps both the target and target + 1 negative before a heading is seen, so no
            // line index can match them early.
            int iaLine = -3;
            int vaLine = -3;
            int activeLine = -3;
            int reactiveLine = -3;
            int apparentLine = -3;
            int pfLine = -3;
            int secondary = -1;
            int vabLine = -1;

            for (int x = 0; x < fullCommand.Count; x++)
            {

                if (x == 0)
                {
                    // SEC is tested first, so a first line containing both SEC and RMS selects
                    // secondary mode.
                    if (fullCommand[x].Contains("SEC"))
                    {
                        secondary = 2;
                    }
                    else if (fullCommand[x].Contains("RMS"))
                    {
                        secondary = 3;
                    }
                    else
                    {
                        secondary = 1;
                    }
                }

                // Unlike the SEL351 and SEL411L parsers, this one tokenizes with
                // SELSingleSpaceParser.
                List<string> instructionlineFile = SELSingleSpaceParser(fullCommand[x]);

                //Need to find the index of the one containing a ")"
                int first = 0;

                // Finds the last token containing ")", since the loop does not stop at the first.
                // Everything up to that token is skipped, and values are read from first + 1. For
                // a row whose ")" token is at index 2, the six values are tokens 3 to 8, and the
                // row needs at least 9 tokens. If no token has ")", first stays 0 and reading
                // starts at token 1.
                for (int i = 0; i < instructionlineFile.Count; i++)
                {

                    if (instructionlineFile[i].Contains(")"))
                    {
                        first = i;
                    }

                }

                // All headings are compared in upper case. Each match sets its target relative to
                // the heading line, so the layout below must keep these gaps.
                if (fullCommand[x].ToUpper().Contains("PHASE CURRENTS"))
                {
                    iaLine = x + 2;
                }

                if (fullCommand[x].ToUpper().Contains("PHASE VOLTAGES"))
                {
                    vaLine = x + 2;
                }

                // REACTIVE contains ACTIVE, so the exclusion keeps the reactive heading from also
                // moving activeLine.
                if (fullCommand[x].ToUpper().Contains("ACTIVE") && !fullCommand[x].ToUpper().Contains("REACTIVE"))
                {
                    activeLine = x + 2;
                }

                if (fullCommand[x].ToUpper().Contains("REACTIVE"))
                {
                    reactiveLine = x + 2;
                }

                if (fullCommand[x].ToUpper().Contains("APPARENT"))
                {
                    apparentLine = x + 2;
                }

                if (fullCommand[x].ToUpper().Contains("POWER FACTOR"))
                {
                    pfLine = x + 2;
                }

                // Line-to-line values start three lines below this heading rather than two.
                if (fullCommand[x].ToUpper().Contains("LINE-TO-LINE VOLTAGE"))
                {
                    vabLine = x + 3;
                }



                if (secondary == 1)
                {
                    // The row needs first + 7 tokens so that first + 6 exists. The order is IA,
                    // IB, IC, I1, 3I2, then the neutral value.
                    if (x == iaLine && instructionlineFile.Count >= (first + 7))
                    {
                        if (!instructionlineFile[first + 1].Contains("--")) { iaMag = instructionlineFile[first + 1]; }
                        if (!instructionlineFile[first + 2].Contains("--")) { ibMag = instructionlineFile[first + 2]; }
                        if (!instructionlineFile[first + 3].Contains("--")) { icMag = instructionlineFile[first + 3]; }
                        if (!instructionlineFile[first + 4].Contains("--")) { i1Mag = instructionlineFile[first + 4]; }
                        if (!instructionlineFile[first + 5].Contains("--")) { threei2Mag = instructionlineFile[first + 5]; }
                        if (!instructionlineFile[first + 6].Contains("--")) { inMag = instructionlineFile[first + 6]; }
                    }

                    // The angle row directly below uses the same guard and order.
                    if (x == iaLine + 1 && instructionlineFile.Count >= (first + 7))
                    {
                        if (!instructionlineFile[first + 1].Contains("--")) { iaPH = instructionlineFile[first + 1]; }
                        if (!instructionlineFile[first + 2].Contains("--")) { ibPH = instructionlineFile[first + 2]; }
                        if (!instructionlineFile[first + 3].Contains("--")) { icPH = instructionlineFile[first + 3]; }
                        if (!instructionlineFile[first + 4].Contains("--")) { i1PH = instructionlineFile[first + 4]; }
                        if (!instructionlineFile[first + 5].Contains("--")) { threei2PH = instructionlineFile[first + 5]; }
                        if (!instructionlineFile[first + 6].Contains("--")) { inPH = instructionlineFile[first + 6]; }
                    }

                    // Every voltage cell here goes through MultipleVoltage with the raw-token
                    // fallback, including the sequence voltages, unlike in SEL411LParseMETCommand.
                    if (x == vaLine && instructionlineFile.Count >= (first + 7))
                    {
                        if (!instructionlineFile[first + 1].Contains("--"))
                        {
                            string val;

                            val = MultipleVoltage(instructionlineFile[first + 1]);

                            if (val.Length > 0)
                            {
                                instructionlineFile[first + 1] = val;
                            }

                            vaMag = instructionlineFile[first + 1];
                        }

                        if (!instructionlineFile[first + 2].Contains("--"))
                        {
                            string val;

                            val = MultipleVoltage(instructionlineFile[first + 2]);

                            if (val.Length > 0)
                            {
                                instructionlineFile[first + 2] = val;
                            }

                            vbMag = instructionlineFile[first + 2];
                        }

                        if (!instructionlineFile[first + 3].Contains("--"))
                        {

                            string val;

                            val = MultipleVoltage(instructionlineFile[first + 3]);

                            if (val.Length > 0)
                            {
                                instructionlineFile[first + 3] = val;
                            }

                            vcMag = instructionlineFile[first + 3];
                        }

                        if (!instructionlineFile[first + 4].Contains("--"))
                        {
                            string val;

                            val = MultipleVoltage(instructionlineFile[first + 4]);

                            if (val.Length > 0)
                            {
                                instructionlineFile[first + 4] = val;
                            }

                            v1Mag = instructionlineFile[first + 4];
                        }

                        if (!instructionlineFile[first + 5].Contains("--"))
                        {
                            string val;

                            val = MultipleVoltage(instructionlineFile[first + 5]);

                            if (val.Length > 0)
                            {
                                instructionlineFile[first + 5] = val;
                            }

                            threev2Mag = instructionlineFile[first + 5];
                        }

                        if (!instructionlineFile[first + 6].Contains("--"))
                        {
                            string val;

                            val = MultipleVoltage(instructionlineFile[first + 6]);

                            if (val.Length > 0)
                            {
                                instructionlineFile[first + 6] = val;
                            }

                            threev0Mag = instructionlineFile[first + 6];
                        }
                    }

                    // Voltage angles are copied unscaled, in the same column order as the
                    // magnitudes.
                    if (x == vaLine + 1 && instructionlineFile.Count >= (first + 7))
                    {
                        if (!instructionlineFile[first + 1].Contains("--")) { vaPH = instructionlineFile[first + 1]; }
                        if (!instructionlineFile[first + 2].Contains("--")) { vbPH = instructionlineFile[first + 2]; }
                        if (!instructionlineFile[first + 3].Contains("--")) { vcPH = instructionlineFile[first + 3]; }
                        if (!instructionlineFile[first + 4].Contains("--")) { v1PH = instructionlineFile[first + 4]; }
                        if (!instructionlineFile[first + 5].Contains("--")) { threev2PH = instructionlineFile[first + 5]; }
                        if (!instructionlineFile[first + 6].Contains("--")) { threev0PH = instructionlineFile[first + 6]; }
                    }

                    // Power rows are read from index 0, ignoring first. A four-token row gives A,
                    // B, C and three-phase.
                    if (x == activeLine && instructionlineFile.Count >= 4)
                    {
                        if (!instructionlineFile[0].Contains("--")) { mwA = instructionlineFile[0]; }
                        if (!instructionlineFile[1].Contains("--")) { mwB = instructionlineFile[1]; }
                        if (!instructionlineFile[2].Contains("--")) { mwC = instructionlineFile[2]; }
                        if (!instructionlineFile[3].Contains("--")) { mw3P = instructionlineFile[3]; }

                    }

                    if (x == reactiveLine && instructionlineFile.Count >= 4)
                    {
                        if (!instructionlineFile[0].Contains("--")) { mvarA = instructionlineFile[0]; }
                        if (!instructionlineFile[1].Contains("--")) { mvarB = instructionlineFile[1]; }
                        if (!instructionlineFile[2].Contains("--")) { mvarC = instructionlineFile[2]; }
                        if (!instructionlineFile[3].Contains("--")) { mvar3P = instructionlineFile[3]; }
                    }

                    if (x == apparentLine && instructionlineFile.Count >= 4)
                    {
                        if (!instructionlineFile[0].Contains("--")) { mvaA = instructionlineFile[0]; }
                        if (!instructionlineFile[1].Contains("--")) { mvaB = instructionlineFile[1]; }
                        if (!instructionlineFile[2].Contains("--")) { mvaC = instructionlineFile[2]; }
                        if (!instructionlineFile[3].Contains("--")) { mva3P = instructionlineFile[3]; }
                    }

                    // Only the even indices 0, 2, 4 and 6 are taken, so the row needs seven
                    // tokens. The tokens between them are not stored.
                    if (x == pfLine && instructionlineFile.Count >= 7)
                    {
                        if (!instructionlineFile[0].Contains("--")) { powerFactorA = instructionlineFile[0]; }
                        if (!instructionlineFile[2].Contains("--")) { powerFactorB = instructionlineFile[2]; }
                        if (!instructionlineFile[4].Contains("--")) { powerFactorC = instructionlineFile[4]; }
                        if (!instructionlineFile[6].Contains("--")) { powerFactor3P = instructionlineFile[6]; }
                    }

                    // Reads three values from first + 1 to first + 3, scaled with the raw-token
                    // fallback, and requires at least first + 6 tokens.
                    if (x == vabLine && instructionlineFile.Count >= (first + 6))
                    {
                        if (!instructionlineFile[first + 1].Contains("--"))
                        {
                            string val;

                            val = MultipleVoltage(instructionlineFile[first + 1]);

                            if (val.Length > 0)
                            {
                                instructionlineFile[first + 1] = val;
                            }

                            vabMag = instructionlineFile[first + 1];
                        }

                        if (!instructionlineFile[first + 2].Contains("--"))
                        {
                            string val;

                            val = MultipleVoltage(instructionlineFile[first + 2]);

                            if (val.Length > 0)
                            {
                                instructionlineFile[first + 2] = val;
                            }

                            vbcMag = instructionlineFile[first + 2];
                        }

                        if (!instructionlineFile[first + 3].Contains("--"))
                        {

                            string val;

                            val = MultipleVoltage(instructionlineFile[first + 3]);

                            if (val.Length > 0)
                            {
                                instructionlineFile[first + 3] = val;
                            }

                            vcaMag = instructionlineFile[first + 3];
                        }

                    }

                    // Line-to-line angles sit on the row below the magnitudes, under the same
                    // guard.
                    if (x == vabLine + 1 && instructionlineFile.Count >= (first + 6))
                    {
                        if (!instructionlineFile[first + 1].Contains("--")) { vabPH = instructionlineFile[first + 1]; }
                        if (!instructionlineFile[first + 2].Contains("--")) { vbcPH = instructionlineFile[first + 2]; }
                        if (!instructionlineFile[first + 3].Contains("--")) { vcaPH = instructionlineFile[first + 3]; }
                    }

                    // Any line containing FREQ, in any case, sets freq from token 2 without a
                    // count check. A later such line overwrites it.
                    if (fullCommand[x].ToUpper().Contains("FREQ"))
                    {
                        freq = instructionlineFile[2];
                    }

                    // In primary mode, the winding text comes from the line containing
                    // FUNDAMENTAL, split on ':' by SELDelimiterParser.
                    if (fullCommand[x].ToUpper().Contains("FUNDAMENTAL"))
                    {

                        winding = SELDelimiterParser(fullCommand[x], ':');
                    }
                }

                // Secondary mode repeats the primary layout into the _Secondary fields. It has no
                // power or power factor rows.
                if (secondary == 2)
                {
                    if (x == iaLine && instructionlineFile.Count >= (first + 7))
                    {
                        if (!instructionlineFile[first + 1].Contains("--")) { iaMag_Secondary = instructionlineFile[first + 1]; }
                        if (!instructionlineFile[first + 2].Contains("--")) { ibMag_Secondary = instructionlineFile[first + 2]; }
                        if (!instructionlineFile[first + 3].Contains("--")) { icMag_Secondary = instructionlineFile[first + 3]; }
                        if (!instructionlineFile[first + 4].Contains("--")) { i1Mag_Secondary = instructionlineFile[first + 4]; }
                        if (!instructionlineFile[first + 5].Contains("--")) { threei2Mag_Secondary = instructionlineFile[first + 5]; }
                        if (!instructionlineFile[first + 6].Contains("--")) { inMag_Secondary = instructionlineFile[first + 6]; }
                    }

                    if (x == iaLine + 1 && instructionlineFile.Count >= (first + 7))
                    {
                        if (!instructionlineFile[first + 1].Contains("--")) { iaPH_Secondary = instructionlineFile[first + 1]; }
                        if (!instructionlineFile[first + 2].Contains("--")) { ibPH_Secondary = instructionlineFile[first + 2]; }
                        if (!instructionlineFile[first + 3].Contains("--")) { icPH_Secondary = instructionlineFile[first + 3]; }
                        if (!instructionlineFile[first + 4].Contains("--")) { i1PH_Secondary = instructionlineFile[first + 4]; }
                        if (!instructionlineFile[first + 5].Contains("--")) { threei2PH_Secondary = instructionlineFile[first + 5]; }
                        if (!instructionlineFile[first + 6].Contains("--")) { inPH_Secondary = instructionlineFile[first + 6]; }
                    }

                    // Secondary voltage magnitudes are scaled the same way as the primary ones, so
                    // CalculateFields_Secondary sees values on the same scale.
                    if (x == vaLine && instructionlineFile.Count >= (first + 7))
                    {

                        if (!instructionlineFile[first + 1].Contains("--"))
                        {
                            string val;

                            val = MultipleVoltage(instructionlineFile[first + 1]);

                            if (val.Length > 0)
                            {
                                instructionlineFile[first + 1] = val;
                            }

                            vaMag_Secondary = instructionlineFile[first + 1];
                        }

                        if (!instructionlineFile[first + 2].Contains("--"))
                        {
                            string val;

                            val = MultipleVoltage(instructionlineFile[first + 2]);

                            if (val.Length > 0)
                            {
                                instructionlineFile[first + 2] = val;
                            }

                            vbMag_Secondary = instructionlineFile[first + 2];
                        }

                        if (!instructionlineFile[first + 3].Contains("--"))
                        {

                            string val;

                            val = MultipleVoltage(instructionlineFile[first + 3]);

                            if (val.Length > 0)
                            {
                                instructionlineFile[first + 3] = val;
                            }

                            vcMag_Secondary = instructionlineFile[first + 3];
                        }

                        if (!instructionlineFile[first + 4].Contains("--"))
                        {
                            string val;

                            val = MultipleVoltage(instructionlineFile[first + 4]);

                            if (val.Length > 0)
                            {
                                instructionlineFile[first + 4] = val;
                            }

                            v1Mag_Secondary = instructionlineFile[first + 4];
                        }

                        if (!instructionlineFile[first + 5].Contains("--"))
                        {
                            string val;

                            val = MultipleVoltage(instructionlineFile[first + 5]);

                            if (val.Length > 0)
                            {
                                instructionlineFile[first + 5] = val;
                            }

                            threev2Mag_Secondary = instructionlineFile[first + 5];
                        }

                        if (!instructionlineFile[first + 6].Contains("--"))
                        {
                            string val;

                            val = MultipleVoltage(instructionlineFile[first + 6]);

                            if (val.Length > 0)
                            {
                                instructionlineFile[first + 6] = val;
                            }

                            threev0Mag_Secondary = instructionlineFile[first + 6];
                        }
                    }

                    if (x == vaLine + 1 && instructionlineFile.Count >= (first + 7))
                    {
                        if (!instructionlineFile[first + 1].Contains("--")) { vaPH_Secondary = instructionlineFile[first + 1]; }
                        if (!instructionlineFile[first + 2].Contains("--")) { vbPH_Secondary = instructionlineFile[first + 2]; }
                        if (!instructionlineFile[first + 3].Contains("--")) { vcPH_Secondary = instructionlineFile[first + 3]; }
                        if (!instructionlineFile[first + 4].Contains("--")) { v1PH_Secondary = instructionlineFile[first + 4]; }
                        if (!instructionlineFile[first + 5].Contains("--")) { threev2PH_Secondary = instructionlineFile[first + 5]; }
                        if (!instructionlineFile[first + 6].Contains("--")) { threev0PH_Secondary = instructionlineFile[first + 6]; }
                    }

                    if (x == vabLine && instructionlineFile.Count >= (first + 6))
                    {
                        if (!instructionlineFile[first + 1].Contains("--"))
                        {
                            string val;

                            val = MultipleVoltage(instructionlineFile[first + 1]);

                            if (val.Length > 0)
                            {
                                instructionlineFile[first + 1] = val;
                            }

                            vabMag_Secondary = instructionlineFile[first + 1];
                        }

                        if (!instructionlineFile[first + 2].Contains("--"))
                        {
                            string val;

                            val = MultipleVoltage(instructionlineFile[first + 2]);

                            if (val.Length > 0)
                            {
                                instructionlineFile[first + 2] = val;
                            }

                            vbcMag_Secondary = instructionlineFile[first + 2];
                        }

                        if (!instructionlineFile[first + 3].Contains("--"))
                        {

                            string val;

                            val = MultipleVoltage(instructionlineFile[first + 3]);

                            if (val.Length > 0)
                            {
                                instructionlineFile[first + 3] = val;
                            }

                            vcaMag_Secondary = instructionlineFile[first + 3];
                        }

                    }

                    if (x == vabLine + 1 && instructionlineFile.Count >= (first + 6))
                    {
                        if (!instructionlineFile[first + 1].Contains("--")) { vabPH_Secondary = instructionlineFile[first + 1]; }
                        if (!instructionlineFile[first + 2].Contains("--")) { vbcPH_Secondary = instructionlineFile[first + 2]; }
                        if (!instructionlineFile[first + 3].Contains("--")) { vcaPH_Secondary = instructionlineFile[first + 3]; }
                    }

                    // In secondary mode, frequency goes to freq_Secondary and the primary freq is
                    // left alone.
                    if (fullCommand[x].ToUpper().Contains("FREQ"))
                    {
                        freq_Secondary = instructionlineFile[2];
                    }

                    // Any line containing SECONDARY in this mode sets winding_Secondary, including
                    // the first line if it contains the word.
                    if (fullCommand[x].ToUpper().Contains("SECONDARY"))
                    {
                        winding_Secondary = SELDelimiterParser(fullCommand[x], ':');
                    }
                }

                // RMS mode rows are read from index 0, ignoring first. The first three tokens are
                // phases A, B and C, stored without MultipleVoltage, so RMS voltages here stay as
                // printed rather than being scaled by 1000.
                if (secondary == 3)
                {
                    if (iaLine == x && instructionlineFile.Count >= 3)
                    {
                        if (!instructionlineFile[0].Contains("--")) { iaRMS = instructionlineFile[0]; }
                        if (!instructionlineFile[1].Contains("--")) { ibRMS = instructionlineFile[1]; }
                        if (!instructionlineFile[2].Contains("--")) { icRMS = instructionlineFile[2]; }
                    }

                    if (vaLine == x && instructionlineFile.Count >= 3)
                    {
                        if (!instructionlineFile[0].Contains("--")) { vaRMS = instructionlineFile[0]; }
                        if (!instructionlineFile[1].Contains("--")) { vbRMS = instructionlineFile[1]; }
                        if (!instructionlineFile[2].Contains("--")) { vcRMS = instructionlineFile[2]; }
                    }
                }
            }
        }

        /// <summary>
        /// Reads the differential response. Each heading (OPERATE, 2ND, 4TH, 5TH, matched
        /// case-insensitively) puts its data row two lines below. The operate row gives IOP for A,
        /// B and C in tokens 0 to 2 and IRT in 3 to 5, and each harmonic row gives three per-phase
        /// values. Rows shorter than the guard are skipped, and the fields keep their earlier
        /// values.
        /// </summary>
        public void SEL487EParseMETDIFCommand(List<string> fullCommand)
        {
            int iopLine = -3;
            int iopF2Line = -3;
            int iopF4Line = -3;
            int iopF5Line = -3;

            for (int x = 0; x < fullCommand.Count; x++)
            {
                List<string> instructionlineFile = SELSingleSpaceParser(fullCommand[x]);

                if (fullCommand[x].ToUpper().Contains("OPERATE"))
                {
                    iopLine = x + 2;
                }

                if (fullCommand[x].ToUpper().Contains("2ND"))
                {
                    iopF2Line = x + 2;
                }

                if (fullCommand[x].ToUpper().Contains("4TH"))
                {
                    iopF4Line = x + 2;
                }

                if (fullCommand[x].ToUpper().Contains("5TH"))
                {
                    iopF5Line = x + 2;
                }

                // Values are read from index 0 with no label skipping and no "--" filtering, so
                // whatever text is in those cells is stored.
                if (iopLine == x && instructionlineFile.Count >= 6)
                {
                    IOPA = instructionlineFile[0];
                    IOPB = instructionlineFile[1];
                    IOPC = instructionlineFile[2];
                    IRTA = instructionlineFile[3];
                    IRTB = instructionlineFile[4];
                    IRTC = instructionlineFile[5];
                }

                if (iopF2Line == x && instructionlineFile.Count >= 3)
                {
                    IOPAF2 = instructionlineFile[0];
                    IOPBF2 = instructionlineFile[1];
                    IOPCF2 = instructionlineFile[2];
                }

                if (iopF4Line == x && instructionlineFile.Count >= 3)
                {
                    IOPAF4 = instructionlineFile[0];
                    IOPBF4 = instructionlineFile[1];
                    IOPCF4 = instructionlineFile[2];
                }

                if (iopF5Line == x && instructionlineFile.Count >= 3)
                {
                    IOPAF5 = instructionlineFile[0];
                    IOPBF5 = instructionlineFile[1];
                    IOPCF5 = instructionlineFile[2];
                }
            }
        }

        /// <summary>
        /// Computes a pairwise imbalance percentage for the primary phase magnitudes and grades it
        /// against 8 percent. Each percentage is half the absolute difference divided by the first
        /// voltage of the pair. With VA 13200 and VB 12000, 1200 / 2 / 13200 * 100 rounds to 4.545,
        /// which is Satisfied. With VB 11000 it is 8.333, which is Testing Required.
        /// </summary>
        public void CalculateFields_Primary()
        {

            // Runs only when all three magnitudes were filled. double.Parse throws FormatException
            // if a stored magnitude is text that is not a number, such as a raw token kept by the
            // parsers.
            if (vaMag.Length > 0 && vbMag.Length > 0 && vcMag.Length > 0)
            {
                double vaNum = double.Parse(vaMag);
                double vbNum = double.Parse(vbMag);
                double vcNum = double.Parse(vcMag);

                // The 150 floor applies to the values already scaled by MultipleVoltage. If any
                // phase is at or below it, all three statuses become N/A and the percentages keep
                // their old values.
                if (vaNum > 150 && vbNum > 150 && vcNum > 150)
                {

                    // vaNum is above 150 here, so the divisor is never zero. Rounding to three
                    // decimals happens before the comparison with 8.
                    VAVB_percent = System.Math.Round(System.Math.Abs((vaNum - vbNum) / 2 / vaNum) * 100, 3);

                    // The limit is inclusive: exactly 8.000 counts as Testing Required.
                    if (VAVB_percent >= 8)
                    {
                        VAVB_status = "Testing Required";
                    }
                    else
                    {
                        VAVB_status = "Satisfied";
                    }


                    // Each pair is divided by its own first voltage, so the result depends on the
                    // order of the pair: VB-VC uses VB, and VC-VA uses VC.
                    VBVC_percent = System.Math.Round(System.Math.Abs((vbNum - vcNum) / 2 / vbNum) * 100, 3);

                    if (VBVC_percent >= 8)
                    {
                        VBVC_status = "Testing Required";
                    }
                    else
                    {
                        VBVC_status = "Satisfied";
                    }

                    VCVA_percent = System.Math.Round(System.Math.Abs((vcNum - vaNum) / 2 / vcNum) * 100, 3);

                    if (VCVA_percent >= 8)
                    {
                        VCVA_status = "Testing Required";
                    }
                    else
                    {
                        VCVA_status = "Satisfied";
                    }
                }
                else
                {
                    VAVB_status = "N/A";
                    VCVA_status = "N/A";
                    VBVC_status = "N/A";
                }
            }
            else
            {
                // Reached when any of the three magnitudes was never filled, which is the usual
                // outcome when the response had no phase voltages.
                VAVB_status = "N/A";
                VCVA_status = "N/A";
                VBVC_status = "N/A";
            }
        }

        /// <summary>
        /// Applies the same test as CalculateFields_Primary to the _Secondary magnitudes, with the
        /// same 150 floor and 8 percent limit, and leaves the primary results untouched.
        /// </summary>
        public void CalculateFields_Secondary()
        {

            if (vaMag_Secondary.Length > 0 && vbMag_Secondary.Length > 0 && vcMag_Secondary.Length > 0)
            {
                double vaNum = double.Parse(vaMag_Secondary);
                double vbNum = double.Parse(vbMag_Secondary);
                double vcNum = double.Parse(vcMag_Secondary);

                if (vaNum > 150 && vbNum > 150 && vcNum > 150)
                {

                    VAVB_percent_Secondary = System.Math.Round(System.Math.Abs((vaNum - vbNum) / 2 / vaNum) * 100, 3);

                    if (VAVB_percent_Secondary >= 8)
                    {
                        VAVB_status_Secondary = "Testing Required";
                    }
                    else
                    {
                        VAVB_status_Secondary = "Satisfied";
                    }


                    VBVC_percent_Secondary = System.Math.Round(System.Math.Abs((vbNum - vcNum) / 2 / vbNum) * 100, 3);

                    if (VBVC_percent_Secondary >= 8)
                    {
                        VBVC_status_Secondary = "Testing Required";
                    }
                    else
                    {
                        VBVC_status_Secondary = "Satisfied";
                    }

                    VCVA_percent_Secondary = System.Math.Round(System.Math.Abs((vcNum - vaNum) / 2 / vcNum) * 100, 3);

                    if (VCVA_percent_Secondary >= 8)
                    {
                        VCVA_status_Secondary = "Testing Required";
                    }
                    else
                    {
                        VCVA_status_Secondary = "Satisfied";
                    }
                }
                else
                {
                    VAVB_status_Secondary = "N/A";
                    VCVA_status_Secondary = "N/A";
                    VBVC_status_Secondary = "N/A";
                }
            }
            else
            {
                VAVB_status_Secondary = "N/A";
                VCVA_status_Secondary = "N/A";
                VBVC_status_Secondary = "N/A";
            }
        }

        /// <summary>
        /// Builds the feeder row fragment. Every value is preceded by a comma, so the string starts
        /// with ',' and can be appended directly after existing columns. Empty fields give empty
        /// columns, which keeps positions fixed whichever commands were parsed. Values are inserted
        /// as stored, with no quoting.
        /// </summary>
        public string FeederMetering_ToString()
        {
            string metdata = "," + iaRMS + "," + iaMag + "," + iaPH + "," + ibRMS + "," + ibMag + "," + ibPH + "," + icRMS + "," + icMag + "," + icPH + "," + inMag + "," + inPH + "," + vaRMS + "," + vaMag + "," + vaPH + "," + vbRMS + "," + vbMag + "," + vbPH + "," + vcRMS + "," + vcMag + "," + vcPH + "," + mwA + "," + mwB + "," + mwC + "," + mw3P + "," + mvarA + "," + mvarB + "," + mvarC + "," + mvar3P + "," + mvaA + "," + mvaB + "," + mvaC + "," + mva3P + "," + powerFactorA + "," + powerFactorB + "," + powerFactorC + "," + powerFactor3P + "," + localTerminal_iaMag + "," + localTerminal_iaPH + "," + localTerminal_ibMag + "," + localTerminal_ibPH + "," + localTerminal_icMag + "," + localTerminal_icPH + "," + localTerminal_i1Mag + "," + localTerminal_i1PH + "," + localTerminal_threei2Mag + "," + localTerminal_threei2PH + "," + localTerminal_threei0Mag + "," + localTerminal_threei0PH + "," + remoteTerminal_iaMag + "," + remoteTerminal_iaPH + "," + remoteTerminal_ibMag + "," + remoteTerminal_ibPH + "," + remoteTerminal_icMag + "," + remoteTerminal_icPH + "," + remoteTerminal_i1Mag + "," + remoteTerminal_i1PH + "," + remoteTerminal_threei2Mag + "," + remoteTerminal_threei2PH + "," + remoteTerminal_threei0Mag + "," + remoteTerminal_threei0PH + "," + differentialTerminal_iaMag + "," + differentialTerminal_iaPH + "," + differentialTerminal_ibMag + "," + differentialTerminal_ibPH + "," + differentialTerminal_icMag + "," + differentialTerminal_icPH + "," + differentialTerminal_threei2Mag + "," + differentialTerminal_threei2PH + "," + differentialTerminal_threei0Mag + "," + differentialTerminal_threei0PH + "," +
                i1Mag + "," + i1PH + "," + threei2Mag + "," + threei2PH + "," +
                v1Mag + "," + v1PH + "," + threev2Mag + "," + threev2PH + "," + threev0Mag + "," + threev0PH + "," + freq;

            return metdata;
        }

        /// <summary>
        /// Phase-to-phase fragment for feeders. The percentages use double.ToString with the
        /// current culture and read 0, with an empty status, if no calculate method has run.
        /// </summary>
        public string FeederPhaseToPhase_ToString()
        {
            string metdata = "," + vabMag + "," + vabPH + "," + vbcMag + "," + vbcPH + "," + vcaMag + "," + vcaPH + "," + VAVB_percent.ToString() + "," + VAVB_status + "," + VBVC_percent.ToString() + "," + VBVC_status + "," + VCVA_percent.ToString() + "," + VCVA_status;

            return metdata;
        }

        /// <summary>
        /// Transformer fragment, in this order: the primary winding block, the differential operate
        /// values, the sequence values, then the secondary block. freq_Secondary and then the
        /// primary freq are the last two columns.
        /// </summary>
        public string TransformerMetering_ToString()
        {
            string result = "," + winding + "," + iaRMS + "," + iaMag + "," + iaPH + "," + ibRMS + "," + ibMag + "," + ibPH + "," + icRMS + "," + icMag + "," + icPH + "," + inMag + "," + inPH + "," + vaRMS + "," + vaMag + "," + vaPH + "," + vbRMS + "," + vbMag + "," + vbPH + "," + vcRMS + "," + vcMag + "," + vcPH + "," + mwA + "," + mwB + "," + mwC + "," + mw3P + "," + mvarA + "," + mvarB + "," + mvarC + "," + mvar3P + "," + mvaA + "," + mvaB + "," + mvaC + "," + mva3P + "," + powerFactorA + "," + powerFactorB + "," + powerFactorC + "," + powerFactor3P + "," + IOPA + "," + IOPB + "," + IOPC + "," + IRTA + "," + IRTB + "," + IRTC + "," + IOPAF2 + "," + IOPBF2 + "," + IOPCF2 + "," + IOPAF4 + "," + IOPBF4 + "," + IOPCF4 + "," + IOPAF5 + "," + IOPBF5 + "," + IOPCF5 + "," +

            i1Mag + "," + i1PH + "," + threei2Mag + "," + threei2PH + "," + v1Mag + "," + v1PH + "," + threev2Mag + "," + threev2PH + "," + threev0Mag + "," + threev0PH + "," +
            winding_Secondary + "," + iaMag_Secondary + "," + iaPH_Secondary + "," + ibMag_Secondary + "," + ibPH_Secondary + "," + icMag_Secondary + "," + icPH_Secondary + "," + inMag_Secondary + "," + inPH_Secondary + "," + vaMag_Secondary + "," + vaPH_Secondary + "," + vbMag_Secondary + "," + vbPH_Secondary + "," + vcMag_Secondary + "," + vcPH_Secondary + "," + i1Mag_Secondary + "," + i1PH_Secondary + "," + threei2Mag_Secondary + "," + threei2PH_Secondary + "," + v1Mag_Secondary + "," + v1PH_Secondary + "," + threev2Mag_Secondary + "," + threev2PH_Secondary + "," + threev0Mag_Secondary + "," + threev0PH_Secondary + "," + freq_Secondary + "," + freq;

            return result;
        }

        /// <summary>
        /// Primary phase-to-phase block followed by the secondary one, each ending in three
        /// percentage and status pairs. Both calculate methods must have run for every status
        /// column to be filled.
        /// </summary>
        public string TransformerPhaseToPhase_ToString()
        {
            string metdata = "," + vabMag + "," + vabPH + "," + vbcMag + "," + vbcPH + "," + vcaMag + "," + vcaPH + "," + VAVB_percent.ToString() + "," + VAVB_status + "," + VBVC_percent.ToString() + "," + VBVC_status + "," + VCVA_percent.ToString() + "," + VCVA_status +
                "," + vabMag_Secondary + "," + vabPH_Secondary + "," + vbcMag_Secondary + "," + vbcPH_Secondary + "," + vcaMag_Secondary + "," + vcaPH_Secondary + "," + VAVB_percent_Secondary.ToString() + "," + VAVB_status_Secondary + "," + VBVC_percent_Secondary.ToString() + "," + VBVC_status_Secondary + "," + VCVA_percent_Secondary.ToString() + "," + VCVA_status_Secondary;

            return metdata;
        }

        /// <summary>
        /// Scales a numeric token by 1000 using decimal, which keeps the token's decimal places:
        /// "13.2" gives "13200.0" and "0.5" gives "500.0". Parsing and formatting follow the
        /// current culture.
        /// </summary>
        string MultipleVoltage(string voltage)
        {
            decimal dec;

            if (decimal.TryParse(voltage, out dec))
            {
                dec = dec * 1000;
                return dec.ToString();
            }
            else
            {
                // An empty result signals a failed parse. Most callers then keep the original
                // token, while SEL411LParseMETCommand stores the empty string for its sequence and
                // line-to-line voltages.
                return "";
            }
        }
        #endregion
    }
}
