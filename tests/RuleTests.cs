/*
 * Checks the game's rules by driving a fresh start with commands, setting statics directly, and
 * asserting on statics, animator states, sounds and the host's screen.
 */
using UnityEngine;
using Xunit;

// The rules the jobs rest on: prices, refusals, random outcomes, mana, combos, caps, pause, death.
public class RuleTests
{
    static ButtonAction Buttons
    {
        get { return GameObject.Find("ButtonAction").GetComponent<ButtonAction>(); }
    }

    [Fact]
    public void BuyBulletSpendsWholeUnitsAtEachGroupsPriceAndKeepsTheRest()
    {
        Play.New();
        int[] slots = { 1, 7, 8, 12, 13, 14 };
        int[] prices = { 30, 30, 300, 300, 50, 400 };
        for (int i = 0; i < slots.Length; i++)
        {
            ButtonAction.weaponIndex = slots[i];
            int ammo = ButtonAction.listWeaponEnergy[slots[i]];
            // One gold short of three units, so two units are bought. With price 30 and 89 gold,
            // two units cost 60, ammo rises by 2 and 29 is left.
            ButtonAction.goldTotal = 3 * prices[i] - 1;
            Play.Do("click BuyBullet");
            Assert.Equal(ammo + 2, ButtonAction.listWeaponEnergy[slots[i]]);
            Assert.Equal(prices[i] - 1, ButtonAction.goldTotal);
        }
        // Slot 0 can't be bought for: gold stays at 500 and its energy stays 0.
        ButtonAction.weaponIndex = 0;
        ButtonAction.goldTotal = 500;
        Play.Do("click BuyBullet");
        Assert.Equal(500, ButtonAction.goldTotal);
        Assert.Equal(0, ButtonAction.listWeaponEnergy[0]);
    }

    [Fact]
    public void AWornMeleeWeaponDoesNotSwingAndAPressBuysEnergyWithWholeUnits()
    {
        Play.New();
        // One click moves to slot 1, whose empty energy then makes the punch a purchase attempt
        // instead of a swing.
        Play.Do("click ChangeWeapon");
        ButtonAction.listWeaponEnergy[1] = 0;
        ButtonAction.goldTotal = 29;
        Play.Do("press Punch 2", "wait 10");
        Assert.Equal("Idle", Play.State(Play.Action));
        Assert.True(Play.Heard("plash"));
        Assert.Equal(0, ButtonAction.listWeaponEnergy[1]);
        Assert.Equal(29, ButtonAction.goldTotal);
        // 95 gold buys three 30-gold units: energy 3, 5 gold left.
        ButtonAction.goldTotal = 95;
        Play.Do("press Punch 2");
        Assert.Equal(3, ButtonAction.listWeaponEnergy[1]);
        Assert.Equal(5, ButtonAction.goldTotal);
    }

    [Fact]
    public void ADeadPlayerCannotChangeWeaponOrPause()
    {
        Play.New();
        PlayerAction.isDestroy = true;
        // With the player dead, neither the weapon click nor Restart changes anything; the screen
        // offers TRY AGAIN and no RESUME.
        Play.Do("click ChangeWeapon", "click Restart", "wait 1");
        Assert.Equal(0, ButtonAction.weaponIndex);
        Assert.DoesNotContain("button RESUME", Host.screen);
        Assert.Contains("button TRY AGAIN", Host.screen);
    }

    [Fact]
    public void PowerOnPicksFireKickThunderOrPowerByItsRandomRange()
    {
        Play.New();
        int[] seen = new int[3];
        for (int seed = 0; seed < 60; seed++)
        {
            // Reseeding before and after the draw makes PowerOn draw the same value the test
            // predicts.
            Random.seed = seed;
            int random = Random.Range(0, 31);
            Random.seed = seed;
            Buttons.PowerOn();
            // 1–10 picks fire kick, 11–20 thunder, and 0 or 21–30 power.
            int expected = random >= 1 && random <= 10 ? 0 : random >= 11 && random <= 20 ? 1 : 2;
            Assert.Equal(new[] { expected == 0, expected == 1, expected == 2 }, new[] { PlayerAction.isFireKick, PlayerAction.isThunder, PlayerAction.isPower });
            seen[expected]++;
            Buttons.PowerOff();
        }
        // Sixty seeds must reach all three outcomes.
        Assert.DoesNotContain(0, seen);
    }

    [Fact]
    public void ManaFillsWithHitsAndAPowerMoveNeedsItFull()
    {
        Play.New();
        Play.MeetEnemy();
        Play.Do("key I 1", "wait 130");
        int mana = Play.Action.CurrenManaPower;
        Assert.InRange(mana, 0, 20);
        // Mana isn't full, so the key doesn't start the power move.
        Play.Do("key I 1");
        Assert.NotEqual("power", Play.State(Play.Action));
        Play.Do("press Punch 2", "wait 18");
        Assert.Equal(mana + 1, Play.Action.CurrenManaPower);
        Play.Do("press Punch 2", "wait 18");
        // The first hit adds 1 and the second adds 2.
        Assert.Equal(mana + 3, Play.Action.CurrenManaPower);
        Play.Action.CurrenManaPower = 98;
        Play.Do("press Punch 2", "wait 18");
        // From 98, the hit is capped at 100.
        Assert.Equal(100, Play.Action.CurrenManaPower);
        Play.Do("wait 30", "key I 1");
        Assert.Equal("power", Play.State(Play.Action));
    }

    [Fact]
    public void PunchesAndKicksShareOneComboThatRestartsAfterFiftyIdleFramesAndLeapsAtTheWrap()
    {
        Play.New();
        // The 80-frame wait passes the fifty idle frames, so the next punch starts over at hit1.
        Play.Do("press Punch 2", "wait 18", "press Punch 2", "wait 80", "press Punch 2");
        Assert.Equal("hit1", Play.State(Play.Action));
        for (int i = 2; i <= 5; i++)
        {
            Play.Do("wait 18", "press Punch 2");
            Assert.Equal("hit" + i, Play.State(Play.Action));
        }
        // The kick after hit5 continues the same combo as kick6 and lifts the player above y 0.5.
        Play.Do("wait 18", "press Kick 2", "wait 10");
        Assert.Equal("kick6", Play.State(Play.Action));
        Assert.True(Play.Player.transform.position.y > 0.5f);
    }

    [Fact]
    public void BombBlastHurtsThePlayerAtMostThreeTimesUntilIdle()
    {
        Play.New();
        // Twelve clicks step to slot 12, whose energy is set to two uses.
        for (int i = 0; i < 12; i++)
            Play.Do("click ChangeWeapon");
        ButtonAction.listWeaponEnergy[12] = 2;
        Play.MeetEnemy();
        Play.Do("press Punch 1", "wait 60");
        // Each blast leaves the player 30 blood lower: 970, then 940.
        Assert.Equal(970, Play.Action.CurrenBlood);
        Play.Do("wait 40", "press Right 50", "wait 5", "press Punch 1", "wait 60");
        Assert.Equal(940, Play.Action.CurrenBlood);
    }

    [Fact]
    public void PauseFreezesTimeAndEnemies()
    {
        Play.New();
        // Clicking Restart while playing opens the pause screen.
        Play.Do("press Right 20", "click Restart");
        float time = Time.time, x = Play.Enemy(0).transform.position.x;
        Play.Do("wait 30");
        // While paused, Time.time and the enemy's position must not change.
        Assert.Equal(time, Time.time);
        Assert.Equal(x, Play.Enemy(0).transform.position.x);
        Assert.Contains("button RESUME", Host.screen);
        Play.Do("gui RESUME", "wait 10");
        Assert.True(Time.time > time);
        // After RESUME the enemy walks left again.
        Assert.True(Play.Enemy(0).transform.position.x < x);
    }

    [Fact]
    public void AnEnemyDiesAndCountsOnceHoweverItIsHit()
    {
        Play.New();
        Play.MeetEnemy();
        EnemyControl enemy = Play.Enemy(0);
        enemy.CurrentEnemyBlood = 3;
        Play.Do("press Punch 2", "wait 5");
        Assert.Equal("PlayerDie", Play.State(enemy));
        // These flags are set after death so later hits take other paths; the kill still counts
        // once for enemyTotal and 50 gold.
        enemy.isFloor = enemy.isBulletDamage = true;
        Play.Do("press Punch 2", "wait 18", "press Punch 2", "wait 18");
        Assert.Equal(1, ButtonAction.enemyTotal);
        Assert.Equal(50, ButtonAction.goldTotal);
    }

    [Fact]
    public void ARocketWithNoCircleRemovesItself()
    {
        Play.New();
        // Rocket.listCircle is empty after New, so the rocket finds nothing and destroys itself;
        // Unity's == then reports it as null.
        GameObject rocket = (GameObject)Object.Instantiate(Buttons.rocketRed, new Vector3(0, 0, 0), Quaternion.identity);
        Play.Do("wait 2");
        Assert.True(rocket == null);
    }

    [Fact]
    public void TheQuitScreenQuitsOnlyWhenQuitWasChosen()
    {
        Play.New();
        // Deleting all prefs removes ShowApp, so waiting 30 frames must not quit.
        PlayerPrefs.DeleteAll();
        Host.Load("Backscreen");
        Play.Do("wait 30");
        Assert.False(Host.quit);
        // Once ShowApp is 1, the Backscreen quits within 13 frames.
        PlayerPrefs.SetInt("ShowApp", 1);
        Play.Do("wait 13");
        Assert.True(Host.quit);
    }
}
