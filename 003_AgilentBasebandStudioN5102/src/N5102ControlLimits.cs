namespace Agilent.BasebandStudio.N5102
{
	public partial class N5102Control
	{
		/// <returns>Returns TRUE if the clock rate was clipped to its limits, FALSE otherwise</returns>
		private unsafe bool limitClockRate()
		{
			double minRate, maxRate;
			getClockRateLimits( &minRate, &maxRate );

			string msg = null;
			if ( m_clockRate > maxRate )
			{
				m_clockRate = maxRate;
				msg = N5102StatusEventArgs.N5102ClockRateClippedToUpper;
			}
			else if ( m_clockRate < minRate )
			{
				m_clockRate = minRate;
				msg = N5102StatusEventArgs.N5102ClockRateClippedToLower;
			}
			if ( msg == null )
				return false;
			mOnStatusChange(new N5102StatusEventArgs(N5102StatusEventArgs.AppStatusEnum.ERROR, msg));
			return true;
		}

		// the host (digital bus) rate feeds the resampler, which takes at most 100 MSa/s
		private void limitHostRate()
		{
			if ( N5102State.On == Resampler )
				m_hostClockRate = limit( 100e6, 1000.0, m_hostClockRate );
		}
	}
}
