/*
 * Saves whether the player's Movement is using the tricycle and puts the player back in that mode
 * on load. Load also sets the footstep system to cancel its next step and schedules a sprite
 * update a tenth of a second later.
 */
using UnityEngine;
using System.Runtime.Serialization;

[System.Serializable]
public class SaveData_TricycleState : ISerializable
{
    public bool isUsing;

    public SaveData_TricycleState(SerializationInfo info, StreamingContext context)
    {
        isUsing = (bool) info.GetValue("isUsing", typeof(bool));
    }

    public SaveData_TricycleState() { }

    public void GetObjectData(SerializationInfo info, StreamingContext context)
    {
        info.AddValue("isUsing", isUsing);
    }
}

public class SavingInstance_TricycleState : SavingInstance_Base
{
    public override string Save()
    {
        SaveData_TricycleState saveData = new SaveData_TricycleState();

        Movement movement = GetComponent<Movement>();

        saveData.isUsing = movement.isUsingTricycle;

        return Serialize(saveData);
    }

    public override void Load(string data)
    {
        SaveData_TricycleState saveData = Deserialize<SaveData_TricycleState>(data);

        FootstepSys footStepSys = GetComponent<FootstepSys>();
        // FootstepSys is optional. When it is absent, the step cancel is skipped and loading goes
        // on.
        if(footStepSys)
        {
            footStepSys.CancelNext = true;
        }

        Movement movement = GetComponent<Movement>();
        if(movement)
        {
            movement.isUsingTricycle = saveData.isUsing;
            // StartTricycle runs only when the saved flag is true. A false flag just clears
            // isUsingTricycle without any stop call.
            if(saveData.isUsing)
            {
                movement.StartTricycle();
            }
            // Invoke finds SetSprite by its name string, so renaming that method silently breaks
            // the delayed sprite update.
            Invoke("SetSprite", 0.1f);
        }
    }

    void SetSprite()
    {
        avatarAnimationMgr anim = GetComponent<avatarAnimationMgr>();
        if(anim)
        {
            // Passes the fixed vector (-1, 0) to AnimateMovement, whatever direction the player
            // faced before saving.
            anim.AnimateMovement(new Vector2(-1, 0));
        }
    }
}
