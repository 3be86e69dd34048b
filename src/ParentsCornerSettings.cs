using System;

public class ParentsCornerSettings
{
    public const float DAYS_TO_RESET_AGE_VERIFICATION_LOCK_TIMER = 1.01f;

    public enum GameLengthPreset
    {
        NotSet = -1,
        Short = 0, //10 Mins
        Normal = 1, //20 Mins
        Long = 2, //30 Mins
        UnlimitedTime = 3, //no time stop
        Total = 4,
    }

    public static readonly float[] GameLengthMins = new float[]
    {
        600, //10 Min to seconds
        1200, //2o Min to seconds
        1800, //30 Min to seconds
        -1//Unlimited
    };

    public string EmailAddress;
    public int[] PINNumbers = new int[] { -1, -1, -1, -1 };
    public bool PinLocked = false;
    public bool AllowNotifications = false;
    public GameLengthPreset GameLength = GameLengthPreset.UnlimitedTime;

    public DateTime LastSessionAt = DateTime.Now.AddDays(-DAYS_TO_RESET_AGE_VERIFICATION_LOCK_TIMER);
}
