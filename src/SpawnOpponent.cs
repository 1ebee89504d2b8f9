/*
 * Holds a spawn start point, an end point and a spawning flag that StartSpawn sets and StopSpawn
 * clears.
 */
using UnityEngine;

public class SpawnOpponent : MonoBehaviour {
    [SerializeField] private Transform m_startPointSpawn;
    [SerializeField] private Transform m_endPoint;

    private bool m_isSpawning = false;

    void Update() {
    }

    public void StartSpawn() {
        m_isSpawning = true;
    }

    public void StopSpawn() {
        m_isSpawning = false;
    }
}
