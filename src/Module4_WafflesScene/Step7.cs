/*
 * Pours batter from a spoon into the chosen maker in two spoonfuls. Start loads the maker and oil
 * sprites for SelectMakerNum, slides in the spoon and bowl, and subscribes to the maker's hover
 * event. Each Spoon hover runs PourMixture, which counts pours. Pour 1 sends mixture1 from pos1 to
 * pos2, and pour 2 sends mixture2 from pos3 to pos4. After the first pour the spoon goes back for
 * more. After the second, StepEnd moves the spoon and bowl out and calls the base StepEnd once the
 * spoon's move-out ends.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace Module4_WafflesScene{
public class Step7 : StepBase {
    public GameObject maker;
    public GameObject spoon;
    public GameObject bowl;
    public GameObject mixture1;
    public GameObject mixture2;
    public GameObject pos1;
    public GameObject pos2;
    public GameObject pos3;
    public GameObject pos4;

    /// <summary>
    /// m_isPourMixture blocks re-entry during a pour. m_PourCount is 1 during the first pour and 2
    /// during the second.
    /// </summary>
    bool m_isPourMixture = false;
    bool m_isPourMixtureFinish = false;
    int m_PourCount = 0;
    /// <summary>
    /// Spoon sprites: m_spoonInBowl is set when the spoon tweens back, m_spoonOutBowl when a drag
    /// starts, and m_spoonEmpty once pouring begins.
    /// </summary>
    string m_spoonInBowl = "4Waffles_cut/9/spoon1.png";
    string m_spoonOutBowl = "4Waffles_cut/9/spoon0.png";
    string m_spoonEmpty = "4Waffles_cut/9/spoon2.png";

    public int SelectMakerNum = 0;

    void Start() {
        if (maker) {
            DynamicAsset dynamicAsset = maker.GetComponent<DynamicAsset>();
            dynamicAsset.url = "4Waffles_cut/7-8/" + SelectMakerNum + ".png";
            // The maker needs an "oil" child, and it gets the butter sprite for the chosen maker.
            maker.transform.Find("oil").GetComponent<DynamicAsset>().url = "4Waffles_cut/7-8/butter_" + SelectMakerNum + ".png";
            maker.GetComponent<PourLogic>().OnHoverEvent += OnMakerHover;
        }
        if (spoon && spoon.GetComponent<MySpriteDrag>()) {
            spoon.GetComponent<MySpriteDrag>().OnBeginDragAction += OnBeginDragActionFood;
            spoon.GetComponent<MySpriteDrag>().OnEndDragAction += OnEndDragActionFood;
            spoon.GetComponent<MySpriteDrag>().OnTweenBackAction += OnTweenBackActionFood;
            AudioManager.Instance.PlaySoundEffect(SoundConfig.Sound_tool_slide_in_and_out);
            _moveinEndAction = delegate() {
                GuideManager.Instance.ShowGuideMove(bowl.transform.position, maker.transform.position);
            };
            Movein(spoon, 0.8f);
        }
        if (bowl) {
            Movein(bowl, 0.8f);
        }

        _nextButtonClick += nextButtonClick;
    }

    void Update() {
    }

    protected override void OnBeginDragActionFood(MySpriteDrag spriteDrag) {
        base.OnBeginDragActionFood(spriteDrag);
        switch (spriteDrag.gameObject.name) {
            case "Spoon":
                spoon.GetComponent<DynamicAsset>().url = m_spoonOutBowl;
                break;
            default:
                break;
        }
    }

    protected override void OnTweenBackActionFood(MySpriteDrag spriteDrag) {
        base.OnTweenBackActionFood(spriteDrag);
        switch (spriteDrag.gameObject.name) {
            case "Spoon":
                spoon.GetComponent<DynamicAsset>().url = m_spoonInBowl;
                AudioManager.Instance.PlaySoundEffect(SoundConfig.Sound_spoon_icecream);
                break;
            default:
                break;
        }
    }
    private void OnMakerHover(GameObject go) {
        switch (go.name) {
            case "Spoon":
                PourMixture();
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// The count is raised before the callbacks are built, so they read 1 or 2. After the second
    /// pour m_isPourMixture stays true, so later hovers do nothing.
    /// </summary>
    private void PourMixture() {
        if (m_isPourMixture) {
            return;
        }
        m_isPourMixture = true;
        m_PourCount++;
        spoon.GetComponent<MySpriteDrag>().releaseAutoBack = false;

        // The spoon is set to 200 and its child renderers to 201, so the contents stay drawn over
        // the spoon while it is carried.
        spoon.GetComponent<SpriteRenderer>().sortingOrder = 200;
        SpriteRenderer[] sps = spoon.GetComponentsInChildren<SpriteRenderer>();
        foreach (SpriteRenderer sp in sps) {
            if (sp.gameObject != spoon) {
                sp.sortingOrder = 201;
            }
        }
        // These PourTool callbacks are replaced on every pour. While pouring, the spoon drops to
        // the item layer (140/141) and its child renderers fade out over 3 s.
        spoon.GetComponent<PourTool>().onPouring = delegate() {
            spoon.GetComponent<SpriteRenderer>().sortingLayerName = itemsortingLayerName;
            spoon.GetComponent<SpriteRenderer>().sortingOrder = 140;
            AudioManager.Instance.PlaySoundEffect(SoundConfig.Sound_pouring_sauce);
            sps = spoon.GetComponentsInChildren<SpriteRenderer>();
            foreach (SpriteRenderer sp in sps) {
                if (sp.gameObject != spoon) {
                    sp.sortingOrder = 141;
                    var seq = DOTween.Sequence();
                    seq.Append(sp.DOFade(0f, 3f));
                }
            }
            spoon.GetComponent<DynamicAsset>().url = m_spoonEmpty;
            if (m_PourCount == 1) {
                // The mixture is reparented next to the spoon and placed at the pour start. It
                // then falls with an InQuart ease to its end point while scaling to one over 2 s.
                mixture1.transform.SetParent(spoon.transform.parent);
                mixture1.transform.position = pos1.transform.position;
                mixture1.SetActive(true);
                mixture1.transform.DOMove(pos2.transform.position, 2).SetEase(Ease.InQuart).OnComplete(
                delegate() {
                    mixture1.GetComponent<SpriteRenderer>().sortingOrder = 23;
                    AudioManager.Instance.PlaySoundEffect(SoundConfig.Sound_liquid_hit);
                }
            );
                mixture1.transform.DOScale(Vector3.one, 2).SetEase(Ease.InQuart);
            }
            // Second spoonful: the same as the first, using mixture2 and the pos3 to pos4 path.
            if (m_PourCount == 2) {
                mixture2.transform.SetParent(spoon.transform.parent);
                mixture2.transform.position = pos3.transform.position;
                mixture2.SetActive(true);
                mixture2.transform.DOMove(pos4.transform.position, 2).SetEase(Ease.InQuart).OnComplete(
                delegate() {
                    mixture2.GetComponent<SpriteRenderer>().sortingOrder = 28;
                    AudioManager.Instance.PlaySoundEffect(SoundConfig.Sound_liquid_hit);
                }
            );
                mixture2.transform.DOScale(Vector3.one, 2).SetEase(Ease.InQuart);
            }

        };
        spoon.GetComponent<PourTool>().onPourFinish = delegate() {
            AudioManager.Instance.PlaySoundEffect(SoundConfig.Vo_good_job);
        };
        // After pour 1 the spoon returns through BackPosition and the lock is released for a
        // second hover. After pour 2 the step ends.
        spoon.GetComponent<PourTool>().onPourEnd = delegate() {
            if (m_PourCount < 2) {
                spoon.GetComponent<MySpriteDrag>().BackPosition();
                m_isPourMixture = false;
            } else {
                m_isPourMixtureFinish = true;
                if (m_isPourMixtureFinish) {
                    StepEnd();
                }
            }
        };
        spoon.transform.DOKill();
        spoon.GetComponent<MySpriteDrag>().SetDefaultRotation();
        spoon.GetComponent<MySpriteDrag>().SetDefaultScale();
        spoon.GetComponent<MySpriteDrag>().enabled = false;
        // The PourTool target matches where this pour's mixture starts.
        if (m_PourCount == 1) {
            spoon.GetComponent<PourTool>().target = pos1;
        }
        if (m_PourCount == 2) {
            spoon.GetComponent<PourTool>().target = pos3;
        }
        spoon.GetComponent<PourTool>().DoPourIngredient();

    }

    /// <summary>
    /// base.StepEnd runs only from the spoon's move-out callback, so the step finishes after the
    /// spoon has left. The bowl is moved out alongside it.
    /// </summary>
    override protected void StepEnd() {
        if (spoon) {
            _moveoutEndAction = delegate() {
                base.StepEnd();
            };
            Moveout(spoon, 0.8f);
        }
        if (bowl) {
            Moveout(bowl, 0.8f);
        }
    }

    /// <summary>
    /// Needs a sibling "Step8" with a Step8 component, and copies SelectMakerNum into it before
    /// goStep(8).
    /// </summary>
    void nextButtonClick() {
        Transform step8 = transform.parent.Find("Step8");
        step8.GetComponent<Step8>().SelectMakerNum = SelectMakerNum;
        goStep(8);
    }
}
}
