/*
 * Base for object pools: subclasses fill m_Pool, which holds a list of GameObjects per string key,
 * and OnSceneUnloaded empties it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Pool
{
    public virtual void Init() { }
    public virtual void update() { }

	
    //特效池
    public void OnSceneUnloaded()
    {
        //清除池
        m_Pool.Clear();
    }
    //池数据
    protected Dictionary<string, List<GameObject>> m_Pool = new Dictionary<string, List<GameObject>>();
}
