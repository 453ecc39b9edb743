using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using LitJson;

/// <summary>
/// 舰船。Flies through its Rigidbody2D, carries weapon slots, regains electric, cools its skill and
/// dies at zero structure. A ship that no Control drives picks the nearest hostile ship and chases,
/// fights or retreats on its own, calling OnChase, OnFight or OnRetreat each frame of that state.
/// </summary>
public class Ship : MonoBehaviour
{
    public ShipStruct m_ShipStruct = new ShipStruct();
    public List<WeaponSlot> m_WeaponSlots = new List<WeaponSlot>();

    // Multipliers that ship skills and commander traits shift additively.
    public float VelocityMutiple = 1;
    public float BackMoveMutiple = 1;
    public float SideMoveMutiple = 1;
    public float RotationMutiple = 1;
    /// <summary>
    /// Cooldown factor of the slots: lowered to fire faster.
    /// </summary>
    public float ShotVelocityMultiply = 1;
    /// <summary>
    /// Cooling-rate factor of the slots: raised to fire faster.
    /// </summary>
    public float ShotVelocityMutiple = 1;
    public float DamageMultiply = 1;
    public float ShotRangeMultiply = 1;
    public float m_SkillCoolingTimeMaxMultiply = 1;
    public float m_WeaponAngleMultiply = 1;

    /// <summary>
    /// Gates every slot of the ship.
    /// </summary>
    public bool m_FireLicense = true;

    /// <summary>
    /// Seconds between skills before m_SkillCoolingTimeMaxMultiply.
    /// </summary>
    public float m_SkillCoolingTime = 10;

    // Kept out of the copied fields, so an instantiated ship never shares its listeners.
    private UnityEvent<Ship> m_OnShipDestory = new UnityEvent<Ship>();
    private float m_SkillCoolingTimeCount = 0;
    private bool m_Started = false;
    private bool m_Destoryed = false;

    // A multiplier lowered by traits never reaches zero, so cooldowns never vanish.
    private const float MULTIPLY_MIN = 0.1f;
    // The engines reach top speed in about a second.
    private const float ACCELERATE_SCALE = 1.0f;
    // Below this share of its structure an unguided ship retreats, until this far away.
    private const float RETREAT_SCALE = 0.3f;
    private const float RETREAT_DISTANCE_MIN = 10.0f;

    /// <summary>
    /// Raised once, when the structure runs out, before the ship is destroyed.
    /// </summary>
    public UnityEvent<Ship> OnShipDestory
    {
        get { return m_OnShipDestory; }
    }

    /// <summary>
    /// Counts up from 0 after a launch to SkillCoolingTimeMax.
    /// </summary>
    public float SkillCoolingTimeCount
    {
        get { return m_SkillCoolingTimeCount; }
    }

    public float SkillCoolingTimeMax
    {
        get { return m_SkillCoolingTime * Mathf.Max(m_SkillCoolingTimeMaxMultiply, MULTIPLY_MIN); }
    }

    protected bool SkillIsReady
    {
        get { return m_SkillCoolingTimeCount >= SkillCoolingTimeMax; }
    }

    protected virtual void Awake()
    {
        foreach (WeaponSlot slot in m_WeaponSlots)
        {
            if (slot)
            {
                slot.m_Ship = this;
            }
        }
        ShipManager.Instance.AddShip(this);
    }

    /// <summary>
    /// Fills structure and electric, and starts with the skill ready. Multipliers keep what traits
    /// gave them before, only kept above MULTIPLY_MIN.
    /// </summary>
    protected void Start()
    {
        ShotVelocityMultiply = Mathf.Max(ShotVelocityMultiply, MULTIPLY_MIN);
        m_ShipStruct.StructurePoint = m_ShipStruct.StructurePointMax;
        m_ShipStruct.Electric = m_ShipStruct.m_ElectricMax;
        m_SkillCoolingTimeCount = SkillCoolingTimeMax;
        m_Started = true;
    }

    protected virtual void Update()
    {
        float deltaTime = Time.deltaTime;

        // Regains electric up to the max; a refill above it (VegetableBird) is left as it is.
        if (m_ShipStruct.Electric < m_ShipStruct.m_ElectricMax)
        {
            m_ShipStruct.Electric = Mathf.Min(m_ShipStruct.Electric + m_ShipStruct.m_ElectricIncrement * deltaTime, m_ShipStruct.m_ElectricMax);
        }

        if (m_SkillCoolingTimeCount < SkillCoolingTimeMax)
        {
            m_SkillCoolingTimeCount = Mathf.Min(m_SkillCoolingTimeCount + deltaTime, SkillCoolingTimeMax);
        }

        if (!isControlled())
        {
            think();
        }
    }

    /// <summary>
    /// Private, so a ship that overrides Update without base (OutPost) still dies.
    /// </summary>
    private void FixedUpdate()
    {
        if (!m_Started || m_Destoryed || m_ShipStruct.StructurePoint > 0)
        {
            return;
        }
        m_Destoryed = true;
        OnShipDestory.Invoke(this);
        Destroy(gameObject);
    }

    protected virtual void OnDestroy()
    {
        ShipManager.Instance.RemoveShip(this);
    }

    /// <summary>
    /// False while cooling. Otherwise restarts the cooldown and returns true; overrides add the
    /// skill itself.
    /// </summary>
    public virtual bool LaunchSkill()
    {
        if (!SkillIsReady)
        {
            return false;
        }
        m_SkillCoolingTimeCount = 0;
        return true;
    }

    /// <summary>
    /// Holding the skill; only charged skills use it.
    /// </summary>
    public virtual bool PressSkill()
    {
        return false;
    }

    public virtual void fireByWeaponGourp(int groupIndex)
    {
        if (!m_FireLicense)
        {
            return;
        }
        foreach (WeaponSlot slot in m_WeaponSlots)
        {
            if (slot && slot.WeaponGroup == groupIndex)
            {
                slot.fire();
            }
        }
    }

    public virtual void OnChase()
    {
    }

    public virtual void OnFight()
    {
    }

    public virtual void OnRetreat()
    {
    }

    public void moveForward()
    {
        thrust(transform.up, m_ShipStruct.VelocityMax * VelocityMutiple);
    }

    public virtual void moveBack()
    {
        thrust(-transform.up, m_ShipStruct.VelocityMax * BackMoveMutiple);
    }

    /// <summary>
    /// A force along direction for this frame; it is not capped by the top speed.
    /// </summary>
    public void AddForce(Vector3 direction, float force)
    {
        Rigidbody2D body = GetComponent<Rigidbody2D>();
        if (body == null)
        {
            return;
        }
        Vector3 flat = new Vector3(direction.x, direction.y, 0);
        body.AddForce(flat.normalized * force);
    }

    /// <summary>
    /// {"Kind": class name, "Name": m_ShipStruct.m_Name, "Weapons": item name per slot, "" for
    /// an empty slot, "Groups": weapon group per slot}.
    /// </summary>
    public virtual JsonData save()
    {
        JsonData json = new JsonData();
        json.SetJsonType(JsonType.Object);
        json["Kind"] = GetType().Name;
        json["Name"] = m_ShipStruct.m_Name;

        JsonData weapons = new JsonData();
        weapons.SetJsonType(JsonType.Array);
        JsonData groups = new JsonData();
        groups.SetJsonType(JsonType.Array);
        foreach (WeaponSlot slot in m_WeaponSlots)
        {
            groups.Add((object)slot != null ? slot.WeaponGroup : 1);
            // Not a Unity null check: the player's ship lost in battle is destroyed, and is saved
            // again when the scene is left, with what its slots still hold.
            if ((object)slot != null && slot.m_Weapon != null)
            {
                weapons.Add(Item.getItemEnumString(slot.m_Weapon.m_Type));
            }
            else
            {
                weapons.Add("");
            }
        }
        json["Weapons"] = weapons;
        json["Groups"] = groups;
        return json;
    }

    /// <summary>
    /// Mounts the saved weapons slot by slot; a slot saved empty is emptied. An unknown weapon name
    /// is skipped with a warning. Saved groups are set back. False when json is no ship.
    /// </summary>
    public virtual bool load(JsonData json)
    {
        if (json == null || !json.IsObject)
        {
            return false;
        }
        IDictionary<string, JsonData> dictionary = json.ValueAsObject();
        if (!dictionary.ContainsKey("Weapons") || !dictionary["Weapons"].IsArray)
        {
            return true;
        }

        IList<JsonData> weapons = dictionary["Weapons"].ValueAsArray();
        for (int i = 0; i < weapons.Count && i < m_WeaponSlots.Count; i++)
        {
            WeaponSlot slot = m_WeaponSlots[i];
            if (!slot || weapons[i] == null || !weapons[i].IsString)
            {
                continue;
            }

            string name = weapons[i].ValueAsString();
            if (name.Length == 0)
            {
                if (slot.m_Weapon != null)
                {
                    slot.switchWeapon(null, true);
                }
                continue;
            }

            Weapon weapon = ItemFactory.Instance.createItem(name) as Weapon;
            if (weapon == null)
            {
                Debug.LogWarning("not found weapon :" + name);
                continue;
            }
            slot.switchWeapon(weapon, true);
        }

        if (dictionary.ContainsKey("Groups") && dictionary["Groups"].IsArray)
        {
            IList<JsonData> groups = dictionary["Groups"].ValueAsArray();
            for (int i = 0; i < groups.Count && i < m_WeaponSlots.Count; i++)
            {
                if (m_WeaponSlots[i] && groups[i] != null && groups[i].IsInt)
                {
                    m_WeaponSlots[i].WeaponGroup = groups[i].ValueAsInt();
                }
            }
        }
        return true;
    }

    /// <summary>
    /// Brings a saved ship back from the prefab of the same class and name, searched among the
    /// ships and the stones. Null when no prefab matches or the json cannot be loaded.
    /// </summary>
    public static Ship loadByJson(JsonData json)
    {
        if (json == null || !json.IsObject)
        {
            return null;
        }
        IDictionary<string, JsonData> dictionary = json.ValueAsObject();
        if (!dictionary.ContainsKey("Kind") || !dictionary["Kind"].IsString)
        {
            return null;
        }
        string kind = dictionary["Kind"].ValueAsString();
        string name = null;
        if (dictionary.ContainsKey("Name") && dictionary["Name"].IsString)
        {
            name = dictionary["Name"].ValueAsString();
        }

        GameObject perfab = findPerfab(kind, name);
        if (perfab == null)
        {
            Debug.LogWarning("not found ship :" + kind + " " + name);
            return null;
        }

        GameObject go = Instantiate(perfab);
        Ship ship = go.GetComponent<Ship>();
        if (!ship.load(json))
        {
            Destroy(go);
            return null;
        }
        return ship;
    }

    /// <summary>
    /// The first prefab of that class and name; failing the name, the first of that class.
    /// </summary>
    private static GameObject findPerfab(string kind, string name)
    {
        List<GameObject> perfabs = ShipManager.Instance.GetAllShipList();
        perfabs.AddRange(Resources.LoadAll<GameObject>("Perfabs/Stones"));

        GameObject sameKind = null;
        foreach (GameObject perfab in perfabs)
        {
            Ship ship = perfab ? perfab.GetComponent<Ship>() : null;
            if (ship == null || ship.GetType().Name != kind)
            {
                continue;
            }
            if (ship.m_ShipStruct.m_Name == name)
            {
                return perfab;
            }
            if (sameKind == null)
            {
                sameKind = perfab;
            }
        }
        return sameKind;
    }

    /// <summary>
    /// Engine thrust toward top speed along direction. It only adds speed while the velocity along
    /// direction is below speedMax, so outside pushes are kept.
    /// </summary>
    private void thrust(Vector3 direction, float speedMax)
    {
        Rigidbody2D body = GetComponent<Rigidbody2D>();
        float deltaTime = Time.deltaTime;
        if (body == null || deltaTime <= 0)
        {
            return;
        }
        float along = Vector2.Dot(body.velocity, direction);
        if (along >= speedMax)
        {
            return;
        }
        // Never more than what reaches speedMax in this frame.
        float accelerate = Mathf.Min(speedMax * ACCELERATE_SCALE, (speedMax - along) / deltaTime);
        AddForce(direction, accelerate * body.mass);
    }

    /// <summary>
    /// The side engines push against the drift across direction, so the ship flies straight at its
    /// goal instead of circling it; with direction zero against all drift, so it holds its place.
    /// Never past a standstill in one frame.
    /// </summary>
    private void brake(Vector3 direction)
    {
        Rigidbody2D body = GetComponent<Rigidbody2D>();
        float deltaTime = Time.deltaTime;
        if (body == null || deltaTime <= 0)
        {
            return;
        }
        Vector3 drift = body.velocity;
        if (direction != Vector3.zero)
        {
            Vector3 side = new Vector3(-direction.y, direction.x, 0).normalized;
            drift = side * Vector3.Dot(drift, side);
        }
        float speed = drift.magnitude;
        if (speed <= 0)
        {
            return;
        }
        float accelerate = Mathf.Min(m_ShipStruct.VelocityMax * SideMoveMutiple * ACCELERATE_SCALE, speed / deltaTime);
        AddForce(-drift, accelerate * body.mass);
    }

    private void turnTo(Vector3 direction, float deltaTime)
    {
        // The nose is the up axis.
        float targetAngle = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg - 90.0f;
        float angle = Mathf.MoveTowardsAngle(transform.eulerAngles.z, targetAngle, m_ShipStruct.RotateSpeedMax * RotationMutiple * deltaTime);
        transform.rotation = Quaternion.Euler(0, 0, angle);
    }

    private bool isControlled()
    {
        foreach (Control control in FindObjectsOfType<Control>())
        {
            if (control.ControlShp == this)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// One frame of the ship's own mind. Stones and ships without a hostile in sight do nothing.
    /// </summary>
    private void think()
    {
        if (this is Stone || m_ShipStruct.StructurePoint <= 0)
        {
            return;
        }
        Ship target = findTarget();
        if (target == null)
        {
            return;
        }

        float deltaTime = Time.deltaTime;
        Vector3 delta = target.transform.position - transform.position;
        delta.z = 0;
        float distance = delta.magnitude;
        float range = fightRange();
        bool inRange = distance <= range;

        // The slots follow the target whatever the state, and fire once it is in range.
        foreach (WeaponSlot slot in m_WeaponSlots)
        {
            if (slot && slot.Target != target.gameObject)
            {
                slot.Target = target.gameObject;
            }
        }
        if (inRange)
        {
            fireAll();
        }

        if (m_ShipStruct.StructurePoint < m_ShipStruct.StructurePointMax * RETREAT_SCALE)
        {
            // Flees until twice its range away.
            if (distance < Mathf.Max(range * 2, RETREAT_DISTANCE_MIN))
            {
                turnTo(-delta, deltaTime);
                brake(-delta);
                moveForward();
            }
            OnRetreat();
        }
        else if (!inRange)
        {
            turnTo(delta, deltaTime);
            brake(delta);
            // Thrust only once roughly facing it, so the ship does not circle the target.
            if (Vector3.Angle(transform.up, delta) < 60)
            {
                moveForward();
            }
            OnChase();
        }
        else
        {
            turnTo(delta, deltaTime);
            // Backs off when closer than half its range, so it keeps its distance.
            if (distance < range * 0.5f)
            {
                moveBack();
            }
            else
            {
                brake(Vector3.zero);
            }
            OnFight();
        }
    }

    /// <summary>
    /// The nearest live ship in the scene that this ship is hostile to.
    /// </summary>
    private Ship findTarget()
    {
        Ship target = null;
        float distanceMin = float.MaxValue;
        for (int i = 0; i < ShipManager.Instance.NumShips; i++)
        {
            Ship ship = ShipManager.Instance.GetShip(i);
            if (ship == this || !ship.gameObject.activeInHierarchy || ship.m_ShipStruct.StructurePoint <= 0)
            {
                continue;
            }
            if (!isHostile(ship))
            {
                continue;
            }
            float distance = (ship.transform.position - transform.position).magnitude;
            if (distance < distanceMin)
            {
                distanceMin = distance;
                target = ship;
            }
        }
        return target;
    }

    /// <summary>
    /// Ships of two different Headquarters are enemies and ships of one team are friends; any
    /// other pair goes by influence.
    /// </summary>
    private bool isHostile(Ship other)
    {
        Headquarters team = findHeadquarters(this);
        Headquarters otherTeam = findHeadquarters(other);
        if (team && otherTeam)
        {
            return team != otherTeam;
        }
        return InfluenceMG.get().isHostile(m_ShipStruct.m_Influence, other.m_ShipStruct.m_Influence);
    }

    private static Headquarters findHeadquarters(Ship ship)
    {
        Transform parent = ship.transform.parent;
        while (parent)
        {
            Headquarters headquarters = parent.GetComponent<Headquarters>();
            if (headquarters)
            {
                return headquarters;
            }
            parent = parent.parent;
        }
        return null;
    }

    /// <summary>
    /// The shortest range of the mounted weapons, so every weapon reaches; 0 without weapons.
    /// </summary>
    private float fightRange()
    {
        float range = float.MaxValue;
        foreach (WeaponSlot slot in m_WeaponSlots)
        {
            if (slot && slot.m_Weapon != null)
            {
                range = Mathf.Min(range, slot.m_Weapon.ShutRange);
            }
        }
        return range == float.MaxValue ? 0 : range;
    }

    /// <summary>
    /// Fires each weapon group once, through fireByWeaponGourp so ships that override it (charged
    /// shots) fire their own way.
    /// </summary>
    private void fireAll()
    {
        List<int> groups = new List<int>();
        foreach (WeaponSlot slot in m_WeaponSlots)
        {
            if (slot && slot.m_Weapon != null && !groups.Contains(slot.WeaponGroup))
            {
                groups.Add(slot.WeaponGroup);
            }
        }
        foreach (int group in groups)
        {
            fireByWeaponGourp(group);
        }
    }
}
