/*
 * Saves and restores an object's AnimationSystem playback, plus the exact sprite its
 * SpriteRenderer shows. Save records the frame index and the animation name. It then looks for the
 * current sprite first in the database's animation clips and, failing that, in its overwrite list,
 * and keeps the clip and frame positions it finds. Load replays the named animation at the stored
 * frame, then puts back that sprite from whichever list the flag names. With no AnimationSystem on
 * the object, Save writes an untouched data object and Load does nothing.
 */
using UnityEngine;

public class SavingInstance_AnimationState : SavingInstance_Base
{
    public override string Save()
    {
        SaveData_AnimationState data = new SaveData_AnimationState();

        AnimationSystem an = GetComponent<AnimationSystem>();

        if (an)
        {
            data.frame = an.index;

            data.aniName = an.GetCurrentAnimationName();

            Sprite currentSprite = GetComponent<SpriteRenderer>().sprite;
            bool spriteIsOverwrite = false;

            // -1 means not found. If the sprite is in neither list both stay -1, and Load's range
            // checks then skip restoring it.
            int clipIndex = -1;
            int frameIndex = -1;

            for (int i = 0; i < an.animationDB.animationClips.Count; i++)
            {
                for (int j = 0; j < an.animationDB.animationClips[i].clip.spriteList.Count; ++j)
                {
                    if (an.animationDB.animationClips[i].clip.spriteList[j] == currentSprite)
                    {
                        clipIndex = i;
                        frameIndex = j;
                        break;
                    }

                }
            }

            // This block runs only when no animation clip holds the sprite. The flag is set before
            // searching, so it stays true even when the overwrite list has no match either.
            if (clipIndex < 0 && frameIndex < 0)
            {
                spriteIsOverwrite = true;

                for (int i = 0; i < an.animationDB.overwriteList.Count; i++)
                {
                    for (int j = 0; j < an.animationDB.overwriteList[i].clip.spriteList.Count; ++j)
                    {
                        if (an.animationDB.overwriteList[i].clip.spriteList[j] == currentSprite)
                        {
                            clipIndex = i;
                            frameIndex = j;
                            break;
                        }

                    }
                }
            }

            data.spriteIsOverwrite = spriteIsOverwrite;

            data.spriteClipIndex = clipIndex;
            data.spriteFrameIndex = frameIndex;
        }


        return Serialize<SaveData_AnimationState>(data);
    }

    public override void Load(string data)
    {
        SaveData_AnimationState newData = Deserialize<SaveData_AnimationState>(data);

        AnimationSystem an = GetComponent<AnimationSystem>();
        if (an)
        {
            // An empty name skips replaying the animation, but the sprite restoration below runs
            // either way.
            if (newData.aniName != string.Empty)
            {
                an.Play(an.GetByKey(newData.aniName), newData.frame);
            }

            if (newData.spriteIsOverwrite)
            {
                // Both indices are checked against the current database. A -1, or an index beyond
                // a list's current length, leaves the renderer's sprite unchanged.
                if (newData.spriteClipIndex >= 0 && newData.spriteClipIndex < an.animationDB.overwriteList.Count)
                {
                    if (newData.spriteFrameIndex >= 0 && newData.spriteFrameIndex < an.animationDB.overwriteList[newData.spriteClipIndex].clip.spriteList.Count)
                    {
                        GetComponent<SpriteRenderer>().sprite = an.animationDB.overwriteList[newData.spriteClipIndex].clip.spriteList[newData.spriteFrameIndex];
                    }
                }
            }
            else
            {
                if (newData.spriteClipIndex >= 0 && newData.spriteClipIndex < an.animationDB.animationClips.Count)
                {
                    if (newData.spriteFrameIndex >= 0 && newData.spriteFrameIndex < an.animationDB.animationClips[newData.spriteClipIndex].clip.spriteList.Count)
                    {
                        GetComponent<SpriteRenderer>().sprite = an.animationDB.animationClips[newData.spriteClipIndex].clip.spriteList[newData.spriteFrameIndex];
                    }
                }
            }
        }
    }
}
