// Stand-in for the NGUI asset-store package's UIGrid and UIScrollView: only named as field types by the code.
using UnityEngine;

public class UIGrid : MonoBehaviour
{
}

public class UIScrollView : MonoBehaviour
{
}
