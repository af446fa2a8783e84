// Stand-in for the NGUI asset-store package's widgets (UIRect, UIWidget, UIBasicSprite, UISprite,
// UITexture, UILabel): the values the code sets on its 2D plan pieces. Nothing is drawn.
using UnityEngine;

public class UIRect : MonoBehaviour
{
}

public class UIWidget : UIRect
{
    public Color color = Color.white;
    /// <summary>Drawing order among widgets.</summary>
    public int depth;
    /// <summary>When true, setting width or height resizes the BoxCollider of this object to match.</summary>
    public bool autoResizeBoxCollider;

    int mWidth = 100;
    int mHeight = 100;

    public int width
    {
        get { return mWidth; }
        set { mWidth = value; ResizeCollider(); }
    }

    public int height
    {
        get { return mHeight; }
        set { mHeight = value; ResizeCollider(); }
    }

    void ResizeCollider()
    {
        if (!autoResizeBoxCollider)
            return;
        BoxCollider box = GetComponent<BoxCollider>();
        if (box != null)
            box.size = new Vector3(mWidth, mHeight, box.size.z);
    }
}

public class UIBasicSprite : UIWidget
{
}

public class UISprite : UIBasicSprite
{
    public string spriteName;
}

public class UITexture : UIBasicSprite
{
    public Texture mainTexture;
    public Rect uvRect = new Rect(0f, 0f, 1f, 1f);
}

public class UILabel : UIWidget
{
    public string text = "";
}
