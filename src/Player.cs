/*
 * Moves the player right at a constant speed and reacts to clicks according to the level's mode: a
 * jump force, a mirror flip across y = 0, or a gravity flip. It stays kinematic and hidden until
 * GameManager calls Play. The first collision after that starts running and camera follow, and
 * touching an object tagged Dead reports game over. Stop and Reset undo this state between levels.
 */
using UnityEngine;

public class Player : MonoBehaviour
{
    [Tooltip("speed of the player")]
    public float speed = 3;

    [Tooltip("Which layers are consider as ground")]
    public LayerMask whatIsGround;

    [Tooltip("gravity for player")]
    public float gravity = 3f;

    public float jumpForce = 500f;

    public GameObject DeadFx;

    public GameObject PlayerImage;

    [Header("Sound")]
    public AudioClip soundJump;

    public AudioClip soundDead;

    public AudioClip soundSuccess;

    public AudioClip soundDrop;

    private bool allowCollider;

    private bool isGrounded;

    private bool playing;

    private Rigidbody2D rig;

    private Animator anim;

    private float height;

    private Vector3 originalPos;

    private CameraManager cam;

    private void Start()
    {
        originalPos = transform.position;

        rig = GetComponent<Rigidbody2D>();
        rig.gravityScale = gravity;
        // Kinematic until Play, so the player does not fall while the platform slides in.
        rig.isKinematic = true;

        anim = GetComponent<Animator>();
        // The collider height is the distance the player moves when gravity flips.
        height = GetComponent<BoxCollider2D>().size.y;

        PlayerImage.SetActive(false);

        cam = FindObjectOfType<CameraManager>();
    }

    /// <summary>
    /// Play the game
    /// </summary>
    public void Play()
    {
        rig.isKinematic = false;
        PlayerImage.SetActive(true);
        allowCollider = true;
    }

    private void Update()
    {
        if (playing)
        {
            if (Input.GetMouseButtonDown(0) && isGrounded)
            {
                switch (GameManager.instance.playerMode)
                {
                    case GameManager.PlayerMode.Jump:
                        rig.AddForce(new Vector2(0, jumpForce));
                        cam.PlayerJump();
                        SoundManager.PlaySfx(soundJump);
                        break;
                    case GameManager.PlayerMode.Mirror:
                        // Mirrors y across zero, e.g. 1.5 becomes -1.5, and inverts scale and
                        // gravity so the player stands upside down on the other side.
                        transform.position = new Vector3(transform.position.x, transform.position.y * -1, transform.position.z);
                        transform.localScale = new Vector3(1, transform.localScale.y * -1, 1);
                        rig.gravityScale *= -1;
                        SoundManager.PlaySfx(soundJump);
                        break;
                    case GameManager.PlayerMode.Gravity:
                        // A scale y of 1 means upright, so the player shifts up by its height
                        // before flipping; otherwise it shifts down.
                        if (transform.localScale.y == 1)
                        {
                            //up
                            transform.position = new Vector2(transform.position.x, transform.position.y + height);
                        }
                        else
                        {
                            //down
                            transform.position = new Vector2(transform.position.x, transform.position.y - height);
                        }
                        transform.localScale = new Vector3(1, transform.localScale.y * -1, 1);
                        rig.gravityScale *= -1;
                        SoundManager.PlaySfx(soundJump);
                        break;
                    default:
                        break;
                }
            }
        }
    }

    private void FixedUpdate()
    {
        if (playing)
        {
            // Moves along the local x axis: at speed 3.5 that is 3.5 units per second.
            transform.Translate(speed * Time.fixedDeltaTime, 0, 0);
        }

        //isGrounded?
        if (Physics2D.OverlapCircle(transform.position, 0.5f, whatIsGround))
        {
            isGrounded = true;
        }
        else
        {
            isGrounded = false;
        }

        // isGrounded comes from a circle of radius 0.5 at the player's position tested against
        // whatIsGround. It is refreshed every physics step, playing or not, and Update accepts a
        // click only while it is true.
        anim.SetBool("isGrounded", isGrounded);
    }

    private void OnCollisionEnter2D(Collision2D other)
    {
        if (allowCollider)
        {
            //1st start the game
            if (!playing)
            {
                // The first collision after Play starts running and camera follow; allowCollider
                // keeps collisions before Play from doing this.
                playing = true;
                SoundManager.PlaySfx(soundDrop);
                FindObjectOfType<CameraManager>().Follow();
            }

            //Dead
            if (other.gameObject.CompareTag("Dead"))
            {
                Instantiate(DeadFx, transform.position, Quaternion.identity);
                // GameOver calls Stop, which clears allowCollider, so further hits are ignored.
                GameManager.instance.GameOver();
            }
        }
    }

    //Stop
    public void Stop()
    {
        playing = false;
        allowCollider = false;
        PlayerImage.SetActive(false);
        rig.isKinematic = true;

        // GameManager sets the state before calling Stop, so success and death get different
        // sounds.
        if (GameManager.CurrentState == GameManager.GameState.Success)
        {
            SoundManager.PlaySfx(soundSuccess);
        }
        else
        {
            SoundManager.PlaySfx(soundDead);
        }
    }

    public void Reset()
    {
        // Restores the start position, upright scale and positive gravity, undoing any Mirror or
        // Gravity flips.
        transform.position = originalPos; 
        transform.localScale = Vector3.one;
        rig.gravityScale = gravity;
    }
}
