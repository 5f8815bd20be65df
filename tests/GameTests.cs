/*
 * Checks the game's scripts against the stub engine by building small scenes by hand and stepping
 * frames with Engine.Step. The constructor gives each test a fresh world: it drops every object,
 * deletes the PlayerPrefs.txt save, releases all keys and captures console output. Helpers wire up
 * a component with the fields the scripts read, Aim places the mouse by world point, and Loads
 * reports which scene a frame switched to. Tests run one at a time because the engine, input and
 * save file are shared static state.
 */
using System;
using System.IO;
using Spine;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    /// <summary>
    /// Collects everything written to the console, so the voice tests can compare the printed lines
    /// as a whole.
    /// </summary>
    StringWriter output = new StringWriter();

    public GameTests()
    {
        Engine.Clear();
        // File.Delete does nothing when the file is missing, so every test starts with no save at
        // all.
        File.Delete("PlayerPrefs.txt");
        Input.keysHeld.Clear();
        Console.SetOut(output);
    }

    static T Add<T>(string name = "object") where T : Component, new() => new GameObject(name).AddComponent<T>();

    static void Run(int frames)
    {
        for (int i = 0; i < frames; i++)
        {
            Engine.Step();
        }
    }

    // Puts the mouse over a world point, for a camera at the origin.
    static void Aim(float x, float y) => Input.mousePosition = new Vector3(400 + 60 * x, 300 + 60 * y, 0);

    static int Loads(int scene)
    {
        int loaded = -1;
        Engine.scenes[scene] = () => loaded = scene;
        Engine.Step();
        return loaded;
    }

    /// <summary>
    /// Only references: the four transforms are bare objects at the origin, both panels start
    /// hidden and the settings image has no sprite yet.
    /// </summary>
    static GameManager Manager()
    {
        GameManager game = Add<GameManager>("manager");
        game.body = new GameObject("body").transform;
        game.player = new GameObject("player").transform;
        game.hammer = new GameObject("hammer").transform;
        game.camera1 = new GameObject("camera").transform;
        game.meuaPanel = new GameObject("menu panel");
        game.meuaPanel.SetActive(false);
        game.FinishPanel = new GameObject("finish panel");
        game.FinishPanel.SetActive(false);
        game.buttonSetting = Add<Image>("settings button");
        game.buttonOff = new Sprite { name = "off" };
        game.buttonOn = new Sprite { name = "on" };
        return game;
    }

    /// <summary>
    /// Body at the origin with the player, then the skeleton, hanging under it. The camera also
    /// sits at the origin, so Aim's points are world points, and both hammer filters accept only
    /// layer 8.
    /// </summary>
    static PlayerController Player()
    {
        Rigidbody2D body = Add<Rigidbody2D>("body");
        PlayerController player = Add<PlayerController>("player");
        player.transform.parent = body.transform;
        player.fire = true;
        player.main = Add<Camera>("camera");
        SkeletonMode mode = player.mode = Add<SkeletonMode>("skeleton");
        mode.transform.parent = player.transform;
        mode.gameObject.AddComponent<SkeletonAnimation>();
        mode.hander = Add<Hander>("hander");
        mode.hander.sRender = mode.hander.gameObject.AddComponent<SpriteRenderer>();
        HammerMovement hammer = player.hammer = Add<HammerMovement>("hammer");
        hammer.body = body;
        hammer.target = hammer.gameObject.AddComponent<Rigidbody2D>();
        hammer.gameObject.AddComponent<Collider2D>().size = new Vector2(0.2f, 0.2f);
        hammer.maxLenth = 3;
        hammer.tatgetMaxSpeed = 10;
        hammer.bodyMaxSppeed = 10;
        hammer.mouseSlow = 5;
        hammer.filter2D = hammer.filter2DAll = new ContactFilter2D { useLayerMask = true, layerMask = 1 << 8 };
        return player;
    }

    [Fact]
    public void MenuContinuesASaveStartsANewGameAndQuits()
    {
        GameManager.SaveLog(1, 2);
        MeuaManager menu = Add<MeuaManager>("menu");
        menu.contiue = Add<Button>("continue");
        Engine.Step();
        Assert.True(menu.contiue.interactable);
        menu.GameContinue();
        // Loads(1) returning 1 shows that GameContinue asked for scene 1; GameNew asks for the
        // same scene but also resets the save flag to 0.
        Assert.Equal(1, Loads(1));
        menu.GameNew();
        Assert.Equal(1, Loads(1));
        Assert.Equal(0, GameManager.GetSaveLog());
        bool quit = false;
        Application.quitting += () => quit = true;
        menu.QuitGame();
        Assert.True(quit);
    }

    /// <summary>
    /// Case (-1, -1): no prefs file at all, Continue is grey and pressing it requests no scene.
    /// Case (0, 1): the log was cleared, Continue is still grey, yet pressing it requests scene 1.
    /// </summary>
    [Theory]
    [InlineData(-1, -1)]
    [InlineData(0, 1)]
    public void WithoutASaveContinueIsGreyAndNothingIsRestored(int flag, int scene)
    {
        if (flag == 0)
        {
            GameManager.ClearLog();
        }
        MeuaManager menu = Add<MeuaManager>("menu");
        menu.contiue = Add<Button>("continue");
        GameManager game = Manager();
        game.body.position = new Vector3(5, 5, 0);
        Engine.Step();
        Assert.False(menu.contiue.interactable);
        Assert.Equal(new Vector3(5, 5, 0), game.body.position);
        menu.GameContinue();
        Assert.Equal(scene, Loads(1));
    }

    [Fact]
    public void SavedPositionIsRestoredWithTheCameraBelow()
    {
        GameManager game = Manager();
        game.player.position = new Vector3(3, 4, 0);
        game.SavePosition();
        // Clear drops the objects but not PlayerPrefs.txt, so the new manager's Start reads the
        // save as it would after a reload.
        Engine.Clear();
        game = Manager();
        Engine.Step();
        Assert.All(new[] { game.body, game.player, game.hammer }, t => Assert.Equal(new Vector3(3, 4, 0), t.position));
        // The camera takes the saved x but sits 19 below the saved y: 4 - 19 = -15.
        Assert.Equal(new Vector3(3, -15, 0), game.camera1.position);
    }

    [Fact]
    public void SettingsButtonTogglesThePanelAndLeaveGoesToTheMenu()
    {
        GameManager game = Manager();
        game.Button_Seting();
        Assert.True(game.meuaPanel.activeSelf);
        Assert.Same(game.buttonOff, game.buttonSetting.sprite);
        game.Button_Seting();
        Assert.False(game.meuaPanel.activeSelf);
        Assert.Same(game.buttonOn, game.buttonSetting.sprite);
        game.GameLeave();
        Assert.Equal(0, Loads(0));
    }

    [Fact]
    public void OnlyThePlayerEnteringTheFinishEndsTheGame()
    {
        GameManager game = Manager();
        GameManager.SaveLog(1, 2);
        game.meuaPanel.SetActive(true);
        Add<GameFinish>("finish").gameObject.AddComponent<Collider2D>().isTrigger = true;
        // An untagged collider at the origin overlaps the 1 by 1 finish box on the first Step, yet
        // must not finish the game.
        Add<Collider2D>("rock");
        Collider2D body = Add<Collider2D>("body");
        body.tag = "Player";
        // At x = 5 the gap of 5 is not under (1 + 1) / 2 = 1, so the body stays outside.
        body.transform.position = new Vector3(5, 0, 0);
        Engine.Step();
        Assert.False(game.finish);
        // At x = 0.5 the gap is under 1, so the next Step sends OnTriggerEnter2D: save flag back
        // to 0, menu panel hidden, finish panel shown.
        body.transform.position = new Vector3(0.5f, 0, 0);
        Engine.Step();
        Assert.Equal(0, GameManager.GetSaveLog());
        Assert.False(game.meuaPanel.activeSelf);
        Assert.True(game.FinishPanel.activeSelf);
    }

    [Fact]
    public void AfterTheFinishNothingIsSavedClearedOrOpened()
    {
        GameManager game = Manager();
        game.GameFinish();
        // A save written after the finish survives a second GameFinish, and SavePosition leaves X
        // at 1 rather than the player's 7.
        GameManager.SaveLog(1, 2);
        game.GameFinish();
        Assert.Equal(1, GameManager.GetSaveLog());
        game.player.position = new Vector3(7, 7, 0);
        game.SavePosition();
        Assert.Equal(1, PlayerPrefs.GetFloat("X"));
        game.Button_Seting();
        Assert.False(game.meuaPanel.activeSelf);
    }

    [Fact]
    public void PlantedHammerHaulsTheBodyAwayFromTheMouse()
    {
        PlayerController player = Player();
        GameObject ground = new GameObject("ground") { layer = 8 };
        // The ground box spans y -4 to -2, so the hammer at y = -2.5 starts inside it, on layer 8,
        // which the filters accept.
        ground.AddComponent<Collider2D>().size = new Vector2(20, 2);
        ground.transform.position = new Vector3(0, -3, 0);
        player.hammer.transform.position = new Vector3(0, -2.5f, 0);
        // With the mouse below, inside the ground, the body must rise away from it and its drag
        // pass 0.8.
        Aim(0, -4);
        Engine.Step();
        Assert.False(player.hammer.activehammer);
        Run(100);
        Assert.Equal(new Vector2(0, -4), player.hammer.inputPos);
        Assert.True(player.hammer.body.position.y > 0.1f);
        Assert.True(player.hammer.body.drag > 0.8f);
    }

    [Fact]
    public void HammerKeepsWithinReachAndSpeed()
    {
        PlayerController player = Player();
        Aim(6, 0);
        Run(3);
        // 0.2 is the distance the 10-per-second cap allows in one 0.02 s frame.
        Assert.Equal(0.2f, player.hammer.target.position.x, 4);
        Run(100);
        // The mouse stays at x = 6, but the hammer ends within reach 3 of the body at the origin.
        Assert.InRange(player.hammer.target.position.x, 2.8f, 3);
    }

    [Fact]
    public void AfterTheIntroTheHanderAndTargetBoneFollowTheAim()
    {
        PlayerController player = Player();
        Skeleton skeleton = player.mode.GetComponent<SkeletonAnimation>().skeleton;
        Aim(2, 1);
        Engine.Step();
        // The stub completes the non-looping intro on its first update, so one Step is enough to
        // make the skeleton ready.
        Assert.True(player.mode.ready);
        Assert.Equal(0, skeleton.FindSlot("道具").A);
        Assert.True(player.mode.hander.gameObject.activeSelf);
        Run(10);
        Vector2 hammer = player.hammer.target.position;
        Assert.Equal("animation", player.mode.GetComponent<SkeletonAnimation>().AnimationState.GetCurrent(0).ToString());
        // The body sits at the origin, so the hammer's world point is its offset, against which
        // the bone, the hander's length (twice the distance) and its turn are checked.
        Assert.Equal(hammer.y, skeleton.FindBone("target6").Y);
        Assert.Equal(hammer.magnitude * 2, player.mode.hander.sRender.size.x, 4);
        Assert.Equal(hammer.normalized.y, (player.mode.hander.transform.rotation * new Vector3(1, 0, 0)).y, 4);
    }

    [Fact]
    public void FacingFlipsOnlyPastTheDeadZone()
    {
        SkeletonMode mode = Player().mode;
        Spine.AnimationState state = mode.GetComponent<SkeletonAnimation>().AnimationState;
        Engine.Step();
        Assert.Equal("animation2", state.GetCurrent(0).ToString());
        // x = 0.05 and -0.05 leave the animation alone while 0.2 and -0.2 switch it, so the dead
        // zone's edge lies between 0.05 and 0.2 on each side.
        foreach ((float x, string animation) in new[] { (0.05f, "animation2"), (0.2f, "animation"), (-0.05f, "animation"), (-0.2f, "animation2") })
        {
            mode.inputPos = new Vector2(x, 0);
            mode.Setbone();
            Assert.Equal(animation, state.GetCurrent(0).ToString());
        }
    }

    static CameraFollow Camera(Vector3 player)
    {
        CameraFollow follow = Add<CameraFollow>("camera");
        follow.target = new GameObject("player").transform;
        follow.target.position = player;
        follow.bg = new GameObject("background").transform;
        follow.bg.parent = follow.transform;
        follow.maxSpeed = 10;
        follow.maxLenth = 2;
        follow.leftBorder = -1;
        follow.rightBorder = 1;
        follow.speedVertical = 0.5f;
        follow.speedHorizontal = 0.1f;
        return follow;
    }

    [Fact]
    public void CameraHoldsStillOnAStillPlayerAndMovesTheBackground()
    {
        CameraFollow follow = Camera(new Vector3(1, 2, 0));
        Run(2);
        Assert.Equal(new Vector3(1, 2, -10), follow.transform.position);
        Engine.Step();
        Assert.Equal(new Vector3(1, 2, -10), follow.transform.position);
        // The offsets equal -(1 × 0.1) and -(2 × 0.5): the player's x and y times speedHorizontal
        // and speedVertical.
        Assert.Equal(-0.1f, follow.bg.localPosition.x, 4);
        Assert.Equal(-1f, follow.bg.localPosition.y, 4);
    }

    [Theory]
    [InlineData(10, -1)]
    [InlineData(-10, 1)]
    public void BackgroundIsClampedBetweenTheBorders(float x, float clamped)
    {
        // Player x = 10 gives -1 and x = -10 gives 1, the values of leftBorder and rightBorder.
        CameraFollow follow = Camera(new Vector3(x, 0, 0));
        Run(2);
        Assert.Equal(clamped, follow.bg.localPosition.x);
    }

    static PaimengVoice Voice(GameObject target)
    {
        PaimengVoice voice = Add<PaimengVoice>("voice");
        voice.gameObject.AddComponent<Collider2D>().isTrigger = true;
        voice.aSour = voice.gameObject.AddComponent<AudioSource>();
        voice.clips = new[] { new AudioClip { name = "first" }, new AudioClip { name = "second" } };
        voice.target = target.transform;
        return voice;
    }

    [Fact]
    public void EnteringTheTriggerPlaysOneLineThenStaysSilent()
    {
        GameObject player = Add<Collider2D>("player").gameObject;
        Voice(player);
        // The first Step enters at the origin and plays the first line; x = 5 drops the pair, so
        // returning raises OnTriggerEnter2D again, and 260 frames (5.2 s) must still print nothing
        // more.
        Engine.Step();
        player.transform.position = new Vector3(5, 0, 0);
        Engine.Step();
        player.transform.position = Vector2.zero;
        Run(260);
        Assert.Equal("voice: first\n", output.ToString());
    }

    [Fact]
    public void VoiceReturnsAfterTheTargetWentFarAndWraps()
    {
        GameObject player = Add<Collider2D>("player").gameObject;
        Voice(player);
        // Each round enters at the origin, then waits 250 frames (5 s) at x = 30; three rounds
        // play the two clips in turn and wrap to the first.
        for (int i = 0; i < 3; i++)
        {
            player.transform.position = Vector2.zero;
            Engine.Step();
            player.transform.position = new Vector3(30, 0, 0);
            Run(250);
        }
        Assert.Equal("voice: first\nvoice: second\nvoice: first\n", output.ToString());
    }

    [Fact]
    public void SpaceTurnsTheHingeMotorForward()
    {
        TestController test = Add<TestController>("test");
        test.mainJoint = test.gameObject.AddComponent<HingeJoint2D>();
        Engine.Step();
        // Without Space the motor turns at -200; holding Space makes it 200.
        Assert.Equal(-200, test.mainJoint.motor.motorSpeed);
        Input.keysHeld.Add(KeyCode.Space);
        Engine.Step();
        Assert.Equal(200, test.mainJoint.motor.motorSpeed);
    }

    [Fact]
    public void SkeletonTestFollowsTheMouseAfterTheIntro()
    {
        SkeletonAnimation skeleton = Add<SkeletonAnimation>("nahada");
        TestNahada test = skeleton.gameObject.AddComponent<TestNahada>();
        test.main = Add<Camera>("camera");
        test.target = new GameObject("target");
        Aim(1, 1);
        Engine.Step();
        // One Step puts the target on the mouse's world point (1, 1).
        Assert.Equal(new Vector3(1, 1, 0), test.target.transform.position);
        Assert.Equal("animation", skeleton.AnimationState.GetCurrent(0).ToString());
        Aim(-1, 1);
        Engine.Step();
        // Aiming left switches to animation2 and puts bone target6 at x = -1.
        Assert.Equal("animation2", skeleton.AnimationState.GetCurrent(0).ToString());
        Assert.Equal(-1, skeleton.skeleton.FindBone("target6").X, 4);
    }
}
