/// <summary>
/// Holder of the licence enums.
/// </summary>
public class Driver
{
    /// <summary>
    /// A lower number is a higher licence: AP at 0 through D at 4. LEVEL_NULL means no licence.
    /// The value is also a row index (LicensePanel, Player.DriveLicenseState).
    /// </summary>
    public enum DriveLevel
    {
        LEVEL_AP,
        LEVEL_A,
        LEVEL_B,
        LEVEL_C,
        LEVEL_D,
        LEVEL_NULL
    }

    /// <summary>
    /// Exam grades as stored in Player.DriveLicenseState: 0 none, 1 passed, 2 big success.
    /// </summary>
    public enum LicenseEvaluate
    {
        NOT_PASS,
        PASS,
        NIU_BI
    }
}
