/*
 * Holds one pattern's global timing settings for editing in a property grid, grouped under
 * "Pattern1". Cycle length and offset are stored as ints but shown as strings, and validate parses
 * and clamps them to 0–255. Setting the cycle length, the max green mode or either explicit mode
 * calls back into the parent Pattern so that dependent views and splits are recomputed. The two
 * explicit modes are kept equal to each other, and a flag stops their setters from calling each
 * other forever.
 */
using System.ComponentModel;

namespace RenreTor
{
    [DefaultPropertyAttribute("Category")]
    public class PatternGlobal
    {
        public int off;
        public int cyLen;
        MaxGreenMode mode = MaxGreenMode.Max1;
        PermissiveMode perm;
        PedPermissiveMode ped = PedPermissiveMode.Omit;
        WalkMode walk;
        AltPattern altPatt1;
        AltPattern altPatt2;

        forceOffMode forceOff;
        forceOffMode pseMode;

        public int patternNum;

        /// <summary>
        /// True while one explicit-mode setter is copying its value into the other, so the second
        /// setter does not call back into the first.
        /// </summary>
        bool alreadySettingExplicits = false;

        /// <summary>
        /// May be null, and every callback into it checks for that first.
        /// </summary>
        Pattern parent;

        public PatternGlobal(int pattern, Pattern mParent)
        {
            patternNum = pattern;
            parent = mParent;
        }


        [CategoryAttribute("Pattern1")]
            public string CycleLength
        {
            get
            {
                return cyLen + "";
            }
            set
            {
                // The old value is kept so that a failed parse leaves cyLen unchanged.
                int x = cyLen;
                try
                {
                    cyLen = validate(value, x);
                }
                catch
                {
                    cyLen = x;
                }
                // Order matters here: the ring barrier is refreshed first, then the force-off
                // splits are recalculated, then warnings and errors are rechecked under a location
                // string that names the new length.
                if (parent != null)
                {
                    if (parent.RingBarrier != null)
                        parent.RingBarrier.Refresh(true);
                    parent.setForceOffSplits();
                    // Check for warnings after a change in cyLen, since this affects other cells
                    string warningCode = "PatternGlobal::CycleLength(" + cyLen + ")";
                    parent.GUI.MessageContainer.WarningsList.CheckForAnyWarnings(warningCode);
                    parent.GUI.MessageContainer.ErrorsList.CheckForAnyErrors(warningCode);
                }
            }
        }

        [CategoryAttribute("Pattern1")]
            public string Offset
        {
            get
            {
                return off + "";
            }
            set
            {
                int x = off;
                try
                {
                    off = validate(value, x);
                }
                catch
                {
                    off = x;
                }
            }
        }

        [CategoryAttribute("Pattern1")]
        public MaxGreenMode MaxGreenMode
        {
            get
            {
                return mode;
            }
            set
            {
                mode = value;
                // Refresh runs only when both the parent and its ring barrier exist.
                if (parent != null && parent.RingBarrier != null)
                    parent.RingBarrier.Refresh(true);
            }
        }

        [CategoryAttribute("Pattern1")]
        public PermissiveMode PermissiveMode
        {
            get
            {
                return perm;
            }
            set
            {
                perm = value;
            }
        }
        [CategoryAttribute("Pattern1")]
        public PedPermissiveMode PedPermMode
        {
            get
            {
                return ped;
            }
            set
            {
                ped = value;
            }
        }
        [CategoryAttribute("Pattern1")]
        public WalkMode WalkRestMode
        {
            get
            {
                return walk;
            }
            set
            {
                walk = value;
            }
        }
        [CategoryAttribute("Pattern1")]
        public forceOffMode ExplicitForceOffs
        {
            get
            {
                return forceOff;
            }
            set
            {
                forceOff = value;
                // Setting either explicit mode sets the other one as well, so one assignment runs
                // both setPermissiveEditable and setForceOffSplits. For ExplicitForceOffs = v:
                // forceOff is set, the flag goes on, ExplicitPermissives sets pseMode and calls
                // setPermissiveEditable, the flag goes off, and then setForceOffSplits runs.
                if (!alreadySettingExplicits)
                {
                    alreadySettingExplicits = true;
                    this.ExplicitPermissives = value;
                    alreadySettingExplicits = false;
                }
                if (parent != null)
                    parent.setForceOffSplits();
            }
        }
        [CategoryAttribute("Pattern1")]
        public forceOffMode ExplicitPermissives
        {
            get
            {
                return pseMode;
            }
            set
            {
                pseMode = value;
                if (!alreadySettingExplicits)
                {
                    alreadySettingExplicits = true;
                    this.ExplicitForceOffs = value;
                    alreadySettingExplicits = false;
                }
                if (parent != null)
                    parent.setPermissiveEditable();
            }
        }
        [CategoryAttribute("Pattern1")]
        public AltPattern AltPattern1
        {
            get
            {
                return altPatt1;
            }
            set
            {
                altPatt1 = value;
            }
        }
        [CategoryAttribute("Pattern1")]
        public AltPattern AltPattern2
        {
            get
            {
                return altPatt2;
            }
            set
            {
                altPatt2 = value;
            }
        }


        /// <summary>
        /// Parses the text as a double, truncates it toward zero and clamps it to 0..255: "12.9"
        /// gives 12, "300" gives 255 and "-4" gives 0, while text that does not parse returns
        /// oldVal.
        /// </summary>
        private int validate(string value, int oldVal)
        {
            double tryParse = 0;

            if (double.TryParse(value, out tryParse))
            {
                int val = (int)tryParse;
                if (val > 255)
                    return 255;
                else if (val < 0)
                    return 0;
                else
                    return val;
            }
            else
            {
                return oldVal;
            }
        }

        /// <summary>
        /// Sets mode and ped back to their field defaults and patternNum to 0; forceOff and pseMode
        /// are left as they are.
        /// </summary>
        public void reset()
        {
            this.off = 0;
            this.cyLen = 0;
            this.mode = MaxGreenMode.Max1;
            this.perm = PermissiveMode.SingleBand;
            this.ped = PedPermissiveMode.Omit;
            this.walk = WalkMode.Yield;
            this.altPatt1 = AltPattern.None;
            this.altPatt2 = AltPattern.None;
            this.patternNum = 0;
        }
    }
}
