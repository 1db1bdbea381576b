/*
 * A clickable lottery box that shows a good or bad gleam depending on whether its prize's outcome
 * probes true. Initialize gives every box the shared box array and its own index, and each box
 * subscribes to the opening event of every other box. When the player opens one box, it fires
 * BoxOpeningEvent and each other box opens itself unselected with a faded gleam. Only the selected
 * box plays the win or lose sound, claims its prize and fires BoxOpenEvent. Reset unsubscribes and
 * closes the box, so Initialize must run again before the next round.
 */
using UnityEngine;
using System.Collections;

public delegate void BoxOpenAction(int id);

public class LotteryBox : MonoBehaviour
{
    public UIAtlas atlas;

    public Sprite closedImage;
    public Sprite openedImage;
    public Sprite xRayedImage;

    public GameObject gleamGood;
    public GameObject openingParticlesGood;
    public GameObject energyClusterGood;

    public GameObject gleamBad;
    public GameObject openingParticlesBad;
    public GameObject energyClusterBad;

    public AudioClip boxClickedSound;
    public AudioClip boxOpenedWinSound;
    public AudioClip boxOpenedLoseSound;

    public TweenScale scaleTweener;
    public TweenPosition positionTweener;

    public GameObject hintObject;
    public UILabel hintLabel;

    public UISprite innerRewardPicture;

    const float moveForwardDistance = 0f;
    /// <summary>
    /// Offsets added to the position tween target of unselected boxes: 20 sideways away from the
    /// chosen box and 15 along y.
    /// </summary>
    const float moveBackwardsDistance = 15f;
    const float moveSidewaysDistance = 20f;

    const float gleamMoveUpDistance = 10f;

    const float corneredOpenedBoxBounceBackFactor = 80f;
    const float corneredOpenedBoxNeighbourBounceFactor = 60f;

    const int widgetDepthChangeMagnitude = 10;

    const float unselectedAlpha = 0.5f;

    LotteryPrize prizeInside;

    Vector3 openedBoxScaleFactor = new Vector3(0.8f, 0.8f, 0.8f);
    /// <summary>
    /// Shared by all boxes; an unselected box's gleam grows only to 0.9 of full size.
    /// </summary>
    static Vector3 additionalGleamScaleFactor = new Vector3(0.9f, 0.9f, 0.9f);

    #region EVENTS

    public event BoxOpenAction BoxOpenEvent;
    public event BoxOpenAction BoxOpeningEvent;

    #endregion

    LotteryWindow parentWindow;
    LotteryBox[] allBoxes;

    int id;
    UIButton button;
    bool opened = false;
    bool selected = false;
    /// <summary>
    /// Index of the box whose opening triggered this one; -1 after Reset.
    /// </summary>
    int selected_id = -1;
    /// <summary>
    /// True after a sideways move, so Reset moves the box back exactly once.
    /// </summary>
    private bool misplaced = false;

    UISprite gleamGoodSprite;
    UISprite gleamBadSprite;

    private Sprite nextImage;
    GameObject gleamGoodCont;
    GameObject gleamBadCont;
    private UISprite boxSprite;
    private bool wasHinted = false;

    /// <summary>
    /// Clicks that arrive before Initialize are deferred until it has run.
    /// </summary>
    private bool inited = false;

    #region MONOBEHAVIOUR

    void Awake()
    {
        button = gameObject.GetComponent<UIButton>();

        // NGUI binds these callbacks by method name, so renaming ChangeImage or
        // BoxInPositionAction breaks them.
        scaleTweener.onFinished.Add(new EventDelegate(this, "ChangeImage"));
        positionTweener.onFinished.Add(new EventDelegate(this, "BoxInPositionAction"));


        gleamGoodSprite = gleamGood.GetComponent<UISprite>();
        gleamBadSprite = gleamBad.GetComponent<UISprite>();
        // The gleams are shown and hidden through their parent objects, not directly.
        gleamGoodCont = gleamGood.transform.parent.gameObject;
        gleamBadCont = gleamBad.transform.parent.gameObject;

        boxSprite = gameObject.GetComponent<UISprite>();
    }


    void Start()
    {
        // Setting from and to the current position keeps a replayed tween still until a target is
        // added.
        ResetPositionTweener();
    }
    #endregion

   void MoveUnselected(int sel_id, bool backwards = false)
    {
        Vector3 oldTo = positionTweener.to;

        // Moving back snaps the tween to its start instead of animating, and lowers the gleams by
        // the same amount they were raised.
        if (backwards)
        {
            misplaced = false;
            MoveGleam(false);
            positionTweener.ResetToBeginning();
        }
        else
        {
            misplaced = true;
            // For example, box 0 with box 2 chosen gives Sign(-2) = -1, so its target moves 20
            // left and 15 up.
            positionTweener.to = new Vector3(oldTo.x + moveSidewaysDistance * Mathf.Sign(id - sel_id), oldTo.y + moveBackwardsDistance, oldTo.z);
            MoveGleam(true);
            positionTweener.ResetToBeginning();
            positionTweener.PlayForward();
        }
      
    }

    /// <summary>
    /// Runs directly from OpenBox and again whenever the position tween finishes.
    /// </summary>
    void BoxInPositionAction()
    {
        opened = true;
        GameObject gleam = PickGleam();
        PlayGleamScaleUp(gleam);

        // Only the box the player picked claims its prize, passing whether it was x-rayed first.
        if (selected)
        {
            PlayBoxOpenSound(prizeInside);
            prizeInside.ClaimPrize(true, wasHinted);
            FireBoxOpenEvent();
        }
    }

    private void PlayBoxOpenSound(LotteryPrize lp)
    {
        if(lp.ProbeOutcome()) SoundSetting.Instance.PlaySound(boxOpenedWinSound);
        else SoundSetting.Instance.PlaySound(boxOpenedLoseSound);
    }

    /// <summary>
    /// Up and down moves must be paired so the 10-unit shifts of the gleams and energy clusters
    /// cancel out.
    /// </summary>
    private void MoveGleam(bool up)
    {
        if (up)
        {
            gleamBad.transform.localPosition += new Vector3(0, gleamMoveUpDistance, 0);
            gleamGood.transform.localPosition += new Vector3(0, gleamMoveUpDistance, 0);
        }
        else
        {
            gleamBad.transform.localPosition += new Vector3(0, -gleamMoveUpDistance, 0);
            gleamGood.transform.localPosition += new Vector3(0, -gleamMoveUpDistance, 0);
        }
        MoveEnergyClusters(up);
    }

    private void MoveEnergyClusters(bool up)
    {
        if (up)
        {
            energyClusterBad.transform.localPosition += new Vector3(0, gleamMoveUpDistance, 0);
            energyClusterGood.transform.localPosition += new Vector3(0, gleamMoveUpDistance, 0);
        }
        else
        {
            energyClusterBad.transform.localPosition += new Vector3(0, -gleamMoveUpDistance, 0);
            energyClusterGood.transform.localPosition += new Vector3(0, -gleamMoveUpDistance, 0);
        }
    }

    private void PlayGleamScaleUp(GameObject gleam)
    {
        // The selected box's gleam grows to its current scale, normally 1 after ClearGleam; an
        // unselected gleam grows to 0.9.
        if (!selected) gleam.transform.localScale = additionalGleamScaleFactor;

        TweenScale upscaleTween = gleam.GetComponent<TweenScale>();
        upscaleTween.from = new Vector3(0.1f, 0.1f, 0.1f);
        upscaleTween.to = gleam.transform.localScale;
        upscaleTween.ResetToBeginning();
        upscaleTween.PlayForward();
    }

    

    /// <summary>
    /// id must equal this box's index in boxes, because subscription skips index id and the
    /// neighbour lookups index by it.
    /// </summary>
    public void Initialize(LotteryWindow lw, LotteryBox[] boxes, int id, LotteryPrize prize)
    {
        parentWindow = lw;
        allBoxes = boxes;

        this.id = id;
        LoadAPrize(prize);

        SubscribeToOtherBoxOpenedEvents();
        this.inited = true;
    }

    public void LoadAPrize(LotteryPrize prize)
    {
        this.prizeInside = prize;
    }

    /// <summary>
    /// Unsubscribes before anything else so other boxes being reset cannot reopen this one, then
    /// undoes any sideways move and closes the box.
    /// </summary>
    public void Reset()
    {
        UnsubscribeFromOtherBoxOpenedEvents();

        if(misplaced) MoveUnselected(selected_id, true);
        CloseBox();
        // The restore path snaps the sprite back to unit scale instead of tweening, and gives each
        // direct child unit scale.
        SetScale(new Vector3(1f, 1f, 1f), false, true);
        this.selected_id = -1;
        this.ResetPositionTweener();
        wasHinted = false;
    }

    void ResetPositionTweener()
    {
        positionTweener.from = transform.localPosition;
        positionTweener.to = transform.localPosition;
    }

    /// <summary>
    /// If Initialize has not run yet, a coroutine checks every 0.5 seconds and performs the click
    /// once it has.
    /// </summary>
    public void Clicked()
    {
        if (!inited)
        {
            StartCoroutine(DelayedClick());
            return;
        }

        parentWindow.BoxClicked();
        OpenBox();
    }

    IEnumerator DelayedClick()
    {
        while (!inited) yield return new WaitForSeconds(0.5f);

        parentWindow.BoxClicked();
        OpenBox();
    }

    public void OpenBox(bool isSelected = true)
    {
        // Ignoring a second open stops a box that another box already opened from opening again.
        if (opened) return;
        HideHint();

        selected = isSelected;
        // The button is disabled so an opened box cannot be clicked again until CloseBox.
        button.enabled = false;

        SwitchToImage(openedImage);

        CreateOpeningParticles();

        // Only the picked box fires BoxOpeningEvent; the boxes it opens are unselected and fire
        // nothing.
        if (selected) 
        { 
            SoundSetting.Instance.PlaySound(boxClickedSound);
            FireBoxOpeningEvent(); 
        }
        
        BoxInPositionAction();
    }

    public void CloseBox()
    {
        // A closed box is left as it is; closing restores the button, the closed sprite and hidden
        // gleams.
        if (!opened) return;

        button.enabled = true;
        nextImage = closedImage;
        ChangeImage();

        ClearGleam();

        opened = false;
        selected = false;
    }

    #region // BOX ANIMATIONS

    /// <summary>
    /// Shifts the tween target 60 units away from the caller when moving forward and back toward it
    /// otherwise. For example, caller 0 and this id 1 give +60 forward.
    /// </summary>
    public void ForceWideUnselected(bool forward, int caller_id)
    {
        if (forward)
        {
            positionTweener.to += 
                new Vector3(Mathf.Sign(this.id - caller_id) * corneredOpenedBoxNeighbourBounceFactor, 0f, 0f);
        }
        else
        {
            positionTweener.to += 
                new Vector3(-Mathf.Sign(this.id - caller_id) * corneredOpenedBoxNeighbourBounceFactor, 0f, 0f);
        }
    }



    void SwitchToImage(Sprite img)
    {
        nextImage = img;
        ChangeImage();
    }

    void ChangeImage()
    {
        UISprite spr = gameObject.GetComponent<UISprite>();
        spr.atlas = atlas;
        spr.spriteName = nextImage.name;
        spr.MakePixelPerfect();
        // The button's normal sprite is kept in step with the shown sprite so that button state
        // changes show the same image.
        button.normalSprite = nextImage.name;
    }

    /// <summary>
    /// Like ChangeImage, but it also resets the transform to unit scale and leaves the button
    /// sprite untouched.
    /// </summary>
    void RestoreToImage()
    {
        UISprite spr = gameObject.GetComponent<UISprite>();
        spr.atlas = atlas;
        spr.spriteName = nextImage.name;
        spr.MakePixelPerfect();
        transform.localScale = Vector3.one;
    }

    void SetScale(Vector3 newScale, bool includeChildren = false, bool restore = false)
    {
        scaleTweener.ResetToBeginning();
        if (!restore) 
        {

            scaleTweener.to = newScale;
            scaleTweener.PlayForward();
        }
        else RestoreToImage();

        if (!includeChildren)
        {
            foreach (Transform child in this.transform)
            {
                // Unless includeChildren is set, each direct child gets the inverse scale; for
                // example, 0.8 gives 1.25, so children keep their size on screen.
                child.localScale = new Vector3(1 / newScale.x, 1 / newScale.y, 1 / newScale.z);
            }
        }
    }

    void MoveBox(bool forward)
    {
        UIWidget selfWidget = gameObject.GetComponent<UIWidget>();
        if (forward)
        {
            // The end boxes bounce toward the middle by 80 and push their neighbour. With 5 boxes
            // the centre is 2, so box 4 moves by Sign(2-4)*80 = -80.
            if (this.id == 0 || this.id == allBoxes.Length-1)
            {
                positionTweener.to +=
                new Vector3(Mathf.Sign(CentralId() - id) * corneredOpenedBoxBounceBackFactor, 0f, 0f);
                PushNeighbour(true);
            }

            // Raising the depth of the box and every descendant by 10 draws it above its
            // neighbours; moving back lowers it by the same 10.
            selfWidget.depth += widgetDepthChangeMagnitude;
            MoveChildrenWidgets(true, transform);

            positionTweener.to += new Vector3(0f,0f,0f);
            positionTweener.ResetToBeginning();
            positionTweener.PlayForward();
        }
        else
        {
            selfWidget.depth -= widgetDepthChangeMagnitude;
            MoveChildrenWidgets(false, transform);

            // Moving back lowers the depth by the same 10 and snaps to the tween start without
            // animating.
            positionTweener.ResetToBeginning();
        }
    }

    void PushNeighbour(bool forward)
    {
        // Box 0 pushes box 1; any other box pushes the one just below its index.
        if (id == 0)
            allBoxes[1].ForceWideUnselected(forward, id);
        else
            allBoxes[id-1].ForceWideUnselected(forward, id);
    }

    void MoveChildrenWidgets(bool forward, Transform trns)
    {
        if (forward)
        {
            foreach (Transform child in trns)
            {
                // Every descendant is expected to carry a UIWidget, as its depth is changed
                // directly.
                child.gameObject.GetComponent<UIWidget>().depth += widgetDepthChangeMagnitude;

                if (child.childCount > 0) MoveChildrenWidgets(forward, child);
            }
        }
        else
        {
            foreach (Transform child in trns)
            {
                child.gameObject.GetComponent<UIWidget>().depth -= widgetDepthChangeMagnitude;

                if (child.childCount > 0) MoveChildrenWidgets(forward, child);
            }
        }
        
    }

    #endregion

    /// <summary>
    /// The prize's outcome decides which gleam container is enabled and returned for scaling.
    /// </summary>
    GameObject PickGleam()
    {
        if (prizeInside.ProbeOutcome())
        {
            gleamGoodCont.SetActive(true);
            FadeGleam(selected, gleamGoodSprite);
            return gleamGood;
        }
        else
        {
            gleamBadCont.SetActive(true);
            FadeGleam(selected, gleamBadSprite);
            return gleamBad;
        }
        
    }


    void FadeGleam(bool isSelected, UISprite gleamSr)
    {
        if (selected) gleamSr.color = Color.white;
        else
        {
            // The unselected gleam is set to half alpha, and every other widget under it is set to
            // full alpha.
            gleamSr.alpha = unselectedAlpha;
            foreach (UIWidget w in gleamSr.transform.GetComponentsInChildren<UIWidget>())
            {
                if (w != gleamSr) w.alpha = 1;
            }
        }
    }

    void CreateOpeningParticles()
    {
        // Particles are added under the gleam that matches the outcome.
        if (prizeInside.ProbeOutcome()) NGUITools.AddChild(gleamGood, openingParticlesGood);
        else NGUITools.AddChild(gleamBad, openingParticlesBad);
    }

    /// <summary>
    /// Scales go back to 1 so the next PlayGleamScaleUp reads a fresh target.
    /// </summary>
    void ClearGleam()
    {
        gleamGoodCont.SetActive(false);
        gleamBadCont.SetActive(false);
        gleamGood.transform.localScale = new Vector3(1f, 1f, 1f);
        gleamBad.transform.localScale = new Vector3(1f, 1f, 1f);
    }

    #region EVENT_FIRE
    private void FireBoxOpenEvent()
    {
        if (BoxOpenEvent != null) BoxOpenEvent(id);
    }

    private void FireBoxOpeningEvent()
    {
        if (BoxOpeningEvent != null) BoxOpeningEvent(id);
    }

    #endregion

    #region EVENT_SUBSCRIPTION

    private void SubscribeToOtherBoxOpenedEvents()
    {
        for (int i = 0; i < allBoxes.Length; i++)
        {
            // A box does not listen to its own opening event.
            if (i != this.id) allBoxes[i].BoxOpeningEvent += OnOtherBoxOpened;
        }
    }

    private void UnsubscribeFromOtherBoxOpenedEvents()
    {
        for (int i = 0; i < allBoxes.Length; i++)
        {
            if (i != this.id) allBoxes[i].BoxOpeningEvent -= OnOtherBoxOpened;
        }
    }

    #endregion

    #region EVENT_LISTENING

    /// <summary>
    /// The opener's index is kept so Reset can pass it back when undoing a sideways move.
    /// </summary>
    private void OnOtherBoxOpened(int id)
    {
        this.selected_id = id;
        OpenBox(false);
    }


    #endregion

    int CentralId()
    {
        // Integer division: 5 boxes give 2, and 4 boxes also give 2.
        return allBoxes.Length / 2;
    }

    public LotteryPrize GetPrize()
    {
        return prizeInside;

    }


    /// <summary>
    /// Marks the box as hinted for the later prize claim, then shows the x-ray sprite and the
    /// reward picture for the prize size.
    /// </summary>
    public void ShowHint(bool isLucky, string text)
    {
        wasHinted = true;
        hintObject.SetActive(true);

        nextImage = xRayedImage;
        ChangeImage();
        ChangeInnerRewardPicture();

        // For example, "50" becomes "+50" when lucky and "-50" otherwise.
        if (isLucky) text = "+" + text;
        else text = "-" + text;
        hintLabel.text = text;
    }

    void ChangeInnerRewardPicture()
    {
        Singleton<LotteryPrizeImages>.Instance.ChooseImage(prizeInside.prizeSize, innerRewardPicture);
        innerRewardPicture.gameObject.SetActive(true);
    }

    void ChangeBoxColor(Color clr)
    {
        boxSprite.color = clr;
        button.defaultColor = clr;
    }

    /// <summary>
    /// Runs at the start of each opening, so the hint and x-ray sprite are cleared before the
    /// opened sprite replaces the closed one.
    /// </summary>
    public void HideHint()
    {
        hintObject.SetActive(false);

        nextImage = closedImage;
        ChangeImage();

        innerRewardPicture.gameObject.SetActive(false);
    }
}
