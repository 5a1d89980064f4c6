/*
 * Collects validation messages in two lists, one for warnings and one for errors. Each list stores
 * LogItem entries and mirrors them into a grid tab on the parent container when there is one.
 * CheckForAnyWarnings and CheckForAnyErrors snapshot the current entries, clear the log, rerun
 * their checks against the GUI's tables, and give each reappearing message its earlier location
 * and timestamp before merging duplicates. Each check reads tables through mParent.GUI and logs
 * one message per problem. It returns true when it logged anything or caught an exception.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace RenreTor
{
    /// <summary>
    /// Warning log whose entries appear in the parent's WarningsTab. Its check methods are public,
    /// so each one can also run on its own with its own location label.
    /// </summary>
    public class WarningMsg : MessageList
    {
        public WarningMsg(MessageContainer parent)
            : base(parent)
        {
        }

        /// <summary>
        /// The entry is stored even when mParent is null; only the grid update is skipped. push_row
        /// and updateGrid(false) run once per message, so a check that logs many messages refreshes
        /// the grid each time.
        /// </summary>
        public override void Add(string logLoc, string msg, ClearLevel level)
        {
            mList.Add(new LogItem(logLoc, msg, level));
            if (mParent == null)
                return;
            mParent.WarningsTab.push_row(logLoc, msg);
            mParent.WarningsTab.updateGrid(false);
        }

        /// <summary>
        /// Returns whether any check found a problem. When the guard below stops it, false is
        /// returned and the log keeps its existing entries untouched. entryString becomes the
        /// location shown beside each new message, and an empty string is shown as "---".
        /// </summary>
        public bool CheckForAnyWarnings(string entryString)
        {
            //Only do the checking when a file is completely loaded, and the log is visible
            if (mParent == null || mParent.GUI == null || mParent.GUI.OpeningFile || !mParent.GUI.FormVisible)
                return false;

            bool retVar = false;

            // Copies are made with the LogItem copy constructor before the log is cleared. This
            // lets the old location and timestamp be put back on any message that the checks raise
            // again.
            List<LogItem> Retained = new List<LogItem>();
            for (int i = 0; i < mList.Count; i++)
                Retained.Add(new LogItem(mList[i]));
            // The log is cleared at the Always level, which is the level every check below logs
            // with, before the checks raise their messages again.
            Clear(ClearLevel.Always, mParent.WarningsTab);

            //All methods that participate in logging messages should avoid having multi-line code with || or && or | or & because the initial
            //comparison prevents the entire line from being called.
            bool check00 = CheckForInvalidCoordinationAmongRBDiagram(entryString) | retVar;
            bool check0 = CheckForInvalidWalkRestCoordination(entryString) | check00;
            bool check1 = CheckForInitialEnabledInconsistency(entryString) | check0;
            bool check2 = CheckForNonStandardFrequency(entryString) | check1;
            bool check3 = CheckForSurpassedMinGreenLength(entryString) | check2;
            bool check4 = CheckForZeroSplits(entryString) | check3;
            bool check5 = CheckForPedPhaseOOB(entryString) | check4;
            bool check6 = CheckForAmbiguouslyScheduledPattern(entryString) | check5;
            bool check7 = CheckForInconsistantSGLocs(entryString) | check6;
            bool check8 = CheckForConflictOOB(entryString) | check7;
            bool check9 = CheckLicensing(entryString) | check8;
            bool check10 = CheckSaveModeConflicts(entryString) | check9;
            bool check11 = Check64DetectorConflicts(entryString) | check10;

            // For each retained copy, only the first current entry with identical message text
            // takes back the copy's location and timestamp, because of the break. Matching is by
            // text alone, so a message whose quoted numbers changed counts as new and keeps the
            // timestamp it was created with.
            for (int i = 0; i < Retained.Count; i++)
            {
                for (int j = 0; j < mList.Count; j++)
                {
                    if (Retained[i].LogMessage.Equals(mList[j].LogMessage))
                    {
                        //because the time stamps are part of the log, if the message was retained
                        //we want to keep its original timestamp.  Otherwise each time the check method is called
                        //the retained ones will have their timestamps updated otherwise.
                        mList[j].LogLocation = Retained[i].LogLocation;
                        mList[j].TimeOccurred = Retained[i].TimeOccurred;
                        // The grid row index counts back from the end of mList. With 5 entries,
                        // entry j = 0 updates row 4 and entry j = 4 updates row 0.
                        mParent.WarningsTab.update_row(mList.Count - (j + 1), Retained[i].LogLocation, Retained[i].LogMessage);
                        break;
                    }
                }
            }

            //Remove any duplicate entries which have been added to the log.  The oldest ones are removed.
            MergeRetainedMessages(mParent.WarningsTab);
            // check11 already includes every earlier result, so this is the combined outcome of
            // all thirteen checks.
            return check11;
        }

        /// <summary>
        /// Method to check for conflicting coordination among signal groups in a ring/barrier 
        /// </summary>
        /// <returns>Returns true if a method of RBD table is in conflict with this flag</returns>
        public bool CheckForInvalidCoordinationAmongRBDiagram(string loc)
        {
            bool retVar = false;
            try
            {
                // All five GUI tables must exist. If any is missing, the method returns false
                // without logging anything.
                if (mParent != null && mParent.GUI != null && mParent.GUI.SequenceTable != null &&
                    mParent.GUI.BasicTable != null && mParent.GUI.PatternScheduleTable != null)
                {
                    // CoordSG holds signal group numbers, not column indexes. Each coordinated
                    // column i is mapped through phase number i + 1. The list is cleared for each
                    // scheduled pattern, so groups from one pattern never carry into the next.
                    List<int> CoordSG = new List<int>();
                    for (int P = 0; P < 8; P++)
                    {
                        // Pattern numbers are 1-based, so P runs 0 to 7 for patterns 1 to 8.
                        // Patterns the schedule does not contain are never examined, and a null
                        // result from GetPattern also skips the pattern.
                        if (mParent.GUI.PatternScheduleTable.ScheduleContainsPattern(P + 1))
                        {
                            CoordSG.Clear();
                            Pattern pat = mParent.GUI.GetPattern(P + 1);
                            if (pat != null)
                            {
                                //Get the list of SGs that are coordinated
                                for (int i = 0; i < pat.Coordinated.Length; i++)
                                {
                                    if (pat.Coordinated[i])
                                    {
                                        int Sg = mParent.GUI.BasicTable.GetSignalGroupFromPhaseNumber(i + 1);
                                        CoordSG.Add(Sg);
                                    }
                                }

                                //Check each SG for similar pattern/timebase/ringsequence
                                int ring = 0, barrier = 0;
                                for (int i = 0; i < CoordSG.Count; i++)
                                {
                                    // When get_ringBarrierPos returns false, the group is not
                                    // checked. Otherwise ring and barrier hold its position. Each
                                    // of the other rings, 0 to 3, that is not empty in that
                                    // barrier must contain a phase coordinated in this pattern.
                                    if (mParent.GUI.SequenceTable.get_ringBarrierPos(CoordSG[i], ref ring, ref barrier))
                                    {
                                        for (int j = 0; j < 4; ++j)
                                        {
                                            //Skip the ring that has this SG
                                            if (j == ring)
                                                continue;
                                            //Skip the ring that has all barriers empty for the target barrier
                                            if (mParent.GUI.SequenceTable.ringBarrierIsEmpty(j, barrier))
                                                continue;

                                            // Example: SG 2 is coordinated in ring 0, barrier 1,
                                            // and ring 1 has groups in barrier 1 but none
                                            // coordinated in pattern 3. One warning is logged for
                                            // SG 2, naming ring 1.
                                            if (!mParent.GUI.SequenceTable.ringBarrierHasCoordinatedPhase(j, barrier, P + 1))
                                            {
                                                Add((loc.Length > 0) ? (loc) : ("---"), "SG:" + (CoordSG[i]) + " has been marked as coordinated" +
                                                    ", and was placed in ring:" + (ring) + ", barrier:" + (barrier) + 
                                                    ".  However ring:" + (j) + " does not contain any other SG in barrier:" + (barrier) + " that is also coordinated.  The signal will run in free mode unless at least"
                                                    + " one coordinated SG exists in each ring.",
                                                    ClearLevel.Always);
                                                // The break ends only the ring loop. Each
                                                // coordinated group therefore gives at most one
                                                // message per pattern, and the remaining groups are
                                                // still checked.
                                                retVar = true;
                                                //one instance is good enough
                                                break;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch
            {
                // Any exception inside the try is swallowed and reported only on the console.
                // Returning true makes the caller treat the check as having found a concern.
                // Messages logged before the exception stay in the log.
                Console.WriteLine("Bad Catch in CheckForInvalidCoordinationAmongRBDiagram");
                return true;
            }
            return retVar;
        }//CheckForInvalidCoordinationAmongRBDiagram

        /// <summary>
        /// Method to check if a signal group has been marked as WalkRest mode, but is not treated as a coordinated phase
        /// Logs warning message if a hazard is detected.
        /// </summary>
        public bool CheckForInvalidWalkRestCoordination(string loc)
        {
            bool retVar = false;

            // Without a GUI or a pattern schedule table there is nothing to check, so false is
            // returned and nothing is logged.
            if (mParent == null || mParent.GUI == null)
                return false;

            if (mParent.GUI.PatternScheduleTable==null)
                return false;

            try
            {
                for (int P = 0; P < 8; P++)
                {
                    if (mParent.GUI.PatternScheduleTable.ScheduleContainsPattern(P + 1))
                    {
                        Pattern pat = mParent.GUI.GetPattern(P + 1);
                        // Every grid column of each scheduled pattern is examined. Each column
                        // with WalkRest set but Coordinated clear logs its own message, so one
                        // pattern can log several. The group named in the text comes from phase
                        // number i + 1.
                        for (int i = 0; i < pat.GridColumns; i++)
                        {
                            if (pat.WalkRest[i] && !pat.Coordinated[i])
                            {
                                Add((loc.Length > 0) ? (loc) : ("---"),
                                    "Walk Rest Mode is only possible for coordinated SG's" +
                                    ", however the SG:" + (mParent.GUI.BasicTable.GetSignalGroupFromPhaseNumber(i + 1)) +
                                    " has been checked for WalkRest, but not for coordinated.  WalkRest will be ignored unless the coordinated box is checked.",
                                    ClearLevel.Always);
                                retVar = true;
                            }
                        }
                    }
                }
            }
            catch
            {
                Console.WriteLine("Bad Catch in CheckForInvalidWalkRestCoordination");
                return true;
            }
            return retVar;
        }

        /// <summary>
        /// Method to check if added/max initial has been enabled in a signal group, and that the veh detectors
        /// also are configured properly.
        /// </summary>
        public bool CheckForInitialEnabledInconsistency(string loc)
        {
            bool retVar = false;
            try
            {
                // The basic, advanced and vehicle detector tables must all exist; otherwise false
                // is returned with nothing logged.
                if (mParent != null && mParent.GUI != null && mParent.GUI.BasicTable != null &&
                    mParent.GUI.AdvancedTable != null && mParent.GUI.VehDetectorsTable != null)
                {
                    Basic b = mParent.GUI.BasicTable;
                    Advanced a = mParent.GUI.AdvancedTable;
                    // Each basic table column n is checked. Its added initial and max initial
                    // values come from the matching column of the advanced table and are read as
                    // doubles.
                    for (int n = 0; n < b.GridColumns; n++)
                    {
                        double addInit = 0, maxInit = 0;
                        a.getCell((int)AdvancedRowNames.AddedInitial, n, ref addInit);
                        a.getCell((int)AdvancedRowNames.MaxInitial, n, ref maxInit);

                        // Either value above zero triggers the detector scan. The message names
                        // Added Initial when that value is set, and names Max Initial only when
                        // added initial is zero.
                        if (addInit > 0 || maxInit > 0)
                        {
                            // The group compared with the detectors is read straight from SigGrNum
                            // for this column, not through the phase lookup the other checks use.
                            int sg = b.SigGrNum[n];
                            VehDetectors v = mParent.GUI.VehDetectorsTable;
                            // Each detector's call row holds comma-separated signal group numbers.
                            // Example: the call text "3,5" with sg 5 splits into "3" and "5", and
                            // the second part matches. Empty parts, such as those from "3,,5" or
                            // an empty cell, are skipped before parsing.
                            for (int i = 0; i < v.GridColumns; i++)
                            {
                                string name = "";
                                v.getCell((int)VehDetectorRows.CallRow, i, ref name);
                                string[] groups = name.Split(',');
                                for(int g = 0; g < groups.Length; g++)//adding a test for groups.length > 0 was useless
                                {
                                    if (groups[g].Length > 0 && int.Parse(groups[g]) == sg)
                                    {
                                        // name is reused for the added-initial mode text. groups
                                        // was already split, so the remaining call parts are still
                                        // checked. Only a parsed mode of exactly 1 passes. Any
                                        // other value logs a message naming detector i + 1,
                                        // counted from 1.
                                        v.getCell((int)VehDetectorRows.AddedInitialModeRow, i, ref name);
                                        if (v.ParseInitial(name) != 1)
                                        {
                                            Add((loc.Length > 0) ? (loc) : ("---"),
                                                ((addInit > 0) ? ("Added Initial") : ("Max Initial")) + " has been set for SG:" + (sg) + ", but vehDetector:" + (i + 1) + 
                                                " uses that SG, and does not have AddedInitial enabled.  The mode must be enabled in order to work as added initial.",
                                                ClearLevel.Always);
                                            retVar = true;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch
            {
                Console.WriteLine("Bad Catch in CheckForInitialEnabledInconsistency");
                // A call part that int.Parse cannot read throws and lands here. The whole check
                // stops at that detector and returns true.
                return true;
            }
            return retVar;
        }//CheckForInitialEnabledInconsistency

        /// <summary>
        /// Checks to see if the Frequency flag is uncommon
        /// </summary>
        /// <returns>True if it detects a concern</returns>
        public bool CheckForNonStandardFrequency(string loc)
        {
            bool retVar = false;

            try
            {
                // Any frequency other than exactly 1, lower or higher, logs the message. The
                // message quotes the current frequency as the minimum simulation resolution.
                if (mParent != null && mParent.GUI != null && mParent.GUI.Frequency != 1)
                {
                    Add((loc.Length > 0) ? (loc) : ("---"),
                        "The simulation resolution in VISSIM must be greater than or equal to the controller frequency "+
                        "in order for the simulation to run.  Make sure you set it to at least " + (mParent.GUI.Frequency) + " before you run it.",
                        ClearLevel.Always);
                    retVar = true;
                }
            }
            catch
            {
                Console.WriteLine("Bad Catch in CheckForNonStandardFrequency");
                return true;
            }
            return retVar;
        }

        /// <summary>
        /// Checks if any signal group in any column has a circumstance where the MaxGreen is
        /// less than the MinGreen.  Adds message to log if true.
        /// </summary>
        public bool CheckForSurpassedMinGreenLength(string loc)
        {
            bool retVar = false;
            try
            {
                if (mParent != null && mParent.GUI != null && mParent.GUI.SequenceTable != null && mParent.GUI.SequenceTable.RingBarrier != null &&
                    mParent.GUI.PatternScheduleTable != null)
                {
                    // Rows of the sequence grid are rings, and cells are barrier positions. Every
                    // cell's group is checked, so a group placed in more than one cell is checked,
                    // and can be reported, more than once.
                    for (int RingIdx = 0; RingIdx < mParent.GUI.SequenceTable.Control.Rows.Count; ++RingIdx)
                    {
                        for (int BarIdx = 0; BarIdx < mParent.GUI.SequenceTable.Control.Rows[RingIdx].Cells.Count; ++BarIdx)
                        {
                            int SGNum = 0;
                            mParent.GUI.SequenceTable.getCell(RingIdx, BarIdx, ref SGNum);
                            // The lookup returns a 1-based phase index, so subtracting 1 gives the
                            // array index. A lookup result of 0 or less makes Idx negative and the
                            // cell is skipped. An index past the end of Max1 is skipped as well.
                            int Idx = mParent.GUI.BasicTable.GetPhaseIndexFromSignalGroupNumber(SGNum) - 1;
                            if (Idx >= 0 && Idx < mParent.GUI.BasicTable.Max1.Length)
                            {
                                // This first comparison covers free running without a pattern:
                                // base Max1 against base MinGreen. The int casts truncate, so 9.8
                                // and 10.2 compare as 9 and 10.
                                int SGMin = (int)mParent.GUI.BasicTable.MinGreen[Idx];
                                int SGMax = (int)mParent.GUI.BasicTable.Max1[Idx];
                                if (SGMax < SGMin)
                                {
                                    Add((loc.Length > 0) ? (loc) : ("---"),
                                        "SG:" + (SGNum) + " has a MaxGreen of " + (SGMax) + "s, but a MinGreen of " + (SGMin) + "s.  The MinGreen will supersede the Max."
                                        , ClearLevel.Always);
                                    retVar = true;
                                }

                                // The same group is then checked against every scheduled pattern.
                                // One group can therefore log one message per failing pattern, in
                                // addition to the free-running message.
                                for (int P = 0; P < 8; ++P)
                                {
                                    if (mParent.GUI.PatternScheduleTable.ScheduleContainsPattern(P + 1))
                                    {
                                        Pattern p = mParent.GUI.GetPattern(P + 1);
                                        if (p != null)
                                        {
                                            // A cycle length of 0 selects the max green
                                            // comparison, and any other value selects the split
                                            // comparison. In both branches a pattern MinGreen of 0
                                            // falls back to the base MinGreen.
                                            if (p.Globals.cyLen == 0)
                                            {
                                                int MyMin = (int)p.MinGreen[Idx];
                                                if (MyMin == 0)
                                                    MyMin = (int)mParent.GUI.BasicTable.MinGreen[Idx];

                                                //See which max value is utilized by this sg/pattern combo
                                                int MyMax = (int)p.AlternativeMax[Idx];
                                                // The max used is the first that applies: a nonzero
                                                // AlternativeMax, then the advanced Max3 when the
                                                // pattern flags Max3, then the advanced Max2 when it
                                                // flags Max2, then the base Max1. Example:
                                                // AlternativeMax 0, Max3 flag off, Max2 flag on and
                                                // advanced Max2 of 40 give MyMax 40.
                                                if (MyMax == 0)
                                                    MyMax = (p.Max3[Idx]) ? ((int)mParent.GUI.AdvancedTable.Max3[Idx]) : 
                                                        ((p.Max2[Idx]) ? ((int)mParent.GUI.AdvancedTable.Max2[Idx]) : 
                                                            ((int)mParent.GUI.BasicTable.Max1[Idx]));
                                                        

                                                if (MyMax < MyMin)
                                                {
                                                    Add((loc.Length > 0) ? (loc) : ("---"),
                                                        "Pattern:" + (P + 1) + " uses SG:" + (SGNum) + " with a MaxGreen of " + (MyMax) + 
                                                        "s, but a MinGreen of " + (MyMin) + "s.  The MinGreen will supersede the Max."
                                                        , ClearLevel.Always);
                                                    retVar = true;
                                                }
                                            }
                                            else
                                            {
                                                int MyMin = (int)p.MinGreen[Idx];
                                                if (MyMin == 0)
                                                    MyMin = (int)mParent.GUI.BasicTable.MinGreen[Idx];
                                                int Split = (int)p.Splits[Idx];
                                                int ChangeTime = (int)mParent.GUI.BasicTable.Yellow[Idx] + (int)mParent.GUI.BasicTable.RedClr[Idx];
                                                // Available green is the split minus yellow and red
                                                // clearance, each truncated separately before
                                                // subtracting. Example: split 30, yellow 4 and red 2
                                                // give 24, so a MinGreen of 25 logs a warning and 24
                                                // does not.
                                                int Available = Split - ChangeTime;
                                                if (Available < MyMin)
                                                {
                                                    Add((loc.Length > 0) ? (loc) : ("---"),
                                                        "Pattern:" + (P + 1) + " uses SG:" + (SGNum) + " with a Split of " + (Split) +
                                                        "s, and available green time of " + (Available) + "s, but its MinGreen is " + (MyMin) + "s."
                                                        + "  The MinGreen will supersede the allotted green time.", ClearLevel.Always);
                                                    retVar = true;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch
            {
                Console.WriteLine("Bad Catch in CheckForSurpassedMinGreenLength");
                return true;
            }
            return retVar;
        }

        /// <summary>
        /// Check if any coordinated signal groups have a split of 0 
        /// </summary>
        public bool CheckForZeroSplits(string loc)
        {
            bool retVar = false;
            try
            {
                if (mParent != null && mParent.GUI != null && mParent.GUI.SequenceTable != null && mParent.GUI.SequenceTable.RingBarrier != null &&
                    mParent.GUI.PatternScheduleTable != null)
                {
                    for (int P = 0; P < 8; ++P)
                    {
                        if (mParent.GUI.PatternScheduleTable.ScheduleContainsPattern(P + 1))
                        {
                            Pattern p = mParent.GUI.GetPattern(P + 1);
                            // Only patterns with a nonzero cycle length are examined. Patterns
                            // whose cycle length is 0 are skipped whatever their splits are.
                            if (p != null && p.Globals.cyLen != 0)
                            {
                                // Every group placed anywhere in the sequence grid is tested, not
                                // only coordinated ones. The loops run pattern first, so messages
                                // come grouped by pattern, and a group in two cells gives two
                                // messages for the same pattern.
                                for (int RingIdx = 0; RingIdx < mParent.GUI.SequenceTable.Control.Rows.Count; ++RingIdx)
                                {
                                    for (int BarIdx = 0; BarIdx < mParent.GUI.SequenceTable.Control.Rows[RingIdx].Cells.Count; ++BarIdx)
                                    {
                                        int SGNum = 0;
                                        mParent.GUI.SequenceTable.getCell(RingIdx, BarIdx, ref SGNum);
                                        int Idx = mParent.GUI.BasicTable.GetPhaseIndexFromSignalGroupNumber(SGNum) - 1;

                                        // The range check on Idx comes before reading Splits.
                                        // Empty cells or unknown groups with a negative or too
                                        // large index are therefore skipped instead of throwing.
                                        if (Idx >= 0 && Idx < p.Splits.Length && p.Splits[Idx] == 0)
                                        {
                                            Add((loc.Length > 0) ? (loc) : ("---"),
                                                    "Pattern:" + (P + 1) + " uses SG:" + (SGNum) + ", which is coordinated" +
                                                        ", but has a split of 0.  The controller will determine the split time "+
                                                        "automatically, but it may not be what is desired, or expected.",
                                                    ClearLevel.Always);
                                            retVar = true;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch
            {
                Console.WriteLine("Bad Catch in CheckForZeroSplits");
                return true;
            }
            return retVar;
        }


        /// <summary>
        /// Checks whether the ped phase length (walk + ped clear) exceeds the green time of the signal group
        /// it is attached to, in free running mode and in each scheduled pattern.
        /// </summary>
        public bool CheckForPedPhaseOOB(string loc)
        {
            bool retVar = false;
            try
            {
                if (mParent != null && mParent.GUI != null && mParent.GUI.SequenceTable != null && mParent.GUI.SequenceTable.RingBarrier != null
                    && mParent.GUI.PatternScheduleTable != null)
                {
                    // SGNum is shared by all cells. Each getCell call overwrites it before it is
                    // used.
                    int SGNum = 0;
                    for (int RingIdx = 0; RingIdx < mParent.GUI.SequenceTable.Control.Rows.Count; ++RingIdx)
                    {
                        for (int BarIdx = 0; BarIdx < mParent.GUI.SequenceTable.Control.Rows[RingIdx].Cells.Count; ++BarIdx)
                        {
                            mParent.GUI.SequenceTable.getCell(RingIdx, BarIdx, ref SGNum);
                            int Idx = mParent.GUI.BasicTable.GetPhaseIndexFromSignalGroupNumber(SGNum) - 1;
                            if (Idx >= 0 && Idx < mParent.GUI.BasicTable.PedPhase.Length)
                            {
                                int PedPhase = mParent.GUI.BasicTable.PedPhase[Idx];
                                // Groups whose PedPhase is 0 or less are skipped entirely,
                                // including every pattern comparison.
                                if (PedPhase > 0)
                                {
                                    // Walk and ped clearance are added before truncating, so 7.5
                                    // and 12.5 give 20. In free running the length is compared
                                    // with the base Max1 alone.
                                    int PedLength = (int)(mParent.GUI.BasicTable.Walk[Idx] + mParent.GUI.BasicTable.PedClr[Idx]);
                                    int GreenDuration = (int)mParent.GUI.BasicTable.Max1[Idx];
                                    if (PedLength > GreenDuration)
                                    {
                                        Add((loc.Length > 0) ? (loc) : ("---"),
                                             "In Free Running Mode with no pattern defined, PedPhase:" + (PedPhase) + " has a length of " + (PedLength) +
                                            "s, but the SG:" + (SGNum) + " that it is attached to has a green time of " + GreenDuration + "s.  The ped phase cannot exceed that limit.",
                                             ClearLevel.Always);
                                        retVar = true;
                                    }
                                    for (int P = 0; P < 8; P++)
                                    {
                                        if (mParent.GUI.PatternScheduleTable.ScheduleContainsPattern(P + 1))
                                        {
                                            Pattern p = mParent.GUI.GetPattern(P + 1);
                                            if (p != null)
                                            {
                                                int MyMax;
                                                // For patterns with a cycle length, the limit is the
                                                // split minus yellow plus red clearance, summed
                                                // before truncation: split 30, yellow 3.5 and red
                                                // 1.5 give 25. Otherwise the limit follows the
                                                // AlternativeMax, Max3, Max2, Max1 order, and
                                                // AlternativeMax is taken only when it is above 0.
                                                if (p.Globals.cyLen != 0)
                                                {
                                                    MyMax = (int)p.Splits[Idx] - (int)(mParent.GUI.BasicTable.Yellow[Idx] + mParent.GUI.BasicTable.RedClr[Idx]);
                                                }
                                                else
                                                {
                                                    if (p.AlternativeMax[Idx] > 0)
                                                        MyMax = (int)p.AlternativeMax[Idx];
                                                    else 
                                                        MyMax = (p.Max3[Idx]) ? ((int)mParent.GUI.AdvancedTable.Max3[Idx]) : ((p.Max2[Idx]) ? ((int)mParent.GUI.AdvancedTable.Max2[Idx]) : ((int)mParent.GUI.BasicTable.Max1[Idx]));
                                                }
                                                // A ped length equal to the limit passes. Only a
                                                // strictly greater length is logged, once per
                                                // scheduled pattern that fails.
                                                if (PedLength > MyMax)
                                                {
                                                    Add((loc.Length > 0) ? (loc) : ("---"),
                                                         "Pattern:" + (P + 1) + " uses PedPhase:" + (PedPhase) + ", which has a length of " + (PedLength) +
                                                        "s, but the SG:" + (SGNum) + " that it is attached to has a green time of " + MyMax + "s.  The ped phase cannot exceed that limit.",
                                                         ClearLevel.Always);
                                                    retVar = true;
                                                }
                                            }
                                        }
                                    }//foreach pattern being checked for OOB
                                }//if ped > 0
                            }//if Idx OOB
                        }//foreach barrier
                    }//foreach ring
                }
            }
            catch
            {
                Console.WriteLine("Bad Catch in CheckForPedPhaseOOB");
                return true;
            }
            return retVar;
        }

        /// <summary>
        /// Parses the pattern table to make sure that no patterns overlap in start times
        /// </summary>
        public bool CheckForAmbiguouslyScheduledPattern(string loc)
        {
            bool retVar = false;
            try
            {
                if (mParent != null && mParent.GUI != null && mParent.GUI.PatternScheduleTable != null)
                {
                    // PatNum and PatNum2 are read from column 1 of schedule rows, and the message
                    // treats that value as a start time in seconds. PatNumList records every value
                    // already handled, so a shared start time is reported once, starting from its
                    // first row.
                    int PatNum = 0;
                    int PatNum2 = 0;
                    string PatName = "";
                    List<int> PatNumList = new List<int>();

                    PatNumList.Clear();
                    for (int i = 0; i < mParent.GUI.PatternScheduleTable.Control.Rows.Count; i++)
                    {
                        mParent.GUI.PatternScheduleTable.getCell(i, 0, ref PatName);
                        // Rows with no name in column 0 are ignored, both as first occurrences and
                        // as later duplicates.
                        if (PatName == null || PatName.Length == 0)
                            continue;
                        mParent.GUI.PatternScheduleTable.getCell(i, 1, ref PatNum);
                        if (!PatNumList.Contains(PatNum))
                        {
                            PatNumList.Add(PatNum);
                            bool foundOne = false;
                            string rows = "";
                            // rowOne trails one match behind. Each new match appends the previous
                            // row to rows and becomes rowOne, and the message adds the last rowOne
                            // at the end. Example: rows 0, 2 and 5 share t=3600. At j = 2 rows is
                            // "0" and rowOne is 2; at j = 5 rows is "0, 2" and rowOne is 5, giving
                            // {0, 2, 5}. Row numbers are the grid's 0-based indexes.
                            int rowOne = i;
                            for (int j = i + 1; j < mParent.GUI.PatternScheduleTable.Control.Rows.Count; j++)
                            {
                                mParent.GUI.PatternScheduleTable.getCell(j, 0, ref PatName);
                                if (PatName == null || PatName.Length == 0)
                                    continue;
                                mParent.GUI.PatternScheduleTable.getCell(j, 1, ref PatNum2);
                                if (PatNum == PatNum2)
                                {
                                    rows = rows + (foundOne ? (", ") : ("")) + ((rowOne >= 0) ? (rowOne + "") : (""));
                                    foundOne = true;
                                    rowOne = j;
                                }
                            }
                            // A start time that appears on only one row never sets foundOne and
                            // logs nothing.
                            if (foundOne)
                            {
                                Add((loc.Length > 0) ? (loc) : ("---"),
                                    "Pattern Schedule has overlapping start times (t=" + (PatNum) + "sec) for rows {" + (rows) + ", " + (rowOne) + "}.  Only the last one will take effect.",
                                    ClearLevel.Always);
                                retVar = true;
                            }
                        }
                    }
                }
            }
            catch
            {
                Console.WriteLine("Bad Catch in CheckForAmbiguouslyScheduledPattern");
                return true;
            }
            return retVar;
        }

        /// <summary>
        /// Validate that the columns in the phase sequence tables are in ascending signal group order.  If not alert the user
        /// that all the VissimaSG#'s will change when this is saved.  If they swap two SG #'s in a table and save, then
        /// a warning message will alert them that the signal groups have changed.  Valid assignment concerns all rows.
        /// </summary>
        public bool CheckForInconsistantSGLocs(string loc)
        {
            bool retVar = false;
            try
            {
                if (mParent != null && mParent.GUI != null && mParent.GUI.BasicTable != null)
                {
                    for (int i = 0; i < mParent.GUI.BasicTable.SigGrNum.Length; i++)
                    {
                        // Column i holds phase number i + 1. It is reported only when
                        // FindVissimSGIdx gives a position other than i + 1 and other than -1, and
                        // FindVissimSGFromPhaseIdx gives a group other than -1. That group is
                        // quoted as the old number and SgNum as the new one.
                        int SgNum = mParent.GUI.BasicTable.GetSignalGroupFromPhaseNumber(i + 1);
                        int idx = mParent.GUI.FindVissimSGIdx(SgNum);
                        if (idx != i + 1 && idx != -1)
                        {
                            int vSG = mParent.GUI.FindVissimSGFromPhaseIdx(i);
                            if (vSG != -1)
                            {
                                Add((loc.Length > 0) ? (loc) : ("---"),
                                    "Signal Group Column " + (i + 1) + " had its SG changed from " + (vSG) + " to " + (SgNum) +
                                    ".  This will update any signal group associations to signal heads, "
                                    + "stop signs, etc. for the original signal group number to the new number within VISSIM.",
                                    ClearLevel.Always);
                                retVar = true;
                            }
                        }
                    }
                }
            }
            catch
            {
                // The console text here reads CheckForSwappedSGs, so that is the text to look for
                // when this method's catch is hit.
                Console.WriteLine("Bad Catch in CheckForSwappedSGs");
                return true;
            }
            return retVar;
        }


        /// <summary>
        /// Checks to see if any of the conflicting phases are currently marked conflicting with an invalid 0 signal group
        /// </summary>
        public bool CheckForConflictOOB(string loc)
        {
            bool retVar = false;
            try
            {
                if (mParent != null && mParent.GUI != null && mParent.GUI.BasicTable != null &&
                    mParent.GUI.ConflictPhasesTable != null)
                {
                    for (int i = 0; i < mParent.GUI.BasicTable.SigGrNum.Length; i++)
                    {
                        // Only columns whose signal group is 0 or less are scanned. A conflict
                        // between two defined groups is never reported by this check.
                        if (mParent.GUI.BasicTable.GetSignalGroupFromPhaseNumber(i + 1) <= 0)
                        {
                            // The conflict matrix is indexed by column i and row j, and j is also
                            // looked up as phase number j + 1. When both sides lack a group, one
                            // combined message names both columns. Otherwise the defined group is
                            // named. Column numbers appear 1-based in the text.
                            for (int j = 0; j < mParent.GUI.ConflictPhasesTable.Control.RowCount; j++)
                            {
                                if (mParent.GUI.ConflictPhasesTable.Conflicts[i, j])
                                {
                                    int sg = mParent.GUI.BasicTable.GetSignalGroupFromPhaseNumber(j + 1);
                                    string tloc = (loc.Length > 0) ? (loc) : ("---");
                                    if (sg <= 0)
                                        Add(tloc, "No Signal Groups have been defined for columns " + (i + 1) + " or " + (j + 1) +
                                        ", but these are set as conflicting.", ClearLevel.Always);
                                    else
                                        Add(tloc, "No Signal Group has been defined for column: " + (i + 1) + ", but it is set as conflicting with SG:" + sg + ".", ClearLevel.Always);
                                    retVar = true;
                                }
                            }
                        }
                    }
                }
            }
            catch
            {
                Console.WriteLine("Bad Catch in CheckForConflictOOB");
                return true;
            }
            return retVar;
        }

        /// <summary>
        /// If the license level is below 3, log an error saying that the selected license will not support these features and that they
        /// will be ignored.
        /// </summary>
        public bool CheckLicensing(string loc)
        {
            bool retVar = false;
            try
            {
                if (mParent == null || mParent.GUI == null)
                    return false;

                // Only level 3 logs nothing and leaves the result false. Levels 0, 1 and 2 each
                // log their own limitation. Any other value, including a negative one, logs the
                // corruption message. These messages come back on every run while the level stays
                // below 3.
                switch (mParent.GUI.Level)
                {
                    case 0: 
                        Add((loc.Length > 0) ? (loc) : ("---"),
                        "Your license level does not support any functionality.",
                        ClearLevel.Always);
                        retVar = true;
                        break;
                    case 1:
                        Add((loc.Length > 0) ? (loc) : ("---"),
                        "Your license level does not support Preempts or Transit Priority.  Values set in these tables will be ignored during simulation.",
                        ClearLevel.Always);
                        retVar = true;
                        break;
                    case 2:
                        Add((loc.Length > 0) ? (loc) : ("---"),
                        "Your license level does not support Transit Priority.  Values set in this table will be ignored during simulation.",
                        ClearLevel.Always);
                        retVar = true;
                        break;
                    case 3:
                        break;
                    default:
                        Add((loc.Length > 0) ? (loc) : ("---"),
                        "Your license level has somehow become corrupted, and is not recognized as " 
                        + "being valid.", ClearLevel.Always);
                        retVar = true;
                        break;
                }

            }
            catch
            {
                Console.WriteLine("Bad Catch in CheckLicensing");
                return true;
            }
            return retVar;
        }

        /// <summary>
        /// Warn the user that the file must be located in a certain path when the file isn't open in advanced mode
        /// </summary>
        public bool CheckSaveModeConflicts(string loc)
        {
            bool retVar = false;
            try
            {
                // With AllowSaveToAnywhere set, no path is enforced and false is returned.
                if (mParent == null || mParent.GUI == null || mParent.GUI.AllowSaveToAnywhere)
                    return false;

                // The comparison ignores letter case only. Any other difference, such as a
                // trailing separator on one side, counts as a mismatch and logs the required path.
                if(!mParent.GUI.DefaultPath.ToLower().Equals(mParent.GUI.PathName.ToLower()))
                {
                    Add((loc.Length> 0)?(loc):("---"), 
                        "Your file is not in the correct path: "+mParent.GUI.DefaultPath,
                        ClearLevel.Always);
                    retVar = true;
                }
                
            }
            catch
            {
                // The console text here reads CheckLicensing, so that is the text to look for when
                // this method's catch is hit.
                Console.WriteLine("Bad Catch in CheckLicensing");
                return true;
            }
            return retVar;
        }

        /// <summary>
        /// If the signal controller name has 78 or more characters, or the notes have 94 or more characters, and the user
        /// has defined vehicle detectors 33-64, then warn the user that this configuration means that they will not be saved,
        /// and they are recommended to shorten the notes/scName variables if they wish to retain detectors 33-64.
        /// </summary>
        public bool Check64DetectorConflicts(string loc)
        {
            bool retVar = false;
            try
            {
                // Without a detector table there are no detector numbers to scan, so false is
                // returned.
                if (mParent == null || mParent.GUI == null || mParent.GUI.VehDetectorsTable == null)
                    return false;

                // A controller name of 78 or more characters, or notes of 94 or more, triggers the
                // detector scan. Shorter text on both counts logs nothing.
                if (mParent.GUI.SCName.Length >= 78 || mParent.GUI.NoteBox.Length >= 94)
                {
                    // Index 32 is detector 33. The scan stops at the first positive detector
                    // number, so at most one message is logged however many higher detectors are
                    // set. Example: notes of 95 characters and DetectorNumber[40] = 7 give one
                    // message quoting 95 and the name length.
                    for (int i = 32; i < mParent.GUI.VehDetectorsTable.DetectorNumber.Length; i++)
                    {
                        if (mParent.GUI.VehDetectorsTable.DetectorNumber[i] > 0)
                        {
                            Add((loc.Length > 0) ? (loc) : ("---"),
                                "RBC cannot retain more than 32 detector numbers if the notes field exceeds 93 characters (currently "
                                + mParent.GUI.NoteBox.Length + "), or if the signal controller name exceeds 77 characters (currently "
                                + mParent.GUI.SCName.Length + ").",
                                ClearLevel.Always);
                            retVar = true;
                            break;
                        }
                    }
                }

            }
            catch
            {
                Console.WriteLine("Bad Catch in Check64DetectorConflicts");
                return true;
            }
            return retVar;
        }
    }

    /// <summary>
    /// Error log shown in the parent's ErrorsTab. It follows the same store-then-show rules as
    /// WarningMsg and adds prefixed critical and fatal variants.
    /// </summary>
    public class ErrorMsg : MessageList
    {
        public ErrorMsg(MessageContainer parent)
            : base(parent)
        {
        }

        public override void Add(string logLoc, string msg, ClearLevel level)
        {
            // As in WarningMsg, the entry is kept even without a parent container; only the error
            // grid update is skipped.
            mList.Add(new LogItem(logLoc, msg, level));
            if (mParent == null)
                return;
            mParent.ErrorsTab.push_row(logLoc, msg);
            mParent.ErrorsTab.updateGrid(false);
        }
        /// <summary>
        /// The "CRITICAL!!! " prefix becomes part of the stored text. Retention matching in
        /// CheckForAnyErrors therefore compares the prefixed text, and the same message logged
        /// plainly and as critical counts as two different messages.
        /// </summary>
        public void AddCritical(string logLoc, string msg, ClearLevel level)
        {
            mList.Add(new LogItem(logLoc, "CRITICAL!!! " + msg, level));
            if (mParent == null)
                return;
            mParent.ErrorsTab.push_row(logLoc, "CRITICAL!!! "+msg);
            mParent.ErrorsTab.updateGrid(false);
        }
        /// <summary>
        /// Same as AddCritical, but with the "FATAL!!! " prefix in both the stored entry and the
        /// grid row.
        /// </summary>
        public void AddFatal(string logLoc, string msg, ClearLevel level)
        {
            mList.Add(new LogItem(logLoc, "FATAL!!! " + msg, level));
            if (mParent == null)
                return;
            mParent.ErrorsTab.push_row(logLoc, "FATAL!!! "+msg);
            mParent.ErrorsTab.updateGrid(false);
        }

        /// <summary>
        /// Runs the same snapshot, clear, rerun and restore sequence as CheckForAnyWarnings, but on
        /// the error tab and with only the cycle length check. It returns false without touching
        /// the log when no GUI is attached, a file is opening or the form is hidden.
        /// </summary>
        public bool CheckForAnyErrors(string entryString)
        {
            //Only do the checking when a file is completely loaded, and the log is visible
            if (mParent == null || mParent.GUI == null || mParent.GUI.OpeningFile || !mParent.GUI.FormVisible)
                return false;

            bool retVar = false;

            List<LogItem> Retained = new List<LogItem>();
            for (int i = 0; i < mList.Count; i++)
                Retained.Add(new LogItem(mList[i]));
            Clear(ClearLevel.Always, mParent.ErrorsTab);

            // retVar is false here, so check0 is just the cycle length check's result.
            bool check0 = CheckForInconsistantCycleLength(entryString) | retVar;

            for (int i = 0; i < Retained.Count; i++)
            {
                for (int j = 0; j < mList.Count; j++)
                {
                    if (Retained[i].LogMessage.Equals(mList[j].LogMessage))
                    {
                        //because the time stamps are part of the log, if the message was retained
                        //we want to keep its original timestamp.  Otherwise each time the check method is called
                        //the retained ones will have their timestamps updated otherwise.
                        mList[j].LogLocation = Retained[i].LogLocation;
                        mList[j].TimeOccurred = Retained[i].TimeOccurred;
                        // The row index counts back from the end of mList, the same way as in the
                        // warnings tab.
                        mParent.ErrorsTab.update_row(mList.Count - (j + 1), Retained[i].LogLocation, Retained[i].LogMessage);
                        break;
                    }
                }
            }

            //Remove any duplicate entries which have been added to the log.  The oldest ones are removed.
            MergeRetainedMessages(mParent.ErrorsTab);
            return check0;
        }

        /// <summary>
        /// Compares each scheduled pattern's cycle length with the total that
        /// RingBarrier.GetTotalPhaseLength returns for that pattern, and logs any inexact match.
        /// Patterns with a cycle length of 0, or with no Pattern object, are skipped. Example: a
        /// cycle of 100 against a total of 95 logs one error quoting both numbers.
        /// </summary>
        public bool CheckForInconsistantCycleLength(string loc)
        {
            bool retVar = false;
            try
            {
                if (mParent != null && mParent.GUI != null && mParent.GUI.SequenceTable != null && mParent.GUI.SequenceTable.RingBarrier != null &&
                    mParent.GUI.PatternScheduleTable != null)
                {
                    for (int P = 0; P < 8; ++P)
                    {
                        if (mParent.GUI.PatternScheduleTable.ScheduleContainsPattern(P + 1))
                        {
                            Pattern p = mParent.GUI.GetPattern(P + 1);
                            if (p != null)
                            {
                                int Len = p.Globals.cyLen;
                                if (Len != 0)
                                {
                                    int Sum = mParent.GUI.SequenceTable.RingBarrier.GetTotalPhaseLength(p);
                                    if (Sum != Len)
                                    {
                                        Add((loc.Length > 0) ? (loc) : ("---"),
                                            "The cycle length:" + (Len) + " for Pattern:" + (P + 1) + " does not match the accumulated split length:" + (Sum) + ".  This may cause problems in the simulation.",
                                            ClearLevel.Always);
                                        retVar = true;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch
            {
                // As in the warning checks, any exception is swallowed here and true is returned,
                // while errors logged before it remain in the list.
                Console.WriteLine("Bad Catch in CheckForInconsistantCycleLength");
                return true;
            }
            return retVar;
        }
    }
}
