// Plain stand-in of Unity's API for running the scripts without the engine: the engine's own work
// behind it (messages, activation, deferred destruction, Instantiate's copy, Find).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using UnityEngine.Events;

namespace UnityEngine
{
    internal static class Engine
    {
        internal static readonly List<GameObject> s_Objects = new List<GameObject>();
        internal static bool s_InFrame;
        static readonly List<(Object obj, float time)> s_Destroys = new List<(Object, float)>();
        static readonly Dictionary<(Type, string), MethodInfo> s_Messages = new Dictionary<(Type, string), MethodInfo>();
        static readonly Assembly s_Engine = typeof(Object).Assembly;
        const BindingFlags Declared = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        // ---- messages ----

        // The most-derived declaration of a message, whatever its access (Unity finds private and
        // hidden ones too).
        static MethodInfo FindMessage(Type type, string name, object arg, bool withArg)
        {
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(Declared))
                {
                    if (m.Name != name || m.IsAbstract || m.IsGenericMethodDefinition)
                    {
                        continue;
                    }
                    ParameterInfo[] ps = m.GetParameters();
                    if (ps.Length == 0 || (withArg && ps.Length == 1 &&
                        (arg == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(arg))))
                    {
                        return m;
                    }
                }
            }
            return null;
        }

        static void Invoke(MethodInfo m, object target, object[] args)
        {
            try
            {
                m.Invoke(target, m.GetParameters().Length == 0 ? null : args);
            }
            catch (TargetInvocationException e)
            {
                // Unity logs an exception thrown by a message and goes on.
                Debug.LogException(e.InnerException);
            }
        }

        internal static void Call(MonoBehaviour mb, string name)
        {
            Type type = mb.GetType();
            if (!s_Messages.TryGetValue((type, name), out MethodInfo m))
            {
                m = FindMessage(type, name, null, false);
                s_Messages[(type, name)] = m;
            }
            if (m != null)
            {
                Invoke(m, mb, null);
            }
        }

        internal static void SendMessage(MonoBehaviour mb, string name, object value)
        {
            MethodInfo m = FindMessage(mb.GetType(), name, value, true);
            if (m != null)
            {
                Invoke(m, mb, new object[] { value });
            }
        }

        // ---- activation ----

        static void Wake(MonoBehaviour mb)
        {
            if ((object)mb == null || mb.m_Destroyed)
            {
                return;
            }
            if (!mb.m_Awoken)
            {
                mb.m_Awoken = true;
                Call(mb, "Awake");
            }
            if (mb.m_Enabled && !mb.m_EnableSent && !mb.m_Destroyed && mb.m_GameObject.IsLive)
            {
                mb.m_EnableSent = true;
                Call(mb, "OnEnable");
            }
        }

        static void Activate(GameObject go)
        {
            foreach (Component c in go.m_Components.ToArray())
            {
                if (!go.IsLive)
                {
                    return;
                }
                Wake(c as MonoBehaviour);
            }
            foreach (Transform child in go.m_Transform.m_Children.ToArray())
            {
                if (child.m_GameObject.IsLive)
                {
                    Activate(child.m_GameObject);
                }
            }
        }

        static void Deactivate(GameObject go)
        {
            foreach (Component c in go.m_Components.ToArray())
            {
                if (c is MonoBehaviour mb && mb.m_EnableSent)
                {
                    mb.m_EnableSent = false;
                    Call(mb, "OnDisable");
                }
            }
            foreach (Transform child in go.m_Transform.m_Children.ToArray())
            {
                Deactivate(child.m_GameObject);
            }
        }

        internal static void LiveChanged(GameObject go, bool wasLive)
        {
            bool live = go.IsLive;
            if (live && !wasLive)
            {
                Activate(go);
            }
            else if (wasLive && !live)
            {
                Deactivate(go);
            }
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (!(b is MonoBehaviour mb) || !mb.m_Awoken || mb.m_Destroyed || !mb.m_GameObject.IsLive)
            {
                return;
            }
            if (mb.m_Enabled && !mb.m_EnableSent)
            {
                mb.m_EnableSent = true;
                Call(mb, "OnEnable");
            }
            else if (!mb.m_Enabled && mb.m_EnableSent)
            {
                mb.m_EnableSent = false;
                Call(mb, "OnDisable");
            }
        }

        // Takes a GameObject out of the scene as an asset (a prefab): active, sent no messages.
        internal static void MakeAsset(GameObject go)
        {
            if ((object)go.m_Transform.m_Parent != null)
            {
                go.m_Transform.m_Parent.m_Children.Remove(go.m_Transform);
                go.m_Transform.m_Parent = null;
            }
            go.m_IsAsset = true;
            go.m_ActiveSelf = true;
        }

        // ---- components ----

        internal static object New(Type type)
        {
            try
            {
                return Activator.CreateInstance(type, true);
            }
            catch (MissingMethodException)
            {
                return RuntimeHelpers.GetUninitializedObject(type);
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
        }

        internal static Component Create(Type type) => (Component)New(type);

        internal static Component AddComponent(GameObject go, Type type)
        {
            if (type.IsAbstract || type == typeof(Transform))
            {
                Debug.LogError("AddComponent: cannot add a " + type.Name + " to " + go.name);
                return null;
            }
            if (type == typeof(RectTransform))
            {
                return go.m_Transform is RectTransform ? null : ToRectTransform(go);
            }
            if (type.IsDefined(typeof(DisallowMultipleComponent), true) && go.m_Components.Exists(type.IsInstanceOfType))
            {
                Debug.LogError("AddComponent: " + go.name + " already has a " + type.Name);
                return null;
            }
            if ((typeof(UI.Graphic).IsAssignableFrom(type) || type == typeof(Canvas)) && !(go.m_Transform is RectTransform))
            {
                ToRectTransform(go);
            }
            Component c = Create(type);
            c.m_GameObject = go;
            go.m_Components.Add(c);
            if (go.IsLive)
            {
                Wake(c as MonoBehaviour);
            }
            return c;
        }

        // A UI object's Transform becomes a RectTransform, keeping its place in the hierarchy.
        static RectTransform ToRectTransform(GameObject go)
        {
            Transform old = go.m_Transform;
            RectTransform rt = new RectTransform();
            rt.m_GameObject = go;
            rt.m_LocalPosition = old.m_LocalPosition;
            rt.m_LocalRotation = old.m_LocalRotation;
            rt.m_LocalScale = old.m_LocalScale;
            rt.m_Parent = old.m_Parent;
            rt.m_Children = old.m_Children;
            if ((object)old.m_Parent != null)
            {
                List<Transform> siblings = old.m_Parent.m_Children;
                siblings[siblings.IndexOf(old)] = rt;
            }
            foreach (Transform child in rt.m_Children)
            {
                child.m_Parent = rt;
            }
            go.m_Components[go.m_Components.IndexOf(old)] = rt;
            go.m_Transform = rt;
            old.m_Destroyed = true;
            return rt;
        }

        // ---- find ----

        internal static List<T> FindAll<T>() where T : Object
        {
            List<T> found = new List<T>();
            foreach (GameObject go in s_Objects.ToArray())
            {
                if (!go.IsLive)
                {
                    continue;
                }
                if (go is T g)
                {
                    found.Add(g);
                }
                foreach (Component c in go.m_Components)
                {
                    if (c is T t)
                    {
                        found.Add(t);
                    }
                }
            }
            return found;
        }

        // Enabled, awoken MonoBehaviours of the active objects in the scene.
        static List<MonoBehaviour> LiveBehaviours()
        {
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            foreach (GameObject go in s_Objects.ToArray())
            {
                if (go.IsLive)
                {
                    foreach (Component c in go.m_Components)
                    {
                        if (c is MonoBehaviour mb && mb.m_Enabled && mb.m_Awoken)
                        {
                            list.Add(mb);
                        }
                    }
                }
            }
            return list;
        }

        static bool Runs(MonoBehaviour mb) => !mb.m_Destroyed && mb.m_Enabled && mb.m_GameObject.IsLive;

        // Start runs once, before the first Update; objects made during Start start in the same pass.
        internal static void StartPass()
        {
            for (int round = 0; round < 100; round++)
            {
                List<MonoBehaviour> todo = LiveBehaviours().FindAll(mb => !mb.m_Started);
                if (todo.Count == 0)
                {
                    return;
                }
                foreach (MonoBehaviour mb in todo)
                {
                    if (!mb.m_Started && Runs(mb))
                    {
                        mb.m_Started = true;
                        Call(mb, "Start");
                    }
                }
            }
        }

        internal static void Broadcast(string message)
        {
            foreach (MonoBehaviour mb in LiveBehaviours())
            {
                if (mb.m_Started && Runs(mb))
                {
                    Call(mb, message);
                }
            }
        }

        internal static void StepComponents(float deltaTime, float unscaledDeltaTime)
        {
            foreach (GameObject go in s_Objects.ToArray())
            {
                if (!go.IsLive)
                {
                    continue;
                }
                foreach (Component c in go.m_Components.ToArray())
                {
                    if (!c.m_Destroyed)
                    {
                        c.FrameStep(deltaTime, unscaledDeltaTime);
                    }
                }
            }
        }

        // ---- destroy ----

        internal static void Destroy(Object obj, float delay)
        {
            if (!Object.IsNull(obj))
            {
                s_Destroys.Add((obj, Time.time + delay));
            }
        }

        internal static void ProcessDestroys()
        {
            for (;;)
            {
                int i = s_Destroys.FindIndex(e => e.time <= Time.time);
                if (i < 0)
                {
                    return;
                }
                Object obj = s_Destroys[i].obj;
                s_Destroys.RemoveAt(i);
                DestroyNow(obj);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (Object.IsNull(obj))
            {
                return;
            }
            if (obj is GameObject go)
            {
                DestroyGameObject(go);
            }
            else if (obj is Transform)
            {
                Debug.LogError("Can't destroy the Transform of " + obj.name + "; destroy the GameObject instead.");
            }
            else if (obj is Component c)
            {
                if (c is MonoBehaviour mb)
                {
                    if (mb.m_EnableSent)
                    {
                        mb.m_EnableSent = false;
                        Call(mb, "OnDisable");
                    }
                    if (mb.m_Awoken)
                    {
                        Call(mb, "OnDestroy");
                    }
                }
                c.m_Destroyed = true;
                c.m_GameObject.m_Components.Remove(c);
            }
            else
            {
                obj.m_Destroyed = true;
            }
        }

        static void DestroyGameObject(GameObject go)
        {
            if (go.m_Destroying)
            {
                return;
            }
            MarkDestroying(go);
            if (go.IsLive)
            {
                Deactivate(go);
            }
            CallOnDestroy(go);
            Transform parent = go.m_Transform.m_Parent;
            if ((object)parent != null)
            {
                parent.m_Children.Remove(go.m_Transform);
            }
            MarkDestroyed(go);
        }

        static void MarkDestroying(GameObject go)
        {
            go.m_Destroying = true;
            foreach (Transform child in go.m_Transform.m_Children)
            {
                MarkDestroying(child.m_GameObject);
            }
        }

        static void CallOnDestroy(GameObject go)
        {
            foreach (Component c in go.m_Components.ToArray())
            {
                if (c is MonoBehaviour mb && mb.m_Awoken && !mb.m_Destroyed)
                {
                    Call(mb, "OnDestroy");
                }
            }
            foreach (Transform child in go.m_Transform.m_Children.ToArray())
            {
                CallOnDestroy(child.m_GameObject);
            }
        }

        static void MarkDestroyed(GameObject go)
        {
            go.m_Destroyed = true;
            foreach (Component c in go.m_Components)
            {
                c.m_Destroyed = true;
            }
            s_Objects.Remove(go);
            foreach (Transform child in go.m_Transform.m_Children.ToArray())
            {
                MarkDestroyed(child.m_GameObject);
            }
        }

        // Destroys every object of the scene now, as a scene unload does.
        internal static void DestroyScene()
        {
            for (int round = 0; round < 10; round++)
            {
                List<GameObject> roots = s_Objects.FindAll(g => (object)g.m_Transform.m_Parent == null && !g.m_IsAsset);
                if (roots.Count == 0)
                {
                    break;
                }
                foreach (GameObject root in roots)
                {
                    DestroyNow(root);
                }
            }
            s_Destroys.RemoveAll(e => Object.IsNull(e.obj));
        }

        // ---- Instantiate ----

        internal static T Instantiate<T>(T original) where T : Object
        {
            if (Object.IsNull(original))
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            GameObject source = original as GameObject ?? (original as Component)?.m_GameObject;
            if ((object)source == null)
            {
                Object asset = original.CloneAsset();
                asset.m_Name = original.m_Name + "(Clone)";
                return (T)asset;
            }
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            List<(Component from, Component to)> pairs = new List<(Component, Component)>();
            List<(GameObject go, bool active)> actives = new List<(GameObject, bool)>();
            GameObject copy = CloneTree(source, null, map, pairs, actives);
            foreach ((Component from, Component to) in pairs)
            {
                CopyFields(from, to, typeof(Component), map, 0);
            }
            copy.m_Name = source.m_Name + "(Clone)";
            copy.m_Transform.m_LocalPosition = source.m_Transform.position;
            copy.m_Transform.m_LocalRotation = source.m_Transform.rotation;
            foreach ((GameObject go, bool active) in actives)
            {
                go.m_ActiveSelf = active;
            }
            if (copy.IsLive)
            {
                Activate(copy);
            }
            return (T)map[original];
        }

        // New objects and components of the same types (constructors run), inactive until the copy is done.
        static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map,
            List<(Component, Component)> pairs, List<(GameObject, bool)> actives)
        {
            GameObject go = new GameObject(source.m_Name, source.m_Transform.GetType());
            go.m_ActiveSelf = false;
            actives.Add((go, source.m_ActiveSelf));
            go.tag = source.tag;
            go.layer = source.layer;
            map[source] = go;
            map[source.m_Transform] = go.m_Transform;
            pairs.Add((source.m_Transform, go.m_Transform));
            if ((object)parent != null)
            {
                go.m_Transform.m_Parent = parent;
                parent.m_Children.Add(go.m_Transform);
            }
            foreach (Component c in source.m_Components)
            {
                if (c is Transform)
                {
                    continue;
                }
                Component n = Create(c.GetType());
                n.m_GameObject = go;
                go.m_Components.Add(n);
                map[c] = n;
                pairs.Add((c, n));
            }
            foreach (Transform child in source.m_Transform.m_Children)
            {
                CloneTree(child.m_GameObject, go.m_Transform, map, pairs, actives);
            }
            return go;
        }

        // Unity's serialized fields: the engine's own component state, and of script classes the
        // public or [SerializeField] fields that are not static, readonly or [NonSerialized].
        static void CopyFields(object from, object to, Type stop, Dictionary<Object, Object> map, int depth)
        {
            for (Type t = from.GetType(); t != null && t != stop && t != typeof(object); t = t.BaseType)
            {
                bool engine = t.Assembly == s_Engine;
                foreach (FieldInfo f in t.GetFields(Declared))
                {
                    if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false) || (!engine && !f.IsPublic && !f.IsDefined(typeof(SerializeField), false)))
                    {
                        continue;
                    }
                    if (Serializable(f.FieldType))
                    {
                        f.SetValue(to, CopyValue(f.GetValue(from), map, depth));
                    }
                }
            }
        }

        static bool IsList(Type t) => t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);

        static bool Serializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t) ||
                typeof(UnityEventBase).IsAssignableFrom(t))
            {
                return true;
            }
            if (t.IsArray || IsList(t))
            {
                Type e = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
                return (!t.IsArray || t.GetArrayRank() == 1) && !e.IsArray && !IsList(e) && Serializable(e);
            }
            if (t.Assembly == s_Engine)
            {
                return t.IsValueType;
            }
            return t.IsDefined(typeof(SerializableAttribute), false) && !t.IsAbstract && !t.IsInterface &&
                !typeof(Delegate).IsAssignableFrom(t) && t.Assembly != typeof(object).Assembly;
        }

        static object CopyValue(object value, Dictionary<Object, Object> map, int depth)
        {
            switch (value)
            {
                // A null field stays null in the copy here. Unity's serializer has no null for a
                // field of a [Serializable] class, so it gives the copy a new default instance
                // instead.
                case null:
                    return null;
                case Object o:
                    return map.TryGetValue(o, out Object copy) ? copy : o;
                // Unity's Instantiate keeps a UnityEvent's persistent listeners (those set in the
                // Inspector) and drops only listeners added at run time. This stub drops both
                // kinds.
                case UnityEventBase e:
                    // Listeners are not copied: the copy gets a fresh event.
                    return New(e.GetType());
                case string _:
                    return value;
                case Array a:
                {
                    Array n = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++)
                    {
                        n.SetValue(CopyValue(a.GetValue(i), map, depth), i);
                    }
                    return n;
                }
                case IList list when IsList(value.GetType()):
                {
                    IList n = (IList)New(value.GetType());
                    foreach (object item in list)
                    {
                        n.Add(CopyValue(item, map, depth));
                    }
                    return n;
                }
            }
            Type t = value.GetType();
            if (t.IsPrimitive || t.IsEnum || t.Assembly == s_Engine)
            {
                return value;
            }
            // A [Serializable] class or struct: a deep copy (Unity stops at depth 10).
            if (depth >= 10)
            {
                return null;
            }
            object result = t.IsValueType ? RuntimeHelpers.GetObjectValue(value) : New(t);
            CopyFields(value, result, typeof(object), map, depth + 1);
            return result;
        }
    }
}
