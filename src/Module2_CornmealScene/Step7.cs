/*
 * Runs the step where the colander pours the smashed cornflakes into a bowl. Start slides the
 * colander in and shows a touch guide once it arrives. PourCornflake, called from outside this
 * class, hooks the colander's PourTool stages. Pouring plays sound and particles, fades the old
 * food and fills this bowl. It also records the same texture in Step8's bowl so the next step
 * starts with it. When the pour ends the step ends; the next button goes to step 8.
 */
using UnityEngine;
using DG.Tweening;

namespace Module2_CornmealScene
{
    public class Step7 : StepBase
    {
        public GameObject colander;

        public GameObject bowl;

        public GameObject food;

        /// <summary>
        /// Guards PourCornflake so repeated calls do not re-register callbacks or restart the pour.
        /// </summary>
        bool m_isPourCornflake;

        bool m_isPourCornflakeFinish;

        private void Start()
        {
            if (colander)
            {
                AudioManager.Instance.PlaySoundEffect(SoundConfig.Sound_tool_slide_in_and_out);
                // Assigned before Movein so the guide appears only after the colander finishes
                // sliding in, offset up and to the left of it.
                _moveinEndAction = delegate
                {
                    GuideManager.Instance.ShowGuideTouch(colander.transform.position + new Vector3(-1.2f, 0.6f, 0f));
                };
                Movein(colander, 0.8f, 10f);
            }
            _nextButtonClick += nextButtonClick;
        }

        private void Update()
        {
        }

        public void PourCornflake()
        {
            if (m_isPourCornflake) return;

            m_isPourCornflake = true;
            
            GuideManager.Instance.RemoveGuideTouch();

            GameObject pourEffect = null;
            colander.GetComponent<PourTool>().onPouring = delegate()
            {
                // Raised into the item layer while pouring so the colander draws over the bowl.
                colander.GetComponent<SpriteRenderer>().sortingLayerName = StepBase.itemsortingLayerName;
                colander.GetComponent<SpriteRenderer>().sortingOrder = 40;
                
                AudioManager.Instance.PlayMusic(SoundConfig.Sound_pour_cereal);

                // The particle starts at the colander's trigger child and is captured by
                // onPourFinish through the shared local.
                pourEffect = Instantiate(Resources.Load("Prefab/PourCrumb")) as GameObject;
                pourEffect.transform.SetParent(colander.transform);
                pourEffect.transform.localPosition = colander.transform.Find("trigger").transform.localPosition + new Vector3(0f, 0f, 0f);
                pourEffect.GetComponent<Particle2DSystem>().sortingLayerName = StepBase.itemsortingLayerName;
                pourEffect.GetComponent<Particle2DSystem>().sortingOrder = 50;

                Vector2 pos = new Vector2();
                
                if(food)
                    food.GetComponent<SpriteRenderer>().DOFade(0f, 3f);
                
                bowl.GetComponent<Container>().AddFood("2corn_flakes_cut/cornflake2.png", null, true, false, 3f, pos);
                
                // Looks up the sibling Step8 object's Bowl and appends the same texture and
                // position to its lists, so that bowl already holds the cornflakes when step 8
                // starts.
                Transform tr = transform.parent.Find("Step8").Find("Bowl");
                tr.GetComponent<Container>().m_foodTextureArr.Add("2corn_flakes_cut/cornflake2.png");
                tr.GetComponent<Container>().m_foodTexturePos.Add(pos);
            };

            colander.GetComponent<PourTool>().onPourFinish = delegate ()
            {
                AudioManager.Instance.StopMusicByPath(SoundConfig.Sound_pour_cereal);
                
                // Reparented away from the colander so the particles left over after Stop(false)
                // remain when the colander moves, then removed after 5 s.
                pourEffect.transform.SetParent(colander.transform.parent);
                pourEffect.GetComponent<Particle2DSystem>().Stop(false);
                if (pourEffect != null)
                {
                    Destroy(pourEffect, 5f);
                }
            };

            colander.GetComponent<PourTool>().onPourEnd = delegate ()
            {
                m_isPourCornflakeFinish = true;
                AudioManager.Instance.PlaySoundEffect(SoundConfig.Vo_fabulous);

                if (m_isPourCornflakeFinish)
                {
                    StepEnd();
                }
            };
            // All three handlers are set before the pour starts so each stage finds its callback.
            colander.GetComponent<PourTool>().DoPourIngredient();
        }

        private void nextButtonClick()
        {
            goStep(8);
        }
    }
}
