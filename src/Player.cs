/*
 * Reads Down, Space and Up to crouch, jump or fast-fall. A short downward box cast against the
 * floor layer decides grounding, and that gates jumping, crouching and the sprite choice. Every
 * 0.125 s the leg index toggles, and the sprite is picked from a 2x2 table by crouch state and
 * leg. NotAlive shows the dead sprite until Play clears it.
 */
using UnityEngine;

public partial class Player : MonoBehaviour
{
    public Sprite run1, run2, duck1, duck2, jump, dead;
    public float sizeX, sizeY, duckSizeX, duckSizeY;
    public LayerMask floorLayerMask;
    private Rigidbody2D rigidbody2d;
    private BoxCollider2D boxCollider2d;
    private Sprite[,] sprites;
    private int leg, duck;
    private float timer, duckOffset, fastFallForce;
    private bool extinct, fallFaster;

    void Start()
    {
        rigidbody2d = transform.GetComponent<Rigidbody2D>();
        boxCollider2d = transform.GetComponent<BoxCollider2D>();
        // Rows are indexed by duck (0 run, 1 crouch) and columns by leg.
        sprites = new Sprite[,] {{run1, run2}, {duck1, duck2}};
        leg = 0;
        duck = 0;
        // This is negative, for example sizeY 1 and duckSizeY 0.6 give -0.4, so crouching moves
        // the body down and Stand moves it back by the same amount.
        duckOffset = (sizeY - duckSizeY) * -1;
        fastFallForce = -10f;
        extinct = false;
    }

    void Update()
    {
        timer += Time.deltaTime;

        if (Input.GetKeyDown(KeyCode.DownArrow))
        {
            Crouch();
        }

        // The duck check stops a release after an airborne press, which fast-falls instead of
        // crouching, from lifting the player.
        if (Input.GetKeyUp(KeyCode.DownArrow) && duck == 1)
        {
            Stand();
        }

        if (Input.GetKeyUp(KeyCode.DownArrow) || IsGrounded())
        {
            fallFaster = false;
        }

        if (IsGrounded())
        {
            if (Input.GetKeyDown(KeyCode.Space) ||
                Input.GetKeyDown(KeyCode.UpArrow))
            {
                Jump();
            }
        }

        if (fallFaster)
        {
            FallFast();
        }

        DoLooks();
    }

    private void DownKeyDown()
    {
    }

    private void Crouch()
    {
        if (IsGrounded())
        {
            duck = 1;
            boxCollider2d.size = new Vector2(duckSizeX, duckSizeY);
            transform.Translate(new Vector2(0, duckOffset));
        }
        else
        {
            // Upward velocity is zeroed so the fast fall starts at once, while a downward velocity
            // is kept.
            if (rigidbody2d.velocity.y > 0)
            {
                rigidbody2d.velocity = Vector2.up * 0;
            }
            fallFaster = true;
        }
    }

    private void Stand()
    {
        duck = 0;
        boxCollider2d.size = new Vector2(sizeX, sizeY);
        transform.Translate(new Vector2(0, duckOffset * -1));
    }

    private void Jump()
    {
        float jump = 10;
        rigidbody2d.velocity = Vector2.up * jump;
    }

    private void FallFast()
    {
        // Moves the transform directly at 10 units per second, on top of gravity.
        transform.Translate(new Vector2(0, Time.deltaTime * fastFallForce));
    }

    private void DoLooks()
    {
        if (timer > 0.125f)
        {
            // Subtracting keeps the remainder, and leg alternates 0, 1, 0.
            timer -= 0.125f;
            leg++;
            leg %= 2;
        }

        if (extinct)
        {
            gameObject.GetComponent<SpriteRenderer>().sprite = dead;
        }
        else if (IsGrounded())
        {
            gameObject.GetComponent<SpriteRenderer>().sprite = sprites[duck, leg];
        }
        else
        {
            gameObject.GetComponent<SpriteRenderer>().sprite = jump;
        }
    }

    private bool IsGrounded()
    {
        // The collider's own box is cast 0.1 units down, and any floor-layer hit counts as
        // grounded.
        RaycastHit2D floor = Physics2D.BoxCast(boxCollider2d.bounds.center, boxCollider2d.bounds.size, 0f, Vector2.down, 0.1f, floorLayerMask);
        return floor.collider != null;
    }

    public void NotAlive()
    {
        extinct = true;
    }

    public void Play()
    {
        extinct = false;
    }
}
