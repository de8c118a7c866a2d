/*
 * A cardio stimulus that adds a timeout, a maximum interval count and an intervals flag to the
 * core stimulus. The copy constructor copies the base part through base(src) and then these three
 * fields. ToString reports the signal recording time, which is the timeout.
 */
namespace TorreNia.LanveMex.methods.physio.cardio.test
{
  public class Stimulus : TorreNia.LanveMex.methods.core.test.Stimulus
  {
    public double timeout;
    public int maxintervals;
    public bool m_bUseIntervals;

    public Stimulus()
    {
    }

    public Stimulus(Stimulus src)
      : base(src)
    {
      timeout = src.timeout;
      maxintervals = src.maxintervals;
      m_bUseIntervals = src.m_bUseIntervals;
    }

    public override string ToString()
    {
      return "Время записи сигнала: " + timeout.ToString();
    }
  }
}
