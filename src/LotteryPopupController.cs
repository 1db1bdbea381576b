/*
 * A popup asks whether to buy a five-pack of goggles. Start looks up the product by
 * activatedIAPId. If the product is missing or fake, the popup shows an unavailable message and
 * hides the no button, and the yes button then acts like no. Otherwise it shows the price. Either
 * choice raises ButtonPressed and then closes the popup, which also asks assetLoader to destroy
 * the screen.
 */
using System;
using UnityEngine;

public class LotteryPopupController : PopupController
{
	public class ButtonPressedEventArgs : EventArgs
	{
		private bool noButtonPressed;

		private Action _onLotteryFinish;

		public bool NoWasPressed
		{
			get
			{
				return noButtonPressed;
			}
		}

		public bool YesWasPressed
		{
			get
			{
				return !noButtonPressed;
			}
		}

		public Action OnLotteryFinish
		{
			get
			{
				return _onLotteryFinish;
			}
		}

		public ButtonPressedEventArgs(bool noWasPressed, Action actionOnLotteryFinish)
		{
			noButtonPressed = noWasPressed;
			_onLotteryFinish = actionOnLotteryFinish;
		}
	}

	public event EventHandler<ButtonPressedEventArgs> ButtonPressed;

	private static string text = "You have no X-Ray Goggles.\n Would you like to purchase\n a set of 5 for {0:F2}? ";

	private bool isDisplayingNoIAPUI;

	public string activatedIAPId;

	public MenuBarInAppsButton inAppsButton;

	public UILabel textArea;

	public GameObject yesButton;

	public GameObject noButton;

	private InAppGridItem x5GogglesGIInner;

	/// <summary>
	/// Reads the grid item from product on first access and caches it, so product must not be null
	/// at that point.
	/// </summary>
	private InAppGridItem x5GogglesGI
	{
		get
		{
			if (x5GogglesGIInner == null)
			{
				x5GogglesGI = product.controlledGridItem;
			}
			return x5GogglesGIInner;
		}
		set
		{
			x5GogglesGIInner = value;
		}
	}

	private InAppProduct productInner { get; set; }

	/// <summary>
	/// Looked up once and cached, so activatedIAPId must be set before the first read.
	/// </summary>
	private InAppProduct product
	{
		get
		{
			if (productInner == null)
			{
				productInner = ScriptPool.GetInstance().IAPManager.GetProductById(activatedIAPId);
			}
			return productInner;
		}
		set
		{
			productInner = value;
		}
	}

	protected override void Start()
	{
		base.Start();
		if (product == null || product.IsFake)
		{
			textArea.text = "Sorry, the X-ray goggles are currently unavailable...";
			noButton.SetActive(false);
			Vector3 localPosition = yesButton.transform.localPosition;
			// Shifts the yes button 100 units right and 40 units down to sit where the hidden no
			// button leaves room.
			yesButton.transform.localPosition = new Vector3(localPosition.x + 100f, localPosition.y - 40f, localPosition.z);
			isDisplayingNoIAPUI = true;
		}
		else
		{
			textArea.text = string.Format(text, product.priceString);
		}
		inAppsButton = ScriptPool.GetInstance().inAppsButton;
	}

	public override bool ForceClose()
	{
		Close();
		return true;
	}

	public override void Open()
	{
		gameObject.SetActive(true);
	}

	protected override void Close()
	{
		gameObject.SetActive(false);
		assetLoader.DestroyLotXRayScreen();
	}

	public void HandleOkButtonClick()
	{
		if (isDisplayingNoIAPUI)
		{
			HandleNoButtonClick();
		}
		else
		{
			// The in-apps UI is set up before the purchase starts; the listener gets
			// RemoveInAppsUI to tear it down afterwards.
			inAppsButton.ForceInitInAppsUI();
			x5GogglesGI.StartPurchase();
			ButtonPressedEventArgs e = new ButtonPressedEventArgs(false, inAppsButton.RemoveInAppsUI);
			OnButtonPressed(this, e);
			Close();
		}
	}

	public void HandleNoButtonClick()
	{
		Singleton<SoundSetting>.Instance.PlaySound(buttonClickSound);
		// A null callback, since no purchase was started.
		ButtonPressedEventArgs e = new ButtonPressedEventArgs(true, null);
		OnButtonPressed(this, e);
		Close();
	}

	protected void OnButtonPressed(object sender, ButtonPressedEventArgs e)
	{
		if (this.ButtonPressed != null)
		{
			this.ButtonPressed(sender, e);
		}
	}
}
