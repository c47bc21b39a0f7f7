using UnityEngine;
using UnityEngine.UI;

public class GameMenu : MonoBehaviour
{
    // HUD texts that VehicleCamera fills.
    public Text bulletsText;
    public Text healthText;
    public Text shieldText;

    // Seconds of play; the zombies' drain on the car grows with it.
    [HideInInspector]
    public float gameTimer;
    // Once set, the run is over: the timer stops and the game stands still.
    [HideInInspector]
    public bool GameFinish;

    void Awake()
    {
        Time.timeScale = 1;
    }

    void Update()
    {
        if (GameFinish)
        {
            Time.timeScale = 0;
        }
        else
        {
            gameTimer += Time.deltaTime;
        }
    }
}
