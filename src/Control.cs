using UnityEngine;

/// <summary>
/// The player's controls: drives ControlShp from the on-screen sticks and buttons, and drives
/// nothing while disabled or without a ship.
/// </summary>
public class Control : MonoBehaviour
{
    /// <summary>
    /// What a move did, so the stick can light the matching arrow; NONE lights none.
    /// </summary>
    public enum ShipOprate
    {
        NONE,
        MOVE_UP,
        MOVE_DOWN,
        MOVE_LEFT,
        MOVE_RIGHT,
    }

    public GameObject m_AndroidControlePanel;
    public bool m_LockMove = false;
    public bool m_IsFreeCamera = false;

    private Ship m_ControlShp;
    // The weapons of the ship turn toward this object, kept at m_AimDistance along m_AimDirection.
    private GameObject m_AimObject;
    private Vector3 m_AimDirection = Vector3.up;
    private float m_AimDistance = 10.0f;
    // World units per second that the stick pans the free camera.
    private float m_CameraSpeed = 10.0f;

    public Ship ControlShp
    {
        get
        {
            return m_ControlShp;
        }
        set
        {
            // The ship left behind stops aiming at this control's target.
            if (m_ControlShp != null && m_ControlShp != value && m_AimObject != null)
            {
                foreach (WeaponSlot slot in m_ControlShp.m_WeaponSlots)
                {
                    if (slot != null && slot.Target == m_AimObject)
                    {
                        slot.Target = null;
                    }
                }
            }
            m_ControlShp = value;
        }
    }

    void Update()
    {
        if (!IsDriving())
        {
            return;
        }
        // The aim keeps its direction while the ship moves.
        if (m_AimObject != null)
        {
            m_AimObject.transform.position = ControlShp.transform.position + m_AimDirection * m_AimDistance;
        }
        // Outside free-camera mode the camera stays over the ship.
        if (!m_IsFreeCamera && Camera.main != null)
        {
            Vector3 shipPosition = ControlShp.transform.position;
            Vector3 cameraPosition = Camera.main.transform.position;
            Camera.main.transform.position = new Vector3(shipPosition.x, shipPosition.y, cameraPosition.z);
        }
    }

    void OnDestroy()
    {
        if (m_AimObject != null)
        {
            Destroy(m_AimObject);
        }
    }

    /// <summary>
    /// The stick's direction is taken relative to the ship: up moves forward, down back, left and
    /// right sideways. The larger axis wins; nothing moves while m_LockMove holds the ship.
    /// </summary>
    public ShipOprate ShipMove(Vector3 direction, int source)
    {
        if (!IsDriving() || m_LockMove)
        {
            return ShipOprate.NONE;
        }
        ShipOprate oprate = OprateOf(direction);
        switch (oprate)
        {
            case ShipOprate.MOVE_UP:
                ControlShp.moveForward();
                break;
            case ShipOprate.MOVE_DOWN:
                ControlShp.moveBack();
                break;
            case ShipOprate.MOVE_LEFT:
                SideMove(-ControlShp.transform.right);
                break;
            case ShipOprate.MOVE_RIGHT:
                SideMove(ControlShp.transform.right);
                break;
        }
        return oprate;
    }

    /// <summary>
    /// Easy operation: the ship turns toward the stick's direction and moves forward, unless
    /// m_LockMove holds it, when it only turns. With no aiming stick in this mode the weapons aim
    /// the same way.
    /// </summary>
    public ShipOprate ShipEasyMove(Vector3 direction, int source)
    {
        if (!IsDriving())
        {
            return ShipOprate.NONE;
        }
        ShipOprate oprate = OprateOf(direction);
        if (oprate == ShipOprate.NONE)
        {
            return oprate;
        }

        // The ship's nose is its up axis.
        float targetAngle = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg - 90.0f;
        float angle = ControlShp.transform.eulerAngles.z;
        float step = TurnSpeed() * Time.deltaTime;
        ControlShp.transform.rotation = Quaternion.Euler(0, 0, Mathf.MoveTowardsAngle(angle, targetAngle, step));

        Aim(direction);
        if (!m_LockMove)
        {
            ControlShp.moveForward();
        }
        return oprate;
    }

    /// <summary>
    /// Aims every weapon slot of the ship toward the direction; the slots turn at their own speed.
    /// </summary>
    public ShipOprate ShipFoucs(Vector3 direction, int source)
    {
        if (!IsDriving())
        {
            return ShipOprate.NONE;
        }
        ShipOprate oprate = OprateOf(direction);
        if (oprate != ShipOprate.NONE)
        {
            Aim(direction);
        }
        return oprate;
    }

    /// <summary>
    /// Turns counter-clockwise by amount times the ship's turning rate for this frame.
    /// </summary>
    public void ShipRotLeft(float amount, int source)
    {
        Rotate(amount);
    }

    /// <summary>
    /// Turns clockwise by amount times the ship's turning rate for this frame.
    /// </summary>
    public void ShipRotRight(float amount, int source)
    {
        Rotate(-amount);
    }

    /// <summary>
    /// Fires one weapon group; each slot keeps its own cooldown, so calling every frame is fine.
    /// </summary>
    public void Fire(int n)
    {
        if (!IsDriving())
        {
            return;
        }
        ControlShp.fireByWeaponGourp(n);
    }

    /// <summary>
    /// Launches the ship's skill, for the fight scene's skill button; the ship keeps its cooldown.
    /// </summary>
    public void LaunchSkill()
    {
        if (!IsDriving())
        {
            return;
        }
        ControlShp.LaunchSkill();
    }

    public void SetFreeCamera(bool isFree)
    {
        m_IsFreeCamera = isFree;
    }

    /// <summary>
    /// Pans the main camera along the stick's direction. Needs no ship, only an enabled control.
    /// </summary>
    public void MoveCamera(Vector3 direction)
    {
        if (!enabled || Camera.main == null)
        {
            return;
        }
        Vector3 move = new Vector3(direction.x, direction.y, 0);
        Camera.main.transform.position += move.normalized * m_CameraSpeed * Time.deltaTime;
    }

    private bool IsDriving()
    {
        return enabled && ControlShp != null;
    }

    private float TurnSpeed()
    {
        return ControlShp.m_ShipStruct.RotateSpeedMax * ControlShp.RotationMutiple;
    }

    private void Rotate(float amount)
    {
        if (!IsDriving())
        {
            return;
        }
        ControlShp.transform.Rotate(new Vector3(0, 0, amount * TurnSpeed() * Time.deltaTime));
    }

    /// <summary>
    /// Sideways push toward the ship's side speed, VelocityMax times SideMoveMutiple, as the
    /// ship's own engine pushes forward: only while slower than that, never past it in one frame.
    /// </summary>
    private void SideMove(Vector3 side)
    {
        Rigidbody2D body = ControlShp.GetComponent<Rigidbody2D>();
        float deltaTime = Time.deltaTime;
        if (body == null || deltaTime <= 0)
        {
            return;
        }
        float speedMax = ControlShp.m_ShipStruct.VelocityMax * ControlShp.SideMoveMutiple;
        float along = Vector2.Dot(body.velocity, side);
        if (along >= speedMax)
        {
            return;
        }
        float accelerate = Mathf.Min(speedMax, (speedMax - along) / deltaTime);
        ControlShp.AddForce(side, accelerate * body.mass);
    }

    private void Aim(Vector3 direction)
    {
        Vector3 flat = new Vector3(direction.x, direction.y, 0);
        if (flat == Vector3.zero)
        {
            return;
        }
        m_AimDirection = flat.normalized;
        if (m_AimObject == null)
        {
            m_AimObject = new GameObject("ControlAim");
        }
        m_AimObject.transform.position = ControlShp.transform.position + m_AimDirection * m_AimDistance;
        foreach (WeaponSlot slot in ControlShp.m_WeaponSlots)
        {
            if (slot != null)
            {
                slot.Target = m_AimObject;
            }
        }
    }

    /// <summary>
    /// The arrow of the stick's larger axis; NONE for no direction.
    /// </summary>
    private static ShipOprate OprateOf(Vector3 direction)
    {
        if (direction.x == 0 && direction.y == 0)
        {
            return ShipOprate.NONE;
        }
        if (Mathf.Abs(direction.y) >= Mathf.Abs(direction.x))
        {
            return direction.y > 0 ? ShipOprate.MOVE_UP : ShipOprate.MOVE_DOWN;
        }
        return direction.x > 0 ? ShipOprate.MOVE_RIGHT : ShipOprate.MOVE_LEFT;
    }
}
