/*
 * Starts the scene's music source and destroys the object named ReSpawnManager, which persists
 * across loads. Disabling this object clears the music's playing flag.
 */
using UnityEngine;

public class ReSpawnDestroyer : MonoBehaviour {

    BetterMusicSource _MenuMusicSource;

    void Start()
    {
        _MenuMusicSource = FindObjectOfType<BetterMusicSource>();
        _MenuMusicSource.PlayMusic();

        Destroy(GameObject.Find("ReSpawnManager"));
    }

    void OnDisable()
    {
        _MenuMusicSource.isPlaying = false;
    }
}
