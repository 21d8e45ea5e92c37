/*
 * Groups the rect, image and control animators of one UI board so they show or hide together, with
 * animated and immediate variants; isShown records the last show or hide request. BoardManager
 * calls Show and Hide when it switches boards.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class BoardAnim : MonoBehaviour 
{
	public bool			dontHideOther;

	public GuiRectAnim[]	guiRectAnims;
	public GuiImageAnim[]	guiImageAnims;

	public GuiRectAnim[] controllsAnims;

	public bool isShown = false;

    public Button buttonWatchAd;
	void Awake()
	{
        // Only the object named Board_MainMenu gets its ImageLogo child scaled to 1.4 on each
        // axis.
        if (gameObject.name == "Board_MainMenu")
        {
            UnityProxy.SetGameObjectLocalScaleTo(gameObject, "ImageLogo", 1.4f, 1.4f, 1.4f);
        }

        // Set before HideImmediately runs below, so even the first hide deactivates the animated
        // objects and every board starts hidden whatever its scene state.
        for (int i = 0; i < guiRectAnims.Length; i++)
        {
            guiRectAnims[i].disableObjectOnHide = true;
        }
        for (int i = 0; i < guiImageAnims.Length; i++)
        {
            guiImageAnims[i].disableObjectOnHide = true;
        }
        for (int i = 0; i < controllsAnims.Length; i++)
        {
            controllsAnims[i].disableObjectOnHide = true;
        }
        HideImmediately();

	}

	public void Show()
	{
		isShown = true;
		for (int i = 0; i < guiRectAnims.Length; i++) 
		{
			guiRectAnims[i].Show();
		}
		
		for (int i = 0; i < guiImageAnims.Length; i++) 
		{
			guiImageAnims[i].Show();
		}

		for (int i = 0; i < controllsAnims.Length; i++) 
		{
			controllsAnims[i].Show();
		}
	}

	public void Hide()
	{
		isShown = false;
		for (int i = 0; i < guiRectAnims.Length; i++) 
		{
			guiRectAnims[i].Hide();
		}
		
		for (int i = 0; i < guiImageAnims.Length; i++) 
		{
			guiImageAnims[i].Hide();
		}

		for (int i = 0; i < controllsAnims.Length; i++) 
		{
			controllsAnims[i].Hide();
		}
	}

	public void ShowWithoutAnim()
	{
		isShown = true;
		for (int i = 0; i < guiRectAnims.Length; i++) 
		{
			guiRectAnims[i].ShowImmediately();
		}
		
		for (int i = 0; i < guiImageAnims.Length; i++) 
		{
			guiImageAnims[i].ShowWithoutAnim();
		}
		
		for (int i = 0; i < controllsAnims.Length; i++) 
		{
			controllsAnims[i].ShowImmediately();
		}		
	}

	/// <summary>
	/// Image animators get the plain Hide call here, while rect and control animators use their
	/// immediate variant.
	/// </summary>
	public void HideImmediately()
	{
		isShown = false;
		for (int i = 0; i < guiRectAnims.Length; i++) 
		{
			guiRectAnims[i].HideImmediately();
		}
		
		for (int i = 0; i < guiImageAnims.Length; i++) 
		{
			guiImageAnims[i].Hide();
		}
		
		for (int i = 0; i < controllsAnims.Length; i++) 
		{
			controllsAnims[i].HideImmediately();
		}		
	}

	/// <summary>
	/// Only the control animators hide; isShown is left unchanged, so the board still counts as
	/// shown and ShowControlls on the manager can bring it back.
	/// </summary>
	public void HideControls()
	{
		for (int i = 0; i < controllsAnims.Length; i++) 
		{
			controllsAnims[i].Hide();
		}
	}

	public void HideControlsImmediately()
	{
		for (int i = 0; i < controllsAnims.Length; i++) 
		{
			controllsAnims[i].HideImmediately();
		}
	}

	/// <summary>
	/// Unlike Hide, this leaves the image animators untouched, so they stay visible while rect and
	/// control animators hide.
	/// </summary>
	public void HideWithoutDimmers()
	{
		isShown = false;
		for (int i = 0; i < guiRectAnims.Length; i++) 
		{
			guiRectAnims[i].Hide();
		}

		for (int i = 0; i < controllsAnims.Length; i++) 
		{
			controllsAnims[i].Hide();
		}
	}


}
