// Stand-in for what the Unity player does around the game's scripts (the world of live objects, the
// frame loop, lifecycle messages, scene loading) and the host calls the example and tests drive it by:
// a plain replacement so the game's scripts run; not the vendor's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using GoogleMobileAds.Api;
using GooglePlayGames;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static partial class Engine
    {
        /// <summary>
        /// Each frame here advances a fixed 1/60 s before time scale, whatever
        /// Application.targetFrameRate holds; Unity takes Time.deltaTime from the real time that
        /// has passed.
        /// </summary>
        private const double FrameSeconds = 1.0 / 60.0;
        internal const double TimeTolerance = 1e-9;

        private static readonly List<string> _output = new List<string>();

        internal static readonly List<GameObject> liveObjects = new List<GameObject>();
        internal static readonly List<GameObject> rootObjects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        private static readonly List<GameObject> _templates = new List<GameObject>();
        private static readonly List<KeyValuePair<Object, double>> _pendingDestroys = new List<KeyValuePair<Object, double>>();

        private static readonly Dictionary<string, Action> _sceneBuilders = new Dictionary<string, Action>();
        private static string _pendingScene;
        internal static Scene activeScene;

        private static HashSet<string> _pressedNext = new HashSet<string>();
        internal static HashSet<string> pressedNow = new HashSet<string>();

        /// <summary>True while a scene builder runs: Awake/OnEnable wait until the whole scene exists.</summary>
        internal static bool building;
        /// <summary>Above zero while game code runs (lifecycle messages, coroutines, events).</summary>
        internal static int gameDepth;

        internal static double time;
        internal static float deltaTime;
        internal static float timeScale = 1f;
        internal static int frameCount;
        /// <summary>True when a scene load has already begun the next frame, so that Start saw its time.</summary>
        private static bool _frameBegun;

        private static readonly Dictionary<string, MethodInfo> _methodCache = new Dictionary<string, MethodInfo>();

        #region Host API
        /// <summary>What the stand-in printed since the last Reset.</summary>
        public static List<string> Output
        {
            get { return _output; }
        }

        /// <summary>A fresh world: every object destroyed (kept ones too), all host state dropped.</summary>
        public static void Reset()
        {
            building = false;
            // The running scene is unloaded first, as on quitting, so its sceneUnloaded handlers run.
            UnloadScene();
            for (int pass = 0; pass < 10 && rootObjects.Count > 0; pass++)
            {
                foreach (GameObject root in rootObjects.ToArray())
                {
                    DestroyNow(root);
                }
            }
            foreach (GameObject template in _templates)
            {
                MarkDestroyed(template);
            }
            _templates.Clear();
            liveObjects.Clear();
            rootObjects.Clear();
            behaviours.Clear();
            coroutines.Clear();
            _pendingDestroys.Clear();
            Resources.ClearCache();

            _sceneBuilders.Clear();
            _pendingScene = null;
            activeScene = default(Scene);

            _pressedNext.Clear();
            pressedNow.Clear();
            time = 0;
            deltaTime = 0f;
            timeScale = 1f;
            frameCount = 0;
            _frameBegun = false;

            EventSystem.ResetAll();
            PlayerPrefs.DropCache();
            Social.ResetStandIn();
            PlayGamesPlatform.ResetStandIn();
            InterstitialAd.ResetStandIn();
            Random.ResetStandIn();
            Application.targetFrameRate = -1;
            _output.Clear();
        }

        /// <summary>The builder that creates a scene's objects when that scene loads.</summary>
        public static void RegisterScene(string name, Action build)
        {
            _sceneBuilders[name] = build;
        }

        /// <summary>A GameObject template kept out of the world; with a parent (a template) it is its child.</summary>
        public static GameObject CreatePrefab(string name, Transform parent = null)
        {
            GameObject template = new GameObject(name, false);
            template.isTemplate = true;
            if (parent is null)
            {
                _templates.Add(template);
            }
            else
            {
                template.transformField.parentField = parent;
                parent.children.Add(template.transformField);
            }
            return template;
        }

        /// <summary>
        /// One frame of 1/60 s: Start for new behaviours, Update, coroutines, end-of-frame coroutines,
        /// destroys, then a requested scene load and, with the next frame's clock, its Starts. Buttons pressed
        /// before it are down during it only.
        /// </summary>
        public static void Frame()
        {
            if (!_frameBegun)
            {
                BeginFrame();
            }
            _frameBegun = false;
            pressedNow = _pressedNext;
            _pressedNext = new HashSet<string>();

            RunStarts();
            RunUpdates();
            ResumeCoroutines(false);
            ResumeCoroutines(true);
            ProcessDestroys();
            if (_pendingScene != null)
            {
                string scene = _pendingScene;
                _pendingScene = null;
                LoadNow(scene);
                // The new scene's objects start at the next frame's time, before anything outside the frame (a
                // typed command) reaches them.
                BeginFrame();
                _frameBegun = true;
                RunStarts();
                ProcessDestroys();
            }

            pressedNow.Clear();
            behaviours.RemoveAll(b => b.destroyed);
            liveObjects.RemoveAll(g => g.destroyed);
            coroutines.RemoveAll(c => c.done);
        }

        private static void BeginFrame()
        {
            frameCount++;
            deltaTime = (float)(FrameSeconds * timeScale);
            time += FrameSeconds * timeScale;
        }

        /// <summary>Frame() repeated round(seconds * 60) times.</summary>
        public static void Run(float seconds)
        {
            int frames = (int)Math.Round(seconds * 60.0);
            for (int i = 0; i < frames; i++)
            {
                Frame();
            }
        }

        /// <summary>Input.GetButtonDown(name) is true during the next frame only.</summary>
        public static void PressButton(string name)
        {
            _pressedNext.Add(name);
        }

        /// <summary>OnApplicationFocus(focus) on every active and enabled behaviour that has it.</summary>
        public static void SetApplicationFocus(bool focus)
        {
            foreach (MonoBehaviour behaviour in behaviours.ToArray())
            {
                if (!behaviour.enableCalled || behaviour.destroyed)
                {
                    continue;
                }
                MethodInfo method = FindMethod(behaviour.GetType(), "OnApplicationFocus", 1);
                if (method != null && method.GetParameters()[0].ParameterType == typeof(bool))
                {
                    Invoke(behaviour, method, new object[] { focus });
                }
            }
        }

        /// <summary>Console.WriteLine and append to Output.</summary>
        public static void Print(string line)
        {
            Console.WriteLine(line);
            _output.Add(line);
        }

        /// <summary>All live root GameObjects (scene and kept), in creation order.</summary>
        public static GameObject[] Roots()
        {
            return rootObjects.FindAll(g => !g.destroyed).ToArray();
        }
        #endregion

        #region Scenes
        internal static void RequestScene(string name)
        {
            if (name == null || !_sceneBuilders.ContainsKey(name))
            {
                // An unknown scene name only prints this line here; Unity logs an error that the
                // scene couldn't be loaded.
                Print("Scene not found: " + name);
                return;
            }
            _pendingScene = name;
        }

        /// <summary>Unload the objects not kept, raise sceneUnloaded, build, Awake/OnEnable, raise sceneLoaded.</summary>
        private static void LoadNow(string name)
        {
            UnloadScene();
            activeScene = new Scene(name);
            building = true;
            try
            {
                _sceneBuilders[name]();
            }
            finally
            {
                building = false;
            }
            foreach (GameObject root in rootObjects.ToArray())
            {
                ActivateTree(root);
            }
            Print("Scene loaded: " + name);
            SceneManager.RaiseSceneLoaded(activeScene, LoadSceneMode.Single);
        }

        /// <summary>Destroys the objects not kept, then raises sceneUnloaded for the active scene, if any.</summary>
        private static void UnloadScene()
        {
            foreach (GameObject root in rootObjects.ToArray())
            {
                if (!root.kept)
                {
                    DestroyNow(root);
                }
            }
            _pendingDestroys.RemoveAll(p => p.Key.destroyed);
            if (activeScene.IsValid())
            {
                SceneManager.RaiseSceneUnloaded(activeScene);
            }
        }
        #endregion

        #region World registry
        internal static void RegisterNew(GameObject go)
        {
            go.isLive = true;
            liveObjects.Add(go);
            rootObjects.Add(go);
        }

        /// <summary>Registers a new live hierarchy (a clone) and its behaviours, parents first.</summary>
        internal static void RegisterTree(GameObject go)
        {
            go.isLive = true;
            liveObjects.Add(go);
            foreach (Component component in go.components)
            {
                if (component is MonoBehaviour behaviour)
                {
                    behaviours.Add(behaviour);
                }
            }
            foreach (Transform child in go.transformField.children)
            {
                RegisterTree(child.gameObjectField);
            }
        }

        internal static IEnumerable<GameObject> LiveObjects()
        {
            foreach (GameObject go in liveObjects.ToArray())
            {
                if (!go.destroyed && go.isLive)
                {
                    yield return go;
                }
            }
        }

        /// <summary>Components of that type on live objects that are active in the hierarchy.</summary>
        internal static IEnumerable<Component> LiveComponents(Type type)
        {
            foreach (GameObject go in LiveObjects())
            {
                if (!go.activeInHierarchy)
                {
                    continue;
                }
                foreach (Component component in go.components.ToArray())
                {
                    if (type.IsInstanceOfType(component) && !component.destroyed)
                    {
                        yield return component;
                    }
                }
            }
        }

        internal static int IndexOfReference<T>(List<T> list, T item) where T : class
        {
            for (int i = 0; i < list.Count; i++)
            {
                if (ReferenceEquals(list[i], item))
                {
                    return i;
                }
            }
            return -1;
        }

        private static void RemoveReference<T>(List<T> list, T item) where T : class
        {
            int index = IndexOfReference(list, item);
            if (index >= 0)
            {
                list.RemoveAt(index);
            }
        }

        internal static List<Transform> Siblings(Transform transform)
        {
            if (!(transform.parentField is null))
            {
                return transform.parentField.children;
            }
            List<Transform> roots = new List<Transform>();
            foreach (GameObject root in rootObjects)
            {
                roots.Add(root.transformField);
            }
            return roots;
        }

        internal static void MoveSibling(Transform transform, int index)
        {
            if (!(transform.parentField is null))
            {
                List<Transform> siblings = transform.parentField.children;
                RemoveReference(siblings, transform);
                siblings.Insert(Mathf.Clamp(index, 0, siblings.Count), transform);
            }
            else if (transform.gameObjectField.isLive)
            {
                RemoveReference(rootObjects, transform.gameObjectField);
                rootObjects.Insert(Mathf.Clamp(index, 0, rootObjects.Count), transform.gameObjectField);
            }
        }

        internal static void Reparent(Transform transform, Transform parent, bool worldPositionStays)
        {
            if (ReferenceEquals(transform.parentField, parent))
            {
                return;
            }
            if (!(parent is null) && parent.IsChildOf(transform))
            {
                Debug.Log("Cannot make " + transform.name + " a child of its own descendant");
                return;
            }
            GameObject go = transform.gameObjectField;
            bool wasActive = go.activeInHierarchy;
            Vector3 worldPosition = transform.position;
            Vector3 worldScale = transform.lossyScale;

            if (!(transform.parentField is null))
            {
                RemoveReference(transform.parentField.children, transform);
            }
            else if (go.isLive)
            {
                RemoveReference(rootObjects, go);
            }
            transform.parentField = parent;
            if (!(parent is null))
            {
                parent.children.Add(transform);
                SetKept(go, parent.gameObjectField.kept);
            }
            else if (go.isLive)
            {
                rootObjects.Add(go);
            }

            if (worldPositionStays)
            {
                transform.position = worldPosition;
                Vector3 parentScale = parent is null ? Vector3.one : parent.lossyScale;
                transform.localScaleField = new Vector3(Transform.Divide(worldScale.x, parentScale.x),
                    Transform.Divide(worldScale.y, parentScale.y), Transform.Divide(worldScale.z, parentScale.z));
            }
            ActiveChanged(go, wasActive);
        }

        internal static void Keep(Object target)
        {
            GameObject go = OwnerOf(target);
            // Only a live root object is kept; anything else is left as it is.
            if (go is null || !go.isLive || go.destroyed || !(go.transformField.parentField is null))
            {
                return;
            }
            SetKept(go, true);
        }

        /// <summary>The GameObject itself, or the one a component is on.</summary>
        internal static GameObject OwnerOf(Object obj)
        {
            return obj as GameObject ?? (obj as Component)?.gameObjectField;
        }

        internal static void SetKept(GameObject go, bool kept)
        {
            go.kept = kept;
            foreach (Transform child in go.transformField.children)
            {
                SetKept(child.gameObjectField, kept);
            }
        }
        #endregion

        #region Lifecycle
        /// <summary>A component was added to a GameObject: Awake and OnEnable at once when it runs in the world.</summary>
        internal static void ComponentAdded(Component component)
        {
            GameObject go = component.gameObjectField;
            if (!go.isLive)
            {
                return;
            }
            if (component is MonoBehaviour behaviour)
            {
                behaviours.Add(behaviour);
            }
            if (!building && go.activeInHierarchy)
            {
                AwakeAndEnable(component);
            }
        }

        internal static void ActiveChanged(GameObject go, bool wasActive)
        {
            bool nowActive = go.activeInHierarchy;
            if (!go.isLive || wasActive == nowActive)
            {
                return;
            }
            if (nowActive)
            {
                ActivateTree(go);
            }
            else
            {
                DeactivateTree(go);
            }
        }

        internal static void BehaviourEnabledChanged(MonoBehaviour behaviour)
        {
            GameObject go = behaviour.gameObjectField;
            if (go is null || !go.isLive || building || !behaviour.awoken || behaviour.destroyed)
            {
                return;
            }
            if (behaviour.enabled && !behaviour.enableCalled && go.activeInHierarchy)
            {
                behaviour.enableCalled = true;
                CallMessage(behaviour, "OnEnable");
            }
            else if (!behaviour.enabled && behaviour.enableCalled)
            {
                behaviour.enableCalled = false;
                CallMessage(behaviour, "OnDisable");
            }
        }

        private static void AwakeAndEnable(Component component)
        {
            if (component.destroyed)
            {
                return;
            }
            if (!component.awoken)
            {
                component.awoken = true;
                if (component is MonoBehaviour awakening)
                {
                    CallMessage(awakening, "Awake");
                }
                else
                {
                    component.OnEngineAwake();
                }
            }
            if (component is MonoBehaviour behaviour && !behaviour.destroyed && behaviour.enabled && !behaviour.enableCalled
                && behaviour.gameObjectField.activeInHierarchy)
            {
                behaviour.enableCalled = true;
                CallMessage(behaviour, "OnEnable");
            }
        }

        /// <summary>Awake (once) and OnEnable for an object that is now active, then its active children.</summary>
        internal static void ActivateTree(GameObject go)
        {
            if (!go.isLive || go.destroyed || building || !go.activeInHierarchy)
            {
                return;
            }
            foreach (Component component in go.components.ToArray())
            {
                if (!go.activeInHierarchy)
                {
                    return;
                }
                AwakeAndEnable(component);
            }
            foreach (Transform child in go.transformField.children.ToArray())
            {
                if (child.gameObjectField.activeSelfField)
                {
                    ActivateTree(child.gameObjectField);
                }
            }
        }

        /// <summary>OnDisable for an object that stopped being active, and its coroutines stop.</summary>
        private static void DeactivateTree(GameObject go)
        {
            foreach (Component component in go.components.ToArray())
            {
                if (component is MonoBehaviour behaviour)
                {
                    StopAndDisable(behaviour);
                }
            }
            foreach (Transform child in go.transformField.children.ToArray())
            {
                if (child.gameObjectField.activeSelfField)
                {
                    DeactivateTree(child.gameObjectField);
                }
            }
        }

        /// <summary>Its coroutines stop, and OnDisable when OnEnable was the last call.</summary>
        private static void StopAndDisable(MonoBehaviour behaviour)
        {
            StopCoroutines(behaviour, c => true);
            if (behaviour.enableCalled)
            {
                behaviour.enableCalled = false;
                CallMessage(behaviour, "OnDisable");
            }
        }

        private static void RunStarts()
        {
            bool started = true;
            while (started)
            {
                started = false;
                foreach (MonoBehaviour behaviour in behaviours.ToArray())
                {
                    if (!behaviour.started && behaviour.enableCalled && !behaviour.destroyed)
                    {
                        behaviour.started = true;
                        started = true;
                        CallMessage(behaviour, "Start");
                    }
                }
            }
        }

        /// <summary>
        /// Frame() sends only Start and Update to behaviours; Unity also sends FixedUpdate and
        /// LateUpdate each frame.
        /// </summary>
        private static void RunUpdates()
        {
            foreach (MonoBehaviour behaviour in behaviours.ToArray())
            {
                if (behaviour.started && behaviour.enableCalled && !behaviour.destroyed)
                {
                    CallMessage(behaviour, "Update");
                }
            }
        }
        #endregion

        #region Destroy
        internal static void ScheduleDestroy(Object obj, float delay)
        {
            // Destroying a Transform is ignored here without a message; Unity also refuses it, but
            // it logs an error.
            if (Object.IsNull(obj) || obj is Transform)
            {
                return;
            }
            GameObject go = OwnerOf(obj);
            // A template is left alone and nothing is logged, whereas Unity logs an error that
            // destroying assets is not permitted.
            if (go is null || go.isTemplate)
            {
                return;
            }
            _pendingDestroys.Add(new KeyValuePair<Object, double>(obj, time + Math.Max(0f, delay)));
        }

        private static void ProcessDestroys()
        {
            while (true)
            {
                List<Object> due = new List<Object>();
                for (int i = _pendingDestroys.Count - 1; i >= 0; i--)
                {
                    if (_pendingDestroys[i].Value <= time + TimeTolerance)
                    {
                        due.Insert(0, _pendingDestroys[i].Key);
                        _pendingDestroys.RemoveAt(i);
                    }
                }
                if (due.Count == 0)
                {
                    return;
                }
                foreach (Object obj in due)
                {
                    DestroyNow(obj);
                }
            }
        }

        private static void DestroyNow(Object obj)
        {
            if (obj is null || obj.destroyed)
            {
                return;
            }
            if (obj is GameObject go)
            {
                DestroyGameObject(go);
            }
            else if (obj is Component component && !(obj is Transform))
            {
                DestroyComponent(component);
            }
        }

        private static void DestroyGameObject(GameObject go)
        {
            if (go.isLive && go.activeInHierarchy)
            {
                DeactivateTree(go);
            }
            CallOnDestroy(go);
            Transform transform = go.transformField;
            if (!(transform.parentField is null))
            {
                RemoveReference(transform.parentField.children, transform);
            }
            else
            {
                RemoveReference(rootObjects, go);
            }
            MarkDestroyed(go);
        }

        private static void CallOnDestroy(GameObject go)
        {
            foreach (Component component in go.components.ToArray())
            {
                if (component is MonoBehaviour behaviour && behaviour.awoken && !behaviour.destroyed)
                {
                    CallMessage(behaviour, "OnDestroy");
                }
            }
            foreach (Transform child in go.transformField.children.ToArray())
            {
                CallOnDestroy(child.gameObjectField);
            }
        }

        private static void MarkDestroyed(GameObject go)
        {
            go.destroyed = true;
            go.isLive = false;
            foreach (Component component in go.components)
            {
                component.destroyed = true;
                if (component is MonoBehaviour behaviour)
                {
                    StopCoroutines(behaviour, c => true);
                }
            }
            foreach (Transform child in go.transformField.children)
            {
                MarkDestroyed(child.gameObjectField);
            }
        }

        private static void DestroyComponent(Component component)
        {
            if (component is MonoBehaviour behaviour)
            {
                StopAndDisable(behaviour);
                if (behaviour.awoken)
                {
                    CallMessage(behaviour, "OnDestroy");
                }
            }
            RemoveReference(component.gameObjectField.components, component);
            component.destroyed = true;
        }
        #endregion

        #region Messages
        /// <summary>A method the engine calls by name: the most derived one with that many parameters.</summary>
        internal static MethodInfo FindMethod(Type type, string name, int parameterCount)
        {
            string key = type.AssemblyQualifiedName + "|" + name + "|" + parameterCount;
            MethodInfo found;
            if (_methodCache.TryGetValue(key, out found))
            {
                return found;
            }
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
            {
                foreach (MethodInfo method in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (method.Name == name && !method.IsGenericMethodDefinition && method.GetParameters().Length == parameterCount)
                    {
                        found = method;
                        break;
                    }
                }
                if (found != null)
                {
                    break;
                }
            }
            _methodCache[key] = found;
            return found;
        }

        private static void CallMessage(MonoBehaviour behaviour, string name)
        {
            MethodInfo method = FindMethod(behaviour.GetType(), name, 0);
            if (method == null)
            {
                return;
            }
            object result = Invoke(behaviour, method, null);
            if (name == "Start" && result is IEnumerator routine && !behaviour.destroyed)
            {
                StartCoroutine(behaviour, routine, null);
            }
        }

        /// <summary>Calls game code; an exception is reported (as the engine logs it) and the frame goes on.</summary>
        internal static object Invoke(object target, MethodInfo method, object[] arguments)
        {
            gameDepth++;
            try
            {
                return method.Invoke(target, arguments);
            }
            catch (TargetInvocationException e)
            {
                Report(e.InnerException ?? e);
                return null;
            }
            finally
            {
                gameDepth--;
            }
        }

        internal static void Report(Exception e)
        {
            Print("Exception: " + e.GetType().Name + ": " + e.Message);
            Console.Error.WriteLine(e);
        }

        /// <summary>Calls the named method on every script of an active object (private ones too).</summary>
        internal static void SendMessage(GameObject go, string name, object value, bool hasValue)
        {
            if (!go.isLive || go.destroyed || !go.activeInHierarchy)
            {
                return;
            }
            foreach (Component component in go.components.ToArray())
            {
                MonoBehaviour behaviour = component as MonoBehaviour;
                if (behaviour is null || behaviour.destroyed)
                {
                    continue;
                }
                MethodInfo method = FindMethod(behaviour.GetType(), name, hasValue ? 1 : 0)
                    ?? FindMethod(behaviour.GetType(), name, hasValue ? 0 : 1);
                // A script without the method is skipped silently; Unity's SendMessage by default
                // requires a receiver and logs an error when no script on the object has the
                // method.
                if (method == null)
                {
                    continue;
                }
                ParameterInfo[] parameters = method.GetParameters();
                object[] arguments = null;
                if (parameters.Length == 1)
                {
                    object argument;
                    if (!TryConvert(value, parameters[0].ParameterType, out argument))
                    {
                        continue;
                    }
                    arguments = new object[] { argument };
                }
                Invoke(behaviour, method, arguments);
            }
        }

        private static bool TryConvert(object value, Type type, out object converted)
        {
            converted = null;
            if (value == null)
            {
                converted = type.IsValueType ? Activator.CreateInstance(type) : null;
                return true;
            }
            if (type.IsInstanceOfType(value))
            {
                converted = value;
                return true;
            }
            if (value is IConvertible && (type.IsPrimitive || type == typeof(string)))
            {
                try
                {
                    converted = Convert.ChangeType(value, type, System.Globalization.CultureInfo.InvariantCulture);
                    return true;
                }
                catch (Exception)
                {
                    return false;
                }
            }
            return false;
        }
        #endregion
    }
}
