/*
 * Drives two hardware blocks by register writes inherited from N5102BaseOrch, and both controllers
 * target FPGA 1, page 1, with 32-bit registers. The resampler turns rate ratios into coarse, fine
 * and modulus words, keeping a shadow copy of its mode register. The VCO control clamps the
 * frequency, halves the reference into the PLL range, writes the PLL ("Paren") registers through
 * the timebase and then waits for lock, returning true and setting m_errorText when something goes
 * wrong. The file also holds status event arguments and two percent helpers used for property
 * display.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Threading;

namespace Agilent.BasebandStudio.N5102
{
	public class N5102Resampler_Control : N5102BaseOrch
	{
		/// <summary>
		/// Shadow of the resampler mode register, starting at zero. setMode and
		/// setNoiseRoundingMask edit it and then write the whole word, so bits set by one call
		/// survive the others.
		/// </summary>
		uint m_modeRegister;
             uint ENABLE_BIT = (uint)Math.Pow(2,0);
             uint DTMODE_BIT = (uint)Math.Pow(2,1);
             uint DFMODE_BIT = (uint)Math.Pow(2,2);
             uint OFFSET_BINARY_BIT = (uint)Math.Pow(2,9);
             /// <summary>
             /// The noise rounding field covers bits 20–23, and ALL_BITS covers the low 24 bits of
             /// the mode word.
             /// </summary>
             uint MSK_MASK = 0xF00000;
		uint ALL_BITS = 0xFFFFFF;

		public N5102Resampler_Control(N5102_DigBus_Device device) : base(device)
		{
			m_fpgaId = 1;
			m_registerSize = 32;
			m_pageAddress = 1;
		}

		/// <summary>
		/// Puts the resampler back to its defaults and ends with a trigger write. Clearing ALL_BITS
		/// drops ENABLE_BIT, DTMODE_BIT, DFMODE_BIT, OFFSET_BINARY_BIT and the noise mask together.
		/// </summary>
		public void reset()
		{
			setMode(ALL_BITS, false);
			writeRegister(N5102ControlRegister.RESAMPLER_FINE_TIME_REGISTER, 0);
			writeRegister(N5102ControlRegister.RESAMPLER_MOD_FINE_TIME_REGISTER, 0);
			// A coarse time of 2^22 is what setOversampleRatio computes for equal input and output
			// rates. A coarse frequency of 2^24 is what setLoRatio computes for osr 1.
			writeRegister(N5102ControlRegister.RESAMPLER_COARSE_TIME_REGISTER, (int)Math.Pow(2,22) );
			writeRegister(N5102ControlRegister.RESAMPLER_DELTA_TIME_REGISTER, 0);
			writeRegister(N5102ControlRegister.RESAMPLER_FINE_FREQ_REGISTER, 0);
			writeRegister(N5102ControlRegister.RESAMPLER_MOD_FINE_FREQ_REGISTER, 0);
			writeRegister(N5102ControlRegister.RESAMPLER_COARSE_FREQ_REGISTER, (int)Math.Pow(2,24) );
			writeRegister(N5102ControlRegister.RESAMPLER_DELTA_FREQ_REGISTER, 0);
			writeRegister(N5102ControlRegister.RESAMPLER_IMAG_SCALE_REGISTER, 0);
			// In setScale units (2^-16), 131071 is just under 2.0. A gain of 0 is a gain of 1.0 in
			// setGain units.
			writeRegister(N5102ControlRegister.RESAMPLER_REAL_SCALE_REGISTER, 131071);
			writeRegister(N5102ControlRegister.RESAMPLER_REAL_OFFSET_REGISTER, 0);
			writeRegister(N5102ControlRegister.RESAMPLER_IMAG_OFFSET_REGISTER, 0);
			writeRegister(N5102ControlRegister.RESAMPLER_REAL_GAIN_REGISTER, 0);
			writeRegister(N5102ControlRegister.RESAMPLER_IMAG_GAIN_REGISTER, 0);
			// Mask 5 sets bits 20 and 22, so after reset the mode word is 0x500000.
			setNoiseRoundingMask(5);
			writeRegister(N5102ControlRegister.RESAMPLER_TRIGGER_REGISTER, 1);
		}
		
		public void setEnableState( bool enable )
		{
			setMode(ENABLE_BIT, enable);
		}

		public void setOutputNumericType(bool offsetBinary)
		{
			setMode(OFFSET_BINARY_BIT, offsetBinary);
		}

		/// <summary>
		/// Each gain is sent as its deviation from 1.0 in units of 2^-18, as a 16-bit two's
		/// complement word. The ASSERTed range 0.875–1.125 maps to ±32768, which is clipped to
		/// -32768..32767, and a negative value gets 0x10000 added. Example: 0.9 gives -26214.4,
		/// truncated to -26214 and sent as 39322. No trigger write follows, unlike setScale.
		/// </summary>
		public void setGain(double realGain, double imagGain)
		{
			ASSERT(realGain>=0.875 && realGain<=1.125);
			ASSERT(imagGain>=0.875 && imagGain<=1.125);
             
			int gainReal = (int)((realGain-1.0)*262144);//262144=0x40000=2^18
			if( gainReal > 32767)
				gainReal = 32767;
			if (gainReal < 0)
			{
				if(gainReal < -32768)
					gainReal = -32768;
				gainReal +=0x10000;
			}
                     int gainImag = (int)((imagGain-1.0)*262144);
			if( gainImag > 32767)
				gainImag = 32767;
			if (gainImag < 0)
			{
				if(gainImag < -32768)
					gainImag = -32768;
				gainImag +=0x10000;
			}
			writeRegister(N5102ControlRegister.RESAMPLER_REAL_GAIN_REGISTER, gainReal);
			writeRegister(N5102ControlRegister.RESAMPLER_IMAG_GAIN_REGISTER, gainImag);
		}
		
		public void setOffset(double realOffset, double imagOffset)
		{
			ASSERT(realOffset>=-1.0 && realOffset<=1.0);
			ASSERT(imagOffset>=-1.0 && imagOffset<=1.0);

			// Offsets are in units of 2^-21, with 0.5 added before the cast, and are clipped to
			// the signed 22-bit range. Example: 0.5 gives 1048576, while 1.0 gives 2097152, which
			// is clipped to 2097151.
			int roffset = (int)(realOffset * 2097152.0 + 0.5 );
			if( roffset > 2097151 )
				roffset = 2097151;
			if ( roffset < -2097152 )
				roffset = -2097152;

			int ioffset = (int)(imagOffset * 2097152.0 + 0.5);
			if( ioffset > 2097151 )
				ioffset = 2097151;
			if ( ioffset < -2097152 )
				ioffset = -2097152;

			writeRegister(N5102ControlRegister.RESAMPLER_REAL_OFFSET_REGISTER, roffset);
			writeRegister(N5102ControlRegister.RESAMPLER_IMAG_OFFSET_REGISTER, ioffset);
		}
		
		public void setScale(double realScale, double imagScale)
		{
			ASSERT(realScale>=-2.0 && realScale<=2.0);
			ASSERT(imagScale>=-2.0 && imagScale<=2.0);

			// Scales are in units of 2^-16 and are clipped to the signed 18-bit range. Example:
			// 1.0 gives 65536, and 2.0 gives 131072, which is clipped to 131071.
			int rscale = (int)(realScale * 65536.0);
			if( rscale > 131071 )
				rscale = 131071;
			if ( rscale < -131072 )
				rscale = -131072;

			int iscale = (int)(imagScale * 65536.0);
			if(iscale > 131071)
				iscale = 131071;
			if(iscale < -131072)
				iscale = -131072;

			writeRegister(N5102ControlRegister.RESAMPLER_IMAG_SCALE_REGISTER, iscale);
			writeRegister(N5102ControlRegister.RESAMPLER_REAL_SCALE_REGISTER, rscale);
			writeRegister(N5102ControlRegister.RESAMPLER_TRIGGER_REGISTER, 1);
		}
		
		/// <summary>
		/// Encodes 2^22·f_in/f_out as an integer coarse time plus a fraction ftime/(2^24 − mftime).
		/// Afterwards DTMODE_BIT is cleared, the four time words are written and the trigger is
		/// set.
		/// </summary>
		public void setOversampleRatio(double f_in, double f_out)
		{
			// Rejects zero rates and input-to-output ratios above 4, leaving every register
			// untouched.
			if( f_in/f_out > 4.0 || f_in==0 || f_out==0 )
			{
				ASSERT(false);
				return;
			}

			// Scaling by 1e6 and truncating keeps six decimal places of each rate, and the gcd
			// then reduces F_IN/F_OUT to lowest terms.
			Int64 f_in_mhz = (Int64)(f_in * 1e6);
			Int64 f_out_mhz = (Int64)(f_out * 1e6);

			Int64 GCD = gcd(f_in_mhz, f_out_mhz);
			Int64 F_IN = f_in_mhz / GCD;
			Int64 F_OUT = f_out_mhz / GCD;

			UInt32 ctime = 0;		/*bits 22-23 must be zero*/
			UInt32 ftime = 0;
			UInt32 mftime = 0;
			UInt32 dtime = 0;

			// When F_OUT fits in 24 bits, the denominator is F_OUT doubled until it reaches at
			// least 2^23, and the remainder of 2^22·F_IN over F_OUT is rescaled to it. Example:
			// rates 1 and 2 give F_IN 1 and F_OUT 2, fixedFreq 2^23, mftime 8388608, ctime 2097152
			// and ftime 0.
			if( F_OUT <= Math.Pow(2,24) )
			{
				Int64 fixedFreq = F_OUT;
				while( fixedFreq < Math.Pow(2,23))
					fixedFreq *=2;
				
				mftime = Convert.ToUInt32 (Math.Pow(2,24) - fixedFreq);
				// Convert.ToUInt32 on a double rounds to the nearest integer, ties to even, rather
				// than truncating.
				ctime = Convert.ToUInt32 ( Math.Pow(2,22) * F_IN / F_OUT );
				double remainder = Math.Pow(2,22) * F_IN % F_OUT;
				Int64 intRemainder = Convert.ToInt64(remainder);
				ftime = Convert.ToUInt32( intRemainder * fixedFreq / F_OUT);
			}
			else
			{
				// When F_OUT is too large, the fractional part deltaf is approximated by
				// continued-fraction convergents p[n]/q[n]. Starting from p = 1, 0 and q = 0, 1,
				// each step adds the next partial quotient a, so ftime = p and 2^24 − mftime = q
				// give ftime/(2^24 − mftime) ≈ deltaf.
				double ratio = Math.Pow(2,22) * F_IN / F_OUT;
				ctime = Convert.ToUInt32 (Math.Floor(ratio));

				double deltaf = ratio - ctime;

				uint [] p = new uint [1000];
				uint [] q = new uint [1000];
				double [] d = new double [1000];

				if( p!=null && q!=null && d!=null )
				{
					p[0] = 1; q[0] = 0; p[1] = 0; q[1] = 1;
					d[0] = 0.0; d[1] = 1.0 / deltaf;
			
					int n=2;
					for(; n<1000; n++ )
					{
						Int32 a = (Int32) (Math.Floor(d[n-1]));
						p[n] = Convert.ToUInt32 (a * p[n-1] + p[n-2]);
						q[n] = Convert.ToUInt32 (a * q[n-1] + q[n-2]);
						d[n] = 1.0 / (d[n-1] - a);

						// Leaves the loop before a denominator that does not fit in 24 bits is
						// stored, so the last stored convergent stays in place.
						if( q[n] > Math.Pow(2,24) )
						{
							break;
						}

						ftime = p[n];
						mftime = Convert.ToUInt32(Math.Pow(2,24) - q[n]);

						// Stops once the expansion ends exactly, when d is an integer, or once the
						// next partial quotient would exceed 2^24.
						if( d[n] == Math.Floor(d[n]) || d[n] > Math.Pow(2,24) )
						{
							break;
						}
					}
					ASSERT(n<1000);
				}
				else
				{
					ASSERT(false);
				}
			}

			ASSERT ( ctime < Math.Pow(2,24) );
			ASSERT ( ftime < Math.Pow(2,24) );
			ASSERT ( mftime < Math.Pow(2,24) );

			// Only non-delta mode is used here, so the delta time word is always written as 0.
			setMode(DTMODE_BIT, false);
			writeRegister(N5102ControlRegister.RESAMPLER_FINE_TIME_REGISTER, ftime);
			writeRegister(N5102ControlRegister.RESAMPLER_MOD_FINE_TIME_REGISTER, mftime);
			writeRegister(N5102ControlRegister.RESAMPLER_COARSE_TIME_REGISTER, ctime);
			writeRegister(N5102ControlRegister.RESAMPLER_DELTA_TIME_REGISTER, dtime);
			writeRegister(N5102ControlRegister.RESAMPLER_TRIGGER_REGISTER, 1);
		}

		/// <summary>
		/// Sets the frequency step to 2^24/osr, with the truncated integer part as the coarse word
		/// and the fraction scaled by 2^24 (mftime is 0). Example: osr 2 gives ctime 8388608 and
		/// ftime 0, while osr 3 gives 5592405.33…, so ctime is 5592405 and ftime is 5592405. Values
		/// of osr at or just above 0.25 are rejected before any write.
		/// </summary>
		public void setLoRatio(double osr)
		{
			if( osr <= 0.2500000000001 )
			{
				ASSERT(false);
				return;
			}

			double ratio = 2.0 * Math.Pow(2,24) / (osr * 2.0);
			UInt32 ctime = (UInt32) ratio;
			double deltaf = ratio - ctime;

			UInt32 mftime=0;
			
			UInt32 ftime = Convert.ToUInt32( deltaf * (Math.Pow(2,24) - mftime));

			UInt32 dtime = 0;
			setMode(DFMODE_BIT, false);
			writeRegister(N5102ControlRegister.RESAMPLER_FINE_FREQ_REGISTER, ftime);
			writeRegister(N5102ControlRegister.RESAMPLER_MOD_FINE_FREQ_REGISTER, mftime);
			writeRegister(N5102ControlRegister.RESAMPLER_COARSE_FREQ_REGISTER, ctime);
			writeRegister(N5102ControlRegister.RESAMPLER_DELTA_FREQ_REGISTER, dtime);
			writeRegister(N5102ControlRegister.RESAMPLER_TRIGGER_REGISTER, 1);
		}

		/// <summary>
		/// Sets or clears the masked bits in the shadow word and then writes the whole mode
		/// register.
		/// </summary>
		private void setMode(uint bitMask, bool set)
		{
			if(set)
				m_modeRegister |= bitMask;
			else
				m_modeRegister &= ~bitMask;
			writeRegister(N5102ControlRegister.RESAMPLER_MODE_REGISTER, m_modeRegister );
		}


		/// <summary>
		/// Replaces only bits 20–23, so the other mode bits are kept; values 0–15 fill the field
		/// exactly.
		/// </summary>
		public void setNoiseRoundingMask(uint bits)
		{
			m_modeRegister &= ~MSK_MASK;
			m_modeRegister |= (bits<<20);
			writeRegister(N5102ControlRegister.RESAMPLER_MODE_REGISTER, m_modeRegister );
		}


		/// <summary>
		/// Euclid's algorithm: it swaps so that u is at least v, then replaces u with u mod v until
		/// u is 0. Example: (1000000, 2000000) swaps, 2000000 mod 1000000 is 0, so the result is
		/// 1000000.
		/// </summary>
		private Int64 gcd(Int64 u, Int64 v)     /* return greatest common divisor of u and v */
		{
			ASSERT(u>0 && v>0);

			while (u > 0) 
			{
				if (u < v) 
				{
					Int64 t = u;
					u = v;
					v = t;
				}
				u %= v;
			}	
			return v;
		}
	}

	/// <summary>
	/// Holds one AppStatusEnum value and a message. Each of the 14 enum values has exactly one bool
	/// property that tests for it, and the static strings are messages that callers pass as msg.
	/// </summary>
	public class N5102StatusEventArgs : System.EventArgs
	{
		public enum AppStatusEnum
		{
			MAKE_DIRTY,
			MAKE_CLEAN,
			SHOW_DIRTY,
			DO_DOWNLOAD,
			DO_CORRECTION,
			DO_TESTSIGNAL,
			DO_VERIFY,
			FILE_IMPORTED,
			FILE_NOT_IMPORTED,
			REFRESH_GUI,
			INFO,
			WARNING,
			ERROR,
			DEAD
		}

		readonly AppStatusEnum statusType;
		readonly string eventMsg;

		public static string N5102NotConnected = "N5102 not responding, check the connections.";
		public static string N5102OffOrNotConnected = "Settings conflict. N5102 Could not be turned on.";
		public static string N5102ClockRateClippedToUpper = "Clock rate clipped to upper limit.";
		public static string N5102ClockRateClippedToLower = "Clock rate clipped to lower limit.";
		public static string N5102ClippedToUpper = "Clipped to upper limit.";
		public static string N5102ClippedToLower = "Clipped to lower limit.";
		public static string N5102FreqConlictWithPhaseSetting = "Phase must be 0 or 180 when clock is <10MHz or >200MHz.";
		public static string N5102SkewClippedToLimit = "The clock skew has been clipped at the limit.";
		public static string N5102CableDisconnected = "Digital Bus cable is not connected. N5102 operating state forced to off.";

		public N5102StatusEventArgs(AppStatusEnum type, string msg)
		{
			this.statusType = type;
			this.eventMsg = msg;
		}

		public bool ShowDirty	
		{ get { return (this.statusType == AppStatusEnum.SHOW_DIRTY); } }
		public bool MakeDirty	
		{ get { return (this.statusType == AppStatusEnum.MAKE_DIRTY); } }
		public bool MakeClean	
		{ get { return (this.statusType == AppStatusEnum.MAKE_CLEAN); } }
		public bool IsFileImported
		{ get { return (this.statusType == AppStatusEnum.FILE_IMPORTED); } }
		public bool IsFileNotImported
		{ get { return (this.statusType == AppStatusEnum.FILE_NOT_IMPORTED); } }
		public bool DoRefreshGUI
		{ get { return (this.statusType == AppStatusEnum.REFRESH_GUI); } }
		public bool IsInfo
		{ get { return (this.statusType == AppStatusEnum.INFO); } }
		public bool IsWarning
		{ get { return (this.statusType == AppStatusEnum.WARNING); } }
		public bool IsError
		{ get { return (this.statusType == AppStatusEnum.ERROR); } }
		public bool IsDead
		{ get { return (this.statusType == AppStatusEnum.DEAD); } }
		public bool DoVerify
		{ get { return (this.statusType == AppStatusEnum.DO_VERIFY); } }
		public bool DoDownload
		{ get { return (this.statusType == AppStatusEnum.DO_DOWNLOAD); } }
		public bool DoCorrection
		{ get { return (this.statusType == AppStatusEnum.DO_CORRECTION); } }
		public bool DoTestSignal
		{ get { return (this.statusType == AppStatusEnum.DO_TESTSIGNAL); } }

		public string EventMsg
		{ get { return this.eventMsg; } }

	}

	public partial class N5102VCO_Control : N5102BaseOrch
	{
		/// <summary>
		/// The VCO output is clamped to 200–400 MHz, and a reference outside 250 kHz–100 MHz is
		/// flagged but still used.
		/// </summary>
		public const double MIN_FREQUENCY = 200000000.0;
		public const double MAX_FREQUENCY = 400000000.0;
		public const double MIN_REFERENCE_FREQUENCY = 250000.0;
		public const double MAX_REFERENCE_FREQUENCY = 100000000.0;

		/// <summary>
		/// Reset, VCO on and lock are active-low: 0 asserts reset, 0 turns the VCO on and a lock
		/// bit of 0 means locked.
		/// </summary>
		const ushort RESET_ON = 0;
		const ushort RESET_OFF = 1;
		const ushort VCO_ON = 0;
		const ushort VCO_OFF = 1;
		const ushort LOCKED = 0;
		const ushort UNLOCKED = 1;
		const double PLL_REFERENCE_FREQUENCY_MIN = 1250000.0;
		const double PLL_REFERENCE_FREQUENCY_MAX = 2500000.0;
            const ushort PAREN_DITHER_OFF = 9;
		const ushort PAREN_DITHER_ON = 11;
		const ushort PAREN_DITHER_RESET = 8;
		const ushort PAREN_DITHER_ORDER_0 = 0;
		const ushort PAREN_DITHER_ORDER_1 = 1;
		const ushort PAREN_DITHER_ORDER_2 = 3;
		const ushort PAREN_DITHER_ORDER_3 = 7;
		const ushort PAREN_DITHER_ORDER_4 = 15;
		const ushort PAREN_STRUCTURE_SPUR_OFF = 0;
		const ushort PAREN_STRUCTURE_SPUR_P1_M1 = 5;
		const ushort PAREN_STRUCTURE_SPUR_P0_M2 = 37;
		const ushort PAREN_STRUCTURE_SPUR_PRBS = 7;
		const ushort PAREN_STRUCTURE_SPUR_PRBS_RESET = 3;
		const ushort PAREN_QUIET_TIME_VALUE = 17156;
		const ushort PAREN_PRESCALER_8_9_12_13 = 49472;
		const ushort PAREN_PRESCALER_16_17_21_22 = 33128;
		const ushort PAREN_PRESCALER_32_33_36_37 = 16784;
		const ushort PAREN_PRESCALER_64_65_72_73 = 433;
		const double PAREN_DITHER_THRESHOLD = 0.00000000000000001;
		const int BYTESHIFT = 8;

		double m_frequency;
		double m_referenceFrequency;
		double m_pllReferenceFrequency;
		bool m_resetState;
		bool m_enableState;
		uint m_cpldVersion;
		string m_errorText;

		public N5102VCO_Control(N5102_DigBus_Device device) : base(device)
		{
			this.m_fpgaId = 1;
			this.m_registerSize = 32;
			this.m_pageAddress = 1;
		}

		/// <summary>
		/// Asserts the timebase reset, reads the CPLD version into m_cpldVersion and then releases
		/// the reset, in that order.
		/// </summary>
		public void reset()
		{
			bool err_flag = false;
			err_flag |= this.setResetState(true);
			err_flag |= this.readCpldVersion();
			err_flag |= this.setResetState(false);
		}
		public bool setEnableState(bool enable)
		{
			bool ret_flags = false;
			this.m_enableState = enable;
			if(this.m_enableState)
			{
				this.writeRegister(N5102ControlRegister.VCO_ON_OFF_REGISTER, VCO_ON);
			}
			else
			{
				this.writeRegister(N5102ControlRegister.VCO_ON_OFF_REGISTER, VCO_OFF);
			}
			return (ret_flags);
		}
		/// <summary>
		/// Clamps the frequency, flags a bad reference, then derives the PLL reference and programs
		/// the PLL. A true return means a clip, a range error or a failed write or lock, with
		/// m_errorText holding the latest message; programming continues even after a clip.
		/// </summary>
		public bool setFrequency(double frequency, double ref_freq)
		{
			bool ret_flags = false;
			if(frequency < N5102VCO_Control.MIN_FREQUENCY)
			{
				frequency = N5102VCO_Control.MIN_FREQUENCY;
				this.m_errorText = "VCO Frequency out of range.";
				ret_flags = true;
			}
			if(frequency > N5102VCO_Control.MAX_FREQUENCY)
			{
				frequency = N5102VCO_Control.MAX_FREQUENCY;
				this.m_errorText = "VCO Frequency out of range.";
				ret_flags = true;
			}
			if((ref_freq < N5102VCO_Control.MIN_REFERENCE_FREQUENCY) || (ref_freq > N5102VCO_Control.MAX_REFERENCE_FREQUENCY))
			{
				this.m_errorText = "VCO Reference Frequency out of range.";
				ret_flags = true | ret_flags;
			}
			this.m_referenceFrequency = ref_freq;
			this.m_frequency = frequency;
			ret_flags |= this.setReferenceDivider();
			ret_flags |= this.applyNewFrequency();
			return (ret_flags);
		}
		private bool applyNewFrequency()
		{
			bool ret_flags = false;
			// The threshold is smaller than double precision around 1, so only an exactly integer
			// ratio turns dither off. Example: 300 MHz from a 10 MHz reference halves to 2.5 MHz
			// and gives exactly 120, so dither is off; a 3 MHz reference gives 1.5 MHz and 166.67,
			// so dither is on with order 3 and PRBS spur.
			double divide_ratio = this.m_frequency / this.m_pllReferenceFrequency;
                    //if the frequency multiple is an integer, we turn off dither.
			if (divide_ratio/(Int32) divide_ratio -1.0 < PAREN_DITHER_THRESHOLD) 
			{
				ret_flags = this.writeToParen(N5102ControlRegister.PAREN_DITHER_CONTROL_REGISTER, PAREN_DITHER_OFF);
				if(ret_flags) {return (ret_flags);}
				ret_flags = this.writeToParen(N5102ControlRegister.PAREN_DITHER_ORDER_REGISTER, PAREN_DITHER_ORDER_0);
				if(ret_flags) {return (ret_flags);}
				ret_flags = this.writeToParen(N5102ControlRegister.PAREN_STRUCTURE_SPUR_REGISTER, PAREN_STRUCTURE_SPUR_OFF);
				if(ret_flags) {return (ret_flags);}
			} 
			else
			{
				ret_flags = this.writeToParen(N5102ControlRegister.PAREN_DITHER_CONTROL_REGISTER, PAREN_DITHER_ON);
				if(ret_flags) {return (ret_flags);}
				ret_flags = this.writeToParen(N5102ControlRegister.PAREN_DITHER_ORDER_REGISTER, PAREN_DITHER_ORDER_3);
				if(ret_flags) {return (ret_flags);}
				ret_flags = this.writeToParen(N5102ControlRegister.PAREN_STRUCTURE_SPUR_REGISTER, PAREN_STRUCTURE_SPUR_PRBS);
				if(ret_flags) {return (ret_flags);}
			}
                    ret_flags = this.writeToParen(N5102ControlRegister.PAREN_QUIET_TIME_REGISTER, PAREN_QUIET_TIME_VALUE);
                    if(ret_flags) {return (ret_flags);}

			// Every Paren write stops the sequence at its first failure, so registers written
			// after the failure keep their old values.
			ret_flags = this.setPrescalerModulus(divide_ratio);
			if(ret_flags) {return (ret_flags);}
			
                    //the rest of the PLL parameters.
			UInt16 freq0 = (UInt16) divide_ratio;
			// Splits the ratio into a 16-bit integer part and three 16-bit fraction words in base
			// 65536. Example: 166.666… gives freq0 166 and freq1 43690.
			divide_ratio -= freq0;
			divide_ratio *= 65536.0;
			UInt16 freq1 = (UInt16) divide_ratio;
			divide_ratio -= freq1;
			divide_ratio *= 65536.0;
			UInt16 freq2 = (UInt16) divide_ratio;
			divide_ratio -= freq2;
			divide_ratio *= 65536.0;
			UInt16 freq3 = (UInt16) divide_ratio;

			// The least significant fraction word goes to FREQ_0 and the integer to FREQ_3. The
			// load write and the lock wait come after all four.
			if(this.writeToParen(N5102ControlRegister.PAREN_FREQ_0_REGISTER, freq3))
			{
				return (true);
			}
			if(this.writeToParen(N5102ControlRegister.PAREN_FREQ_1_REGISTER, freq2))
			{
				return (true);
			}
			if(this.writeToParen(N5102ControlRegister.PAREN_FREQ_2_REGISTER, freq1))
			{
				return (true);
			}
			if(this.writeToParen(N5102ControlRegister.PAREN_FREQ_3_REGISTER, freq0))
			{
				return (true);
			}
			if(this.writeToParen(N5102ControlRegister.PAREN_FREQ_LOAD_REGISTER, 0))
			{
				return (true);
			}
			if (!this.waitForLock())
			{
				return (true);
			}
			return (false);
		}
		/// <summary>
		/// Halves the reference until it is at most 2.5 MHz and writes the number of halvings.
		/// Example: 10 MHz becomes 5 MHz and then 2.5 MHz, so 2 is written. Always returns false.
		/// </summary>
		private bool setReferenceDivider()
		{
			int ref_divide_ratio = 0;
			this.m_pllReferenceFrequency = this.m_referenceFrequency;
			while(this.m_pllReferenceFrequency > PLL_REFERENCE_FREQUENCY_MAX)
			{
				ref_divide_ratio++;
				this.m_pllReferenceFrequency *= 0.5;
			}
			this.writeRegister(N5102ControlRegister.REF_DIVIDER_REGISTER, ref_divide_ratio);
			return (false);
		}
		/// <summary>
		/// Picks the first range (low, high−1) that strictly contains the truncated ratio. The
		/// ranges overlap, so the first match wins. Example: 120 falls in range 0 and 300 in range
		/// 1, while a ratio outside every range gives i = 4 and the error branch.
		/// </summary>
		private bool setPrescalerModulus(double divide_ratio)
		{
			bool error_flags = false;
			int i, modulus;
			int[] low = {31, 55, 231, 455};
			int[] high = {256, 520, 1048, 2104};
                    int div_ratio = (Int32) divide_ratio;
			for (i=0; i<4; i++) 
			{
				if ((div_ratio > low[i])&&(div_ratio < high[i]-1)) 
				{
					break;
				}
			}
			modulus = i;
			switch(modulus) {
				case 0:
					error_flags = this.writeToParen(N5102ControlRegister.PAREN_PRESCALER_REGISTER, PAREN_PRESCALER_8_9_12_13);
					break;
				case 1:
					error_flags = this.writeToParen(N5102ControlRegister.PAREN_PRESCALER_REGISTER, PAREN_PRESCALER_16_17_21_22);
					break;
				case 2:
					error_flags = this.writeToParen(N5102ControlRegister.PAREN_PRESCALER_REGISTER, PAREN_PRESCALER_32_33_36_37);
					break;
				case 3:
					error_flags = this.writeToParen(N5102ControlRegister.PAREN_PRESCALER_REGISTER, PAREN_PRESCALER_64_65_72_73);
					break;
				default:
					this.m_errorText = "VCO divide ratio out of prescaler range.";
					error_flags =  true;
					break;
			}
			return (error_flags);
		}
		private bool setResetState(bool reset)
		{
			bool error_flags = false;
			this.m_resetState = reset;
			if(this.m_resetState)
			{
				this.writeRegister(N5102ControlRegister.TIMEBASE_RESET_REGISTER, (uint) RESET_ON);
			}
			else
			{
				this.writeRegister(N5102ControlRegister.TIMEBASE_RESET_REGISTER, (uint) RESET_OFF);
			}
			return (error_flags);
		}
		private bool clearErrorText()
		{
			this.m_errorText = "";
			return (false);
		}
		/// <summary>
		/// Three loops of up to 20 polls, 100 ms apart. Lock found in the first or second loop only
		/// moves on to the next loop, so true needs a lock reading in the third loop. That takes at
		/// least 300 ms, and failure takes 6 s.
		/// </summary>
		private bool waitForLock()
		{
			int i;
			for(i=0; i<20; i++)
			{
				Thread.Sleep(TimeSpan.FromMilliseconds(100));
				if(this.getLockStatus() == true)
				{
					break;
				}
			}
			for(i=0; i<20; i++)
			{
				Thread.Sleep(TimeSpan.FromMilliseconds(100));
				if(this.getLockStatus() == true)
				{
					break;
				}
			}
			for(i=0; i<20; i++)
			{
				Thread.Sleep(TimeSpan.FromMilliseconds(100));
				if(this.getLockStatus() == true)
				{
					return (true);
				}
			}
			return (false);
		}

	}

	/// <summary>
	/// Shows a fraction as a percentage and parses text back to a fraction.
	/// </summary>
	public class PercentTypeConverter : TypeConverter
	{

		// Overrides the CanConvertFrom method of TypeConverter.
		// The ITypeDescriptorContext interface provides the context for the
		// conversion. Typically, this interface is used at design time to 
		// provide information about the design-time container.
		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType) 
		{
			if (sourceType == typeof(string)) 
			{
				return true;
			}
			return base.CanConvertFrom(context, sourceType);
		}
    
		// Overrides the CanConvertTo method of TypeConverter.
		public override bool CanConvertTo(ITypeDescriptorContext context, 
			Type destinationType) 
		{
			if (destinationType == typeof(string)) 
			{
				return true;
			}
			return base.CanConvertTo(context, destinationType);
		}

		// Overrides the ConvertFrom method of TypeConverter.
		public override object ConvertFrom( ITypeDescriptorContext context, CultureInfo culture, object value) 
		{
			if (value is string) 
			{
				double scale = 1.0f;

				// Text from the first "%" onward is cut off and the number is scaled by 1/100, so
				// "50%" gives 0.5 while "0.5" without "%" stays 0.5. Parsing uses the current
				// culture, and any failure is rethrown with a fixed message.
				string newValue = ((string) value).Trim().ToUpper();
				int percent = newValue.IndexOf("%", 0, newValue.Length);
				if(percent > -1)
				{
					scale = 1.0 / 100.0;		// value in "XX%"
					newValue = newValue.Substring(0, newValue.Length - (newValue.Length-percent));  
				}

				double myValue;
				try 
				{
					myValue = Convert.ToDouble(newValue) * scale;
				}
				catch(System.Exception) 
				{
					throw(new System.Exception("Failed to convert the string to a percentage."));
				}
				return myValue;
			}
			return base.ConvertFrom(context, culture, value);
		}
    
		// Overrides the ConvertTo method of TypeConverter.
		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType) 
		{
			if (destinationType == typeof(string)) 
			{
				string formattedValue;
				// Example: 0.5 shows as "50 %", which ConvertFrom reads back as 0.5.
				double myValue = ((double) value) * 100.0f;
		    
				formattedValue = string.Format("{0:S} %", myValue.ToString());

				return formattedValue;
			}
			return base.ConvertTo(context, culture, value, destinationType);
		}
	}

	/// <summary>
	/// Stores a value in percent units: setting Percent to 25 gives Value 0.25 and ToString "25 %".
	/// </summary>
	public class Percent_
	{
		double m_value;
		public Percent_()
		{
		}
		public override string ToString()
		{
			string returnValue = m_value.ToString()+" %";
			return(returnValue);
		}
		public double Percent
		{
			get {return(m_value);} 
			set {m_value = value;}
		}
		public double Value
		{
			get {return(m_value/100.0f);} 
		}
	}
}
