using System;
using System.IO;

namespace RenreTor {
    /// <summary>
    /// Writes an .rbc file, the counterpart of <see cref="Reader"/>. The file is the RBC layout Reader recognises:
    /// a version byte, the "RBC" signature, the RBC header pages (page(n) - header) and then the controller pages (page(n)).
    /// Every value is put at the page, offset, width and scale Reader reads it from; bytes nothing feeds stay zero.
    /// The whole image is built in memory and written to disk by CloseFile().
    /// </summary>
    public class Writer {
        private const int header = 2048;
        private const byte formatVersion = 1;
        private bool hasTrailEnableBug;
        private bool hasPatternMinGreenBug;
        private bool hasReserviceInhibitBug;
        private bool ext64;
        private byte[] buf;
        FileStream fs;

        /// <summary>
        /// Creates (or overwrites) the file for writing.
        /// </summary>
        /// <param name="fileName">path of the .rbc file</param>
        /// <returns>true on success, false if the file cannot be created</returns>
        public bool Load(string fileName) {
            try {
                // FileMode.Create truncates an existing file at once, even if CloseFile is never
                // called.
                fs = new FileStream(fileName, FileMode.Create, FileAccess.Write);
            }
            catch (Exception) { return false; }
            // page(157) is the end of page 156, the last page used. The buffer is 42497 bytes, and
            // no write method may run before a successful Load has created it.
            buf = new byte[page(157)];
            buf[0] = formatVersion;
            putChars(1, "RBC", 3);
            return true;
        }

        /// <summary>
        /// Writes the file image and closes the file. Further calls do nothing.
        /// </summary>
        public void CloseFile() {
            if (fs == null) return;
            // The finally block closes the stream even if Write throws. Clearing fs makes later
            // calls return at once.
            try { fs.Write(buf, 0, buf.Length); }
            finally { fs.Close(); fs = null; }
        }

        /// <summary>
        /// Writes the global information of the editor (what Reader.ReadGlobals reads).
        /// </summary>
        public void writeGlobals(OBLENOR gp) {
            writeGlobals(gp.NoteBox, gp.FileVersion, gp.VissimVersion, gp.SCName, gp.FrequencyType, gp.Enable64Detectors, gp.Globals);
        }

        /// <summary>
        /// Writes the global information without an editor (e.g. a converted NEMA file); the VISSIM version is left empty.
        /// </summary>
        /// <param name="notes">notes text</param>
        /// <param name="fileVersion">file version, "dd.dd.dd"</param>
        /// <param name="scName">signal controller name</param>
        /// <param name="enable64Detectors">non-zero: keep room for vehicle detectors 33-64 (notes up to 93, name up to 77 characters)</param>
        /// <param name="frequencyType">0 none, 1 min of all controllers, 2 max of all controllers, 3 resolution</param>
        /// <param name="globals">transition mode and offset reference</param>
        public void writeGlobals(string notes, string fileVersion, string scName, int enable64Detectors, int frequencyType, Globals globals) {
            // The private overload takes frequencyType before the 64-detector flag, the reverse of
            // this method's parameter order.
            writeGlobals(notes, fileVersion, "", scName, frequencyType, enable64Detectors != 0, globals);
        }

        private void writeGlobals(string notes, string fileVersion, string vissimVersion, string scName, int frequencyType, bool enable64, Globals g) {
            notes = notes ?? "";
            scName = scName ?? "";
            int p = rbc(0);
            // Room for detectors 33-64 exists only when both texts are short enough. Notes take
            // bytes 0-92 and the name bytes 140-216, each followed by "$$$". That leaves 96-127
            // and 220-251 for sixteen 2-byte numbers each. Otherwise the flag is cleared and
            // writeDetectorsExt writes nothing.
            ext64 = enable64 && notes.Length < 94 && scName.Length < 78;
            if (ext64) {
                putChars(p, notes, 93);
                putChars(p + 93, "$$$", 3);
                putChars(p + 140, scName, 77);
                putChars(p + 217, "$$$", 3);
            }
            else {
                putChars(p, notes, 128);
                putChars(p + 140, scName, 112);
            }
            putVersion(p + 128, vissimVersion);
            // Each version part needs two digits. "1.4.2" stores the bytes 1,4,2,0,0,0, which read
            // back as major 14, minor 20 and build 0.
            putVersion(p + 134, fileVersion);
            // Types 1-3 set one flag byte at p + 253, 254 or 255. Any other value leaves all three
            // bytes zero.
            if (frequencyType >= 1 && frequencyType <= 3)
                buf[p + 252 + frequencyType] = 1;
            put(page(39) + 4, (int)g.TransitionMode);
            put(page(39) + 6, (int)g.OffsetReference);

            // same controller bugs as Reader.checkBug, so tables go where Reader will look for them
            int major = buf[p + 134] * 10 + buf[p + 135], minor = buf[p + 136] * 10 + buf[p + 137], build = buf[p + 138] * 10 + buf[p + 139];
            bool old = major <= 1;
            hasReserviceInhibitBug = old && (minor == 4 || minor == 5);
            hasTrailEnableBug = old && minor == 4 && build <= 2;
            hasPatternMinGreenBug = old && (minor == 4 && build <= 3 || minor == 5 && build <= 1);
        }

        /// <summary>
        /// Writes vehicle detector numbers 33-64 into the notes/controller name extension (only if writeGlobals left room for them).
        /// </summary>
        public void writeDetectorsExt(VarsDetectors ds) {
            // ext64 is set only by writeGlobals, so nothing is written unless it ran first and
            // left room.
            if (!ext64) return;
            for (int i = 0; i < 16; i++) {
                putInt16(rbc(0) + 96 + 2 * i, ds.DetectorNumber[32 + i]);
                putInt16(rbc(0) + 220 + 2 * i, ds.DetectorNumber[48 + i]);
            }
        }

        /// <summary>
        /// Writes the Basic table.
        /// </summary>
        public void write(VarsBasic b) {
            for (int v = 0; v < 16; v++) {
                putInt16(rbc(2) + 2 * v, b.SigGrNum[v]);
                putInt16(rbc(2) + 32 + 2 * v, b.PedPhase[v]);
                putChars(rbc(2) + 96 + 5 * v, b.SignalGroupName[v], 5);
                int ph = phase(v);
                put(ph, b.Walk[v]);
                put(ph + 1, b.PedClr[v]);
                put(ph + 2, b.MinGreen[v]);
                tenths(ph + 5, b.VehExt[v]);
                put(ph + 13, b.Max1[v]);
                tenths(ph + 16, b.Yellow[v]);
                tenths(ph + 17, b.RedClr[v]);
                put(rbc(3) + 72 + v, b.BalanceMaxSpeed[v]);
            }
            putBits(page(19), b.StartUp);
            putBits(page(2), b.MinRecalls);
            putBits(page(2) + 2, b.MaxRecalls);
            putBits(page(2) + 4, b.PedRecalls);
            putBits(page(2) + 10, b.SoftRecall);
            putBits(page(2) + 14, b.DualEntry);
            putBits(rbc(5) + 128, b.NSETypeRecall);
        }

        /// <summary>
        /// Writes the Advanced table.
        /// </summary>
        public void write(VarsAdvanced a) {
            for (int c = 0; c < 16; c++) {
                int ph = phase(c);
                put(ph + 19, a.MaxExt[c]);
                put(ph + 14, a.Max2[c]);
                put(ph + 15, a.Max3[c]);
                put(ph + 23, a.CSMinGreen[c]);
                tenths(ph + 18, a.RedRevert[c]);
                tenths(ph + 3, a.AddedInitial[c]);
                put(ph + 4, a.MaxInitial[c]);
                tenths(ph + 7, a.MinGap[c]);
                put(ph + 9, a.ReduceAfter[c]);
                put(ph + 10, a.TTReduce[c]);
                put(ph + 21, a.DelayWalk[c]);
            }
            int p2 = page(2);
            putBits(p2 + 52, a.WalkExpand);
            putBits(p2 + 12, a.WalkRest);
            putBits(p2 + 56, a.PedRecycle);
            putBits(p2 + 24, a.PedScramble);
            putBits(p2 + 20, a.YelLock);
            putBits(p2 + 22, a.RedLock);
            putBits(p2 + 60, a.NoTermCall);
            putBits(p2 + 8, a.CondService);
            putBits(rbc(5) + 146, a.CNA);
        }

        /// <summary>
        /// Writes the Overlap table (overlaps 1-8 on pages 21/80, 9-16 on pages 22/81).
        /// </summary>
        public void write(VarsOverlap o) {
            for (int c = 0; c < 16; c++) {
                put(rbc(2) + 64 + 2 * c, o.OverlapNumbers[c]);
                // Records are 30 bytes, eight per page (240 bytes).
                int p = page(21 + c / 8) + c % 8 * 30, q = page(80 + c / 8) + c % 8 * 30;
                tenths(p + 23, o.DelayGreen[c]);
                tenths(p + 24, o.TrailGreen[c]);
                tenths(p + 25, o.YellowClr[c]);
                tenths(p + 26, o.RedClr[c]);
                putBits(p, o.ParentPhase[c]);
                putBits(p + 4, o.NegativeVehicle[c]);
                putBits(p + 6, o.NegativeGreen[c]);
                putBits(p + 10, o.NegativeOverlap[c]);
                // Under the trail enable controller bug, the mask goes to offset 10 of the page
                // 80/81 record instead of offset 8 of the page 21/22 record.
                putBits(hasTrailEnableBug ? q + 10 : p + 8, o.TrailEnable[c]);
                putBits(q + 12, o.DelayEnable[c]);
            }
        }

        /// <summary>
        /// Writes one pattern (VarsPattern.PatternNumber).
        /// </summary>
        public void write(VarsPattern p) {
            writePattern(p, false);
        }

        /// <summary>
        /// Writes one custom sequence pattern (the values Reader.read(VarsPatternAlt) reads).
        /// </summary>
        public void write(VarsPatternAlt p) {
            writePattern(p, true);
        }

        private void writePattern(VarsPattern p, bool alt) {
            // The packed layouts below hold patterns 1-8. For example, explicit force offs at
            // rbc(5) + 180 to 187 run straight into the permissives at 188.
            int k = p.PatternNumber - 1;
            PatternGlobal g = p.Globals;
            put(rbc(5) + 234 + k, p.StartOfGreen);
            putBits(rbc(5) + 130 + 2 * k, p.NSEMaxRecall);
            putBits(rbc(5) + 148 + 2 * k, p.CNA);
            // A custom sequence pattern writes every other location of the normal pattern with the
            // same number, so whichever is written last wins there.
            if (!alt) {
                putBits(rbc(5) + 164 + 2 * k, p.Lead);
                put(rbc(5) + 180 + k, (int)g.ExplicitForceOffs);
                put(rbc(5) + 188 + k, (int)g.ExplicitPermissives);
                put(page(141) + k, (int)g.AltPattern1);
                put(page(141) + 32 + k, (int)g.AltPattern2);
            }

            // There are two 108-byte records per page, so patterns 1-8 occupy pages 3-6; pattern 3
            // starts at page(4).
            int p3 = page(3 + k / 2) + k % 2 * 108;
            put(p3, g.cyLen);
            put(p3 + 1, g.off);
            putBits(p3 + 100, p.Coordinated);
            putBits(p3 + 98, p.WalkRest);
            put(p3 + 89, (int)g.PermissiveMode);
            putInt16BE(p3 + 104, (int)g.WalkRestMode);
            putInt16BE(p3 + 94, (int)g.MaxGreenMode);

            // There are two 94-byte records per page on pages 82-85.
            // write(VarsCoordinatedGreenTime) uses bytes 0-15 and 32-49 of the same records, which
            // do not overlap these.
            int p82 = page(82 + k / 2) + k % 2 * 94;
            put(p82 + 64, (int)g.PedPermMode);
            putBits(p82 + 78, p.FloatForceOff);
            putBits(p82 + 88, p.MaxInhibit);
            putBits(p82 + 84, p.VehPedPermissive);

            // There are six 40-byte records per page: patterns 1-6 on page 26 and 7-8 on page 27.
            int p26 = page(26 + k / 6) + k % 6 * 40;
            putBits(p26 + 14, p.Max2);
            putBits(p26 + 16, p.Max3);
            putBits(p26 + 22, p.VehOmit);
            putBits(p26 + 24, p.PedOmit);
            putBits(p26 + 12, p.PedRecall);
            putBits(p26 + 8, p.MinRecall);
            putBits(p26 + 10, p.MaxRecall);

            // explicit force offs: the controller split column holds the worst case splits
            bool off = g.ExplicitForceOffs == forceOffMode.Off;
            // Sixteen 7-bit values take 14 bytes. Patterns 1-4 fill rbc(3) + 88 to 143, just
            // before the stop weights at 144. Patterns 5-8 fill rbc(6) 0-55, ending where the sub
            // call IDs of detectors 33-40 start.
            int wf1 = k < 4 ? rbc(3) + 88 + k * 14 : rbc(6) + (k - 4) * 14;
            for (int c = 0; c < 16; c++) {
                put(rbc(5) + 16 * k + c, p.ForceOff[c]);
                put(rbc(4) + 16 * k + c, p.PermStart[c]);
                put(rbc(4) + 128 + 16 * k + c, p.PermEnd[c]);
                // The pattern record and the rbc(7) column always get opposite members. When
                // explicit force offs are Off, the record gets Splits and the column gets
                // WorstCaseSplits; otherwise it is the reverse.
                put(p3 + 5 + c, off ? p.Splits[c] : p.WorstCaseSplits[c]);
                put(rbc(7) + 16 * k + c, off ? p.WorstCaseSplits[c] : p.Splits[c]);
                put(p3 + 21 + c, p.FloatingGreen[c]);
                put(p3 + 69 + c, p.PermMinGreen[c]);
                put(p3 + 37 + c, p.TransitionMin[c]);
                put(p3 + 53 + c, p.TransitionMax[c]);
                put(p82 + 16 + c, p.SplitsExt[c]);

                // With the pattern minimum green controller bug, every record moves one 12-byte
                // slot earlier; pattern 2, phase 1 uses index 15 instead of 16. There are 21
                // records per page, so index 21 starts page 55.
                int i = k * 16 + c - (hasPatternMinGreenBug ? 1 : 0);
                int p54 = page(54 + i / 21) + 12 * (i % 21);
                put(p54 + 4, p.MinGreen[c]);
                tenths(p54 + 6, p.VehExt[c]);
                put(p54 + 5, p.AlternativeMax[c]);

                // Weights are stored in tenths as 7-bit values, so 1.5 becomes 15 and the usable
                // range is 0 to 12.7.
                put7Bit(wf1, c, round(p.BalanceWFDelay[c] * 10));
                put7Bit(rbc(3) + 144 + k * 14, c, round(p.BalanceWFNumStops[c] * 10));
                put7Bit(rbc(7) + 128 + k * 14, c, round(p.BalanceWFQueueLen[c] * 10));
            }
        }

        /// <summary>
        /// Writes the phase conflict matrix.
        /// </summary>
        public void write(VarsConflictPhases p) {
            for (int i = 0; i < 16; i++) {
                bool[] row = new bool[16];
                for (int j = 0; j < 16; j++)
                    row[j] = p.Conflicts[i, j];
                putBits(page(20) + 100 + 2 * i, row);
            }
        }

        /// <summary>
        /// Writes the ring/barrier sequence.
        /// </summary>
        public void write(VarsSequence s) {
            for (int c2 = 0; c2 < 16; c2++) {
                for (int c = 0; c < 4; c++)
                    put(page(20) + 4 + 16 * c + c2, s.Cell[c, c2]);
                put(page(20) + 68 + c2, s.Barriers[c2] ? 1 : 0);
            }
        }

        /// <summary>
        /// Writes an alternate sequence as its list of phases; Reader places them back into rings and barriers from the main sequence.
        /// </summary>
        public void write(VarsSequenceAlt s) {
            byte[] seq = new byte[16];
            s.MakeCustomSubSequence(ref seq);
            // Each alternate sequence takes sixteen bytes, so numbers 1-16 fill page 156 exactly.
            Array.Copy(seq, 0, buf, page(156) + (s.AltSequenceNumber - 1) * 16, 16);
        }

        /// <summary>
        /// Writes the pattern schedule.
        /// </summary>
        public void write(VarsPatternSchedule ps) {
            for (int i = 0; i < 8; i++) {
                // Each 9-byte record holds one byte, then a 4-byte value, then four sub call IDs
                // from write(VarsDetectors). The eight records end at 71, before BalanceMaxSpeed
                // at 72.
                put(rbc(3) + 9 * i, ps.Schedule[0, i]);
                putInt32(rbc(3) + 9 * i + 1, ps.Schedule[1, i]);
            }
        }

        /// <summary>
        /// Writes the vehicle detector table (numbers of detectors 33-64 go through writeDetectorsExt).
        /// </summary>
        public void write(VarsDetectors ds) {
            for (int g = 0; g < 64; g++) {
                if (g < 32) putInt16(rbc(1) + 2 * g, ds.DetectorNumber[g]);
                // There are ten 22-byte records per page, so detectors 1-64 span pages 45-51.
                int d = page(45 + g / 10) + g % 10 * 22;
                tenths(d + 14, ds.Delay[g]);
                tenths(d + 15, ds.Extend[g]);
                tenths(d + 16, ds.CarryOver[g]);
                put(d + 21, ds.QueueLimit[g]);
                put(d + 18, ds.DetectorMode[g]);
                put(d + 19, ds.AddedInitialMode[g]);
                putBits(d, ds.Call[g]);
                putBits(d + 10, ds.YellowLock[g]);
                putBits(d + 12, ds.RedLock[g]);
                putBits(d + 2, ds.ExtendPhases[g]);
                putBits(d + 4, ds.XSwitchPhases[g]);
                // Sub call IDs of detectors 1-32 occupy bytes 5-8 of each 9-byte schedule record
                // at rbc(3), four per record. The rest go to free bytes on rbc(6) and rbc(7).
                put(g < 32 ? rbc(3) + g / 4 * 9 + 5 + g % 4 : g < 40 ? rbc(6) + 56 + g - 32 : g < 48 ? rbc(6) + 248 + g - 40 : rbc(7) + 240 + g - 48,
                    ds.BalanceSubCallID[g]);
                // 64 seven-bit values take 56 bytes, rbc(6) + 192 to 247.
                put7Bit(rbc(6) + 192, g, ds.BalanceCallID[g]);
            }
        }

        /// <summary>
        /// Writes the pedestrian detector table.
        /// </summary>
        public void write(VarsPedDetectors pd) {
            for (int i = 0; i < 16; i++) {
                putInt16(rbc(1) + 64 + 2 * i, pd.DetectorNumber[i]);
                putBits(page(103) + i * 16, pd.CallPeds[i]);
            }
        }

        /// <summary>
        /// Writes the queue detection table.
        /// </summary>
        public void write(VarsQueueDetection qd) {
            for (int i = 0; i < 16; i++) {
                int q = page(140) + i * 16;
                putInt16BE(q, qd.DelayOn[i]);
                putInt16BE(q + 2, qd.DelayOff[i]);
                put(q + 8, qd.DetectorNumber[i]);
                put(q + 10, qd.Action[i]);
                put(q + 11, qd.ActionIndex[i]);
                put(q + 12, qd.ControlType[i]);
            }
        }

        /// <summary>
        /// Writes the preempt table.
        /// </summary>
        public void write(VarsPreempt p) {
            for (int i = 0; i < p.PreemptSize; i++) {
                int p40 = page(40) + 52 * i, p43 = page(43) + 38 * i, p133 = page(133) + 24 * i;
                put(p40 + 33, p.Enabled[i]);
                put(p40 + 50, p.ExitMode[i]);
                put(p43 + 1, p.ChangePhaseNext[i]);
                putBits(p40 + 24, p.EnablePhases[i]);
                putBits(p40 + 28, p.PreemptInputs[i]);
                put(p40 + 42, p.StartGreen[i]);
                put(p40 + 45, p.StartWalk[i]);
                put(p40 + 46, p.StartPedClr[i]);
                putBits(p43 + 26, p.ZeroPhaseWalk[i]);
                putBits(p43 + 28, p.ZeroPhaseClear[i]);
                putBits(p43 + 30, p.ZeroPhaseGreen[i]);
                putBits(p43 + 36, p.ZeroOvlGreen[i]);
                // With the reservice inhibit bug, each value is one byte at offsets 6 and 8;
                // otherwise each is a 2-byte big endian word there.
                if (hasReserviceInhibitBug) {
                    put(p133 + 6, p.ReserviceInSame[i]);
                    put(p133 + 8, p.ReserviceInAll[i]);
                }
                else {
                    putInt16BE(p133 + 6, p.ReserviceInSame[i]);
                    putInt16BE(p133 + 8, p.ReserviceInAll[i]);
                }
                put(page(109) + i, p.ServicePriority[i]);
            }
        }

        /// <summary>
        /// Writes the preempt dwell / exit permits.
        /// </summary>
        public void write(VarsPreemptExit p) {
            for (int i = 0; i < p.PreemptSize; i++) {
                int p40 = page(40) + 52 * i;
                putBits(p40 + 16, p.DwellVehPermit[i]);
                putBits(p40 + 18, p.DwellPedPermit[i]);
                putBits(p40 + 20, p.DwellOvlPermit[i]);
                putBits(p40 + 34, p.ExitVehPermit[i]);
                putBits(p40 + 36, p.ExitPedPermit[i]);
            }
        }

        /// <summary>
        /// Writes the preempt inputs (10 inputs; 7 records on page 43, the rest on page 44).
        /// </summary>
        public void write(VarsPreemptInput p) {
            // Sixteen entries make putBits fill two bytes; only the first ten can be set.
            bool[] stopline = new bool[16];
            for (int i = 0; i < 10; i++) {
                stopline[i] = p.DetectorType[i] != 0;
                putInt16(rbc(1) + 182 + 2 * i, p.Presence[i]);
                putInt16(rbc(1) + 202 + 2 * i, p.CheckIn[i]);
                putInt16(rbc(1) + 222 + 2 * i, p.CheckOut[i]);
                // Records are 38 bytes: inputs 1-7 on page 43 and 8-10 from the start of page 44.
                int cp = i < 7 ? page(43) + 38 * i : page(44) + 38 * (i - 7);
                put(cp + 20, p.DelayCallTime[i]);
                put(cp + 21, p.CheckOutLimitTime[i]);
                put(cp + 24, p.LockedCall[i]);
                putInt16(rbc(5) + 198 + 2 * i, p.Lateness[i]);
            }
            putBits(rbc(1) + 96, stopline);
            putBits(rbc(5) + 196, p.CallingPoint);
        }

        /// <summary>
        /// Writes the track clearance table.
        /// </summary>
        public void write(VarsTrackClearance t) {
            for (int i = 0; i < t.PreemptSize; i++) {
                int p40 = page(40) + 52 * i;
                put(p40 + 47, t.TrackClearance1[i]);
                putBits(p40, t.TC1VehPermit[i]);
                putBits(p40 + 2, t.TC1PedPermit[i]);
                putBits(p40 + 4, t.TC1OvlPermit[i]);
                put(p40 + 48, t.TrackClearance2[i]);
                putBits(p40 + 8, t.TC2VehPermit[i]);
                putBits(p40 + 10, t.TC2PedPermit[i]);
                putBits(p40 + 12, t.TC2OvlPermit[i]);
            }
        }

        /// <summary>
        /// Writes the transit priority table.
        /// </summary>
        public void write(VarsTransitPriority t) {
            for (int i = 0; i < 8; i++) {
                int tp = priority(i), p121 = page(121) + 36 * i;
                putInt16(rbc(1) + 101 + 2 * i, t.UseAsSG[i]);
                tenths(tp + 22, t.MinGreen[i]);
                tenths(tp + 23, t.Yellow[i]);
                tenths(tp + 24, t.RedClearance[i]);
                put(tp + 38, t.AdvancedCallTime[i]);
                put(tp + 27, t.Extension[i]);
                put(tp + 25, t.CallMode[i]);
                put(p121 + 19, t.Priority[i]);
                putBits(tp + 14, t.NoCallPhase[i]);
                putBits(tp, t.ParentPhase[i]);
                putBits(tp + 6, t.PriorityPhase[i]);
                putInt16BE(tp + 18, t.ReserviceSame[i]);
                putInt16BE(p121 + 26, t.ReserviceAll[i]);
            }
        }

        /// <summary>
        /// Writes the coordination priority table.
        /// </summary>
        public void write(VarsCoordinationPriority t) {
            for (int i = 0; i < 8; i++) {
                int tp = priority(i);
                putBits(tp + 2, t.VehiclePhaseOmits[i]);
                putBits(tp + 4, t.PedPhaseOmits[i]);
                put(tp + 36, t.PriorityMode[i]);
                put(tp + 39, t.ExtendLimit[i]);
            }
        }

        /// <summary>
        /// Writes the free run priority table.
        /// </summary>
        public void write(VarsFreeRunPriority t) {
            for (int i = 0; i < 8; i++) {
                int tp = priority(i), p121 = page(121) + 36 * i;
                putBits(tp + 10, t.VehiclePhaseOmits[i]);
                putBits(tp + 12, t.PedPhaseOmits[i]);
                put(p121 + 13, t.PriorityMode[i]);
                put(p121 + 14, t.FreeRecovery[i]);
                put(p121 + 12, t.ExtendLimit[i]);
            }
        }

        /// <summary>
        /// Writes the transit detector table.
        /// </summary>
        public void write(VarsTransitDetectors t) {
            bool[] type = new bool[8];
            for (int i = 0; i < 8; i++) {
                type[i] = t.DetectorType[i] != 0;
                int d = page(110) + 16 * i;
                putBits(d + 2, t.Call[i]);
                // n = 1 writes one byte, so only entries 0-7 count.
                putBits(d + 1, t.CallLRV[i], 1);
                putBits(d + 14, t.CheckOut[i], 1);
                tenths(d + 8, t.DelayTime[i]);
                tenths(d + 9, t.ExtendTime[i]);
                put(d + 11, t.TravelTime[i]);
                put(d + 13, t.TravelTimeSlack[i]);
                putInt16BE(d + 4, t.CheckoutLimit[i]);
                put(d + 15, t.CheckoutMode[i]);
                put(page(154) + 8 + 4 * i, t.AdjustStep[i]);
                put(page(154) + 40 + 4 * i, t.AdjustMax[i]);
                putInt16(rbc(1) + 117 + 2 * i, t.Lateness[i]);
                putInt16(rbc(1) + 133 + 2 * i, t.PresenceNumber[i]);
                putInt16(rbc(1) + 149 + 2 * i, t.CheckinNumber[i]);
                putInt16(rbc(1) + 165 + 2 * i, t.CheckoutNumber[i]);
            }
            // These are single bytes at 100 and 181; the 2-byte numbers run between them at
            // 101-180.
            putBits(rbc(1) + 100, type, 1);
            putBits(rbc(1) + 181, t.CallingPoint, 1);
        }

        /// <summary>
        /// Writes the transit minimum greens.
        /// </summary>
        public void write(VarsTransitGreenTime t) {
            for (int i = 0; i < 16; i++)
                put(page(135) + i, t.MinGreen[i]);
        }

        /// <summary>
        /// Writes the coordinated minimum greens; they are the same for every pattern block (82-85).
        /// </summary>
        public void write(VarsCoordinatedGreenTime t) {
            // The same minimum greens are copied into all eight pattern records.
            for (int i = 0; i < 8; i++) {
                int pn = page(82 + i / 2) + i % 2 * 94;
                for (int j = 0; j < 16; j++) {
                    put(pn + j, t.MinGreen[j]);
                    put(pn + j + 32, t.RecoveryMinGreen[j]);
                }
                putBits(pn + 48, t.PriorityProgression);
            }
        }

        /// <summary>
        /// Writes the transit globals (alternate sequences as a single bit, see Reader.ParseBin2Pow).
        /// </summary>
        public void write(VarsTransitGlobals tg) {
            put(page(154), tg.DetectorSlack);
            put(page(154) + 2, tg.DetectorThreshold);
            // Sequence n is stored as the bit 1 << (n - 1), so 3 becomes 4 and 0 stays 0; only 1-8
            // fit in the byte.
            put(page(135) + 16, tg.FreeAltSequence > 0 ? 1 << (tg.FreeAltSequence - 1) : 0);
            put(page(82) + 71, tg.CoordAltSequence > 0 ? 1 << (tg.CoordAltSequence - 1) : 0);
        }

        /// <summary>
        /// Writes the signal controller communication channels.
        /// </summary>
        public void write(VarsSCCommunication sc) {
            int basePage = rbc(6);
            for (int c = 0; c < 16; c++) {
                putInt32(basePage + 64 + 4 * c, sc.ChannelNumber[c]);
                put(basePage + 128 + c, sc.InOut[c]);
                put(basePage + 144 + c, sc.ConnectTo[c]);
                putInt16(basePage + 160 + 2 * c, sc.Index[c]);
            }
        }

        /// <summary>
        /// The RBC header pages sit 2048 bytes before the controller pages. rbc(0) is byte 257, and
        /// rbc(7) ends at 2304, just before page(0) at 2305, so pages 0-7 fill the header exactly.
        /// </summary>
        private int page(int pageNum) {
            return header + 1 + 256 + pageNum * 256;
        }

        // RBC header page (Reader: page(n) - header)
        private int rbc(int pageNum) {
            return page(pageNum) - header;
        }

        // 32-byte phase record: phases 1-8 on page 1, 9-16 on page 0
        private int phase(int v) {
            return page(v < 8 ? 1 : 0) + v % 8 * 32;
        }

        // 52-byte priority record, 4 per page from page 52
        private int priority(int i) {
            return page(52 + i / 4) + 52 * (i % 4);
        }

        /// <summary>
        /// Halves round away from zero: 2.5 gives 3 and -2.5 gives -3.
        /// </summary>
        private static int round(double v) {
            return (int)Math.Round(v, MidpointRounding.AwayFromZero);
        }

        private void put(int pos, int v) {
            // Only the low byte is kept: 300 stores 44 and -1 stores 255.
            buf[pos] = (byte)v;
        }

        private void put(int pos, double v) {
            put(pos, round(v));
        }

        private void tenths(int pos, double v) {
            // 1.25 becomes 12.5 and rounds to 13.
            put(pos, round(v * 10));
        }

        // little endian, as BinaryReader.ReadInt16
        private void putInt16(int pos, int v) {
            buf[pos] = (byte)v;
            buf[pos + 1] = (byte)(v >> 8);
        }

        // big endian, as Reader.readInt16
        private void putInt16BE(int pos, int v) {
            buf[pos] = (byte)(v >> 8);
            buf[pos + 1] = (byte)v;
        }

        private void putInt32(int pos, int v) {
            // The low word goes first, so 0x01020304 is stored as 04 03 02 01.
            putInt16(pos, v);
            putInt16(pos + 2, v >> 16);
        }

        // inverse of Reader.parseBool: bits[k] is bit k of an n-byte big endian mask
        private void putBits(int pos, bool[] bits, int n = 2) {
            // For example, bits[0] and bits[9] set with n = 2 give the bytes 0x02, 0x01. Entries
            // past 8n are ignored, and a short array leaves the higher bits clear.
            int mask = 0;
            for (int k = 0; k < 8 * n && k < bits.Length; k++)
                if (bits[k]) mask |= 1 << k;
            for (int i = 0; i < n; i++)
                buf[pos + i] = (byte)(mask >> 8 * (n - 1 - i));
        }

        // single-byte characters, padded with '\0'
        private void putChars(int pos, string s, int len) {
            for (int i = 0; i < len; i++)
                buf[pos + i] = (byte)(s == null || i >= s.Length ? 0 : s[i] < 128 ? s[i] : '?');
        }

        // "dd.dd.dd": one byte per digit, as Reader builds the version string
        private void putVersion(int pos, string version) {
            int i = 0;
            // Non-digits are skipped and digits past the sixth are ignored; unwritten positions
            // keep their current bytes.
            foreach (char c in version ?? "")
                if (c >= '0' && c <= '9' && i < 6) buf[pos + i++] = (byte)(c - '0');
        }

        // value number index of a stream of 7-bit values, most significant bit first (inverse of Reader.Read7BitData)
        private void put7Bit(int pos, int index, int v) {
            for (int b = 0; b < 7; b++) {
                // Value index occupies stream bits 7*index to 7*index + 6, so index 2 starts in
                // byte 1 at mask 0x02. Each bit is set or cleared without touching neighbouring
                // values, and bits of v above bit 6 are dropped.
                int k = index * 7 + b, mask = 0x80 >> (k % 8);
                if ((v >> (6 - b) & 1) != 0) buf[pos + k / 8] |= (byte)mask;
                else buf[pos + k / 8] &= (byte)~mask;
            }
        }
    }
}
