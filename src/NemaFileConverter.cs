/*
 * Converts NEMA .nse controller files into an RBCStructure and writes it as an .rbc file beside
 * each input. ConvertFiles walks the NseFiles list and calls convertFile for each path.
 * convertFile resets the per-file state, switches the thread culture and reads the input line by
 * line. It hands each line of a CONST or ARRAY section to convertConst or convertArray, which
 * parse values with getValuesFromStringArray and breakArrays. Per-pattern values go through
 * GetPattern into rbcs. Many ARRAY cases read fields that earlier lines filled, so the result
 * depends on the order of lines in the file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using System.Threading;
using System.Globalization;

namespace RenreTor
{
    public class NemaFileConverter
    {
        /// <summary>
        /// Receives every warning and error, including the per-file summary that ConvertFiles
        /// writes.
        /// </summary>
        Messenger msg;
        /// <summary>
        /// Filled through NseFiles and enumerated by ConvertFiles, so it has to be set before that
        /// call.
        /// </summary>
        List<String> nseFiles;
        /// <summary>
        /// Holds the structure for the file being converted. convertFile replaces it at the start,
        /// every CONST and ARRAY line writes into it, and it is written to disk once, after the
        /// last line is read.
        /// </summary>
        RBCStructure rbcs;
        /// <summary>
        /// Set when the CONST EditType equals 1 and reset for each file. It only changes how
        /// Overlaps and NegativeOverlaps lines that come after it are read.
        /// </summary>
        bool simpleNema;
        /// <summary>
        /// Lets parseRailroadClearance apply its settings only once per file; convertFile clears
        /// it.
        /// </summary>
        bool rrcParsed;
        /// <summary>
        /// Becomes true as soon as any ForceOff value of any pattern is positive. AutoCalc then
        /// chooses explicit force-off handling instead of free running for patterns whose AutoCalc
        /// value is 0.
        /// </summary>
        bool forceOffsSet;
        /// <summary>
        /// The caller's thread culture, saved by convertFile and put back on every exit path.
        /// </summary>
        CultureInfo currentCulture;

        /// <summary>
        /// Used only to build messages: the CONST or ARRAY name being handled and the input path.
        /// </summary>
        String currentName = "";
        String currentFile = "";
        /// <summary>
        /// File name, without directory, of the .rbc that convertFile last produced or found
        /// already present. ConvertFiles passes it by ref for every file, so after a batch it holds
        /// the name for the last file.
        /// </summary>
        string outputFileName = "";
        public string OutputFile
        {
            get { return outputFileName; }
        }
        /// <summary>The .nse files that ConvertFiles() converts.</summary>
        public List<String> NseFiles { set { nseFiles = value; } }
        /// <summary>
        /// Positions whose OverlapInhibit value is zero; each OverlapInhibit line clears and
        /// refills it.
        /// </summary>
        List<int> ovlInhibits = new List<int>();

        Double[] drrAdvance = new Double[2];
        Double[] drrAdvanceDelay = new Double[2];
        /// <summary>
        /// MaxDwell values indexed by pattern number minus one, kept for the Coordinated case. It
        /// stays empty unless a MaxDwell line is read in long transition mode, and convertFile
        /// resets it for each file.
        /// </summary>
        Double[] maxDwell = new Double[0];
        
        /// <summary>
        /// The messenger given here is the only sink for the converter's messages.
        /// </summary>
        public NemaFileConverter(Messenger logwriter)
        {
            msg = logwriter;
        }

        /// <summary>
        /// Takes nothing from p; every field keeps its default or initializer value.
        /// </summary>
        public NemaFileConverter(NemaFileConverter p) { }

        /// <summary>
        /// Each file runs in its own try, so a failing file does not stop the rest. The result is
        /// Error if any file threw or returned a level other than Success or Warning, otherwise
        /// Success. Warning, which means the output already exists, does not count as a failure.
        /// </summary>
        public ErrorLevel ConvertFiles()
        {
            bool errorLevel = false;
            foreach (String nseFile in nseFiles)
            {
                try
                {
                    currentFile = nseFile;
                    ErrorLevel level = convertFile(nseFile, ref outputFileName);
                    switch (level)
                    {
                        case ErrorLevel.Success:
                            msg.WriteMessage(level, nseFile + " successfully converted.", "NemaFileConverter::ConvertFiles()");
                            break;
                        case ErrorLevel.Warning:
                            // Warning comes only from convertFile's branch for an existing output
                            // file, hence the "already exists" text.
                            msg.WriteMessage(level, nseFile + " already exists, no conversion done.", "NemaFileConverter::ConvertFiles()");
                            break;
                        // Error and any other level end up here and mark the whole batch as
                        // failed.
                        default:
                            msg.WriteMessage(level, "Error converting " + nseFile + ".", "NemaFileConverter::ConvertFiles()");
                            errorLevel = true;
                            break;
                    }
                }
                catch (Exception ex)
                {
                    msg.WriteMessage(ErrorLevel.Error, "Error converting " + nseFile + ": " + ex.Message, "NemaFileConverter::ConvertFiles()");
                    errorLevel = true;
                }
            }
            return errorLevel ? ErrorLevel.Error : ErrorLevel.Success;
        }

        // Converts a File from NSE Format (.nse) to RBC Format(.rbc)
        // NSE File must be an NSE Formatted File from NEMA
        public ErrorLevel convertFile(String pathName, String fileName, ref String outputName)
        {
            String tempOutName = "";
            ErrorLevel level = convertFile(Path.Combine(pathName, fileName), ref tempOutName);
            outputName = tempOutName;
            return level;
        }


        /// <summary>
        /// Reads CONST and ARRAY sections into a fresh RBCStructure and writes it to the .rbc path
        /// derived from fileName. It returns Warning without touching anything if that output
        /// already exists, Error if any step throws, and Success otherwise.
        /// </summary>
        public ErrorLevel convertFile(String fileName, ref String outputName)
        {
            currentCulture = Thread.CurrentThread.CurrentCulture;
            // With en-US, double.TryParse always reads '.' as the decimal separator and the "" +
            // val strings use it too, whatever the caller's culture. The original culture is
            // restored both in the early return and in finally.
            Thread.CurrentThread.CurrentCulture = CultureInfo.GetCultureInfo("en-US");
            // A new structure and cleared flags keep values from a previous file out of this one.
            rbcs = new RBCStructure();
            rrcParsed = simpleNema = forceOffsSet = false;
            maxDwell = new Double[0];
            currentFile = fileName;

            FileStream fs = null;
            StreamReader sr = null;
            // An input whose path has no ".nse" gives an empty name here.
            String newFileName = convertFileName(fileName);
            outputName = Path.GetFileName(newFileName);
            // An existing output is never overwritten. It is logged as Error but returned as
            // Warning, so ConvertFiles does not count it as a failure.
            if (File.Exists(newFileName))
            {
                msg.WriteMessage(ErrorLevel.Error, newFileName + " Already Exists, Please remove file to recreate", "NemaFileConverter::ConvertFile(" + fileName + ")");
                Thread.CurrentThread.CurrentCulture = currentCulture;
                return ErrorLevel.Warning;
            }
            else
            {
                try
                {
                    fs = new FileStream(fileName, FileMode.Open, FileAccess.Read);
                    sr = new StreamReader(fs);
                    Writer w = new Writer();
                    // A false result from Load becomes an IOException, which the catch below turns
                    // into an Error result.
                    if (w.Load(newFileName))
                    {
                        Boolean isConst = false;
                        Boolean isArray = false;
                        // A small state machine: lines before the first CONST or ARRAY header are
                        // ignored, and each header selects the handler until the next header.
                        // Blank lines reach the handlers, which return at once.
                        while (!sr.EndOfStream)
                        {
                            // Trimming lets headers match when indented. The match is still
                            // case-sensitive, so "const" is not treated as a header.
                            String line = sr.ReadLine().Trim();
                            if (line == "CONST")
                            {
                                isConst = true;
                                isArray = false;
                            }
                            else if (line == "ARRAY")
                            {
                                isConst = false;
                                isArray = true;
                            }
                            else if (isConst) convertConst(line);
                            else if (isArray) convertArray(line);
                        }
                        // Written only after the whole input is read, so a later line for the same
                        // name overrides an earlier one.
                        rbcs.Write(w);
                    }
                    else throw new IOException("Cannot write " + newFileName);
                }
                catch (Exception ex)
                {
                    // Any exception thrown while parsing a single line lands here, so one bad line
                    // fails the whole file.
                    msg.WriteMessage(ErrorLevel.Error, ex.Message, "NemaFileConverter::ConvertFile(" + fileName + ")");
                    return ErrorLevel.Error;
                }
                finally
                {
                    // finally also runs after the return in the catch, so the culture is always
                    // restored and the reader and stream closed.
                    Thread.CurrentThread.CurrentCulture = currentCulture;
                    sr?.Close();
                    fs?.Close();
                }

            }


            return ErrorLevel.Success;
        }

        /// <summary>
        /// Lowercases the whole path and then replaces every ".nse" in it. For example,
        /// "C:\Plans\Main.NSE" becomes "c:\plans\main.rbc". A path without ".nse" gives "".
        /// </summary>
        public String convertFileName(String nseFile)
        {
            nseFile = nseFile.ToLower();
            if (nseFile.Contains(".nse")) return nseFile.Replace(".nse", ".rbc");
            else return "";
        }

        //Converts Const Values
        private void convertConst(String line)
        {
            if (line == "") return;
            String[] values = line.Split('=');
            String constName = "";
            String constValue = "";
            if (values.Length > 1)
            {
                constName = values[0];
                constValue = values[1];
            }
            double dubValue = 0.0;
            // A missing or unparsable value leaves dubValue at 0, which behaves like an explicit
            // zero and raises no warning below.
            double.TryParse(constValue, out dubValue);
            currentName = constName;
            switch (constName)
            {
                case "EditType":
                    // Only exactly 1 sets simpleNema; no value clears it again within the same
                    // file.
                    if (dubValue == 1) simpleNema = true;
                    return;
                case "RRClearTime":
                    // The value is truncated to int and copied to both entries, so 7.9 becomes 7.
                    rbcs.TrackClearance.TrackClearance1[0] = (int)dubValue;
                    rbcs.TrackClearance.TrackClearance1[1] = (int)dubValue;
                    //Static Value, Dynamic one is TrackClearance (Array)
                    return;
                // Unsupported names break out of the switch to the shared warning, which fires
                // only for positive values.
                case "RRPPGreenTime":
                    //Not Implemented in RBC
                    break;
                case "RRPPThreshold":
                    //Not Implemented in RBC
                    break;
                case "LMD_GroupSelectMode":
                    //Not Implemented in RBC
                    break;
                case "LMD_MinReserveAll":
                    //Not Implemented in RBC
                    break;
                case "Econo_ReserviceCount":
                    //Not Implemented in RBC
                    break;
                case "EPAC_MaxExtend":
                    //Not Implemented in RBC
                    break;
                // Unknown CONST names are dropped silently, unlike unknown ARRAY names, which can
                // warn.
                default:
                    return;
            }
            if (dubValue > 0) msg.WriteMessage(ErrorLevel.Warning, constName + " > 0", "NemaFileConverter::convertConst(" + currentFile + ")");
        }

        //Converts Array Values
        //This function is strictly for defining Arrays, general functions are getValuesFromStringArray and breakArrays
        private void convertArray(String line)
        {
            // Every case that reads into values replaces this array, so its initial size has no
            // effect.
            double[] values = new double[3];
            if (line == "") return;
            String[] nameAndValues = line.Split('=');
            String arrayName = "";
            String arrayValues = "";
            if (nameAndValues.Length > 1)
            {
                String bracketedName = nameAndValues[0];
                // The name must contain '['; Remove with -1 throws otherwise. For example,
                // "Amber[16]" gives "Amber".
                arrayName = bracketedName.Remove(bracketedName.IndexOf('['));
                arrayValues = nameAndValues[1];
            }
            currentName = arrayName;
            switch (arrayName)
            {
                // Values are truncated to int. Later cases print SigGrNum in their rounding
                // warnings and ParentNegativeGreenTime searches it, so this line is best read
                // first.
                case "SignalGroups":
                    values = getValuesFromStringArray(arrayValues);
                    for (int i = 0; i < values.Length; i++)
                        rbcs.Basic.SigGrNum[i] = (int)values[i];
                    break;
                case "PedSignalGroups":
                    values = getValuesFromStringArray(arrayValues);
                    for (int i = 0; i < values.Length; i++)
                        rbcs.Basic.PedPhase[i] = (int)values[i];
                    break;
                // Position i is the signal group index and the value is the detector number, where
                // 0 means no detector.
                case "PedDetectors":
                    values = getValuesFromStringArray(arrayValues);
                    Dictionary<int, List<int>> callPedDict = new Dictionary<int, List<int>>();
                    for (int i = 0; i < values.Length; i++)
                    {
                        if (values[i] == 0) continue;
                        if (callPedDict.ContainsKey((int)values[i]))
                            callPedDict[(int)values[i]].Add(i);
                        else
                            callPedDict.Add((int)values[i], new List<int>() { i });
                    }
                    int pedDetectorIndex = 0;
                    // Each distinct detector number gets the next free slot, in the order the
                    // dictionary enumerates them, along with a 16-entry mask of the signal group
                    // positions that call it. For example, [3,3,0,5] gives detector 3 positions 0
                    // and 1, and detector 5 position 3. A position of 16 or more throws.
                    foreach(var dictValue in callPedDict)
                    {
                        bool[] detectors = new bool[16];
                        foreach (int i in dictValue.Value)
                            detectors[i] = true;
                        rbcs.PedDetectors.CallPeds[pedDetectorIndex] = detectors;
                        rbcs.PedDetectors.DetectorNumber[pedDetectorIndex++] = dictValue.Key;
                    }
                    break;
                case "Amber":
                    values = getValuesFromStringArray(arrayValues);
                    for (int i = 0; i < values.Length; i++)
                        rbcs.Basic.Yellow[i] = values[i];
                    break;
                // Detector numbers are grouped into slots exactly as in PedDetectors.
                case "Detectors":
                    values = getValuesFromStringArray(arrayValues);
                    Dictionary<int, List<int>> callPhaseDict = new Dictionary<int, List<int>>();
                    for (int i = 0; i < values.Length; i++)
                    {
                        if (values[i] == 0) continue;
                        if (callPhaseDict.ContainsKey((int)values[i]))
                            callPhaseDict[(int)values[i]].Add(i);
                        else
                            callPhaseDict.Add((int)values[i], new List<int>() { i });
                    }
                    int detectorIndex = 0;
                    foreach (var dictValue in callPhaseDict)
                    {
                        bool[] detectors = new bool[16];
                        foreach (int i in dictValue.Value)
                            detectors[i] = true;
                        rbcs.Detectors.Call[detectorIndex] = detectors;
                        // Call and ExtendPhases receive the same bool[] instance, so a later
                        // change through either one shows in both.
                        rbcs.Detectors.ExtendPhases[detectorIndex] = detectors;
                        rbcs.Detectors.DetectorNumber[detectorIndex++] = dictValue.Key;
                    }
                    break;
                case "Walk":
                    values = getValuesFromStringArray(arrayValues);
                    for (int i = 0; i < values.Length; i++)
                    {
                        // Rounding half to even turns 4.5 into 4, 5.5 into 6 and 4.6 into 5. The
                        // rounded value is kept and any difference is logged.
                        rbcs.Basic.Walk[i] = Math.Round(values[i], MidpointRounding.ToEven);
                        if (rbcs.Basic.Walk[i] != values[i]) msg.WriteMessage(ErrorLevel.Warning, "Walk of SG:" + rbcs.Basic.SigGrNum[i] + " was rounded from " + values[i] + " to " + rbcs.Basic.Walk[i] + ".", "NemaFileConverter(" + currentFile + ")");
                    }


                    break;
                case "PedClear":
                    values = getValuesFromStringArray(arrayValues);
                    for (int i = 0; i < values.Length; i++)
                    {
                        rbcs.Basic.PedClr[i] = Math.Round(values[i], MidpointRounding.ToEven);
                        if (rbcs.Basic.PedClr[i] != values[i]) msg.WriteMessage(ErrorLevel.Warning, "PedClearance of SG:" + rbcs.Basic.SigGrNum[i] + " was rounded from " + values[i] + " to " + rbcs.Basic.PedClr[i] + ".", "NemaFileConverter(" + currentFile + ")");
                    }
                    break;
                // Red clearance is copied without rounding, like Amber.
                case "RedClear":
                    values = getValuesFromStringArray(arrayValues);
                    for (int i = 0; i < values.Length; i++)
                        rbcs.Basic.RedClr[i] = values[i];
                    break;
                case "ProtPerm":
                    break;
                // Expects a nested "[ring1][ring2]" or a single "[ring]". Within a ring, MAX_RING
                // marks a barrier, 999 marks a start-up signal group, and 0 in both rings ends the
                // data.
                case "Sequence":
                    // Derived from rbcs.Basic as it stands when this line is read, so its value
                    // depends on the signal group lines read before it.
                    double MAX_RING = rbcs.Basic.GetNumberofSGs() + 2;

                    String[] valueArrays = breakArrays(arrayValues);
                    if (valueArrays.Length == 2)
                    {
                        List<double> ring1 = new List<double>(getValuesFromStringArray(valueArrays[0]));
                        List<double> ring2 = new List<double>(getValuesFromStringArray(valueArrays[1]));
                        // If the rings differ in length, nothing of the sequence is written and
                        // the final barrier below is not set.
                        if (ring1.Count != ring2.Count)
                        {
                            msg.WriteMessage(ErrorLevel.Error, "Sequence not written, syntax error in sequence array", "NemaFileConverter(" + currentFile + ")");
                            return;
                        }

                        // Zeros are inserted before the earlier of the two first markers until
                        // both lists have their first marker at the same index. For example,
                        // [0,1,2,10] and [0,5,10,7] pad ring 2 to [0,5,0,10,7]. Only the first
                        // marker is aligned this way.
                        while (ring1.IndexOf(MAX_RING) != ring2.IndexOf(MAX_RING))
                        {
                            //Pad the arrays until the MAX_RING indexes are in the same spot
                            if (ring1.IndexOf(MAX_RING) < ring2.IndexOf(MAX_RING))
                                ring1.Insert(ring1.IndexOf(MAX_RING), 0);
                            if (ring2.IndexOf(MAX_RING) < ring1.IndexOf(MAX_RING))
                                ring2.Insert(ring2.IndexOf(MAX_RING), 0);
                        }
                        //Start at 1 to skip the blank space after MAX_RING Values
                        int shift1 = 1;
                        // Each shift counts the list slots of its ring that do not become a cell
                        // column: element 0, plus every barrier or 999 entry. A list element at
                        // index i therefore goes to column i - shift.
                        int shift2 = 1;
                        for (int i = 1; i < ring1.Count; i++)
                        {
                            // Trace with 8 signal groups, so MAX_RING is 10, ring 1
                            // [0,1,2,10,3,4,10,0] and ring 2 [0,5,6,10,7,8,10,0]. Columns 0 and 1
                            // get 1,2 and 5,6. At i=3, Barriers[1] is set. At i=6, Barriers[3] is
                            // set, and i=7 ends the loop.
                            if (ring1[i] == MAX_RING && ring2[i] == MAX_RING)
                            {
                                rbcs.Sequence.Barriers[i - shift1 - 1] = true;
                                shift1 += 1;
                                shift2 += 1;
                                continue;
                            }
                            // A zero in only one ring leaves that cell unset and still uses up a
                            // column.
                            if ((ring1[i] == 0 && ring2[i] == 0))
                            {
                                //There are no more values
                                break;
                            }
                            if (ring1[i] == 999 || ring2[i] == 999)
                            {
                                //StartUp Sequence Value, this is a special case in RBC
                                if (ring1[i] == 999 && ring2[i] == 999)
                                {
                                    // 999 flags the signal group just before it as a start-up
                                    // group, with the StartUp index being its number minus one.
                                    // The 999 slot itself takes no column in that ring.
                                    rbcs.Basic.StartUp[(int)ring1[i - 1] - 1] = true;
                                    shift1 += 1;
                                    rbcs.Basic.StartUp[(int)ring2[i - 1] - 1] = true;
                                    shift2 += 1;
                                }
                                else if (ring1[i] == 999)
                                {
                                    rbcs.Basic.StartUp[(int)ring1[i - 1] - 1] = true;
                                    shift1 += 1;
                                    if (ring2[i] > 0)
                                        rbcs.Sequence.Cell[1, i - shift2] = (int)ring2[i];
                                }
                                else if (ring2[i] == 999)
                                {
                                    rbcs.Basic.StartUp[(int)ring2[i - 1] - 1] = true;
                                    shift2 += 1;
                                    if (ring1[i] > 0)
                                        rbcs.Sequence.Cell[0, i - shift1] = (int)ring1[i];
                                }
                                continue;
                            }
                            if (ring1[i] > 0)
                                rbcs.Sequence.Cell[0, i - shift1] = (int)ring1[i];
                            if (ring2[i] > 0)
                                rbcs.Sequence.Cell[1, i - shift2] = (int)ring2[i];
                        }
                    }
                    else if (valueArrays.Length == 1)
                    {
                        //Likely NEMA STANDARD S or R. R is the only 1 ring NEMA standard sequence like this.
                        List<double> ring = new List<double>(getValuesFromStringArray(valueArrays[0]));
                        // With one ring, element i goes straight to column i and a marker at i
                        // sets Barriers[i-1]. No shift is kept, so marker and 999 entries still
                        // take up columns.
                        for (int i = 1; i < ring.Count; i++)
                        {
                            if (ring[i] == MAX_RING)
                                rbcs.Sequence.Barriers[i - 1] = true;
                            else if (ring[i] == 0)
                            {
                                //There are no more values
                                break;
                            }
                            else if (ring[i] == 999)
                                rbcs.Basic.StartUp[(int)ring[i - 1] - 1] = true;
                            else if (ring[i] > 0)
                                rbcs.Sequence.Cell[0, i] = (int)ring[i];
                        }
                    }
                    else
                    {
                        msg.WriteMessage(ErrorLevel.Error, "Sequence not written, syntax error in sequence array", "NemaFileConverter(" + currentFile + ")");
                        return;
                    }
                    // Every sequence that is written ends with a barrier after column 15. The
                    // error branches return before this line.
                    rbcs.Sequence.Barriers[15] = true;
                    break;
                // The outer index is the pattern and the inner index the signal group. Splits are
                // rounded half to even, and TransitionMin is the split minus 20 percent truncated.
                // Outside long mode, TransitionMax is the split plus that amount, capped at 255: a
                // split of 47 gives a max of 56 and a min of 38. TransitionMode is read as it
                // stands, so it only matters if OffsetSeekMode came earlier.
                case "Split":
                    String[] splitArrays = breakArrays(arrayValues);
                    for (int i = 0; i < splitArrays.Length; i++)
                    {
                        double[] splitValues = getValuesFromStringArray(splitArrays[i]);
                        for (int j = 0; j < splitValues.Length; j++)
                        {
                            if (GetPattern(i + 1) != null)
                            {
                                GetPattern(i + 1).Splits[j] = Math.Round(splitValues[j], MidpointRounding.ToEven);
                                if (GetPattern(i + 1).Splits[j] != splitValues[j]) msg.WriteMessage(ErrorLevel.Warning, "Splits of Pattern:" + (i + 1) + " in SG:" + rbcs.Basic.SigGrNum[j] + " was rounded from " + splitValues[j] + " to " + GetPattern(i + 1).Splits[j] + ".", "NemaFileConverter(" + currentFile + ")");
                                //20% max is a short mode transitional parameter only
                                if (rbcs.Globals.TransitionMode != TransitionMode.LongMode)
                                    GetPattern(i + 1).TransitionMax[j] = Math.Min(255, GetPattern(i + 1).Splits[j] + (int)((0.2) * (GetPattern(i + 1).Splits[j])));
                                GetPattern(i + 1).TransitionMin[j] = GetPattern(i + 1).Splits[j] - (int)((0.2) * (GetPattern(i + 1).Splits[j]));
                            }
                        }
                    }
                    break;
                // Permissive start and end times are copied per pattern without rounding.
                case "PermissiveStart":
                    String[] permStartArrays = breakArrays(arrayValues);
                    for (int i = 0; i < permStartArrays.Length; i++)
                    {
                        double[] permStartValues = getValuesFromStringArray(permStartArrays[i]);
                        for (int j = 0; j < permStartValues.Length; j++)
                            GetPattern(i + 1).PermStart[j] = permStartValues[j];
                    }
                    break;
                case "PermissiveEnd":
                    String[] permEndArrays = breakArrays(arrayValues);
                    for (int i = 0; i < permEndArrays.Length; i++)
                    {
                        double[] permEndValues = getValuesFromStringArray(permEndArrays[i]);
                        for (int j = 0; j < permEndValues.Length; j++)
                            GetPattern(i + 1).PermEnd[j] = permEndValues[j];
                    }
                    break;
                // A single positive force-off in any pattern sets forceOffsSet for the whole file.
                case "ForceOff":
                    String[] forceOffArrays = breakArrays(arrayValues);
                    for (int i = 0; i < forceOffArrays.Length; i++)
                    {
                        double[] forceOffValues = getValuesFromStringArray(forceOffArrays[i]);
                        for (int j = 0; j < forceOffValues.Length; j++)
                        {
                            GetPattern(i + 1).ForceOff[j] = forceOffValues[j];
                            if (forceOffValues[j] > 0) forceOffsSet = true;
                        }

                    }
                    break;
                // Only the first inner array is used, and it goes into Basic.MinGreen; the others
                // are ignored.
                case "MinGreen":
                    String[] minGreenArrays = breakArrays(arrayValues);
                    for (int i = 0; i < minGreenArrays.Length; i++)
                    {
                        double[] minGreenValues = getValuesFromStringArray(minGreenArrays[i]);
                        for (int j = 0; j < minGreenValues.Length; j++)
                        {
                            if (i == 0)
                            {
                                rbcs.Basic.MinGreen[j] = Math.Round(minGreenValues[j], MidpointRounding.ToEven);
                                if (rbcs.Basic.MinGreen[j] != minGreenValues[j]) msg.WriteMessage(ErrorLevel.Warning, "MinGreen of Basic in SG:" + rbcs.Basic.SigGrNum[j] + " was rounded from " + minGreenValues[j] + " to " + rbcs.Basic.MinGreen[j] + ".", "NemaFileConverter(" + currentFile + ")");
                            }
                        }
                    }
                    break;
                // Inner array 1 fills Basic.Max1, array 2 fills Advanced.Max2 and flags Max2 in
                // pattern 2, and array 3 does the same with Max3 in pattern 3. Further arrays
                // match no case.
                case "MaxGreen":
                    String[] maxGreenArrays = breakArrays(arrayValues);

                    for (int i = 0; i < maxGreenArrays.Length; i++)
                    {
                        double[] maxGreenValues = getValuesFromStringArray(maxGreenArrays[i]);
                        for (int j = 0; j < maxGreenValues.Length; j++)
                        {
                            switch (i + 1)
                            {
                                case 1:
                                    rbcs.Basic.Max1[j] = Math.Round(maxGreenValues[j], MidpointRounding.ToEven);
                                    if (rbcs.Basic.Max1[j] != maxGreenValues[j]) msg.WriteMessage(ErrorLevel.Warning, "Max1 of Basic in SG:" + rbcs.Basic.SigGrNum[j] + " was rounded from " + maxGreenValues[j] + " to " + rbcs.Basic.Max1[j] + ".", "NemaFileConverter(" + currentFile + ")");
                                    break;
                                case 2:
                                    rbcs.Advanced.Max2[j] = Math.Round(maxGreenValues[j], MidpointRounding.ToEven);
                                    if (rbcs.Advanced.Max2[j] != maxGreenValues[j]) msg.WriteMessage(ErrorLevel.Warning, "Max2 of Advanced in SG:" + rbcs.Basic.SigGrNum[j] + " was rounded from " + maxGreenValues[j] + " to " + rbcs.Advanced.Max2[j] + ".", "NemaFileConverter(" + currentFile + ")");
                                    GetPattern(i + 1).Max2[j] = true;
                                    break;
                                case 3:
                                    rbcs.Advanced.Max3[j] = Math.Round(maxGreenValues[j], MidpointRounding.ToEven);
                                    if (rbcs.Advanced.Max3[j] != maxGreenValues[j]) msg.WriteMessage(ErrorLevel.Warning, "Max3 of Advanced in SG:" + rbcs.Basic.SigGrNum[j] + " was rounded from " + maxGreenValues[j] + " to " + rbcs.Advanced.Max3[j] + ".", "NemaFileConverter(" + currentFile + ")");
                                    GetPattern(i + 1).Max3[j] = true;
                                    break;
                            }
                        }
                        // Patterns 1 to 3 get max mode Max1, Max2 and Max3 in turn. A later
                        // MaxInhibit line can override this.
                        if (i == 0) GetPattern(i + 1).Globals.MaxGreenMode = MaxGreenMode.Max1;
                        if (i == 1) GetPattern(i + 1).Globals.MaxGreenMode = MaxGreenMode.Max2;
                        if (i == 2) GetPattern(i + 1).Globals.MaxGreenMode = MaxGreenMode.Max3;
                    }
                    break;
                // Only the first inner array is used; vehicle extension is stored unrounded.
                case "Pass":
                    String[] passArrays = breakArrays(arrayValues);
                    for (int i = 0; i < passArrays.Length; i++)
                    {
                        double[] passValues = getValuesFromStringArray(passArrays[i]);
                        for (int j = 0; j < passValues.Length; j++)
                        {
                            if (i == 0)
                            {
                                rbcs.Basic.VehExt[j] = passValues[j];
                            }

                        }
                    }
                    break;
                // MinRecall set here decides how a later MaxRecall line is stored, so VehRecall
                // has to come before MaxRecall to have that effect.
                case "VehRecall":
                    String[] vehArrays = breakArrays(arrayValues);
                    for (int i = 0; i < vehArrays.Length; i++)
                    {
                        double[] vehValues = getValuesFromStringArray(vehArrays[i]);
                        for (int j = 0; j < vehValues.Length; j++)
                            GetPattern(i + 1).MinRecall[j] = (vehValues[j] > 0);
                    }
                    break;
                // Only the first inner array is read; with no bracket group at all the line is
                // ignored.
                case "RedLock":
                    String[] redLockArrays = breakArrays(arrayValues);
                    if (redLockArrays.Length == 0) return;
                    double[] redLockValues = getValuesFromStringArray(redLockArrays[0]);
                    for (int i = 0; i < redLockValues.Length; i++)
                        rbcs.Advanced.RedLock[i] = (redLockValues[i] > 0);
                    break;
                case "YellowLock":

                    String[] yelLockArrays = breakArrays(arrayValues);
                    if (yelLockArrays.Length == 0) return;
                    double[] yelLockValues = getValuesFromStringArray(yelLockArrays[0]);
                    for (int i = 0; i < yelLockValues.Length; i++)
                        rbcs.Advanced.YelLock[i] = (yelLockValues[i] > 0);
                    break;
                case "CoordPhase":
                    String[] coordPhaseArrays = breakArrays(arrayValues);
                    for (int i = 0; i < coordPhaseArrays.Length; i++)
                    {
                        double[] coordPhaseValues = getValuesFromStringArray(coordPhaseArrays[i]);
                        for (int j = 0; j < coordPhaseValues.Length; j++)
                            GetPattern(i + 1).Coordinated[j] = coordPhaseValues[j] > 0;
                    }
                    break;
                // A signal group is omitted only where the pattern value is 0 and PedPhase, from
                // PedSignalGroups, marks it as having a pedestrian phase.
                case "PedPhase":
                    String[] pedPhaseArrays = breakArrays(arrayValues);
                    for (int i = 0; i < pedPhaseArrays.Length; i++)
                    {
                        double[] pedPhaseValues = getValuesFromStringArray(pedPhaseArrays[i]);
                        for (int j = 0; j < pedPhaseValues.Length; j++)
                            GetPattern(i + 1).PedOmit[j] = (pedPhaseValues[j] == 0) && (rbcs.Basic.PedPhase[j] > 0);
                    }
                    break;
                case "PedRecall":
                    String[] pedRecallArrays = breakArrays(arrayValues);
                    for (int i = 0; i < pedRecallArrays.Length; i++)
                    {
                        double[] pedRecallValues = getValuesFromStringArray(pedRecallArrays[i]);
                        for (int j = 0; j < pedRecallValues.Length; j++)
                            GetPattern(i + 1).PedRecall[j] = pedRecallValues[j] > 0;
                    }
                    break;
                case "DblEntry":
                    String[] dEntArrays = breakArrays(arrayValues);
                    if (dEntArrays.Length == 0) return;
                    double[] dEntValues = getValuesFromStringArray(dEntArrays[0]);
                    for (int i = 0; i < dEntValues.Length; i++)
                        rbcs.Basic.DualEntry[i] = dEntValues[i] > 0;
                    break;
                // Every inner array writes the same Advanced.RedRevert, so the values of the last
                // array remain.
                case "RedRevert":
                    String[] redRevArrays = breakArrays(arrayValues);
                    for (int i = 0; i < redRevArrays.Length; i++)
                    {
                        double[] vals = getValuesFromStringArray(redRevArrays[i]);
                        for (int j = 0; j < vals.Length; j++)
                        {
                            rbcs.Advanced.RedRevert[j] = Math.Round(vals[j], MidpointRounding.ToEven);
                            if (rbcs.Advanced.RedRevert[j] != vals[j]) msg.WriteMessage(ErrorLevel.Warning, "RedRevert of Advanced in SG:" + rbcs.Basic.SigGrNum[j] + " was rounded from " + vals[j] + " to " + rbcs.Advanced.RedRevert[j] + ".", "NemaFileConverter(" + currentFile + ")");
                        }
                    }
                    break;
                case "MaxGreenTwo":
                    //Not Used in NEMA.
                    break;
                case "MaxRecall":
                    String[] maxRecallArrays = breakArrays(arrayValues);
                    for (int i = 0; i < maxRecallArrays.Length; i++)
                    {
                        double[] maxRecallValues = getValuesFromStringArray(maxRecallArrays[i]);
                        for (int j = 0; j < maxRecallValues.Length; j++)
                        {
                            // MinRecall is read as left by the VehRecall line for the same
                            // pattern.
                            if (maxRecallValues[j] > 0)
                            {
                                //RBC uses two variables for Maximum Recall. We have to translate one to the other.
                                if (GetPattern(i + 1).MinRecall[j]) GetPattern(i + 1).MaxRecall[j] = true;
                                else GetPattern(i + 1).NSEMaxRecall[j] = true;
                            }
                            else
                            {
                                //Again, two variables, need to turn both off
                                GetPattern(i + 1).MaxRecall[j] = false;
                                GetPattern(i + 1).NSEMaxRecall[j] = false;
                            }
                        }
                    }
                    break;
                case "LeadPhase":
                    String[] leadPhaseArrays = breakArrays(arrayValues);
                    for (int i = 0; i < leadPhaseArrays.Length; i++)
                    {
                        double[] leadPhaseValues = getValuesFromStringArray(leadPhaseArrays[i]);
                        for (int j = 0; j < leadPhaseValues.Length; j++)
                            GetPattern(i + 1).Lead[j] = leadPhaseValues[j] > 0;
                    }
                    break;
                case "CNA":
                    String[] cnaArrays = breakArrays(arrayValues);
                    for (int i = 0; i < cnaArrays.Length; i++)
                    {
                        double[] cnaValues = getValuesFromStringArray(cnaArrays[i]);
                        for (int j = 0; j < cnaValues.Length; j++)
                            GetPattern(i + 1).CNA[j] = cnaValues[j] > 0;
                    }
                    break;
                // Each inner array describes one overlap. Element 0 is not a phase, and the
                // remaining positive entries are 1-based signal group numbers. Arrays without a
                // positive entry are dropped, so later overlaps move up a slot. The list is then
                // padded to 16.
                case "Overlaps":
                case "NegativeOverlaps":
                    try
                    {
                        String[] overlapArrays = breakArrays(arrayValues);
                        List<bool[]> tempOverlaps = new List<bool[]>();

                        if (simpleNema)
                        {
                            //Set our Yellow Clearance SG numbers to default
                            for (int i = 0; i < 8; i++) rbcs.Overlap.OverlapNumbers[i] = i + 9;
                            //Compile a list of overlap phase inclusions to be written
                            for (int i = 0; i < overlapArrays.Length; i++)
                            {
                                double[] overlapValues = getValuesFromStringArray(overlapArrays[i]);
                                //Create new phase list
                                bool[] ovPhases = new bool[16];
                                //Go through the phases that we know are included in this overlap
                                bool isFilled = false;
                                for (int j = 0; j < overlapValues.Length - 1; j++)
                                {
                                    if (overlapValues[j + 1] > 0)
                                    {
                                        ovPhases[(int)overlapValues[j + 1] - 1] = true;
                                        isFilled = true;
                                    }
                                }
                                if (isFilled) tempOverlaps.Add(ovPhases);
                            }
                        }
                        else
                        {
                            // Element 0 of each kept array becomes the overlap number of its slot,
                            // in the same order as tempOverlaps.
                            List<int> overlapSGNumber = new List<int>();
                            bool[] overlapIsset = new bool[overlapArrays.Length];
                            //Compile a list of overlap phase inclusions to be written
                            for (int i = 0; i < overlapArrays.Length; i++)
                            {
                                //Get the values of that Parent Overlap Array Element
                                double[] overlapValues = getValuesFromStringArray(overlapArrays[i]);
                                //Create new phase list
                                bool[] ovPhases = new bool[16];
                                //Go through the phases that we know are included in this overlap
                                bool isFilled = false;
                                for (int j = 0; j < overlapValues.Length - 1; j++)
                                {
                                    if (overlapValues[j + 1] > 0) //Starting value ignored, refers to display column
                                    {
                                        ovPhases[(int)overlapValues[j + 1] - 1] = true; //+1 off, SG are 1-16 indexed
                                        overlapIsset[i] = true;
                                        isFilled = true;
                                    }
                                }
                                if (isFilled)
                                {
                                    if (overlapValues.Length > 0) overlapSGNumber.Add((int)overlapValues[0]);
                                    tempOverlaps.Add(ovPhases);
                                }
                            }
                            if (overlapSGNumber.Count > overlapIsset.Length)
                                msg.WriteMessage(ErrorLevel.Error, "Error Converting Overlaps", "NemaFileConverter::convertArray(" + currentFile + ")");
                            for (int i = 0; i < overlapSGNumber.Count; i++)
                                rbcs.Overlap.OverlapNumbers[i] = overlapSGNumber[i];
                        }
                        // Both target lists always end up with at least 16 masks of 16 entries.
                        while (tempOverlaps.Count < 16)
                            tempOverlaps.Add(new bool[16]);

                        // ParentPhase or NegativeVehicle is replaced only here, after all parsing,
                        // so a line that throws leaves the earlier value in place.
                        switch (arrayName)
                        {
                            case "NegativeOverlaps":
                                rbcs.Overlap.NegativeVehicle = tempOverlaps;
                                break;
                            case "Overlaps":
                                rbcs.Overlap.ParentPhase = tempOverlaps;
                                break;
                        }
                    }
                    catch (Exception)
                    {
                    }
                    break;
                // Entries after element 0 are signal group numbers, turned into positions through
                // getIndex, so an unknown number marks position 0. Unlike Overlaps, every inner
                // array is kept even when it has no entry.
                case "ParentNegativeGreenTime":
                    String[] parentNegArrays = breakArrays(arrayValues);
                    List<bool[]> tempDelayEnable = new List<bool[]>();
                    for (int i = 0; i < parentNegArrays.Length; i++)
                    {
                        double[] delayValues = getValuesFromStringArray(parentNegArrays[i]);
                        //Create new phase list
                        bool[] delayPhases = new bool[16];
                        for (int j = 0; j < delayValues.Length - 1; j++)
                        {
                            if (delayValues[j + 1] > 0)
                                delayPhases[getIndex((int)delayValues[j + 1], rbcs.Basic.SigGrNum)] = true;
                        }
                        tempDelayEnable.Add(delayPhases);
                    }
                    while (tempDelayEnable.Count < 16)
                        tempDelayEnable.Add(new bool[16]);
                    rbcs.Overlap.DelayEnable = tempDelayEnable;
                    break;
                case "OverlapAmber":
                    values = getValuesFromStringArray(arrayValues);
                    for (int i = 0; i < values.Length; i++)
                        rbcs.Overlap.YellowClr[i] = values[i];
                    break;
                case "OverlapAmberDelay":
                    values = getValuesFromStringArray(arrayValues);
                    for (int i = 0; i < values.Length; i++)
                    {
                        rbcs.Overlap.TrailGreen[i] = values[i];
                        // TrailEnable receives the same mask instance as ParentPhase, so it
                        // reflects the Overlaps line read before this one.
                        if (values[i] > 0) rbcs.Overlap.TrailEnable[i] = rbcs.Overlap.ParentPhase[i];
                    }
                    break;
                case "OverlapInhibit":
                    // Clearing first means only the last OverlapInhibit line counts.
                    ovlInhibits.Clear();
                    values = getValuesFromStringArray(arrayValues);
                    for (int i = 0; i < values.Length; i++)
                        if (values[i] == 0) ovlInhibits.Add(i);
                    break;
                // Pattern i+1 gets the rounded length as a string, so 120.5 becomes "120". The
                // en-US culture set in convertFile fixes the number format.
                case "CycleLength":
                    values = getValuesFromStringArray(arrayValues);
                    //Global values are set once, but define all patterns
                    for (int i = 0; i < values.Length; i++)
                    {
                        double val = Math.Round(values[i], MidpointRounding.ToEven);
                        if (val != values[i]) msg.WriteMessage(ErrorLevel.Warning, "Cycle Length of Pattern:" + (i + 1) + " was rounded from " + values[i] + " to " + val + ".", "NemaFileConverter(" + currentFile + ")");
                        GetPattern(i + 1).Globals.CycleLength = "" + val;
                    }
                    break;
                case "Offset":
                    values = getValuesFromStringArray(arrayValues);
                    for (int i = 0; i < values.Length; i++)
                    {
                        double val = Math.Round(values[i], MidpointRounding.ToEven);
                        if (val != values[i]) msg.WriteMessage(ErrorLevel.Warning, "Offset of Pattern:" + (i + 1) + " was rounded from " + values[i] + " to " + val + ".", "NemaFileConverter(" + currentFile + ")");
                        GetPattern(i + 1).Globals.Offset = "" + val;
                    }
                    break;
                case "OffsetSeekMode":
                    // Only the first value is read: 0 selects Best and 1 selects LongMode, and any
                    // other value leaves the mode unchanged.
                    values = getValuesFromStringArray(arrayValues);
                    if (values.Length == 0) return;
                    if (values[0] == 0) rbcs.Globals.TransitionMode = TransitionMode.Best;
                    if (values[0] == 1) rbcs.Globals.TransitionMode = TransitionMode.LongMode;

                    break;
                // Column i of the schedule gets pattern i+1 and a start time one past the previous
                // end. Values [600,1200,0] give starts 0, 601 and 1201, with the last column
                // written even though its value is not larger.
                case "PlanTimeEnd":
                    values = getValuesFromStringArray(arrayValues);
                    //Only run if this is the first non-zero value.
                    double planTimeEnd = 0;
                    for (int i = 0; i < values.Length; i++)
                    {
                        if (values[i] > planTimeEnd)
                        {
                            rbcs.PatternSchedule.Schedule[0, i] = i + 1;
                            rbcs.PatternSchedule.Schedule[1, i] = (int)planTimeEnd;
                            // The next start is the rounded end plus one; the warning reports that
                            // start minus one as the rounded end.
                            planTimeEnd = Math.Round(values[i] + 1, MidpointRounding.ToEven);
                            if (planTimeEnd != values[i] + 1) msg.WriteMessage(ErrorLevel.Warning, "PlanTimeEnd for Schedule:" + (i + 1) + " was rounded from " + values[i] + " to " + (planTimeEnd - 1) + ".", "NemaFileConverter(" + currentFile + ")");
                        }
                        else if (i == values.Length - 1)
                        {
                            //last value entered.
                            rbcs.PatternSchedule.Schedule[0, i] = i + 1;
                            rbcs.PatternSchedule.Schedule[1, i] = (int)planTimeEnd;
                        }
                    }
                    break;
                // Outside long mode the line is ignored and maxDwell stays empty, so the
                // Coordinated case later skips its recalculation.
                case "MaxDwell":
                    values = getValuesFromStringArray(arrayValues);
                    //Only defining transitional values for long mode, max dwell otherwise.
                    if (rbcs.Globals.TransitionMode != TransitionMode.LongMode) return;
                    maxDwell = values;
                    for (int i = 0; i < values.Length; i++)
                    {
                        //Transition Max is in long mode under NSP, while split + max dwell in long mode under RBC
                        for (int j = 0; j < GetPattern(i + 1).TransitionMax.Length;j++)
                            GetPattern(i + 1).TransitionMax[j] = Math.Min(255, GetPattern(i + 1).Splits[j] + values[i]);
                    }
                    break;
                case "PedPermissive":
                    values = getValuesFromStringArray(arrayValues);
                    // Every pattern that has an entry is set to Partial, whatever its value.
                    for (int i = 0; i < values.Length; i++)
                    {
                        GetPattern(i + 1).Globals.PedPermMode = PedPermissiveMode.Partial;
                    }
                    break;
                // Pattern i+1 is read; a positive value keeps it coordinated and 0 makes it run
                // without transition room.
                case "Coordinated":
                    double[] coordValues = getValuesFromStringArray(arrayValues);
                    //TransitionMax and Splits are essentially the same value from conversion, so min and max are the same
                    for (int i = 0; i < coordValues.Length; i++)
                    {
                        // This assigns the Splits array instance itself, so TransitionMin and
                        // Splits share their values from here on.
                        GetPattern(i + 1).TransitionMin = GetPattern(i + 1).Splits;
                        if (coordValues[i] > 0)
                        {
                            //Recalculate the max based on the new min (split + max dwell in long mode, see MaxDwell)
                            for (int j = 0; j < GetPattern(i + 1).TransitionMax.Length && i < maxDwell.Length; j++)
                                GetPattern(i + 1).TransitionMax[j] = Math.Min(255, GetPattern(i + 1).Splits[j] + maxDwell[i]);
                        }
                        else
                        {
                            GetPattern(i + 1).TransitionMax = GetPattern(i + 1).Splits;
                            // TransitionMax also shares the Splits instance here. The pattern
                            // number of schedule column i, which PlanTimeEnd set, becomes 0.
                            rbcs.PatternSchedule.Schedule[0, i] = 0;
                        }
                    }
                    break;
                case "MaxInhibit":
                    values = getValuesFromStringArray(arrayValues);
                    for (int i = 0; i < values.Length; i++)
                    {
                        // A positive entry switches the pattern to MaxInhibit and overrides the
                        // mode set by MaxGreen.
                        if (values[i] > 0)
                            GetPattern(i + 1).Globals.MaxGreenMode = MaxGreenMode.MaxInhibit;
                        //Set the inhibit bit in each pattern that has a value for it.
                    }
                    break;
                // A positive value adjusts the pattern's offset from the lead time of the two
                // rings. A zero value either derives explicit force-offs or turns the pattern into
                // free running. The case reads Sequence, Splits, Lead, Coordinated, Offset and
                // CycleLength, so those lines have to come first.
                case "AutoCalc":
                    values = getValuesFromStringArray(arrayValues);
                    //Most AutoCalc look to be 1/0, 1 for doing the lead/lag navigation, 0 for not. Zero Also defines the pattern for the Offset

                    bool[] barriers = rbcs.Sequence.Barriers;
                    // The offset reference becomes LeadGreen for every AutoCalc line, whatever its
                    // values.
                    rbcs.Globals.OffsetReference = Reference.LeadGreen;
                    for (int i = 0; i < values.Length; i++)
                    {
                        if (values[i] > 0)
                        {
                            //return a ring1[lead[],lag[]], ring2[lead[],lag[]]. From here the ring width will determine the offset.
                            bool[] lead = GetPattern(i + 1).Lead;
                            List<List<int>> ring1 = GetPattern(i + 1).parseSeq(0, barriers, lead, rbcs.Sequence);
                            List<List<int>> ring2 = GetPattern(i + 1).parseSeq(1, barriers, lead, rbcs.Sequence);
                            int leadTime = 0;
                            int lagTime = 0;
                            int refRing1Group = -1;
                            int refRing2Group = -1;
                            int ring1Leads = 0;
                            int ring2Leads = 0;
                            // Walks ring 1 group by group and adds the splits of the signal groups
                            // before the first coordinated one. ring1Leads counts every group
                            // visited, including the coordinated one, and refRing1Group keeps its
                            // group index, or -1 if none is found.
                            for (int j = 0; j < ring1.Count; j++)
                            {
                                List<int> group = ring1[j];
                                for (int k = 0; k < group.Count; k++)
                                {
                                    ring1Leads++;
                                    if (GetPattern(i + 1).Coordinated[group[k] - 1]) //we found our leading ring 1 coordinated group
                                    {
                                        refRing1Group = j;
                                        break;
                                    }
                                    leadTime += (int)GetPattern(i + 1).Splits[group[k] - 1];
                                }
                                if (refRing1Group > -1) break;
                            }

                            //Repeat for Lag
                            for (int j = 0; j < ring2.Count; j++)
                            {
                                List<int> group = ring2[j];
                                for (int k = 0; k < group.Count; k++)
                                {
                                    ring2Leads++;
                                    if (GetPattern(i + 1).Coordinated[group[k] - 1]) //we found our leading ring 2 coordinated group
                                    {
                                        refRing2Group = j;
                                        break;
                                    }
                                    lagTime += (int)GetPattern(i + 1).Splits[group[k] - 1];
                                }
                                if (refRing2Group > -1) break;
                            }
                            // The groups differ when the coordinated groups sit in different
                            // positions or one ring has none. The error is skipped only if exactly
                            // one ring visited no signal group at all.
                            if (refRing1Group != refRing2Group)
                            {
                                if (!(ring1Leads == 0 && ring2Leads > 0 || ring2Leads == 0 && ring1Leads > 0))
                                    msg.WriteMessage(ErrorLevel.Error, "Incompatible coordination was detected, Pattern " + (i + 1) + " will not run as coordinated until this is corrected.", "NemaFileConverter::ConvertArray(" + currentFile + ")");
                                //We either have an error or no Coordinated Value.
                                continue;
                            }
                            // For example, ring 1 splits of 20 and 15 before its coordinated phase
                            // against 25 in ring 2 move an offset of 100 to 90. int.Parse needs
                            // Offset to hold a whole-number string, as the Offset case writes it.
                            if (leadTime > lagTime) GetPattern(i + 1).Globals.Offset = "" + (int.Parse(GetPattern(i + 1).Globals.Offset) - (leadTime - lagTime));
                            if (leadTime == lagTime) continue; //Will themselves always be correct RBC checks for this too.
                        }
                        else
                        {
                            //for now we will assume if this is autocalc =0 and we have forceoffs, this is a free running ring.
                            if (forceOffsSet)
                            {
                                GetPattern(i + 1).Globals.ExplicitForceOffs = forceOffMode.On;
                                GetPattern(i + 1).Globals.ExplicitPermissives = forceOffMode.On;
                                List<List<List<int>>> parsed = new List<List<List<int>>>();
                                parsed.Add(GetPattern(i + 1).parseSeq(0, rbcs.Sequence.Barriers, GetPattern(i + 1).Lead, rbcs.Sequence));
                                parsed.Add(GetPattern(i + 1).parseSeq(1, rbcs.Sequence.Barriers, GetPattern(i + 1).Lead, rbcs.Sequence));
                                try
                                {
                                    GetPattern(i + 1).setForceOffSplits(parsed, rbcs);


                                    //Now that the splits have been fixed. We'll go through and figure out what the offset would have been if we'd used it.
                                    List<int> coordinated = new List<int>();
                                    // int.Parse sits inside the try, so a non-integer offset is
                                    // logged as a force-off error and the pattern is left as it
                                    // is.
                                    double offset = int.Parse(GetPattern(i + 1).Globals.Offset);
                                    for (int o = 0; o < 16; o++)
                                    {
                                        if (GetPattern(i + 1).Coordinated[o]) coordinated.Add(o);
                                    }
                                    bool passedSync = false;
                                    // Scans columns from left to right and stops at the first
                                    // column where ring 1 holds a coordinated signal group. Before
                                    // that, every column where ring 2 holds a coordinated group
                                    // subtracts the ring 1 split of the same column.
                                    for (int j = 0; j < 16; j++)
                                    {
                                        if (coordinated.Contains(rbcs.Sequence.Cell[0, j] - 1))
                                            break;
                                        else if (coordinated.Contains(rbcs.Sequence.Cell[1, j] - 1))
                                        {
                                            if (rbcs.Sequence.Cell[0, j] > 0) offset -= GetPattern(i + 1).Splits[rbcs.Sequence.Cell[0, j] - 1];
                                        }
                                        else if (passedSync)
                                        {
                                            if (rbcs.Sequence.Cell[0, j] > 0) offset -= GetPattern(i + 1).Splits[rbcs.Sequence.Cell[0, j] - 1];
                                        }
                                    }
                                    // Rounding away from zero sends 12.5 to 13 and -12.5 to -13.
                                    GetPattern(i + 1).Globals.Offset = "" + (int)Math.Round(offset, MidpointRounding.AwayFromZero);
                                }
                                catch (Exception e)
                                {
                                    msg.WriteMessage(ErrorLevel.Error, "Error Setting Force Offs: " + e.Message, "VarsPattern: SetForceOffSplits");
                                }

                                continue;
                            }
                            else
                            {
                                //Free running reference at zero
                                if (GetPattern(i + 1).Globals.CycleLength != "0") msg.WriteMessage(ErrorLevel.Warning, "No force offs are defined and auto calc is unchecked.\r\n  These conditions apply only when the controller is free-running, but there is a Cycle length of " + GetPattern(i + 1).Globals.CycleLength + " so it has been set to 0 in RBC.", "Converter: SetAutoCalc");

                                // Without force-offs the pattern becomes free running with a cycle
                                // length of "0", and a warning is logged first only if it had a
                                // different length.
                                GetPattern(i + 1).Globals.CycleLength = "0";
                                continue;
                            }
                        }
                    }
                    break;
                // These names are recognised and skipped with no warning, whatever their values.
                case "CycleReference":
                    break;
                case "Orient":
                    break;
                case "DRRAdvance":
                    break;
                case "DRRFullDistant":
                    //Not Implemented
                    break;
                case "RRAdvanceDelay":
                    break;
                case "DRRFull":
                    break;
                case "RRFullDelay":
                    break;
                case "DRRCheckout":
                    break;
                case "RRClearance":
                    break;
                case "RRLimitedServe1":
                    break;
                case "RRPedLimitedServe1":
                    //Not used
                    break;
                case "Bus_CheckIn":
                    break;
                case "Bus_CheckOut":
                    break;
                case "Bus_Phase":
                    break;
                case "Bus_TravelTime":
                    break;
                case "RRReturnPhase":
                    break;
                //LMD Group functions
                case "LMD_GroupMax":
                    //Not Implemented
                    break;
                case "LMD_GroupWalk":
                    //Not Implemented
                    break;
                case "LMD_TP":
                    //Not Implemented
                    break;
                // Unknown names raise one warning for each positive value; zeros pass silently.
                default:
                    values = getValuesFromStringArray(arrayValues);
                    for (int i = 0; i < values.Length; i++)
                    {
                        if (values[i] > 0) msg.WriteMessage(ErrorLevel.Warning, arrayName + " Contains values greater than 0", "NemaFileConverter::ConvertArray()");
                    }
                    return;
            }
        }

        /// <summary>
        /// Sets up preempts 0 and 1 from inputs 0 and 1 with zero-phase walk and green entries.
        /// rrcParsed makes repeated calls within one file do nothing.
        /// </summary>
        private void parseRailroadClearance()
        {
            if (rrcParsed) return;
            //Set up the RRC input
            rbcs.Preempt.Enabled[0] = 0;
            rbcs.Preempt.Enabled[1] = 0;
            rbcs.Preempt.PreemptInputs[0][0] = true;
            rbcs.Preempt.PreemptInputs[1][1] = true;
            rbcs.Preempt.ChangePhaseNext[0] = 0;
            rbcs.Preempt.ChangePhaseNext[1] = 0;
            rbcs.PreemptInput.DetectorType[0] = 1;
            rbcs.PreemptInput.DetectorType[1] = 1;
            rbcs.PreemptInput.LockedCall[0] = 0;
            rbcs.PreemptInput.LockedCall[1] = 0;
            //Add all the signal groups and overlaps as minimum walk/clear zero phases
            for (int i = 0; i < rbcs.Basic.PedPhase.Length; i++)
            {
                // A signal group position with a pedestrian phase gets zero-phase walk in both
                // preempts.
                if (rbcs.Basic.PedPhase[i] != 0)
                {
                    rbcs.Preempt.ZeroPhaseWalk[0][i] = true;
                    rbcs.Preempt.ZeroPhaseWalk[1][i] = true;
                }
            }
            for (int i = 0; i < rbcs.Basic.SigGrNum.Length; i++)
            {
                // Every position with a signal group number gets zero-phase green in both
                // preempts.
                if (rbcs.Basic.SigGrNum[i] != 0)
                {
                    rbcs.Preempt.ZeroPhaseGreen[0][i] = true;
                    rbcs.Preempt.ZeroPhaseGreen[1][i] = true;
                }
            }
            for (int i = 0; i < rbcs.Overlap.OverlapNumbers.Length; i++)
            {
                // Overlap slot i marks ZeroPhaseWalk at index i, the same index space the signal
                // group loops above use.
                if (rbcs.Overlap.OverlapNumbers[i] != 0)
                {
                    //Overlaps are Flash dont rest, so preempt will result in immediate change
                    rbcs.Preempt.ZeroPhaseWalk[0][i] = true;
                    rbcs.Preempt.ZeroPhaseWalk[1][i] = true;
                }
            }
            rrcParsed = true;
        }

        /// <summary>
        /// Fills transit priority slot index so that the bus is served in the signal group at
        /// position sgIdx. All other active groups are omitted, and the extend limit is derived
        /// from Pattern1's cycle length.
        /// </summary>
        private void BusPhaseSet(int index, int sgIdx)
        {
            List<int> activeSGs = new List<int>();
            // A position counts as active when its signal group number is positive.
            for (int sg = 0; sg < rbcs.Basic.SigGrNum.Length; sg++)
                if (rbcs.Basic.SigGrNum[sg] > 0) activeSGs.Add(sg);

            rbcs.TransitPriority.CallMode[index] = 1;
            rbcs.TransitPriority.ReserviceAll[index] = rbcs.Pattern1.Globals.cyLen;

            //Omit vehicles in phases that we don't need to serve
            foreach (int omitSG in activeSGs)
            {
                if (omitSG != sgIdx)
                {
                    rbcs.CoordinationPriority.VehiclePhaseOmits[index][omitSG] = true;
                    rbcs.FreeRunPriority.VehiclePhaseOmits[index][omitSG] = true;
                    // Pedestrian omits are written only when the served group has a pedestrian
                    // phase, and then for every other active group.
                    if (rbcs.Basic.PedPhase[sgIdx] > 0)
                    {
                        rbcs.CoordinationPriority.PedPhaseOmits[index][omitSG] = true;
                        rbcs.FreeRunPriority.PedPhaseOmits[index][omitSG] = true;
                    }
                }
            }
            rbcs.CoordinationPriority.PriorityMode[index] = 1; //Bus
            rbcs.FreeRunPriority.PriorityMode[index] = 1; //Bus
            //Extend Limit will equal Cycle Length - Min Green + Yellow + Red
            List<double> crossTimes = new List<double>();
            // crossTime is not reset at a barrier, so each ring's entry ends as its running total
            // at its last barrier. The entries of all rings are then added: with 40 and 38 and a
            // cycle length of 100, the extend limit is 22.
            for (int i = 0; i < rbcs.Sequence.MaxNumRings; i++)
            {
                double crossTime = 0;
                for (int j = 0; j < rbcs.Sequence.MaxSequenceWidth; j++)
                {
                    int sgIndex = rbcs.Sequence.Cell[i, j] - 1;
                    if (sgIndex >= 0) crossTime += rbcs.Basic.MinGreen[sgIndex] + rbcs.Basic.Yellow[sgIndex] + rbcs.Basic.RedClr[sgIndex];
                    if (rbcs.Sequence.Barriers[j] == true)
                    {
                        //Barrier was hit, convert crosstime to...
                        if (crossTimes.Count < (i + 1)) crossTimes.Add(crossTime);
                        else crossTimes[i] = Math.Max(crossTimes[i], crossTime);
                    }
                }
            }
            double maxCrossTime = 0;
            foreach (double crossTime in crossTimes)
                maxCrossTime += crossTime;
            rbcs.CoordinationPriority.ExtendLimit[index] = rbcs.Pattern1.Globals.cyLen - (int)(Math.Round(maxCrossTime, MidpointRounding.ToEven));
            rbcs.FreeRunPriority.ExtendLimit[index] = rbcs.Pattern1.Globals.cyLen - (int)(Math.Round(maxCrossTime, MidpointRounding.ToEven));

            rbcs.TransitDetectors.CheckoutMode[index] = 0; //Any Mode, not DRR
            rbcs.TransitDetectors.DetectorType[index] = 1; //Reservice Call

        }
        /// <summary>
        /// Strips ';' and then '[' ']' from both ends only, splits on commas and parses each item,
        /// with failures becoming 0. "[3,4.5,x];" gives 3, 4.5 and 0, and an empty string gives a
        /// single 0. An item next to an inner bracket, such as "2]", also parses as 0.
        /// </summary>
        private double[] getValuesFromStringArray(String values)
        {
            List<double> returnValues = new List<double>();
            try
            {
                values = values.Trim(new char[] { ';' });
                values = values.Trim(new char[] { '[', ']' });
                string[] arrValues = values.Split(new char[] { ',' });
                
                foreach (String s in arrValues)
                {
                    double next = 0;
                    double.TryParse(s, out next);
                    returnValues.Add(next);
                }

            }
            catch
            {
                // Reached when parsing throws, for example on a null string; the values gathered
                // so far are returned.
                msg.WriteMessage(ErrorLevel.Error, "Could not convert " + currentName + " from " + currentFile, "NemaFileConverter::getValuesFromStringArray()");
            }
            return returnValues.ToArray();
        }

        /// <summary>
        /// Linear search for key; a miss returns 0, the same result as a match at the first
        /// position.
        /// </summary>
        private int getIndex(int key, int[] arr)
        {
            for (int i = 0; i < arr.Length; i++)
            {
                if (arr[i] == key) return i;
            }
            return 0;
        }

        /// <summary>
        /// Each match is one innermost bracket group of unsigned numbers, so "[[1,2],[3.5,4]]"
        /// gives "[1,2]" and "[3.5,4]", and a flat "[1,2]" gives one element. A group holding a
        /// sign, space or letter does not match and is left out, so the groups after it move up one
        /// place.
        /// </summary>
        public static String[] breakArrays(String value)
        {
            //Used to break a string array down into an array of Strings delimited by the square brackets.
            List<String> returnValues = new List<string>();
            Regex regex = new Regex(@"(\[([0-9]+(\.[0-9]+)*,*)*\])"); //Used delimiter to match matching square brackets
            foreach (Match match in regex.Matches(value)) returnValues.Add(match.Value);
            return returnValues.ToArray();
        }

        /// <summary>
        /// Maps pattern numbers 1 to 3 to the fixed pattern fields. Any other number, including a
        /// fourth inner array, returns Pattern1, so such data is written into pattern 1.
        /// </summary>
        private VarsPattern GetPattern(int patternNum)
        {
            switch (patternNum)
            {
                case 1:
                    return rbcs.Pattern1;
                case 2:
                    return rbcs.Pattern2;
                case 3:
                    return rbcs.Pattern3;
                default:
                    return rbcs.Pattern1;
            }
        }
    }
}
