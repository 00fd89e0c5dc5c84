/*
 * Returns an inspector-set disease spawn task by index; an index outside the list throws.
 */
using System.Collections.Generic;
using UnityEngine;

public class SpawnTasksController : MonoBehaviour
{
    [SerializeField] private List<DiseasesSpawnTask> _spawnTasks;
    
    public DiseasesSpawnTask GetSpawnTask(int taskIndex)
    {
        return _spawnTasks[taskIndex];
    }
}
