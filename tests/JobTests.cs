/*
 * Drives the game through Play one job at a time: Play.New builds a fresh scene, Play.Do feeds the
 * host commands such as key, press, click, gui and wait, and the assertions read static game
 * state, component fields, Host.screen, Host.url and the sounds heard. Every test calls Play.New
 * before its commands. State that lives in statics, such as ButtonAction's totals, the weapon
 * energies, Host.keys and Time.timeScale, carries from test to test unless New or the test resets
 * it. Timings rest on the host's 1/60 s frame.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// One test a job, through the example's scenes and commands.
public class JobTests
{
    [Fact]
    public void StartResetsListsAndShowsFullBars()
    {
        // Nonzero totals are set before New, so the assertion below shows that New brought the
        // gold and kill counts back.
        ButtonAction.goldTotal = 99;
        ButtonAction.enemyTotal = 7;
        Play.New();
        Assert.Equal(new[] { 0, 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 13, 14 }, ButtonAction.listWeapon);
        // Each entry is the starting energy of the weapon at that index. The tests below watch
        // index 1 (25), 7 (5), 12 (1), 13 (10) and 14 (2) go down as those weapons are used.
        Assert.Equal(new[] { 0, 25, 25, 25, 25, 25, 25, 5, 4, 3, 2, 1, 1, 10, 2 }, ButtonAction.listWeaponEnergy);
        Assert.Equal(0, ButtonAction.weaponIndex);
        Assert.Equal(0, ButtonAction.goldTotal + ButtonAction.enemyTotal);
        Assert.Equal(1000, Play.Action.CurrenBlood);
        Assert.Equal(100, Play.Action.CurrenManaPower);
        Assert.Equal("0 $", Play.Action.goldCount.text);
        Assert.Equal("", Play.Action.energyPercent.text);
        Image mana = Play.Action.manaPower.GetComponent<Image>();
        bool orange = false, green = false;
        // The mana bar is sampled over 30 frames because both colours must show at some point.
        // Color32(253,167,2,255) turns into a Color with each byte divided by 255.
        for (int i = 0; i < 30; i++)
        {
            Play.Do("wait 1");
            orange |= mana.color.Equals((Color)new Color32(253, 167, 2, 255));
            green |= mana.color.Equals(Color.green);
        }
        Assert.True(orange && green);
        SpriteRenderer fade = GameObject.Find("fadeOut").GetComponent<SpriteRenderer>();
        Assert.Equal(0f, fade.color.r + fade.color.g + fade.color.b);
        // The fade starts black and about half transparent.
        Assert.InRange(fade.color.a, 0.4f, 0.6f);
    }

    [Fact]
    public void MovingRunsFacesAndTheCameraFollowsExceptAtTheLeftEdgeWall()
    {
        Play.New();
        Transform camera = Camera.main.transform;
        Play.Do("key A 50");
        // Walking left flips the player's x scale negative.
        Assert.True(Play.Player.transform.localScale.x < 0);
        Assert.Equal(-15, LineScript.distance);
        Assert.True(SmoothFollow.isBounded);
        float x = camera.position.x;
        Play.Do("key A 120");
        float wall = Play.Player.transform.position.x;
        Play.Do("key A 60");
        // Past the wall neither the player nor the camera moves, and the camera stays 6 to 8 units
        // to the right of the wall.
        Assert.Equal(x, camera.position.x);
        Assert.Equal(wall, Play.Player.transform.position.x);
        Assert.InRange(x - wall, 6, 8);
        // Moving right again frees the camera, and distance goes from -15 to 15 with the new
        // facing.
        Play.Do("press Right 60", "key D 60");
        Assert.Equal("Run", Play.State(Play.Action));
        Assert.Equal(15, LineScript.distance);
        Assert.False(SmoothFollow.isBounded);
        Assert.True(camera.position.x > x + 1);
    }

    [Fact]
    public void FistComboHitsStomachHeadThenFloors()
    {
        Play.New();
        Play.MeetEnemy();
        EnemyControl enemy = Play.Enemy(0);
        // After the first press the enemy is at 97. The next four presses take 5 each and the
        // sixth takes 35, which floors it at 42.
        int[] blood = { 97, 92, 87, 82, 77, 42 };
        for (int i = 0; i < 6; i++)
        {
            Play.Do("press Punch 2", "wait 18");
            Assert.Equal(blood[i], enemy.CurrentEnemyBlood);
        }
        Assert.True(Play.Heard("hitFinish"));
        Assert.Equal("Floor", Play.State(enemy));
        // A J press on the floored enemy takes 3 more, from 42 to 39.
        Play.Do("wait 60", "key J 2", "wait 10");
        Assert.Equal(39, enemy.CurrentEnemyBlood);
    }

    [Fact]
    public void KickComboHitsAndItsLastKickLeaps()
    {
        Play.New();
        Play.MeetEnemy();
        for (int i = 1; i <= 5; i++)
        {
            Play.Do("press Kick 2", "wait 18");
            // The first five kicks keep the player on the ground, and together they leave the
            // enemy at 79.
            Assert.Equal(0, Play.Player.transform.position.y);
        }
        Assert.Equal(79, Play.Enemy(0).CurrentEnemyBlood);
        Play.Do("press Kick 2", "wait 10");
        Assert.Equal("kick6", Play.State(Play.Action));
        Assert.True(Play.Player.transform.position.y > 0.5f);
        // After the leap, the combo starts over at kick1.
        Play.Do("wait 10", "key K 2", "wait 2");
        Assert.Equal("kick1", Play.State(Play.Action));
    }

    [Fact]
    public void JumpRollKickNeedsAMoveOrL()
    {
        Play.New();
        // Jump with no move and no L held leaves the player idle.
        Play.Do("press Jump 2");
        Assert.Equal("Idle", Play.State(Play.Action));
        Play.Do("press Right 5", "press Jump 2", "wait 5");
        Assert.Equal("rolekick", Play.State(Play.Action));
        Assert.True(Play.Player.transform.position.y > 0.5f);
        Play.Do("wait 60");
        // Holding L works in place of the move. The key is cleared at once because Host.keys is
        // static and would leak into later frames and tests.
        Host.keys.Add(KeyCode.L);
        Play.Do("press Jump 2");
        Host.keys.Clear();
        Assert.Equal("rolekick", Play.State(Play.Action));
    }

    [Fact]
    public void SecondFingerFliesAKickOrAHit()
    {
        Play.New();
        Play.Do("press Right 45 Kick");
        Assert.Equal("kickfly", Play.State(Play.Action));
        Play.Do("wait 60", "press Right 45 Punch");
        Assert.Equal("hitfly", Play.State(Play.Action));
        // A finger moving and a second one over the UI with nothing selected don't stop the moves.
        Host.touches.Add(new Touch { fingerId = 0, phase = TouchPhase.Moved });
        Host.touches.Add(new Touch { fingerId = 1, phase = TouchPhase.Stationary });
        Play.Do("key D 50");
        float x = Play.Player.transform.position.x;
        Play.Do("key D 10");
        Assert.True(Play.Player.transform.position.x > x);
    }

    [Fact]
    public void ChangeWeaponShowsItsSpriteAndWrapsToTheSword()
    {
        Play.New();
        Image weapon = GameObject.Find("WeaponImage").GetComponent<Image>();
        Play.Do("click ChangeWeapon");
        Assert.Equal("weapon1", weapon.sprite.name);
        Assert.Equal("weapon1", GameObject.Find("sword").GetComponent<SpriteRenderer>().sprite.name);
        Assert.Equal("25 %", Play.Action.energyPercent.text);
        // With 15 weapons, fifteen clicks in all bring the index back to 0.
        for (int i = 0; i < 14; i++)
            Play.Do("click ChangeWeapon");
        Assert.Equal(0, ButtonAction.weaponIndex);
        Assert.Equal("weapon0", weapon.sprite.name);
    }

    [Fact]
    public void MeleeWeaponHurtsAnEnemyAndWears()
    {
        Play.New();
        Play.Do("click ChangeWeapon");
        Play.MeetEnemy();
        Play.Do("press Punch 2", "wait 10");
        Assert.Equal("sword1", Play.State(Play.Action));
        // One sword hit takes 30 blood and sets off the enemy's head reaction, and the weapon's
        // energy drops from 25 to 24.
        Assert.Equal(70, Play.Enemy(0).CurrentEnemyBlood);
        Assert.Equal("Head", Play.State(Play.Enemy(0)));
        Assert.Equal(24, ButtonAction.listWeaponEnergy[1]);
    }

    [Fact]
    public void PistolBulletFliesHurtsAndEndsAtTheCameraEdge()
    {
        Play.New();
        for (int i = 0; i < 7; i++)
            Play.Do("click ChangeWeapon");
        Play.Do("wait 60", "press Punch 1");
        // One shot takes the pistol from 5 to 4.
        Assert.Equal(4, ButtonAction.listWeaponEnergy[7]);
        GameObject bullet = GameObject.Find("BulletSmall(Clone)");
        Play.Do("wait 10");
        Assert.True(bullet.transform.position.x > 3);
        Play.Do("wait 20");
        // The reference itself is not null. The Unity-style == treats a destroyed object as null,
        // so Assert.Null would fail here.
        Assert.True(bullet == null);
        Assert.Equal(90, Play.Enemy(0).CurrentEnemyBlood);
    }

    [Fact]
    public void RifleFiresWhileHeld()
    {
        Play.New();
        for (int i = 0; i < 13; i++)
            Play.Do("click ChangeWeapon");
        Play.Do("press Punch 30");
        // Holding fire for the whole press takes the rifle from 10 to 6.
        Assert.Equal(6, ButtonAction.listWeaponEnergy[13]);
        Assert.True(Play.Count("BulletAK(Clone)") >= 10);
        Assert.True(Play.Enemy(0).CurrentEnemyBlood < 100);
    }

    [Fact]
    public void BombFliesInAnArcAndFloorsEnemiesWhereItExplodes()
    {
        Play.New();
        for (int i = 0; i < 12; i++)
            Play.Do("click ChangeWeapon");
        Play.Do("press Punch 1");
        Assert.Equal(0, ButtonAction.listWeaponEnergy[12]);
        GameObject bomb = GameObject.Find("BulletSmall(Clone)");
        float top = 0;
        // The loop stops once the bomb reaches its explore state, or after 100 frames. top keeps
        // the highest y seen, which proves the arc.
        for (int i = 0; i < 100 && !Play.State(bomb.transform).Equals("explore"); i++)
        {
            Play.Do("wait 1");
            top = Math.Max(top, bomb.transform.position.y);
        }
        Assert.True(top > 3);
        Assert.InRange(bomb.transform.position.x, 10, 20);
        Play.Do("wait 2");
        // The explosion floors Enemy(1) and takes 10 of its blood.
        Assert.Equal("Floor", Play.State(Play.Enemy(1)));
        Assert.Equal(90, Play.Enemy(1).CurrentEnemyBlood);
    }

    [Fact]
    public void RocketsMarkEveryEnemyAndFlyToThem()
    {
        Play.New();
        for (int i = 0; i < 14; i++)
            Play.Do("click ChangeWeapon");
        Play.Do("press Punch 1");
        Assert.Equal(1, ButtonAction.listWeaponEnergy[14]);
        Assert.NotNull(GameObject.Find("Circle39"));
        // There are as many rockets as markers, Circle0 to Circle39, 40 in all.
        Assert.Equal(40, Play.Count("rocketRed(Clone)") + Play.Count("rocketBlue(Clone)"));
        Play.Do("wait 60");
        // Find skips destroyed objects, so this is a true null. Circle0 is gone after 60 frames
        // while Circle39 remains.
        Assert.Null(GameObject.Find("Circle0"));
        Assert.Equal(90, Play.Enemy(0).CurrentEnemyBlood);
        Assert.NotNull(GameObject.Find("Circle39"));
    }

    [Fact]
    public void EmptyGunBuysAmmoWithGold()
    {
        Play.New();
        for (int i = 0; i < 7; i++)
            Play.Do("click ChangeWeapon");
        for (int i = 0; i < 5; i++)
            Play.Do("press Punch 1", "wait 20");
        Assert.Equal(0, ButtonAction.listWeaponEnergy[7]);
        // With 95 gold the refill costs 90, leaving 5, and after this press the clip holds 3.
        ButtonAction.goldTotal = 95;
        Play.Do("press Punch 1");
        Assert.Equal(3, ButtonAction.listWeaponEnergy[7]);
        Assert.Equal(5, ButtonAction.goldTotal);
        Assert.True(Play.Heard("loadBullet"));
    }

    [Fact]
    public void PowerBeamEmptiesManaAndHurtsEnemiesInFront()
    {
        Play.New();
        Play.Do("press Right 25", "wait 5", "key I 1");
        Assert.Equal("power", Play.State(Play.Action));
        // Casting takes mana from its full 100 to 0 at once.
        Assert.Equal(0, Play.Action.CurrenManaPower);
        bool beam = false;
        for (int i = 0; i < 60; i++)
        {
            Play.Do("wait 1");
            // showLine is sampled every frame because the beam shows for only part of the cast.
            beam |= PlayerAction.showLine;
        }
        Assert.True(beam);
        Assert.True(Play.Enemy(0).CurrentEnemyBlood <= 90);
        // Each of these sounds plays once for the whole cast.
        Assert.Equal(1, Play.Times("powerSound"));
        Assert.Equal(1, Play.Times("laser"));
    }

    [Fact]
    public void ThunderCastsBoltsThatHurtEnemies()
    {
        Play.New();
        Play.Do("key U 1");
        Assert.Equal("thunder", Play.State(Play.Action));
        Assert.True(Play.Heard("thunderSound1"));
        Play.Do("wait 2");
        Assert.Equal(2, Play.Count("thunderRed(Clone)"));
        Play.Do("wait 60");
        Assert.Equal(90, Play.Enemy(0).CurrentEnemyBlood);
        Assert.Equal(1, Play.Times("thunderSound2"));
        Play.Do("wait 150");
        // Two bolts appear, and 150 frames later none is left.
        Assert.Equal(0, Play.Count("thunderRed(Clone)"));
    }

    [Fact]
    public void FireKickSendsFireThatBurnsOut()
    {
        Play.New();
        Play.Do("press Right 25", "wait 5", "key F 1", "wait 10");
        Assert.Equal("FireKick", Play.State(Play.Action));
        // Twelve fire clones are sent. The first one found is tracked to show it moves more than 3
        // units right in 30 frames, and after 200 more frames all have burnt out.
        Assert.Equal(12, Play.Count("fire(Clone)"));
        GameObject fire = GameObject.Find("fire(Clone)");
        float x = fire.transform.position.x;
        Play.Do("wait 30");
        Assert.True(fire.transform.position.x > x + 3);
        Assert.True(Play.Enemy(0).CurrentEnemyBlood < 100);
        Play.Do("wait 200");
        Assert.Equal(0, Play.Count("fire(Clone)"));
    }

    [Fact]
    public void EnemyRunsStrikesReelsAndDies()
    {
        Play.New();
        EnemyControl enemy = Play.Enemy(0);
        Play.Do("press Right 20", "wait 10");
        Assert.Equal("Run", Play.State(enemy));
        Play.Do("wait 250");
        Assert.True(Play.Action.CurrenBlood < 1000);
        // Up to 40 combos are pressed, stopping as soon as the enemy's blood reaches 0.
        for (int i = 0; i < 40 && enemy.CurrentEnemyBlood > 0; i++)
            Play.Do("press Punch 2", "wait 18");
        Play.Do("wait 2");
        Assert.Equal("PlayerDie", Play.State(enemy));
        Assert.Equal(1, ButtonAction.enemyTotal);
        // Starting from zero counts, one kill gives 1 kill and 50 gold.
        Assert.Equal(50, ButtonAction.goldTotal);
        Play.Do("wait 60");
        // This is the same destroyed-equals-null check as for the bullet.
        Assert.True(enemy == null);
    }

    [Fact]
    public void PlayerHurtToDeathGetsTheGameOverScreen()
    {
        Play.New();
        // A hit plays its reaction once while its flag stays set (Head 0.4 s, flag 1.05 s).
        Play.Action.isHead = true;
        int head = 0;
        for (int i = 0; i < 70; i++)
        {
            Play.Do("wait 1");
            head += Play.State(Play.Action) == "Head" ? 1 : 0;
        }
        // At 60 frames a second, 0.4 s is 24 frames, hence the range 20 to 26. The flag's 1.05 s
        // is 63 frames, inside the 70 waited, so the flag is clear by the end.
        Assert.InRange(head, 20, 26);
        Assert.False(Play.Action.isHead);
        Play.MeetEnemy();
        Play.Action.CurrenBlood = 20;
        Play.Do("wait 240");
        Assert.True(PlayerAction.isDestroy);
        Assert.Equal(1, Play.Times("playerDie"));
        // Time is frozen. The host then skips FixedUpdate and physics but still runs Update and
        // OnGUI, so the GUI buttons below still answer.
        Assert.Equal(0, Time.timeScale);
        Assert.Contains("label X   0", Host.screen);
        Assert.Contains("texture gameOver", Host.screen);
        Assert.Contains(Host.screen, line => line.Contains("SCORE  :  0"));
        // The gui command picks an OnGUI button by its text.
        Play.Do("gui RATE US");
        Assert.Contains("play.google.com", Host.url);
        Play.Do("gui TRY AGAIN", "wait 1");
        Assert.False(PlayerAction.isDestroy);
        Assert.Equal(1000, Play.Action.CurrenBlood);
    }

    [Fact]
    public void PauseMenuResumesOrRestartsInTheChosenColour()
    {
        Play.New();
        Play.Do("click Restart", "wait 1");
        // The pause menu makes up the whole screen, in this order.
        Assert.Equal(new[] { "button QUIT", "button RESTART", "button RESUME" }, Host.screen);
        Play.Do("gui RESUME", "wait 1");
        Assert.Equal(1, Time.timeScale);
        Assert.Empty(Host.screen);
        Play.Do("click Restart", "wait 1", "gui RESTART", "wait 1");
        // Restart picks a colour from 1 to 3, used below as an index into red, green and blue.
        Assert.NotEqual(0, Fade.backgroundColor);
        Color[] colours = { Color.red, Color.green, Color.blue };
        Color shown = GameObject.Find("fadeOut").GetComponent<SpriteRenderer>().color;
        // Only the hue is compared, so alpha is set to 1 because the fade changes it.
        shown.a = 1;
        Assert.Equal(colours[Fade.backgroundColor - 1], shown);
        Play.Do("press Right 10", "click Retart");
        // After moving right, the Retart button puts the player back at x 0.
        Assert.Equal(0, Play.Player.transform.position.x);
    }

    [Fact]
    public void QuitShowsTheAdAndEndsTheProgram()
    {
        Play.New();
        StringWriter output = new StringWriter();
        // Console output is captured so the ad message can be found in it.
        Console.SetOut(output);
        Play.Do("click Restart", "wait 1", "gui QUIT");
        Assert.Equal("Backscreen", Host.scene);
        Play.Do("wait 5");
        // The quit comes only later: it has not happened after 5 frames but has after 25.
        Assert.False(Host.quit);
        Play.Do("wait 20");
        Assert.True(Host.quit);
        Assert.Contains("ad shown", output.ToString());
    }

    [Fact]
    public void MusicChangesAt38Kills()
    {
        Play.New();
        ButtonAction.enemyTotal = 37;
        // The kill count is one short of 38, and 3 blood is what the first combo blow takes, so
        // one punch makes the 38th kill.
        Play.Enemy(0).CurrentEnemyBlood = 3;
        Play.MeetEnemy();
        Play.Do("press Punch 2", "wait 5");
        AudioSource music = GameObject.Find("ButtonAction").GetComponent<AudioSource>();
        Assert.Equal(38, ButtonAction.enemyTotal);
        Assert.Equal("backgroundMusic2", music.clip.name);
        // The new track plays on a loop.
        Assert.True(music.isPlaying && music.loop);
    }
}
