// Stand-in for Unity's UnityEngine.Component and UnityEngine.Behaviour: a part attached to a GameObject,
// and one that can be enabled and disabled.
using System;

namespace UnityEngine
{
    /// <summary>
    /// Unlike Unity's Component, this stub has no GetComponents, GetComponentsInChildren or
    /// SendMessage; only the single-result lookups pass through to the GameObject.
    /// </summary>
    public class Component : Object
    {
        [NonSerialized] internal GameObject go;

        public Transform transform { get { return go == null ? null : go.transform; } }

        public GameObject gameObject { get { return go; } }

        /// <summary>A component is named after its GameObject.</summary>
        public override string name
        {
            get { return go == null ? base.name : go.name; }
            set
            {
                if (go == null)
                    base.name = value;
                else
                    go.name = value;
            }
        }

        public string tag
        {
            get { return go.tag; }
            set { go.tag = value; }
        }

        public bool CompareTag(string tag)
        {
            return go.CompareTag(tag);
        }

        public T GetComponent<T>()
        {
            return go.GetComponent<T>();
        }

        public T GetComponentInChildren<T>()
        {
            return go.GetComponentInChildren<T>();
        }

        /// <summary>Called once by AddComponent, before Awake.</summary>
        internal virtual void OnAdded()
        {
        }
    }

    public class Behaviour : Component
    {
        bool enabledValue = true;

        public bool enabled
        {
            get { return enabledValue; }
            set
            {
                if (enabledValue == value)
                    return;
                enabledValue = value;
                MonoBehaviour mb = this as MonoBehaviour;
                if (mb != null && mb.awoken && go != null && go.Live)
                    Player.Send(mb, value ? "OnEnable" : "OnDisable");
            }
        }
    }
}
