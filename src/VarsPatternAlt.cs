/*
 * Holds one signal timing pattern: a pattern number, globals, sequence and basic settings, plus
 * per-slot arrays of split, green, recall, omit and similar values. Each property override reads
 * or writes one field directly, with no checks or copying. Copy duplicates the array settings from
 * another instance, and readFromFile and writeToFile pass the whole object to a Reader or Writer.
 */
namespace RenreTor {
  public class VarsPatternAlt : VarsPattern {
    /// <summary>
    /// Sequence, Basic, Globals and PatternNumber share their object with the caller, and Copy
    /// leaves them unchanged, so two patterns can point at the same sequence, basic and globals
    /// objects.
    /// </summary>
    public override VarsSequence Sequence {
      get { return vSeq; }
      set { vSeq = value; }
    }

    public override VarsBasic Basic {
      get { return vBasic; }
      set { vBasic = value; }
    }
    /// <summary>
    /// Getters return the stored array itself, so changing an element through a getter changes this
    /// pattern's data.
    /// </summary>
    public override double[] Splits { 
      get { return splits; } 
      set { splits = value; }
    }

    public override double[] WorstCaseSplits { 
      get { return worstCaseSplits; } 
      set { worstCaseSplits = value;
      }
    }

    public override int[] SplitsExt {
      get { return splitsext; }
      set { splitsext = value; }
    }
    public override double[] FloatingGreen {
      get { return floatgreen; }
      set { floatgreen = value; }
    }
    public override double[] PermMinGreen {
      get { return permmingreen; }
      set { permmingreen = value; }
    }

    public override bool[] Max2 {
      get { return max2; }
      set { max2 = value; }
    }
    
    public override bool[] Max3 {
      get { return max3; }
      set {
        max3 = value;
      }
    }
    
    public override double[] ForceOff {
      get { return forceoff; }
      set { forceoff = value; }
    }
    public override double[] PermStart {
      get { return pstart; }
      set { pstart = value; }
    }
    public override double[] PermEnd {
      get { return pend; }
      set { pend = value; }
    }

    public override double[] MinGreen {
      get { return mingreen; }
      set { mingreen = value; }
    }
    public override double[] VehExt {
      get { return vehext; }
      set { vehext = value; }
    }

    public override bool[] FloatForceOff {
      get { return fforceoff; }
      set { fforceoff = value; }
    }
    public override bool[] Coordinated {
      get { return coord; }
      set { coord = value; }
    }
    public override bool[] WalkRest {
      get { return walkrest; }
      set { walkrest = value; }
    }
    public override bool[] PedRecall {
      get { return pedrecall; }
      set { pedrecall = value; }
    }
    public override bool[] MinRecall {
      get { return minrecall; }
      set { minrecall = value; }
    }
    public override bool[] MaxRecall {
      get { return maxrecall; }
      set { maxrecall = value; }
    }
    public override bool[] NSEMaxRecall {
      get { return nsemaxrecall; }
      set {
        nsemaxrecall = value;
      }
    }
    public override bool[] MaxInhibit {
      get { return maxinhib; }
      set { maxinhib = value; }
    }
    public override bool[] Lead {
      get { return lead; }
      set { lead = value; }
    }

    public override double[] TransitionMin {
      get { return transMin; }
      set { transMin = value; }
    }

    public override double[] TransitionMax {
      get { return transMax; }
      set { transMax = value; }
    }

    public override bool[] VehOmit {
      get { return vehOmit; }
      set { vehOmit = value; }
    }

    public override bool[] PedOmit {
      get { return pedOmit; }
      set { pedOmit = value; }
    }

    public override bool[] CNA {
      get { return cna; }
      set { cna = value; }
    }

    public override bool[] VehPedPermissive {
      get { return vehPedPermissive; }
      set { vehPedPermissive = value; }
    }

    public override double[] AlternativeMax {
      get { return altMax; }
      set { altMax = value; }
    }

    public override PatternGlobal Globals {
      get { return globals; }
      set { globals = value; }
    }
    public override int PatternNumber {
      get { return PatternNo; }
      set { PatternNo = value; }
    }

    /// <summary>
    /// Copies only the array settings from src, so both patterns then hold the same values in
    /// separate arrays. Each Clone makes a new array of the same length; for these bool, int and
    /// double arrays that gives independent element values. If any src array is null, Clone throws
    /// a NullReferenceException and the fields already copied stay overwritten. Sequence, Basic,
    /// Globals and PatternNumber are not copied.
    /// </summary>
    public void Copy(VarsPatternAlt src) {
      splits = (double[])src.Splits.Clone();
      worstCaseSplits = (double[])src.WorstCaseSplits.Clone();
      splitsext = (int[])src.SplitsExt.Clone();
      coord = (bool[])src.Coordinated.Clone();
      floatgreen = (double[])src.FloatingGreen.Clone();
      permmingreen = (double[])src.PermMinGreen.Clone();
      walkrest = (bool[])src.WalkRest.Clone();
      pedrecall = (bool[])src.PedRecall.Clone();
      minrecall = (bool[])src.MinRecall.Clone();
      maxrecall = (bool[])src.MaxRecall.Clone();
      nsemaxrecall = (bool[])src.NSEMaxRecall.Clone();
      mingreen = (double[])src.MinGreen.Clone();
      max2 = (bool[])src.Max2.Clone();
      max3 = (bool[])src.Max3.Clone();
      vehext = (double[])src.VehExt.Clone();
      fforceoff = (bool[])src.FloatForceOff.Clone();
      maxinhib = (bool[])src.MaxInhibit.Clone();
      lead = (bool[])src.Lead.Clone();

      // The transition limits are copied along with the other per-slot arrays, so the copy's
      // transition behaviour matches src.
      transMin = (double[])src.TransitionMin.Clone();
      transMax = (double[])src.TransitionMax.Clone();

      forceoff = (double[])src.ForceOff.Clone();
      pstart = (double[])src.PermStart.Clone();
      pend = (double[])src.PermEnd.Clone();
      vehOmit = (bool[])src.VehOmit.Clone();
      pedOmit = (bool[])src.PedOmit.Clone();
      cna = (bool[])src.CNA.Clone();
      vehPedPermissive = (bool[])src.VehPedPermissive.Clone();
      altMax = (double[])src.AlternativeMax.Clone();
      // The three balance arrays are reached through properties that are not overridden here, but
      // are still copied so they stay in step with the other settings.
      balWFDelay = (double[])src.BalanceWFDelay.Clone();
      balWFNumStops = (double[])src.BalanceWFNumStops.Clone();
      balWFQueueLen = (double[])src.BalanceWFQueueLen.Clone();
    }

    /// <summary>
    /// clear runs before reader.read, so its resets happen first and the reader's values are not
    /// undone. Any setting the reader does not fill keeps whatever clear left.
    /// </summary>
    public override void readFromFile(Reader reader) {
      clear();
      reader.read(this);
    }

    /// <summary>
    /// Returns true whenever writer.write returns normally; an exception from write passes to the
    /// caller and nothing is returned.
    /// </summary>
    public override bool writeToFile(Writer writer) {
      writer.write(this);
      return true;
    }
  }
}
