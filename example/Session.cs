using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Unity.MLAgents;
using TMPro;
using Cinemachine;

/// <summary>
/// Plays the engine's part: opens MainMenu, takes the player's typed commands one a line, runs the
/// frame loop and prints what each command shows.
/// </summary>
public class Session
{
    static readonly CultureInfo inv = CultureInfo.InvariantCulture;

    public Session()
    {
        Engine.Reset();
        Scenes.Register();
        SceneManager.LoadScene("MainMenu");
        Engine.Frame();
    }

    public static void Main()
    {
        Session session = new Session();
        string line;
        while (!Application.quit && (line = Console.ReadLine()) != null)
        {
            Console.Write(session.Do(line));
        }
    }

    public string Do(string line)
    {
        string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0 || w[0].StartsWith("#")) { return ""; }
        StringBuilder output = new StringBuilder();
        string sceneBefore = Engine.activeScene;
        try
        {
            switch (w[0])
            {
                case "load":
                    SceneManager.LoadScene(w[1]);
                    Engine.Frame();
                    break;
                case "click": Click(w[1]); break;
                case "press": Input.Press(Key(w[1])); break;
                case "release": Input.Release(Key(w[1])); break;
                case "tap":
                    Input.Press(Key(w[1]));
                    Engine.Frame();
                    Input.Release(Key(w[1]));
                    break;
                case "axis": Input.SetAxis(w[1], Number(w[2])); break;
                case "slide":
                    Slider slider = Find(w[1]).GetComponent<Slider>();
                    if (slider == null) { throw new ArgumentException("no slider " + w[1]); }
                    slider.value = Number(w[2]);
                    break;
                case "wait": Engine.Run(Number(w[1])); break;
                case "move": Find(w[1]).transform.position = new Vector3(Number(w[2]), Number(w[3]), Number(w[4])); break;
                case "turn": Find(w[1]).transform.rotation = Quaternion.Euler(w.Length > 3 ? Number(w[3]) : 0f, Number(w[2]), 0f); break;
                case "speed":
                    GameObject moving = Find(w[1]);
                    moving.GetComponent<Rigidbody>().velocity = moving.transform.forward * Number(w[2]);
                    // The wheels roll with it: radius 0.35.
                    foreach (WheelCollider wheel in moving.GetComponentsInChildren<WheelCollider>())
                    {
                        wheel.rpm = Number(w[2]) / (2 * Mathf.PI * 0.35f) * 60;
                    }
                    break;
                case "enter": Touch(Find(w[1]), Find(w[2]), "OnTriggerEnter"); break;
                case "stay": Touch(Find(w[1]), Find(w[2]), "OnTriggerStay"); break;
                case "hit": Hit(Find(w[1]), Find(w[2]), w.Length > 3 ? Number(w[3]) : 0f); break;
                case "show": Show(output); break;
                case "state": State(Find(w[1]), output); break;
                case "prefs":
                    foreach (var pref in PlayerPrefs.all) { output.AppendLine(pref.Key + " = " + Convert.ToString(pref.Value, inv)); }
                    break;
                case "gizmos": DrawGizmos(output); break;
                default: output.AppendLine("unknown command: " + w[0]); break;
            }
        }
        catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException || e is ArgumentException || e is MissingMemberException)
        {
            output.AppendLine("cannot do that: " + line + " (" + e.Message + ")");
        }
        if (Engine.activeScene != sceneBefore) { output.AppendLine("scene " + Engine.activeScene); }
        if (Application.quit) { output.AppendLine("the game has quit"); }
        return output.ToString();
    }

    static float Number(string s) { return float.Parse(s, inv); }
    static KeyCode Key(string s) { return Enum.Parse<KeyCode>(s); }
    static string F(float v)
    {
        string s = v.ToString("0.###", inv);
        return s == "-0" ? "0" : s;
    }

    // By GameObject name, an active one first; else by tag.
    static GameObject Find(string name)
    {
        GameObject found = Engine.objects.OrderBy(g => g.activeInHierarchy ? 0 : 1).FirstOrDefault(g => g.name == name)
            ?? Engine.objects.FirstOrDefault(g => g.tag == name);
        if (found == null) { throw new ArgumentException("no object " + name); }
        return found;
    }

    static void Click(string target)
    {
        string[] parts = target.Split('.');
        Behaviour b = Engine.objects.SelectMany(g => g.GetComponents<Behaviour>()).FirstOrDefault(c => c.GetType().Name == parts[0]);
        if (b == null) { throw new ArgumentException("no " + parts[0] + " in this scene"); }
        if (b.GetType().GetMethod(parts[1]) == null) { throw new MissingMemberException(parts[0], parts[1]); }
        Engine.Call(b, parts[1]);
    }

    static Collider ColliderOf(GameObject g)
    {
        return g.GetComponentsInChildren<Collider>().FirstOrDefault(c => !(c is WheelCollider));
    }

    static void Touch(GameObject trigger, GameObject other, string message)
    {
        Engine.Send(trigger, message, ColliderOf(other));
        Engine.Send(other, message, ColliderOf(trigger));
    }

    static void Hit(GameObject a, GameObject b, float seconds)
    {
        Engine.Send(a, "OnCollisionEnter", new Collision(b));
        Engine.Send(b, "OnCollisionEnter", new Collision(a));
        if (seconds <= 0) { return; }
        Engine.onPhysicsStep = () =>
        {
            if (a == null || b == null) { return; }
            Engine.Send(a, "OnCollisionStay", new Collision(b));
            Engine.Send(b, "OnCollisionStay", new Collision(a));
        };
        Engine.Run(seconds);
        Engine.onPhysicsStep = null;
    }

    // Every active UI object: what sits under the Canvas, and texts and sliders elsewhere.
    static void Show(StringBuilder output)
    {
        output.AppendLine("scene " + Engine.activeScene + ", time scale " + F(Time.timeScale) + ", screen "
            + Screen.width + "x" + Screen.height + (Screen.fullScreen ? " full screen" : " windowed"));
        foreach (GameObject g in Engine.objects.Where(g => g.activeInHierarchy))
        {
            TextMeshProUGUI text = g.GetComponent<TextMeshProUGUI>();
            Slider slider = g.GetComponent<Slider>();
            if (text == null && slider == null && !UnderCanvas(g.transform.parent)) { continue; }
            output.Append("  " + g.name);
            if (text != null) { output.Append(": \"" + text.text + "\""); }
            if (slider != null) { output.Append(": " + F(slider.value)); }
            output.AppendLine();
        }
    }

    static bool UnderCanvas(Transform t)
    {
        return t != null && (t.name == "Canvas" || UnderCanvas(t.parent));
    }

    static void State(GameObject g, StringBuilder output)
    {
        Vector3 angles = g.transform.eulerAngles;
        output.AppendLine(g.name + " at " + g.transform.position + ", heading " + F(angles.y) + ", pitch " + F(angles.x)
            + (g.transform.localScale.x != 1 ? ", scale " + g.transform.localScale : "") + (g.activeInHierarchy ? "" : ", inactive"));
        Rigidbody rb = g.GetComponent<Rigidbody>();
        if (rb != null)
        {
            output.AppendLine("  velocity " + rb.velocity + ", speed " + F(rb.velocity.magnitude) + ", force " + rb.force);
        }
        output.AppendLine("  enabled: " + string.Join(", ", g.GetComponents<Behaviour>().Where(b => b.enabled).Select(b => b.GetType().Name)));
        foreach (WheelCollider wheel in g.GetComponentsInChildren<WheelCollider>())
        {
            WheelFrictionCurve f = wheel.sidewaysFriction;
            output.AppendLine("  wheel " + wheel.name + ": motor " + F(wheel.motorTorque) + ", brake " + F(wheel.brakeTorque)
                + ", steer " + F(wheel.steerAngle) + ", stiffness " + F(f.stiffness) + ", slip " + F(f.extremumSlip) + "/" + F(f.asymptoteSlip));
        }
        foreach (Renderer r in g.GetComponentsInChildren<Renderer>())
        {
            output.AppendLine("  " + (r is TrailRenderer ? "trail " : "renderer ") + r.name + ": "
                + string.Join(", ", r.materials.Select(m => m == null ? "none" : m.name))
                + (r is TrailRenderer t && t.emitting ? ", emitting" : "") + (r.enabled ? "" : ", off"));
        }
        foreach (AudioSource audio in g.GetComponents<AudioSource>())
        {
            output.AppendLine("  audio pitch " + F(audio.pitch) + (audio.isPlaying ? ", playing" : ", silent"));
        }
        foreach (Behaviour b in g.GetComponents<Behaviour>())
        {
            foreach (AudioMixer mixer in b.GetType().GetFields().Select(f => f.GetValue(b)).OfType<AudioMixer>())
            {
                output.AppendLine("  mixer " + string.Join(", ", mixer.floats.Select(p => p.Key + " " + F(p.Value))));
            }
        }
        CinemachineFreeLook freeLook = g.GetComponent<CinemachineFreeLook>();
        if (freeLook != null) { output.AppendLine("  y axis " + F(freeLook.m_YAxis.Value)); }
        Agent agent = g.GetComponent<Agent>();
        if (agent != null)
        {
            output.AppendLine("  reward " + F(agent.GetCumulativeReward()) + ", episodes " + agent.CompletedEpisodes + " (last reward " + F(agent.lastReward) + ")"
                + ", observations " + string.Join(" ", agent.observations.Select(F)));
        }
    }

    // The editor's gizmo pass: OnDrawGizmos on every active object.
    static void DrawGizmos(StringBuilder output)
    {
        Gizmos.drawn.Clear();
        foreach (Behaviour b in Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<Behaviour>()))
        {
            Engine.Call(b, "OnDrawGizmos");
        }
        foreach (string d in Gizmos.drawn) { output.AppendLine(d); }
    }
}
