using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// The player's progress.
/// </summary>
public class User : Singleton<User>
{
    public ObscuredInt maxStage = 1;

    /// <summary>
    /// The highest stage reached.
    /// </summary>
    public ObscuredInt GetMaxStage()
    {
        return maxStage;
    }
}
