using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void FirstStartRegistersAGuestAndLogsIn()
    {
        Game.Boot();
        Game.Start();
        Assert.True(Game.Run(10, Game.LoggedIn));
        var profile = UserProfile.Instance();
        Assert.True(profile.AlreadyRegistered);
        Assert.StartsWith("guest", profile.Account);
        Assert.Contains("UserProfile", System.IO.File.ReadAllText(PlayerPrefs.path));
    }

    [Fact]
    public void SecondStartLogsInWithTheSavedAccount()
    {
        Game.Boot();
        Game.Start();
        Assert.True(Game.Run(10, Game.LoggedIn));
        string id = UserProfile.Instance().UserID, session = UserProfile.Instance().Session;

        string prefs = PlayerPrefs.path;
        Game.Boot();
        PlayerPrefs.path = prefs;
        Game.Start();
        Assert.True(Game.Run(10, Game.LoggedIn));
        Assert.Equal(id, UserProfile.Instance().UserID);
        Assert.NotEqual(session, UserProfile.Instance().Session);
    }
}
