/*
 * Plain data holders for cardio processing. CYCLE_PARAMETERS exposes five doubles to scripts, each
 * labelled through ScriptCommentAttribute with a key into the processing strings resource. A heart
 * contraction mark records a position, an interval count and a validity flag. An interval keeps
 * two mark positions and their contraction numbers, and derives from them its end moment and its
 * duration.
 */
using log4net;

namespace TorreNia.LanveMex.methods.physio.cardio.processing
{
  public class CYCLE_PARAMETERS
  {
    [script.ScriptCommentAttribute("", "TorreNia.LanveMex.methods.physio.cardio.processing.strings", "CycleParams_A0")]
    public double A0;
    [script.ScriptCommentAttribute("", "TorreNia.LanveMex.methods.physio.cardio.processing.strings", "CycleParams_A1")]
    public double A1;
    [script.ScriptCommentAttribute("", "TorreNia.LanveMex.methods.physio.cardio.processing.strings", "CycleParams_T")]
    public double T;
    [script.ScriptCommentAttribute("", "TorreNia.LanveMex.methods.physio.cardio.processing.strings", "CycleParams_T0")]
    public double T0;
    [script.ScriptCommentAttribute("", "TorreNia.LanveMex.methods.physio.cardio.processing.strings", "CycleParams_T1")]
    public double T1;
  }

  public class rated_heart_contraction_mark
  {
    public double position = 0.0;
    public int count_of_intervals = 0;
    
    /// <summary>
    /// Is this mark valid? 
    /// </summary>
    public bool is_valid;

    public rated_heart_contraction_mark()
    {
    }

    /// <summary>
    /// The copy constructor copies all three fields, so the copy does not share state with src.
    /// </summary>
    public rated_heart_contraction_mark(rated_heart_contraction_mark src)
    {
      position = src.position;
      is_valid = src.is_valid;
      count_of_intervals = src.count_of_intervals;
    }

    public bool IsValid
    {
      get {return is_valid; }
    }

  }

  public class cardio_interval
  {
    private double m_BeginMark = 0;
    private double m_EndMark = 0;

    internal int m_Begin_HC_Number = 0;
    internal int m_End_HC_Number = 0;

    public cardio_interval()
    {
    }

    public cardio_interval(double begin, double end, int begin_number, int end_number)
    {
      m_BeginMark = begin;
      m_EndMark = end;
      m_Begin_HC_Number = begin_number;
      m_End_HC_Number = end_number;
    }

    /// <summary>
    /// An interval is timed at its end mark, not its start.
    /// </summary>
    public double moment 
    {
      get { return (m_EndMark); }
    }

    public double duration
    {
      // The duration is end minus begin; marks at 1.2 and 2.0 give 0.8, and it turns negative if
      // end precedes begin.
      get { return (m_EndMark - m_BeginMark); }
    }
  }
}
