/*
 * Drives scene 1 through host commands and checks the level's rules: cash shown and saved under
 * "CashEarned", thunder flashes of ambient light, money pickups, the drink and lock pick shops,
 * lock pick limits, kill counting, level completion and failure panels, and control calls reaching
 * the character controller and Time.timeScale. Each test seeds PlayerPrefs before Game.Load so
 * that the scene's start reads the seeded value, and the assertions then follow timed "wait"
 * commands.
 */
using Invector.CharacterController;
using UnityEngine;
using Xunit;

public class LevelTests
{
    /// <summary>
    /// Looked up by object name on every access, so it always reaches the instance in the scene
    /// that is loaded now.
    /// </summary>
    GameManager Manager { get { return Game.Get<GameManager>("GameManager"); } }
    UIController UI { get { return Game.Get<UIController>("UIController"); } }

    [Fact]
    public void LevelStartShowsSavedCashAndThunderFlashes()
    {
        PlayerPrefs.SetFloat("CashEarned", 250);
        // Starting from black means the loop below succeeds only once a flash has set the light to
        // white.
        RenderSettings.ambientLight = new Color(0, 0, 0);
        Game.Load(1);
        Assert.Equal("250$", Game.Text("CashText"));

        bool flashed = false;
        // Polls in 0.02 s steps for at most 520 steps, about 10.4 s of game time, and stops at the
        // first white frame; 0.3 s later the light must have settled to grey.
        for (int i = 0; i < 520 && !flashed; i++)
        {
            Game.Do("wait 0.02");
            flashed = RenderSettings.ambientLight.Equals(Color.white);
        }
        Assert.True(flashed);
        Game.Do("wait 0.3");
        Assert.Equal(Color.grey, RenderSettings.ambientLight);
    }

    [Fact]
    public void PlayerTouchingMoneyAddsItSavesItAndHidesIt()
    {
        PlayerPrefs.SetFloat("CashEarned", 100);
        Game.Load(1);
        // Touching the money takes cash from 100 to 200, so the pickup is worth 100, and the new
        // total is saved to PlayerPrefs at once.
        Game.Do("move Player -3 0 -3", "wait 0.1");
        Assert.Equal("200$", Game.Text("CashText"));
        Assert.Equal(200, PlayerPrefs.GetFloat("CashEarned", 0));
        // The renderer is switched off at once, but the object itself is expected to last until
        // the 2 s wait has passed.
        Assert.False(Game.Get<Renderer>("Money").enabled);
        Game.Do("wait 2");
        Assert.Null(GameObject.Find("Money"));
    }

    [Fact]
    public void CashIsAddedUpTo999AndRemovedAbove0()
    {
        PlayerPrefs.SetFloat("CashEarned", 999);
        Game.Load(1);
        // From 999 the first AddCash 50 is still accepted and gives 1049, but the second, from
        // 1049, is ignored, so the saved value stays 1049.
        Game.Do("call GameManager AddCash 50");
        Assert.Equal("1049$", Game.Text("CashText"));
        Game.Do("call GameManager AddCash 50");
        Assert.Equal(1049, PlayerPrefs.GetFloat("CashEarned", 0));

        // Cash is set directly: RemoveCash 10 at 0 leaves 0, yet at 5 it gives -5, so removal is
        // refused only when cash is not above 0.
        Manager.cashEarned = 0;
        Game.Do("call GameManager RemoveCash 10");
        Assert.Equal(0, Manager.cashEarned);
        Manager.cashEarned = 5;
        Game.Do("call GameManager RemoveCash 10");
        Assert.Equal("-5$", Game.Text("CashText"));
    }

    [Fact]
    public void ShopItemsHealAndSellLockPicks()
    {
        PlayerPrefs.SetFloat("CashEarned", 100);
        Game.Load(1);
        vTopDownController player = Game.Get<vTopDownController>("Player");
        // Health is lowered first because a drink is not sold at full health.
        player.currentHealth = 50;
        // At the drink stand the price reads 20; using it heals 50 to 75, moves the HUD slider
        // with it, takes cash from 100 to 80 and hides the buy button for about 1.1 s.
        Game.Do("move Player 6 0 -6", "wait 0.1");
        Assert.Equal("20$", Game.Text("BuyText"));
        string output = Game.Output(() => Game.Do("call GameManager UseItem"));
        Assert.Equal(75, player.currentHealth);
        Assert.Equal(75, Game.Get<UnityEngine.UI.Slider>("HUD").value);
        Assert.Equal("80$", Game.Text("CashText"));
        Assert.Contains("Drink bought", output);
        Assert.Null(GameObject.Find("BuyButton"));

        Game.Do("wait 1.1");
        Assert.NotNull(GameObject.Find("BuyButton"));
        output = Game.Output(() => Game.Do("call GameManager UseItem"));
        Assert.Contains("Drinks objective met", output);

        // At the lock pick stand, cash drops from 80 to 50, so picks cost 30, and the count reads
        // 5.
        Game.Do("move Player 9 0 -6", "wait 0.1", "call GameManager UseItem");
        Assert.Equal("5", Game.Text("LockPickText"));
        Assert.Equal("50$", Game.Text("CashText"));
    }

    [Fact]
    public void DrinkAtFullHealthIsNotBought()
    {
        PlayerPrefs.SetFloat("CashEarned", 100);
        Game.Load(1);
        // At full health the drink is refused, no cash is taken and the buy button stays shown.
        Game.Do("move Player 6 0 -6", "wait 0.1", "call GameManager UseItem");
        Assert.Equal("100$", Game.Text("CashText"));
        Assert.NotNull(GameObject.Find("BuyButton"));
    }

    [Fact]
    public void LockPicksAreAddedAndRemovedWithin0To100()
    {
        Game.Load(1);
        Game.Do("call GameManager AddLockPick 5", "call GameManager RemoveLockPick 2");
        Assert.Equal("3", Game.Text("LockPickText"));

        // Counts are set directly at the edges: adding at 100 and removing at 0 both leave the
        // count unchanged.
        Manager.lockpickCount = 100;
        Game.Do("call GameManager AddLockPick 1");
        Assert.Equal(100, Manager.lockpickCount);
        Manager.lockpickCount = 0;
        Game.Do("call GameManager RemoveLockPick 1");
        Assert.Equal(0, Manager.lockpickCount);
    }

    [Fact]
    public void KillsAreShownAndTheLastOneCompletesTheLevel()
    {
        Game.Load(1);
        // Each enemy's CallGetHitFromAnimator counts as one kill of two; the completion panel is
        // expected only after a delay of under 1.1 s, with time stopped and the in-game UI hidden.
        Game.Do("call Enemy1 CallGetHitFromAnimator");
        Assert.Equal("1 / 2", Game.Text("PeopleText"));
        Game.Do("call Enemy2 CallGetHitFromAnimator");
        Assert.Equal("2 / 2", Game.Text("PeopleText"));
        Assert.False(UI.levelCompletePanel.activeSelf);
        Game.Do("wait 1.1");
        Assert.Equal(0, Time.timeScale);
        Assert.True(UI.levelCompletePanel.activeSelf);
        Assert.False(UI.InGameUI.activeSelf);
    }

    [Fact]
    public void LevelFailedDirectFailsTheLevel()
    {
        Game.Load(1);
        // With argument 1 the failure panel is still hidden at 0.9 s and shown by 1.1 s.
        Game.Do("call GameManager LevelFailed_Direct 1", "wait 0.9");
        Assert.False(UI.levelFailedPanel.activeSelf);
        Game.Do("wait 0.2");
        Assert.Equal(0, Time.timeScale);
        Assert.True(UI.levelFailedPanel.activeSelf);
        Assert.False(UI.InGameUI.activeSelf);
    }

    [Fact]
    public void ControlsReachTheControllerAndTime()
    {
        Game.Load(1);
        vTopDownController player = Game.Get<vTopDownController>("Player");
        Game.Do("call GameManager WalkRun", "call GameManager lockmovment true");
        Assert.True(player.isSprinting);
        Assert.True(player.lockMovement);
        Game.Do("call GameManager PauseGame 0");
        Assert.Equal(0, Time.timeScale);
        Game.Do("call GameManager PauseGameForCar 1");
        Assert.Equal(1, Time.timeScale);
    }
}
