/*
 * Exercises the main menu scene through Play.Menu, which clears saved prefs and reloads the menu
 * each time. Tests write PlayerPrefs and then reload the scene or open a panel to see the values
 * applied. Mixer volumes are read back through Volume. Share, rate and ad calls are checked in
 * printed output, and garage purchases and scene changes are checked by their labels and the
 * loaded scene.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests
{
    /// <summary>
    /// Reads an exposed parameter from the menu's audio mixer. The bool result of GetFloat is not
    /// checked.
    /// </summary>
    static float Volume(string name)
    {
        Play.Get<MainMenu>("MainMenu").audioMixer.GetFloat(name, out var value);
        return value;
    }

    [Fact]
    public void OpeningTheMenuAppliesTheSavedVolumesShowsTheBestDistanceAndAsksForAds()
    {
        Play.Menu();
        // The prefs are written after the menu has loaded, so the reload below is what must read
        // them.
        PlayerPrefs.SetFloat("musicVolume", -10);
        PlayerPrefs.SetFloat("soundVolume", -5);
        PlayerPrefs.SetFloat("MAX_DISTANCE", 12.34f);
        Play.Do("wait 125");
        EngineHost.Load("MainMenu");
        string output = Play.Do("wait 2.1");
        Assert.Equal(-10, Volume("MusicVolume"));
        Assert.Equal(-5, Volume("SFXVolume"));
        // One decimal is shown, so 12.34 reads "12.3m".
        Assert.Equal("12.3m", Play.Text("BestDistance"));
        Assert.Contains("[AdMob] interstitial shown", output);
        Assert.Contains("[AdMob] banner shown", output);
    }

    [Fact]
    public void SlidersApplyAtOnceSaveKeepsThemAndCloseRestores()
    {
        Play.Menu();
        PlayerPrefs.SetFloat("musicVolume", -3);
        // Opening settings loads the saved music volume of -3 into the slider.
        Play.Do("click MainMenu OnClick SETTING");
        Assert.Equal(-3, Play.Get<Slider>("MusicSlider").value);
        // Moving a slider sets the mixer at once, before any save.
        Play.Do("slide MusicSlider -20");
        Assert.Equal(-20, Volume("MusicVolume"));
        // Save writes the slider value to prefs and closes the screen.
        Play.Do("click SettingScreen Save");
        Assert.Equal(-20, PlayerPrefs.GetFloat("musicVolume"));
        Assert.False(Play.Active("SettingScreen"));
        Play.Do("click MainMenu OnClick SETTING", "slide SoundSlider -7");
        Assert.Equal(-7, Volume("SFXVolume"));
        // Close restores the mixer from prefs. Sound returns to 0 because it was never saved,
        // while music keeps the saved -20.
        Play.Do("click SettingScreen Close");
        Assert.Equal(0, Volume("SFXVolume"));
        Assert.Equal(-20, Volume("MusicVolume"));
        Assert.Equal(0, PlayerPrefs.GetFloat("soundVolume"));
    }

    [Fact]
    public void BackClosesTheTopPanelElseAsksToQuit()
    {
        Play.Menu();
        // With settings and the quit panel both open, Escape closes the quit panel first and
        // leaves settings open.
        Play.Do("click MainMenu OnClick SETTING", "click MainMenu OnClick EXIT", "key Escape", "wait 0.02");
        Assert.False(Play.Active("QuitPanel"));
        Assert.True(Play.Active("SettingScreen"));
        Play.Do("key Escape", "wait 0.02");
        Assert.False(Play.Active("SettingScreen"));
        // With no panel left open, Escape opens the quit panel. No closes it and Yes sets the
        // host's quit flag.
        Play.Do("key Escape", "wait 0.02");
        Assert.True(Play.Active("QuitPanel"));
        Play.Do("click MainMenu NoBtn");
        Assert.False(Play.Active("QuitPanel"));
        Play.Do("click MainMenu YesBtn");
        Assert.True(EngineHost.quit);
    }

    [Fact]
    public void ShareSendsTheSubjectAndTheStoreLink()
    {
        Play.Menu();
        // Share prints the Android intent calls it makes: a SEND action, a plain-text type, a
        // subject and a text extra.
        string output = Play.Do("click MainMenu ShareBtn");
        Assert.Contains("startActivity", output);
        Assert.Contains("setAction(android.intent.action.SEND)", output);
        Assert.Contains("setType(text/plain)", output);
        Assert.Contains("putExtra(android.intent.extra.SUBJECT, ToTo Adventure Speed Racer)", output);
        Assert.Contains("putExtra(android.intent.extra.TEXT, https://play.google.com/store/apps/details?id=com.elrolin.tractor.games.toto.race.desert)", output);
    }

    [Fact]
    public void RateOpensTheGamesStorePage()
    {
        Play.Menu();
        Assert.Contains("OpenURL market://details?id=com.elrolin.tractor.games.toto.race.desert", Play.Do("click MainMenu OnClick RATE"));
    }

    [Fact]
    public void GarageShowsAnAdAndSellsAnUpgradeForSavedCoins()
    {
        Play.Menu();
        PlayerPrefs.SetInt("coins", 250);
        // Opening the garage after 125 s shows a video ad and hides the banner.
        string output = Play.Do("wait 125", "click GaragePanel SetActive true", "wait 0.02");
        Assert.Contains("[Heyzap] video shown", output);
        Assert.Contains("[AdMob] banner hidden", output);
        // At saved level 0 the engine shows "1/10" at 100$.
        Assert.Equal("1/10", Play.Text("EngineLevel"));
        Assert.Equal("100$", Play.Text("EnginePrice"));
        Assert.Equal("250", Play.Text("Coins"));
        // A purchase subtracts the price, 250 - 100 = 150, saves level 1 and raises the next price
        // to 200$.
        Play.Do("click Engine UpgradePressed");
        Assert.Equal(150, PlayerPrefs.GetInt("coins"));
        Assert.Equal(1, PlayerPrefs.GetInt("Engine"));
        Assert.Equal("2/10", Play.Text("EngineLevel"));
        Assert.Equal("200$", Play.Text("EnginePrice"));
        Assert.Equal("150", Play.Text("Coins"));
        Play.Do("click Engine OnClick START", "wait 1");
        Assert.Equal("Game", EngineHost.scene.name);
    }

    [Fact]
    public void UpgradeRefusesWithoutCoinsAndStopsAtTheLastLevel()
    {
        Play.Menu();
        // From level 8 with 3050 coins, the last upgrade costs 3000 and leaves 50.
        PlayerPrefs.SetInt("coins", 3050);
        PlayerPrefs.SetInt("Engine", 8);
        Play.Do("click GaragePanel SetActive true", "wait 0.02");
        Assert.Equal("9/10", Play.Text("EngineLevel"));
        Assert.Equal("3000$", Play.Text("EnginePrice"));
        Play.Do("click Engine UpgradePressed", "wait 0.02");
        // At 10/10 the engine button is disabled and its price label is removed.
        Assert.Equal("10/10", Play.Text("EngineLevel"));
        Assert.False(Play.Get<Button>("Engine").interactable);
        Assert.Null(Play.Obj("EnginePrice"));
        // With 50 coins the tyre upgrade is refused: the insufficient-coins notice shows, and
        // coins and tyre level stay unchanged.
        Play.Do("click Tyres UpgradePressed");
        Assert.True(Play.Active("InsufficientCoins"));
        Assert.Equal(50, PlayerPrefs.GetInt("coins"));
        Assert.Equal(0, PlayerPrefs.GetInt("Tyres"));
        Assert.Equal("1/10", Play.Text("TyresLevel"));
        Play.Do("click Tyres OnClick BACK", "wait 1");
        Assert.False(Play.Active("GaragePanel"));
        Assert.Equal("MainMenu", EngineHost.scene.name);
    }

    [Fact]
    public void GarageButtonLoadsTheGameThroughTheLoadingScreen()
    {
        Play.Menu();
        // The bar is fetched before the scene change, and its fill is checked after the game has
        // loaded.
        var bar = Play.Get<Image>("LoadingBar");
        Play.Do("click MainMenu OnClick GARAGE");
        Assert.True(Play.Active("LoadingScreen"));
        Play.Do("wait 1");
        Assert.Equal("Game", EngineHost.scene.name);
        Assert.True(bar.fillAmount > 0);
    }
}
