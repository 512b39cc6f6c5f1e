namespace W32416.Resource
{
    /// <summary>
    /// Operating states of the controller, as getSystemState reports them and setSystemState
    /// takes them (cast to int).
    /// </summary>
    public enum SysState
    {
        INVALID,
        RESET,
        INITMEMORY,
        HALT,
        STOP,
        FAULT,
        READ,
        STARTUP,
        POWERON,
        RUN,
        RUN_E,
        STOP_E,
        SHUTDOWN
    }
}
