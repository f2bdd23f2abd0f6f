/*
 * Drives the main menu in scene 0: startup from the "Graphics" and "LevelsUnlocked" preferences,
 * timed moves between the main, level select and loading panels, loading a level, settings, links
 * and the rate prompt, and quitting. Ads and opened links are seen only as lines printed to the
 * console, which Game.Output captures around the commands of interest.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests
{
    MainMenuController Menu { get { return Game.Get<MainMenuController>("MainMenu"); } }

    [Fact]
    public void MenuOpensWithBannerQualityUnlockedLevelsAndItems()
    {
        // Graphics 0 marks low quality as chosen, so its button is disabled; with 3 levels
        // unlocked, buttons 0 to 2 are usable and button 3 is not.
        PlayerPrefs.SetInt("Graphics", 0);
        PlayerPrefs.SetInt("LevelsUnlocked", 3);
        // The load runs inside Output so that the banner shown during start-up is captured.
        string output = Game.Output(() => { Game.Load(0); Game.Do("wait 0.5"); });
        // Preferences live in static state shared by every test, so the unlocked count is set back
        // to 8.
        PlayerPrefs.SetInt("LevelsUnlocked", 8);

        Assert.Contains("ShowBanner", output);
        Assert.False(Menu.lowQ.interactable);
        Assert.True(Menu.highQ.interactable);
        Assert.True(Menu.allLevels[2].GetComponent<Button>().interactable);
        Assert.False(Menu.allLevels[3].GetComponent<Button>().interactable);
        Assert.All(Menu.MMItems, item => Assert.True(item.activeSelf));
    }

    [Fact]
    public void PlayGoesToLevelSelectAndBackReturns()
    {
        Game.Load(0);
        // Two seconds after Play the loading screen is up with no ad yet; by 5.8 s the first
        // interstitial has been shown and only the level select panel remains.
        string output = Game.Output(() => Game.Do("call MainMenu PlayButton", "wait 2"));
        Assert.True(Menu.loading.activeSelf);
        Assert.DoesNotContain("ShowInterstitial", output);

        output = Game.Output(() => Game.Do("wait 3.8"));
        Assert.Contains("ShowInterstitial 1", output);
        Assert.True(Menu.LSPanel.activeSelf);
        Assert.False(Menu.MMPanel.activeSelf);
        Assert.False(Menu.loading.activeSelf);
        Assert.False(Menu.FadePanel.activeSelf);
        Assert.All(Menu.LSItems, item => Assert.True(item.activeSelf));

        Game.Do("call MainMenu BackToMM", "wait 1.4");
        Assert.True(Menu.MMPanel.activeSelf);
        Assert.False(Menu.LSPanel.activeSelf);
        Assert.All(Menu.MMItems, item => Assert.True(item.activeSelf));
    }

    [Fact]
    public void LevelButtonLoadsTheLevelAfterTheLoadingScreen()
    {
        Game.Load(0);
        // LoadLevel 3 shows the loading screen with a hint, the second interstitial and hides the
        // banner within 1.1 s; the level scene replaces the menu between 15.9 s and 16.1 s after
        // the call.
        string output = Game.Output(() => Game.Do("call MainMenu LoadLevel 3", "wait 1.1"));
        Assert.True(Menu.loading.activeSelf);
        Assert.Equal("Knock enemies out from behind.", Game.Text("hints"));
        Assert.Contains("ShowInterstitial 2", output);
        Assert.Contains("HideBanner", output);

        Game.Do("wait 14.8");
        Assert.NotNull(GameObject.Find("MainMenu"));
        Game.Do("wait 0.2");
        Assert.Null(GameObject.Find("MainMenu"));
        Assert.NotNull(GameObject.Find("Player"));
    }

    [Fact]
    public void SettingsPanelOpensAndClosesAndQualityIsSaved()
    {
        Game.Load(0);
        Game.Do("call MainMenu Settings");
        Assert.True(Menu.SettingsPanel.activeSelf);
        Game.Do("call MainMenu Settings");
        Assert.False(Menu.SettingsPanel.activeSelf);

        // The defaults passed to GetInt differ from the expected values, so each check fails
        // unless the key was written.
        Game.Do("call MainMenu LowQ");
        Assert.Equal(0, PlayerPrefs.GetInt("Graphics", 1));
        Assert.False(Menu.lowQ.interactable);
        Game.Do("call MainMenu HighQ");
        Assert.Equal(1, PlayerPrefs.GetInt("Graphics", 0));
        Assert.False(Menu.highQ.interactable);
    }

    [Fact]
    public void LinksOpenAndRateStopsTheRateUsPrompt()
    {
        // ShowRateUs is static and survives between tests, so it is set explicitly; the link
        // buttons leave it set, while Rate opens the same store page as the last link and clears
        // it.
        MainMenuController.ShowRateUs = true;
        Game.Load(0);
        string output = Game.Output(() => Game.Do("call MainMenu More", "call MainMenu PrivacyPolicy", "call MainMenu NinjaWarLord"));
        Assert.Contains("OpenURL https://play.google.com/store/apps/dev?id=0000000000000000000&hl=en", output);
        Assert.Contains("OpenURL http://studio.example/privacy.html", output);
        Assert.Contains("OpenURL https://play.google.com/store/apps/details?id=com.example.game", output);
        Assert.True(MainMenuController.ShowRateUs);

        output = Game.Output(() => Game.Do("call MainMenu Rate"));
        Assert.Contains("OpenURL https://play.google.com/store/apps/details?id=com.example.game", output);
        Assert.False(MainMenuController.ShowRateUs);

        Game.Do("call MainMenu CallRateUsPanel");
        Assert.True(Menu.RateUsPanel.activeSelf);
    }

    [Fact]
    public void ExitQuitsTheGame()
    {
        bool quit = false;
        System.Action onQuit = () => quit = true;
        // Application.quitting is static, so the handler is removed again before the assertion.
        Application.quitting += onQuit;
        Game.Load(0);
        Game.Do("call MainMenu Exit_Game");
        Application.quitting -= onQuit;
        Assert.True(quit);
    }
}
