/*
 * Exercises the gameplay scripts against a scripted engine, with no real player or physics. Each
 * test starts from a reset engine, cleared player prefs, a freshly built Scene and the
 * GameController singleton read after that Scene exists. Input is simulated with Scene.Drag and
 * Scene.Release, contacts with SendMessage calls carrying a built Collision2D or a collider, and
 * time with Engine.Frame. The assertions read back velocities, active flags, animator bools and
 * controller counters. Tests that check what survives a restart call Engine.Reset and build a new
 * Scene mid-test, so the game field then still points at the earlier controller.
 */
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using Xunit;

public class GameplayTests
{
    /// <summary>
    /// The press point for aiming; dragging from here to pulledDown, 100 below it, is the pull that
    /// launches, while pulledUp is an upward pull that launches nothing.
    /// </summary>
    private static readonly Vector3 onTarget = new Vector3(540, 400, 0);
    private static readonly Vector3 pulledDown = new Vector3(540, 300, 0);
    private static readonly Vector3 pulledUp = new Vector3(540, 500, 0);
    private Scene scene;
    private GameController game;

    public GameplayTests()
    {
        // The reset comes first so no static state or singleton from an earlier test survives, and
        // prefs are deleted so saved values, such as the piggy bank's coins, start empty.
        Engine.Reset();
        PlayerPrefs.DeleteAll();
        scene = new Scene();
        game = MonoSingleton<GameController>.Instance;
    }

    private static Vector2 Velocity(Ball ball) => ball.GetComponent<Rigidbody2D>().velocity;

    /// <summary>
    /// The target's collision handler sees other as the object it touched, which is how a ball
    /// meets a block or wall here.
    /// </summary>
    private static void Hit(Component target, GameObject other) => target.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D { gameObject = other });

    /// <summary>
    /// A trigger from the dead-zone collider counts as a ball landing.
    /// </summary>
    private void Land(Ball ball) => ball.gameObject.SendMessage("OnTriggerEnter2D", scene.deadZone);

    private static void Launch(Vector3 from, Vector3 to)
    {
        Scene.Drag(from, to);
        Scene.Release();
    }

    // a pickup whose one child node has an animator
    private GameObject Pickup<T>(params object[] fields) where T : Component, new()
    {
        GameObject pickup = scene.Make("Pickup");
        Scene.Add<Animator>(scene.Make("Node")).transform.SetParent(pickup.transform);
        // Fields are passed as name and value pairs, for example "shotType", 4.
        Scene.Add<T>(pickup, fields);
        scene.Load();
        return pickup;
    }

    /// <summary>
    /// The first ball's collider is sent, as if that ball flew through the pickup.
    /// </summary>
    private void Touch(GameObject pickup) => pickup.SendMessage("OnTriggerEnter2D", game.Ballz[0].GetComponent<Collider2D>());

    [Fact]
    public void AimLaysTheGuidesAlongTheClampedFlippedPullAndHidesThemOnADownwardPullOrRelease()
    {
        Scene.Drag(onTarget, new Vector3(540, 200, 0));
        Assert.Equal(15, scene.GuidesShown());
        // child 0 is the arrow; the last guide reaches the pull clamped to 95
        Transform last = scene.guides.GetChild(15);
        Assert.Equal(new Vector3(0, 1.5f, 0), last.position);
        Assert.Equal(0.95f, last.localScale.x, 4);
        Assert.Equal(1, (last.rotation * Vector3.right).y, 4);

        // Pulling above the press point hides every guide, pulling back below shows all 15 again,
        // and releasing hides them.
        Input.mousePosition = pulledUp;
        Engine.Frame(0.02f);
        Engine.Frame(0.02f);
        Assert.Equal(0, scene.GuidesShown());
        Input.mousePosition = pulledDown;
        Engine.Frame(0.02f);
        Engine.Frame(0.02f);
        Assert.Equal(15, scene.GuidesShown());
        Scene.Release();
        Assert.Equal(0, scene.GuidesShown());
    }

    [Fact]
    public void LaunchSendsEveryBallATenthOfASecondApartAndTheTurnEndsWhenTheLastLands()
    {
        Ball first = game.Ballz[0];
        Ball second = Object.Instantiate(scene.ballPrefab, game.LevelStartPoint, Quaternion.identity, GameObject.FindGameObjectWithTag("BallWrapper").transform).GetComponent<Ball>();
        Launch(onTarget, pulledDown);
        Assert.Equal(new Vector2(0, 20), Velocity(first));
        Assert.Equal(Vector2.zero, Velocity(second));
        Engine.Frame(0.1f);
        Assert.Equal(new Vector2(0, 20), Velocity(second));

        // The first ball is moved away so the later check shows that the end of the turn returns
        // it to LevelStartPoint.
        first.transform.position = new Vector3(3, -11, 0);
        Land(first);
        // One ball still in flight keeps the turn open; only the second landing ends it.
        Assert.True(game.BallLaunched);
        Land(second);
        Assert.False(game.BallLaunched);
        Assert.Equal(game.LevelStartPoint, first.transform.position);
        Assert.Equal(Vector2.zero, Velocity(first));
    }

    [Fact]
    public void NothingLaunchesFromAPressOffTheTargetADownwardPullBallsInFlightOrGameOver()
    {
        Ball ball = game.Ballz[0];
        Launch(new Vector3(540, 1500, 0), new Vector3(540, 1400, 0));
        Launch(onTarget, pulledUp);
        game.IsGameOver = true;
        Launch(onTarget, pulledDown);
        game.IsGameOver = false;
        game.NumLaunchBalls = 1;
        Launch(onTarget, pulledDown);
        Assert.Equal(Vector2.zero, Velocity(ball));
        Assert.Equal(1, game.NumLaunchBalls);
    }

    [Fact]
    public void FloatingLaunchSpawnsColourShiftingBallsAtTheTouchPointUpToFifty()
    {
        GameObject tutorial = scene.Make("SwipeTutorial");
        scene.Load();
        scene.launcher.floating = true;
        // The tutorial field is private, so it is set through reflection.
        typeof(BallLauncher).GetField("swipeTutorial", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(scene.launcher, tutorial);
        Launch(onTarget, pulledDown);
        Assert.False(tutorial.activeSelf);
        Transform spawned = scene.launcher.transform.GetChild(0);
        Assert.Equal(-560 / 96f, spawned.position.y, 4);
        Assert.Equal(new Vector2(0, 15), spawned.GetComponent<Rigidbody2D>().velocity);
        Assert.NotEqual(default, spawned.GetComponent<SpriteRenderer>().color);

        // These 50 launches follow the first, 51 in all, yet only 50 spawned children remain.
        for (int i = 0; i < 50; i++)
        {
            Launch(onTarget, pulledDown);
        }
        Assert.Equal(50, scene.launcher.transform.childCount);
    }

    [Fact]
    public void BlockHitTakesAndScoresTheDamageAndABreakingHitScoresOnlyWhatWasLeft()
    {
        Block block = scene.block;
        Hit(block, game.Ballz[0].gameObject);
        Assert.True(scene.sounds[0].isPlaying);
        Assert.Equal(2, block.Health);
        Assert.Equal("2", block.transform.GetChild(0).GetComponent<TextMeshPro>().text);
        Assert.Equal(0.2f, block.GetComponent<SpriteRenderer>().color.r, 4);
        // With the default damage of one, health drops to 2 and the score rises by 1.
        Assert.Equal(1, game.BlockScore);

        block.Health = 7;
        Assert.Equal("7", block.transform.GetChild(0).GetComponent<TextMeshPro>().text);
        GameObject glow = scene.Make("Glow", "Glow");
        glow.transform.SetParent(block.transform);
        block.ShowGlow();
        Assert.True(glow.activeSelf);

        // Damage 10 against health 7 breaks the block and scores only the 7 that was left: 1 + 7 =
        // 8.
        game.currBlockHealth = 10;
        Hit(block, game.Ballz[0].gameObject);
        Assert.Equal(8, game.BlockScore);
        Assert.True(block == null);
    }

    [Fact]
    public void HypeFiresWhenEnoughBlocksBreakWithinTheWindowOfEachOther()
    {
        // Each break advances time first, then destroys a fresh block of health 1.
        void Break(float after)
        {
            Engine.Frame(after);
            Hit(scene.MakeBlock(1, Vector3.zero), game.Ballz[0].gameObject);
        }
        Break(0.1f);
        Break(1f);
        Break(0.1f);
        // Breaks at 0.1, 1.1 and 1.2 seconds give only two close together; the fourth, at 1.3,
        // makes three breaks each 0.1 apart, which fires hype.
        Assert.False(scene.hype.GetBool("hype"));
        Break(0.1f);
        Assert.True(scene.hype.GetBool("hype"));
    }

    [Fact]
    public void ClonePickupAddsOneFallingBallToThePlayersBallsAndTheDeadZoneRemovesItWithNone()
    {
        GameObject pickup = Pickup<CloneBall>();
        pickup.transform.position = new Vector3(2, 3, 0);
        Animator node = pickup.transform.GetChild(0).GetComponent<Animator>();
        // The touch plays the second sound, ends the node's animation, destroys the pickup and
        // adds a ball at its position falling at 20.
        Touch(pickup);
        Assert.True(scene.sounds[1].isPlaying);
        Assert.True(node.GetBool("end"));
        Assert.True(pickup == null);
        Ball clone = game.Ballz[1];
        Assert.Equal(new Vector3(2, 3, 0), clone.transform.position);
        Assert.Equal(new Vector2(0, -20), Velocity(clone));
        Assert.True(game.BallLaunched);
        Land(clone);
        Assert.False(game.BallLaunched);
        // The landed clone stays among the player's balls.
        Assert.Equal(2, game.Ballz.Length);

        GameObject missed = Pickup<CloneBall>();
        // A pickup reaching the dead zone is destroyed without adding a ball.
        missed.SendMessage("OnTriggerEnter2D", scene.deadZone);
        Assert.True(missed == null);
        Assert.Equal(2, game.Ballz.Length);
    }

    [Fact]
    public void MultiShotFiresTurnedBallsCountedInFlightThatVanishOnLanding()
    {
        GameObject multi = Pickup<MultiShotBall>("shotType", 4);
        multi.transform.rotation = Quaternion.AngleAxis(90, Vector3.forward);
        Touch(multi);
        Ball[] extras = game.Ballz.Skip(1).ToArray();
        Assert.Equal(4, extras.Length);
        // Four extra balls are fired and each is counted in flight.
        Assert.Equal(4, game.NumLaunchBalls);
        // left turned a quarter anticlockwise is down
        Assert.Equal(-20, Velocity(extras[0]).y, 4);
        Land(extras[0]);
        // Landing an extra removes it, 5 balls becoming 4, and lowers the in-flight count from 4
        // to 3.
        Assert.Equal(4, game.Ballz.Length);
        Assert.Equal(3, game.NumLaunchBalls);

        Touch(Pickup<MultiShotBall>("shotType", 2));
        // A second pickup adds two more, 4 + 2 = 6.
        Assert.Equal(6, game.Ballz.Length);
    }

    [Fact]
    public void ThirdFlatWallHitNudgesGravityForHalfASecondAndOtherHitsBreakTheStreak()
    {
        Ball ball = game.Ballz[0];
        Rigidbody2D body = ball.GetComponent<Rigidbody2D>();
        GameObject wall = scene.Make("Wall", "Wall");
        Hit(ball, wall);
        Hit(ball, wall);
        Hit(ball, scene.block.gameObject);
        Hit(ball, wall);
        Hit(ball, wall);
        ball.transform.position = new Vector3(0, -7, 0);
        Hit(ball, wall);
        // No hit before the move to y -7 has changed gravity from 1.
        Assert.Equal(1, body.gravityScale);
        Hit(ball, wall);
        Assert.Equal(0.01f, body.gravityScale);
        // The nudge of 0.01 still holds after 0.4 seconds and has dropped to 0 once 0.6 seconds
        // have passed.
        Engine.Frame(0.4f);
        Assert.Equal(0.01f, body.gravityScale);
        Engine.Frame(0.2f);
        Assert.Equal(0, body.gravityScale);
    }

    [Fact]
    public void SpeedUpShowsAfterTheWaitCyclesAndResetsAtTheTurnsEndUnlessSticky()
    {
        Launch(onTarget, pulledDown);
        Engine.Frame(9);
        // The button is still hidden 9 seconds after the launch and shows by 11.
        Assert.False(scene.speedUpButton.activeSelf);
        Engine.Frame(2);
        Assert.True(scene.speedUpButton.activeSelf);
        // Each press steps the scale 1, 1.5, 2.25 and back to 1, and the button sprite follows at
        // index (i + 1) % 3.
        float[] cycle = { 1.5f, 2.25f, 1, 1.5f };
        for (int i = 0; i < cycle.Length; i++)
        {
            scene.speedUp.IncreaseTimescale();
            Assert.Equal(cycle[i], Time.timeScale);
            Assert.Same(scene.speedUpSprites[(i + 1) % 3], scene.speedUpButton.GetComponent<UnityEngine.UI.Image>().sprite);
        }
        Land(game.Ballz[0]);
        // Landing the last ball ends the turn, returning the scale to 1 and hiding the button.
        Assert.Equal(1, Time.timeScale);
        Assert.False(scene.speedUpButton.activeSelf);

        scene.speedUp.StickySpeed(true);
        // Sticky speed is set before the restart, and the checks below show it outlasts
        // Engine.Reset.
        Engine.Reset();
        scene = new Scene();
        Launch(onTarget, pulledDown);
        Engine.Frame(11);
        scene.speedUp.IncreaseTimescale();
        // The singleton is read afresh because the game field still holds the controller from
        // before the reset.
        Land(MonoSingleton<GameController>.Instance.Ballz[0]);
        Assert.Equal(1.5f, Time.timeScale);
        Assert.True(scene.speedUpButton.activeSelf);
        // a new game waits again from its first launch
        scene.speedUp.NewGameReset();
        Assert.Equal(1, Time.timeScale);
        Assert.False(scene.speedUpButton.activeSelf);
        Launch(onTarget, pulledDown);
        // One second after the new game's first launch is well short of the wait, so the button
        // stays hidden.
        Engine.Frame(1);
        Assert.False(scene.speedUpButton.activeSelf);
    }

    [Fact]
    public void PiggyBankSavesEveryChangeAndTheNextBankShowsTheSavedCoins()
    {
        Engine.Frame(0.02f);
        scene.piggyBank.Deposit();
        scene.piggyBank.Deposit();
        scene.piggyBank.Deposit();
        // Three deposits less two leave 1.
        scene.piggyBank.Withdraw(2);
        Assert.Equal("1", scene.bankText.text);
        Assert.True(scene.piggyBank.GetComponent<Animator>().GetBool("deposit"));

        Engine.Reset();
        scene = new Scene();
        Engine.Frame(0.02f);
        // A bank built after the restart shows the 1 coin saved before it.
        Assert.Equal("1", scene.bankText.text);
    }

    [Fact]
    public void LevelTextResetClearsThePulse()
    {
        GameObject levelText = scene.Make("LevelText");
        Animator animator = Scene.Add<Animator>(levelText);
        animator.SetBool("pulse", true);
        Scene.Add<LevelTextAnim>(levelText).ResetLevelTextAnim();
        Assert.False(animator.GetBool("pulse"));
    }

    [Fact]
    public void IsDestroyedHoldsOnlyForADestroyedObject()
    {
        GameObject block = scene.block.gameObject;
        Assert.False(block.IsDestroyed());
        // A null reference does not count as destroyed.
        Assert.False(((GameObject)null).IsDestroyed());
        Object.Destroy(block);
        Assert.True(block.IsDestroyed());
    }
}
