// The engine's player loop, scene list and object lifetime, as the host program drives them (stands in for the engine itself).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>
    /// Holds the scene roots, live MonoBehaviours, coroutines and delayed destroys, and runs one
    /// player-loop frame per Frame call. Pending Awakes flush first, then the clocks advance with a
    /// delta clamped to Time.maximumDeltaTime and scaled. Fixed steps then run as often as the
    /// accumulated time allows. After them come Start, Update, coroutines, invokes, LateUpdate,
    /// OnGUI, end-of-frame coroutines, due destroys and any pending scene load. Build holds back
    /// Awake and OnEnable until the built objects are complete, and BuildAsset marks new objects as
    /// assets kept out of the scene.
    /// </summary>
    public static class EngineHost
    {
        internal const int PhaseFixed = 0, PhaseUpdate = 1, PhaseEndOfFrame = 2;
        static readonly List<GameObject> roots = new List<GameObject>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<(Object obj, float at)> pendingDestroy = new List<(Object, float)>();
        static readonly List<MonoBehaviour> pendingAwake = new List<MonoBehaviour>();
        internal static int buildingAsset, deferring;
        internal static float levelLoadTime;
        static float fixedAccumulator;

        public static readonly List<Exception> Exceptions = new List<Exception>();
        public static bool QuitRequested { get; internal set; }
        public static float FrameTime = 1f / 60f;

        internal static void AddRoot(GameObject go) { if (!roots.Contains(go)) roots.Add(go); }
        internal static void RemoveRoot(GameObject go) { roots.Remove(go); }
        public static IEnumerable<GameObject> RootObjects() { return roots.Where(r => !r.destroyed).ToArray(); }
        internal static IEnumerable<GameObject> SceneObjects()
        {
            var all = new List<GameObject>();
            foreach (GameObject r in roots.ToArray()) Collect(r, all);
            return all;
        }
        static void Collect(GameObject go, List<GameObject> all)
        {
            if (go.destroyed) return;
            all.Add(go);
            foreach (Transform c in go.transform.children) Collect(c.gameObject, all);
        }

        internal static void ReportException(Exception e, Object context, string where)
        {
            Exceptions.Add(e);
            // Unity logs unhandled exceptions with LogType.Exception. This stub logs them as
            // errors, so log handlers see LogType.Error.
            Debug.LogError(e.GetType().Name + " in " + (context == null ? "?" : context.GetType().Name) + "." + where + ": " + e.Message + "\n" + e.StackTrace);
        }

        // Builds objects as a scene or prefab file would: Awake and OnEnable run only after the fields are set.
        public static void Build(Action build)
        {
            deferring++;
            try { build(); }
            finally { deferring--; }
            if (deferring == 0) FlushAwake();
        }
        // Builds an asset (prefab): its objects are not in the scene and get no messages until instantiated.
        public static T BuildAsset<T>(Func<T> build)
        {
            buildingAsset++;
            try { return build(); }
            finally { buildingAsset--; }
        }

        internal static void ComponentAdded(Component c)
        {
            if (!(c is MonoBehaviour mb)) return;
            behaviours.Add(mb);
            if (c.gameObject.activeInHierarchy) Wake(mb);
        }
        static void Wake(MonoBehaviour mb)
        {
            if (deferring > 0) { if (!pendingAwake.Contains(mb)) pendingAwake.Add(mb); return; }
            if (!mb.awoken)
            {
                mb.awoken = true;
                Messages.Send(mb, "Awake", null);
            }
            if (mb.enabledFlag && !mb.destroyed && mb.gameObject.activeInHierarchy) Messages.Send(mb, "OnEnable", null);
        }
        static void FlushAwake()
        {
            while (pendingAwake.Count > 0)
            {
                MonoBehaviour[] batch = pendingAwake.ToArray();
                pendingAwake.Clear();
                foreach (MonoBehaviour mb in batch)
                    if (!mb.destroyed && mb.gameObject.activeInHierarchy) Wake(mb);
            }
        }

        internal static void ActivationChanged(GameObject go, bool active)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (!(c is MonoBehaviour mb) || mb.destroyed) continue;
                if (active) Wake(mb);
                else if (mb.awoken && mb.enabledFlag && !pendingAwake.Contains(mb))
                {
                    foreach (Coroutine co in mb.coroutines.ToArray()) co.Stop();
                    Messages.Send(mb, "OnDisable", null);
                }
            }
            foreach (Transform child in go.transform.children.ToArray())
                if (child.gameObject.activeSelfFlag) ActivationChanged(child.gameObject, active);
        }

        internal static void ScheduleDestroy(Object obj, float delay) { pendingDestroy.Add((obj, Time.time + delay)); }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject go)
            {
                foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
                if (go.activeInHierarchy) ActivationChanged(go, false);
                foreach (Component c in go.components.ToArray()) DestroyComponent(c, false);
                go.transform.parent?.children.Remove(go.transform);
                roots.Remove(go);
                go.destroyed = true;
            }
            else if (obj is Component c) DestroyComponent(c, true);
            else obj.destroyed = true;
        }
        static void DestroyComponent(Component c, bool alone)
        {
            if (c.destroyed) return;
            if (c is MonoBehaviour mb)
            {
                if (alone && mb.awoken && mb.enabledFlag && mb.gameObject.activeInHierarchy) Messages.Send(mb, "OnDisable", null);
                foreach (Coroutine co in mb.coroutines.ToArray()) co.Stop();
                mb.invokes.Clear();
                if (mb.awoken) Messages.Send(mb, "OnDestroy", null);
                behaviours.Remove(mb);
            }
            c.destroyed = true;
            if (alone) c.gameObject.components.Remove(c);
        }

        static bool Runs(MonoBehaviour mb) { return !mb.destroyed && mb.awoken && mb.enabledFlag && mb.gameObject.activeInHierarchy; }

        static void RunStarts()
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
                if (!mb.started && Runs(mb)) { mb.started = true; Messages.Send(mb, "Start", null); }
        }
        static void Broadcast(string message)
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
                if (mb.started && Runs(mb) && Messages.Has(mb, message)) Messages.Send(mb, message, null);
        }
        static void ResumeCoroutines(int phase)
        {
            coroutines.RemoveAll(c => c.finished);
            foreach (Coroutine c in coroutines.ToArray()) c.Resume(phase);
        }

        // One frame of the player loop: fixed steps, Update, coroutines, invokes, LateUpdate, end of frame.
        public static void Frame() { Frame(FrameTime); }
        public static void Frame(float dt)
        {
            FlushAwake();
            Time.frameCount++;
            Time.unscaledDelta = dt;
            Time.realtimeSinceStartup += dt;
            Time.unscaledTime += dt;
            Time.scaledDelta = Mathf.Min(dt, Time.maximumDeltaTime) * Time.timeScale;
            Time.time += Time.scaledDelta;
            fixedAccumulator += Time.scaledDelta;
            while (fixedAccumulator >= Time.fixedStep - 1e-6f && Time.fixedStep > 0f)
            {
                fixedAccumulator -= Time.fixedStep;
                Time.fixedTime += Time.fixedStep;
                Time.inFixed = true;
                try
                {
                    RunStarts();
                    Broadcast("FixedUpdate");
                    Physics.Step();
                    ResumeCoroutines(PhaseFixed);
                }
                finally { Time.inFixed = false; }
            }
            RunStarts();
            Broadcast("Update");
            ResumeCoroutines(PhaseUpdate);
            foreach (MonoBehaviour mb in behaviours.ToArray())
                if (!mb.destroyed && mb.invokes.Count > 0) mb.RunInvokes();
            Broadcast("LateUpdate");
            // OnGUI runs once per frame here. Unity calls it at least twice a frame, for its
            // layout and repaint events.
            Broadcast("OnGUI");
            ResumeCoroutines(PhaseEndOfFrame);
            Input.EndFrame();
            foreach (var (obj, at) in pendingDestroy.ToArray())
                if (at <= Time.time) { pendingDestroy.Remove((obj, at)); DestroyNow(obj); }
            SceneManager.RunPendingLoad();
        }

        public static void Frames(int n) { for (int i = 0; i < n && !QuitRequested; i++) Frame(); }
        public static void Seconds(float s) { Frames(Mathf.CeilToInt(s / FrameTime)); }

        // Destroys the scene's objects (all, or those not kept across loads).
        internal static void ClearScene(bool all)
        {
            foreach (GameObject r in roots.ToArray()) if (all || !r.dontDestroy) DestroyNow(r);
            pendingDestroy.RemoveAll(p => p.obj.destroyed);
            levelLoadTime = Time.time;
        }

        // Starts over: no objects, clock at zero, no input, no quit request. For tests and a fresh start.
        public static void Reset()
        {
            ClearScene(true);
            behaviours.Clear(); coroutines.Clear(); pendingAwake.Clear(); pendingDestroy.Clear(); Exceptions.Clear();
            Time.time = Time.fixedTime = Time.unscaledTime = Time.realtimeSinceStartup = levelLoadTime = fixedAccumulator = 0f;
            Time.frameCount = 0; Time.timeScale = 1f;
            QuitRequested = false;
            Input.ResetAll();
            SceneManager.ResetAll();
        }
    }
}
