/*
 * Builds each scene of the build in code. AddToBuild registers a builder for each scene name with
 * Host, and each builder creates named GameObjects and fills their components' fields by hand.
 * Both levels share Level, which makes the game manager, canvas, player, goal and checkpoint, and
 * only Level1 adds hazards. The helpers at the end make objects, texts, silent clips, lamps,
 * sphere colliders, hit detectors and body parts.
 */
using System.Collections.Generic;
using Cinemachine;
using MenteBacata.ScivoloCharacterControllerDemo;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The build's scenes, made in code as the editor's scene files hold them, with the inspector's values.
/// </summary>
public static class Scenes
{
    public static void AddToBuild()
    {
        // Registration order gives the build indices: Loader 0, Level1 1, Level2 2, Credits 3.
        // Level scenes must stay named "Level" plus a number, the form ScenesManagerLoader checks.
        Host.AddScene("Loader", Loader);
        Host.AddScene("Level1", () => Level(1, 26f, Level1Hazards));
        Host.AddScene("Level2", () => Level(2, 10f, null));
        Host.AddScene("Credits", Credits);
    }

    static void Loader()
    {
        var loader = Obj("Init Loader").AddComponent<InitLoader>();
        loader.loadingText = Text("Loading Text", "");
        loader.loadingFiller = Obj("Loading Filler").AddComponent<Image>();
        var audio = Obj("Audio Manager").AddComponent<AudioManager>();
        audio.sfxAudioSrc = Obj("SFX Source", default, audio.transform).AddComponent<AudioSource>();
        audio.bgAudioSrc = Obj("Music Source", default, audio.transform).AddComponent<AudioSource>();
        audio.deathSfx = new[] { new AudioManager.Sound { clip = Clip("Death 1", 1f) }, new AudioManager.Sound { clip = Clip("Death 2", 1.5f) } };
        audio.winMusic = new[] { Clip("Win Music 1", 20f), Clip("Win Music 2", 30f) };
        Obj("Screenshots").AddComponent<HiResScreenShots>();
    }

    static void Level(int number, float goalDistance, System.Action hazards)
    {
        var game = Obj("Game Manager").AddComponent<GameManager>();
        game.amountOfLights = 3;
        // Only Level 2 is final, so its win makes GameCanvasManager.ShowWin load Credits instead
        // of showing the win panel.
        game.isFinalLevel = number == 2;
        game.danceToTrigger = number;
        var canvas = Obj("Canvas").AddComponent<GameCanvasManager>();
        canvas.lightsText = Text("Lights Text", "", canvas.transform);
        canvas.winPanel = Text("Win Panel", "LEVEL COMPLETE", canvas.transform).gameObject;
        canvas.losePanel = Text("Lose Panel", "YOU DIED", canvas.transform).gameObject;
        Player();
        var goal = Obj("Goal", new Vector3(0, 0, goalDistance));
        // The goal is a trigger of radius 1, and the player's radius is 0.5, so contact begins
        // once their centres are under 1.5 apart: past z 24.5 in Level1 for a player on the z
        // axis.
        Detector(goal, MyDetectorType.Win, true, 1f);
        goal.AddComponent<MeshRenderer>();
        goal.AddComponent<HideMeshRendererOnStart>();
        // Halfway to the goal: z 13 in Level1, z 5 in Level2. No collider is added here.
        Obj("Checkpoint", new Vector3(0, 0, goalDistance / 2)).AddComponent<Checkpoint>();
        hazards?.Invoke();
    }

    static void Player()
    {
        var player = Obj("Player");
        player.tag = "Player";
        // A solid sphere of radius 0.5. Against a trigger such as the goal or the saw it raises
        // OnTriggerEnter, and against the solid Block it raises OnCollisionEnter.
        Collide(player, 0.5f, false);
        var controller = player.AddComponent<PlayerController>();
        controller.myAnimator = player.AddComponent<Animator>();
        // Lamp's flag sets the object's active state, so the Sun starts lit at intensity 1 and
        // both candles start inactive.
        controller.myDirectionalLight = Lamp(1f, true, Obj("Sun", new Vector3(0, 10, 0), player.transform));
        controller.lightStick = Obj("Light Stick", new Vector3(0.3f, 1f, 0.3f), player.transform).transform;
        controller.lightStick.gameObject.AddComponent<Rigidbody>().isKinematic = true;
        Collide(controller.lightStick.gameObject, 0.1f, false).enabled = false;
        // Positions are world points: the candle at y 1.5 sits 0.5 above the stick at y 1. Both
        // candles share that spot, at intensities 2 and 0.5.
        controller.myCandleLight = Lamp(2f, false, Obj("Candle", new Vector3(0.3f, 1.5f, 0.3f), controller.lightStick));
        controller.myCandleLowLight = Lamp(0.5f, false, Obj("Low Candle", new Vector3(0.3f, 1.5f, 0.3f), controller.lightStick));
        controller.lightEffect = Obj("Light Effect", new Vector3(0, 1, 0), player.transform).transform;
        var cameras = Obj("Camera Rig", new Vector3(0, 5, -6), player.transform);
        controller.camerasParent = cameras.transform;
        controller.myFollowVcam = cameras.AddComponent<CinemachineVirtualCamera>();
        // The noise stage goes on the same object as the virtual camera, where this build's
        // GetCinemachineComponent, a plain GetComponent, finds it.
        cameras.AddComponent<CinemachineBasicMultiChannelPerlin>();
        controller.myCharacterMeshParent = Obj("Player Mesh", default, player.transform);
        controller.bodyPartsColliders = BodyParts(player.transform, "Player Head", "Player Torso");
        controller.cameraRenderTexture = Obj("Win Render Texture", default, player.transform);
        controller.cameraRenderTexture.SetActive(false);
        player.AddComponent<SimpleCharacterController>();
    }

    static void Level1Hazards()
    {
        var saw = Obj("Saw", new Vector3(-4, 0, 10));
        saw.tag = "Obstacle";
        // The saw is a trigger obstacle and the Block below is a solid one, so the player meets
        // the saw through OnTriggerEnter and the Block through OnCollisionEnter.
        Detector(saw, MyDetectorType.Obstacle, true, 0.5f);
        var sawMove = saw.AddComponent<MovableObs>();
        sawMove.objectToMove = saw.transform;
        sawMove.myRigidBody = saw.AddComponent<Rigidbody>();
        sawMove.myRigidBody.isKinematic = true;
        sawMove.direction = ObstacleMoveDir.RIGHT;
        sawMove.distance = 8f;
        sawMove.speed = 4f;
        sawMove.inNoiseRangeUpper = 0f;

        var path = Obj("Block Path");
        // The path points are children of a separate object, so the block's own movement cannot
        // carry them along. Block starts on point A.
        Obj("Block Point A", new Vector3(-3, 0, 20), path.transform);
        Obj("Block Point B", new Vector3(3, 0, 20), path.transform);
        var block = Obj("Block", new Vector3(-3, 0, 20));
        Detector(block, MyDetectorType.Obstacle, false, 0.5f);
        var blockMove = block.AddComponent<MovePoints>();
        blockMove.pointsParent = path.transform;
        blockMove.speed = 3f;
        blockMove.delayBetweenPoints = 1f;
        blockMove.pathRenderer = Obj("Block Line", default, block.transform).AddComponent<LineRenderer>();

        var fan = Obj("Fan", new Vector3(3, 2, 15)).AddComponent<Rotator>();
        fan.rotateVector = Vector3.up;
        fan.speed = 90f;
        fan.selfRotation = true;

        // The chaser starts at z 13, level with Level1's checkpoint, and its main collider is a
        // trigger of radius 0.5.
        var chaserObject = Obj("Chaser", new Vector3(0, 0, 13));
        var chaser = chaserObject.AddComponent<Chaser>();
        chaser.myAnimator = chaserObject.AddComponent<Animator>();
        chaser.myMainColliders = new[] { Collide(chaserObject, 0.5f, true) };
        chaser.myMainRb = chaserObject.AddComponent<Rigidbody>();
        chaser.myMainRb.isKinematic = true;
        chaser.myCharacterMeshParent = Obj("Chaser Mesh", default, chaserObject.transform);
        chaser.bodyPartsColliders = BodyParts(chaserObject.transform, "Chaser Head", "Chaser Torso");
    }

    static void Credits()
    {
        var credits = Obj("Credits").AddComponent<Credits>();
        credits.deathCount = Text("Your Deaths", "");
        credits.selritraDeathCountText = Text("Selritra Deaths", "");
        credits.youWinPanel = Text("You Win Panel", "YOU WIN").gameObject;
        credits.selritraWinPanel = Text("Selritra Win Panel", "SELRITRA WINS").gameObject;
        credits.tiePanel = Text("Tie Panel", "IT'S A TIE").gameObject;
        credits.retryButton = Obj("Retry Button").AddComponent<Image>();
        credits.playerAnimator = Obj("Dancing Player").AddComponent<Animator>();
    }

    static GameObject Obj(string name, Vector3 position = default, Transform parent = null)
    {
        var g = new GameObject(name);
        // The parent is set first and the position is in world space, so each child lands at the
        // given world point whatever its parent's position. With the default position it lands at
        // the world origin.
        g.transform.SetParent(parent);
        g.transform.position = position;
        return g;
    }

    static TextMeshProUGUI Text(string name, string text, Transform parent = null)
    {
        var t = Obj(name, default, parent).AddComponent<TextMeshProUGUI>();
        t.text = text;
        return t;
    }

    /// <summary>
    /// Two channels at 44100 Hz: 1.5 s gives 66150 samples, and length comes back as 1.5. The clips
    /// are silent.
    /// </summary>
    static AudioClip Clip(string name, float seconds) => AudioClip.Create(name, (int)(seconds * 44100), 2, 44100, false);

    static Light Lamp(float intensity, bool on, GameObject g)
    {
        var light = g.AddComponent<Light>();
        light.intensity = intensity;
        g.SetActive(on);
        return light;
    }

    static Collider Collide(GameObject g, float radius, bool isTrigger)
    {
        var c = g.AddComponent<Collider>();
        c.radius = radius;
        c.isTrigger = isTrigger;
        return c;
    }

    static void Detector(GameObject g, MyDetectorType type, bool isByTrigger, float radius)
    {
        // One flag sets both the collider's trigger mode and the detector's isByTrigger, so the
        // detector's mode matches the kind of contact its collider raises.
        Collide(g, radius, isByTrigger);
        var d = g.AddComponent<HitPlayerDetector>();
        d.myDetectorType = type;
        d.isByTrigger = isByTrigger;
    }

    // Hidden parts with their colliders off until the body bursts apart.
    static List<Collider> BodyParts(Transform body, params string[] names)
    {
        var parts = new List<Collider>();
        foreach (string n in names)
        {
            // Each part starts as the body's child, 1 unit above the body's current world
            // position, for example (0, 1, 13) for the chaser.
            var part = Obj(n, body.position + Vector3.up, body);
            part.AddComponent<Rigidbody>().isKinematic = true;
            var c = Collide(part, 0.25f, false);
            c.enabled = false;
            parts.Add(c);
        }
        return parts;
    }
}
