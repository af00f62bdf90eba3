/*
 * Spawns random hazard prefabs at a fixed distance interval and scrolls them left at the runner's
 * speed. Each hazard box-casts for the player and ends the game on a hit. Hazards past x = -20 are
 * destroyed. Movement scales with Time.deltaTime, so nothing moves while timeScale is 0. Play
 * clears every active hazard.
 */
using System.Collections.Generic;
using UnityEngine;

public partial class HazardTosser : MonoBehaviour
{
    public GameObject gameRunner;
    public Transform[] hazardList;
    public LayerMask playerLayerMask;
    private float timer, hazardSpace, randomSpace, deleteDistance;
    private List<Transform> activeHazards, destroyThese;

    void Start()
    {
        timer = 0;
        hazardSpace = 7f;
        randomSpace = 0;
        deleteDistance = -20;

        activeHazards = new List<Transform>();
        destroyThese = new List<Transform>();
    }

    void Update()
    {
        timer += Time.deltaTime;

        randomSpace = UnityEngine.Random.Range(3f, 5f) - UnityEngine.Random.Range(0f, 2f);

        // The interval in seconds is distance over speed: 7 / 5 = 1.4 s between tosses.
        if (timer >= hazardSpace/gameRunner.GetComponent<GameRunner>().GetSpeed())
        {
            // Subtracting rather than zeroing keeps the leftover time, so the spacing does not
            // drift with frame length.
            timer -= hazardSpace/gameRunner.GetComponent<GameRunner>().GetSpeed();
            Toss();
        }

        foreach (Transform t in activeHazards)
        {
            t.Translate(new Vector2(gameRunner.GetComponent<GameRunner>().GetSpeed() * -1 * Time.deltaTime, 0));

            // The hazard's own collider box is cast 0.1 units upward against the player layer
            // only.
            RaycastHit2D hazardHit = Physics2D.BoxCast(t.transform.GetComponent<BoxCollider2D>().bounds.center, t.transform.GetComponent<BoxCollider2D>().bounds.size, 0f, Vector2.up, 0.1f, playerLayerMask);

            if (hazardHit.collider != null)
            {
                gameRunner.GetComponent<GameRunner>().GameOver();
            }

            if (t.position.x < deleteDistance)
            {
                // Removal is deferred because changing activeHazards inside its foreach would
                // throw.
                destroyThese.Add(t);
            }
        }

        foreach (Transform t in destroyThese)
        {
            activeHazards.Remove(t);
            Destroy(t.gameObject);
        }

        destroyThese = new List<Transform>();
    }

    private void Toss()
    {
        Transform toss = hazardList[UnityEngine.Random.Range(0, hazardList.Length)];
        // worldPositionStays true parents the copy here while keeping the prefab's world position.
        activeHazards.Add(Instantiate(toss, transform, true));
    }

    public void Play()
    {
        foreach (Transform t in activeHazards)
        {
            Destroy(t.gameObject);
        }

        activeHazards = new List<Transform>();
    }
}
