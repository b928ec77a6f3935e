// Stand-in for the Unity engine's player loop: runs the frames (Awake, Start, Update, coroutines,
// tweens, LateUpdate, contacts, end-of-frame coroutines, destroys), holds keys and keeps the build.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Host
    {
        public const int FramesPerSecond = 60;
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<Coroutine> routines = new List<Coroutine>();
        internal static List<Object> doomed = new List<Object>();
        internal static HashSet<KeyCode> held = new HashSet<KeyCode>(), pressed = new HashSet<KeyCode>();
        static HashSet<KeyCode> heldLastFrame = new HashSet<KeyCode>();
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
        internal static Scene building;

        public static void AddScene(string name, Action build) =>
            SceneManager.build.Add(new Scene { name = name, buildIndex = SceneManager.build.Count, build = build });

        // Holds these keys, and releases all others.
        public static void Hold(params KeyCode[] keys) => held = new HashSet<KeyCode>(keys);

        public static void Run(float seconds)
        {
            for (int i = 0; i < Math.Round(seconds * FramesPerSecond); i++) Frame();
        }

        public static void Frame()
        {
            Time.frameCount++;
            // Each frame lasts exactly 1/60 s times the time scale; Unity's deltaTime follows real
            // frame time.
            Time.deltaTime = Time.timeScale / FramesPerSecond;
            Time.time += Time.deltaTime;
            pressed = new HashSet<KeyCode>(held.Except(heldLastFrame));
            heldLastFrame = new HashSet<KeyCode>(held);

            SceneManager.Advance();
            Wire();
            foreach (var b in Behaviours().Where(b => b.enabled && !b.started))
            {
                b.started = true;
                Call(b, "Start");
            }
            Each("Update");
            foreach (var c in routines.ToList())
            {
                if (c.steppedAt == Time.frameCount || c.wait is WaitForEndOfFrame || c.wait is WaitForSeconds && Time.time < c.until) continue;
                Step(c);
            }
            DG.Tweening.DOTween.Advance();
            Each("LateUpdate");
            // Contacts are found after LateUpdate here; Unity runs its physics step and contact
            // messages before Update.
            Physics();
            foreach (var c in routines.Where(c => c.wait is WaitForEndOfFrame).ToList()) Step(c);
            doomed.ForEach(o => o.Kill());
            doomed.Clear();
        }

        // Awake for each behaviour on an active object that has not had it yet.
        internal static void Wire()
        {
            // Awake waits for this call, so fields set right after AddComponent are already in
            // place; Unity calls Awake inside AddComponent for an active object.
            foreach (var b in Behaviours().Where(b => !b.awoken))
            {
                b.awoken = true;
                Call(b, "Awake");
            }
        }

        static List<MonoBehaviour> Behaviours() => objects.Where(g => g.activeInHierarchy).SelectMany(g => g.comps).OfType<MonoBehaviour>().ToList();

        static void Each(string method)
        {
            foreach (var b in Behaviours().Where(b => b.enabled && b.started && !b.destroyed)) Call(b, method);
        }

        // A coroutine stops with its object's deactivation or destruction.
        static void Step(Coroutine c)
        {
            if (!c.owner || !c.owner.gameObject.activeInHierarchy || !c.Next()) routines.Remove(c);
        }

        internal static void Call(MonoBehaviour b, string method, object arg = null)
        {
            MethodInfo m = b.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            try
            {
                m?.Invoke(b, m.GetParameters().Length == 0 ? null : new[] { arg });
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
        }

        // Moves bodies, then sends a contact to both colliders of each pair that begins to overlap.
        static void Physics()
        {
            foreach (var rb in objects.SelectMany(g => g.comps).OfType<Rigidbody>().Where(rb => rb.moveTo.HasValue).ToList())
            {
                rb.transform.position = rb.moveTo.Value;
                rb.moveTo = null;
            }
            var colliders = objects.Where(g => g.activeInHierarchy).SelectMany(g => g.comps).OfType<Collider>().Where(c => c.enabled).ToList();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    if (Vector3.Distance(a.transform.position, b.transform.position) >= a.radius + b.radius) continue;
                    now.Add((a, b));
                    if (touching.Contains((a, b))) continue;
                    // Any two enabled colliders raise contacts here, with or without a Rigidbody,
                    // and only the start of a contact is reported, with no Stay or Exit messages,
                    // unlike Unity.
                    if (a.isTrigger || b.isTrigger)
                    {
                        a.gameObject.SendMessage("OnTriggerEnter", b);
                        b.gameObject.SendMessage("OnTriggerEnter", a);
                    }
                    else
                    {
                        a.gameObject.SendMessage("OnCollisionEnter", new Collision { gameObject = b.gameObject });
                        b.gameObject.SendMessage("OnCollisionEnter", new Collision { gameObject = a.gameObject });
                    }
                }
            touching = now;
        }

        public static void Reset()
        {
            objects.ToList().ForEach(g => g.Kill());
            routines.Clear();
            doomed.Clear();
            held.Clear();
            heldLastFrame.Clear();
            touching.Clear();
            SceneManager.Reset();
            DG.Tweening.DOTween.all.Clear();
            PlayerPrefs.values.Clear();
            Time.timeScale = 1;
        }
    }
}
