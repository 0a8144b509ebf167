/*
 * Gives each test a fresh, repeatable start of the "AngerStick" example and small readers for its
 * state. New resets every static the app carries between runs, then calls Program.Start. Do feeds
 * command lines to Program.Run and fails the test on any non-empty reply. The getters look
 * objects, animator states and played sounds up by name on every call.
 */
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Starts the example's "AngerStick" as a fresh launch would (statics as the app starts them) and
// drives it with the example's commands.
static class Play
{
    public static void New()
    {
        // Statics outlive a scene, so each is set back to its launch value before Program.Start
        // reads it.
        PlayerAction.isDestroy = PlayerAction.isLeft = PlayerAction.isRight = PlayerAction.isPunch = PlayerAction.isKick = false;
        PlayerAction.isJumb = PlayerAction.isHoldPunch = PlayerAction.isHoldKick = PlayerAction.isHoldLeft = PlayerAction.isHoldRight = false;
        PlayerAction.isPower = PlayerAction.isThunder = PlayerAction.isFireKick = PlayerAction.showLine = false;
        PlayerAction.isRollKick = PlayerAction.isFlyKick = PlayerAction.isFlyHit = false;
        LineScript.distance = 15;
        Fade.backgroundColor = 0;
        Rocket.listCircle.Clear();
        Time.timeScale = 1;
        Host.quit = false;
        Host.url = null;
        Host.keys.Clear();
        Host.sounds.Clear();
        // A fixed seed gives every test the same random draws.
        Random.seed = 1;
        Program.Start();
    }

    public static void Do(params string[] lines)
    {
        // Program.Run returns an empty string on success, so any other reply stops the test at
        // that line.
        foreach (string line in lines)
            Assert.Equal("", Program.Run(line));
    }

    public static GameObject Player
    {
        get { return GameObject.Find("Player"); }
    }

    public static PlayerAction Action
    {
        get { return Player.GetComponent<PlayerAction>(); }
    }

    public static EnemyControl Enemy(int i)
    {
        return GameObject.Find("Enemy" + i).GetComponent<EnemyControl>();
    }

    public static string State(Component c)
    {
        return c.GetComponent<Animator>().stateName;
    }

    public static int Count(string name)
    {
        return Host.objects.FindAll(g => g.name == name).Count;
    }

    public static bool Heard(string clip)
    {
        // True when the clip was played at least once, counting every entry in Host.sounds.
        return Times(clip) > 0;
    }

    public static int Times(string clip)
    {
        return Host.sounds.FindAll(c => c.name == clip).Count;
    }

    // Runs right to the first enemy and lets it come into reach.
    public static void MeetEnemy()
    {
        Do("press Right 30", "wait 50");
    }
}
