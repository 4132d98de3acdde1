/*
 * Adds CompleteLevel mission progress to the scene's level controller every time any collider
 * enters this trigger.
 */
using UnityEngine;

public class LevelCompleteTrigger : MonoBehaviour
{
    LevelSceneController levelScene;

    void Start()
    {
        levelScene = FindObjectOfType<LevelSceneController>();
    }

    void OnTriggerEnter(Collider other)
    {
        levelScene.AddMissionProgress(MissionModel.LevelTaskEnum.CompleteLevel);
    }
}
