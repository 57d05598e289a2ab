/*
 * Runs the step where the player drags the spatula over a corn pancake to smash it. Start wires
 * the cornflake's hover event and the spatula's drag and hover-out events, then plays a voice line
 * and shows a drag guide from spatula to cornflake. Each hover report for the spatula paints at
 * the spatula's trigger point into both a painter and a completion checker. As coverage grows, the
 * food sprite rises and crumbs spawn. At 85% coverage the step locks, shows a win effect, and
 * StepEnd slides the spatula away before the base step end runs; the next button jumps to step 7.
 */
using System;
using UnityEngine;
using DG.Tweening;

namespace Module2_CornmealScene
{
    public class Step6 : StepBase
    {
        public GameObject pot;

        public GameObject spatula;

        public GameObject cornflake;

        public GameObject colander;

        public GameObject food;

        /// <summary>
        /// Lowest local Y of the food sprite; CrackCornflake multiplies it by the remaining
        /// progress, so the food sits at -2 with no coverage and at 0 when finished.
        /// </summary>
        private float m_foodOffset = -2f;

        /// <summary>
        /// Set on the first crack so the checker is reset and the painter initialised only once.
        /// </summary>
        private bool m_isCrackCornflake;

        /// <summary>
        /// Once true, every later hover returns at once, so completion effects and StepEnd run a
        /// single time.
        /// </summary>
        private bool m_isCrackCornflakeFinish;

        /// <summary>
        /// Checker progress when food was last lifted; lifting and crumb spawning wait until
        /// progress has grown by at least 0.05 beyond it.
        /// </summary>
        private float m_preProgress;

        private void Start()
        {
            if (cornflake)
            {
                cornflake.GetComponent<PutLogic>().OnHoverEvent += OnCornmealHover;
            }
            if (spatula && spatula.GetComponent<MySpriteDrag>())
            {
                spatula.GetComponent<MySpriteDrag>().OnBeginDragAction += OnBeginDragActionFood;
                spatula.GetComponent<MySpriteDrag>().OnEndDragAction += OnEndDragActionFood;
                spatula.GetComponent<MySpriteDrag>().OnTweenBackAction += OnTweenBackActionFood;

                // The spatula must also carry MixLogic; its hover-out stops the smash loop when
                // the spatula leaves the cornflake.
                spatula.GetComponent<MixLogic>().OnHoverOutEvent += OnCornmealHoverOut;
                
                AudioManager.Instance.PlaySoundEffect(SoundConfig.Vo_now_smash_the_corn_pancake);
                GuideManager.Instance.ShowGuideMove(spatula.transform.position, cornflake.transform.position, true);
            }
            if(food)
            {
                // Start fully lowered so the food can rise step by step with smash progress.
                food.transform.localPosition = new Vector3(0f, m_foodOffset, 0f);
            }

            _nextButtonClick += nextButtonClick;
        }

        private void Update()
        {
        }

        /// <summary>
        /// Keeps the base drop handling and also stops the smash loop when the spatula is released.
        /// </summary>
        protected override void OnEndDragActionFood(MySpriteDrag spriteDrag)
        {
            base.OnEndDragActionFood(spriteDrag);

            switch (spriteDrag.gameObject.name)
            {
                case "Spatula":
                    AudioManager.Instance.StopMusicByPath(SoundConfig.Sound_smash);
                    break;
            }
        }

        private void OnCornmealHover(GameObject go)
        {
            switch (go.name)
            {
                case "Spatula":
                    CrackCornflake();
                    break;
                default:
                    break;
            }
        }

        private void OnCornmealHoverOut(GameObject go)
        {
            switch (go.name)
            {
                case "Spatula":
                    AudioManager.Instance.StopMusicByPath(SoundConfig.Sound_smash);
                    break;
                default:
                    break;
            }
        }

        private void CrackCornflake()
        {
            if (m_isCrackCornflakeFinish) return;

            // The reset and Init run on the first smash, not in Start, so painting starts from a
            // clean state when the player first reaches the cornflake.
            if (!m_isCrackCornflake)
            {
                m_isCrackCornflake = true;

                cornflake.GetComponent<PaintCompleteChecker>().Reset();
                cornflake.GetComponent<RenderTexturePainter>().Init();
            }

            AudioManager.Instance.PlayMusic(SoundConfig.Sound_smash);
            // Painter and checker get the same screen point, the spatula's trigger child, so the
            // visible smash and the measured progress match.
            cornflake.GetComponent<RenderTexturePainter>()
                .ClickDraw(
                    Camera.main.WorldToScreenPoint(spatula.transform.Find("trigger").position)
                );

            cornflake.GetComponent<PaintCompleteChecker>().ClickDraw(Camera.main.WorldToScreenPoint(spatula.transform.Find("trigger").position));
            
            // Example: last recorded 0.10 and current 0.16 give 0.06, so the food moves to y = -2
            // × (1 − 0.16) = -1.68 and one crumb spawns; at 0.13 nothing happens yet.
            if ((cornflake.GetComponent<PaintCompleteChecker>().Progress - m_preProgress) >= 0.05f)
            {
                m_preProgress = cornflake.GetComponent<PaintCompleteChecker>().Progress;
                food.transform.localPosition = new Vector3(0f, m_foodOffset * (1 - m_preProgress), 0f);
                
                GameObject crumb = null;
                crumb = Instantiate(Resources.Load("Prefab/crumb")) as GameObject;
                crumb.transform.SetParent(food.transform.parent);
                crumb.transform.localScale = Vector3.one;

                // Crumbs appear at the trigger point, under the same parent as the food.
                crumb.transform.position = spatula.transform.Find("trigger").position;

                string textureName = "2corn_flakes_cut/cornflake0.png";
                crumb.GetComponent<DynamicAsset>().url = textureName;
                crumb.GetComponent<DecoTool>().isAutoDestroy = true;
            }

            //百分之85视为碎成块了
            if (cornflake.GetComponent<PaintCompleteChecker>().Progress >= 0.85f)
            {
                cornflake.GetComponent<RenderTexturePainter>().ShowScribbleComplete();
                // Forcing progress to 1 puts the food at y 0 whatever coverage above 0.85 was
                // reached.
                m_preProgress = 1f;
                food.transform.localPosition = new Vector3(0f, m_foodOffset * (1 - m_preProgress), 0f);
                Debug.Log("1敲碎完了！");
                m_isCrackCornflake = true;
                m_isCrackCornflakeFinish = true;

                // The win particle is parented to the cornflake and drawn on the UI layer at order
                // 100 so it shows above the scene.
                GameObject win = Instantiate(Resources.Load("Prefab/Win") as GameObject);
                win.transform.SetParent(cornflake.transform);
                win.GetComponent<Particle2DSystem>().sortingLayerName = "UI";
                win.GetComponent<Particle2DSystem>().sortingOrder = 100;
                win.GetComponent<Particle2DSystem>().Play();
                win.GetComponent<Particle2DSystem>().transform.localPosition = new Vector3(0f, 0f, 0f);
                AudioManager.Instance.PlaySoundEffect(SoundConfig.Sound_magic_effect);
                AudioManager.Instance.StopMusicByPath(SoundConfig.Sound_smash);

                AudioManager.Instance.PlaySoundEffect(SoundConfig.Vo_ah_ha);

                StepEnd();
            }
        }

        /// <summary>
        /// Drag is disabled so the spatula cannot be grabbed while it slides to x 10 over 0.8 s;
        /// only when that tween completes is it destroyed and the base step end run.
        /// </summary>
        protected override void StepEnd()
        {
            if (spatula != null)
            {
                spatula.GetComponent<MySpriteDrag>().enabled = false;
                spatula.transform.DOMoveX(10f, 0.8f).SetEase(Ease.InOutBack).OnComplete(delegate()
                {
                    Destroy(spatula);
                    base.StepEnd();
                });
            }
        }

        private void nextButtonClick()
        {
            goStep(7);
        }
    }
}
