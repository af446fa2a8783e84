// Stand-in for Unity's UnityEngine.Ray: an origin and a unit direction.
namespace UnityEngine
{
    public struct Ray
    {
        Vector3 originValue;
        Vector3 directionValue;

        public Ray(Vector3 origin, Vector3 direction)
        {
            originValue = origin;
            directionValue = direction.normalized;
        }

        /// <summary>
        /// These are read-only here, while Unity's Ray also lets origin and direction be set.
        /// </summary>
        public Vector3 origin { get { return originValue; } }
        public Vector3 direction { get { return directionValue; } }

        public override string ToString()
        {
            return "Origin: " + originValue + ", Dir: " + directionValue;
        }
    }
}
