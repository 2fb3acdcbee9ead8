/*
 * Runs the scene from its root object. Awake publishes the instance. Start walks every
 * MonoBehaviour below the root, hidden ones too: it binds each marked method into the matching
 * events member, registers windows, starts scene components, and finally shows PracticeMode. After
 * that, windows and components reach each other through Instance and those members, and Find
 * serves BindUi and GetEntity by name.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

namespace VallezaFramework
{
    /// <summary>
    /// The one frame of the scene, on its root object. At its start it registers what the scene
    /// holds, hidden objects included, and shows PracticeMode. Each [AddListenerEvent] method is
    /// reached as Instance.classMember.MethodName, whatever its access.
    /// </summary>
    public class ListenerFrameComponent : MonoBehaviour
    {
        /// <summary>
        /// Set in Awake, before any Start, so every Start and every later handler can use it.
        /// </summary>
        public static ListenerFrameComponent Instance;

        /// <summary>
        /// Each member is named as its class with the first letter lowered, so DeviceNameSelect
        /// gives deviceNameSelect. GetField sees only public fields, so these must stay public.
        /// </summary>
        public NormalRunEvents normalRun = new NormalRunEvents();
        public NormalRunSceneComponentEvents normalRunSceneComponent = new NormalRunSceneComponentEvents();
        public DeviceSplitSceneComponentEvents deviceSplitSceneComponent = new DeviceSplitSceneComponentEvents();
        public ButtonAudioSceneComponentEvents buttonAudioSceneComponent = new ButtonAudioSceneComponentEvents();
        public DeviceNameSelectEvents deviceNameSelect = new DeviceNameSelectEvents();

        private readonly List<BaseWindow> _windows = new List<BaseWindow>();

        private void Awake()
        {
            Instance = this;
        }

        private void Start()
        {
            foreach (var component in GetComponentsInChildren<MonoBehaviour>(true))
            {
                AddListenerEvents(component);
                if (component is BaseWindow window)
                {
                    _windows.Add(window);
                    // Register runs InitView and InitListener once; the window stays hidden until
                    // ShowView.
                    window.Register();
                }
                if (component is SceneComponent sceneComponent)
                {
                    sceneComponent.StartComponent();
                }
            }
            // Runs after the loop, so PracticeMode is already in the list.
            ShowView(typeof(PracticeMode));
        }

        private void AddListenerEvents(MonoBehaviour component)
        {
            var typeName = component.GetType().Name;
            var events = GetType().GetField(char.ToLower(typeName[0]) + typeName.Substring(1))?.GetValue(this);
            foreach (var method in component.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                if (method.GetCustomAttribute<AddListenerEventAttribute>() == null)
                {
                    continue;
                }
                // The field carries the method's name and fixes the delegate type, so
                // SetDeviceSplit(int) binds to Action<int>. A private method binds too, since
                // NonPublic methods were searched.
                var field = events.GetType().GetField(method.Name);
                field.SetValue(events, Delegate.CreateDelegate(field.FieldType, component, method));
            }
        }

        internal void ShowView(Type windowType)
        {
            // Windows are matched by exact type, and the object is activated before Init adds its
            // handlers.
            var window = _windows.Find(w => w.GetType() == windowType);
            window.gameObject.SetActive(true);
            window.Init();
        }

        /// <summary>
        /// The first object of that name at or below root, hidden ones included, or its component T.
        /// </summary>
        internal static T Find<T>(Component root, string objectName) where T : Object
        {
            foreach (var transform in root.GetComponentsInChildren<Transform>(true))
            {
                if (transform.name == objectName)
                {
                    // For T of GameObject the object itself is returned; otherwise its component
                    // of type T, which may be null. The first match in GetComponentsInChildren
                    // order wins, so a duplicate name further down is never reached.
                    return transform.gameObject as T ?? transform.GetComponent<T>();
                }
            }
            return null;
        }
    }

    // What the editor's generator writes for the frame: one member per [AddListenerEvent] method.
    public class NormalRunEvents
    {
        public Action<bool> SetLiquidHighLightState;
        public Action<bool> SetGasHighLightState;
    }

    public class NormalRunSceneComponentEvents
    {
        public Action OnInit;
        public Action EnterDrityWater;
        public Action EnterCleanWater;
        public Action OnEnd;
    }

    public class DeviceSplitSceneComponentEvents
    {
        public Action DeviceSplitInit;
        public Action<int> SetDeviceSplit;
        public Action StopDeviceSplit;
    }

    public class ButtonAudioSceneComponentEvents
    {
        public Action PlayButtonPressAudio;
        public Action PlayButtonUnpressAudio;
    }

    public class DeviceNameSelectEvents
    {
        public Action<int> OnSelect;
    }
}
