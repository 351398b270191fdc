// Stand-in for Unity's Component: a component is gone with its GameObject.
namespace UnityEngine
{
    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        internal override bool IsDestroyed
        {
            get { return destroyed || gameObject.destroyed; }
        }
    }
}
