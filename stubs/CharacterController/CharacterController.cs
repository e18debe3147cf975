// Plain stand-in for the raycast character controller plug-in (RaycastCharacterInput,
// RaycastCharacterController2D, Platform2D), written from its callers in src/. No physics: the
// controller moves its character along x by its input, and a jump press lifts the character, which
// falls back to where it started; a platform moves by its velocity.
using UnityEngine;

public class RaycastCharacterInput : MonoBehaviour
{
    public float x;
    public float y;
    public bool jumpButtonHeld;
    public bool jumpButtonDown;
    public bool dropFromPlatform;
    public bool swimButtonDown;
}

public class RaycastCharacterController2D : MonoBehaviour
{
    public float speed = 10f;
    public float jumpHeight = 2f;
    public float fallSpeed = 4f;

    /// <summary>The sign of the last move along x.</summary>
    public int CurrentDirection { get; private set; }

    RaycastCharacterInput input;
    float groundY;
    bool airborne;

    void Start()
    {
        input = GetComponent<RaycastCharacterInput>();
    }

    void Update()
    {
        if (input.x != 0)
        {
            transform.Translate(input.x * speed * Time.deltaTime, 0, 0);
            CurrentDirection = input.x > 0 ? 1 : -1;
        }
        Vector3 p = transform.localPosition;
        if (airborne)
        {
            transform.Translate(0, -fallSpeed * Time.deltaTime, 0);
            if (transform.localPosition.y <= groundY)
            {
                transform.localPosition = new Vector3(p.x, groundY, p.z);
                airborne = false;
            }
        }
        else if (input.jumpButtonDown)
        {
            groundY = p.y;
            airborne = true;
            transform.Translate(0, jumpHeight, 0);
        }
    }
}

public class Platform2D : MonoBehaviour
{
    public Transform myTransform;
    public Vector3 velocity;

    void Start()
    {
        myTransform = transform;
        DoStart();
    }

    void Update()
    {
        DoUpdate();
        myTransform.Translate(velocity * Time.deltaTime);
    }

    protected virtual void DoStart() { }

    protected virtual void DoUpdate() { }

    /// <summary>The transform a character standing on the platform moves with; none here.</summary>
    public virtual Transform ParentOnStand(RaycastCharacterController2D character) { return null; }
}
