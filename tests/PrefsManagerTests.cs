/*
 * Checks the three settings PrefsManager keeps in PlayerPrefs, each test starting from its own
 * empty prefs file.
 */
using UnityEngine;
using Xunit;

public class PrefsManagerTests : GameTest
{
    [Fact]
    public void BestScoreStartsAtZeroAndOnlyRises()
    {
        Assert.Equal(0, PrefsManager.TopScore);
        PrefsManager.TopScore = 7;
        // A lower value is ignored.
        PrefsManager.TopScore = 5;
        Assert.Equal(7, PrefsManager.TopScore);
    }

    [Fact]
    public void SoundDefaultsToOnIsStoredAndRaisesTheNewValue()
    {
        bool? raised = null;
        Events.SettingsSFX listener = enabled => raised = enabled;
        Events.OnSFXSettings += listener;
        Assert.True(PrefsManager.SFX);
        PrefsManager.SFX = false;
        // OnSFXSettings is static, so the listener is removed before it can outlive this test.
        Events.OnSFXSettings -= listener;
        Assert.False(raised);
        // Off is stored as int 0 under "SFX".
        Assert.Equal(0, PlayerPrefs.GetInt("SFX"));
        Assert.False(PrefsManager.SFX);
    }

    [Fact]
    public void ThemeDefaultsToDayAndKeepsWhatIsSet()
    {
        Assert.Equal("Day", PrefsManager.Mode);
        PrefsManager.Mode = "Night";
        Assert.Equal("Night", PrefsManager.Mode);
    }
}
