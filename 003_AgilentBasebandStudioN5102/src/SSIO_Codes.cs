namespace Agilent.BasebandStudio.N5102
{
    /// <summary>
    /// Message ids of the N5102 status bits reported to the host.
    /// </summary>
    public enum OnePath
    {
        eOSG_EVT_STAT_DATA_CLK_CNT_ERR = 1,
        eOSG_EVT_STAT_N5102_DCLK_LOS,
        eOSG_EVT_STAT_N5102_FIFO_IN_OF,
        eOSG_EVT_STAT_N5102_FIFO_OUT_OF,
        eOSG_EVT_STAT_N5102_FIFO_OUT_UF,
        eOSG_EVT_STAT_N5102_DATA_CLIP,
        eOSG_EVT_STAT_N5102_REF_CLK_LOS,
        eOSG_EVT_STAT_MEAS_FIFO_IN_UF,
        eOSG_EVT_STAT_MEAS_FIFO_IN_OF,
        eOSG_EVT_STAT_N5102_FIFO_IN_UF
    }

    /// <summary>
    /// Result codes of a command sent over the SSIO link.
    /// </summary>
    public enum CommandErrorCode
    {
        NO_ERROR,
        BAD_RESPONSE,
        DCSB_TIMEOUT,
        PENDING_OP
    }
}
