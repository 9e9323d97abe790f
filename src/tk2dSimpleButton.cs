/*
 * A mouse-driven sprite button. While enabled, each frame casts a ray from a camera at mouse press
 * and release, swaps tk2d sprite ids for the enabled, pressed and disabled looks, raises
 * OnClickDown and OnClickUp, and on a release over the button sends a named message to a target
 * object. Start finds the camera by walking up the parents, falling back to Camera.main, and
 * resolves the sprite names to ids once.
 */
using UnityEngine;

using System;

/// <summary>
/// button class
/// </summary>
[AddComponentMenu("2D Toolkit/GUI/tk2dSimpleButton")]
public class tk2dSimpleButton : MonoBehaviour
{
    #region Property

    public Camera viewCamera = null;

    public string spriteEnable = string.Empty;
    public string spriteDisable = string.Empty;
    public string spritePressed = string.Empty;

    public string messageName = string.Empty;

    public AudioClip buttonDownSound;
    public AudioClip buttonUpSound;
    public AudioClip buttonPressedSound;

    public bool buttonDisable = false;
    private bool buttonPressed = false;

    public GameObject targetObject;

    private tk2dBaseSprite sprite;
    
    /// <summary>
    /// A value of -1 means no sprite was named for that state, and it is left unchanged.
    /// </summary>
    private int idSpriteEnable = -1;
    private int idSpriteDisable = -1;
    private int idSpritePressed = -1;

    #endregion

    #region Event

    public event EventHandler OnClickUp;
    public event EventHandler OnClickDown;

    #endregion

    #region Propertys

    public bool ButtonDisable
    {
        get { return buttonDisable; }
        set { buttonDisable = value; }
    }
    /// <summary>
    /// Включено/выключено. Управляет выключением кнопки.
    /// </summary>
    public bool Enabled
    {
        get
        {
            return !buttonDisable;
        }
        set
        {
            if (value)
            {
                Enable();
            }
            else
            {
                Disable();
            }
        }
    }

    public virtual void Disable()
    {
		buttonDisable = true;
        if(idSpriteDisable != -1) {
            sprite.spriteId = idSpriteDisable;
        }
	}
	
    public virtual void Enable()
    {
		// Acts only when disabled, so calling it on an enabled button changes nothing.
		if(buttonDisable) {
			buttonDisable = false;
            if (idSpriteEnable != -1) {
                sprite.spriteId = idSpriteEnable;
            }
		}
	}
    #endregion

    #region Unity API

    void Start()
    {
        if (viewCamera == null)
        {

            Transform trnObject = this.transform;
            // Climbs the hierarchy until a transform with a Camera is found or the root is passed.
            while (trnObject && trnObject.camera == null)
            {
                trnObject = trnObject.parent;
            }
            if (trnObject && trnObject.camera != null)
            {
                viewCamera = trnObject.camera;
            }

            if (viewCamera == null)
            {
                viewCamera = Camera.main;
            }
        }

        sprite = GetComponent<tk2dBaseSprite>();
        RefreshSpriteId();

        RefreshButton();

        // A thin box collider with depth 0.2 is added when none exists, so the raycasts in Update
        // have something to hit.
        if (collider == null)
        {
            BoxCollider boxCollider = gameObject.AddComponent<BoxCollider>();
            Vector3 size = boxCollider.size;
            size.z = 0.2f;
            boxCollider.size = size;
        }
    }

    void RefreshSpriteId()
    {
        if(sprite) {
            idSpriteEnable = spriteEnable.Length > 0 ? sprite.GetSpriteIdByName(spriteEnable) : -1;
            idSpritePressed = spritePressed.Length > 0 ? sprite.GetSpriteIdByName(spritePressed) : -1;
            idSpriteDisable = spriteDisable.Length > 0 ? sprite.GetSpriteIdByName(spriteDisable) : -1;
        }
    }

    public void RefreshButton()
    {
        RefreshSpriteId();

        // The flag is flipped and then assigned back through Enabled, which restores its value and
        // applies the matching sprite. For example, false becomes true, Enable then sets it back
        // to false and shows the enabled sprite.
        buttonDisable = !buttonDisable;
        Enabled = buttonDisable;
    }
    private void PlaySound(AudioClip source)
    {
        if (audio && source)
        {
            audio.PlayOneShot(source);
        }
    }

    /// <summary>
    /// The pressed sprite is used only when the button is enabled and a pressed sprite is named.
    /// </summary>
    public virtual void ClickDown()
    {
        if(!buttonDisable && idSpritePressed != -1) {
            sprite.spriteId = idSpritePressed;
        }

        if (OnClickDown != null)
        {
            OnClickDown(this, new SimpleButtonEventArgs(base.name));
        }

        buttonPressed = true;
    }

    public virtual void ClickUp(bool upOnButton)
    {
        if (buttonDisable && idSpriteDisable != -1) {
            sprite.spriteId = idSpriteDisable;
        }

        if(!buttonDisable && idSpriteEnable != -1) {
            sprite.spriteId = idSpriteEnable;
        }

        // The message goes only when the button is enabled, the release happened over the button,
        // a target is set and a message name is given.
        if (!buttonDisable && upOnButton && targetObject && messageName.Length > 0)
        {
            targetObject.SendMessage(messageName);
        }

        if (OnClickUp != null)
        {
            // A release away from the button still raises OnClickUp, but with null arguments.
            OnClickUp(this, upOnButton ? new SimpleButtonEventArgs(base.name) : null);
        }

        buttonPressed = false;
    }

    void Update()
    {
        if (Enabled)
        {
            if (!buttonPressed && Input.GetMouseButtonDown(0))
            {

                Ray ray = viewCamera.ScreenPointToRay(Input.mousePosition);
                RaycastHit hit;
                // A press counts only when the ray hits this collider and no other collider lies
                // in front of it; the 0.01 margin keeps this collider's own hit out of the second
                // cast.
                if (collider.Raycast(ray, out hit, 1e8f) && !Physics.Raycast(ray, hit.distance - 0.01f))
                {
                    ClickDown();
                }
            }
            if (buttonPressed && Input.GetMouseButtonUp(0))
            {
                Ray ray = viewCamera.ScreenPointToRay(Input.mousePosition);
                RaycastHit hit;
                // The release always ends the press, and passes whether the pointer is still over
                // the button.
                ClickUp(collider.Raycast(ray, out hit, 1e8f) && !Physics.Raycast(ray, hit.distance - 0.01f));
            }
            if (buttonDisable && !buttonPressed && idSpriteDisable != -1)
            {
                sprite.spriteId = idSpriteDisable;
            }



        }
    }
    #endregion

    /// <summary>
    /// Simulates a full click on the button, raising both events and sending the message as if
    /// released over it.
    /// </summary>
    public void SendPress()
    {
        ClickDown();
        ClickUp(true);
    }
}

/// <summary>
/// The message field carries the button GameObject's name.
/// </summary>
public class SimpleButtonEventArgs : EventArgs
{
    public readonly string message;
    public readonly object[] args;

    public SimpleButtonEventArgs(string callback, params object[] args)
    {
        message = callback;
        this.args = args;
    }
}
