/*
 * Runs a pop-up panel with a temperature dial and a time dial. ShowFrame animates the panel to the
 * centre, shows guide arrows and subscribes to first-touch events. Each touch move over a dial's
 * child colliders turns its pointer 3 degrees from the start angle toward the target angle, and
 * copies the angle to the matching pointer inside the oven. On touch end, FinishRound checks both
 * ready flags, unsubscribes, animates the panel back and calls onFrameOK. Start must run before
 * ShowFrame(false), because it saves the position and scale the panel returns to.
 */
using UnityEngine;
using DG.Tweening;

/// <summary>
/// 烤箱旋钮设置
/// </summary>
public class OvenPanel: MonoBehaviour
{
    public GameObject m_temp;         //温度调节框
    public GameObject m_time;         //时间调节框  
    public GameObject m_tempPoint;    //温度指针  
    public GameObject m_timePoint;    //时间指针

    /// <summary>
    /// 在烤箱内的指针
    /// </summary>
    public GameObject tempPointinOven;    
    
    public GameObject timePointinOven;

    /// <summary>
    /// 引导箭头
    /// </summary>
    public GameObject tempGuidePoint;
    public GameObject timeGuidePoint;

    /// <summary>
    /// The pointer angle is start minus count, so it falls from m_tempRotate toward
    /// m_tempTargetRotate. The code relies on the start angle being larger than the target angle.
    /// </summary>
    public float m_tempRotate = 115;      //温度指针最低角度
    public float m_tempTargetRotate = 57;//温度指针最高角度
    public float m_timeRotate = 100;       //时间指针最低角度
    public float m_timeTargetRotate = -32;//时间指针最高角度

    /// <summary>
    /// Invoked once both dials are ready, right after the hide animation starts.
    /// </summary>
    public VoidDelegate onFrameOK;       //时间温度调整完成
    Vector2 m_framePos;                            //调节框的缺省位置   
    Vector2 m_frameScale;                          //缺省尺寸

    Collider2D[] m_tempColliders = new Collider2D[0]; //温度调节点的碰撞器数组
    Collider2D[] m_timeColliders = new Collider2D[0]; //时间控制点的碰撞器数组

    /// <summary>
    /// Holds the total degrees turned so far, not a step count. It grows by 3 per counted move.
    /// </summary>
    int m_tempCount;                               //温度移动的步长            
    int m_timeCount;                               //时间移动的步长 

    /// <summary>
    /// Set in the inspector so that Start marks the dial as ready and no guide arrow is shown for
    /// it.
    /// </summary>
    public bool isNullTemp;                //没有温度控制，默认完成
    public bool isNullTime;                //没有时间控制，默认完成

    bool m_tempReady;                              //当前温度是否调节完成       
    bool m_timeReady;                              //当前时间是否调节完成

    bool m_frameIsAnimate;                         //调节框正在弹出动画过程中
    void Start()
    {
        if (isNullTemp)
            m_tempReady = true;

        if (isNullTime)
            m_timeReady = true;

        if (m_tempPoint)
            m_tempPoint.transform.localRotation = Quaternion.Euler(0, 0, m_tempRotate);

        if (tempPointinOven)
            tempPointinOven.transform.localRotation = Quaternion.Euler(0, 0, m_tempRotate);

        if (m_timePoint)
            m_timePoint.transform.localRotation = Quaternion.Euler(0, 0, m_timeRotate);

        if (timePointinOven)
            timePointinOven.transform.localRotation = Quaternion.Euler(0, 0, m_timeRotate);


        m_framePos = this.gameObject.transform.localPosition;
        m_frameScale = this.gameObject.transform.localScale;

        if (m_temp)
            m_tempColliders = m_temp.GetComponentsInChildren<Collider2D>();

        if (m_time)
            m_timeColliders = m_time.GetComponentsInChildren<Collider2D>();

    }

    void Update()
    {
       
    }

    private void OnTouchMoved(TouchEventArgs args)
    {
        // With the defaults, temperature needs 20 counted moves: count 57 gives angle 58, which is
        // above 57, and count 60 gives 55, which is at or below 57. Time needs 44 moves: count 132
        // gives exactly -32.
        int step = 3; //旋转步长

        // Once the target is reached, this guard skips the dial, so further drags do nothing.
        if (m_tempRotate - m_tempCount > m_tempTargetRotate)
        {
            foreach (var i in m_tempColliders)
            {
                // Only the first collider that contains the touch counts, because of the break
                // below. Each move event therefore adds at most one step per dial.
                if (i.bounds.Contains(args.touchedPos))
                {
                    m_tempCount += step;
                    if (m_tempRotate - m_tempCount <= m_tempTargetRotate)
                    {
                        m_tempReady = true;
                        AudioManager.Instance.StopMusicByPath(SoundConfig.Sound_clock_wind_up);
                        AudioManager.Instance.PlaySoundEffect(SoundConfig.Sound_ding);
                        AudioManager.Instance.PlaySoundEffect(SoundConfig.Vo_sweet);

                        if (!isNullTemp)
                            GuideManager.Instance.RemoveGuideDisplay(0);
                        // Returns before the pointer is set, so the pointer keeps its previous
                        // angle and the time dial is not checked in this same move event.
                        return;
                    }
                    else
                    {
                        // Plays a looping winding sound for as long as the dial keeps turning.
                        // Touch end or reaching the target stops it.
                        AudioManager.Instance.PlayMusic(SoundConfig.Sound_clock_wind_up, loop: true);
                    }
                    m_tempPoint.transform.localRotation = Quaternion.Euler(0, 0, m_tempRotate - m_tempCount);

                    if (tempPointinOven)
                        tempPointinOven.transform.localRotation = Quaternion.Euler(0, 0, m_tempRotate - m_tempCount);


                    break;
                }
            }
        }

        if (m_timeRotate - m_timeCount > m_timeTargetRotate)
        {

            foreach (var i in m_timeColliders)
            {
                if (i.bounds.Contains(args.touchedPos))
                {
                    m_timeCount += step;
                    // Unlike the temperature branch, this branch does not return, so the pointer
                    // is set to the final angle below.
                    if (m_timeRotate - m_timeCount <= m_timeTargetRotate)
                    {
                        m_timeReady = true;
                        AudioManager.Instance.StopMusicByPath(SoundConfig.Sound_clock_wind_up);
                        AudioManager.Instance.PlaySoundEffect(SoundConfig.Sound_ding);
                        AudioManager.Instance.PlaySoundEffect(SoundConfig.Vo_good);


                        if (!isNullTime)
                            GuideManager.Instance.RemoveGuideDisplay(1);

                    }
                    else
                    {
                        AudioManager.Instance.PlayMusic(SoundConfig.Sound_clock_wind_up, loop: true);
                    }
                     m_timePoint.transform.localRotation = Quaternion.Euler(0, 0, m_timeRotate - m_timeCount);

                    if (timePointinOven)
                        timePointinOven.transform.localRotation = Quaternion.Euler(0, 0, m_timeRotate - m_timeCount);


                    break;

                }
            }

        }

    }

    /// <summary>
    /// Runs on every release while subscribed. FinishRound closes the panel only when both dials
    /// are ready; otherwise the user can drag again.
    /// </summary>
    public void OnTouchEnd(TouchEventArgs args)
    {
        AudioManager.Instance.StopMusicByPath(SoundConfig.Sound_clock_wind_up);
        FinishRound();
    }

    public void SetFrameTouchEnable(bool enable)
    {
        // Enabling twice without disabling in between subscribes the handlers twice.
        if (enable)
        {
            TouchManager.Instance.onFirstTouchMoved += OnTouchMoved;
            TouchManager.Instance.onFirstTouchEnded += OnTouchEnd;
        }

        else
        {
            TouchManager.Instance.onFirstTouchMoved -= OnTouchMoved;
            TouchManager.Instance.onFirstTouchEnded -= OnTouchEnd;
        }
    }

    public void ShowFrame(bool show = true)
    {
        // Calls made while a show or hide tween is running are dropped, not queued.
        if (m_frameIsAnimate)
            return; //动画进行中，取消本次触发

        Debug.Log("=========showFrame========0" + show);

        if (show)
        {
            m_frameIsAnimate = true;
            this.gameObject.SetActive(true);

            Sequence mySequence = DOTween.Sequence();

            this.gameObject.GetComponent<SpriteRenderer>().enabled = true;

            // Moves to the world origin and scales to 1.5 over 1 second. The PrependInterval below
            // delays the whole sequence by 1 second first.
            mySequence.Append(this.gameObject.transform.DOMove(new Vector3(0, 0, 0), 1));
            mySequence.Join(this.gameObject.transform.DOScale(new Vector3(1.5f, 1.5f, 1.5f), 1));
            mySequence.AppendCallback(() =>
            {
                if (!isNullTemp)
                {
                    GuideManager.Instance.ShowGuideDisplay("direction_button", tempGuidePoint.transform.position);
                }
                if (!isNullTime)
                {
                    GuideManager.Instance.ShowGuideDisplay("direction_button", timeGuidePoint.transform.position);
                }

                // Touch is enabled only after the panel has arrived, so drags made during the
                // animation are ignored.
                SetFrameTouchEnable(true);
                m_frameIsAnimate = false;
            });

            mySequence.PrependInterval(1f);
        }
        else
        {
            m_frameIsAnimate = true;

            Sequence mySequence = DOTween.Sequence();

            // Returns to the local position and scale saved in Start, then deactivates the panel.
            mySequence.Append(this.gameObject.transform.DOLocalMove(m_framePos, 1));
            mySequence.Join(this.gameObject.transform.DOScale(m_frameScale, 1));
            mySequence.AppendCallback(() =>
            {
                this.gameObject.SetActive(false);
                m_frameIsAnimate = false;
            });
        }
    }


    public void DoBakeAnimation(float dt)
    {
        // Turns the panel's time pointer back to its start angle over dt seconds. The in-oven
        // pointer runs the same turn in its own sequence, in parallel.
        Sequence mySequence = DOTween.Sequence();
        if (m_timePoint)
            mySequence.Append(m_timePoint.transform.DOLocalRotate(new Vector3(0, 0, m_timeRotate), dt));
            if (timePointinOven)
        {   Sequence mySequence2 = DOTween.Sequence();
            mySequence2.Append(timePointinOven.transform.DOLocalRotate(new Vector3(0, 0, m_timeRotate), dt));
        }
            // These logs print the rotations at call time, before either tween has moved anything.
            if (tempPointinOven)
                Debug.Log("m_tempRotate"+tempPointinOven.transform.rotation);
            if (timePointinOven)
                Debug.Log("m_timeRotate"+timePointinOven.transform.rotation);
     }

    void FinishRound()
    {
        if (m_tempReady && m_timeReady)
        {
            SetFrameTouchEnable(false);

            AudioManager.Instance.StopMusicByPath(SoundConfig.Sound_clock_wind_up);
            // onFrameOK fires right after this, while the hide tween is only starting.
            ShowFrame(false);

            if (onFrameOK != null)
                onFrameOK();
        }
    }

    public delegate void VoidDelegate();
}
