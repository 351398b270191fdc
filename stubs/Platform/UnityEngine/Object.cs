// Stand-in for UnityEngine.Object: as in Unity, a destroyed object compares equal to null.
namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        internal virtual bool IsDestroyed
        {
            get { return destroyed; }
        }

        /// <summary>
        /// Destroys at once; the engine sends the object's components no more messages.
        /// </summary>
        public static void Destroy(Object obj)
        {
            obj.destroyed = true;
        }

        /// <summary>
        /// The stand-in has one scene, so every object already survives scene loads.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
        }

        public static bool operator ==(Object x, Object y)
        {
            bool xNull = ReferenceEquals(x, null) || x.IsDestroyed;
            bool yNull = ReferenceEquals(y, null) || y.IsDestroyed;
            return xNull || yNull ? xNull == yNull : ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y)
        {
            return !(x == y);
        }

        public override bool Equals(object other)
        {
            return this == other as Object;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
