/*
 * Rigidbody character controller. Update reads input, selects the force scale from the modifier
 * keys, handles jumps, turns ForwardPoint toward the input heading and tilts the body with
 * RotatePony. FixedUpdate applies a hover force that keeps the body above the ground and a
 * movement force along the input direction, using the direction vector that Update stores.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Animations.Rigging;

public class LegManagerTest : MonoBehaviour
{
    [SerializeField, Range(1, 5)]
    private float RotateLenght = 2.7f;
    [SerializeField] private Transform FrontPoint;
    [SerializeField] private Transform BackPoint;
    [SerializeField] private List<Transform> go;
    [SerializeField] private DampedTransform damp;
    [SerializeField] private Transform HightPoint;
    [SerializeField] private List<Transform> Points;
    [SerializeField] private Transform root;
    [SerializeField, Range(1, 5)] private float height = 1;
    [SerializeField, Range(10,700)] private float force = 10;
    [SerializeField, Range(1, 20)] private float Jumpforce = 5;
    [SerializeField, Range(1, 50)] private float hop = 5;
    [SerializeField] private float BackLegStepDistance = 0.66f;
    [SerializeField] private Transform ForwardPoint;
    [SerializeField, Range(0, 1)] private float velocity = 0.355f;
    [SerializeField, Range(1, 550)] private float velocityRIG = 125f;
    private Vector3 direction;
    private Rigidbody rig;

    private bool h0 = false;
    private bool h1 = false;
    private bool h2 = false;
    private bool h3 = false;
    private int currentHoof = 0;

    int nextHoof = 2;
    bool inAir = false;

    public bool air { get { return inAir; } }

    public float angle;

    void Start()
    {
        rig = GetComponent<Rigidbody>();
        h0 = h1 = h2 = h3 = false;
    }

    /// <summary>
    /// Casts down from the front and back points, measures the distance to the ground at each, and
    /// pitches the body by the difference.
    /// </summary>
    private bool RotatePony()
    {
        bool toRotate = false;
        var lenght = RotateLenght;
        var front = FrontPoint.position;
        RaycastHit hit;
        // Default of twice the probe length when the short cast misses; a second cast along the
        // local down axis can then refine it within that longer range.
        var frontDist = lenght * 2;
        // The front's first cast goes along world down, while every cast from the back goes along
        // local down.
        if (Physics.Raycast(front, Vector3.down, out hit, lenght))
        {
            Debug.DrawLine(front, hit.point, Color.red);
            frontDist = Vector3.Distance(front, hit.point);
            toRotate = true;
        }
        else
        {
            Debug.DrawLine(front, front + transform.TransformDirection(Vector3.down) * lenght, Color.green);
            if (Physics.Raycast(front, transform.TransformDirection(Vector3.down), out hit, frontDist))
            {
                frontDist = Vector3.Distance(front, hit.point);
            }
        }

        var back = BackPoint.position;
        var backDist = lenght * 2;
        if (Physics.Raycast(back, transform.TransformDirection(Vector3.down), out hit, lenght))
        {
            Debug.DrawLine(back, hit.point, Color.red);
            backDist = Vector3.Distance(back, hit.point);
            toRotate = true;
        }
        else
        {
            Debug.DrawLine(back, back + transform.TransformDirection(Vector3.down) * lenght, Color.green);
            if (Physics.Raycast(back, transform.TransformDirection(Vector3.down), out hit, backDist))
            {
                backDist = Vector3.Distance(back, hit.point);
            }
        }
        // Pitches by frontDist - backDist degrees each frame; for example, front 1.0 and back 1.5
        // rotate by -0.5 degrees.
        transform.Rotate(Vector3.right * (frontDist - backDist), Space.Self);
        // True if either short cast hit ground within RotateLenght.
        return toRotate;
    }

    private void FixedUpdate()
    {
        Hover();

        // With magnitude 0.5 or more, the scale is magnitude times velocityRIG; below that, a
        // fixed 227 is used instead.
        float vel = direction.magnitude * velocityRIG;
        if(direction.magnitude < 0.5f)
        {
            vel = 227f * direction.magnitude;
        }
        // The force grows with the square of the input magnitude; in FixedUpdate, deltaTime is the
        // fixed step, so magnitude 1, scale 350 and a 0.02 s step give a force of 7.
        rig.AddForce(direction * Time.deltaTime * vel, ForceMode.Force);
    }

    void Update()
    {
        RotatePony();
        if (Input.GetKeyDown(KeyCode.Space))
        {
            rig.AddForce(Vector3.up * Jumpforce, ForceMode.Impulse);
        }
            if (Input.GetKeyDown(KeyCode.Space))
        {
            h0 = h1 = h2 = h3 = false;
        }

        // Ctrl sets 227 and Shift sets 600, and releasing either restores 350; the value stays at
        // the serialized 125 until the first release.
        if(Input.GetKeyDown(KeyCode.LeftControl))
        {
            velocityRIG = 227f;
        }
        if(Input.GetKeyUp(KeyCode.LeftControl))
        {
            velocityRIG = 350f;
        }
        if (Input.GetKeyDown(KeyCode.LeftShift))
        {
            velocityRIG = 600f;
        }
        if (Input.GetKeyUp(KeyCode.LeftShift))
        {
            velocityRIG = 350f;
        }

        direction = new Vector3(Input.GetAxis("Horizontal"), 0f, Input.GetAxis("Vertical"));
        // Normalizes only when the length is 1 or more, so diagonal input cannot exceed the speed
        // of straight input.
        if(direction.magnitude >= 1f)
        {
            direction.Normalize();
        }
        if(direction.magnitude > 0 && !inAir)
        {
            // Heading in degrees, measured from +Z toward +X; x = 1, z = 0 gives 90.
            angle = Mathf.Atan2(direction.x, direction.z) * Mathf.Rad2Deg;
            ForwardPoint.rotation = Quaternion.Euler(Vector3.up * angle);
        }
        print(rig.linearVelocity.magnitude);
        Mathf.Clamp(rig.linearVelocity.magnitude, 2f, 3.5f);
    }

    private void Hover()
    {
        RaycastHit hit;
        if (Physics.Raycast(transform.position, Vector3.down, out hit))
        {
            // Converts Euler X from 0..360 to a signed pitch in -180..180.
            var angle = transform.localRotation.eulerAngles.x;
            if(angle >= 180)
            {
                angle -= 360;
            }
            // Pitch reduces the lift by at most 25; with force 10, a pitch of 5 and the ground 2
            // units away, the upward force is (10 - 5) / 2 = 2.5.
            angle = force - Mathf.Clamp(Mathf.Abs(angle), 0f, 25f);
            // Lift is inversely proportional to the height above the hit, so it grows as the body
            // sinks toward the ground.
            var dist = Mathf.Abs(1 / Vector3.Distance(hit.point, transform.position));
            rig.AddForce(Vector3.up * angle * dist, ForceMode.Force);
        }
    }
    /// <summary>
    /// True if ground lies within height times add below the body's origin.
    /// </summary>
    private bool CheckGround(float add = 1)
    {
        var from = transform.position;
        RaycastHit hit;
        if (Physics.Raycast(from, Vector3.down, out hit, height * add))
        {
            Debug.DrawLine(from, hit.point, Color.red);
            return true;
        }
        Debug.DrawLine(from, from + Vector3.down * height * add);
        return false;
    }
}
