/*
 * Greases the chosen maker with either a solid or a liquid butter. Start loads the maker sprite
 * for SelectMakerNum, slides in both butters and the plate, and subscribes to the maker's
 * PourLogic hover event. A butter hovering over the maker is routed by name to MoveButter or
 * PourLiquidButter. Each of those is guarded by its own flag, moves the unused tools out, and ends
 * in StepEnd, which also sends the plate out. Next copies SelectMakerNum to Step7.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace Module4_WafflesScene{
public class Step6 : StepBase {
    public GameObject bg;
    public CanvasScaler referenceCanvas;
    public GameObject maker;
    public GameObject solidButter;
    public GameObject liquidButter;
    public GameObject plate;

    /// <summary>
    /// Set when MoveButter starts, so further hovers of the solid butter are ignored. The matching
    /// *Finish flag is set just before StepEnd.
    /// </summary>
    bool m_isButterMove = false;
    bool m_isButterMoveFinish = false;

    /// <summary>
    /// Set when PourLiquidButter starts, so the pour is only begun once.
    /// </summary>
    bool m_isPourLiquidButter = false;
    bool m_isPourLiquidButterFinish = false;

    GameObject m_liquidButterShadow;
    /// <summary>
    /// The jump target for the solid butter, computed in Start.
    /// </summary>
    Vector3 m_crackButterPos = Vector3.zero;

    /// <summary>
    /// Written by Step5 before this step is shown. It selects the "&lt;N&gt;.png" maker sprite and
    /// the "butter_&lt;N&gt;.png" sprites.
    /// </summary>
    public int SelectMakerNum = 0;

    void Start() {
        if (bg) {
            DynamicAsset dynamicAsset = bg.GetComponent<DynamicAsset>();
            dynamicAsset.url = "bg_display/bg0.png";
        }
        if (maker) {
            DynamicAsset dynamicAsset = maker.GetComponent<DynamicAsset>();
            dynamicAsset.url = "4Waffles_cut/7-8/" + SelectMakerNum + ".png";
            maker.GetComponent<PourLogic>().OnHoverEvent += OnMakerHover;
            // The maker position is raised by 1.5 units, scaled by canvas rect height over
            // reference height. Example: a rect height of 1536 against a reference of 768 gives
            // 1.5 × 2 = 3 units above the maker.
            m_crackButterPos = maker.transform.position + new Vector3(0, 1.5f * (referenceCanvas.GetComponent<RectTransform>().rect.height / referenceCanvas.referenceResolution.y), 0);
        }
        if (liquidButter && liquidButter.GetComponent<MySpriteDrag>()) {
            liquidButter.GetComponent<MySpriteDrag>().OnBeginDragAction += OnBeginDragActionFood;
            liquidButter.GetComponent<MySpriteDrag>().OnEndDragAction += OnEndDragActionFood;
            liquidButter.GetComponent<MySpriteDrag>().OnTweenBackAction += OnTweenBackActionFood;
            // Requires a child named "shadow" under the liquid butter.
            m_liquidButterShadow = liquidButter.transform.Find("shadow").gameObject;
            AudioManager.Instance.PlaySoundEffect(SoundConfig.Sound_tool_slide_in_and_out);
            AudioManager.Instance.PlaySoundEffect(SoundConfig.Vo_butter_the_maker);
            Movein(liquidButter, 0.8f);
        }
        if (solidButter && solidButter.GetComponent<MySpriteDrag>()) {
            string spritePath = "4Waffles_cut/7-8/solidbutter";
            solidButter.GetComponent<AnimationHelp>().SetAnimationList(spritePath, 1, 2);

            solidButter.GetComponent<MySpriteDrag>().OnBeginDragAction += OnBeginDragActionFood;
            solidButter.GetComponent<MySpriteDrag>().OnEndDragAction += OnEndDragActionFood;
            solidButter.GetComponent<MySpriteDrag>().OnTweenBackAction += OnTweenBackActionFood;
            // The guide is drawn as a move from the solid butter to the maker.
            _moveinEndAction = delegate() {
                GuideManager.Instance.ShowGuideMove(solidButter.transform.position, maker.transform.position);
            };
            Movein(solidButter, 0.8f);

        }
        if (plate) {
            Movein(plate, 0.8f);
        }


        _nextButtonClick += nextButtonClick;
    }

    void Update() {
    }

    /// <summary>
    /// Only the liquid butter has extra handling: ShadowFade(true) when a drag starts, and
    /// ShadowFade(false) when it tweens back.
    /// </summary>
    protected override void OnBeginDragActionFood(MySpriteDrag spriteDrag) {
        base.OnBeginDragActionFood(spriteDrag);
        switch (spriteDrag.gameObject.name) {
            case "LiquidButter":
                ShadowFade(m_liquidButterShadow, true);
                break;
            default:
                break;
        }
    }

    protected override void OnTweenBackActionFood(MySpriteDrag spriteDrag) {
        base.OnTweenBackActionFood(spriteDrag);
        switch (spriteDrag.gameObject.name) {
            case "LiquidButter":
                ShadowFade(m_liquidButterShadow, false);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Objects with other names hovering over the maker are ignored.
    /// </summary>
    private void OnMakerHover(GameObject go) {
        switch (go.name) {
            case "SolidButter":
                MoveButter();
                break;
            case "LiquidButter":
                PourLiquidButter();
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Runs the solid-butter path: the liquid butter leaves, dragging on the solid butter is
    /// switched off, and a scripted sequence places it.
    /// </summary>
    private void MoveButter() {
        if (m_isButterMove) {
            return;
        }
        m_isButterMove = true;
        if (solidButter && solidButter.GetComponent<MySpriteDrag>()) {
            Vector3 offsetPos = new Vector3(0, -1, 0);

            Moveout(liquidButter, 0.8f, true);

            solidButter.GetComponent<MySpriteDrag>().releaseAutoBack = false;
            // Any tween still running on the butter's transform is stopped before the scripted
            // jump and move take it over.
            solidButter.transform.DOKill();
            solidButter.GetComponent<MySpriteDrag>().SetDefaultRotation();
            solidButter.GetComponent<MySpriteDrag>().SetDefaultScale();
            solidButter.GetComponent<MySpriteDrag>().enabled = false;

            var seq = DOTween.Sequence();
            // The butter jumps to m_crackButterPos (height 1, one jump, 0.5 s), then moves over 1
            // s to 1 unit below the maker's centre.
            seq.Append(solidButter.transform.DOJump(m_crackButterPos, 1f, 1, 0.5f));
            seq.Append(solidButter.transform.DOMove(maker.transform.position + offsetPos, 1f));
            seq.AppendCallback(delegate() {
                AudioManager.Instance.PlaySoundEffect(SoundConfig.Sound_liquid_hit);
                AudioManager.Instance.PlayMusic(SoundConfig.Sound_pouring_sauce);
                // The pouring loop plays until the butter animation finishes, and the finish
                // callback stops it.
                solidButter.GetComponent<AnimationHelp>().finishCallback = delegate() {
                    AudioManager.Instance.StopMusicByPath(SoundConfig.Sound_pouring_sauce);
                };
                solidButter.GetComponent<AnimationHelp>().PlayAnimation();
            });
            // A 1.5 s wait passes, then the sprite changes to the butter for the chosen maker and
            // the step ends.
            seq.AppendInterval(1.5f);
            seq.AppendCallback(delegate() {
                solidButter.GetComponent<DynamicAsset>().url = "4Waffles_cut/7-8/butter_" + SelectMakerNum + ".png";
                m_isButterMoveFinish = true;
                AudioManager.Instance.PlaySoundEffect(SoundConfig.Vo_yo_ho);
                if (m_isButterMoveFinish) {
                    StepEnd();
                }
            });
        }
    }

    /// <summary>
    /// Runs the liquid-butter path. All PourTool callbacks are set before DoPourIngredient starts
    /// the pour, so none of its phases are missed.
    /// </summary>
    private void PourLiquidButter() {
        if (m_isPourLiquidButter) {
            return;
        }
        m_isPourLiquidButter = true;
        Moveout(solidButter, 0.8f);
        Moveout(plate, 0.8f);

        liquidButter.GetComponent<MySpriteDrag>().releaseAutoBack = false;
        // Order 200 keeps the bottle drawn above the rest while it travels. onPouring then drops
        // it to the item layer at order 40.
        liquidButter.GetComponent<SpriteRenderer>().sortingOrder = 200;
        if (liquidButter.GetComponent<PourTool>()) {
            liquidButter.GetComponent<PourTool>().onPouring = delegate() {
                liquidButter.transform.Find("spray").gameObject.SetActive(true);
                AudioManager.Instance.PlayMusic(SoundConfig.Sound_butter_spray);
                liquidButter.GetComponent<SpriteRenderer>().sortingLayerName = itemsortingLayerName;
                liquidButter.GetComponent<SpriteRenderer>().sortingOrder = 40;
                // The maker needs a child named "oil". Its sprite is set to the chosen maker's
                // butter and faded to full alpha over 3 s.
                maker.transform.Find("oil").gameObject.SetActive(true);
                maker.transform.Find("oil").GetComponent<DynamicAsset>().url = "4Waffles_cut/7-8/butter_" + SelectMakerNum + ".png";
                maker.transform.Find("oil").GetComponent<SpriteRenderer>().DOFade(1f, 3f);
            };
            liquidButter.GetComponent<PourTool>().onPourFinish = delegate() {
                liquidButter.transform.Find("spray").gameObject.SetActive(false);
                AudioManager.Instance.StopMusicByPath(SoundConfig.Sound_butter_spray);
                AudioManager.Instance.PlaySoundEffect(SoundConfig.Vo_yo_ho);
            };
            liquidButter.GetComponent<PourTool>().onPourEnd = delegate() {
                m_isPourLiquidButterFinish = true;
                if (m_isPourLiquidButterFinish) {
                    StepEnd();
                }
            };
            liquidButter.transform.DOKill();
            liquidButter.GetComponent<MySpriteDrag>().SetDefaultRotation();
            liquidButter.GetComponent<MySpriteDrag>().SetDefaultScale();
            liquidButter.GetComponent<MySpriteDrag>().enabled = false;
            liquidButter.GetComponent<PourTool>().DoPourIngredient();
        }

    }

    /// <summary>
    /// The solid-butter path never moves the plate out itself, so this does. On the liquid path the
    /// plate's Moveout is called a second time.
    /// </summary>
    override protected void StepEnd() {
        if (plate)
        {
            Moveout(plate, 0.8f);
        }
        base.StepEnd();
    }

    /// <summary>
    /// Needs a sibling "Step7" with a Step7 component. Step7.Start reads SelectMakerNum for its
    /// sprite paths.
    /// </summary>
    void nextButtonClick() {
        Transform step7 = transform.parent.Find("Step7");
        step7.GetComponent<Step7>().SelectMakerNum = SelectMakerNum;
        goStep(7);
    }
}
}
