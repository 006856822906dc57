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
}
