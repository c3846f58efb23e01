using UnityEngine;

/// <summary>
/// Runs right at PLAYER.SPEED and jumps on a tap from land. A trap or the camera's bottom edge
/// ends in GameOver, the clear flag in GameClear; after either the player stays stopped.
/// </summary>
public class PlayerScript : MonoBehaviour
{
    private Rigidbody2D Rb;
    private bool JumpFlg = true;
    private bool StopFlg = false;

    void Awake()
    {
        Rb = this.gameObject.GetComponent<Rigidbody2D>();
        Rb.mass = Common.PLAYER.MASS;
        Rb.gravityScale = Common.PLAYER.GRAVITY;
    }

    void Update()
    {
        if(StopFlg)
        {
            return;
        }
        Rb.velocity = new Vector2(Common.PLAYER.SPEED, Rb.velocity.y);
        if(Input.GetMouseButtonDown(0) && !JumpFlg)
        {
            Rb.AddForce(new Vector2(0, Common.PLAYER.JUMP));
            JumpFlg = true;
        }
    }

    void OnCollisionEnter2D(Collision2D coll)
    {
        if(coll.gameObject.tag == "Land")
        {
            JumpFlg = false;
        }
        else if(coll.gameObject.tag == "MainCamera")
        {
            Stop("GameOver");
        }
    }

    void OnTriggerEnter2D(Collider2D coll)
    {
        if(coll.gameObject.tag == "Trap")
        {
            Stop("GameOver");
        }
        else if(coll.gameObject.tag == "Clear")
        {
            Stop("GameClear");
        }
    }

    private void Stop(string message)
    {
        if(StopFlg)
        {
            return;
        }
        StopFlg = true;
        Rb.velocity = Vector2.zero;
        if(message == "GameOver")
        {
            // The best position is the farthest x reached on this stage.
            string key = Singleton<GameManager>.Instance.BestKey();
            if(transform.position.x > PlayerPrefs.GetFloat(key, 0))
            {
                PlayerPrefs.SetFloat(key, transform.position.x);
            }
        }
        ((Component)FindObjectOfType(typeof(StageControllerScript))).gameObject.SendMessage(message);
    }
}
