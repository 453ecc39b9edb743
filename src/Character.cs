/*
 * Builds personality objects by kind name or at random, and defines personalities that each change
 * one ship multiplier by 0.20. The first access to CharacterFactory.Instance creates the factory
 * and registers each type through CharacterObj<T>. Each CharacterObj<T> makes one sample instance
 * to read its kind as the lookup key. CreateCharacter and RandomCreateOne always return a new
 * instance, so callers never share one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JsonData = LitJson.JsonData;
using Ether.DualityShip;

public class CharacterFactory
{
    /// <summary>
    /// Public, so outside code can replace or clear the instance; if it is cleared, the next
    /// Instance access builds and registers a new factory.
    /// </summary>
    public static CharacterFactory m_Instance;
    public static CharacterFactory Instance
    {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = new CharacterFactory();
                // Registration runs after the field is set, so every later access skips it.
                m_Instance.Init();
            }
            return m_Instance;
        }
    }

    /// <summary>
    /// Keeps registration order, which decides which entry wins when two share a name.
    /// </summary>
    private List<CharacterObjBase> m_Characterbjs = new List<CharacterObjBase>();


    public void Register<T>() where T : new()
    {
        m_Characterbjs.Add(new CharacterObj<T>());
    }
    private void Init()
    {
        Register<Bold>();
        Register<Timid>();
        Register<Brave>();
        Register<NiuBi>();
        Register<SD>();
        Register<Obscene>();
        Register<Calm>();
        Register<Change>();
        Register<Crazy>();

    }
    public void Miao() { }

    /// <summary>
    /// Matches the kind's string form (for Crazy, CharacterKind.CHARACTER_CRAZY.ToString()), not
    /// the display name in m_Name. It returns the first match in registration order, or null for an
    /// unknown name.
    /// </summary>
    public Character CreateCharacter(string name)
    {
        for (int i = 0; i < m_Characterbjs.Count; i++)
        {
            if (m_Characterbjs[i].m_Name == name)
            {
                return m_Characterbjs[i].CreateCharacter();
            }
        }
        return null;
    }
    public Character RandomCreateOne()
    {
        // The integer Range excludes its upper bound, so with nine registrations it picks index 0
        // to 8.
        return m_Characterbjs[UnityEngine.Random.Range(0, m_Characterbjs.Count)].CreateCharacter();
    }
}

public class CharacterObjBase
{
    /// <summary>
    /// Sample instance used only to derive m_Name.
    /// </summary>
    public Character m_Character;
    public string m_Name;
    public virtual Character CreateCharacter() { return null; }

}

public class CharacterObj<T> : CharacterObjBase where T : new()
{
    public CharacterObj()
    {
        // T must derive from Character; otherwise the cast yields null and the next line throws.
        m_Character = new T() as Character;
        m_Name = m_Character.m_Kind.ToString();
    }

    public override Character CreateCharacter()
    {
        return new T() as Character;
    }
}

#region 具体的性格
public class Crazy : Character
{
    public Crazy()
    {
        m_Kind = CharacterKind.CHARACTER_CRAZY;
        m_Name = "疯狂";
        m_Describe = "你是一个疯狂的人，有人统计出你按发射炮弹按钮的速度比别人快20%";
    }
    public override CharacterKind InitShip(Ship ship)
    {
        // The change is additive, so a multiplier of 1.0 becomes 0.8, and a second such change
        // would make it 0.6.
        ship.ShotVelocityMultiply -= 0.20f;
        return m_Kind;
    }
}

public class NiuBi : Character
{
    public NiuBi()
    {
        m_Kind = CharacterKind.CHARACTER_NIUBI;
        m_Name = "牛逼";
        m_Describe = "你是一个牛逼的人，你开炮总是能高出20%的伤害。";
    }
    public override CharacterKind InitShip(Ship ship)
    {
        ship.DamageMultiply += 0.20f;
        return m_Kind;
    }
}

public class Obscene : Character
{
    public Obscene()
    {
        m_Kind = CharacterKind.CHARACTER_OBSCENE;
        m_Name = "猥琐";
        m_Describe = "你是一个猥琐的人，你总是躲在很远的敌方开炮，原因是你偷偷改装了炮管，使得射程增加20%";
    }
    public override CharacterKind InitShip(Ship ship)
    {
        ship.ShotRangeMultiply += 0.20f;
        return m_Kind;
    }
}
public class Brave : Character
{
    public Brave()
    {
        m_Kind = CharacterKind.CHARACTER_SD;
        m_Name = "沙雕";
        m_Describe = "你是一个沙雕，你放技能总是能比别人快20%。";
    }
    public override CharacterKind InitShip(Ship ship)
    {
        ship.m_SkillCoolingTimeMaxMultiply -= 0.20f;
        return m_Kind;
    }
}
public class Timid : Character
{
    public Timid()
    {
        m_Kind = CharacterKind.CHARACTER_TIMID;
        m_Name = "胆小";
        m_Describe = "你是一个胆小的家伙，所以你后退的速度增加20%";
    }
    public override CharacterKind InitShip(Ship ship)
    {
        ship.BackMoveMutiple += 0.20f;
        return m_Kind;
    }
}
#endregion
