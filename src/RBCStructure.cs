/*
 * Holds one instance of each settings section of a controller configuration and writes them out in
 * a fixed order. The constructor builds every section, lists them in vList, and wires the eight
 * pattern sections and the sequence section to share one basic section and one sequence section.
 * Section setters put the new object into vList at the old one's slot, so Clear and Write reach
 * whatever is current. The Basic and Sequence setters also repoint the shared references held by
 * the pattern sections. Write emits the globals first, then each listed section, and closes the
 * writer whether or not an exception occurs.
 */
using System;
using System.Collections.Generic;

namespace RenreTor
{
    public class RBCStructure
    {
        /// <summary>
        /// Kept outside vList, so Clear leaves it alone and Write passes it to writeGlobals instead
        /// of calling a section writer.
        /// </summary>
        private Globals globals;
        private VarsBasic basic;
        private VarsAdvanced advanced;
        private VarsCoordinationPriority coord;
        private VarsDetectors detect;
        private VarsFreeRunPriority free;
        private VarsOverlap ovl;
        private VarsPattern patt1;
        private VarsPattern patt2;
        private VarsPattern patt3;
        private VarsPattern patt4;
        private VarsPattern patt5;
        private VarsPattern patt6;
        private VarsPattern patt7;
        private VarsPattern patt8;
        private VarsPatternSchedule pSched;
        private VarsPedDetectors pedDetect;
        private VarsPreempt preempt;
        private VarsPreemptExit preExit;
        private VarsPreemptInput preInput;
        private VarsSequence seq;
        private VarsTrackClearance tc;
        private VarsTransitDetectors transDetect;
        private VarsTransitGreenTime transGT;
        private VarsTransitPriority transPri;
        /// <summary>
        /// Holds the 24 sections in write order. Replace finds a section here by calling IndexOf on
        /// the object being replaced.
        /// </summary>
        private List<Vars> vList;

        public RBCStructure()
        {
            basic = new VarsBasic();
            globals = new Globals();
            advanced = new VarsAdvanced();
            coord = new VarsCoordinationPriority();
            detect = new VarsDetectors();
            free = new VarsFreeRunPriority();
            ovl = new VarsOverlap();
            patt1 = new VarsPattern();
            // The eight pattern sections share one type; only PatternNumber tells them apart.
            patt1.PatternNumber = 1;
            patt2 = new VarsPattern();
            patt2.PatternNumber = 2;
            patt3 = new VarsPattern();
            patt3.PatternNumber = 3;
            patt4 = new VarsPattern();
            patt4.PatternNumber = 4;
            patt5 = new VarsPattern();
            patt5.PatternNumber = 5;
            patt6 = new VarsPattern();
            patt6.PatternNumber = 6;
            patt7 = new VarsPattern();
            patt7.PatternNumber = 7;
            patt8 = new VarsPattern();
            patt8.PatternNumber = 8;
            pSched = new VarsPatternSchedule();
            pedDetect = new VarsPedDetectors();
            preempt = new VarsPreempt();
            preExit = new VarsPreemptExit();
            preInput = new VarsPreemptInput();
            seq = new VarsSequence();
            tc = new VarsTrackClearance();
            transDetect = new VarsTransitDetectors();
            transGT = new VarsTransitGreenTime();
            transPri = new VarsTransitPriority();
            vList = new List<Vars>();

            // The sequence reads from the basic section, so it gets the same instance that is
            // listed and later handed to the patterns.
            seq.Basic = basic;
            // The order of these Add calls fixes the order in which Write emits the sections after
            // the globals.
            vList.Add(basic);
            vList.Add(advanced);
            vList.Add(coord);
            vList.Add(detect);
            vList.Add(free);
            vList.Add(ovl);
            vList.Add(patt1);
            vList.Add(patt2);
            vList.Add(patt3);
            vList.Add(patt4);
            vList.Add(patt5);
            vList.Add(patt6);
            vList.Add(patt7);
            vList.Add(patt8);
            vList.Add(pSched);
            vList.Add(pedDetect);
            vList.Add(preempt);
            vList.Add(preExit);
            vList.Add(preInput);
            vList.Add(seq);
            vList.Add(tc);
            vList.Add(transDetect);
            vList.Add(transGT);
            vList.Add(transPri);

            // All eight patterns share one sequence and one basic section, so a change made
            // through one of them is seen by the rest. The Basic and Sequence setters keep this
            // sharing when a section is replaced.
            patt1.Sequence = seq;
            patt2.Sequence = seq;
            patt3.Sequence = seq;
            patt4.Sequence = seq;
            patt5.Sequence = seq;
            patt6.Sequence = seq;
            patt7.Sequence = seq;
            patt8.Sequence = seq;
            patt1.Basic = basic;
            patt2.Basic = basic;
            patt3.Basic = basic;
            patt4.Basic = basic;
            patt5.Basic = basic;
            patt6.Basic = basic;
            patt7.Basic = basic;
            patt8.Basic = basic;
        }

        public Globals Globals
        {
            get { return globals; }
            set { globals = value; }
        }

        public VarsBasic Basic
        {
            get { return basic; }
            // Besides replacing the listed section, this points the sequence and each pattern
            // found in vList at the new object, so none of them keeps reading the old basic
            // section.
            set
            {
                basic = Replace(basic, value);
                seq.Basic = value;
                foreach (Vars v in vList)
                    if (v is VarsPattern) ((VarsPattern)v).Basic = value;
            }
        }

        public VarsAdvanced Advanced
        {
            get { return advanced; }
            set { advanced = Replace(advanced, value); }
        }

        public VarsCoordinationPriority CoordinationPriority
        {
            get { return coord; }
            set { coord = Replace(coord, value); }
        }

        public VarsDetectors Detectors
        {
            get { return detect; }
            set { detect = Replace(detect, value); }
        }

        public VarsFreeRunPriority FreeRunPriority
        {
            get { return free; }
            set { free = Replace(free, value); }
        }

        public VarsOverlap Overlap
        {
            get { return ovl; }
            set { ovl = Replace(ovl, value); }
        }

        public VarsPattern Pattern1
        {
            get { return patt1; }
            set { patt1 = Replace(patt1, value); }
        }

        public VarsPattern Pattern2
        {
            get { return patt2; }
            set { patt2 = Replace(patt2, value); }
        }

        public VarsPattern Pattern3
        {
            get { return patt3; }
            set { patt3 = Replace(patt3, value); }
        }

        public VarsPatternSchedule PatternSchedule
        {
            get { return pSched; }
            set { pSched = Replace(pSched, value); }
        }

        public VarsPedDetectors PedDetectors
        {
            get { return pedDetect; }
            set { pedDetect = Replace(pedDetect, value); }
        }

        public VarsPreempt Preempt
        {
            get { return preempt; }
            set { preempt = Replace(preempt, value); }
        }

        public VarsPreemptExit PreemptExit
        {
            get { return preExit; }
            set { preExit = Replace(preExit, value); }
        }

        public VarsPreemptInput PreemptInput
        {
            get { return preInput; }
            set { preInput = Replace(preInput, value); }
        }

        public VarsSequence Sequence
        {
            get { return seq; }
            // Patterns are found by type in vList, so all eight are repointed, including Pattern4
            // to Pattern8, which are reachable only through the list.
            set
            {
                seq = Replace(seq, value);
                foreach (Vars v in vList)
                    if (v is VarsPattern) ((VarsPattern)v).Sequence = value;
            }
        }

        public VarsTrackClearance TrackClearance
        {
            get { return tc; }
            set { tc = Replace(tc, value); }
        }

        public VarsTransitDetectors TransitDetectors
        {
            get { return transDetect; }
            set { transDetect = Replace(transDetect, value); }
        }

        public VarsTransitGreenTime TransitGreenTime
        {
            get { return transGT; }
            set { transGT = Replace(transGT, value); }
        }

        public VarsTransitPriority TransitPriority
        {
            get { return transPri; }
            set { transPri = Replace(transPri, value); }
        }

        /// <summary>
        /// Puts the new section in place of the old one in the list that Write and Clear use.
        /// </summary>
        private T Replace<T>(T old, T value) where T : Vars
        {
            // The old object must still be in vList. If IndexOf returns -1, the indexer throws
            // ArgumentOutOfRangeException before the return, so the caller's field keeps the old
            // section.
            vList[vList.IndexOf(old)] = value;
            return value;
        }

        public void Clear()
        {
            // Calls clear on each listed section. Globals is not listed, so it keeps its values.
            foreach (Vars v in vList)
                v.clear();
        }

        public bool Write(Writer writer)
        {
            // Supplies a default message for the globals header.
            return Write(writer, "Converted from NEMA");
        }

        public bool Write(Writer writer, string globalMsg)
        {
            // Becomes false when any section's writeToFile reports failure, but the loop still
            // writes the remaining sections.
            bool ret = true;
            try
            {
                // Globals are written before any section; the literal arguments are passed to the
                // writer unchanged.
                writer.writeGlobals(globalMsg, "01.60.00", "", 1, 0, Globals);
                foreach (Vars v in vList)
                {
                    if (!v.writeToFile(writer))
                        ret = false;
                }
            }
            catch (Exception e)
            {
                // The exception goes on to the caller, after the finally block has closed the
                // file.
                throw e;
            }
            finally
            {
                // Runs on success and on failure, so the writer is closed once Write returns or
                // throws.
                writer.CloseFile();
            }
            return ret;
        }
    }
}
