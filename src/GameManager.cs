using UnityEngine;

/// <summary>
/// The round's state shared by the Game scene's scripts. Statics outlive a scene load, so Awake
/// starts a new round each time the scene loads.
/// </summary>
public class GameManager : MonoBehaviour {

    public static UIManager _UIManager;
    public static int _gotCoin;
    public static bool isGameOver;
    public static int _heart;

    void Awake () {
        isGameOver = false;
        _heart = 3;
        _gotCoin = PlayerPrefs.GetInt("Coin");
    }
}
