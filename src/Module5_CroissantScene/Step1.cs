/*
 * Runs the first croissant step, in which the player drags a sugar spoon, a salt shaker and a
 * yeast spoon onto the bowl. Start slides the items in, queues voice prompts and subscribes to
 * their drag events and to the bowl's hover event. OnBowlHover routes each hovering item by its
 * GameObject name to a one-shot pour routine. Each routine hands the item to its PourTool, whose
 * onPouring, onPourFinish and onPourEnd callbacks add the ingredient sprite to this bowl and to
 * Step2's bowl, stop the effects and tick the menu. The three pours may happen in any order, and
 * the step advances once all three have ended.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Module5_CroissantScene
{
    /// <summary>
    /// step1:salt, sugar and yeast in the bowl
    /// </summary>
    public class Step1 : StepBase
    {
        /// <summary>
        /// Scene light that Start switches on when it is assigned.
        /// </summary>
        public GameObject spotLight;

        /// <summary>
        /// Drop target for every ingredient: its PourLogic hover event starts each pour and its
        /// Container receives the poured sprites. Start uses it without a null check.
        /// </summary>
        public GameObject bowl;
        /// <summary>
        /// Sugar bag shown beside the spoon; it only slides in and out, because the spoon carries
        /// the sugar.
        /// </summary>
        public GameObject sugar;
        public GameObject spoon;
        public GameObject salt;
        /// <summary>
        /// Yeast packet shown beside the yeast spoon; it is also the start point of the drag hint.
        /// </summary>
        public GameObject yeast;
        public GameObject yeastspoon;

        /// <summary>
        /// Each ingredient has two flags. m_isPourX is set when its pour starts, so repeated hover
        /// events do nothing. m_isPourXFinish is set when its PourTool reports the end. Only all
        /// three Finish flags together trigger StepEnd.
        /// </summary>
        private bool m_isPourSugar = false;
        private bool m_isPourSugarFinish = false;
        private bool m_isPourSalt = false;
        private bool m_isPourSaltFinish = false;
        private bool m_isPourYeast = false;
        private bool m_isPourYeastFinish = false;

        /// <summary>
        /// Child named "shadow" under salt, found in Start and faded through ShadowFade while salt
        /// is dragged.
        /// </summary>
        private GameObject m_saltshadow;

        void Start()
        {
            if (spotLight)
            {
                spotLight.SetActive(true);
            }

            if (spoon && spoon.GetComponent<MySpriteDrag>())
            {
                spoon.GetComponent<MySpriteDrag>().OnBeginDragAction += OnBeginDragActionFood;
                spoon.GetComponent<MySpriteDrag>().OnEndDragAction += OnEndDragActionFood;
                spoon.GetComponent<MySpriteDrag>().OnTweenBackAction += OnTweenBackActionFood;
                AudioManager.Instance.PlaySoundEffect(SoundConfig.Sound_tool_slide_in_and_out, 1.0f);
                AudioManager.Instance.PlaySoundEffect(SoundConfig.Vo_first_10salt, 1.0f);
                // Unlike the first two calls, this voice line gets an extra 3.0 argument, passed
                // straight to PlaySoundEffect.
                AudioManager.Instance.PlaySoundEffect(SoundConfig.Vo_20sugar_10yeast, 1.0f, 3.0f);
                Movein(spoon, 0.8f, 10);
            }

            if (sugar)
            {
                Movein(sugar, 0.8f, 10);
            }

            if (yeastspoon && yeastspoon.GetComponent<MySpriteDrag>())
            {
                yeastspoon.GetComponent<MySpriteDrag>().OnBeginDragAction += OnBeginDragActionFood;
                yeastspoon.GetComponent<MySpriteDrag>().OnEndDragAction += OnEndDragActionFood;
                yeastspoon.GetComponent<MySpriteDrag>().OnTweenBackAction += OnTweenBackActionFood;
                Movein(yeastspoon, 0.8f, 10);
            }

            if (yeast)
            {
                // Assigned just before the yeast moves in; the action shows a drag hint from the
                // yeast's position to the bowl, so bowl must be set when it runs.
                _moveinEndAction = () =>
                {
                    GuideManager.Instance.ShowGuideMove(yeast.transform.position, bowl.transform.position);
                };
                Movein(yeast, 0.8f, 10);
            }

            if (salt && salt.GetComponent<MySpriteDrag>())
            {
                salt.GetComponent<MySpriteDrag>().OnBeginDragAction += OnBeginDragActionFood;
                salt.GetComponent<MySpriteDrag>().OnEndDragAction += OnEndDragActionFood;
                salt.GetComponent<MySpriteDrag>().OnTweenBackAction += OnTweenBackActionFood;
                // transform.Find returns null if salt has no child named "shadow", and reading
                // .gameObject would then throw.
                m_saltshadow = salt.transform.Find("shadow").gameObject;
                Movein(salt, 0.8f, 10);
            }

            // Every pour starts from this hover event; a bowl without PourLogic throws here.
            bowl.GetComponent<PourLogic>().OnHoverEvent += OnBowlHover;
        }

        void Update()
        {

        }

        #region eventFunction

        /// <summary>
        /// Only Salt gets extra handling on pickup; the spoons keep the base behaviour.
        /// </summary>
        protected override void OnBeginDragActionFood(MySpriteDrag spriteDrag)
        {
            base.OnBeginDragActionFood(spriteDrag);

            switch (spriteDrag.gameObject.name)
            {
                case "Salt":
                    ShadowFade(m_saltshadow, true);
                    break;
            }
        }

        /// <summary>
        /// Runs when a released item tweens back home; passes false to ShadowFade for the salt,
        /// mirroring the true passed on pickup.
        /// </summary>
        protected override void OnTweenBackActionFood(MySpriteDrag spriteDrag)
        {
            base.OnTweenBackActionFood(spriteDrag);

            switch (spriteDrag.gameObject.name)
            {
                case "Salt":
                    ShadowFade(m_saltshadow, false);
                    break;
            }
        }

        /// <summary>
        /// Names must match the scene objects exactly: "Spoon" pours sugar, "Salt" pours salt,
        /// "YeastSpoon" pours yeast, and any other hovering object is ignored.
        /// </summary>
        private void OnBowlHover(GameObject go)
        {
            switch (go.name)
            {
                case "Spoon":
                    PourSugar();
                    break;
                case "Salt":
                    PourSalt();
                    break;
                case "YeastSpoon":
                    PourYeast();
                    break;
            }
        }

        #endregion

        #region Private Function

        /// <summary>
        /// Guarded by m_isPourSugar, so the bowl's repeated hover events start the sugar pour at
        /// most once.
        /// </summary>
        private void PourSugar()
        {
            if (m_isPourSugar)
                return;
            m_isPourSugar = true;

            //spoon is movable
            spoon.GetComponent<MySpriteDrag>().releaseAutoBack = false;
            // With auto-back off, order 200 for the spoon and 201 for its child sprites draws the
            // sugar heap above the spoon while the pour animation runs.
            spoon.GetComponent<SpriteRenderer>().sortingOrder = 200;
            SpriteRenderer[] srArr = spoon.GetComponentsInChildren<SpriteRenderer>();
            foreach (SpriteRenderer sr in srArr)
            {
                if (sr.gameObject != spoon)
                {
                    sr.sortingOrder = 201;
                }
            }

            // Declared outside the callbacks so onPourFinish can reach the particle created in
            // onPouring; this relies on PourTool calling onPouring first.
            GameObject particle = null;
            //pour
            spoon.GetComponent<PourTool>().onPouring = () =>
            {
                // While pouring, the spoon drops to the item layer at order 140, its children sit
                // at 141 and the particle at 142, so the stream draws over the spoon contents as
                // they fade out over 3 seconds.
                spoon.GetComponent<SpriteRenderer>().sortingLayerName = itemsortingLayerName;
                spoon.GetComponent<SpriteRenderer>().sortingOrder = 140;
                AudioManager.Instance.PlayMusic(SoundConfig.Sound_pour_cereal);
                srArr = spoon.GetComponentsInChildren<SpriteRenderer>();
                foreach (SpriteRenderer sr in srArr)
                {
                    if (sr.gameObject != spoon)
                    {
                        sr.sortingOrder = 141;
                        Sequence mySequence = DOTween.Sequence();
                        mySequence.Append(sr.DOFade(0, 3));
                    }
                }

                // The pour particle is parented to the spoon at the local offset of its "trigger"
                // child, so it follows the spoon's motion.
                particle = Instantiate(Resources.Load("Prefab/PourSugar")) as GameObject;
                particle.transform.SetParent(spoon.transform);
                particle.transform.localPosition = spoon.transform.Find("trigger").transform.localPosition + new Vector3(0, 0, 0);
                particle.GetComponent<Particle2DSystem>().sortingLayerName = itemsortingLayerName;
                particle.GetComponent<Particle2DSystem>().sortingOrder = 142;

                //add bowl food ingredient
                Vector2 foodPos = new Vector2(0, -1);
                // Puts bowl_sugar at (0, -1) in this bowl; the same path and position are recorded
                // for Step2 below.
                bowl.GetComponent<Container>().AddFood("5Chocolate_Croissant_cut/2-3/bowl_sugar.png", null, true, false, 3, foodPos);
                //add step2 food ingredient
                Transform Step2Bowl = transform.parent.Find("Step2").Find("Bowl");
                // Step2's Bowl is looked up as a sibling under this step's parent. Recording the
                // texture and position in its two parallel lists lets that bowl show the same
                // sugar, so each pair of Adds must stay together.
                Step2Bowl.GetComponent<Container>().m_foodTextureArr.Add("5Chocolate_Croissant_cut/2-3/bowl_sugar.png");
                Step2Bowl.GetComponent<Container>().m_foodTexturePos.Add(foodPos);

            };
            spoon.GetComponent<PourTool>().onPourFinish = () =>
            {
                AudioManager.Instance.StopMusicByPath(SoundConfig.Sound_pour_cereal);
                AudioManager.Instance.PlaySoundEffect(SoundConfig.Vo_nice, 1.0f);

                // Reparenting to the spoon's parent leaves the particle where it is once it is
                // stopped, and the 5-second delayed Destroy removes it afterwards.
                particle.transform.SetParent(spoon.transform.parent);
                particle.GetComponent<Particle2DSystem>().Stop(false);

                if (particle != null)
                {
                    Destroy(particle, 5.0f);
                }

                // menuLayer may be unset, hence the check; MakeFinish ticks the sugar20g entry.
                if(menuLayer) menuLayer.MakeFinish(MenuLayer.sugar20g);

                // The sugar bag leaves the scene once its contents are in the bowl.
                Moveout(sugar, 0.8f, true, 10f);
            };
            spoon.GetComponent<PourTool>().onPourEnd = () =>
            {
                // onPourEnd is the completion point. For example, if sugar and yeast have ended
                // while salt is still pouring, StepEnd waits for salt's onPourEnd.
                m_isPourSugarFinish = true;
                if (m_isPourSaltFinish && m_isPourSugarFinish && m_isPourYeastFinish)
                {
                    StepEnd();
                }
            };

            //Re-bind it to the pour tool
            spoon.transform.DOKill();
            // Killing the spoon's tweens and resetting its rotation and scale keeps drag tweens
            // from fighting the pour animation; dragging is disabled because PourTool now moves
            // the spoon.
            spoon.GetComponent<MySpriteDrag>().SetDefaultRotation();
            spoon.GetComponent<MySpriteDrag>().SetDefaultScale();
            spoon.GetComponent<MySpriteDrag>().enabled = false;
            spoon.GetComponent<PourTool>().DoPourIngredient();
        }

        /// <summary>
        /// Same one-shot pattern as PourSugar, but the shaker has no child sprites to reorder and
        /// stays in the scene afterwards. Everything after the tween reset is skipped if salt has
        /// no PourTool.
        /// </summary>
        private void PourSalt()
        {
            if (m_isPourSalt)
                return;
            m_isPourSalt = true;


            //salt is movable
            salt.GetComponent<MySpriteDrag>().releaseAutoBack = false;
            salt.GetComponent<SpriteRenderer>().sortingOrder = 200;

            GameObject particle = null;

            //Re-bind it to the pour tool
            salt.transform.DOKill();
            // Unlike the spoons, the tween kill and default reset come before the callbacks are
            // assigned, and dragging is only disabled inside the PourTool branch.
            salt.GetComponent<MySpriteDrag>().SetDefaultRotation();
            salt.GetComponent<MySpriteDrag>().SetDefaultScale();

            //pour
            if (salt.GetComponent<PourTool>())
            {
                salt.GetComponent<PourTool>().onPouring = () =>
                {
                    AudioManager.Instance.PlayMusic(SoundConfig.Sound_salt_shaker);

                    salt.GetComponent<SpriteRenderer>().sortingLayerName = itemsortingLayerName;
                    salt.GetComponent<SpriteRenderer>().sortingOrder = 140;

                    particle = Instantiate(Resources.Load("Prefab/PourSalt")) as GameObject;
                    particle.transform.SetParent(salt.transform);
                    particle.transform.localPosition = salt.transform.Find("trigger").transform.localPosition + new Vector3(0, 0, 0);
                    particle.GetComponent<Particle2DSystem>().sortingLayerName = itemsortingLayerName;
                    particle.GetComponent<Particle2DSystem>().sortingOrder = 141;

                    //add bowl food ingredient
                    string url = "1omellette_cut/make1/bowl_salt.png";
                    // Salt sits at y -0.8, between sugar at -1 and yeast at -0.5.
                    Vector2 foodPos = new Vector2(0, -0.8f);
                    bowl.GetComponent<Container>().AddFood(url, null, true, false, 3, foodPos);
                    //add step2 food ingredient
                    Transform Step2Bowl = transform.parent.Find("Step2").Find("Bowl");
                    Step2Bowl.GetComponent<Container>().m_foodTextureArr.Add(url);
                    Step2Bowl.GetComponent<Container>().m_foodTexturePos.Add(foodPos);
                };
                salt.GetComponent<PourTool>().onPourFinish = () =>
                {
                    AudioManager.Instance.StopMusicByPath(SoundConfig.Sound_salt_shaker);
                    AudioManager.Instance.PlaySoundEffect(SoundConfig.Vo_great, 1.0f);

                    particle.transform.SetParent(salt.transform.parent);
                    particle.GetComponent<Particle2DSystem>().Stop(false);

                    if (particle != null)
                    {
                        Destroy(particle, 5.0f);
                    }

                    // Ticks the salt10g menu entry.
                    if(menuLayer) menuLayer.MakeFinish(MenuLayer.salt10g);
                };
                salt.GetComponent<PourTool>().onPourEnd = () =>
                {
                    m_isPourSaltFinish = true;
                    if (m_isPourSaltFinish && m_isPourSugarFinish && m_isPourYeastFinish)
                    {
                        StepEnd();
                    }
                };

                salt.GetComponent<MySpriteDrag>().enabled = false;
                salt.GetComponent<PourTool>().DoPourIngredient();
            }
        }

        /// <summary>
        /// Mirror of PourSugar for the yeast spoon. It uses the same sorting orders, the PourYeast
        /// prefab and the yeast3 sprite at (0, -0.5), and the yeast packet moves out when the pour
        /// finishes.
        /// </summary>
        private void PourYeast()
        {
            if (m_isPourYeast)
                return;

            m_isPourYeast = true;

            yeastspoon.GetComponent<MySpriteDrag>().releaseAutoBack = false;
            yeastspoon.GetComponent<SpriteRenderer>().sortingOrder = 200;
            SpriteRenderer[] srArr = yeastspoon.GetComponentsInChildren<SpriteRenderer>();
            foreach (SpriteRenderer sr in srArr)
            {
                if (sr.gameObject != yeastspoon)
                {
                    sr.sortingOrder = 201;
                }
            }

            GameObject particle = null;
            //pour
            yeastspoon.GetComponent<PourTool>().onPouring = () =>
            {
                yeastspoon.GetComponent<SpriteRenderer>().sortingLayerName = itemsortingLayerName;
                yeastspoon.GetComponent<SpriteRenderer>().sortingOrder = 140;
                AudioManager.Instance.PlayMusic(SoundConfig.Sound_pour_cereal);
                srArr = yeastspoon.GetComponentsInChildren<SpriteRenderer>();
                foreach (SpriteRenderer sr in srArr)
                {
                    if (sr.gameObject != yeastspoon)
                    {
                        sr.sortingOrder = 141;
                        Sequence mySequence = DOTween.Sequence();
                        mySequence.Append(sr.DOFade(0, 3));
                    }
                }

                particle = Instantiate(Resources.Load("Prefab/PourYeast")) as GameObject;
                particle.transform.SetParent(yeastspoon.transform);
                particle.transform.localPosition = yeastspoon.transform.Find("trigger").transform.localPosition + new Vector3(0, 0, 0);
                particle.GetComponent<Particle2DSystem>().sortingLayerName = itemsortingLayerName;
                particle.GetComponent<Particle2DSystem>().sortingOrder = 142;

                //add bowl food ingredient
                Vector2 foodPos = new Vector2(0, -0.5f);
                bowl.GetComponent<Container>().AddFood("5Chocolate_Croissant_cut/2-3/yeast3.png", null, true, false, 3, foodPos);
                //add step2 food ingredient
                Transform Step2Bowl = transform.parent.Find("Step2").Find("Bowl");
                Step2Bowl.GetComponent<Container>().m_foodTextureArr.Add("5Chocolate_Croissant_cut/2-3/yeast3.png");
                Step2Bowl.GetComponent<Container>().m_foodTexturePos.Add(foodPos);

            };
            yeastspoon.GetComponent<PourTool>().onPourFinish = () =>
            {
                AudioManager.Instance.StopMusicByPath(SoundConfig.Sound_pour_cereal);
                AudioManager.Instance.PlaySoundEffect(SoundConfig.Vo_yummy, 1.0f);

                particle.transform.SetParent(yeastspoon.transform.parent);
                particle.GetComponent<Particle2DSystem>().Stop(false);

                if (particle != null)
                {
                    Destroy(particle, 5.0f);
                }

                if(menuLayer) menuLayer.MakeFinish(MenuLayer.yeast10g);

                // The yeast packet leaves with -10 where the sugar bag used 10.
                Moveout(yeast, 0.8f, true, -10f);
            };
            yeastspoon.GetComponent<PourTool>().onPourEnd = () =>
            {
                m_isPourYeastFinish = true;
                if (m_isPourSaltFinish && m_isPourSugarFinish && m_isPourYeastFinish)
                {
                    StepEnd();
                }
            };

            //Re-bind it to the pour tool
            yeastspoon.transform.DOKill();
            yeastspoon.GetComponent<MySpriteDrag>().SetDefaultRotation();
            yeastspoon.GetComponent<MySpriteDrag>().SetDefaultScale();
            yeastspoon.GetComponent<MySpriteDrag>().enabled = false;
            yeastspoon.GetComponent<PourTool>().DoPourIngredient();
        }

        #endregion

        #region Override

        /// <summary>
        /// Called from whichever onPourEnd completes the set of three; hands off to step 2, whose
        /// bowl already holds the recorded ingredients.
        /// </summary>
        protected override void StepEnd()
        {
            goStep(2);
        }

        #endregion
    }
}
