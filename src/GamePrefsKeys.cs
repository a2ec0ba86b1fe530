/// <summary>
/// Groups the string keys the game stores its settings and progress under as named constants. Types
/// gathers the current level, highest completed level and coin total keys, and GetTypes returns
/// that same array instance rather than a copy, so changes to its elements are seen by every
/// caller. HasLostOnce and FreeCoinsCooldown are plain static fields, not constants, so they can be
/// reassigned at runtime.
/// </summary>
public static class GamePrefsKeys
{
    public const string LevelCameraKey = "level_camera";
    public const string unlock_skin = "unlock_skin";
    public const string selected_skin = "selected_screen";
    public const string CurrentLevelKey = "current_level";
    public const string HighestCompletedKey = "highest_completed_level";
    public const string CoinsTotalKey = "currency";
    public const string NativeCampaignShouldShowCountKey = "native_campaign_show_count";
    public const string FirstTimeUserExperienceKey = "ftue";
    public const string IsSoundEnabled = "is_sound_enabled";
    public const string IsHapticsEnabled = "is_haptics_enabled";
    public const string ColorSchemesList = "color_schemes_list";
    public const string PlayedLevel = "played_level";


    public static readonly string[] Types = new string[]
    {
        CurrentLevelKey,
        HighestCompletedKey,
        CoinsTotalKey
    };
    
    public static string HasLostOnce = "lost_level_once";
    public static string FreeCoinsCooldown = "free_coins_cooldown";

    
    public static string[] GetTypes()
    {
        return Types;
    }
}
