namespace BririTra
{
    /// <summary>
    /// Exit codes of the licence checker.
    /// </summary>
    public enum ActivationExitCode
    {
        Activated = 0,
        NotActivated = 1,
        Error = 2
    }
}
