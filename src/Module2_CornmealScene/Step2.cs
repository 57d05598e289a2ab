/*
 * Runs the sugar step of the cornmeal scene. The spoon and the sugar slide in. Hovering the
 * dragged spoon over the pot pours sugar once, driven by three callbacks on the spoon's PourTool.
 * OnPotHover reacts only to an object named "Spoon" and calls PourSugar. PourSugar assigns
 * onPouring, onPourFinish and onPourEnd before DoPourIngredient starts the pour. StepEnd copies
 * the pot's food data to the Step3 pot before changing steps, so the sugar still shows there.
 */
using DG.Tweening;
using UnityEngine;

namespace Module2_CornmealScene
{
    public class Step2 : StepBase
    {
        // ==========外部节点==========
        // 锅
        public GameObject pot;

        // 糖
        public GameObject sugar;
        public GameObject spoon;

        // ==========内部变量==========
        // 是否开始倒糖
        private bool m_isPourSugar;

        // 是否倒糖完毕
        private bool m_isPourSugarFinish;

        private void Start()
        {
            if (spoon && spoon.GetComponent<MySpriteDrag>())
            {
                spoon.GetComponent<MySpriteDrag>().OnBeginDragAction += OnBeginDragActionFood;
                spoon.GetComponent<MySpriteDrag>().OnEndDragAction += OnEndDragActionFood;
                spoon.GetComponent<MySpriteDrag>().OnTweenBackAction += OnTweenBackActionFood;

                Movein(spoon, 0.8f, 10);
            }

            if (sugar)
            {
                AudioManager.Instance.PlaySoundEffect(SoundConfig.Sound_tool_slide_in_and_out);
                AudioManager.Instance.PlaySoundEffect(SoundConfig.Vo_Then_add_10sugar);
                // Stored before the sugar's Movein is called; the guide it shows points from the
                // sugar to the pot.
                _moveinEndAction = () =>
                {
                    GuideManager.Instance.ShowGuideMove(sugar.transform.position, pot.transform.position, true);
                };
                Movein(sugar, 0.8f, 10);
            }

            // Matching is by GameObject name, so the spoon must be named exactly "Spoon" in the
            // scene for pouring to start.
            pot.GetComponent<PourLogic>().OnHoverEvent += OnPotHover;
        }

        private void Update()
        {
        }

        private void OnPotHover(GameObject go)
        {
            switch (go.name)
            {
                case "Spoon":
                    PourSugar();
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// 倒入糖
        /// </summary>
        private void PourSugar()
        {
            if (m_isPourSugar)
            {
                return;
            }

            m_isPourSugar = true;
            // Turning off auto-return keeps the spoon from tweening back while it pours; orders
            // 200 and 201 lift the spoon and its child sprites above the scene.
            spoon.GetComponent<MySpriteDrag>().releaseAutoBack = false;
            spoon.GetComponent<SpriteRenderer>().sortingOrder = 200;
            SpriteRenderer[] sr = spoon.GetComponentsInChildren<SpriteRenderer>();
            foreach (SpriteRenderer spriteRenderer in sr)
            {
                if (spriteRenderer.gameObject != spoon)
                {
                    spriteRenderer.sortingOrder = 201;
                }
            }

            // Declared outside the callbacks so the particle object created in onPouring can be
            // reparented and destroyed in onPourFinish.
            GameObject go = null;
            spoon.GetComponent<PourTool>().onPouring = () =>
            {
                // While pouring, the spoon returns to the item layer at order 40, its children at
                // 41 and the particles at 42, so the sugar draws over the spoon; each child sprite
                // fades to zero over 3 seconds.
                spoon.GetComponent<SpriteRenderer>().sortingLayerName = itemsortingLayerName;
                spoon.GetComponent<SpriteRenderer>().sortingOrder = 40;

                AudioManager.Instance.PlayMusic(SoundConfig.Sound_pour_cereal);

                sr = spoon.GetComponentsInChildren<SpriteRenderer>();
                foreach (SpriteRenderer spriteRenderer in sr)
                {
                    if (spriteRenderer.gameObject != spoon)
                    {
                        spriteRenderer.sortingOrder = 41;
                        Sequence sq = DOTween.Sequence();
                        sq.Append(spriteRenderer.DOFade(0, 3));
                    }
                }

                // 添加糖粒子特效
                go = Instantiate(Resources.Load("Prefab/PourSugar")) as GameObject;
                go.transform.SetParent(spoon.transform);
                go.transform.localPosition = spoon.transform.Find("trigger").transform.localPosition +
                                             new Vector3(0, 0, 0);
                go.GetComponent<Particle2DSystem>().sortingLayerName = itemsortingLayerName;
                go.GetComponent<Particle2DSystem>().sortingOrder = 42;

                Vector2 pos = new Vector2();
                pot.GetComponent<Container>().AddFood(@"5Chocolate_Croissant_cut/2-3/bowl_sugar.png", null, true, false,
                    3, pos);
            };

            spoon.GetComponent<PourTool>().onPourFinish = () =>
            {
                AudioManager.Instance.StopMusicByPath(SoundConfig.Sound_pour_cereal);
                // The particles are moved off the spoon and stopped, and Destroy is delayed by 5
                // seconds.
                go.transform.SetParent(sugar.transform.parent);
                go.GetComponent<Particle2DSystem>().Stop(false);
                if (go != null)
                {
                    Destroy(go, 5);
                }

                // 菜单中标记完成
                if (menuLayer)
                {
                    // Ticks the sugar entry in the recipe menu when a menu layer is set.
                    menuLayer.MakeFinish(MenuLayer.sugar10g);
                }

                Moveout(sugar, 0.8f, true);
            };

            spoon.GetComponent<PourTool>().onPourEnd = () =>
            {
                m_isPourSugarFinish = true;
                AudioManager.Instance.PlaySoundEffect(SoundConfig.Vo_talented);
                // 步骤2结束
                if (m_isPourSugarFinish)
                {
                    StepEnd();
                }
            };

            // Kills running tweens and resets rotation and scale so the pour starts from the
            // spoon's default pose; disabling drag stops the player pulling the spoon away
            // mid-pour.
            spoon.transform.DOKill();
            spoon.GetComponent<MySpriteDrag>().SetDefaultRotation();
            spoon.GetComponent<MySpriteDrag>().SetDefaultScale();
            spoon.GetComponent<MySpriteDrag>().enabled = false;
            // 倒入成分
            spoon.GetComponent<PourTool>().DoPourIngredient();
        }

        protected override void StepEnd()
        {
            // Finds the next step's pot by the sibling path Step3/Pot, which must exist, and
            // copies this pot's food images and positions into its Container.
            Transform step3Pot = transform.parent.Find("Step3").Find("Pot");
            step3Pot.GetComponent<Container>().m_foodTextureArr = pot.GetComponent<Container>().GetFoodURL();
            step3Pot.GetComponent<Container>().m_foodTexturePos = pot.GetComponent<Container>().GetPositionURL();

            goStep(3);
        }
    }
}
