using System.Collections.Generic;
using UnityEngine;
using TMPro;

public static partial class Scenes
{
    // What every level shows: a hidden pause label, and a hidden fail/complete label with its text.
    static Transform LevelCanvas(out GameObject pauseLabel, out GameObject failCompleteLabel, out TextMeshProUGUI fClabelText)
    {
        Transform canvas = Canvas();
        pauseLabel = Obj("pauseLabel", canvas, active: false);
        failCompleteLabel = Obj("failCompleteLabel", canvas, active: false);
        fClabelText = Text("fClabelText", failCompleteLabel.transform);
        return canvas;
    }

    // The trigger the player drives into to begin.
    static GameObject Header()
    {
        GameObject header = Obj("Header");
        header.transform.position = new Vector3(0, 0, 10);
        header.AddComponent<Collider>().size = new Vector3(10, 3, 2);
        header.AddComponent<BombHeader>();
        return header;
    }

    // Follow the rabbit along a chain of nodes to dest.
    static void Rabbit()
    {
        Level_Rabbit level = Obj("Level_Rabbit").AddComponent<Level_Rabbit>();
        Transform canvas = LevelCanvas(out level.pauseLabel, out level.failCompleteLabel, out level.fClabelText);
        level.distanceSlider = Bar("distanceSlider", canvas);
        level.warningText = Text("warningText", canvas);
        level.storyText = Text("storyText", canvas);
        level.Header = Header();
        level.Player = PlayerCar(canvas);
        level.Player.GetComponent<car_add>().enabled = false;

        Vector3[] at = { new Vector3(0, 0, 120), new Vector3(40, 0, 180), new Vector3(40, 0, 260) };
        NPC_node[] nodes = new NPC_node[at.Length];
        for (int i = at.Length - 1; i >= 0; i--)
        {
            nodes[i] = Obj(i == at.Length - 1 ? "dest" : "node" + i).AddComponent<NPC_node>();
            nodes[i].transform.position = at[i];
            nodes[i].targets = new List<GameObject> { i == at.Length - 1 ? nodes[i].gameObject : nodes[i + 1].gameObject };
        }
        level.dest = nodes[at.Length - 1].gameObject;
        level.Rabbit = Car("rabbit", "rabbit", new Vector3(0, 0, 60), 0, typeof(NPC_rabbit));
        level.Rabbit.GetComponent<NPC_rabbit>().route = nodes[0].gameObject;

        // What the rabbit may drive into.
        Obj("ground", tag: "ground").AddComponent<Collider>();
        GameObject building = Obj("building", tag: "building");
        building.transform.position = new Vector3(20, 0, 100);
        Obj("window", building.transform).AddComponent<Collider>();
    }

    // Keep the car in its speed band until the timer runs out.
    static void Bomb()
    {
        Bomb level = Obj("Bomb").AddComponent<Bomb>();
        Transform canvas = LevelCanvas(out level.pauseLabel, out level.failCompleteLabel, out level.fClabelText);
        level.timerText = Text("timerText", canvas);
        level.bomb = Obj("bomb");
        level.bomb.AddComponent<MeshRenderer>();
        level.bomb1 = new Material("bomb1");
        level.bomb2 = new Material("bomb2");
        Header();
        PlayerCar(canvas);
    }

    // The drift car, DontHitPlayer, with its sliders and chase camera.
    static GameObject DriftCar(Transform canvas, params System.Type[] more)
    {
        System.Type[] scripts = new System.Type[more.Length + 1];
        scripts[0] = typeof(DontHitPlayer);
        more.CopyTo(scripts, 1);
        GameObject player = Car("Player", "Player", Vector3.zero, 0, scripts);
        DontHitPlayer driving = player.GetComponent<DontHitPlayer>();
        driving.gasSlider = Bar("gasSlider", canvas);
        driving.speedSlider = Bar("speedSlider", canvas);
        driving.cam = Obj("cam", player.transform, active: false);
        return player;
    }

    // A timed drift with P to finish.
    static void Drift()
    {
        Drift level = Obj("Drift").AddComponent<Drift>();
        Transform canvas = LevelCanvas(out level.pauseLabel, out level.failCompleteLabel, out level.fClabelText);
        level.timerText = Text("timerText", canvas);
        DriftCar(canvas);
    }

    // Drift for a score to the Finish, among flashing buildings.
    static void FAcA_2()
    {
        FacA2Level level = Obj("FacA2Level").AddComponent<FacA2Level>();
        Transform canvas = LevelCanvas(out level.pauseLabel, out level.failCompleteLabel, out level.fClabelText);
        level.timerText = Text("timerText", canvas);
        DriftCounter counter = DriftCar(canvas, typeof(DriftCounter)).GetComponent<DriftCounter>();
        counter.pauseLabel = level.pauseLabel;
        counter.failCompleteLabel = level.failCompleteLabel;
        counter.fClabelText = level.fClabelText;
        counter.scoreText = Text("scoreText", canvas);
        counter.multpSlider = Bar("multpSlider", canvas);
        counter.multpSlider.maxValue = 5;
        counter.multpText = Text("multpText", canvas);
        GameObject finish = Obj("Finish", tag: "Finish");
        finish.transform.position = new Vector3(0, 0, 300);
        finish.AddComponent<Collider>().size = new Vector3(20, 5, 2);

        Effect effect = Obj("Effect").AddComponent<Effect>();
        effect.white = new Material("white");
        effect.black = new Material("black");
        GameObject[] buildings = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            buildings[i] = Obj("bina" + (i + 1));
            buildings[i].AddComponent<MeshRenderer>().materials = new[] { new Material("wall" + (i + 1)), new Material("neon" + (i + 1)), new Material("roof" + (i + 1)) };
        }
        effect.bina1 = buildings[0];
        effect.bina2 = buildings[1];
        effect.bina3 = buildings[2];
        effect.grid = Obj("grid");
        effect.grid.AddComponent<MeshRenderer>().materials = new[] { new Material("lines"), new Material("floor") };
        Obj("minimapCamera").AddComponent<FacA2Minimap>().transform.position = new Vector3(0, 80, 0);
    }

    // A disk duel against an opponent car; the manager comes first, so its Start runs first.
    static void Frisbee()
    {
        FrisbeeManager manager = Obj("FrisbeeManager").AddComponent<FrisbeeManager>();
        Transform canvas = LevelCanvas(out manager.pauseLabel, out manager.failCompleteLabel, out manager.fClabelText);
        Obj("Pause").AddComponent<Pause>().pauseLabel = manager.pauseLabel;
        manager.playerSlider = Bar("playerSlider", canvas);
        manager.npcSlider = Bar("npcSlider", canvas);
        manager.playerSlider.value = manager.npcSlider.value = 1;
        manager.CountdownText = Text("CountdownText", canvas);
        GameObject hitAnim = Engine.MakePrefab(Obj("hitAnim"));
        hitAnim.AddComponent<disk_hit_anim>();

        manager.player = Car("Player", "Player", Vector3.zero, 0, typeof(sanddBox_player), typeof(DiskThrower), typeof(Player_DiskThrower));
        Thrower(manager.player, "disk", new Vector3(0, 1, 2.5f));
        manager.player.GetComponent<Player_DiskThrower>().getHitAnim = hitAnim;
        manager.npc = Car("Npc", "npc", new Vector3(0, 0, 60), 180, typeof(Frisbee_NPC), typeof(DiskThrower));
        Thrower(manager.npc, "disk_npc", new Vector3(0, 1, 2.5f));
        manager.npc.GetComponent<Frisbee_NPC>().getHitAnim = hitAnim;
    }

    // The held disk in front of the car, and the prefab of the disks it throws.
    static void Thrower(GameObject car, string diskTag, Vector3 at)
    {
        DiskThrower thrower = car.GetComponent<DiskThrower>();
        thrower.diskPlace = Obj(diskTag + "Place", car.transform);
        thrower.diskPlace.transform.localPosition = at;
        thrower.diskPlace.AddComponent<MeshRenderer>().material = new Material(diskTag + "Color");
        GameObject disk = Obj(diskTag, tag: diskTag);
        disk.AddComponent<MeshRenderer>();
        disk.AddComponent<TrailRenderer>();
        disk.AddComponent<Rigidbody>();
        disk.AddComponent<Collider>().size = new Vector3(1, 0.2f, 1);
        disk.AddComponent<Disk>();
        thrower.diskPrefab = Engine.MakePrefab(disk);
    }

    // A story told while the driving agent learns the track's checkpoints.
    public static void AITalk()
    {
        AITalkLevel level = Obj("AITalkLevel").AddComponent<AITalkLevel>();
        Transform canvas = LevelCanvas(out level.pauseLabel, out level.failCompleteLabel, out level.fClabelText);
        level.fClabelText.text = "COMPLETED";
        level.storyText = Text("storyText", canvas);
        level.strings = new[] { "AI: HELLO DRIVER.", "AI: FOLLOW THE ROAD." };
        level.Stad_wall1 = Obj("Stad_wall1");
        level.Stad_wall2 = Obj("Stad_wall2");
        level.Stad_road = Obj("Stad_road");
        foreach (GameObject stadium in new[] { level.Stad_wall1, level.Stad_wall2, level.Stad_road })
        {
            stadium.AddComponent<MeshRenderer>().material = new Material(stadium.name.ToLowerInvariant());
        }
        Obj("wall", tag: "AI_wall").AddComponent<Collider>().size = new Vector3(1, 3, 100);
        level.Player = Car("Player", "Player", new Vector3(5, 0, 0), 0, typeof(sanddBox_player));
        level.Player.GetComponent<sanddBox_player>().enabled = false;

        CheckpointManager manager = Obj("CheckpointManager").AddComponent<CheckpointManager>();
        manager.checkpoints = new List<GameObject>();
        Vector3[] at = { new Vector3(0, 0, 40), new Vector3(40, 0, 80), new Vector3(0, 0, 120) };
        for (int i = 0; i < at.Length; i++)
        {
            GameObject checkpoint = Obj("checkpoint" + i, manager.transform);
            checkpoint.transform.position = at[i];
            checkpoint.transform.rotation = Quaternion.Euler(0, 90 * i, 0);
            checkpoint.AddComponent<Collider>().size = new Vector3(20, 5, 1);
            checkpoint.AddComponent<CheckpointSingle>();
            manager.checkpoints.Add(checkpoint);
        }
        Transform spawn = Obj("spawnPoint").transform;
        spawn.position = new Vector3(0, 0, 20);
        level.AI = Car("AI", "AI", spawn.position, 0, typeof(AI_Physics), typeof(AI_Agent));
        manager.players = new List<GameObject> { level.AI };
        AI_Agent agent = level.AI.GetComponent<AI_Agent>();
        agent.discreteBranches = 2;
        Set(agent, "spawnPoint", spawn);
        Set(agent, "checkpointManager", manager.gameObject);
        agent.enabled = false;
    }
}
