/*
 * Lets the player pick one of three makers. Start records each maker's start position and slides
 * it in. SelectMaker, called with the tapped object and branching on its name, first offers the
 * tap to an attached RewardManager and then runs a tween sequence. The sequence brings the chosen
 * maker to targetPos at full scale while the previously chosen one goes back to its recorded
 * position at half scale. The Next button is disabled while a sequence runs, and the first
 * completed choice calls StepEnd once. The Next handler copies SelectMakerNum into the sibling
 * Step6 before switching to step 6.
 */
using UnityEngine;
using DG.Tweening;

namespace Module4_WafflesScene{


public class Step5 : StepBase {
    /// <summary>
    /// SelectMaker branches on GameObject.name, so these objects must be named exactly "Maker1",
    /// "Maker2" and "Maker3" for a tap to do anything.
    /// </summary>
    public GameObject maker1;
    public GameObject maker2;
    public GameObject maker3;
    /// <summary>
    /// Only its position is used, as the spot a chosen maker moves to.
    /// </summary>
    public GameObject targetPos;

    /// <summary>
    /// The maker chosen by the last completed sequence, or null before any. m_PrevPos holds that
    /// maker's recorded start position, which is where it is sent back when another maker replaces
    /// it.
    /// </summary>
    private GameObject m_PrevMaker;
    /// <summary>
    /// Read in Start before Movein is called, and used as the return spot when this maker stops
    /// being the chosen one.
    /// </summary>
    Vector3 m_Maker1Pos = Vector3.zero;
    Vector3 m_Maker2Pos = Vector3.zero;
    Vector3 m_Maker3Pos = Vector3.zero;
    Vector3 m_PrevPos = Vector3.zero;
    /// <summary>
    /// m_isSelect is true while a selection sequence runs, and extra taps are dropped.
    /// m_isNextReady makes the first completed selection the only one that calls StepEnd.
    /// </summary>
    bool m_isSelect = false;
    bool m_isNextReady = false;
    /// <summary>
    /// Stays 0 until the first selection's early callback runs, then holds 1, 2 or 3.
    /// </summary>
    public int SelectMakerNum = 0;

    void Start() {
        if (maker1) {
            m_Maker1Pos = maker1.transform.position;
            Movein(maker1, 0.8f, 10f, Vector3.zero);
        }

        if (maker2) {
            m_Maker2Pos = maker2.transform.position;
            // Assigned after maker1's Movein and before maker2's. Where StepBase invokes
            // _moveinEndAction decides which move-in shows the touch guide on maker2.
            _moveinEndAction = delegate() {
                GuideManager.Instance.ShowGuideTouch(maker2.transform.position);
            };
            Movein(maker2, 0.8f, 10f, Vector3.zero);
        }
        if (maker3) {
            m_Maker3Pos = maker3.transform.position;
            Movein(maker3, 0.8f, 10f, Vector3.zero);
        }
        AudioManager.Instance.PlaySoundEffect(SoundConfig.Sound_slide_sight);

        _nextButtonClick += nextButtonClick;

    }
    void Update() {
    }

    /// <summary>
    /// When a selection is accepted, the Next button stays disabled until the sequence's final
    /// callback re-enables it.
    /// </summary>
    public void SelectMaker(GameObject go){
        Debug.Log("======OnClickCallback");
        RewardManager rewardManager1 = GetComponent<RewardManager>();
        // If a RewardManager is attached and Requeset returns true, the tap ends here. This
        // happens before the busy check, so m_isSelect is left unchanged.
        if (rewardManager1 != null) {
            bool res = rewardManager1.Requeset(go, 0);
            Debug.Log("======request===" + res);
            if (res) {
                return;
            }
        }
        // A tap during a running sequence is ignored. The flag is cleared only by the re-tap
        // shortcut or by the sequence's last callback.
        if (m_isSelect){
            return;
        }
        m_isSelect = true;
        GuideManager.Instance.RemoveGuideTouch();
        Messenger.DispatchEvent("EVENT_DISABLE_NEXT");

        switch (go.name) {
            case "Maker1":
                {
                    var seq = DOTween.Sequence();
                    // Tapping the maker that is already chosen releases the lock and re-enables
                    // Next without animating.
                    if (m_PrevMaker != null && m_PrevMaker.name == "Maker1") {
                        m_isSelect = false;
                        Messenger.DispatchEvent("EVENT_ENABLE_NEXT");
                        return;
                    }
                    AudioManager.Instance.PlaySoundEffect(SoundConfig.Sound_open_close_door);
                    AudioManager.Instance.PlaySoundEffect(SoundConfig.Great4_2());
                    // After a 0.1 s pause, the chosen maker goes to the front sorting layer and
                    // the old one returns to the item layer. SelectMakerNum is set at this point,
                    // before the move finishes.
                    seq.AppendInterval(0.1f);
                    seq.AppendCallback(delegate() {
                        go.GetComponent<SpriteRenderer>().sortingLayerName = frontsortingLayerName;
                        if (m_PrevMaker != null) {
                            m_PrevMaker.GetComponent<SpriteRenderer>().sortingLayerName = itemsortingLayerName;
                        }
                        SelectMakerNum = 1;
                    });
                    seq.Append(go.transform.DOMove(targetPos.transform.position, 1f));

                    // Join makes the scale run alongside the 1 s move. The old maker's return move
                    // and its shrink to 0.5 are also joined, so all of them run in the same
                    // second.
                    seq.Join(go.transform.DOScale(Vector3.one, 1f));
                    if (m_PrevMaker != null && m_PrevMaker.name != "Maker1") {
                        seq.Join(m_PrevMaker.transform.DOMove(m_PrevPos, 1f));
                        seq.Join(m_PrevMaker.transform.DOScale(Vector3.one * 0.5f, 1f));
                    }
                    // Records this maker and its start position for the next swap. Example: choose
                    // Maker1, then Maker2. Maker2 flies to targetPos while Maker1 returns to
                    // m_Maker1Pos, and m_PrevPos becomes m_Maker2Pos.
                    seq.AppendCallback(delegate() {
                        m_PrevMaker = go;
                        m_PrevPos = m_Maker1Pos;
                        m_isSelect = false;
                        Messenger.DispatchEvent("EVENT_ENABLE_NEXT");
                        if (!m_isNextReady) {
                            m_isNextReady = true;
                            StepEnd();
                        }
                        Debug.Log("============================================maker1fuzhi==============" + m_PrevMaker);
                    });
                }
                break;
            // Same flow as Maker1, with SelectMakerNum 2 and m_Maker2Pos as the later return spot.
            case "Maker2":
                {
                    var seq = DOTween.Sequence();
                    if (m_PrevMaker != null && m_PrevMaker.name == "Maker2") {
                        m_isSelect = false;
                        Messenger.DispatchEvent("EVENT_ENABLE_NEXT");
                        return;
                    }
                    AudioManager.Instance.PlaySoundEffect(SoundConfig.Sound_open_close_door);
                    AudioManager.Instance.PlaySoundEffect(SoundConfig.Great4_2());
                    seq.AppendInterval(0.1f);
                    seq.AppendCallback(delegate() {
                        go.GetComponent<SpriteRenderer>().sortingLayerName = frontsortingLayerName;
                        if (m_PrevMaker != null) {
                            m_PrevMaker.GetComponent<SpriteRenderer>().sortingLayerName = itemsortingLayerName;
                        }
                        SelectMakerNum = 2;
                    });
                    seq.Append(go.transform.DOMove(targetPos.transform.position, 1f));

                    seq.Join(go.transform.DOScale(Vector3.one, 1f));
                    if (m_PrevMaker != null && m_PrevMaker.name != "Maker2") {
                        seq.Join(m_PrevMaker.transform.DOMove(m_PrevPos, 1f));
                        seq.Join(m_PrevMaker.transform.DOScale(Vector3.one * 0.5f, 1f));
                    }
                    seq.AppendCallback(delegate() {
                        m_PrevMaker = go;
                        m_PrevPos = m_Maker2Pos;
                        m_isSelect = false;
                        Messenger.DispatchEvent("EVENT_ENABLE_NEXT");
                        if (!m_isNextReady) {
                            m_isNextReady = true;
                            StepEnd();
                        }
                        Debug.Log("============================================maker2fuzhi==============" + m_PrevMaker);
                    });
                }
                break;
            // Same flow as Maker1, with SelectMakerNum 3 and m_Maker3Pos as the later return spot.
            case "Maker3":
                {
                    var seq = DOTween.Sequence();
                    if (m_PrevMaker != null && m_PrevMaker.name == "Maker3") {
                        m_isSelect = false;
                        Messenger.DispatchEvent("EVENT_ENABLE_NEXT");
                        return;
                    }
                    AudioManager.Instance.PlaySoundEffect(SoundConfig.Sound_open_close_door);
                    AudioManager.Instance.PlaySoundEffect(SoundConfig.Great4_2());
                    seq.AppendInterval(0.1f);
                    seq.AppendCallback(delegate() {
                        go.GetComponent<SpriteRenderer>().sortingLayerName = frontsortingLayerName;
                        if (m_PrevMaker != null) {
                            m_PrevMaker.GetComponent<SpriteRenderer>().sortingLayerName = itemsortingLayerName;
                        }
                        SelectMakerNum = 3;
                    });
                    seq.Append(go.transform.DOMove(targetPos.transform.position, 1f));

                    seq.Join(go.transform.DOScale(Vector3.one, 1f));
                    if (m_PrevMaker != null && m_PrevMaker.name != "Maker3") {
                        seq.Join(m_PrevMaker.transform.DOMove(m_PrevPos, 1f));
                        seq.Join(m_PrevMaker.transform.DOScale(Vector3.one * 0.5f, 1f));
                    }
                    seq.AppendCallback(delegate() {
                        m_PrevMaker = go;
                        m_PrevPos = m_Maker3Pos;
                        m_isSelect = false;
                        Messenger.DispatchEvent("EVENT_ENABLE_NEXT");
                        if (!m_isNextReady) {
                            m_isNextReady = true;
                            StepEnd();
                        }
                        Debug.Log("============================================maker3fuzhi==============" + m_PrevMaker);
                    });
                }
                break;
        }
    }

    override protected void StepEnd() {
        base.StepEnd();
    }

    /// <summary>
    /// Needs a sibling object named "Step6" with a Step6 component. Step6.Start builds asset paths
    /// from SelectMakerNum, so the number is copied across before goStep(6).
    /// </summary>
    void nextButtonClick() {
        Transform step6 = transform.parent.Find("Step6");
        step6.GetComponent<Step6>().SelectMakerNum = SelectMakerNum;
        goStep(6);
    }
}
}
