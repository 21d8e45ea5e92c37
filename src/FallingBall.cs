/*
 * Drives a player ball that is held kinematic at a set position until the game runs, then falls
 * under physics. Awake subscribes to level and game events and registers with GameManager, and
 * OnDestroy undoes both. While the mouse button or space is held, it pops bubbles within a radius
 * and scores a point for each; otherwise it only marks them. Obstacles either shrink an enlarged
 * ball or end it, coins are picked up, and the level-win trigger wins the game and parks the ball
 * back at startPos.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System;
using System.Collections.Generic;

public class FallingBall : MonoBehaviour
{
    [HideInInspector]
    public Transform trans;

    public Vector3 startPos;
    public float startCircleCastDistance = 2.33f;
    float circleCastDistance = 2.33f;
    
    Rigidbody2D rigid;
    Collider2D collider;
    TrailRenderer trail;

    public SpriteRenderer sprite;

    [HideInInspector]
    public bool bigger;
    
    void Awake()
    {
        trans = transform;

        rigid = GetComponent<Rigidbody2D>();
        collider = GetComponent<Collider2D>();
        trail = GetComponentInChildren<TrailRenderer>();

        LevelManager.Instance.OnLevelLoadStarts += HandleLevelLoadStarts;
        LevelManager.Instance.OnLevelLoadIsDone += HandleLevelLoadIsDone;
        GameManager.Instance.OnGameRun += HandleGameRun;
        GameManager.Instance.OnGameRestart += HandleGameRestart;
        GameManager.Instance.OnGameWin += HandleGameWin;

        GameManager.Instance.AddBall(this);
    }

    void HandleGameRun()
    {
        rigid.isKinematic = false;
        rigid.interpolation = RigidbodyInterpolation2D.Interpolate;

        // Shifts the ball by up to one unit in x and y, so each run starts from a slightly
        // different point.
        trans.Translate(UnityEngine.Random.Range(-1.0f, 1.0f), UnityEngine.Random.Range(-1.0f, 1.0f), 0);

        trail.enabled = true;
        // Clearing drops trail points left over from where the ball was parked.
        trail.Clear();
    }

    void HandleGameRestart()
    {
        ResetRigidbody();
    }

    void Start()
    {
        List<Text> retrievedList = UnityProxy.FindComponents<Text>(this.gameObject);
        if (retrievedList != null)
            LanguageHelper.AddonTMPUGUI(retrievedList);
        // A scene scale within 0.01 of 1.5 means the ball starts enlarged; any other scale is
        // reset to normal size by Bigger(false).
        if (Vector3.Distance(trans.localScale, Vector3.one * 1.5f) < 0.01f)
        {
            Bigger();
        }
        else
            Bigger(false);


    }

    void OnDestroy()
    {
        // The null checks skip unsubscribing from a manager whose instance is no longer found.
        if (LevelManager.Instance != null)
        {
            LevelManager.Instance.OnLevelLoadIsDone -= HandleLevelLoadIsDone;
            LevelManager.Instance.OnLevelLoadStarts -= HandleLevelLoadStarts;
        }

        if (GameManager.Instance != null)
        {
            GameManager.Instance.OnGameRun -= HandleGameRun;
            GameManager.Instance.OnGameRestart -= HandleGameRestart;
            GameManager.Instance.OnGameWin -= HandleGameWin;

            GameManager.Instance.RemoveBall(this);
        }
    }

    void ResetRigidbody(Vector3 pos)
    {
        trail.Clear();
        trail.enabled = false;

        rigid.velocity = Vector2.zero;
        rigid.angularVelocity = 0;
        // Both transform and rigidbody positions are set so the physics state matches the move;
        // making it kinematic holds the ball there until HandleGameRun releases it.
        trans.position = pos;
        rigid.position = pos;
        rigid.isKinematic = true;

        // Reactivation is needed by ContinueGame, since a game over hides the ball.
        gameObject.SetActive(true);
    }

    public bool IsInGame()
    {
        // A ball that is kinematic or inactive counts as out of play.
        if (rigid.isKinematic || (gameObject.activeSelf == false))
            return false;
        return true;
    }

    void ResetRigidbody()
    {
        ResetRigidbody(startPos);
    }

    void HandleLevelLoadStarts()
    {
   
    }

    void HandleGameWin()
    {
        trail.Clear();
        trail.enabled = false;
    }
    
    void HandleLevelLoadIsDone()
    {
        ResetRigidbody();
        collider.enabled = true;
    }

    void OnCollisionEnter2D(Collision2D c)
    {
        var obj = c.gameObject;
        // Obstacles are recognised by a substring of the object name, not by component or tag.
        if (obj.name.Contains("Obstacle"))
        {
            // An enlarged ball survives the hit by removing the obstacle and shrinking back to
            // normal size.
            if(bigger)
            {
                obj.SetActive(false);
                Bigger(false);
            }
            else
            {
                GameOverParticle ps = FallingBallGameOverParticleManager.Instance.GetGameOverParticle();
                ps.Reset();
                ps.trans.position = trans.position;
                ps.gameObject.SetActive(true);

                // With one registered ball the game ends and the ball is hidden rather than
                // destroyed, so ContinueGame can bring it back; with more balls, only this one is
                // destroyed and OnDestroy unregisters it.
                if (GameManager.Instance.balls.Count == 1)
                {
                    GameManager.Instance.GameOver(trans.position, this);
                    gameObject.SetActive(false);
                    Destroy(obj);
                }
                else
                    Destroy(gameObject);
            }
        }
    }

    void OnTriggerEnter2D(Collider2D c)
    {
        var obj = c.gameObject;
        var coin = obj.GetComponent<Coin>();

        // Coins are checked first, are worth one each, and end the handling.
        if(coin != null)
        {
            coin.PickUp(1);
            return;
        }

        if (obj.name.Contains("LevelWin"))
        {
            // In bonus levels the win requires IsLastBallInGame to be true; in other levels any
            // ball reaching the goal wins.
            if (LevelManager.IsBonus())
            {
                if (GameManager.Instance.IsLastBallInGame() == true)
                    GameManager.Instance.GameWin();
            }
            else
                GameManager.Instance.GameWin();

            // The collider is turned off so the goal cannot trigger again; HandleLevelLoadIsDone
            // turns it back on.
            collider.enabled = false;
            ResetRigidbody();
        }
    }

    void Update()
    {
        if (Input.GetMouseButton(0) || Input.GetKey(KeyCode.Space))
        {
            // A cast with zero distance works as an overlap test of radius circleCastDistance
            // around the ball.
            var hits = Physics2D.CircleCastAll(trans.position, circleCastDistance, trans.position, 0);
            foreach (var h in hits)
            {
                var bubble = h.collider.GetComponent<FallingBallBubble>();
                if (bubble != null)
                {
                    // Disable turns the bubble's collider off, so it is not caught and scored
                    // again in later frames.
                    bubble.Disable();

                    PointsManager.Instance.AddPoint();
                }
            }
        }
        else
        {
            var hits = Physics2D.CircleCastAll(trans.position, circleCastDistance, trans.position, 0);
            foreach (var h in hits)
            {
                var bubble = h.collider.GetComponent<FallingBallBubble>();
            
                // Marking again restarts the bubble's short revert timer, so bubbles near a ball
                // stay marked until it moves away.
                if (bubble != null)
                {
                    if (!bubble.IsMarked)
                        bubble.Mark();
                    else
                        bubble.Mark();
                }
            }
        }
    }

    public void Bigger(bool enable = true)
    {
        // The hit radius scales with the ball: with the default 2.33 it becomes 2.33 × 1.5 ≈ 3.5
        // when enlarged.
        bigger = enable;
	    if (enable)
        {
            trans.localScale = Vector3.one * 1.5f;
		    circleCastDistance = startCircleCastDistance * 1.5f;
		}
        else
        {
            trans.localScale = Vector3.one;
		    circleCastDistance = startCircleCastDistance;
		}
    }

    public void ContinueGame(Vector3 gameOverPos)
    {
        // The ball reappears where the game ended and stays kinematic until the next run event.
        ResetRigidbody(gameOverPos);
    }
}
