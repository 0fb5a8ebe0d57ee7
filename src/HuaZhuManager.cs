/*
 * Plays a sprite-name animation. Every deltaTime seconds it sets sprite to prefix plus a frame
 * number, counting from startFrame and wrapping before reaching frame.
 */
using UnityEngine;

public class HuaZhuManager : MonoBehaviour {

    public UISprite sprite;
    public GameObject panel;
    public int frame;

    public string prefix;
    public int startFrame;
    private int mCurFrame;
    private float mFrameTime;
 

    public int ShowTimes;

    public float deltaTime = 0.1f;

	void Start () 
    {
        mCurFrame = startFrame;
	}

	void Update () 
    {
            mFrameTime += Time.deltaTime;

            float delta = mFrameTime / deltaTime;

            int frames = (int)delta;

            if (frames > 0)
            {
                if (mCurFrame >= frame)
                {
                    mCurFrame = startFrame;
                }
                sprite.spriteName = prefix + mCurFrame.ToString();
                // Removes all elapsed intervals but advances only one frame. For example, with
                // deltaTime 0.1 and 0.25 accumulated, frames is 2, 0.05 remains, and one step is
                // shown.
                mFrameTime -= frames * deltaTime;
                mCurFrame++;
            }
	}
}
