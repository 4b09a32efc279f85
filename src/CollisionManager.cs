/*
 * Drives gameplay reactions to the player touching trigger zones, choosing what to do from
 * substrings of the trigger object's own name. Rails switch both skater models to grind animations
 * on entry, keep them during contact, and restore riding clips and award rail points on exit. Kill
 * zones and rail hits respawn the player through CheckpointManager while more than one try
 * remains, otherwise end the game. The finish trigger freezes the player, swaps ramp effects and
 * hands scoring to ScoreManager.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class CollisionManager : MonoBehaviour
{
    /// <summary>
    /// Only objects tagged Player are handled, and the name tests run in order, so the first
    /// matching substring wins.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.tag == "Player")
        {
            if (transform.name.Contains("RAIL_Obj"))
            {
                // Each model is stopped before its grind loop is played.
                NinjaMovementScript.Instance.Skater_Boy.GetComponent<Animation>().Stop();
                NinjaMovementScript.Instance.Skater_Boy.GetComponent<Animation>().Play("Boy_Grind_loop");
                NinjaMovementScript.Instance.Skater_Girl.GetComponent<Animation>().Stop();
                NinjaMovementScript.Instance.Skater_Girl.GetComponent<Animation>().Play("noseGrindLoop");
            }
            else if (transform.name.Contains("KillZone_001"))
            {
                // Kill zones and rail hits share one rule: respawn while tries remain, otherwise
                // end the run.
                if (canRespawn())
                {
                    RespawnPlayer();
                }
                else
                {
                    InitiateGameOver();
                }
            }
            else if (transform.name.Contains("RAIL_Hit"))
            {
                if (canRespawn())
                {
                    RespawnPlayer();
                }
                else
                {
                    InitiateGameOver();
                }
            }
            else if(transform.name.Contains("GameOverTrigger"))
            {
                Debug.Log("Should Game Over");
                InitiateLevelComplete();
            }
           
        }
       
    }
   void OnTriggerStay2D(Collider2D other)
    {
        if (other.gameObject.tag == "Player")
        {
            if(transform.name.Contains("RAIL_Obj"))
            {
                NinjaMovementScript.Instance.Skater_Boy.GetComponent<Animation>().Play("Boy_Grind_loop");
                NinjaMovementScript.Instance.Skater_Girl.GetComponent<Animation>().Play("noseGrindLoop");
            }
        }
    }
    private void OnTriggerExit2D(Collider2D other)
    {
        if (other.gameObject.tag == "Player")
        {
            if (transform.name.Contains("RAIL_Obj"))
            {
                NinjaMovementScript.Instance.Skater_Boy.GetComponent<Animation>().Stop();
                NinjaMovementScript.Instance.Skater_Boy.GetComponent<Animation>().Play("Boy_PushSlow");
                NinjaMovementScript.Instance.Skater_Girl.GetComponent<Animation>().Stop();
                NinjaMovementScript.Instance.Skater_Girl.GetComponent<Animation>().Play("skate");
                // Rail points are added only on exit, so one grind scores once however long it
                // lasts.
                ScoreManager.Instance.score_RailSlide();
            }
        }
    }
    bool canRespawn()
    {
        // With 5 tries this returns true; with 1 it returns false and the caller ends the game.
        if(GameplayManager.Instance.NoOfTries > 1)
        {
            return true;
        }
        else
        {
            return false;
        }
    }
    void WalkPlayer()
    {
    }
    void StopPlayer()
    {
    }
    void RespawnPlayer()
    {
        CheckpointManager.Instance.RespawnPlayer();
    }
    void RestartScene()
    {
        SceneManager.LoadScene(0);
    }
    void InitiateLevelComplete()
    {
        // The player is moved to the PlayerPos object and its speed set to zero before scoring
        // starts.
        Transform PlayerPos = GameObject.Find("PlayerPos").transform;
        NinjaMovementScript.Instance.transform.position = PlayerPos.position;
        NinjaMovementScript.Instance.GetComponent<NinjaMovementScript>().PlayerSpeed = 0.0f;
        NinjaMovementScript.Instance.Skater_Girl.GetComponent<Animation>().Stop();
        // Child 3 of GameOver_Ramp is switched off two seconds from now, while child 4 is switched
        // on at once; both depend on that child order.
        Invoke("disableRampPreFX", 2.0f);
        enableRampPostFX();
        ScoreManager.Instance.CalculateScore();
        ScoreManager.Instance.isGameOver = true;

    }
    void disableRampPreFX()
    {
        GameObject.Find("GameOver_Ramp").transform.GetChild(3).gameObject.SetActive(false);

    }
    void enableRampPostFX()
    {
        GameObject.Find("GameOver_Ramp").transform.GetChild(4).gameObject.SetActive(true);
    }
    void InitiateGameOver()
    {
        NinjaMovementScript.Instance.GetComponent<NinjaMovementScript>().PlayerSpeed = 0.0f;
        NinjaMovementScript.Instance.Skater_Girl.GetComponent<Animation>().Stop();
        // Shows the stars already stored for world 1's current unlocked level, not a result from
        // this run.
        ScoreManager.Instance.ShowPublicMedals(PrefsManager.Instance.GetLevelStars(1, PrefsManager.Instance.GetUnlockedLevels(1)));
        GameplayManager.Instance.Gameover();

    }
}
