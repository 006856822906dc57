using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;
using Cinemachine;

public static partial class Scenes
{
    // The open city: the player's car, mission starters, car select, traffic on a loop of nodes.
    static void MainScene()
    {
        Transform canvas = Canvas();
        GameObject player = PlayerCar(canvas);
        player.AddComponent<car_reset>();
        player.AddComponent<AudioSource>();
        EngineSound engine = player.AddComponent<EngineSound>();
        engine.minSpeed = 5;
        engine.maxSpeed = 60;
        engine.minPitch = 0.5f;
        engine.maxPitch = 2;
        ControlPanel(Obj("options", canvas, active: false).transform);

        MissionStarter mission = Obj("MissionStarter").AddComponent<MissionStarter>();
        mission.enterText = Obj("missionText", canvas, active: false);
        mission.transform.position = new Vector3(10, 0, -10);
        FAcAStarter faca = Obj("FAcAStarter").AddComponent<FAcAStarter>();
        faca.enterText = Obj("facaText", canvas, active: false);
        faca.transform.position = new Vector3(-10, 0, -10);

        // A loop of nodes; two of them spawn traffic.
        Vector3[] at = { new Vector3(0, 0, 30), new Vector3(30, 0, 60), new Vector3(30, 0, 100), new Vector3(0, 0, 130), new Vector3(-30, 0, 80) };
        NPC_node[] nodes = new NPC_node[at.Length];
        for (int i = 0; i < at.Length; i++)
        {
            nodes[i] = Obj("node" + i, tag: "node").AddComponent<NPC_node>();
            nodes[i].transform.position = at[i];
        }
        for (int i = 0; i < at.Length; i++)
        {
            nodes[i].targets = new System.Collections.Generic.List<GameObject> { nodes[(i + 1) % at.Length].gameObject };
        }
        nodes[2].targets.Add(nodes[4].gameObject);
        Obj("paths").AddComponent<NPC_PathDrawer>();
        nodes[0].gameObject.AddComponent<NPC_instantiate>().npcList = new[] { Traffic("taxi") };
        nodes[2].gameObject.AddComponent<NPC_instantiate>().npcList = new[] { Traffic("van") };

        GameObject select = Obj("selectCar");
        select.transform.position = new Vector3(20, 0, 0);
        select.AddComponent<Collider>().size = new Vector3(6, 3, 6);
        selectCar selector = select.AddComponent<selectCar>();
        Transform spawn = Obj("spawnPoint").transform;
        spawn.position = new Vector3(20, 0, 8);
        Set(selector, "spawnPoint", spawn);
        GameObject manual = Engine.MakePrefab(Car("car", "Player", Vector3.zero, 0, typeof(car)));
        manual.GetComponent<car>().gasSlider = player.GetComponent<car_add>().gasSlider;
        manual.GetComponent<car>().speedSlider = player.GetComponent<car_add>().speedSlider;
        Set(selector, "cars", new System.Collections.Generic.List<GameObject> { manual, Engine.MakePrefab(Car("car2", "Player", Vector3.zero, 0, typeof(car2))) });

        GameObject marker = Obj("minimapMarker");
        marker.transform.position = new Vector3(0, 50, 0);
        marker.AddComponent<SCR_minimap>().player = player;
        GameObject freeLook = Obj("FreeLook");
        freeLook.AddComponent<CinemachineFreeLook>().m_YAxis.Value = 0.5f;
        freeLook.AddComponent<CinemacYadapt>();
        Obj("binaFixer").AddComponent<bina_fixer>();
        Obj("turqbina", tag: "turqbina").transform.position = new Vector3(100, 5, 100);
        GameObject violet = Obj("violetbina", tag: "violetbina");
        violet.transform.position = new Vector3(-100, 5, 100);
        violet.transform.rotation = Quaternion.Euler(0, 30, 0);
    }

    // The main car, car_add, with its dashboard, interior and the gas and speed sliders.
    static GameObject PlayerCar(Transform canvas)
    {
        GameObject player = Car("Player", "Player", Vector3.zero, 0, typeof(car_add));
        car_add driving = player.GetComponent<car_add>();
        driving.gasSlider = Bar("gasSlider", canvas);
        driving.speedSlider = Bar("speedSlider", canvas);
        Transform dashboard = Obj("dashboard", player.transform).transform;
        driving.speed1 = Obj("speed1", dashboard);
        driving.speed2 = Obj("speed2", dashboard);
        driving.speed3 = Obj("speed3", dashboard);
        driving.speed4 = Obj("speed4", dashboard);
        driving.speed5 = Obj("speed5", dashboard);
        driving.blink = Obj("blinking", dashboard);
        driving.direksiyon = Obj("direksiyon", dashboard);
        driving.direksiyon.AddComponent<MeshRenderer>().materials = new[] { new Material("leather"), driving.shine };
        driving.interior_body = Obj("interior_body", player.transform);
        driving.interior_body.AddComponent<MeshRenderer>().materials = new[] { driving.shine, new Material("seats"), new Material("trim") };
        driving.interior_design = Obj("interior_design", player.transform);
        driving.cam = Obj("cam", player.transform, active: false);
        return player;
    }

    // Control with its four volume sliders on the panel, each at 1 and joined to its setter, and a mixer.
    static void ControlPanel(Transform panel)
    {
        Control control = Obj("Control").AddComponent<Control>();
        control.masterSlider = Volume("masterSlider", panel, control.SetMasterVolume);
        control.fxSlider = Volume("fxSlider", panel, control.SetFxVolume);
        control.musicSlider = Volume("musicSlider", panel, control.SetMusicVolume);
        control.engineSlider = Volume("engineSlider", panel, control.SetEngineVolume);
        control.mixer = new AudioMixer();
    }

    static Slider Volume(string name, Transform panel, System.Action<float> setter)
    {
        Slider slider = Bar(name, panel);
        slider.value = 1;
        slider.onValueChanged = setter;
        return slider;
    }

    // A traffic car prefab with its three forward sensors.
    static GameObject Traffic(string name)
    {
        GameObject npc = Car(name, "npc", Vector3.zero, 0, typeof(NPC_car));
        NPC_car driver = npc.GetComponent<NPC_car>();
        driver.sensor1 = Obj("sensor1", npc.transform).transform;
        driver.sensor1.localPosition = new Vector3(-0.8f, 0.5f, 2.3f);
        driver.sensor2 = Obj("sensor2", npc.transform).transform;
        driver.sensor2.localPosition = new Vector3(0, 0.5f, 2.3f);
        driver.sensor3 = Obj("sensor3", npc.transform).transform;
        driver.sensor3.localPosition = new Vector3(0.8f, 0.5f, 2.3f);
        return Engine.MakePrefab(npc);
    }
}
