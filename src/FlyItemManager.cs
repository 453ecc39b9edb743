using System.Collections.Generic;

/// <summary>
/// 飞行物管理. Keeps the drones in flight: they add themselves on launch and leave when they are
/// recycled or destroyed.
/// </summary>
public class FlyItemManager
{
    private static FlyItemManager m_Instance;
    private List<FlyItem> m_FlyItems = new List<FlyItem>();

    private FlyItemManager()
    {
    }

    public static FlyItemManager Instance
    {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = new FlyItemManager();
            }
            return m_Instance;
        }
    }

    public void AddFlyItem(FlyItem item)
    {
        // Items destroyed with a scene are dropped here.
        m_FlyItems.RemoveAll(flyItem => !flyItem);
        if (item && !m_FlyItems.Exists(flyItem => object.ReferenceEquals(flyItem, item)))
        {
            m_FlyItems.Add(item);
        }
    }

    public void RemoveFlyItem(FlyItem item)
    {
        m_FlyItems.RemoveAll(flyItem => object.ReferenceEquals(flyItem, item));
    }
}
