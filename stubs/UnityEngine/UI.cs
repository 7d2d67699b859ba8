// A stand-in for Unity's UI, events and scene loading.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    /// <summary>value is held between minValue and maxValue.</summary>
    public class Slider : Behaviour
    {
        private float _value;
        public float minValue;
        public float maxValue = 1;

        public float value
        {
            get => _value;
            set => _value = Math.Clamp(value, minValue, maxValue);
        }
    }

    public class Image : Behaviour { }

    public class Text : Behaviour { }

    public class Button : Behaviour
    {
        public UnityEvent onClick = new UnityEvent();
    }
}

namespace UnityEngine.Events
{
    public class UnityEvent
    {
        private Action _calls;

        public void AddListener(Action call) => _calls += call;
        public void Invoke() => _calls?.Invoke();
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Additive }

    public static class SceneManager
    {
        /// <summary>What builds each scene, by name: the stand-in for the project's scene files.</summary>
        public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();

        /// <summary>Builds the scene next to what is loaded.</summary>
        public static void LoadScene(string sceneName, LoadSceneMode mode)
        {
            scenes[sceneName]();
        }
    }
}
