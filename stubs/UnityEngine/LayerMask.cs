// Stand-in for Unity's UnityEngine.LayerMask: a bit set of the 32 layers, interchangeable with int.
namespace UnityEngine
{
    public struct LayerMask
    {
        int mask;

        public int value
        {
            get { return mask; }
            set { mask = value; }
        }

        public static implicit operator int(LayerMask mask) { return mask.mask; }

        public static implicit operator LayerMask(int intVal)
        {
            LayerMask m;
            m.mask = intVal;
            return m;
        }
    }
}
