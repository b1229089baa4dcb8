// Stand-in for 2D Toolkit (tk2d): sprites and text meshes keep what they are set to show.
using UnityEngine;

public class tk2dSpriteCollectionData : MonoBehaviour { }

public class tk2dSprite : MonoBehaviour
{
    public string spriteName;
    public Color color = new Color(1, 1, 1, 1);
    public int SortingOrder;
    public tk2dSpriteCollectionData Collection;

    public void SetSprite(string newSpriteName) { spriteName = newSpriteName; }
}

public class tk2dTextMesh : MonoBehaviour
{
    public string text;
}
