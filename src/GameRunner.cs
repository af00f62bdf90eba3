/*
 * Freezes or unfreezes the game through Time.timeScale, starting paused and resuming on Down,
 * Space or Up. GameOver marks the player dead and pauses. Play resets the player and hazards
 * before time restarts. Hazards read GetSpeed for spacing and scrolling.
 */
using UnityEngine;

public partial class GameRunner : MonoBehaviour
{
    public GameObject player, hazardTosser;
    private bool paused;

    void Start()
    {
        Pause();
    }

    void Update()
    {
        // Update still runs each frame when timeScale is 0, so this key check works while frozen.
        if (paused)
        {
            if (Input.GetKeyDown(KeyCode.DownArrow) ||
                Input.GetKeyDown(KeyCode.Space)     ||
                Input.GetKeyDown(KeyCode.UpArrow))
            {
                Play();
            }
        }
    }

    public float GetSpeed()
    {
        return 5f;
    }

    public void GameOver()
    {
        player.GetComponent<Player>().NotAlive();

        Pause();
    }

    public void Pause()
    {
        Time.timeScale = 0;
        paused = true;
    }

    public void Play()
    {
        player.GetComponent<Player>().Play();
        hazardTosser.GetComponent<HazardTosser>().Play();

        Time.timeScale = 1;
        paused = false;
    }
}
