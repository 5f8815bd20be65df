// The engine's part, and no more: registers the two scenes as the editor's files would hold them,
// runs the frames, moves the mouse and clicks the buttons, printing what happens.
using System;
using Spine.Unity;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// Both stay null until their scene is built at the end of a Step.
MeuaManager menu = null;
GameManager game = null;
// Counts only frames played after the level's manager first existed; Play prints a report at each
// multiple of 20.
int frame = 0;
bool running = true;
// Quitting clears running, which stops Play's frame loop and makes Click ignore every later
// button.
Application.quitting += () => running = false;

Engine.scenes[0] = () =>
{
    menu = Make<MeuaManager>("menu", 0, 0);
    menu.contiue = Make<Button>("continue button", 0, 0);
};

Engine.scenes[1] = () =>
{
    Rigidbody2D body = Make<Rigidbody2D>("body", 0, 0);
    body.gameObject.tag = "Player";
    // Layer 9 marks the body, which filter2DAll below excludes.
    body.gameObject.layer = 9;
    body.gameObject.AddComponent<Collider2D>().size = new Vector2(1, 1.5f);
    // With a parent, Make places the player at (0, 0) relative to the body, so it moves with it.
    PlayerController player = Make<PlayerController>("player", 0, 0, body.transform);
    player.fire = true;
    player.mode = Make<SkeletonMode>("skeleton", 0, -0.5f, player.transform);
    player.mode.gameObject.AddComponent<SkeletonAnimation>();
    player.mode.defaultFacingRight = true;
    player.mode.hander = Make<Hander>("hander", 0, 0, player.mode.transform);
    player.mode.hander.sRender = player.mode.hander.gameObject.AddComponent<SpriteRenderer>();
    player.mode.hander.sRender.size = new Vector2(1, 0.2f);
    player.mode.hander.minLengh = 0.5f;
    player.hammer = Make<HammerMovement>("hammer", 0, 0);
    player.hammer.body = body;
    player.hammer.target = player.hammer.gameObject.AddComponent<Rigidbody2D>();
    player.hammer.gameObject.AddComponent<Collider2D>().size = new Vector2(0.4f, 0.4f);
    player.hammer.maxLenth = 3;
    player.hammer.tatgetMaxSpeed = 10;
    player.hammer.bodyMaxSppeed = 10;
    player.hammer.mouseSlow = 5;
    // 1 << 8 is 256, so this filter accepts only colliders on layer 8.
    player.hammer.filter2D = new ContactFilter2D { useLayerMask = true, layerMask = 1 << 8 };
    // ~(1 << 9) sets every bit but bit 9, so this filter accepts every layer except the body's.
    player.hammer.filter2DAll = new ContactFilter2D { useLayerMask = true, layerMask = ~(1 << 9) };
    Make<Collider2D>("ground", 0, -3).size = new Vector2(60, 4);
    CameraFollow follow = Make<CameraFollow>("camera", 0, 0);
    player.main = follow.gameObject.AddComponent<Camera>();
    follow.target = player.transform;
    follow.maxSpeed = 10;
    follow.maxLenth = 2;
    follow.bg = new GameObject("background").transform;
    // Parenting keeps the background's place relative to the camera as it moves.
    follow.bg.parent = follow.transform;
    follow.leftBorder = -4;
    follow.rightBorder = 4;
    follow.speedVertical = 0.2f;
    follow.speedHorizontal = 0.1f;
    game = Make<GameManager>("game manager", 0, 0);
    game.body = body.transform;
    game.player = player.transform;
    game.hammer = player.hammer.transform;
    game.camera1 = follow.transform;
    game.meuaPanel = new GameObject("menu panel");
    game.meuaPanel.SetActive(false);
    game.FinishPanel = new GameObject("finish panel");
    game.FinishPanel.SetActive(false);
    game.buttonSetting = Make<Image>("settings button", 0, 0);
    game.buttonOn = new Sprite { name = "settings on" };
    game.buttonOff = new Sprite { name = "settings off" };
    game.buttonSetting.sprite = game.buttonOn;
    PaimengVoice voice = Make<PaimengVoice>("voice trigger", 1, 1);
    voice.gameObject.AddComponent<Collider2D>().isTrigger = true;
    voice.aSour = voice.gameObject.AddComponent<AudioSource>();
    voice.clips = new[] { new AudioClip { name = "voice line 1" }, new AudioClip { name = "voice line 2" } };
    voice.target = player.transform;
    // Both triggers keep the default 1 by 1 box: the finish at x = 7, the voice at (1, 1).
    Make<GameFinish>("finish trigger", 7, 0.5f).gameObject.AddComponent<Collider2D>().isTrigger = true;
};

// LoadScene only records the index; nothing is built until the next Step ends, so menu is still
// null here.
SceneManager.LoadScene(0);
// Menu's first frame builds the menu and its second runs Start, before the Continue button is
// read.
Menu();
// Presses Continue when the menu left that button enabled, New Game otherwise.
Click(menu.contiue.interactable ? "Continue" : "New Game", menu.contiue.interactable ? menu.GameContinue : menu.GameNew);
Play(2, 0, 0);
// The mouse goes to screen (580, 180), which at 60 pixels a unit is (3, -2) from the camera's
// centre.
Play(40, 3, -2);
Play(40, -3, -2);
// The first press shows the menu panel and swaps the button sprite; the second undoes both.
for (int i = 0; i < 2; i++)
{
    Click("Settings", game.Button_Seting);
    Console.WriteLine($"level: menu panel shown {game.meuaPanel.activeSelf}, button sprite {game.buttonSetting.sprite.name}");
}
Click("Save", game.SavePosition);
Console.WriteLine($"level: saved flag {GameManager.GetSaveLog()} at ({PlayerPrefs.GetFloat("X"):F2}, {PlayerPrefs.GetFloat("Y"):F2})");
// Leaving requests scene 0, which replaces the level at the end of Menu's first frame.
Click("Leave", game.GameLeave);
Menu();
// Passing the button makes the click do nothing if the menu greyed Continue out.
Click("Continue", menu.GameContinue, menu.contiue);
Play(2, 0, 0);
Console.WriteLine($"level: player restored at {game.player.position}");
Play(60, 3, -2);
Play(60, -3, -2);
Console.WriteLine($"level: finish panel shown {game.FinishPanel.activeSelf}, menu panel shown {game.meuaPanel.activeSelf}, save flag {GameManager.GetSaveLog()}");
Click("Leave", game.GameLeave);
Menu();
Click("Quit", menu.QuitGame);
// Prints True once QuitGame has raised Application.quitting.
Console.WriteLine("quit: " + !running);

void Menu()
{
    Play(2, 0, 0);
    Console.WriteLine("menu: Continue is " + (menu.contiue.interactable ? "enabled" : "greyed out"));
}

void Click(string button, Action onClick, Button target = null)
{
    // When this fails, the click is neither printed nor made.
    if (running && (target == null || target.interactable))
    {
        Console.WriteLine("click: " + button);
        onClick();
    }
}

void Play(int frames, float mouseX, float mouseY)
{
    // Screen centre (400, 300) plus 60 pixels a unit matches the stub camera's 600-pixel height at
    // size 5, so mouseX and mouseY are world offsets from the camera.
    Input.mousePosition = new Vector3(400 + 60 * mouseX, 300 + 60 * mouseY, 0);
    for (int i = 0; i < frames && running; i++)
    {
        Engine.Step();
        // The null check comes first, so frames before the level exists leave frame unchanged.
        if (game != null && ++frame % 20 == 0)
        {
            Console.WriteLine($"frame {frame}: player {game.player.position}, hammer {game.hammer.position}, camera {game.camera1.position}");
        }
    }
}

static T Make<T>(string name, float x, float y, Transform parent = null) where T : Component, new()
{
    T component = new GameObject(name).AddComponent<T>();
    // Parent is set before localPosition, so x and y are relative to the parent, or world
    // coordinates without one.
    component.transform.parent = parent;
    component.transform.localPosition = new Vector3(x, y, 0);
    return component;
}
