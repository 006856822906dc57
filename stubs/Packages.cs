// Stand-in for the engine's packages: UI, TextMeshPro, Cinemachine and ML-Agents.
using System.Collections.Generic;
using UnityEngine;

namespace UnityEngine.UI
{
    // The value stays within minValue..maxValue; a change is told to onValueChanged.
    public class Slider : MonoBehaviour
    {
        public float minValue = 0f;
        public float maxValue = 1f;
        // Host side: what the scene joins to the slider's value-changed event.
        public System.Action<float> onValueChanged;
        float current;
        public float value
        {
            get { return current; }
            set
            {
                float clamped = Mathf.Clamp(value, minValue, maxValue);
                if (clamped == current) { return; }
                current = clamped;
                onValueChanged?.Invoke(current);
            }
        }
        public bool IsActive() { return isActiveAndEnabled; }
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : MonoBehaviour
    {
        public string text = "";
    }
}

namespace Cinemachine
{
    public struct AxisState
    {
        public float Value;
    }

    public class CinemachineFreeLook : MonoBehaviour
    {
        public AxisState m_YAxis;
    }
}

namespace Unity.MLAgents.Sensors
{
    public class VectorSensor
    {
        internal List<float> observations = new List<float>();
        public void AddObservation(float observation) { observations.Add(observation); }
    }
}

namespace Unity.MLAgents.Actuators
{
    public struct ActionSegment<T> where T : struct
    {
        readonly T[] values;
        public ActionSegment(T[] values) { this.values = values; }
        public T this[int index] { get { return values[index]; } set { values[index] = value; } }
    }

    public struct ActionBuffers
    {
        public ActionSegment<int> DiscreteActions { get; }
        public ActionBuffers(ActionSegment<int> discreteActions) { DiscreteActions = discreteActions; }
    }
}

namespace Unity.MLAgents
{
    using Unity.MLAgents.Actuators;
    using Unity.MLAgents.Sensors;

    // There is no trained model or trainer here: each physics step the actions come from Heuristic.
    public class Agent : MonoBehaviour
    {
        // Host side: the number of discrete action branches, the last observations, and the
        // cumulative reward of the last ended episode, as a trainer records it.
        public int discreteBranches;
        public List<float> observations = new List<float>();
        public float lastReward;
        float reward;
        int completed;
        bool running;

        public virtual void OnEpisodeBegin() { }
        public virtual void CollectObservations(VectorSensor sensor) { }
        public virtual void OnActionReceived(ActionBuffers actions) { }
        public virtual void Heuristic(in ActionBuffers actionsOut) { }

        public void AddReward(float increment) { reward += increment; }
        public float GetCumulativeReward() { return reward; }
        public int CompletedEpisodes { get { return completed; } }

        // The next episode begins at once.
        public void EndEpisode()
        {
            completed++;
            lastReward = reward;
            reward = 0f;
            OnEpisodeBegin();
        }

        internal void Step()
        {
            if (!running)
            {
                running = true;
                reward = 0f;
                OnEpisodeBegin();
            }
            VectorSensor sensor = new VectorSensor();
            CollectObservations(sensor);
            observations = sensor.observations;
            ActionBuffers actions = new ActionBuffers(new ActionSegment<int>(new int[discreteBranches]));
            Heuristic(in actions);
            OnActionReceived(actions);
        }
    }
}
