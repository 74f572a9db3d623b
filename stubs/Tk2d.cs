// Stand-in for the 2D Toolkit plug-in's sprite and sprite animator: it remembers the clip, whether it
// plays, the sprite name, colour and sorting layer; nothing is drawn.
using UnityEngine;

public class tk2dSpriteAnimator : Component
{
    public string clip;
    public bool isPlaying;
    public void Play(string name) { clip = name; isPlaying = true; }
    public void Play() => isPlaying = true;
    public void Stop() => isPlaying = false;
}

public class tk2dSprite : Component
{
    public Color color = Color.white;
    public string spriteName;
    public string SortingLayerName = "Default";
    public Vector3 size = new Vector3(1, 1, 0);
    public void SetSprite(string name) => spriteName = name;
    public Bounds GetBounds() => new Bounds(transform.position, size);
}
