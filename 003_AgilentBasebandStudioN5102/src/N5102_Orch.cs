using System;
using System.Threading;

namespace Agilent.BasebandStudio.N5102 {
    public class N5102_Orch : N5102BaseOrch {
        public N5102_Orch(N5102_DigBus_Device device) : base(device) {
            m_fpgaId = FPGA_ID_APPS;
            m_pageAddress = 1;
            m_registerSize = 32;
            mClkSource = N5102ClockSource.Internal;
            m_vcoControl = new N5102VCO_Control(device);
            m_resamplerControl = new N5102Resampler_Control(device);

            // a mask of zero indicates that no BIT errors should be shown on transitions
            m_N5102DigBus.m_appsStatusMask = 0;
            m_N5102DigBus.m_iobuffStatusMask = 0;
            m_cps = 0;
        }

        public void disable() {
            // only put these two in bypass, because depending on the hardware
            // rev that we're running, there could be issues with putting the 
            // other blocks in bypass (GPIO drivers).
            writeRegister(N5102ControlRegister.MASTER_RESET_REGISTER, RESET_ON);
            writeRegister(N5102ControlRegister.IOBUFF_DISABLE_OUTPUT_REGISTER, RESET_ON);        
        }

        public bool isVcoLocked() {
            if (m_vcoControl != null) {
                return m_vcoControl.getLockStatus();
            }

            throw new ApplicationException("checking VCO lock on null object.");
        }

        public void setSystemClock(double output_rate, N5102ClockSource clk_source, double ref_frequency, N5102ClockSource ref_source) {
            mClkSource = clk_source;
            switch(clk_source) {
                case N5102ClockSource.Internal: {
                    if (m_vcoControl == null) {
                        ASSERT(false);
                        return;
                    }

                    m_vcoControl.reset();                               /* reset the VCO state */

                    double vco_freq = output_rate;
                    int divider;

                    // adjust divider to ensure VCO works within TI spec frequency range
                    // if it's too low, the Data clk divider will compensate (by dividing greater than 2)
                    // to achieve the final desired data clk rate.  Likewise, if it's too fast
                    // we'll put the clk divider in bypass mode (divide by 1), and use the 
                    // resampler to make up the difference in bit rates.
                    for (divider = 0; vco_freq <= N5102VCO_Control.MIN_FREQUENCY; vco_freq *= 2.0, divider++);
                    ASSERT(vco_freq >= N5102VCO_Control.MIN_FREQUENCY && vco_freq <= N5102VCO_Control.MAX_FREQUENCY);

                    // set the oversample and VCO divisors to handle the clock rate
                    writeRegister(N5102ControlRegister.VCO_CLK_DIVIDER_REGISTER, (ushort)divider);
                    writeRegister(N5102ControlRegister.CLK_SOURCE_REGISTER, CLOCK_SOURCE_INTERNAL);    /* internal VCO source */
                    m_vcoControl.setEnableState(true);
                    
                    // set the VCO to use an internal/external reference oscillator
                    if (ref_source == N5102ClockSource.Internal)
                        writeRegister(N5102ControlRegister.REFERENCE_SEL_REGISTER, REFERENCE_SOURCE_INTERNAL);
                    else if (ref_source == N5102ClockSource.External)
                        writeRegister(N5102ControlRegister.REFERENCE_SEL_REGISTER, REFERENCE_SOURCE_EXTERNAL);
                    else
                        ASSERT(false);
                    m_vcoControl.setFrequency(vco_freq, ref_frequency);

                    setAppsStatusBitEnable(ref_source == N5102ClockSource.External, N5102StatusBits.EXPL_STAT_VCO_UNLOCK);

                    break;
                }

                case N5102ClockSource.External: {
                    writeRegister(N5102ControlRegister.VCO_CLK_DIVIDER_REGISTER, 0);
                    writeRegister(N5102ControlRegister.CLK_SOURCE_REGISTER, CLOCK_SOURCE_EXTERNAL);    // external source

                    m_vcoControl.setEnableState(false);

                    setAppsStatusBitEnable(false, N5102StatusBits.EXPL_STAT_VCO_UNLOCK);

                    break;
                }

                case N5102ClockSource.Device: {
                    writeRegister(N5102ControlRegister.VCO_CLK_DIVIDER_REGISTER, 0);
                    writeRegister(N5102ControlRegister.CLK_SOURCE_REGISTER, CLOCK_SOURCE_DUT);    // device provided clock

                    m_vcoControl.setEnableState(false);

                    setAppsStatusBitEnable(false, N5102StatusBits.EXPL_STAT_VCO_UNLOCK);

                    break;
                }

                default: {
                    ASSERT(false);      // not sure how we could get here...
                    writeRegister(N5102ControlRegister.VCO_CLK_DIVIDER_REGISTER, 0);
                    writeRegister(N5102ControlRegister.CLK_SOURCE_REGISTER, CLOCK_SOURCE_INTERNAL);    // internal VCO source

                    m_vcoControl.setEnableState(false);
                    setAppsStatusBitEnable(false, N5102StatusBits.EXPL_STAT_VCO_UNLOCK);

                    break;
                }
            }

            // Now on to setting the clock band setting for the IOBUFF DCMs
            if (output_rate < 10e6) {
                writeRegister(N5102ControlRegister.CLK_FREQ_BAND_REGISTER, CLOCK_FREQ_BAND_1KHZ_TO_10MHZ);
                setIobuffStatusBitEnable(false, N5102IobuffStatusBits.EXPL_IOBUFF_DCM1_UNLOCK);
                setIobuffStatusBitEnable(false, N5102IobuffStatusBits.EXPL_IOBUFF_DCM2_UNLOCK);
                setIobuffStatusBitEnable(false, N5102IobuffStatusBits.EXPL_IOBUFF_NO_CLOCK);
            } else if (output_rate < 25e6) {
                writeRegister(N5102ControlRegister.CLK_FREQ_BAND_REGISTER, CLOCK_FREQ_BAND_10MHZ_TO_25MHZ);
                setIobuffStatusBitEnable(true, N5102IobuffStatusBits.EXPL_IOBUFF_DCM2_UNLOCK);
                setIobuffStatusBitEnable(false, N5102IobuffStatusBits.EXPL_IOBUFF_DCM1_UNLOCK);
                setIobuffStatusBitEnable(true, N5102IobuffStatusBits.EXPL_IOBUFF_NO_CLOCK);
            } else  if (output_rate <= 200e6) {
                writeRegister(N5102ControlRegister.CLK_FREQ_BAND_REGISTER, CLOCK_FREQ_BAND_25MHZ_TO_200MHZ);
                setIobuffStatusBitEnable(false, N5102IobuffStatusBits.EXPL_IOBUFF_DCM2_UNLOCK);
                setIobuffStatusBitEnable(true, N5102IobuffStatusBits.EXPL_IOBUFF_DCM1_UNLOCK);
                setIobuffStatusBitEnable(false, N5102IobuffStatusBits.EXPL_IOBUFF_NO_CLOCK);
            } else {
                writeRegister(N5102ControlRegister.CLK_FREQ_BAND_REGISTER, CLOCK_FREQ_BAND_200MHZ_TO_400MHZ);
                setIobuffStatusBitEnable(false, N5102IobuffStatusBits.EXPL_IOBUFF_DCM1_UNLOCK);
                setIobuffStatusBitEnable(false, N5102IobuffStatusBits.EXPL_IOBUFF_DCM2_UNLOCK);
                setIobuffStatusBitEnable(false, N5102IobuffStatusBits.EXPL_IOBUFF_NO_CLOCK);
            }
        }

        public void setupResampler(double in_rate, double out_rate) {
            ushort divider = 1;
            
            // since we're fiddling with the samplers, reset the out fifo, but
            // remember to release it when done with the fiddling.
            writeRegister(N5102ControlRegister.RESAMPLER_OUT_FIFO_RESET, RESET_ON);
            m_resamplerControl.setEnableState(false);
            setAppsStatusBitEnable(false, N5102StatusBits.EXPL_STAT_RESAMP_OVFLW);

            if (out_rate != in_rate && in_rate != 0.0 && out_rate != 0.0) {
                // reduce the clock rate to something that's easily divisible by 2
                while ((in_rate / out_rate) >= 4.0) {
                    in_rate /= 2.0;
                    divider *= 2;
                }
                m_resamplerControl.setOversampleRatio(in_rate, out_rate);
                m_resamplerControl.setEnableState(true);
                setAppsStatusBitEnable(true, N5102StatusBits.EXPL_STAT_RESAMP_OVFLW);
            }

            // a divider of 1 is the same as no divide...
            if (divider == 1) {
                divider = 0;
            }

            // explicitly clear out fifo reset, pause, then re-enable the resampler
            writeRegister(N5102ControlRegister.DATA_DIVIDER_REGISTER, divider);
            writeRegister(N5102ControlRegister.RESAMPLER_OUT_FIFO_RESET, RESET_OFF);
            Thread.Sleep(DELAY_AFTER_RESAMPLER_SETUP);
        }
        
        public void reset() {
            writeRegister(N5102ControlRegister.MASTER_RESET_REGISTER, RESET_ON);

            if (m_vcoControl != null) {
                m_vcoControl.reset();
            }

            writeRegister(N5102ControlRegister.RESAMPLER_RESET_REGISTER, RESET_ON);
            writeRegister(N5102ControlRegister.RESAMPLER_RESET_REGISTER, RESET_OFF);
            if (m_resamplerControl != null) { 
                m_resamplerControl.reset();
            }

            // set apps status mask so all conditions show up on transitions
            setAppsStatusBitEnable(true, N5102StatusBits.EXPL_STAT_ALL);
            
            // set iobuff status mask so all conditions show up on transitions
            setIobuffStatusBitEnable(true, N5102IobuffStatusBits.EXPL_IOBUFF_ALL);
        }

        public void setAppsStatusBitEnable(bool enable, N5102StatusBits bit_mask) {
            if (enable) {
                m_N5102DigBus.m_appsStatusMask |= (uint) bit_mask;
            } else {
                m_N5102DigBus.m_appsStatusMask &= ~ (uint) bit_mask;
            }
            
            setStatusMask(N5102ControlRegister.APPS_MASK_REGISTER, m_N5102DigBus.m_appsStatusMask);
        }
        private void setStatusMask(N5102ControlRegister reg, uint mask) {
            writeRegister(Convert.ToUInt16(reg), mask);
        }

        public void resetInputFifos() {
            writeRegister(N5102ControlRegister.REV_FIFO_RESET_REGISTER,RESET_ON);
            writeRegister(N5102ControlRegister.REV_FIFO_RESET_REGISTER,RESET_OFF);
            Thread.Sleep(DELAY_AFTER_REV_FIFO_RESET);

        }

        public void setIobuffStatusBitEnable(bool enable, N5102IobuffStatusBits bit_mask) {
            if (enable) {
                m_N5102DigBus.m_iobuffStatusMask |= (uint) bit_mask;
            } else {
                m_N5102DigBus.m_iobuffStatusMask &= ~ (uint) bit_mask;
            }
            
            setStatusMask(N5102ControlRegister.IOBUFF_MASK_REGISTER, m_N5102DigBus.m_iobuffStatusMask);
        }

        public void bypassResampler(bool bypass) {
            if (bypass) {
                writeRegister(N5102ControlRegister.RESAMPLER_BYPASS_REGISTER, RESAMPLER_BYPASS_ON);

                // just to stop the resampler from dropping a bogus overflow status bit
                setAppsStatusBitEnable(false, STATUS_BITS_0_TO_4);

                writeRegister(N5102ControlRegister.DATA_DIVIDER_REGISTER, 0);
            } else {
                writeRegister(N5102ControlRegister.RESAMPLER_BYPASS_REGISTER, RESAMPLER_BYPASS_OFF);

                // just to start the resampler for dropping bogus overflow status bits
                setAppsStatusBitEnable(true, STATUS_BITS_0_TO_4);
            }
        }

        // phase (are we always going to set phase to 0 for diff? No, we need to
        // do what DataOrch told us to and what we saw from card on bootup!)
        // Corresponds to pin 20 of device connector. Available with version.vhd 
        // version 024928a.  Ensure interface to FPGA has been updated btw.
        public void setClockPhase(uint phase) {
            switch(phase) {
                case 0:
                case 360: {
                    writeRegister(N5102ControlRegister.CLK_PHASE_REGISTER, CLOCK_PHASE_0_DEG);
                    break;
                }

                case 90: {
                    writeRegister(N5102ControlRegister.CLK_PHASE_REGISTER, CLOCK_PHASE_90_DEG);
                    break;
                }
                case 180: {
                    writeRegister(N5102ControlRegister.CLK_PHASE_REGISTER, CLOCK_PHASE_180_DEG);
                    break;
                }
                case 270: {
                    writeRegister(N5102ControlRegister.CLK_PHASE_REGISTER, CLOCK_PHASE_270_DEG);
                    break;
                }
                default: {
                    ASSERT(false);
                    break;
                }
            }
        }

        // skew
        public void setClockSkew(double skew, double clockRate) {
            resetDCMs();

            /* Set Skew */
            int time = Convert.ToInt32(Math.Floor(skew * clockRate * 256.0 + 0.5));
            writeRegister(N5102ControlRegister.CLK_SKEW_REGISTER, time);
            Thread.Sleep(DELAY_AFTER_SKEW_SETTING);
        }
        
        public void setClocksPerSample(int cps) {
            if ( m_cps != cps) {
                m_cps = cps;
                // remember, clks per samp is 0 based!
                writeRegister(N5102ControlRegister.CLKS_PER_SAMP_REGISTER, (m_cps - 1));
            }
        }

private void resetDCMs() {
            // reset modules need to have the LOCK_RESET_ENABLE bit set or they'll
            // generate spurious locked interrupts and cause our logs to go crazy.
            writeRegister(N5102ControlRegister.DCM_RESET_REGISTER, RESET_ON | DCM_RESET_LOCK_ENABLE);
            writeRegister(N5102ControlRegister.DCM_RESET_REGISTER, DCM_RESET_LOCK_ENABLE);

            waitForDcmLock();

            // now turn off reset, re-enabling the locked logic
            writeRegister(N5102ControlRegister.DCM_RESET_REGISTER, RESET_OFF);
        }

        // the IO buffer reports an unlocked DCM with its DCM1/DCM2 unlock bits
        private unsafe void waitForDcmLock() {
            uint unlocked = (uint)(N5102IobuffStatusBits.EXPL_IOBUFF_DCM1_UNLOCK | N5102IobuffStatusBits.EXPL_IOBUFF_DCM2_UNLOCK);
            uint status = unlocked;
            for (int i = 0; i < 20 && (status & unlocked) != 0; i++) {
                m_N5102DigBus.read(FPGA_ID_Buffer, 0, 16, (ushort)N5102IoBufferRegister.IOBUFF_DCM_STATUS_REGISTER, &status);
                if ((status & unlocked) != 0) {
                    Thread.Sleep(1);
                }
            }
        }

        public void setDataSize(uint size) {
            writeRegister(N5102ControlRegister.WORD_SIZE_REGISTER, size);
            m_resamplerControl.setNoiseRoundingMask(/* mask = */21u - size);
        }
        public void setNumericFormat(N5102NumericFormat format) {
            switch (format) {
                case N5102NumericFormat.Twos_Complement: {
                    writeRegister(N5102ControlRegister.NUMERIC_FORMAT_REGISTER, NUMERIC_FORMAT_TWOS_COMPLEMENT);
                    break;
                }
				
                default: { // case BIN_OFFSET
                    writeRegister(N5102ControlRegister.NUMERIC_FORMAT_REGISTER, NUMERIC_FORMAT_OFFSET_BINARY);
                    break;
                }
            }
        }


		// This routine, assuming we only want to disable the IOBuffer when we're
		//   not using it can be controlled by the SigGenApp.
		// It's kind of confusing because it's opposite in naming, so DisableNotEnable 
		//   is true to disable the buffer, and false to enable the buffer.
		//
		// The upshot is that simulator will automatically try to enable the buffer.
		// The simulator software will not try to disable it, so what we have to do
		//   is disable it elsewhere, our app is an excellent place.
		public bool DisableNotEnable
		{
		   set {
				if (value) {
				   writeRegister(N5102ControlRegister.IOBUFF_DISABLE_OUTPUT_REGISTER, RESET_ON);
				} else {
				   writeRegister(N5102ControlRegister.IOBUFF_DISABLE_OUTPUT_REGISTER, RESET_OFF);
				}
			}
		}
     public void setDataSignalType(bool iq, N5102DataIfFormat format) {
            if (iq == false) {
                switch (format) {
                    case N5102DataIfFormat.FS4: {
                        writeRegister(N5102ControlRegister.IF_FORMAT_REGISTER, IF_FORMAT_FS4);
                        break;
                    }
				
                    case N5102DataIfFormat.FS8: {
                        writeRegister(N5102ControlRegister.IF_FORMAT_REGISTER, IF_FORMAT_FS8);
                        break;
                    }

                    case N5102DataIfFormat.ThreeFS8: {
                        writeRegister(N5102ControlRegister.IF_FORMAT_REGISTER, IF_FORMAT_3FS8);
                        break;
                    }

                    default: {
                        ASSERT(false);
                        break;
                    }
                }
            }

            writeRegister(N5102ControlRegister.SIGNAL_TYPE_REGISTER, iq ? SIGNAL_TYPE_IQ : SIGNAL_TYPE_IF);
        }

        public void setPortConfiguration(N5102PortConfiguration connection_type,
                                         N5102ParallelSignalMapping par_map, 
                                         N5102SerialSignalMapping ser_map) {
            switch (connection_type) {
                case N5102PortConfiguration.Parallel: {
                    writeRegister(N5102ControlRegister.PORT_CONFIG_REGISTER, PORT_CONFIG_PARALLEL);                    /* parallel port configuration */
                    writeRegister(N5102ControlRegister.INTERLEAVE_REGISTER, IQ_INTERLEAVE_OFF);                       /* doesn't matter for parallel ports */
                    break;
                }
				
                case N5102PortConfiguration.Serial:{
                    writeRegister(N5102ControlRegister.PORT_CONFIG_REGISTER, PORT_CONFIG_SERIAL);                     /* serial port configuration */
                    writeRegister(N5102ControlRegister.INTERLEAVE_REGISTER, IQ_INTERLEAVE_OFF);                       /* nothing by default */
                    break;
                }
				
                default: {
                    writeRegister(N5102ControlRegister.INTERLEAVE_REGISTER, IQ_INTERLEAVE_OFF);                       /* nothing by default */
                    ASSERT(false);                              
                    break;
                }
            }

            // now set up the interleaved mode for the signal mapping of the chosen port
            switch (connection_type == N5102PortConfiguration.Parallel ? par_map : N5102ParallelSignalMapping.IQ_to_IQ) {
                case N5102ParallelSignalMapping.Real_IF_to_Real_IF: {
                    writeRegister(N5102ControlRegister.INTERLEAVE_REGISTER, IQ_INTERLEAVE_Q_FIRST);
                    break;
                }

                case N5102ParallelSignalMapping.IQ_to_Interleaved_IQ: {
                    writeRegister(N5102ControlRegister.INTERLEAVE_REGISTER, IQ_INTERLEAVE_I_FIRST);                  /* interleaved clock with I data first */
                    break;
                }
				
                case N5102ParallelSignalMapping.IQ_to_Interleaved_QI:{
                    writeRegister(N5102ControlRegister.INTERLEAVE_REGISTER, IQ_INTERLEAVE_Q_FIRST);                  /* interleaved clock with Q data first */
                    break;
                }
            }

            switch (connection_type == N5102PortConfiguration.Serial ? ser_map : N5102SerialSignalMapping.IQ_to_IQ) {
                case N5102SerialSignalMapping.IQ_to_Sample_Interleaved_IQ:{
                    writeRegister(N5102ControlRegister.INTERLEAVE_REGISTER, IQ_INTERLEAVE_I_FIRST);                  /* sample interleaved clock with I data first */
                    break;
                }
				
                case N5102SerialSignalMapping.IQ_to_Bit_Interleaved_IQ:{
                    writeRegister(N5102ControlRegister.INTERLEAVE_REGISTER, IQ_BIT_INTERLEAVE);                      /* bit interleaved clock */
                    break;
                }
            }
        }

        public void setPhysicalInterface(N5102IoBufferFpgaType fpga_type) {
            switch (fpga_type) {
                case N5102IoBufferFpgaType.CMOS15_OUT:
                case N5102IoBufferFpgaType.CMOS15_IN:{
                    writeRegister(N5102ControlRegister.VOUT_SELECT_REGISTER, LOGIC_VOLTAGE_15);                       /* for 1.5 volt LVCMOS */
                    break;
                }
				
                case N5102IoBufferFpgaType.CMOS18_OUT:
                case N5102IoBufferFpgaType.CMOS18_IN:{
                    writeRegister(N5102ControlRegister.VOUT_SELECT_REGISTER, LOGIC_VOLTAGE_18);                       /* for 1.8 volt LVCMOS or DIGBUS 1.8 volt */
                    break;
                }
				
                case N5102IoBufferFpgaType.DigBus_OUT:
                case N5102IoBufferFpgaType.CMOS25_OUT:
                case N5102IoBufferFpgaType.CMOS25_IN:
                case N5102IoBufferFpgaType.DigBusIF_OUT:
                case N5102IoBufferFpgaType.DigBusSER_OUT:
                case N5102IoBufferFpgaType.DigBus_IN:{
                    writeRegister(N5102ControlRegister.VOUT_SELECT_REGISTER, LOGIC_VOLTAGE_25);                       /* for 2.5 volt LVCMOS */
                    break;
                }
				
                case N5102IoBufferFpgaType.LVTTL_OUT:
                case N5102IoBufferFpgaType.CMOS33_OUT:
                case N5102IoBufferFpgaType.CMOS33_IN:
                case N5102IoBufferFpgaType.LVTTL_IN:{
                    writeRegister(N5102ControlRegister.VOUT_SELECT_REGISTER, LOGIC_VOLTAGE_33);                       /* for 3.3 volt LVCMOS or LVTTL */
                    break;
                }

                default: {
                    ASSERT(false);                            /* Unknown Port Voltage - Logic Error Should Never Get Here */
                    break;
                }
            }
        }

        public void setBitOrder (bool bit_order_msb) {
            writeRegister(N5102ControlRegister.BIT_ORDER_REGISTER, bit_order_msb ? BIT_ORDER_MSB : BIT_ORDER_LSB); 
        }

        public void setWordAlignment (bool align_to_msb) {
            writeRegister(N5102ControlRegister.BIT_ALIGNMENT_REGISTER, align_to_msb ? BIT_ALIGN_MSB : BIT_ALIGN_LSB);
        }

        public void setDataIqPolarity(bool i_pos, bool q_pos) {
            if (i_pos && q_pos) {
                writeRegister(N5102ControlRegister.DATA_INVERT_REGISTER, DATA_INVERT_NONE);
            } else if (!i_pos && q_pos) {
                writeRegister(N5102ControlRegister.DATA_INVERT_REGISTER, DATA_INVERT_I);
            } else if (i_pos && !q_pos) {
                writeRegister(N5102ControlRegister.DATA_INVERT_REGISTER, DATA_INVERT_Q);
            } else if (!i_pos && !q_pos) {
                writeRegister(N5102ControlRegister.DATA_INVERT_REGISTER, DATA_INVERT_BOTH);
            } else {
                ASSERT(false);
            }
        }

        public void setDataNegation(bool i_negative, bool q_negative) {
            if (!i_negative && !q_negative) {
                writeRegister(N5102ControlRegister.DATA_NEGATE_REGISTER, DATA_NEGATE_NONE);
            } else if (i_negative && !q_negative) {
                writeRegister(N5102ControlRegister.DATA_NEGATE_REGISTER, DATA_NEGATE_I);
            } else if (!i_negative && q_negative) {
                writeRegister(N5102ControlRegister.DATA_NEGATE_REGISTER, DATA_NEGATE_Q);
            } else if (i_negative && q_negative) {
                writeRegister(N5102ControlRegister.DATA_NEGATE_REGISTER, DATA_NEGATE_BOTH);
            } else {
                ASSERT(false);
            }
        }


        public void setFrameDelay (int _delay) {
            m_registerSize = 16;
            writeRegister(N5102ControlRegister.FRAME_DELAY_REGISTER, _delay);
            m_registerSize = 32;
        }

        public void setFramePolarity (bool positive) {
            writeRegister(N5102ControlRegister.FRAME_POLARITY_REGISTER, (positive ? FRAME_POLARITY_POSITIVE : FRAME_POLARITY_NEGATIVE));
        }

        public void setDataIqSwap(bool iq_swap) {
            writeRegister(N5102ControlRegister.IQ_SWAP_REGISTER, iq_swap ? IQ_DATA_SWAP_ON : IQ_DATA_SWAP_OFF);  /* Turn IQ swap capability on and off */
        }

        public void setScale(double real_scale, double imag_scale) {
            m_resamplerControl.setScale(  2.0 * real_scale, 2.0 * imag_scale);
         }

        public void setOffset(double i_offset, double q_offset) {
            m_resamplerControl.setOffset(i_offset, q_offset);
        }

        public void setGain(double i_gain, double q_gain) {
            m_resamplerControl.setGain(i_gain, q_gain);
        }

        public void setDataDirection(bool input) {
            setAppsStatusBitEnable(input, N5102StatusBits.EXPL_STAT_REV_FIFO_FULL | N5102StatusBits.EXPL_STAT_IN_FIFO_FULL);
            writeRegister(N5102ControlRegister.DATA_DIRECTION_REGISTER, input ?  DATA_DIRECTION_INPUT : DATA_DIRECTION_OUTPUT);
        }

        public void setLoopbackMode(N5102LoopbackModeType mode) {
            switch (mode) {
                case N5102LoopbackModeType.LoopbackModeType_OFF:
                    // doing a master reset won't disable the I/O buffer, so it's
                    // effectively a loopback off where we can dump any garbage out
                    writeRegister(N5102ControlRegister.MASTER_RESET_REGISTER, RESET_ON);
                    break;

                case N5102LoopbackModeType.LoopbackModeType_DIGBUS:
                    writeRegister(N5102ControlRegister.LOOPBACK_MODE_REGISTER, LOOPBACK_MODE_AT_HOST);
                    break;

                case N5102LoopbackModeType.LoopbackModeType_DEVICE_I:
                    writeRegister(N5102ControlRegister.RESAMPLER_BYPASS_REGISTER, RESAMPLER_BYPASS_ON);
                    writeRegister(N5102ControlRegister.LOOPBACK_MODE_REGISTER, LOOPBACK_MODE_I); 
                    writeRegister(N5102ControlRegister.DATA_DIRECTION_REGISTER, DATA_DIRECTION_BOTH);
                    break;

                case N5102LoopbackModeType.LoopbackModeType_DEVICE_Q:
                    writeRegister(N5102ControlRegister.RESAMPLER_BYPASS_REGISTER, RESAMPLER_BYPASS_ON);
                    writeRegister(N5102ControlRegister.LOOPBACK_MODE_REGISTER, LOOPBACK_MODE_Q);
                    writeRegister(N5102ControlRegister.DATA_DIRECTION_REGISTER, DATA_DIRECTION_BOTH);
                    break;
            }
        }

        // private members
        private const int FPGA_ID_SSIO = 0;
        private const int FPGA_ID_APPS = 1;
        private const int FPGA_ID_Buffer = 2;

        private const ushort RESET_ON = 1;
        private const ushort RESET_OFF = 0;

        private const ushort DCM_RESET_LOCK_ENABLE = 2;

        private const N5102StatusBits STATUS_BITS_0_TO_4 = (N5102StatusBits)31;

        private const ushort LOOPBACK_MODE_OFF = 0;
        private const ushort LOOPBACK_MODE_AT_HOST = 1;        // Not valid in DataSyncVCO.vhd      
        private const ushort LOOPBACK_MODE_I = 2;              // Hardware loop back inside fpga.   Use with Resampler Bypass.
        private const ushort LOOPBACK_MODE_Q = 3;              // Hardware loop back inside fpga.   Use with Resampler Bypass.
        private const ushort LOOPBACK_MODE_AT_IOBUF = 4;       // Hardware loop back inside fpga.   Left dangle, this is DIGITAL.
        private const ushort LOOPBACK_MODE_FORMAT = 5;         // Hardware loop back inside fpga.   Used for IQ ...0000iiiiiiiiii...0000qqqqqqqqqq formats.
        private const ushort LOOPBACK_MODE_RESAMPLER = 6;      // 5220 Extended loopback mode. Only valid if the 5220 is enabled.

        private const ushort DATA_DIRECTION_OUTPUT = 0;
        private const ushort DATA_DIRECTION_INPUT = 1;
        private const ushort DATA_DIRECTION_BOTH = 2;

        private const ushort NUMERIC_FORMAT_TWOS_COMPLEMENT = 0;
        private const ushort NUMERIC_FORMAT_OFFSET_BINARY = 1;

        private const ushort BIT_ORDER_LSB = 0;
        private const ushort BIT_ORDER_MSB = 1;
        
        private const ushort BIT_ALIGN_LSB = 0;
        private const ushort BIT_ALIGN_MSB = 1;

        private const ushort IQ_INTERLEAVE_OFF = 0;
        private const ushort IQ_INTERLEAVE_I_FIRST = 1;
        private const ushort IQ_INTERLEAVE_Q_FIRST = 2;
        private const ushort IQ_BIT_INTERLEAVE = 3;

        private const ushort SIGNAL_TYPE_IQ = 0;
        private const ushort SIGNAL_TYPE_IF = 1;

        private const ushort IF_FORMAT_FS4 = 0;
        private const ushort IF_FORMAT_FS8 = 1;
        private const ushort IF_FORMAT_3FS8 = 2;

        private const ushort DATA_NEGATE_NONE = 0;
        private const ushort DATA_NEGATE_I = 1;
        private const ushort DATA_NEGATE_Q = 2;
        private const ushort DATA_NEGATE_BOTH = 3;

        private const ushort DATA_INVERT_NONE = 0;
        private const ushort DATA_INVERT_I = 1;
        private const ushort DATA_INVERT_Q = 2;
        private const ushort DATA_INVERT_BOTH = 3;

        private const ushort PORT_CONFIG_PARALLEL = 0;
        private const ushort PORT_CONFIG_SERIAL = 1;

        private const ushort CLOCK_SOURCE_EXTERNAL = 0;
        private const ushort CLOCK_SOURCE_INTERNAL = 1;
        private const ushort CLOCK_SOURCE_DUT = 2;

        // mark 20
        private const ushort CLOCK_PHASE_0_DEG = 0;
        private const ushort CLOCK_PHASE_90_DEG = 3;
        private const ushort CLOCK_PHASE_180_DEG = 2;
        private const ushort CLOCK_PHASE_270_DEG = 1;

        private const ushort CLOCK_SKEW_POLARITY_POSITIVE = 0;
        private const ushort CLOCK_SKEW_POLARITY_NEGATIVE = 1;

        private const ushort CLOCK_FREQ_BAND_1KHZ_TO_10MHZ = 0;
        private const ushort CLOCK_FREQ_BAND_10MHZ_TO_25MHZ = 1;
        private const ushort CLOCK_FREQ_BAND_25MHZ_TO_200MHZ = 2;
        private const ushort CLOCK_FREQ_BAND_200MHZ_TO_400MHZ = 3;

        private const ushort REFERENCE_SOURCE_INTERNAL = 0;
        private const ushort REFERENCE_SOURCE_EXTERNAL = 1;

        private const ushort RESAMPLER_BYPASS_ON = 1;
        private const ushort RESAMPLER_BYPASS_OFF = 0;

        private const ushort LOGIC_VOLTAGE_33 = 3;
        private const ushort LOGIC_VOLTAGE_25 = 2;
        private const ushort LOGIC_VOLTAGE_18 = 1;
        private const ushort LOGIC_VOLTAGE_15 = 0;

        private const ushort OUTPUT_SENSE_LOOPBACK = 0;
        private const ushort OUTPUT_SENSE_DIFFERENTIAL = 1;
        private const ushort OUTPUT_SENSE_SINGLE_ENDED = 2;
        private const ushort OUTPUT_SENSE_NO_CONNECT = 3;

        private const ushort FRAME_POLARITY_POSITIVE = 0;
        private const ushort FRAME_POLARITY_NEGATIVE = 1;

        private const ushort IQ_DATA_SWAP_OFF = 0;
        private const ushort IQ_DATA_SWAP_ON = 1;

        private N5102VCO_Control m_vcoControl;
        private N5102Resampler_Control m_resamplerControl;
        private N5102ClockSource mClkSource;
        private int m_cps;

        private int DELAY_AFTER_SKEW_SETTING = 10;
        private int DELAY_AFTER_RESAMPLER_SETUP = 30;
        private int DELAY_AFTER_REV_FIFO_RESET = 30;
    }
}
