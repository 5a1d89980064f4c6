/*
 * Reads traffic-controller settings from a binary file: a version byte, a 256-byte preamble, then
 * numbered 256-byte pages, filling one settings object per call. Load opens the file and checks
 * for the RBC marker, which moves every page 2048 bytes further into the file. ReadGlobals reads
 * names and versions and, from the file version, sets flags that steer later reads around layout
 * quirks, so it must run before the table readers. Each read overload seeks the one shared stream
 * to fixed offsets and decodes bytes as tenths, little- or big-endian integers, bit masks or
 * packed 7-bit values. In most readers, an early end of file ends the table quietly and any other
 * exception adds a line to Errors; a few readers have no handler and let exceptions reach the
 * caller.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

namespace RenreTor {
    /// <summary>
    /// Expected call order is Load, ReadGlobals, any table readers, then CloseFile. The bug flags
    /// and the RBC state live in fields, so results depend on Load and ReadGlobals having run on
    /// the same instance first.
    /// </summary>
    public class Reader {
        /// <summary>
        /// Holds 0 for plain files and 2048 when the RBC marker is found. page() adds it to every
        /// address, so page(n) - header gives the same absolute offset in either kind of file;
        /// page(0) - header is always 257.
        /// </summary>
        private int header;
        /// <summary>
        /// Set only by Load. It gates the fields read only from RBC files, such as signal-group
        /// numbers and names, force-offs, permissive windows and worst-case splits.
        /// </summary>
        private bool isRBC;
        /// <summary>
        /// Set by checkBug from the file version read in ReadGlobals. All three flags start false,
        /// so if ReadGlobals has not run, every reader uses the normal layout. When true,
        /// trail-enable masks are read from pages 80/81 instead of 21/22.
        /// </summary>
        private bool hasTrailEnableBug;
        /// <summary>
        /// When true, each pattern's min-green, alternative-max and extension record is read one
        /// record earlier (record index minus one).
        /// </summary>
        private bool hasPatternMinGreenBug;
        /// <summary>
        /// When true, the preempt reservice values are taken as single bytes instead of two-byte
        /// big-endian words.
        /// </summary>
        private bool hasReserviceInhibitBug;
        /// <summary>
        /// One cursor is shared by every reader. Each method sets fs.Position before its reads, so
        /// no method depends on where a previous call left the cursor.
        /// </summary>
        FileStream fs;
        BinaryReader r;

        /// <summary>
        /// Collects diagnostics across all calls; nothing in this class clears it. Load adds the
        /// file name first, and each failing table appends one line.
        /// </summary>
        string readerError = "";

        public string Errors { get { return readerError; } }

        /// <summary>
        /// Opens the file read-only and keeps it open for every later read until CloseFile. Byte 0
        /// is skipped, and bytes 1..3 are compared with "RBC" to choose header. Returns false only
        /// when opening or reading those bytes throws; a file shorter than four bytes makes
        /// ReadByte throw EndOfStreamException, which also gives false.
        /// </summary>
        public bool Load(string fileName) {
            // The name line is written before any check, so Errors always begins with it.
            readerError += "File name:  " + fileName + "\r\n";
            if (fileName != null) {
                try {
                    fs = new FileStream(fileName, FileMode.Open, FileAccess.Read);
                    fs.Position = 1;//skip version number
                    r = new BinaryReader(fs);
                    // Each byte is cast to a char, so this is a byte-for-byte match on 'R', 'B',
                    // 'C'. Any other value leaves header at 0 and isRBC false.
                    if (((char)r.ReadByte()).ToString() + ((char)r.ReadByte()).ToString() + ((char)r.ReadByte()).ToString() == "RBC")
                        { header = 2048; isRBC = true; }
                }
                catch (Exception) { return false; }
            }
            return true;
        }

        /// <summary>
        /// Guarantees an array of exactly size bytes. BinaryReader.ReadBytes returns fewer bytes
        /// when the stream ends early; the short result is then replaced by zeros after a console
        /// note. For example, asking for 2 bytes with one left gives {0, 0}. parseBool turns that
        /// into all-false masks, so a mask past the end reads as empty instead of throwing.
        /// </summary>
        public static byte[] TryReadBytes(int size, BinaryReader r) {
            byte[] bytes = r.ReadBytes(size);
            if (bytes.Length != size) {
                System.Console.WriteLine("Error in ReadBytes: " + bytes.Length + " bytes read, should have been " + size + "...");
                bytes = new byte[size];
            }
            return bytes;
        }

        /// <summary>
        /// Splits the dotted version built in ReadGlobals into major, minor and build, and sets the
        /// layout flags. Each part is the decimal text of two bytes placed side by side: bytes 0,1
        /// 0,4 0,2 give "01.04.02", which parses as 1, 4, 2 and sets all three flags. A part that
        /// fails TryParse counts as 0. Flags are only ever set here, never cleared.
        /// </summary>
        private void checkBug(string version) {
            string[] p = version.Split('.');
            int build = 0;
            int.TryParse(p[0], out int major);
            int.TryParse(p[1], out int minor);
            int.TryParse(p[2], out build);
            // Any major version above 1 keeps the normal layout for every table.
            if (major > 1) return;
            if (minor == 4) {//7710
                hasReserviceInhibitBug = true;
                // With build 2 or lower, trail-enable bits are on pages 80/81 (see
                // read(VarsOverlap)). With build 3 or lower, pattern min-green records are shifted
                // by one (see read(VarsPattern)).
                if (build <= 2) hasTrailEnableBug = true;
                if (build <= 3) hasPatternMinGreenBug = true;
            }
            if (minor == 5) {//7750
                hasReserviceInhibitBug = true;
                // Minor 5 shifts the pattern records only up to build 1 and leaves trail-enable
                // where it normally is.
                if (build <= 1) hasPatternMinGreenBug = true;
            }
        }

        /// <summary>
        /// Reads the note, the versions, the frequency type, the signal-controller name and two
        /// global modes into gp. It must run before the table readers because it calls checkBug.
        /// Offsets are relative to page(0) - header (absolute 257 onward), except the page(39)
        /// values, which move with the RBC shift. The first exception stops the method, leaves the
        /// rest of gp as it was, and adds one line to Errors.
        /// </summary>
        public void ReadGlobals(OBLENOR gp) {
            try {
                fs.Position = page(0) - header;
                // ReadChars uses the reader's default UTF-8 decoding. For single-byte text, the 93
                // chars are bytes 0..92 and the next 3 are bytes 93..95.
                string noteboxInt = new string(r.ReadChars(93));
                string noteboxExt = new string(r.ReadChars(3));
                // A "$$$" marker means bytes 96..127 hold detector numbers 33..48, which
                // readDetectorsExt reads, instead of text, so the note stops at 93 chars. Without
                // the marker, the note runs to 128 chars.
                if (noteboxExt.Equals(@"$$$")) {
                    gp.NoteBox = noteboxInt;
                    gp.Enable64Detectors = true;
                }
                else {
                    gp.NoteBox = noteboxInt + noteboxExt + new string(r.ReadChars(32));
                    gp.Enable64Detectors = false;
                }

                fs.Position = page(0) - header + 134;
                // Six bytes, each written as its decimal value, joined in three dotted pairs.
                // checkBug relies on this exact two-dot form to find three parts.
                gp.FileVersion = "" + r.ReadByte() + r.ReadByte() + "." + r.ReadByte() + r.ReadByte() + "." + r.ReadByte() + r.ReadByte();
                checkBug(gp.FileVersion);
                // The Vissim version sits just before the file version, at bytes 128..133, in the
                // same six-byte form.
                fs.Position = page(0) - header + 128;
                gp.VissimVersion = "" + r.ReadByte() + r.ReadByte() + "." + r.ReadByte() + r.ReadByte() + "." + r.ReadByte() + r.ReadByte();
                // The three flag bytes are checked in order and a later one overrides an earlier
                // one. If bytes 253 and 255 are both 1, the type is 3; if none is 1, it stays 0.
                gp.FrequencyType = 0;
                fs.Position = page(0) - header + 253;
                if (r.ReadByte() == 1)
                    gp.FrequencyType = 1;
                fs.Position = page(0) - header + 254;
                if (r.ReadByte() == 1)
                    gp.FrequencyType = 2;
                fs.Position = page(0) - header + 255;
                if (r.ReadByte() == 1)
                    gp.FrequencyType = 3;
                //skip over file version on PP
                fs.Position = page(0) - header + 140;
                string SCNameInt = new string(r.ReadChars(77));
                string SCNameExt = new string(r.ReadChars(3));
                // Uses the same marker scheme as the note. With "$$$" at bytes 217..219, bytes
                // 220..251 hold detector numbers 49..64; otherwise the name continues for 32 more
                // chars.
                if (SCNameExt.Equals(@"$$$")) {
                    gp.SCName = SCNameInt;
                }
                else {
                    gp.SCName = SCNameInt + SCNameExt + new string(r.ReadChars(32));
                    gp.Enable64Detectors = false;
                }
                gp.SCName = gp.SCName.TrimEnd('\0'); // the name without the file's padding
                // page(39) is not reduced by header, so in RBC files these two bytes come from
                // 2048 bytes further on than the page(0) - header fields above.
                fs.Position = page(39) + 4;
                gp.Globals.TransitionMode = (TransitionMode)r.ReadByte();
                fs.Position = page(39) + 6;
                gp.Globals.OffsetReference = (Reference)r.ReadByte();

                // Recomputed from the lengths, which overrides the values set above. NoteBox is 93
                // chars only when its marker was present, and SCName is under 78 chars only if its
                // marker was present or its long form ended in enough nulls. Both must hold for 64
                // detectors.
                gp.Enable64Detectors = gp.NoteBox.Length < 94 && gp.SCName.Length < 78;
            }
            catch { readerError += "Global information was not read in.\r\n"; }
        
        }

        /// <summary>
        /// Fills detector numbers 33..64 (indices 32..63) from the two 32-byte spans that the "$$$"
        /// markers free in page(0) - header. Values are little-endian Int16. For example, i = 5
        /// reads bytes 106..107 into index 37 and bytes 230..231 into index 53. The method does not
        /// check Enable64Detectors itself.
        /// </summary>
        public void readDetectorsExt(VarsDetectors ds) {
            try{
                for (int i = 0; i < 16; i++) // extended veh # (dets 33-48)
                {
                    fs.Position = page(0) - header + 96 + 2 * i;
                    ds.DetectorNumber[32 + i] = r.ReadInt16();
                    fs.Position = page(0) - header + 220 + 2 * i;
                    ds.DetectorNumber[48 + i] = r.ReadInt16();
                }
            }
            catch { readerError += "Extended detector information was not read in.\r\n"; }
        }

        /// <summary>
        /// Phase timings come from 32-byte records, eight per page. page(1) holds indices 0..7 and
        /// page(0) holds indices 8..15, which is why the first loop writes v + 8. Bytes stored in
        /// tenths are divided by 10, so 35 becomes 3.5. Signal-group numbers, ped phases and names
        /// exist only in RBC files and are indexed straight 0..15. Recall fields are 16-bit phase
        /// masks decoded by parseBool.
        /// </summary>
        public void read(VarsBasic b) {
            try {
                for (int v = 0; v < 8; v++) {
                    if (isRBC) {
                        // Layout of page(2) - header: Int16 signal-group numbers at 0..31, Int16
                        // ped phases at 32..63, overlap numbers at 64..95 (used by
                        // read(VarsOverlap)), and 5-char names from 96, so name 16 ends at byte
                        // 175.
                        fs.Position = page(2) - header + 2 * v;
                        b.SigGrNum[v] = r.ReadInt16();
                        fs.Position = page(2) - header + 32 + 2 * v;
                        b.PedPhase[v] = r.ReadInt16();

                        fs.Position = page(2) - header + 96 + 5 * v;
                        // Short names are padded with nulls, which are removed here.
                        b.SignalGroupName[v] = new string(r.ReadChars(5)).Trim('\0');
                    }

                    // Record offsets used by read(VarsBasic) and read(VarsAdvanced): 0 walk, 1 ped
                    // clearance, 2 min green, 3 added initial, 4 max initial, 5 vehicle extension,
                    // 7 min gap, 9 reduce after, 10 time to reduce, 13..15 max 1..3, 16 yellow, 17
                    // red clearance, 18 red revert, 19 max extension, 21 delay walk, 23 CS min
                    // green. For example, v = 3 starts at page(0) + 96.
                    int phaseRecord = v * 32 + page(0);
                    fs.Position = phaseRecord + 2;
                    b.MinGreen[v + 8] = r.ReadByte();
                    fs.Position = phaseRecord + 5;
                    b.VehExt[v + 8] = r.ReadByte() / (double)10;
                    fs.Position = phaseRecord + 13;
                    b.Max1[v + 8] = r.ReadByte();
                    fs.Position = phaseRecord + 16;
                    b.Yellow[v + 8] = r.ReadByte() / (double)10;
                    fs.Position = phaseRecord + 17;
                    b.RedClr[v + 8] = r.ReadByte() / (double)10;
                    fs.Position = phaseRecord;
                    b.Walk[v + 8] = r.ReadByte();
                    fs.Position = phaseRecord + 1;
                    b.PedClr[v + 8] = r.ReadByte();
                }

                for (int v = 0; v < 8; v++) {
                    if (isRBC) {
                        // The same RBC tables, second half: v = 2 (index 10) reads the Int16 at
                        // bytes 20..21 and the name at bytes 146..150.
                        fs.Position = page(2) - header + 2 * (v + 8);
                        b.SigGrNum[v + 8] = r.ReadInt16();
                        fs.Position = page(2) - header + 32 + 2 * (v + 8);
                        b.PedPhase[v + 8] = r.ReadInt16();

                        fs.Position = page(2) - header + 96 + 5 * (v + 8);
                        b.SignalGroupName[v + 8] = new string(r.ReadChars(5)).Trim('\0');
                    }

                    int phaseRecord = v * 32 + page(1);
                    fs.Position = phaseRecord + 2;
                    b.MinGreen[v] = r.ReadByte();
                    fs.Position = phaseRecord + 5;
                    b.VehExt[v] = r.ReadByte() / (double)10;
                    fs.Position = phaseRecord + 13;
                    b.Max1[v] = r.ReadByte();
                    fs.Position = phaseRecord + 16;
                    b.Yellow[v] = r.ReadByte() / (double)10;
                    fs.Position = phaseRecord + 17;
                    b.RedClr[v] = r.ReadByte() / (double)10;
                    fs.Position = phaseRecord;
                    b.Walk[v] = r.ReadByte();
                    fs.Position = phaseRecord + 1;
                    b.PedClr[v] = r.ReadByte();
                }

                // Sixteen per-phase bytes at 72..87 of page(3) - header. They sit between the
                // schedule entries (0..71) and the packed balance-delay data that starts at 88.
                for (int v = 0; v < 16; v++) {
                    fs.Position = page(3) - header + 72 + v;
                    b.BalanceMaxSpeed[v] = r.ReadByte();
                }

                // Reads a 2-byte big-endian mask; parseBool maps bit k of the word to phase index
                // k.
                fs.Position = page(19);
                b.StartUp = parseBool(TryReadBytes(2, r));

                // Phase-mask words at the start of the RBC-shifted page 2: 0 min recall, 2 max
                // recall, 4 ped recall, 10 soft recall, 14 dual entry. read(VarsAdvanced) reads
                // the words at 8, 12, 20, 22, 24, 52, 56 and 60.
                int page2 = page(2);
                fs.Position = page2;
                b.MinRecalls = parseBool(TryReadBytes(2, r));
                fs.Position = page2 + 2;
                b.MaxRecalls = parseBool(TryReadBytes(2, r));
                fs.Position = page2 + 4;
                b.PedRecalls = parseBool(TryReadBytes(2, r));
                fs.Position = page2 + 10;
                b.SoftRecall = parseBool(TryReadBytes(2, r));
                fs.Position = page2 + 14;
                b.DualEntry = parseBool(TryReadBytes(2, r));

                // This is the global NSE recall word. Per-pattern words follow it at 130, 132 and
                // so on (see read(VarsPattern)).
                fs.Position = page(5) - header + 128;
                b.NSETypeRecall = parseBool(TryReadBytes(2, r));
            }
            catch (EndOfStreamException) { }
            catch { readerError += "Problems reading Basic table, not all data was read.\n"; }
        }

        /// <summary>
        /// Uses the same two-page phase-record scheme as read(VarsBasic) but other offsets: page(0)
        /// fills indices 8..15 first, then page(1) fills 0..7. Red revert, added initial and min
        /// gap are stored in tenths; the rest are whole bytes. The method ends with eight
        /// phase-mask words from the RBC-shifted page 2 and the global CNA word. A truncated file
        /// ends the table quietly with the fields read so far.
        /// </summary>
        public void read(VarsAdvanced v) {
            try {
                for (int c = 0; c < 8; c++) {
                    int phaseRecord = c * 32 + page(0);
                    fs.Position = phaseRecord + 19;
                    v.MaxExt[c + 8] = r.ReadByte();
                    fs.Position = phaseRecord + 14;
                    v.Max2[c + 8] = r.ReadByte();
                    fs.Position = phaseRecord + 15;
                    v.Max3[c + 8] = r.ReadByte();
                    fs.Position = phaseRecord + 23;
                    v.CSMinGreen[c + 8] = r.ReadByte();

                    fs.Position = phaseRecord + 18;
                    v.RedRevert[c + 8] = r.ReadByte() / (double)10;
                    fs.Position = phaseRecord + 3;
                    v.AddedInitial[c + 8] = r.ReadByte() / (double)10;
                    fs.Position = phaseRecord + 4;
                    v.MaxInitial[c + 8] = r.ReadByte();
                    fs.Position = phaseRecord + 7;
                    v.MinGap[c + 8] = r.ReadByte() / (double)10;
                    fs.Position = phaseRecord + 9;
                    v.ReduceAfter[c + 8] = r.ReadByte();
                    fs.Position = phaseRecord + 10;
                    v.TTReduce[c + 8] = r.ReadByte();
                    fs.Position = phaseRecord + 21;
                    v.DelayWalk[c + 8] = r.ReadByte();
                }

                for (int c = 0; c < 8; c++) {
                    int phaseRecord = c * 32 + page(1);
                    fs.Position = phaseRecord + 19;
                    v.MaxExt[c] = r.ReadByte();
                    fs.Position = phaseRecord + 14;
                    v.Max2[c] = r.ReadByte();
                    fs.Position = phaseRecord + 15;
                    v.Max3[c] = r.ReadByte();
                    fs.Position = phaseRecord + 23;
                    v.CSMinGreen[c] = r.ReadByte();

                    fs.Position = phaseRecord + 18;
                    v.RedRevert[c] = r.ReadByte() / (double)10;
                    fs.Position = phaseRecord + 3;
                    v.AddedInitial[c] = r.ReadByte() / (double)10;
                    fs.Position = phaseRecord + 4;
                    v.MaxInitial[c] = r.ReadByte();
                    fs.Position = phaseRecord + 7;
                    v.MinGap[c] = r.ReadByte() / (double)10;
                    fs.Position = phaseRecord + 9;
                    v.ReduceAfter[c] = r.ReadByte();
                    fs.Position = phaseRecord + 10;
                    v.TTReduce[c] = r.ReadByte();
                    fs.Position = phaseRecord + 21;
                    v.DelayWalk[c] = r.ReadByte();
                }

                int page2 = page(2);
                fs.Position = page2 + 52;
                v.WalkExpand = parseBool(TryReadBytes(2, r));
                fs.Position = page2 + 12;
                v.WalkRest = parseBool(TryReadBytes(2, r));
                fs.Position = page2 + 56;
                v.PedRecycle = parseBool(TryReadBytes(2, r));
                fs.Position = page2 + 24;
                v.PedScramble = parseBool(TryReadBytes(2, r));
                fs.Position = page2 + 20;
                v.YelLock = parseBool(TryReadBytes(2, r));
                fs.Position = page2 + 22;
                v.RedLock = parseBool(TryReadBytes(2, r));
                fs.Position = page2 + 60;
                v.NoTermCall = parseBool(TryReadBytes(2, r));
                fs.Position = page2 + 8;
                v.CondService = parseBool(TryReadBytes(2, r));

                // This is the global CNA word; the per-pattern CNA words start two bytes later
                // (see read(VarsPattern)).
                fs.Position = page(5) - header + 146;
                v.CNA = parseBool(TryReadBytes(2, r));
            }
            catch (EndOfStreamException) { }
            catch { readerError += "Problems reading Advanced table, not all data was read.\n"; }
        }

        /// <summary>
        /// Reads 16 overlaps from 30-byte records, eight per page: page(21) holds overlaps 1..8 and
        /// page(22) holds 9..16, and timing bytes are tenths. Mask lists are filled with Add, page
        /// 21 before page 22, so each list gains 16 entries per call in overlap order, and a second
        /// call on the same object appends 16 more. Where TrailEnable is read from depends on
        /// hasTrailEnableBug, so ReadGlobals must run first.
        /// </summary>
        public void read(VarsOverlap o) {
            try {
                for (int c = 0; c < 8; c++) {
                    // Only the first byte of each 2-byte slot at 64..95 of page(2) - header is
                    // used as the overlap number.
                    fs.Position = page(2) - header + 64 + c * 2;
                    o.OverlapNumbers[c] = r.ReadByte();

                    // Record offsets: 0 parent phases, 4 negative vehicle, 6 negative green, 8
                    // trail enable, 10 negative overlap, 23 delay green, 24 trail green, 25
                    // yellow, 26 red clearance. For example, overlap 3 starts at page(21) + 60.
                    int page21 = page(21) + c * 30;
                    fs.Position = page21 + 23;
                    o.DelayGreen[c] = r.ReadByte() / (double)10;
                    fs.Position = page21 + 24;
                    o.TrailGreen[c] = r.ReadByte() / (double)10;
                    fs.Position = page21 + 25;
                    o.YellowClr[c] = r.ReadByte() / (double)10;
                    fs.Position = page21 + 26;
                    o.RedClr[c] = r.ReadByte() / (double)10;
                }

                for (int c = 0; c < 8; c++) {
                    fs.Position = page(2) - header + 64 + 2 * (c + 8);
                    o.OverlapNumbers[c + 8] = r.ReadByte();

                    int page22 = page(22) + c * 30;
                    fs.Position = page22 + 23;
                    o.DelayGreen[c + 8] = r.ReadByte() / (double)10;
                    fs.Position = page22 + 24;
                    o.TrailGreen[c + 8] = r.ReadByte() / (double)10;
                    fs.Position = page22 + 25;
                    o.YellowClr[c + 8] = r.ReadByte() / (double)10;
                    fs.Position = page22 + 26;
                    o.RedClr[c + 8] = r.ReadByte() / (double)10;
                }

                int page21Start = page(21);
                fs.Position = page21Start + 4;
                // The unrolled offsets are 4 + 30·c for c = 0..7, which is the same field of each
                // record in turn. The blocks below follow the same pattern for their fields.
                o.NegativeVehicle.Add(parseBool(TryReadBytes(2, r)));
                fs.Position = page21Start + 34;
                o.NegativeVehicle.Add(parseBool(TryReadBytes(2, r)));
                fs.Position = page21Start + 64;
                o.NegativeVehicle.Add(parseBool(TryReadBytes(2, r)));
                fs.Position = page21Start + 94;
                o.NegativeVehicle.Add(parseBool(TryReadBytes(2, r)));
                fs.Position = page21Start + 124;
                o.NegativeVehicle.Add(parseBool(TryReadBytes(2, r)));
                fs.Position = page21Start + 154;
                o.NegativeVehicle.Add(parseBool(TryReadBytes(2, r)));
                fs.Position = page21Start + 184;
                o.NegativeVehicle.Add(parseBool(TryReadBytes(2, r)));
                fs.Position = page21Start + 214;
                o.NegativeVehicle.Add(parseBool(TryReadBytes(2, r)));

                fs.Position = page21Start + 6;
                o.NegativeGreen.Add(parseBool(TryReadBytes(2, r)));
                fs.Position = page21Start + 36;
                o.NegativeGreen.Add(parseBool(TryReadBytes(2, r)));
                fs.Position = page21Start + 66;
                o.NegativeGreen.Add(parseBool(TryReadBytes(2, r)));
                fs.Position = page21Start + 96;
                o.NegativeGreen.Add(parseBool(TryReadBytes(2, r)));
                fs.Position = page21Start + 126;
                o.NegativeGreen.Add(parseBool(TryReadBytes(2, r)));
                fs.Position = page21Start + 156;
                o.NegativeGreen.Add(parseBool(TryReadBytes(2, r)));
                fs.Position = page21Start + 186;
                o.NegativeGreen.Add(parseBool(TryReadBytes(2, r)));
                fs.Position = page21Start + 216;
                o.NegativeGreen.Add(parseBool(TryReadBytes(2, r)));

                fs.Position = page21Start + 0;
                o.ParentPhase.Add(parseBool(TryReadBytes(2, r)));
                fs.Position = page21Start + 30;
                o.ParentPhase.Add(parseBool(TryReadBytes(2, r)));
                fs.Position = page21Start + 60;
                o.ParentPhase.Add(parseBool(TryReadBytes(2, r)));
                fs.Position = page21Start + 90;
                o.ParentPhase.Add(parseBool(TryReadBytes(2, r)));
                fs.Position = page21Start + 120;
                o.ParentPhase.Add(parseBool(TryReadBytes(2, r)));
                fs.Position = page21Start + 150;
                o.ParentPhase.Add(parseBool(TryReadBytes(2, r)));
                fs.Position = page21Start + 180;
                o.ParentPhase.Add(parseBool(TryReadBytes(2, r)));
                fs.Position = page21Start + 210;
                o.ParentPhase.Add(parseBool(TryReadBytes(2, r)));

                fs.Position = page21Start + 10;
                o.NegativeOverlap.Add(parseBool(TryReadBytes(2, r)));
                fs.Position = page21Start + 40;
                o.NegativeOverlap.Add(parseBool(TryReadBytes(2, r)));
                fs.Position = page21Start + 70;
                o.NegativeOverlap.Add(parseBool(TryReadBytes(2, r)));
                fs.Position = page21Start + 100;
                o.NegativeOverlap.Add(parseBool(TryReadBytes(2, r)));
                fs.Position = page21Start + 130;
                o.NegativeOverlap.Add(parseBool(TryReadBytes(2, r)));
                fs.Position = page21Start + 160;
                o.NegativeOverlap.Add(parseBool(TryReadBytes(2, r)));
                fs.Position = page21Start + 190;
                o.NegativeOverlap.Add(parseBool(TryReadBytes(2, r)));
                fs.Position = page21Start + 220;
                o.NegativeOverlap.Add(parseBool(TryReadBytes(2, r)));

                // Without the flag, trail-enable is the word at offset 8 of each page 21/22
                // record. With the flag, these blocks are skipped and the masks come from offset
                // 10 of the page 80/81 records further down.
                if (!hasTrailEnableBug) {//PP7 bug, broken in 7710.4.0.2
                    fs.Position = page21Start + 8;
                    o.TrailEnable.Add(parseBool(TryReadBytes(2, r)));
                    fs.Position = page21Start + 38;
                    o.TrailEnable.Add(parseBool(TryReadBytes(2, r)));
                    fs.Position = page21Start + 68;
                    o.TrailEnable.Add(parseBool(TryReadBytes(2, r)));
                    fs.Position = page21Start + 98;
                    o.TrailEnable.Add(parseBool(TryReadBytes(2, r)));
                    fs.Position = page21Start + 128;
                    o.TrailEnable.Add(parseBool(TryReadBytes(2, r)));
                    fs.Position = page21Start + 158;
                    o.TrailEnable.Add(parseBool(TryReadBytes(2, r)));
                    fs.Position = page21Start + 188;
                    o.TrailEnable.Add(parseBool(TryReadBytes(2, r)));
                    fs.Position = page21Start + 218;
                    o.TrailEnable.Add(parseBool(TryReadBytes(2, r)));
                }

                int page22Start = page(22);
                fs.Position = page22Start + 4;
                o.NegativeVehicle.Add(parseBool(TryReadBytes(2, r)));
                fs.Position = page22Start + 34;
                o.NegativeVehicle.Add(parseBool(TryReadBytes(2, r)));
                fs.Position = page22Start + 64;
                o.NegativeVehicle.Add(parseBool(TryReadBytes(2, r)));
                fs.Position = page22Start + 94;
                o.NegativeVehicle.Add(parseBool(TryReadBytes(2, r)));
                fs.Position = page22Start + 124;
                o.NegativeVehicle.Add(parseBool(TryReadBytes(2, r)));
                fs.Position = page22Start + 154;
                o.NegativeVehicle.Add(parseBool(TryReadBytes(2, r)));
                fs.Position = page22Start + 184;
                o.NegativeVehicle.Add(parseBool(TryReadBytes(2, r)));
                fs.Position = page22Start + 214;
                o.NegativeVehicle.Add(parseBool(TryReadBytes(2, r)));

                fs.Position = page22Start + 6;
                o.NegativeGreen.Add(parseBool(TryReadBytes(2, r)));
                fs.Position = page22Start + 36;
                o.NegativeGreen.Add(parseBool(TryReadBytes(2, r)));
                fs.Position = page22Start + 66;
                o.NegativeGreen.Add(parseBool(TryReadBytes(2, r)));
                fs.Position = page22Start + 96;
                o.NegativeGreen.Add(parseBool(TryReadBytes(2, r)));
                fs.Position = page22Start + 126;
                o.NegativeGreen.Add(parseBool(TryReadBytes(2, r)));
                fs.Position = page22Start + 156;
                o.NegativeGreen.Add(parseBool(TryReadBytes(2, r)));
                fs.Position = page22Start + 186;
                o.NegativeGreen.Add(parseBool(TryReadBytes(2, r)));
                fs.Position = page22Start + 216;
                o.NegativeGreen.Add(parseBool(TryReadBytes(2, r)));

                fs.Position = page22Start + 0;
                o.ParentPhase.Add(parseBool(TryReadBytes(2, r)));
                fs.Position = page22Start + 30;
                o.ParentPhase.Add(parseBool(TryReadBytes(2, r)));
                fs.Position = page22Start + 60;
                o.ParentPhase.Add(parseBool(TryReadBytes(2, r)));
                fs.Position = page22Start + 90;
                o.ParentPhase.Add(parseBool(TryReadBytes(2, r)));
                fs.Position = page22Start + 120;
                o.ParentPhase.Add(parseBool(TryReadBytes(2, r)));
                fs.Position = page22Start + 150;
                o.ParentPhase.Add(parseBool(TryReadBytes(2, r)));
                fs.Position = page22Start + 180;
                o.ParentPhase.Add(parseBool(TryReadBytes(2, r)));
                fs.Position = page22Start + 210;
                o.ParentPhase.Add(parseBool(TryReadBytes(2, r)));

                fs.Position = page22Start + 10;
                o.NegativeOverlap.Add(parseBool(TryReadBytes(2, r)));
                fs.Position = page22Start + 40;
                o.NegativeOverlap.Add(parseBool(TryReadBytes(2, r)));
                fs.Position = page22Start + 70;
                o.NegativeOverlap.Add(parseBool(TryReadBytes(2, r)));
                fs.Position = page22Start + 100;
                o.NegativeOverlap.Add(parseBool(TryReadBytes(2, r)));
                fs.Position = page22Start + 130;
                o.NegativeOverlap.Add(parseBool(TryReadBytes(2, r)));
                fs.Position = page22Start + 160;
                o.NegativeOverlap.Add(parseBool(TryReadBytes(2, r)));
                fs.Position = page22Start + 190;
                o.NegativeOverlap.Add(parseBool(TryReadBytes(2, r)));
                fs.Position = page22Start + 220;
                o.NegativeOverlap.Add(parseBool(TryReadBytes(2, r)));

                if (!hasTrailEnableBug) {//PP7 bug, broken in 7710.4.0.2
                    fs.Position = page22Start + 8;
                    o.TrailEnable.Add(parseBool(TryReadBytes(2, r)));
                    fs.Position = page22Start + 38;
                    o.TrailEnable.Add(parseBool(TryReadBytes(2, r)));
                    fs.Position = page22Start + 68;
                    o.TrailEnable.Add(parseBool(TryReadBytes(2, r)));
                    fs.Position = page22Start + 98;
                    o.TrailEnable.Add(parseBool(TryReadBytes(2, r)));
                    fs.Position = page22Start + 128;
                    o.TrailEnable.Add(parseBool(TryReadBytes(2, r)));
                    fs.Position = page22Start + 158;
                    o.TrailEnable.Add(parseBool(TryReadBytes(2, r)));
                    fs.Position = page22Start + 188;
                    o.TrailEnable.Add(parseBool(TryReadBytes(2, r)));
                    fs.Position = page22Start + 218;
                    o.TrailEnable.Add(parseBool(TryReadBytes(2, r)));
                }

                // page(80) and page(81) use the same 30-byte stride for overlaps 1..8 and 9..16,
                // with delay-enable masks at offset 12.
                int page80 = page(80);
                fs.Position = page80 + 12;
                o.DelayEnable.Add(parseBool(TryReadBytes(2, r)));
                fs.Position = page80 + 42;
                o.DelayEnable.Add(parseBool(TryReadBytes(2, r)));
                fs.Position = page80 + 72;
                o.DelayEnable.Add(parseBool(TryReadBytes(2, r)));
                fs.Position = page80 + 102;
                o.DelayEnable.Add(parseBool(TryReadBytes(2, r)));
                fs.Position = page80 + 132;
                o.DelayEnable.Add(parseBool(TryReadBytes(2, r)));
                fs.Position = page80 + 162;
                o.DelayEnable.Add(parseBool(TryReadBytes(2, r)));
                fs.Position = page80 + 192;
                o.DelayEnable.Add(parseBool(TryReadBytes(2, r)));
                fs.Position = page80 + 222;
                o.DelayEnable.Add(parseBool(TryReadBytes(2, r)));

                // Only flagged versions read trail-enable here. Either way, each page adds eight
                // entries in order, so TrailEnable ends in overlap order in both layouts.
                if (hasTrailEnableBug) {//PP7 bug, broken in 7710.4.0.2
                    fs.Position = page80 + 10;
                    o.TrailEnable.Add(parseBool(TryReadBytes(2, r)));
                    fs.Position = page80 + 40;
                    o.TrailEnable.Add(parseBool(TryReadBytes(2, r)));
                    fs.Position = page80 + 70;
                    o.TrailEnable.Add(parseBool(TryReadBytes(2, r)));
                    fs.Position = page80 + 100;
                    o.TrailEnable.Add(parseBool(TryReadBytes(2, r)));
                    fs.Position = page80 + 130;
                    o.TrailEnable.Add(parseBool(TryReadBytes(2, r)));
                    fs.Position = page80 + 160;
                    o.TrailEnable.Add(parseBool(TryReadBytes(2, r)));
                    fs.Position = page80 + 190;
                    o.TrailEnable.Add(parseBool(TryReadBytes(2, r)));
                    fs.Position = page80 + 220;
                    o.TrailEnable.Add(parseBool(TryReadBytes(2, r)));
                }

                int page81 = page(81);
                fs.Position = page81 + 12;
                o.DelayEnable.Add(parseBool(TryReadBytes(2, r)));
                fs.Position = page81 + 42;
                o.DelayEnable.Add(parseBool(TryReadBytes(2, r)));
                fs.Position = page81 + 72;
                o.DelayEnable.Add(parseBool(TryReadBytes(2, r)));
                fs.Position = page81 + 102;
                o.DelayEnable.Add(parseBool(TryReadBytes(2, r)));
                fs.Position = page81 + 132;
                o.DelayEnable.Add(parseBool(TryReadBytes(2, r)));
                fs.Position = page81 + 162;
                o.DelayEnable.Add(parseBool(TryReadBytes(2, r)));
                fs.Position = page81 + 192;
                o.DelayEnable.Add(parseBool(TryReadBytes(2, r)));
                fs.Position = page81 + 222;
                o.DelayEnable.Add(parseBool(TryReadBytes(2, r)));

                if (hasTrailEnableBug) {//PP7 bug, broken in 7710.4.0.2
                    fs.Position = page81 + 10;
                    o.TrailEnable.Add(parseBool(TryReadBytes(2, r)));
                    fs.Position = page81 + 40;
                    o.TrailEnable.Add(parseBool(TryReadBytes(2, r)));
                    fs.Position = page81 + 70;
                    o.TrailEnable.Add(parseBool(TryReadBytes(2, r)));
                    fs.Position = page81 + 100;
                    o.TrailEnable.Add(parseBool(TryReadBytes(2, r)));
                    fs.Position = page81 + 130;
                    o.TrailEnable.Add(parseBool(TryReadBytes(2, r)));
                    fs.Position = page81 + 160;
                    o.TrailEnable.Add(parseBool(TryReadBytes(2, r)));
                    fs.Position = page81 + 190;
                    o.TrailEnable.Add(parseBool(TryReadBytes(2, r)));
                    fs.Position = page81 + 220;
                    byte[] n40 = TryReadBytes(2, r);
                    o.TrailEnable.Add(parseBool(n40));
                }
            }
            catch (EndOfStreamException) { }
            catch { readerError += "Problems reading OVL table, not all data was read.\n"; }
        }

        /// <summary>
        /// Reads one pattern, chosen by p.PatternNumber counting from 1, from four record tables
        /// plus RBC-only bytes. The RBC block must run before the split loop because it sets
        /// ExplicitForceOffs, which decides how splits are read. Each address divides
        /// (PatternNumber - 1) by the number of records per page to get the page, and multiplies
        /// the remainder by the record size to get the offset.
        /// </summary>
        public void read(VarsPattern p) {
            try {
                if (isRBC) {
                    // Layout of page(5) - header: force-offs at 0..127 (16 per pattern), NSE
                    // recall words from 128, CNA words from 146, lead words from 164, explicit
                    // force-off modes from 180, explicit permissive modes from 188, and
                    // start-of-green bytes from 234. The + 2 on NSE and CNA skips the global word
                    // read by read(VarsBasic) and read(VarsAdvanced).
                    fs.Position = page(5) - header + 234 + (p.PatternNumber - 1);
                    p.StartOfGreen = r.ReadByte();
                    fs.Position = page(5) - header + 128 + ((p.PatternNumber - 1) * 2) + 2;
                    p.NSEMaxRecall = parseBool(TryReadBytes(2, r));
                    fs.Position = page(5) - header + 146 + ((p.PatternNumber - 1) * 2) + 2;
                    p.CNA = parseBool(TryReadBytes(2, r));
                    fs.Position = page(5) - header + 164 + ((p.PatternNumber - 1) * 2);
                    p.Lead = parseBool(TryReadBytes(2, r));
                    fs.Position = page(5) - header + 180 + (p.PatternNumber - 1);
                    // Mode bytes are cast straight to the enums, so a stored value with no
                    // matching member is kept as a plain number.
                    p.Globals.ExplicitForceOffs = (forceOffMode)r.ReadByte();
                    fs.Position = page(5) - header + 188 + (p.PatternNumber - 1);
                    p.Globals.ExplicitPermissives = (forceOffMode)r.ReadByte();
                }

                //Read pp offset augment for pattern number
                int pagenum = page(3 + (p.PatternNumber - 1) / 2) + (p.PatternNumber - 1) % 2 * 108;

                // Records are 108 bytes, two per page from page 3: pattern 5 gives (5 - 1) / 2 =
                // 2, so page(5) offset 0, and pattern 6 is at page(5) + 108. Record layout: 0
                // cycle length, 1 offset, 5..20 splits, 21..36 floating green, 37..52 transition
                // min, 53..68 transition max, 69..84 permissive min green, 89 permissive mode, 94
                // max-green mode, 98 walk rest, 100 coordinated, 104 walk-rest mode.
                fs.Position = pagenum;
                p.Globals.cyLen = r.ReadByte();
                fs.Position = pagenum + 100;
                p.Coordinated = parseBool(TryReadBytes(2, r));
                fs.Position = pagenum + 98;
                p.WalkRest = parseBool(TryReadBytes(2, r));
                fs.Position = pagenum + 1;
                p.Globals.off = r.ReadByte();
                fs.Position = pagenum + 89;
                p.Globals.PermissiveMode = (PermissiveMode)r.ReadByte();
                fs.Position = pagenum + 104;
                // Walk-rest mode and max-green mode are 2-byte big-endian words; readInt16 gives
                // high byte × 256 + low byte.
                p.Globals.WalkRestMode = (WalkMode)readInt16(TryReadBytes(2, r));
                fs.Position = pagenum + 94;
                p.Globals.MaxGreenMode = (MaxGreenMode)readInt16(TryReadBytes(2, r));
                // Only values 0..3 are kept; any other stored word falls back to Max1.
                if ((int)p.Globals.MaxGreenMode > 3 || (int)p.Globals.MaxGreenMode < 0) p.Globals.MaxGreenMode = MaxGreenMode.Max1;

                // Records are 94 bytes, two per page from page 82, shared with
                // read(VarsCoordinatedGreenTime). This method uses split extensions at 16..31, ped
                // permissive mode at 64, float force-off at 78, vehicle/ped permissive at 84 and
                // max inhibit at 88.
                int pagenum2 = page(82 + (p.PatternNumber - 1) / 2) + ((p.PatternNumber - 1) % 2 * 94);
                fs.Position = pagenum2 + 64;
                p.Globals.PedPermMode = (PedPermissiveMode)r.ReadByte();
                fs.Position = pagenum2 + 78;
                p.FloatForceOff = parseBool(TryReadBytes(2, r));
                fs.Position = pagenum2 + 88;
                p.MaxInhibit = parseBool(TryReadBytes(2, r));
                fs.Position = pagenum2 + 84;
                p.VehPedPermissive = parseBool(TryReadBytes(2, r));

                // Records are 40 bytes, six per page from page 26: pattern 7 is at page(27) offset
                // 0 and pattern 8 at page(27) + 40. Each field is a 16-bit phase mask: 8 min
                // recall, 10 max recall, 12 ped recall, 14 max 2, 16 max 3, 22 vehicle omit, 24
                // ped omit.
                int pagenum3 = page(26 + (p.PatternNumber - 1) / 6) + (p.PatternNumber - 1) % 6 * 40;
                fs.Position = pagenum3 + 14;
                p.Max2 = parseBool(TryReadBytes(2, r));
                fs.Position = pagenum3 + 16;
                p.Max3 = parseBool(TryReadBytes(2, r));
                fs.Position = pagenum3 + 22;
                p.VehOmit = parseBool(TryReadBytes(2, r));
                fs.Position = pagenum3 + 24;
                p.PedOmit = parseBool(TryReadBytes(2, r));
                fs.Position = pagenum3 + 12;
                p.PedRecall = parseBool(TryReadBytes(2, r));
                fs.Position = pagenum3 + 8;
                p.MinRecall = parseBool(TryReadBytes(2, r));
                fs.Position = pagenum3 + 10;
                p.MaxRecall = parseBool(TryReadBytes(2, r));

                // Loops over phase indexes c2 = 0..15; page3 is the same address as pagenum above.
                for (int c2 = 0; c2 < 16; c2++) {
                    int page3 = page(3 + (p.PatternNumber - 1) / 2) + ((p.PatternNumber - 1) % 2 * 108);
                    if (isRBC) {
                        // Each RBC table has sixteen bytes per pattern: force-offs at page(5) -
                        // header, permissive start at page(4) - header, and permissive end 128
                        // bytes after that.
                        fs.Position = page(5) - header + 16 * (p.PatternNumber - 1) + c2;
                        p.ForceOff[c2] = r.ReadByte();
                        fs.Position = page(4) - header + 16 * (p.PatternNumber - 1) + c2;
                        p.PermStart[c2] = r.ReadByte();
                        fs.Position = page(4) - header + 128 + 16 * (p.PatternNumber - 1) + c2;
                        p.PermEnd[c2] = r.ReadByte();
                        fs.Position = page3 + 5 + c2;
                        // Two bytes feed Splits and WorstCaseSplits, swapped by mode. With
                        // explicit force-offs Off, the pattern record byte is the split and
                        // page(7) - header holds the worst case. In any other mode, the record
                        // byte becomes the worst case and page(7) - header supplies the split.
                        // Non-RBC files have only the record byte, which is used as the split.
                        if (p.Globals.ExplicitForceOffs == forceOffMode.Off) {
                            p.Splits[c2] = r.ReadByte();
                            fs.Position = page(7) - header + 16 * (p.PatternNumber - 1) + c2;
                            p.WorstCaseSplits[c2] = r.ReadByte();
                        }
                        else {
                            p.WorstCaseSplits[c2] = r.ReadByte();
                            fs.Position = page(7) - header + 16 * (p.PatternNumber - 1) + c2;
                            p.Splits[c2] = r.ReadByte();
                        }
                    }
                    else {
                        fs.Position = page3 + 5 + c2;
                        p.Splits[c2] = r.ReadByte();
                    }
                    fs.Position = page3 + 21 + c2;
                    p.FloatingGreen[c2] = r.ReadByte();
                    fs.Position = page3 + 69 + c2;
                    p.PermMinGreen[c2] = r.ReadByte();
                    fs.Position = page3 + 37 + c2;
                    p.TransitionMin[c2] = r.ReadByte();
                    fs.Position = page3 + 53 + c2;
                    p.TransitionMax[c2] = r.ReadByte();
                    fs.Position = page(82 + (p.PatternNumber - 1) / 2) + (p.PatternNumber - 1) % 2 * 94 + 16 + c2;
                    p.SplitsExt[c2] = r.ReadByte();

                    // Min green, alternative max and extension come from 12-byte records, 21 per
                    // page from page 54, at index k = (PatternNumber - 1) × 16 + c2; pattern 2, c2
                    // = 5 gives k = 21, so page(55) offset 0. The flagged layout uses k - 1. For
                    // pattern 1, c2 = 0 that is -1, and C# division and remainder turn it into
                    // page(54) - 12.
                    int page54;
                    if (!hasPatternMinGreenBug) {
                        page54 = page(54 + ((p.PatternNumber - 1) * 16 + c2) / 21) + 12 * (((p.PatternNumber - 1) * 16 + c2) % 21);
                    }
                    else {
                        page54 = page(54 + ((p.PatternNumber - 1) * 16 + (c2 - 1)) / 21) + 12 * (((p.PatternNumber - 1) * 16 + (c2 - 1)) % 21);
                    }
                    // Record bytes used: 4 min green, 5 alternative max, and 6 vehicle extension
                    // in tenths.
                    fs.Position = page54 + 4;
                    p.MinGreen[c2] = r.ReadByte();
                    fs.Position = page54 + 6;
                    p.VehExt[c2] = r.ReadByte() / 10.0;
                    fs.Position = page54 + 5;
                    p.AlternativeMax[c2] = r.ReadByte();
                }

                // Three packed 7-bit streams run side by side, each with its own byte, position
                // and bit-offset state. Read7BitData seeks on every call, so the interleaved calls
                // below don't disturb each other. Sixteen 7-bit values take 14 bytes, which is why
                // each pattern is 14 bytes apart.
                byte curByte1, curByte2, curByte3;
                int curPos1, curPos2, curPos3, curOffset1, curOffset2, curOffset3;
                curByte1 = curByte2 = curByte3 = 0;
                curOffset1 = curOffset2 = curOffset3 = 0;
                // Patterns 1..4 fill bytes 88..143 of page(3) - header, just before the second
                // stream at 144. Patterns 5 and up therefore continue from the start of page(6) -
                // header: pattern 5 starts at 0 and pattern 6 at 14.
                if (p.PatternNumber < 5)
                    curPos1 = page(3) - header + 88 + ((p.PatternNumber - 1) * 14);
                else
                    curPos1 = page(6) - header + (p.PatternNumber - 5) * 14;
                curPos2 = page(3) - header + 144 + ((p.PatternNumber - 1) * 14);
                curPos3 = page(7) - header + 128 + ((p.PatternNumber - 1) * 14);
                for (int c3 = 0; c3 < 16; c3++) {
                    p.BalanceWFDelay[c3] = Read7BitData(ref curByte1, ref curPos1, ref curOffset1);
                    p.BalanceWFNumStops[c3] = Read7BitData(ref curByte2, ref curPos2, ref curOffset2);
                    p.BalanceWFQueueLen[c3] = Read7BitData(ref curByte3, ref curPos3, ref curOffset3);
                }

                // The alternate-pattern tables have one byte per pattern at page(141) +
                // PatternNumber - 1, and the second table is 32 bytes later. FileStream.ReadByte
                // returns an int and gives -1 at the end of the file instead of throwing
                // EndOfStreamException.
                int curTable = page(141);
                fs.Position = curTable + (p.PatternNumber - 1);
                p.Globals.AltPattern1 = (AltPattern)fs.ReadByte();
                fs.Position = curTable + (p.PatternNumber - 1) + 32;
                p.Globals.AltPattern2 = (AltPattern)fs.ReadByte();
            }
            catch (EndOfStreamException) { }
            catch { readerError += "Problems reading Patterns, not all data was read.\n"; }

        }

        /// <summary>
        /// Uses the same addressing as read(VarsPattern) for the fields this type holds, but reads
        /// no lead, explicit modes or alternate patterns. Walk-rest and max-green modes are read as
        /// the single bytes at 105 and 95: the low bytes of the big-endian words read(VarsPattern)
        /// decodes at 104 and 94. Max-green mode is not range-checked here. ExplicitForceOffs is
        /// not read either, so the split choice below uses whatever value p.Globals already holds.
        /// </summary>
        public void read(VarsPatternAlt p) {
            try {
                if (isRBC) {
                    fs.Position = page(5) - header + 234 + (p.PatternNumber - 1);
                    p.StartOfGreen = r.ReadByte();
                    fs.Position = page(5) - header + 128 + ((p.PatternNumber - 1) * 2) + 2;
                    p.NSEMaxRecall = parseBool(TryReadBytes(2, r));
                    fs.Position = page(5) - header + 146 + ((p.PatternNumber - 1) * 2) + 2;
                    p.CNA = parseBool(TryReadBytes(2, r));
                }

                //Read pp offset augment for pattern number
                int pagenum = page(3 + (p.PatternNumber - 1) / 2) + (p.PatternNumber - 1) % 2 * 108;

                fs.Position = pagenum;
                p.Globals.cyLen = r.ReadByte();
                fs.Position = pagenum + 100;
                p.Coordinated = parseBool(TryReadBytes(2, r));
                fs.Position = pagenum + 98;
                p.WalkRest = parseBool(TryReadBytes(2, r));
                fs.Position = pagenum + 1;
                p.Globals.off = r.ReadByte();
                fs.Position = pagenum + 89;
                p.Globals.PermissiveMode = (PermissiveMode)r.ReadByte();
                fs.Position = pagenum + 105;
                p.Globals.WalkRestMode = (WalkMode)r.ReadByte();
                fs.Position = pagenum + 95;
                p.Globals.MaxGreenMode = (MaxGreenMode)r.ReadByte();
                
                int pagenum2 = page(82 + (p.PatternNumber - 1) / 2) + ((p.PatternNumber - 1) % 2 * 94);
                fs.Position = pagenum2 + 64;
                p.Globals.PedPermMode = (PedPermissiveMode)r.ReadByte();
                fs.Position = pagenum2 + 78;
                p.FloatForceOff = parseBool(TryReadBytes(2, r));
                fs.Position = pagenum2 + 88;
                p.MaxInhibit = parseBool(TryReadBytes(2, r));
                fs.Position = pagenum2 + 84;
                p.VehPedPermissive = parseBool(TryReadBytes(2, r));

                int pagenum3 = page(26 + (p.PatternNumber - 1) / 6) + (p.PatternNumber - 1) % 6 * 40;
                fs.Position = pagenum3 + 14;
                p.Max2 = parseBool(TryReadBytes(2, r));
                fs.Position = pagenum3 + 16;
                p.Max3 = parseBool(TryReadBytes(2, r));
                fs.Position = pagenum3 + 22;
                p.VehOmit = parseBool(TryReadBytes(2, r));
                fs.Position = pagenum3 + 24;
                p.PedOmit = parseBool(TryReadBytes(2, r));
                fs.Position = pagenum3 + 12;
                p.PedRecall = parseBool(TryReadBytes(2, r));
                fs.Position = pagenum3 + 8;
                p.MinRecall = parseBool(TryReadBytes(2, r));
                fs.Position = pagenum3 + 10;
                p.MaxRecall = parseBool(TryReadBytes(2, r));

                for (int c2 = 0; c2 < 16; c2++) {
                    int page3 = page(3 + (p.PatternNumber - 1) / 2) + (p.PatternNumber - 1) % 2 * 108;
                    if (isRBC) {
                        fs.Position = page(5) - header + 16 * (p.PatternNumber - 1) + c2;
                        p.ForceOff[c2] = r.ReadByte();
                        fs.Position = page(4) - header + 16 * (p.PatternNumber - 1) + c2;
                        p.PermStart[c2] = r.ReadByte();
                        fs.Position = page(4) - header + 128 + 16 * (p.PatternNumber - 1) + c2;
                        p.PermEnd[c2] = r.ReadByte();
                        fs.Position = page3 + 5 + c2;
                        if (p.Globals.ExplicitForceOffs == forceOffMode.Off) {
                            p.Splits[c2] = r.ReadByte();
                            fs.Position = page(7) - header + 16 * (p.PatternNumber - 1) + c2;
                            p.WorstCaseSplits[c2] = r.ReadByte();
                        }
                        else {
                            p.WorstCaseSplits[c2] = r.ReadByte();
                            fs.Position = page(7) - header + 16 * (p.PatternNumber - 1) + c2;
                            p.Splits[c2] = r.ReadByte();
                        }
                    }
                    else {
                        fs.Position = page3 + 5 + c2;
                        p.Splits[c2] = r.ReadByte();
                    }
                    fs.Position = page3 + 21 + c2;
                    p.FloatingGreen[c2] = r.ReadByte();
                    fs.Position = page3 + 69 + c2;
                    p.PermMinGreen[c2] = r.ReadByte();
                    fs.Position = page3 + 37 + c2;
                    p.TransitionMin[c2] = r.ReadByte();
                    fs.Position = page3 + 53 + c2;
                    p.TransitionMax[c2] = r.ReadByte();
                    fs.Position = page(82 + (p.PatternNumber - 1) / 2) + (p.PatternNumber - 1) % 2 * 94 + 16 + c2;
                    p.SplitsExt[c2] = r.ReadByte();

                    // Same record index as in read(VarsPattern), with the flag applied as c2 - 1
                    // or c2.
                    int page54 = page(54 + ((p.PatternNumber - 1) * 16 + (c2 - (hasPatternMinGreenBug ? 1 : 0))) / 21) + 12 * (((p.PatternNumber - 1) * 16 + (c2 - (hasPatternMinGreenBug ? 1 : 0))) % 21);
                    fs.Position = page54 + 4;
                    p.MinGreen[c2] = r.ReadByte();
                    fs.Position = page54 + 6;
                    p.VehExt[c2] = r.ReadByte() / 10.0;
                    fs.Position = page54 + 5;
                    p.AlternativeMax[c2] = r.ReadByte();
                }

                byte curByte1, curByte2, curByte3;
                int curPos1, curPos2, curPos3, curOffset1, curOffset2, curOffset3;
                curByte1 = curByte2 = curByte3 = 0;
                curOffset1 = curOffset2 = curOffset3 = 0;
                // Same packed-stream start positions and 14-byte stride as in read(VarsPattern).
                if (p.PatternNumber < 5)
                    curPos1 = page(3) - header + 88 + ((p.PatternNumber - 1) * 14);
                else
                    curPos1 = page(6) - header + (p.PatternNumber - 5) * 14;
                curPos2 = page(3) - header + 144 + ((p.PatternNumber - 1) * 14);
                curPos3 = page(7) - header + 128 + ((p.PatternNumber - 1) * 14);
                for (int c3 = 0; c3 < 16; c3++) {
                    p.BalanceWFDelay[c3] = Read7BitData(ref curByte1, ref curPos1, ref curOffset1);
                    p.BalanceWFNumStops[c3] = Read7BitData(ref curByte2, ref curPos2, ref curOffset2);
                    p.BalanceWFQueueLen[c3] = Read7BitData(ref curByte3, ref curPos3, ref curOffset3);
                }
            }
            catch (EndOfStreamException) { }
            catch { readerError += "Problems reading PatternAlt, not all data was read.\n"; }
        }

        /// <summary>
        /// The 32 bytes at page(20) + 100..131 decode into a 16 × 16 table, two bytes per row. Row
        /// i comes from bytes 2i and 2i + 1: the first byte gives columns 8..15 and the second
        /// gives columns 0..7, with bit k of a byte landing in column k, or k + 8 for the first
        /// byte.
        /// </summary>
        public void read(VarsConflictPhases p) {
            try {
                fs.Position = page(20) + 100;
                p.Conflicts = parseBool(TryReadBytes(32, r), 16, 2);
            }
            catch (EndOfStreamException) { }
            catch { readerError += "Problems reading VarsConflictPhases, not all data was read.\n"; }

        }

        /// <summary>
        /// Reads four rings of 16 phase bytes at page(20) + 4..67; a zero byte leaves the cell
        /// unchanged. Barrier flags are 16 bytes at page(20) + 68..83, read only during the first
        /// ring pass. Only a byte of exactly 1 sets a barrier; any other value leaves it unchanged,
        /// so nothing is cleared here.
        /// </summary>
        public void read(VarsSequence s) {
            try {
                for (int c = 0; c < 4; c++) {
                    for (int c2 = 0; c2 < 16; c2++) {
                        fs.Position = page(20) + 4 + 16 * c + c2;
                        int phase = r.ReadByte();
                        if (phase > 0) s.Cell[c, c2] = phase;

                        if (c == 0) {
                            fs.Position = page(20) + 68 + c2;
                            if (r.ReadByte() == 1) s.Barriers[c2] = true;
                        }
                    }
                }
            }
            catch (EndOfStreamException) { }
            catch { readerError += "Problems reading Sequence, not all data was read.\n"; }

        }

        /// <summary>
        /// Each alternate sequence is a 16-byte block from page(156), chosen by AltSequenceNumber
        /// counting from 1. The bytes are passed, together with the parent sequence, to
        /// PopulateCustomSubSequence.
        /// </summary>
        public void read(VarsSequenceAlt s, VarsSequence par) {
            try {
                fs.Position = page(156) + ((s.AltSequenceNumber - 1) * 16);
                s.PopulateCustomSubSequence(par, TryReadBytes(16, r));
            }
            catch (EndOfStreamException) { }
            catch { readerError += "Problems reading AltSequencePattern, not all data was read.\n"; }
        }

        /// <summary>
        /// Reads eight 9-byte entries at page(3) - header. Each entry is a byte for Schedule[0, i],
        /// then a little-endian Int32 for Schedule[1, i] read straight after it from bytes 1..4.
        /// Bytes 5..8 of each entry hold four balance sub-call IDs, which read(VarsDetectors)
        /// reads. Entry 3 starts at byte 27.
        /// </summary>
        public void read(VarsPatternSchedule ps) {
            try {
                for (int i = 0; i < 8; i++) {
                    fs.Position = page(3) - header + 9 * (i);
                    ps.Schedule[0, i] = r.ReadByte();
                    ps.Schedule[1, i] = r.ReadInt32();
                }
            }
            catch (EndOfStreamException) { }
            catch { readerError += "Problems reading Pattern Schedule, not all data was read.\n"; }
        }

        /// <summary>
        /// Reads 64 vehicle detectors. Numbers 1..32 are little-endian Int16 values at page(1) -
        /// header + 0..63, and numbers for 33..64 come from readDetectorsExt. Settings sit in
        /// 22-byte records, ten per page from page 45: index 23 is at page(47) + 66. MaxColumn is
        /// set to g whenever any setting is non-zero, and g only rises, so it ends at the highest
        /// such index; if none is found it keeps its earlier value.
        /// </summary>
        public void read(VarsDetectors ds) {
            try{
                for (int g = 0; g < 64; g++) {

                    if (g < 32) {
                        fs.Position = page(1) - header + 2 * g;
                        ds.DetectorNumber[g] = r.ReadInt16();
                    }

                    int detPage = page(45 + g / 10) + (g % 10) * 22;
                    // Record layout: 0 call mask, 2 extend phases, 4 cross-switch phases, 10
                    // yellow lock, 12 red lock, 14 delay, 15 extend, 16 carry-over (these three in
                    // tenths), 18 detector mode, 19 added-initial mode, 21 queue limit.
                    fs.Position = detPage + 14;
                    ds.Delay[g] = r.ReadByte() / (double)10;
                    if (ds.Delay[g] > 0)
                        ds.MaxColumn = g;
                    fs.Position = detPage + 15;
                    ds.Extend[g] = r.ReadByte() / (double)10;
                    if (ds.Extend[g] > 0)
                        ds.MaxColumn = g;
                    fs.Position = detPage + 16;
                    ds.CarryOver[g] = r.ReadByte() / (double)10;
                    if (ds.CarryOver[g] > 0)
                        ds.MaxColumn = g;
                    fs.Position = detPage + 21;
                    ds.QueueLimit[g] = r.ReadByte();
                    if (ds.QueueLimit[g] > 0)
                        ds.MaxColumn = g;
                    fs.Position = detPage + 18;
                    ds.DetectorMode[g] = r.ReadByte();
                    if (ds.DetectorMode[g] > 0)
                        ds.MaxColumn = g;
                    fs.Position = detPage + 19;
                    ds.AddedInitialMode[g] = r.ReadByte();
                    if (ds.AddedInitialMode[g] > 0)
                        ds.MaxColumn = g;
                    fs.Position = detPage;
                    // Mask lists are appended with Add, so each gains 64 entries per call.
                    byte[] call = TryReadBytes(2, r);
                    ds.Call.Add(parseBool(call));
                    // A mask counts as used when either raw byte is non-zero; the test uses the
                    // bytes, not the decoded flags.
                    if (call[0] > 0 || call[1] > 0) ds.MaxColumn = g;
                    fs.Position = detPage + 10;
                    byte[] yellowLock = TryReadBytes(2, r);
                    ds.YellowLock.Add(parseBool(yellowLock));
                    if (yellowLock[0] > 0 || yellowLock[1] > 0) ds.MaxColumn = g;
                    fs.Position = detPage + 12;
                    byte[] redLock = TryReadBytes(2, r);
                    ds.RedLock.Add(parseBool(redLock));
                    if (redLock[0] > 0 || redLock[1] > 0) ds.MaxColumn = g;
                    fs.Position = detPage + 2;
                    byte[] extendPhases = TryReadBytes(2, r);
                    ds.ExtendPhases.Add(parseBool(extendPhases));
                    if (extendPhases[0] > 0 || extendPhases[1] > 0) ds.MaxColumn = g;
                    fs.Position = detPage + 4;
                    byte[] xSwitchPhases = TryReadBytes(2, r);
                    ds.XSwitchPhases.Add(parseBool(xSwitchPhases));

                    //veh detector from Ped switch
                    if (xSwitchPhases[0] > 0 || xSwitchPhases[1] > 0) ds.MaxColumn = g;
                    // Balance sub-call IDs are spread over several tables. Detectors 0..31 use
                    // bytes 5..8 of each 9-byte schedule entry on page(3) - header (g = 6 gives
                    // 1·9 + 5 + 2 = 16). Detectors 32..39 use page(6) - header + 56..63, 40..47
                    // use + 248..255, and 48..63 use page(7) - header + 240..255.
                    if (g < 32) fs.Position = page(3) - header + g / 4 * 9 + 5 + g % 4;
                    else if (g < 40) fs.Position = page(6) - header + 56 + (g - 32);
                    else if (g < 48) fs.Position = page(6) - header + 248 + (g - 40);
                    else fs.Position = page(7) - header + 240 + (g - 48);
                    ds.BalanceSubCallID[g] = r.ReadByte();
                }
                // 64 packed 7-bit integers take 56 bytes, at page(6) - header + 192..247, just
                // before the sub-call IDs at 248.
                byte curByte;
                int curPos, curOffset;
                curByte = 0;
                curOffset = 0;
                curPos = page(6) - header + 192;
                for (int j = 0; j < 64; j++)
                    ds.BalanceCallID[j] = Read7BitIData(ref curByte, ref curPos, ref curOffset);
            }
            catch (EndOfStreamException) { }
            catch { readerError += "Problems reading Veh. Detector table, not all data was read.\n"; }
        }

        /// <summary>
        /// Reads sixteen pedestrian detectors. Int16 numbers are at page(1) - header + 64..95,
        /// after the 32 vehicle numbers, and each has a 2-byte call mask at the start of a 16-byte
        /// record from page(103). MaxColumn ends at the highest index whose mask has any bit set;
        /// the mask list gains 16 entries per call.
        /// </summary>
        public void read(VarsPedDetectors pd) {
            // PED DETECTORS
            try {
                int page103 = page(103);
                for (int i = 0; i < 16; i++) {
                    fs.Position = page(1) - header + 64 + 2 * i;
                    pd.DetectorNumber[i] = r.ReadInt16();

                    fs.Position = page103 + i * 16;
                    byte[] callPed = TryReadBytes(2, r);
                    pd.CallPeds.Add(parseBool(callPed));
                    if (callPed[0] > 0 || callPed[1] > 0) pd.MaxColumn = i;
                }
            }
            catch (EndOfStreamException) { }
            catch { readerError += "Problems reading Ped. Detector table, not all data was read.\n"; }
        }

        /// <summary>
        /// Reads sixteen 16-byte records from page(140): delay-on at 0 and delay-off at 2 as
        /// big-endian words, then detector number at 8, action at 10, action index at 11 and
        /// control type at 12. For example, record 3 starts at page(140) + 48.
        /// </summary>
        public void read(VarsQueueDetection qd) {
            try {
                for (int i = 0; i < 16; i++) {
                    //page140
                    fs.Position = page(140) + i * 16;
                    qd.DelayOn[i] = readInt16(TryReadBytes(2, r));
                    fs.Position = page(140) + i * 16 + 2;
                    qd.DelayOff[i] = readInt16(TryReadBytes(2, r));

                    fs.Position = page(140) + i * 16 + 8;
                    qd.DetectorNumber[i] = r.ReadByte();
                    fs.Position = page(140) + i * 16 + 10;
                    qd.Action[i] = r.ReadByte();
                    fs.Position = page(140) + i * 16 + 11;
                    qd.ActionIndex[i] = r.ReadByte();
                    fs.Position = page(140) + i * 16 + 12;
                    qd.ControlType[i] = r.ReadByte();
                }
            }
            catch (EndOfStreamException) { }
            catch { readerError += "Problems reading Queue Detection table, not all data was read.\n"; }
        }

        /// <summary>
        /// Reads PreemptSize preempts from 52-byte records at page(40), 38-byte records at page(43)
        /// and 24-byte records at page(133), plus one priority byte each at page(109). Records are
        /// found by stride alone, so later ones run past the end of their first page into the next;
        /// page() places consecutive pages 256 bytes apart. Each mask list gains one entry per
        /// preempt.
        /// </summary>
        public void read(VarsPreempt p) {
            try {
                for (int i = 0; i < p.PreemptSize; i++) {
                    // page(40) record layout, shared with read(VarsPreemptExit) and
                    // read(VarsTrackClearance): 0..4 and 8..12 track-clearance masks, 16..20 dwell
                    // masks, 24 enable phases, 28 inputs, 33 enabled, 34 and 36 exit masks, 42
                    // start green, 45 start walk, 46 start ped clearance, 47 and 48
                    // track-clearance times, 50 exit mode.
                    fs.Position = page(40) + 52 * i + 33;
                    p.Enabled[i] = r.ReadByte();
                    fs.Position = page(40) + 52 * i + 50;
                    p.ExitMode[i] = r.ReadByte();
                    fs.Position = page(43) + 38 * i + 1;
                    p.ChangePhaseNext[i] = r.ReadByte();

                    fs.Position = page(40) + 52 * i + 24;
                    p.EnablePhases.Add(parseBool(TryReadBytes(2, r)));
                    fs.Position = page(40) + 52 * i + 28;
                    p.PreemptInputs.Add(parseBool(TryReadBytes(2, r)));

                    fs.Position = page(40) + 52 * i + 42;
                    p.StartGreen[i] = r.ReadByte();
                    fs.Position = page(40) + 52 * i + 45;
                    p.StartWalk[i] = r.ReadByte();
                    fs.Position = page(40) + 52 * i + 46;
                    p.StartPedClr[i] = r.ReadByte();
                    fs.Position = page(43) + 38 * i + 26;
                    p.ZeroPhaseWalk.Add(parseBool(TryReadBytes(2, r)));
                    fs.Position = page(43) + 38 * i + 28;
                    p.ZeroPhaseClear.Add(parseBool(TryReadBytes(2, r)));
                    fs.Position = page(43) + 38 * i + 30;
                    p.ZeroPhaseGreen.Add(parseBool(TryReadBytes(2, r)));
                    fs.Position = page(43) + 38 * i + 36;
                    p.ZeroOvlGreen.Add(parseBool(TryReadBytes(2, r)));
                    // For flagged versions, each value is the single byte at offset 6 or 8.
                    // Otherwise the two bytes there are read as a big-endian word, so a stored
                    // 0x01 0x2C gives 300.
                    if (hasReserviceInhibitBug) {
                        fs.Position = page(133) + 24 * i + 6;
                        p.ReserviceInSame[i] = r.ReadByte();
                        fs.Position = page(133) + 24 * i + 8;
                        p.ReserviceInAll[i] = r.ReadByte();
                    } else {
                        fs.Position = page(133) + 24 * i + 6;
                        p.ReserviceInSame[i] = readInt16(TryReadBytes(2, r));
                        fs.Position = page(133) + 24 * i + 8;
                        p.ReserviceInAll[i] = readInt16(TryReadBytes(2, r));
                    }

                    // One priority byte per preempt, stored consecutively from page(109).
                    fs.Position = page(109) + i;
                    p.ServicePriority[i] = r.ReadByte();
                }
            }
            catch (EndOfStreamException) { }
            catch { readerError += "Problems reading Preempt table, not all data was read.\n"; }
        }

        /// <summary>
        /// Appends five phase masks per preempt from the page(40) records: dwell vehicle, ped and
        /// overlap permits at 16, 18 and 20, and exit vehicle and ped permits at 34 and 36.
        /// </summary>
        public void read(VarsPreemptExit p) {
            try {
                for (int i = 0; i < p.PreemptSize; i++) {

                    //Exit
                    fs.Position = page(40) + 52 * i + 16;  //offset 16 in document offsets
                    p.DwellVehPermit.Add(parseBool(TryReadBytes(2, r)));

                    fs.Position = page(40) + 52 * i + 18;
                    p.DwellPedPermit.Add(parseBool(TryReadBytes(2, r)));

                    fs.Position = page(40) + 52 * i + 20;
                    p.DwellOvlPermit.Add(parseBool(TryReadBytes(2, r)));

                    fs.Position = page(40) + 52 * i + 34;
                    p.ExitVehPermit.Add(parseBool(TryReadBytes(2, r)));

                    fs.Position = page(40) + 52 * i + 36;
                    p.ExitPedPermit.Add(parseBool(TryReadBytes(2, r)));
                }
            }
            catch (EndOfStreamException) { }
            catch { readerError += "Problems reading Exit / Dwell tables, not all data was read.\n"; }
        }

        /// <summary>
        /// Reads ten preempt inputs. There is no exception handler, so an early end of file reaches
        /// the caller. Two 16-bit masks are read first, and only their first ten flags are used:
        /// DetectorType comes from the mask at page(1) - header + 96, CallingPoint from the one at
        /// page(5) - header + 196.
        /// </summary>
        public void read(VarsPreemptInput p) {
            fs.Position = page(0) - header + 256 + 96;//move to VisioDet2 Rec 82
            bool[] visioIsStopline = parseBool(TryReadBytes(2, r));
            fs.Position = page(5) - header + 196;//move to Around the ring stopline detector settings
            bool[] generalIsStopline = parseBool(TryReadBytes(2, r));
            for (int i = 0; i < 10; i++) {
                // Inputs 0..6 use 38-byte records from page(43); inputs 7..9 restart at page(44).
                // For example, input 8 reads its delay byte at page(44) + 38 + 20.
                int curPage = i < 7 ? 43 : 44;
                int index = i < 7 ? 0 : 7;
                p.DetectorType[i] = visioIsStopline[i] ? 1 : 0;
                // Three lists of ten Int16 detector numbers on page(1) - header: presence at
                // 182..201, check-in at 202..221, check-out at 222..241.
                fs.Position = page(1) - header + 182 + 2 * i;
                p.Presence[i] = r.ReadInt16();
                fs.Position = page(1) - header + 202 + 2 * i;
                p.CheckIn[i] = r.ReadInt16();
                fs.Position = page(1) - header + 222 + 2 * i;
                p.CheckOut[i] = r.ReadInt16();
                fs.Position = page(curPage) + 38 * (i - index) + 20;
                p.DelayCallTime[i] = r.ReadByte();
                fs.Position = page(curPage) + 38 * (i - index) + 21;
                p.CheckOutLimitTime[i] = r.ReadByte();
                fs.Position = page(curPage) + 38 * (i - index) + 24;
                p.LockedCall[i] = r.ReadByte();
                // Ten Int16 lateness values at page(5) - header + 198..217, directly after the
                // calling-point mask.
                fs.Position = page(5) - header + 198 + 2 * i;
                p.Lateness[i] = r.ReadInt16();
                p.CallingPoint[i] = generalIsStopline[i];//always uses General Settings
            }
        }

        /// <summary>
        /// Per preempt, all from the page(40) record: track-clearance 1 time at 47 with its
        /// vehicle, ped and overlap masks at 0, 2 and 4, and track-clearance 2 time at 48 with
        /// masks at 8, 10 and 12. Each mask list gains one entry per preempt.
        /// </summary>
        public void read(VarsTrackClearance t) {
            try {
                for (int i = 0; i < t.PreemptSize; i++) {
                    fs.Position = page(40) + 52 * i + 47;
                    t.TrackClearance1[i] = r.ReadByte();
                    fs.Position = page(40) + 52 * i + 0;
                    t.TC1VehPermit.Add(parseBool(TryReadBytes(2, r)));
                    fs.Position = page(40) + 52 * i + 2;
                    t.TC1PedPermit.Add(parseBool(TryReadBytes(2, r)));
                    fs.Position = page(40) + 52 * i + 4;
                    t.TC1OvlPermit.Add(parseBool(TryReadBytes(2, r)));
                    fs.Position = page(40) + 52 * i + 48;
                    t.TrackClearance2[i] = r.ReadByte();
                    fs.Position = page(40) + 52 * i + 8;
                    t.TC2VehPermit.Add(parseBool(TryReadBytes(2, r)));
                    fs.Position = page(40) + 52 * i + 10;
                    t.TC2PedPermit.Add(parseBool(TryReadBytes(2, r)));
                    fs.Position = page(40) + 52 * i + 12;
                    t.TC2OvlPermit.Add(parseBool(TryReadBytes(2, r)));
                }
            }
            catch (EndOfStreamException) { }
            catch { readerError += "Problems reading Track Clearance tables, not all data was read.\n"; }
        }

        /// <summary>
        /// Reads eight transit priority entries, each split between a 52-byte record (four per page
        /// from page 52; i = 5 is at page(53) + 52) and a 36-byte record from page(121). Min green,
        /// yellow and red clearance are tenths, and the reservice values are big-endian words.
        /// UseAsSG exists only in RBC files and is a little-endian Int16 at offset 101 + 2i of
        /// page(1) - header.
        /// </summary>
        public void read(VarsTransitPriority t) {
            try {
                for (int i = 0; i < 8; i++) {
                    if (isRBC) {
                        fs.Position = page(1) - header + 101 + 2 * i;
                        t.UseAsSG[i] = r.ReadInt16();
                    }
                    // page(52) record offsets used by all three priority readers: 0 parent phases,
                    // 2 and 4 coordination omits, 6 priority phases, 10 and 12 free-run omits, 14
                    // no-call phases, 18 reservice word, 22 min green, 23 yellow, 24 red
                    // clearance, 25 call mode, 27 extension, 36 coordination priority mode, 38
                    // advanced call time, 39 coordination extend limit.
                    fs.Position = page(52 + i / 4) + 52 * (i % 4) + 22;
                    t.MinGreen[i] = r.ReadByte() / (double)10;
                    fs.Position = page(52 + i / 4) + 52 * (i % 4) + 23;
                    t.Yellow[i] = r.ReadByte() / (double)10;
                    fs.Position = page(52 + i / 4) + 52 * (i % 4) + 24;
                    t.RedClearance[i] = r.ReadByte() / (double)10;
                    fs.Position = page(52 + i / 4) + 52 * (i % 4) + 38;
                    t.AdvancedCallTime[i] = r.ReadByte();
                    fs.Position = page(52 + i / 4) + 52 * (i % 4) + 27;
                    t.Extension[i] = r.ReadByte();
                    fs.Position = page(52 + i / 4) + 52 * (i % 4) + 25;
                    t.CallMode[i] = r.ReadByte();
                    // page(121) record offsets: 12 free-run extend limit, 13 free-run priority
                    // mode, 14 free recovery, 19 priority, 26 reservice-all word.
                    fs.Position = page(121) + 36 * i + 19;
                    t.Priority[i] = r.ReadByte();

                    fs.Position = page(52 + i / 4) + 52 * (i % 4) + 14;
                    t.NoCallPhase.Add(parseBool(TryReadBytes(2, r)));
                    fs.Position = page(52 + i / 4) + 52 * (i % 4) + 0;
                    t.ParentPhase.Add(parseBool(TryReadBytes(2, r)));
                    fs.Position = page(52 + i / 4) + 52 * (i % 4) + 6;
                    t.PriorityPhase.Add(parseBool(TryReadBytes(2, r)));

                    fs.Position = page(52 + i / 4) + 52 * (i % 4) + 18;
                    t.ReserviceSame[i] = readInt16(TryReadBytes(2, r));
                    fs.Position = page(121) + 36 * i + 26;
                    t.ReserviceAll[i] = readInt16(TryReadBytes(2, r));
                }
            }
            catch (EndOfStreamException) { }
            catch { readerError += "Problems reading Transit Priority tables, not all data was read.\n"; }
        }
        /// <summary>
        /// Reads the coordination-side settings of the same eight priority entries from their
        /// page(52) records: two omit masks, a priority mode and an extend limit each.
        /// </summary>
        public void read(VarsCoordinationPriority t) {
            try {
                for (int i = 0; i < 8; i++) {
                    fs.Position = page(52 + i / 4) + 52 * (i % 4) + 2;
                    t.VehiclePhaseOmits.Add(parseBool(TryReadBytes(2, r)));
                    fs.Position = page(52 + i / 4) + 52 * (i % 4) + 4;
                    t.PedPhaseOmits.Add(parseBool(TryReadBytes(2, r)));
                    fs.Position = page(52 + i / 4) + 52 * (i % 4) + 36;
                    t.PriorityMode[i] = r.ReadByte();

                    
                    fs.Position = page(52 + i / 4) + 52 * (i % 4) + 39;
                    t.ExtendLimit[i] = r.ReadByte();
                }
            }
            catch (EndOfStreamException) { }
            catch { readerError += "Problems reading Coordination Priority tables, not all data was read.\n"; }
        }

        /// <summary>
        /// Reads free-run settings for the eight priority entries: omit masks at offsets 10 and 12
        /// of the page(52) record, and the other values from the page(121) record.
        /// </summary>
        public void read(VarsFreeRunPriority t) {
            try {
                for (int i = 0; i < 8; i++) {
                    fs.Position = page(52 + i / 4) + 52 * (i % 4) + 10;
                    t.VehiclePhaseOmits.Add(parseBool(TryReadBytes(2, r)));
                    fs.Position = page(52 + i / 4) + 52 * (i % 4) + 12;
                    t.PedPhaseOmits.Add(parseBool(TryReadBytes(2, r)));

                    fs.Position = page(121) + 36 * i + 13;
                    t.PriorityMode[i] = r.ReadByte();
                    fs.Position = page(121) + 36 * i + 14;
                    t.FreeRecovery[i] = r.ReadByte();

                    fs.Position = page(121) + 36 * i + 12;
                    t.ExtendLimit[i] = r.ReadByte();
                }
            }
            catch (EndOfStreamException) { }
            catch { readerError += "Problems reading Free Run Priority tables, not all data was read.\n"; }
        }

        /// <summary>
        /// Reads eight transit detectors. Per-detector 16-byte records from page(110) hold: 1 LRV
        /// call byte, 2 call mask word, 4 checkout-limit word (big-endian), 8 delay and 9 extend
        /// (tenths), 11 travel time, 13 slack, 14 checkout byte, 15 checkout mode. Adjust step and
        /// adjust max come from page(154) at 8 + 4i and 40 + 4i.
        /// </summary>
        public void read(VarsTransitDetectors t) {
            // Transit DETECTORS
            try {
                fs.Position = page(1) - header + 100;
                // One byte at page(1) - header + 100 gives eight flags, with detector i at bit i;
                // the calling-point byte at 181 is decoded the same way.
                bool[] detectorTypes = parseBool(TryReadBytes(1, r), 1);
                for (int i = 0; i < 8; i++) {
                    t.DetectorType[i] = detectorTypes[i] ? 1 : 0;

                    fs.Position = page(110) + 16 * i + 2;
                    t.Call.Add(parseBool(TryReadBytes(2, r)));
                    fs.Position = page(110) + 16 * i + 1;
                    // LRV call and checkout are single bytes giving eight flags each, while call
                    // is a 16-bit phase mask.
                    t.CallLRV.Add(parseBool(TryReadBytes(1, r), 1));
                    fs.Position = page(110) + 16 * i + 14;
                    t.CheckOut.Add(parseBool(TryReadBytes(1, r), 1));


                    fs.Position = page(110) + 16 * i + 8;
                    t.DelayTime[i] = r.ReadByte() / (double)10;
                    fs.Position = page(110) + 16 * i + 9;
                    t.ExtendTime[i] = r.ReadByte() / (double)10;
                    fs.Position = page(110) + 16 * i + 11;
                    t.TravelTime[i] = r.ReadByte();
                    fs.Position = page(110) + 16 * i + 13;
                    t.TravelTimeSlack[i] = r.ReadByte();
                    fs.Position = page(110) + 16 * i + 4;
                    t.CheckoutLimit[i] = readInt16(TryReadBytes(2, r));
                    fs.Position = page(110) + 16 * i + 15;
                    t.CheckoutMode[i] = r.ReadByte();

                    fs.Position = page(154) + 8 + 4 * i;
                    t.AdjustStep[i] = r.ReadByte();
                    fs.Position = page(154) + 40 + 4 * i;
                    t.AdjustMax[i] = r.ReadByte();

                    // Four Int16 tables of eight entries on page(1) - header: lateness 117..132,
                    // presence 133..148, check-in 149..164, check-out 165..180.
                    fs.Position = page(1) - header + 117 + 2 * i;
                    t.Lateness[i] = r.ReadInt16();
                    fs.Position = page(1) - header + 133 + 2 * i;
                    t.PresenceNumber[i] = r.ReadInt16();
                    fs.Position = page(1) - header + 149 + 2 * i;
                    t.CheckinNumber[i] = r.ReadInt16();
                    fs.Position = page(1) - header + 165 + 2 * i;
                    t.CheckoutNumber[i] = r.ReadInt16();
                }
                fs.Position = page(1) - header + 181;
                t.CallingPoint = parseBool(TryReadBytes(1, r), 1);
            }
            catch (EndOfStreamException) { }
            catch { readerError += "Problems reading Transit Detectors tables, not all data was read.\n"; }
        }

        /// <summary>
        /// Reads sixteen bytes at page(135)..+15. The next byte, page(135) + 16, is the free-run
        /// alternate sequence read by read(VarsTransitGlobals).
        /// </summary>
        public void read(VarsTransitGreenTime t) {
            try {
                for (int i = 0; i < 16; i++) {
                    fs.Position = page(135) + i;
                    t.MinGreen[i] = r.ReadByte();
                }
            }
            catch (EndOfStreamException) { }
            catch { readerError += "Problems reading Transit MinGreen tables, not all data was read.\n"; }
        }

        /// <summary>
        /// Visits the eight 94-byte records from page 82, two per page as in read(VarsPattern).
        /// Each record gives 16 min greens at 0..15, 16 recovery min greens at 32..47 and a
        /// phase-mask word at 48.
        /// </summary>
        public void read(VarsCoordinatedGreenTime t) {
            try {
                for (int i = 0; i < 8; i++) {
                    int pagenum = page(82 + i / 2) + ((i % 2) * 94);
                    for (int j = 0; j < 16; j++) {
                        fs.Position = pagenum + j;
                        t.MinGreen[j] = r.ReadByte();
                        fs.Position = pagenum + j + 32;
                        t.RecoveryMinGreen[j] = r.ReadByte();
                    }
                    fs.Position = pagenum + 48;
                    t.PriorityProgression = parseBool(TryReadBytes(2, r));
                }
            }
            catch (EndOfStreamException) { }
            catch { readerError += "Problems reading Coordinated MinGreen tables, not all data was read.\n"; }
        }

        /// <summary>
        /// No exception handler, so failures reach the caller. Detector slack and threshold are
        /// bytes 0 and 2 of page(154). The two alternate-sequence bytes hold a single set bit,
        /// which ParseBin2Pow turns into a bit number; for example, 0x08 gives 4.
        /// </summary>
        public void read(VarsTransitGlobals tg) {
            int curPos = page(154);
            fs.Position = curPos;
            tg.DetectorSlack = r.ReadByte();
            fs.Position = curPos + 2;
            tg.DetectorThreshold = r.ReadByte();
            fs.Position = page(135) + 16;
            tg.FreeAltSequence = ParseBin2Pow(r.ReadByte());
            fs.Position = page(82) + 71;
            tg.CoordAltSequence = ParseBin2Pow(r.ReadByte());
        }

        /// <summary>
        /// Reads sixteen channels from page(6) - header: little-endian Int32 channel numbers at
        /// 64..127, direction bytes at 128..143, connect-to bytes at 144..159 and Int16 indexes at
        /// 160..191. There is no exception handler, so a read error reaches the caller.
        /// </summary>
        public void read(VarsSCCommunication sc) {
            int basePage = page(6) - header;
            for (int c = 0; c < 16; c++) {
                fs.Position = basePage + 64 + 4 * c;
                sc.ChannelNumber[c] = r.ReadInt32();
                fs.Position = basePage + 128 + c;
                sc.InOut[c] = r.ReadByte();
                fs.Position = basePage + 144 + c;
                sc.ConnectTo[c] = r.ReadByte();
                fs.Position = basePage + 160 + 2 * c;
                sc.Index[c] = r.ReadInt16();
            }
        }

        /// <summary>
        /// Maps a page number to an absolute file offset. Byte 0 is the version, bytes 1..256 are
        /// the preamble, page 0 starts at 257, and each page is 256 bytes, all shifted by header in
        /// RBC files. For example, page(3) is 1025 in a plain file and 3073 in an RBC file, while
        /// page(3) - header is 1025 in both.
        /// </summary>
        public int page(int pageNum) {
            return (header + 1 + 256 + (pageNum) * 256);
        }

        /// <summary>
        /// Two-byte form, used for every 16-bit phase mask.
        /// </summary>
        public bool[] parseBool(byte[] bits) {
            return parseBool(bits, 2);
        }

        /// <summary>
        /// Decodes x rows of y bytes each into x × 8y flags. Within a row, bytes run most
        /// significant first, so the last byte fills columns 0..7 and the first byte the highest
        /// eight columns. Bit b of byte y - j lands in column 8(j - 1) + b. With y = 2, bytes
        /// {0x01, 0x80} set columns 8 and 7. bits must hold at least x·y bytes.
        /// </summary>
        public bool[,] parseBool(byte[] bits, int x, int y) {
            bool[,] bools = new bool[x, y * 8];
            for (int i = 0; i < x; i++) {
                for (int j = y; j > 0; j--) {
                    for (int k = 0; k < 8; k++)
                        bools[i, 8 * j - (k + 1)] = (bits[(i * y) + (y - j)] & (byte)Math.Pow(2.0, 7 - k)) != 0;
                }
            }
            return bools;
        }

        /// <summary>
        /// Decodes n bytes as one big-endian word into 8n flags, with bit b of the word at index b;
        /// byte i fills indexes 8(n - i - 1) through 8(n - i - 1) + 7. For n = 2, {0x00, 0x05} sets
        /// indexes 0 and 2, and {0x80, 0x00} sets index 15.
        /// </summary>
        public bool[] parseBool(byte[] bits, int n) {
            bool[] bools = new bool[8 * n];
            for (int i = 0; i < n; i++) {
                for (int j = 7; j >= 0; j--)
                    bools[8 * (n - (i + 1)) + j] = (bits[i] & (byte)Math.Pow(2.0, j)) != 0;
            }
            return bools;
        }

        /// <summary>
        /// Returns the next value from a stream of 7-bit fields packed most significant bit first
        /// (eight values in seven bytes), in tenths, so 0.0..12.7. curByte is the byte at curPos,
        /// and curOffset counts how many of its bits are already used. Each call seeks first, so
        /// several streams can be read in turn. For example, bytes 0xFF, 0x00 give 12.7, then 6.4.
        /// </summary>
        public double Read7BitData(ref byte curByte, ref int curPos, ref int curOffset) {
            int result;
            // Offset 0 loads a fresh byte at curPos and takes its top seven bits; one bit is left
            // over, so the offset becomes 7.
            if (curOffset == 0) {
                r.BaseStream.Position = curPos;
                curByte = r.ReadByte();
                curOffset = (curOffset + 7) % 8;
                return (curByte >> 1) / 10.0;
            } else if (curOffset == 1) {
                r.BaseStream.Position = ++curPos;
                curOffset = (curOffset + 7) % 8;
                return ((((curByte << 1) & 255) >> 1) / 10.0);
            } else {
                result = (((curByte << curOffset) & 255) >> 1);
                r.BaseStream.Position = ++curPos;
                curByte = r.ReadByte();
                result += curByte >> (9 - curOffset);
                curOffset = (curOffset + 7) % 8;
                return (result / 10.0);
            }
        }
        /// <summary>
        /// Unpacks the same way as Read7BitData but returns the raw integer 0..127 instead of
        /// tenths.
        /// </summary>
        public int Read7BitIData(ref byte curByte, ref int curPos, ref int curOffset) {
            int result;
            if (curOffset == 0) {
                r.BaseStream.Position = curPos;
                curByte = r.ReadByte();
                curOffset = (curOffset + 7) % 8;
                return curByte >> 1;
            } else if (curOffset == 1) {
                r.BaseStream.Position = ++curPos;
                curOffset = (curOffset + 7) % 8;
                return (((curByte << 1) & 255) >> 1);
            } else {
                result = (((curByte << curOffset) & 255) >> 1);
                r.BaseStream.Position = ++curPos;
                curByte = r.ReadByte();
                result += curByte >> (9 - curOffset);
                curOffset = (curOffset + 7) % 8;
                return result;
            }
        }

        /// <summary>
        /// Turns a value with one bit set into its bit number counting from 1 (1 gives 1, 4 gives
        /// 3, 128 gives 8). Zero, or any value with several bits set, gives 0.
        /// </summary>
        public int ParseBin2Pow(int val) {
            switch (val) {
                case 0: return 0;
                case 1: return 1;
                case 2: return 2;
                case 4: return 3;
                case 8: return 4;
                case 16: return 5;
                case 32: return 6;
                case 64: return 7;
                case 128: return 8;
                case 256: return 9;
            }
            return 0;
        }

        /// <summary>
        /// Closing the BinaryReader also closes fs by default, so the second Close usually has
        /// nothing left to do; exceptions from either are ignored. Any later read on this instance
        /// then throws ObjectDisposedException until Load opens a file again.
        /// </summary>
        public void CloseFile() {
            try {
                if (r != null)
                    r.Close();
            } catch { }
            try {
                if (fs != null)
                    fs.Close();
            } catch { }
        }

        /// <summary>
        /// Decodes two bytes as an unsigned big-endian value, bits[0] × 256 + bits[1], so {0x01,
        /// 0x2C} gives 300 and the range is 0..65535. BinaryReader.ReadInt16, used elsewhere in
        /// this class, is little-endian and signed instead.
        /// </summary>
        public int readInt16(byte[] bits) {
            int result = 0;
            for (int i = 0; i < 8; i++)
                if ((bits[0] & (byte)Math.Pow(2.0, i)) != 0)
                    result += (int)Math.Pow(2.0, i + 8);

            for (int i = 0; i < 8; i++)
                if ((bits[1] & (byte)Math.Pow(2.0, i)) != 0)
                    result += (int)Math.Pow(2.0, i);
            return result;
        }
    }
}
