/*
 * Tracks, for each object in players, the index of the next checkpoint it must pass, going back to
 * 0 after the last one; reversed flips the list order once in Awake.
 */
using System.Collections.Generic;
using UnityEngine;

public class CheckpointManager : MonoBehaviour
{
    public List<GameObject> checkpoints;
    public List<GameObject> players;    

    /// <summary>
    /// Parallel to players: entry i belongs to players[i].
    /// </summary>
    private int[] currentCheckpoint;

    public bool reversed;

    private void Awake(){
        currentCheckpoint = new int[players.Count];
        for(int i = 0; i<currentCheckpoint.Length; i++){
            currentCheckpoint[i] = 0;
        }
        if(reversed){
            checkpoints.Reverse();
        }
    }

    public void triggerResponse(GameObject checkpoint, GameObject player){
        // Objects not in players are ignored; CheckpointSingle passes the entering collider's
        // parent.
        if(players.IndexOf(player) == -1){
            return;
        }
        int currentIndex = currentCheckpoint[players.IndexOf(player)];
        int checkpointIndex = checkpoints.IndexOf(checkpoint);

        if(currentIndex == checkpointIndex){
            if(player.TryGetComponent<AI_Agent>(out var agent)){
                agent.CorrectCheckpoint();
            }
            // Wraps around: with 5 checkpoints, passing index 4 sets the counter back to 0.
            currentCheckpoint[players.IndexOf(player)] = (currentCheckpoint[players.IndexOf(player)]+1)%checkpoints.Count;

        
        }
        else{
            // Any out-of-order checkpoint, including one already passed, penalises an agent
            // without changing its counter.
            if(player.TryGetComponent<AI_Agent>(out var agent)){
                agent.WrongCheckpoint();
            }
        }

    }

    public GameObject getNextCheckpoint(GameObject player){
        int index = currentCheckpoint[players.IndexOf(player)];
        return checkpoints[index];
    }

    public void ResetCheckpoints(){
        for(int i = 0; i<currentCheckpoint.Length; i++){
            currentCheckpoint[i] = 0;
        }
    }


}
