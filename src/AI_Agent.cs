/*
 * ML-Agents car driver: it observes how well its heading matches the next checkpoint's forward
 * direction, maps two discrete action branches to throttle and steering passed to
 * AI_Physics.setInput, and is rewarded or penalised by CheckpointManager and by wall collisions.
 * Each episode respawns the car near spawnPoint and resets the checkpoint counters. Heuristic
 * turns keyboard axes into the same action codes for manual testing.
 */
using UnityEngine;
using Unity.MLAgents;
using Unity.MLAgents.Sensors;
using Unity.MLAgents.Actuators;
using System;

public class AI_Agent : Agent
{
    private AI_Physics phy;
    [SerializeField] private Transform spawnPoint;
    [SerializeField] private GameObject checkpointManager;
    private int wallHits = 0;
    private float timeStuck = 0f;

    private void Awake(){
        phy = GetComponent<AI_Physics>();
    }

    public override void OnEpisodeBegin(){
        // Spawns up to 5 units either side of spawnPoint along world X, so episodes start from
        // varied positions.
        transform.position = spawnPoint.position + new Vector3(UnityEngine.Random.Range(-5f,5f),0f,0f);
        phy.ResetCar();
        transform.forward = spawnPoint.forward;
        // ResetCheckpoints clears the counter of every object the manager tracks, not just this
        // agent's.
        checkpointManager.GetComponent<CheckpointManager>().ResetCheckpoints();
        wallHits = 0;
        timeStuck = 0f;
    }


    public override void CollectObservations(VectorSensor sensor){
        // The single observation is a dot product of unit vectors in [-1,1]: 1 when facing along
        // the next checkpoint's forward, -1 when facing the opposite way.
        Vector3 checkpointForward = checkpointManager.GetComponent<CheckpointManager>().getNextCheckpoint(gameObject).transform.forward;
        float dot = Vector3.Dot(transform.forward,checkpointForward);
        sensor.AddObservation(dot);
    }

    public void CorrectCheckpoint(){
        AddReward(1f);
    }

    public void WrongCheckpoint(){
        AddReward(-5f);
    }

    public override void OnActionReceived(ActionBuffers actions){

        float forward = 0f;
        float steering = 0f;

        // Branch 0: 0 = coast, 1 = forward, 2 = reverse; branch 1: 0 = straight, 1 = positive
        // steering, 2 = negative. Any other code leaves the value at 0.
        switch(actions.DiscreteActions[0]){
            case 0:
                forward = 0f;
                break;
            case 1:
                forward = 1f;
                break;
            case 2:
                forward = -1f;
                break;
        }

        switch(actions.DiscreteActions[1]){
            case 0:
                steering = 0f;
                break;
            case 1:
                steering = 1f;
                break;
            case 2:
                steering = -1f;
                break;
        }

        phy.setInput(forward, steering);
    }

    public override void Heuristic(in ActionBuffers actionsOut){
        int gas = (int)Input.GetAxisRaw("Vertical");
        int steer = (int)Input.GetAxisRaw("Horizontal");

        // Converts a raw axis value of -1, 0 or 1 into an action code, e.g. Vertical -1 becomes
        // code 2 (reverse).
        switch(gas){
            case 0:
                gas = 0;
                break;
            case 1:
                gas = 1;
                break;
            case -1:
                gas = 2;
                break;
        }

        switch(steer){
            case 0:
                steer = 0;
                break;
            case 1:
                steer = 1;
                break;
            case -1:
                steer = 2;
                break;
        }

        ActionSegment<int> act = actionsOut.DiscreteActions;
        act[0] = gas;
        act[1] = steer;
    
    }

    void OnCollisionEnter(Collision collision){
        if(collision.gameObject.tag == "AI_wall"){
            AddReward(-0.5f);
            wallHits++;
        }
        // Checked on every collision, so the 20th wall hit adds -3 and ends the episode.
        if(wallHits >= 20){
            AddReward(-3f);
            EndEpisode();
        }

    }

    void OnCollisionStay(Collision collision){
        if(collision.gameObject.tag == "AI_wall"){
            AddReward(-0.1f);
            // Leaving the wall does not reset timeStuck, so contact time adds up over the episode
            // until OnEpisodeBegin; more than 5 s in total ends it.
            timeStuck += Time.deltaTime;
            if(timeStuck>5f){
                AddReward(-10f);
                EndEpisode();
            }
        }
    }


}
