using System.Collections.Generic;

/// <summary>
/// 势力管理。The player serves the Earth federation; Mars (FIRE_STAR) and the pirates (FOLK) fight
/// it. The pirates fly Mars-built ships, so those two leave each other alone. OTHER is nobody's
/// enemy.
/// </summary>
public class InfluenceMG
{
    public const string INFLUENCE_PLAYER = "Player";
    public const string INFLUENCE_EARTH = "Earth";
    public const string INFLUENCE_FIRE_STAR = "FireStar";
    public const string INFLUENCE_FOLK = "Folk";
    public const string INFLUENCE_OTHER = "Other";

    private static InfluenceMG m_Instance = new InfluenceMG();

    public static InfluenceMG Instance
    {
        get { return m_Instance; }
    }

    // Each influence and the influences it fights.
    private Dictionary<string, HashSet<string>> m_Hostiles = new Dictionary<string, HashSet<string>>();

    private InfluenceMG()
    {
    }

    public static InfluenceMG get()
    {
        return m_Instance;
    }

    public void Init()
    {
        Clear();
        addHostile(INFLUENCE_PLAYER, INFLUENCE_FIRE_STAR);
        addHostile(INFLUENCE_PLAYER, INFLUENCE_FOLK);
        addHostile(INFLUENCE_EARTH, INFLUENCE_FIRE_STAR);
        addHostile(INFLUENCE_EARTH, INFLUENCE_FOLK);
    }

    public void Clear()
    {
        m_Hostiles.Clear();
    }

    /// <summary>
    /// Symmetric. An influence is never hostile to itself, and null or unknown influences are
    /// hostile to nobody.
    /// </summary>
    public bool isHostile(string a, string b)
    {
        if (a == null || b == null || a == b)
        {
            return false;
        }

        // A scene without a SystemManager has not called Init; the sides are fixed, so build them.
        if (m_Hostiles.Count == 0)
        {
            Init();
        }

        HashSet<string> hostiles;
        return m_Hostiles.TryGetValue(a, out hostiles) && hostiles.Contains(b);
    }

    private void addHostile(string a, string b)
    {
        if (!m_Hostiles.ContainsKey(a))
        {
            m_Hostiles.Add(a, new HashSet<string>());
        }
        if (!m_Hostiles.ContainsKey(b))
        {
            m_Hostiles.Add(b, new HashSet<string>());
        }
        m_Hostiles[a].Add(b);
        m_Hostiles[b].Add(a);
    }
}
