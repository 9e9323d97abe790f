/*
 * Lets a UI click callback toggle the switch the same way a button click-up does.
 */
using UnityEngine;
using System;

public class SwitchBoxUIComponent : SwitchBoxComponent
{

    public void OnClickButton()
    {
        HandleOnClickUp(null, new EventArgs());
    }


    // Use this for initialization
    void Start()
    {

    }
}
