/*
 * Runs the flip and second cooking stage. The shovel slides in, and when the player drags it onto
 * the omelette, PutLogic's hover event starts a scripted flip, after which a second timed bake
 * runs like the first. Start wires the omelette's hover event and the shovel's drag events, and
 * stores the omelette's starting position in m_pos, where the flip returns it. Overturn's sequence
 * ends in BakeAgain, which removes the shovel and sets m_isOnBake, the flag that BakeProgress
 * (called each frame from Update) waits for. When the bake completes, StepEnd hides the fire and
 * calls the base StepEnd; going on to step 8 waits for the next button.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

namespace Module1_OmeletteScene
{
    public class Step7 : StepBase
    {
        public GameObject pot;
        public GameObject shovel;
        public GameObject omelette;
        public GameObject fire;
        public GameObject gas;
        public GameObject progressSlider;//一个加载条，前后两次， 意味着总计两个加载条 ,需要条纹之类的事物

        bool m_isBakeFinish = false;
        bool m_isOnBake = false;
        bool m_isBakeStep0 = false;
        bool m_isBakeStep1 = false;
        bool m_isBakeStep2 = false;
        bool m_isBakeStep3 = false;
        float m_BakeProcess = 0f;
        float m_BakeTimer = 0f;

        float m_BakeTotalTime = 7f;//一条线用的时间，
        /// <summary>
        /// Omelette world position recorded in Start; the flip animation brings the omelette back
        /// here.
        /// </summary>
        Vector3 m_pos = Vector3.zero;
        

        GameObject m_sliderStar1 = null;
        GameObject m_sliderStar2 = null;
        GameObject m_sliderStar3 = null;

        void Start()
        {
            if (omelette)
            {
                // Hover events are handled only after Start has subscribed; the handler filters by
                // the name of the hovering object.
                omelette.GetComponent<PutLogic>().OnHoverEvent += OnOmeletteHover;
                m_pos = omelette.transform.position;
            }

            if (shovel && shovel.GetComponent<MySpriteDrag>())
            {
				shovel.GetComponent<MySpriteDrag>().OnBeginDragAction += OnBeginDragActionFood;
				shovel.GetComponent<MySpriteDrag>().OnEndDragAction += OnEndDragActionFood; 
				shovel.GetComponent<MySpriteDrag>().OnTweenBackAction += OnTweenBackActionFood;

                AudioManager.Instance.PlaySoundEffect(SoundConfig.Sound_tool_slide_in_and_out);
                // The guide shows a drag from the shovel to the pot, using both positions as they
                // are when the callback runs.
                _moveinEndAction = () =>
                {
                    GuideManager.Instance.ShowGuideMove(shovel.transform.position, pot.transform.position);
                };
                Movein(shovel, 0.8f, 10f);
            }

            
            if (progressSlider != null && progressSlider.GetComponent<Slider>())
            {
                m_sliderStar1 = progressSlider.transform.Find("Star1").gameObject;
                m_sliderStar2 = progressSlider.transform.Find("Star2").gameObject;
                m_sliderStar3 = progressSlider.transform.Find("Star3").gameObject;
                m_sliderStar1.SetActive(false);
                m_sliderStar2.SetActive(false);
                m_sliderStar3.SetActive(false);

                progressSlider.GetComponent<Slider>().normalizedValue = 0;
            }

            // Step 8 is reached only through this handler, not from StepEnd.
            _nextButtonClick += nextButtonClick;
        }

        void Update()
        {
            BakeProgress();
        }

        void OnOmeletteHover(GameObject go)
        {
            // Only an object named exactly Shovel starts the flip; every other hover is ignored.
            switch (go.name)
            {
                case "Shovel":
                    Overturn();
                    break;
                default:
                    break;
            }
        }

        void Overturn()
        {
            // Dragging is turned off first so the player cannot move the shovel while the sequence
            // animates it.
            shovel.GetComponent<MySpriteDrag>().enabled = false;

            AudioManager.Instance.PlaySoundEffect(SoundConfig.Vo_fabulous);
            // Two rotations about the x axis: 90 degrees leaves the omelette edge-on, and 179.9
            // degrees turns it nearly face down.
            Quaternion rota = Quaternion.AngleAxis(90, new Vector3(1, 0, 0));
            Quaternion rota2 = Quaternion.AngleAxis(179.9f, new Vector3(1, 0, 0));



            Sequence s = DOTween.Sequence();
            // Targets are computed from the omelette's position when the sequence is built, before
            // it moves. The shovel goes to offset (3.5, 1.5), switches sorting layer, moves to
            // offset (1, 1), then shakes for 0.5 s with strength 0.8.
            s.Append(shovel.transform.DOMove(omelette.transform.position + new Vector3(3.5f, 1.5f, 0), 1));
            s.AppendCallback(() =>
            {
                shovel.GetComponent<SpriteRenderer>().sortingLayerName = itemsortingLayerName;
            });
            s.Append(shovel.transform.DOMove(omelette.transform.position + new Vector3(1, 1, 0), 1));
            s.Append(shovel.transform.DOShakePosition(0.5f, 0.8f, 1, 90f));



            // Join runs the rotation alongside the 2-unit lift, so both take the same 1 s.
            s.Append(omelette.transform.DOMoveY(omelette.transform.position.y + 2, 1));
            s.Join(omelette.transform.DORotateQuaternion(rota, 1));
            // The sprite is swapped while the omelette is edge-on at 90 degrees, halfway through
            // the turn.
            s.AppendCallback(() =>
            {
                string url = "1omellette_cut/make2/omelet1.png";
                omelette.GetComponent<DynamicAsset>().url = url;
            });

            // Drops back to m_pos while finishing the turn; the whole flip takes about 5.5 s.
            s.Append(omelette.transform.DOMove(m_pos, 1));
            s.Join(omelette.transform.DORotateQuaternion(rota2, 1));

            s.AppendCallback(() =>
            {
                AudioManager.Instance.PlaySoundEffect(SoundConfig.Vo_well_done);
                // The second bake is set up only after the flip has finished.
                BakeAgain();

            });

        }

        void BakeAgain()
        {
            // If the shovel is already destroyed, nothing runs and m_isOnBake is never set, so
            // this bake does not start.
            if (shovel != null)
            {
				shovel.GetComponent<MySpriteDrag>().enabled = false;
                // The target (10, 0, 0) is an absolute world position, not an offset. The
                // completion callback destroys the shovel, shows the slider, starts the gas pulse
                // and only then enables baking.
                shovel.transform.DOMove(new Vector3(10, 0, 0), 0.8f).OnComplete(() =>
                {
                    Destroy(shovel);

                    if (progressSlider)
                    {
                        progressSlider.SetActive(true);
                    }

                    if (gas)
                    {
                        gas.GetComponent<SpriteRenderer>().DOFade(1f, 1f).SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo);
                    }

                    m_isOnBake = true;
                });
            }
        }

        void BakeProgress()
        {
            if (m_isBakeFinish)
                return;

            if (m_isOnBake)
            {
                // Same 7 s scale as the first bake: one quarter of progress every 1.75 s.
                m_BakeProcess = m_BakeTimer / m_BakeTotalTime >= 1 ? 1 : m_BakeTimer / m_BakeTotalTime;

                if (progressSlider != null && progressSlider.GetComponent<Slider>())
                {
                    progressSlider.GetComponent<Slider>().normalizedValue = m_BakeProcess;
                }

                // m_isBakeFinish is set first, so this branch and StepEnd run once.
                if (m_BakeProcess >= 1)
                {
                    m_isBakeFinish = true;
                    if (gas)
                    {
                        gas.GetComponent<SpriteRenderer>().DOKill(false);
                        gas.SetActive(false);
                    }

                    AudioManager.Instance.StopMusicByPath(SoundConfig.Sound_frying_food);
                    AudioManager.Instance.PlaySoundEffect(SoundConfig.Sound_ding);
                    // The ding and the voice line are started in the same frame.
                    AudioManager.Instance.PlaySoundEffect(SoundConfig.Vo_it_smells_so_good);
                    //锅中
                    string url = "1omellette_cut/make2/omelet5.png";
                    Vector2 pos = new Vector2();
                    pot.GetComponent<Container>().PourFood();
                    pot.GetComponent<Container>().AddFood(url, null, true, false, 0.1f, pos);

                    if (progressSlider)
                    {
                        progressSlider.SetActive(false);
                    }

                    StepEnd();
                    return;
                }

                if (m_BakeProcess >= 0.75f && !m_isBakeStep3)
                {
                    if (m_sliderStar3 != null)
                    {
                        m_sliderStar3.SetActive(true);
                        AudioManager.Instance.PlaySoundEffect(SoundConfig.Sound_magic_effect);
                    }

                    string url = "1omellette_cut/make2/omelet4.png";
                    Vector2 pos = new Vector2();
                    pot.GetComponent<Container>().PourFood();
                    pot.GetComponent<Container>().AddFood(url, null, true, false, 0.1f, pos);

                    m_isBakeStep3 = true;
                }

                if (m_BakeProcess >= 0.5f && !m_isBakeStep2)
                {
                    if (m_sliderStar2 != null)
                    {
                        m_sliderStar2.SetActive(true);
                        AudioManager.Instance.PlaySoundEffect(SoundConfig.Sound_magic_effect);
                    }

                    string url = "1omellette_cut/make2/omelet3.png";
                    Vector2 pos = new Vector2();
                    pot.GetComponent<Container>().PourFood();
                    pot.GetComponent<Container>().AddFood(url, null, true, false, 0.1f, pos);

                    m_isBakeStep2 = true;
                }

                if (m_BakeProcess >= 0.25f && !m_isBakeStep1)
                {
                    if (m_sliderStar1 != null)
                    {
                        m_sliderStar1.SetActive(true);
                        AudioManager.Instance.PlaySoundEffect(SoundConfig.Sound_magic_effect);
                        
                    }
                    //锅中
                    string url = "1omellette_cut/make2/omelet2.png";
                    Vector2 pos = new Vector2();
                    pot.GetComponent<Container>().PourFood();
                    pot.GetComponent<Container>().AddFood(url, null, true, false, 0.1f, pos);

                    m_isBakeStep1 = true;
                }

                // On the first baking frame the flipped omelette object is hidden and the pot's
                // Container gets the omelet1 sprite instead (with 0 where later stages pass 0.1),
                // so every later stage draws inside the pot.
                if (m_BakeProcess >= 0 && !m_isBakeStep0)
                {
                    //锅中
                    string url = "1omellette_cut/make2/omelet1.png";
                    Vector2 pos = new Vector2();
                    pot.GetComponent<Container>().PourFood();
                    pot.GetComponent<Container>().AddFood(url, null, true, false, 0, pos);

                    omelette.SetActive(false);
                    AudioManager.Instance.PlayMusic(SoundConfig.Sound_frying_food);
                    m_isBakeStep0 = true;
                }

                // The timer advances after the checks, so the first frame sees progress 0 and step
                // 0 always fires before any quarter mark.
                m_BakeTimer += Time.deltaTime;
            }
        }

        #region StepBase

        //步骤结束接口
        protected override void StepEnd()
        {
            // The fire is hidden before base.StepEnd runs.
            if (fire)
            {
                fire.SetActive(false);
            }
            base.StepEnd();
        }

        void nextButtonClick(){
            goStep(8);
        }


        #endregion
    }
}
