/*
 * Runs the prize wheel. Awake spaces the slices and lights evenly around the circle and starts the
 * idle light pattern. A spin uses a free spin first and coins second; otherwise a popup is shown.
 * Collecting a prize animates the coin and prize labels, and ResetWheel then adds the prize to
 * Coins. Every light pattern is a chain of coroutines in which each step starts the next, so
 * AnimateWheel stops them all before choosing a new one. Coins and spins are stored in PlayerPrefs
 * when focus changes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine;
using UnityEngine.UI;

namespace ObraNor
{
    public class LuckyWheel : MonoBehaviour
    {
        public Transform wheelToRotate, wheelPartsParent, lightsParent;
        public TextMesh  spinPrice,freeSpinCount;
        public GameObject[] freePaidSpins;
        private int _selectReward=0;
        /// <summary>
        /// count holds how many alternating idle blinks have run since the last sweep.
        /// </summary>
        private int _coins=0, count=0;
        private int _spins=0;
        Sprite[] dots = new Sprite[2];

        /// <summary>
        /// These are the PlayerPrefs keys for the saved coin and spin totals.
        /// </summary>
        public const string COINS_COUNT = "COINS_COUNT", SPINS_COUNT = "GS_SPINSCOUNT";

        WheelSlice[] wheelParts;
        DotLight[] lightObjs;

        bool spinning;
        float anglePerReward, anglePerLight;



        private void Awake()
        {
            spinPrice.text = string.Format("x{0}", Configs.Instance.spinTurnCost);
            dots[0] = Configs.Instance.dotSp[0];
            dots[1] = Configs.Instance.dotSp[1];
            UIManager.Instance.spinButton.onClick.AddListener(onClickSpinNow);
            spinning = false;
            // This is integer division: 8 prizes give 45 degrees, but 7 would give 51, leaving a
            // gap of 3 degrees.
            anglePerReward = 360 / rewardCount;
            wheelParts = wheelPartsParent.GetComponentsInChildren<WheelSlice>();
            for (int i = 0; i < rewardCount; i++)
            {
                // Negative z angles lay the slices out clockwise, with slice i at -45*i degrees.
                wheelParts[i].transform.localEulerAngles = new Vector3(0, 0, i * -anglePerReward);
                // CurrSp wraps after 3, so the backgrounds repeat over four sprites, and chunkSp
                // needs at least four entries.
                wheelParts[i].SetBgSprite(Configs.Instance.chunkSp[CurrSp]);
                CurrSp++;
            }

            lightObjs = lightsParent.GetComponentsInChildren<DotLight>();
            // lightCount reads lightObjs, so that array has to be filled first.
            int lights = lightCount;
            anglePerLight = 360 / lights;
            for (int i = 0; i < lights; i++)
            {
                lightObjs[i].transform.localEulerAngles = new Vector3(0, 0, i * -anglePerLight);
            }
            AnimateWheel(true);
        }
        internal void Refresh()
        {
            for (int i = 0; i < wheelParts.Length; i++)
            {
                // The slice at index i shows prize i, so there can be no more slices than prizes.
                wheelParts[i].SetValues(Configs.Instance.prizes[i].rewardQuantity, Configs.Instance.prizes[i].rewardSprite);
            }
        }
        public int rewardCount
        {
            get
            {
                return Configs.Instance.prizes.Length;
            }
        }
        public int lightCount
        {
            get
            {
                return lightObjs.Length;
            }
        }
        int _currSp;
        public int Coins
        {
            set
            {
                _coins = value;
                // Every assignment, including += and -=, also refreshes the coin label.
                UIManager.Instance.coinsText.text = Configs.GetValueFormated(_coins);
            }
            get { return _coins; }
        }
        public int Spins
        {
            set
            {
                _spins = value;
                freeSpinCount.text = string.Format("x{0}", _spins);
                // The free-spin display shows while spins remain, and the paid display shows
                // otherwise.
                freePaidSpins[0].SetActive(_spins > 0);
                freePaidSpins[1].SetActive(_spins <= 0);
            }
            get { return _spins; }
        }
        public int SelectedReward
        {
            set {
                // The index is clamped to the prize table: with 8 prizes, 9 becomes 7 and -1
                // becomes 0.
                _selectReward = Mathf.Clamp(value, 0, Configs.Instance.prizes.Length - 1);
            }
            get { return _selectReward; }
        }
        public int SelectedRewardQ
        {
            get {
                return Configs.Instance.prizes[SelectedReward].rewardQuantity;
            }
        }
        public int CurrSp
        {
            set
            {
                // Values above 3 wrap to 0, so the sequence goes 0, 1, 2, 3, 0.
                _currSp = value > 3 ? 0 : value;
            }
            get { return _currSp; }
        }
        public void onClickSpinNow()
        {
            if (Spins>0)
            {
                Spins--;
                // The buttons stay disabled until ResetWheel enables them again.
                UIManager.Instance.SetBtnz = false;
                StartSpin();
            }
            else if (Coins >= Configs.Instance.spinTurnCost)
            {
                Coins -= Configs.Instance.spinTurnCost;
                UIManager.Instance.SetBtnz = false;
                StartSpin();
            }
            else
            {
                UIManager.Instance.ShowPopup(EReward.SpinAsk);
            }
        }
        public int targetToStopOn { get {
                return Random.Range(0, rewardCount);
            }
        }
        public void StartSpin()
        {
            // The spinning flag is set by RotateWheel and cleared only by ResetWheel.
            if (!spinning)
            {
                int target = targetToStopOn;
                float rotationAngle = (360 * Configs.Instance.speedMultiplier) + (target * anglePerReward);

                AnimateWheel(false);
                // Slice i sits at -anglePerReward * i, so the wheel stops with slice target % rewardCount on top.
                SelectedReward = target % rewardCount;
                StartCoroutine(RotateWheel(Configs.Instance.duration, rotationAngle));
            }
        }
               
        /// <summary>
        /// maxAngle arrives as an absolute angle and becomes a change from the current one, scaled
        /// by the curve at the elapsed fraction. With a start of 30 and a target of 1170, the
        /// change is 1140, so a curve value of 0.5 gives 600.
        /// </summary>
        IEnumerator RotateWheel(float time, float  maxAngle)
        {
            spinning = true;

            float timer = 0.0f;
            float startAngle = wheelToRotate.eulerAngles.z;
            maxAngle = maxAngle - startAngle;
            while (timer < time)
            {
                //to calculate rotation
                float angle = maxAngle * Configs.Instance.animationCurve.Evaluate(timer / time);
                wheelToRotate.eulerAngles = new Vector3(0.0f, 0.0f, angle + startAngle);
                timer += Time.deltaTime;

                yield return 0;

            }

            // The last frame can end before the curve reaches 1, so the final angle is set here.
            wheelToRotate.eulerAngles = new Vector3(0.0f, 0.0f, maxAngle + startAngle);
            UIManager.Instance.ShowReward();

        }
        public void CollectReward()
        {
            // The coin label counts from Coins up to Coins plus the prize, and the prize label
            // counts down to 0. Coins itself is unchanged until ResetWheel.
            StartCoroutine(IncrementCoroutine(UIManager.Instance.coinsText, Coins + SelectedRewardQ, Coins));
            StartCoroutine(IncrementCoroutine(UIManager.Instance.prizeText, 0, SelectedRewardQ));
        }
        public void ResetWheel()
        {
            // AnimateWheel stops every coroutine on this component, so any counter still running
            // ends here.
            AnimateWheel(true);
            spinning = false;
            UIManager.Instance.SetBtnz = true;
            // Going through the setter writes the final total to the coin label.
            Coins += SelectedRewardQ;
            SelectedReward = 0;
        }

        /// <summary>
        /// The loop yields before each update, and Lerp clamps the factor, so a final frame with
        /// time past 1.2 still stays at the target. Each of the two counters calls CloseWin when it
        /// ends.
        /// </summary>
        IEnumerator IncrementCoroutine(Text l, int targetValue, int startingValue = 0)
        {
            float time=0.0f;
            l.text = startingValue.ToString();
            float incrementTime = 1.2f;
            while (time < incrementTime)
            {
                yield return null;
                time += Time.deltaTime;
                float factor = time / incrementTime;
                l.text = Configs.GetValueFormated((int)Mathf.Lerp(startingValue, targetValue, factor));
                
            }
            l.text = Configs.GetValueFormated(targetValue);
            UIManager.Instance.CloseWin();
            yield break;
        }

        internal void HitStart(SpriteRenderer sp)
        {
        }

        #region Lights
        public void AnimateWheel(bool playAnim)
        {
            // Because each light step starts its successor, stopping all coroutines is the only
            // way to end a pattern.
            StopAllCoroutines();
            foreach (var item in lightObjs)
            {
                item.spRend.sprite = dots[0];
            }
            if (playAnim)
            {
                StartCoroutine(PlayAnimationWhenStationary(dots[0], dots[1]));
            }
            else
            {
                // Three chasers start at lights 0, 10 and 20. Each one lights a pair, moves two
                // lights on and wraps to 0.
                StartCoroutine(LightAnimDuringSpinning(0));
                StartCoroutine(LightAnimDuringSpinning(10));
                StartCoroutine(LightAnimDuringSpinning(20));
            }
           
        }

        IEnumerator PlayAnimationWhenStationary(Sprite sp1, Sprite sp2)
        {
            yield return new WaitForSeconds(0.2f);
            count++;
            for(int i = 0; i < lightObjs.Length; i++)
            {
                lightObjs[i].spRend.sprite = i % 2 == 0 ? sp1 : sp2;
            }
            // The threshold is drawn anew on each step, between 10 and 29. Once count reaches it,
            // one sweep runs, which resets count and returns to blinking.
            if (count < Random.Range(10, 30))
            {
                StartCoroutine(PlayAnimationWhenStationary(sp2, sp1));
            }
            else
            {
                StartCoroutine(SymetricLightMovement(0));
            }
        }

        IEnumerator LightAnimDuringSpinning(int index)
        {
            yield return new WaitForSeconds(0.05f);

            // The index has to be below Length-1 because index+1 is also lit. With an odd number
            // of lights, the last one is skipped before wrapping.
            if (index< lightObjs.Length-1)
            {
                lightObjs[index].spRend.sprite = dots[1];
                lightObjs[index+1].spRend.sprite = dots[1];
                yield return new WaitForSeconds(0.1f);
                lightObjs[index].spRend.sprite = dots[0];
                lightObjs[index + 1].spRend.sprite = dots[0];
                StartCoroutine(LightAnimDuringSpinning(index + 2));
            }
            else
            {
                StartCoroutine(LightAnimDuringSpinning(0));
            }
        }

        IEnumerator SymetricLightMovement(int index)
        {
        
            if (index >= lightObjs.Length)
            {
                count = 0;
                StartCoroutine(PlayAnimationWhenStationary(dots[0], dots[1]));
            }
            else
            {
                lightObjs[index].spRend.sprite = dots[1];
                yield return new WaitForSeconds(0.05f);
                lightObjs[index].spRend.sprite = dots[0];
                yield return new WaitForSeconds(0.0f);
                StartCoroutine(SymetricLightMovement(index+1));
            }
        }
        #endregion

        #region Stor
        private void OnApplicationFocus(bool focus)
        {
            // Gaining focus reloads the totals, and losing it saves them. With no saved data, the
            // defaults are 1000 coins and 5 spins.
            if(focus)
            {
                Load();
            }
            else
            {
                Save();
            }
        }

        void Load()
        {
            Coins = PlayerPrefs.GetInt(COINS_COUNT, 1000);
            Spins = PlayerPrefs.GetInt(SPINS_COUNT, 5);
        }

        void Save()
        {
            PlayerPrefs.SetInt(COINS_COUNT, Coins);
            PlayerPrefs.SetInt(SPINS_COUNT, Spins);
            PlayerPrefs.Save();
        }
        #endregion
        static LuckyWheel _instance;
        public static LuckyWheel Instance
        {
            get
            {
                // The instance is looked up lazily, in the same way as in Configs.
                if (!_instance)
                {
                    _instance = FindObjectOfType<LuckyWheel>();
                }

                return _instance;
            }
        }
    }
}
