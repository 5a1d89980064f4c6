/*
 * Declares the enumerations and one callback delegate used across the editor. Most enums list rows
 * or modes in declaration order with no explicit values, so each member's integer equals its
 * position counted from zero. TransitPriorityRowNames is cast to int to index grid rows, so its
 * member order must match the order in which those rows are added. Reordering, inserting or
 * removing a member shifts the value of every later member.
 */
using System;

namespace RenreTor
{
    /// <summary>
    /// Callback shape that receives the OBLENOR instance it acts on and returns nothing.
    /// </summary>
    public delegate void CustomVoidCallbackType(OBLENOR editor);

    /// <summary>
    /// Twenty members, running from Max2 at 0 to CNA at 19.
    /// </summary>
    public enum AdvancedRowNames
    {
        Max2,
        Max3,
        MaxExtension,
        RedRevert,
        CSMinGreen,
        AddedInitial,
        MaxInitial,
        MinGap,
        ReduceAfter,
        TTReduce,
        DelayWalk,
        WalkExpand,
        WalkRest,
        PedRecycle,
        PedScramble,
        YelLock,
        RedLock,
        NoTermCall,
        CondService,
        CNA
    };

    /// <summary>
    /// None takes 0, so each PatternN member has the integer value N; for example, Pattern8 is 8.
    /// </summary>
    public enum AltPattern
    {
        None,
        Pattern1,
        Pattern2,
        Pattern3,
        Pattern4,
        Pattern5,
        Pattern6,
        Pattern7,
        Pattern8
    };

    /// <summary>
    /// Eighteen members, with SGNumber at 0 and BalMaxSpeed at 17.
    /// </summary>
    public enum BasicRowNames
    {
        SGNumber,
        SGName,
        MinGreen,
        VehExt,
        Max1,
        Yellow,
        RedClr,
        PedPhase,
        Walk,
        PedClr,
        StartUp,
        MinRecall,
        MaxRecall,
        PedRecalls,
        SoftRecall,
        NSEMaxRecall,
        DualEntry,
        BalMaxSpeed
    };

    public enum ClearLevel
    {
        Always,
        OnSave,
        OnNewFile,
        OnExit
    };

    public enum CoordMinGreenRowNames
    {
        TransMinGreen,
        RecovMinGreen,
        Progression
    };

    public enum CoordPriorityRowNames
    {
        CoordVehPhaseRow,
        CoordPedPhaseRow,
        CoordPriorityRow,
        CoordExtendLimit
    };

    /// <summary>
    /// Same members as PatternRowNames except Lead, so every member after MaxInhibit is one lower
    /// here. CNA is 24 in this enum but 25 in PatternRowNames, so a value cast from one enum to the
    /// other lands on the wrong member past that point.
    /// </summary>
    public enum CustomPatternRowNames
    {
        Splits,
        SplitsExtension,
        FloatingGreen,
        PermMinGreen,
        MinGreen,
        AltMax,
        VehExtension,
        TransitionMin,
        TransitionMax,
        ForceOff,
        PermStart,
        PermEnd,
        Max2,
        Max3,
        FloatingForceOff,
        Coordinated,
        WalkRest,
        PedRecall,
        MinRecall,
        MaxRecall,
        NSEMaxRecall,
        VehOmit,
        PedOmit,
        MaxInhibit,
        CNA,
        vehPedPermissive,
        BalWFDelay,
        BalWFNumStops,
        BalWFQueueLen
    };

    public enum FreeRunPriorityRowNames
    {
        FreeRunVehPhaseRow,
        FreeRunPedPhaseRow,
        FreeRunPriorityRow,
        FreeRecovery,
        FreeRunExtendLimit
    };

    /// <summary>
    /// MaxInhibit takes 0, so Max1, Max2 and Max3 have the values 1, 2 and 3.
    /// </summary>
    public enum MaxGreenMode
    {
        MaxInhibit,
        Max1,
        Max2,
        Max3
    };

    public enum OVLTimingRowNames
    {
        Overlaps,
        DelayGreen,
        TrailGreen,
        YellowClearance,
        RedClearance,
        Parent,
        NegativeGreen,
        DelayEnable,
        TrailEnable,
        NegativeVehicle,
        NegativeOverlap
    };

    /// <summary>
    /// Lead sits at 24, between MaxInhibit at 23 and CNA at 25.
    /// </summary>
    public enum PatternRowNames
    {
        Splits,
        SplitsExtension,
        FloatingGreen,
        PermMinGreen,
        MinGreen,
        AltMax,
        VehExtension,
        TransitionMin,
        TransitionMax,
        ForceOff,
        PermStart,
        PermEnd,
        Max2,
        Max3,
        FloatingForceOff,
        Coordinated,
        WalkRest,
        PedRecall,
        MinRecall,
        MaxRecall,
        NSEMaxRecall,
        VehOmit,
        PedOmit,
        MaxInhibit,
        Lead,
        CNA,
        vehPedPermissive,
        BalWFDelay,
        BalWFNumStops,
        BalWFQueueLen
    };

    /// <summary>
    /// DetectorRow is 0 here as in VehDetectorRows, so the shared name has the same value in both
    /// enums.
    /// </summary>
    public enum PedDetectorRows
    {
        DetectorRow,
        PedsRow
    };

    public enum PedPermissiveMode
    {
        Yield,
        Partial,
        Omit
    };

    public enum PermissiveMode
    {
        SingleBand,
        MultiBand,
        Reservice
    };

    public enum Preempt1RowNames
    {
        Enabled,
        ExitMode,
        ChangePhaseNext,
        EnablePhases,
        PreemptInputs,
        StartGreen,
        StartWalk,
        StartPedClr
    };

    public enum Preempt2RowNames
    {
        ZeroPhaseWalk,
        ZeroPhasePedClr,
        ZeroPhaseGreen,
        ZeroOVLGreen,
        ReserviceInSame,
        ReserviceInAll,
        ServicePriority
    };

    public enum PreemptExit1RowNames
    {
        DwellVehSGs,
        DwellPedSGs,
        DwellOVLSGs
    };

    public enum PreemptExit2RowNames
    {
        ExitVehSGs,
        ExitPedSGs
    };

    public enum PreemptInputRowNames
    {
        DetectorType,
        Presence,
        CheckIn,
        CheckOut,
        CallingPoint,
        Lateness,
        DelayCall,
        CheckOutLimTime,
        LockedCall
    };

    public enum QueueDetectionRows
    {
        DetectorNum,
        DelayOn,
        DelayOff,
        Control,
        Action,
        ActionIdx
    };

    public enum Reference
    {
        LagFO,
        LeadGreen,
        LagEnd,
        CoordEnd,
        LagCoordGreen
    };

    public enum SCCommRowNames
    {
        ChannelNumber,
        ConnectTo,
        InOut,
        Index
    };

    /// <summary>
    /// TrackClearance1RowNames and TrackClearance2RowNames list the same four members in the same
    /// order, so equal-named members share the values 0 to 3.
    /// </summary>
    public enum TrackClearance1RowNames
    {
        TrackClearance,
        TCVehSGs,
        TCPedSGs,
        TCOvlSGs
    };

    public enum TrackClearance2RowNames
    {
        TrackClearance,
        TCVehSGs,
        TCPedSGs,
        TCOvlSGs
    };

    public enum TransDetectRowNames
    {
        TransDetectCall,
        TransDetectCallLRV,
        TransDetect,
        TransDetectDelay,
        TransDetectExtend,
        TransDetectTravelTime,
        TransDetectTravelTimeSlack,
        TransDetectAdjustStep,
        TransDetectAdjustMax,
        TransDetectCallPoint,
        TransDetectLateness,
        TransDetectCheckOutLimit,
        TransDetectCOMode,
        TransDetectType,
        TransDetectPresence,
        TransDetectCheckIn,
        TransDetectCheckOut
    };

    public enum TransMinGreenRowNames
    {
        TransMinGreen
    };

    public enum TransitGlobalsRowNames
    {
        DetectorSlack,
        DetectorThreshold,
        FreeAltSequence,
        CoordAltSequence
    };

    /// <summary>
    /// Order matches the rows TransitPriority.addRows adds, from UseAsSG at 0 through ReserviceAll
    /// at 12, because that grid is indexed by casting these values to int.
    /// </summary>
    public enum TransitPriorityRowNames
    {
        UseAsSG,
        PriorityParent,
        NoCallPriority,
        PriorityPhases,
        PriotityMinGreen,
        PriorityYellow,
        PriorityClearance,
        AdvCallTime,
        PriorityExtension,
        PriorityCallMode,
        Priority,
        ReserviceSame,
        ReserviceAll
    };

    public enum TransitionMode
    {
        Best,
        LongMode,
        BestIgnorePed,
        Best2
    };

    /// <summary>
    /// DetectorRow is 0 and BalSubCallID is 13.
    /// </summary>
    public enum VehDetectorRows
    {
        DetectorRow,
        DelayRow,
        ExtendRow,
        CarryOverRow,
        QueueLimitRow,
        DetectorModeRow,
        AddedInitialModeRow,
        CallRow,
        YellowLockRow,
        RedLockRow,
        ExtendPhasesRow,
        XSwitchPhasesRow,
        BalCallID,
        BalSubCallID
    };

    public enum WalkMode
    {
        Yield,
        OpposingCall
    };

    /// <summary>
    /// Off is 0 and On is 1.
    /// </summary>
    public enum forceOffMode
    {
        Off,
        On
    };
}
