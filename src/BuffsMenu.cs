/*
 * A menu window sells three helpers (shuffle, undo and change colour) through Unibiller in-app
 * purchases and credits them to PlayerPreferences when a purchase completes. Start subscribes to
 * the biller's ready and purchase events, starts initialisation and builds the GUI styles. The
 * ready event sets a flag that DrawWindow reads to choose between the shop rows and a failure
 * message. A Buy button starts a purchase, and the completion handler hides the window, logs the
 * item, adds helper counts and may play a sound.
 */
using System;
using System.IO;
using UnityEngine;

public class BuffsMenu : MenuWindow
{
	public Texture2D buyButtonTexture;
	private Texture2D _undosIcon;
   private Texture2D _shuffleIcon;
   private Texture2D _changeColourIcon;
	public GUIStyle iconStyle;
	public GUIStyle quantityStyle;
	public GUIStyle buffTitleStyle;
	public GUIStyle buffPriceStyle;
	public GUIStyle buyButtonStyle;
	public GUIStyle seperatorStyle;
	/// <summary>
	/// Starts false and is set true only in OnBillingInitialised; nothing here sets it back.
	/// </summary>
	private bool _canMakePurchases;
	private AudioClip _levelCompleteSound;
	
	public BuffsMenu ()
	{
	}
	
	public PlayerPreferences PlayerPreferences { get; set; }

	private void
	Start ()
	{
		_levelCompleteSound = Resources.Load ("level_complete") as AudioClip;
		//Hook up IAP billing
		Unibiller.onBillerReady += OnBillingInitialised;
		Unibiller.onPurchaseComplete += OnPurchaseComplete;
		Unibiller.Initialise ();
      
		buyButtonTexture = Resources.Load (Path.Combine ("Menu", "ButtonBuy")) as Texture2D;
		_undosIcon = Resources.Load ("undo") as Texture2D;
      _shuffleIcon = Resources.Load ("shuffle") as Texture2D;
      _changeColourIcon = Resources.Load ("changecolour") as Texture2D;
		
		//Styles for the window
		iconStyle = new GUIStyle ();
		iconStyle.fixedWidth = 51f;
		iconStyle.fixedHeight = 52f;
		
		quantityStyle = new GUIStyle ();
		quantityStyle.font = Resources.Load ("LondrinaSolid-Regular") as Font;
		quantityStyle.fontSize = 17;
		quantityStyle.alignment = TextAnchor.LowerRight;
		quantityStyle.normal.textColor = Color.white;
		
		buffTitleStyle = new GUIStyle ();
		buffTitleStyle.font = Resources.Load ("LondrinaSolid-Regular") as Font;
		buffTitleStyle.fontSize = 20;
		buffTitleStyle.normal.textColor = Color.white;
		buffTitleStyle.fixedWidth = 114f;
		
		buffPriceStyle = new GUIStyle ();
		buffPriceStyle.font = Resources.Load ("LondrinaSolid-Regular") as Font;
		buffPriceStyle.fontSize = 24;
		buffPriceStyle.normal.textColor = new Color32 (235, 209, 137, 255);
		buffPriceStyle.fixedWidth = 114f;
		
		buyButtonStyle = new GUIStyle ();
		buyButtonStyle.font = Resources.Load ("LondrinaSolid-Regular") as Font;
		buyButtonStyle.fontSize = 24;
		buyButtonStyle.contentOffset = new Vector2 (0, -6);
		buyButtonStyle.alignment = TextAnchor.MiddleCenter;
		buyButtonStyle.normal.textColor = new Color32 (0, 0, 0, 153);
		buyButtonStyle.normal.background = buyButtonTexture;
		buyButtonStyle.fixedWidth = 65f;
		buyButtonStyle.fixedHeight = 49f;
      
		seperatorStyle = new GUIStyle ();
		seperatorStyle.fixedHeight = 2;
		seperatorStyle.fixedWidth = 265;
		// A single translucent black pixel is the background; with the style's fixed 265 by 2 size
		// it draws as a thin line.
		Texture2D seperator = new Texture2D (1, 1);
		seperator.SetPixel (0, 0, new Color32 (0, 0, 0, 76));
		seperator.Apply ();
		seperatorStyle.normal.background = seperator;
		
	}

	public override void
	DrawWindow (int windowID)
	{
		GUI.depth = 0;
		GUILayout.Space (5);
		PXGUILayout.LabelShadowLight ("Get Helpers", _titleStyle);
		GUILayout.Space (10);
		
		// Items are looked up by ID on every GUI pass, and each Buy lambda captures its own item
		// for initiatePurchase.
		if (_canMakePurchases) {
				
			PurchasableItem undos = Unibiller.GetPurchasableItemById ("com.dalnotia.monumental.buffs.undos");
			PurchasableItem changeColour = Unibiller.GetPurchasableItemById ("com.dalnotia.monumental.buffs.changecolour");
			PurchasableItem shuffle = Unibiller.GetPurchasableItemById ("com.dalnotia.monumental.buffs.shuffle");

			GUILayout.Space (15);
			// The 15 here only sets the quantity label; the amount credited is set separately in
			// OnPurchaseComplete.
			DrawTitleTextAndInformationAndButton ("Shuffle", 15, this._shuffleIcon, shuffle.localizedPriceString, () => {
					Unibiller.initiatePurchase (shuffle);
				});
			GUILayout.Space (10);
			DrawSeperator ();
			GUILayout.Space (10);
				
			DrawTitleTextAndInformationAndButton ("Undo", 15, _undosIcon, undos.localizedPriceString, () => {
					Unibiller.initiatePurchase (undos);
				});
			GUILayout.Space (10);
			DrawSeperator ();
			GUILayout.Space (10);
				
			DrawTitleTextAndInformationAndButton ("Change Colour", 15, this._changeColourIcon, changeColour.localizedPriceString, () => {
					Unibiller.initiatePurchase (changeColour);
				});
			GUILayout.Space (10);
			
		} else {
			GUILayout.BeginHorizontal ();
			GUILayout.FlexibleSpace ();
			PXGUILayout.LabelShadowDark ("IAP init failed", buffTitleStyle);
			GUILayout.FlexibleSpace ();
			GUILayout.EndHorizontal ();
            
			GUILayout.Space (10);
            
			GUILayout.BeginHorizontal ();
			GUILayout.FlexibleSpace ();
			PXGUILayout.LabelShadowDark ("Please try again later.", buffTitleStyle);
			GUILayout.FlexibleSpace ();
			GUILayout.EndHorizontal ();
		}
	}
	
	private void
	DrawSeperator ()
	{
		GUILayout.Space (7);
		GUILayout.BeginHorizontal ();
		GUILayout.FlexibleSpace ();
		GUILayout.Box (string.Empty, seperatorStyle);
		GUILayout.FlexibleSpace ();
		GUILayout.EndHorizontal ();
		GUILayout.Space (10);
	}

	private void
	DrawTitleTextAndInformationAndButton (string title, int count, Texture2D icon, string price, Action callback)
	{
		GUILayout.BeginHorizontal ();
		GUILayout.FlexibleSpace ();
         
		// The icon becomes the background of a shared style, so the style is reassigned before
		// each row is drawn.
		iconStyle.normal.background = icon;
		GUILayout.Button (string.Empty, iconStyle);
         
		string countString = "x" + count;
			
		// GetLastRect returns the icon button's rectangle, so the "x15" label is drawn over the
		// icon, aligned to its lower right by quantityStyle.
		var lastRect = GUILayoutUtility.GetLastRect ();
		PXGUI.LabelShadowDark (lastRect, countString, quantityStyle);
         
		GUILayout.Space (12);
         
		GUILayout.BeginVertical ();
		PXGUILayout.LabelShadowDark (title, buffTitleStyle);
		PXGUILayout.LabelShadowDark (price, buffPriceStyle);
		GUILayout.EndVertical ();
         
		GUILayout.Space (5);
         
		GUILayout.BeginVertical ();
		GUILayout.Space (7);
		// On a click the title is logged as "Buy: " plus the title, then the callback starts the
		// purchase.
		if (PXGUILayout.ButtonShadowLight ("Buy", buyButtonStyle)) {
			LogEvents.LogButtonClick ("Buy: " + title);
			callback ();
		}
		GUILayout.EndVertical ();
		GUILayout.FlexibleSpace ();
		GUILayout.EndHorizontal ();
	}
	
	private void
	OnBillingInitialised (UnibillState s)
	{
		// Only SUCCESS and INIT_NO_TANGLE enable buying; any other state leaves the window showing
		// "IAP init failed".
		if (s == UnibillState.SUCCESS || s == UnibillState.INIT_NO_TANGLE) {
			_canMakePurchases = true;
		}
	}

	private void
	OnPurchaseComplete (PurchasableItem i)
	{
		// The window closes on any completed purchase, even an ID not matched below, which is
		// logged but credits nothing.
		IsVisible = false;
		LogEvents.LogEvent ("Purchase", i.Id);
		
		if (i.Id.Equals ("com.dalnotia.monumental.buffs.undos")) {
			// PlayerPreferences must be assigned through the property before a purchase completes.
			PlayerPreferences.AddUndo (15);
			PlayGotBuffSound ();
		} else if (i.Id.Equals ("com.dalnotia.monumental.buffs.changecolour")) {
			PlayerPreferences.AddChangeColour (15);
			PlayGotBuffSound ();
		} else if (i.Id.Equals ("com.dalnotia.monumental.buffs.shuffle")) {
			PlayerPreferences.AddShuffle (15);
			PlayGotBuffSound ();
		} else if (i.Id.Equals ("com.dalnotia.monumental.buffs.pack")) {
			PlayerPreferences.AddUndo (10);
			PlayerPreferences.AddChangeColour (10);
			PlayerPreferences.AddShuffle (10);
			PlayGotBuffSound ();
		}
	}
   
	private void
	PlayGotBuffSound ()
	{
		// The sound plays only when the preferences report sound on.
		if (PlayerPreferences.IsSoundOn ()) {
			audio.PlayOneShot (_levelCompleteSound);
		}
	}
}
