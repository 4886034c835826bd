using UnityEngine;

public class LevelManager : MonoBehaviour {

    public static LevelManager Instance;
    public GameObject player;

    void Awake () {
        Instance = this;
    }

    // Brings the player back into play after a paid continue.
    public void SpawnPlayer () {
        player.SetActive(true);
    }
}
