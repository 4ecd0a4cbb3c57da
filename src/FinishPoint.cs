/*
 * Ends the level only once, when an object tagged Player enters this trigger while the game is
 * Playing: it spawns the finish effect and reports success to GameManager.
 */
using UnityEngine;

public class FinishPoint : MonoBehaviour
{
    public GameObject finishFX;

    private bool complete;

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.CompareTag("Player") && !complete && GameManager.CurrentState == GameManager.GameState.Playing)
        {
            complete = true;
            Instantiate(finishFX, transform.position, Quaternion.identity);
            GameManager.instance.GameSuccess();

            enabled = false;
        }
    }
}
